/*
 * Detail popup for one friend. SetData fills the header, places the camera by UI height, builds
 * six equipment slots, and describes the friend's model as an NpcInfo with suit-skill buffs. It
 * hands that NpcInfo to CSGameManager's static fields with LoadBodyOK as the callback, which
 * reveals the role panel. Init records the model's starting rotation, and ClickCloseFinish
 * restores it. Parse, Release and Update let a horizontal drag spin the model. The camera buttons
 * tween between two preset positions.
 */
using System;
using System.Linq;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// 这个类式关于显示好友信息相关的类
/// </summary>
public class CSInterfaceFriend_Info : MonoBehaviour
{
    [SerializeField]
    private UIPanel m_Panel;

    [SerializeField]
    private UIPanel m_RolePanel;

    [SerializeField]
    private Camera m_Camera;

    /// <summary>
    /// Camera positions used when the UI root height is 768: index 0 by SetData and ClickCameraMin,
    /// index 1 by ClickCameraMax. m_Camera640 is used for any other height.
    /// </summary>
    [SerializeField]
    private UnityEngine.Vector3[] m_Camera768;

    [SerializeField]
    private UnityEngine.Vector3[] m_Camera640;

    [SerializeField]
    private UISprite m_RoleIcon;                            //角色头像

    [SerializeField]
    private UILabel m_RoleName;                             //角色名

    [SerializeField]
    private UILabel m_RoleLv;                               //角色等级

    [SerializeField]
    private UILabel m_Time;                                 //最近登录时间

    /// <summary>
    /// Six slots, matching m_ItemAttach and m_Data.m_Equip by index. Existing objects are passed
    /// back into CloneAndSetObject on each SetData.
    /// </summary>
    private CSItemObject[] m_ItemObject = new CSItemObject[6];

    public GameObject[] m_ItemAttach = new GameObject[6];

    public GameObject m_ItemPrefab;

    private CSFriendData m_Data;                            //数据源

    /// <summary>
    /// A vector of int.MaxValue components is the "no press" sentinel that Update checks.
    /// </summary>
    private Vector3 m_ParsePos = new Vector3(int.MaxValue, int.MaxValue, int.MaxValue);

    private Quaternion m_InitRoleRotation;                  //原始角色旋转

    private bool m_IsParse = false;                         //是否按住

    //初始化
    public void Init()
    {
        // This must run before any ClickCloseFinish, which restores this rotation; it then closes
        // the popup.
        m_InitRoleRotation = CSCharManager.instance.m_Enemy.transform.localRotation;
        ClickCloseFinish();
    }

    public void SetData(CSFriendData Data)
    {
        CSCharManager.instance.SetRoleLightActive(ROLE_LIGHT.EQUIP);
        m_Data = Data;
        m_Panel.gameObject.SetActive(true);
        CSUIsManager.s_PanelEffect(m_Panel, true, null, true);
        // The role panel stays hidden until LoadBodyOK runs.
        m_RolePanel.gameObject.SetActive(false);
        m_RoleIcon.spriteName = "head_" + m_Data.m_RoleIcon;
        m_RoleLv.text = m_Data.m_Lv.ToString();
        m_RoleName.text = m_Data.m_Name;
        string sTemp = Localization.Get("Friend_LoginTime");
        m_Time.text = sTemp.Replace("##", CSCommonFunctionScript.TimeLongToShowString(CSDataCenter.s_instance.GetNowTime() - m_Data.m_LoginTime));

        if (CSSceneManager.s_instance.m_UIRoot.manualHeight == 768)
        {
            m_Camera.transform.localPosition = m_Camera768[0];
        }
        else
        {
            m_Camera.transform.localPosition = m_Camera640[0];
        }

        //装备Item
        int i;
        // m_Data.m_Equip must hold at least six entries.
        for (i = 0; i < 6; ++i)
        {
            CSFriendEquip ObjData = m_Data.m_Equip[i];
            m_ItemObject[i] = CSItemObject.CloneAndSetObject(m_ItemObject[i], m_ItemPrefab, m_ItemAttach[i], false);
            m_ItemObject[i].SetEquitData(ObjData.m_ID, ObjData.m_Lv, ObjData.m_Quality, true);
            m_ItemObject[i].SetFrame(ObjData.m_Quality, null);
            m_ItemObject[i].SetPlugBuff(ObjData.m_BuffSlot.Count);
        }

        //创建敌人
        CSDatabase.NpcInfo NewNpc = new CSDatabase.NpcInfo();
        CSDatabase.RoleInfo RoleData = CSDatabase.instance.GetRoleInfoById(m_Data.m_RoleIcon);
        // The role info is looked up by m_RoleIcon, so the icon id also selects the role's default
        // face, skin, breast and sound.
        NewNpc.m_faceId = RoleData.m_defaultFace;
        NewNpc.m_skinId = RoleData.m_defaultSkin;
        NewNpc.m_breastId = RoleData.m_defaultBreast;
        NewNpc.m_sound = RoleData.m_sound;
        NewNpc.m_equipIn = new string[6];
        NewNpc.m_equipIn[0] = Data.m_Equip[0].m_ID;
        NewNpc.m_equipIn[1] = Data.m_Equip[1].m_ID;
        NewNpc.m_equipIn[2] = Data.m_Equip[2].m_ID;
        NewNpc.m_equipIn[3] = Data.m_Equip[3].m_ID;
        NewNpc.m_equipIn[4] = Data.m_Equip[4].m_ID;
        NewNpc.m_equipIn[5] = Data.m_Equip[5].m_ID;
        // Each suit entry that has skill info adds its skill id to the model's buffs.
        CSDatabase.SuitSkill skill = CSDatabase.instance.GetSuitSkillByEquip(NewNpc.m_equipIn);
        // The object cast makes this a plain reference check, skipping any overloaded comparison.
        if ((object)skill != null)
        {
            foreach (CSDatabase.SuitInfo Info in skill.Values)
            {
                if (Info.m_skillInfo != null)
                {
                    NewNpc.m_skillBuff.Add(Info.m_skillInfo.m_id);
                }
            }
        }
        // LoadBodyOK is registered as the callback that shows the role panel once the body exists.
        CSGameManager.s_CreateEnemyBodyCB = LoadBodyOK;
        CSGameManager.s_FightingNpcInfo = NewNpc;
    }

    private void LoadBodyOK()
    {
        m_RolePanel.gameObject.SetActive(true);
    }

    private void CameraMove(Vector3 Pos)
    {
        // Killing existing tweens first stops quick repeated clicks from stacking moves; each move
        // takes 0.5 and is removed when done.
        HOTween.Kill(m_Camera.transform);
        TweenParms MoveParms = new TweenParms();
        MoveParms.AutoKill(true);
        MoveParms.Prop("localPosition", Pos);
        HOTween.To(m_Camera.transform, 0.5f, MoveParms);
    }

    public void ClickCameraMin()
    {
        if (CSSceneManager.s_instance.m_UIRoot.manualHeight == 768)
        {
            CameraMove(m_Camera768[0]);
        }
        else
        {
            CameraMove(m_Camera640[0]);
        }
    }

    public void ClickCameraMax()
    {
        if (CSSceneManager.s_instance.m_UIRoot.manualHeight == 768)
        {
            CameraMove(m_Camera768[1]);
        }
        else
        {
            CameraMove(m_Camera640[1]);
        }
    }

    public void ClickClose()
    {
        CSMessageItem.s_instance.OverItem(null);
        // ClickCloseFinish runs only after the fade-out effect ends.
        CSUIsManager.s_PanelEffect(m_Panel, false, ClickCloseFinish, true);
    }

    //关闭完成
    public void ClickCloseFinish()
    {
        gameObject.SetActive(false);
        m_IsParse = false;
        // Restoring the rotation lets the next friend shown start from the original facing.
        CSCharManager.instance.m_Enemy.transform.localRotation = m_InitRoleRotation;
    }

    //旋转被捏
    public void Parse()
    {
        m_IsParse = true;
        // The press position is the start point for drag rotation.
        m_ParsePos = Input.mousePosition;
    }

    public void Release()
    {
        m_IsParse = false;
        m_ParsePos = new Vector3(int.MaxValue, int.MaxValue, int.MaxValue);
    }

    private void Update()
    {
        // Rotates only while pressed, with a real press position, and after the mouse has moved. A
        // drag from x=300 to x=280 gives Value 20 and turns the model 20 around Y; moving right
        // gives a negative turn.
        if (m_IsParse && m_ParsePos != new Vector3(int.MaxValue, int.MaxValue, int.MaxValue) && m_ParsePos != Input.mousePosition)
        {
            float Value = m_ParsePos.x - Input.mousePosition.x;
            // The position is stored each frame, so each rotation uses only that frame's movement.
            m_ParsePos = Input.mousePosition;
            CSCharManager.instance.m_Enemy.transform.Rotate(0, Value, 0);
        }
    }
}
