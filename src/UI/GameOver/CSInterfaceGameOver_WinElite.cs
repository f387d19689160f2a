/*
 * Victory screen for an elite battle. Init fills the rank display and shows the elite battle coin
 * count.
 */
using UnityEngine;

public class CSInterfaceGameOver_WinElite : CSInterfaceGameOver_Base
{
    [SerializeField]
    private UILabel m_Elite_Coin;

    public override void Init()
    {
        InitRank();
        m_Elite_Coin.text = CSGameManager.s_instance.m_EliteBattleCoin.ToString();
    }
    public override void Leave(bool FrontUI, string targetUIName = "")
    {
        base.Leave(true);
    }
}
