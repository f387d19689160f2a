/*
 * One chapter entry in the outside-stage row. SetData shows its AP cost, icon, difficulty word and
 * label, and greys the entry out when the player's level is below the unlock level. OnClick then
 * either shows the required level or passes the chapter back to the owning screen.
 */
using UnityEngine;


public class CSInterfaceOutSideItem : MonoBehaviour
{
    //顯示灰色
    [SerializeField]
    private Color m_GrayColor = new Color(0.509803922f, 0.509803922f, 0.509803922f);

    [SerializeField]
    private UILabel m_Difficulty;
    [SerializeField]
    private UILabel m_Cost;
    [SerializeField]
    private UISprite m_Icom;
    [SerializeField]
    private UISprite m_DifficultyIcon;
    [SerializeField]
    private UISprite[] m_GraySprite;


    CSInterfaceOutSide m_InterfaceOutSide;
    CSDatabase.ChapterInfo m_Data;

    //顯示標題顏色
    public static string[] s_DifficultyWord = new string[]{
        string.Empty,
        "I_word",
        "II_word",
        "III_word", 
        "IV_word",            
    };
    //設定
    //InterfaceOutSide，這個介面是操作者
    //Data，顯示的資訊
    public void SetData(CSInterfaceOutSide InterfaceOutSide, CSDatabase.ChapterInfo Data)
    {
        m_InterfaceOutSide = InterfaceOutSide;
        m_Data = Data;

        //畫面顯示
        m_Cost.text = m_Data.m_AP_Need.ToString();
        // The icon name is built from the chapter number; for example, chapter 3 gives
        // "G_button_03".
        m_Icom.spriteName = "G_button_0" + m_Data.m_Chapter;

        #region 設定標題class
        // Sections above 4 get no difficulty word. Otherwise the word is picked by mode, and mode
        // 0 maps to an empty name.
        if (m_Data.m_Section <= 4)
        {
            m_DifficultyIcon.spriteName = s_DifficultyWord[m_Data.m_Mode];
        }
        else
        {
            m_DifficultyIcon.spriteName = string.Empty;
        }
        m_DifficultyIcon.MakePixelPerfect(); 
        #endregion

        m_Difficulty.text = Localization.Get("SpecialDifficulty_" + m_Data.m_Mode);
        //等級不夠顯示
        if (CSDataCenter.m_PKHallRoad.LV < m_Data.m_UnlockLv)
        {
            foreach (UISprite sprite in m_GraySprite)
            {
                sprite.color = Color.black;
            }
            m_Difficulty.color = m_GrayColor;
        }
    }

    void OnClick()
    {

        CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);
        CSTutorialManager.Instance.Click(float.MaxValue);
        CSTutorialManager.Instance.DoTutorial(null);
        // The level check is repeated here, so a greyed-out entry shows the requirement instead of
        // opening.
        if (CSDataCenter.m_PKHallRoad.LV < m_Data.m_UnlockLv)
        {
            string Info = Localization.Get("Gym Lv Req:");
            string Unlock = Localization.Get("Unlock");
            // The message reads: the level-requirement text, the unlock level in the highlight
            // colour, then the unlock text. It is shown for 3 seconds.
            string message = string.Format("{0} {1} {2}", Info, CSMessage.s_Color + m_Data.m_UnlockLv + "[-]", Unlock);
            CSMessageDisplay.s_instance.OnMessageDisplay(message, 3.0f);
            return;
        }

        m_InterfaceOutSide.Click(m_Data);
    }
}
