using UnityEngine;

// Puts text on the system clipboard (the invite code copy).
public static class ClipBoardHelper
{
	public static void SetText(string text)
	{
		GUIUtility.systemCopyBuffer = text;
	}
}
