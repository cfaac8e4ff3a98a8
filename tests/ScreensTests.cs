/*
 * Drives the title, main menu, level menu, home button and back key through the engine host. Each
 * test builds its scene from bare GameObjects, fills a screen component's fields while its root is
 * inactive, then activates it so its start-up code sees every reference. Time moves only through
 * Host.Run and Host.Step. Taps land on screen points taken from the main camera. The checks read
 * the sounds and scene loads that GameTest records.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

// Title screen, level menu, home button and back key.
public class ScreensTests : GameTest
{
    /// <summary>
    /// Sets the local position after parenting, so x and y are relative to parent, or world
    /// coordinates when parent is null.
    /// </summary>
    internal static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// The object is deactivated before the scripts are added, so their Awake and OnEnable wait
    /// until the test calls SetActive(true) after wiring their fields.
    /// </summary>
    internal static GameObject Inactive(string name, params System.Type[] scripts)
    {
        GameObject go = Make(name);
        go.SetActive(false);
        foreach (System.Type type in scripts) go.AddComponent(type);
        return go;
    }

    /// <summary>
    /// Orthographic with size 10, so it shows world y from -10 to 10. Only a camera at x 0 gets the
    /// MainCamera tag, so ScreenOf and TapAt keep using it while a camera placed elsewhere, such as
    /// the UI camera at x 1000, serves another view.
    /// </summary>
    internal static void Camera(bool ui = false, float x = 0)
    {
        GameObject go = Make("Camera", null, x);
        // Pulled back to z -10 so objects at z 0 are in front of it.
        go.transform.position = new Vector3(x, 0, -10);
        go.AddComponent<Camera>().orthographic = true;
        go.GetComponent<Camera>().orthographicSize = 10;
        if (ui) go.AddComponent<UICamera>();
        if (x == 0) go.tag = "MainCamera";
    }

    internal static GameObject Button(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject go = Make(name, parent, x, y);
        // The 2 by 2 collider gives screen raycasts something to hit; a tap at the object's centre
        // finds nothing without it.
        go.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
        return go;
    }

    /// <summary>
    /// Projects through Camera.main, so the object must be in that camera's view for the tap to
    /// reach it.
    /// </summary>
    internal static void TapAt(Transform t)
    {
        Vector3 p = ScreenOf(t.position);
        Tap(p.x, p.y);
    }

    /// <summary>
    /// Each component sits on its own new root object named Item.
    /// </summary>
    static T[] Many<T>(int count) where T : Component
    {
        T[] list = new T[count];
        for (int i = 0; i < count; i++) list[i] = Make("Item").AddComponent<T>();
        return list;
    }

    // count children, at (20, 0), (10, 2), ...; for the title's sea, two sections with a trigger far above the boat.
    static Transform Group(int count, float x = 0, bool sea = false)
    {
        Transform group = Make("Group", null, x).transform;
        for (int i = 0; i < count; i++)
        {
            // Sea sections are 33.4 apart along x, both at the group's height steps.
            GameObject item = Make("Item", group, sea ? 33.4f * i : 20 - 10 * i, 2 * i);
            if (!sea) continue;
            item.AddComponent<SpriteRenderer>();
            // The trigger is 100 units up, so the boat cannot touch it until a test moves it level
            // with the boat.
            Make("Trigger", item.transform, 0, 100).AddComponent<BoxCollider>().isTrigger = true;
            // GetChild(0) is the trigger just made, the item's only child.
            item.transform.GetChild(0).gameObject.AddComponent<TriggerController>();
        }
        return group;
    }

    /// <summary>
    /// Each transform carries an Animator, so the screen and the test can look it up from the
    /// transform.
    /// </summary>
    static Transform[] Animated(int count) { return System.Array.ConvertAll(Many<Animator>(count), a => a.transform); }

    /// <summary>
    /// Builds the full title screen and activates it last, once every field is filled.
    /// </summary>
    static TitleUIManager Title()
    {
        Camera();
        GameObject root = Inactive("TitleUIManager", typeof(TapRecognizer), typeof(ScreenRaycaster));
        TitleUIManager ui = root.AddComponent<TitleUIManager>();
        SpriteRenderer[] sprites = Many<SpriteRenderer>(6);
        ui.sceneBGs = sprites[..4];
        ui.water = sprites[4];
        ui.waterFront = sprites[5];
        ui.moveableObject = Animated(8);
        ui.part1 = Group(2, 0, true);
        // The second stretch of sea starts at x 67.1, after the first one's sections at 0 and
        // 33.4.
        ui.part2 = Group(2, 67.1f, true);
        ui.boat = Make("Boat").AddComponent<Rigidbody>().transform;
        // Kinematic, so gravity leaves the boat in place while its collider can still meet the sea
        // triggers.
        ui.boat.GetComponent<Rigidbody>().isKinematic = true;
        ui.boat.gameObject.AddComponent<BoxCollider>();
        ui.hainiao = Group(2);
        ui.hainiaos = Animated(2);
        ui.paths = new[] { Group(2), Group(2) };
        ParticleSystem[] weather = Many<ParticleSystem>(3);
        ui.rain = weather[0];
        ui.star = weather[1];
        ui.snow = weather[2];
        // Local y -8 under a root at y -5 puts the button at world y -13, below the camera's lower
        // edge at -10, until the screen raises it.
        ui.button = Button("Button", Make("ButtonRoot", null, 0, -5).transform, 0, -8).transform;
        ui.title = Group(2);
        ui.fogs = Group(4);
        ui.fogs2 = Group(4);
        ui.liuxings = Animated(8);
        root.SetActive(true);
        return ui;
    }

    [Fact]
    public void TitleWeatherChangesAsTheBoatSailsAndATapOnTheRisenButtonLoadsChoose()
    {
        TitleUIManager ui = Title();
        float shift = ui.part1.position.x;
        // Reads back the starting scene from part1's offset: 0 gives 1, -33.4 gives 2, -67.1 gives
        // 3, anything else 4.
        int scene = shift == 0 ? 1 : shift == -33.4f ? 2 : shift == -67.1f ? 3 : 4;
        Assert.Contains("bgm", sounds);
        Host.Run(1f);
        // After one second the water's green and the single opaque background must match the
        // chosen scene.
        Assert.Equal(new[] { .859f, .573f, .584f, .639f }[scene - 1], ui.water.color.g, 3);
        for (int i = 0; i < 4; i++) Assert.Equal(i == scene - 1 ? 1f : 0f, ui.sceneBGs[i].color.a, 3);
        Assert.InRange(ui.boat.localPosition.y, -0.1001f, -0.01f);
        // This tap comes before the button has risen, and no press sound follows.
        TapAt(ui.button);
        Host.Run(11f);
        Assert.DoesNotContain("press", sounds);
        Host.Run(10f);

        // Clears the recorded sounds and animator triggers, so the checks below see only what
        // follows.
        sounds.Clear();
        Animator star = ui.liuxings[0].GetComponent<Animator>(), gull = ui.hainiaos[0].GetComponent<Animator>();
        star.triggers.Clear();
        gull.triggers.Clear();
        // Moving a trigger level with the boat starts the rain: its sound arrives between 0.9 and
        // 1.2 seconds later.
        ui.part1.GetChild(1).GetChild(0).position = new Vector3(3, 0, 0);
        Host.Run(0.9f);
        Assert.Empty(sounds);
        Host.Run(0.3f);
        Assert.Equal("rain_start", sounds[0]);
        Assert.Equal(1f, ui.rain.startColor.a);
        Host.Run(1f);
        Assert.True(App.MgrAudio.IsPlaying("rain"));
        // Reaching a part2 trigger stops the rain and shows the stars.
        ui.part2.GetChild(0).GetChild(0).position = new Vector3(0.5f, 0, 0);
        Host.Run(0.1f);
        Assert.False(App.MgrAudio.IsPlaying("rain"));
        Assert.Contains("rain_stop", sounds);
        Assert.True(ui.star.gameObject.activeSelf);
        Host.Run(2.1f);
        Assert.Equal(new[] { "Start" }, star.triggers);
        ui.part1.GetChild(0).GetChild(0).position = new Vector3(0.5f, 0, 0);
        Host.Run(11.1f);
        // The gull flies, then lands on the second hainiao item at (10, 2).
        Assert.Equal(new[] { "Fly", "Land" }, gull.triggers.GetRange(0, 2));
        Assert.True(ui.hainiaos[0].localPosition == new Vector3(10, 2, 0));
        // Pushed just past -99.99, part2 is moved to x 35 on the next frame.
        ui.part2.position = new Vector3(-99.99f, 0, 0);
        Host.Step();
        Assert.Equal(35f, ui.part2.position.x, 1);

        // A UI widget seen by a UI camera blocks the tap until it is destroyed.
        Camera(true, 1000);
        GameObject widget = Button("Ad", null, 1000, -5);
        widget.AddComponent<UIWidget>();
        TapAt(ui.button);
        Assert.DoesNotContain("press", sounds);
        Object.Destroy(widget);
        TapAt(ui.button);
        Host.Step();
        Assert.NotEqual(0f, ui.button.localEulerAngles.z);
        Assert.Equal("press", sounds[sounds.Count - 1]);
        // The bgm stops within 0.6 seconds, and choose loads between 0.6 and 0.9 seconds after the
        // press.
        Host.Run(0.6f);
        Assert.False(App.MgrAudio.IsPlaying("bgm"));
        Assert.Empty(scenes);
        Host.Run(0.3f);
        Assert.Equal(new[] { "choose" }, scenes);
    }

    [Fact]
    public void MainMenuFishJumpsAndATapOnTheRisenButtonStopsItsPulseAndLoadsChoose()
    {
        Camera();
        GameObject root = Inactive("MainMenu", typeof(TapRecognizer), typeof(ScreenRaycaster));
        MainMenuUI_Sprite ui = root.AddComponent<MainMenuUI_Sprite>();
        // Returns the group root as well as its two items.
        ui.wave = Group(2).GetComponentsInChildren<Transform>();
        ui.boat = Make("Boat").transform;
        ui.title = Make("Title").transform;
        ui.fish = Make("Fish").transform;
        ui.button = Button("Button", null, 0, -8).transform;
        root.SetActive(true);
        Host.Run(1.3f);
        Assert.True(ui.fish.localPosition.y > -8.42f);
        // Two taps two seconds apart lead to a single load, and from then on the button's scale
        // stays still.
        TapAt(ui.button);
        Host.Run(2f);
        TapAt(ui.button);
        Vector3 scale = ui.button.localScale;
        Host.Run(0.9f);
        Assert.Equal(scale, ui.button.localScale);
        Assert.Equal(new[] { "choose" }, scenes);
    }

    [Fact]
    public void ATapOnALevelShakesItsBoatAndLoadsThatLevelOnce()
    {
        Camera();
        GameObject root = Inactive("ChooseMenu", typeof(TapRecognizer), typeof(ScreenRaycaster), typeof(ChooseMenuUI));
        // Makes the recognizer send this message name when a tap lands.
        root.GetComponent<TapRecognizer>().EventMessageName = "OnTapRecognizerTouch";
        root.SetActive(true);
        // The tapped object's name, scene1 or scene2, is the level that loads; each sits under its
        // own boat.
        Transform level1 = Button("scene1", Make("Boat1", null, -5).transform).transform;
        Transform level2 = Button("scene2", Make("Boat2", null, 5).transform).transform;
        TapAt(level2);
        Host.Step();
        Assert.NotEqual(0f, level2.parent.localEulerAngles.z);
        // Once a level is chosen, a tap on another is ignored: its boat stays level, only one
        // press plays, and only scene2 loads.
        TapAt(level1);
        Host.Step();
        Assert.Equal(0f, level1.parent.localEulerAngles.z);
        Assert.Equal(new[] { "background", "press" }, sounds);
        Host.Run(0.6f);
        Assert.False(App.MgrAudio.IsPlaying("background"));
        Host.Run(0.3f);
        Assert.Equal(new[] { "scene2" }, scenes);
    }

    [Fact]
    public void TheLevelMenuStaysLockedUnpaidAndShowsUnlockedWhenPaid()
    {
        GameObject go = Inactive("MgrSelect", typeof(MgrSelect));
        MgrSelect select = go.GetComponent<MgrSelect>();
        select.sprites = Many<SpriteRenderer>(1);
        select.spritesNeedToHide = Many<SpriteRenderer>(1);
        select.boatNeedToShow = new[] { Inactive("Boat") };
        select.chains = new[] { Make("Chain") };
        go.SetActive(true);
        // Forced open after activation, then relocked within 3.1 seconds with a console message
        // while unpaid.
        select.isLock = false;
        Make("PlayView").AddComponent<PlayView>();
        System.IO.TextWriter console = System.Console.Out;
        System.IO.StringWriter log = new System.IO.StringWriter();
        System.Console.SetOut(log);
        Host.Run(3.1f);
        System.Console.SetOut(console);
        Assert.Contains(" lost control", log.ToString());
        Assert.True(select.isLock && select.sprites[0].enabled && select.chains[0].activeSelf);
        // When paid, a new PlayView keeps the menu locked for about three seconds, then unlocks
        // it: sprites and chains hide and the boat shows.
        Store.paid = true;
        Make("PlayView").AddComponent<PlayView>();
        Host.Run(2.9f);
        Assert.True(select.isLock);
        Host.Run(0.2f);
        Assert.False(select.isLock || select.sprites[0].enabled || select.spritesNeedToHide[0].enabled || select.chains[0].activeSelf);
        Assert.True(select.boatNeedToShow[0].activeSelf);
    }

    [Fact]
    public void TheHomeButtonUnlocksOnAClickRelocksAfterTwoSecondsAndLoadsOnASecondClick()
    {
        Camera(true);
        GameObject go = Button("Home");
        go.SetActive(false);
        Home home = go.AddComponent<Home>();
        UISprite locked = Make("Lock", go.transform).AddComponent<UISprite>(), unlocked = Make("Unlock", go.transform).AddComponent<UISprite>();
        home._LockSprite = locked.gameObject;
        home._UnlockSprite = unlocked.gameObject;
        unlocked.alpha = 0;
        home._NextLevel = "title";
        go.SetActive(true);
        // Screen point 960, 540 is where the button at the origin appears; holding it grows the
        // lock sprite to 1.2.
        Host.Press(960, 540);
        Host.Run(0.3f);
        Assert.Equal(1.2f, locked.transform.localScale.x, 3);
        Host.Release();
        Host.Run(0.1f);
        // A tap swaps to the unlocked sprite; two seconds later the lock returns.
        Tap(960, 540);
        Host.Run(0.3f);
        Assert.Equal(new[] { "button_press" }, sounds);
        Assert.Equal(new[] { 1f, 1f, 0f, 0f }, new[] { unlocked.transform.localScale.x, unlocked.alpha, locked.transform.localScale.x, locked.alpha });
        Host.Run(2f);
        Assert.Equal(new[] { 0f, 1f }, new[] { unlocked.transform.localScale.x, locked.transform.localScale.x });
        // Unlock, then confirm 0.5 seconds later; the title loads within 0.9 seconds.
        Tap(960, 540);
        Host.Run(0.5f);
        Tap(960, 540);
        Assert.Equal(new[] { "button_press", "button_press", "button_confirm" }, sounds);
        Host.Run(0.9f);
        Assert.Equal(new[] { "title" }, scenes);
    }

    [Fact]
    public void TheBackKeyQuitsOrReturnsToTitlePerItsBackType()
    {
        GameObject go = Inactive("QuitApp", typeof(QuitApp));
        // The back type is a private field, so it is set by reflection.
        FieldInfo backType = typeof(QuitApp).GetField("_BackType", BindingFlags.NonPublic | BindingFlags.Instance);
        backType.SetValue(go.GetComponent<QuitApp>(), QuitApp.BackType.Quit);
        go.SetActive(true);
        Host.Run(1f);
        Assert.False(Host.QuitCalled);
        Host.Key(KeyCode.Escape, true);
        Host.Step();
        Assert.True(Host.QuitCalled);
        Host.QuitCalled = false;
        // Switching to Title while Escape is still held loads nothing; the key must be released
        // and pressed again.
        backType.SetValue(go.GetComponent<QuitApp>(), QuitApp.BackType.Title);
        Host.Run(0.6f);
        Assert.Empty(scenes);   // held, the key asks once
        Host.Key(KeyCode.Escape, false);
        Host.Step();
        Host.Key(KeyCode.Escape, true);
        Host.Run(0.6f);
        Assert.False(Host.QuitCalled);
        Assert.Equal(new[] { "title" }, scenes);
    }
}
