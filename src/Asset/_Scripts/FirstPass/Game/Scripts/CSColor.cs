/*
 * Builds bracketed RRGGBB hex color tags; Color channels are scaled by 255 and truncated, so (1,
 * 0.5, 0) gives [FF7F00], and alpha is left out.
 */
using UnityEngine;

public static class CSColor
{
	public static string GetBBCode(this Color color)
	{
		return string.Format("[{0:X2}{1:X2}{2:X2}]", (int)(color.r * 255), (int)(color.g * 255), (int)(color.b * 255));
	}

    public static string GetBBCode(int r, int g, int b)
    {
        return string.Format("[{0:X2}{1:X2}{2:X2}]", r, g, b);
    }
}
