using UnityEngine;

// A fighter's HP and rage kept between elite fights, on the pre-fight screen (the player's or the opponent's).
public class CSAbilityValue : MonoBehaviour
{
    public ROLE_TYPE m_RoleType;
    public UILabel m_HP;
    public UILabel m_Rage;

    public void ShowHP()
    {
        gameObject.SetActive(true);
        UpdatData();
    }

    public void UpdatData()
    {
        int hp;
        int rage;
        if (m_RoleType == ROLE_TYPE.PLAYER)
        {
            hp = CSDataCenter.m_PKRoleInfo.EliteHP;
            rage = CSDataCenter.m_PKRoleInfo.EliteRage;
        }
        else
        {
            hp = CSGameManager.s_FightingNpcInfo.EliteHP;
            rage = CSGameManager.s_FightingNpcInfo.EliteRage;
        }
        m_HP.text = hp.ToString() + "%";
        m_Rage.text = rage.ToString();
    }
}
