// Stand-in for the Unity engine (UnityEngine): Ping, an ICMP echo through System.Net.NetworkInformation; isDone stays false without a reply, as in Unity.
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class Ping
    {
        volatile bool m_Done;
        int m_Time = -1;

        public Ping(string address)
        {
            Task.Run(async () =>
            {
                try
                {
                    using (System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping())
                    {
                        System.Net.NetworkInformation.PingReply reply = await ping.SendPingAsync(address, 5000);
                        if (reply.Status == System.Net.NetworkInformation.IPStatus.Success)
                        {
                            m_Time = (int)reply.RoundtripTime;
                            m_Done = true;
                        }
                    }
                }
                catch (System.Exception)
                {
                }
            });
        }

        public bool isDone { get { return m_Done; } }

        // Round trip in milliseconds, -1 until a reply came.
        public int time { get { return m_Done ? m_Time : -1; } }
    }
}
