/*
 * Victory screen for an NPC battle. It shows the rank and marks the NPC dead in CSDataCenter.
 */
using UnityEngine;

public class CSInterfaceGameOver_WinNPC : CSInterfaceGameOver_Base
{
    public override void Init()
    {
        InitRank();
        CSDataCenter.s_instance.SetNPCIsDead();
    }
    public override void Leave(bool FrontUI, string targetUIName = "")
    {

        base.Leave(true);
    
    }
  
}
