// Stand-in for NGUI (UILocalize): puts the localized text of its key on the label of its object when enabled.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
    public string key;

    bool mStarted;

    void OnEnable()
    {
        if (mStarted)
        {
            OnLocalize();
        }
    }

    void Start()
    {
        mStarted = true;
        OnLocalize();
    }

    void OnLocalize()
    {
        UILabel label = GetComponent<UILabel>();
        if (label != null && !string.IsNullOrEmpty(key))
        {
            label.text = Localization.Get(key);
        }
    }
}
