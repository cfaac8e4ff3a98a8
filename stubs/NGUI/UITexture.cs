// Stand-in for NGUI's UITexture: a widget showing a texture (recorded, not drawn).
using UnityEngine;

public class UITexture : UIWidget
{
    public Texture mainTexture;
}
