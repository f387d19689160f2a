/*
 * Mirrored left and right dodge handlers for on-screen buttons. Each one ignores clicks during the
 * boxing-combo tutorial and sends a run-dodge state change with its side's default parameter, but
 * only while at most one finger touches the screen. When a prompt object is set, it also raises
 * the game manager's dodge flag, spawns a copy of the prompt at the prompt's own position, and
 * hides this button.
 */
using UnityEngine;

public class CSGameButton : MonoBehaviour
{
    public GameObject m_PromptTouch;

    public void OnClickDodge_L()
    {
        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BoxingCombo)
        {
            return;
        }

        // Zero touches also passes this check, so a click with no touch input still dodges; a
        // second finger on screen blocks it.
        if (Input.touches.Length <= 1)
        {
            CSCommandManager.OnSendChangeState((int)Action_Enum.Run_Dodge, CSGlobalScript.s_LeftDefaultParameter);

            if (m_PromptTouch != null)
            {
                CSGameManager.s_IsInSkillOfDodge = true;
                GameObject _NewObj = GameObject.Instantiate(m_PromptTouch, Vector3.zero, Quaternion.identity) as GameObject;
                _NewObj.gameObject.SetActive(true);
                _NewObj.transform.position = m_PromptTouch.transform.position;
                // Once the prompt copy is spawned the button hides itself, so it receives no
                // further clicks until something reactivates it.
                gameObject.SetActive(false);
            }
        }
    }

    public void OnClickDodge_R()
    {
        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BoxingCombo)
        {
            return;
        }

        if (Input.touches.Length <= 1)
        {
            // Same steps as the left handler, differing only in the side parameter sent.
            CSCommandManager.OnSendChangeState((int)Action_Enum.Run_Dodge, CSGlobalScript.s_RightDefaultParameter);

            if (m_PromptTouch != null)
            {
                CSGameManager.s_IsInSkillOfDodge = true;
                GameObject _NewObj = GameObject.Instantiate(m_PromptTouch, Vector3.zero, Quaternion.identity) as GameObject;
                _NewObj.gameObject.SetActive(true);
                _NewObj.transform.position = m_PromptTouch.transform.position;
                gameObject.SetActive(false);
            }
        }
    }
}
