/*
 * Runs the lottery screen. Start picks the opening tab and Init loads the draw list from the
 * server when needed. GetItemFinish then refreshes the tab buttons and panels, and one second
 * later HideLoading shows the chosen panel. Tabs map to m_Panel and m_Button by LotteryType minus
 * one, so Normal is index 0 and Cosplay is index 3. Lottery checks the free-draw rules and the
 * currency, stores the request in m_Type, m_Times, m_IsFree and m_InterfaceLotteryItem, then sends
 * StartGachaC2S. StartGachaResult, subscribed only while the screen is enabled, reads those fields
 * to deduct coins, update CSDataCenter and show the rewards.
 */
using System;
using System.Collections;
using UnityEngine;

public class CSInterfaceLottery : MonoBehaviour
{
	/// <summary>
	/// Publishes this object through s_instance; a second instance would overwrite the reference.
	/// </summary>
	private void Awake()
	{
		CSInterfaceLottery.s_instance = this;
	}

	private void OnDestroy()
	{
		CSInterfaceLottery.s_instance = null;
		// When the app is not quitting, this switches music, reports the lottery interaction and
		// hides the message item.
		if (!CSGameApplication.isQuitting)
		{
			CSAudioManager.m_AudioManager.ChangeMusic(5, true);
			// m_IsUse is 0 unless a draw reply succeeded on this screen, in which case
			// StartGachaResult set it to 1.
			CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.Lottery, this.m_IsUse, CSRoleInteractiveLoc.Null);
			CSMessageItem.s_instance.OnMessageHide();
		}
	}

	private void OnEnable()
	{
		// The handler is attached only while enabled, so a reply that arrives while the screen is
		// disabled is not handled here.
		StartGachaS2C.onRespond += new Action<int, CSRespondData.StartGachaResult>(this.StartGachaResult);
	}

	private void OnDisable()
	{
		// A new delegate for the same method and target compares equal, so this removes the one
		// added in OnEnable; without it the screen would stay subscribed.
		StartGachaS2C.onRespond -= new Action<int, CSRespondData.StartGachaResult>(this.StartGachaResult);
	}

	private void Start()
	{
		CSInterfaceBasicInfo.s_instance.OnBasicDisplay(BASICINFO.ALL_RETURN);
		CSCharManager.instance.SetRoleLightActive(ROLE_LIGHT.NULL);
		CSAudioManager.m_AudioManager.ChangeMusic(6, true);
		// Every panel starts hidden, and HideLoading later shows exactly one of them.
		foreach (CSInterfaceLotteryBase csinterfaceLotteryBase in this.m_Panel)
		{
			csinterfaceLotteryBase.Hide();
		}
		// s_LotteryType is a one-shot request: it is consumed and reset to None, so the next visit
		// opens on Normal unless it is set again.
		if (CSInterfaceLottery.s_LotteryType != CSInterfaceLottery.LotteryType.None)
		{
			this.m_NowType = CSInterfaceLottery.s_LotteryType;
			CSInterfaceLottery.s_LotteryType = CSInterfaceLottery.LotteryType.None;
		}
		else
		{
			this.m_NowType = CSInterfaceLottery.LotteryType.Normal;
		}
		this.Init();
	}

	/// <summary>
	/// Sets TestOP, which makes each later GetItemFinish with a pending refresh swap GachaType
	/// between 1 and 2.
	/// </summary>
	public void TestRe()
	{
		this.TestOP = true;
	}

	public void Init()
	{
		// Fetches from the server when a Normal refresh is pending or nothing is cached; otherwise
		// it reuses m_LotteryItemArray. Both paths end in GetItemFinish.
		if (CSInterfaceLottery.LotteryReNewType == CSInterfaceLottery.LotteryType.Normal || CSDataCenter.s_instance.m_LotteryItemArray.Count == 0)
		{
			Debug.Log("更新轉蛋");
			CSDataCenter.s_instance.GetLotteryItemFromServer(new Action(this.GetItemFinish));
		}
		else
		{
			this.GetItemFinish();
		}
	}

	public void GetItemFinish()
	{
		// Any LotteryReNewType above None means a refresh is pending. It is set back to None at
		// the end of this block, so the refresh runs only once.
		if (CSInterfaceLottery.LotteryReNewType > 0)
		{
			if (this.TestOP)
			{
				// Only values 1 and 2 are swapped; any other GachaType is left unchanged.
				if (CSDataCenter.GachaType == 1)
				{
					CSDataCenter.GachaType = 2;
				}
				else if (CSDataCenter.GachaType == 2)
				{
					CSDataCenter.GachaType = 1;
				}
			}
			Debug.Log("更新轉蛋資料，GachaType = " + CSDataCenter.GachaType);
			foreach (GameObject gameObject in this.m_ItemDetial)
			{
				gameObject.SetActive(false);
			}
			Debug.Log("更新按鈕");
			foreach (CSInterfaceLotteryButton csinterfaceLotteryButton in this.m_LotteryButton)
			{
				csinterfaceLotteryButton.RefreshButton();
			}
			// Clears the cached event image for the pending type, at index type minus one; for
			// example, Virtual (2) clears slot 1.
			CSDataCenter.s_instance.m_GachaEventImage[(int)CSInterfaceLottery.LotteryReNewType - 1] = null;
			// A panel is swapped only when the Choice (index 2) or Cosplay (index 3) panel is
			// already open: GachaType 1 selects Choice and 2 selects Cosplay.
			if (this.m_Panel[3].gameObject.activeSelf || this.m_Panel[2].gameObject.activeSelf)
			{
				if (CSDataCenter.GachaType == 1)
				{
					this.m_NowType = CSInterfaceLottery.LotteryType.Choice;
					this.m_Panel[3].Hide();
					this.m_Panel[2].Show();
					Debug.Log("更新介面精選");
				}
				else if (CSDataCenter.GachaType == 2)
				{
					this.m_NowType = CSInterfaceLottery.LotteryType.Cosplay;
					this.m_Panel[2].Hide();
					this.m_Panel[3].Show();
					Debug.Log("更新介面COS");
				}
			}
			CSInterfaceLottery.LotteryReNewType = 0;
		}
		// Invoke finds HideLoading by its name, so renaming that method breaks this call. The
		// one-second delay applies to both the server path and the cached path.
		base.Invoke("HideLoading", 1f);
	}

	private void HideLoading()
	{
		this.Show(this.m_NowType);
		CSInterfaceBattleLoading.s_instance.SetVisible(false, null, false);
	}

	/// <summary>
	/// Hides all panels and shows the one at index Type minus one. It then disables only that tab's
	/// button, so the active tab cannot be clicked again; Choice (3), for example, shows m_Panel[2]
	/// and disables m_Button[2]. Type must not be None.
	/// </summary>
	private void Show(CSInterfaceLottery.LotteryType Type)
	{
		this.m_NowType = Type;
		foreach (CSInterfaceLotteryBase csinterfaceLotteryBase in this.m_Panel)
		{
			csinterfaceLotteryBase.Hide();
		}
		this.m_Panel[(int)(this.m_NowType - CSInterfaceLottery.LotteryType.Normal)].Show();
		foreach (UIButton uibutton in this.m_Button)
		{
			// Every tab is re-enabled first, so the previously active tab becomes clickable again.
			uibutton.enabled = true;
			uibutton.SetState(UIButtonColor.State.Normal, true);
		}
		this.m_Button[(int)(this.m_NowType - CSInterfaceLottery.LotteryType.Normal)].enabled = false;
		this.m_Button[(int)(this.m_NowType - CSInterfaceLottery.LotteryType.Normal)].SetState(UIButtonColor.State.Disabled, true);
		foreach (CSInterfaceLotteryButton csinterfaceLotteryButton in this.m_LotteryButton)
		{
			csinterfaceLotteryButton.FixSize();
		}
	}

	/// <summary>
	/// Each Click handler ignores a click on the tab that is already active. The Virtual, Choice
	/// and Cosplay handlers also report the click to the tutorial.
	/// </summary>
	public void Click_Normal()
	{
		if (this.m_NowType != CSInterfaceLottery.LotteryType.Normal)
		{
			this.Show(CSInterfaceLottery.LotteryType.Normal);
		}
	}

	public void Click_Virtual()
	{
		CSTutorialManager.Instance.Click(float.MaxValue);
		if (this.m_NowType != CSInterfaceLottery.LotteryType.Virtual)
		{
			this.Show(CSInterfaceLottery.LotteryType.Virtual);
		}
	}

	public void Click_Choice()
	{
		CSTutorialManager.Instance.Click(float.MaxValue);
		if (this.m_NowType != CSInterfaceLottery.LotteryType.Choice)
		{
			this.Show(CSInterfaceLottery.LotteryType.Choice);
		}
	}

	public void Click_Cosplay()
	{
		CSTutorialManager.Instance.Click(float.MaxValue);
		if (this.m_NowType != CSInterfaceLottery.LotteryType.Cosplay)
		{
			this.Show(CSInterfaceLottery.LotteryType.Cosplay);
		}
	}

	/// <summary>
	/// Validates and sends one draw request. Counts and timestamps are copied into locals so that
	/// the offline reply can carry the post-draw values without touching CSDataCenter;
	/// StartGachaResult later updates CSDataCenter from the reply. The method returns without
	/// sending when coins are short or when Type is not one of the four draw types.
	/// </summary>
	public void Lottery(CSInterfaceLottery.LotteryType Type, CSInterfaceLottery.LotteryTimes Times, CSDatabase.CSCostData CostData, CSInterfaceLotteryItem InterfaceLotteryItem)
	{
		this.m_Type = Type;
		this.m_Times = Times;
		this.m_CostData = CostData;
		this.m_InterfaceLotteryItem = InterfaceLotteryItem;
		// m_IsFree is reset on every call, so a previous free draw never carries over.
		this.m_IsFree = false;
		Hashtable hash = new Hashtable();
		int lotteryTimes_Normal = CSDataCenter.s_instance.m_LotteryTimes_Normal;
		int lotteryTimes_Virtual = CSDataCenter.s_instance.m_LotteryTimes_Virtual;
		int lotteryAccTimes_Choice = CSDataCenter.s_instance.m_LotteryAccTimes_Choice;
		int lotteryAccTimes_Cosplay = CSDataCenter.s_instance.m_LotteryAccTimes_Cosplay;
		long lotteryTime_Normal = CSDataCenter.s_instance.m_LotteryTime_Normal;
		long lotteryTime_Virtual = CSDataCenter.s_instance.m_LotteryTime_Virtual;
		int cost = this.m_CostData.m_Cost;
		switch (Type)
		{
		case CSInterfaceLottery.LotteryType.Normal:
			// A Normal single draw is free only if free draws are enabled, at least one free count
			// remains and GetLotteryFreeTime has reached 0 or below. The tutorial click fires for
			// any single draw while free draws are enabled.
			if (CSDataCenter.s_instance.m_LotteryWithFree && this.m_Times == CSInterfaceLottery.LotteryTimes.One)
			{
				if (CSDataCenter.s_instance.m_LotteryTimes_Normal > 0 && CSDataCenter.s_instance.GetLotteryFreeTime(CSInterfaceLottery.LotteryType.Normal) <= 0L)
				{
					this.m_IsFree = true;
				}
				CSTutorialManager.Instance.Click(0f);
			}
			if (!this.m_IsFree)
			{
				// Paid Normal draws use Coin_General. For example, 100 coins against a cost of 150
				// gives -50, so a localized message appears and nothing is sent.
				if (CSDataCenter.m_PKHallRoad.Coin_General - this.m_CostData.m_Cost < 0)
				{
					CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough Money"), 3f);
					return;
				}
			}
			else
			{
				// A free draw in local values: one fewer remaining count (3 becomes 2), the
				// timestamp set to now and a cost of 0.
				lotteryTimes_Normal--;
				lotteryTime_Normal = CSDataCenter.s_instance.GetNowTime();
				cost = 0;
			}
			break;
		case CSInterfaceLottery.LotteryType.Virtual:
			if (CSDataCenter.s_instance.m_LotteryWithFree && this.m_Times == CSInterfaceLottery.LotteryTimes.One)
			{
				// A Virtual free draw depends only on the free time, not on a remaining count.
				if (CSDataCenter.s_instance.GetLotteryFreeTime(CSInterfaceLottery.LotteryType.Virtual) <= 0L)
				{
					this.m_IsFree = true;
				}
				CSTutorialManager.Instance.Click(0f);
			}
			if (!this.m_IsFree)
			{
				// When Coin_Virtual is short, s_Load_Ask_IAP is opened instead of a message.
				if (CSDataCenter.m_PKHallRoad.Coin_Virtual - this.m_CostData.m_Cost < 0)
				{
					CSUIsManager.s_Load_Ask_IAP(null);
					return;
				}
			}
			else
			{
				lotteryTime_Virtual = CSDataCenter.s_instance.GetNowTime();
				cost = 0;
			}
			break;
		// Choice and Cosplay are never free and always check Coin_Virtual; the local accumulated
		// count rises by one for the offline reply.
		case CSInterfaceLottery.LotteryType.Choice:
			if (CSDataCenter.m_PKHallRoad.Coin_Virtual - this.m_CostData.m_Cost < 0)
			{
				CSUIsManager.s_Load_Ask_IAP(null);
				return;
			}
			this.m_IsFree = false;
			lotteryAccTimes_Choice++;
			break;
		case CSInterfaceLottery.LotteryType.Cosplay:
			if (CSDataCenter.m_PKHallRoad.Coin_Virtual - this.m_CostData.m_Cost < 0)
			{
				CSUIsManager.s_Load_Ask_IAP(null);
				return;
			}
			this.m_IsFree = false;
			lotteryAccTimes_Cosplay++;
			break;
		default:
			return;
		}
		// The wait indicator stays up until StartGachaResult hides it.
		CSMessageWaitServer.s_instance.SetVisible(true);
		// Without a connection, a reply table shaped like the server's is built here and sent
		// along with the request; with a connection, hash is null.
		if (!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			ArrayList rewards = this.NewReward(Type, this.m_Times);
			ArrayList rewardList = new ArrayList();
			foreach (CSDatabase.RewardInfo rewardInfo in rewards)
			{
				Hashtable hashtable = new Hashtable();
				// The reward list uses the original id and amount when m_OriginalId is non-empty,
				// otherwise the final ones; change_reward keeps both pairs.
				if (rewardInfo.m_OriginalId != string.Empty)
				{
					hashtable.Add("id", rewardInfo.m_OriginalId);
					hashtable.Add("amount", rewardInfo.m_OriginalAmount);
				}
				else
				{
					hashtable.Add("id", rewardInfo.m_ID);
					hashtable.Add("amount", rewardInfo.m_Amount);
				}
				rewardList.Add(hashtable);
			}
			ArrayList changeRewardList = new ArrayList();
			foreach (CSDatabase.RewardInfo changeRewardInfo in rewards)
			{
				Hashtable changeHashtable = new Hashtable();
				changeHashtable.Add("id", changeRewardInfo.m_ID);
				changeHashtable.Add("amount", changeRewardInfo.m_Amount);
				changeHashtable.Add("original_id", changeRewardInfo.m_OriginalId);
				changeHashtable.Add("original_amount", changeRewardInfo.m_OriginalAmount);
				changeRewardList.Add(changeHashtable);
			}
			hash.Add("res", "0");
			hash.Add("reward", rewardList);
			hash.Add("change_reward", changeRewardList);
			hash.Add("normal_times", lotteryTimes_Normal);
			hash.Add("virtual_times", lotteryTimes_Virtual);
			hash.Add("choice_times", lotteryAccTimes_Choice);
			hash.Add("cosplay_times", lotteryAccTimes_Cosplay);
			// The two flags and server_time are multiplied by 1000; the counts and coin are sent
			// as they are.
			hash.Add("normal_flag", lotteryTime_Normal * 1000L);
			hash.Add("virtual_flag", lotteryTime_Virtual * 1000L);
			hash.Add("coin", cost);
			hash.Add("server_time", CSDataCenter.s_instance.GetNowTime() * 1000L);
		}
		else
		{
			hash = null;
		}
		// The third argument marks the draw as free (1) or paid (0).
		if (!this.m_IsFree)
		{
			StartGachaC2S.Send((int)Type, (int)this.m_Times, 0, hash);
			return;
		}
		StartGachaC2S.Send((int)Type, (int)this.m_Times, 1, hash);
	}

	/// <summary>
	/// Handles a draw reply using the m_Type, m_Times and m_IsFree stored by the last Lottery call.
	/// On a nonzero error it shows the localized text keyed StartGacha_ plus the code, ends the
	/// tutorial and changes nothing else.
	/// </summary>
	private void StartGachaResult(int error, CSRespondData.StartGachaResult result)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		if (error != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("StartGacha_" + error), 3f);
			CSTutorialManager.Instance.TutorialEnd(true);
			return;
		}
		this.m_IsUse = 1;
		if (this.m_Type == CSInterfaceLottery.LotteryType.Normal)
		{
			// Deducts the coin amount from the reply, not the cost computed in Lottery.
			CSDataCenter.m_PKHallRoad.Coin_General -= result.coin;
		}
		else if (this.m_Type == CSInterfaceLottery.LotteryType.Virtual)
		{
			CSDataCenter.m_PKHallRoad.Coin_Virtual -= result.coin;
			// Only paid draws are logged as purchases, keyed by enum names such as
			// StartGacha_Virtual_Ten.
			if (CSTalkingData.s_instance != null && !this.m_IsFree)
			{
				CSTalkingData.s_instance.OnPurchase("StartGacha_" + this.m_Type.ToString() + "_" + this.m_Times.ToString(), result.coin, 1);
			}
		}
		else if (this.m_Type == CSInterfaceLottery.LotteryType.Choice)
		{
			CSDataCenter.m_PKHallRoad.Coin_Virtual -= result.coin;
			if (CSTalkingData.s_instance != null && !this.m_IsFree)
			{
				CSTalkingData.s_instance.OnPurchase("StartGacha_" + this.m_Type.ToString() + "_" + this.m_Times.ToString(), result.coin, 1);
			}
			CSDataCenter.s_instance.m_LotteryAccTimes_Choice++;
		}
		else if (this.m_Type == CSInterfaceLottery.LotteryType.Cosplay)
		{
			CSDataCenter.m_PKHallRoad.Coin_Virtual -= result.coin;
			if (CSTalkingData.s_instance != null && !this.m_IsFree)
			{
				CSTalkingData.s_instance.OnPurchase("StartGacha_" + this.m_Type.ToString() + "_" + this.m_Times.ToString(), result.coin, 1);
			}
			CSDataCenter.s_instance.m_LotteryAccTimes_Cosplay++;
		}
		// The server's counters and flags are applied after the coin deduction, and ServerTime
		// then takes the reply's time.
		CSDataCenter.s_instance.UpdateGacha(result.cosplay_times, result.choice_times, result.normal_times, result.normal_flag, result.virtual_times, result.virtual_flag);
		CSDataCenter.m_PKHallRoad.ServerTime = result.server_time;
		ArrayList arrayList = new ArrayList();
		// Rewards become RewardInfo entries in reply order and are shown against the stored item;
		// every panel then refreshes once.
		for (int i = 0; i < result.reward.Count; i++)
		{
			CSRespondData.Reward reward = result.reward[i];
			arrayList.Add(CSDatabase.NewRewardInfo(reward.id, reward.amount, reward.original_id, reward.original_amount));
		}
		this.m_MessageItem.ShowItemPanel(this.m_Type, this.m_Times, arrayList, this.m_InterfaceLotteryItem);
		foreach (CSInterfaceLotteryBase csinterfaceLotteryBase in this.m_Panel)
		{
			csinterfaceLotteryBase.UpdateOnce();
		}
	}

	/// <summary>
	/// Builds rewards for the offline path. Normal and Virtual give fixed lists: 1 entry for One
	/// and 10 for Ten. A Normal single draw yields a fragment whose amount is the equipment's
	/// m_ToFragmentAmount, with that equipment as the original id and amount 1. Choice and Cosplay
	/// pick one random entry of m_LotteryItemArray, because an integer Random.Range excludes its
	/// upper bound; the array must not be empty. Any other type gives an empty list.
	/// </summary>
	private ArrayList NewReward(CSInterfaceLottery.LotteryType Type, CSInterfaceLottery.LotteryTimes Times)
	{
		ArrayList arrayList = new ArrayList();
		switch (Type)
		{
		case CSInterfaceLottery.LotteryType.Normal:
			if (Times != CSInterfaceLottery.LotteryTimes.One)
			{
				if (Times == CSInterfaceLottery.LotteryTimes.Ten)
				{
					arrayList.Add(CSDatabase.NewRewardInfo("0201001", 1, string.Empty, 0));
					arrayList.Add(CSDatabase.NewRewardInfo("0105008", 1, string.Empty, 0));
					arrayList.Add(CSDatabase.NewRewardInfo("0201003", 1, string.Empty, 0));
					arrayList.Add(CSDatabase.NewRewardInfo("0201004", 1, string.Empty, 0));
					arrayList.Add(CSDatabase.NewRewardInfo("0201005", 1, string.Empty, 0));
					arrayList.Add(CSDatabase.NewRewardInfo("0201006", 1, string.Empty, 0));
					CSDatabase.FragmentInfo tenFragmentInfo = CSDatabase.instance.GetFragmentInfoById("0505007");
					CSDatabase.InventoryInfo tenInventoryInfo = CSDatabase.instance.GetInventoryInfoById(tenFragmentInfo.m_correspondingEquipment);
					arrayList.Add(CSDatabase.NewRewardInfo(tenFragmentInfo.m_id, tenInventoryInfo.m_ToFragmentAmount, tenInventoryInfo.m_id, 1));
					arrayList.Add(CSDatabase.NewRewardInfo("0201008", 1, string.Empty, 0));
					arrayList.Add(CSDatabase.NewRewardInfo("0201009", 1, string.Empty, 0));
					arrayList.Add(CSDatabase.NewRewardInfo("0201010", 1, string.Empty, 0));
				}
			}
			else
			{
				CSDatabase.FragmentInfo oneFragmentInfo = CSDatabase.instance.GetFragmentInfoById("0505008");
				CSDatabase.InventoryInfo oneInventoryInfo = CSDatabase.instance.GetInventoryInfoById(oneFragmentInfo.m_correspondingEquipment);
				arrayList.Add(CSDatabase.NewRewardInfo(oneFragmentInfo.m_id, oneInventoryInfo.m_ToFragmentAmount, oneInventoryInfo.m_id, 1));
			}
			break;
		case CSInterfaceLottery.LotteryType.Virtual:
			if (Times != CSInterfaceLottery.LotteryTimes.One)
			{
				if (Times == CSInterfaceLottery.LotteryTimes.Ten)
				{
					arrayList.Add(CSDatabase.NewRewardInfo("0201001", 1, string.Empty, 0));
					arrayList.Add(CSDatabase.NewRewardInfo("0103015", 1, string.Empty, 0));
					arrayList.Add(CSDatabase.NewRewardInfo("0103015", 1, string.Empty, 0));
					arrayList.Add(CSDatabase.NewRewardInfo("0103015", 1, string.Empty, 0));
					arrayList.Add(CSDatabase.NewRewardInfo("0201005", 1, string.Empty, 0));
					arrayList.Add(CSDatabase.NewRewardInfo("0201006", 1, string.Empty, 0));
					arrayList.Add(CSDatabase.NewRewardInfo("0201007", 1, string.Empty, 0));
					arrayList.Add(CSDatabase.NewRewardInfo("0201008", 1, string.Empty, 0));
					arrayList.Add(CSDatabase.NewRewardInfo("0103014", 1, string.Empty, 0));
					arrayList.Add(CSDatabase.NewRewardInfo("0103013", 1, string.Empty, 0));
				}
			}
			else
			{
				arrayList.Add(CSDatabase.NewRewardInfo("0201001", 1, string.Empty, 0));
			}
			break;
		case CSInterfaceLottery.LotteryType.Choice:
		{
			int choiceIndex = UnityEngine.Random.Range(0, CSDataCenter.s_instance.m_LotteryItemArray.Count);
			CSRespondData.LobbyData choiceData = CSDataCenter.s_instance.m_LotteryItemArray[choiceIndex] as CSRespondData.LobbyData;
			arrayList.Add(CSDatabase.NewRewardInfo(choiceData.id, choiceData.amount, string.Empty, 0));
			break;
		}
		case CSInterfaceLottery.LotteryType.Cosplay:
		{
			int cosplayIndex = UnityEngine.Random.Range(0, CSDataCenter.s_instance.m_LotteryItemArray.Count);
			CSRespondData.LobbyData cosplayData = CSDataCenter.s_instance.m_LotteryItemArray[cosplayIndex] as CSRespondData.LobbyData;
			arrayList.Add(CSDatabase.NewRewardInfo(cosplayData.id, cosplayData.amount, string.Empty, 0));
			break;
		}
		}
		return arrayList;
	}

	/// <summary>
	/// Set in Awake and cleared in OnDestroy.
	/// </summary>
	public static CSInterfaceLottery s_instance;

	/// <summary>
	/// Opening tab requested for the next Start; None means Normal.
	/// </summary>
	public static CSInterfaceLottery.LotteryType s_LotteryType;

	/// <summary>
	/// Type whose data needs a refresh; None means no refresh is pending. GetItemFinish clears it.
	/// </summary>
	public static CSInterfaceLottery.LotteryType LotteryReNewType;

	[SerializeField]
	private CSInterfaceLotteryMessageItem m_MessageItem;

	/// <summary>
	/// Ordered Normal, Virtual, Choice, Cosplay, and must hold four entries because Show and
	/// GetItemFinish index it directly.
	/// </summary>
	public CSInterfaceLotteryBase[] m_Panel;

	[SerializeField]
	private UIButton[] m_Button;

	[SerializeField]
	private CSInterfaceLotteryButton[] m_LotteryButton;

	public GameObject[] m_ItemDetial;

	private CSInterfaceLottery.LotteryType m_NowType;

	private int m_IsUse;

	private bool TestOP;

	/// <summary>
	/// m_Type through m_IsFree hold the last request, which StartGachaResult reads when the reply
	/// arrives.
	/// </summary>
	private CSInterfaceLottery.LotteryType m_Type;

	private CSInterfaceLottery.LotteryTimes m_Times;

	private CSDatabase.CSCostData m_CostData;

	private CSInterfaceLotteryItem m_InterfaceLotteryItem;

	private bool m_IsFree;

	/// <summary>
	/// Values are sent to the server as ints and, minus one, index the panel and button arrays, so
	/// the order matters.
	/// </summary>
	public enum LotteryType
	{
		None,
		Normal,
		Virtual,
		Choice,
		Cosplay
	}

	/// <summary>
	/// Each value equals its draw count and is sent to the server as an int.
	/// </summary>
	public enum LotteryTimes
	{
		One = 1,
		Ten = 10
	}
}
