// Stand-in for the Unity engine (UnityEngine.Networking): UnityWebRequest, its download handler and its yieldable operation, over HttpClient.
using System;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError
        }

        readonly string m_Url;
        WebTransfer m_Transfer;
        readonly DownloadHandler m_DownloadHandler;

        UnityWebRequest(string url)
        {
            m_Url = url;
            m_DownloadHandler = new DownloadHandler(this);
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri);
        }

        // Seconds; 0 means no limit.
        public int timeout { get; set; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second send reuses the running transfer and hands back a new operation, where
            // Unity throws InvalidOperationException because the request was already sent.
            if (m_Transfer == null)
            {
                m_Transfer = new WebTransfer(m_Url, null, null, timeout);
            }
            return new UnityWebRequestAsyncOperation(this);
        }

        public bool isDone { get { return m_Transfer != null && m_Transfer.done; } }

        public Result result
        {
            get
            {
                if (!isDone)
                {
                    return Result.InProgress;
                }
                if (m_Transfer.error == null)
                {
                    return Result.Success;
                }
                // Only connection and protocol errors come out of this stub; Unity can also report
                // DataProcessingError when its download handler fails.
                return m_Transfer.protocolError ? Result.ProtocolError : Result.ConnectionError;
            }
        }

        public string error
        {
            get
            {
                if (!isDone || m_Transfer.error == null)
                {
                    return null;
                }
                return m_Transfer.protocolError ? "HTTP/1.1 " + m_Transfer.error : m_Transfer.error;
            }
        }

        public DownloadHandler downloadHandler { get { return m_DownloadHandler; } }

        internal byte[] downloadedBytes { get { return isDone ? m_Transfer.bytes : new byte[0]; } }

        public void Dispose()
        {
            if (m_Transfer != null)
            {
                m_Transfer.Cancel();
            }
        }
    }

    public class DownloadHandler
    {
        readonly UnityWebRequest m_Request;

        internal DownloadHandler(UnityWebRequest request)
        {
            m_Request = request;
        }

        public string text { get { return WebTransfer.Decode(m_Request.downloadedBytes); } }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        readonly UnityWebRequest m_Request;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            m_Request = request;
        }

        public UnityWebRequest webRequest { get { return m_Request; } }

        public override bool isDone { get { return m_Request.isDone; } }

        /// <summary>
        /// Progress jumps straight from 0 to 1 here, while Unity reports the fraction of the
        /// transfer done in between.
        /// </summary>
        public override float progress { get { return m_Request.isDone ? 1f : 0f; } }
    }
}
