// Stand-in for the Water2D asset's WaterColumn (plug-in stand-in: one spring of the water surface).
public class WaterColumn
{
    public float TargetHeight;
    public float Height;
    public float Speed;
    public bool enableSplash;
}
