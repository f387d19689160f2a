using System.IO;
using System.Collections.Generic;
using UnityEngine;

// Playing without a connection: picks the world to start with, and decides when a
// failed download should fall back to the copy kept in the cache.
public static class BAOffline
{
    const string PrefNetwork = "BA_NetworkId";

    static int s_failures;

    // A previous download left the world list in the cache.
    public static bool CacheReady
    {
        get { return File.Exists(Path.Combine(Application.temporaryCachePath, "network_info_base.txt")); }
    }

    public static bool NoInternet
    {
        get { return Application.internetReachability == NetworkReachability.NotReachable; }
    }

    // A download failed: true = use the cached copy, false = try again.
    // Without internet the cached copy is the only source, so it is used after the
    // first miss instead of waiting for more retries.
    public static bool UseCacheAfterError(string fileName)
    {
        s_failures++;
        bool cached = CacheReady && (NoInternet || s_failures >= 2);
        Debug.Log("[BAOffline] descarga de " + fileName + " fallida (" + s_failures +
                  "), internet=" + !NoInternet + ", cache=" + CacheReady +
                  (cached ? " -> seguir con la cache" : " -> reintentar"));
        return cached;
    }

    public static CSNetwork OfflineNetwork()
    {
        List<CSNetwork> all = (CSDatabase.instance != null)
            ? CSDatabase.instance.GetNetworkList(false)
            : null;
        if (all == null) return null;
        foreach (CSNetwork n in all)
        {
            if (n != null && !n.m_Connection && n.m_Order > 0) return n;
        }
        return null;
    }

    public static int StartupNetworkId(int accountNetworkId)
    {
        if (NoInternet)
        {
            // Without internet, start on the first world that needs no connection.
            CSNetwork offline = OfflineNetwork();
            if (offline != null)
            {
                Debug.Log("[BAOffline] sin internet: modo offline (" + offline.m_Name + ")");
                return offline.m_ID;
            }
        }

        int last = PlayerPrefs.GetInt(PrefNetwork, 0);
        if (last > 0 && CSDatabase.instance != null &&
            CSDatabase.instance.GetNetworkInfoDataByID(last) != null)
        {
            return last;
        }
        return accountNetworkId;
    }

    public static void RememberChoice(CSNetwork n)
    {
        if (n == null) return;
        PlayerPrefs.SetInt(PrefNetwork, n.m_ID);
        PlayerPrefs.Save();
    }
}
