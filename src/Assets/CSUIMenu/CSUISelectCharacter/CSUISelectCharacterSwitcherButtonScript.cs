/*
 * Plays the confirm sound on click, then has the selection screen pick the character at
 * m_ButtonType.
 */
using UnityEngine;

// 角色選擇用的按鈕
public class CSUISelectCharacterSwitcherButtonScript : MonoBehaviour
{
    // 按鈕種類
    public int m_ButtonType;
    // 被點擊時被 callback
    // 送出資訊，呼叫選擇角色
    void OnClick()
    {
        CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);
        CSUISelectCharacter.instance.PickCharacter(m_ButtonType);
    }
}
