/*
 * Runs one fight scene from loading to exit. It loads the ring textures, readies both fighters and
 * moves a state machine held in the static s_GameState through ready, start, fighting,
 * intermission, KO, KO climb, game over, pause and leave. Update timers and callbacks passed to
 * the game UI drive those moves. At the end, Evaluate grades the player and a result report is
 * sent for the chapter type; the handlers subscribed in OnEnable apply the reply to player data.
 * Offline, each report also carries a locally computed Hashtable of results. Static fields carry
 * chapter and opponent data across scenes, and s_ResetData clears them.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Awake overwrites s_instance and the static setters call through it, so one manager is expected
/// per fight scene.
/// </summary>
public class CSGameManager : MonoBehaviour {
	public static CSGameManager s_instance;
	public GameObject[] m_Command;
	/// <summary>
	/// Backing field for s_InAutoFight. s_ResetData writes it directly so that the setter's calls
	/// into the live instance do not run.
	/// </summary>
	private static bool m_InAutoFight = false;
	/// <summary>
	/// Time speed used while auto fight is on. OnGameReadyEvent resets it to 3 for every match, and
	/// s_ResetData leaves it alone.
	/// </summary>
	private static float m_ChangeTimeSpeed;
	/// <summary>
	/// Passed to CreateEnemyBody on the next assignment of s_FightingNpcInfo and cleared right
	/// after, so it serves a single assignment.
	/// </summary>
	public static System.Action s_CreateEnemyBodyCB;
	/// <summary>
	/// Chapter being fought. Start loads the floor textures only when it is set, and SendPacket
	/// returns early when it is null.
	/// </summary>
	public static CSDatabase.ChapterInfo s_ChapterData;
	/// <summary>
	/// PVP opponent whose rank, ids, name and level go into the offline PVP report and into the PVP
	/// record added after the reply.
	/// </summary>
	public static CSPVP_PlayerData s_PVP_Opponent;
	public Transform m_EnterToScene_Enemy;
	public Transform m_EnterToScene_Player;
	public Transform m_InterMission_Player;
	public Transform m_Logistics_ChairPos;
	public Light m_Light_Char;
	public Light m_Light_Scene;
	public Camera m_Camera_Player;
	public Camera m_Camera_Enemy;
	public CS_FX_FlashManagement[] m_FX_FlashManagement;
	/// <summary>
	/// Adds up unscaled time only while GAMEING, so an auto-fight speed-up does not shrink it.
	/// Condition type 5 reads it as whole seconds.
	/// </summary>
	public float m_GameTimer;
	/// <summary>
	/// Seconds left in the current round. It counts down by scaled delta time and stays frozen
	/// during the tutorial. It is refilled from m_RoundTimer at ready and at each intermission
	/// leave.
	/// </summary>
	public float m_RoundTime;
	/// <summary>
	/// Starts at 1 in OnGameReadyEvent and goes up by one in OnGameInterMissionLeaveEvent. Update
	/// compares it with m_RoundCount to decide between an intermission and the end of the fight.
	/// </summary>
	public int m_RoundIndex;
	/// <summary>
	/// Scaled seconds since KO touch was enabled. Within 10 seconds the loser may climb back; past
	/// 10 seconds the game-over change is scheduled.
	/// </summary>
	public float m_KOTimer;
	/// <summary>
	/// Progress from 0 to 100 of the fallen role getting up. The KOTouchValue property clamps it,
	/// while ready and KO climb write the field straight to 0.
	/// </summary>
	private float m_KOTouchValue;
	public bool m_KOTouchEnable;
	/// <summary>
	/// Guards the Invoke in the KO branch of Update so OnGameOverChangeState is scheduled only
	/// once.
	/// </summary>
	public bool m_GameOver;
	/// <summary>
	/// Set when the last round runs out of time. SendReportEliteChapter then reports zero HP for
	/// both sides.
	/// </summary>
	public bool m_IsTimeOut;
	/// <summary>
	/// Three grades filled by Evaluate and sent as the level score. 1 is the best grade, 5 the
	/// worst and 0 means no grade.
	/// </summary>
	public List<int> m_GameEvaluate;
	public List<int> m_Coin;
	public int m_Role_lv;
	public int m_Role_exp;
	public List<CSRespondData.Reward> m_Reward;
	/// <summary>
	/// Handle returned by PlaySound for the looping fight sound. It is passed back when the sound
	/// is stopped at game over, leave and destroy.
	/// </summary>
	public int m_LoopAudio;
	/// <summary>
	/// State and camera animator name saved on pause and put back on resume by OnGamePauseEvent.
	/// </summary>
	public GAMESTATE m_PauseRecordGameState;
	public string m_PauseRecordCameraName;
	/// <summary>
	/// The chair is moved onto m_Logistics_ChairPos during the intermission and parked 100 units
	/// below its marker at other times.
	/// </summary>
	public GameObject m_Logistics_Chair;
	/// <summary>
	/// Fight speed factor: set to s_ChangeTimeSpeed when auto fight is on and to 1 otherwise, at
	/// KO, game over and leave.
	/// </summary>
	public static float s_TimeSpeed = 1;
	public static bool s_IsBrokenModel = false;
	public static float s_IsBrokenModelTimeSpeed = 0.75f;
	private static bool m_IsInSkillOfDodge = false;
	/// <summary>
	/// Snapshots for the result screen: the AP and hall level before the report, and the level
	/// after it. InitGame and s_ResetData clear them to 0.
	/// </summary>
	public static int s_PKHallRoadApBefore;
	public static int s_PKHallRoadLevelBefore;
	public static int s_PKHallRoadLevelAfter;
	/// <summary>
	/// Starts as an empty NpcInfo rather than null, and s_ResetData resets it the same way without
	/// going through the setter.
	/// </summary>
	private static CSDatabase.NpcInfo m_FightingNpcInfo = new CSDatabase.NpcInfo();
	/// <summary>
	/// Takes the return value of SetDataWithReportChapterResult. It is cleared at start, in
	/// InitGame and in s_ResetData.
	/// </summary>
	public static bool s_IsFirstParstLevel = false;
	public MeshRenderer m_FloorIn;
	public MeshRenderer m_FloorOut;
	public GameObject m_AD;
	/// <summary>
	/// Becomes true once SendReportChapter gets past its NPC early return. ShowLeaveReward uses it
	/// to tell whether the chapter was already settled.
	/// </summary>
	public bool m_IsGameOver;
	public CSBattleSkill m_NowBattleSkill;
	private CSCharManager m_CSCharManager;
	/// <summary>
	/// Old PVP rank minus the new rank from the server. For example, 120 to 95 gives 25.
	/// </summary>
	public int m_RankChange;
	public int m_Rank;
	public int m_EliteBattleCoin;
	/// <summary>
	/// One-shot callback. LoadSceneCallback runs it and then nulls it.
	/// </summary>
	public System.Action m_LoadSceneFinishCB;
	public static bool s_IsUnloadUnusedAssets = false;
	#region get set
	/// <summary>
	/// Besides storing the flag, the setter applies the speed change through ModeFight on both
	/// s_instance and the game UI, except in GAMEREADY. Outside GAMEREADY, s_instance must
	/// therefore exist.
	/// </summary>
	public static bool s_InAutoFight {
		get {
			return m_InAutoFight;
		}
		set {
			m_InAutoFight = value;
			if (s_GameState != GAMESTATE.GAMEREADY) {
				s_instance.ModeFight (value);
				if (CSInterfaceGame.s_Instance != null) {
					CSInterfaceGame.s_Instance.ModeFight (value);
				}
			}
		}
	}

	public static float s_ChangeTimeSpeed {
		get {
			return m_ChangeTimeSpeed;
		}
		set {
			m_ChangeTimeSpeed = value;
		}
	}

	/// <summary>
	/// Assigned in Start from CSEnemyStateManager.s_instance and CSPlayerStateManager.s_instance.
	/// Nothing before Start may use them.
	/// </summary>
	public CSRoleStateManager m_RoleEnemy {
		get;
		private set;
	}

	public CSRoleStateManager m_RolePlayer {
		get;
		private set;
	}
    /// <summary>
    /// Only this class changes the state. Update reacts only to GAMEING, GAME_KO and GAME_KOCLIMB,
    /// so all other states, pause included, stop the timers.
    /// </summary>
    public static GAMESTATE s_GameState { get;
		private set;
	}

	/// <summary>
	/// Role that was knocked down or lost. OnGameKOEvent and OnGameOverEvent set it, and the KO,
	/// climb and result logic index m_RoleFightInfo with it.
	/// </summary>
	public ROLE_TYPE m_KOLoser {
		get;
		private set;
	}

	/// <summary>
	/// Per-role fight stats. InitGame, Evaluate and the KO handlers index PLAYER and ENEMY
	/// directly, so both entries must exist before the fight starts.
	/// </summary>
	public Dictionary<ROLE_TYPE, CSRoleFightInfo> m_RoleFightInfo = new Dictionary<ROLE_TYPE, CSRoleFightInfo> ();

	public static bool s_IsInSkillOfDodge {
		get {
			return m_IsInSkillOfDodge;
		}
		set {
			m_IsInSkillOfDodge = value;
		}
	}

	/// <summary>
	/// Public and named so that HOTween can tween it by the string "KOTouchValue". Each write is
	/// clamped to 0 to 100; for example, 130 becomes 100 and -5 becomes 0.
	/// </summary>
	public float KOTouchValue {
		get {
			return m_KOTouchValue;
		}
		set {
			m_KOTouchValue = value;
			if (m_KOTouchValue > 100) {
				m_KOTouchValue = 100;
			} else if (m_KOTouchValue < 0) {
				m_KOTouchValue = 0;
			}
		}
	}

	/// <summary>
	/// Assigning it builds the enemy body at once with whatever s_CreateEnemyBodyCB holds at that
	/// moment, so set the callback before the NPC info.
	/// </summary>
	public static CSDatabase.NpcInfo s_FightingNpcInfo {
		get {
			return m_FightingNpcInfo;
		}
		set {
			m_FightingNpcInfo = value;
			CSCharManager.instance.CreateEnemyBody (m_FightingNpcInfo, s_CreateEnemyBodyCB);
			s_CreateEnemyBodyCB = null;//清空讓NPC不用出來直接換台
		}
	}
	#endregion

	/// <summary>
	/// Registers the singleton and caches CSCharManager.instance for the later handlers. It clears
	/// the avatar unload flag, which OnDestroy sets back to true.
	/// </summary>
	private void Awake () {
		s_instance = this;
		m_CSCharManager = CSCharManager.instance;
		m_CSCharManager.ChangePlayerAnimatorController (1, ROLE_TYPE.ENEMY);

		CSPartAvatarChar.s_IsUnloadUnusedAssets = false;
	}

	private void OnDestroy () {
		// Cleanup is skipped while the application quits. At that point the other singletons this
		// block touches may already be gone.
		if (!CSGameApplication.isQuitting) {
			if (CSCameraState.s_instance != null) {
				CSCameraState.s_instance.OnCameraDestory ();
			}

			// The check is on the enemy singleton, but the call goes to m_RoleEnemy; Start
			// assigned both from the same instance.
			if (CSEnemyStateManager.s_instance != null) {
				m_RoleEnemy.OnGameLeaveEvent ();
				m_RoleEnemy.gameObject.SetActive (false);
			}

			if (m_CSCharManager != null) {
				m_CSCharManager.SetInitTransform (true);
			}

			CSPartAvatarChar.s_IsUnloadUnusedAssets = true;
			m_LoopAudio = CSAudioManager.m_AudioManager.PlaySound (false, m_LoopAudio, false);
		}
	}

	/// <summary>
	/// The four reply handlers are subscribed only while enabled, and OnDisable removes the same
	/// four, so replies after disable do not reach this object.
	/// </summary>
	private void OnEnable () {
		ReportChapterS2C.onRespond += OnReportChapterRespond;
		ReportPvPBattleResultsS2C.onRespond += OnReportPvpChapterRespond;
		ReportEliteBattleS2C.onRespond += OnReportEliteChapterRespond;
		reportAssassinChapterS2C.onRespond += OnReportAssassinChapterRespond;
	}

	private void OnDisable () {
		ReportChapterS2C.onRespond -= OnReportChapterRespond;
		ReportPvPBattleResultsS2C.onRespond -= OnReportPvpChapterRespond;
		ReportEliteBattleS2C.onRespond -= OnReportEliteChapterRespond;
		reportAssassinChapterS2C.onRespond -= OnReportAssassinChapterRespond;
	}

	/// <summary>
	/// AI behaviour and the fight info panel are set up first and the lights are turned off.
	/// ShowLight turns them back on from InitGame.
	/// </summary>
	private void Start () {
		CSReadAIBehavior.s_instance.Init ();
		CSFavorite_FightInfo.s_instance.m_Plane.gameObject.SetActive (CSDataCenter.s_instance.m_UIFightInfo);
		m_Light_Char.gameObject.SetActive (false);
		m_Light_Scene.gameObject.SetActive (false);

		m_RoleEnemy = CSEnemyStateManager.s_instance;
		m_RolePlayer = CSPlayerStateManager.s_instance;
		// With chapter data, the floor textures load one after another (inner floor, outer floor,
		// then finish). Without it, the fight setup runs at once.
		if (s_ChapterData != null) {
			LoadingSceneTexture_1();

			// Each ad plane gets its own random texture. The integer Random.Range(0, 7) gives 0 to
			// 6, so the names run from Plane_AD_00 to Plane_AD_06. These loads are not chained, so
			// the fight can start before they finish.
			foreach (var plane in this.m_AD.GetComponentsInChildren<MeshRenderer>()){
				int rand= UnityEngine.Random.Range(0, 7);
				CSLoadingTexture.LoadAndInstanceByAsync("Plane_AD_0" + rand, "Texture/Scene/BoxingScene_AD", true, null, plane.material);
			}
		} else {
			LoadingSceneTextureFinish (null);
		}
	}

	/// <summary>
	/// A missing renderer skips its load but still calls the next step, so the chain always reaches
	/// LoadingSceneTextureFinish.
	/// </summary>
	void LoadingSceneTexture_1(){
		if (this.m_FloorIn != null) {
			CSLoadingTexture.LoadAndInstanceByAsync (s_ChapterData.m_FloorTextureIn, "Texture/Scene/boxing_ring_base", true, LoadingSceneTexture_2, this.m_FloorIn.material);
		} else {
			LoadingSceneTexture_2 (null);
		}
	}

	/// <summary>
	/// The loaded texture argument is not used; it only matches the loader's callback signature.
	/// </summary>
	void LoadingSceneTexture_2(Texture2D GO){
		if (this.m_FloorOut != null) {
			CSLoadingTexture.LoadAndInstanceByAsync (s_ChapterData.m_FloorTextureOut, "Texture/Scene/boxing_ring_base", true, LoadingSceneTextureFinish, this.m_FloorOut.material);
		} else {
			LoadingSceneTextureFinish (null);
		}
	}
		
	/// <summary>
	/// OnGameReadyEvent must run before InitGame and OnGameStartEvent because it resets the timers,
	/// round index and positions that those steps and Update rely on.
	/// </summary>
	void LoadingSceneTextureFinish(Texture2D GO){
		OnGameReadyEvent ();
		SetFightCameraActive (true);
		InitGame ();
		OnGameStartEvent ();
	}

	private void Update () {
		if (s_GameState == GAMESTATE.GAMEING) {
			// Unscaled time keeps the fight-duration count true to real time even when auto fight
			// speeds things up.
			m_GameTimer += Time.unscaledDeltaTime;
		}

		switch (s_GameState) {
			case GAMESTATE.GAMEING:
				// In the tutorial the round clock stops. Each side's AI is started once, using
				// m_First as a guard so GameStartRun is not called again on later frames.
				if (!CSTutorialManager.Instance.IsInTutorial ()) {
					m_RoundTime -= Time.deltaTime;
				} else {
					if (!m_RoleEnemy.m_AICommand.m_First) {
						m_RoleEnemy.m_AICommand.m_First = true;
						m_RoleEnemy.m_AICommand.GameStartRun ();
					}
					if (!m_RolePlayer.m_AICommand.m_First) {
						m_RolePlayer.m_AICommand.m_First = true;
						m_RolePlayer.m_AICommand.GameStartRun ();
					}
				}

				// Rounds before the last one go to the intermission when their time runs out; the
				// last round ends the fight. For example, with m_RoundCount 3, rounds 1 and 2 go
				// to the intermission and round 3 ends the fight.
				if (m_RoundIndex < s_ChapterData.m_RoundCount) {
					if (m_RoundTime <= 0) {
						m_RoundTime = 0;
						OnGameInterMissionReadyEvent ();
					}
				} else {
					if (m_RoundTime <= 0) {
						m_IsTimeOut = true;
						m_RoundTime = 0;
						// In chapter 4 of the Special type, running out of time makes the player
						// the winner; every other chapter gives the win to the enemy.
						if (s_ChapterData.m_Type == CSDatabase.CSChapterType.Special && s_ChapterData.m_Chapter == 4) {
							m_RoleEnemy.ChangeState (CSStateData.STATE.LOSE);
							m_RolePlayer.ChangeState (CSStateData.STATE.WIN);
						} else {
							m_RoleEnemy.ChangeState (CSStateData.STATE.WIN);
							m_RolePlayer.ChangeState (CSStateData.STATE.LOSE);
						}
					}
				}
				break;
			case GAMESTATE.GAME_KO:
				if (m_KOTouchEnable) {
					m_KOTimer += Time.deltaTime;
					// The loser gets up only if the touch value reaches 100 while the KO timer is
					// still at or under 10 seconds.
					if (m_KOTimer <= 10 && m_KOTouchValue >= 100) {
						if (CSInterfaceGame.s_Instance != null) {
							CSInterfaceGame.s_Instance.HideGameKO (true);
						}

						s_GameState = GAMESTATE.GAME_KOCLIMB;
						if (CSCameraState.s_instance != null) {
							if (m_KOLoser == ROLE_TYPE.ENEMY) {
								CSCameraState.s_instance.CameraAnimatorState = "Camera_Enemy_Down3";
							} else {
								// The KOLose animator integer picks the player's fall camera.
								// Values other than 1 and 2 leave the camera unchanged.
								int loseparm = m_RolePlayer.m_Animator.GetInteger("KOLose");
								if (loseparm == 1) {
									CSCameraState.s_instance.CameraAnimatorState = "Camera_Player_Down_B3";
								} else if (loseparm == 2) {
									CSCameraState.s_instance.CameraAnimatorState = "Camera_Player_Down_C3";
								}
							}
						}
					}
				}

				// Once 10 seconds pass without a climb, OnGameOverChangeState runs 0.95 s later;
				// the m_GameOver flag keeps this from being scheduled again.
				if (m_KOTimer > 10 && !m_GameOver) {
					m_GameOver = true;
					Invoke ("OnGameOverChangeState", 0.95f);
				}
				break;
			case GAMESTATE.GAME_KOCLIMB:
				// The fight resumes only after both fighters have settled back into COMMAND.
				if (m_RoleEnemy.CurrentStateIndex == CSStateData.STATE.COMMAND && m_RolePlayer.CurrentStateIndex == CSStateData.STATE.COMMAND) {
					OnGameKOClimbEvent ();
				}
				break;
		}
	}

	public void ShowLight () {
		m_Light_Char.gameObject.SetActive (true);
		m_Light_Scene.gameObject.SetActive (true);
	}

	/// <summary>
	/// GAMEREADY also turns off the side effects of the s_InAutoFight setter and makes
	/// OnGamePauseEvent do nothing until OnGameStartEvent.
	/// </summary>
	public void OnGameReadyEvent () {
		s_GameState = GAMESTATE.GAMEREADY;

		m_CSCharManager.SetInitTransform (true);
		m_RolePlayer.init ();
		m_RoleEnemy.init ();
		if (CSCameraState.s_instance != null) {
			CSCameraState.s_instance.init ();
		}
		m_CSCharManager.SetColliderEnable (true, false);
		if (CSLoadEffectObj.s_instance != null) {
			CSLoadEffectObj.s_instance.InitEffect ();
		}

		// Every per-match counter is reset here. This reads s_ChapterData.m_RoundTimer, so chapter
		// data has to be set.
		m_GameTimer = 0;
		m_RoundTime = s_ChapterData.m_RoundTimer;
		m_RoundIndex = 1;
		m_KOTimer = 0;
		m_KOTouchValue = 0;
		m_KOTouchEnable = false;
		m_LoopAudio = int.MaxValue;
		m_ChangeTimeSpeed = 3;

		// Both fighters start from the scene's entry markers.
		m_RoleEnemy.transform.position = m_EnterToScene_Enemy.position;
		m_RolePlayer.transform.position = m_EnterToScene_Player.position;

		CSFaceManager.m_State = CSFaceManager.FACE_STATE.FIGHT;
	}

	/// <summary>
	/// The fight music handle is taken at once. The camera and the UI_READY change for both roles
	/// wait until InterfaceGame has loaded.
	/// </summary>
	public void OnGameStartEvent () {
		s_GameState = GAMESTATE.GAMESTART;
		m_IsGameOver = false;

		// Auto fight carried over from an earlier match brings back the faster speed at the start.
		if (s_InAutoFight) {
			s_TimeSpeed = s_ChangeTimeSpeed;
		}
		CSSceneManager.s_instance.TimeScaleController (1);
		s_IsFirstParstLevel = false;
		CSInterfaceBasicInfo.s_instance.OnBasicDisplay (BASICINFO.NULL);
		// Each fighter gets its m_initPosition under the key "RecordPos" as it enters UI_READY,
		// and the loading screen is hidden only after that.
		CSUIsManager.s_LoadMainUI ("InterfaceGame", string.Empty, delegate () {
			if (CSCameraState.s_instance != null) {
				CSCameraState.s_instance.CameraAnimatorState = "Camera_StartGame";
			}

			Hashtable enemyparm = new Hashtable ();
			enemyparm.Add ("RecordPos", m_RoleEnemy.m_CSCharControl.m_initPosition);
			m_RoleEnemy.ChangeState (CSStateData.STATE.UI_READY, enemyparm);

			Hashtable playerparm = new Hashtable ();
			playerparm.Add ("RecordPos", m_RolePlayer.m_CSCharControl.m_initPosition);
			m_RolePlayer.ChangeState (CSStateData.STATE.UI_READY, playerparm);
			CSUIsManager.s_ShowLoading (false);
		});
		m_LoopAudio = CSAudioManager.m_AudioManager.PlaySound (true, 24, true);
	}

	/// <summary>
	/// The UI plays the round intro for m_RoundIndex and then calls OnGameingEvent. Without the
	/// game UI the round never starts from here.
	/// </summary>
	public void OnCallPlayRound () {
		if (CSInterfaceGame.s_Instance != null) {
			CSInterfaceGame.s_Instance.PlayRound (OnGameingEvent, m_RoundIndex);
		}
	}

	public void OnGameingEvent () {
		// When BALive.GateGameing returns true, the call ends without changing state.
		if (BALive.GateGameing ()) return;
		// A late callback during GAMEREADY is ignored, so fighting cannot start before
		// OnGameStartEvent.
		if (s_GameState != GAMESTATE.GAMEREADY) {
			s_GameState = GAMESTATE.GAMEING;
			CSTutorialManager.Instance.DoTutorial ();
			m_RolePlayer.m_TutorialCanCommand = true;
			if (CSCameraState.s_instance != null) {
				CSCameraState.s_instance.CameraAnimatorState = "Camera_Battle02";
			}
		}
	}

	/// <summary>
	/// Starts the intermission: normal speed, both fighters sent to COMMAND with their combos
	/// cancelled, and hit text closed. The UI then plays its intermission and calls
	/// OnGameInterMissionEvent.
	/// </summary>
	public void OnGameInterMissionReadyEvent () {
		s_GameState = GAMESTATE.GAME_INTERMISSION;

		s_TimeSpeed = 1;
		CSSceneManager.s_instance.TimeScaleController (1);
		if (CSInterfaceGame.s_Instance != null) {
			CSInterfaceGame.s_Instance.ChangeTimeSpeedText ();
		}
		CSAudioManager.m_AudioManager.PlaySound (true, 25, false);

		// Putting both fighters in COMMAND here also stops Update's round clock, because the state
		// is no longer GAMEING.
		m_RolePlayer.ChangeState (CSStateData.STATE.COMMAND);
		m_RoleEnemy.ChangeState (CSStateData.STATE.COMMAND);
		m_RolePlayer.CancelCombo ();
		m_RoleEnemy.CancelCombo ();
		if (CSInterfaceGame.s_Text != null) {
			CSInterfaceGame.s_Text.CloseTextHit ();
		}

		if (CSInterfaceGame.s_Instance != null) {
			CSInterfaceGame.s_Instance.PlayInterMission (OnGameInterMissionEvent);
		}
	}

	/// <summary>
	/// Stages the intermission scene: the player plays ADD_EFFECT at the intermission marker, the
	/// chair comes into view and the enemy is moved out of the way.
	/// </summary>
	public void OnGameInterMissionStartEvent () {
		m_RolePlayer.ChangeState (CSStateData.STATE.ADD_EFFECT);
		if (CSCameraState.s_instance != null) {
			CSCameraState.s_instance.CameraAnimatorState = "Camera_InterMission";
		}
		if (CSInterfaceGame.s_Instance != null) {
			CSInterfaceGame.s_Instance.UIBuffInit ();
		}

		m_CSCharManager.SetInitTransform (false);
        m_RolePlayer.transform.position = m_InterMission_Player.position;
        m_RolePlayer.transform.rotation = m_InterMission_Player.rotation;
		m_Logistics_Chair.transform.position = m_Logistics_ChairPos.position;
		// The enemy is mirrored through the origin in x and z. A marker at (2, 0, 5) puts the
		// enemy at (-2, 0, -5).
		m_RoleEnemy.transform.position = new Vector3 (m_InterMission_Player.position.x * -1f, m_InterMission_Player.position.y, m_InterMission_Player.position.z * -1f);
	}

	/// <summary>
	/// Between rounds each role recovers. Durable grows by m_ReplyDurable, Blood is refilled to the
	/// new Durable, and dizzy and TKO counts are cleared. For example, Durable 60 with reply 15
	/// gives Durable 75 and Blood 75.
	/// </summary>
	public void OnGameInterMissionEvent () {
		foreach (ROLE_TYPE role in m_RoleFightInfo.Keys) {
			// (int)role is used as the index into m_CSCharControl, so the enum values must match
			// the control array's order.
			m_RoleFightInfo[role].Durable += CSCharManager.instance.m_CSCharControl[(int)role].m_RoleInfoAddition.m_ReplyDurable;
			m_RoleFightInfo[role].Blood = m_RoleFightInfo[role].Durable;
			m_RoleFightInfo[role].Dizzy = 0;
			m_RoleFightInfo[role].IndexTKO = 0;
		}

		m_RolePlayer.m_FaceManager.Change ();
		m_RoleEnemy.m_FaceManager.Change ();

		if (CSInterfaceGame.s_Instance != null) {
			CSInterfaceGame.s_Instance.PlayAutoRoundTime ();
		}
	}

	/// <summary>
	/// Plays the intermission again, this time ending in OnCallPlayRound, which starts the next
	/// round's intro.
	/// </summary>
	public void OnGameInterMissionEndEvent () {
		if (CSInterfaceGame.s_Instance != null) {
			CSInterfaceGame.s_Instance.PlayInterMission (OnCallPlayRound);
		}
	}

	/// <summary>
	/// Leaves the intermission: the auto speed comes back, the round timer is refilled and the
	/// round index goes up by one before the UI rebuilds.
	/// </summary>
	public void OnGameInterMissionLeaveEvent () {
		if (s_InAutoFight) {
			s_TimeSpeed = s_ChangeTimeSpeed;
		}
		CSSceneManager.s_instance.TimeScaleController (1);

		m_RoundTime = s_ChapterData.m_RoundTimer;
		m_RoundIndex += 1;

		if (CSInterfaceGame.s_Instance != null) {
			CSInterfaceGame.s_Instance.Init ();
			CSInterfaceGame.s_Instance.ModeFight (s_InAutoFight);
		}
		if (CSCameraState.s_instance != null) {
			CSCameraState.s_instance.CameraAnimatorState = "Camera_Battle02";
		}
        // The chair is parked 100 units below its marker instead of being hidden.
        m_Logistics_Chair.transform.position = m_Logistics_ChairPos.position + new Vector3 (0, -100, 0);

        m_CSCharManager.SetInitTransform (true);

		if (CSCameraState.s_instance != null) {
			CSCameraState.s_instance.init ();
		}
	}

	/// <summary>
	/// Only records the KO. Touch input stays off until OnGameKOTimeEvent enables it.
	/// </summary>
	public void OnGameKOEvent (ROLE_TYPE role) {
		s_GameState = GAMESTATE.GAME_KO;
		m_KOLoser = role;

		if (CSInterfaceGame.s_Instance != null) {
			CSInterfaceGame.s_Instance.SetUIKOCount ();
		}
	}

	/// <summary>
	/// Opens the window in which the fallen role can get up; the KO branch of Update watches that
	/// window.
	/// </summary>
	public void OnGameKOTimeEvent () {
		m_KOTouchEnable = true;
		// A manually played player who is down gets real-time speed to tap. An enemy KO or auto
		// fight keeps the current speed.
		if ((int)m_KOLoser == (int)ROLE_TYPE.PLAYER && !s_InAutoFight) {
			s_TimeSpeed = 1;
			CSSceneManager.s_instance.TimeScaleController (1);
		}
		if (CSInterfaceGame.s_Instance != null) {
			CSInterfaceGame.s_Instance.ChangeTimeSpeedText ();
		}

		s_instance.m_RolePlayer.CancelCombo ();
		s_instance.m_RoleEnemy.CancelCombo ();
		if (CSInterfaceGame.s_Text != null) {
			CSInterfaceGame.s_Text.CloseTextHit ();
		}

		if (CSCameraState.s_instance != null) {
			if (m_KOLoser == ROLE_TYPE.ENEMY) {
				CSCameraState.s_instance.CameraAnimatorState = "Camera_Enemy_Down2";
			} else {
				int loseparm = m_RolePlayer.m_Animator.GetInteger("KOLose");
				if (loseparm == 1) {
					CSCameraState.s_instance.CameraAnimatorState = "Camera_Player_Down_B2";
				} else if (loseparm == 2) {
					CSCameraState.s_instance.CameraAnimatorState = "Camera_Player_Down_C2";
				}
			}
		}
		// A nonzero Skill_KOClimb tweens the touch value linearly to 100 over that many seconds.
		// With 4 it fills in 4 s and the climb succeeds; a value above 10 lets the KO timer run
		// out first.
		if (m_RoleFightInfo[m_KOLoser].Skill_KOClimb != 0) {
			HOTween.To (this, (m_RoleFightInfo[m_KOLoser].Skill_KOClimb * 1), new TweenParms ()
				.Prop ("KOTouchValue", 100f).Ease (EaseType.Linear));
		}
		if (CSInterfaceGame.s_Instance != null) {
			// Passes true when the player is in SKILL_KO state at this moment.
			CSInterfaceGame.s_Instance.PlayKOTime (m_RolePlayer.CurrentStateIndex == CSStateData.STATE.SKILL_KO);
		}
	}

	/// <summary>
	/// Called from Update once both fighters are in COMMAND after a successful climb. It restores
	/// the speed, clears the KO counters and the loser's damage, and resumes through the fight
	/// text.
	/// </summary>
	void OnGameKOClimbEvent () {
		if (s_InAutoFight) {
			s_TimeSpeed = s_ChangeTimeSpeed;
		}
		CSSceneManager.s_instance.TimeScaleController (1);
		if (CSInterfaceGame.s_Instance != null) {
			CSInterfaceGame.s_Instance.ChangeTimeSpeedText ();
		}

		m_KOTouchValue = 0;
		m_KOTimer = 0;
		m_KOTouchEnable = false;

		// Only the loser is refilled, and only Blood is set back to Durable; Durable itself is
		// unchanged.
		m_RoleFightInfo[m_KOLoser].Blood = m_RoleFightInfo[m_KOLoser].Durable;
		m_RoleFightInfo[m_KOLoser].Dizzy = 0;

        if ((int)m_KOLoser == (int)ROLE_TYPE.ENEMY) {
            m_RoleEnemy.m_FaceManager.Change ();
		} else if ((int)m_KOLoser == (int)ROLE_TYPE.PLAYER) {
            m_RolePlayer.m_FaceManager.Change ();
		}

		if (CSInterfaceGame.s_Text != null) {
			// The fight text calls OnGameingEvent when it finishes, which puts the state back to
			// GAMEING.
			CSInterfaceGame.s_Text.PlayFight (OnGameingEvent);
		}
		if (CSCameraState.s_instance != null) {
			CSCameraState.s_instance.init ();
		}
	}

	/// <summary>
	/// Called by name through Invoke, so renaming it breaks the KO timeout. It hands the win and
	/// the loss out from m_KOLoser.
	/// </summary>
	void OnGameOverChangeState () {
		if ((int)m_KOLoser == (int)ROLE_TYPE.ENEMY) {
			m_RoleEnemy.ChangeState (CSStateData.STATE.LOSE);
			m_RolePlayer.ChangeState (CSStateData.STATE.WIN);
		} else if ((int)m_KOLoser == (int)ROLE_TYPE.PLAYER) {
			m_RolePlayer.ChangeState (CSStateData.STATE.LOSE);
			m_RoleEnemy.ChangeState (CSStateData.STATE.WIN);
		}
	}

	/// <summary>
	/// Records the loser, restores normal speed and stops the looping fight sound.
	/// </summary>
	public void OnGameOverEvent (ROLE_TYPE role) {
		s_GameState = GAMESTATE.GAMEOVER;

		m_KOLoser = role;
		s_TimeSpeed = 1;
		CSSceneManager.s_instance.TimeScaleController (1);
		if (CSInterfaceGame.s_Instance != null) {
			CSInterfaceGame.s_Instance.SetUIKOCount ();
		}
		m_LoopAudio = CSAudioManager.m_AudioManager.PlaySound (false, m_LoopAudio, false);
	}

	/// <summary>
	/// Evaluate runs first so that m_GameEvaluate is filled before any report is sent. Each text
	/// animation calls CheckSendPacket when it ends.
	/// </summary>
	public void OnGameOverShowUI () {
		Evaluate ();

		// With time left, the loser's IndexTKO below its Skill_KOCount plays a KO or BeKO text,
		// and reaching the count plays TKO. With no time left, Special chapter 4 sends at once.
		if (s_ChapterData.m_Type == CSDatabase.CSChapterType.Special && s_ChapterData.m_Chapter == 4) {
			if (m_RoundTime > 0) {
				if (m_RoleFightInfo[m_KOLoser].IndexTKO < m_RoleFightInfo[m_KOLoser].Skill_KOCount) {
					if (CSInterfaceGame.s_Instance != null) {
						CSInterfaceGame.s_Instance.HideGameKO (false);
					}

					if (CSInterfaceGame.s_Text != null) {
						if ((int)m_KOLoser == (int)ROLE_TYPE.ENEMY) {
							CSInterfaceGame.s_Text.PlayKO (CheckSendPacket);
						} else {
							CSInterfaceGame.s_Text.PlayBeKO (CheckSendPacket);
						}
					}
				} else {
					if (CSInterfaceGame.s_Text != null) {
						CSInterfaceGame.s_Text.PlayTKO (CheckSendPacket);
					}
				}
			} else {
				CheckSendPacket ();
			}
		} else {
			// Same choice as above, except that a timed-out fight plays the time-KO text before
			// sending. When CSInterfaceGame.s_Text is null, these branches send nothing.
			if (m_RoundTime > 0) {
				if (m_RoleFightInfo[m_KOLoser].IndexTKO < m_RoleFightInfo[m_KOLoser].Skill_KOCount) {
					if (CSInterfaceGame.s_Instance != null) {
						CSInterfaceGame.s_Instance.HideGameKO (false);
					}

					if (CSInterfaceGame.s_Text != null) {
						if ((int)m_KOLoser == (int)ROLE_TYPE.ENEMY) {
							CSInterfaceGame.s_Text.PlayKO (CheckSendPacket);
						} else {
							CSInterfaceGame.s_Text.PlayBeKO (CheckSendPacket);
						}
					}
				} else {
					if (CSInterfaceGame.s_Text != null) {
						CSInterfaceGame.s_Text.PlayTKO (CheckSendPacket);
					}
				}
			} else {
				if (CSInterfaceGame.s_Text != null) {
					CSInterfaceGame.s_Text.PlayBeTimeKO (CheckSendPacket);
				}
			}
		}
	}

	/// <summary>
	/// Thin hook used as the text-animation callback; it forwards straight to SendPacket.
	/// </summary>
	void CheckSendPacket () {
		SendPacket ();
	}

	/// <summary>
	/// When connected, it clears any pending docking callback and sends now. When not, it blocks
	/// input and stores SendPacket in m_DockingFinishCB so the report goes out after docking.
	/// </summary>
	void CheckServerConnect () {
		CSMessageWaitServer.s_instance.SetVisible (true);
		if (CSCommunication.IsConnected ()) {//與server連線中
			Debug.Log ("與server連線中");
			CSNetworkManager.s_instance.m_DockingFinishCB = null;
			SendPacket ();
		} else {
			Debug.Log ("與server失去連線");
			CSNotClickPanel.s_instance.SetVisible (true);
			CSNetworkManager.s_instance.m_DockingFinishCB = SendPacket;
		}
	}

	/// <summary>
	/// Hides the wait and blocking panels, then sends the report for the chapter type. PVP,
	/// EliteBattle and Assassin report both wins and losses; Dream and the other types report only
	/// a win and show the failure screen locally for a loss.
	/// </summary>
	void SendPacket () {
		if (s_ChapterData==null) {
			return;
		}

		Debug.Log ("發送戰鬥結果Packet");
		CSMessageWaitServer.s_instance.SetVisible (false);
		CSNotClickPanel.s_instance.SetVisible (false);
		if (s_ChapterData.m_Type == CSDatabase.CSChapterType.PVP) {
			SendReportPvpChapter ();
		} else if (s_ChapterData.m_Type == CSDatabase.CSChapterType.EliteBattle) {
			SendReportEliteChapter ();
		} else if (s_ChapterData.m_Type == CSDatabase.CSChapterType.Assassin) {
			SendReportAssassinChapter (m_GameEvaluate);
		} else if (s_ChapterData.m_Type == CSDatabase.CSChapterType.Dream) {
			// Dream also returns without doing anything when the player role is not set.
			if (m_RolePlayer == null) {
				return;
			}
			if (m_RolePlayer.CurrentStateIndex == CSStateData.STATE.WIN) {
				SendReportChapter (m_GameEvaluate);
				CSTutorialManager.Instance.DoTutorial ();
				CSTutorialManager.Instance.Click ();
				if (s_ChapterData != null) {
					// When this Dream chapter is the BattleFree1 unlock chapter and tutorial 17 is
					// not finished, the tutorial stage is sent and that tutorial ends.
					if (CSDatabase.instance.GetUnLockData (CSDatabase.LockType.BattleFree1.ToString ()).m_Value == s_ChapterData.m_ID && !CSTutorialManager.Instance.CheckIsFinish (17)) {
						CSTutorialManager.Instance.SendTutorialStage (TutorialType.BattleFree1, 1);
						CSTutorialManager.Instance.TutorialEndOther (TutorialType.BattleFree1);
					}
				}
			} else {
				if (CSInterfaceGame.s_Instance != null) {
					CSInterfaceGame.s_Instance.PlayGameOver (false);
				}
			}
		} else {
			if (m_RolePlayer.CurrentStateIndex == CSStateData.STATE.WIN) {
				SendReportChapter (m_GameEvaluate);
			} else {
				if (CSInterfaceGame.s_Instance != null) {
					CSInterfaceGame.s_Instance.PlayGameOver (false);
				}
			}
		}
	}

	/// <summary>
	/// Loads the "Null" scene first and calls ResetGame from the load callback, after the fight
	/// scene is gone.
	/// </summary>
	void BackLogin (bool ConnentEnd, string Text) {
		Debug.Log ("BackLogin " + Text);
		CSUIsManager.s_LoadScene ("Null", delegate () {
			CSSceneManager.s_instance.ResetGame (false, ConnentEnd, Text);
		});
	}

	public void SendReportChapter (List<int> LevelScore) {
		// NPC chapters never contact the server: they show the win screen at once and leave
		// m_IsGameOver false.
		if (s_ChapterData.m_Type == CSDatabase.CSChapterType.NPC) {
			if (CSInterfaceGame.s_Instance != null) {
				CSInterfaceGame.s_Instance.PlayGameOver (true);
			}
			return;
		}
		// Marks the chapter as settled for ShowLeaveReward.
		m_IsGameOver = true;

		CSMessageWaitServer.s_instance.SetVisible (true);

		Hashtable local = null;
		// local stays null when online, leaving the results to the server. Dream chapters, or play
		// with no connection, build the full result here instead.
		if (s_ChapterData.m_Type == CSDatabase.CSChapterType.Dream || !CSNetworkManager.s_NowNetwork.m_Connection) {
			local = new Hashtable ();
			local.Add ("res", "0");
			int progress = 0;
			// For the Noraml type, progress is the next section's ID, or the first section of the
			// next chapter, when that ID is above the current general level. Otherwise it stays at
			// the current level. Other types send 0.
			if (s_ChapterData.m_Type == CSDatabase.CSChapterType.Noraml) {
			
				CSDatabase.ChapterInfo data = CSDatabase.instance.GetNextSection (s_ChapterData.m_ID);
				if (data == null) {
					data = CSDatabase.instance.GetChapterFirstInfo (s_ChapterData.m_Type, s_ChapterData.m_Chapter + 1, s_ChapterData.m_Mode);
				}
				progress = CSDataCenter.m_PKHallRoad.ChapterLevel_General;
				if (data != null) {
					if (data.m_ID > CSDataCenter.m_PKHallRoad.ChapterLevel_General) {
						progress = data.m_ID;
					}
				}
			}
			local.Add ("progress", progress);
			int Lv = CSDataCenter.m_PKHallRoad.LV;
			// m_AddPlayerExp is a percent bonus. A bonus of 20 makes the ratio 1.2, and 50 chapter
			// exp then adds (int)60.
			float ExpRatio = 1 + CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_RoleInfoAddition.m_AddPlayerExp * 0.01f;
			int temp = CSDataCenter.m_PKHallRoad.Exp + (int)(s_ChapterData.m_Exp_Hallroad * ExpRatio);
			int need = CSDatabase.instance.GetHallroadExp (Lv);
			// Carries the overflow into levels. With exp 90 + 60 = 150 and 100 needed at level 5,
			// the result is level 6 with 50 left; the loop stops if level 6 needs more than 50.
			// GetHallroadExp must return positive values for the loop to end.
			while (temp >= need) {
				Lv += 1;
				temp -= need;
				need = CSDatabase.instance.GetHallroadExp (Lv);
			}
			local.Add ("player_lv", Lv);
			local.Add ("player_exp", temp);

			// Dream chapters report a fixed role level 1 with 0 exp instead of working out role
			// progress.
			if (s_ChapterData.m_Type == CSDatabase.CSChapterType.Dream) {
				local.Add ("role_lv", 1);
				local.Add ("role_exp", 0);
			} else {

				int Lv_Role = CSDataCenter.m_PKRoleInfo.LV;
				float ExpRatio_Role = 1 + CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_RoleInfoAddition.m_AddRoleExp * 0.01f;
				int temp_Role = CSDataCenter.m_PKRoleInfo.Exp + (int)(s_ChapterData.m_Exp_Player * ExpRatio_Role);
				int need_Role = CSDatabase.instance.GetRoleExp (Lv_Role);
				while (temp_Role >= need_Role) {
					Lv_Role += 1;
					temp_Role -= need_Role;
					need_Role = CSDatabase.instance.GetRoleExp (Lv_Role);
				}
				local.Add ("role_lv", Lv_Role);
				local.Add ("role_exp", temp_Role);
			}


			List<CSDatabase.RewardInfo> CSRewardInfo = CSDatabase.instance.GetChapterRewardOfIconById (s_ChapterData.m_ID);
			int gold1 = 0;
			int gold2 = 0;
			int gold3 = 0;
			// For Dream, gold1 takes the chapter's gcoin reward amount, the last match if there
			// are several. Other types get three random amounts from 1000 to 4999, since the
			// integer Random.Range excludes the upper bound.
			if (s_ChapterData.m_Type == CSDatabase.CSChapterType.Dream) {//取得金錢
				foreach (var RewardItem in CSRewardInfo) {
					if (RewardItem.m_ID == "gcoin") {
						gold1 = RewardItem.m_Amount;
					}
				}
			} else {
				gold1 = Random.Range (1000, 5000);
				gold2 = Random.Range (1000, 5000);
				gold3 = Random.Range (1000, 5000);
			}
			ArrayList gold = new ArrayList ();
			gold.Add (gold1);
			gold.Add (gold2);
			gold.Add (gold3);
			local.Add ("gold", gold);

			ArrayList reward = new ArrayList ();
			List<CSDatabase.ItemInfo> blueprints = CSDatabase.instance.GetItemListByItemEffectCode (CSDatabase.ItemEffectCode.Blueprint);
			foreach (CSDatabase.RewardInfo RewardItem in CSRewardInfo) {
				bool isBlueprint = false;
				// Blueprint items are dropped from the reward list only in the chapter that
				// unlocks BattleAI.
				if (s_ChapterData.m_ID == CSDatabase.instance.GetUnLockData (CSDatabase.LockType.BattleAI.ToString ()).m_Value) {//解開說明書AI的關卡
					for (int index = 0; index < blueprints.Count; index++) {
						if (blueprints [index].m_id == RewardItem.m_ID) {
							isBlueprint = true;
						}
					}
				}
				// gcoin is left out because the gold list carries it. Each remaining entry is an
				// [id, amount] ArrayList.
				if (!isBlueprint) {
					if (RewardItem.m_ID != "gcoin") {
						ArrayList item = new ArrayList ();
						item.Add (RewardItem.m_ID);
						item.Add (RewardItem.m_Amount);
						reward.Add (item);
					}
				}
			}
			local.Add ("reward", reward);

			// AP after the fight is the current AP minus the entry cost plus the refund. For
			// example, 30 - 6 + 2 = 26. ap_time is multiplied by 1000 into a long.
			local.Add ("ap", CSDataCenter.m_PKHallRoad.AP - s_ChapterData.m_AP_Need + s_ChapterData.m_AP_Fail);
			local.Add ("ap_time", CSDataCenter.m_PKHallRoad.APLastAddTime * 1000L);
		}

		// The scores are copied into an ArrayList for the packet. m_IsPass comes from the chapter
		// data, not from the fight result.
		ArrayList LevelScoreArray = new ArrayList ();
		for (int i = 0; i < LevelScore.Count; i++) {
			LevelScoreArray.Add (LevelScore [i]);
		}
		ArrayList rate = CSGlobalScript.s_SendPacketRate ();
		bool IsPass = s_ChapterData.m_IsPass;
		ReportChapterC2S.Send (LevelScoreArray, rate, IsPass, local);
	}

	/// <summary>
	/// Any nonzero error shows the connection message and goes back through BackLogin; none of the
	/// result is applied then.
	/// </summary>
	void OnReportChapterRespond (int error, CSRespondData.ReportChapterResult _Result) {
		CSMessageWaitServer.s_instance.SetVisible (false);
		if (error == 0) {// define.h
			m_Role_lv = _Result.role_lv;
			m_Role_exp = _Result.role_exp;
			m_Coin = _Result.gold;
			m_Reward = _Result.reward;

			s_IsFirstParstLevel = CSDataCenter.s_instance.SetDataWithReportChapterResult (_Result);

			// The stored grade for each slot keeps the lowest nonzero value, since 1 is the best
			// grade. Stored [3, 0, 2] with new [2, 4, 0] becomes [2, 4, 2]. Mode 1 also counts one
			// more daily run.
			if (s_ChapterData.m_Type == CSDatabase.CSChapterType.Noraml) {
				if (s_ChapterData.m_Mode == 1) {
					s_ChapterData.m_DayAccTimes++;
				}
				for (int i = 0; i < 3; i++) {
					int tempScore = m_GameEvaluate [i];
					if (tempScore != 0) {
						int chatperScore = s_ChapterData.m_Evaluate [i];
						if (chatperScore == 0 || tempScore < chatperScore) {
							s_ChapterData.m_Evaluate [i] = tempScore;
						}
					}
				}
			} else if (s_ChapterData.m_Type == CSDatabase.CSChapterType.Special) {
				// Special and OutSide chapters use up one remaining attempt, indexed by chapter
				// number.
				CSDataCenter.s_instance.m_SpecialTimes [s_ChapterData.m_Chapter] -= 1;
			} else if (s_ChapterData.m_Type == CSDatabase.CSChapterType.OutSide) {
				CSDataCenter.s_instance.m_OutSideTimes [s_ChapterData.m_Chapter] -= 1;
			}

			// vcoin adds to virtual coin and is reported to CSTalkingData, gcoin adds to general
			// coin, and any other id is stored as item data.
			for (int i = 0; i < m_Reward.Count; i++) {
				CSRespondData.Reward temp = m_Reward [i];
				if (temp.id == "vcoin") {
					CSDataCenter.m_PKHallRoad.Coin_Virtual += temp.amount;
					if (CSTalkingData.s_instance != null) {
						CSTalkingData.s_instance.OnReward ("Chapter", temp.amount);
					}
				} else if (temp.id == "gcoin") {
					CSDataCenter.m_PKHallRoad.Coin_General += temp.amount;
				} else {
					CSDatabase.instance.SetItemData (temp.id, temp.amount);
				}
			}

			{
				// The gold list from the reply is added on top of any gcoin reward, and the hall
				// level is snapshotted before and after it is replaced.
				PacketHallRoad phr = CSDataCenter.m_PKHallRoad;
				//--------------金錢--------------
				foreach (int temp in _Result.gold) {
					phr.Coin_General += temp;
				}
				//--------------HallRoad Level--------------
				s_PKHallRoadLevelBefore = phr.LV;
				phr.LV = _Result.player_lv;
				phr.Exp = _Result.player_exp;
				s_PKHallRoadLevelAfter = phr.LV;

                // AP before is worked out from the AP still held locally, using the same cost
                // formula as the offline report, and then the reply's AP and time replace it.
                if (s_ChapterData.m_Type == CSDatabase.CSChapterType.Noraml ||
                    s_ChapterData.m_Type == CSDatabase.CSChapterType.Special ||
                    s_ChapterData.m_Type == CSDatabase.CSChapterType.OutSide ||
                    s_ChapterData.m_Type == CSDatabase.CSChapterType.Dream) {
                    s_PKHallRoadApBefore = CSDataCenter.m_PKHallRoad.AP - s_ChapterData.m_AP_Need + s_ChapterData.m_AP_Fail;
                    phr.AP = _Result.ap;
                    phr.APLastAddTime = _Result.ap_time;
                }
			}
			if (CSInterfaceGame.s_Instance != null) {
				CSInterfaceGame.s_Instance.PlayGameOver (true);
			}
		} else {
			CSMessageDisplay.s_instance.OnMessageDisplay (Localization.Get ("Mes_ConnectBroken"), 3f);
			BackLogin (false, "OnReportChapterRespond Mes_ConnectBroken !!!!!!!!!!!!!!!");
		}
	} 

	/// <summary>
	/// Sent on win or loss with no NPC shortcut. combo counts the grades that are 1 or 2; [1, 3, 2]
	/// gives 2.
	/// </summary>
	public void SendReportAssassinChapter (List<int> LevelScore) {
		CSMessageWaitServer.s_instance.SetVisible (true);

		ArrayList LevelScoreArray = new ArrayList ();
		for (int i = 0; i < LevelScore.Count; i++) {
			LevelScoreArray.Add (LevelScore [i]);
		}
		ArrayList rate = CSGlobalScript.s_SendPacketRate ();

		int combo = 0;
		foreach (int score in m_GameEvaluate) {
			if (score == 1) {
				combo += 1;
			}
			if (score == 2) {
				combo += 1;
			}
		}
		bool IsPass = m_RolePlayer.CurrentStateIndex == CSStateData.STATE.WIN;

		// Condition values for types 1 to 9 are collected in this order so they land in the packet
		// argument positions the Send call below expects.
		int ConditionValue = GetConditionValue (1);
		int value1 = GetConditionValue (5);
		int value2 = GetConditionValue (2);
		int value3 = GetConditionValue (4);
		int value4 = GetConditionValue (3);
		int value5 = GetConditionValue (6);
		int value6 = GetConditionValue (8);
		int value7 = GetConditionValue (9);
		int value8 = GetConditionValue (7);

		Hashtable local = null;
		// Offline only. rs 0 carries the next chapter's ID, rs 1 marks the last chapter with an
		// empty progress, and -1 means a loss or an unmet condition. These match the cases in
		// OnReportAssassinChapterRespond.
		if (!CSNetworkManager.s_NowNetwork.m_Connection) {
			local = new Hashtable ();
			CSDatabase.ChapterInfo nextChapter = CSDatabase.instance.GetNextSection (s_ChapterData.m_ID);
			bool ReachCondition = CheckReachCondition ();
			if (IsPass && ReachCondition) {
				if (nextChapter != null) {
					local.Add ("rs", 0);
					local.Add ("progress", nextChapter.m_ID);
				} else {	
					local.Add ("rs", 1);	
					local.Add ("progress", string.Empty);
				}
			} else {
				local.Add ("rs", -1);
			}
			int Lv = CSDataCenter.m_PKHallRoad.LV;
			float ExpRatio = 1 + CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_RoleInfoAddition.m_AddPlayerExp * 0.01f;
			int temp = CSDataCenter.m_PKHallRoad.Exp + (int)(s_ChapterData.m_Exp_Hallroad * ExpRatio);
			int need = CSDatabase.instance.GetHallroadExp (Lv);
			while (temp >= need) {
				Lv += 1;
				temp -= need;
				need = CSDatabase.instance.GetHallroadExp (Lv);
			}
			local.Add ("player_lv", Lv);
			local.Add ("player_exp", temp);

			int Lv_Role = CSDataCenter.m_PKRoleInfo.LV;
			float ExpRatio_Role = 1 + CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_RoleInfoAddition.m_AddRoleExp * 0.01f;
			int temp_Role = CSDataCenter.m_PKRoleInfo.Exp + (int)(s_ChapterData.m_Exp_Player * ExpRatio_Role);
			int need_Role = CSDatabase.instance.GetRoleExp (Lv_Role);
			while (temp_Role >= need_Role) {
				Lv_Role += 1;
				temp_Role -= need_Role;
				need_Role = CSDatabase.instance.GetRoleExp (Lv_Role);
			}
			local.Add ("role_lv", Lv_Role);
			local.Add ("role_exp", temp_Role);

			List<CSDatabase.RewardInfo> CSRewardInfo = CSDatabase.instance.GetChapterRewardOfIconById (s_ChapterData.m_ID);
			int gold1 = Random.Range (1000, 5000);
			int gold2 = Random.Range (1000, 5000);
			int gold3 = Random.Range (1000, 5000);
			ArrayList gold = new ArrayList ();
			gold.Add (gold1);
			gold.Add (gold2);
			gold.Add (gold3);
			local.Add ("gold", gold);

			ArrayList reward = new ArrayList ();
			List<CSDatabase.ItemInfo> blueprints = CSDatabase.instance.GetItemListByItemEffectCode (CSDatabase.ItemEffectCode.Blueprint);
			foreach (CSDatabase.RewardInfo RewardItem in CSRewardInfo) {
				bool isBlueprint = false;
				if (s_ChapterData.m_ID == CSDatabase.instance.GetUnLockData (CSDatabase.LockType.BattleAI.ToString ()).m_Value) {//解開說明書AI的關卡
					for (int i = 0; i < blueprints.Count; i++) {
						if (blueprints [i].m_id == RewardItem.m_ID) {
							isBlueprint = true;
						}
					}
				}
				if (!isBlueprint) {
					if (RewardItem.m_ID != "gcoin") {
						// Reward entries here are single-key Hashtables of id to amount, unlike
						// the [id, amount] lists in SendReportChapter.
						Hashtable equip = new Hashtable ();
						equip.Add (RewardItem.m_ID, RewardItem.m_Amount);
						reward.Add (equip);
					}
				}
			}
			local.Add ("reward", reward);

			local.Add ("ap", CSDataCenter.m_PKHallRoad.AP - s_ChapterData.m_AP_Need + s_ChapterData.m_AP_Fail);
			local.Add ("ap_time", CSDataCenter.m_PKHallRoad.APLastAddTime * 1000L);
		}

		reportAssassinChapterC2S.Send (LevelScoreArray, rate, IsPass, value2, value3, value4, value5, value6, value7, combo, ConditionValue, value1, value8, local);
	}

	/// <summary>
	/// Type 0 needs a win. Types 1, 2, 4, 6, 7 and 9 pass when the value is at least
	/// m_ConditionValue, and types 3, 5 and 8 when it is at most that value. Any other type fails.
	/// </summary>
	public bool CheckReachCondition () {
		bool ReachCondition = false;
		int value = GetConditionValue (s_ChapterData.m_ConditionType);
		switch (s_ChapterData.m_ConditionType) {
			case 0://存活到最後
				ReachCondition = m_RolePlayer.CurrentStateIndex == CSStateData.STATE.WIN;
				break;
			case 1://x=總怪物血條               x>=
			case 2://x=我方閃躲個數/總閃躲次數   x>= 
			case 4://x=我方攻擊成功數/總攻擊次數 x>= 
			case 6://x=總KO數                  x>=
			case 7://x=影響戰鬥的怪物總血量      x>=
			case 9://x=怪物受到影響戰鬥的次數    x>=
				ReachCondition = value >= s_ChapterData.m_ConditionValue;
				break;
			case 3://我方KO數        x<=
			case 5://戰鬥總時間      x<=
			case 8://我方受到影響戰鬥的次數 x<=
				ReachCondition = value <= s_ChapterData.m_ConditionValue;
				break;
		}
		return ReachCondition;
	}

	/// <summary>
	/// Returns the raw stat for the given type and 0 for unknown types. Ratio types come back as
	/// truncated percentages.
	/// </summary>
	public int GetConditionValue (int type) {
		int value = 0;
		switch (type) {

			case 0://回合數
				value = s_ChapterData.m_RoundCount;
				break;
			case 1://戰鬥中承受總力量
				value = (int)m_RoleEnemy.m_RoleData.BloodAdd;
				break;
			case 2://我方閃躲個數/總閃躲次數
				// A zero denominator leaves 0. For example, 7 dodges against 20 enemy attacks
				// gives 35.
				if (m_RoleEnemy.m_RoleData.IndexAttackTotal != 0) {
					value = (int)((float)m_RolePlayer.m_RoleData.IndexDodgeSuccess / (float)m_RoleEnemy.m_RoleData.IndexAttackTotal * 100f);
				}
				break;
			case 3://我方KO數
				value = m_RolePlayer.m_RoleData.IndexTKOTotal;
				break;
			case 4://攻擊成功造成總力量/攻擊總威力
				if (m_RolePlayer.m_RoleData.IndexAttackTotal != 0) {
					// The numerator adds the player's successful attacks to the enemy's successful
					// defences. (6 + 4) / 20 gives 50.
					value = (int)((float)(m_RolePlayer.m_RoleData.IndexAttackTotalSuccess + m_RoleEnemy.m_RoleData.IndexDefenseSuccess) / (float)m_RolePlayer.m_RoleData.IndexAttackTotal * 100f);
				}
				break;
			case 5://戰鬥總時間
				value = (int)m_GameTimer;
				break;
			case 6://我方消滅敵人總數3TKO
				value = m_RoleEnemy.m_RoleData.IndexTKOTotal;
				break;
			case 7://戰鬥中承受總力量
				value = (int)m_RoleEnemy.m_RoleData.BloodMax;
				break;
			case 8://我方受到影響戰鬥的的次數
				value = m_RolePlayer.m_RoleData.IndexDizzy;
				break;
			case 9://敵人受到影響戰鬥的次數
				value = m_RoleEnemy.m_RoleData.IndexDizzy;
				break;
		}
		return value;
	}

	/// <summary>
	/// Codes 0 and 1 apply the result; -1 shows the failure screen without changing data; any other
	/// code goes back to login.
	/// </summary>
	void OnReportAssassinChapterRespond (int error, CSRespondData.ReportChapterResult _Result) {
		CSMessageWaitServer.s_instance.SetVisible (false);
		switch (error) {
			case 0:// define.h
				// progress must parse as an int here; the offline report puts the next chapter ID
				// in it.
				CSDataCenter.s_instance.m_NowAsnChapter = int.Parse (_Result.progress);
				break;
			case 1:// define.h
				CSDataCenter.s_instance.m_AsnFinished = true;
				break;
			case -1:
				if (CSInterfaceGame.s_Instance != null) {
					CSInterfaceGame.s_Instance.PlayGameOver (false);
				}
				return;
			default:
				CSMessageDisplay.s_instance.OnMessageDisplay (Localization.Get ("Mes_ConnectBroken"), 3f);
				BackLogin (false, "OnReportAssassinChapterRespond Mes_ConnectBroken !!!!!!!!!!!!!!!");
				return;
		}
		// Progress goes up for both code 0 and code 1.
		CSDataCenter.s_instance.m_NowAsnProgress++; 

		m_Role_lv = _Result.role_lv;
		m_Role_exp = _Result.role_exp;
		m_Coin = _Result.gold;
		m_Reward = _Result.reward;

		for (int i = 0; i < m_Reward.Count; i++) {
			CSRespondData.Reward temp = m_Reward [i];
			if (temp.id == "vcoin") {
				CSDataCenter.m_PKHallRoad.Coin_Virtual += temp.amount;
				if (CSTalkingData.s_instance != null) {
					CSTalkingData.s_instance.OnReward ("Chapter", temp.amount);
				}
			} else if (temp.id == "gcoin") {
				CSDataCenter.m_PKHallRoad.Coin_General += temp.amount;
			} else {
				CSDatabase.instance.SetItemData (temp.id, temp.amount);
			}
		}
		PacketHallRoad phr = CSDataCenter.m_PKHallRoad;
		//--------------金錢--------------
		foreach (int temp in _Result.gold) {
			phr.Coin_General += temp;
		}
		//--------------HallRoad Level--------------
		s_PKHallRoadLevelBefore = phr.LV;
		phr.LV = _Result.player_lv;
		phr.Exp = _Result.player_exp;
		s_PKHallRoadLevelAfter = phr.LV;
		// Unlike the chapter reply, AP before is always taken here, with the same formula.
		s_PKHallRoadApBefore = CSDataCenter.m_PKHallRoad.AP - s_ChapterData.m_AP_Need + s_ChapterData.m_AP_Fail;
		phr.AP = _Result.ap;
		phr.APLastAddTime = _Result.ap_time;

		if (CSInterfaceGame.s_Instance != null) {
			CSInterfaceGame.s_Instance.PlayGameOver (true);
		}
	}

	/// <summary>
	/// RoundResult is 1 only when the player is in WIN state. Offline, a win adds a victory and
	/// takes the opponent's rank, and a loss adds a failure and keeps the current rank.
	/// </summary>
	void SendReportPvpChapter () {
		CSMessageWaitServer.s_instance.SetVisible (true);
		int RoundResult = m_RolePlayer.CurrentStateIndex == CSStateData.STATE.WIN ? 1 : 0;

		Hashtable local = null;
		if (!CSNetworkManager.s_NowNetwork.m_Connection) {
			local = new Hashtable ();
			local.Add ("res", "0");

			if (RoundResult == 1) {
				local.Add ("victory", CSDataCenter.s_instance.m_PVP_Win + 1);
				local.Add ("fail", CSDataCenter.s_instance.m_PVP_Lose);
				local.Add ("rank", s_PVP_Opponent.m_RoleRank);

				Hashtable item = new Hashtable ();
				item.Add ("ctime", CSDataCenter.s_instance.GetNowTime () * 1000L);
				item.Add ("opponent_auid", s_PVP_Opponent.m_RoleUID);
				item.Add ("opponent_name", s_PVP_Opponent.m_RoleName);
				item.Add ("opponent_rid", s_PVP_Opponent.m_RoleID);
				item.Add ("opponent_lv", s_PVP_Opponent.m_RoleLv);
				item.Add ("variation", s_PVP_Opponent.m_RoleRank - CSDataCenter.s_instance.m_PVP_Rank);
			} else {
				local.Add ("victory", CSDataCenter.s_instance.m_PVP_Win);
				local.Add ("fail", CSDataCenter.s_instance.m_PVP_Lose + 1);
				local.Add ("rank", CSDataCenter.s_instance.m_PVP_Rank);
			}
		}
		ReportPvPBattleResultsC2S.Send (RoundResult, local);
	}

	/// <summary>
	/// The record is added only when the record list has already been fetched. The rank change is
	/// saved before m_PVP_Rank is overwritten.
	/// </summary>
	void OnReportPvpChapterRespond (int error, CSRespondData.PvpBattleEnd result) {
		CSMessageWaitServer.s_instance.SetVisible (false);
		if (error == 0) {// define.h
			m_Rank = result.rank;
			m_RankChange = CSDataCenter.s_instance.m_PVP_Rank - result.rank;
			CSDataCenter.s_instance.m_PVP_Win = result.victory;
			CSDataCenter.s_instance.m_PVP_Lose = result.fail;
			CSDataCenter.s_instance.m_PVP_Rank = result.rank;
			if (CSDataCenter.s_instance.m_IsGetPvpRecord) {
				CSDataCenter.s_instance.AddPvpRecord (
					CSDataCenter.s_instance.GetNowTime () * 1000L,
					s_PVP_Opponent.m_RoleUID,
					s_PVP_Opponent.m_RoleName,
					s_PVP_Opponent.m_RoleID,
					s_PVP_Opponent.m_RoleLv,
					m_RankChange
				);
			}
		} else {
			CSMessageDisplay.s_instance.OnMessageDisplay (Localization.Get ("Mes_ConnectBroken"), 3f);
			BackLogin (false, "OnReportPvpChapterRespond Mes_ConnectBroken !!!!!!!!!!!!!!!");
			return;
		}
		if (CSInterfaceGame.s_Instance != null) {
			if (m_RolePlayer.CurrentStateIndex == CSStateData.STATE.WIN) {
				CSInterfaceGame.s_Instance.PlayGameOver (true);
			} else {
				CSInterfaceGame.s_Instance.PlayGameOver (false);
			}
		}
	}

	/// <summary>
	/// Only the winner's remaining durability is reported, as a percent, and the loser's side is 0.
	/// A timeout reports 0 for both. Rage values are cut to int.
	/// </summary>
	void SendReportEliteChapter () {		
		CSMessageWaitServer.s_instance.SetVisible (true);
		int HP_Change = 0;
		int ANG_Change = (int)m_RolePlayer.m_RoleData.Rage;
		int eHP_Change = 0;
		if (!m_IsTimeOut) {
			if (m_RolePlayer.CurrentStateIndex == CSStateData.STATE.WIN) {
				// A positive value under 1 percent is raised to 1, so 0.004 becomes 1 rather than
				// 0 and a surviving fighter never reports empty HP.
				float value = m_RolePlayer.m_RoleData.PercentDurable * 100f;
				if (value < 1 && value > 0) {
					value = 1;
				}
				HP_Change = (int)(value);
			} else {
				float value = m_RoleEnemy.m_RoleData.PercentDurable * 100f;
				if (value < 1 && value > 0) {
					value = 1;
				}
				eHP_Change = (int)(value);
			}
			if (eHP_Change < 1 && eHP_Change > 0) {
				eHP_Change = 1;
			}
		}

		Hashtable local = null;
		if (!CSNetworkManager.s_NowNetwork.m_Connection) {
			local = new Hashtable ();
			local.Add ("res", "0");
			local.Add ("gcoin", Random.Range (1000, 5000));

			if (m_RolePlayer.CurrentStateIndex == CSStateData.STATE.WIN) {
				// Offline progress is the attached ID on a win and one less on a loss. The packet
				// below always sends the attached ID minus one.
				local.Add ("progress", s_ChapterData.m_AttachID);
			} else {
				local.Add ("progress", s_ChapterData.m_AttachID - 1);
			}

			local.Add ("role_hp", HP_Change);
			local.Add ("role_anger", ANG_Change);
			local.Add ("tag_hp", eHP_Change);
			local.Add ("tag_anger", (int)m_RoleEnemy.m_RoleData.Rage);
		}

		ReportEliteBattleC2S.Send (s_ChapterData.m_AttachID - 1, CSDataCenter.m_PKRoleInfo.RoleID, HP_Change, ANG_Change, eHP_Change, (int)m_RoleEnemy.m_RoleData.Rage, local);
	}

	/// <summary>
	/// The HP and rage of both sides are stored for the next elite fight. A nonzero error goes back
	/// to login without updating.
	/// </summary>
	void OnReportEliteChapterRespond (int error, CSRespondData.EliteBattleEnd result) {
		CSMessageWaitServer.s_instance.SetVisible (false);
		if (error == 0) {// define.h
			// The elite level is the first elite chapter's ID plus the progress offset. For
			// example, 3001 + 2 gives 3003.
			CSDataCenter.m_PKHallRoad.ChapterLevel_EliteBattle = CSDatabase.instance.GetFirstEliteBattleChapterData ().m_ID + result.progress;
			m_EliteBattleCoin = result.gcoin;
			CSDataCenter.m_PKHallRoad.Coin_General += result.gcoin;
			CSDataCenter.m_PKRoleInfo.EliteHP = result.role_hp;
			CSDataCenter.m_PKRoleInfo.EliteRage = result.role_anger;
			s_ChapterData.m_EliteNpcInfo.EliteHP = result.tag_hp;
			s_ChapterData.m_EliteNpcInfo.EliteRage = result.tag_anger;
		} else {
			CSMessageDisplay.s_instance.OnMessageDisplay (Localization.Get ("Mes_ConnectBroken"), 3f);
			BackLogin (false, "OnReportEliteChapterRespond Mes_ConnectBroken !!!!!!!!!!!!!!!");
			return;
		}

		if (CSInterfaceGame.s_Instance != null) {
			if (m_RolePlayer.CurrentStateIndex == CSStateData.STATE.WIN) {
				CSInterfaceGame.s_Instance.PlayGameOver (true);
			} else {
				CSInterfaceGame.s_Instance.PlayGameOver (false);
			}
		}
	}

	/// <summary>
	/// Does nothing in GAMEREADY. Pausing saves the state and camera and switches to GAMEPAUSE,
	/// which Update ignores, so all timers stop.
	/// </summary>
	public void OnGamePauseEvent (bool PauseEnable) {
		if (s_GameState == GAMESTATE.GAMEREADY) {
			return;
		}
		if (PauseEnable) {
			m_PauseRecordGameState = s_GameState;
			if (CSCameraState.s_instance != null) {
				m_PauseRecordCameraName = CSCameraState.s_instance.CameraAnimatorState;
			}
			s_GameState = GAMESTATE.GAMEPAUSE;
			return;
		} else if (m_PauseRecordGameState != GAMESTATE.GAMEREADY) {
			// On resume the saved state is put back unless it was GAMEREADY, and the saved camera
			// animator name is applied again.
			s_GameState = m_PauseRecordGameState;
		}
		if (CSCameraState.s_instance != null) {
			CSCameraState.s_instance.CameraAnimatorState = m_PauseRecordCameraName;
		}
	}

	/// <summary>
	/// The state becomes GAMELEAVE before s_InAutoFight is cleared, so the setter's ModeFight call
	/// runs in the leaving state.
	/// </summary>
	public void OnGameLeaveEvent (string targetUIName = "") {
		s_GameState = GAMESTATE.GAMELEAVE;
		s_InAutoFight = false;
		s_TimeSpeed = 1;
		CSExploderCamera.s_instance.HideCamera ();
		CSSceneManager.s_instance.TimeScaleController (1);
		CSFavorite_FightInfo.s_instance.m_Plane.gameObject.SetActive (false);
		CSMessageDisplay.s_instance.OnMessageHide ();
		CSInterfaceBattleLoading.s_instance.SetVisible (true);
		// Colliders and state machines are turned off. The role and skill sounds that InitGame
		// loaded are removed further down.
		m_CSCharManager.SetColliderEnable (false, true);
		m_CSCharManager.SetStateMachineEnable (false);
		m_LoopAudio = CSAudioManager.m_AudioManager.PlaySound (false, m_LoopAudio, false);
		CSFaceManager.m_State = CSFaceManager.FACE_STATE.NORMAL;
		CSAudioManager.m_AudioManager.ChangeMusic (5, true);

		CSDatabase.RoleInfo info = CSDatabase.instance.GetRoleInfoById (CSDataCenter.m_PKRoleInfo.RoleID);
		CSAudioManager.m_AudioManager.RemoveRoleSound (info.m_sound);
		CSAudioManager.m_AudioManager.RemoveRoleSound (s_FightingNpcInfo.m_sound);
		CSAudioManager.m_AudioManager.RemoveRoleSound ("Skill");

		// With no target, it goes back to Hallroad when the UI before the current one in the front
		// list was InterfaceBoxingHall, and to the "Null" scene otherwise. Both paths end in
		// LoadSceneCallback.
		if (string.IsNullOrEmpty (targetUIName)) {
			if (CSUIsManager.s_FrontList.Count >= 2 && CSUIsManager.s_FrontList [CSUIsManager.s_FrontList.Count - 2] == "InterfaceBoxingHall") {
				CSUIsManager.s_LoadScene_FrontUI ("Hallroad", LoadSceneCallback);
			} else {
				CSUIsManager.s_LoadScene_FrontUI ("Null", LoadSceneCallback);
			}
			return;
		}

		// A named target loads Hallroad and opens the matching panel. Names it does not recognise
		// open nothing, but LoadSceneCallback still runs.
		CSUIsManager.s_LoadScene ("Hallroad", delegate () {
			if (CSCharManager.instance != null) {
				CSCharManager.instance.ChangePlayerAnimatorController (0, ROLE_TYPE.PLAYER);
				CSCharManager.instance.SetRoleLightActive (ROLE_LIGHT.EQUIP);
			}
			if (CSInterfaceBasicInfo.s_instance != null) {
				CSInterfaceBasicInfo.s_instance.OnBasicDisplay (BASICINFO.ALL_RETURN);
			}
			if (targetUIName == "InterfaceCharacter") {
				CSUIsManager.s_LoadMainUI (targetUIName, string.Empty, null);
			}
			if (targetUIName == "InterfaceTraining") {
				CSUITrainingPanel.OpenPanel ();
			}
			if (targetUIName == "InterfaceEquipment") {
				CSUIEquipmentPanel.OpenPanel (CSUICategory.CategoryType.Bikini);
			}
			LoadSceneCallback ();
		});
	}

	/// <summary>
	/// Runs only for the chapters that unlock BattleButton or BattleAI.
	/// </summary>
	void ShowLeaveReward () {
		if (CSDatabase.instance.GetUnLockData (CSDatabase.LockType.BattleButton.ToString ()).m_Value == s_ChapterData.m_ID || 
			CSDatabase.instance.GetUnLockData (CSDatabase.LockType.BattleAI.ToString ()).m_Value == s_ChapterData.m_ID) {//解鎖系統關卡
			// When the chapter was never settled, as with NPC chapters, the coin rewards and hall
			// exp are granted locally here, using the same level-up loop as the reports, and then
			// shown.
			if(!m_IsGameOver){//未結算
				ArrayList RewardArray = CSDatabase.instance.GetArrayChapterRewardOfIconById(s_ChapterData.m_ID);
				foreach (CSDatabase.RewardInfo RewardInfoData in RewardArray) {
					if (RewardInfoData.m_ID == "vcoin") {
						CSDataCenter.m_PKHallRoad.Coin_Virtual += RewardInfoData.m_Amount;
						if (CSTalkingData.s_instance != null) {
							CSTalkingData.s_instance.OnReward ("Chapter", RewardInfoData.m_Amount);
						}
					}
					if (RewardInfoData.m_ID == "gcoin") {
						CSDataCenter.m_PKHallRoad.Coin_General += RewardInfoData.m_Amount;
					}
				}

				int Lv = CSDataCenter.m_PKHallRoad.LV;
				float ExpRatio = 1 + CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_RoleInfoAddition.m_AddPlayerExp * 0.01f;
				int Exp = CSDataCenter.m_PKHallRoad.Exp + (int)(s_ChapterData.m_Exp_Hallroad * ExpRatio);
				int need = CSDatabase.instance.GetHallroadExp (Lv);
				while (Exp >= need) {
					Lv += 1;
					Exp -= need;
					need = CSDatabase.instance.GetHallroadExp (Lv);
				}
				CSDataCenter.m_PKHallRoad.LV = Lv;
				CSDataCenter.m_PKHallRoad.Exp = Exp;

				CSMessageItemClick.s_instance.ShowItemPanel (RewardArray, ClickReward, 150, true);
			} else {
				// When the chapter was settled, only blueprint rewards with a m_BlueprintEquip are
				// shown, and no panel opens when there are none.
				ArrayList RewardArray = CSDatabase.instance.GetArrayChapterRewardOfIconById (s_ChapterData.m_ID);
				List<CSDatabase.ItemInfo> blueprints = CSDatabase.instance.GetItemListByItemEffectCode (CSDatabase.ItemEffectCode.Blueprint);

				ArrayList shows = new ArrayList ();
				foreach (CSDatabase.RewardInfo info in RewardArray) {
					for (int i = 0; i < blueprints.Count; i++) {
						if (blueprints [i].m_BlueprintEquip != null && blueprints [i].m_id == info.m_ID) {
							shows.Add (info);
						}
					}
				}
				if (shows.Count > 0) {
					CSMessageItemClick.s_instance.ShowItemPanel (shows, ClickReward, 150, true);
				}
			}
		}
	}

	/// <summary>
	/// Returns when tutorial 20 is finished or this chapter is not the KnowBlueprint unlock
	/// chapter. Otherwise it shows the tutorial once for each Bikini entry in the owned blueprints.
	/// </summary>
	void ClickReward () {
		if (CSTutorialManager.Instance.CheckIsFinish (20)) {
			return;
		}
		CSDatabase.CSTutorialAndLock Lock = CSDatabase.instance.GetUnLockData(CSDatabase.LockType.KnowBlueprint.ToString());
		if(Lock == null || Lock.m_Value != s_ChapterData.m_ID){
			return;
		}
		List<CSDatabase.InventoryType> tempInv = CSDatabase.instance.FindOwnBlueprint (false);
		foreach (CSDatabase.InventoryType type in tempInv) {
			if (type == CSDatabase.InventoryType.Bikini) {
				CSTutorialManager.Instance.ShowTutorial(TutorialType.KnowBlueprint);
			}
		}
	}

	/// <summary>
	/// Runs the one-shot callback first. For Dream chapters it then shows the reward, preceded by
	/// the story when the chapter unlocks BattleAI.
	/// </summary>
	void LoadSceneCallback () {
		if (m_LoadSceneFinishCB != null) {
			m_LoadSceneFinishCB ();
			m_LoadSceneFinishCB = null;
		}
		if (s_ChapterData.m_Type == CSDatabase.CSChapterType.Dream) {
			if (s_ChapterData.m_ID == CSDatabase.instance.GetUnLockData (CSDatabase.LockType.BattleAI.ToString ()).m_Value) {
				CSInterfaceStory.Show (s_ChapterData.m_ID, 1, ShowLeaveReward);
			} else {
				ShowLeaveReward ();
			}
		}
		// When a dream tutorial is present, its End finishes with LoadEnd and the component is
		// destroyed; otherwise LoadEnd runs now.
		if (CSTutorialDream.s_instance != null) {
			CSTutorialDream.s_instance.End (LoadEnd);
			Destroy (CSTutorialDream.s_instance);
			return;
		}
		LoadEnd ();
	}

	void LoadEnd () {
		// The player's bikini part is reset from the equipment in EquipIn slot 1, and nothing
		// changes when that inventory entry is not found.
		CSDatabase.InventoryInfo data = CSDatabase.instance.GetInventoryInfoById (CSDataCenter.m_PKRoleInfo.EquipIn [1]);
		if (data != null) {
			CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_CSPartAvatarChar.ChangePart (PART.BIKINI, data.m_model);
		}
		m_RolePlayer.OnGameLeaveEvent ();
		if (s_ChapterData.m_Type == CSDatabase.CSChapterType.Dream) {
			CSInterfaceMapGeneral.ClearTarget ();
			if (CSDatabase.instance.GetUnLockData (CSDatabase.LockType.BattleButton.ToString ()).m_Value == s_ChapterData.m_ID) {
				CSTutorialManager.Instance.DoTutorial ();
				CSTutorialManager.Instance.Click ();
			}
		}
	}

	/// <summary>
	/// Dream chapters always get three grades of 1. A player whose IndexTKO has reached
	/// Skill_KOCount gets three 0s.
	/// </summary>
	public void Evaluate () {
		m_GameEvaluate = new List<int> ();
		if (s_ChapterData.m_Type == CSDatabase.CSChapterType.Dream) {
			m_GameEvaluate.Add (1);
			m_GameEvaluate.Add (1);
			m_GameEvaluate.Add (1);
			return;
		}
		//成績單 依次為 打擊率 補正率 迴避率
		if (m_RoleFightInfo [ROLE_TYPE.PLAYER].IndexTKO == m_RoleFightInfo [ROLE_TYPE.PLAYER].Skill_KOCount) {
			m_GameEvaluate.Add (0);
			m_GameEvaluate.Add (0);
			m_GameEvaluate.Add (0);
			return;
		}
		// The first and third grades use the player's stats, and the enemy's dizzy and TKO totals
		// add to the third grade outside Special chapter 4.
		CSRoleFightInfo we = m_RoleFightInfo [ROLE_TYPE.PLAYER];
		CSRoleFightInfo enemy = m_RoleFightInfo [ROLE_TYPE.ENEMY];

		float CombatScore = 0;
		float SubstituteScore = 0;
		float CombatScore2 = 0;

		if (we.IndexDodge != 0) {
			SubstituteScore = we.IndexDodgeSuccess / (float)we.IndexDodge;
		}
		if (we.IndexDefenseSuccess != 0) {
			CombatScore2 = we.IndexDefenseSuccess;
		}
		// Worked example: PercentBlood 0.5, 3 of 6 dodges and 20 defences give 0.4 + 0.1 + 0.1 +
		// 0.3 = 0.9, which is grade 2.
		float SkillScore = we.PercentBlood * 0.8f + SubstituteScore * 0.2f + CombatScore2 / 200f + 0.3f;
		int score;

		// In Special chapter 4 the first grade counts attacks, not the hit ratio: 0 gives 1, 1 to
		// 5 give 2, 6 to 10 give 3, 11 to 15 give 4 and 16 or more give 5.
		if (s_ChapterData.m_Type == CSDatabase.CSChapterType.Special && s_ChapterData.m_Chapter == 4) {
			if (we.IndexAttackTotal != 0) {
				CombatScore = we.IndexAttackTotal;
			}
			// The third grade here adds TKO total and successful attacks; 9 or more gives 1, down
			// to 0 or 1 giving 5.
			float StrengthDizzy = we.IndexTKOTotal + we.IndexAttackTotalSuccess;

			score = 0;
			if (CombatScore >= 16) {
				score = 5;
			} else if (CombatScore >= 11) {
				score = 4;
			} else if (CombatScore >= 6) {
				score = 3;
			} else if (CombatScore >= 1) {
				score = 2;
			} else if (CombatScore >= 0) {
				score = 1;
			}
			m_GameEvaluate.Add (score);

			score = 0;
			if (SkillScore >= 1) {
				score = 1;
			} else if (SkillScore >= 0.8f) {
				score = 2;
			} else if (SkillScore >= 0.7f) {
				score = 3;
			} else if (SkillScore >= 0.5f) {
				score = 4;
			} else if (SkillScore >= 0.3f) {
				score = 5;
			}
			m_GameEvaluate.Add (score);

			score = 0;
			if (StrengthDizzy >= 9f) {
				score = 1;
			} else if (StrengthDizzy >= 6f) {
				score = 2;
			} else if (StrengthDizzy >= 3f) {
				score = 3;
			} else if (StrengthDizzy >= 2f) {
				score = 4;
			} else if (StrengthDizzy >= 0f) {
				score = 5;
			}
			m_GameEvaluate.Add (score);
		} else {
			// The hit ratio sets the first grade. For example, 7 of 10 attacks is 0.7, which is
			// grade 2.
			if (we.IndexAttackTotal != 0) {
				CombatScore = we.IndexAttackTotalSuccess / (float)we.IndexAttackTotal;
			}

			// Bonuses: 3 for full durability, 2 for never being dizzy, 1 for no TKO and 3 for more
			// than 30 s left. Full durability, one dizzy, no TKO, 40 s left, 1 skill and 2 enemy
			// dizzies give 3 + 1 + 3 + 1 + 2 = 10, which is grade 1.
			float StrengthDizzy = 0;

			if (we.PercentDurable == 1) {
				StrengthDizzy += 3;
			}

			if (we.IndexDizzy == 0) {
				StrengthDizzy += 2;
			}

			if (we.IndexTKOTotal == 0) {
				StrengthDizzy += 1;
			}

			if (m_RoundTime > 30) {
				StrengthDizzy += 3;
			}

			StrengthDizzy += we.IndexSkill + enemy.IndexDizzy + enemy.IndexTKOTotal;

			score = 0;
			if (CombatScore >= 0.8f) {
				score = 1;
			} else if (CombatScore >= 0.6f) {
				score = 2;
			} else if (CombatScore >= 0.4f) {
				score = 3;
			} else if (CombatScore >= 0.2f) {
				score = 4;
			} else if (CombatScore >= 0) {
				score = 5;
			}
			m_GameEvaluate.Add (score);

			score = 0;
			if (SkillScore >= 1) {
				score = 1;
			} else if (SkillScore >= 0.8f) {
				score = 2;
			} else if (SkillScore >= 0.7f) {
				score = 3;
			} else if (SkillScore >= 0.5f) {
				score = 4;
			} else if (SkillScore >= 0.3f) {
				score = 5;
			}
			m_GameEvaluate.Add (score);

			score = 0;
			if (StrengthDizzy >= 7f) {
				score = 1;
			} else if (StrengthDizzy >= 5f) {
				score = 2;
			} else if (StrengthDizzy >= 3f) {
				score = 3;
			} else if (StrengthDizzy >= 2f) {
				score = 4;
			} else if (StrengthDizzy >= 0f) {
				score = 5;
			}
			m_GameEvaluate.Add (score);
		}
	}

	/// <summary>
	/// Turns the fight cameras off again, switches the role lights to the scene lights and loads
	/// the sounds that OnGameLeaveEvent removes later.
	/// </summary>
	public void InitGame () {
		SetFightCameraActive (false);
		CSCharManager.instance.SetRoleLightActive (ROLE_LIGHT.NULL);
		ShowLight ();

		//load equip master sound
		CSAudioManager.m_AudioManager.ChangeMusic (0, true);
		CSDatabase.RoleInfo temp_roleinfo = CSDatabase.instance.GetRoleInfoById (CSDataCenter.m_PKRoleInfo.RoleID);
		CSAudioManager.m_AudioManager.LoadRoleSound (temp_roleinfo.m_sound);
		CSAudioManager.m_AudioManager.LoadRoleSound (s_FightingNpcInfo.m_sound);
		// Only the first skill of each side loads its sound into the "Skill" group, so each side
		// needs at least one m_SkillData entry.
		CSRoleFightInfo info = m_RoleFightInfo [ROLE_TYPE.PLAYER];
		{
			CSDatabase.SkillInfo skillInfo = CSDatabase.instance.GetSkillInfoById (info.m_SkillData [0].m_SkillID);
			if (skillInfo != null) {
				CSAudioManager.m_AudioManager.LoadSound (string.Empty, "Skill", skillInfo.m_soundID);
			}
		}
		info = m_RoleFightInfo [ROLE_TYPE.ENEMY];
		{
			CSDatabase.SkillInfo skillInfo = CSDatabase.instance.GetSkillInfoById (info.m_SkillData [0].m_SkillID);
			if (skillInfo != null) {
				CSAudioManager.m_AudioManager.LoadSound (string.Empty, "Skill", skillInfo.m_soundID);
			}
		}

		//chair already hide
		OnChairCallback (null);

        // Clears the result snapshots so a fight that is left early shows no stale level or AP
        // change.
        s_PKHallRoadApBefore = 0;
		s_PKHallRoadLevelBefore = 0;
		s_PKHallRoadLevelAfter = 0;
		s_IsFirstParstLevel = false;
	}

	/// <summary>
	/// Parks the chair 100 units below the intermission marker; the GameObject argument is not
	/// used.
	/// </summary>
	private void OnChairCallback (GameObject obj) {
		m_Logistics_Chair.transform.position = m_InterMission_Player.position + new Vector3 (0, -100, 0);
	}

	/// <summary>
	/// The null checks let scenes that lack one of the cameras still switch the others.
	/// </summary>
	public void SetFightCameraActive (bool IsActive) {
		if (m_Camera_Player != null) {
			m_Camera_Player.gameObject.SetActive (IsActive);
		}
		if (m_Camera_Enemy != null) {
			m_Camera_Enemy.gameObject.SetActive (IsActive);
		}
	}

	/// <summary>
	/// Every flash component plays with the same count and times.
	/// </summary>
	public void PlayFlash (int Count, int Times) {
		foreach (CS_FX_FlashManagement flash in m_FX_FlashManagement) {
			flash.Play (Count, Times);
		}
	}

	/// <summary>
	/// Opens the pause through the game UI; nothing happens when the UI is not loaded.
	/// </summary>
	public void RepeatLogin () {
		if (CSInterfaceGame.s_Instance != null) {
			CSInterfaceGame.s_Instance.ClickPause ();
		}
	}

	/// <summary>
	/// The command state is always stored. The UI follows it except during a pause, when it is
	/// updated only if its current command state is not NULL.
	/// </summary>
	public void ModeCommand (COMMAND_STATE state, bool IsPause = false) {
		CSCommandManager.s_CommandState = state;

		if (CSInterfaceGame.s_Instance != null) {
			if (!IsPause) {
				CSInterfaceGame.s_Instance.ModeCommand (state);
			} else if (IsPause && CSInterfaceGame.s_Instance.m_ModeCommandState != COMMAND_STATE.NULL) {
				CSInterfaceGame.s_Instance.ModeCommand (state);
			}
		}
	}

	/// <summary>
	/// Sets the speed factor for auto or manual play, then applies the scene's last time scale
	/// again. In auto mode the player's AI is reset only while GAMEING.
	/// </summary>
	public void ModeFight (bool Auto) {
		if (Auto) {
			s_TimeSpeed = s_ChangeTimeSpeed;
			ResetAIBehavior ();
		} else {
			s_TimeSpeed = 1;
		}
		CSSceneManager.s_instance.TimeScaleController (CSSceneManager.s_instance.m_LastTimeScale);
	}

	public void ResetAIBehavior () {
		if (s_GameState == GAMESTATE.GAMEING) {
			CSPlayerStateManager.s_instance.m_AICommand.ResetAIBehavior ();
		}
	}

    /// <summary>
    /// Clears all static fight data between sessions, writing backing fields directly so that the
    /// setters' calls into the live instance and CreateEnemyBody do not run. s_ChangeTimeSpeed is
    /// left for OnGameReadyEvent to reset.
    /// </summary>
    public static void s_ResetData() {
        s_GameState = GAMESTATE.GAMELEAVE;
        m_InAutoFight = false;
        s_TimeSpeed = 1;
        s_IsBrokenModel = false;
        s_IsBrokenModelTimeSpeed = 0.75f;
        CSSceneManager.s_instance.TimeScaleController(1);
        s_IsInSkillOfDodge = false;
        m_FightingNpcInfo = new CSDatabase.NpcInfo();
        s_CreateEnemyBodyCB = null;
        s_ChapterData = null;
        s_PVP_Opponent = null;
        s_PKHallRoadApBefore = 0;
        s_PKHallRoadLevelBefore = 0;
        s_PKHallRoadLevelAfter = 0;
        s_IsFirstParstLevel = false;
        s_IsUnloadUnusedAssets = false;
    }
}
