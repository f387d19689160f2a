/*
 * Loads effect prefabs in three chained stages and caches them by name for later lookup through
 * GetEffect. InitEffect starts stage 0 (the enemy's skill effects); stage 1 covers the player's
 * skill effects and stage 2 a fixed set of shared hit, trail and model effects. Each stage builds
 * a de-duplicated name list in m_EffectList and loads one name at a time. LoadEffectFinish stores
 * the result, advances m_AccIndex, and starts the next load or the next stage, so exactly one load
 * is in flight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CSLoadEffectObj : MonoBehaviour
{
	/// <summary>
	/// One cached effect; m_IsClone tells GetEffect to hand out a fresh copy rather than the stored
	/// instance.
	/// </summary>
	public class CSEffectObject
	{
		public GameObject m_Effect;

		public bool m_IsClone;
	}

	/// <summary>
	/// Keyed by effect name; entries are added only in LoadEffectFinish, after LoadEffect has
	/// checked that the key is absent.
	/// </summary>
	public Dictionary<string, CSEffectObject> m_effect = new Dictionary<string, CSEffectObject>();

	public static CSLoadEffectObj s_instance;

	/// <summary>
	/// Current stage, 0 to 2; reaching 3 ends the chain.
	/// </summary>
	private int m_InitEffectStage;

	/// <summary>
	/// Index in m_EffectList of the load now in flight; LoadEffectFinish relies on it to name the
	/// result.
	/// </summary>
	private int m_AccIndex;

	private ArrayList m_EffectList = new ArrayList();

	private void Awake()
	{
		s_instance = this;
	}

	private void OnDestroy()
	{
		s_instance = null;
	}

	public void InitEffect()
	{
		InitEffectStage(0);
	}

	private void InitEffectStage(int Stage)
	{
		m_InitEffectStage = Stage;
		m_AccIndex = 0;
		CSRoleFightInfo cSRoleFightInfo = null;
		switch (Stage)
		{
		case 0:
			cSRoleFightInfo = CSGameManager.s_instance.m_RoleFightInfo[ROLE_TYPE.ENEMY];
			break;
		case 1:
			cSRoleFightInfo = CSGameManager.s_instance.m_RoleFightInfo[ROLE_TYPE.PLAYER];
			break;
		// Stage 2 leaves cSRoleFightInfo null, so m_EffectList is not reset: the fixed names are
		// appended to stage 1's list and the walk restarts at index 0, with already cached names
		// skipped by LoadEffect.
		case 2:
			CheckEffectList("FX_Hit_01");
			CheckEffectList("FX_Hit_02");
			CheckEffectList("FX_Hit_03");
			CheckEffectList("FX_Hit_04Guad");
			CheckEffectList("FX_Hit_Guard");
			CheckEffectList("FX_Trail");
			CheckEffectList("FX_Skill_P011");
			CheckEffectList("FX_Trail_" + CSCharManager.instance.m_CSCharControl[0].m_GloveQuality);
			CheckEffectList("FX_Trail_" + CSCharManager.instance.m_CSCharControl[1].m_GloveQuality);
			CheckEffectList("FX_Combination");
			CheckEffectList("FX_Weakup_G");
			CheckEffectList("FX_BrokeModel");
			break;
		}
		if (cSRoleFightInfo != null)
		{
			// Stages 0 and 1 each start from a fresh list.
			m_EffectList = new ArrayList();
			foreach (CSSkillData item in cSRoleFightInfo.m_SkillData)
			{
				if (item.m_SkillInfo == null)
				{
					continue;
				}
				ArrayList m_effectID = item.m_SkillInfo.m_effectID;
				foreach (string skillID in m_effectID)
				{
					CheckEffectList(skillID);
				}
			}
		}
		if (m_EffectList != null && m_EffectList.Count > 0)
		{
			LoadEffect(m_EffectList, m_AccIndex);
		}
		else
		{
			LoadEffectFinish(null);
		}
	}

	/// <summary>
	/// Linear scan, so a name listed by several skills is loaded only once per list.
	/// </summary>
	private void CheckEffectList(string _SkillID)
	{
		bool flag = false;
		foreach (object effect in m_EffectList)
		{
			if ((string)effect == _SkillID)
			{
				flag = true;
				break;
			}
		}
		if (!flag)
		{
			m_EffectList.Add(_SkillID);
		}
	}

	private void LoadEffect(ArrayList EffectList, int AccIndex)
	{
		// A cached name counts as already loaded, and passing null still advances the index and
		// the stage.
		if (m_effect.ContainsKey(EffectList[AccIndex].ToString()))
		{
			LoadEffectFinish(null);
		}
		else
		{
			CSLoadingGameObject.LoadPrefabAndInstanceByAsync(EffectList[AccIndex].ToString(), "Prefab/Effect", IsLoadAssetBoundle: true, LoadEffectFinish, base.gameObject);
		}
	}

	private void LoadEffectFinish(GameObject GO)
	{
		if (GO != null)
		{
			CSEffectObject cSEffectObject = new CSEffectObject();
			cSEffectObject.m_Effect = GO;
			// A prefab with any CSEffect_Destroy, NcCurveAnimation or TrailRenderer in its
			// children gets m_IsClone true. For example, a trail prefab is then copied on each
			// GetEffect call, while an effect with none of the three is shared.
			if (GO.gameObject.GetComponentInChildren<CSEffect_Destroy>() == null && GO.gameObject.GetComponentInChildren<NcCurveAnimation>() == null && GO.gameObject.GetComponentInChildren<TrailRenderer>() == null)
			{
				cSEffectObject.m_IsClone = false;
			}
			else
			{
				cSEffectObject.m_IsClone = true;
			}
			m_effect.Add(m_EffectList[m_AccIndex].ToString(), cSEffectObject);
			// The cached original stays hidden until GetEffect activates it or a copy of it.
			GO.SetActive(value: false);
		}
		m_AccIndex++;
		if (m_AccIndex < m_EffectList.Count)
		{
			LoadEffect(m_EffectList, m_AccIndex);
			return;
		}
		// After stage 2 the stage becomes 3 and no further loading starts.
		m_InitEffectStage++;
		if (m_InitEffectStage <= 2)
		{
			InitEffectStage(m_InitEffectStage);
		}
	}

	public GameObject GetEffect(string Name)
	{
		if (string.IsNullOrEmpty(Name))
		{
			Debug.Log("特效名稱是空字串");
			return null;
		}
		if (!m_effect.ContainsKey(Name))
		{
			Debug.Log("找不到特效名稱:" + Name);
			return null;
		}
		GameObject gameObject = m_effect[Name].m_Effect;
		// Also true for a destroyed object under Unity's equality, in which case an empty new
		// GameObject is returned instead of null.
		if (gameObject == null)
		{
			Debug.Log("GetEffect error !! " + Name);
			return new GameObject();
		}
		// A non-clone effect returns the single cached instance, so every caller shares and
		// activates the same object.
		if (m_effect[Name].m_IsClone)
		{
			gameObject = UnityEngine.Object.Instantiate(gameObject, Vector3.zero, Quaternion.identity) as GameObject;
		}
		gameObject.SetActive(value: true);
		return gameObject;
	}
}
