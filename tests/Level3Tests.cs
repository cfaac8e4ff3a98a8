/*
 * Sets up the third sea level in code through the Sea helper and checks its treasure box, storm,
 * big waves, lift and drive devices, thrown fish and sharks. Sea.Level makes the camera, boat,
 * floating water and an inactive manager. Build adds this level's triggers, treasure box, coin and
 * fish templates, basket and three sharks, and Sea.Wake then activates the manager and skips the
 * intro. Sea.SailTo teleports the boat along x so tests can jump between triggers, while Steer
 * drives the boat with a held finger and records its height. One test calls a single shark's
 * MoveToFish directly, and another drives a lone boat with no level around it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The sea levels' scene: camera, boat, water and the manager (inactive until Wake, which skips the intro).
static class Sea
{
    public static GameObject Obj(string name, float x = 0, float y = 0, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        // SetParent keeps local values, but the world position is set right after, so x and y are
        // world coordinates in any case.
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    public static T Add<T>(string name, float x = 0, float y = 0, Transform parent = null) where T : Component
    {
        return Obj(name, x, y, parent).AddComponent<T>();
    }

    /// <summary>
    /// T is added after the trigger box, on an object that already has it. Depth 4 gives the box
    /// room along z.
    /// </summary>
    public static T Trigger<T>(GameObject go, float w, float h) where T : Component
    {
        BoxCollider c = go.AddComponent<BoxCollider>();
        c.isTrigger = true;
        c.size = new Vector3(w, h, 4);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// A 1 by 20 trigger at height 0 spans y -10 to 10.
    /// </summary>
    public static TriggerController Tri(float x) { return Trigger<TriggerController>(Obj("Tri", x), 1, 20); }

    public static T Level<T, B>() where T : BaseSceneManager where B : BaseBoatController
    {
        Store.paid = true;
        CameraController cc = Add<CameraController>("Main Camera");
        cc.tag = "MainCamera";
        cc.transform.position = new Vector3(0, 0, -10);
        GameObject boat = Obj("Boat", 0, -2.6f);
        cc._target = boat.transform;
        boat.AddComponent<Rigidbody>().drag = 5;
        boat.AddComponent<SphereCollider>().radius = 2.11f;
        boat.AddComponent<FloatingNewObject>();
        B b = boat.AddComponent<B>();
        // The engine and the collection point are the same child at the boat's centre.
        b.enginePos = b.collectionFXPos = Obj("Engine", 0, -2.6f, boat.transform).transform;
        b.waveFX = Add<ParticleSystem>("WaveFX", 0, -3, boat.transform);
        Add<Animator>("Player", 0, -1.5f, boat.transform).gameObject.AddComponent<PlayerStatus>();

        // The water's solid box (375.4 wide and sized to its waves by ChangeColliderY) spans x -28 to 348 with its top the
        // boat sphere's radius under the surface, so the boat floats with its pivot on the waterline.
        GameObject water = Obj("WaterPlane", 200, -2.6f);
        // The water stays off while it is configured, so its components start with width,
        // subdivisions, player and wave maker already set.
        water.SetActive(false);
        water.AddComponent<BoxCollider>().center = new Vector3(-40, -7.11f, 0);
        // The trigger added second is 400 by 10 and centred 5 under the water's pivot, so it spans
        // y -12.6 to -2.6 with its top on the waterline. GetComponents index 1 is this box because
        // it was added after the solid one.
        WaterTester wt = Trigger<WaterTester>(water, 400, 10);
        water.GetComponents<BoxCollider>()[1].center = new Vector3(0, -5, 0);
        wt.floatingType = FloatingType.ChangeColliderY;
        wt.width = 400;
        wt.waterSubdivisions = 400;
        wt.player = b;
        wt.waveMaker = Obj("WaveMaker", 0, -1.2f).transform;
        water.SetActive(true);

        GameObject mgr = Obj("Manager");
        mgr.SetActive(false);
        T m = mgr.AddComponent<T>();
        mgr.AddComponent<UserInput>().boat = boat.transform;
        mgr.AddComponent<MgrExp>().enabled = false;
        m.playerTransform = boat.transform;
        m.cubeWall = Obj("CubeWall").transform;
        m.start = Obj("Start").transform;
        m.end = Obj("End").transform;
        // Mask and movie are placed under End, which is switched off after they are added.
        Add<SpriteRenderer>("Mask", 0, 0, m.end);
        Add<Animator>("Movie", 0, 0, m.end);
        m.end.gameObject.SetActive(false);
        m.rightBtn = Add<SpriteRenderer>("Right");
        m.m_water = wt;
        return m;
    }

    /// <summary>
    /// A press and release at (100, 500), one step apart, skip the intro, and 3 s more then pass.
    /// </summary>
    public static void Wake(BaseSceneManager m)
    {
        m.gameObject.SetActive(true);
        Host.Step();
        Host.Press(100, 500);
        Host.Step();
        Host.Release();
        Host.Run(3f);
    }

    /// <summary>
    /// Moves the boat along x only, keeping its y, and steps twice so triggers at the new place can
    /// see it.
    /// </summary>
    public static void SailTo(BaseSceneManager m, float x)
    {
        m.playerTransform.position = new Vector3(x, m.playerTransform.position.y, 0);
        Host.Step();
        Host.Step();
    }
}

public class Level3Tests : GameTest
{
    Scene3Manager m;
    Scene3Boat boat;
    GameObject box, item;
    ShayuAnimation[] sharks = new ShayuAnimation[3];

    void Build()
    {
        m = Sea.Level<Scene3Manager, Scene3Boat>();
        boat = m.playerTransform.GetComponent<Scene3Boat>();
        boat.luoxuanjiang = Sea.Add<Luoxuanjiang>("Luoxuanjiang", -1, -3, boat.transform);
        m.waterPlane = m.m_water;
        m.waveMaker = m.m_water.waveMaker;
        m.BG1 = Sea.Add<SpriteRenderer>("BG1");
        m.BG2 = Sea.Add<SpriteRenderer>("BG2");
        m.clouds_changeable = Sea.Add<SpriteRenderer>("Cloud").transform;
        m.rocks_changeable = Sea.Add<SpriteRenderer>("Rock").transform;
        // Storm triggers sit every 20 from 100 to 180. The main test's trip to 120, 230 and back
        // to 160 expects rain to start at 120 and stop at 160.
        m.stormTri = new[] { Sea.Tri(100), Sea.Tri(120), Sea.Tri(140), Sea.Tri(160), Sea.Tri(180) };
        m.treasureTri = Sea.Tri(40);
        m.waveTri = Sea.Tri(230);
        m.waveTri2 = Sea.Tri(276);
        m.endTri = Sea.Tri(300);
        m.fingerGuideClick = Sea.Obj("Guide");

        // The treasure box sits at 48, eight past its trigger at 40, with a 2 by 2 touch trigger
        // and a hidden guide.
        box = Sea.Obj("Treasurebox", 48);
        TreasureboxCollection tb = Sea.Trigger<TreasureboxCollection>(box, 2, 2);
        box.AddComponent<SpriteRenderer>();
        tb.touchToCollect = true;
        tb.collectionTarget = boat.collectionFXPos;
        tb.fingerGuideClick = Sea.Obj("BoxGuide");
        tb.fingerGuideClick.SetActive(false);
        Transform prefabs = Sea.Obj("Prefabs").transform;
        prefabs.gameObject.SetActive(false);
        GameObject coin = Sea.Obj("Coin", 0, 0, prefabs);
        // The coin template is kinematic and lives under the inactive prefab holder, so only its
        // copies act.
        coin.AddComponent<Rigidbody>().isKinematic = true;
        Sea.Trigger<CoinCollection>(coin, 1, 1);
        coin.AddComponent<SpriteRenderer>();
        coin.AddComponent<Animator>();
        tb.coinPrefab = coin;
        m.treasurebox = tb;

        m.sanjiaolong = Sea.Add<Animator>("Sanjiaolong", 330).gameObject.AddComponent<SanjiaolongStatus>();
        m.sanjiaolong.gameManager = m;
        m.basket = Sea.Obj("Basket", 0.5f, -1, boat.transform).transform;
        m.fish = Sea.Obj("Fish", 0.5f, -0.5f, m.basket).transform;
        m.fish.gameObject.SetActive(false);
        m.fishPrefab = Sea.Add<SpriteRenderer>("fishPrefab", 0, 0, prefabs).gameObject;
        // A thrown fish weighs 0.05 and has drag 2.
        m.fishPrefab.AddComponent<Rigidbody>().mass = 0.05f;
        m.fishPrefab.GetComponent<Rigidbody>().drag = 2;
        m.fishPrefab.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.3f, 1);
        m.fishPrefab.AddComponent<Scene3Fish>();
        for (int i = 0; i < 3; i++)
        {
            // Sharks at x 316, 318.5 and 321 sit just under the waterline, each with a 3 by 1.5
            // trigger and an Away point at (340, -6).
            GameObject s = Sea.Obj("Shayu", 316 + 2.5f * i, -3.2f);
            Sea.Trigger<SpriteRenderer>(s, 3, 1.5f);
            Sea.Add<Animator>("Anim", 0, 0, s.transform);
            Sea.Obj("Away", 340, -6, s.transform);
            sharks[i] = s.AddComponent<ShayuAnimation>();
            // Equal minimum and maximum values fix each shark's loop at 3 s and 1 unit, so the
            // tests' timings hold exactly.
            sharks[i].loopTimeMin = sharks[i].loopTimeMax = 3;
            sharks[i].loopDistanceMin = sharks[i].loopDistanceMax = 1;
            sharks[i].eatFX = Sea.Add<ParticleSystem>("EatFX", 0, 0, s.transform);
        }
        m.shayus = sharks;
    }

    /// <summary>
    /// Places a floating collectible of the given type at (x, -1), with a move target on the boat
    /// at x and a path point 0.5 above it. The item inside starts inactive and is stored in item,
    /// which the next call replaces.
    /// </summary>
    void Device(CollectionItemType type, float x)
    {
        GameObject d = Sea.Obj(type.ToString(), x, -1);
        ItemCollection ic = Sea.Trigger<ItemCollection>(d, 2, 2);
        d.AddComponent<Floating>();
        d.AddComponent<SpriteRenderer>();
        ic.itemType = type;
        ic.brokeAnimation = new Sprite[2];
        ic.water = m.waterPlane;
        ic.itemMoveTarget = Sea.Obj("ItemTarget", x, 0, boat.transform).transform;
        Sea.Obj("Path", x, 0.5f, ic.itemMoveTarget);
        Sea.Obj("Shell", x, -1, d.transform);
        item = Sea.Add<Animator>("Item", x, -1, d.transform).gameObject;
        item.AddComponent<Rigidbody>();
        item.AddComponent<BoxCollider>();
        item.AddComponent<MeshRenderer>();
        item.SetActive(false);
    }

    /// <summary>
    /// Counts every Scene3Fish in the scene, thrown copies included.
    /// </summary>
    static int Fish() { return Object.FindObjectsOfType<Scene3Fish>().Length; }

    [Fact]
    public void CoinsStormThreeFedSharksAndTitle()
    {
        Build();
        Sea.Wake(m);
        Sea.SailTo(m, 40);
        // 0.6 s after reaching the box trigger, the box's guide is expected to be showing.
        Host.Run(0.6f);
        Assert.True(m.treasurebox.fingerGuideClick.activeSelf);
        Vector3 at = ScreenOf(box.transform.position);
        Tap(at.x, at.y);
        Host.Run(3f);
        // One tap on the box is expected to give 7 indextouch sounds within 3 s.
        Assert.Equal(7, sounds.Count(s => s == "indextouch"));
        Assert.Contains("Kaixin", PlayerStatus._instance.GetComponent<Animator>().triggers);

        Sea.SailTo(m, 120);
        Host.Run(1.5f);
        Assert.True(App.MgrAudio.IsPlaying("rain"));
        Assert.True(m.waterPlane.needDetectWave);
        Sea.SailTo(m, 230);
        Host.Run(1f);
        Assert.Contains("big_wave", sounds);
        // The big wave is expected to lift the wave maker from -1.2 to above 0.
        Assert.True(m.waveMaker.position.y > 0);
        Sea.SailTo(m, 160);
        Host.Run(1.5f);
        Assert.False(App.MgrAudio.IsPlaying("rain"));
        Assert.False(m.waterPlane.needDetectWave);

        Sea.SailTo(m, 300);
        Host.Run(8f);
        Animator tri = m.sanjiaolong.GetComponent<Animator>();
        // Among triggers starting with Hu, Hujiu is expected first and Huxi second.
        Assert.Equal(new[] { "Hujiu", "Huxi" }, tri.triggers.Where(t => t.StartsWith("Hu")));
        // Taps for up to 30 rounds of 3 s each, stopping as soon as the title scene is loaded.
        for (int i = 0; i < 30 && !scenes.Contains("title"); i++)
        {
            Tap(1300, 700);
            Host.Run(3f);
        }
        Host.Run(8f);
        Assert.All(sharks, s => Assert.True(s.HP <= 0));
        Assert.Contains("Ganxie", tri.triggers);
        Assert.Equal(new[] { "title" }, scenes);
    }

    [Fact]
    public void AThrownFishFloatsAfterThreeSecondsAndAnotherWaitsForTheCoolDown()
    {
        Build();
        // Sharks are moved 50 down, out of reach of any fish.
        foreach (ShayuAnimation s in sharks) s.transform.position += Vector3.down * 50;
        Sea.Wake(m);
        Sea.SailTo(m, 300);
        Host.Run(8f);
        // The second tap falls inside the cool-down, so 1 s later only one fish exists. At 1.5 s a
        // third tap throws the second fish.
        Tap(1300, 700);
        Tap(1300, 700);
        Host.Run(1f);
        Assert.Equal(1, Fish());
        Host.Run(0.5f);
        Tap(1300, 700);
        Assert.Equal(2, Fish());
        // 1.6 s later the first fish is 3.1 s old and expected kinematic, while the second, at 1.6
        // s, is not.
        Host.Run(1.6f);
        Assert.Equal(new[] { true, false }, Object.FindObjectsOfType<Scene3Fish>().Select(f => f.GetComponent<Rigidbody>().isKinematic));
    }

    [Fact]
    public void DevicesLiftOrDriveTheBoatForTheirTimeThenGiveItBack()
    {
        Build();
        Rigidbody rb = boat.GetComponent<Rigidbody>();
        rb.drag = 0.5f;
        Device(CollectionItemType.Qidianzhuangzhi, 60);
        // The lift's animator is taken before the second Device call replaces item.
        Animator lift = item.GetComponent<Animator>();
        Device(CollectionItemType.Tuijinzhuangzhi, 80);
        Sea.Wake(m);
        Host.Run(0.5f);

        Sea.SailTo(m, 60);
        Host.Run(2f);
        // Two seconds after the lift at 60, the boat is expected to be pushed backwards (direction
        // -1). 9 s later forward drive and speed 8 are expected back.
        Assert.Equal(-1, boat.accelerationDirection);
        Host.Run(9f);
        Assert.Equal(new[] { "Equip", "Xihuo" }, lift.triggers);
        Assert.Equal(1, boat.accelerationDirection);
        Assert.Equal(8, boat.moveSpeed);

        Sea.SailTo(m, 80);
        Host.Run(0.5f);
        Host.Press(1900, 500);
        Host.Run(2f);
        // Held right for 2 s after taking the drive device, the boat is expected to make waves and
        // move at 19 to 20 units per second. Both are expected undone 6 s after release.
        Assert.True(boat.alwaysCreateWave);
        Assert.InRange(rb.velocity.x, 19f, 20f);
        Host.Release();
        Host.Run(6f);
        Assert.False(boat.alwaysCreateWave);
        Assert.Equal(0.6f, boat.acceleration);
        Assert.Equal(3, boat.exploreForce);
    }

    // Holds a finger right of the boat until it passes x; gives the lowest and highest y on the way.
    Vector2 Steer(float x)
    {
        // Starting at MaxValue and MinValue lets the first step set both ends; the loop is capped
        // at 3000 steps.
        Vector2 y = new Vector2(float.MaxValue, float.MinValue);
        Host.Press(1900, 540);
        for (int i = 0; i < 3000 && boat.transform.position.x < x; i++)
        {
            Host.Step();
            y = new Vector2(Mathf.Min(y.x, boat.transform.position.y), Mathf.Max(y.y, boat.transform.position.y));
        }
        return y;
    }

    [Fact]
    public void ASharkCalledByTwoFishPatrolsOnceAndOnceFedUpStaysOffPatrol()
    {
        Build();
        ShayuAnimation s = sharks[0];
        Host.Step();
        // Two floating fish call it: the far one's call ends at 2.2 s, the near one's at 0.8 s with a patrol turning every 3 s.
        s.MoveToFish(s.transform.position + Vector3.left * 6);
        Host.Run(0.5f);
        s.MoveToFish(s.transform.position + Vector3.left);
        Host.Run(4f);
        Assert.Equal(1, s.direction);   // the far call's patrol replaced the near one's, so no turn yet
        s.MoveToFish(s.transform.position + Vector3.left * 6);
        Host.Run(0.5f);
        s.MoveToFish(s.transform.position + Vector3.left);
        Host.Run(0.5f);
        s.HP = 1;   // two fish eaten before
        // Unity gives an instance of fishPrefab this name. Without gravity, the fish stays at the
        // shark.
        GameObject fish = Sea.Obj("fishPrefab(Clone)", s.transform.position.x, s.transform.position.y);
        fish.AddComponent<Rigidbody>().useGravity = false;
        fish.AddComponent<BoxCollider>();
        Host.Run(2f);   // eaten, then the far call ends while it is leaving
        Assert.Equal(0, s.HP);
        Assert.False(s.GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void ABoatWithNoWaveEffectStillSailsAndSetsItsSecondWave()
    {
        // A lone boat with no water, manager or waveFX. Gravity is off, so only the steering input
        // moves it.
        GameObject go = Sea.Obj("Boat");
        go.AddComponent<Rigidbody>().useGravity = false;
        Scene3Boat b = go.AddComponent<Scene3Boat>();
        b.enginePos = go.transform;
        b.luoxuanjiang = Sea.Add<Luoxuanjiang>("Luoxuanjiang", 0, 0, go.transform);
        b.waveFX2 = Sea.Add<ParticleSystem>("WaveFX2", 0, 0, go.transform);
        // horizontalFactor is static, so it is set back to 0 after use, leaving other tests
        // unaffected.
        UserInput.horizontalFactor = 1;
        Host.Run(0.5f);
        UserInput.horizontalFactor = 0;
        Assert.True(go.GetComponent<Rigidbody>().velocity.x > 0);
        Assert.Equal(40f, b.waveFX2.emission.rateOverTime.constant);
    }

    [Fact]
    public void SteeredByTouchTheBoatKeepsTheWaterlineAndRidesABigWaveAndTheLift()
    {
        Build();
        Rigidbody rb = boat.GetComponent<Rigidbody>();
        rb.mass = 0.05f;
        rb.drag = 0.5f;
        boat.exploreForce = 0;
        // The storm lasts until the wave, which starts ahead of the boat.
        m.stormTri[3].transform.position += Vector3.right * 300;
        m.waveTri.transform.position += Vector3.left * 30;
        // The lift is placed at 260, after the wave trigger's new spot at 200.
        Device(CollectionItemType.Qidianzhuangzhi, 260);
        Sea.Wake(m);

        Vector2 calm = Steer(190);
        Assert.True(App.MgrAudio.IsPlaying("rain"));
        // Away from the wave, the boat is expected to hold the -2.6 waterline within 0.01.
        Assert.InRange(calm.x, -2.61f, -2.59f);
        Assert.InRange(calm.y, -2.61f, -2.59f);
        // Between 190 and 245 the wave is expected to raise the boat above -2.55.
        Assert.True(Steer(245).y > -2.55f);
        Assert.Contains("big_wave", sounds);

        Steer(262);
        Host.Release();
        Host.Run(2f);
        // 2 s after the lift at 260, the boat is expected near y 0, 2.6 above the waterline. 9 s
        // more bring it back to -2.6.
        Assert.InRange(boat.transform.position.y, -0.1f, 0.1f);
        Host.Run(9f);
        Assert.Equal(-2.6f, boat.transform.position.y, 2);
    }
}
