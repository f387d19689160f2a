/*
 * Keeps one TCP connection to a server and exchanges length-prefixed UTF-8 JSON messages over it.
 * Connect starts an asynchronous connect whose callback may run on another thread. That callback
 * only records the outcome in m_updateMethod, under m_lock. The owner must call Update every
 * frame, and Update runs the recorded step, so onConnected, onReceiveData and onError fire from
 * the caller of Update, apart from errors raised inside Connect itself. After a successful connect
 * the step becomes the receive loop, which polls without blocking and decodes complete frames. Any
 * handled error shuts the socket down before onError is raised, and SendData writes frames in the
 * same format.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

using System.Net;
using System.Net.Sockets;

public class CSClientSocket
{
    #region event
    /// <summary>
    /// event for implement
    /// </summary>
    public event Action onConnected;
    /// <summary>
    /// Raised once per decoded frame with the frame's methodName entry as text and its paramObject
    /// entry as MiniJSON decoded it.
    /// </summary>
    public event Action<string, object> onReceiveData;
    /// <summary>
    /// event for implement
    /// </summary>
    public event Action<ErrorCode, string> onError;

    /// <summary>
    /// socket错误
    /// </summary>
    private void HandleError()
    {
        // Reports the code and message already stored in m_errorCode and m_errorMessage; Shutdown
        // runs first, so the socket is closed and the update step cleared by the time handlers
        // run.
        UnityEngine.Debug.LogWarning("HandleError " + m_errorMessage);

        Shutdown();

        if (onError != null)
        {
            onError(m_errorCode, m_errorMessage);
        }
    }

    /// <summary>
    /// socket错误
    /// </summary>
    /// <param name="code"></param>
    /// <param name="message"></param>
    private void HandleError(ErrorCode code, string message)
    {
        // Stores the pair so the parameterless HandleError can log and report it.
        m_errorCode = code;
        m_errorMessage = message;
        HandleError();
    }
    #endregion //event

    #region protected method
    /// <summary>
    /// 获取错误code
    /// </summary>
    /// <param name="e"></param>
    /// <returns></returns>
    private ErrorCode GetExceptionErrorCode(Exception e)
    {
        // Only SocketException codes are mapped; any other exception type, and any code not listed
        // below, gives OTHER_ERROR.
        SocketException socketException = e as SocketException;
        if (socketException != null)
        {
            switch (socketException.ErrorCode)
            {
                case 10061:
                    return ErrorCode.CONNECT_REFUSED;

                case 10060:
                case 10053:
                    return ErrorCode.CONNECT_TIMEOUT;

                case 10054:
                case 10052:
                case 10064:
                    return ErrorCode.CONNECT_BROKEN;

                // These two codes break out of the switch and so also end at OTHER_ERROR.
                case 10063:
                case 10062:
                    break;
            }
        }
        return ErrorCode.OTHER_ERROR;
    }

    /// <summary>
    /// 连接回调
    /// </summary>
    /// <param name="asyncResult"></param>
    private void OnConnectFinished(IAsyncResult asyncResult)
    {
        // The same lock is used by Update and Shutdown, so the outcome written here cannot
        // interleave with them.
        lock (m_lock)
        {
        // With no async result the current client is used; otherwise the client passed as state in
        // Connect identifies which attempt finished.
        TcpClient client = asyncResult != null ? asyncResult.AsyncState as TcpClient : m_tcpClient;
        // A callback from an earlier attempt, or one arriving after Shutdown set m_tcpClient to
        // null, is ignored so it cannot overwrite the state of the current connection.
        if (client == null || client != m_tcpClient)
        {
            return;
        }
        try
        {
            if (asyncResult != null)
            {
                // EndConnect throws if the connect failed, and the catch below turns that into an
                // error code.
                m_tcpClient.EndConnect(asyncResult);
            }

            if (m_tcpClient.Connected)
            {
                isConnected = true;
                // No handler is called here; Update picks up this step on its next call, so
                // onConnected fires from the caller of Update.
                m_updateMethod = ConnectSucceededMethod;
            }
            else
            {
                m_errorCode = ErrorCode.CONNECT_REFUSED;
                m_errorMessage = "Connecting is failed.";
                m_updateMethod = ConnectFailedMethod;
            }
        }
        catch (Exception e)
        {
            m_errorCode = GetExceptionErrorCode(e);
            m_errorMessage = e.Message;
            m_updateMethod = ConnectFailedMethod;
        }
        }
    }

    /// <summary>
    /// 连接成功
    /// </summary>
    private void ConnectSucceededMethod()
    {
        // Runs once from Update, then switches the update step to the receive loop so later frames
        // read data.
        if (onConnected != null)
        {
            onConnected();
        }

        m_updateMethod = ReceiveDataMethod;

        if (CSTalkingData.s_instance != null && CSIAPManager.instance.isSandBox)
        {
            CSTalkingData.s_instance.OnEvent("網路錯誤", "ConnectSucceeded", m_newAddressFamily + "");
        }
    }

    /// <summary>
    /// 连接失败
    /// </summary>
    private void ConnectFailedMethod()
    {
        if(CSTalkingData.s_instance != null && CSIAPManager.instance.isSandBox)
        {
            CSTalkingData.s_instance.OnEvent("網路錯誤", "ConnectFailed", m_newAddressFamily + "");
        }

        // HandleError shuts the socket down and clears m_updateMethod, so this step runs only once
        // per failed attempt.
        HandleError();
    }

    /// <summary>
    /// 接收数据
    /// </summary>
    private void ReceiveDataMethod()
    {
        // A zero-timeout poll returns at once, so a frame with no waiting data ends without
        // blocking; exceptions here are only logged and the connection is left as it is.
        try
        {
            // not available, or no data
            if (!isConnected || !m_tcpClient.Client.Poll(0, SelectMode.SelectRead))
            {
                return;
            }
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogWarning(e.Message);
            return;
        }
        // update receive buffer
        try
        {
            // Reads whatever the socket already holds; a receive of zero bytes after a readable
            // poll means the peer closed the connection.
            byte[] tempArray = new byte[m_tcpClient.Available];
            int length = m_tcpClient.Client.Receive(tempArray, SocketFlags.None);
            if (length == 0)// connect is broken
            {
                HandleError(ErrorCode.CONNECT_BROKEN, "Connection is broken!");
                return;
            }
            // Bytes build up in m_recvBuffer across frames until at least one full message is
            // present.
            m_recvBuffer.AddRange(tempArray);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogWarning(e.Message);
            // Only mapped socket errors end the connection; OTHER_ERROR is just logged and reading
            // goes on in later frames.
            ErrorCode code = GetExceptionErrorCode(e);
            if (code != ErrorCode.OTHER_ERROR)
            {
                HandleError(code, e.Message);
            }
            return;
        }

        // Each pass handles one frame: a 4-byte big-endian payload length followed by that many
        // UTF-8 bytes. Example: header 00 00 00 2A becomes 42 after NetworkToHostOrder on a
        // little-endian device, so 46 bytes must be buffered before the frame is consumed; with
        // fewer, the loop stops and waits for more data.
        while (m_recvBuffer.Count > CSClientSocket.HEAD_SIZE)
        {
            // copy head 4 bytes data length
            m_recvBuffer.CopyTo(0, m_headArray, 0, CSClientSocket.HEAD_SIZE);
            int dataLength = BitConverter.ToInt32(m_headArray, 0);
            dataLength = IPAddress.NetworkToHostOrder(dataLength);

            // check total length
            int totalLength = dataLength + CSClientSocket.HEAD_SIZE;
            if (totalLength > m_recvBuffer.Count)
            {
                break;
            }

            // copy and decode data
            if (m_dataArray.Length < dataLength)
            {
                // The scratch array grows to the next multiple of BUFF_SIZE above dataLength and
                // is kept for later messages; for 1000 bytes it becomes (1000/512+1)*512 = 1024.
                m_dataArray = new byte[(dataLength / CSClientSocket.BUFF_SIZE + 1) * CSClientSocket.BUFF_SIZE];
            }
            m_recvBuffer.CopyTo(CSClientSocket.HEAD_SIZE, m_dataArray, 0, dataLength);
            // The frame is removed only after its payload is copied, so any bytes of the next
            // message stay at the front of the buffer.
            m_recvBuffer.RemoveRange(0, totalLength);

            // handle receive data
            string data = Encoding.UTF8.GetString(m_dataArray, 0, dataLength);
            UnityEngine.Debug.Log("receive:" + data);

            if (onReceiveData != null)
            {
                // The JSON is decoded only when a handler is attached; the payload must be an
                // object with a methodName entry, since ToString is called on it.
                Hashtable argument = (Hashtable)MiniJSON.jsonDecode(data);
                onReceiveData(argument[CSClientSocket.kMethodNameKey].ToString(),
                            argument[CSClientSocket.kMethodParamKey]);
            }
        }//while (m_recvBuffer.Count > CSClientSocket.HEAD_SIZE)
    }
    #endregion //protected method
    #region property
    /// <summary>
    /// 是否已连接服务器
    /// </summary>
    public bool isConnected
    {
        get;
        protected set;
    }

    /// <summary>
    /// Message paired with m_errorCode for the next HandleError call or onError event.
    /// </summary>
    private string m_errorMessage = string.Empty;

    /// <summary>
    /// raise connected event
    /// </summary>
    protected void RaiseConnected()
    {
        // The delegate is copied to a local first, so a handler removed between the null check and
        // the call cannot cause a null reference.
        var handler = this.onConnected;
        if (handler != null)
        {
            handler();
        }
    }

    /// <summary>
    /// raise receiveData event
    /// </summary>
    protected void RaiseReceiveData(string methodName, object param)
    {
        var handler = this.onReceiveData;
        if (handler != null)
        {
            handler(methodName, param);
        }
    }

    /// <summary>
    /// raise onError event
    /// </summary>
    protected void RaiseError(ErrorCode code, string message)
    {
        var handler = this.onError;
        if (handler != null)
        {
            handler(code, message);
        }
    }

    /// <summary>
    /// 判断网络是否可用
    /// </summary>
    private bool isNetworkAvailable
    {
        // True whenever Unity reports any reachability other than NotReachable; it does not check
        // the server itself.
        get { return !(UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable); }
    }
    #endregion //property


    #region private variable
    /// <summary>
    /// Bytes received but not yet consumed as complete frames; Shutdown clears it.
    /// </summary>
    private List<byte> m_recvBuffer = new List<byte>();
    private byte[] m_headArray = new byte[HEAD_SIZE];
    /// <summary>
    /// Scratch buffer for one payload; starts at BUFF_SIZE bytes and grows in ReceiveDataMethod.
    /// </summary>
    private byte[] m_dataArray = new byte[BUFF_SIZE];
    private TcpClient m_tcpClient = null;
    /// <summary>
    /// The step Update runs on each call: ConnectSucceededMethod, ConnectFailedMethod,
    /// ReceiveDataMethod, or null when idle or shut down.
    /// </summary>
    private Action m_updateMethod = null;
    /// <summary>
    /// Guards m_tcpClient and m_updateMethod between the connect callback and the caller of Update.
    /// </summary>
    private readonly object m_lock = new object();
    private ErrorCode m_errorCode = ErrorCode.NONE;

    private const string kMethodNameKey = "methodName";
    private const string kMethodParamKey = "paramObject";
    private const int BUFF_SIZE = 512;
    private const int HEAD_SIZE = 4;
    #endregion //private variable

    #region other
    /// <summary>
    /// Address family of the last Connect call; it picks the TcpClient type and is attached to the
    /// logged connection events.
    /// </summary>
    private AddressFamily m_newAddressFamily;
    /// <summary>
    /// 错误码
    /// </summary>
    public enum ErrorCode
    {
        NONE,                       //没有错误
        NETWORK_NOT_AVAILABLE,      //网络不可用
        CONNECT_REFUSED,            //连接被拒绝
        CONNECT_TIMEOUT,            //连接超时
        CONNECT_BROKEN,             //连接中断
        OTHER_ERROR,                //其他错误
    }
    #endregion //other
    #region public method
    /// <summary>
    /// Unity 主循环
    /// </summary>
    public virtual void Update()
    {
        Action method;
        // The delegate is read under the lock and run outside it, so the handlers it raises do not
        // hold m_lock.
        lock (m_lock) { method = m_updateMethod; }
        if (method != null)
        {
            method();
        }
    }

    /// <summary>
    /// 尝试连接服务器
    /// </summary>
    public virtual void Connect(string hostName, int portNumber, AddressFamily newAddressFamily)
    {
        m_newAddressFamily = newAddressFamily;

        // When offline, onError is raised at once, without Shutdown and without creating a client.
        if (!isNetworkAvailable)
        {
            m_errorCode = ErrorCode.NETWORK_NOT_AVAILABLE;
            m_errorMessage = "Network is not available.";
            UnityEngine.Debug.Log(m_errorMessage);
            if (onError != null)
            {
                onError(m_errorCode, m_errorMessage);
            }
            return;
        }

        // InterNetworkV6 gets an IPv6 client; any other family uses the default TcpClient
        // constructor.
        if (m_newAddressFamily == AddressFamily.InterNetworkV6)
        {
            UnityEngine.Debug.Log("***************** IPv6 *****************");

            lock (m_lock) { m_tcpClient = new TcpClient(AddressFamily.InterNetworkV6); }
        }
        else
        {
            UnityEngine.Debug.Log("***************** IPv4 *****************");
            lock (m_lock) { m_tcpClient = new TcpClient(); }
        }

        try
        {
            if (CSTalkingData.s_instance != null && CSIAPManager.instance.isSandBox)
            {
                CSTalkingData.s_instance.OnEvent("網路錯誤", "ConnectBegin", m_newAddressFamily + "");
            }

            // The client itself is the async state, which OnConnectFinished compares with
            // m_tcpClient to drop results of replaced attempts. Only immediate failures reach the
            // catch below; later ones arrive in the callback.
            m_tcpClient.BeginConnect(hostName, portNumber, OnConnectFinished, m_tcpClient);
            UnityEngine.Debug.Log("connecting to " + hostName + ":" + portNumber);
        }
        catch (Exception e)
        {
            HandleError(GetExceptionErrorCode(e), e.Message);
        }
    }

    /// <summary>
    /// 销毁消毁
    /// </summary>
    public virtual void Shutdown()
    {
        // Closing and nulling the client under the lock makes any pending connect callback see a
        // mismatch and return, and clearing m_updateMethod stops all Update work until the next
        // connect.
        lock (m_lock)
        {
        if (m_tcpClient != null)
        {
            m_tcpClient.Close();
            m_tcpClient = null;
        }
        m_recvBuffer.Clear();
        m_updateMethod = null;
        isConnected = false;
        }
        UnityEngine.Debug.LogWarning("ClientSocket shutdown.");
    }

    /// <summary>
    /// 发送数据
    /// </summary>
    /// <param name="methodName"></param>
    /// <param name="methodParam"></param>
    public virtual void SendData(string methodName, string methodParam)
    {
        // Messages sent while disconnected are dropped with a warning; no error event is raised.
        if (!isConnected)
        {
            UnityEngine.Debug.LogWarning("Send: " + methodName + " fail, socket not connected.");
            return;
        }

        // A zero-timeout write poll drops the message if the socket cannot take data right now.
        try
        {
            // not available
            if (!m_tcpClient.Client.Poll(0, SelectMode.SelectWrite))
            {
                UnityEngine.Debug.LogWarning("Send: " + methodName + " fail, socket cannot write.");
                return;
            }

            // encode data
            Hashtable argument = new Hashtable();
            argument.Add(kMethodNameKey, methodName);
            argument.Add(kMethodParamKey, methodParam);
            string data = MiniJSON.jsonEncode(argument);
            byte[] buffer = Encoding.UTF8.GetBytes(data);
            // Same framing as the receive side: the UTF-8 byte count as a big-endian 4-byte
            // prefix, so a 30-byte JSON body gets header 00 00 00 1E; methodParam goes into the
            // JSON as a string value.
            byte[] head = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(buffer.Length));

            // send data with head
            m_tcpClient.Client.Send(head);
            m_tcpClient.Client.Send(buffer);

            UnityEngine.Debug.Log("Send: " + data);
        }
        catch
        {
            // Send failures are only logged; the connection is not shut down and onError is not
            // raised.
            UnityEngine.Debug.LogWarning("Send: " + methodName + " fail, socket write exception.");
        }
    }
    #endregion //public method
}
