/*
 * Fills one store entry from store data. SetData keeps the owning store and data, clones the item
 * display, and shows the on-sale flag, cost, amount and tinted name. It picks the currency sprite
 * from the store's static type, and for the normal store also from the cost type, then sets the
 * sold-out overlay. A click on an entry that is not sold out plays a confirm sound and hands the
 * data to the store, with SetSoldOut as the callback.
 */
using UnityEngine;

public class CSInterfaceStoreItem : MonoBehaviour 
{
	[SerializeField] private GameObject m_ItemPrefab;
	[SerializeField] private GameObject m_ItemObjectAttach;
	public GameObject m_OnSaleIcon;
	public GameObject m_SoldOut;
	public UISprite m_CoinIcon;
	public UILabel m_ItemName;
	[SerializeField] private UILabel m_Amount;
	public UILabel m_Cost;

	private CSItemObject m_ItemObject;
	private CSInterfaceStore m_InterfaceStore;
	private CSStoreData m_Data;

	private string m_NameColor;

	private void Awake()
	{
		// Keeps the label's editor color as a BBCode prefix and turns the label white, so SetData
		// can wrap each name in that color tag, closed by [-].
		m_NameColor = CSColor.GetBBCode(m_ItemName.color);
		m_ItemName.color = Color.white;
	}

	public void SetData(CSInterfaceStore InterfaceStore,CSStoreData Data)
	{
		m_InterfaceStore = InterfaceStore;
		m_Data = Data;
		m_OnSaleIcon.gameObject.SetActive(m_Data.m_IsOnSale);
        m_Cost.text = m_Data.m_Cost.ToString();

		m_ItemObject = CSItemObject.CloneAndSetObject(m_ItemObject,m_ItemPrefab,m_ItemObjectAttach);

		CSDatabase.BaseInfo info = m_ItemObject.SetData(m_Data.m_ItemID, m_Data.m_ItemAmount);

		if (m_Data.m_ItemAmount > 0)
		{
			m_Amount.text = "x" + m_Data.m_ItemAmount.ToString();
        }
		else
		{
			m_Amount.text = string.Empty;
		}

		m_ItemName.text = m_NameColor + info.m_name + "[-]";

		if (CSInterfaceStore.s_StoreType == StoreType.Normal)
		{

			if (m_Data.m_CostType == 0)
			{
				m_CoinIcon.spriteName = "UI_Icon_Coin";
			}
			else
			{
				m_CoinIcon.spriteName = "UI_Icon_Cash";
			}
		}
		else
		{
			if (CSInterfaceStore.s_StoreType == StoreType.PVP)
			{
				m_CoinIcon.spriteName = "UI_Icon_PVPC";
			}
			else if (CSInterfaceStore.s_StoreType == StoreType.Elite)
			{
				m_CoinIcon.spriteName = "UI_Icon_Elite";
			}
		}

		if (m_Data.m_IsSoldOut)
		{
			SetSoldOut();
		}
		else
		{
			m_SoldOut.SetActive(false);
		}
	}

	public void OnClick()
	{
		if (m_SoldOut.activeSelf == false)
		{
			CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);
			m_InterfaceStore.ClickItem(m_Data, SetSoldOut);
		}
    }

	public void SetSoldOut()
	{
		m_SoldOut.SetActive(true);
    }	
}
