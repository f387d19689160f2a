/*
 * Routes client-server traffic through one scene component. SendPacket stamps each outgoing
 * Hashtable with the packet time and a running sequence number, stores the JSON in
 * CSPackageManager and sends it through the socket. Replies come back through the socket's
 * onReceiveData callback, which creates the Receiver subclass named by the method string, lets it
 * parse, then removes the stored packet and updates the packet time. A shared wait flag, set by
 * sends that expect a reply and cleared by most replies, drives a timeout in FixedUpdate that
 * resets the game. FixedUpdate also sends a heartbeat every 40 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;

public class CSCommunication : MonoBehaviour {
    /// <summary>
    /// The single live component, set in Awake and cleared in OnDestroy; the static methods reach
    /// the socket through it.
    /// </summary>
    private static CSCommunication instance {
        get;
        set;
    }

    public static event Action onConnected;
    public static event Action<CSClientSocket.ErrorCode, string> onError;
    public static event Action onTimeOut;

    private CSClientSocket m_clientSocket;//連線管理
    /// <summary>
    /// Heartbeat period in seconds: FixedUpdate counts m_RegularSocketTimer down from this value
    /// and calls RegularSocket once it reaches zero or below.
    /// </summary>
    public const float m_RegularSocketNeedTime = 40.0f;//固定封包的間隔時間
    public float m_RegularSocketTimer = 0.0f;//固定封包的timer

    /// <summary>
    /// True while a sent packet expects a reply; while set, FixedUpdate adds to m_AccTime and
    /// resets the game once it exceeds m_MaxTime.
    /// </summary>
    private bool m_IsWaitResult = false;//是否等待回前端前端
    private float m_AccTime = 0.0f;
    /// <summary>
    /// Sequence number sent as S_id and used as the CSPackageManager key; it goes up by one after
    /// every SendPacket.
    /// </summary>
    private int m_AccCount = 0;
    /// <summary>
    /// Reply names that leave the wait flag and timer untouched, such as notices and the heartbeat
    /// reply; only the keys are checked.
    /// </summary>
    private Dictionary<string, bool> m_NotClesrWaitResult = new Dictionary<string, bool>();
    public float m_MaxTime = 15.0f;

    void Awake() {
        instance = this;
        // The socket is created here because OnEnable, which Unity calls after Awake, subscribes
        // to its events.
        m_clientSocket = new BAHttpSocket();
        m_NotClesrWaitResult.Add("ServerMsgS2C", true);
        m_NotClesrWaitResult.Add("BulletinBattleFailS2C", true);
        m_NotClesrWaitResult.Add("NoticeNewMailS2C", true);
        m_NotClesrWaitResult.Add("NoticeUpdateMissionS2C", true);
        m_NotClesrWaitResult.Add("NoticeUpdateS2C", true);
        m_NotClesrWaitResult.Add("ChangeTeachingFlagS2C", true);
        m_NotClesrWaitResult.Add("LogTeachingFlagS2C", true);
        m_NotClesrWaitResult.Add("ReportPvEResultS2C", true);
        m_NotClesrWaitResult.Add("addItemActivityRecord", true);
        m_NotClesrWaitResult.Add("regularSocketS2C", true);    //收到心跳封包，不應該把TIMEOUT alert關掉
    }

    void OnDestroy() {
        instance = null;
        m_clientSocket.Shutdown();
    }

    /// <summary>
    /// Socket events are handled only while the component is enabled; OnDisable removes the same
    /// three handlers.
    /// </summary>
    void OnEnable() {
        m_clientSocket.onConnected += OnSocketConnected;
        m_clientSocket.onReceiveData += OnSocketReceiveData;
        m_clientSocket.onError += OnSocketError;
    }

    void OnDisable() {
        m_clientSocket.onConnected -= OnSocketConnected;
        m_clientSocket.onReceiveData -= OnSocketReceiveData;
        m_clientSocket.onError -= OnSocketError;
    }

    void Start()
    {
        StartCoroutine(Active3G());
    }

    /// <summary>
    /// Loops for the component's lifetime: only on a carrier data network it requests the listed
    /// host and waits for that request, then sleeps 300 seconds.
    /// </summary>
    System.Collections.IEnumerator Active3G()
    {
        while (true)
        {
            if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            {
                yield return new WWW("time.nist.gov:13");
            }
            
            yield return new WaitForSeconds(300);
        }
    }

    void OnSocketConnected() {
        if (onConnected != null)
            onConnected();
    }

    void OnSocketError(CSClientSocket.ErrorCode error, string message) {
        if (onError != null)
            onError(error, message);
    }

    /// <summary>
    /// methodName must be a Receiver subclass type name that Type.GetType can find, and methodParam
    /// must be a Hashtable, since both are cast directly.
    /// </summary>
    void OnSocketReceiveData(string methodName, object methodParam) {
        Type MethodName = Type.GetType(methodName);
        if (MethodName == null) {
            Debug.LogError(methodName + " is not exist!");
            return;
        }
        var receiver = (Receiver)Activator.CreateInstance(MethodName);
        var param = (Hashtable)methodParam;
        // Replies not in m_NotClesrWaitResult settle the wait: no size field or a size of 0 ends
        // it, while a nonzero size, e.g. 3, keeps waiting with m_AccTime reset to 0.
        if (!m_NotClesrWaitResult.ContainsKey(methodName))  {
            if (param.ContainsKey("size")) {
                if (int.Parse(param["size"].ToString()) == 0) m_IsWaitResult = false;
                else instance.m_AccTime = 0;
            }
            else {
                m_IsWaitResult = false;
            } 
        }

        // A parse failure is logged and reported through onError, but the steps below still run,
        // so the stored packet is removed and the time updated.
        try {
            receiver.Parse(param);
        }  
        catch (Exception e) {
            Debug.LogError(methodName + " Parse Exception:" + e.Message + "\n" + e.StackTrace);
            if (CSCommunication.onError != null)
                CSCommunication.onError(CSClientSocket.ErrorCode.OTHER_ERROR, e.Message);
        }

        SaveError(methodName, param);
        #region 把它從List中移除

        CSPackageManager.RemoveData(param);

        #endregion

        #region 更新Server時間
        // A non-empty whatTime from the reply is stored with CSDataCenter.SetPacketTime;
        // SendPacket reads CSDataCenter.GetPacketTime for the whatTime it sends.
        string key = "whatTime";
        if (param.ContainsKey(key))
        {
            string strServerTime = param[key].ToString();
            if (!string.IsNullOrEmpty(strServerTime))
            {
                CSDataCenter.SetPacketTime(strServerTime);
            }
        }
        #endregion
    }

    /// <summary>
    /// Reports a nonzero res code as a packet-error analytics event, except for the listed code and
    /// method pairs; res 0, a missing res or no analytics instance reports nothing. For example res
    /// 1026 from CreatePlayerC2S is skipped, but 1026 from any other method is reported.
    /// </summary>
    void SaveError(string methodName, Hashtable Param)
    {
        if (CSTalkingData.s_instance == null)   return;

        const string resID = "res";
        if (!Param.ContainsKey(resID)) return;
        int resIndex = int.Parse(Param[resID].ToString());
        switch (resIndex)
        {
            case 1003: //伺服器忙碌中
                if (methodName == "EntertainIDC2S")
                    return;
                break;

            case 1005: //兌換序號來自中國IP
                if (methodName == "LoginS2C" || methodName == "CodeRedemptionS2C")
                    return;
                break;

            case 1018: //等待兌換服務回應
                if (methodName == "CodeRedemptionS2C")
                    return;
                break;

            case 1020: //兌換服務Server尚未驗證回應
                if (methodName == "AddFriendS2C" || methodName == "CodeRedemptionS2C")
                    return;
                break;

            case 1026: //角色名稱已存在
                if (methodName == "CreatePlayerC2S")
                    return;
                break;

            case 1028: //客戶端回應添加好友邀請時，發生未知的錯誤
                if (methodName == "ResponsesAddFriendS2C" || methodName == "AddFriendS2C")
                    return;
                break;

            case 1029: //客戶端添加好友邀請時，發生未知的錯誤
                if (methodName == "CodeRedemptionC2S")
                    return;
                break;

            default:
                if (resIndex == 0)
                    return;
                break;
        }

        CSTalkingData.s_instance.OnEvent("封包錯誤", methodName, resIndex.ToString());
    }

    public static void Shutdown() {
        if (instance != null) {
            // The wait flag is cleared so FixedUpdate stops counting toward the timeout once the
            // socket is closed.
            instance.m_IsWaitResult = false;
            instance.m_clientSocket.Shutdown();
        }
    }

    public static void Connect(string hostName, int portNumber) {
        if (instance != null) {
            // Ipv6.getIPType supplies the address to connect to and the address family, kept in
            // the static newAddressFamily; without an instance nothing happens.
            string serverIP = string.Empty;
            Ipv6.getIPType(hostName, portNumber.ToString(), out serverIP, out newAddressFamily);
            Debug.Log("Socket AddressFamily:" + newAddressFamily + " ServerIp:" + serverIP);
            hostName = serverIP;

            instance.m_clientSocket.Connect(hostName, portNumber, newAddressFamily);
        }
    }

    void Update() {
        m_clientSocket.Update();
    }

    void FixedUpdate()
    {
        //固定封包
        if (m_RegularSocketTimer <= 0.0f) {
            m_RegularSocketTimer = m_RegularSocketNeedTime;
            RegularSocket();
        }
        else {
            m_RegularSocketTimer -= Time.deltaTime;
        }

        //等待前端傳回結果
        if (!m_IsWaitResult) return;
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so with the 15 second limit
        // and a 0.02 step the timeout fires after about 750 calls without a settling reply.
        m_AccTime += Time.deltaTime;

        if (m_AccTime > m_MaxTime)
        {
            // The flag is cleared first so this timeout is handled once, before the message is
            // shown and the game is reset with sign-out.
            m_IsWaitResult = false;

            if (CSTalkingData.s_instance != null)
                CSTalkingData.s_instance.OnEvent("網路錯誤", "等待封包逾時", "等待封包逾時");

            Debug.LogWarning("網路錯誤 等待封包逾時");

            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Mes_ConnectTimeOut"), 3);//訊息提示: 连线逾时"
            
            CSSceneManager.s_instance.ResetGame(isWaitShowPrompt: false, isSignout: true, strMessage: "等待封包逾時，請重新登入");
        }
    }

    /// <summary>
    /// 送封包方法
    /// </summary>
    /// <param name="method">送的事件名稱</param>
    /// <param name="param">參數</param>
    /// <param name="IsWaitResult">是否等待封包回傳</param>
    public static void SendPacket(string method, Hashtable param, bool IsWaitResult = false) {
        // A later send that does not wait never cancels a pending wait; a waiting send, or any
        // send while already waiting, restarts the timer from 0.
        if (!instance.m_IsWaitResult) instance.m_IsWaitResult = IsWaitResult;
        //需要等封包则重新计时
        if (instance.m_IsWaitResult) instance.m_AccTime = 0;

        string strServerTime = CSDataCenter.GetPacketTime();
        // Both keys are added to the caller's table, so the same Hashtable cannot be sent twice:
        // Hashtable.Add throws on a duplicate key.
        param.Add("whatTime", strServerTime);
        param.Add("S_id", instance.m_AccCount);
        string jsonParam = MiniJSON.jsonEncode(param);
        // The encoded packet is stored under its sequence number before it is sent.
        CSPackageManager.AddData(instance.m_AccCount,method, jsonParam);
        instance.m_AccCount++;
        instance.m_clientSocket.SendData(method, jsonParam);
    }

    /// <summary>
    /// 重新发送数据包
    /// </summary>
    /// <param name="method"></param>
    /// <param name="data"></param>
    public static void ReSendPacket(string method, string data)
    {
        // Sends already encoded data as it is, with no new stamps, sequence number or wait flag.
        instance.m_clientSocket.SendData(method, data);
    }

    public static bool IsConnected() {
        // False when no instance exists.
        return instance == null ? false : instance.m_clientSocket.isConnected;
    }


    
    /// <summary>
    /// Address family from the last Connect, IPv4 until then.
    /// </summary>
    private static AddressFamily newAddressFamily = AddressFamily.InterNetwork;

    #region 固定發送封包

    /// <summary>
    /// 固定送封包
    /// 有因为异常导致底下的功能死掉就触发重连
    /// </summary>
    void RegularSocket()
    {
        // Heartbeats go out only when CSDataCenter.m_PKHallRoad is set and the socket is
        // connected; if CSNetworkManager reports no connection they carry res 0, otherwise a null
        // table.
        if (CSDataCenter.m_PKHallRoad != null && IsConnected())
        {
            Hashtable _netParam = null;
            if (!CSNetworkManager.s_NowNetwork.m_Connection)
            {
                _netParam = new Hashtable();
                _netParam.Add("res", 0); //断线中
            }
            regularSocketC2S.Send(_netParam);
        }
    }

    #endregion 固定發送封包

    #region 通用介面

    /// <summary>
    /// Base for packet senders; subclasses send through CSCommunication.SendPacket.
    /// </summary>
    public class Sender {
        protected static void SendPacket(string method, Hashtable param, bool IsWaitResult = false) {
            CSCommunication.SendPacket(method, param, IsWaitResult);
        }
    }

    /// <summary>
    /// Base for reply handlers; OnSocketReceiveData creates each subclass with
    /// Activator.CreateInstance, so it needs a public parameterless constructor.
    /// </summary>
    public class Receiver {

        public virtual void Parse(Hashtable param) {
        }

        public string ParseString(Hashtable itemData, string key) {
            // A missing key gives an empty string.
            if (itemData.ContainsKey(key)) {
                return itemData[key].ToString();
            }
            return string.Empty;
        }

        public int ParseInt(Hashtable itemData, string key) {
            // A missing key, empty text or text that does not parse all give 0, e.g. "12a" returns
            // 0.
            int value = 0;
            if (itemData.ContainsKey(key)) {
                string item = itemData[key].ToString();
                if (!string.IsNullOrEmpty(item)) {
                    int.TryParse(item, out value);
                }
            }
            return value;
        }

        public long ParseLong(Hashtable itemData, string key) {
            // Same rule as ParseInt for 64-bit values: missing, empty or unparsable text gives 0.
            long value = 0;
            if (itemData.ContainsKey(key)) {
                string item = itemData[key].ToString();
                if (!string.IsNullOrEmpty(item)) {
                    long.TryParse(item, out value);
                }
            }
            return value;
        }

    }

    // 封包回應 res
    public enum Result {
        /// <summary>
        /// res 0 is success; SaveError reports nothing for it.
        /// </summary>
        SUCCESS = 0,
    }

    // LoginS2C 分段回傳的 step (依序 SCORE, PLAYER, SKILL, ITEM, EQUIP; EQUIP 且 size 為 0 時結束)
    public static class Login {
        public enum Step {
            EQUIP = 0,
            ITEM = 1,
            SKILL = 2,
            PLAYER = 3,
            SCORE = 4,
        }
    }

    #endregion 通用介面
}
