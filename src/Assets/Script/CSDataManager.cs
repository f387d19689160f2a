/*
 * Keeps up to five remembered login accounts in PlayerPrefs, loads icon atlases, and binds the
 * current account to another account through a login server. Awake reads the keys Account_0 to
 * Account_4 into m_Account, and LoginAccountRecord names the current account. SetAccount,
 * RemoveAccount and SetAccountServerId change that list and rewrite the matching keys, while the
 * current-account getters look up m_LoginAccount and fall back to defaults. A binding reply flows
 * from POST through BindingResult to ShowBindingResult, which on success swaps the current account
 * for the bound one and calls the stored callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class CSDataManager: MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the most recently awakened manager is the one returned.
	/// </summary>
	static CSDataManager	_instance;
	public static CSDataManager	s_instance	{ get { return _instance; } }
	
	public static string CS_ShowStory = "IsShowStory";
	
	//account
	string							m_LoginAccount;
	/// <summary>
	/// Holds CSAccount entries in insertion order, at most kMaxAccRecord of them; after any
	/// rewrite, the entry at index i is stored under the key "Account_"+i.
	/// </summary>
	ArrayList						m_Account							= new ArrayList();
	
	//sdk login
	public int		m_SDKLoginType;
	public string	m_SDKLoginAccount;
	
	const int					kMaxAccRecord					= 5;
	
	/// <summary>
	/// Filled asynchronously by the InitAtlas callbacks under the keys Item, Equip, Supply and
	/// Assassin, so GetAtlas returns null until the matching prefab has loaded.
	/// </summary>
	Dictionary<string, UIAtlas> m_Atlas							= new Dictionary<string, UIAtlas>();	
	
	//binding
	string 				m_BindingAccount;
	/// <summary>
	/// These fields keep the pending request from Binding until ShowBindingResult runs after the
	/// coroutine finishes.
	/// </summary>
	string				m_BindingPassword;
	int					m_BindingType;
	System.Action<int>	m_BindingCB;
	
	void Awake()
	{
		_instance = this;
		
		m_LoginAccount = PlayerPrefs.GetString("LoginAccountRecord"); 
		for(int i=0;i<kMaxAccRecord;i++)
		{
			string key 		= "Account_"+i;
			if( PlayerPrefs.HasKey(key)) 
			{
				string data = PlayerPrefs.GetString(key);
				// A stored record such as "a%40b,pw,2,3,Tom" yields account "a@b", password "pw",
				// type 2, network 3 and name Tom.
				string[] result = data.Split(new string[]{","},System.StringSplitOptions.None); 
				
				CSAccount acc = new CSAccount();
				acc.m_Key		= key;
				// With fewer than three fields the entry becomes a placeholder with type 99999,
				// the same value GetCurrentType returns when no account matches.
				if(result.Length<3)
				{
					Debug.Log(key+" Data field is not enought");
					acc.m_Account = "Ivalid Account "+i;
					acc.m_Password= string.Empty;
					acc.m_Type	  = 99999;
				}
				else
				{
					acc.m_Account 	= System.Uri.UnescapeDataString(result[0]);
					acc.m_Password 	= System.Uri.UnescapeDataString(result[1]);
					// int.Parse throws on a non-numeric type field, which ends Awake before later
					// keys are read.
					acc.m_Type		= int.Parse(result[2]);
				}
				
				// A non-numeric fourth field falls back to network 1; if the field is absent,
				// m_NetworkId keeps its CSAccount default.
				if( result.Length>3 && !int.TryParse(result[3],out acc.m_NetworkId) )
					acc.m_NetworkId 	= 1;
				if ( result.Length>4)
					acc.m_Name		= result[4];
				m_Account.Add(acc);
			}
		}		
	}
	
	public void	InitAtlas()
	{
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("PicPrefab_Item", "Prefab",true, LoadPicPrefab_ItemOK, null);
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("PicPrefab_Equip", "Prefab",true, LoadPicPrefab_EquipOK, null);
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("PicPrefab_Supply", "Prefab",true, LoadPicPrefab_SupplyOK, null);
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("PicPrefab_Assassin", "Prefab",true, LoadPicPrefab_AssassinOK, null);
	}
	
	void LoadPicPrefab_ItemOK(GameObject GO)
	{
		SetAtlas(GO,"Item");
	}
	void LoadPicPrefab_EquipOK(GameObject GO)
	{
		SetAtlas(GO,"Equip");
	}
	void LoadPicPrefab_SupplyOK(GameObject GO)
	{
		SetAtlas(GO,"Supply");
	}
	void LoadPicPrefab_AssassinOK(GameObject GO)
	{
		SetAtlas(GO,"Assassin");
	}
	public void SetAtlasShaderMode(int Mode)
	{
	}
	
	void SetAtlas(GameObject GO,string Pos)
	{
		UISprite spr = GO.GetComponentInChildren<UISprite>();
		
		// Dictionary.Add throws if the key already exists, so each load callback must run only
		// once per manager; the prefab instance is destroyed once its atlas reference has been
		// taken.
		m_Atlas.Add(Pos,spr.atlas);
		Destroy(GO);
	}
	
	public UIAtlas GetAtlas(string Key)
	{
		if(m_Atlas.ContainsKey(Key))
			return m_Atlas[Key];
		else
			return null;
	}
	public Dictionary<string, UIAtlas> GetAllAtlas ()
	{
		return m_Atlas;
	}
	
	public ArrayList GetAllAccount()
	{
		return m_Account;
	}
	public CSAccount GetAccount(string Account)
	{
		foreach(CSAccount it in m_Account)
		{
			if(it.m_Account==Account)
				return it;
		}
		return null;
	}
	
	public void	SetCurrentAccount(string Account)
	{
		m_LoginAccount = Account;
		PlayerPrefs.SetString("LoginAccountRecord",Account);
		PlayerPrefs.Save();
	}
	
	public string	GetCurrentAccount()
	{
		return m_LoginAccount;
	}
	
	public CSNetwork	GetCurrentNetwork()
	{
		int id = GetCurrentNetworkId();
		return CSDatabase.instance.GetNetworkInfoDataByID(id);
	}
	
	public string		GetCurrentNetworkName()
	{
		CSNetwork network = GetCurrentNetwork();
		if(network!=null)
			return network.m_Name;
		else
			return "None";
	}
	public int		GetCurrentNetworkId()
	{
		// Uses the stored network of the current account; with no match it uses the database's
		// recommended network, or 1 if there is none.
		CSAccount acc = GetAccount(m_LoginAccount);
		if(acc!=null)
			return acc.m_NetworkId;
		else
		{
			CSNetwork network = CSDatabase.instance.GetRecommendNetwork();
			if(network!=null)
				return network.m_ID;
			else
				return 1;
		}
	}
	
	public int		GetCurrentType()
	{
		CSAccount acc = GetAccount(m_LoginAccount);
		if(acc!=null)
			return acc.m_Type;
		else
			return 99999;
	}
	
	public string	GetCurrentPassword()
	{
		CSAccount acc = GetAccount(m_LoginAccount);
		if(acc!=null)
			return acc.m_Password;
		else
			return string.Empty;
	}
	
	public void		RemoveAccount(string Account)
	{
		CSAccount acc = null;
		int index = 0;
		// Every stored account key is deleted during the search, so no key from the longer list is
		// left behind after the rewrite below.
		for(int i=0;i<m_Account.Count;i++)
		{
			acc = m_Account[i] as CSAccount;
			if(acc.m_Account==Account)
			{
				index = i;
			}
			PlayerPrefs.DeleteKey(acc.m_Key);
		}
		m_Account.RemoveAt(index);
		if(m_Account.Count==0)
		{
			m_LoginAccount = string.Empty;
			PlayerPrefs.DeleteKey("LoginAccountRecord");
		}
		else
		{
			// Survivors are stored again under compact keys; for example, removing entry 1 of 3
			// moves the old Account_2 data to Account_1.
			for(int i=0;i<m_Account.Count;i++)
			{
				acc = m_Account[i] as CSAccount;
				acc.m_Key = "Account_"+i;
				string data = ProduceAccountDataString(acc.m_Account,acc.m_Password,acc.m_Type,acc.m_NetworkId,acc.m_Name);
				PlayerPrefs.SetString(acc.m_Key,data);
				Debug.Log("Override "+acc.m_Key);
			}
			// The last remaining entry becomes the current account.
			acc = m_Account[m_Account.Count-1] as CSAccount;
			m_LoginAccount = acc.m_Account;
			PlayerPrefs.SetString("LoginAccountRecord",acc.m_Account);
		}
		PlayerPrefs.Save();
	}
	
	string	ProduceAccountDataString(string Account,string Password,int Type,int NetworkId,string Name)
	{
		// Account and password are URI-escaped so that a comma inside them cannot split the
		// record; type, network id and name are written as they are.
		return string.Format("{0},{1},{2},{3},{4}",System.Uri.EscapeDataString(Account),System.Uri.EscapeDataString(Password),Type,NetworkId,Name);
	}	
	public	void	SetAccount(string Account,string Password,int Type,int NetworkId)
	{
		m_LoginAccount = Account;
		PlayerPrefs.SetString("LoginAccountRecord",Account);
		
		CSAccount findAcc = null;
		foreach(CSAccount it in m_Account)
		{
			if(it.m_Account==Account)
			{
				findAcc = it;
				// An existing entry keeps its stored network id, so the NetworkId argument only
				// applies to new entries.
				NetworkId = it.m_NetworkId;//use Server select
				break;
			}
		}
		
		if(findAcc!=null)
		{
			findAcc.m_Password = Password;
			findAcc.m_Type	= Type;
			
			string data = ProduceAccountDataString(Account,Password,Type,findAcc.m_NetworkId,findAcc.m_Name);
			PlayerPrefs.SetString(findAcc.m_Key,data);
		}
		else
		{
			// When the list is full, entry 0 is dropped and the other four move down to
			// Account_0..3; the new entry then takes Account_4 and overwrites its old data.
			if(m_Account.Count==kMaxAccRecord)
			{
				m_Account.RemoveAt(0);
				for(int i=0;i<m_Account.Count;i++)
				{
					CSAccount acc = m_Account[i] as CSAccount;
					acc.m_Key = "Account_"+i;
					string accData = ProduceAccountDataString(acc.m_Account,acc.m_Password,acc.m_Type,acc.m_NetworkId,acc.m_Name);
					PlayerPrefs.SetString(acc.m_Key,accData);
				}
			}
			CSAccount newAcc = new CSAccount();
			newAcc.m_Key		= "Account_"+m_Account.Count;
			newAcc.m_Account 	= Account;
			newAcc.m_Password	= Password;
			newAcc.m_Type		= Type;
			newAcc.m_NetworkId	= NetworkId;
			m_Account.Add(newAcc);
			
			string data = ProduceAccountDataString(Account,Password,Type,newAcc.m_NetworkId,newAcc.m_Name);
			PlayerPrefs.SetString(newAcc.m_Key,data);
		}
		PlayerPrefs.Save();
	}
	
	public void	SetAccountServerId(int networkId)
	{
		foreach(CSAccount it in m_Account)
		{
			if(it.m_Account==m_LoginAccount)
			{
				// An unchanged id skips the write, and if no entry matches the current account
				// nothing is stored.
				if(it.m_NetworkId==networkId)
					break;
				it.m_NetworkId = networkId;
				string data = ProduceAccountDataString(it.m_Account,it.m_Password,it.m_Type,networkId,it.m_Name);
				PlayerPrefs.SetString(it.m_Key,data);
				Debug.Log("Override "+it.m_Key);
				PlayerPrefs.Save();
				return;
			}
		}
	}
	
	public void	Binding_Community(int Type, System.Action<int> BindingCB)
	{
		m_BindingCB = BindingCB;
	}
	
	public void	Binding(string Account,string Password,int Type, System.Action<int> BindingCB)
	{
		CSMessageWaitServer.s_instance.SetVisible(true);
		m_BindingAccount 	= Account;
		m_BindingPassword   = Password;
		m_BindingType		= Type;
		m_BindingCB			= BindingCB;
		// Without a connection no request is sent, and ShowBindingResult is called directly with
		// code 0.
		if(!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			ShowBindingResult(0);
			return;
		}
		
		WWWForm form = new WWWForm();
		// The fast_ fields identify the current account and the binding_ fields identify the
		// target account.
		form.AddField("fast_acc",m_LoginAccount);
		form.AddField("fast_pwd",GetCurrentPassword());
		
		form.AddField("binding_acc",m_BindingAccount);
		form.AddField("binding_pwd",m_BindingPassword);
		form.AddField("binding_type",m_BindingType);
		
		string url = "http://"+CSNetworkManager.s_NowNetwork.m_IP+"/BALoginServer/Login/FastAccBinding";
		StartCoroutine(POST(url,form,BindingResult));	
	}
	
	void	BindingResult(string result)
	{	
		print(result);
		Debug.Log("BindingResult"+MiniJSON.jsonEncode(result));
		Hashtable table	= MiniJSON.jsonDecode(result) as Hashtable;
		// The value 1999 remains when the reply does not decode to a JSON table, which includes
		// the error text that POST passes on a failed request.
		int error = 1999;
		if(table!=null)
	    	int.TryParse(table["res"].ToString(), out error);
        ShowBindingResult(error);
	}
	
	void ShowBindingResult(int error)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);	
		
		if(error==0)//success
		{
			// The network id is read before RemoveAccount because removal changes m_LoginAccount,
			// which this lookup depends on.
			int networkId = GetCurrentNetworkId();
			RemoveAccount(m_LoginAccount);
			SetAccount(m_BindingAccount,m_BindingPassword,m_BindingType,networkId);
			m_LoginAccount = m_BindingAccount;
			PlayerPrefs.SetString("LoginAccountRecord",m_BindingAccount);
			PlayerPrefs.Save();
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("BindingSuccess"), 3f);
		}
		else
		{
			if(error==999)//mf account bind
			{
				CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("FaceBook ID นี้ใช้ผูกบัญชีแล้ว \n กรุณา Log Out จาก FaceBook App ของคุณ \n แล้วกดผูก ID อีกครั้ง"), 3f);
			}
			else
			{
				CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Binding_"+error), 3f);
			}
		}
		
		// The callback receives the same code that chose the message, with 0 meaning success.
		if(m_BindingCB!=null)
			m_BindingCB(error);
	}
	
	IEnumerator POST(string url,WWWForm form,System.Action<string> resultHandler) 
    {
        WWW www = new WWW(url, form);
        yield return www;
		// On a failed request the handler receives the error text instead of the body, so handlers
		// must cope with input that is not JSON.
		if (!string.IsNullOrEmpty(www.error))
		{
			if(resultHandler!=null)
				resultHandler(www.error);
		}
		else
        {
			if(resultHandler!=null)
            	resultHandler(www.text);
        }
    }
	
	public void SaveShowStory(int Value)
	{
		SaveIntValue(CS_ShowStory,Value);
	}
	public bool GetShowStory()
	{
		// A missing key is first saved as 1, so the story is shown by default.
		if(!PlayerPrefs.HasKey(CS_ShowStory))
		{
			SaveShowStory(1);
		}
		// Any stored value other than 1 counts as false.
		if(GetIntValue(CS_ShowStory)==1)
		{
			return true;
		}
		return false;
	}
	
	public void SaveIntValue(string Type, int Value)
	{
		PlayerPrefs.SetInt(Type,Value);
		PlayerPrefs.Save();
	}
	
	public int GetIntValue(string Type)
	{
		// An absent key reads as 1, which matches the default saved by GetShowStory.
		if(!PlayerPrefs.HasKey(Type))
			return 1;
		return PlayerPrefs.GetInt(Type);
	}
}
