/// <summary>
/// Terrain fill modes, including closed, skirt, inverted and fill-only variants.
/// </summary>
public enum Ferr2DT_FillMode
{
    Closed = 0,
    Skirt = 1,
    None = 2,
    InvertedClosed = 3,
    FillOnlyClosed = 4,
    FillOnlySkirt = 5
}
