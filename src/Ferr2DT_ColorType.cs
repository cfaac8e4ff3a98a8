/// <summary>
/// Coloring modes for terrain: solid, gradient, distance gradient, kept vertex colors.
/// </summary>
public enum Ferr2DT_ColorType
{
    SolidColor = 0,
    Gradient = 1,
    DistanceGradient = 2,
    PreserveVertColor = 3
}
