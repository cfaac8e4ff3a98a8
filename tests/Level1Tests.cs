using UnityEngine;
using Xunit;

public class Level1Tests : GameTest
{
    Scene1Manager manager;
    Scene1Boat boat;
    ZhangyuInstance octopus;
    HainiaoAnimation gull, boatGull;
    Animator clumpA, clumpB, jianlong;

    internal static GameObject Make(string name, GameObject parent, float x, float y)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        go.transform.position = new Vector3(x, y, 0f);
        return go;
    }

    internal static TriggerController Trigger(GameObject parent, float x)
    {
        GameObject go = Make("Tri" + x, parent, x, 0f);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(1f, 20f, 1f);
        return go.AddComponent<TriggerController>();
    }

    // The camera, the boat's rigidbody and the manager's object with the parts every level's scene holds.
    internal static T Scene<T>(GameObject level, GameObject prefabs, GameObject boat) where T : BaseSceneManager
    {
        Rigidbody rb = boat.AddComponent<Rigidbody>();
        rb.useGravity = false;
        rb.drag = 3f;
        rb.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
        boat.AddComponent<BoxCollider>().size = new Vector3(2f, 1f, 1f);
        GameObject cam = Make("Camera", level, 0f, 0f);
        cam.transform.position = new Vector3(0f, 0f, -10f);
        cam.tag = "MainCamera";
        cam.AddComponent<CameraController>()._target = boat.transform;
        GameObject m = Make("Manager", level, 0f, 0f);
        m.AddComponent<UserInput>().boat = boat.transform;
        MgrExp exp = m.AddComponent<MgrExp>();
        exp.enabled = false;
        exp.isFree = true;
        T manager = m.AddComponent<T>();
        manager.playerTransform = boat.transform;
        manager.cubeWall = Make("CubeWall", m, -5f, 0f).transform;
        manager.start = Make("Start", m, 0f, 0f).transform;
        manager.end = Make("End", m, 0f, 0f).transform;
        manager.end.gameObject.SetActive(false);
        Make("Mask", manager.end.gameObject, 0f, 0f).AddComponent<SpriteRenderer>();
        Make("Movie", manager.end.gameObject, 0f, 0f).AddComponent<Animator>();
        manager.rightBtn = m.AddComponent<SpriteRenderer>();
        manager.m_water = Make("Water", prefabs, 0f, 0f).AddComponent<WaterTester>();
        return manager;
    }

    static HainiaoAnimation Gull(GameObject parent, float x, float y, params Vector3[] path)
    {
        HainiaoAnimation h = Make("Gull", parent, x, y).AddComponent<Animator>().gameObject.AddComponent<HainiaoAnimation>();
        h.path = System.Array.ConvertAll(path, p => Make("Path", parent, p.x, p.y).transform);
        return h;
    }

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
        GameObject level = new GameObject("Level1"), prefabs = new GameObject("Prefabs");
        level.SetActive(false);
        prefabs.SetActive(false);
        GameObject b = Make("Boat", level, 0f, 0f);
        manager = Scene<Scene1Manager>(level, prefabs, b);
        manager.gameObject.AddComponent<LineRenderer>();
        boat = b.AddComponent<Scene1Boat>();
        boat.acceleration = 30f;
        boat.enginePos = b.transform;
        boat.player = Make("Dino", b, 0f, 1f).AddComponent<Animator>();
        boat.player.gameObject.AddComponent<PlayerStatus>();
        boat.paotai = Make("Paotai", b, 1f, 0.5f).transform;
        Make("Base", boat.paotai.gameObject, 1f, 0.5f);
        Make("Muzzle", boat.paotai.gameObject, 1.5f, 0.5f);
        boat.paodan = Make("Paodan", b, 1f, 0.5f).AddComponent<Animator>();
        boat.paodanFX = Make("Boom", prefabs, 0f, 0f);
        boat.paodanPrefab = Make("Ball", prefabs, 0f, 0f);
        boat.paodanPrefab.AddComponent<SpriteRenderer>().gameObject.AddComponent<Rigidbody>().gameObject.AddComponent<Scene1Paodan>();
        boatGull = Gull(b, 0f, 8f, new Vector3(0f, 6f, 0f), new Vector3(0f, 3f, 0f), new Vector3(0f, 1f, 0f));
        boat.hainiaos = new[] { boatGull };

        manager.fingerGuideSlide = Make("GuideSlide", level, 0f, 0f);
        manager.fingerGuideSlide.SetActive(false);
        manager.fingerGuideClick = Make("GuideClick", level, 0f, 0f);
        manager.hainiaoResetTri = Trigger(level, 10f);
        manager.hainiaoTri = Trigger(level, 20f);
        manager.maweizaoTri = Trigger(level, 26f);
        manager.maweizao2Tri = Trigger(level, 30f);
        manager.bossTri = Trigger(level, 40f);
        manager.maweizaoNumber = 3;
        gull = Gull(level, 22f, 3f, new Vector3(24f, 6f, 0f), new Vector3(30f, 10f, 0f));
        gull.gameObject.AddComponent<Floating>();
        manager.hainiao = new BaseAnimalAnimation[] { gull };
        clumpA = Clump(level, 32f, 2);
        clumpB = Clump(level, 34f, 1);

        jianlong = Make("Jianlong", level, 320f, 0f).AddComponent<Animator>();
        jianlong.gameObject.AddComponent<JianlongStatus>();
        GameObject z = Make("BossZhangyu", level, 318f, 1f);
        z.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 1f);
        octopus = z.AddComponent<Animator>().gameObject.AddComponent<ZhangyuInstance>();
        octopus.maxHitNum = 3;
        boat.zhangyuHitPos = new[] { Make("Hit1", z, 317f, 0f).transform, Make("Hit2", z, 318f, 0f).transform, Make("Hit3", z, 319f, 0f).transform };
        level.SetActive(true);
        Host.Step();
    }

    static void Swipe(Vector3 from, Vector3 to)
    {
        Vector3 a = ScreenOf(from), b = ScreenOf(to);
        Host.Press(a.x, a.y);
        Host.Step();
        Host.Move((a.x + b.x) / 2, (a.y + b.y) / 2);
        Host.Step();
        Host.Move(b.x, b.y);
        Host.Step();
        Host.Release();
        Host.Step();
    }

    void SailTo(float x)
    {
        Host.Press(1900f, 540f);
        for (int i = 0; i < 1200 && boat.transform.position.x < x; i++)
            Host.Step();
        Host.Release();
        Host.Step();
    }

    [Fact]
    public void GullsLandSwipesCutTheSeaweedAndThreeHitsRescueTheDinosaur()
    {
        Build();
        Tap(960f, 540f);
        Host.Run(6f);
        SailTo(21f);
        Host.Run(1f);
        Assert.Contains("Fly", gull.GetComponent<Animator>().triggers);
        Assert.Contains("Flying", boatGull.GetComponent<Animator>().triggers);
        Host.Run(5f);
        Assert.False(gull.gameObject.activeSelf);
        Assert.Contains("Land", boatGull.GetComponent<Animator>().triggers);

        SailTo(27f);
        Assert.Equal(1f, boat.moveSpeed);
        SailTo(28f);
        Host.Run(3f);
        Assert.InRange(boat.transform.position.x, 28f, 30f);
        Assert.Equal("Fly", boatGull.GetComponent<Animator>().triggers.FindLast(t => t != "Cry"));
        Assert.True(manager.fingerGuideSlide.activeSelf);
        Swipe(new Vector3(31.5f, 0f, 0f), new Vector3(33.5f, 0f, 0f));
        Assert.Equal(1, manager.maweizaoNumber);
        Assert.Equal(new[] { "Cut1", "Cut2" }, clumpA.triggers);
        Assert.Equal(0, clumpA.transform.childCount);
        Host.Run(0.25f);
        LineRenderer line = manager.GetComponent<LineRenderer>();
        Assert.Equal(15, line.positionCount);
        Assert.Equal(33.5f, line.GetPosition(14).x, 1);
        Swipe(new Vector3(33.5f, 1f, 0f), new Vector3(34.5f, -1f, 0f));
        Host.Step();
        Assert.Equal(0, manager.maweizaoNumber);
        Assert.Contains("Kaixin2", boat.player.triggers);
        Assert.False(manager.fingerGuideSlide.activeSelf);

        SailTo(39f);
        Host.Run(6f);
        Assert.False(Camera.main.GetComponent<CameraController>().enabled);
        Assert.Equal(302.6f, boat.transform.position.x, 1);
        Assert.Equal(new Vector3(313.42f, 1f, -10f), Camera.main.transform.position);
        Assert.Equal(75f, Camera.main.fieldOfView, 1);
        for (int i = 0; i < 3; i++)
        {
            Tap(ScreenOf(octopus.transform.position).x, ScreenOf(octopus.transform.position).y);
            Host.Run(2f);
        }
        Assert.Equal(0, octopus.maxHitNum);
        Assert.Equal(new[] { "hit_octopus_1", "hit_octopus_2", "hit_octopus_3" }, sounds.FindAll(n => n.StartsWith("hit_octopus")));
        Host.Run(8f);
        Assert.Contains("Ganxie", jianlong.triggers);
        Assert.Equal(new[] { "title" }, scenes);
    }

    void StartAt(float x, float seconds)
    {
        Build();
        Tap(960f, 540f);
        Host.Run(3f);
        boat.transform.position = new Vector3(x, 0f, 0f);
        Host.Run(seconds);
    }

    [Fact]
    public void ASwipeThatCrossesNoSeaweedCutsNothing()
    {
        StartAt(30f, 1f);
        Swipe(new Vector3(31.5f, 3f, 0f), new Vector3(34.5f, 3f, 0f));
        Assert.Contains(sounds, n => n.StartsWith("cut_leaves_"));
        Assert.Equal(3, manager.maweizaoNumber);
        Assert.Empty(clumpA.triggers);
        Assert.Empty(clumpB.triggers);
        Assert.Equal(2, clumpA.transform.childCount);
    }

    [Fact]
    public void TapsInsideTheCoolDownFireNothing()
    {
        StartAt(40f, 6f);
        Tap(1700f, 200f);
        Tap(1700f, 200f);
        Tap(ScreenOf(octopus.transform.position).x, ScreenOf(octopus.transform.position).y);
        Host.Run(2f);
        Assert.Single(boat.paodan.triggers);
        Assert.Equal(3, octopus.maxHitNum);
        Assert.True(GameObject.Find("Ball(Clone)").GetComponent<Rigidbody>().velocity.x > 0f);
        Tap(ScreenOf(octopus.transform.position).x, ScreenOf(octopus.transform.position).y);
        Host.Run(2f);
        Assert.Equal(2, boat.paodan.triggers.Count);
        Assert.Equal(2, octopus.maxHitNum);
    }
}
