/*
 * Turns touches on one of two circular attack pads into fighter commands. On touch-down the knob
 * jumps to the touch point and is clamped inside the pad. Its offset from the centre then picks a
 * punch or a skill, or blocking when both pads are held, and the state change goes through
 * CSCommandManager. The static m_ButtonPress array, indexed by ButtonDirection, is shared by both
 * pads so each can see whether the other is held. Release recentres the knob, restores button
 * scales and clears the player's block flag.
 */
using UnityEngine;

//-----------------------------------------------
public class CSButtonCommand : MonoBehaviour
{
    /// <summary>
    /// Values double as indexes into m_Button, so that array needs five entries in this order:
    /// left, right, top, bottom, center.
    /// </summary>
    public enum AttackDirection
    {
        left,
        right,
        top,
        bottom,
        center
    }

    public enum ButtonDirection
    {
        left,
        right,
        max
    };

    [SerializeField]
    private ButtonDirection m_ButtonDirection;

    [SerializeField]
    private UISprite m_Sprite;  //圓形的圓心
    [SerializeField]
    private GameObject m_Controller;

    [SerializeField]
    private UISprite[] m_Button;

    /// <summary>
    /// Two slots, one per pad, indexed by ButtonDirection and shared by every instance.
    /// </summary>
    public static bool[] m_ButtonPress = new bool[2];
    //-----------------------------------------------
    void OnEnable()
    {
        // Clears this pad's slot so a press never released before the pad was disabled does not
        // count as held.
        m_ButtonPress[(int)m_ButtonDirection] = false;
    }
    //-----------------------------------------------
    void OnPress(bool IsPress)
    {
        // NGUI calls OnPress with true on touch-down and false on release; the flag is stored
        // first so CheckAttackDirection sees both pads' latest state.
        m_ButtonPress[(int)m_ButtonDirection] = IsPress;

        if (!IsPress)
        {
            m_Controller.transform.localPosition = Vector3.zero;
            ReleaseButtonEffect();

            if (CSPlayerStateManager.s_instance.m_IsInBlock)
                CSPlayerStateManager.s_instance.m_IsInBlock = false;
        }
        else
        {
            // The attack is chosen from the touch-down point; this method does not follow later
            // drags.
            ChangePosition(Input.mousePosition);
        }
    }
    //-----------------------------------------------
    private void ChangePosition(Vector3 position)
    {
        // While blocking, the knob stays put, but the direction check still runs on its current
        // position.
        if (CSPlayerStateManager.s_instance.CurrentStateIndex != (int)Player_StateEnum.EBlock)
        {
            Vector3 worldPosition = UICamera.currentCamera.ScreenToWorldPoint(position);
            worldPosition.z = 0f;
            m_Controller.transform.position = worldPosition;
            // Clamped to 35% of the pad width; e.g. width 200 keeps the knob within 70 units of
            // the centre.
            m_Controller.transform.localPosition = Vector3.ClampMagnitude(m_Controller.transform.localPosition, m_Sprite.width * 0.35f);
        }

        CheckAttackDirection(m_Controller.transform.localPosition);
    }
    //-----------------------------------------------
    private void CheckAttackDirection(Vector3 position)
    {
        // Both pads held means block; the block command is sent only if not already blocking, and
        // no attack follows while both stay held.
        if (CSButtonCommand.m_ButtonPress[0] && CSButtonCommand.m_ButtonPress[1])
        {
            if (!CSPlayerStateManager.s_instance.m_IsInBlock)
            {
                CSCommandManager.OnSendChangeState((int)Player_StateEnum.EBlock, null);
                m_Controller.transform.localPosition = Vector3.zero;
            }
            return;
        }

        // A knob within 20% of the width from the centre (40 units for width 200) gives a medium
        // punch with this pad's side parameter.
        if (Vector3.Distance(position, Vector3.zero) < m_Sprite.width * 0.2f)
        {
            PressButtonEffect(AttackDirection.center);

            if (m_ButtonDirection == ButtonDirection.left)
            {
                CSCommandManager.OnSendChangeState((int)Player_StateEnum.EMediumPunch, CSGlobalScript.s_LeftDefaultParameter);
            }
            else if (m_ButtonDirection == ButtonDirection.right)
            {
                CSCommandManager.OnSendChangeState((int)Player_StateEnum.EMediumPunch, CSGlobalScript.s_RightDefaultParameter);
            }

            return;
        }

        // A slope y/x between -1 and 1 means the offset is mostly horizontal; e.g. (50, 20) gives
        // 0.4, a horizontal hit, while (10, 60) gives 6, a vertical one.
        float finalAngle = position.y / position.x;
        if (finalAngle >= -1 && finalAngle <= 1)
        {
            // Left of centre sends the right parameter on both pads (high punch from the left pad,
            // low punch from the right); right of centre sends the left parameter (low punch from
            // the left pad, high punch from the right).
            if (position.x < 0)
            {
                if (m_ButtonDirection == ButtonDirection.left)
                {
                    PressButtonEffect(AttackDirection.right);
                    CSCommandManager.OnSendChangeState((int)Player_StateEnum.EHighPunch, CSGlobalScript.s_RightDefaultParameter);
                }
                else if (m_ButtonDirection == ButtonDirection.right)
                {
                    PressButtonEffect(AttackDirection.left);
                    CSCommandManager.OnSendChangeState((int)Player_StateEnum.ELowPunch, CSGlobalScript.s_RightDefaultParameter);
                }
            }
            else
            {
                if (m_ButtonDirection == ButtonDirection.left)
                {
                    PressButtonEffect(AttackDirection.left);
                    CSCommandManager.OnSendChangeState((int)Player_StateEnum.ELowPunch, CSGlobalScript.s_LeftDefaultParameter);
                }
                else if (m_ButtonDirection == ButtonDirection.right)
                {
                    PressButtonEffect(AttackDirection.right);
                    CSCommandManager.OnSendChangeState((int)Player_StateEnum.EHighPunch, CSGlobalScript.s_LeftDefaultParameter);
                }
            }
        }
        else
        {
            // Upward is an uppercut on either pad; downward uses skill 0 on the left pad or skill
            // 1 on the right, each only if CheckUseSkill allows it.
            if (position.y > 0)
            {
                PressButtonEffect(AttackDirection.top);

                if (m_ButtonDirection == ButtonDirection.left)
                {
                    CSCommandManager.OnSendChangeState((int)Player_StateEnum.EUpperPunch, CSGlobalScript.s_LeftDefaultParameter);
                }
                else if (m_ButtonDirection == ButtonDirection.right)
                {
                    CSCommandManager.OnSendChangeState((int)Player_StateEnum.EUpperPunch, CSGlobalScript.s_RightDefaultParameter);
                }
            }
            else
            {
                PressButtonEffect(AttackDirection.bottom);

                if (m_ButtonDirection == ButtonDirection.left)
                {
                    if (CSInterfaceGame.s_Skill.CheckUseSkill(0))
                        CSInterfaceGame.s_Skill.Use(0);
                }
                else if (m_ButtonDirection == ButtonDirection.right)
                {
                    if (CSInterfaceGame.s_Skill.CheckUseSkill(1))
                        CSInterfaceGame.s_Skill.Use(1);
                }
            }
        }
    }
    //-----------------------------------------------
    private void PressButtonEffect(AttackDirection atk)
    {
        // Enlarges the chosen button to 1.2 times; ReleaseButtonEffect resets every button to
        // normal scale on release.
        m_Button[(int)atk].transform.localScale = Vector3.one * 1.2f;
    }
    //-----------------------------------------------
    private void ReleaseButtonEffect()
    {
        for (int i = 0; i < m_Button.Length; i++)
        {
            m_Button[i].transform.localScale = Vector3.one;
        }
    }
}
