// Stand-in for NGUI (UIInput): a text input keeps its value, limited to characterLimit characters.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public string defaultText = "";
    public int characterLimit;

    string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            mValue = value ?? "";
            if (characterLimit > 0 && mValue.Length > characterLimit)
            {
                mValue = mValue.Substring(0, characterLimit);
            }
        }
    }
}
