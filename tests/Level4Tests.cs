/*
 * Tests level 4 on a scene built by hand: Build fills a Scene4Manager's fields with triggers
 * placed at x positions along the route, a rope with knots, a wheel, two bosses with their
 * dinosaurs and a yulong, then wakes the manager. The tests move the boat by x position to set off
 * those triggers, then drive taps and drags through Host and read back animator triggers, sounds,
 * water colour, rope points and scene loads. The first test runs the whole level from the yulong
 * tow to the title, and the second checks how the wheel winds and unwinds. Every test calls Build
 * first, since the fields below are only set there.
 */
using UnityEngine;
using Xunit;

public class Level4Tests : GameTest
{
    Scene4Manager m;
    GameObject yulong;
    /// <summary>
    /// Two bosses, filled in Build: boss i stands at x 324 + 4 * i, so at 324 and 328, just past
    /// the end trigger at 300.
    /// </summary>
    Transform[] bosses = new Transform[2];

    void Build()
    {
        m = Sea.Level<Scene4Manager, Scene4Boat>();
        Transform boat = m.playerTransform;
        UserInput ui = m.GetComponent<UserInput>();
        boat.GetComponent<Scene4Boat>().luoxuanjiang = Sea.Add<Animator>("Luoxuanjiang", -1, -3, boat);
        m.gameObject.AddComponent<LineRenderer>();
        m.waterPlane = m.m_water;
        m.waveMaker = m.m_water.waveMaker;
        m.BG1 = Sea.Add<SpriteRenderer>("BG1");
        m.BG2 = Sea.Add<SpriteRenderer>("BG2");
        m.waterSR = Sea.Add<SpriteRenderer>("WaterSR");
        m.waterMR1 = Sea.Add<MeshRenderer>("Water1");
        m.waterMR2 = Sea.Add<MeshRenderer>("Water2");
        // Trigger x positions match the SailTo targets in the tests: sailing to 120 passes both
        // night triggers, sailing back to 100 leaves the second, and 300 reaches endTri.
        m.nightTri = new[] { Sea.Tri(100), Sea.Tri(120) };
        m.waveTri = new[] { Sea.Tri(140), Sea.Tri(160), Sea.Tri(180), Sea.Tri(200), Sea.Tri(220) };
        m._waveTri = Sea.Tri(240);
        m._waveTri2 = Sea.Tri(260);
        m.endTri = Sea.Tri(300);
        m.yulongTri = Sea.Tri(30);
        m.fingerGuideClick = Sea.Obj("Guide");
        m.fingerGuideRotate = Sea.Obj("GuideRotate");
        m.rope = Sea.Obj("Rope", 311, -1, boat).transform;
        // Three knots under the rope, at x 311, 312 and 313.
        for (int i = 0; i < 3; i++) Sea.Obj("Knot", 311 + i, -1, m.rope);
        m.ropeStartPos = m.rope;
        m.ropeEndPos = Sea.Obj("RopeEnd", 315, -1, boat).transform;
        m.jiushengquan = Sea.Add<SpriteRenderer>("Jiushengquan", 0, 0, boat).transform;
        m.jiushengquan.gameObject.AddComponent<Floating>().enabled = false;
        Sea.Obj("Ring", 0, 0, m.jiushengquan).SetActive(false);
        m.wheel = Sea.Add<WheelController>("Wheel", 0, 0, boat);
        m.wheel.manager = m;
        m.wheel.userInput = ui;
        for (int i = 0; i < 2; i++)
        {
            // The 2 by 2 box gives TapAt, which aims at the boss's centre, something to hit.
            bosses[i] = Sea.Obj("Boss", 324 + 4 * i, -1).transform;
            bosses[i].gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
            XunmenglongStatus dino = Sea.Add<Animator>("Xunmenglong", 324 + 4 * i, -1, bosses[i]).gameObject.AddComponent<XunmenglongStatus>();
            Sea.Obj("Target", 324 + 4 * i, -0.5f, bosses[i]);
            // The first boss's dinosaur goes to m_xunmenglong and the second's to
            // m_xunmenglong2Th.
            if (i == 0) m.m_xunmenglong = dino; else m.m_xunmenglong2Th = dino;
        }

        yulong = Sea.Obj("Yulong", 40, -2.6f);
        yulong.AddComponent<Animator>();
        yulong.AddComponent<CapsuleCollider>();
        // At 8 wide, the box reaches 4 units each side of the centre, so the tap 3.5 units right
        // of the yulong still lands on it.
        yulong.AddComponent<BoxCollider>().size = new Vector3(8, 1, 1);
        Sea.Obj("Bubble", 40, 0, yulong.transform).SetActive(false);
        m.yulong = yulong.AddComponent<YulongAnimation>();
        m.yulong.userInput = ui;
        m.yulong.waterPlane = m.waterPlane;
        m.yulong.boat = boat.GetComponent<Scene4Boat>();
        m.yulong.fingerGuideClick = Sea.Obj("YulongGuide");
        // Woken last, once every field it reads is set.
        Sea.Wake(m);
    }

    void TapAt(Transform t, float dx = 0)
    {
        // dx shifts the point along world x before it is turned into screen coordinates.
        Vector3 at = ScreenOf(t.position + Vector3.right * dx);
        Tap(at.x, at.y);
    }

    // Drags left on the right half of the screen, winding the wheel.
    void Haul(float from, float to)
    {
        Host.Press(from, 500);
        // One frame step before each 6 pixel move: from 1900 to 960 that is 157 moves, from 1900
        // to 1500 it is 67.
        for (float x = from; x > to; x -= 6)
        {
            Host.Step();
            Host.Move(x, 500);
        }
        Host.Step();
    }

    [Fact]
    public void TowNightTwoRescuesAndTitle()
    {
        Build();
        UserInput ui = m.GetComponent<UserInput>();
        Animator ya = yulong.GetComponent<Animator>();
        Sea.SailTo(m, 30);
        Host.Run(4f);
        Assert.Contains("Tuoqi", ya.triggers);
        Assert.False(ui.getHorizontalInput);
        // Aimed 3.5 units right of the yulong's centre, still inside its box.
        TapAt(yulong.transform, 3.5f);
        Host.Run(2.5f);
        Assert.Contains("fish_yell_2", sounds);
        Assert.Contains("Fangxia", ya.triggers);
        Assert.True(ui.getHorizontalInput);

        Sea.SailTo(m, 120);
        Host.Run(1.5f);
        // Night shows as a blue channel below 0.8, and it rises again once the boat is back at
        // 100.
        Color night = m.waterMR1.material.GetColor("_Color");
        Assert.True(night.b < 0.8f);
        Sea.SailTo(m, 100);
        Host.Run(1.5f);
        Assert.True(m.waterMR1.material.GetColor("_Color").b > night.b);

        // Its engine behind and below its centre, steered into the rescue; stopped there, it rests upright on the water.
        Scene4Boat boat = m.playerTransform.GetComponent<Scene4Boat>();
        boat.enginePos.localPosition = new Vector3(-1.5f, -1, 0);
        Sea.SailTo(m, 297);
        Level1Tests.SailTo(boat, 300);
        Host.Release();
        Host.Run(7.5f);
        Assert.True(Vector3.Angle(m.playerTransform.right, Vector3.right) < 5);
        LineRenderer rope = m.GetComponent<LineRenderer>();
        for (int i = 0; i < 2; i++)
        {
            TapAt(bosses[i]);
            Host.Run(1.5f);
            // The rope's fourth point, index 3, follows ropeEndPos once a boss has been tapped.
            Assert.Equal(m.ropeEndPos.position, rope.GetPosition(3));
            float x = bosses[i].position.x;
            Haul(1900, 960);
            // Winding from 1900 to 960 pulls the boss 8.5 to 9 units left.
            Assert.InRange(bosses[i].position.x, x - 9f, x - 8.5f);
            Host.Release();
            Host.Run(3f);
            Assert.Equal(m.playerTransform, m.m_xunmenglong.transform.parent);
            Assert.Contains("Tiao", m.m_xunmenglong.GetComponent<Animator>().triggers);
            Assert.True(Vector3.Angle(m.playerTransform.right, Vector3.right) < 5);
        }
        Host.Run(8f);
        Assert.Equal(new[] { "title" }, scenes);
    }

    [Fact]
    public void TheWheelWindsByDragOrByTurningAndUnwindsOnRelease()
    {
        Build();
        Sea.SailTo(m, 300);
        Host.Run(7.5f);
        TapAt(bosses[0]);
        Host.Run(1.5f);
        float x = bosses[0].position.x;
        Haul(1900, 1500);
        // Released, the wheel unwinds by about 0.3 in 0.5 s, to one decimal, and the dinosaur gets
        // Jinghuang; after 8 s it is down to 0 or below and the boss is back at its starting x.
        float wound = m.wheelNumber;
        Host.Release();
        Host.Run(0.5f);
        Assert.Equal(wound - 0.3f, m.wheelNumber, 1);
        Assert.Contains("Jinghuang", m.m_xunmenglong.GetComponent<Animator>().triggers);
        Host.Run(8f);
        Assert.True(m.wheelNumber <= 0);
        Assert.Equal(x, bosses[0].position.x, 1);

        Vector3 c = ScreenOf(m.wheel.transform.position);
        Host.Press(c.x + 150, c.y);
        // A circle of radius 150 pixels around the wheel's screen centre, with the angle falling
        // from 0 to about -12 in steps of 0.2: 60 moves, close to two turns.
        for (float a = 0; a > -12; a -= 0.2f)
        {
            Host.Step();
            Host.Move(c.x + 150 * Mathf.Cos(a), c.y + 150 * Mathf.Sin(a));
        }
        Host.Step();
        // Compared to zero decimals, so any value that rounds to 2 passes.
        Assert.Equal(1.8f, m.wheelNumber, 0);
    }
}
