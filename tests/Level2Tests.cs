/*
 * Builds the second level on the first level's shared scene and drives the boat past fish and a
 * turtle, along a rail section and on to a boss guarded by two fires that are put out by spraying.
 * Build gives the boat a propeller, wave effects, a riding fish and an inactive spray gun. It then
 * splits the sea into a high part and a low part and lays out the triggers, rail, fires and boss
 * in order of x before Play wakes the level. The tests sail with SailTo or teleport the boat,
 * spray with Spray or Aim, and then read emission rates, triggers, sounds and boat fields.
 */
using UnityEngine;
using Xunit;
using static Level1Tests;

public class Level2Tests : GameTest
{
    Scene2Manager manager;
    Scene2Boat boat;
    Animator fish, boatFish, turtle, dino;
    ParticleSystem[] flames = new ParticleSystem[2];

    /// <summary>
    /// Each fish starts 1 below its x and uses the shared splash template kept in the inactive
    /// prefab holder.
    /// </summary>
    static FeiyuAnimation Fish(GameObject parent, float x, GameObject splash)
    {
        FeiyuAnimation f = Add<Animator>("Feiyu", parent, x, -1f).gameObject.AddComponent<FeiyuAnimation>();
        f.waterSplashFX = splash;
        return f;
    }

    /// <summary>
    /// Gives a caster a vertical ray at x from y -4 to 4. Tests later move either end to change
    /// which heights the spray must reach.
    /// </summary>
    static FireRayCaster Ray(FireRayCaster caster, float x)
    {
        caster.StartPoint = Make("Start", caster.gameObject, x, -4f);
        caster.EndPoint = Make("End", caster.gameObject, x, 4f);
        return caster;
    }

    void Build()
    {
        manager = Scene<Scene2Manager, Scene2Boat>(0.5f);
        GameObject level = manager.transform.parent.gameObject, prefabs = manager.m_water.transform.parent.gameObject, b = manager.playerTransform.gameObject;
        boat = b.GetComponent<Scene2Boat>();
        boat.luoxuanjiang = Add<Animator>("Propeller", b);
        boat.waveFX = Add<ParticleSystem>("Wave", b);
        boat.waveFX2 = Add<ParticleSystem>("Wave2", b);
        GameObject splash = Make("Splash", prefabs);
        FeiyuAnimation f = Fish(b, -6f, splash);
        // The boat's fish starts 6 units behind the boat, has a seat at (0.5, 0.6) and leaves
        // towards the level root. Its collider starts disabled.
        f.boatTarget = Make("FishSeat", b, 0.5f, 0.6f).transform;
        f.leaveTarget = level.transform;
        f.gameObject.AddComponent<MeshRenderer>().gameObject.AddComponent<BoxCollider>().enabled = false;
        boatFish = (boat.feiyu = f).GetComponent<Animator>();
        GameObject spray = Make("Spray", Make("Gun", b, 1f, 1f), 1f, 1f);
        spray.SetActive(false);
        spray.AddComponent<FingerDownDetector>().gameObject.AddComponent<FingerUpDetector>().gameObject.AddComponent<DragRecognizer>();
        spray.AddComponent<LPSpawner>().gameObject.AddComponent<LPParticleGroupBox>().LinearVelocity = new Vector2(8f, 8f);
        WaterControl water = spray.AddComponent<WaterControl>();
        water.ParticleTarget = Make("Target", level);
        // The level is still inactive, so includeInactive true is needed to find LiquidCamera, the
        // only Camera under it.
        water.TrsCamera = level.GetComponentInChildren<Camera>(true);
        boat.particleSpawner = spray;

        Add<LPManager>("LPManager", level);
        manager.spawner3 = Add<LPParticleSpawner>("Spawner3", level, 0f, -5f);
        manager.liquidWater = Add<MeshRenderer>("LiquidWater", level);
        manager.fingerGuide = Make("Guide", level);
        // Trigger order by x: fish resets and fish at 10, 16, 20 and 24, turtle at 28, rail start
        // at 34, rail at 40, rail end at 50, last fish at 56, boss at 62. The rail's own points
        // run from 35 to 46.
        manager.feiyuResetTri1 = Trigger(level, 10f);
        manager.feiyuTri1 = Trigger(level, 16f);
        manager.feiyuResetTri2 = Trigger(level, 20f);
        manager.feiyuTri2 = Trigger(level, 24f);
        manager.haiguiTri = Trigger(level, 28f);
        manager.m_railwayStart = Trigger(level, 34f);
        manager.railwayTri = Trigger(level, 40f);
        manager.m_railwayEnd = Trigger(level, 50f);
        manager.feiyu2Tri = Trigger(level, 56f);
        manager.bossTri = Trigger(level, 62f);
        manager.RailwayPos = new[] { Make("RailStart", level, 35f).transform, Make("RailEnd", level, 46f).transform };
        // The rail runs flush with the sea to x 44, where the sea falls to its top at y -3.5 (the boss fight's waterline).
        Transform sea = level.transform.Find("Sea");
        // Moved to x -3 with width 94, the first sea spans x -50 to 44; the added one at 194 with
        // width 300 spans 44 to 344.
        sea.position = new Vector3(-3f, -5.5f, 0f);
        sea.GetComponent<BoxCollider>().size = new Vector3(94f, 10f, 100f);
        Add<BoxCollider>("Sea", level, 194f, -8.5f).size = new Vector3(300f, 10f, 100f);
        // The rail mesh is stretched 8 wide around x 40 and its collider starts off. The main test
        // expects the collider on while riding and off again by x 57.
        Ferr2DT_PathTerrain rail = Add<Ferr2DT_PathTerrain>("Guidao", level, 40f, -1f);
        rail.transform.localScale = new Vector3(8f, 1f, 1f);
        rail.gameObject.AddComponent<MeshCollider>().enabled = false;
        manager.m_railwayFerr = new[] { rail };
        manager.railwayMR = Add<MeshRenderer>("Rail1", level, 38f);
        manager.ani_feiyu = new[] { Fish(level, 22f, splash) };
        fish = manager.ani_feiyu[0].GetComponent<Animator>();
        manager.ani_feiyu2 = new[] { Fish(level, 30f, splash) };
        manager.ani_feiyu3 = new FeiyuAnimation[0];
        turtle = Add<Animator>("Haigui", level, 30f, -1f);
        manager.haigui = new BaseAnimalAnimation[] { turtle.gameObject.AddComponent<HaiguiAnimation>() };
        // The turtle's path leads left to x 20 and then 10, so a position under x 30 shows it has
        // started moving.
        manager.haigui[0].path = new[] { Make("P1", level, 20f).transform, Make("P2", level, 10f).transform };

        manager.fires = Make("Fires", level);
        for (int i = 0; i < 2; i++)
        {
            // Fires stand at x 130 and 134, each with a ray at its own x, a flame emitting 20 and
            // a smoke child. The flames array keeps the flame systems so tests can still read them
            // afterwards.
            FireRayCaster caster = Ray(Add<FireRayCaster>("Fire", manager.fires, 130f + 4f * i), 130f + 4f * i);
            caster.fire1 = Make("Flame", caster.gameObject);
            flames[i] = caster.fire1.AddComponent<ParticleSystem>();
            flames[i].emissionRate = 20f;
            Add<ParticleSystem>("Smoke", caster.fire1);
        }
        dino = Add<Animator>("Fujielong", level, 136f);
        dino.gameObject.AddComponent<FujielongStatus>();
        Ray(dino.gameObject.AddComponent<FujielongRayCaster>(), 137f);
        Play(level);
    }

    void Spray()
    {
        // Releases and waits 6 s. It then holds at (1800, 540), drags to (1700, 700) and keeps
        // spraying for 3 s before letting go.
        Host.Release();
        Host.Run(6f);
        Host.Press(1800f, 540f);
        Host.Run(1f);
        Host.Move(1700f, 700f);
        Host.Run(3f);
        Host.Release();
        Host.Step();
    }

    [Fact]
    public void FishAndTurtlesStartTheRailIsRiddenAndSprayingPutsOutTheFires()
    {
        Build();
        Host.Run(3f);
        SailTo(boat, 17f);
        Host.Run(1.5f);
        // 1.5 s after passing the fish trigger at 16, the boat's fish is expected seated and the
        // propeller turning at speed 1.
        Assert.True(boatFish.bools["OnBoat"]);
        Assert.Equal(1f, boat.luoxuanjiang.speed);

        SailTo(boat, 36f);
        // x 36 is past the rail start trigger at 34 and the rail's first point at 35.
        Host.Step();
        Collider rail = manager.m_railwayFerr[0].GetComponent<MeshCollider>();
        Assert.True(rail.enabled);
        Assert.Equal(1.5f, boat.acceleration);
        Assert.True(Camera.main.GetComponent<CameraController>().absoluteY);
        Assert.Contains("waterfall_in", sounds);
        Assert.Contains("Tiao", fish.triggers);
        Assert.True(turtle.transform.position.x < 30f);
        // 46.1 is just past the rail's end point at 46, where the boat is expected to be in the
        // air and then land within 2 s.
        SailTo(boat, 46.1f);
        Assert.True(boat.onSky);
        Host.Run(2f);
        Assert.False(boat.onSky);
        Assert.Equal(0.6f, boat.acceleration);
        Assert.Contains("waterfall_out", sounds);
        Assert.Equal(79, manager.railwayMR.sortingOrder);
        SailTo(boat, 57f);
        Assert.False(rail.enabled);
        Assert.False(boatFish.bools["OnBoat"]);

        SailTo(boat, 61f);
        Spray();
        Assert.Equal(0f, boat.luoxuanjiang.speed);
        // Both flames at 0 means the one stroke reached both rays.
        Assert.Equal(new[] { 0f, 0f }, new[] { flames[0].emissionRate, flames[1].emissionRate });
        Assert.InRange(boat.particleSpawner.transform.parent.localEulerAngles.z, 10f, 25f);
        Assert.Contains("Fennu", dino.triggers);
        Host.Run(12f);
        Assert.Contains("Ganxie", dino.triggers);
        Assert.Equal(new[] { "title" }, scenes);
    }

    // Drags the finger until the spray's target sits on (x, y) and sprays there for a while.
    void Aim(float x, float y)
    {
        Transform target = boat.particleSpawner.GetComponent<WaterControl>().ParticleTarget.transform;
        Vector3 s = ScreenOf(new Vector3(x, y)), aim = s;
        Host.Press(s.x, s.y);
        Host.Run(0.5f);
        // Each round moves the finger by half of what still separates the target's screen point
        // from the aim. If the target followed the finger one for one, six rounds would leave 1/64
        // of the first error. The Step in the loop's update runs after each move.
        for (int i = 0; i < 6; i++, Host.Step())
        {
            s += (aim - ScreenOf(target.position)) / 2;
            Host.Move(s.x, s.y);
        }
        Host.Run(2f);
        Host.Release();
        Host.Step();
    }

    [Fact]
    public void EachFireIsPutOutByAimingAtIt()
    {
        Build();
        Host.Run(3f);
        // Fire 0's ray is cut to y -4 to -2.5, so aiming at height 0 reaches only fire 1 at 134,
        // and aiming at (130, -3) then reaches fire 0.
        manager.fires.transform.GetChild(0).GetComponent<FireRayCaster>().EndPoint.transform.position = new Vector3(130f, -2.5f, 0f);
        // x 62 sits on the boss trigger.
        boat.transform.position = new Vector3(62f, 0f, 0f);
        Host.Run(6f);
        Aim(134f, 0f);
        Assert.Equal(new[] { 20f, 0f }, new[] { flames[0].emissionRate, flames[1].emissionRate });
        Aim(130f, -3f);
        Assert.Equal(0f, flames[0].emissionRate);
    }

    [Fact]
    public void ARayThatNoParticleCrossesLeavesTheFlameAsItIs()
    {
        Build();
        Host.Run(3f);
        // Fire 1's ray is cut to y 3 to 4, above where the spray is expected to reach.
        manager.fires.transform.GetChild(1).GetComponent<FireRayCaster>().StartPoint.transform.position = new Vector3(134f, 3f, 0f);
        boat.transform.position = new Vector3(62f, 0f, 0f);
        Spray();
        Host.Run(4f);
        // One fire child is expected to remain, with fire 1's flame still at 20 and no fire_out
        // sound.
        Assert.Equal(1, manager.fires.transform.childCount);
        Assert.Equal(20f, flames[1].emissionRate);
        Assert.DoesNotContain("fire_out", sounds);
    }
}
