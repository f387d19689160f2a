/*
 * Connects with a probing GET, then turns each SendData into a chained POST whose reply is decoded
 * and dispatched. Task callbacks never change state directly; they queue actions through Post,
 * which Update drains. Each action carries the session number current when its work began, so a
 * Shutdown or a new Connect drops late results. Update must therefore be called regularly for
 * connection, errors and data to arrive at all.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

// The game-server connection over HTTP: the {methodName, paramObject} envelope of CSClientSocket, each send a POST
// to the server's packet route, in order. The response body is a JSON list of envelopes (the replies and the server's
// pushes), raised through RaiseReceiveData on the main thread in Update.
public class BAHttpSocket : CSClientSocket
{
    private const string kMethodNameKey = "methodName";
    private const string kMethodParamKey = "paramObject";
    private const string kPacketPath = "/BAGameServer/Packet";
    /// <summary>
    /// One HttpClient is shared by every instance and every connection.
    /// </summary>
    private static readonly HttpClient s_client = new HttpClient();

    private readonly ConcurrentQueue<Action> m_events = new ConcurrentQueue<Action>();
    /// <summary>
    /// The tail of the send chain; starting it completed lets the first send run at once.
    /// </summary>
    private Task m_sending = Task.CompletedTask;
    private string m_url;
    /// <summary>
    /// Incremented by Connect and Shutdown; every queued action is compared against it before it
    /// runs.
    /// </summary>
    private int m_session;

    public override void Connect(string hostName, int portNumber, AddressFamily newAddressFamily)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            RaiseError(ErrorCode.NETWORK_NOT_AVAILABLE, "Network is not available.");
            return;
        }

        // The number is captured before the request, so a later Connect or Shutdown makes this
        // probe stale; for example Connect gives 1, Shutdown makes it 2, and when the GET then
        // succeeds its action sees 1 != 2 and leaves isConnected unchanged.
        int session = ++m_session;
        m_url = new UriBuilder("http", hostName, portNumber, kPacketPath).Uri.ToString();
        Debug.Log("connecting to " + m_url);
        s_client.GetAsync(m_url).ContinueWith(t =>
        {
            if (t.Status == TaskStatus.RanToCompletion && t.Result.IsSuccessStatusCode)
            {
                Post(session, () =>
                {
                    isConnected = true;
                    RaiseConnected();
                });
            }
            else
            {
                // A canceled GET, which is how HttpClient reports its timeout, maps to
                // CONNECT_TIMEOUT. A fault or a non-success status maps to CONNECT_REFUSED, with
                // the exception's base message when there is one.
                ErrorCode code = t.IsCanceled ? ErrorCode.CONNECT_TIMEOUT : ErrorCode.CONNECT_REFUSED;
                string message = t.IsFaulted ? t.Exception.GetBaseException().Message : "Connecting is failed.";
                Post(session, () => RaiseError(code, message));
            }
        });
    }

    public override void SendData(string methodName, string methodParam)
    {
        if (!isConnected)
        {
            Debug.LogWarning("Send: " + methodName + " fail, socket not connected.");
            return;
        }

        Hashtable argument = new Hashtable();
        argument.Add(kMethodNameKey, methodName);
        argument.Add(kMethodParamKey, methodParam);
        string data = MiniJSON.jsonEncode(argument);
        // The url and session are copied now, so a queued send still goes to the address and
        // session it was made under even if Connect runs again before it starts.
        string url = m_url;
        int session = m_session;
        // Each exchange starts only after the previous one finishes (ContinueWith plus Unwrap),
        // which keeps posts and their replies in send order. Exchange catches its own errors, so
        // one failure does not break the chain.
        m_sending = m_sending.ContinueWith(_ => Exchange(url, data, session)).Unwrap();
    }

    public override void Shutdown()
    {
        // Bumping the session before the base shutdown invalidates every action already queued or
        // still in flight.
        m_session++;
        base.Shutdown();
    }

    public override void Update()
    {
        Action action;
        // Runs all queued actions in arrival order on whichever thread calls Update.
        while (m_events.TryDequeue(out action))
        {
            action();
        }
    }

    private async Task Exchange(string url, string data, int session)
    {
        try
        {
            using (HttpResponseMessage response = await s_client.PostAsync(url, new StringContent(data, Encoding.UTF8, "application/json")))
            {
                // A non-success status throws here and is handled by the catch like a network
                // error.
                response.EnsureSuccessStatusCode();
                // The body must be a JSON array of objects; anything else fails the cast and lands
                // in the catch, which shuts the connection down.
                ArrayList packets = (ArrayList)MiniJSON.jsonDecode(await response.Content.ReadAsStringAsync());
                foreach (Hashtable packet in packets)
                {
                    Post(session, () => RaiseReceiveData(packet[kMethodNameKey].ToString(), packet[kMethodParamKey]));
                }
            }
        }
        catch (Exception e)
        {
            Post(session, () =>
            {
                // Shutdown runs first and bumps the session, so results of other exchanges still
                // queued are dropped and only this error is raised.
                Shutdown();
                RaiseError(ErrorCode.CONNECT_BROKEN, e.Message);
            });
        }
    }

    // Runs on the main thread in Update, unless the connection was shut down or made again since.
    private void Post(int session, Action action)
    {
        m_events.Enqueue(() =>
        {
            if (session == m_session)
                action();
        });
    }
}
