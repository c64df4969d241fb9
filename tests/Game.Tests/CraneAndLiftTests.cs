/*
 * Drives the pump, pallet jack, hook, tower crane and mobile crane through simulated time and
 * checks their poses, which transform the camera anchor follows, the progress text and the end
 * panels. Four of the five tests call Level first, so GameManager, MissionAI and the progress bar
 * exist before Add builds the machine. Add creates the machine on an object that already has a
 * Rigidbody and an RCC_CarControllerV3, puts passed components into matching fields, then lets
 * Fill create objects for the fields still empty. Touch stands in for physics messages, and Run
 * advances time so that each timed step can be checked at a chosen moment.
 */
using System.Linq;
using com.ootii.Cameras;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CraneAndLiftTests : GameTest
{
    /// <summary>
    /// Ai, Gm and Cam search the scene on every access; Cam gives the CameraController's Anchor,
    /// which tests compare with a transform to see what the camera follows.
    /// </summary>
    static MissionAI Ai => Object.FindObjectOfType<MissionAI>();
    static GameManager Gm => Object.FindObjectOfType<GameManager>();
    static Transform Cam => Object.FindObjectOfType<CameraController>().Anchor;
    static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);
    /// <summary>
    /// E and P take dynamic so they accept a GameObject or a Component, since both expose
    /// transform; Euler angles come back in the 0–360 range, so a turn of -10° reads as 350.
    /// </summary>
    static Vector3 E(dynamic c) => c.transform.localEulerAngles;
    static Vector3 P(dynamic c) => c.transform.localPosition;
    static float Rope(GameObject c) => c.transform.localScale.y;
    static void Run(float s) => Host.Run(s);
    static void Ok(bool b) => Assert.True(b);
    static void In(float v, float lo, float hi) => Assert.InRange(v, lo, hi);
    /// <summary>
    /// Near allows a gap of less than 1e-3 units, which absorbs float drift from the timed moves.
    /// </summary>
    static void Near(Vector3 a, Vector3 b) => Ok(Vector3.Distance(a, b) < 1e-3f);

    static void Level(int n)
    {
        // The level is stored before the scenes are built and GamePlay is loaded, and the
        // CameraController is added after the load, so Cam has an anchor to read.
        Preferences.Instance.Level = n; Host.Build(() => Scenes.Sdk()); Host.Load("GamePlay"); Make<CameraController>();
    }

    // Make<T> on a vehicle, the given components going to fields of their type.
    static T Add<T>(params Component[] use) where T : Component
    {
        // The Rigidbody and car controller are created along with the object, so they already
        // exist when T is added.
        var c = new GameObject("M", typeof(Rigidbody), typeof(RCC_CarControllerV3)).AddComponent<T>();
        // Each public field whose type accepts a passed component receives it, and when several
        // fit, the last one wins; for example, Add<Hook>(crane, mobile) fills Hook's
        // CranController and MobileTowerCrane fields.
        foreach (var f in typeof(T).GetFields()) foreach (var u in use) if (f.FieldType.IsInstanceOfType(u)) f.SetValue(c, u);
        // Fill runs after the wiring and skips fields that are already assigned, so the wired
        // components are kept.
        return Fill(c);
    }

    static GameObject Obj(string name, Vector3 at = default, string tag = "Untagged")
    {
        // The BoxCollider lets Touch pass an existing collider for OnTrigger messages instead of
        // adding one.
        var g = new GameObject(name, typeof(BoxCollider)) { tag = tag }; g.transform.position = at; return g;
    }

    /// <summary>
    /// Only level 9 is expected to fade the screen and move the camera to part2 before the controls
    /// appear.
    /// </summary>
    [Theory, InlineData(6), InlineData(9)]
    public void J18_PumpFillerTurnsPoursAndCompletesOnThirdDone(int level)
    {
        Level(level); var p = Add<PumpFiller>();
        // Controls and particles are switched off first, so later checks show the pump turning
        // them back on.
        p.controls.SetActive(false); p.fillingParticles.SetActive(false); Run(0.02f);
        Ok(!p.controlsParent.activeSelf);
        if (level == 9) { Run(10.1f); Ok(Gm.fadScreen.activeSelf); Run(1.5f); Ok(Cam == p.part2.transform && p.controlsParent.activeSelf); }
        // One second of right input leaves the base at 350, which is -10°, and two seconds of left
        // input then give +10°, so the expected turn rate is 10° per second in both directions.
        p.DownPointerRight(); Run(1); p.UpPointerRight(); In(E(p.basePart).y, 349.9f, 350.1f);
        p.DownPointerLeft(); Run(2); p.UpPointerLeft(); Run(1); In(E(p.basePart).y, 9.9f, 10.1f);
        // StartFilling receives the button it came from, and that button is expected to be hidden.
        var button = new GameObject(); p.StartFilling(button); Run(5);
        In(E(p.part6).z, 309.9f, 310.1f); Ok(E(p.part5).z == 0 && !button.activeSelf);
        // At 9.9 s the controls are still hidden; by 10.1 s part5 has reached 270 and the
        // controls, the particles and the camera target are all on.
        Run(4.9f); Ok(!p.controls.activeSelf); Run(0.2f); In(E(p.part5).z, 269.9f, 270.1f);
        Ok(p.controls.activeSelf && p.fillingParticles.activeSelf && Cam == p.fillingParticles.transform);
        // Two MissionDone calls leave the level open; the third shows the level-complete panel
        // about a second later.
        p.MissionDone(); p.MissionDone(); Run(1.1f); Ok(!Gm.pnLevelComplete.activeSelf); p.MissionDone(); Run(1.1f); Ok(Gm.pnLevelComplete.activeSelf);
    }

    [Fact]
    public void J19_PalletJackThrowsFourThenSixthSetDownHandsOver()
    {
        // Passing Gm fills the jack's GameManager field with the scene's manager instead of a
        // fresh object from Fill.
        Level(8); var j = Add<PalletJack>(Gm);
        var car = j.GetComponent<RCC_CarControllerV3>(); var thrower = Obj("Thrower");
        // Four slots under the thrower at x 0–3, z 9 are where thrown loads are expected to land.
        for (int i = 0; i < 4; i++) Obj("Slot", V(i, 0, 9)).transform.SetParent(thrower.transform);
        j.positions = Enumerable.Range(0, 6).Select(i => Obj("Position", V(i, 0, -9))).ToArray();
        // Positions, trailer and go-up button start hidden so their later activation can be
        // checked.
        foreach (var g in j.positions.Append(j.trailer).Append(j.goUpButton)) g.SetActive(false);
        j.trailer.AddComponent<RCC_CarControllerV3>(); j.trailerPosition.position = V(7, 0, 7); j.objectPos.position = V(0, 1, 2); Run(0.02f);
        // A PickAble load that collides with the jack is parented to the lifter, drag goes to 200
        // and the car loses control until about two seconds later, when the lifter sits near y
        // 0.51.
        GameObject load; Touch(j, "OnCollisionEnter", load = Obj("Load", tag: "PickAble"));
        Ok(j.GetComponent<Rigidbody>().drag == 200 && !car.canControl && load.transform.parent == j.lifter.transform);
        Run(2.1f); Ok(car.canControl); In(P(j.lifter).y, 0.5f, 0.52f);
        // Unload lowers the lifter to about -0.74, then frees the load and resets its tag to
        // Untagged.
        j.Unload(); Run(1.4f); In(P(j.lifter).y, -0.75f, -0.73f);
        Ok(load.transform.parent == null && load.tag == "Untagged");
        // Reaching the first position marker brings drag back to 0.5.
        Touch(j, "OnTriggerEnter", j.positions[0]); Ok(j.GetComponent<Rigidbody>().drag == 0.5f);
        // Loads 0–3 go to the thrower and should end at slot i (x i, z 9) under it; loads 4 and 5
        // go to positions[i], end at z -9 under hideObjects, and that marker is destroyed.
        for (int i = 0; i < 6; i++)
        {
            Touch(j, "OnCollisionEnter", load = Obj("Load", tag: "PickAble"));
            Ok(j.positions[i].activeSelf); Run(1.1f);
            Touch(j, "OnTriggerEnter", i < 4 ? thrower : j.positions[i]);
            Run(1.1f); Near(V(i, 0, i < 4 ? 9 : -9), load.transform.position);
            Ok(load.transform.parent == (i < 4 ? thrower : j.hideObjects).transform && (i < 4 || j.positions[i] == null));
            if (i != 3) continue;
            // Only after the fourth throw: 1.5 s later the camera moves to camTarget, the go-up
            // button appears and the story text asks for it.
            Ok(!j.goUpButton.activeSelf); Run(1.5f); Ok(Cam == j.camTarget.transform && j.goUpButton.activeSelf && !car.canControl && Ai.txtStory.text == "Press button to go up");
        }
        Run(2);
        // j == null uses Unity's equality, under which a destroyed component equals null while its
        // fields can still be read.
        Ok(j == null && j.trailer.activeSelf && Cam == j.trailer.transform && j.trailer.GetComponent<RCC_CarControllerV3>().canControl);
        Assert.Equal("100%", Find<Text>("ProgressCount").text);
        // The trailer is expected to have moved to trailerPosition, set to (7, 0, 7) earlier.
        Near(V(7, 0, 7), j.trailer.transform.position);
    }

    [Theory, InlineData(5), InlineData(7), InlineData(9)]
    public void J20_HookPlacesPartAtMarkerAndUnlocksNext(int level)
    {
        // Hook gets a CranController and a MobileTowerCrane, each built by Add on its own machine
        // object.
        Level(level); var h = Add<Hook>(Add<CranController>(), Add<MobileTowerCrane>());
        var parts = new[] { Obj("Part", tag: "PickAble"), Obj("Part") };
        var marks = new[] { Obj("Position"), Obj("Position") };
        BoxCollider c0 = parts[0].GetComponent<BoxCollider>(), c1 = parts[1].GetComponent<BoxCollider>();
        c1.enabled = false; marks[1].SetActive(false);
        // Each marker has a child Pose at (3, 4, 5), which is where a placed part is expected to
        // land.
        foreach (var m in marks) Obj("Pose", V(3, 4, 5)).transform.SetParent(m.transform);
        // The first pose is turned 90° about y, so the placed part's forward should end along +x,
        // which is checked below.
        marks[0].transform.GetChild(0).rotation = Quaternion.Euler(0, 90, 0);
        typeof(Hook).GetField("objects" + level).SetValue(h, parts);
        // The fields are chosen by level number through reflection; on level 9 the positions field
        // holds GameObjects, on the other levels Transforms.
        typeof(Hook).GetField("positions" + level).SetValue(h, level == 9 ? marks : marks.Select(m => m.transform).ToArray());
        h.pickObjectPos.transform.position = V(0, 2, 0); h.secondPlacingObjects.SetActive(false);
        // Stopped reads the mobile crane's stop flag on level 5 and the tower crane's on the other
        // levels.
        var t = parts[0].transform; bool Stopped() => level == 5 ? h.mobileCrane.stop : h.towerCrane.stop;
        Run(0.02f); Touch(h, "OnTriggerEnter", parts[0]);
        // Picking stops the crane, parents the part to the hook and disables the part's collider.
        Ok(Stopped() && t.parent == h.transform && !c0.enabled);
        // Within 0.6 s the part reaches pickObjectPos while the crane is still held; the hold is
        // released between 0.6 and 0.8 s.
        Run(0.6f); Near(V(0, 2, 0), t.position); Ok(Stopped()); Run(0.2f); Ok(!Stopped());
        Touch(h, "OnTriggerEnter", marks[0]); Run(1.1f);
        // On level 5 the marker is only deactivated; on levels 7 and 9 it is destroyed.
        Ok(level == 5 ? !marks[0].activeSelf : marks[0] == null);
        Near(V(3, 4, 5), t.position); Near(Vector3.right, t.rotation * Vector3.forward);
        // Placing the first part enables the second part's collider and shows its marker.
        Ok(t.parent == null && c0.enabled && c1.enabled && marks[1].activeSelf);
        Run(1); Assert.Equal("50%", Find<Text>("ProgressCount").text);
        parts[1].tag = "PickAble"; Touch(h, "OnTriggerEnter", parts[1]); Run(0.8f); Touch(h, "OnTriggerEnter", marks[1]); Run(1.1f);
        // The second placement must log no exception.
        Ok(parts[1].transform.parent == null); Assert.DoesNotContain(Debug.Lines, l => l.StartsWith("Exception"));
        h.SecondTaskAbjects(); Ok(Ai.txtStory.text == "Place modules now" && h.secondPlacingObjects.activeSelf);
    }

    [Fact]
    public void J21_TowerCraneMovesWithinLimitsAndStops()
    {
        // No level is loaded here; Make builds a bare crane whose rotation is limited to ±20°.
        var c = Make<CranController>(); c.minRotatePart = -20; c.maxRotatePart = 20;
        c.scrollPart.localPosition = V(0, 0, 50); c.hookPosition.position = V(1, 2, 3); Run(0.02f);
        Ok(!c.audioSource.enabled);
        // With both inputs at +1 for 2 s, rotation stops at the 20° limit and the scroll part
        // moves from z 50 to about 55.9.
        c.StateRotatPart = c.StateScroll = 1; Run(2);
        Ok(c.audioSource.enabled); In(E(c.rotatPart).y, 20, 20.5f); In(P(c.scrollPart).z, 55.86f, 55.97f);
        c.StateRotatPart = c.StateScroll = -1; Run(11);
        // Eleven seconds at -1 bring rotation to about 340, which is -20°, and the scroll part to
        // z of about 4.
        In(E(c.rotatPart).y, 339.5f, 340.01f); In(P(c.scrollPart).z, 3.9f, 4);
        // Holding down for 4 s shortens the rope to about 0.1; holding up for 5 s lengthens it to
        // about 10.6.
        c.StateRotatPart = c.StateScroll = 0; c.DownPointerDown(); Run(4); c.DownPointerUp(); In(Rope(c.rope), 0.04f, 0.1001f);
        c.UpPointerDown(); Run(5); c.UpPointerUp(); In(Rope(c.rope), 10.6155f, 10.67f);
        Run(0.02f); Ok(!c.audioSource.enabled);
        // With stop set, rotation input does nothing and the hook stays at the old hookPosition
        // (1, 2, 3) even though hookPosition moved to the origin.
        c.stop = true; c.StateRotatPart = 1; c.hookPosition.position = Vector3.zero; Run(1);
        In(E(c.rotatPart).y, 339.5f, 340.01f); Near(V(1, 2, 3), c.hook.transform.position);
    }

    /// <summary>
    /// The crash object's name differs by level: Destroyer on level 5, Over on level 1.
    /// </summary>
    [Theory, InlineData(5, "Destroyer"), InlineData(1, "Over")]
    public void J22_MobileCraneMovesWithinLimitsAndCrashEnds(int level, string crash)
    {
        Level(level); var m = Add<MobileTowerCrane>();
        m.minBody = -20; m.maxBody = 20; m.minLBow = -10; m.maxLBow = 10;
        m.extendPart1.transform.localEulerAngles = m.extendPart2.transform.localEulerAngles = V(0, -90, 0);
        m.followPoint.position = V(1, 2, 3); m.rope.transform.rotation = Quaternion.Euler(20, 30, 0); Run(0.02f);
        // After one frame the rope is expected to keep only its 30° yaw and lose its 20° pitch.
        Near(Quaternion.Euler(0, 30, 0) * Vector3.forward, m.rope.transform.rotation * Vector3.forward);
        // The operating controls show on every level except 5, and the hook starts at followPoint.
        Ok(m.operatingControls.activeSelf == (level != 5)); Near(V(1, 2, 3), m.hook.transform.position);
        m.StateBody = m.StateLBow = 1; m.StateExtexShrink = m.DownUpStat = -1; Run(3);
        Ok(m.audioSource.enabled); In(E(m.body).y, 20, 20.5f); In(E(m.lBow).z, 10, 10.4f);
        // Three seconds of input turn body and boom to their +20 and +10 limits and move
        // extendPart1 and the rope to the checked ranges.
        In(P(m.extendPart1).x, -0.101f, -0.0808f); In(Rope(m.rope), 0.01652f, 0.0167f);
        m.StateBody = m.StateLBow = -1; m.StateExtexShrink = m.DownUpStat = 1; Run(6);
        In(E(m.body).y, 339.5f, 340.01f); In(E(m.lBow).z, 349.6f, 350.01f);
        In(P(m.extendPart1).x, -0.001f, 0.021f); In(Rope(m.rope), 0.0055f, 0.00562f);
        // The audio source turns off one frame after every input returns to 0.
        m.StateBody = m.StateLBow = m.StateExtexShrink = m.DownUpStat = 0; Run(0.02f); Ok(!m.audioSource.enabled);
        // Touching the crash object shows the game-over panel within about 2 s.
        Touch(m, "OnTriggerEnter", Obj(crash)); Run(2.1f); Ok(Gm.pnGameOver.activeSelf);
    }
}
