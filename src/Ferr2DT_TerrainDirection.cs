/// <summary>
/// Terrain edge directions; None is 100, set apart from 0–3.
/// </summary>
public enum Ferr2DT_TerrainDirection
{
    Top = 0,
    Left = 1,
    Right = 2,
    Bottom = 3,
    None = 100
}
