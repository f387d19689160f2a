/*
 * Shows one fragment in the debris list: its item icon and amount, a count background sized to the
 * amount text, and a selection highlight. Clicking the entry forwards it to the list's
 * ChangeSelectedEntry.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CSUIDebrisListEntry : MonoBehaviour
{
    CSDatabase.FragmentInfo _fragmentInfo;
    public CSDatabase.FragmentInfo fragmentInfo
    {
        get { return _fragmentInfo; }
        set { _fragmentInfo = value; }
    }
    [SerializeField]
    UISprite m_selected;
    [SerializeField]
    CSItemObject m_itemObject;
    [SerializeField]
    UISprite m_countTextBG;
    protected int m_textBGAddtionalDeltaLength = 26;

    /// <summary>
    /// Both sprites start hidden. Init then decides whether the highlight is shown.
    /// </summary>
    void Awake()
    {
        m_selected.gameObject.SetActive(false);
        m_countTextBG.gameObject.SetActive(false);
    }

    public void Init(CSDatabase.FragmentInfo info, bool isSelected)
    {
        _fragmentInfo = info;

        m_itemObject.SetData(_fragmentInfo.m_id, _fragmentInfo.Amount, null, null, true, false, true);

        // The background is the amount text's printed width plus 26 of padding. For example, a
        // 40-wide amount gives a width of 66.
        m_countTextBG.width = (int)m_itemObject.m_Amount.printedSize.x + m_textBGAddtionalDeltaLength;

        m_selected.gameObject.SetActive(isSelected);
    }

    /// <summary>
    /// Always reports success, so the list always accepts the new selection.
    /// </summary>
    public bool Select()
    {
        m_selected.gameObject.SetActive(true);
        return true;
    }

    public void Unselect()
    {
        m_selected.gameObject.SetActive(false);
    }

    public void OnEntryClick()
    {
        CSUIDebrisList.instance.ChangeSelectedEntry(this);
    }
}
