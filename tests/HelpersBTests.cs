/*
 * Integration tests that build small scenes from code, drive them through the shared test host's
 * steps, runs, presses, moves and taps, and check the results. The helpers at the top build a main
 * camera, a water body, physics bodies and a boat-and-item scene. The tests call them first and
 * then advance time. Several assertions rely on the orthographic camera's 108 pixels per unit to
 * turn screen movements into world distances. Others compare against the `sounds` list the base
 * class records.
 */
using System.Linq;
using Spine.Unity;
using UnityEngine;
using Xunit;

public class HelpersBTests : GameTest
{
    /// <summary>
    /// Replaces the constraint update with a counter, so the test can see how often the skeleton
    /// utility calls it.
    /// </summary>
    class CountingConstraint : SkeletonUtilityConstraint
    {
        public int updates;
        public override void DoUpdate() { updates++; }
    }

    // A main camera at z -10 looking along +z; 108 px per unit when orthographic (size 5, 1080 px high).
    static Camera MainCamera(bool orthographic)
    {
        GameObject go = new GameObject("Main Camera");
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0, 0, -10);
        Camera cam = go.AddComponent<Camera>();
        cam.orthographic = orthographic;
        return cam;
    }

    [Fact]
    public void DragObjectFollowsTheTouchThroughUICameraScaledToItsAxes()
    {
        // The UI camera goes on the main camera, so screen touches are converted with the same 108
        // px per unit scale.
        MainCamera(true).gameObject.AddComponent<UICamera>();
        GameObject box = new GameObject("Box");
        box.AddComponent<BoxCollider2D>();
        // A drag scale of (1, 0) keeps the horizontal motion and drops the vertical part.
        box.AddComponent<DragObject>()._DragScale = new Vector2(1, 0);
        Host.Step();

        Host.Press(960, 540); Host.Step();
        Host.Move(970, 540); Host.Step();
        // The first 10 px move is expected to leave the box where it was.
        Assert.Equal(0f, box.transform.position.x, 3);
        // A further 216 px right and 108 px up is 2 units right and 1 unit up at 108 px per unit.
        // The zero y scale leaves only x = 2.
        Host.Move(970 + 216, 540 + 108); Host.Step();
        Assert.Equal(2f, box.transform.position.x, 3);
        Assert.Equal(0f, box.transform.position.y, 3);
        Host.Release(); Host.Step();
        // After release, moving the pointer must no longer move the box.
        Host.Move(100, 100); Host.Step();
        Assert.Equal(2f, box.transform.position.x, 3);
    }

    [Fact]
    public void DragRangeObjectStartsOnItsSideAndIsClampedToTheRangeBeyondTheView()
    {
        MainCamera(true).gameObject.AddComponent<UICamera>();
        GameObject bg = new GameObject("Background");
        // Deactivating before adding the component lets range and side be set before the component
        // is enabled.
        bg.SetActive(false);   // fields set as the scene holds them before OnEnable
        DragRangeObject drag = bg.AddComponent<DragRangeObject>();
        // The view is 10 units high and 160/9 wide (16:9). The range is 10 wider than the view, so
        // it can travel ±5 from center, and it is 8 high, lower than the view.
        drag._MoveRange = new Vector2(160f / 9 + 10, 8);   // 10 wider than the view, lower than it
        drag._Side = DragRangeObject.Side.Left;
        bg.SetActive(true);
        // With its left edge at the view's left edge -80/9, the center is -80/9 + (80/9 + 5) = 5.
        Assert.Equal(5f, bg.transform.position.x, 3);

        Host.Step();
        Vector3 at = ScreenOf(bg.transform.position);
        Host.Press(at.x, at.y); Host.Step();
        Host.Move(at.x - 10, at.y); Host.Step();
        // After the small first move, 216 px left is -2 units, so x goes from 5 to 3. The vertical
        // 216 px is ignored because the range is lower than the view.
        Host.Move(at.x - 10 - 216, at.y + 216); Host.Step();
        Assert.Equal(3f, bg.transform.position.x, 3);
        Assert.Equal(0f, bg.transform.position.y, 3);
        // A 2000 px pull left is clamped at -5, where the range's right edge reaches the view's
        // right edge.
        Host.Move(at.x - 2000, at.y); Host.Step();
        Assert.Equal(-5f, bg.transform.position.x, 3);
        Host.Release(); Host.Step();

        // One laid out elsewhere keeps its range around where it stands.
        Camera.main.transform.position = new Vector3(20, 0, -10);
        GameObject other = new GameObject("Background2");
        other.transform.position = new Vector3(20, 0, 0);
        other.SetActive(false);
        other.AddComponent<DragRangeObject>()._MoveRange = drag._MoveRange;
        other.SetActive(true);
        Host.Step();
        at = ScreenOf(other.transform.position);
        Host.Press(at.x, at.y); Host.Step();
        Host.Move(at.x - 10, at.y); Host.Step();
        // Only one decimal is checked after the small first move.
        Assert.Equal(20f, other.transform.position.x, 1);
        Host.Move(at.x - 2000, at.y); Host.Step();
        Assert.Equal(15f, other.transform.position.x, 3);
        Host.Release();
    }

    [Fact]
    public void AnimationEventSoundsPlayAndTheVisibleOnlyOnesOnlyWhileTheSpriteIsSeen()
    {
        MainCamera(true);
        GameObject dino = new GameObject("Dino");
        dino.AddComponent<SpriteRenderer>();
        dino.AddComponent<AE_Audio>();
        Host.Step();

        dino.SendMessage("AE_PlayAudio", "roar");
        dino.SendMessage("AE_PlayRandomAudio", "step");
        // At x 100 the sprite is far outside the orthographic view, which is about ±8.9 wide.
        dino.transform.position = new Vector3(100, 0, 0);
        Host.Step();
        dino.SendMessage("AE_PlayAudio", "far");
        dino.SendMessage("AE_MultPlayAudio", "far");
        dino.SendMessage("AE_PlayRandomAudio", "far far");
        dino.SendMessage("AE_DefaultMultPlayAudio", "splash");
        dino.SendMessage("AE_PlayLoopAudio", "engine");
        // Of the calls made while unseen, only the default multi-play and the loop sound are
        // expected to be recorded; the three "far" calls are not.
        Assert.Equal(new[] { "roar", "step", "splash", "engine" }, sounds);
        dino.SendMessage("AE_StopAudio", "engine");
        Assert.False(App.MgrAudio.IsPlaying("engine"));
    }

    /// <summary>
    /// Builds a 10 by 4 water body with 20 edges against a perspective camera, with empty audio
    /// lists, and builds its mesh at once.
    /// </summary>
    static Water MakeWater()
    {
        MainCamera(false);
        GameObject go = new GameObject("Water");
        go.AddComponent<MeshFilter>();
        go.AddComponent<MeshRenderer>();
        Water water = go.AddComponent<Water>();
        water._Size = new Vector2(10, 4);
        water._EdgeCount = 20;
        water._SplashAudios = new AudioClip[0];
        water._IntoWaterAudios = new AudioClip[0];
        water.CreateWater();
        return water;
    }

    /// <summary>
    /// A dynamic 2D box body at (x, y).
    /// </summary>
    static Rigidbody2D Body(float x, float y)
    {
        GameObject go = new GameObject("Body");
        go.transform.position = new Vector3(x, y, 0);
        go.AddComponent<BoxCollider2D>();
        return go.AddComponent<Rigidbody2D>();
    }

    [Fact]
    public void WaterBuildsItsSurfaceAndABodyFallingInSplashesIt()
    {
        Water water = MakeWater();
        Mesh mesh = water.GetComponent<MeshFilter>().sharedMesh;
        // 20 edges give 21 columns, each with a bottom and a top vertex, so 42 vertices.
        Assert.Equal(42, mesh.vertices.Length);
        // Index 21 is odd, a top vertex, at half the height of 4.
        Assert.Equal(2f, mesh.vertices[21].y);
        Assert.Equal(20, water.GetComponentsInChildren<WaterDetector>().Length);

        // The splash settings are assigned after the mesh is built, and 0.3 s passes before the
        // body is dropped.
        water._Splash = new GameObject("Splash");
        water._Splash.AddComponent<ParticleSystem>();
        water._SplashRate = 1;
        water._SplashColor = Color.blue;
        water._SplashAudios = new[] { new AudioClip { name = "splash" } };
        Host.Run(0.3f);

        // Dropped at 10 units per second onto the surface at y 2, within the water's width of ±5.
        Body(-2.25f, 3).velocity = new Vector2(0, -10);
        Host.Run(0.3f);
        // Odd indices i * 2 + 1 are the 21 top vertices; one must have dipped below its rest
        // height of 2.
        float lowest = Enumerable.Range(0, 21).Min(i => mesh.vertices[i * 2 + 1].y);
        Assert.True(lowest < 1.9f, "surface at " + lowest);
        ParticleSystem splash = water.GetComponentsInChildren<ParticleSystem>().First();
        Assert.Equal(Color.blue, splash.main.startColor.color);
        Assert.True(water.transform.Find("Audio:splash").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void AFloatingObjectRidesTheSurfaceWhereAPlainBodySinks()
    {
        MakeWater();
        // The raft gets a floating component with half density; the stone at x -3 gets none.
        Rigidbody2D raft = Body(3, 3);
        FloatingObject floating = raft.gameObject.AddComponent<FloatingObject>();
        floating._Size = Vector2.one;
        floating._Density = 0.5f;
        Rigidbody2D stone = Body(-3, 3);

        Host.Run(8f);
        // After 8 s the raft should sit near the surface at y 2, while the stone has passed the
        // bottom at -2.
        Assert.InRange(raft.transform.position.y, 1.6f, 2.4f);
        Assert.True(stone.transform.position.y < -2f);
    }

    [Fact]
    public void AgeDrawerShowsTheLiquidParticlesThroughItsEmitterAndDropsDeadOnes()
    {
        // The manager must exist before the spawner starts.
        new GameObject("LPManager").AddComponent<LPManager>();
        LPParticleSpawner spawner = new GameObject("Spawner").AddComponent<LPParticleSpawner>();
        GameObject drawer = new GameObject("Drawer");
        ParticleEmitter emitter = drawer.AddComponent<ParticleEmitter>();
        drawer.AddComponent<AgeDrawer>().scale = 0.5f;

        spawner.StartSpawning();
        Host.Run(1f);
        spawner.StopSpawning();
        Host.Step();
        Particle[] p = emitter.particles;
        // About 50 particles are expected from 1 s of spawning.
        Assert.InRange(p.Length, 49, 52);
        // The oldest particle comes first: it has fallen below -4, and its color is red with green
        // about half.
        Assert.True(p[0].position.y < -4f);
        Assert.Equal(1f, p[0].color.r);
        Assert.InRange(p[0].color.g, 0.49f, 0.53f);
        // The newest particle's green is near zero, so color follows age.
        Assert.True(p[p.Length - 1].color.g < 0.05f);

        // After 4.1 more seconds all particles are expected to be gone from the emitter.
        Host.Run(4.1f);
        Assert.Equal(0, emitter.particleCount);
    }

    [Fact]
    public void HoverScalesAndSwapsTheMaterialOfTheObjectUnderTheFingerAndRestoresThem()
    {
        MainCamera(true);
        GameObject gestures = new GameObject("Gestures");
        gestures.AddComponent<FingerHoverDetector>();
        gestures.AddComponent<ScreenRaycaster>();
        GameObject button = new GameObject("Button");
        button.transform.localScale = Vector3.one * 2;
        button.AddComponent<BoxCollider>();
        // Two separate materials, so a swap can be checked by reference with Assert.Same.
        Material normal = new Material(Shader.Find("Standard")), hover = new Material(Shader.Find("Standard"));
        button.AddComponent<MeshRenderer>().sharedMaterial = normal;
        button.AddComponent<TBHoverChangeScale>();
        button.AddComponent<TBHoverChangeMaterial>().hoverMaterial = hover;
        Host.Step();

        // The screen center at 960, 540 casts a ray from the camera along +z, through the button
        // at the origin.
        Host.Press(960, 540); Host.Step();
        // The hover scale takes the size from 2 to 3; moving the finger off at 215 restores 2 and
        // the normal material.
        Assert.Equal(Vector3.one * 3, button.transform.localScale);
        Assert.Same(hover, button.GetComponent<Renderer>().sharedMaterial);
        Host.Move(100, 100); Host.Step();
        Assert.Equal(Vector3.one * 2, button.transform.localScale);
        Assert.Same(normal, button.GetComponent<Renderer>().sharedMaterial);
    }

    [Fact]
    public void ASkeletonConstraintIsUpdatedByTheUtilityAboveItOnlyWhileEnabled()
    {
        GameObject skeleton = new GameObject("Skeleton");
        SkeletonUtility utility = skeleton.AddComponent<SkeletonUtility>();
        GameObject bone = new GameObject("Bone");
        // The bone sits two levels below the utility, under an intermediate root.
        bone.transform.SetParent(new GameObject("Root").transform);
        bone.transform.parent.SetParent(skeleton.transform);
        CountingConstraint constraint = bone.AddComponent<CountingConstraint>();
        Host.Step();
        // One step gives one update, and the constraint is the only registered one.
        Assert.Equal(1, constraint.updates);
        Assert.Equal(new[] { constraint }, utility.constraintComponents);

        // Deactivating the bone unregisters the constraint, and no further updates are counted.
        bone.SetActive(false);
        Host.Step();
        Assert.Empty(utility.constraintComponents);
        Assert.Equal(1, constraint.updates);
    }

    // A kinematic boat with its collection target half a unit up and an item at x, z -1.
    static GameObject Collectable(string name, float x, bool onBoat, out Transform target, out Animator player)
    {
        // The item's box is a trigger, and the boat's box spans x -2..2 and z -1..1. The item at x
        // 2, z -1 lies on the boat's edge. The target is placed at world (0, 0.5, 0) and parented
        // to the boat only when onBoat is true. The closing 1 s run lets the scene settle before
        // the caller taps.
        MainCamera(false);
        player = new GameObject("Player").AddComponent<Animator>();
        player.gameObject.AddComponent<PlayerStatus>();
        GameObject boat = new GameObject("Boat");
        boat.AddComponent<Rigidbody>().isKinematic = true;
        boat.AddComponent<BoxCollider>().size = new Vector3(4, 1, 2);
        BaseBoatController controller = boat.AddComponent<BaseBoatController>();
        // The engine and collection effect positions are the boat's own transform, so effects
        // spawned there sit under the boat.
        controller.enginePos = controller.collectionFXPos = boat.transform;
        target = new GameObject("Target").transform;
        target.SetParent(onBoat ? boat.transform : null);
        target.position = new Vector3(0, 0.5f, 0);

        GameObject item = new GameObject(name);
        item.transform.position = new Vector3(x, 0, -1);
        item.AddComponent<SpriteRenderer>();
        item.AddComponent<Rigidbody>().isKinematic = true;
        item.AddComponent<BoxCollider>().isTrigger = true;
        FloatingCollection collection = item.AddComponent<FloatingCollection>();
        collection.touchToCollect = true;
        collection.collectionTarget = target;
        Host.Run(1f);
        return item;
    }

    [Fact]
    public void ATappedDuckFliesToTheSlowBoatAndIsCollectedOnceWhenItLandsAfterTheApex()
    {
        Transform target;
        Animator player;
        GameObject duck = Collectable("Duck", 2, true, out target, out player);
        Host.Run(0.5f);
        Assert.True(duck.activeSelf);   // the boat touching it untapped does not collect it

        Vector3 at = ScreenOf(duck.transform.position);
        Tap(at.x, at.y);
        // The tap sound for the duck is recorded immediately, before any time passes.
        Assert.Equal(new[] { "select_duck" }, sounds);
        Host.Run(0.1f);
        // The duck is rotating 0.1 s after the tap.
        Assert.NotEqual(0f, duck.transform.eulerAngles.z);
        Host.Run(0.45f);
        // By 0.55 s after the tap the duck is parented to the target.
        Assert.Same(target, duck.transform.parent);
        Host.Run(0.5f);
        // 0.5 s later it is at its apex, 6 units above the target.
        Assert.Equal(6f, duck.transform.localPosition.y, 1);
        Assert.True(duck.activeSelf);
        Host.Run(0.5f);
        // Another 0.5 s brings it onto the target at local (0, 0) with sorting order 60, still
        // active.
        Assert.Equal(Vector2.zero, (Vector2)duck.transform.localPosition);
        Assert.Equal(60, duck.GetComponent<SpriteRenderer>().sortingOrder);
        Host.Run(0.25f);
        // It is deactivated 0.25 s after landing. The player gets the single "Kaixin" trigger and
        // two more sounds, and an "FX" child appears under the boat.
        Assert.False(duck.activeSelf);
        Assert.Equal(new[] { "Kaixin" }, player.triggers.Where(t => t == "Kaixin"));
        Assert.Equal(new[] { "select_duck", "player_dino", "indextouch" }, sounds);
        Assert.NotNull(target.parent.Find("FX"));
    }

    [Fact]
    public void AnItemFliesToATargetOffTheBoatInFourFifthsOfASecondWithTheTapSound()
    {
        Transform target;
        Animator player;
        GameObject coin = Collectable("Coin", 6, false, out target, out player);
        Vector3 at = ScreenOf(coin.transform.position);
        Tap(at.x, at.y);
        // The coin reaches the apex at 0.55 + 0.4 s and lands 0.4 s later, 0.8 s from apex to
        // landing counting both halves. Only the tap sound is recorded.
        Host.Run(0.55f + 0.4f);
        Assert.Equal(6f, coin.transform.localPosition.y, 1);
        Host.Run(0.4f);
        Assert.Equal(Vector2.zero, (Vector2)coin.transform.localPosition);
        Assert.Equal(new[] { "press_sth" }, sounds);
    }
}
