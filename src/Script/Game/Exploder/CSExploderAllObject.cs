/*
 * Prepares and plays the clothing-break sequence for a fight, with per-role arrays indexed by
 * ROLE_TYPE. Start looks up each side's equipped costume and asynchronously loads a hidden broke
 * model that the Exploder later shatters. It also loads a wear prefab only to record the name of
 * the outfit to put on afterwards. ExplodeObject shows the broken background, schedules the
 * explosion after m_DeleyTime and the display reset after m_ShowTime. When the explosion calls
 * back, a stored outfit is swapped onto an avatar through CSCharManager and the broke model is
 * destroyed. Chapter step 3 suppresses the enemy's broke model, background and explosion.
 */
using UnityEngine;

public class CSExploderAllObjects : MonoBehaviour
{
	public static CSExploderAllObjects s_instance;

	public Exploder.ExploderObject ExploderObjectInstance;
	/// <summary>
	/// Per-role broke model instances, kept inactive until ExplodeObject; a slot is null until its
	/// load callback stores it and again after Destroy.
	/// </summary>
	private GameObject[] m_BrokeModel = new GameObject[2];
	/// <summary>
	/// Per-role outfit name to apply after the explosion, filled in by LoadWearModel.
	/// </summary>
	private string[] m_WearModelName = new string[2];

	/// <summary>
	/// Both delays are counted from ExplodeObject: the explosion fires after 0.1 s and the
	/// background and time-scale reset after 1 s.
	/// </summary>
	private float m_DeleyTime = 0.1f;
	private float m_ShowTime = 1f;

	private CSDatabase.InventoryInfo m_EquipPlayer;
	private CSDatabase.InventoryInfo m_EquipEnemy;
	private int m_ChapterStep;

	//IOS特別處理... 
	bool IOS;
     void Awake()
     {
          s_instance = this;
     }
	void Start()
	{
		IOS = false;

		// Keeps only the last digit of the chapter ID, e.g. ID 1023 gives step 3, the boss step.
		m_ChapterStep = CSGameManager.s_ChapterData.m_ID % 10;
		print("//////////////////////////m_ChapterStep" + m_ChapterStep);
		if (m_ChapterStep == 3) // boss
		{
			m_BrokeModel[0] = null;
		}
		//取得服裝資料
		m_EquipPlayer = CSDatabase.instance.GetInventoryInfoById(CSDataCenter.m_PKRoleInfo.EquipIn[1]);

		//讀取破壞Model
		if (m_EquipPlayer != null)
		{
			// The player's broke model is always the costume's own model name, unlike the enemy's,
			// which depends on the chapter step.
			LoadBrokeModel(m_EquipPlayer.m_model, ROLE_TYPE.PLAYER);

			// With m_BrokenAutoName set, the wear prefab is the model name plus "_B"; otherwise
			// the inventory entry's m_BrokenModel names it.
			if (CSDataCenter.s_instance.m_BrokenAutoName == true)
			{
				CSLoadingGameObject.LoadPrefabAndInstanceByAsync(m_EquipPlayer.m_model + "_B",
					"Prefab/Avatar",
					true,
					LoadWearModelPlayer
				);
			}
			else
			{
				CSLoadingGameObject.LoadPrefabAndInstanceByAsync(m_EquipPlayer.m_BrokenModel,
					"Prefab/Avatar",
					true,
					LoadWearModelPlayer
				);
			}
		}


		//取得服裝資料
		m_EquipEnemy = CSDatabase.instance.GetInventoryInfoById(CSGameManager.s_FightingNpcInfo.m_equipIn[1]);
		//讀取服裝Model
		if (m_EquipEnemy != null)
		{
			// For the enemy, GetBrokePart picks the part from the chapter step, and GetBrokeModel
			// resolves it against the enemy's equipment.
			LoadBrokeModel(GetBrokeModel(GetBrokePart()), ROLE_TYPE.ENEMY);

			if (CSDataCenter.s_instance.m_BrokenAutoName == true)
			{
				CSLoadingGameObject.LoadPrefabAndInstanceByAsync(m_EquipEnemy.m_model + "_B",
					"Prefab/Avatar",
					true,
					LoadWearModelEnemy
				);
			}
			else
			{
				CSLoadingGameObject.LoadPrefabAndInstanceByAsync(GetWearModel(GetWearPart()),
					"Prefab/Avatar",
					true,
					LoadWearModelEnemy
				);
			}
		}
	}

	void LoadWearModelPlayer(GameObject GO)
	{
		LoadWearModel(GO, ROLE_TYPE.PLAYER, m_EquipPlayer);
	}

	void LoadWearModelEnemy(GameObject GO)
	{
		LoadWearModel(GO, ROLE_TYPE.ENEMY, m_EquipEnemy);
	}

	/// <summary>
	/// Turns a finished wear-prefab load into a stored outfit name for the role and destroys the
	/// loaded instance at once. If the load returned null, a fallback name from m_BrokenMolde is
	/// set only when the wear part is BIKINI; otherwise the slot is left unchanged.
	/// </summary>
	void LoadWearModel(GameObject GO, ROLE_TYPE Type, CSDatabase.InventoryInfo InventoryInfo)
	{
		if (GO != null)
		{
			if (CSDataCenter.s_instance.m_BrokenAutoName == true)
				m_WearModelName[(int)Type] = InventoryInfo.m_model + "_B";
			else
			{
				// Without auto naming, the player slot takes the name GetWearModel builds from the
				// fighting NPC's equipment, and the enemy slot takes the costume's m_BrokenModel.
				if (Type == ROLE_TYPE.PLAYER)
					m_WearModelName[(int)Type] = GetWearModel(GetWearPart());
				else
					m_WearModelName[(int)Type] = InventoryInfo.m_BrokenModel;
			}
			Destroy(GO);
		}
		else //沒換衣服的..如果是比基尼就暫時讓他顯示一件破布
		{
			if (GetWearPart() == PART.BIKINI)
			{
				m_WearModelName[(int)Type] = CSDataCenter.s_instance.m_BrokenMolde;
			}
		}
	}

	///////////////////////////////////////////////////////////////////////
	// 讀取破壞Model
	void LoadBrokeModel(string ModelName, ROLE_TYPE Type)
	{
		// Each role has its own completion callback because the loader hands back only the
		// GameObject, not which role asked for it.
		switch (Type)
		{
			case ROLE_TYPE.ENEMY:
				CSLoadingGameObject.LoadPrefabAndInstanceByAsync(ModelName,
					"Prefab/Avatar",
					true,
					LoadBrokeModelEnemyFinish
				);
				break;

			case ROLE_TYPE.PLAYER:
				CSLoadingGameObject.LoadPrefabAndInstanceByAsync(ModelName,
					"Prefab/Avatar",
					true,
					LoadBrokeModelPlayerFinish
				);
				break;
		}
	}

	void LoadBrokeModelEnemyFinish(GameObject GO)
	{
		SaveBrokeModel(ROLE_TYPE.ENEMY, GO);
	}

	void LoadBrokeModelPlayerFinish(GameObject GO)
	{
		SaveBrokeModel(ROLE_TYPE.PLAYER, GO);
	}

	/// <summary>
	/// Stores the loaded broke model, passes it to the role's avatar for CloneExploadeBikini, and
	/// then deactivates it, so it shows only when ExplodeObject activates it.
	/// </summary>
	void SaveBrokeModel(ROLE_TYPE Type, GameObject GO)
	{
		m_BrokeModel[(int)Type] = GO;
		//替換比基尼
        CSCharManager.instance.m_CSCharControl[(int)Type].m_CSPartAvatarChar.CloneExploadeBikini(GO);
		if (GO != null)
		{
			GO.SetActive(false);
		}
	}

	/// <summary>
	/// Starts the break for one role and returns false while that role's broke model is missing or
	/// its wear name equals string.Empty. The model and background appear only when the
	/// "sexysystem" preference is 1, and for the enemy never on step 3. The method also sets
	/// s_IsBrokenModel, reapplies the last time scale and plays the break sound.
	/// </summary>
	public bool ExplodeObject(ROLE_TYPE Type)
	{
		if (m_BrokeModel[(int)Type] == null)
		{
			return false;
		}

		if (m_WearModelName[(int)Type] == string.Empty)
		{
			return false;
		}

		// Example: with sexysystem at 1 on step 3, the player's broke model is shown but the
		// enemy's stays hidden.
		if (PlayerPrefs.GetInt("sexysystem") == 1 && (Type == ROLE_TYPE.PLAYER || m_ChapterStep != 3))
		{
            m_BrokeModel[(int)Type].SetActive(true);
		}

		if (Type == ROLE_TYPE.PLAYER)
		{
            if (IOS == false)
            {
                if (PlayerPrefs.GetInt("sexysystem") == 1)
                    ShowBrokenBG_Player();
            }
            else
            {
                if (PlayerPrefs.GetInt("sexysystem") == 1)
                    ShowBrokenBG_Player();
            }

			// The explosion (0.1 s) always fires before the reset (1 s), since both are timed from
			// the same call.
			Invoke("HideCaremaPlayer", m_ShowTime);
			Invoke("DoExploaderPlayer", m_DeleyTime);
		}
		else
		{
			if (IOS == false)
			{
				if (PlayerPrefs.GetInt("sexysystem") == 1 && (m_ChapterStep != 3))
					ShowBrokenBG_Enemy();
			}
			else
			{
				if (PlayerPrefs.GetInt("sexysystem") == 1 && (m_ChapterStep != 3))
					ShowBrokenBG_Enemy();
			}

			Invoke("HideCaremaEnemy", m_ShowTime);
			Invoke("DoExploaderEnemy", m_DeleyTime);
		}

		CSGameManager.s_IsBrokenModel = true;

		CSSceneManager.s_instance.TimeScaleController(CSSceneManager.s_instance.m_LastTimeScale);


		CSAudioManager.m_AudioManager.PlaySound(true, (int)SoundDB.SOUND_DYNAMIC.Break, false);
		return true;
	}

	///////////////////////////////////////////////////////////////////////
	// 
	void ShowBrokenBG_Player()
	{
		if (IOS == false)
		{
			if (PlayerPrefs.GetInt("sexysystem") == 1 && CSInterfaceGame.s_Instance != null)
				CSInterfaceGame.s_Instance.ShowBrokenBG(ROLE_TYPE.PLAYER);
		}
		else
		{
			if (PlayerPrefs.GetInt("sexysystem") == 1 && CSInterfaceGame.s_Instance != null)
				CSInterfaceGame.s_Instance.ShowBrokenBG(ROLE_TYPE.PLAYER);
		}
	}
	void ShowBrokenBG_Enemy()
	{
		if (IOS == false)
		{
			if (PlayerPrefs.GetInt("sexysystem") == 1 && m_ChapterStep != 3 && CSInterfaceGame.s_Instance != null)
				CSInterfaceGame.s_Instance.ShowBrokenBG(ROLE_TYPE.ENEMY);
		}
		else
		{
			if (PlayerPrefs.GetInt("sexysystem") == 1 && m_ChapterStep != 3 && CSInterfaceGame.s_Instance != null)
				CSInterfaceGame.s_Instance.ShowBrokenBG(ROLE_TYPE.ENEMY);
		}

	}

	/// <summary>
	/// Runs after m_DeleyTime; the player explosion happens only when sexysystem is 1.
	/// </summary>
	void DoExploaderPlayer()
	{
		if (IOS == false)
		{
			if (PlayerPrefs.GetInt("sexysystem") == 1)
				DoExploader(ROLE_TYPE.PLAYER);
		}
		else
		{
			if (PlayerPrefs.GetInt("sexysystem") == 1)
				DoExploader(ROLE_TYPE.PLAYER);
		}

	}

	/// <summary>
	/// The enemy explosion also needs a step other than 3.
	/// </summary>
	void DoExploaderEnemy()
	{
		if (IOS == false)
		{
			if (m_ChapterStep != 3 && PlayerPrefs.GetInt("sexysystem") == 1)
				DoExploader(ROLE_TYPE.ENEMY);
		}
		else
		{
			if (m_ChapterStep != 3 && PlayerPrefs.GetInt("sexysystem") == 1)
				DoExploader(ROLE_TYPE.ENEMY);
		}

	}
	/// <summary>
	/// Activates the shared Exploder, moves it to the centroid of the role's broke model, sets
	/// options for the part and explodes it with a role-specific callback. On step 3 the enemy
	/// branch does nothing, so OnExplosionEnemy never runs and the broke model is left for
	/// OnDestroy.
	/// </summary>
	void DoExploader(ROLE_TYPE Type)
	{
		Exploder.ExploderUtils.SetActive(ExploderObjectInstance.gameObject, true);

		ExploderObjectInstance.transform.position = Exploder.ExploderUtils.GetCentroid(m_BrokeModel[(int)Type]);

		if (Type == ROLE_TYPE.PLAYER)
		{
			if (IOS == false)
			{
				if (PlayerPrefs.GetInt("sexysystem") == 1)
					SetExploderOptionByBikini();//主角服裝
			}
			else
			{
				if (PlayerPrefs.GetInt("sexysystem") == 1)
					SetExploderOptionByBikini();//主角服裝
			}

			ExploderObjectInstance.Explode(OnExplosionPlayer);
		}
		else
		{
			if (IOS == false)
			{
				if (m_ChapterStep != 3) //boss沒爆
				{
					// Headgear uses the small, weak settings. Other parts get the bikini settings
					// only when sexysystem is 1; otherwise whatever options were last set stay in
					// effect.
					if (GetBrokePart() == PART.HEADGEAR)
					{
						SetExploderOptionByHeadgear();//頭飾

					}
					else
					{
						if (PlayerPrefs.GetInt("sexysystem") == 1)
							SetExploderOptionByBikini();//主角服裝

					}

					ExploderObjectInstance.Explode(OnExplosionEnemy);
				}
			}
			else
			{
				if (m_ChapterStep != 3) //boss沒爆
				{
					if (GetBrokePart() == PART.HEADGEAR)
					{
						SetExploderOptionByHeadgear();//頭飾

					}
					else
					{
						if (PlayerPrefs.GetInt("sexysystem") == 1)
							SetExploderOptionByBikini();//主角服裝

					}
					ExploderObjectInstance.Explode(OnExplosionEnemy);
				}
			}
			
		}
	}

	/// <summary>
	/// Runs after m_ShowTime: it clears s_IsBrokenModel, reapplies m_LastTimeScale and hides the
	/// broken background.
	/// </summary>
	void HideCaremaPlayer()
	{
		CSGameManager.s_IsBrokenModel = false;

		if (CSInterfaceGame.s_Instance != null)
            CSSceneManager.s_instance.TimeScaleController(CSSceneManager.s_instance.m_LastTimeScale);

		CSInterfaceGame.s_Instance.HideBrokenBG();
	}

	void HideCaremaEnemy()
	{
		CSGameManager.s_IsBrokenModel = false;

        CSSceneManager.s_instance.TimeScaleController(CSSceneManager.s_instance.m_LastTimeScale);
		if (CSInterfaceGame.s_Instance != null)
			CSInterfaceGame.s_Instance.HideBrokenBG();

	}

	/// <summary>
	/// After the enemy explodes, changes a part on the avatar in the PLAYER slot, using wear name
	/// slot 0, and continues a callback chain. In normal horizontal chapters at step 0 the changed
	/// part is HAIR; in all other cases it is BIKINI.
	/// </summary>
	private void OnExplosionEnemy(float time, Exploder.ExploderObject.ExplosionState state)
	{
		PART part_2 = PART.BIKINI;
		if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Noraml &&
			CSGameManager.s_ChapterData.m_PosType == (int)CSDatabase.ChapterInfo.PosType.HORIZONTAL)
		{
			if (m_ChapterStep == 0)
				part_2 = PART.HAIR;
		}
        CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_CSPartAvatarChar.ChangePart(part_2, m_WearModelName[0], this.OnExplosionEnemyCallbackPart1);
	}


    /// <summary>
    /// Second link of the chain. In normal horizontal chapters, step 0 attaches headgear and other
    /// steps change the pants, each continuing to Part2 when the avatar calls back; other chapters
    /// go straight to Part2.
    /// </summary>
    private void OnExplosionEnemyCallbackPart1(GameObject clone)
	{
		if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Noraml &&
			CSGameManager.s_ChapterData.m_PosType == (int)CSDatabase.ChapterInfo.PosType.HORIZONTAL)
		{
			if (m_ChapterStep == 0)
                CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_CSPartAvatarChar.AttachPart(PART.HEADGEAR, GetWearModel(PART.HEADGEAR), OnExplosionEnemyCallbackPart2);
			else
                CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_CSPartAvatarChar.ChangePart(PART.PANTS, GetWearModel(PART.PANTS), OnExplosionEnemyCallbackPart2);
		}
		else
		{
			OnExplosionEnemyCallbackPart2(clone);
		}
	}


	/// <summary>
	/// Last link: at step 0 of normal horizontal chapters it also attaches a decoration with no
	/// callback, then destroys the enemy broke model.
	/// </summary>
	private void OnExplosionEnemyCallbackPart2(GameObject clone)
	{
		if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Noraml &&
		   CSGameManager.s_ChapterData.m_PosType == (int)CSDatabase.ChapterInfo.PosType.HORIZONTAL)
		{
			if (m_ChapterStep == 0)
                CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_CSPartAvatarChar.AttachPart(PART.DECORATION, GetWearModel(PART.DECORATION), null);
		}
		Destroy(ROLE_TYPE.ENEMY);
	}

	/// <summary>
	/// After the player explodes, puts the enemy's stored wear name on the avatar in the ENEMY slot
	/// as its bikini, then destroys the player's broke model.
	/// </summary>
	private void OnExplosionPlayer(float time, Exploder.ExploderObject.ExplosionState state)
	{
        CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.ENEMY].m_CSPartAvatarChar.ChangePart(PART.BIKINI, m_WearModelName[(int)ROLE_TYPE.ENEMY], null);
		Destroy(ROLE_TYPE.PLAYER);
	}

	/// <summary>
	/// Destroys one role's broke model and clears the slot, so a later ExplodeObject for that role
	/// returns false.
	/// </summary>
	void Destroy(ROLE_TYPE Type)
	{
		UnityEngine.Object.Destroy(m_BrokeModel[(int)Type]);
		m_BrokeModel[(int)Type] = null;
	}

	/// <summary>
	/// Removes any broke model that was never exploded, for example the enemy's on step 3, when
	/// this component is destroyed.
	/// </summary>
	void OnDestroy()
	{
		for (int i = 0; i < m_BrokeModel.Length; i++)
		{
			if (m_BrokeModel[i] != null)
			{
				UnityEngine.Object.Destroy(m_BrokeModel[i]);
			}
			m_BrokeModel[i] = null;
		}
	}

	///////////////////////////////////////////////////////////////////////////////
	//取得當前破壞部位
	string GetBrokeModel(PART part)
	{
		string ModelName = string.Empty;
		string EquipSlot = string.Empty;

		// Hair and headgear come from enemy equipment slot 0 and every other part from slot 1;
		// s_GetChapterStepModel then picks the model for the current chapter.
		if (part == PART.HAIR || part == PART.HEADGEAR)
		{
			EquipSlot = CSGameManager.s_FightingNpcInfo.m_equipIn[0];
		}
		else
		{
			EquipSlot = CSGameManager.s_FightingNpcInfo.m_equipIn[1];
		}

		//找到服裝
		CSDatabase.InventoryInfo InventoryInfo = CSDatabase.instance.GetInventoryInfoById(EquipSlot);
		return CSGlobalScript.s_GetChapterStepModel(part, InventoryInfo, CSGameManager.s_ChapterData, true);
	}

	/// <summary>
	/// Resolves the outfit to wear for a part. In normal horizontal chapters it asks
	/// s_GetChapterStepModel about the next chapter, e.g. chapter 1020 looks up 1021; other
	/// chapters return the costume's m_BrokenModel. Decoration reads equipment slot 5.
	/// </summary>
	string GetWearModel(PART part)
	{
		string ModelName = string.Empty;
		string EquipSlot = string.Empty;

		if (part == PART.HAIR || part == PART.HEADGEAR)
		{
			EquipSlot = CSGameManager.s_FightingNpcInfo.m_equipIn[0];
		}
		else if (part == PART.BIKINI || part == PART.PANTS)
		{
			EquipSlot = CSGameManager.s_FightingNpcInfo.m_equipIn[1];
		}
		else if (part == PART.DECORATION)
		{
			EquipSlot = CSGameManager.s_FightingNpcInfo.m_equipIn[5];
		}
		//找到服裝
		CSDatabase.InventoryInfo InventoryInfo = CSDatabase.instance.GetInventoryInfoById(EquipSlot);
		CSDatabase.ChapterInfo ChapterInfo = CSDatabase.instance.GetChapterInfoById(CSGameManager.s_ChapterData.m_ID + 1);

		if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Noraml &&
			CSGameManager.s_ChapterData.m_PosType == (int)CSDatabase.ChapterInfo.PosType.HORIZONTAL)
		{
			return CSGlobalScript.s_GetChapterStepModel(part, InventoryInfo, ChapterInfo, true);
		}

		return InventoryInfo.m_BrokenModel;
	}

	/// <summary>
	/// Chooses which enemy part breaks: BIKINI for non-normal or non-horizontal chapters. In normal
	/// horizontal chapters, step 0 gives HEADGEAR, steps 1 to 3 give BIKINI and any other step
	/// gives MAX.
	/// </summary>
	PART GetBrokePart()
	{
		PART part = PART.MAX;

		if (CSGameManager.s_ChapterData.m_Type != CSDatabase.CSChapterType.Noraml)
		{
			return PART.BIKINI;
		}

		if (CSGameManager.s_ChapterData.m_PosType != (int)CSDatabase.ChapterInfo.PosType.HORIZONTAL)
			return PART.BIKINI;

		int m_Step = m_ChapterStep % 10;
		switch (m_Step)
		{
			case 0:
				part = PART.HEADGEAR;
				break;

			case 1:
			case 2:
			case 3:
				part = PART.BIKINI;
				break;
		}
		return part;
	}

	/// <summary>
	/// Has the same shape as GetBrokePart, but step 0 maps to HAIR and only steps 1 and 2 map to
	/// BIKINI, so step 3 and above give MAX.
	/// </summary>
	PART GetWearPart()
	{
		PART part = PART.MAX;

		if (CSGameManager.s_ChapterData.m_Type != CSDatabase.CSChapterType.Noraml)
		{
			return PART.BIKINI;
		}

		if (CSGameManager.s_ChapterData.m_PosType != (int)CSDatabase.ChapterInfo.PosType.HORIZONTAL)
			return PART.BIKINI;


		int m_Step = m_ChapterStep % 10;
		switch (m_Step)
		{
			case 0:
				part = PART.HAIR;
				break;

			case 1:
			case 2:
				part = PART.BIKINI;
				break;
		}
		return part;
	}
	/// <summary>
	/// Wide, strong blast: radius 1 and force 50 along the force vector, fragments deactivated
	/// after 0.5 s and capped at velocity 100.
	/// </summary>
	void SetExploderOptionByBikini()
	{
		ExploderObjectInstance.Radius = 1.0f;
		ExploderObjectInstance.Force = 50.0f;
		ExploderObjectInstance.UseForceVector = true;
		ExploderObjectInstance.DeactivateTimeout = 0.5f;
		ExploderObjectInstance.FragmentOptions.MaxVelocity = 100.0f;


	}
	/// <summary>
	/// Small, weak blast: radius 0.1, force 1, no force vector, with the same timeout and velocity
	/// cap as the bikini settings.
	/// </summary>
	void SetExploderOptionByHeadgear()
	{
		ExploderObjectInstance.Radius = 0.1f;
		ExploderObjectInstance.Force = 1f;
		ExploderObjectInstance.UseForceVector = false;
		ExploderObjectInstance.DeactivateTimeout = 0.5f;
		ExploderObjectInstance.FragmentOptions.MaxVelocity = 100.0f;
	}

}
