/*
 * Integration tests for sprite animation, finger guide tweens, the guide button, background
 * movers, camera followers, scene fixers and visibility helpers. Each test builds its objects in
 * code and advances the shared host's clock. It then compares positions, scales, colors, flags or
 * recorded frame names with values derived from the settings it chose. The helpers build a
 * perspective main camera at z -10, child objects, an animated atlas sprite and finger-guide
 * hierarchies. Guides and followers are deactivated while their fields are set and then activated,
 * so their enable logic sees the final settings.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HelpersTests : GameTest
{
    static Camera MainCamera()
    {
        GameObject go = new GameObject("Main Camera");
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0, 0, -10);
        return go.AddComponent<Camera>();
    }

    /// <summary>
    /// Vector comparison with a 0.01 tolerance, since tweened and smoothed values are not exact.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " <> " + actual);
    }

    static GameObject Child(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// The atlas lists the frames out of order and includes "idle", which lacks the prefix. The
    /// test expects only the three "fly_" names, in number order.
    /// </summary>
    static SpriteAnimation Animated(SpriteAnimation.LastFrameType last)
    {
        GameObject go = new GameObject("Anim");
        UISprite sprite = go.AddComponent<UISprite>();
        sprite.atlas = go.AddComponent<UIAtlas>();
        foreach (string n in new[] { "fly_03", "idle", "fly_01", "fly_02" })
            sprite.atlas.spriteList.Add(new UISpriteData { name = n });
        SpriteAnimation anim = go.AddComponent<SpriteAnimation>();
        anim.m_Prefix = "fly_";
        anim.m_FixedDeltas = new float[0];
        anim.m_LastFrameType = last;
        return anim;
    }

    /// <summary>
    /// Steps in 0.02 s frames, seconds × 50 of them, and records the sprite name whenever it
    /// changes. Repeats are collapsed, so the result is the sequence of distinct frames shown.
    /// </summary>
    static List<string> Frames(UISprite sprite, float seconds)
    {
        List<string> shown = new List<string>();
        for (int i = 0; i < seconds * 50; i++)
        {
            Host.Step(0.02f);
            if (shown.Count == 0 || shown[shown.Count - 1] != sprite.spriteName)
                shown.Add(sprite.spriteName);
        }
        return shown;
    }

    [Fact]
    public void SpriteAnimationPlaysPrefixedFramesLoopedOrOnce()
    {
        SpriteAnimation anim = Animated(SpriteAnimation.LastFrameType.Null);
        // Five changes in 0.5 s means each frame holds for about 0.1 s, and the loop wraps from
        // fly_03 to fly_01.
        Assert.Equal(new[] { "fly_01", "fly_02", "fly_03", "fly_01", "fly_02" }, Frames(anim.GetComponent<UISprite>(), 0.5f));
        anim.Play(false);   // looped backward it wraps from the first frame to the last
        Assert.Equal(new[] { "fly_02", "fly_01", "fly_03", "fly_02", "fly_01" }, Frames(anim.GetComponent<UISprite>(), 0.5f));
        anim = Animated(SpriteAnimation.LastFrameType.Empty);
        UISprite sprite = anim.GetComponent<UISprite>();
        // With Empty as the last frame type, the animation plays once, stops and hides the sprite.
        Assert.Equal(new[] { "fly_01", "fly_02", "fly_03" }, Frames(sprite, 1f));
        Assert.False(anim.m_IsPlaying);
        Assert.True(anim.m_IsHide);

        // Playing backward unhides it at the next step, then counts down from fly_03.
        anim.Play(false);
        Host.Step(0.02f);
        Assert.False(anim.m_IsHide);
        Assert.Equal(new[] { "fly_03", "fly_02" }, Frames(sprite, 0.15f));
        anim.Pause();
        // While paused the frame stays at fly_02; resuming finishes at fly_01 and hides again.
        Assert.Equal(new[] { "fly_02" }, Frames(sprite, 0.5f));
        anim.EndPause();
        Assert.Equal(new[] { "fly_02", "fly_01" }, Frames(sprite, 0.5f));
        Assert.True(anim.m_IsHide);

        anim.Play();
        Frames(sprite, 0.15f);
        // Stop returns to the first frame and holds it.
        anim.Stop();
        Assert.Equal(new[] { "fly_01" }, Frames(sprite, 0.5f));

        SpriteAnimation rewind = Animated(SpriteAnimation.LastFrameType.FirstFrame);
        // With start frame 1 the run begins at fly_02, and FirstFrame ends back on fly_01 with
        // playback stopped.
        rewind.m_StartFrame = 1;
        Assert.Equal(new[] { "fly_02", "fly_03", "fly_01" }, Frames(rewind.GetComponent<UISprite>(), 1f));
        Assert.False(rewind.m_IsPlaying);
    }

    /// <summary>
    /// Builds hand → depth → finger/point under the guide. The depth object carries the position
    /// tween, and the point has a sprite renderer for the fade check.
    /// </summary>
    static MyFinger Finger(GameObject guide, int i)
    {
        GameObject hand = Child("hand" + i, guide);
        GameObject depth = Child("depth", hand);
        MyFinger f = new MyFinger { hand = hand, depthTween = depth.AddComponent<TweenPosition>(), finger = Child("finger", depth) };
        (f.fingerPoint = Child("point", depth)).AddComponent<SpriteRenderer>();
        return f;
    }

    static T Guide<T>(out MyFinger[] fingers) where T : FingerGuideSlide
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        T guide = go.AddComponent<T>();
        guide.myFinger = fingers = new[] { Finger(go, 0), Finger(go, 1) };
        go.SetActive(true);
        return guide;
    }

    [Fact]
    public void FingerGuidesGrowSlideRestartAndFadeOut()
    {
        MyFinger[] slide, turn;
        FingerGuideSlide guide = Guide<FingerGuideSlide>(out slide);
        guide.length = 10; guide.depth = 3; guide.duration = 1;
        FingerGuideRotate rotate = Guide<FingerGuideRotate>(out turn);
        rotate.length = 4; rotate.duration = 2;
        GameObject click = new GameObject("Click");
        click.SetActive(false);
        FingerGuideClick tap = click.AddComponent<FingerGuideClick>();
        List<UITweener> parts = new List<UITweener>();
        foreach (string n in new[] { "finger", "fingerPoint", "circular1", "circular2" })
        {
            GameObject part = Child(n, click);
            // The click guide's fields are found by name through reflection. Each part gets a
            // scale tween, and all but the finger also get an alpha tween.
            typeof(FingerGuideClick).GetField(n).SetValue(tap, part);
            parts.Add(part.AddComponent<TweenScale>());
            if (n != "finger")
                parts.Add(part.AddComponent<TweenAlpha>());
        }
        // Tweens start disabled, so the test can check that the guide enables them.
        foreach (UITweener t in parts) t.enabled = false;
        click.SetActive(true);

        // The slide guide starts with its hands at zero scale and has grown them to one by 1.5 s.
        Near(Vector3.zero, slide[0].hand.transform.localScale);
        Host.Run(1.5f);
        Near(Vector3.one, slide[1].hand.transform.localScale);
        Near(Vector3.one, click.transform.localScale);
        Host.Run(0.05f);
        // By 1.55 s the click guide has enabled every part tween.
        Assert.All(parts, t => Assert.True(t.enabled));
        Host.Run(0.85f);
        // At 2.4 s the rotate guide's hand is at its length of 4, and no position tween is
        // attached to the hand.
        Assert.Equal(4f, turn[0].hand.transform.localPosition.x, 1);
        Assert.Null(turn[0].hand.GetComponent<TweenPosition>());
        Host.Run(0.6f);
        // At 3.0 s the slide hand is at its length of 10, the depth at 3, and the finger pressed
        // to 0.85 scale.
        Assert.Equal(10f, slide[0].hand.transform.localPosition.x, 1);
        Assert.Equal(3f, slide[0].depthTween.transform.localPosition.y, 1);
        Near(Vector3.one * 0.85f, slide[0].finger.transform.localScale);
        Host.Run(0.45f);
        // At 3.45 s both guides have returned their hands to x 0.
        Assert.Equal(0f, turn[0].hand.transform.localPosition.x, 1);
        Assert.Equal(0f, slide[1].hand.transform.localPosition.x, 3);

        guide.gameObject.SetActive(false);
        // Re-enabling restarts the slide guide from zero scale, and it reaches its length again
        // 2.9 s later.
        guide.gameObject.SetActive(true);
        Near(Vector3.zero, slide[0].hand.transform.localScale);
        Host.Run(2.9f);
        Assert.Equal(10f, slide[0].hand.transform.localPosition.x, 1);

        guide.FingerGuideDestroy();
        tap.FingerGuideDestroy();
        Host.Run(0.35f);
        Assert.Equal(0f, slide[0].fingerPoint.GetComponent<SpriteRenderer>().color.a);
        // Unity's overloaded equality makes destroyed components compare equal to null; both
        // guides are gone within 0.35 s after fading the point to zero alpha.
        Assert.True(guide == null && tap == null);
    }

    [Fact]
    public void GuideButtonFadesOutOnceThePlayerReachesItsTrigger()
    {
        MainCamera();
        GameObject button = new GameObject("Button");
        SpriteRenderer look = button.AddComponent<SpriteRenderer>();
        look.color = new Color(1, 1, 1, 0);
        button.AddComponent<BoxCollider2D>().enabled = false;
        GameObject trigger = new GameObject("Trigger");
        trigger.AddComponent<BoxCollider2D>().isTrigger = true;
        button.AddComponent<GuideButton>().disappearTrigger = trigger;
        // At depth 10 the screen's bottom-right corner maps to the z 0 plane. The button is placed
        // 2.2 left and 2 up from it.
        Near(Camera.main.ScreenToWorldPoint(new Vector3(1920, 0, 10)) + new Vector3(-2.2f, 2f, 0), button.transform.position);

        Host.Run(0.6f);
        // The button's collider is turned on by 0.6 s.
        Assert.True(button.GetComponent<Collider2D>().enabled);
        // An untagged body leaves the trigger active, while a "Player" body deactivates it. Either
        // way, 0.1 s later the alpha is still between 0.7 and 1.
        foreach (string tag in new[] { "Untagged", "Player" })
        {
            GameObject body = new GameObject(tag);
            body.tag = tag;
            body.AddComponent<BoxCollider2D>();
            body.AddComponent<Rigidbody2D>().gravityScale = 0;
            Host.Run(0.1f);
            Assert.Equal(tag != "Player", trigger.activeSelf);
            Assert.InRange(look.color.a, 0.7f, 1f);
        }
        Host.Run(0.5f);
        // 0.5 s later the button has faded fully and is deactivated.
        Assert.Equal(0f, look.color.a, 3);
        Assert.False(button.activeSelf);
    }

    [Fact]
    public void MoversBobTurnAndWrapAroundTheirBand()
    {
        Transform cam = MainCamera().transform;
        GameObject buoy = new GameObject("Buoy");
        Floating floating = new GameObject("Coin").AddComponent<Floating>();
        floating.targetTransform = buoy.transform;
        CloudMove cloud = new GameObject("Cloud").AddComponent<CloudMove>();
        cloud._MoveWidth = 10; cloud._MinSpeed = 2; cloud._MaxSpeed = 3;
        cloud.transform.localPosition = new Vector3(4, 1, 0);
        CloudSmartMove smart = new GameObject("SmartCloud").AddComponent<CloudSmartMove>();
        SpriteRenderer smartLook = smart.gameObject.AddComponent<SpriteRenderer>();
        Transform smartAt = smart.transform;
        smartAt.position = new Vector3(0, 0, 5);
        TowerController tower = new GameObject("Tower").AddComponent<TowerController>();
        tower.fengche = new[] { new GameObject("Blade").transform };
        tower.fengche_fast = new GameObject("FastBlade").transform;
        tower.loopTime = 3;
        new GameObject("Propeller").AddComponent<Luoxuanjiang>().rotateSpeedRate = 0.5f;

        // low, high and prev start outside their expected ranges so the first step updates them;
        // prev matches the cloud's start x of 4.
        float low = 9, high = -9, prev = 4;
        int wraps = 0;
        for (int i = 0; i < 240; i++)
        {
            // 240 steps of one-sixtieth of a second make 4 s.
            buoy.transform.position = new Vector3(i * 0.1f, 2, 0);
            Host.Step();
            Transform f = floating.transform;
            Assert.Equal(i * 0.1f, f.position.x, 3);
            low = Mathf.Min(low, f.position.y); high = Mathf.Max(high, f.position.y);
            // Adding 180 and taking mod 360 maps a tilt within ±6° to 174..186, whatever side of
            // zero the angle lies on.
            Assert.InRange((f.eulerAngles.z + 180) % 360, 174f, 186f);
            float x = cloud.transform.localPosition.x;
            // Each step the cloud moves 2..3 units per second / 60 forward. A backward jump counts
            // as a wrap only if it lands exactly at -5, half of the width of 10. Any other
            // backward jump adds 100 and breaks the range check.
            if (x < prev) wraps += x == -5 ? 1 : 100;
            else Assert.InRange(x - prev, 2 / 60f - 1e-4f, 3 / 60f + 1e-4f);
            prev = x;
        }
        Assert.InRange(wraps, 1, 2);
        // The coin bobs about ±0.8 around the buoy's y of 2.
        Assert.InRange(low, 1.19f, 1.3f);
        Assert.InRange(high, 2.7f, 2.81f);
        // A loop time of 3 gives 4/3 turns in 4 s: 480° → 120°. The fast blade turns twice as far:
        // 960° → 240°.
        Assert.InRange(tower.fengche[0].eulerAngles.z, 119f, 121f);
        Assert.InRange(tower.fengche_fast.eulerAngles.z, 238f, 241f);
        Assert.InRange(GameObject.Find("Propeller").transform.eulerAngles.z, 279f, 281f);

        // Half the width of a band 60 units high at the camera's aspect. The smart cloud is
        // expected to keep this distance from the camera's x.
        float half = 80 / 1.3333334f * Camera.main.aspect / 2;
        Assert.InRange(smartAt.position.x, 0.39f, 2.01f);
        bool hid = false;
        for (int n = 0; n < 60 && !hid; n++)
        {
            // Swinging the camera between -100 and 100 keeps the cloud respawning at an edge until
            // it hides.
            cam.position = new Vector3(n % 2 == 0 ? -100 : 100, 3, -10);
            Host.Run(0.05f);
            hid = !smartLook.enabled;
            Assert.Equal(half, Mathf.Abs(smartAt.position.x - cam.position.x), 1);
            Assert.InRange(smartAt.position.y, -3, 14);
        }
        Assert.True(hid);
        float at = smartAt.position.x, side = Mathf.Sign(at - cam.position.x);
        cam.position = new Vector3(0, 3, -10);
        Host.Run(2.9f);
        // While hidden it stays where it was for 2.9 s, then reappears half a width from the
        // camera on its earlier side.
        Assert.Equal(at, smartAt.position.x);
        for (int n = 0; n < 12 && !smartLook.enabled; n++) Host.Step();
        Assert.True(smartLook.enabled);
        Assert.Equal(side * half, smartAt.position.x, 1);   // back at the edge it was respawned on
    }

    [Fact]
    public void CamerasFollowTheirTargetWithinTheirLimits()
    {
        Camera cam = MainCamera();
        cam.gameObject.SetActive(false);
        CameraFollow follow = cam.gameObject.AddComponent<CameraFollow>();
        follow._MaxXAndY = new Vector2(20, 5); follow._MinXAndY = new Vector2(-20, -5); follow._YOffset = 1;
        follow._XSmooth = follow._YSmooth = 6;
        Transform boat = follow._Target = new GameObject("Boat").transform;
        boat.position = new Vector3(30, 2, 0);
        cam.gameObject.SetActive(true);
        CameraMove move = new GameObject("UICamera").AddComponent<CameraMove>();
        move.target = boat;
        move.offSet = new Vector3(1, 2, -10);

        Host.Run(3f);
        // 20 - (16/9 - 4/3) × 5 = 17.78, the x limit the test expects for this view.
        float edge = 20 - (16f / 9 - 4f / 3) * 5;
        Near(new Vector3(edge, 3, -10), cam.transform.position);
        // Each frame closes a tenth (smooth 6 at 60 frames a second) of the way to the target and its offset.
        boat.position = new Vector3(-30, -10, 0);
        Host.Step();
        // The follow target's y is the boat's -10 plus the y offset of 1, which gives -9.
        Near(new Vector3(edge + (-30 - edge) * 0.1f, 3 + (-9 - 3) * 0.1f, -10), cam.transform.position);
        // The camera mover jumps straight to the boat plus its offset: (-30 + 1, -10 + 2, -10).
        Near(new Vector3(-29, -8, -10), move.transform.position);
        Host.Run(3f);
        // After 3 s the camera is held at the mirrored x limit and at the y minimum of -5.
        Near(new Vector3(-edge, -5, -10), cam.transform.position);
    }

    [Fact]
    public void SceneFixersSortRestoreShadersAndDestroyIntruders()
    {
        GameObject sea = new GameObject("Sea");
        MeshRenderer seaLook = sea.AddComponent<MeshRenderer>();
        // A shader made in code with only a name set. The test checks that the material ends up
        // with the shader Shader.Find returns for that name.
        Shader bundled = new Shader { name = "Sea/Wave" };
        seaLook.sharedMaterials = new[] { new Material(Shader.Find("Sprites/Default")), new Material(bundled) };
        sea.AddComponent<SetSortingOrder>().order = 7;
        sea.AddComponent<ApplyCustomShader>();
        sea.AddComponent<BoxCollider>().isTrigger = true;
        sea.AddComponent<DestroyObjectOnTrigger>();
        GameObject rock = new GameObject("Rock");
        rock.transform.position = new Vector3(3, 0, 0);
        rock.AddComponent<BoxCollider>();
        rock.AddComponent<Rigidbody>().isKinematic = true;

        Host.Run(0.1f);
        Assert.Equal(7, seaLook.sortingOrder);
        Assert.Same(Shader.Find("Sea/Wave"), seaLook.sharedMaterials[1].shader);
        // Unity's bool conversion on an object is false once it is destroyed; the rock survives
        // until it is moved into the sea's trigger.
        Assert.True(rock);
        rock.transform.position = new Vector3(0.5f, 0, 0);
        Host.Run(0.1f);
        Assert.False(rock);
    }

    [Fact]
    public void VisibilityHelpersFollowTheMainCamerasView()
    {
        MainCamera();
        GameObject fish = new GameObject("Fish");
        GameObject marker = Child("Marker", fish);
        marker.AddComponent<SpriteRenderer>();
        // The fish at x 30 is outside the view, so the marker's parent gets deactivated.
        marker.AddComponent<VisibleRange>();
        GameObject crab = new GameObject("Crab");
        crab.AddComponent<AutoAnimatorEnable>();
        Animator crabMotion = crab.GetComponent<Animator>();
        List<string> seen = new List<string>();
        VisibleEvent.Get(crab).Event_BecameVisible = () => seen.Add("in");
        VisibleEvent.Get(crab).Event_BecameInvisible = () => seen.Add("out");
        fish.transform.position = crab.transform.position = new Vector3(30, 0, 0);

        Host.Step();
        Assert.False(fish.activeSelf);
        // The marker is moved under a "Visible Root" object and renamed with a "( -  - )" prefix
        // while unseen.
        Assert.Equal("Visible Root", marker.transform.parent.name);
        Assert.Equal("( -  - )   Marker", marker.name);
        Assert.False(crabMotion.enabled);

        // Moving the marker (now under the root) and the crab into view reactivates the fish. It
        // renames the marker "( 0 0 )", enables the crab's animator and fires one "in" event.
        marker.transform.position = crab.transform.position = new Vector3(9, 5, 0);
        Host.Step();
        Assert.True(fish.activeSelf);
        Assert.Equal("( 0 0 )   Marker", marker.name);
        Assert.True(crabMotion.enabled);
        Assert.Equal(new[] { "in" }, seen);

        // Leaving the view again reverses each change and adds one "out" event.
        marker.transform.position = crab.transform.position = new Vector3(-12, 0, 0);
        Host.Step();
        Assert.False(fish.activeSelf);
        Assert.Equal("( -  - )   Marker", marker.name);
        Assert.False(crabMotion.enabled);
        Assert.Equal(new[] { "in", "out" }, seen);
    }
}
