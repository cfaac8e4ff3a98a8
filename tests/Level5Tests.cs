/*
 * Builds level scenes from code and plays them through Host, with LevelScene supplying the
 * building steps shared with Level6Tests. Root gives an inactive parent, so every component is
 * added and wired before any of them wakes. Open then adds the camera, the boat's physics, the
 * sea, the end movie and the player's dinosaur, fills every public reference still unset with
 * Fill, activates the root and skips the intro. Level5Tests builds the boat, the manager, triggers
 * at fixed x positions, two fish and thirteen fogs, and sails by setting the boat's position with
 * Sail. Its last two tests build only a boat, through Fill.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static LevelScene;

// Builds what a level scene holds: objects placed by hand, and an object of its type for each public field left unset.
static class LevelScene
{
    /// <summary>
    /// Components in more are added first, so when T is one of them it is found rather than added a
    /// second time. The position is world, set after parenting.
    /// </summary>
    public static T Add<T>(Transform parent, string name, float x = 0, float y = 0, params Type[] more) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.position = new Vector3(x, y, 0);
        foreach (Type t in more)
            go.AddComponent(t);
        // When T is Transform, GetComponent finds the object's own transform, so nothing is added.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    public static Transform Root()
    {
        // Inactive, so nothing placed under it wakes until Open or a test activates it.
        return Add<Transform>(null, "Level").With(t => t.gameObject.SetActive(false));
    }

    public static TriggerController Tri(Transform parent, float x)
    {
        return Add<TriggerController>(parent, "Tri", x, 0, typeof(BoxCollider)).With(t => t.GetComponent<BoxCollider>().isTrigger = true);
    }

    /// <summary>
    /// Runs set on the object and returns that same object, so building and setting chain in one
    /// expression.
    /// </summary>
    public static T With<T>(this T c, Action<T> set)
    {
        set(c);
        return c;
    }

    public static void Fill(Component script)
    {
        // Fills public fields that are still null and hold a GameObject or a non-abstract
        // Component type: each gets a child named after the field, storing either the child itself
        // or a component of the field's type, found or added. For example, an unset ParticleSystem
        // field waveFX2 gets a child "waveFX2" holding a ParticleSystem. Fields already set are
        // kept, so set them before calling Fill.
        foreach (FieldInfo f in script.GetType().GetFields())
        {
            bool go = f.FieldType == typeof(GameObject);
            // Abstract types are skipped because AddComponent can't create them. Arrays, value
            // types and other classes are skipped too.
            if (f.GetValue(script) != null || f.FieldType.IsAbstract || !(go || typeof(Component).IsAssignableFrom(f.FieldType)))
                continue;
            Transform t = Add<Transform>(script.transform, f.Name);
            f.SetValue(script, go ? t.gameObject : (object)t.GetComponent(f.FieldType) ?? t.gameObject.AddComponent(f.FieldType));
        }
    }

    // The level's camera, boat body on the sea (a solid box, its top at y -0.5) and manager with its end movie and the
    // player's dinosaur; then the intro is skipped.
    public static void Open(Transform root, BaseSceneManager mgr, Transform boat)
    {
        Camera cam = Add<Camera>(root, "Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        cam.gameObject.AddComponent<CameraController>()._target = boat;
        boat.gameObject.AddComponent<BoxCollider>().size = new Vector3(3, 1, 1);
        boat.gameObject.AddComponent<Rigidbody>();
        Add<BoxCollider>(root, "Sea", 150, -5.5f).size = new Vector3(400, 10, 100);
        mgr.gameObject.AddComponent<MgrExp>().enabled = false;
        mgr.playerTransform = boat;
        mgr.end = Add<Transform>(mgr.transform, "End");
        Add<SpriteRenderer>(mgr.end, "Mask");
        Add<Animator>(mgr.end, "Movie");
        mgr.end.gameObject.SetActive(false);
        mgr.m_water = Add<WaterTester>(mgr.end, "Water");
        // The dinosaur goes on the boat with an Animator; its actInterval is 1000.
        Add<PlayerStatus>(boat, "Dino", 0, 0, typeof(Animator)).actInterval = 1000;
        // Filled after every reference set by hand, so only what is still missing gets a child.
        Fill(boat.GetComponent<BaseBoatController>());
        Fill(mgr);
        root.gameObject.SetActive(true);
        // One frame after activation a press and release at (1500, 500) skips the intro, then 3.5
        // s run before the level is played.
        Host.Step();
        Host.Press(1500, 500);
        Host.Step();
        Host.Release();
        Host.Run(3.5f);
    }

    public static void Sail(Transform boat, float x, float? y = null)
    {
        // When y is null the boat keeps its height. Zeroing the velocity stops it from carrying on
        // from where it was, and the two frames let the asserts see whatever the trigger at the
        // new spot set off.
        boat.position = new Vector3(x, y ?? boat.position.y, 0);
        boat.GetComponent<Rigidbody>().velocity = Vector3.zero;
        Host.Step();
        Host.Step();
    }

    public static void Press(Transform t, bool release = true)
    {
        // The world position is turned to screen coordinates through the main camera; with release
        // false the finger stays down for the hold tests.
        Vector3 p = UnityEngine.Camera.main.WorldToScreenPoint(t.position);
        Host.Press(p.x, p.y);
        Host.Step();
        if (release)
            Host.Release();
        Host.Step();
    }

    public static int Count(Component c, string trigger)
    {
        // How many times the trigger name occurs in the animator's recorded triggers.
        return c.GetComponent<Animator>().triggers.Count(t => t == trigger);
    }
}

public class Level5Tests : GameTest
{
    Transform root;
    Scene5Manager mgr;
    Scene5Boat boat;
    XipanyuAnimation[] fish;
    Transform fogs;

    // Each fish swims left to its seat on the boat (a trigger), the first to the rear one, so the second crosses no fish.
    XipanyuAnimation Fish(int i, Transform school)
    {
        // Fish i starts at x 122 + i, y 1.5; its seat lies at x 1.6 * i - 0.8 beside the boat,
        // which is still at x 0 when this runs, so -0.8 for the first fish and 0.8 for the second.
        return Add<XipanyuAnimation>(school, "Xipanyu" + i, 122 + i, 1.5f, typeof(Animator), typeof(BoxCollider), typeof(SphereCollider)).With(f =>
        {
            f.GetComponent<BoxCollider>().isTrigger = true;
            f.GetComponent<SphereCollider>().radius = 0.3f;
            f.targetPos = Add<BoxCollider>(boat.transform, "SuckPos" + i, 1.6f * i - 0.8f, 1.5f).With(c => c.size = Vector3.one * 0.2f).With(c => c.isTrigger = true).transform;
            f.boat = boat;
            f.userInput = mgr.GetComponent<UserInput>();
        });
    }

    void Build()
    {
        root = Root();
        boat = Add<Scene5Boat>(root, "Boat");
        boat.exploreForce = 0;
        boat.acceleration = 1;
        boat.chuifengji = Add<Transform>(boat.transform, "Fan", 0, 2);
        Add<Transform>(Add<Transform>(boat.chuifengji, "Body"), "Head");
        Add<Transform>(boat.chuifengji, "Base");
        Add<Transform>(boat.chuifengji, "Blades");
        // No lights, given as an empty array.
        boat.lights = new ParticleSystem[0];
        boat.touchInterval = 0.1f;
        mgr = Add<Scene5Manager>(root, "Manager", 0, 0, typeof(UserInput));
        mgr.Chuifengji = boat.chuifengji;
        mgr.rock = Add<SpriteRenderer>(root, "Rock");
        Add<SpriteRenderer>(mgr.rock.transform, "RockTop");
        Add<ParticleSystem>(mgr.rock.transform, "RockSpray");
        mgr.yezishu = Add<Animator>(root, "Palm").transform;
        mgr.jialong = Add<JialongAnimation>(root, "Jialong", 330, 0, typeof(Animator));
        // The rail runs from x 200 to 260: its ends at 200 and 260, start and end triggers at 190
        // and 270, and the track centred at 230 and scaled 60 wide, with its mesh collider off.
        mgr.RailwayPos = new[] { Add<Transform>(root, "RailStart", 200), Add<Transform>(root, "RailEnd", 260) };
        mgr.m_railwayStart = Tri(root, 190);
        mgr.m_railwayEnd = Tri(root, 270);
        Ferr2DT_PathTerrain rail = Add<Ferr2DT_PathTerrain>(root, "Guidao", 230, -0.8f, typeof(MeshCollider), typeof(Scene5RailwaySound));
        rail.transform.localScale = new Vector3(60, 1, 1);
        rail.GetComponent<MeshCollider>().enabled = false;
        mgr.m_railwayFerr = new[] { rail };
        // Storm triggers at 20, 40, 60 and 80; the first test hears rain at 40 and none at 80.
        mgr.stormTri = new[] { 20, 40, 60, 80 }.Select(x => Tri(root, x)).ToArray();
        mgr.m_fogTrigger = Tri(root, 100);
        mgr.m_fogTrigger2 = Tri(root, 103);
        mgr.xipanyuTri = Tri(root, 120);
        mgr.endTri = Tri(root, 300);
        Transform school = Add<Transform>(root, "School");
        mgr.xipanyu = fish = new[] { Fish(0, school), Fish(1, school) };
        // The school is hidden at first; the fish are checked after the trigger at 120.
        school.gameObject.SetActive(false);
        mgr.bossFog = fogs = Add<Transform>(root, "BossFog");
        // Thirteen fogs all at (320, 3), each with an 8 by 8 box.
        for (int i = 0; i < 13; i++)
            Add<BoxCollider2D>(fogs, "Fog" + i, 320, 3, typeof(Scene5Fog), typeof(SpriteRenderer)).size = new Vector2(8, 8);
        Open(root, mgr, boat.transform);
    }

    void SailTo(float x, float? y = null) { Sail(boat.transform, x, y); }

    [Fact]
    public void SuckerfishStormRailAndTheFanAgainstTheFogsLeadToTitle()
    {
        // Set as paid, so no purchase prompt is expected.
        Store.paid = true;
        Build();
        Animator dino = boat.GetComponentInChildren<PlayerStatus>().GetComponent<Animator>();
        SailTo(40);
        Host.Run(1.2f);
        Assert.True(App.MgrAudio.IsPlaying("rain"));
        Assert.NotEqual(Color.white, mgr.waterMR1.material.GetColor("_Color"));
        SailTo(80);
        Assert.False(App.MgrAudio.IsPlaying("rain"));
        SailTo(100);
        SailTo(103);
        // The fog triggers at 100 and 103 give one Shengqi; the seated fish bring the count to 3.
        Assert.Equal(1, Count(dino, "Shengqi"));

        SailTo(120);
        Host.Run(3f);
        Assert.All(fish, f => Assert.Equal(f.targetPos, f.transform.parent));
        // Each seated fish takes 0.5 off the boat's speed: 7 with both, 7.5 with one left, 8 with
        // none.
        Assert.Equal(7f, boat.moveSpeed, 3);
        Assert.Equal(3, Count(dino, "Shengqi"));
        // Holding 2 s at the right edge makes the first fish go through Xi, Zuo and Stop; Zhayan
        // is left out of the comparison.
        Host.Press(1900, 540);
        Host.Run(2f);
        Host.Release();
        Host.Run(0.5f);
        Assert.Equal(new[] { "Xi", "Zuo", "Stop" }, fish[0].GetComponent<Animator>().triggers.Where(t => t != "Zhayan"));
        // A tap drops the first fish (Diaoluo) while the second stays; after 16 s more the second
        // has dropped too.
        Press(fish[0].transform);
        Assert.Equal(1, Count(fish[0], "Diaoluo") - Count(fish[1], "Diaoluo"));
        Assert.Equal(7.5f, boat.moveSpeed, 3);
        Host.Run(16f);
        Assert.Equal(1, Count(fish[1], "Diaoluo"));
        Assert.Equal(8f, boat.moveSpeed, 3);

        SailTo(190);
        SailTo(230);
        Assert.Contains("waterfall_in", sounds);
        Assert.Contains(sounds, s => s.StartsWith("car_crash_soft_"));
        // Set 3 units up over the rail the boat is onSky, and no longer once past the rail's end.
        SailTo(240, 3);
        Assert.True(boat.onSky);
        SailTo(265);
        Host.Run(1f);
        Assert.False(boat.onSky);

        SailTo(300);
        Host.Run(8f);
        // Held on the first fog, the fan blows one fog away within 0.5 s and its sound plays; at 2
        // s it is silent while the finger is still down. After the release, 6 s are enough for all
        // the fogs to go.
        Press(fogs.GetChild(0), false);
        Host.Run(0.5f);
        Assert.True(App.MgrAudio.IsPlaying("fan"));
        Assert.Equal(12, fogs.childCount);
        Host.Run(1.5f);
        Assert.False(App.MgrAudio.IsPlaying("fan"));
        Host.Release();
        Host.Run(6f);
        Assert.Equal(0, fogs.childCount);
        // Ganxie plays once before any scene loads; the title loads within 7 s more.
        Assert.Equal(1, Count(mgr.jialong, "Ganxie"));
        Assert.Empty(scenes);
        Host.Run(7f);
        Assert.Equal(new[] { "title" }, scenes);
    }

    [Fact]
    public void TheFanBlowsOneFogPerIntervalAndOnlyWhileTheFingerIsDown()
    {
        Build();
        // With a 2 s interval, a 1.7 s hold blows only one fog, a release keeps the count at 12,
        // and a new press blows the next one at once.
        mgr.chuifengjiInterval = 2;
        SailTo(300);
        Host.Run(8f);
        Transform fog = fogs.GetChild(0);
        Press(fog, false);
        Host.Run(1.7f);
        Assert.Equal(12, fogs.childCount);
        Host.Release();
        Host.Run(0.6f);
        Assert.False(App.MgrAudio.IsPlaying("fan"));
        Assert.Equal(12, fogs.childCount);
        Press(fog, false);
        Assert.Equal(11, fogs.childCount);
    }

    [Fact]
    public void ABoatWithNoWaveEffectStillSailsAndSetsItsSecondWave()
    {
        root = Root();
        Scene5Boat b = Add<Scene5Boat>(root, "Boat", 0, 0, typeof(Rigidbody));
        Fill(b);
        // Fill creates the wave effects; waveFX is then taken away so the boat runs with waveFX2
        // alone.
        b.waveFX = null;
        root.gameObject.SetActive(true);
        // Both factors are static and shared, so they are put back to 0 after use.
        UserInput.horizontalFactor = 1;
        Host.Run(0.5f);
        UserInput.horizontalFactor = 0;
        Assert.True(b.GetComponent<Rigidbody>().velocity.x > 0);
        Assert.Equal(40f, b.waveFX2.emission.rateOverTime.constant);
    }

    [Fact]
    public void TheBoat2DSailsOnItsRigidbody2DAndTipsBackWhenItLeavesTheGround()
    {
        root = Root();
        Scene5Boat_collider2D b = Add<Scene5Boat_collider2D>(root, "Boat", 0, 0, typeof(Rigidbody2D), typeof(BoxCollider2D));
        Fill(b);
        // The ground, 100 wide at y -1, has no parent and is active at once.
        Add<BoxCollider2D>(null, "Ground", 0, -1).size = new Vector2(100, 1);
        root.gameObject.SetActive(true);
        UserInput.horizontalFactor = 1;
        UserInput.clampFactor = 0;
        Host.Run(1f);
        Assert.True(b.GetComponent<Rigidbody2D>().velocity.x > 0.3f);
        // With automatic righting off, a boat set 3 units up and tilted 40 degrees tips back below
        // 25 within 1 s.
        b.autoFixBoatRotate = false;
        b.transform.position = new Vector3(0, 3, 0);
        b.transform.rotation = Quaternion.Euler(0, 0, 40);
        Host.Run(1f);
        Assert.True(b.transform.eulerAngles.z < 25);
    }
}
