public interface Ferr2D_IPath
{
    /// <summary>
    /// Rebuilds the path.
    /// </summary>
    /// <param name="aFullRebuild">Flag controlling if a full rebuild needs to occur.</param>
    void Build(bool aFullRebuild);
}
