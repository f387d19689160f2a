using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BMGlyph
{
	public int index;
	public int x;
	public int y;
	public int width;
	public int height;
	public int offsetX;
	public int offsetY;
	public int advance;
	public int channel;
	public List<int> kerning; // [0] = previous char, [1] = kerning

	/// <summary>
	/// Retrieve the kerning value for the specified character.
	/// </summary>

	public int GetKerning (int previousChar)
	{
		// Character 0 never has kerning.
		if (kerning != null && previousChar != 0)
		{
			// kerning holds flat pairs: the previous character at even indices and the amount at
			// the following odd index.
			for (int i = 0, imax = kerning.Count; i < imax; i += 2)
				if (kerning[i] == previousChar)
					return kerning[i + 1];
		}
		return 0;
	}

	/// <summary>
	/// Set the kerning amount for the specified previous character.
	/// </summary>

	public void SetKerning (int previousChar, int amount)
	{
		// An existing pair is updated in place. A new one is appended as two entries.
		if (kerning == null) kerning = new List<int>();

		for (int i = 0; i < kerning.Count; i += 2)
		{
			if (kerning[i] == previousChar)
			{
				kerning[i + 1] = amount;
				return;
			}
		}

		kerning.Add(previousChar);
		kerning.Add(amount);
	}

	/// <summary>
	/// Trim the glyph by the specified padding.
	/// </summary>

	public void Trim (int xMin, int yMin, int xMax, int yMax)
	{
		// The far edges are taken before the near cuts move x and y. For example, x=2, width=10,
		// xMin=4, xMax=9 gives x=4 and width 8, then width 5.
		int x1 = x + width;
		int y1 = y + height;

		if (x < xMin)
		{
			int cut = xMin - x;
			x += cut;
			width -= cut;
			offsetX += cut;
		}

		if (y < yMin)
		{
			int cut = yMin - y;
			y += cut;
			height -= cut;
			offsetY += cut;
		}

		if (x1 > xMax) width -= x1 - xMax;
		if (y1 > yMax) height -= y1 - yMax;
	}
}
