// Stand-in for NGUI (UISprite, UIAtlas, UISpriteData): a sprite names an entry of an atlas.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A sprite looks up its atlas entry by name, and MakePixelPerfect rounds the position, then sizes
/// to that entry.
/// </summary>
public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;
    public string spriteName;

    public UISpriteData GetAtlasSprite()
    {
        return atlas != null ? atlas.GetSprite(spriteName) : null;
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        UISpriteData sprite = GetAtlasSprite();
        if (sprite != null)
        {
            width = sprite.width;
            height = sprite.height;
        }
    }
}

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        foreach (UISpriteData sprite in spriteList)
        {
            if (sprite.name == name)
            {
                return sprite;
            }
        }
        return null;
    }
}

public class UISpriteData
{
    public string name;
    public int width;
    public int height;
}
