/*
 * Runs the bulldozer, excavator, loader, trailer and mixer through their timed steps and checks
 * which vehicle gets control, what the camera anchor follows, the progress text and the end
 * panels. Machine sets the level, builds and loads GamePlay and keeps the progress-count Text in
 * count. In one Host.Build it then creates a camera, a machine object with a car controller, a
 * Rigidbody and a child, adds T, lets the test wire fields, and fills the rest. Car, Off and Enter
 * set up hand-over vehicles, hidden objects and named trigger contacts.
 */
using System.Linq;
using com.ootii.Cameras;
using UnityEngine;
using UnityStandardAssets.Cameras;
using Xunit;

public class MachineTests : GameTest
{
    /// <summary>
    /// P is a shared target position that tests give to hand-over and destination points.
    /// </summary>
    static readonly Vector3 P = new Vector3(1, 2, 3);
    /// <summary>
    /// Set by Machine; tests compare its text with progress values such as "33%".
    /// </summary>
    UnityEngine.UI.Text count;

    T Machine<T>(int level, System.Action<T> wire = null) where T : Component
    {
        Preferences.Instance.Level = level;
        Host.Build(() => Scenes.Sdk());
        Host.Load("GamePlay");
        count = Object.FindObjectOfType<ProgressBar>().progressCount;
        T m = null;
        Host.Build(() =>
        {
            new GameObject("Cam", typeof(CameraController));
            var g = new GameObject("M", typeof(RCC_CarControllerV3), typeof(Rigidbody));
            Kid(g);
            m = g.AddComponent<T>();
            // wire runs before Fill, so the fields it assigns are kept and only the empty ones get
            // fresh objects.
            wire?.Invoke(m);
            Fill(m);
        });
        return m;
    }

    static GameObject Kid(GameObject g) { var k = new GameObject("Kid"); k.transform.SetParent(g.transform); return k; }
    /// <summary>
    /// Car gives g an inactive child and a car controller; hand-over checks then read that
    /// controller's canControl.
    /// </summary>
    static RCC_CarControllerV3 Car(GameObject g) { Kid(g).SetActive(false); return g.AddComponent<RCC_CarControllerV3>(); }
    static void Off(params GameObject[] gs) { foreach (var g in gs) g.SetActive(false); }
    /// <summary>
    /// The contact object is named and tagged with the same string, so code that checks either one
    /// sees it.
    /// </summary>
    static void Enter(Component c, string name) => Touch(c, "OnTriggerEnter", new GameObject(name) { tag = name });
    static GameManager GM => Object.FindObjectOfType<GameManager>();
    static Transform Anchor => Object.FindObjectOfType<CameraController>().Anchor;
    static float Drag(Component c) => c.GetComponent<Rigidbody>().drag;
    /// <summary>
    /// Vectors match when they are less than 0.01 apart.
    /// </summary>
    static void Near(Vector3 want, Vector3 got) => Assert.True((want - got).magnitude < 0.01f);

    /// <summary>
    /// The pile count differs by level (4, 2, 17), so totalObjects is checked against piles - 1
    /// after one delivery.
    /// </summary>
    [Theory, InlineData(1, 4), InlineData(3, 2), InlineData(9, 17)]
    public void J13_BuildozerScoopsDumpsThenSwapsOrHandsOver(int level, int piles)
    {
        var b = Machine<Buildozer>(level);
        RCC_CarControllerV3 rcc = b.GetComponent<RCC_CarControllerV3>(), loader = Car(b.loader), mixer = Car(b.mixture);
        var (car, cam) = (b.playerCam.AddComponent<RCC_Camera>(), b.freeRegCame.AddComponent<FreeLookCam>());
        // Both level9Position and mixturePositio are moved to P; only on level 9 is the bulldozer
        // expected to start at P and be marked static.
        b.level9Position.transform.position = b.mixturePositio.transform.position = P;
        Off(b.container2);
        var sand = new GameObject().AddComponent<SandParticles>();
        var pile = Enumerable.Range(0, piles).Select(_ => new GameObject { tag = "PickAble" }).ToArray();
        Host.Frame();
        Assert.Equal(level == 9, b.transform.position == P && b.gameObject.isStatic);
        // Unloading with nothing loaded comes before any load.
        b.UnloadFront();
        b.LoadFront(pile[0]);
        // Within 1.1 s pile[0] is destroyed (Unity's false for a destroyed object) and the car
        // loses control, which returns by 2.2 s.
        Host.Run(1.1f); Assert.False(pile[0] || rcc.canControl);
        Host.Run(1.1f); Assert.True(rcc.canControl);
        b.LoadFront(pile[1]);
        // The repeated unloads must not destroy pile[1], which is checked below.
        b.UnloadFront(); b.UnloadFront();
        Host.Run(5); Assert.Equal((piles - 1, true), (b.totalObjects, (bool)pile[1]));
        // Only level 1 swaps container1 for container2, sets the sand's upComingValue to 0.9 and
        // keeps the car in control.
        Assert.Equal(level == 1, !b.container1.activeSelf && b.container2.activeSelf && sand.upComingValue == 0.9f && rcc.canControl);
        Assert.Equal(level == 1 ? 0 : 0.5f, b.upcomingSand.transform.position.y, 3);
        // Level 3 hands control to the loader and points the follow camera at it; level 9 moves
        // the mixer to P and points the free-look camera at it.
        Assert.Equal((level == 3, level == 3 ? b.loader.transform : null), (loader.canControl && !b.buildozerControls.activeSelf, car.playerCar));
        Assert.Equal((level == 9, level == 9 ? b.mixture.transform : null), (mixer.canControl && b.mixture.transform.position == P, cam.Target));
    }

    [Fact]
    public void J14_ExcavatorJointLimitsPickDropAndFall()
    {
        // GM and progress point at the scene objects so the excavator updates the visible progress
        // bar.
        var e = Machine<ExcavatorControl>(2, x => { x.GM = GM; x.progress = Object.FindObjectOfType<ProgressBar>(); });
        // Three tasks, so one completed step reads as 33%.
        Object.FindObjectOfType<MissionAI>().taskToDo = 3;
        e.maxBody = 3.5f; e.minBody = -3.5f; e.maxHand = 69;
        e.StateBody = e.StateHand = 1;
        // After 1.5 s the summed body and hand Euler angles must equal (0, 4, 70), and dropNow is
        // set while pickNow is clear.
        Host.Run(1.5f); Near(new Vector3(0, 4, 70), e.body.localEulerAngles + e.hand.localEulerAngles);
        Assert.True(e.dropNow && !e.pickNow);
        e.StateBody = e.StateHand = -1;
        // Reversed input brings the body to 356, which is -4°, and the flags swap.
        Host.Run(1.5f); Assert.Equal(356, e.body.localEulerAngles.y, 2);
        Assert.True(e.pickNow && !e.dropNow);
        Off(e.sandInhand);
        var pile = new GameObject { tag = "PickAble" };
        Touch(e, "OnTriggerEnter", pile);
        // Touching a pile shows the sand in the hand after 1.1 s and sets the pile's local y to
        // -0.5.
        Host.Run(1.1f); Assert.Equal((true, -0.5f), (e.sandInhand.activeSelf, pile.transform.localPosition.y));
        Enter(e, "Thrower");
        // Reaching the thrower empties the hand, counts one task and sets loaderSand's y scale to
        // 1.3.
        Host.Run(2.1f); Assert.Equal((false, "33%"), (e.sandInhand.activeSelf, count.text));
        Assert.Equal(1.3f, e.loaderSand.transform.localScale.y, 3);
        // A TrailerPath is made so that reaching the destination hands over to its trailer; drag
        // goes to 200.
        var path = Make<TrailerPath>();
        Enter(e, "Destination");
        Host.Run(1.6f); Assert.Equal((200f, path.trailer.transform), (Drag(e), Anchor));
        // Dropping the excavator to y -115 ends in game over within about 2 s.
        e.transform.position = new Vector3(0, -115, 0);
        Host.Run(2.1f); Assert.True(GM.pnGameOver.activeSelf);
    }

    [Theory, InlineData(2), InlineData(3)]
    public void J15_LoaderHandsOverOrUnloadsAndReturns(int level)
    {
        var l = Machine<Loader>(level);
        var ex = Car(l.excvator);
        Off(l.thrower, l.newDestination);
        l.loaderSand.transform.localScale = Vector3.zero;
        l.newPos.position = P;
        Host.Run(0.1f);
        // Only level 3 is expected to fill loaderSand to full scale at the start.
        Assert.Equal(level == 3, l.loaderSand.transform.localScale == Vector3.one);
        Enter(l, "Destination");
        if (level == 2)
        {
            // On level 2 reaching the destination moves the loader to P, freezes it with drag 200,
            // shows the thrower and gives control and the camera to the excavator.
            Host.Run(2.6f); Assert.Equal(("50%", l.excvator.transform, P, 200f), (count.text, Anchor, l.transform.position, Drag(l)));
            Assert.True(ex.canControl && l.thrower.activeSelf && !l.GetComponent<RCC_CarControllerV3>().canControl);
            return;
        }
        // On level 3 the trailer tips to z 306 (-54°), then returns to 0 by about 17 s, emptying
        // the sand and counting progress.
        Host.Run(3.1f); Near(new Vector3(0, 90, 306), l.trailer.transform.localEulerAngles);
        Host.Run(14.3f); Near(new Vector3(0, 90, 0), l.trailer.transform.localEulerAngles);
        Assert.Equal((0f, "50%", true, 0f), (l.loaderSand.transform.localScale.y, count.text, l.newDestination.activeSelf, Drag(l)));
        Enter(l, "Destination");
        // A second arrival at the destination completes the level.
        Host.Run(5); Assert.True(GM.pnLevelComplete.activeSelf);
    }

    [Theory, InlineData(1), InlineData(5), InlineData(7), InlineData(9)]
    public void J16_TrailerPathAndTrailerHandOverPerLevel(int level)
    {
        var t = Machine<Trailer>(level);
        var p = Make<TrailerPath>();
        p.trailer = t.gameObject;
        // cargo pieces are expected to show on levels 5, 7 and 9 respectively; shown holds the
        // per-level objects and the tower crane controls.
        GameObject[] cargo = { t.structureSupport, t.roorParts, t.roof2 }, shown = { t.activeObjects, t.activeObjects5, t.activeObjects7, t.activeObjects9, t.towerCraneConstrols };
        // The trailer itself starts inactive; CloseDoor is expected to activate it.
        Off(cargo.Concat(shown).Append(t.gameObject).ToArray());
        RCC_CarControllerV3 ex = Car(t.excevator), crane = Car(t.mobileCrane);
        Host.Run(3.1f); Assert.Equal(new Vector3(1, 1, 2.3f), p.transform.localScale);
        p.CloseDoor();
        // After the door closes, the trailer is active, the path's excavator is hidden and the
        // camera follows the trailer.
        Host.Run(1.6f); Assert.True(t.gameObject.activeSelf && !p.excevator.activeSelf && Anchor == t.transform);
        Assert.Equal(new[] { level == 5, level == 7, level == 9 }, cargo.Select(g => g.activeSelf));
        Enter(t, "Over");
        Enter(t, "Destination");
        // "Over" is sent before "Destination", so game over is shown while the trailer is hidden,
        // counted at 50% and frozen with drag 200.
        Host.Run(2.1f); Assert.Equal(("50%", true, false, 200f), (count.text, GM.pnGameOver.activeSelf, t.gameObject.activeSelf, Drag(t)));
        Assert.Equal(new[] { level == 1, level == 5, level == 7, level == 9, level > 5 }, shown.Select(g => g.activeSelf));
        // Control goes to the excavator on level 1 and the mobile crane on level 5; on other
        // levels the camera stays on the trailer.
        Assert.Equal((level == 1, level == 5, level == 1 ? ex.transform : level == 5 ? crane.transform : t.transform), (ex.canControl, crane.canControl, Anchor));
    }

    [Theory, InlineData(4), InlineData(6)]
    public void J17_MixerFillsAndPoursOrHandsOverToPump(int level)
    {
        var m = Machine<Mixture>(level);
        // Three tasks, so progress moves in steps of 33%.
        Object.FindObjectOfType<MissionAI>().taskToDo = 3;
        Off(m.fillerParticles, m.newDestination, m.fillingParticles, m.fillingConcrete, m.pumpControls);
        m.fillingConcrete.transform.localScale = Vector3.zero;
        m.fillerPos.position = m.level6NewPosition.transform.position = P;
        // One frame in, only level 6 has already turned rotatePart.
        Host.Frame(); Assert.Equal(level == 6, m.rotatePart.transform.localEulerAngles != Vector3.zero);
        Enter(m, "Destination");
        // Reaching the destination moves the mixer to P, which both fillerPos and
        // level6NewPosition were set to.
        Host.Run(2.1f); Assert.Equal(P, m.transform.position);
        if (level == 6)
        {
            Assert.Equal(("33%", m.pumpFillingObject.transform), (count.text, Anchor));
            // On level 6 the camera follows the pump-filling object, and about 6 s later the pump
            // controls appear and the camera moves to camFollwPart.
            Host.Run(6.1f); Assert.Equal((true, m.camFollwPart.transform, 0f), (m.pumpControls.activeSelf, Anchor, Drag(m)));
            return;
        }
        Assert.True(m.fillerParticles.activeSelf);
        Host.Run(5.1f); Assert.Equal((false, true, "33%", 0f), (m.fillerParticles.activeSelf, m.newDestination.activeSelf, count.text, Drag(m)));
        Enter(m, "Destination");
        Host.Run(1.6f); Assert.Equal(m.newPosition.position, m.transform.position);
        m.UnloadMixture();
        Host.Run(3.3f); Assert.True(!m.btnUnlod.activeSelf && m.fillingParticles.activeSelf && m.fillingConcrete.activeSelf);
        // Orientation is compared by where the local right axis points, since several Euler
        // triples give the same rotation.
        Near(Quaternion.Euler(0, 270, 40) * Vector3.right, m.rotatePart.transform.localRotation * Vector3.right);
        Host.Run(19); Assert.Equal("66%", count.text);
        // The level completes only after the concrete reaches full scale.
        Host.Run(6); Assert.True(GM.pnLevelComplete.activeSelf && m.fillingConcrete.transform.localScale == Vector3.one);
    }
}
