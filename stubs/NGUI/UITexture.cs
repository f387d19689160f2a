// Stand-in for NGUI (UITexture, UI2DSprite): widgets that show a texture or a sprite.
using UnityEngine;

public class UITexture : UIBasicSprite
{
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mainTexture != null)
        {
            width = mainTexture.width;
            height = mainTexture.height;
        }
    }
}

public class UI2DSprite : UIBasicSprite
{
    public Sprite sprite2D;
}
