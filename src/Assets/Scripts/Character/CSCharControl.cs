/*
 * Builds a character avatar through a chain of asynchronous part loads: body, face, each equipment
 * slot in a fixed order, then breast sizes and skin colour, and finally the caller's callback.
 * Each load callback starts the next step, so CreateCharacter stores the ids and callback in
 * fields that later steps read. Loaded equipment carrying a CSModelAppend component spawns extra
 * effect and object prefabs at every m_FlagUVBall point, tracked per part so the next load of that
 * part destroys them. The glove's quality picks the glove effect prefab ("UV ball"). The class
 * also keeps the passive battle skill, role bonuses and the start transform.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CSCharControl:MonoBehaviour
{
	public CSPartAvatarChar m_CSPartAvatarChar;

	public CSFaceManager m_CSFaceManager;

	public CSHeadLook m_CSHeadLook;

	/// <summary>
	/// Set once in the static constructor; every CreateCharacter starts by swapping the body to
	/// this model.
	/// </summary>
	private static string s_bodyModelName;

	public Animator m_BodyAnimator;

	public ROLE_TYPE m_RoleType;

	/// <summary>
	/// Gates OnBreastWave and starts out true.
	/// </summary>
	private bool m_BreastWaveEnable = true;

	public CSBattleSkill_Passive m_BattleSkill_Passive;

	public CSRoleInfoAddition m_RoleInfoAddition;

	/// <summary>
	/// Filled by CallbackUVBall as async loads finish; destroyed and emptied when CreateUVBall gets
	/// a different quality.
	/// </summary>
	private List<GameObject> m_UVBall = new List<GameObject>();

	/// <summary>
	/// Quality the current UV balls were requested for; stays 0 until a quality in 1..6 arrives,
	/// and lets repeat calls with the same quality return early.
	/// </summary>
	public int m_GloveQuality { get; private set; }

	public Vector3 m_initPosition { get; private set; }

	public Quaternion m_initRotation { get; private set; }

	/// <summary>
	/// Attach points: CreateUVBall and both model-append loaders instance one prefab per entry.
	/// </summary>
	public GameObject[] m_FlagUVBall;

	private string m_faceId;

	private string m_SkinId;

	private string m_breastId;

	/// <summary>
	/// Indexed by the build chain: 0 headgear and hair, 1 bikini and pants, 2 glove, 3 waist, 4
	/// shoes, 5 decoration, so at least six entries are needed.
	/// </summary>
	private string[] m_equipIds;

	private Action m_Callback;

	/// <summary>
	/// Effect instances per part, as GameObjects in an ArrayList, kept so they can be destroyed
	/// when the part is reloaded.
	/// </summary>
	private Dictionary<PART, ArrayList> m_ModelAppendEffect = new Dictionary<PART, ArrayList>();

	private Dictionary<PART, ArrayList> m_ModelAppendObject = new Dictionary<PART, ArrayList>();

	/// <summary>
	/// Passed to CSGlobalScript.s_GetChapterStepModel when CreatEquip picks an equipment model.
	/// </summary>
	public bool m_useChapterStep;

	static CSCharControl()
	{
		CSCharControl.s_bodyModelName = "CH00B000";
	}

	/// <summary>
	/// Created in Awake so they already exist when Start calls Init on the passive skill.
	/// </summary>
	private void Awake()
	{
		this.m_BattleSkill_Passive = new CSBattleSkill_Passive();
		this.m_RoleInfoAddition = new CSRoleInfoAddition();
	}

	/// <summary>
	/// The passive skill is set up with this role and its opponent: ENEMY gets PLAYER, any other
	/// role gets ENEMY. Enemies are then hidden, and the transform recorded for SetInitTransform is
	/// taken afterwards.
	/// </summary>
	private void Start()
	{
		if (this.m_RoleType == ROLE_TYPE.ENEMY)
		{
			this.m_BattleSkill_Passive.Init(this.m_RoleType, ROLE_TYPE.PLAYER);
		}
		else
		{
			this.m_BattleSkill_Passive.Init(this.m_RoleType, ROLE_TYPE.ENEMY);
		}
		if (this.m_RoleType == ROLE_TYPE.ENEMY)
		{
			base.gameObject.SetActive(false);
		}
		this.m_initPosition = base.transform.position;
		this.m_initRotation = base.transform.rotation;
	}

	public void SetInitTransform()
	{
		base.transform.position = this.m_initPosition;
		base.transform.rotation = this.m_initRotation;
	}

	public void OnBreastWave()
	{
		if (this.m_BreastWaveEnable)
		{
			if (this.m_BodyAnimator != null)
			{
				this.m_BodyAnimator.SetTrigger("BreastWave");
			}
		}
	}

	/// <summary>
	/// Same quality returns at once, so reloading the same glove does not rebuild the balls.
	/// Otherwise old balls are destroyed. Only 1..6 loads "FX_UVBall_&lt;n&gt;", once per flag
	/// point; for example quality 3 with two flags loads FX_UVBall_3 twice. Any other quality
	/// leaves no balls and m_GloveQuality keeps its old value.
	/// </summary>
	public void CreateUVBall(int m_quality)
	{
		if (this.m_GloveQuality == m_quality)
		{
			return;
		}
		if (this.m_UVBall.Count > 0)
		{
			foreach (GameObject uvBall in this.m_UVBall)
			{
				UnityEngine.Object.Destroy(uvBall);
			}
			this.m_UVBall.Clear();
		}
		if (m_quality > 0 && m_quality <= 6)
		{
			foreach (GameObject attachObject in this.m_FlagUVBall)
			{
				CSLoadingGameObject.LoadPrefabAndInstanceByAsync("FX_UVBall_" + m_quality.ToString(), "Prefab/Effect", true, new Action<GameObject>(this.CallbackUVBall), attachObject);
			}
			this.m_GloveQuality = m_quality;
		}
	}

	/// <summary>
	/// Each instance is placed at its attach point's origin, takes the character's layer and stays
	/// hidden until EnableUVBall(true).
	/// </summary>
	private void CallbackUVBall(GameObject obj)
	{
		if (obj == null)
		{
			return;
		}
		obj.transform.localPosition = Vector3.zero;
		this.m_UVBall.Add(obj);
		obj.layer = base.gameObject.layer;
		obj.SetActive(false);
	}

	/// <summary>
	/// Only balls already loaded are toggled; loads still pending arrive hidden.
	/// </summary>
	public void EnableUVBall(bool enable)
	{
		if (this.m_UVBall == null)
		{
			return;
		}
		foreach (GameObject uvBall in this.m_UVBall)
		{
			uvBall.SetActive(enable);
		}
	}

	/// <summary>
	/// When the scene manager's m_IsHideBikini is false, the request is forced to true, so the
	/// bikini can be hidden only while that flag is set.
	/// </summary>
	public void EnableBikini(bool enable)
	{
		if (!CSSceneManager.s_instance.m_IsHideBikini)
		{
			enable = true;
		}
		this.m_CSPartAvatarChar.EnableBikini(enable);
	}

	/// <summary>
	/// The part's previous effects are cleared first, so an empty name just removes them. Only the
	/// five parts listed get a callback. Other parts are cleared but load nothing. Each part needs
	/// its own callback method because the load callback receives only the object.
	/// </summary>
	private void CreateModelAppend_Effect(PART part, string effectName)
	{
		this.ClearModelAppend_Effect(part);
		if (string.IsNullOrEmpty(effectName))
		{
			return;
		}
		Action<GameObject> action = null;
		switch (part)
		{
		case PART.BIKINI:
			action = new Action<GameObject>(this.CallbackModelAppend_Effect_BIKINI);
			break;
		case PART.DECORATION:
			action = new Action<GameObject>(this.CallbackModelAppend_Effect_DECORATION);
			break;
		case PART.WAIST:
			action = new Action<GameObject>(this.CallbackModelAppend_Effect_WAIST);
			break;
		case PART.GLOVE:
			action = new Action<GameObject>(this.CallbackModelAppend_Effect_GLOVE);
			break;
		case PART.SHOES:
			action = new Action<GameObject>(this.CallbackModelAppend_Effect_SHOES);
			break;
		}
		if (action != null)
		{
			foreach (GameObject attachObject in this.m_FlagUVBall)
			{
				CSLoadingGameObject.LoadPrefabAndInstanceByAsync(effectName, "Prefab/Effect", true, action, attachObject);
			}
		}
	}

	private void CallbackModelAppend_Effect_BIKINI(GameObject obj)
	{
		this.AddModelAppend_Effect(PART.BIKINI, obj);
	}

	private void CallbackModelAppend_Effect_DECORATION(GameObject obj)
	{
		this.AddModelAppend_Effect(PART.DECORATION, obj);
	}

	private void CallbackModelAppend_Effect_WAIST(GameObject obj)
	{
		this.AddModelAppend_Effect(PART.WAIST, obj);
	}

	private void CallbackModelAppend_Effect_GLOVE(GameObject obj)
	{
		this.AddModelAppend_Effect(PART.GLOVE, obj);
	}

	private void CallbackModelAppend_Effect_SHOES(GameObject obj)
	{
		this.AddModelAppend_Effect(PART.SHOES, obj);
	}

	/// <summary>
	/// Resets the local pose, sets the layer on the whole hierarchy, and adds the object to the
	/// part's list, creating the list on first use.
	/// </summary>
	private void AddModelAppend_Effect(PART part, GameObject obj)
	{
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
		obj.layer = base.gameObject.layer;
		this.FindChildObject(obj.transform);
		if (!this.m_ModelAppendEffect.ContainsKey(part))
		{
			this.m_ModelAppendEffect.Add(part, new ArrayList());
		}
		this.m_ModelAppendEffect[part].Add(obj);
	}

	/// <summary>
	/// Destroys the part's effects and empties the list; the list itself stays in the dictionary
	/// for reuse.
	/// </summary>
	private void ClearModelAppend_Effect(PART part)
	{
		if (!this.m_ModelAppendEffect.ContainsKey(part))
		{
			return;
		}
		if (this.m_ModelAppendEffect[part].Count == 0)
		{
			return;
		}
		foreach (object effect in this.m_ModelAppendEffect[part])
		{
			UnityEngine.Object.Destroy((GameObject)effect);
		}
		this.m_ModelAppendEffect[part].Clear();
	}

	/// <summary>
	/// Works like CreateModelAppend_Effect but fills m_ModelAppendObject; these objects load from
	/// the same "Prefab/Effect" folder.
	/// </summary>
	private void CreateModelAppend_Object(PART part, string objectName)
	{
		this.ClearModelAppend_Object(part);
		if (string.IsNullOrEmpty(objectName))
		{
			return;
		}
		Action<GameObject> action = null;
		switch (part)
		{
		case PART.BIKINI:
			action = new Action<GameObject>(this.CallbackModelAppend_BIKINI);
			break;
		case PART.DECORATION:
			action = new Action<GameObject>(this.CallbackModelAppend_DECORATION);
			break;
		case PART.WAIST:
			action = new Action<GameObject>(this.CallbackModelAppend_WAIST);
			break;
		case PART.GLOVE:
			action = new Action<GameObject>(this.CallbackModelAppend_GLOVE);
			break;
		case PART.SHOES:
			action = new Action<GameObject>(this.CallbackModelAppend_SHOES);
			break;
		}
		if (action != null)
		{
			foreach (GameObject attachObject in this.m_FlagUVBall)
			{
				CSLoadingGameObject.LoadPrefabAndInstanceByAsync(objectName, "Prefab/Effect", true, action, attachObject);
			}
		}
	}

	private void CallbackModelAppend_BIKINI(GameObject obj)
	{
		this.AddModelAppend(PART.BIKINI, obj);
	}

	private void CallbackModelAppend_DECORATION(GameObject obj)
	{
		this.AddModelAppend(PART.DECORATION, obj);
	}

	private void CallbackModelAppend_WAIST(GameObject obj)
	{
		this.AddModelAppend(PART.WAIST, obj);
	}

	private void CallbackModelAppend_GLOVE(GameObject obj)
	{
		this.AddModelAppend(PART.GLOVE, obj);
	}

	private void CallbackModelAppend_SHOES(GameObject obj)
	{
		this.AddModelAppend(PART.SHOES, obj);
	}

	private void AddModelAppend(PART part, GameObject obj)
	{
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
		obj.layer = base.gameObject.layer;
		this.FindChildObject(obj.transform);
		if (!this.m_ModelAppendObject.ContainsKey(part))
		{
			this.m_ModelAppendObject.Add(part, new ArrayList());
		}
		this.m_ModelAppendObject[part].Add(obj);
	}

	private void ClearModelAppend_Object(PART part)
	{
		if (!this.m_ModelAppendObject.ContainsKey(part))
		{
			return;
		}
		if (this.m_ModelAppendObject[part].Count == 0)
		{
			return;
		}
		foreach (object appendObject in this.m_ModelAppendObject[part])
		{
			UnityEngine.Object.Destroy((GameObject)appendObject);
		}
		this.m_ModelAppendObject[part].Clear();
	}

	/// <summary>
	/// Copies each transform's layer down to its children, recursing depth first. The caller sets
	/// the root's layer before calling.
	/// </summary>
	private void FindChildObject(Transform obj)
	{
		foreach (object child in obj)
		{
			Transform childTransform = (Transform)child;
			childTransform.gameObject.layer = obj.gameObject.layer;
			if (childTransform.childCount > 0)
			{
				this.FindChildObject(childTransform);
			}
		}
	}

	/// <summary>
	/// Arguments go into fields because each later step runs from a load callback. A second call
	/// before the previous chain ends overwrites the values that pending callbacks will read.
	/// </summary>
	public void CreateCharacter(string faceId, string skinId, string breastId, string[] equipIds, Action Callback = null)
	{
		this.m_faceId = faceId;
		this.m_SkinId = skinId;
		this.m_breastId = breastId;
		this.m_equipIds = equipIds;
		this.m_Callback = Callback;
		this.m_CSPartAvatarChar.ChangePart(PART.BODY, CSCharControl.s_bodyModelName, new Action<GameObject>(this.CallbackBody));
	}

	private void CallbackBody(GameObject obj)
	{
		this.CreateBodyFace(this.m_faceId);
	}

	/// <summary>
	/// An empty or unknown face id passes a null model to AttachPart with the same callback, so the
	/// chain is handed on either way.
	/// </summary>
	private void CreateBodyFace(string faceId)
	{
		if (!string.IsNullOrEmpty(faceId))
		{
			CSModuleFace faceDataByID = CSReadAvatarModule.s_instance.GetFaceDataByID(faceId);
			if (faceDataByID != null)
			{
				this.m_CSPartAvatarChar.AttachPart(PART.FACE, faceDataByID.m_Model, new Action<GameObject>(this.CallbackFace));
				return;
			}
			this.m_CSPartAvatarChar.AttachPart(PART.FACE, null, new Action<GameObject>(this.CallbackFace));
		}
		else
		{
			this.m_CSPartAvatarChar.AttachPart(PART.FACE, null, new Action<GameObject>(this.CallbackFace));
		}
	}

	/// <summary>
	/// Starts the headgear step first, then gives the face manager the face's Animator when a face
	/// object was loaded.
	/// </summary>
	private void CallbackFace(GameObject obj)
	{
		this.CreatEquip_0_1(this.m_equipIds[0]);
		if (obj != null)
		{
			this.m_CSFaceManager.m_Animator = obj.GetComponent<Animator>();
		}
	}

	/// <summary>
	/// Headgear and hair both read slot 0.
	/// </summary>
	private void CreatEquip_0_1(string equipId)
	{
		this.CreatEquip(PART.HEADGEAR, equipId, new Action<GameObject>(this.CallbackEquip_0_1));
	}

	private void CallbackEquip_0_1(GameObject obj)
	{
		this.CreatEquip_0(this.m_equipIds[0]);
		this.JudgeModelAppend(PART.HEADGEAR, obj);
	}

	private void CreatEquip_0(string equipId)
	{
		this.CreatEquip(PART.HAIR, equipId, new Action<GameObject>(this.CallbackEquip_0));
	}

	/// <summary>
	/// If the hair part is missing from the avatar's changed parts, the default hair is requested
	/// again. The bikini step then starts.
	/// </summary>
	private void CallbackEquip_0(GameObject obj)
	{
		this.EquipInUseDefault_NoModel(PART.HAIR, CSDatabase.EquipOrder.Hair, obj);
		this.CreatEquip_1(this.m_equipIds[1]);
		this.JudgeModelAppend(PART.HAIR, obj);
	}

	private void CreatEquip_1(string equipId)
	{
		this.CreatEquip(PART.BIKINI, equipId, new Action<GameObject>(this.CallbackEquip_1));
	}

	private void CallbackEquip_1(GameObject obj)
	{
		this.EquipInUseDefault_NoModel(PART.BIKINI, CSDatabase.EquipOrder.Bikini, obj);
		this.CreatEquip_1_1(this.m_equipIds[1]);
		this.JudgeModelAppend(PART.BIKINI, obj);
	}

	private void CreatEquip_1_1(string equipId)
	{
		this.CreatEquip(PART.PANTS, equipId, new Action<GameObject>(this.CallbackEquip_1_1));
	}

	private void CallbackEquip_1_1(GameObject obj)
	{
		this.CreatEquip_2(this.m_equipIds[2]);
		this.JudgeModelAppend(PART.PANTS, obj);
	}

	private void CreatEquip_2(string equipId)
	{
		this.CreatEquip(PART.GLOVE, equipId, new Action<GameObject>(this.CallbackEquip_2));
	}

	/// <summary>
	/// After the waist step starts, a loaded glove found in the inventory sets the UV balls: the
	/// player uses the item's quality, any other role gets Random.Range(1, 7), which is 1..6
	/// because the upper bound is exclusive.
	/// </summary>
	private void CallbackEquip_2(GameObject obj)
	{
		this.EquipInUseDefault_NoModel(PART.GLOVE, CSDatabase.EquipOrder.Gloves, obj);
		this.CreatEquip_3(this.m_equipIds[3]);
		this.JudgeModelAppend(PART.GLOVE, obj);
		if (obj == null)
		{
			return;
		}
		CSDatabase.InventoryInfo inventoryInfoById = CSDatabase.instance.GetInventoryInfoById(this.m_equipIds[2]);
		if (inventoryInfoById != null)
		{
			if (this.m_RoleType == ROLE_TYPE.PLAYER)
			{
				this.CreateUVBall(inventoryInfoById.Quality);
			}
			else
			{
				int m_quality = UnityEngine.Random.Range(1, 7);
				this.CreateUVBall(m_quality);
			}
		}
	}

	private void CreatEquip_3(string equipId)
	{
		this.CreatEquip(PART.WAIST, equipId, new Action<GameObject>(this.CallbackEquip_3));
	}

	private void CallbackEquip_3(GameObject obj)
	{
		this.CreatEquip_4(this.m_equipIds[4]);
		this.JudgeModelAppend(PART.WAIST, obj);
	}

	private void CreatEquip_4(string equipId)
	{
		this.CreatEquip(PART.SHOES, equipId, new Action<GameObject>(this.CallbackEquip_4));
	}

	private void CallbackEquip_4(GameObject obj)
	{
		this.EquipInUseDefault_NoModel(PART.SHOES, CSDatabase.EquipOrder.Shoes, obj);
		this.CreatEquip_5(this.m_equipIds[5]);
		this.JudgeModelAppend(PART.SHOES, obj);
	}

	private void CreatEquip_5(string equipId)
	{
		this.CreatEquip(PART.DECORATION, equipId, new Action<GameObject>(this.CallbackEquip_5));
	}

	/// <summary>
	/// Decoration is the last equipment slot. The breast, skin and final callback steps then run
	/// synchronously in this call.
	/// </summary>
	private void CallbackEquip_5(GameObject obj)
	{
		this.CreateBodyBreast(this.m_breastId);
		this.JudgeModelAppend(PART.DECORATION, obj);
	}

	/// <summary>
	/// Sets four blend weights: data maps M to index 0, L to 1, S to 2, SS to 3. A missing id or
	/// unknown data gives index 0 a weight of 100 and the others 0.
	/// </summary>
	private void CreateBodyBreast(string breastId)
	{
		if (!string.IsNullOrEmpty(breastId))
		{
			CSModuleBreast breastDataByID = CSReadAvatarModule.s_instance.GetBreastDataByID(breastId);
			if (breastDataByID != null)
			{
				this.m_CSPartAvatarChar.ChangeBreastSize(1, breastDataByID.m_SizeL);
				this.m_CSPartAvatarChar.ChangeBreastSize(0, breastDataByID.m_SizeM);
				this.m_CSPartAvatarChar.ChangeBreastSize(2, breastDataByID.m_SizeS);
				this.m_CSPartAvatarChar.ChangeBreastSize(3, breastDataByID.m_SizeSS);
			}
			else
			{
				this.m_CSPartAvatarChar.ChangeBreastSize(0, 100f);
				this.m_CSPartAvatarChar.ChangeBreastSize(1, 0f);
				this.m_CSPartAvatarChar.ChangeBreastSize(2, 0f);
				this.m_CSPartAvatarChar.ChangeBreastSize(3, 0f);
			}
		}
		else
		{
			this.m_CSPartAvatarChar.ChangeBreastSize(0, 100f);
			this.m_CSPartAvatarChar.ChangeBreastSize(1, 0f);
			this.m_CSPartAvatarChar.ChangeBreastSize(2, 0f);
			this.m_CSPartAvatarChar.ChangeBreastSize(3, 0f);
		}
		this.CallbackBreast();
	}

	private void CallbackBreast()
	{
		this.CreateBodySkin(this.m_SkinId);
	}

	/// <summary>
	/// Colour channels are stored as 0..255 and divided by 255; for example 255, 204, 153 gives 1,
	/// 0.8, 0.6. A missing id or unknown data leaves the colour unchanged but still finishes the
	/// chain.
	/// </summary>
	private void CreateBodySkin(string skinId)
	{
		if (!string.IsNullOrEmpty(skinId))
		{
			CSModuleSkin skinDataByID = CSReadAvatarModule.s_instance.GetSkinDataByID(skinId);
			if (skinDataByID != null)
			{
				Color skinColor = new Color(skinDataByID.m_ColorR / 255f, skinDataByID.m_ColorG / 255f, skinDataByID.m_ColorB / 255f);
				this.m_CSPartAvatarChar.ChangeSkinColor(skinColor);
			}
		}
		this.CallbackSkin_End();
	}

	private void CallbackSkin_End()
	{
		if (this.m_Callback != null)
		{
			this.m_Callback();
		}
	}

	/// <summary>
	/// Waist, decoration and headgear are attached with AttachPart; every other part replaces the
	/// current one with ChangePart. A found item with a model uses the chapter-step model and
	/// returns. An empty id, or an item that is missing or has no model, falls through to the
	/// database default for the part. The last two cases also log an event when CSTalkingData
	/// exists.
	/// </summary>
	private void CreatEquip(PART part, string equipId, Action<GameObject> Callback)
	{
		if (!string.IsNullOrEmpty(equipId))
		{
			CSDatabase.InventoryInfo inventoryInfoById = CSDatabase.instance.GetInventoryInfoById(equipId);
			if (inventoryInfoById != null && !string.IsNullOrEmpty(inventoryInfoById.m_model))
			{
				string model = CSGlobalScript.s_GetChapterStepModel(part, inventoryInfoById, CSGameManager.s_ChapterData, this.m_useChapterStep);
				switch (part)
				{
				case PART.WAIST:
				case PART.DECORATION:
					this.m_CSPartAvatarChar.AttachPart(part, model, Callback);
					break;
				default:
					if (part == PART.HEADGEAR)
					{
						this.m_CSPartAvatarChar.AttachPart(part, model, Callback);
					}
					else
					{
						this.m_CSPartAvatarChar.ChangePart(part, model, Callback);
					}
					break;
				}
				return;
			}
			else
			{
				if (CSTalkingData.s_instance != null)
				{
					CSTalkingData.s_instance.OnEvent("資料錯誤", "CreatEquip", "找不到裝備-" + part.ToString());
				}
			}
		}
		switch (part)
		{
		case PART.WAIST:
		case PART.DECORATION:
			this.m_CSPartAvatarChar.AttachPart(part, CSDatabase.instance.GetDefaultModelByPart(part), Callback);
			break;
		default:
			if (part == PART.HEADGEAR)
			{
				this.m_CSPartAvatarChar.AttachPart(part, CSDatabase.instance.GetDefaultModelByPart(part), Callback);
			}
			else
			{
				this.m_CSPartAvatarChar.ChangePart(part, CSDatabase.instance.GetDefaultModelByPart(part), Callback);
			}
			break;
		}
	}

	/// <summary>
	/// A null object leaves existing appends untouched. A CSModelAppend component rebuilds both the
	/// effect and the object from its names; without one, both are cleared for the part.
	/// </summary>
	private void JudgeModelAppend(PART part, GameObject obj)
	{
		if (obj == null)
		{
			return;
		}
		if (obj.GetComponent<CSModelAppend>() != null)
		{
			string m_AppendEffect = obj.GetComponent<CSModelAppend>().m_AppendEffect;
			this.CreateModelAppend_Effect(part, m_AppendEffect);
			string m_AppendObject = obj.GetComponent<CSModelAppend>().m_AppendObject;
			this.CreateModelAppend_Object(part, m_AppendObject);
		}
		else
		{
			this.ClearModelAppend_Effect(part);
			this.ClearModelAppend_Object(part);
		}
	}

	/// <summary>
	/// Fills empty slots in the caller's array in place from the role's defaults; an empty roleId
	/// falls back to "1100001". Slots 0, 1, 2 and 4 are filled, slots 3 and 5 are left as they are,
	/// and the array needs at least five entries.
	/// </summary>
	public void EquipInUseDefault_IsNullOrEmpty(string[] equipIn, string roleId = "")
	{
		if (string.IsNullOrEmpty(roleId))
		{
			roleId = "1100001";
		}
		CSDatabase.RoleInfo roleInfoById = CSDatabase.instance.GetRoleInfoById(roleId);
		if (string.IsNullOrEmpty(equipIn[0]))
		{
			equipIn[0] = roleInfoById.m_defaultHair;
		}
		if (string.IsNullOrEmpty(equipIn[1]))
		{
			equipIn[1] = roleInfoById.m_defaultBikini;
		}
		if (string.IsNullOrEmpty(equipIn[2]))
		{
			equipIn[2] = roleInfoById.m_defaultGloves;
		}
		if (string.IsNullOrEmpty(equipIn[4]))
		{
			equipIn[4] = roleInfoById.m_defaultShoes;
		}
	}

	/// <summary>
	/// Runs only when the avatar has no changed object for the part. It writes the default id of
	/// role "1100001" into m_equipIds at the order's index. That array is the one passed to
	/// CreateCharacter, so the caller sees the change. It then loads that id.
	/// </summary>
	public void EquipInUseDefault_NoModel(PART part, CSDatabase.EquipOrder order, GameObject clone)
	{
		if (!this.m_CSPartAvatarChar.GetChangeObject().ContainsKey(part))
		{
			CSDatabase.RoleInfo roleInfoById = CSDatabase.instance.GetRoleInfoById("1100001");
			if (order == CSDatabase.EquipOrder.Hair)
			{
				this.m_equipIds[(int)order] = roleInfoById.m_defaultHair;
			}
			if (order == CSDatabase.EquipOrder.Bikini)
			{
				this.m_equipIds[(int)order] = roleInfoById.m_defaultBikini;
			}
			if (order == CSDatabase.EquipOrder.Gloves)
			{
				this.m_equipIds[(int)order] = roleInfoById.m_defaultGloves;
			}
			if (order == CSDatabase.EquipOrder.Shoes)
			{
				this.m_equipIds[(int)order] = roleInfoById.m_defaultShoes;
			}
			this.CreatEquip(part, this.m_equipIds[(int)order], delegate(GameObject obj)
			{
				clone = obj;
				return;
			});
		}
	}
}
