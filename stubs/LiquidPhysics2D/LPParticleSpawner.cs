// Stand-in for Liquid Physics 2D's LPParticleSpawner (physics engine: plain stand-in; spawns as LPSpawner does).
public class LPParticleSpawner : LPSpawner
{
}
