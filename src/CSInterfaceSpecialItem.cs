/*
 * Fills one special-chapter entry from its chapter info and forwards clicks to the owning
 * CSInterfaceSpecial. SetData shows the cost, chapter icon and difficulty icon and label. It
 * darkens the entry when the player's level is below the chapter's unlock level. OnClick repeats
 * the same level check: a locked entry shows a requirement message instead of reaching the
 * screen's Click.
 */
using UnityEngine;

public class CSInterfaceSpecialItem : MonoBehaviour 
{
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

    [SerializeField]
    private Color m_GrayColor = new Color(130 / 255f, 130 / 255f, 130 / 255f);

    private CSInterfaceSpecial m_InterfaceSpecial;

    private CSDatabase.ChapterInfo m_Data;

    /// <summary>
    /// Indexed by m_Mode: modes 1 to 4 pick a sprite name, and mode 0 picks the empty first entry.
    /// </summary>
    public static string[] s_DifficultyWord = { "", "I_word", "II_word", "III_word", "IV_word" };

    public void SetData(CSInterfaceSpecial InterfaceSpecial, CSDatabase.ChapterInfo Data)
    {
        m_InterfaceSpecial = InterfaceSpecial;
        m_Data = Data;

        m_Cost.text = m_Data.m_AP_Need.ToString();
        // The "0" is a fixed prefix: chapter 3 gives "H_button_03", and chapter 12 would give
        // "H_button_012".
        m_Icom.spriteName = "H_button_0" + m_Data.m_Chapter.ToString();

        // Only sections up to 4 get a difficulty sprite; later sections clear it, and
        // MakePixelPerfect then sizes the sprite to whatever name was set.
        if (m_Data.m_Section <= 4)
        {
            m_DifficultyIcon.spriteName = s_DifficultyWord[m_Data.m_Mode];
        }
        else
        {
            m_DifficultyIcon.spriteName = string.Empty;
        }

        m_DifficultyIcon.MakePixelPerfect();
        m_Difficulty.text = Localization.Get("SpecialDifficulty_" + m_Data.m_Mode.ToString());

        // Locked entries get every sprite in m_GraySprite set to black and the label tinted gray.
        // Nothing in this class restores those colors.
        if (CSDataCenter.m_PKHallRoad.LV < m_Data.m_UnlockLv)
        {
            foreach (UISprite Icom in m_GraySprite)
            {
                Icom.color = Color.black;
            }

            m_Difficulty.color = m_GrayColor;
        }
    }

    private void OnClick()
    {
        CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);
        CSTutorialManager.Instance.Click(float.MaxValue);
		CSTutorialManager.Instance.DoTutorial(null);

        // The lock is checked again at click time, so a locked entry never calls the screen's
        // Click.
        if (CSDataCenter.m_PKHallRoad.LV < m_Data.m_UnlockLv)
        {
            string Rsult1 = Localization.Get("Gym Lv Req:");
            string Rsult2 = Localization.Get("Unlock");

            // Joins the requirement text, the highlighted unlock level and the unlock text with
            // spaces; a level of 5 shows as the color prefix, then 5, then "[-]".
            string Desription = string.Format("{0} {1} {2}", Rsult1, CSMessage.s_Color + m_Data.m_UnlockLv + 
                "[-]", Rsult2);
            
            CSMessageDisplay.s_instance.OnMessageDisplay(Desription, 3);

            return;
        }

        m_InterfaceSpecial.Click(m_Data);
    }
}
