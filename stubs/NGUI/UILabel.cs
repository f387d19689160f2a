// Stand-in for NGUI (UILabel, UIFont): a text widget; its printed size is measured without a font.
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Overflow
    {
        ShrinkContent,
        ClampContent,
        ResizeFreely,
        ResizeHeight,
    }

    public string text = "";
    public int fontSize = 16;
    public int spacingY;
    public Font trueTypeFont;
    public UIFont bitmapFont;
    public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
    public Overflow overflowMethod = Overflow.ShrinkContent;
    public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);

    static readonly Regex sCodes = new Regex(@"\[([0-9a-fA-F]{6}([0-9a-fA-F]{2})?|-|/?[bisuc])\]");

    // A narrow character takes half the font size, a wide one (CJK) the full size; lines wrap at the
    // widget's width unless the label resizes freely.
    public Vector2 printedSize
    {
        get
        {
            if (string.IsNullOrEmpty(text))
            {
                return Vector2.zero;
            }
            bool wrap = overflowMethod != Overflow.ResizeFreely && width > 0;
            float maxWidth = 0f;
            int rows = 0;
            foreach (string line in sCodes.Replace(text, "").Split('\n'))
            {
                float w = 0f;
                foreach (char c in line)
                {
                    w += c >= 0x1100 ? fontSize : fontSize * 0.5f;
                }
                if (wrap && w > width)
                {
                    rows += Mathf.CeilToInt(w / width);
                    w = width;
                }
                else
                {
                    rows++;
                }
                maxWidth = Mathf.Max(maxWidth, w);
            }
            return new Vector2(maxWidth, rows * fontSize + (rows - 1) * spacingY);
        }
    }
}

public class UIFont : MonoBehaviour
{
}
