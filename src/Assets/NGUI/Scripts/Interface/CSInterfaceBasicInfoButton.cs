/*
 * Backs the add buttons beside the coin and AP readouts. Start hides a button when its currency
 * cannot be topped up, and each click handler opens the matching top-up UI only when the database
 * lock check returns false.
 */
using UnityEngine;

public class CSInterfaceBasicInfoButton : MonoBehaviour
{
	enum ButtonType
	{
		COIN_G,
		COIN_V,
		AP,
	}
	[SerializeField]
	ButtonType m_Type;
    [SerializeField]
    UIButton m_Button;		

	void Start()
	{
		// COIN_G visibility follows the scene flag directly, COIN_V can only be hidden and never
		// forced visible, and AP is left as authored.
		if(m_Type == ButtonType.COIN_G)
		{
			m_Button.gameObject.SetActive(CSSceneManager.s_instance.m_IsChangeCoin);			
		}
		else if(m_Type == ButtonType.COIN_V)
		{
			if(false == CSIAPManager.instance.m_IsUseIAP)
			{
				m_Button.gameObject.SetActive(false);
			}
		} 
	}

	public void ClickAddCoinGeneral()
	{
		CSTutorialManager.Instance.Click(float.MaxValue);
		CSTutorialManager.Instance.DoTutorial(null);

		if(CSDatabase.instance.GetLockResult(CSDatabase.LockType.ExchangeCoin, true) == false)
		{
			CSUIsManager.s_LoadChildUI("InterfaceChangeCoin", null);
		}		
	}

	public void ClickAddCoinVirtual()
	{		
		if(CSDatabase.instance.GetLockResult(CSDatabase.LockType.BattleAI, true) == false)
		{
			CSUIsManager.s_Load_IAP();
		}
	}

	public void ClickAddAP()
	{
	
		if(CSDatabase.instance.GetLockResult(CSDatabase.LockType.BattleAI, true) == false)
		{
			CSMessageChooseAP.s_instance.OnMessageDisplay(null);
		}
	}
}
