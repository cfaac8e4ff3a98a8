// Stand-in for NGUI's UISprite: a widget showing a named sprite of an atlas (recorded, not drawn).
public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;

    public void MakePixelPerfect()
    {
        if (atlas == null)
            return;
        UISpriteData data = atlas.spriteList.Find(s => s.name == spriteName);
        if (data == null)
            return;
        width = data.width;
        height = data.height;
    }
}
