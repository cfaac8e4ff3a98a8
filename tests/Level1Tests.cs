/*
 * Builds a first sea level out of bare GameObjects and drives it with simulated presses, swipes
 * and taps to check its scripted events in order. Scene lays out the parts every level shares
 * while the level and a prefab holder stay inactive. Build then adds this level's triggers, gulls,
 * seaweed clumps and boss, and Play activates the level and skips its intro. Each test calls
 * Build, or StartAt, which builds and then places the boat, before sending input, so the input
 * helpers can read the fields Build fills. Scene, Play, SailTo, Make, Add and Trigger are internal
 * static and are reused by the second level's tests.
 */
using UnityEngine;
using Xunit;

public class Level1Tests : GameTest
{
    Scene1Manager manager;
    Scene1Boat boat;
    ZhangyuInstance octopus;
    Animator gull, boatGull, clumpA, clumpB, jianlong;

    /// <summary>
    /// Parents first and then sets the world position, so x and y are world coordinates wherever
    /// the parent sits.
    /// </summary>
    internal static GameObject Make(string name, GameObject parent, float x = 0f, float y = 0f)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        go.transform.position = new Vector3(x, y, 0f);
        return go;
    }

    internal static T Add<T>(string name, GameObject parent, float x = 0f, float y = 0f) where T : Component => Make(name, parent, x, y).AddComponent<T>();

    /// <summary>
    /// A 1 by 20 trigger box centred at height 0 spans y -10 to 10, so the boat crosses it at any
    /// height. The box is named after its x so several can share one parent.
    /// </summary>
    internal static TriggerController Trigger(GameObject parent, float x)
    {
        BoxCollider box = Add<BoxCollider>("Tri" + x, parent, x);
        box.isTrigger = true;
        box.size = new Vector3(1f, 20f, 1f);
        return box.gameObject.AddComponent<TriggerController>();
    }

    // A level (inactive until Play): boat, camera, manager with the parts all levels hold; prefabs stay inactive.
    internal static T Scene<T, B>(float drag) where T : BaseSceneManager where B : BaseBoatController
    {
        // Both holders are switched off before any component is added, so no script here wakes
        // before the tests fill in its fields. Templates kept under prefabs never run themselves.
        GameObject level = new GameObject("Level"), prefabs = new GameObject("Prefabs"), boat = Make("Boat", level);
        level.SetActive(false);
        prefabs.SetActive(false);
        // Drag is the one boat setting each level passes in: 3 for the first level, 0.5 for the
        // second. Frozen rotation keeps the box upright.
        Rigidbody rb = boat.AddComponent<Rigidbody>();
        rb.drag = drag;
        rb.constraints = RigidbodyConstraints.FreezeRotation;
        boat.AddComponent<BoxCollider>();
        // The sea the boat rests on at y 0: a solid box with its top at y -0.5.
        Add<BoxCollider>("Sea", level, 150f, -5.5f).size = new Vector3(400f, 10f, 100f);
        B b = boat.AddComponent<B>();
        b.acceleration = 30f;
        b.enginePos = boat.transform;
        // The rider sits 1 unit above the boat as its child; tests read its triggers through
        // boat.player.
        b.player = Add<Animator>("Dino", boat, 0f, 1f);
        b.player.gameObject.AddComponent<PlayerStatus>();
        GameObject cam = Make("Camera", level);
        cam.transform.position = new Vector3(0f, 0f, -10f);
        cam.tag = "MainCamera";
        cam.AddComponent<CameraController>()._target = boat.transform;
        Add<Camera>("LiquidCamera", cam);
        GameObject m = Make("Manager", level);
        m.AddComponent<UserInput>().boat = boat.transform;
        MgrExp exp = m.AddComponent<MgrExp>();
        exp.enabled = false;
        exp.isFree = true;
        T manager = m.AddComponent<T>();
        manager.playerTransform = boat.transform;
        manager.cubeWall = Make("CubeWall", m).transform;
        manager.start = Make("Start", m).transform;
        manager.end = Make("End", m).transform;
        manager.end.gameObject.SetActive(false);
        Add<SpriteRenderer>("Mask", manager.end.gameObject);
        Add<Animator>("Movie", manager.end.gameObject);
        manager.rightBtn = m.AddComponent<SpriteRenderer>();
        manager.m_water = Add<WaterTester>("Water", prefabs);
        return manager;
    }

    // Loads the level as the scene would and skips its intro with a tap.
    internal static void Play(GameObject level)
    {
        // Activating the level wakes every script set up while it was off. One step lets them run
        // before the tap at (960, 540) is sent.
        level.SetActive(true);
        Host.Step();
        Tap(960f, 540f);
    }

    /// <summary>
    /// Path points lie 4 units right of the gull at the given heights and share its parent. The
    /// boat's own gull therefore keeps its path moving with the boat.
    /// </summary>
    static Animator Gull(GameObject parent, float x, float y, params float[] pathY)
    {
        HainiaoAnimation h = Add<Animator>("Gull", parent, x, y).gameObject.AddComponent<HainiaoAnimation>();
        h.path = System.Array.ConvertAll(pathY, py => Make("Path", parent, x + 4f, py).transform);
        return h.GetComponent<Animator>();
    }

    /// <summary>
    /// Cuts sit 0.6 apart starting at x, each on the Interactive layer with a 0.2 by 3 box spanning
    /// y -1.5 to 1.5. For example, the clump at 32 with two cuts has them at 32 and 32.6.
    /// </summary>
    static Animator Clump(GameObject parent, float x, int cuts)
    {
        GameObject go = Make("Maweizao", parent, x, 0f);
        for (int i = 0; i < cuts; i++)
        {
            GameObject c = Make("Cut" + (i + 1), go, x + i * 0.6f, 0f);
            c.layer = LayerMask.NameToLayer("Interactive");
            c.AddComponent<BoxCollider>().size = new Vector3(0.2f, 3f, 1f);
        }
        return go.AddComponent<Animator>();
    }

    void Build()
    {
        manager = Scene<Scene1Manager, Scene1Boat>(3f);
        // The swipe test reads point 14 of this LineRenderer.
        manager.gameObject.AddComponent<LineRenderer>();
        GameObject level = manager.transform.parent.gameObject, prefabs = manager.m_water.transform.parent.gameObject, b = manager.playerTransform.gameObject;
        boat = b.GetComponent<Scene1Boat>();
        boat.paotai = Make("Paotai", b, 1f, 0.5f).transform;
        Make("Base", boat.paotai.gameObject, 1f, 0.5f);
        Make("Muzzle", boat.paotai.gameObject, 1.5f, 0.5f);
        boat.paodan = Add<Animator>("Paodan", b, 1f, 0.5f);
        boat.paodanFX = Make("Boom", prefabs);
        boat.paodanPrefab = Make("Ball", prefabs);
        boat.paodanPrefab.AddComponent<SpriteRenderer>().gameObject.AddComponent<Rigidbody>().gameObject.AddComponent<Scene1Paodan>();
        // The boat's gull starts 4 left of and 8 above the boat, with path heights 6, 3 and 1 at
        // the boat's own x, all as boat children.
        boatGull = Gull(b, -4f, 8f, 6f, 3f, 1f);
        boat.hainiaos = new[] { boatGull.GetComponent<HainiaoAnimation>() };

        manager.fingerGuideSlide = Make("GuideSlide", level);
        manager.fingerGuideClick = Make("GuideClick", level);
        // Triggers in order of x: gull reset at 10, gull at 20, first seaweed at 26, second
        // seaweed at 30, boss at 40. The main test sails just past each one.
        manager.hainiaoResetTri = Trigger(level, 10f);
        manager.hainiaoTri = Trigger(level, 20f);
        manager.maweizaoTri = Trigger(level, 26f);
        manager.maweizao2Tri = Trigger(level, 30f);
        manager.bossTri = Trigger(level, 40f);
        // There are three cuts in all, two at 32 and one at 34, so a count of 3 reaches 0 once
        // every cut is made.
        manager.maweizaoNumber = 3;
        gull = Gull(level, 22f, 3f, 6f, 10f);
        gull.gameObject.AddComponent<Floating>();
        manager.hainiao = new BaseAnimalAnimation[] { gull.GetComponent<HainiaoAnimation>() };
        clumpA = Clump(level, 32f, 2);
        clumpB = Clump(level, 34f, 1);

        jianlong = Add<Animator>("Jianlong", level, 320f);
        jianlong.gameObject.AddComponent<JianlongStatus>();
        GameObject z = Make("BossZhangyu", level, 318f, 1f);
        z.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 1f);
        octopus = z.AddComponent<Animator>().gameObject.AddComponent<ZhangyuInstance>();
        octopus.maxHitNum = 3;
        // Three hit points at x 317, 318 and 319 under the octopus, one for each of maxHitNum's 3.
        boat.zhangyuHitPos = System.Array.ConvertAll(new[] { 317f, 318f, 319f }, x => Make("Hit", z, x).transform);
        Play(level);
    }

    static void Swipe(float x0, float y0, float x1, float y1)
    {
        // Both ends are world points turned into screen points. Press, move and release each get a
        // step, so the drag spans several frames.
        Vector3 a = ScreenOf(new Vector3(x0, y0, 0f)), b = ScreenOf(new Vector3(x1, y1, 0f));
        Host.Press(a.x, a.y);
        Host.Step();
        Host.Move(b.x, b.y);
        Host.Step();
        Host.Release();
        Host.Step();
    }

    internal static void SailTo(BaseBoatController boat, float x)
    {
        // Holds a press near the right edge and steps until the boat's x reaches the target,
        // giving up after 1200 steps. The press is never released here, so callers release it or
        // keep holding for the next leg.
        Host.Press(1900f, 540f);
        for (int i = 0; i < 1200 && boat.transform.position.x < x; i++)
            Host.Step();
    }

    void TapOctopus()
    {
        Vector3 p = ScreenOf(octopus.transform.position);
        Tap(p.x, p.y);
    }

    [Fact]
    public void GullsLandSwipesCutTheSeaweedAndThreeHitsRescueTheDinosaur()
    {
        Build();
        Host.Run(6f);
        SailTo(boat, 21f);
        Host.Release();
        Host.Run(6f);
        Assert.Contains("Fly", gull.triggers);
        Assert.Contains("Land", boatGull.triggers);

        SailTo(boat, 27f);
        // Past the seaweed trigger at 26, the boat is expected to be slowed to move speed 1.
        Assert.Equal(1f, boat.moveSpeed);
        SailTo(boat, 29f);
        Host.Release();
        Host.Run(3f);
        // Cry triggers can follow Fly, so the last trigger other than Cry is the one checked.
        Assert.Equal("Fly", boatGull.triggers.FindLast(t => t != "Cry"));
        // This stroke at y 0 from 31.5 to 33.5 crosses clumpA's cuts at 32 and 32.6 but not
        // clumpB's at 34. The count therefore falls from 3 to 1 and both cut objects are removed.
        Swipe(31.5f, 0f, 33.5f, 0f);
        Assert.Equal(1, manager.maweizaoNumber);
        Assert.Equal(new[] { "Cut1", "Cut2" }, clumpA.triggers);
        Assert.Equal(0, clumpA.transform.childCount);
        Host.Run(0.25f);
        // After 0.25 s the line's point 14 is expected at the stroke's end, x 33.5, to one decimal
        // place.
        Assert.Equal(33.5f, manager.GetComponent<LineRenderer>().GetPosition(14).x, 1);
        // The diagonal from (33.5, 1) to (34.5, -1) passes x 34 at y 0, inside the last cut's box.
        Swipe(33.5f, 1f, 34.5f, -1f);
        Host.Step();
        Assert.Equal(0, manager.maweizaoNumber);
        Assert.Contains("Kaixin2", boat.player.triggers);

        SailTo(boat, 39f);
        Host.Release();
        Host.Run(6f);
        // After drifting past the boss trigger at 40, the boat is expected at about x 302.6 within
        // 6 s.
        Assert.Equal(302.6f, boat.transform.position.x, 1);
        for (int i = 0; i < 3; i++)
        {
            // Taps are 2 s apart, outside the cool-down, and each is expected to add the next
            // numbered hit sound.
            TapOctopus();
            Host.Run(2f);
        }
        Assert.Equal(new[] { "hit_octopus_1", "hit_octopus_2", "hit_octopus_3" }, sounds.FindAll(n => n.StartsWith("hit_octopus")));
        Host.Run(8f);
        Assert.Contains("Ganxie", jianlong.triggers);
        Assert.Equal(new[] { "title" }, scenes);
    }

    void StartAt(float x, float seconds)
    {
        Build();
        Host.Run(3f);
        // The boat is teleported after the 3 s start and kept at y 0. At x 30 or 40 it lands
        // straight inside a trigger's 1-wide box, so that trigger fires without any sailing.
        boat.transform.position = new Vector3(x, 0f, 0f);
        Host.Run(seconds);
    }

    [Fact]
    public void ASwipeThatCrossesNoSeaweedCutsNothing()
    {
        StartAt(30f, 1f);
        Swipe(31.5f, 3f, 34.5f, 3f);
        // The cut sound is expected even though this stroke at y 3, above the cuts' 1.5 top, hits
        // nothing.
        Assert.Contains(sounds, n => n.StartsWith("cut_leaves_"));
        Assert.Equal(3, manager.maweizaoNumber);
        Assert.Empty(clumpA.triggers);
        Assert.Equal(2, clumpA.transform.childCount);
    }

    [Fact]
    public void TapsInsideTheCoolDownFireNothing()
    {
        StartAt(40f, 6f);
        // The first tap fires a ball that misses. The second tap and the tap on the octopus come
        // inside the cool-down, so one shot and no hit are expected.
        Tap(1700f, 200f);
        Tap(1700f, 200f);
        TapOctopus();
        Host.Run(2f);
        Assert.Single(boat.paodan.triggers);
        Assert.Equal(3, octopus.maxHitNum);
        Assert.True(GameObject.Find("Ball(Clone)").GetComponent<Rigidbody>().velocity.x > 0f);
        // After 2 s the cool-down is over, and a tap on the octopus fires and hits, lowering
        // maxHitNum from 3 to 2.
        TapOctopus();
        Host.Run(2f);
        Assert.Equal(2, boat.paodan.triggers.Count);
        Assert.Equal(2, octopus.maxHitNum);
    }
}
