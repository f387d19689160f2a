/*
 * Plays a UI click sound picked by button kind: confirm plays the smaller feedback sound and
 * cancel plays the cancel sound. OnClick reads the kind from the component's own field, while the
 * static ButtonSound takes it as an argument, so both give the same mapping.
 */
using UnityEngine;

//-----------------------------------------------
/// <summary>
/// UIButton的音效設置
/// </summary>
public class CSButtonAudioScript : MonoBehaviour
{
    public enum Button_Type
    {
        CONFIRM,
        CANCEL,
    }

    /// <summary>
    /// Set per button instance; it decides which sound OnClick plays.
    /// </summary>
    public Button_Type m_ButtonType;

    
    //-----------------------------------------------
    void OnClick()
    {
        if (m_ButtonType == Button_Type.CONFIRM)
        {
            // With no audio manager present, the click stays silent instead of throwing.
            if (CSAudioManager.m_AudioManager != null)
            {
                CSAudioManager.m_AudioManager.PlaySound(true, (int)CSAudioManager.AUDIOTYPE.UI_BUTTON_FEEDBACK_SMALLER, false);
            }
        }
        else if (m_ButtonType == Button_Type.CANCEL)
        {
            if (CSAudioManager.m_AudioManager != null)
            {
                CSAudioManager.m_AudioManager.PlaySound(true, (int)CSAudioManager.AUDIOTYPE.UI_BUTTON_CANCEL, false);
            }
        }
    }

    /// <summary>
    /// Lets code play a button sound without this component on the button.
    /// </summary>
    public static void ButtonSound(Button_Type type)
    {
        if (type == Button_Type.CONFIRM)
        {
            if (CSAudioManager.m_AudioManager != null)
            {
                CSAudioManager.m_AudioManager.PlaySound(true, (int)CSAudioManager.AUDIOTYPE.UI_BUTTON_FEEDBACK_SMALLER, false);
            }
        }
        else if (type == Button_Type.CANCEL)
        {
            if (CSAudioManager.m_AudioManager != null)
            {
                CSAudioManager.m_AudioManager.PlaySound(true, (int)CSAudioManager.AUDIOTYPE.UI_BUTTON_CANCEL, false);
            }
        }
    }
}
