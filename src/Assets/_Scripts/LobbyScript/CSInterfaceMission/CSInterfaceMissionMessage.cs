/*
 * Shows a mission-complete popup. Show puts the mission name in the title, fills up to two reward
 * slots and plays the panel's open effect. Only when that effect finishes does ShowBoxClick enable
 * the click box. ClickOK tells the owning mission interface that the popup is closing and plays
 * the close effect. Its callback, ClickOK_Finish, deactivates the object and unregisters it with
 * CSUIsManager, undoing the registration made in Show.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSInterfaceMissionMessage : MonoBehaviour {
    [SerializeField]
    private CSInterfaceMission m_InterfaceMission;
    [SerializeField]
    private UIPanel m_Panel;
    [SerializeField]
    private UILabel m_Title;
    [SerializeField]
    private CSInterfaceMissionMessageItem m_Reward_1;
    [SerializeField]
    private CSInterfaceMissionMessageItem m_Reward_2;
    [SerializeField]
    private GameObject m_ItemPrefab;
    [SerializeField]
    private UISprite m_ClickBox;

    public void Show(CSDatabase.MissionInfo MissionData, List<CSDatabase.RewardInfo> Data)
    {
        // The click box stays hidden until the opening effect completes, so a tap cannot start
        // closing the panel while it is still animating in.
        m_ClickBox.gameObject.SetActive(false);
        gameObject.SetActive(true);
        CSUIsManager.s_SetChildList(gameObject, true);
        string Text = Localization.Get("MissionFinish");
        // "##" in the localized text is replaced with the mission name, wrapped in a colour tag
        // and closed with "[-]".
        Text = Text.Replace("##", "[FFC800]" + MissionData.m_name + "[-]");
        m_Title.text = Text;

        // With no rewards both slots are hidden; with three or more, only the first two are shown.
        if (Data.Count > 0)
        {
            m_Reward_1.gameObject.SetActive(true);
            m_Reward_1.SetData(m_ItemPrefab, Data[0]);
        }
        else
        {
            m_Reward_1.gameObject.SetActive(false);
        }

        if (Data.Count > 1)
        {
            m_Reward_2.gameObject.SetActive(true);
            m_Reward_2.SetData(m_ItemPrefab, Data[1]);
        }
        else
        {
            m_Reward_2.gameObject.SetActive(false);
        }
        CSTutorialManager.Instance.DoTutorial(null);

        CSUIsManager.s_PanelEffect(m_Panel, true,ShowBoxClick);
    }

    private void ShowBoxClick()
    {
        m_ClickBox.gameObject.SetActive(true);
    }

    public void ClickOK()
    {
        m_InterfaceMission.ClickMessageClose();

        CSUIsManager.s_PanelEffect(m_Panel, false, ClickOK_Finish);
    }

    public void ClickOK_Finish()
    {
        gameObject.SetActive(false);
        CSUIsManager.s_SetChildList(gameObject, false);
    }
}
