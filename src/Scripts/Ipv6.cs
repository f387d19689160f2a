/*
 * Resolves the host through DNS and returns the first IPv4 address, or failing that the first IPv6
 * one. An empty host gives an empty string and InterNetwork. When the lookup fails or finds
 * neither family, the host text comes back unchanged with InterNetwork.
 */
using System.Net;
using System.Net.Sockets;

// Resolves the game host to the address and address family the socket connects with (IPv4 preferred, else IPv6).
public class Ipv6
{
    public static void getIPType(string serverIp, string serverPorts, out string newServerIp, out AddressFamily newServerAddressFamily)
    {
        newServerIp = string.Empty;
        newServerAddressFamily = AddressFamily.InterNetwork;
        if (string.IsNullOrEmpty(serverIp))
            return;

        newServerIp = serverIp;
        IPAddress[] addresses;
        try
        {
            addresses = Dns.GetHostAddresses(serverIp);
        }
        catch (SocketException)
        {
            // A failed lookup keeps the name as given, so the caller still has something to
            // connect to.
            return;
        }

        IPAddress found = null;
        foreach (IPAddress address in addresses)
        {
            if (address.AddressFamily == AddressFamily.InterNetwork)
            {
                found = address;
                break;
            }
            // The null check keeps the first IPv6 address seen, and any later IPv4 address
            // replaces it and ends the loop.
            if (found == null && address.AddressFamily == AddressFamily.InterNetworkV6)
                found = address;
        }
        if (found != null)
        {
            newServerIp = found.ToString();
            newServerAddressFamily = found.AddressFamily;
        }
    }
}
