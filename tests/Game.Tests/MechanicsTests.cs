/*
 * Covers the smaller behaviours: touch axes setting machine states, grouped part placement,
 * raising parts by trigger and particles, drag-and-drop icons, the automatic door, looping scenery
 * motions, waypoint gizmos, mouse targeting and the reporter. Level-bound tests call Play, which
 * sets the level, builds and loads GamePlay and runs one frame; the others build single components
 * with Make. Progress is read through Done from the scene's progress bar text.
 */
using System;
using System.Linq;
using ControlFreak2;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.SceneUtils;
using Xunit;
using Object = UnityEngine.Object;

public class MechanicsTests : GameTest
{
    static void Play(int level)
    {
        Preferences.Instance.Level = level;
        Host.Build(() => Scenes.Sdk());
        Host.Load("GamePlay");
        Host.Frame();
    }

    /// <summary>
    /// Done looks up the progress bar on every read, so it always shows the current text.
    /// </summary>
    static string Done => Object.FindObjectOfType<ProgressBar>().progressCount.text;
    static GameObject[] Objs(int n) => Enumerable.Range(0, n).Select(i => new GameObject("o" + i)).ToArray();

    [Fact]
    public void J23_TouchAxesSetTheMachineStates()
    {
        var f = Make<FreakManager>();
        // axes and the states list below are in the same order: axis i drives state i.
        string[] axes = { "ExcvatorHor", "ExcvatorVer", "ArmHandVer", "ArmHandHor", "SCranRotateHor", "SCranRotateVer", "MobilerCranRH", "MobilerCraneRV", "MobilerCraneLH", "MobilerCraneLV" };
        ExcavatorControl e = f.excavator; CranController c = f.Crane; MobileTowerCrane m = f.mobilerTowerCrane;
        Func<int[]> states = () => new[] { e.StateBody, e.StateLBow, e.StateArm, e.StateHand, c.StateRotatPart, c.StateScroll, m.StateBody, m.StateLBow, m.StateExtexShrink, m.DownUpStat };
        foreach (float v in new[] { 1, 0.9f })
        {
            // Even axes get +v and odd axes -v, so a full value should yield 1, -1, 1, …
            for (int i = 0; i < 10; i++) CF2Input.SetAxis(axes[i], i % 2 == 0 ? v : -v);
            Host.Frame();
            // At full deflection each state matches the sign of its axis; 0.9 is expected to leave
            // every state at 0.
            Assert.Equal(Enumerable.Range(0, 10).Select(i => v < 1 ? 0 : i % 2 == 0 ? 1 : -1), states());
        }
    }

    /// <summary>
    /// Each case gives a level and the look angle the camera should end on; level 4 keeps the 7 set
    /// below, since it has no next group.
    /// </summary>
    [Theory, InlineData(10, 90f), InlineData(12, -90f), InlineData(13, 0f), InlineData(4, 7f)]
    public void J24_PartsMoveInTurnThenTheNextGroupShowsAlone(int level, float angle)
    {
        Play(level);
        bool next = level != 4;
        var cam = Make<FreeLookCam>();
        cam.m_LookAngle = 7;
        var hook = new GameObject().AddComponent<Hook>();
        hook.isPick = true;
        var p = Make<PlacingObjects>();
        p.placingParents = Objs(4);
        p.placingParents[3].SetActive(false);
        // Group 2 is the current one, and part 0 starts as its child.
        p.placing = 2;
        Transform[] parts = Objs(2).Select(g => g.transform).ToArray(), to = Objs(2).Select(g => g.transform).ToArray();
        p.placingObjects = parts.Select(t => t.gameObject).ToArray();
        p.placingObjectsPositions = to;
        parts[0].parent = p.placingParents[2].transform;
        // Targets sit at (0, 5, 3) and (1, 5, 3) with yaw 30 and 60.
        for (int i = 0; i < 2; i++) { to[i].position = new Vector3(i, 5, 3); to[i].eulerAngles = new Vector3(0, 30 + 30 * i, 0); }
        p.placer.SetActive(false);
        p.cranePosition.transform.position = new Vector3(3, 4, 5);
        p.PlacingNow();
        // Parts are placed in turn, each within about a second: after 1.1 s only part 0 is in
        // place and unparented.
        Host.Run(1.1f);
        Assert.Null(parts[0].parent);
        Assert.Equal(to[0].position, parts[0].position);
        Assert.Equal(30, parts[0].eulerAngles.y, 2);
        Assert.NotEqual(to[1].position, parts[1].position);
        Host.Run(1);
        Assert.Equal(to[1].position, parts[1].position);
        Assert.Equal(60, parts[1].eulerAngles.y, 2);
        // On levels other than 4, finishing the group shows the placer and the fade screen and
        // clears the hook's isPick flag.
        Assert.Equal(next, p.placer.activeSelf);
        Assert.Equal(!next, hook.isPick);
        Assert.Equal(next, Object.FindObjectOfType<GameManager>().fadScreen.activeSelf);
        Assert.False(p.placingParents[3].activeSelf);
        Host.Run(2.5f);
        var ai = Object.FindObjectOfType<MissionAI>();
        Assert.Equal(next ? "Place next parts" : ai.levelStory, ai.txtStory.text);
        Assert.Equal(angle, cam.m_LookAngle);
        // Level 4 leaves groups 0–2 shown and group 3 hidden; the other levels show only group 3.
        Assert.Equal(new[] { !next, !next, !next, next }, p.placingParents.Select(g => g.activeSelf));
        Assert.Equal(level == 12, p.crane.transform.parent == p.cranParent.transform);
        // Only level 12 parents the crane to cranParent and moves it to cranePosition.
        Assert.Equal(level == 12 ? new Vector3(3, 4, 5) : Vector3.zero, p.crane.transform.position);
    }

    [Fact]
    public void J25_APointInsideRaisesThePartToOneProgress()
    {
        Play(1);
        var d = Make<CollisionDetector>();
        Transform part = d.upCommingObject.transform;
        // A point staying inside for 1 s and then leaving raises the part by 0.5, from 131 to
        // 131.5.
        part.localPosition = new Vector3(0, 131, 0);
        var point = new GameObject("Point");
        Touch(d, "OnTriggerStay", point);
        Host.Run(1);
        Touch(d, "OnTriggerExit", point);
        Host.Run(1);
        Assert.Equal(131.5f, part.localPosition.y, 2);
        // Two more 2.5 s stays take it to about 131.7 and count one of two steps, 50%.
        for (int i = 0; i < 2; i++) { Touch(d, "OnTriggerStay", point); Host.Run(2.5f); }
        Assert.InRange(part.localPosition.y, 131.69f, 131.71f);
        Assert.Equal("50%", Done);
    }

    /// <summary>
    /// Each case gives a level, the final y the particle-hit object should reach, and how many
    /// seconds the rise takes; 0 means no rise.
    /// </summary>
    [Theory, InlineData(3, 0f, 0), InlineData(7, 7.84f, 10), InlineData(9, 10f, 15), InlineData(10, 0f, 0)]
    public void J25_ParticlesAndLoadsActOnTheirLevels(int level, float y, int secs)
    {
        Play(level);
        var s = Make<SandParticles>();
        var p = Make<PickObjects>();
        var up = new GameObject("UpComing", typeof(BoxCollider));
        Touch(s, "OnParticleCollision", up);
        Touch(p, "OnCollisionEnter", new GameObject("Destroyer"));
        Touch(p, "OnTriggerEnter", new GameObject("Final"));
        if (secs > 0)
        {
            // Half a second before the end the object is still rising between 1 and y, and no
            // progress is counted yet.
            Host.Run(secs - 0.5f);
            Assert.InRange(up.transform.localPosition.y, 1, y - 0.01f);
            Assert.Equal("0%", Done);
        }
        Host.Run(2.6f);
        Assert.Equal(y, up.transform.localPosition.y, 3);
        // The hit object's collider is removed only on levels where it rises.
        Assert.Equal(secs > 0, up.GetComponent<BoxCollider>() == null);
        // On level 3 the PickObjects component is expected to be destroyed; on the other levels it
        // stays and progress reaches 50%.
        Assert.Equal(level != 3, p != null);
        Assert.Equal(level == 3 ? "0%" : "50%", Done);
    }

    [Fact]
    public void J26_DraggedIconFollowsThePointerAndDropsOnItsZone()
    {
        Play(1);
        var d = Make<Draggable>("Brick");
        // Adding a RectTransform replaces the plain Transform, which is why the result is cast.
        var icon = (RectTransform)d.gameObject.AddComponent<RectTransform>();
        var img = d.gameObject.AddComponent<Image>();
        d.Sprite = new[] { d.gameObject };
        icon.localPosition = new Vector3(10, 20, 0);
        Host.Frame();
        var e = new PointerEventData { position = new Vector2(300, 200), pointerDrag = d.gameObject };
        d.OnBeginDrag(e);
        // The icon follows the pointer, and raycastTarget stays off while it is dragged.
        Assert.Equal(new Vector3(300, 200, 0), icon.position);
        Assert.False(img.raycastTarget);
        e.position = new Vector2(400, 250);
        d.OnDrag(e);
        Assert.Equal(new Vector3(400, 250, 0), icon.position);
        d.OnEndDrag(e);
        Host.Run(0.3f);
        // After 0.3 s the icon is still returning; by 0.6 s it is back at (10, 20) and can receive
        // raycasts again.
        Assert.False(img.raycastTarget);
        Host.Run(0.3f);
        Assert.Equal(new Vector3(10, 20, 0), icon.localPosition);
        Assert.True(img.raycastTarget);

        var z = Make<DropZone>();
        // The zone accepts an icon by name, so the "Stone" drop that follows leaves everything
        // unchanged.
        z.dragObj.name = "Brick";
        z.activeObject.SetActive(false);
        var other = Make<Draggable>("Stone");
        other.Sprite = d.Sprite;
        z.OnDrop(new PointerEventData { pointerDrag = other.gameObject });
        Assert.True(z.gameObject.activeSelf && other.gameObject.activeSelf && d.gameObject.activeSelf);
        Assert.False(z.activeObject.activeSelf);
        // The matching drop shows activeObject and hides both the zone and the icon.
        z.OnDrop(e);
        Assert.True(z.activeObject.activeSelf);
        Assert.False(z.gameObject.activeSelf || d.gameObject.activeSelf);
        Host.Run(0.04f);
        Assert.NotEqual(Vector3.zero, z.activeObject.transform.localEulerAngles);
        Host.Run(2.1f);
        // activeObject turns briefly and settles at zero rotation by about 2 s, counting 50%.
        Assert.Equal(Vector3.zero, z.activeObject.transform.localEulerAngles);
        Assert.Equal("50%", Done);
    }

    [Fact]
    public void J27_DoorOpensOverSevenSecondsAndClosesTenSecondsLater()
    {
        var a = Make<AutomaticDoor>();
        Transform door = new GameObject("Door").transform;
        door.SetParent(a.transform);
        Host.Frame();
        // The door moves to x -5.6 over about 7 s and is still between -1 and -5.59 at 6 s.
        a.OpenDoor();
        Host.Run(6);
        Assert.InRange(door.localPosition.x, -5.59f, -1);
        Host.Run(1.1f);
        Assert.Equal(-5.6f, door.localPosition.x, 3);
        // After CloseNow the door waits 10 s, then returns to 0 over about 7 s.
        a.CloseNow();
        Host.Run(10);
        Assert.Equal(-5.6f, door.localPosition.x, 3);
        Host.Run(7.1f);
        Assert.Equal(0, door.localPosition.x, 3);
    }

    [Fact]
    public void J28_SceneryBlinksPulsesMovesSwingsSpinsTurnsAndScrolls()
    {
        var a = Make<AnimatObjects>();
        MeshRenderer mesh = a.gameObject.AddComponent<MeshRenderer>();
        a.mat1 = new Material { name = "m1" };
        a.mat2 = new Material { name = "m2" };
        a.animatPointingArea = a.animatUpDown = true;
        a.animateValue = 0.5f;
        a.moveValue = 2;
        var rv = Make<RotateVehicles>();
        var r = Make<Rotate>();
        var w = Make<WheelMover>();
        w.X = true;
        w.turnSpeed = 1;
        w.direction = -1;
        var m = Make<MoveOfset>();
        m.gameObject.AddComponent<MeshRenderer>();
        m.scrollSpeed = 0.25f;
        Transform area = a.animateArea.transform, up = a.animateObject.transform;
        Host.Run(0.3f);
        // The renderer alternates materials: m2 at 0.3 s, back to m1 by 0.42 s, when the area's
        // scale is back at 0.5.
        Assert.Same(a.mat2, mesh.material);
        Assert.InRange(area.localScale.x, 0.51f, 0.99f);
        Host.Run(0.12f);
        Assert.Same(a.mat1, mesh.material);
        Assert.Equal(0.5f, area.localScale.x, 3);
        Assert.InRange(up.localPosition.y, 0.1f, 1.9f);
        Host.Run(1.1f);
        Assert.Equal(2, up.localPosition.y, 3);
        // At 1.52 s of total time the spinner reads 152, which implies 100° per second, and the
        // wheel reads 284, which is -76°.
        Assert.Equal(152, r.transform.eulerAngles.y, 2);
        Assert.Equal(284, w.transform.eulerAngles.x, 2);
        // The offset is scrollSpeed 0.25 × 1.52 s = 0.38.
        Assert.Equal(0.38f, m.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").x, 3);
        Assert.InRange(rv.transform.eulerAngles.y, 1, 25);
        Host.Frame();
        // The rising object, at 2 one frame earlier, is expected back at 0.
        Assert.Equal(0, up.localPosition.y, 3);
        Host.Run(8.48f);
        Assert.Equal(26, rv.transform.eulerAngles.y, 1);
        Host.Run(10);
        Assert.Equal(312, rv.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void J29_PathGizmosMouseTargetAndReporterDraws()
    {
        var w = Make<WayPoints>();
        Vector3[] pts = { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(1, 2, 0) };
        foreach (Vector3 v in pts) new GameObject().transform.SetParent(w.transform);
        for (int i = 0; i < 3; i++) w.transform.GetChild(i).position = pts[i];
        Gizmos.Lines.Clear();
        Gizmos.Spheres.Clear();
        w.SendMessage("OnDrawGizmos");
        // Lines join consecutive waypoints in red, and spheres of radius 0.3 mark every point
        // after the first.
        Assert.Equal(new[] { (pts[0], pts[1], Color.red), (pts[1], pts[2], Color.red) }, Gizmos.Lines);
        Assert.Equal(new[] { (pts[1], 0.3f, Color.red), (pts[2], 0.3f, Color.red) }, Gizmos.Spheres);

        // A camera at (3, 10, 4) looking straight down over a large ground box gives the mouse ray
        // something to hit.
        var cam = new GameObject("Cam", typeof(Camera)) { tag = "MainCamera" };
        cam.transform.position = new Vector3(3, 10, 4);
        cam.transform.eulerAngles = new Vector3(90, 0, 0);
        new GameObject("Ground", typeof(BoxCollider)).transform.localScale = new Vector3(100, 1, 100);
        var t = Make<PlaceTargetWithMouse>();
        var look = t.setTargetOn.AddComponent<FreeLookCam>();
        var rep = new GameObject("R", typeof(Reporter), typeof(ReporterGUI)).GetComponent<Reporter>();
        CF2Input.mousePosition = new Vector3(640, 360, 0);
        Host.Frame();
        Assert.Equal(Vector3.zero, t.transform.position);
        CF2Input.MouseDown = true;
        Host.Frame();
        CF2Input.MouseDown = false;
        // The target moves only on the frame the mouse is down; it lands at (3, 2, 4) and the
        // free-look camera targets it.
        Assert.Equal(new Vector3(3, 2, 4), t.transform.position);
        Assert.Same(t.transform, look.Target);
        // Two frames have run, so the reporter is expected to have drawn twice.
        Assert.Equal(2, rep.Draws);
    }
}
