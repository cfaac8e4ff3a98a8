using System.Linq;
using UnityEngine;
using Xunit;

public class Level3Tests : GameTest
{
    Scene3Manager m;
    GameObject boat, player, box, item;
    ShayuAnimation[] sharks = new ShayuAnimation[3];

    static GameObject Obj(string name, float x, float y, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    static T Trigger<T>(GameObject go, float w, float h) where T : Component
    {
        BoxCollider c = go.AddComponent<BoxCollider>();
        c.isTrigger = true;
        c.size = new Vector3(w, h, 4);
        return go.AddComponent<T>();
    }

    static TriggerController Tri(float x) { return Trigger<TriggerController>(Obj("Tri", x, 0), 1, 20); }

    void Build()
    {
        GameObject cam = Obj("Main Camera", 0, 0);
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        CameraController cc = cam.AddComponent<CameraController>();

        boat = Obj("Boat", 0, -2.6f);
        Rigidbody rb = boat.AddComponent<Rigidbody>();
        rb.useGravity = false;
        rb.drag = 5;
        boat.AddComponent<SphereCollider>().radius = 2.11f;
        boat.AddComponent<FloatingNewObject>();
        Scene3Boat sb = boat.AddComponent<Scene3Boat>();
        sb.enginePos = Obj("Engine", -1, -2.6f, boat.transform).transform;
        sb.collectionFXPos = Obj("CoinTarget", 0, -2.6f, boat.transform).transform;
        sb.waveFX = Obj("WaveFX", 0, -3, boat.transform).AddComponent<ParticleSystem>();
        sb.luoxuanjiang = Obj("Luoxuanjiang", -1, -3, boat.transform).AddComponent<Luoxuanjiang>();
        player = Obj("Player", 0, -1.5f, boat.transform);
        player.AddComponent<Animator>();
        player.AddComponent<PlayerStatus>();
        cc._target = boat.transform;

        GameObject water = new GameObject("WaterPlane");
        water.SetActive(false);
        water.transform.position = new Vector3(200, -2.6f, 0);
        WaterTester wt = Trigger<WaterTester>(water, 400, 10);
        water.GetComponent<BoxCollider>().center = new Vector3(0, -5, 0);
        wt.width = 400;
        wt.waterSubdivisions = 400;
        wt.player = sb;
        wt.waveMaker = Obj("WaveMaker", 0, -1.2f).transform;
        water.SetActive(true);

        GameObject mgr = new GameObject("Manager");
        mgr.SetActive(false);
        m = mgr.AddComponent<Scene3Manager>();
        mgr.AddComponent<UserInput>().boat = boat.transform;
        mgr.AddComponent<MgrExp>().enabled = false;
        m.playerTransform = boat.transform;
        m.sceneNumber = 3;
        m.cubeWall = Obj("CubeWall", 0, 0).transform;
        m.start = Obj("Start", 0, 0).transform;
        m.end = Obj("End", 0, 0).transform;
        Obj("Mask", 0, 0, m.end).AddComponent<SpriteRenderer>();
        Obj("Movie", 0, 0, m.end).AddComponent<Animator>();
        m.end.gameObject.SetActive(false);
        m.rightBtn = Obj("Right", 0, 0).AddComponent<SpriteRenderer>();
        m.m_water = m.waterPlane = wt;
        m.waveMaker = wt.waveMaker;
        m.BG1 = Obj("BG1", 0, 0).AddComponent<SpriteRenderer>();
        m.BG2 = Obj("BG2", 0, 0).AddComponent<SpriteRenderer>();
        m.clouds_changeable = Obj("Clouds", 0, 0).transform;
        Obj("Cloud", 0, 0, m.clouds_changeable).AddComponent<SpriteRenderer>();
        m.rocks_changeable = Obj("Rocks", 0, 0).transform;
        Obj("Rock", 0, 0, m.rocks_changeable).AddComponent<SpriteRenderer>();
        m.stormTri = new[] { Tri(100), Tri(120), Tri(140), Tri(160), Tri(180) };
        m.treasureTri = Tri(40);
        m.waveTri = Tri(230);
        m.waveTri2 = Tri(276);
        m.endTri = Tri(300);
        m.fingerGuideClick = Obj("Guide", 0, 0);
        m.fingerGuideClick.SetActive(false);

        box = Obj("Treasurebox", 48, 0);
        box.SetActive(false);
        TreasureboxCollection tb = Trigger<TreasureboxCollection>(box, 2, 2);
        box.AddComponent<SpriteRenderer>();
        tb.touchToCollect = true;
        tb.collectionTarget = sb.collectionFXPos;
        tb.fingerGuideClick = Obj("BoxGuide", 0, 0);
        tb.fingerGuideClick.SetActive(false);
        Transform prefabs = Obj("Prefabs", 0, -50).transform;
        prefabs.gameObject.SetActive(false);
        GameObject coin = Obj("Coin", 0, -50, prefabs);
        coin.AddComponent<Rigidbody>().isKinematic = true;
        Trigger<CoinCollection>(coin, 1, 1);
        coin.AddComponent<SpriteRenderer>();
        coin.AddComponent<Animator>();
        tb.coinPrefab = coin;
        m.treasurebox = tb;
        box.SetActive(true);

        GameObject tri = Obj("Sanjiaolong", 330, 0);
        tri.AddComponent<Animator>();
        m.sanjiaolong = tri.AddComponent<SanjiaolongStatus>();
        m.sanjiaolong.gameManager = m;
        m.basket = Obj("Basket", 0.5f, -1, boat.transform).transform;
        m.fish = Obj("Fish", 0.5f, -0.5f, m.basket).transform;
        m.fish.gameObject.SetActive(false);
        GameObject fish = Obj("fishPrefab", 0, -50, prefabs);
        fish.AddComponent<SpriteRenderer>();
        Rigidbody frb = fish.AddComponent<Rigidbody>();
        frb.mass = 0.05f;
        frb.drag = 2;
        fish.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.3f, 1);
        fish.AddComponent<Scene3Fish>();
        m.fishPrefab = fish;
        for (int i = 0; i < 3; i++)
        {
            GameObject s = Obj("Shayu", 316 + 2.5f * i, -3.2f);
            Trigger<SpriteRenderer>(s, 3, 1.5f);
            Obj("Anim", 0, 0, s.transform).AddComponent<Animator>();
            Obj("Away", 340, -6, s.transform);
            sharks[i] = s.AddComponent<ShayuAnimation>();
            sharks[i].loopTimeMin = sharks[i].loopTimeMax = 3;
            sharks[i].loopDistanceMin = sharks[i].loopDistanceMax = 1;
            sharks[i].eatFX = Obj("EatFX", 0, 0, s.transform).AddComponent<ParticleSystem>();
        }
        m.shayus = sharks;
        mgr.SetActive(true);
    }

    GameObject Device(CollectionItemType type, float x)
    {
        GameObject d = Obj(type.ToString(), x, -1);
        d.SetActive(false);
        ItemCollection ic = Trigger<ItemCollection>(d, 2, 2);
        d.AddComponent<Floating>();
        d.AddComponent<SpriteRenderer>();
        ic.itemType = type;
        ic.brokeAnimation = new Sprite[2];
        ic.water = m.waterPlane;
        ic.itemMoveTarget = Obj("ItemTarget", x, 0, boat.transform).transform;
        Obj("Path", x, 0.5f, ic.itemMoveTarget);
        Obj("Shell", x, -1, d.transform);
        item = Obj("Item", x, -1, d.transform);
        item.AddComponent<Animator>();
        item.AddComponent<Rigidbody>();
        item.AddComponent<BoxCollider>();
        item.AddComponent<MeshRenderer>();
        item.SetActive(false);
        d.SetActive(true);
        return d;
    }

    void SailTo(float x)
    {
        boat.transform.position = new Vector3(x, -2.6f, 0);
        Host.Step();
        Host.Step();
    }

    void EnterBoss()
    {
        Build();
        Host.Step();
        Tap(100, 500);
        Host.Run(3f);
        SailTo(300);
        Host.Run(8f);
    }

    static int Fish() { return Object.FindObjectsOfType<Scene3Fish>().Length; }

    [Fact]
    public void CoinsStormThreeFedSharksAndTitle()
    {
        Build();
        Host.Step();
        Tap(100, 500);
        Host.Run(3f);

        SailTo(40);
        Host.Run(0.6f);
        Assert.True(m.treasurebox.fingerGuideClick.activeSelf);
        Vector3 at = ScreenOf(box.transform.position);
        Tap(at.x, at.y);
        Host.Run(3f);
        Assert.Contains("open_wood_box", sounds);
        Assert.Equal(7, sounds.Count(s => s == "coin"));
        Assert.Equal(7, sounds.Count(s => s == "indextouch"));
        Assert.Contains("Kaixin", player.GetComponent<Animator>().triggers);

        Scene3Boat sb = boat.GetComponent<Scene3Boat>();
        SailTo(120);
        Host.Run(1.5f);
        Assert.True(App.MgrAudio.IsPlaying("rain"));
        Assert.Equal(1f, m.BG2.color.a);
        Assert.True(m.waterPlane.needDetectWave);
        Assert.Equal(100, sb.particleEmissionAmount);
        SailTo(230);
        Host.Run(1f);
        Assert.Contains("big_wave", sounds);
        Assert.True(m.waveMaker.position.y > 0);
        SailTo(160);
        Host.Run(1.5f);
        Assert.Contains("rain_stop", sounds);
        Assert.False(App.MgrAudio.IsPlaying("rain"));
        Assert.Equal(1f, m.BG1.color.a);
        Assert.False(m.waterPlane.needDetectWave);
        Assert.Equal(40, sb.particleEmissionAmount);

        SailTo(300);
        Host.Run(8f);
        Assert.Contains("box_open", sounds);
        Assert.Equal(new[] { "Hujiu", "Huxi" }, m.sanjiaolong.GetComponent<Animator>().triggers.Where(t => t.StartsWith("Hu")));
        for (int i = 0; i < 30 && !scenes.Contains("title"); i++)
        {
            Tap(1300, 700);
            Host.Run(3f);
        }
        Host.Run(8f);
        Assert.All(sharks, s => Assert.True(s.HP <= 0));
        Assert.Contains("Ganxie", m.sanjiaolong.GetComponent<Animator>().triggers);
        Assert.Contains("yeah", sounds);
        Assert.Equal(new[] { "title" }, scenes);
    }

    [Fact]
    public void AThrownFishFloatsAfterThreeSecondsAndAnotherWaitsForTheCoolDown()
    {
        EnterBoss();
        foreach (ShayuAnimation s in sharks) s.transform.position += Vector3.down * 50;
        Tap(1300, 700);
        Tap(1300, 700);
        Host.Run(1f);
        Assert.Equal(1, Fish());
        Host.Run(0.5f);
        Tap(1300, 700);
        Assert.Equal(2, Fish());
        Host.Run(1.6f);
        Scene3Fish[] fish = Object.FindObjectsOfType<Scene3Fish>();
        Assert.Equal(new[] { true, false }, fish.Select(f => f.GetComponent<Rigidbody>().isKinematic));
    }

    [Fact]
    public void DevicesLiftOrDriveTheBoatForTheirTimeThenGiveItBack()
    {
        Store.paid = true;
        Build();
        Scene3Boat sb = boat.GetComponent<Scene3Boat>();
        Rigidbody rb = boat.GetComponent<Rigidbody>();
        rb.drag = 0.5f;
        Device(CollectionItemType.Qidianzhuangzhi, 60);
        Animator lift = item.GetComponent<Animator>();
        Device(CollectionItemType.Tuijinzhuangzhi, 80);
        Host.Step();
        Tap(100, 500);
        Host.Run(3.5f);

        SailTo(60);
        Host.Run(2f);
        Assert.Contains("get_scifi", sounds);
        Assert.Equal(-1, sb.accelerationDirection);
        Assert.Equal(10.55f, boat.GetComponent<FloatingNewObject>().floatingArea.y);
        Host.Run(9f);
        Assert.Equal(new[] { "Equip", "Xihuo" }, lift.triggers);
        Assert.Equal(1, sb.accelerationDirection);
        Assert.Equal(8, sb.moveSpeed);
        Assert.Equal(2.11f, boat.GetComponent<SphereCollider>().radius);

        SailTo(80);
        Host.Run(0.5f);
        Host.Press(1900, 500);
        Host.Run(2f);
        Assert.True(sb.alwaysCreateWave);
        Assert.InRange(rb.velocity.x, 19f, 20f);
        Host.Release();
        Host.Run(6f);
        Assert.False(sb.alwaysCreateWave);
        Assert.Equal(0.6f, sb.acceleration);
        Assert.Equal(3, sb.exploreForce);
    }
}
