/*
 * Shows the detail panel for one ranked player. SetData takes a row from the hero rank panel,
 * opens the panel, snaps the camera and asks the server for that player's role details. The reply
 * reaches GetRoleDataOK, which is subscribed only while the component is enabled. It fills the two
 * skill icons and builds six equipment slots, using the role's default item for any empty slot. It
 * then stores an NpcInfo and the LoadBodyOK callback in CSGameManager's statics, and the role
 * panel appears when that callback runs. While Parse is held, Update turns the enemy model by
 * horizontal mouse drag, and closing restores the rotation saved in Start.
 */
using UnityEngine;
using System.Collections;
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CSInterfaceAsnRoleInfo : MonoBehaviour
{
    /// <summary>
    /// Source of the ranked rows; SetData indexes its item array and reads its current label type
    /// for the request.
    /// </summary>
    public CSInterfaceAsnHeroRankPanel m_HeroRankPanel;
    public CSInterfaceAsnRankItem m_RankItem;

    [SerializeField] UISprite m_UsedSkill_0;
    [SerializeField] UISprite m_UsedSkill_1;
    [SerializeField] UIPanel m_Panel;
    [SerializeField] UIPanel m_RolePanel;
    [SerializeField] Camera m_Camera;
    /// <summary>
    /// Camera local positions indexed by Cameramode, used when the UI root's manual height is
    /// exactly 768; any other height uses m_Camera640.
    /// </summary>
    [SerializeField] Vector3[] m_Camera768;
    [SerializeField] Vector3[] m_Camera640;

    /// <summary>
    /// These three arrays are parallel by slot: 0 hair, 1 bikini, 2 gloves, 3 waist, 4 shoes, 5
    /// accessory, in the order GetRoleDataOK fills m_Data. Item objects are passed back into
    /// CloneAndSetObject on each load.
    /// </summary>
    CSItemObject[] m_ItemObject = new CSItemObject[6];
    [SerializeField] GameObject[] m_ItemAttach = new GameObject[6];
    CSRespondData.FriendEquip[] m_Data = new CSRespondData.FriendEquip[6];
    [SerializeField] GameObject m_ItemPrefab;

    CSAssassin_RankData m_RankData;
    /// <summary>
    /// Enemy model rotation captured in Start before any drag, restored by ClickCloseFinish.
    /// </summary>
    Quaternion m_InitRoleRotation;

    void OnEnable()
    {
        // Paired with the removal in OnDisable, so replies that arrive while the panel is inactive
        // are not handled here.
        getAssassinRoleDetailS2C.onRespond += GetRoleDataOK;
    }
    void OnDisable()
    {
        getAssassinRoleDetailS2C.onRespond -= GetRoleDataOK;
    }
    void Start()
    {
        m_InitRoleRotation = CSCharManager.instance.m_Enemy.transform.localRotation;
    }
    public void Init()
    {
        // Runs the close-finish steps directly, with no closing effect: hides the object, clears
        // the drag flag and resets the model rotation.
        ClickCloseFinish();
    }
    public void LoadRoleEquip(int _type, string _auid)
    {
        // The wait message is hidden again at the end of GetRoleDataOK.
        CSMessageWaitServer.s_instance.SetVisible(true);

        Hashtable _ht = new Hashtable();

        //沒有網路回傳的時候使用
        if (CSNetworkManager.s_NowNetwork.m_Connection == true)
        {
            // When connected, the request carries no local table. Offline, a hand-built role with
            // two skills and four equipment entries is nested under "data" and sent instead.
            _ht = null;
        }
        else
        {
            Hashtable _rolehash = new Hashtable();
            _rolehash.Add("roleId", "1100002");
            _rolehash.Add("skill", "0301001");
            _rolehash.Add("skill2", "0301002");
            ArrayList _equiparray = new ArrayList();
            Hashtable _equiphash = new Hashtable();
            _equiphash.Add("equipId", "0101006");
            _equiphash.Add("quality", 1);
            _equiphash.Add("equipLv", 1);
            _equiparray.Add(_equiphash);
            _equiphash = new Hashtable();
            _equiphash.Add("equipId", "0102020");
            _equiphash.Add("quality", 1);
            _equiphash.Add("equipLv", 1);
            _equiparray.Add(_equiphash);
            _equiphash = new Hashtable();
            _equiphash.Add("equipId", "0103006");
            _equiphash.Add("quality", 1);
            _equiphash.Add("equipLv", 1);
            _equiparray.Add(_equiphash);
            _equiphash = new Hashtable();
            _equiphash.Add("equipId", "0105006");
            _equiphash.Add("quality", 1);
            _equiphash.Add("equipLv", 1);
            _equiparray.Add(_equiphash);
            _rolehash.Add("equipInfo", _equiparray);
            _ht.Add("data", _rolehash);

        }

        getAssassinRoleDetailC2S.Send(_type, _auid, _ht);
    }
    /// <summary>
    /// Handles the role-detail reply. It fills skills, then m_Data, then the item widgets, then the
    /// NpcInfo built from m_Data ids, in that order, because each step reads the previous one's
    /// output.
    /// </summary>
    public void GetRoleDataOK(int error, CSAssassin_RoleData result)
    {
        // Error code 1001 closes the panel and skips all setup below.
        if (error == 1001)
        {
            ClickClose();
            return;
        }

        string _icon = string.Empty;
        // An unknown skill id hides the icon by zero alpha rather than deactivating it, so the
        // layout stays in place.
        if (CSDatabase.instance.GetSkillInfoById(result.m_Skill_0) != null)
        {
            _icon = CSDatabase.instance.GetSkillInfoById(result.m_Skill_0).m_icon;
            m_UsedSkill_0.alpha = 1f;
            m_UsedSkill_0.spriteName = _icon;
        }
        else
        {
            m_UsedSkill_0.alpha = 0f;
        }
        if (CSDatabase.instance.GetSkillInfoById(result.m_Skill_1) != null)
        {
            _icon = CSDatabase.instance.GetSkillInfoById(result.m_Skill_1).m_icon;
            m_UsedSkill_1.alpha = 1f;
            m_UsedSkill_1.spriteName = _icon;
        }
        else
        {
            m_UsedSkill_1.alpha = 0f;
        }


        // Each slot takes the server's item when present, otherwise a level 1, quality 1 item with
        // the role's default id. For example, a null equipGloves gives m_Data[2] = {id =
        // _Info.m_defaultGloves, lv = 1, quality = 1}.
        CSDatabase.RoleInfo _Info = CSDatabase.instance.GetRoleInfoById(result.m_RoleID.ToString());

        if (result.m_Equip.equipHair != null)
        {
            m_Data[0] = result.m_Equip.equipHair;
        }
        else
        {
            m_Data[0] = DefaultEquip(_Info.m_defaultHair);
        }

        if (result.m_Equip.equipBikini != null)
        {
            m_Data[1] = result.m_Equip.equipBikini;
        }
        else
        {
            m_Data[1] = DefaultEquip(_Info.m_defaultBikini);
        }

        if (result.m_Equip.equipGloves != null)
        {
            m_Data[2] = result.m_Equip.equipGloves;
        }
        else
        {
            m_Data[2] = DefaultEquip(_Info.m_defaultGloves);
        }

        if (result.m_Equip.equipWaist != null)
        {
            m_Data[3] = result.m_Equip.equipWaist;
        }
        else
        {
            m_Data[3] = DefaultEquip(_Info.m_defaultWaist);
        }

        if (result.m_Equip.equipShoes != null)
        {
            m_Data[4] = result.m_Equip.equipShoes;
        }
        else
        {
            m_Data[4] = DefaultEquip(_Info.m_defaultShoes);
        }

        if (result.m_Equip.equipAccessory != null)
        {
            m_Data[5] = result.m_Equip.equipAccessory;
        }
        else
        {
            m_Data[5] = DefaultEquip(_Info.m_defaultAccessory);
        }


        // For each of the six slots, creates or reuses the item widget under its attach point,
        // then sets its data, its frame by quality and its buff-slot count.
        for (int i = 0; i < 6; i++)
        {
            m_ItemObject[i] = CSItemObject.CloneAndSetObject(m_ItemObject[i], m_ItemPrefab, m_ItemAttach[i]);
            m_ItemObject[i].SetEquitData(m_Data[i].id, m_Data[i].lv, m_Data[i].quality, true);
            m_ItemObject[i].SetFrame(m_Data[i].quality);
            m_ItemObject[i].SetPlugBuff(m_Data[i].buffSlot.Count);
        }


        // Face, skin, breast and sound come from the role's defaults. Only the equipment comes
        // from the reply.
        CSDatabase.NpcInfo _npcInfo = new CSDatabase.NpcInfo();
        CSDatabase.RoleInfo _roleInfo = CSDatabase.instance.GetRoleInfoById(result.m_RoleID.ToString());

        _npcInfo.m_faceId = _roleInfo.m_defaultFace;
        _npcInfo.m_skinId = _roleInfo.m_defaultSkin;
        _npcInfo.m_breastId = _roleInfo.m_defaultBreast;
        _npcInfo.m_sound = _roleInfo.m_sound;
        _npcInfo.m_equipIn = new string[6];
        for (int i = 0; i < 6; i++)
        {
            _npcInfo.m_equipIn[i] = m_Data[i].id;
        }

        // Looks up a suit by the six equipped ids. Each suit entry that has a skill adds that
        // skill id to the NPC's buff list, but only if the list already exists.
        CSDatabase.SuitSkill _suitInfo = CSDatabase.instance.GetSuitSkillByEquip(_npcInfo.m_equipIn);
        if (_suitInfo != null)
        {
            foreach (CSDatabase.SuitInfo info in _suitInfo.Values)
            {
                if (_npcInfo.m_skillBuff != null && info.m_skillInfo != null)
                {
                    _npcInfo.m_skillBuff.Add(info.m_skillInfo.m_id);
                }
            }
        }

        // The callback and NPC info are stored as statics for the enemy body creation elsewhere;
        // LoadBodyOK is the callback.
        CSGameManager.s_CreateEnemyBodyCB = LoadBodyOK;
        CSGameManager.s_FightingNpcInfo = _npcInfo;
        CSCharManager.instance.SetRoleLightActive(ROLE_LIGHT.EQUIP);

        CSMessageWaitServer.s_instance.SetVisible(false);
    }

    /// <summary>
    /// ind indexes m_HeroRankPanel.m_ScriptItemArray. The role panel stays hidden until LoadBodyOK
    /// runs, and the camera jumps to the MIN position without a tween.
    /// </summary>
    public void SetData(int ind)
    {
        m_RankData = m_HeroRankPanel.m_ScriptItemArray[ind].m_Data;
        m_Panel.gameObject.SetActive(true);
        CSUIsManager.s_PanelEffect(m_Panel, true);
        m_RolePanel.gameObject.SetActive(false);
        m_RankItem.SetData(m_RankData);
        if (CSSceneManager.s_instance.m_UIRoot.manualHeight == 768)
        {
            m_Camera.transform.localPosition = m_Camera768[(int)Cameramode.MIN];
        }
        else
        {
            m_Camera.transform.localPosition = m_Camera640[(int)Cameramode.MIN];
        }

        //取得詳細資料必須做，不然roleID是Null造成base_info不會出現
        LoadRoleEquip(m_HeroRankPanel.m_NowLabel.m_Type, m_RankData.m_UserUID);
    }

    void LoadBodyOK()
    {
        m_RolePanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Kills any running tween on the camera first so quick repeated clicks do not fight. It then
    /// tweens localPosition over 0.5 seconds and auto-kills the tween when done.
    /// </summary>
    void CameraMove(Vector3 Pos)
    {
        HOTween.Kill(m_Camera.transform);
        TweenParms _parm = new TweenParms();
        _parm.AutoKill(true);
        _parm.Prop("localPosition", Pos);
        HOTween.To(m_Camera.transform, 0.5f, _parm);
    }

    public void ClickCameraMin()
    {
        if (CSSceneManager.s_instance.m_UIRoot.manualHeight == 768)
        {
            CameraMove(m_Camera768[(int)Cameramode.MIN]);
        }
        else
        {
            CameraMove(m_Camera640[(int)Cameramode.MIN]);
        }
    }

    public void ClickCameraMax()
    {
        if (CSSceneManager.s_instance.m_UIRoot.manualHeight == 768)
        {
            CameraMove(m_Camera768[(int)Cameramode.MAX]);
        }
        else
        {
            CameraMove(m_Camera640[(int)Cameramode.MAX]);
        }
    }

    public void ClickClose()
    {
        CSMessageItem.s_instance.OverItem(null);
        // Clears any item hover message, then plays the panel's closing effect with
        // ClickCloseFinish as its end callback.
        CSUIsManager.s_PanelEffect(m_Panel, false, ClickCloseFinish);
    }

    public void ClickCloseFinish()
    {
        // Deactivating fires OnDisable, which unsubscribes from the role-detail reply.
        gameObject.SetActive(false);
        m_IsParse = false;
        CSCharManager.instance.m_Enemy.transform.localRotation = m_InitRoleRotation;
    }

    /// <summary>
    /// Set by Parse on press and cleared by Release. m_ParsePos holds the int.MaxValue vector as a
    /// marker for no start position.
    /// </summary>
    bool m_IsParse = false;
    Vector3 m_ParsePos = new Vector3(int.MaxValue, int.MaxValue, int.MaxValue);

    public void Parse()
    {
        m_IsParse = true;
        m_ParsePos = Input.mousePosition;
    }

    public void Release()
    {
        m_IsParse = false;
        m_ParsePos = new Vector3(int.MaxValue, int.MaxValue, int.MaxValue);
    }

    /// <summary>
    /// While pressed, each frame the mouse moved turns the model about its Y axis by previous x
    /// minus current x, then stores the current position. For example, x going from 300 to 280
    /// gives Rotate(0, 20, 0).
    /// </summary>
    void Update()
    {
        if (m_IsParse == true)
        {
            if (m_ParsePos != new Vector3(int.MaxValue, int.MaxValue, int.MaxValue) && m_ParsePos != Input.mousePosition)
            {
                float _movepos = m_ParsePos.x - Input.mousePosition.x;
                m_ParsePos = Input.mousePosition;
                CSCharManager.instance.m_Enemy.transform.Rotate(0, _movepos, 0);
            }
        }
    }

    /// <summary>
    /// Only id, lv and quality are set; every other field keeps its default.
    /// </summary>
    CSRespondData.FriendEquip DefaultEquip(string id)
    {
        CSRespondData.FriendEquip _equip = new CSRespondData.FriendEquip()
        {
            id = id,
            lv = 1,
            quality = 1
        };
        return _equip;
    }
}
