/*
 * Shared base for item slot widgets: it holds serialized sprite and label references plus one
 * BaseInfo record. Protected setters each push one field of that record into one widget.
 * Subclasses either load the record with ParseInfo or assign m_Info directly, then call whichever
 * setters they need. Every setter returns early when its widget is not assigned, and shows a
 * neutral value when m_Info is null.
 */
using UnityEngine;

public class CSItemBase : MonoBehaviour
{
    [SerializeField]
    private UISprite m_ImgFrame;
    protected UISprite ImgFrame
    {
        get { return m_ImgFrame; }
    }

    [SerializeField]
    private UISprite m_ImgIcon;
    protected UISprite ImgIcon
    {
        get { return m_ImgIcon; }
    }

    [SerializeField]
    private UISprite m_ImgFragment;
    protected UISprite ImgFragment
    {
        get { return m_ImgFragment; }
    }

    [SerializeField]
    private UILabel m_TxtCount;
    protected UILabel TxtCount
    {
        get { return m_TxtCount; }
    }

    [SerializeField]
    private UILabel m_TxtName;
    protected UILabel TxtName
    {
        get { return m_TxtName; }
    }
    
    /// <summary>
    /// Starts as an empty record, so the setters see a non-null value before any load. ParseInfo
    /// replaces it with the database lookup result, and every setter handles that result being
    /// null.
    /// </summary>
    public CSDatabase.BaseInfo m_Info = new CSDatabase.BaseInfo();


    protected void ParseInfo(string infoId)
    {
        m_Info = CSDatabase.instance.GetBaseInfoById(infoId);
    }

    protected void SetTxtCount()
    {
        if (m_TxtCount == null)
        { return; }

        if (m_Info != null)
        {
            m_TxtCount.text = m_Info.Amount.ToString();
        }
        else
        {
            m_TxtCount.text = "0";
        }
    }

    protected void SetTxtName()
    {
        if (m_TxtName == null)
        { return; }

        if (m_Info != null)
        {
            m_TxtName.text = m_Info.m_name;
        }
        else
        {
            m_TxtName.text = string.Empty;
        }
    }

    protected void SetImgFrame()
    {
        if (m_ImgFrame == null)
        { return; }

        if (m_Info != null)
        {
            // The frame sprite is chosen by quality, and a null record falls back to quality 0. No
            // inventory record is passed, so the frame depends on quality alone.
            m_ImgFrame.spriteName = CSDatabase.instance.GetFrameName(m_Info.Quality, null);
        }
        else
        {
            m_ImgFrame.spriteName = CSDatabase.instance.GetFrameName(0, null);
        }
    }

    protected void SetImgIcon()
    {
        if (m_ImgIcon == null)
        { return; }

        if (m_Info != null)
        {
            CSCommonFunctionScript.SetSpriteIconAuto(m_ImgIcon, m_Info.m_icon);
        }
        else
        {
            m_ImgIcon.spriteName = string.Empty;
        }
    }

    protected void SetImgFragment()
    {
        if (m_ImgFragment == null)
        { return; }
        
        if (m_Info != null)
        {
            // The fragment badge shows only when the database classifies this id as a fragment.
            // Any other data type, or a null record, hides it.
            if (CSDatabase.instance.GetDataTypeById(m_Info.m_id) == CSDatabase.DataType.Fragment)
            {
                m_ImgFragment.gameObject.SetActive(true);
            }
            else
            {
                m_ImgFragment.gameObject.SetActive(false);
            }
        }
        else
        {
            m_ImgFragment.gameObject.SetActive(false);
        }
    }
}
