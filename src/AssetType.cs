/// <summary>
/// Lists the two places an asset can be loaded from.
/// </summary>
public enum AssetType
{
    Resource,
    Bundle
}
