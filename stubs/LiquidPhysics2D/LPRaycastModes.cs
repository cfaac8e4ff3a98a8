// Stand-in for Liquid Physics 2D's LPRaycastModes (physics engine: plain stand-in).
public enum LPRaycastModes
{
    HitEverything
}
