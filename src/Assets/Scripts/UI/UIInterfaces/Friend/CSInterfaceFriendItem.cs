/*
 * One row in the friend list. SetData stores the parent interface, the friend's data and the row
 * type, fills in the icon, name and level, and hides every button through Init. It then shows only
 * the controls for that type: a clickable icon and stamina give/get buttons for friends,
 * accept/refuse for requests, or invite for invites. FixedUpdate keeps the last-login label
 * current and needs m_Data, so SetData must run first. Click handlers do no work here; each one
 * passes m_Data, or the row itself, to the parent CSInterfaceFriend.
 */
using System.Collections;
using UnityEngine;

public class CSInterfaceFriendItem : MonoBehaviour
{
    [SerializeField]
    private UISprite m_RoleIcon;                            //角色头像
    [SerializeField]
    private UIButton m_RoleIconButton;                      //角色头像按键
    [SerializeField]
    private UILabel m_RoleName;                             //角色名
    [SerializeField]
    private UILabel m_RoleLv;                               //角色等级
    [SerializeField]
    private UILabel m_Time;                                 //最近登录时间
    [SerializeField]
    private GameObject m_ViewAndDel;                        //查看和删除按键
    [SerializeField]
    private GameObject m_CdAccepted_Btn;                    //同意按键
    [SerializeField]
    private GameObject m_CdRefused_Btn;                     //拒绝按键
    [SerializeField]
    private GameObject m_CdGiveAp_Btn;                      //赠送体力按键
    [SerializeField]
    private GameObject m_Invite_Btn;                        //邀请按键
    [SerializeField]
    private UIButton m_Give_Btn;                            //赠送体力按钮
    [SerializeField]
    private UILabel m_Give_Text;                            //赠送体力文字
    [SerializeField]
    private UIButton m_Get_Btn;                             //领取体力按钮
    [SerializeField]
    private UILabel m_Get_Text;                             //领取体力文字

    /// <summary>
    /// Parent that carries out every action from this row; set only in SetData, so clicks before
    /// SetData have no target.
    /// </summary>
    private CSInterfaceFriend m_InterfaceFriend;          //父节点
    /// <summary>
    /// Public so the parent can read or change the data and then call UpdateRoleIcon or
    /// UpdateButtonState, which read it again.
    /// </summary>
    public CSFriendData m_Data;                             //数据链
    private FriendType m_Type;                              //好友显示类型
    /// <summary>
    /// Starts at long.MaxValue so the first FixedUpdate always differs and writes the label. If the
    /// interval is 125 it is written, and the label is not touched again until the interval
    /// changes.
    /// </summary>
    private long m_PreTime = long.MaxValue;                 //上次显示时间

    public void SetData(CSInterfaceFriend InterfaceFriend, CSFriendData Data, FriendType Type)
    {
        m_InterfaceFriend = InterfaceFriend;
        m_Data = Data;
        m_Type = Type;
        UpdateRoleIcon();
        m_RoleLv.text = m_Data.m_Lv.ToString();
        m_RoleName.text = m_Data.m_Name;
        // Everything is hidden first so a reused row keeps no buttons from an earlier type; a type
        // other than the three below leaves all of them hidden.
        Init();
        if (m_Type == FriendType.Friend)
        {
            InitFriend();
        }
        else if (m_Type == FriendType.Request)
        {
            InitRequest();
        }
        else if (m_Type == FriendType.Invite)
        {
            InitInvite();
        }
    }

    public void UpdateRoleIcon()
    {
        // Sprite names are "head_" plus the icon id, so id 3 gives "head_3". The button's normal
        // sprite is set too, so the icon does not revert when the button changes state.
        m_RoleIcon.spriteName = "head_" + m_Data.m_RoleIcon;
        m_RoleIconButton.normalSprite = "head_" + m_Data.m_RoleIcon;
    }

    private void FixedUpdate()
    {
        // Elapsed time since last login, in whatever unit GetNowTime uses; TimeLongToShowString
        // formats it.
        long lIntervalTime = CSDataCenter.s_instance.GetNowTime() - m_Data.m_LoginTime;
        if (m_PreTime != lIntervalTime)
        {
            m_PreTime = lIntervalTime;
            string sTemp = Localization.Get("Friend_LoginTime");
            // The localized text holds a "##" placeholder that is replaced with the formatted
            // interval.
            m_Time.text = sTemp.Replace("##", CSCommonFunctionScript.TimeLongToShowString(lIntervalTime));
        }
    }

    //初始化
    private void Init()
    {
        m_ViewAndDel.SetActive(false);
        m_CdAccepted_Btn.SetActive(false);
        m_CdRefused_Btn.SetActive(false);
        m_Invite_Btn.SetActive(false);
        m_Give_Btn.gameObject.SetActive(false);
        m_Get_Btn.gameObject.SetActive(false);
        // Both the component and its visual state are turned off so the icon looks greyed and
        // ignores clicks; InitFriend turns both back on.
        m_RoleIconButton.enabled = false;
        m_RoleIconButton.state = UIButtonColor.State.Disabled;
    }

    //好友类型
    private void InitFriend()
    {
        m_RoleIconButton.enabled = true;
        m_RoleIconButton.state = UIButtonColor.State.Normal;

        // Also public, so the parent can refresh the buttons after a give or get changes m_Data.
        UpdateButtonState();
    }

    //更新体力按钮状态
    public void UpdateButtonState()
    {
        //赠送体力按钮状态
        m_Give_Btn.gameObject.SetActive(true);
        // The give button is always shown for friends. A GiveState other than these two leaves its
        // enabled state and text as they were.
        if (m_Data.m_GiveState == CSFriendData.GiveState.CanNotGive)
        {
            m_Give_Btn.enabled = false;
            m_Give_Btn.state = UIButtonColor.State.Disabled;
            m_Give_Text.text = Localization.Get("Friend_HasGiveAP");
        }
        else if (m_Data.m_GiveState == CSFriendData.GiveState.CanGive)
        {
            m_Give_Btn.enabled = true;
            m_Give_Btn.state = UIButtonColor.State.Normal;
            m_Give_Text.text = Localization.Get("Friend_GiveAP");
        }

        //领取体力按钮状态
        if (m_Data.m_GetState == CSFriendData.GetState.CanGet)
        {
            // CanGet shows an active button and HasGet shows a disabled one.
            m_Get_Btn.gameObject.SetActive(true);
            m_Get_Btn.enabled = true;
            m_Get_Btn.state = UIButtonColor.State.Normal;
            m_Get_Text.text = Localization.Get("Friend_GetAP");
        }
        else if (m_Data.m_GetState == CSFriendData.GetState.HasGet)
        {
            m_Get_Btn.gameObject.SetActive(true);
            m_Get_Btn.enabled = false;
            m_Get_Btn.state = UIButtonColor.State.Disabled;
            m_Get_Text.text = Localization.Get("Friend_HasGetAP");
        }
        else
        {
            // Any other get state hides the get button.
            m_Get_Btn.gameObject.SetActive(false);
        }
    }

    //请求类型
    private void InitRequest()
    {
        m_CdAccepted_Btn.SetActive(true);
        m_CdRefused_Btn.SetActive(true);
    }

    //邀请类型
    private void InitInvite()
    {
        m_Invite_Btn.SetActive(true);
    }

    //按键响应
    public void ClickView()
    {
        m_ViewAndDel.SetActive(false);
        // The popup is closed before the parent opens the view, and the row is passed along with
        // its data.
        m_InterfaceFriend.DoView(m_Data, this);
    }

    public void ClickDel()
    {
        string sMessage = Localization.Get("Friend_CheckDel");
        // The friend's name is wrapped in the CSMessage.s_Color tag, and NGUI's "[-]" closes it.
        // The whole message is then wrapped in its own color tag.
        sMessage = sMessage.Replace("##", CSMessage.s_Color + m_Data.m_Name + "[-]");
        sMessage = "[0000FF]" + sMessage + "[-]";

        // Deletion happens only if the player confirms, which calls ClickDelOK; cancel does
        // nothing.
        CSMessageChoose.s_instance.OnMessageDisplay(sMessage, ClickDelOK, null, true, 140, string.Empty, string.Empty);
    }

    private void ClickDelOK()
    {
        m_InterfaceFriend.DoDel(m_Data);
    }

    public void ClickAccepted()
    {
        // Accepting is allowed only below the friend cap. When the count equals the max, the
        // Friend_Full message is shown instead.
        if (CSDataCenter.s_instance.GetFriendCount() < CSDataCenter.s_instance.GetFriendMaxValue())
        {
            // Accept passes 0 to DoFriend; ClickRefused passes 1.
            m_InterfaceFriend.DoFriend(0, m_Data);
        }
        else
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Friend_Full"), 3);
        }
    }

    public void ClickRefused()
    {
        m_InterfaceFriend.DoFriend(1, m_Data);
    }

    public void ClickGiveAp()
    {
        // OnGiveAp takes an ArrayList of rows, so this row is wrapped in a one-element list.
        // ClickGetAp does the same.
        ArrayList Ite = new ArrayList();
        Ite.Add(this);
        m_InterfaceFriend.OnGiveAp(Ite);
    }

    public void ClickGetAp()
    {
        ArrayList Ite = new ArrayList();
        Ite.Add(this);
        m_InterfaceFriend.OnGetAp(Ite);
    }

    public void ClickInvite()
    {
        m_InterfaceFriend.DoInvite(m_Data);
    }

    public void ClickRole()
    {
        // The parent is told first, then this row's popup is toggled, so a second click on the
        // same icon closes it.
        m_InterfaceFriend.ClcikRole();
        m_ViewAndDel.SetActive(!m_ViewAndDel.activeSelf);
    }

    public void HideViewAndDel()
    {
        m_ViewAndDel.SetActive(false);
    }
}
