/*
 * On click, passes float.MaxValue to CSTutorialManager.Click, then calls DoTutorial.
 */
using UnityEngine;

public class CSTutorialClick : MonoBehaviour {
    
    void OnClick()
    {
		CSTutorialManager.Instance.Click(float.MaxValue);
		CSTutorialManager.Instance.DoTutorial();
    }
}
