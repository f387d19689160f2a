/*
 * Blocking state. Entry sets the Block animator bool, fires BlockTrigger and raises m_IsInBlock.
 * Each update returns to IDLE once that flag is cleared, and exit lowers the flag and the animator
 * bools and calls ClearDodgeAndDodge.
 */
using UnityEngine;
using System.Collections;

public class CSState_Block : CSStateBaseScript
{
    // 此角色動畫的狀態名稱
    public  const ROLE_STATE m_State = ROLE_STATE.BLOCK;

    private bool Enable;

    protected override void Awake()
    {
        base.Awake();

        m_StateID = (int)ROLE_STATE.BLOCK;
        m_AnimatorTag = "Block";
    }

	// 進入此狀態時最先執行的函式，使用這個函式來初始化參數
    public override void DoFirstRun( System.Collections.Hashtable Parameter = null )
	{
        base.DoFirstRun( Parameter );
        m_Animator.SetBool( "Block", true );
        m_Animator.SetTrigger( "BlockTrigger" );

        m_Role.m_IsInBlock = true;
    }

	// 在Update執行的時候會執行到的函式
	public override void DoRun()
	{
        // Ends the block as soon as m_IsInBlock is cleared while this state is running.
        if( !m_Role.m_IsInBlock )
        {
            m_Role.ChangeState((int)ROLE_STATE.IDLE);
        }
	}

	// 離開此狀態時會最先執行的函式，使用這個函式來還原參數
	public override void DoLastRun()
	{
        base.DoLastRun();

        m_Role.m_IsInBlock = false;
        m_Animator.SetBool( "Block", false );
        m_Animator.SetBool( "BlockShackTrigger", false );
        m_Role.ClearDodgeAndDodge();
	}
}
