using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static LevelScene;

// Builds what a level scene holds: objects placed by hand, and an object of its type for each public field left unset.
static class LevelScene
{
    public static T Add<T>(Transform parent, string name, float x = 0, float y = 0) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.position = new Vector3(x, y, 0);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    public static TriggerController Tri(Transform parent, float x)
    {
        TriggerController t = Add<TriggerController>(parent, "Tri", x);
        t.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        return t;
    }

    public static void Fill(Component script)
    {
        foreach (FieldInfo f in script.GetType().GetFields())
        {
            if (f.GetValue(script) != null || f.FieldType.IsAbstract || !(typeof(Component).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(GameObject)))
                continue;
            GameObject go = new GameObject(f.Name);
            go.transform.SetParent(script.transform);
            f.SetValue(script, f.FieldType == typeof(GameObject) ? go : (object)go.GetComponent(f.FieldType) ?? go.AddComponent(f.FieldType));
        }
    }

    public static Camera Camera(Transform parent, Transform target)
    {
        Camera cam = Add<Camera>(parent, "Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        cam.gameObject.AddComponent<CameraController>()._target = target;
        target.gameObject.AddComponent<BoxCollider>().size = new Vector3(3, 1, 1);
        target.gameObject.AddComponent<Rigidbody>().useGravity = false;
        return cam;
    }

    public static void Manager(BaseSceneManager mgr, Transform boat)
    {
        mgr.gameObject.AddComponent<UserInput>().boat = boat;
        mgr.gameObject.AddComponent<MgrExp>().enabled = false;
        mgr.playerTransform = boat;
        mgr.end = Add<Transform>(mgr.transform, "End");
        Add<SpriteRenderer>(mgr.end, "Mask");
        Add<Animator>(mgr.end, "Movie");
        mgr.end.gameObject.SetActive(false);
        mgr.m_water = Add<WaterTester>(mgr.end, "Water");
        Add<Animator>(boat, "Dino").gameObject.AddComponent<PlayerStatus>().actInterval = 1000;
    }

    public static void Sail(Transform boat, float x, float y = 0)
    {
        boat.position = new Vector3(x, y, 0);
        boat.GetComponent<Rigidbody>().velocity = Vector3.zero;
        Host.Step();
        Host.Step();
    }
}

public class Level5Tests : GameTest
{
    Transform root;
    Scene5Manager mgr;
    Scene5Boat boat;
    XipanyuAnimation[] fish;
    Transform fogs;

    XipanyuAnimation Fish(int i, Transform school)
    {
        BoxCollider target = Add<BoxCollider>(boat.transform, "SuckPos" + i, 0.8f - 1.6f * i, 1.5f);
        target.size = Vector3.one * 0.2f;
        XipanyuAnimation f = Add<XipanyuAnimation>(school, "Xipanyu" + i, 122 + i, 1.5f);
        f.gameObject.AddComponent<Animator>();
        f.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        f.gameObject.AddComponent<SphereCollider>().radius = 0.3f;
        f.targetPos = target.transform;
        f.boat = boat;
        f.userInput = mgr.GetComponent<UserInput>();
        return f;
    }

    void Build()
    {
        root = new GameObject("Level").transform;
        root.gameObject.SetActive(false);
        boat = Add<Scene5Boat>(root, "Boat");
        Camera(root, boat.transform);
        boat.exploreForce = 0;
        boat.acceleration = 1;
        boat.chuifengji = Add<Transform>(boat.transform, "Fan", 0, 2);
        Add<Transform>(Add<Transform>(boat.chuifengji, "Body"), "Head");
        Add<Transform>(boat.chuifengji, "Base");
        Add<Transform>(boat.chuifengji, "Blades");
        boat.lights = new ParticleSystem[0];
        boat.touchInterval = 0.1f;
        Fill(boat);

        mgr = Add<Scene5Manager>(root, "Manager");
        Manager(mgr, boat.transform);
        mgr.Chuifengji = boat.chuifengji;
        mgr.rock = Add<SpriteRenderer>(root, "Rock");
        Add<SpriteRenderer>(mgr.rock.transform, "RockTop");
        Add<ParticleSystem>(mgr.rock.transform, "RockSpray");
        mgr.yezishu = Add<Animator>(root, "Palm").transform;
        mgr.jialong = Add<JialongAnimation>(root, "Jialong", 330);
        mgr.jialong.gameObject.AddComponent<Animator>();
        mgr.RailwayPos = new[] { Add<Transform>(root, "RailStart", 200), Add<Transform>(root, "RailEnd", 260) };
        mgr.m_railwayStart = Tri(root, 190);
        mgr.m_railwayEnd = Tri(root, 270);
        Ferr2DT_PathTerrain rail = Add<Ferr2DT_PathTerrain>(root, "Guidao", 230, -0.8f);
        rail.transform.localScale = new Vector3(60, 1, 1);
        rail.gameObject.AddComponent<MeshCollider>().enabled = false;
        rail.gameObject.AddComponent<Scene5RailwaySound>();
        mgr.m_railwayFerr = new[] { rail };
        mgr.stormTri = new[] { 20, 40, 60, 80 }.Select(x => Tri(root, x)).ToArray();
        mgr.m_fogTrigger = Tri(root, 100);
        mgr.m_fogTrigger2 = Tri(root, 103);
        mgr.xipanyuTri = Tri(root, 120);
        mgr.endTri = Tri(root, 300);
        Transform school = Add<Transform>(root, "School");
        mgr.xipanyu = fish = new[] { Fish(0, school), Fish(1, school) };
        school.gameObject.SetActive(false);
        mgr.bossFog = fogs = Add<Transform>(root, "BossFog");
        for (int i = 0; i < 13; i++)
        {
            Scene5Fog f = Add<Scene5Fog>(fogs, "Fog" + i, 320, 3);
            f.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(8, 8);
            f.gameObject.AddComponent<SpriteRenderer>();
        }
        Fill(mgr);
        root.gameObject.SetActive(true);
        Host.Step();
        Tap(1500, 500);
        Host.Run(3.5f);
    }

    void SailTo(float x, float y = 0) { Sail(boat.transform, x, y); }

    int Count(Component c, string trigger) { return c.GetComponent<Animator>().triggers.Count(t => t == trigger); }

    [Fact]
    public void SuckerfishStormRailAndTheFanAgainstTheFogsLeadToTitle()
    {
        Store.paid = true;
        Build();
        Animator dino = boat.GetComponentInChildren<PlayerStatus>().GetComponent<Animator>();
        SailTo(40);
        Host.Run(1.2f);
        Assert.True(App.MgrAudio.IsPlaying("rain"));
        Assert.NotEqual(Color.white, mgr.waterMR1.material.GetColor("_Color"));
        SailTo(80);
        Assert.Contains("rain_stop", sounds);
        Assert.False(App.MgrAudio.IsPlaying("rain"));
        SailTo(100);
        SailTo(103);
        Assert.Equal(1, Count(dino, "Shengqi"));

        SailTo(120);
        Host.Run(3f);
        Assert.All(fish, f => Assert.Equal(f.targetPos, f.transform.parent));
        Assert.Equal(7f, boat.moveSpeed, 3);
        Assert.Equal(3, Count(dino, "Shengqi"));
        Host.Press(1900, 540);
        Host.Run(2f);
        Host.Release();
        Host.Run(0.5f);
        Assert.Equal(new[] { "Xi", "Zuo", "Stop" }, fish[0].GetComponent<Animator>().triggers.Where(t => t != "Zhayan"));
        Vector3 at = ScreenOf(fish[0].transform.position);
        Tap(at.x, at.y);
        Assert.Equal(1, Count(fish[0], "Diaoluo") - Count(fish[1], "Diaoluo"));
        Assert.Equal(7.5f, boat.moveSpeed, 3);
        Host.Run(16f);
        Assert.Equal(1, Count(fish[1], "Diaoluo"));
        Assert.Equal(8f, boat.moveSpeed, 3);

        SailTo(190);
        SailTo(230);
        Assert.Contains("waterfall_in", sounds);
        Assert.Contains(sounds, s => s.StartsWith("car_crash_soft_"));
        SailTo(240, 3);
        Assert.True(boat.onSky);
        SailTo(265);
        Host.Run(1f);
        Assert.False(boat.onSky);
        Assert.Contains("waterfall_out", sounds);

        SailTo(300);
        Host.Run(8f);
        Vector3 fog = ScreenOf(fogs.GetChild(0).position);
        Host.Press(fog.x, fog.y);
        Host.Run(0.5f);
        Assert.True(App.MgrAudio.IsPlaying("fan"));
        Assert.Equal(12, fogs.childCount);
        Host.Run(1.5f);
        Assert.False(App.MgrAudio.IsPlaying("fan"));
        Host.Release();
        Host.Run(6f);
        Assert.Equal(0, fogs.childCount);
        Assert.Equal(1, Count(mgr.jialong, "Ganxie"));
        Assert.Empty(scenes);
        Host.Run(7f);
        Assert.Equal(new[] { "title" }, scenes);
    }

    [Fact]
    public void TheFanBlowsOneFogPerIntervalAndOnlyWhileTheFingerIsDown()
    {
        Build();
        mgr.chuifengjiInterval = 2;
        SailTo(300);
        Host.Run(8f);
        Vector3 fog = ScreenOf(fogs.GetChild(0).position);
        Host.Press(fog.x, fog.y);
        Host.Run(1.7f);
        Assert.Equal(12, fogs.childCount);
        Host.Release();
        Host.Run(0.6f);
        Assert.False(App.MgrAudio.IsPlaying("fan"));
        Assert.Equal(12, fogs.childCount);
        Host.Press(fog.x, fog.y);
        Host.Step();
        Assert.Equal(11, fogs.childCount);
    }

    [Fact]
    public void TheBoat2DSailsOnItsRigidbody2DAndTipsBackWhenItLeavesTheGround()
    {
        root = new GameObject("Boat").transform;
        root.gameObject.SetActive(false);
        root.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
        root.gameObject.AddComponent<BoxCollider2D>();
        Scene5Boat_collider2D b = root.gameObject.AddComponent<Scene5Boat_collider2D>();
        Fill(b);
        new GameObject("Ground").AddComponent<BoxCollider2D>();
        root.gameObject.SetActive(true);
        UserInput.horizontalFactor = 1;
        UserInput.clampFactor = 0;
        Host.Run(1f);
        Assert.True(root.GetComponent<Rigidbody2D>().velocity.x > 0.3f);
        b.autoFixBoatRotate = false;
        root.position = new Vector3(0, 3, 0);
        root.rotation = Quaternion.Euler(0, 0, 40);
        Host.Run(1f);
        Assert.True(root.eulerAngles.z < 25);
    }
}
