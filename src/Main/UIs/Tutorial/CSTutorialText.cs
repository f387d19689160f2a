/*
 * Fills one tutorial dialog: speaker portrait, name, localized line and an optional event button.
 */
using UnityEngine;
using System;

public class CSTutorialText : MonoBehaviour {
    public CSTutorialTextType m_TextType;
    public UILabel m_NameLabel;
    public UISprite m_RolePic;
    public CSTexture m_RoleTexture;
    public CSTexture m_FaceTexture;
    public UILocalize m_Label;
	public UISprite m_BackgroundPic;
    public UIAnchor m_Anchor;
    public GameObject m_ButtonEvent;
    public UILabel m_ButtonEventName;
    Action m_EventCallback;


    string m_RoleID = string.Empty;
    /// <summary>
    /// The portrait and name are reloaded only when the role ID changes, so repeated lines from one
    /// speaker skip that work. The Icon type uses a head sprite and Texture uses a role texture.
    /// RoleRight and RoleLeft load body and face textures only for numeric IDs, and hide both
    /// textures when no role setting exists. The name colour comes from the role setting, when
    /// there is one.
    /// </summary>
    public void SetData(string RoleID, string Text, UIAnchor.Side Side)
    {
        if (m_RoleID != RoleID)
        {
            m_RoleID = RoleID;

            CSRoleSettingData.CSRoleData RoleSetting = CSRoleSettingData.GetRoleDataByID(m_RoleID);

            if (m_TextType == CSTutorialTextType.Icon)
            {
                m_RolePic.spriteName = "head_" + RoleID;
            }
            else if (m_TextType == CSTutorialTextType.Texture)
            {
                m_RoleTexture.SetTexture("Role_Q", "Texture/Character/" + m_RoleID);
            }
            else if (m_TextType == CSTutorialTextType.RoleRight ||
                     m_TextType == CSTutorialTextType.RoleLeft)
            {
                int Temp = 0;
                if (int.TryParse(m_RoleID, out Temp))
                {
                    if (RoleSetting != null)
                    {
                        m_RoleTexture.m_Texture.width = (int)RoleSetting.m_RoleSize.x;
                        m_RoleTexture.m_Texture.height = (int)RoleSetting.m_RoleSize.y;

                        m_FaceTexture.m_Texture.width = (int)RoleSetting.m_FaceSize.x;
                        m_FaceTexture.m_Texture.height = (int)RoleSetting.m_FaceSize.y;

                        m_FaceTexture.transform.localPosition = new Vector3(RoleSetting.m_FaceOffset.x, RoleSetting.m_FaceOffset.y, 0);

                        m_RoleTexture.SetTexture("Role_Normal", "Texture/Character/" + m_RoleID);
                        m_FaceTexture.SetTexture(RoleSetting.m_FaceDefault, "Texture/Character/Face");
                    }
                    else
                    {
                        m_RoleTexture.gameObject.SetActive(false);
                        m_FaceTexture.gameObject.SetActive(false);
                    }
                }
            }

            CSDatabase.RoleInfo RoleInfo = CSDatabase.instance.GetRoleInfoById(m_RoleID);
            if (RoleInfo != null)
            {
                m_NameLabel.text = RoleInfo.m_name + ":";
            }

            if (RoleSetting != null)
            {
                m_NameLabel.color = RoleSetting.m_RoleColor;
            }
        }

        if (m_TextType == CSTutorialTextType.Icon &&
            m_Anchor != null)
        {
            m_Anchor.side = Side;

            // Toggling the anchor makes it reposition with the new side.
            m_Anchor.enabled = false;
            m_Anchor.enabled = true;
        }

        // Disabling and re-enabling makes UILocalize apply the new key.
        m_Label.enabled = false;
        m_Label.key = Text;
        m_Label.enabled = true;

        // The event button is hidden on every line, so SetButtonEvent must follow SetData.
        m_ButtonEvent.SetActive(false);
    }

    public void SetButtonEvent( string depiction = "", Action callback = null)
    {
        m_ButtonEvent.SetActive(true);
        m_ButtonEventName.text = depiction;
        m_EventCallback = callback;
    }

    /// <summary>
    /// The callback is kept after firing, so repeated presses invoke it again.
    /// </summary>
    void ClickButtonEvent()
    {
        if (m_EventCallback != null)
            m_EventCallback();
    }
}
