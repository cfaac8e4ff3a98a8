/*
 * Tests level 1 and the boat on objects built by hand. BuildBoat makes a physics boat and a camera
 * following it; BuildLevel adds the level manager with its triggers, end movie and water on an
 * inactive object and then activates it, so every component wakes with its fields set. The tests
 * play the intro, steering, end movie, purchase prompt and offline dialog through Host, and check
 * the steering rules, the boat's effects, sounds and tilt, waves, the dinosaur tap and the finger
 * guide. UserInput's factors are static, so the constructor zeroes them before each test.
 */
using System.Linq;
using Firebase.Analytics;
using UnityEngine;
using Xunit;

public class SailingTests : GameTest
{
    Scene1Manager manager;
    UserInput input;
    Scene1Boat boat;
    Transform cam;
    GameObject start, end;
    SpriteRenderer rightBtn;

    public SailingTests()
    {
        // Static and shared between tests, so each test starts from 0.
        UserInput.horizontalFactor = UserInput.clampFactor = 0;
    }

    // Camera (clamped at x -15) following a boat at x 0, as a level scene holds them.
    void BuildBoat()
    {
        cam = new GameObject("Main Camera").transform;
        cam.tag = "MainCamera";
        cam.position = new Vector3(0, 1, -10);
        CameraController cc = cam.gameObject.AddComponent<CameraController>();
        // Clamped at -15, the camera stays at -15 while the boat sits at -20 after the intro.
        cc.clampPosX = -15;

        GameObject go = new GameObject("Boat");
        Rigidbody rb = go.AddComponent<Rigidbody>();
        // No gravity, a light mass, some drag and no rotation from physics; tilt comes only from
        // the boat's own code.
        rb.useGravity = false;
        rb.mass = 0.05f;
        rb.drag = 0.5f;
        rb.constraints = RigidbodyConstraints.FreezeRotation;
        go.AddComponent<BoxCollider>();
        boat = go.AddComponent<Scene1Boat>();
        boat.enginePos = Child(go.transform, "EnginePos", new Vector3(-1, -0.5f, 0));
        boat.hainiaos = new HainiaoAnimation[0];
        boat.collectionFXPos = Child(go.transform, "FXPos", Vector3.up);
        boat.waveFX = Child(go.transform, "WaveFX", Vector3.zero).gameObject.AddComponent<ParticleSystem>();
        boat.smokeFX = Child(go.transform, "SmokeFX", Vector3.up).gameObject.AddComponent<ParticleSystem>();
        cc._target = go.transform;
    }

    static Transform Child(Transform parent, string name, Vector3 pos)
    {
        Transform t = new GameObject(name).transform;
        t.SetParent(parent, false);
        t.localPosition = pos;
        return t;
    }

    // Level 1 as its scene holds it: manager with UserInput, MgrExp (off until the game starts), triggers, water.
    void BuildLevel(bool free)
    {
        BuildBoat();
        GameObject go = new GameObject("SceneManager");
        // Inactive until every field below is set.
        go.SetActive(false);
        input = go.AddComponent<UserInput>();
        input.boat = boat.transform;
        MgrExp exp = go.AddComponent<MgrExp>();
        exp.isFree = free;
        exp.enabled = false;
        go.AddComponent<LineRenderer>();
        manager = go.AddComponent<Scene1Manager>();
        // Both scene numbers are 1.
        manager.sceneNumber = manager.expSceneNumber = 1;
        manager.playerTransform = boat.transform;
        manager.cubeWall = new GameObject("CubeWall").transform;
        start = new GameObject("Start");
        manager.start = start.transform;
        end = new GameObject("End");
        end.SetActive(false);
        new GameObject("Mask").AddComponent<SpriteRenderer>().transform.SetParent(end.transform);
        new GameObject("Jianlong").AddComponent<Animator>().transform.SetParent(end.transform);
        manager.end = end.transform;
        rightBtn = new GameObject("RightBtn").AddComponent<SpriteRenderer>();
        // Transparent at first; it shows once steering is on and fades again after the finger
        // lifts.
        rightBtn.color = new Color(1, 1, 1, 0);
        manager.rightBtn = rightBtn;
        manager.m_water = new GameObject("Water").AddComponent<WaterTester>();
        manager.m_water.player = boat;
        // Triggers far along x, at 1000 to 1200, so the boat meets none of them unless a test puts
        // it there.
        manager.hainiaoTri = Trigger("HainiaoTri", 1000);
        manager.hainiaoResetTri = Trigger("HainiaoResetTri", 1000);
        manager.maweizaoTri = Trigger("MaweizaoTri", 1000);
        manager.maweizao2Tri = Trigger("Maweizao2Tri", 1100);
        manager.bossTri = Trigger("BossTri", 1200);
        manager.hainiao = new BaseAnimalAnimation[0];
        go.SetActive(true);
    }

    static TriggerController Trigger(string name, float x)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, 0, 0);
        // 100 tall, so the trigger catches the boat at any height.
        go.transform.localScale = new Vector3(1, 100, 1);
        go.AddComponent<BoxCollider>().isTrigger = true;
        return go.AddComponent<TriggerController>();
    }

    void HoldRightOfBoat(float seconds)
    {
        Vector3 s = ScreenOf(boat.transform.position);
        // Presses 300 pixels right of the boat's screen position and holds for the given time.
        Host.Press(s.x + 300, s.y);
        Host.Run(seconds);
        Host.Release();
    }

    [Fact]
    public void IntroSkipSteerRightAndTheEndMovieLoadsTitle()
    {
        BuildLevel(true);
        Host.Run(3.5f);
        // The intro's sounds in order, leaving out the boat's engine sounds.
        Assert.Equal(new[] { "background_command", "alarm", "footstep_3", "button_red", "ui", "baby_dino_radio1" },
            sounds.Where(s => !s.StartsWith("player_boat")));
        // The tap skips the intro: the radio stops and the boat is at -20. The screen is faded 0.5
        // s later and clear 1 s after that, with start hidden and the camera at its -15 clamp.
        Tap(100, 100);
        Assert.False(App.MgrAudio.IsPlaying("baby_dino_radio1"));
        Assert.Equal(-20f, boat.transform.position.x, 1);
        Host.Run(0.5f);
        Assert.Equal(1f, FadeScene.Fade.alpha);
        Host.Run(1f);
        Assert.False(start.activeSelf);
        Assert.Equal(0f, FadeScene.Fade.alpha);
        Assert.Equal(-15f, cam.position.x, 2);
        // The factor is already 1, yet steering only turns on 1.2 s later, when the right button
        // shows.
        Assert.Equal(1f, UserInput.horizontalFactor);
        Assert.False(input.getHorizontalInput);
        Host.Run(1.2f);
        Assert.True(input.getHorizontalInput);
        Assert.Equal(1f, rightBtn.color.a);

        float boatX = boat.transform.position.x, camX = cam.position.x;
        // Four seconds held right move boat and camera more than 20 units, with the camera kept
        // within 2 units of the boat.
        HoldRightOfBoat(4f);
        Assert.Equal(1f, UserInput.horizontalFactor);
        Assert.True(boat.transform.position.x > boatX + 20);
        Assert.True(cam.position.x > camX + 20);
        Assert.InRange(cam.position.x, boat.transform.position.x - 2, boat.transform.position.x + 2);
        Assert.Contains("player_boat_high_speed", sounds);
        // Two seconds after the release the factor is under 0.01, the speed less than half, the
        // field of view more than 1 narrower and the button hidden.
        float speed = boat.Speed, fov = Camera.main.fieldOfView;
        Host.Run(2f);
        Assert.True(UserInput.horizontalFactor < 0.01f);
        Assert.True(boat.Speed < speed * 0.5f);
        Assert.True(Camera.main.fieldOfView < fov - 1);
        Assert.Equal(0f, rightBtn.color.a);
        Assert.DoesNotContain("player_dino", sounds);

        // The end movie plays yeah by 2 s and hehehe by 4.5 s; by 6.5 s End_Exp1 is logged and the
        // title loads.
        manager.ShowEndMovie();
        Host.Run(2f);
        Assert.True(end.activeSelf);
        Assert.Contains("yeah", sounds);
        Host.Run(2.5f);
        Assert.Contains("hehehe", sounds);
        Assert.Empty(scenes);
        Host.Run(2f);
        Assert.Equal(new[] { "End_Exp1" }, FirebaseAnalytics.LoggedEvents);
        Assert.Equal(new[] { "title" }, scenes);
    }

    [Fact]
    public void ATapOnceTheEndMovieHasShownLoadsTitleEarly()
    {
        BuildLevel(true);
        Host.Run(7f);
        manager.ShowEndMovie();
        Host.Run(1.5f);
        // A tap 1.5 s into the movie loads nothing; one 3.7 s in logs End_Exp1 at once, and the
        // title follows within 1 s.
        Tap(500, 500);
        Host.Run(2.2f);
        Assert.Empty(FirebaseAnalytics.LoggedEvents);
        Tap(500, 500);
        Assert.Equal(new[] { "End_Exp1" }, FirebaseAnalytics.LoggedEvents);
        Host.Run(1f);
        Assert.Equal(new[] { "title" }, scenes);
    }

    [Fact]
    public void UnpaidKeepsSteeringOffWithThePromptUntilAPurchaseTurnsItOn()
    {
        BuildLevel(false);
        // Unpaid, steering is on at 9.2 s and off by 9.7 s, with the purchase prompt open, the
        // scene locked and no offline dialog; holding right keeps the factor under 0.5.
        Host.Run(9.2f);
        Assert.True(input.getHorizontalInput);
        Assert.Null(Object.FindObjectOfType<UnlockView>());
        Host.Run(0.5f);
        Assert.False(input.getHorizontalInput);
        Assert.True(App.MgrScene.isLock);
        UnlockView prompt = Object.FindObjectOfType<UnlockView>();
        Assert.NotNull(prompt);
        Assert.Null(Object.FindObjectOfType<NoNetwork>());
        HoldRightOfBoat(1f);
        Assert.True(UserInput.horizontalFactor < 0.5f);

        // Buy without a payment leaves the prompt open and steering off; once paid it closes,
        // unlocks the scene and turns steering back on.
        TapView(prompt._Buy);
        Assert.NotNull(Object.FindObjectOfType<UnlockView>());
        Assert.False(input.getHorizontalInput);

        Store.paid = true;
        TapView(Object.FindObjectOfType<UnlockView>()._Buy);
        Assert.Null(Object.FindObjectOfType<UnlockView>());
        Assert.False(App.MgrScene.isLock);
        Assert.True(input.getHorizontalInput);
        HoldRightOfBoat(0.5f);
        Assert.Equal(1f, UserInput.horizontalFactor);
        Assert.Empty(scenes);
    }

    [Fact]
    public void OfflineTheNoNetworkDialogOpensAndItsCloseLoadsTitle()
    {
        // Offline, at 9.7 s the no-network dialog opens instead of the prompt, in English; its
        // close loads the title within 1 s.
        Application.internetReachability = NetworkReachability.NotReachable;
        BuildLevel(false);
        Host.Run(9.7f);
        Assert.False(input.getHorizontalInput);
        Assert.Null(Object.FindObjectOfType<UnlockView>());
        NoNetwork dialog = Object.FindObjectOfType<NoNetwork>();
        Assert.True(dialog._English.activeSelf);
        TapView(dialog._Close);
        Assert.Contains("button_press", sounds);
        Host.Run(1f);
        Assert.Equal(new[] { "title" }, scenes);
    }

    [Fact]
    public void AFreeLevelAsksNoStore()
    {
        BuildLevel(true);
        // A free level still steers at 12 s and never opens the prompt.
        Host.Run(12f);
        Assert.True(input.getHorizontalInput);
        Assert.Null(Object.FindObjectOfType<UnlockView>());
    }

    [Fact]
    public void SteeringFollowsTheFingerAgainstTheBoatOrMidScreenInTheStartZone()
    {
        BuildBoat();
        input = new GameObject("Input").AddComponent<UserInput>();
        boat.transform.position = new Vector3(-20, 0, 0);
        cam.position = new Vector3(-15, 0, -10);
        Host.Step();
        // Midway between the boat's screen x and the screen centre: right of the boat, which sits
        // left of the camera, but left of centre, so the two reference points give opposite
        // directions.
        float x = (ScreenOf(boat.transform.position).x + Screen.width / 2f) / 2;

        // Start zone, first touch: the finger is weighed against mid-screen, so left of it steers left.
        Host.Press(x, 500);
        Host.Run(0.1f);
        Assert.True(UserInput.horizontalFactor < 0);
        Host.Release();
        Host.Step();
        // After a release in the start zone it is weighed against the boat, so the same spot steers right.
        Host.Press(x, 500);
        Host.Run(1f);
        Assert.Equal(1f, UserInput.horizontalFactor);
        // Held, the factors reach 1 and 4; 0.1 s after the release they have fallen into 0.5 to
        // 0.95 and 3.5 to 3.95.
        Assert.Equal(4f, UserInput.clampFactor);
        Host.Release();
        Host.Run(0.1f);
        Assert.InRange(UserInput.horizontalFactor, 0.5f, 0.95f);
        Assert.InRange(UserInput.clampFactor, 3.5f, 3.95f);

        // Out of the zone: left of the boat lowers both, clamped.
        boat.transform.position = new Vector3(10, 0, 0);
        Host.Run(0.5f);
        Vector3 s = ScreenOf(boat.transform.position);
        Host.Press(s.x - 200, s.y);
        Host.Run(2f);
        Assert.Equal(-1f, UserInput.horizontalFactor);
        Assert.Equal(-4f, UserInput.clampFactor);
        Host.Release();
        Host.Step();

        // Released out of the zone, a new touch is weighed against the boat where it is now, not where it was.
        s = ScreenOf(boat.transform.position);
        Host.Press(s.x + 100, s.y);
        Host.Step();
        // The finger stays put while the boat moves 3 units right under it, so the finger is now
        // nearer the boat and the factor falls.
        boat.transform.position += new Vector3(3, 0, 0);
        float before = UserInput.horizontalFactor;
        Host.Step();
        Assert.True(UserInput.horizontalFactor < before);
        Host.Release();
    }

    [Fact]
    public void TheBoatPushesTiltsSetsItsEffectsAndSoundsByInput()
    {
        BuildBoat();
        Rigidbody rb = boat.GetComponent<Rigidbody>();
        // Left alone the boat bobs, with no wave effect, smoke at 3 and only the idle sound.
        Host.Run(1.1f);
        Assert.NotEqual(0f, rb.velocity.y);
        Assert.Equal(0f, boat.waveFX.emission.rateOverTime.constant);
        Assert.Equal(3f, boat.smokeFX.emission.rateOverTime.constant);
        Assert.Equal(new[] { "player_boat_idle" }, sounds.Distinct());
        sounds.Clear();

        // At factor 0.5 and clamp 2: waves 20, smoke 4.5, a tilt of 1 degree and the power-up
        // sound; at 0.3 and clamp 5 the tilt is 8 degrees and the power-down sound plays.
        UserInput.horizontalFactor = 0.5f;
        UserInput.clampFactor = 2;
        Host.Run(0.5f);
        Assert.True(rb.velocity.x > 1);
        Assert.Equal(20f, boat.waveFX.emission.rateOverTime.constant, 3);
        Assert.Equal(4.5f, boat.smokeFX.emission.rateOverTime.constant, 3);
        Assert.Equal(1f, boat.transform.eulerAngles.z, 2);
        Assert.Equal(new[] { "player_boat_power_up" }, sounds.Distinct());

        UserInput.horizontalFactor = 0.3f;
        UserInput.clampFactor = 5;
        Host.Run(0.1f);
        Assert.Equal("player_boat_power_down", sounds.Last());
        Assert.Equal(8f, boat.transform.eulerAngles.z, 2);

        UserInput.horizontalFactor = 0.02f;
        UserInput.clampFactor = -1;
        // A wave effect of 0.5 lifts the rate to 40, which is back to 0 within 0.5 s.
        boat.MakeWaveFX(0.5f);
        Host.Run(0.1f);
        Assert.Equal(40f, boat.waveFX.emission.rateOverTime.constant);
        Assert.Equal(0f, boat.transform.eulerAngles.z, 2);
        Assert.Equal("player_boat_idle", sounds.Last());
        Host.Run(0.5f);
        Assert.Equal(0f, boat.waveFX.emission.rateOverTime.constant);

        // At moveSpeed the engine no longer pushes; stopped, no smoke.
        rb.drag = 0;
        UserInput.horizontalFactor = 1;
        rb.velocity = new Vector3(boat.moveSpeed, 0, 0);
        Host.Run(0.5f);
        Assert.Equal(boat.moveSpeed, rb.velocity.x, 3);
        boat.canMove = false;
        Host.Run(0.1f);
        Assert.Equal(0f, boat.smokeFX.emission.rateOverTime.constant);

        // The collection effect adds one child under collectionFXPos, gone within 0.6 s.
        boat.CreateCollectedFX();
        Assert.Equal(1, boat.collectionFXPos.childCount);
        Host.Run(0.6f);
        Assert.Equal(0, boat.collectionFXPos.childCount);
    }

    [Fact]
    public void AfterAHighWaveASmallerOneStillLiftsTheBoat()
    {
        BuildBoat();
        Rigidbody rb = boat.GetComponent<Rigidbody>();
        rb.drag = 0;
        boat.exploreForce = 0;
        GameObject go = new GameObject("Water");
        go.SetActive(false);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        // The water is a trigger box 10 by 4 by 4 around the boat, pushing with forces and
        // watching for waves.
        box.size = new Vector3(10, 4, 4);
        WaterTester water = go.AddComponent<WaterTester>();
        water.player = boat;
        water.floatingType = FloatingType.AddForce;
        water.needDetectWave = true;
        go.SetActive(true);
        water.CreateWave(boat.transform.position, 3, 1, false);
        Host.Run(2f);
        float v = rb.velocity.y;
        // After a wave of 3, one of 1 still changes the boat's vertical speed.
        water.CreateWave(boat.transform.position, 1, 1, false);
        Host.Run(1f);
        Assert.NotEqual(v, rb.velocity.y);
    }

    [Fact]
    public void ATapOnTheDinosaurAboardMakesItHappy()
    {
        BuildBoat();
        GameObject dino = Child(boat.transform, "Dino", Vector3.up).gameObject;
        dino.AddComponent<BoxCollider>();
        Animator player = dino.AddComponent<Animator>();
        dino.AddComponent<PlayerStatus>();
        Host.Run(2f);
        Vector3 s = ScreenOf(dino.transform.position);
        Tap(s.x, s.y);
        Assert.Contains("Kaixin", player.triggers);
    }

    [Fact]
    public void TheFingerGuideShowsAfterTheHintIntervalAndHidesOnTouch()
    {
        BuildLevel(true);
        GameObject guide = new GameObject("FingerGuideSlide");
        guide.SetActive(false);
        manager.fingerGuideSlide = guide;
        // Shown 1.2 s after the boat is moved onto maweizao2Tri; a drag hides it, it is still
        // hidden 4.7 s after the release, and it is back 6.2 s after.
        Host.Run(9.5f);
        boat.transform.position = manager.maweizao2Tri.transform.position;
        Host.Run(1.2f);
        Assert.True(guide.activeSelf);
        Host.Press(900, 500);
        Host.Step();
        Host.Move(1200, 600);
        Host.Run(0.3f);
        Host.Release();
        Host.Run(0.2f);
        Assert.False(guide.activeSelf);
        Host.Run(4.5f);
        Assert.False(guide.activeSelf);
        Host.Run(1.5f);
        Assert.True(guide.activeSelf);
    }
}
