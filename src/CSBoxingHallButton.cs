/*
 * Backs a boxing-hall menu button. On enable it reads one or more lock results from CSDatabase and
 * tints the button and its sprite black with a lock icon when locked, white without one otherwise.
 * OnPanelSwitch refuses to act while this button's lock type is locked, advances the tutorial,
 * then opens the equipment, training, logistics, character, storehouse or accessory view for the
 * given button type. OnMainTrainClick and OnSupplyClick open the training and logistics menus when
 * at least one of their sub-features is unlocked or the lock data is missing, and otherwise show
 * the lowest unlock level.
 */
using UnityEngine;

//-----------------------------------------------
public class CSBoxingHallButton : MonoBehaviour
{
    public enum BOXINGHALLBUTTONTYPE
    {
        EQUIP_GLOVES,            //拳套
        EQUIP_CLOTHES,          //衣服
        EQUIP_SHOES,             //鞋子
        TRAIN_BASE_POINT,           //基本能力
        EQUIP_SKILL,            //裝備技能
        TRAIN_SKILL,            //技能修練
        SUPPLY_TRAINER,         //重點訓練師
        SUPPLY_PHYSICIAN,       //防護師
        SUPPLY_CHEERTEAM,       //加油團
        SUPPLY_CAMPSTOOL,       //醫療小組
        SUPPLY_GUARD,           //陪練夥伴
        CHANGE_ROLE,            //更換人物
        EQUIP_GLOVES_IN_EQUIP,  //裝備拳套
        EQUIP_CLOTHES_IN_EQUIP, //裝備衣服
        EQUIP_SHOES_IN_EQUIP,   //裝備鞋子

        TRAIN_POINT_TRAIN_SKILL,    //訓練點
        ALL_SUPPLY,  //2號面板全計

        STOREHOUSE,   //倉庫一號面板

        ACCESSORY_FRAGMENT, //臉鍊碎片
        ACCESSORY           //飾品
    };

    public BOXINGHALLBUTTONTYPE m_BoxingHallButtonType;
    public CSDatabase.LockType m_LockType;
    public UISprite m_LockIcon = null;   //自訂按鈕的上鎖圖示
    //------------------------------------------
    void OnEnable()
    {
        
        // A true lock result is treated as locked, as in OnPanelSwitch, which refuses to open on
        // true.
        bool tutorialCondition = CSDatabase.instance.GetLockResult(m_LockType, false);

        // Combined buttons ignore m_LockType: this one counts as locked only when both base
        // training and skill training are locked; unlocking either clears it.
        if (m_BoxingHallButtonType == BOXINGHALLBUTTONTYPE.TRAIN_POINT_TRAIN_SKILL)
        {
            tutorialCondition = true;

            if (!CSDatabase.instance.GetLockResult(CSDatabase.LockType.TrainBaseAttribute, false))
                tutorialCondition = false;
            else if (!CSDatabase.instance.GetLockResult(CSDatabase.LockType.TrainSkill, false))
                tutorialCondition = false;
        }
        else if (m_BoxingHallButtonType == BOXINGHALLBUTTONTYPE.ALL_SUPPLY)
        {
            // Likewise locked only when all five supply types are locked; the first unlocked one
            // found stops the checks.
            tutorialCondition = true;

            if (!CSDatabase.instance.GetLockResult(CSDatabase.LockType.Supply_Trainer, false))
                tutorialCondition = false;
            else if (!CSDatabase.instance.GetLockResult(CSDatabase.LockType.Supply_Physician, false))
                tutorialCondition = false;
            else if (!CSDatabase.instance.GetLockResult(CSDatabase.LockType.Supply_CheerTeam, false))
                tutorialCondition = false;
            else if (!CSDatabase.instance.GetLockResult(CSDatabase.LockType.Supply_Campstool, false))
                tutorialCondition = false;
            else if (!CSDatabase.instance.GetLockResult(CSDatabase.LockType.Supply_Guard, false))
                tutorialCondition = false;
        }

        // Both lookups take the first matching component on this object or its children, so if
        // several sprites exist the one found first is the one tinted.
        UIButton button = gameObject.GetComponentInChildren<UIButton>();
        UISprite sprite = gameObject.GetComponentInChildren<UISprite>();

        // 調整按鈕顏色
        if (tutorialCondition)
        {
            // Every button colour state gets the same value, so hovering or pressing a locked
            // button gives no colour change.
            button.defaultColor = Color.black;
            button.hover = Color.black;
            button.pressed = Color.black;
            button.disabledColor = Color.black;
            sprite.color = Color.black;

            if (m_LockIcon != null)
                m_LockIcon.gameObject.SetActive(true);
        }
        else
        {
            button.defaultColor = Color.white;
            button.hover = Color.white;
            button.pressed = Color.white;
            button.disabledColor = Color.white;
            sprite.color = Color.white;

            if (m_LockIcon != null)
                m_LockIcon.gameObject.SetActive(false);
        }
    }

    public bool m_ShowInfo = true;
    /// <summary>
    /// The lock check uses this component's m_LockType rather than the button type argument, and
    /// passes showinfo through to GetLockResult.
    /// </summary>
    public void OnPanelSwitch(BOXINGHALLBUTTONTYPE buttontype ,bool showinfo = true)
    {
        //if a panel is lock then cant be into that panel
        if (CSDatabase.instance.GetLockResult(m_LockType, showinfo))
           return;

        // The tutorial click is sent before the switch, so it fires even for types the switch does
        // not handle: EQUIP_SKILL, TRAIN_POINT_TRAIN_SKILL and ALL_SUPPLY.
        CSTutorialManager.Instance.Click(float.MaxValue);

        switch (buttontype)
        {
            // The first three open the equipment panel on a category; the _IN_EQUIP variants
            // switch category through the CSUICategory instance instead.
            case BOXINGHALLBUTTONTYPE.EQUIP_GLOVES:
                CSUIEquipmentPanel.OpenPanel(CSUICategory.CategoryType.Gloves);
                break;
            case BOXINGHALLBUTTONTYPE.EQUIP_CLOTHES:
                CSUIEquipmentPanel.OpenPanel(CSUICategory.CategoryType.Bikini);
                break;
            case BOXINGHALLBUTTONTYPE.EQUIP_SHOES:
                CSUIEquipmentPanel.OpenPanel(CSUICategory.CategoryType.Shoes);
                break;
            case BOXINGHALLBUTTONTYPE.EQUIP_GLOVES_IN_EQUIP:
                CSUICategory.instance.OnGloveClick();
                break;
            case BOXINGHALLBUTTONTYPE.EQUIP_CLOTHES_IN_EQUIP:
                CSUICategory.instance.OnBikiniClick();
                break;
            case BOXINGHALLBUTTONTYPE.EQUIP_SHOES_IN_EQUIP:
                CSUICategory.instance.OnShoesClick();
                break;
            case BOXINGHALLBUTTONTYPE.TRAIN_BASE_POINT:
                CSUITrainingMenu.instance.OnAbilityClick();
                break;
            case BOXINGHALLBUTTONTYPE.TRAIN_SKILL:
                CSUITrainingMenu.instance.OnSkillClick();
                break;
            // Supply names map to logistics handlers with different names: physician calls
            // OnProtectionStaffClick, campstool OnMouthguardClick and guard OnFoldingStoolClick.
            case BOXINGHALLBUTTONTYPE.SUPPLY_TRAINER:
                CSUILogisticsMenu.instance.OnTrainerClick();
                break;
            case BOXINGHALLBUTTONTYPE.SUPPLY_PHYSICIAN:
                CSUILogisticsMenu.instance.OnProtectionStaffClick();
                break;
            case BOXINGHALLBUTTONTYPE.SUPPLY_CHEERTEAM:
                CSUILogisticsMenu.instance.OnCheerleadingClick();
                break;
            case BOXINGHALLBUTTONTYPE.SUPPLY_CAMPSTOOL:
                CSUILogisticsMenu.instance.OnMouthguardClick();
                break;
            case BOXINGHALLBUTTONTYPE.SUPPLY_GUARD:
                CSUILogisticsMenu.instance.OnFoldingStoolClick();
                break;
            case BOXINGHALLBUTTONTYPE.CHANGE_ROLE:
                CSUIBoxingHallMenu.instance.OnCharacterClick();
                break;
            case BOXINGHALLBUTTONTYPE.STOREHOUSE:
                CSUIBoxingHallMenu.instance.OnItemClick();
                break;
            case BOXINGHALLBUTTONTYPE.ACCESSORY_FRAGMENT:
                CSUIItemMenu.instance.OnAccessoryDebrisClick();
                break;
            case BOXINGHALLBUTTONTYPE.ACCESSORY:
                CSUIItemMenu.instance.OnAccessoryClick();
                break;
        }
    }
    public void OnMainTrainClick()
    {
        // Here showinfo means the menu is blocked; it starts false so the menu opens when either
        // lock entry is null.
        bool showinfo = false;

        // Check trian need main lv
        CSDatabase.CSTutorialAndLock baseneed = CSDatabase.instance.m_TutorialAndLocData[CSDatabase.LockType.TrainBaseAttribute.ToString()];
        CSDatabase.CSTutorialAndLock skillneed = CSDatabase.instance.m_TutorialAndLocData[CSDatabase.LockType.TrainSkill.ToString()];
        if (baseneed != null && skillneed != null)
        {
            if (!CSDatabase.instance.GetLockResult(CSDatabase.LockType.TrainBaseAttribute, false) || !CSDatabase.instance.GetLockResult(CSDatabase.LockType.TrainSkill, false))
            {
                //either base or skill is unlocked, so the panel can be opened
                showinfo = false;
            }
            else
            {
                // Display message :Gym Lv Reg:( )   <-- Unlock
                if (m_ShowInfo)
                {
                    // Quotes the smaller of the two m_Value entries, since unlocking either one is
                    // enough to open the menu; e.g. base 5 and skill 3 gives 3.
                    int minlv = ((baseneed.m_Value >= skillneed.m_Value) ? skillneed.m_Value : baseneed.m_Value);
                    string msg1 = Localization.Get("Gym Lv Req:");
                    string msg2 = Localization.Get("Unlock");
                    // The level is wrapped in CSMessage.s_Color and the NGUI [-] tag that ends a
                    // colour span, then shown for 3 seconds.
                    string final = string.Format("{0} {1} {2}", msg1, CSMessage.s_Color + minlv.ToString() + "[-]", msg2);
                    CSMessageDisplay.s_instance.OnMessageDisplay(final, 3.0f);
                }
                
                // Set even when m_ShowInfo suppressed the message, so the menu stays closed either
                // way.
                showinfo = true;
            }
        }

        if (showinfo == false)
        {
            // Unlike OnPanelSwitch, the tutorial click is sent after the menu opens, and only when
            // it opens.
            CSUIBoxingHallMenu.instance.OnTrainingClick();
            CSTutorialManager.Instance.Click(float.MaxValue);
        }
    }
    public void OnSupplyClick()
    {
        bool showinfo = false;

        // Check supply need main lv
        CSDatabase.CSTutorialAndLock trainer = CSDatabase.instance.m_TutorialAndLocData[CSDatabase.LockType.Supply_Trainer.ToString()];
        CSDatabase.CSTutorialAndLock medical = CSDatabase.instance.m_TutorialAndLocData[CSDatabase.LockType.Supply_Physician.ToString()];
        CSDatabase.CSTutorialAndLock cheerleading = CSDatabase.instance.m_TutorialAndLocData[CSDatabase.LockType.Supply_CheerTeam.ToString()];
        CSDatabase.CSTutorialAndLock mouthguard = CSDatabase.instance.m_TutorialAndLocData[CSDatabase.LockType.Supply_Campstool.ToString()];
        CSDatabase.CSTutorialAndLock foldingstool = CSDatabase.instance.m_TutorialAndLocData[CSDatabase.LockType.Supply_Guard.ToString()];
        // Only the trainer and physician entries are checked for null; if either is null the menu
        // opens with no lock test.
        if (trainer != null && medical != null)
        {
            // Any one of the five supply types being unlocked is enough to open the menu.
            if (!CSDatabase.instance.GetLockResult(CSDatabase.LockType.Supply_Trainer, false) || !CSDatabase.instance.GetLockResult(CSDatabase.LockType.Supply_Physician, false) || !CSDatabase.instance.GetLockResult(CSDatabase.LockType.Supply_CheerTeam, false) || !CSDatabase.instance.GetLockResult(CSDatabase.LockType.Supply_Campstool, false) || !CSDatabase.instance.GetLockResult(CSDatabase.LockType.Supply_Guard, false))
            {
                //at least one supply is unlocked, so the panel can be opened
                showinfo = false;
            }
            else
            {
                // Display message :Gym Lv Reg:( )   <-- Unlock
                if (m_ShowInfo)
                {
                    // Running minimum over the five m_Value entries; e.g. 8, 6, 10, 4 and 7 leave
                    // 4.
                    int minlv = ((trainer.m_Value >= medical.m_Value) ? medical.m_Value : trainer.m_Value);
                    minlv = ((minlv >= cheerleading.m_Value) ? cheerleading.m_Value : minlv);
                    minlv = ((minlv >= mouthguard.m_Value) ? mouthguard.m_Value : minlv);
                    minlv = ((minlv >= foldingstool.m_Value) ? foldingstool.m_Value : minlv);
                    string msg1 = Localization.Get("Gym Lv Req:");
                    string msg2 = Localization.Get("Unlock");
                    string final = string.Format("{0} {1} {2}", msg1, CSMessage.s_Color + minlv.ToString() + "[-]", msg2);
                    CSMessageDisplay.s_instance.OnMessageDisplay(final, 3.0f);
                }
                
                showinfo = true;
            }
        }

        if (showinfo == false)
        {
            CSUIBoxingHallMenu.instance.OnLogisticsClick();
            CSTutorialManager.Instance.Click(float.MaxValue);
        }
    }
}
