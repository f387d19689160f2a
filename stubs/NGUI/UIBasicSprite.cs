// Stand-in for NGUI (UIBasicSprite): the sprite kind and fill amount of a sprite widget.
public abstract class UIBasicSprite : UIWidget
{
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        Filled,
        Advanced,
    }

    public Type type = Type.Simple;
    public float fillAmount = 1f;
}
