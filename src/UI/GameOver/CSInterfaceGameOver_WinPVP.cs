/*
 * PVP victory screen. It picks the head and bar sprites by role ID, fills the rank display, draws
 * the current rank with sprite digits and shows the rank change.
 */
using UnityEngine;

public class CSInterfaceGameOver_WinPVP : CSInterfaceGameOver_Base
{
    [SerializeField]
    private UISprite[] m_PVP_RankNumber;
    [SerializeField]
    private UISprite m_PVP_RoleIcon;
    [SerializeField]
    private UISprite m_PVP_RoleBG;
    [SerializeField]
    private UILabel m_PVP_RankUpValue;

    public override void Init()
    {
        m_PVP_RoleIcon.spriteName = "head_" + CSDataCenter.m_PKRoleInfo.RoleID;
        m_PVP_RoleBG.spriteName = "bar_" + CSDataCenter.m_PKRoleInfo.RoleID;
        InitRank();
        // The current rank is passed to SetNumber with the digit sprites and the UI00_NumT2_
        // prefix.
        CSCommonFunctionScript.SetNumber(m_PVP_RankNumber, CSGameManager.s_instance.m_Rank, "UI00_NumT2_", false);
        m_PVP_RankUpValue.text = CSGameManager.s_instance.m_RankChange.ToString();
    }
    public override void Leave(bool FrontUI, string targetUIName = "")
    {
        
        base.Leave(true);
    
    }
    
}
