/*
 * Draws one character slot of the selection screen from its index. It gets the role id and status
 * through the selection screen and loads the role's database record. It then sets the portrait,
 * name, lock icon and level according to that status. A slot with no record is hidden and left
 * unset.
 */
using UnityEngine;

// 角色選擇用的按鈕
public class CSUISelectCharacterSwitcherScript : MonoBehaviour 
{
    // 角色名稱
    public UILabel m_ShowName;
    // 角色圖示
    public CSTexture m_RoleTexture;
    public GameObject m_LockIcon;
    public GameObject m_LevelObject;
    public UILabel m_CharacterLevel;
    public Transform m_LevelText;
    // 設定角色圖示顏色
    public void SetCharacterIconColor(int index)
    {
        string   roleId = CSUISelectCharacter.instance.GetRoleId(index);
        CSDatabase.RoleInfo  db = CSDatabase.instance.GetRoleInfoById(roleId);
        CSUISelectCharacter.RoleStatus role = CSUISelectCharacter.instance.GetRoleStatus(index);

        if(db == null){         
            this.gameObject.SetActive(false);
            return ;
        }
        
        m_RoleTexture.SetTexture("Select","Texture/Character/"+db.m_id);
        m_ShowName.text = db.m_name;

        switch(role)
        {
            case CSUISelectCharacter.RoleStatus.Enabled:
                m_RoleTexture.m_Texture.color = Color.white;
                m_LockIcon.SetActive(false);
                m_LevelObject.SetActive(true);
                // The level defaults to 1 and is replaced by the role's LV only when the data
                // center holds that role.
                m_CharacterLevel.text = "1";
                if (db != null)
                {
                    PacketRoleInfo pkRoleInfo = CSDataCenter.s_instance.GetRoleById(db.m_id);
                    if (null != pkRoleInfo)
                    {
                        m_CharacterLevel.text = pkRoleInfo.LV.ToString();
                    }
                }
                // The caption's x is the number's x minus the number's printed width minus a
                // 5-unit gap, so a wider number such as "10" pushes the caption further left than
                // "1".
                m_LevelText.localPosition = new Vector3(m_CharacterLevel.transform.localPosition.x - m_CharacterLevel.printedSize.x - 5f, m_LevelText.localPosition.y, 0);
                break;
            // Disabled and Locked both darken the portrait and hide the level; only Locked shows
            // the lock icon.
            case CSUISelectCharacter.RoleStatus.Disabled:
                m_RoleTexture.m_Texture.color = Color.black;
                m_LockIcon.SetActive(false);
                m_LevelObject.SetActive(false);
                break;
            case CSUISelectCharacter.RoleStatus.Locked:
                m_RoleTexture.m_Texture.color = Color.black;
                m_LockIcon.SetActive(true);
                m_LevelObject.SetActive(false);
                break;
        }
    }
}
