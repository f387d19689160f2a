/*
 * Drives the character-creation screen. Start collects the ids of all roles with unlock level 0
 * and loads the name filter data; once that finishes, a random nickname fills the input and the
 * role at m_NowIndex is drawn. ClickLeft and ClickRight step that index with wraparound and
 * redraw. Each frame, Update rewrites the input with every '*' removed from the ChatFilter.Filter
 * result. OnTakeNameComplete checks the name and sends the create request, and
 * OnCreatePlayerRespond (subscribed only while enabled) either schedules Login or shows a
 * localized error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class CSLoginNickname : MonoBehaviour {

   /// <summary>
   /// Activated by Update when the filtered name contained at least one '*' and some text is left
   /// after removing them.
   /// </summary>
   public GameObject NickNameSMS;

   [SerializeField] private UILabel m_RoleName;
   [SerializeField] private UISprite m_BG_Name;
   [SerializeField] private UISprite m_BG_Attribute;
   [SerializeField] private CSTexture m_RolePic;
   [SerializeField] private CSTexture m_FacePic;
   [SerializeField] private CSUIAttributeValueItem[] m_AbilityValueItems;
   [SerializeField] private UIInput m_InputNickname;
   [SerializeField] private UILabel m_WeakName;

   /// <summary>
   /// Index into s_InitRole of the role on screen; ClickLeft and ClickRight wrap it so it stays
   /// inside the list.
   /// </summary>
   private int m_NowIndex;

   /// <summary>
   /// Rebuilt on every Update as the filtered input joined without '*', then written back into the
   /// input field.
   /// </summary>
   public string bb = string.Empty;

   /// <summary>
   /// Role ids with m_unlockLevel 0, in the role table's enumeration order; empty until Start has
   /// run.
   /// </summary>
   private List<string> s_InitRole = new List<string>();

   /// <summary>
   /// The handler is attached in OnEnable and removed in OnDisable, so a disabled screen gets no
   /// create responses and the event keeps no stale handler.
   /// </summary>
   private void OnEnable() {
      CreatePlayerS2C.onRespond += OnCreatePlayerRespond;
   }

   private void OnDisable() {
      CreatePlayerS2C.onRespond -= OnCreatePlayerRespond;
   }

   private void Start() {
      CSDatabase.RoleInfo roleInfo;
      Dictionary<string, CSDatabase.RoleInfo>.Enumerator enumerator;
      // Init runs before LoadFilterData, whose callback starts the first display.
      CSReadNickname.s_instance.Init(null);
      enumerator = CSDatabase.instance.GetRoleTable().GetEnumerator();

      while (enumerator.MoveNext()) {
         roleInfo = enumerator.Current.Value;
         if (roleInfo.m_unlockLevel == 0) {
            this.s_InitRole.Add(roleInfo.m_id);
         }
      }

      enumerator.Dispose();
      // InitFinish runs only after the filter data is loaded, so the random name and the role view
      // wait for it.
      CSReadNickname.s_instance.LoadFilterData(new Action(this.InitFinish));
   }

   private void OnDestroy() {
      // Releases the filter data that Start loaded.
      CSReadNickname.s_instance.RemoveFilterData();
   }

   private void InitFinish() {
      this.OnTakeName();
      this.ShowRole();
   }

   private void ShowRole() {
      CSDatabase.RoleInfo roleInfoById;
      CSRoleSettingData.CSRoleData roleDataByID;
      Color color;
      string str1;
      // Guard: when the list is empty or the index is past its end, nothing on screen changes.
      if (this.s_InitRole.Count > this.m_NowIndex) {
         roleInfoById = CSDatabase.instance.GetRoleInfoById(this.s_InitRole[this.m_NowIndex]);
         this.m_RoleName.text = roleInfoById.m_name;
         // The attribute bar sprite name comes from the role id; for example, id "101" gives
         // "bar_101".
         this.m_BG_Attribute.spriteName = "bar_" + roleInfoById.m_id;
         roleDataByID = CSRoleSettingData.GetRoleDataByID(this.s_InitRole[this.m_NowIndex]);
         // Sizes are cast to int, which truncates; for example, 512.7 becomes 512.
         this.m_RolePic.m_Texture.width = (int)roleDataByID.m_RoleSize.x;
         this.m_RolePic.m_Texture.height = (int)roleDataByID.m_RoleSize.y;
         this.m_FacePic.m_Texture.width = (int)roleDataByID.m_FaceSize.x;
         this.m_FacePic.m_Texture.height = (int)roleDataByID.m_FaceSize.y;
         this.m_FacePic.transform.localPosition = new Vector3(roleDataByID.m_FaceOffset.x, roleDataByID.m_FaceOffset.y, 0f);
         this.m_RolePic.SetTexture("Role_Normal", "Texture/Character/" + roleInfoById.m_id, -1, null);
         this.m_FacePic.SetTexture(roleDataByID.m_FaceDefault, "Texture/Character/Face", -1, null);
         color = new Color(0.0941f, 1f, 0f);
         // Each of the five ability items shows the base value as an icon and the growth as "x "
         // plus the grown value; for example, 1.5 gives "x 1.5".
         this.m_AbilityValueItems[0].ShowIcon(CSDatabase.PropertyCode.Jab, roleInfoById.m_baseJab, 0f, false);
         this.m_AbilityValueItems[0].m_PropertyValue.text = "x " + roleInfoById.m_grownJab.ToString();
         this.m_AbilityValueItems[0].m_PropertyValue.color = color;
         this.m_AbilityValueItems[1].ShowIcon(CSDatabase.PropertyCode.Hook, roleInfoById.m_baseHook, 0f, false);
         this.m_AbilityValueItems[1].m_PropertyValue.text = "x " + roleInfoById.m_grownHook.ToString();
         this.m_AbilityValueItems[1].m_PropertyValue.color = color;
         this.m_AbilityValueItems[2].ShowIcon(CSDatabase.PropertyCode.Upper, roleInfoById.m_baseUppercut, 0f, false);
         this.m_AbilityValueItems[2].m_PropertyValue.text = "x " + roleInfoById.m_grownUppercut.ToString();
         this.m_AbilityValueItems[2].m_PropertyValue.color = color;
         this.m_AbilityValueItems[3].ShowIcon(CSDatabase.PropertyCode.Vigor, roleInfoById.m_baseVigor, 0f, false);
         this.m_AbilityValueItems[3].m_PropertyValue.text = "x " + roleInfoById.m_grownVigor.ToString();
         this.m_AbilityValueItems[3].m_PropertyValue.color = color;
         this.m_AbilityValueItems[4].ShowIcon(CSDatabase.PropertyCode.Spirit, roleInfoById.m_baseSpirit, 0f, false);
         this.m_AbilityValueItems[4].m_PropertyValue.text = "x " + roleInfoById.m_grownSpirit.ToString();
         this.m_AbilityValueItems[4].m_PropertyValue.color = color;
         // The weakness text replaces "##" in "AwareOf" with the first defense found below the
         // threshold, checked as Jab, then Hook; if neither is below, Uppercut is used even when
         // it is not below the threshold either.
         str1 = Localization.Get("AwareOf");
         if (roleInfoById.m_baseDefenseJab < CSGlobalScript.s_NormalAndWeakAttributeValue) {
            str1 = str1.Replace("##", Localization.Get("Strengthen_Jab"));
            this.m_AbilityValueItems[5].ShowIconRange(CSDatabase.PropertyCode.Defense_Jab, roleInfoById.m_baseDefenseJab, false);
         } else if (roleInfoById.m_baseDefenseHook < CSGlobalScript.s_NormalAndWeakAttributeValue) {
            str1 = str1.Replace("##", Localization.Get("Strengthen_Hook"));
            this.m_AbilityValueItems[5].ShowIconRange(CSDatabase.PropertyCode.Defense_Hook, roleInfoById.m_baseDefenseHook, false);
         } else {
            str1 = str1.Replace("##", Localization.Get("Strengthen_UpperCut"));
            this.m_AbilityValueItems[5].ShowIconRange(CSDatabase.PropertyCode.Defense_Upper, roleInfoById.m_baseDefenseUpper, false);
         }

         // The sixth item shows only its icon range, so its value text is cleared.
         this.m_AbilityValueItems[5].m_PropertyValue.text = string.Empty;
         this.m_WeakName.text = str1;
      }
   }

   public void OnTakeName() {
      // Also called from InitFinish, so the field starts with a generated name.
      this.m_InputNickname.value = CSReadNickname.s_instance.GetRandomName();
   }

   private void Update() {
      string[] str1;
      // Runs every frame while the input is non-empty, so typed text is rewritten as soon as the
      // filter marks it.
      if (this.m_InputNickname.value != null && this.m_InputNickname.value != string.Empty) {
         // Example: a filter result of "ab*c" splits to ["ab","c"], bb becomes "abc", and since
         // there are two parts NickNameSMS is shown.
         str1 = ((string)ChatFilter.Filter(this.m_InputNickname.value)).Split(new char[] {'*'});
         this.bb = string.Empty;

         for (int i = 0; i < str1.Length; i++) {
            this.bb += str1[i];
         }

         this.m_InputNickname.value = this.bb;
         // A result made only of '*', such as "**", leaves bb empty: the input is cleared and no
         // message is shown.
         if (str1.Length > 1 && this.bb != string.Empty) {
            this.NickNameSMS.SetActive(true);
         }
      }
   }

   public void OnTakeNameComplete() {
      Debug.Log(this.m_InputNickname.value);
      if (!string.IsNullOrEmpty(this.m_InputNickname.value)) {
         // The limit counts UTF-16 chars: 12 or fewer passes.
         if (this.m_InputNickname.value.Length <= 12) {
            // FilterName results 1 and 2 are rejections with their own messages; any other value
            // goes on to creation.
            switch (CSReadNickname.s_instance.FilterName(this.m_InputNickname.value)) {
               case 1:
                  CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Error_FilterPlayerName1"), 3f);
                  break;
               case 2:
                  CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Error_FilterPlayerName2"), 3f);
                  break;
               default:
                  // The loading and wait overlays go up before sending; OnCreatePlayerRespond
                  // always hides the wait overlay but hides the loading overlay only on error.
                  CSInterfaceBattleLoading.s_instance.SetVisible(true, Localization.Get("LoadingPlayerData"), true);
                  CSMessageWaitServer.s_instance.SetVisible(true);
                  this.SendCreatPlayer();
                  break;
            }
         } else {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Error_PlayerNameTooLong"), 3f);
         }
      } else {
         CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Warn_EnterPlayerName"), 3f);
      }
   }

   public void SendCreatPlayer() {
      CSDatabase.RoleInfo roleInfoById;
      Hashtable hashtable;
      CSDatabase.SkillInfo skillInfoById;
      // Precondition: s_InitRole must hold an entry at m_NowIndex, because the role is read
      // without a bounds check.
      roleInfoById = CSDatabase.instance.GetRoleInfoById(this.s_InitRole[this.m_NowIndex]);
      // The chosen name and role id are stored in CSInterfaceLogin statics for the login step that
      // follows.
      CSInterfaceLogin.s_PlayerName = this.m_InputNickname.value;
      CSInterfaceLogin.s_RloeId = roleInfoById.m_id;
      hashtable = null;
      // Without a connection, a hashtable with "res" = "0" goes with the request and the role's
      // two free skills are set to level 1 locally; with a connection the hashtable stays null.
      if (!CSNetworkManager.s_NowNetwork.m_Connection) {
         hashtable = new Hashtable();
         hashtable.Add("res", "0");
         skillInfoById = CSDatabase.instance.GetSkillInfoById(roleInfoById.m_GiveFreeSkill1);
         // A skill id with no matching entry is skipped rather than dereferenced.
         if (skillInfoById != null) {
            skillInfoById.skilllv = 1;
         }

         skillInfoById = CSDatabase.instance.GetSkillInfoById(roleInfoById.m_GiveFreeSkill2);
         if (skillInfoById != null) {
            skillInfoById.skilllv = 1;
         }
      }

      CreatePlayerC2S.Send(this.m_InputNickname.value, roleInfoById.m_id, hashtable);
   }

   private void OnCreatePlayerRespond(int error) {
      CSMessageWaitServer.s_instance.SetVisible(false);
      if (error == 0) {
         // Error 0 calls Login after 0.2 s through Invoke, which looks the method up by its string
         // name, so renaming Login breaks this without a compile error.
         this.Invoke("Login", 0.2f);
      } else {
         CSInterfaceBattleLoading.s_instance.SetVisible(false, null, false);
         // Any other code picks a localized key from its number; for example, error 3 looks up
         // "CreatePlayer_3".
         CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("CreatePlayer_" + error), 3f);
      }
   }

   private void Login() {
      CSInterfaceLogin.s_instance.SendLogin(false);
   }

   /// <summary>
   /// Returns true when any of @ # $ % ^ &amp; + = appears anywhere, since the lookahead is tried
   /// at each position; "ab#c" gives true and "abc" gives false. A null argument makes Regex.Match
   /// throw ArgumentNullException.
   /// </summary>
   public bool ValidateString(string _value) {
      string pattern;
      pattern = null;
      pattern = "(?=.*[@#$%^&+=])";
      if (Regex.Match(_value, pattern).Success) {
         return true;
      }

      return false;
   }

   /// <summary>
   /// With three roles, index 2 goes to 0 and the view redraws.
   /// </summary>
   public void ClickRight() {
      this.m_NowIndex++;
      if (this.m_NowIndex >= this.s_InitRole.Count) {
         this.m_NowIndex = 0;
      }

      this.ShowRole();
   }

   /// <summary>
   /// With three roles, index 0 goes to 2 and the view redraws.
   /// </summary>
   public void ClickLeft() {
      this.m_NowIndex--;
      if (this.m_NowIndex < 0) {
         this.m_NowIndex = this.s_InitRole.Count - 1;
      }

      this.ShowRole();
   }
}
