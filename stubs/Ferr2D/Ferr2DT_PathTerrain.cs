// Stand-in for Ferr2D's Ferr2DT_PathTerrain (plug-in stand-in: a terrain whose mesh and collider come with the scene; nothing rebuilds it).
using UnityEngine;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class Ferr2DT_PathTerrain : MonoBehaviour, Ferr2D_IPath
{
    public void Build(bool aFullRebuild)
    {
    }
}
