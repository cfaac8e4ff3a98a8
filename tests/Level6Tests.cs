/*
 * Tests level 6 on a scene built with LevelScene: a boat with a 2D hook, a research ship
 * (Kaochachuan) in a port at x 325, the manager with night, snow, octopus and end triggers,
 * floating ice at 110 made of five kinematic pieces, and a falling-ice particle system. The first
 * test plays the route in order, from night and ice hits to breaking the ice, freeing the octopus,
 * hooking and hauling the ship, to the title. The second checks the first hook attempt and taps
 * made while the hook is out. Hits counts the particles that reach the boat.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static LevelScene;

public class Level6Tests : GameTest
{
    Transform root;
    Scene6Manager mgr;
    Scene6Boat boat;
    Scene6Ice ice;
    Transform ship;

    void Build()
    {
        root = Root();
        boat = Add<Scene6Boat>(root, "Boat");
        boat.exploreForce = 0;
        boat.acceleration = 1;
        // No gravity on the hook, so it stays at its spot on the boat.
        boat.hook = Add<Rigidbody2D>(boat.transform, "Hook", 2, 1).With(h => h.gravityScale = 0).transform;
        Add<SpriteRenderer>(boat.hook, "HookSprite");
        boat.zhongtoulong = Add<ZhongtoulongStatus>(root, "Zhongtoulong", 330, 0, typeof(Animator));
        // The ship, at x 325 inside a port at the same x, is kinematic and its capsule is off; the
        // child tests tap through ship.GetChild(0) is the 3 by 3 box turned 20 degrees.
        ship = Add<Rigidbody>(Add<Transform>(root, "Port", 325), "Kaochachuan", 325, 0, typeof(CapsuleCollider)).With(r => r.isKinematic = true).transform;
        ship.GetComponent<CapsuleCollider>().enabled = false;
        Add<BoxCollider>(ship, "考察船3", 325, 1).With(c => c.size = Vector3.one * 3).transform.rotation = Quaternion.Euler(0, 0, 20);
        boat.hookTarget = Add<Transform>(ship, "HookTarget", 324, 1);

        mgr = Add<Scene6Manager>(root, "Manager", 0, 0, typeof(LineRenderer), typeof(UserInput));
        mgr.bgMaterial = new Material((Shader)null);
        mgr.kaochachuan = ship;
        mgr.zhongtoulong = boat.zhongtoulong;
        mgr.rope = Add<Transform>(root, "Rope");
        Add<Transform>(mgr.rope, "Knot");
        mgr.NightTri = new[] { 20, 40, 60, 80 }.Select(x => Tri(root, x)).ToArray();
        mgr.snowTri = Tri(root, 100);
        mgr.zhangyuTri = Tri(root, 120);
        mgr.endTri = Tri(root, 300);
        mgr.snow = Add<Transform>(root, "Snow").With(t => t.gameObject.SetActive(false)).gameObject;
        mgr.zhangyu = Add<Animator>(root, "Zhangyu", 123, -3, typeof(BoxCollider));
        mgr.zhangyu.GetComponent<BoxCollider>().enabled = false;
        Add<Transform>(mgr.zhangyu.transform, "Body");
        Add<Transform>(mgr.zhangyu.transform, "Bubbles").gameObject.SetActive(false);
        ice = Add<Scene6Ice>(root, "Ice", 110, 0, typeof(SphereCollider), typeof(Floating));
        ice.GetComponent<Floating>().radius = 0;
        for (int i = 0; i < 5; i++)
            Add<Rigidbody>(ice.transform, "Piece" + i, 110 + i * 0.2f, 0.5f, typeof(BoxCollider), typeof(SpriteRenderer)).isKinematic = true;
        foreach (BoxCollider piece in ice.GetComponentsInChildren<BoxCollider>())
            piece.enabled = false;
        // Falling ice over the snow trigger: a scene's particle system (it plays on awake) with collision messages.
        ParticleSystem chunks = mgr.iceParticle2 = Add<ParticleSystem>(root, "IceChunks", 100, 5, typeof(ParticleTrigger));
        chunks.GetComponent<ParticleTrigger>().boat = boat;
        // Turned 90 degrees about x, the system's forward points down, so particles leave y 5
        // falling at speed 10; emission starts at 0.
        chunks.transform.rotation = Quaternion.Euler(90, 0, 0);
        ParticleSystem.MainModule main = chunks.main;
        main.startSpeed = 10;
        ParticleSystem.CollisionModule hits = chunks.collision;
        // Collision messages are what call OnParticleCollision on Hits.
        hits.enabled = hits.sendCollisionMessages = true;
        chunks.emissionRate = 0;
        Open(root, mgr, boat.transform);
    }

    void SailTo(float x) { Sail(boat.transform, x); }

    /// <summary>
    /// Presses at (1800, 300) and drags left in 50 pixel steps, one frame each: Haul(1200) makes 12
    /// moves and Haul(200) makes 32.
    /// </summary>
    void Haul(int to)
    {
        Host.Press(1800, 300);
        for (int x = 1750; x >= to; x -= 50)
        {
            Host.Step();
            Host.Move(x, 300);
        }
        Host.Step();
    }

    void ReachTheShip()
    {
        SailTo(300);
        // The end trigger at 300 and then 8.5 s.
        Host.Run(8.5f);
    }

    [Fact]
    public void IceOctopusHookAndHaulLeadToTitle()
    {
        Store.paid = true;
        Build();
        Color day = mgr.bgMaterial.GetColor("_Color1");
        SailTo(40);
        Host.Run(1.5f);
        // Night shows in the background material: the blue of _Color1 falls by more than 0.1.
        Assert.True(mgr.bgMaterial.GetColor("_Color1").b < day.b - 0.1f);

        Hits hits = boat.gameObject.AddComponent<Hits>();
        SailTo(100);
        Host.Run(0.55f);
        // Within 0.55 s of the snow trigger the ice particles emit at 80 or more but none has
        // reached the boat; within 1 s more some have.
        Assert.True(mgr.iceParticle.emissionRate >= 80);
        Assert.Equal(0, hits.count);
        Host.Run(1f);
        Assert.True(hits.count > 0);
        SailTo(108);
        Level1Tests.SailTo(boat, 111);
        Host.Release();
        Host.Run(2f);
        // Once the boat reaches the ice, all its pieces turn non-kinematic and the last one fades.
        Assert.All(ice.GetComponentsInChildren<Rigidbody>(), p => Assert.False(p.isKinematic));
        Assert.True(ice.transform.GetChild(4).GetComponent<SpriteRenderer>().color.a < 1);

        // Steered forward, the boat pushes the pieces of ice resting in its way aside and reaches the octopus.
        Level1Tests.SailTo(boat, 120);
        Host.Release();
        // Reaching the octopus stops the boat; the finger held on it sets enterWater, and the
        // release clears it.
        Assert.False(boat.canMove);
        Host.Run(2.6f);
        Assert.False(mgr.snow.activeSelf);
        Animator octopus = mgr.zhangyu;
        Press(octopus.transform, false);
        Assert.True(boat.enterWater);
        Host.Release();
        Host.Step();
        Assert.False(boat.enterWater);
        // Two more taps, 0.6 s apart, finish the triggers Shangfu, Hit1, Hit2, Hit3, and the boat
        // can move again.
        for (int i = 0; i < 2; i++)
        {
            Host.Run(0.6f);
            Press(octopus.transform);
        }
        Assert.Equal(new[] { "Shangfu", "Hit1", "Hit2", "Hit3" }, octopus.triggers);
        Assert.True(boat.canMove);

        ReachTheShip();
        // Each attempt is given 3.2 s; the loop ends once tip_out_hook_3 is heard.
        while (!sounds.Contains("tip_out_hook_3"))
        {
            Press(ship.GetChild(0));
            Host.Run(3.2f);
        }
        Assert.Contains("get_boat", sounds);
        Assert.Equal(boat.hookTarget, boat.hook.parent);
        Haul(1200);
        Assert.True(App.MgrAudio.IsPlaying("haul_back"));
        // The first haul pulls the ship to about -1.8 from its port, to one decimal, with
        // haul_back playing only while the finger is down.
        Assert.Equal(-1.79f, ship.localPosition.x, 1);
        Host.Release();
        Host.Step();
        Assert.False(App.MgrAudio.IsPlaying("haul_back"));
        // The second haul frees the ship: it turns non-kinematic and the hook returns to the boat.
        Haul(200);
        Host.Release();
        Host.Step();
        Assert.False(ship.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(boat.transform, boat.hook.parent);
        Host.Run(1f);
        Assert.Contains("Ganxie", boat.zhongtoulong.GetComponent<Animator>().triggers);
        Assert.Empty(scenes);
        Host.Run(8f);
        Assert.Equal(new[] { "title" }, scenes);
    }

    [Fact]
    public void TheFirstHookAlwaysFailsAndTapsWhileTheHookIsOutAreIgnored()
    {
        Build();
        ReachTheShip();
        // A second tap 1 s after the first, with the hook still out, starts nothing more: only
        // tip_out_hook_1 is heard and the hook ends back on the boat, unconstrained and not
        // hooking.
        Press(ship.GetChild(0));
        Host.Run(1f);
        Press(ship.GetChild(0));
        Host.Run(2.2f);
        Assert.Equal(new[] { "tip_out_hook_1" }, sounds.Where(s => s.StartsWith("tip_out_hook")));
        Assert.Equal(boat.transform, boat.hook.parent);
        Assert.Equal(RigidbodyConstraints2D.None, boat.hook.GetComponent<Rigidbody2D>().constraints);
        Assert.False(boat.isHooking);
    }
}

// Counts the particles that reach its object (a particle system's collision message).
class Hits : MonoBehaviour
{
    public int count;

    void OnParticleCollision(GameObject other)
    {
        count++;
    }
}
