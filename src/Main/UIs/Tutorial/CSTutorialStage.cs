/*
 * Inspector data for one tutorial: its ordered stages and save-on-end flag.
 */
using UnityEngine;

public class CSTutorialStage : MonoBehaviour {
    public bool m_IsSaveInEnd = true;
    public CSTutorial[] m_AllTutorial;
}
