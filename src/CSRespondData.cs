/*
 * Declares plain data classes, nested inside CSRespondData, that hold result data for login,
 * chapter reports, gacha, store, PvP, mail, missions, sign-in, IAP, activities, wish pool,
 * invites, elite battles, friends, buffs and ranks. None of the classes has methods; they hold
 * only public instance fields. Larger results nest smaller ones: LoginResult holds a Player, a
 * Role and lists of Score, Equip, Item and Skill, and many results reuse lists of Reward. Most
 * collection fields are created empty at construction, so they are non-null on a fresh instance,
 * while many string and object fields start null. Nothing is static, so no state is shared and no
 * call order applies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The outer class has no members of its own, so from outside each type is written as
/// CSRespondData.X.
/// </summary>
public class CSRespondData {
	#region LoginResult

	//登入結果
	public class LoginResult {
		/// <summary>
		/// player and role have no initializer and stay null until assigned, unlike the four lists
		/// below, which start empty.
		/// </summary>
		public Player player;
		public Role role;
		public List<Score> scoreList = new List<Score>();
		public List<Equip> equipList = new List<Equip>();
		public List<Item> itemList = new List<Item>();
		public List<Skill> skillList = new List<Skill>();
		public string sessionKey;
		/// <summary>
		/// Player also has a server_time field; the two are independent fields and nothing here
		/// keeps them equal.
		/// </summary>
		public long server_time;
	}

	//目前關卡
	public class Score {
		/// <summary>
		/// Starts as an empty string rather than null, so string calls on a fresh Score do not
		/// throw.
		/// </summary>
		public string ch_id = string.Empty;
		/// <summary>
		/// Nothing here fixes how many ints score holds.
		/// </summary>
		public List<int> score = new List<int>();
		public int times;
		public int refresh_times;
	}

	//使用者
	public class Player {
		public int status;
		public int vcoin_tal;
		public int vip;
		public int lv;
		public int exp;
		public int ap;
		public long ap_time;
		public long server_time;
		public int gacha_choice_times;
		public int gacha_cosplay_times;
		public int gacha_normal_times;
		/// <summary>
		/// The *_flag and *_time fields here are longs, but signin_flag is an int, so the types
		/// must be kept when values are mapped onto them.
		/// </summary>
		public long gacha_normal_flag;
		public int gacha_virtual_times;
		public long gacha_virtual_flag;
		public int gold_finger_times;
		public int buy_ap_times;
		public int buy_pt_times;
		public int tp;
		public long tp_time;
		public int passers_times;
		public int pvp_times;
		public long pvp_flag;
		public int pvp_rank;
		public int pvp_victory;
		public int pvp_fail;
		public int buy_pvp_times;
		public int refresh_pvp_times;
		public long teaching_flag;
		public int signin_times;
		public int signin_flag;
		public int buy_blood_times;
		public int vip_times;
		public int entertain_times;
		public int eb_re_times;
		public int friend_times;

		/// <summary>
		/// From here down every field is pre-created: empty strings, empty lists and an empty
		/// dictionary. A new Player therefore has none of them null.
		/// </summary>
		public string name = string.Empty;
		public List<int> coin = new List<int>();
		/// <summary>
		/// A Dictionary keeps one value per key: assigning through the indexer replaces an existing
		/// entry, while Add with an existing key throws ArgumentException.
		/// </summary>
		public Dictionary<string, int> role = new Dictionary<string, int>();
		public string last_use = string.Empty;
		public string ch_progress = string.Empty;
		public List<string> ch_status = new List<string>();
		public string ech_progress = string.Empty;
		public string eb_progress = string.Empty;
		public List<int> ch_outer_times = new List<int>();
		public List<int> ch_special_times = new List<int>();
		public string pvp_role = string.Empty;
		public List<string> frist_buy_iapb = new List<string>();
		public string entertain_flag = string.Empty;
	}

	//隊員
	public class Role {
		/// <summary>
		/// auid and rid start as empty strings, while passiveSkill and pvp_ai_type start null, so
		/// the two groups need different emptiness checks.
		/// </summary>
		public string auid = string.Empty;
		public string rid = string.Empty;
		public Dictionary<string, int> pt = new Dictionary<string, int>();
		public int lv;
		public int exp;
		public int pt_amount;
		public long pt_time;
		/// <summary>
		/// The array has a fixed length of two and both entries start null; writing index 2 or
		/// higher throws IndexOutOfRangeException.
		/// </summary>
		public string[] skill = new string[2];
		public string passiveSkill;
		public List<string> equip_in = new List<string>();
		public List<string> logistics = new List<string>();
		public int elite_battle_hp;
		public int elite_battle_anger;
		public string pvp_ai_type;
	}

	//技能
	public class Skill
	{
		/// <summary>
		/// id starts empty and strengthen_prop starts as an empty list, so a default Skill can be
		/// read without null checks.
		/// </summary>
		public string id = string.Empty;
		public int lv;
		public List<int> strengthen_prop = new List<int>();
	}

	//道具
	public class Item {
		public string id = string.Empty;
		public int amount;
	}

	//裝備
	public class Equip {
		/// <summary>
		/// Equip, PvpEquip, PvpLogistic, EliteEquip, EliteLogistic and FriendEquip declare the same
		/// field set but are separate types. A field added to one is not added to the others, and
		/// values move between them only by copying field by field. Only Equip gives id a
		/// string.Empty default; in the others it starts null.
		/// </summary>
		public string id = string.Empty;
		public int lv;
		public int quality;
		public List<string> slot = new List<string>();
		/// <summary>
		/// prop maps string keys to float values, whereas Role.pt maps string keys to int values.
		/// </summary>
		public Dictionary<string, float> prop = new Dictionary<string, float>();
		/// <summary>
		/// Each new Equip allocates its own CSPropertyValue through the parameterless constructor.
		/// </summary>
		public CSPropertyValue buffProperty = new CSPropertyValue();
		public List<string> buffSlot = new List<string>();
	}
	#endregion

	#region ReportChapter

	//回報關卡狀態
	public class ReportChapterResult {
		/// <summary>
		/// progress has no initializer, so it starts null; Player.ch_progress starts empty.
		/// </summary>
		public string progress;
		public int ap;
		public long ap_time;
		public int player_lv;
		public int player_exp;
		public int role_lv;
		public int role_exp;

		/// <summary>
		/// reward and gold start empty, so a result that carries no rewards can still be iterated.
		/// </summary>
		public List<Reward> reward = new List<Reward>();
		public List<int> gold = new List<int>();
	}

	//獎勵
	public class Reward {
		public string id = string.Empty;
		public int amount;
		/// <summary>
		/// original_id and original_amount are kept beside id and amount, and nothing here enforces
		/// any relation between the two pairs.
		/// </summary>
		public string original_id = string.Empty;
		public int original_amount;
	}
	#endregion

	#region StraightAheadChapter

	//回報關卡狀態
	public class StraightAheadChapterResult {
		public int ap;
		public long ap_time;
		public int player_lv;
		public int player_exp;
		public int add_exp;
		/// <summary>
		/// gold is a single int here, while ReportChapterResult.gold is a list of ints.
		/// </summary>
		public int gold;
		public List<Reward> reward = new List<Reward>();
	}
	#endregion
	
	#region StartGacha

	//開始扭蛋結果
	public class StartGachaResult {
		/// <summary>
		/// These counters share their names, minus the gacha_ prefix, with the gacha fields on
		/// Player. Nothing links the two, so any update of Player from this result is a separate
		/// copy.
		/// </summary>
		public int choice_times;
		public int cosplay_times;
		public int normal_times;
		public long normal_flag;
		public int virtual_times;
		public long virtual_flag;
		public int coin;
		public long server_time;
		public List<Reward> reward = new List<Reward>();
	}
	#endregion

	#region StoreData

	//商城資訊
	public class StoreData {
		/// <summary>
		/// commodity_list starts empty and refresh_times defaults to 0.
		/// </summary>
		public List<StoreItem> commodity_list = new List<StoreItem>();
		public int refresh_times;
	}
	#endregion

	#region RefreshStore

	//刷新商城結果
	public class RefreshStore {
		public int coin;
		public int next_coin;
		/// <summary>
		/// Uses the same StoreItem type as StoreData.commodity_list, so entries from either list
		/// can be handled alike.
		/// </summary>
		public List<StoreItem> new_commodity_list = new List<StoreItem>();
		public int refresh_times;
	}
	#endregion

	#region StoreItem
	//商品
	public class StoreItem {
		public int index;
		public int buyFlag;
		/// <summary>
		/// itemID is the only reference field in StoreItem and starts null; the int fields default
		/// to 0.
		/// </summary>
		public string itemID;
		public int itemAmount;
		public int itemCost;
		public int coinType;
	}
	#endregion

	#region RestartChapter

	//重開關卡結果
	public class RestartChapter {
		/// <summary>
		/// Holds the same three ints that RefreshStore carries besides its list.
		/// </summary>
		public int coin;
		public int next_coin;
		public int refresh_times;
	}
	#endregion

	#region LobbyData

	//現住角色點數登錄資訊
	public class LobbyData {
		/// <summary>
		/// id starts null, while amount and index default to 0.
		/// </summary>
		public string id;
		public int amount;
		public int index;
	}
	#endregion

	#region GoldFinger

	//啟用金手指結果
	public class GoldFinger {
		public int coin;
		public int next_coin;
		public int give;
		public int gold_finger_times;
		public int actual_give_gcoin;
		/// <summary>
		/// magnification is the only float here. give and actual_give_gcoin are separate ints, and
		/// nothing in this class computes one from the other.
		/// </summary>
		public float magnification;
	}
	#endregion

	#region BuyAP

	//購買行動力結果
	public class BuyAP {
		public int coin;
		public int next_coin;
		public int ap;
		/// <summary>
		/// ap_time is a long, matching the type of Player.ap_time.
		/// </summary>
		public long ap_time;
		public int buy_ap_times;
	}
	#endregion

	#region ReportPassers

	//回報殘黨狀態結果
	public class ReportPassers {
		/// <summary>
		/// Holds only two ints, both 0 by default.
		/// </summary>
		public int ap;
		public int passers_times;
	}

	#endregion

	#region PvpRank

	//排行資訊
	public class PvpRank {
		/// <summary>
		/// auid, name and rid start null.
		/// </summary>
		public string auid;
		public string name;
		public string rid;
		public int lv;
		public int rank;
	}
	#endregion

	#region PvpEquip

	//Pvp裝備
	public class PvpEquip {
		public string id;
		public int lv;
		public int quality;
		public List<string> slot = new List<string>();
		public Dictionary<string, float> prop = new Dictionary<string, float>();
		public CSPropertyValue buffProperty = new CSPropertyValue();
		public List<string> buffSlot = new List<string>();
	}
	#endregion

	#region PvpLogistic

	/// <summary>
	/// Same field set as PvpEquip, declared as a separate type.
	/// </summary>
	public class PvpLogistic {
		public string id;
		public int lv;
		public int quality;
		public List<string> slot = new List<string>();
		public Dictionary<string, float> prop = new Dictionary<string, float>();
		public CSPropertyValue buffProperty = new CSPropertyValue();
		public List<string> buffSlot = new List<string>();
	}
	#endregion

	#region PvpSkill

	//Pvp技能
	public class PvpSkill
	{
		/// <summary>
		/// Unlike Skill, PvpSkill has no lv field, and its id starts null.
		/// </summary>
		public string id;
		public List<int> strengthen_prop = new List<int>();
	}
	#endregion

	#region PvpOpponent

	//對手
	public class PvpOpponent {
		public int rank;
		public int npc;
		public int win;
		public int lose;

		public string auid;
		public string playername;
		/// <summary>
		/// roleId is an int here, whereas Role.rid and PvpRank.rid are strings.
		/// </summary>
		public int roleId;
		public int roleLv;
		public Dictionary<string, int> attribute = new Dictionary<string, int>();
		/// <summary>
		/// equip is a list of untyped Hashtable entries kept next to the typed equip and logistic
		/// fields below; nothing here keeps them in step.
		/// </summary>
		public List<Hashtable> equip = new List<Hashtable>();
		/// <summary>
		/// The six equip fields, the two skills and the five logistic fields have no initializers,
		/// so each starts null and needs a check before use.
		/// </summary>
		public PvpEquip equipHair;
		public PvpEquip equipBikini;
		public PvpEquip equipGloves;
		public PvpEquip equipWaist;
		public PvpEquip equipShoes;
		public PvpEquip equipAccessory;
		public PvpSkill skill1;
		public PvpSkill skill2;
		public string passive_skill;
		public string ai_type;
		public PvpLogistic logisticTrainer;
		public PvpLogistic logisticProtectionStaff;
		public PvpLogistic logisticCheerleading;
		public PvpLogistic logisticMouthguard;
		public PvpLogistic logisticFoldingStool;
	}
	#endregion

	#region PvpBattleStart

	//開始PVP結果
	public class PvpBattleStart {
		public int pvp_times;
		/// <summary>
		/// pvp_flag is a long, matching Player.pvp_flag.
		/// </summary>
		public long pvp_flag;
	}
	#endregion

	#region PvpBattleEnd

	//結束PVP結果
	public class PvpBattleEnd {
		public int victory;
		public int fail;
		public int rank;
		/// <summary>
		/// record is created up front, so it is non-null unless null is assigned to it.
		/// </summary>
		public PvpBattleRecord record = new PvpBattleRecord();
	}

	//PVP戦績
	public class PvpBattleRecord {
		/// <summary>
		/// ctime is a long, like the other time fields in this file.
		/// </summary>
		public long ctime;
		public string opponent_auid;
		public string opponent_name;
		public string opponent_rid;
		public int opponent_lv;
		public int variation;
		public int fail;
	}
	#endregion

	#region PvpBuyTimes

	//購買PVP挑戰次數結果
	public class PvpBuyTimes {
		public int coin;
		public int buy_pvp_times;
		public int next_coin;
		/// <summary>
		/// pvp_times and buy_pvp_times share names with fields on Player but are stored separately
		/// here.
		/// </summary>
		public int pvp_times;
	}
	#endregion

	#region PvpResetCDTime

	//重置PVPCD時間結果
	public class PvpResetCDTime {
		public int coin;
		public int refresh_pvp_times;
		public int next_coin;
		/// <summary>
		/// pvp_flag again uses long, the same type as Player.pvp_flag and PvpBattleStart.pvp_flag.
		/// </summary>
		public long pvp_flag;
	}
	#endregion

	#region GetMailList

	//信件
	public class MailData {
		/// <summary>
		/// serial, send_time and expiry_time are longs; annex starts as an empty list of
		/// MailItemData.
		/// </summary>
		public long serial;
		public long send_time;
		public string sender;
		public string title;
		public string content;
		public int read_flag;
		public long expiry_time;
		public List<MailItemData> annex = new List<MailItemData>();
		public int pvp;
	}

	//信件裝備
	public class MailItemData {
		/// <summary>
		/// Only id and amount, without the original_* pair that Reward has.
		/// </summary>
		public string id;
		public int amount;
	}
	#endregion

	#region GetMailItem

	//領取郵件獎勵結果
	public class GetMailItemData {
		/// <summary>
		/// gcoin, vcoin, pcoin and ecoin are four separate ints here, while Player.coin is a list;
		/// this file defines no mapping between them.
		/// </summary>
		public int gcoin;
		public int vcoin;
		public int pcoin;
		public int ecoin;
		public List<Reward> reward = new List<Reward>();
	}
	#endregion

	#region MissionData

	//任務
	public class MissionData {
		/// <summary>
		/// id starts null; status and progress default to 0.
		/// </summary>
		public string id;
		public int status;
		public int progress;
	}
	#endregion

	#region GetMissionItemData

	//回報任務完成結果
	public class GetMissionItemData {
		/// <summary>
		/// CodeRedemptionData declares the same fields, and EliteData adds only rival to them, but
		/// the three are unrelated types.
		/// </summary>
		public int lv;
		public int exp;
		public int ap;
		public long ap_time;
		public int give_exp;
		public int give_ap;
		public int gcoin;
		public int vcoin;
		public int pcoin;
		public int ecoin;
		public List<Reward> reward = new List<Reward>();
	}
	#endregion

	#region ExchangeBloodData

	//購買折損血清次數結果
	public class ExchangeBloodData {
		public int times;
		public int next_coin;
		/// <summary>
		/// need_coin and next_coin are separate ints with no relation enforced here.
		/// </summary>
		public int need_coin;
	}
	#endregion

	#region SignInData

	//登錄資訊
	public class SignInData {
		public string id;
		public int amount;
		public int index;
		/// <summary>
		/// original_id starts empty, while id starts null.
		/// </summary>
		public string original_id = string.Empty;
		public int original_amount;
	}
	#endregion

	#region SignInAllData

	//登錄資訊
	public class SignInAllData {
		public long start;
		public long end;
		/// <summary>
		/// An ArrayList stores object, so elements must be cast when read and nothing here
		/// restricts their type.
		/// </summary>
		public ArrayList data = new ArrayList();
	}
	#endregion

	#region IapData

	//IAP商城資訊
	public class IapData {
		public string id;
		public string name;
		public string note;
		public int coin;
		public int first_coin;
		public int first_percentage;
		public string icon;
		public int vip;
		public int hiden;
		public int preferential;
		public int activity_coin;
		/// <summary>
		/// price is a float, while the coin fields beside it are ints.
		/// </summary>
		public float price;
	}
	#endregion

	#region IapAllData

	public class IapAllData {
		/// <summary>
		/// Wraps a list of IapData entries in one object; the list starts empty.
		/// </summary>
		public List<IapData> list = new List<IapData>();
	}
	#endregion

	#region ActivityData

	public class ActivityData {
		public string id;
		public string title;
		public long stime;
		public long etime;
		public string icon;
		public string contents;
		public int type;
		public int originalType;
		public string targetItem;
		/// <summary>
		/// reward holds CSActivityReward entries, not the Reward type used elsewhere.
		/// </summary>
		public List<CSActivityReward> reward = new List<CSActivityReward>();
		public int note;
		/// <summary>
		/// Labelnote is the only list in this class without an initializer, so it stays null until
		/// assigned.
		/// </summary>
		public List<int> Labelnote;
	}
	#endregion

	#region ActivityData

	public class ActivitRecordData {
		public string id;
		public int type;
		public int originalType;
		/// <summary>
		/// progress starts empty and can hold any number of ints.
		/// </summary>
		public List<int> progress = new List<int>();
	}
	#endregion

	#region WishPoolData

	public class WishPoolData {
		public string id;
		public string type;
		public string icon;
		public string title;
		public string content;
		public Dictionary<string,int> consume = new Dictionary<string, int>();
		public string explanation;
		/// <summary>
		/// stime and etime are DateTime here, while ActivityData.stime and etime are longs.
		/// </summary>
		public DateTime stime;
		public DateTime etime;
		public string note;
		/// <summary>
		/// interval maps each int key to its own list of strings; the lists are created by whatever
		/// fills the map.
		/// </summary>
		public Dictionary<int, List<string>> interval = new Dictionary<int, List<string>>();
	}
	#endregion

	#region StartWishPoolGacha

	//開始許願池獎勵
	public class StartWishPoolGacha {
		/// <summary>
		/// Holds only a list of Reward, which starts empty.
		/// </summary>
		public List<Reward> reward = new List<Reward>();
	}
	#endregion

	#region ReceiveActivityReward

	//領取活動獎勵
	public class ReceiveActivityReward {
		/// <summary>
		/// Declares the same four coin ints and reward list as GetMailItemData, but as a separate
		/// type.
		/// </summary>
		public int gcoin;
		public int vcoin;
		public int pcoin;
		public int ecoin;
		public List<Reward> reward = new List<Reward>();
	}
	#endregion
	
	#region UpdateActivitRecordData

	//回報活動進度

	public class UpdateActivitRecordData {
		/// <summary>
		/// id is a long here while activity_id is a string.
		/// </summary>
		public long id;
		public string activity_id;
		public int activity_type;
		public string item_id;
		public int item_count;
	}
	#endregion
	#region IAP
	//Android RK物品購買回報
	public class IAP {
		public int coin;
		public int vip_times;
		public long tp_time;
		/// <summary>
		/// pay_order and purchaseID have no initializers, so both start null.
		/// </summary>
		public string pay_order;
		public string purchaseID;
	}
	#endregion
	#region CodeRedemptionData
	//輸入序號領取物品
	public class CodeRedemptionData {
		/// <summary>
		/// Fields match GetMissionItemData one for one.
		/// </summary>
		public int lv;
		public int exp;
		public int ap;
		public long ap_time;
		public int give_exp;
		public int give_ap;
		public int gcoin;
		public int vcoin;
		public int pcoin;
		public int ecoin;
		public List<Reward> reward = new List<Reward>();
	}
	#endregion
	#region InviteData

	//使用邀請碼結果
	public class InviteData {
		/// <summary>
		/// accCount defaults to 0 and reward starts empty.
		/// </summary>
		public int accCount;
		public List<Reward> reward = new List<Reward>();
	}
	#endregion

	#region InviteAllData

	//邀請碼使用狀況
	public class InviteAllData {
		/// <summary>
		/// self starts null while data starts empty, so a result without a self entry still has a
		/// usable list.
		/// </summary>
		public InviteData self;
		public string selfCode;
		public string inputCode;
		public List<InviteData> data = new List<InviteData>();
	}
	#endregion

	#region EliteBattleEnd

	//結束菁英關卡結果
	public class EliteBattleEnd {
		/// <summary>
		/// Holds only int fields, each defaulting to 0.
		/// </summary>
		public int progress;
		public int gcoin;
		public int role_hp;
		public int role_anger;
		public int tag_hp;
		public int tag_anger;
	}
	#endregion

	#region RestartEliteBattle

	//重開菁英關卡
	public class RestartEliteBattle
	{
		public int coin;
		public int next_coin;
		public int times;
		/// <summary>
		/// data is an ArrayList, so its elements come back as object and need casts.
		/// </summary>
		public ArrayList data = new ArrayList();
	}
	#endregion
	
	#region EliteBattleRoleDataAll

	//菁英關卡
	public class EliteBattleRoleDataAll
	{
		/// <summary>
		/// sid is an int here but a string on EliteOpponent.
		/// </summary>
		public int sid;
		public string rid;
		public int lv;
		public string auid;
		public int hp;
		public int anger;
		public List<string> slot = new List<string>();
		public Dictionary<string, float> prop = new Dictionary<string, float>();
		/// <summary>
		/// skill is a fixed two-entry array, as in Role; indexes 0 and 1 are the only valid ones.
		/// </summary>
		public string[] skill = new string[2];
	}
	#endregion

	#region EliteEquip

	//菁英裝備
	public class EliteEquip {
		public string id;
		public int lv;
		public int quality;
		public List<string> slot = new List<string>();
		public Dictionary<string, float> prop = new Dictionary<string, float>();
		public CSPropertyValue buffProperty = new CSPropertyValue();
		public List<string> buffSlot = new List<string>();
	}
	#endregion

	#region EliteLogistic

	//菁英補給
	public class EliteLogistic {
		public string id;
		public int lv;
		public int quality;
		public List<string> slot = new List<string>();
		public Dictionary<string, float> prop = new Dictionary<string, float>();
		public CSPropertyValue buffProperty = new CSPropertyValue();
		public List<string> buffSlot = new List<string>();
	}
	#endregion
	
	#region PvpSkill

	//菁英技能
	public class EliteSkill
	{
		/// <summary>
		/// Same two fields as PvpSkill, declared as a separate type.
		/// </summary>
		public string id;
		public List<int> strengthen_prop = new List<int>();
	}
	#endregion

	#region EliteData

	//Elite對手
	public class EliteData {
		/// <summary>
		/// rival has no initializer and starts null.
		/// </summary>
		public EliteOpponent rival;
		public int lv;
		public int exp;
		public int ap;
		public long ap_time;
		public int give_exp;
		public int give_ap;
		public int gcoin;
		public int vcoin;
		public int pcoin;
		public int ecoin;
		public List<Reward> reward = new List<Reward>();
	}
	
	public class EliteOpponent
	{
		public string sid;
		public string rid;
		public string auid;
		public int lv;
		public int flag;
		public EliteEquip equipHair;
		public EliteEquip equipBikini;
		public EliteEquip equipGloves;
		public EliteEquip equipWaist;
		public EliteEquip equipShoes;
		public EliteEquip equipAccessory;
		public EliteSkill skill1;
		public EliteSkill skill2;
		public string passive_skill;
		public int hp;
		public int anger;
		public Dictionary<string, int> attribute = new Dictionary<string, int>();
		/// <summary>
		/// As in PvpOpponent, the untyped Hashtable list is kept beside the typed slot fields,
		/// which start null.
		/// </summary>
		public List<Hashtable> equip = new List<Hashtable>();
		public string name;
		public EliteLogistic logisticTrainer;
		public EliteLogistic logisticProtectionStaff;
		public EliteLogistic logisticCheerleading;
		public EliteLogistic logisticMouthguard;
		public EliteLogistic logisticFoldingStool;
	}

	#endregion

	#region FriendData

	//被請求好友
	public class FriendData
	{
		public int type;
		public int action;
		public string uid;
		public string name;
		public int lv;
		public long ltime;
		public string rid;
		/// <summary>
		/// give_flag and receive_flag are separate ints with no enforced relation.
		/// </summary>
		public int give_flag;
		public int receive_flag;
	}
	#endregion
	#region FriendEquipData

	//友情裝備
	public class FriendEquipData 
	{
		/// <summary>
		/// Carries only the six equip slots and the Hashtable list, without the logistic slots that
		/// PvpOpponent has.
		/// </summary>
		public string roleIcon;
		public FriendEquip equipHair;
		public FriendEquip equipBikini;
		public FriendEquip equipGloves;
		public FriendEquip equipWaist;
		public FriendEquip equipShoes;
		public FriendEquip equipAccessory;
		public List<Hashtable> equip = new List<Hashtable>();
	}
	#endregion

	#region FriendEquip
	//好友裝備
	public class FriendEquip {
		public string id;
		public int lv;
		public int quality;
		public List<string> slot = new List<string>();
		public Dictionary<string, float> prop = new Dictionary<string, float>();
		public CSPropertyValue buffProperty = new CSPropertyValue();
		public List<string> buffSlot = new List<string>();
	}
	#endregion

	#region ReceiveFriendData

	//接受好友送體力
	public class ReceiveFriendData {
		public int ap;
		public long ap_time;
		/// <summary>
		/// succestList is an ArrayList, so entries need casts when read.
		/// </summary>
		public ArrayList succestList = new ArrayList();
	}
	#endregion

	#region ResponsesAddFriend

	//回應好友邀請
	public class ResponsesAddFriend {
		/// <summary>
		/// The explicit values pin Accepted to 0 and Refused to 1, so reordering the members does
		/// not change them.
		/// </summary>
		public enum Type {
			Accepted = 0,
			Refused = 1,
		}
	}
	#endregion
	#region AddBuffData

	//取戰鬥道具增益
		public class AddBuffData {
			public CSPropertyValue prop = new CSPropertyValue();
			public List<int> coin = new List<int>();
			/// <summary>
			/// course maps each int key to its own list of floats.
			/// </summary>
			public Dictionary<int, List<float>> course = new Dictionary<int, List<float>>();
		}
	#endregion

	#region NoticeUpdate

	//NoticeUpdate
	public class NoticeUpdate {
		public List<Equip> equipList = new List<Equip>();
		public List<Item> itemList = new List<Item>();
		public List<int> coin = new List<int>();

		/// <summary>
		/// Unlike the rest of the file, these fields start at -1, so an instance whose fields were
		/// never assigned holds -1 here rather than 0.
		/// </summary>
		public int player_lv = -1;
		public int player_exp = -1;
		public int player_ap = -1;
		public long player_ap_time = -1;

		public int role_lv = -1;
		public int role_exp = -1;
	}
	#endregion

	#region GachaData

	public class GachaData {
		/// <summary>
		/// eventid, info and cost are ArrayLists, so their elements come back as object and need
		/// casts.
		/// </summary>
		public int gachatype;
		public ArrayList eventid = new ArrayList();
		public ArrayList info = new ArrayList();
		public ArrayList cost = new ArrayList();
	}

	public class GachaCost {
		/// <summary>
		/// type, coin1 and coin2 default to 0.
		/// </summary>
		public int type;
		public int coin1;
		public int coin2;
	}
	#endregion

	#region ExchangeActivityReward

	//轉蛋獎勵
	public class ExchangeActivityReward {
		/// <summary>
		/// Holds only a Reward list, which starts empty.
		/// </summary>
		public List<Reward> reward = new List<Reward>();
	}
	#endregion

	#region ParseRankReward

	public class ParseRankReward {
		/// <summary>
		/// reward holds CSRank_RankInfo entries and starts empty.
		/// </summary>
		public List<CSRank_RankInfo> reward = new List<CSRank_RankInfo>();
	}
	#endregion
	#region ParseRankUserData

	public class ParseRankUserData {
		/// <summary>
		/// Here reward is a single CSRank_PlayerData created at construction, not a list.
		/// </summary>
		public CSRank_PlayerData reward = new CSRank_PlayerData();
	}
	#endregion
}
