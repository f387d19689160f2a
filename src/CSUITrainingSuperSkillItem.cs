/*
 * Drives one entry in the skill training list. Init shows the skill either as purchasable or as
 * upgradable and totals its purchase price. The click handlers route to the hint display, the
 * purchase flow or the learn panel. A purchase goes through a confirmation prompt whose callback,
 * YesLearnNewSkill, sends the request. The cost and the skill being bought are stored on the
 * CSUITrainingSuperSkillContents singleton between the click and the send.
 */
using UnityEngine;
using System.Collections;

public class CSUITrainingSuperSkillItem : MonoBehaviour
{
    public CSDatabase.SkillInfo skillInfo
    {
        get { return m_skillInfo; }
    }
    [SerializeField] CSUITrainingMenu.TrainingType m_trainingType;
    [SerializeField] UISprite m_icon;
    [SerializeField] UILabel m_title;
    [SerializeField] GameObject m_GoldPanel;
    [SerializeField] UILabel m_gold;
    [SerializeField] UIButton m_TrainSkillButton;
    [SerializeField] UISprite m_TrainSkillButtonBG;
    [SerializeField] UILabel m_TrainSkillButtonText;
    [SerializeField] GameObject m_LockIcon;




    CSDatabase.SkillInfo m_skillInfo;
    int m_price = 0;
    /// <summary>
    /// The price is the sum of the level-0 coin cost of every effect that resolves. Unresolved
    /// effects or costs add nothing, so two effects costing 100 and 250 show 350.
    /// </summary>
    public void Init(CSDatabase.SkillInfo skillInfo)
    {
        m_skillInfo = skillInfo;
        m_price = 0;
        CSDatabase.LevelUpSkillCost price = null;
        for (int i = 0; i < m_skillInfo.m_CanLevelUpSkillEffects.Count; ++i)
        {
            CSDatabase.SkillEffect effect = CSDatabase.instance.GetCanLevelUpAttribute(m_skillInfo.m_id, m_skillInfo.m_CanLevelUpSkillEffects[i]);
            if (effect != null)
            {
                price = CSDatabase.instance.GetSkillLevelCost(effect.m_LevelUpModeCode, 0);
                if (price != null)
                    m_price += price.m_CoinRequire;
            }
        }

        // Cleared first because only the unowned branch can turn it back on.
        m_LockIcon.SetActive(false);
        if (skillInfo.skilllv <= 0)//買新的 
        {
            m_GoldPanel.SetActive(true);
            // An unowned skill's icon is tinted black, and an owned one is set back to white,
            // which keeps a reinitialized item consistent.
            m_icon.color = Color.black;
            m_TrainSkillButtonText.text = Localization.Get("Purchase");
            m_TrainSkillButtonBG.spriteName = "pillbutton_red";
            if (CSDataCenter.m_PKHallRoad.LV < skillInfo.m_BuySkillLimitLv)
                m_LockIcon.SetActive(true);
        }
        else
        {
            m_GoldPanel.SetActive(false);
            m_icon.color = Color.white;
            m_TrainSkillButtonBG.spriteName = "SC_button_A";
            m_TrainSkillButtonText.text = Localization.Get("Strengthen");
        }

        m_icon.spriteName = skillInfo.m_icon;
        m_title.text = skillInfo.m_name;
        m_gold.text = m_price.ToString();
    }

    public void OnIconClick()
    {
        CSUITrainingSuperSkillContents.instance.ShowHints(m_skillInfo);
    }


    public void OnUpgradeClick()
    {
        // For an unowned skill the checks run in order: hall-road level, then the coin total
        // against a freshly summed cost, then a confirmation prompt. Any failed check shows a
        // three-second message and stops.
        if (m_skillInfo.skilllv <= 0)//買新的 
        {
            if (CSDataCenter.m_PKHallRoad.LV < skillInfo.m_BuySkillLimitLv)
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("HallRoadLevelIsNotEnough") + CSMessage.s_Color + skillInfo.m_BuySkillLimitLv.ToString() + "[-]", 3f);
                return;
            }

            // The cost is rebuilt from zero into the shared field because YesLearnNewSkill reads
            // it there rather than recomputing it.
            CSUITrainingSuperSkillContents.instance.WaitBuySkillCost = 0;
            CSDatabase.LevelUpSkillCost price = null;
            for (int i = 0; i < m_skillInfo.m_CanLevelUpSkillEffects.Count; ++i)
            {
                CSDatabase.SkillEffect effect = CSDatabase.instance.GetCanLevelUpAttribute(m_skillInfo.m_id, m_skillInfo.m_CanLevelUpSkillEffects[i]);
                if (effect != null)
                {
                    price = CSDatabase.instance.GetSkillLevelCost(effect.m_LevelUpModeCode, 0);
                    if (price != null)
                        CSUITrainingSuperSkillContents.instance.WaitBuySkillCost += price.m_CoinRequire;
                }
            }

            if (CSDataCenter.m_PKHallRoad.Coin_General < CSUITrainingSuperSkillContents.instance.WaitBuySkillCost)
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough Money"), 3f);
                return;
            }
            string message = Localization.Get("LearnNewSkill") + m_skillInfo.m_name;
            // The skill name is appended before the replacement, so ## in the localized text
            // becomes the total cost.
            message = message.Replace("##", CSUITrainingSuperSkillContents.instance.WaitBuySkillCost.ToString());

            CSMessageChoose.s_instance.OnMessageDisplay(message, YesLearnNewSkill);

            CSTutorialManager.Instance.Click();
            CSTutorialManager.Instance.DoTutorial();
        }
        else
        {
            // For an owned skill the button toggles the learn panel: it is shown for this skill
            // when hidden and dropped when already shown.
            if (!CSUITrainingSuperSkillLearnPanel.isShow)
                CSUITrainingSuperSkillLearnPanel.Show(m_skillInfo);
            else
                CSUITrainingSuperSkillLearnPanel.instance.DropPanel();
        }
    }

    /// <summary>
    /// Runs only after confirmation, and checks the coins again against the stored cost at that
    /// moment.
    /// </summary>
    void YesLearnNewSkill()
    {
        if (CSDataCenter.m_PKHallRoad.Coin_General < CSUITrainingSuperSkillContents.instance.WaitBuySkillCost)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough Money"), 3f);
            return;
        }

        CSTutorialManager.Instance.TutorialEnd(false);
        // The bought skill is recorded on the contents singleton, and a wait indicator is shown
        // before the request goes out.
        CSUITrainingSuperSkillContents.instance.WaitBuySkillInfo = m_skillInfo;
        CSMessageWaitServer.s_instance.SetVisible(true);



        Hashtable parameter = null;
        // When connected, the request is sent with no table. When not connected, a table holding
        // the skill id and res set to 0 is passed along.
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            parameter = new Hashtable();
            parameter.Add("id", m_skillInfo.m_id);
            parameter.Add("res", 0);
        }

        BuySkillC2S.Send(m_skillInfo.m_id, parameter);
    }
}
