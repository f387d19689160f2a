using UnityEngine;

/// <summary>
/// Sample script showing how easy it is to implement a level loading button.
/// </summary>

[AddComponentMenu("NGUI/Examples/Load Level On Click")]
public class LoadLevelOnClick : MonoBehaviour {
	public string levelName; // Name of the level to load when the button gets clicked on

	void OnClick ()
    {
		// A null or empty name is ignored, so an unset button does nothing.
		if (!string.IsNullOrEmpty(levelName))
        {
			Application.LoadLevel(levelName);
		}
	}
}
