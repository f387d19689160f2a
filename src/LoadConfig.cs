/*
 * Fetches or reads an XML config and copies settings from one matching entry into PlayerPrefs.
 * SetupTownFromServer waits on DownloadFile, which hands back the response text through a
 * callback, then passes non-empty text through SimpleXmlImporter.Import to SetupTown;
 * SetupTownFromFile does the same with the xmlFile asset. SetupTown walks the "config" array and
 * writes prefs only for the entry whose name pairs with this GameObject's name: "mainserver" for
 * the SceneManager names, "testserver" for the Test names. Difficulty values go through
 * SetFloatPref, and the gamesms list is split into per-entry keys.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;
using NorveRo;
using System;
using System.Globalization;

public class LoadConfig : MonoBehaviour
{
    List<GameObject> houses = new List<GameObject>();
    /// <summary>
    /// Time.time when SetupTownFromServer began; its last print logs the seconds spent on download
    /// plus import.
    /// </summary>
    public double TMR;
    /// <summary>
    /// XML text read by SetupTownFromFile; it must be assigned in the Inspector before that call.
    /// </summary>
    public TextAsset xmlFile;

    public GameObject wallPrototype;
    public GameObject roofPrototype;
    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Synchronous path: imports the asset's text and applies settings in the same frame, with no
    /// network wait.
    /// </summary>
    void SetupTownFromFile()
    {
        // Import the XML town file
        Hashtable townDefinition = SimpleXmlImporter.Import(xmlFile.text);

        // Generate the Town
        SetupTown(townDefinition);
    }

    /// <summary>
    /// Coroutine, to be run with StartCoroutine. Yielding on the nested DownloadFile coroutine
    /// suspends here until the request finishes and its callback has filled xmlString.
    /// </summary>
    IEnumerator SetupTownFromServer(string url)
    {


        TMR = Time.time;
        print("LOAD");
        string xmlString = null;
        yield return StartCoroutine(DownloadFile(url, retval =>
        {
            xmlString = retval;
        }));

        // A failed or empty download skips SetupTown entirely, so the PlayerPrefs stored earlier
        // keep their values.
        if (xmlString != null && xmlString.Length > 0)
        {
            // Import our XML format
            Hashtable townDefinition = SimpleXmlImporter.Import(xmlString);

            // Generate the Town
            SetupTown(townDefinition);
        }
        print("CCCCCCCCCCCCCCCCCCCCCCCCCCC" + (Time.time - TMR));
    }

    /// <summary>
    /// Each element of the "config" array gets a new empty GameObject named after its "name" field,
    /// matching or not. Only the entry that pairs with this manager's own name writes prefs; the
    /// main and test branches below run the same steps on different entries.
    /// </summary>
    void SetupTown(Hashtable townDefinition)
    {

        // Misc SetUp		
        ArrayList prototypes = townDefinition.GetArrayList("config");

        // Setup Town Prototypes
        for (int i = 0; i < prototypes.Count; ++i)
        {
            Hashtable prototype = prototypes.GetHashtable(i);
            GameObject ramdomHouse = new GameObject(prototype.GetString("name"));
            Debug.Log("server" + prototype.GetString("name") + ":" + prototype.JsonString());

            // The manager's GameObject name picks the entry: these live-scene names act only on
            // "mainserver". Any name outside both lists writes nothing.
            if (this.gameObject.name == "SceneManager" || this.gameObject.name == "SceneManagerMonoAPK")
            {
                if (prototype.GetString("name") == "mainserver")
                {
                    
                    // Order matters: the iOS toggle is applied first and the Android toggle after
                    // it, so on any platform other than iPhone an Android "open" or "close"
                    // overrides the iOS result. Values other than those two words leave the
                    // existing prefs as they are.
                    if (prototype.GetString("sexysystemios") == "open")
                    {
                        PlayerPrefs.SetInt("sexysystem", 1);
                        PlayerPrefs.SetInt("closesexypic", 1);

                    }
                    if (prototype.GetString("sexysystemios") == "close")
                    {
                        PlayerPrefs.SetInt("sexysystem", 0);
                        PlayerPrefs.SetInt("closesexypic", 0);

                    }
                    PlayerPrefs.SetString("Role_CG_001", "Role_CG_001");
                    if (Application.platform != RuntimePlatform.IPhonePlayer && prototype.GetString("sexysystemandroid") == "open")
                    {
                        PlayerPrefs.SetInt("sexysystem", 1);
                        PlayerPrefs.SetInt("closesexypic", 1);

                    }
                    if (Application.platform != RuntimePlatform.IPhonePlayer && prototype.GetString("sexysystemandroid") == "close")
                    {
                        PlayerPrefs.SetInt("sexysystem", 0);
                        PlayerPrefs.SetInt("closesexypic", 0);

                    }
                    PlayerPrefs.SetString("Role_CG_001", "Role_CG_001");
                    // Version strings are stored as raw text, not parsed.
                    PlayerPrefs.SetString("checkupdateversion", prototype.GetString("forceupdateandroid"));
                    PlayerPrefs.SetString("checkupdateversioniOS", prototype.GetString("forceupdateios"));
                    // Each difficulty goes through SetFloatPref, so a value that does not parse
                    // keeps the float stored earlier instead of throwing.
                    SetFloatPref("difficult", prototype.GetString("storydifficult"));
                    print(prototype.GetString("storydifficult"));

                    SetFloatPref("bossdifficult", prototype.GetString("bossdifficult"));
                    print(prototype.GetString("bossdifficult"));

                    SetFloatPref("pvpdifficult", prototype.GetString("pvpdifficult"));
                    print(prototype.GetString("pvpdifficult"));

                    SetFloatPref("assassindifficult", prototype.GetString("assassindifficult"));
                    print(prototype.GetString("assassindifficult"));

                    SetFloatPref("dualdifficult", prototype.GetString("dualdifficult"));
                    print(prototype.GetString("dualdifficult"));

                    PlayerPrefs.SetString("gamesms", (prototype.GetString("gamesms")));
                    print(prototype.GetString("gamesms"));
                    // gamesms is a comma-separated list whose entries need at least three
                    // '-'-separated parts; an entry with fewer makes dataSplit2[1] or
                    // dataSplit2[2] throw and ends SetupTown there.
                    string[] dataSplit = prototype.GetString("gamesms").Split(','); ;
                    print("////////////////////" + dataSplit.Length);
                    for (int i2 = 0; i2 < dataSplit.Length; i2++)
                    {
                        print(dataSplit[i2]);

                        string[] dataSplit2 = dataSplit[i2].Split('-');
                        for (int i3 = 0; i3 < dataSplit2.Length; i3++)
                        {
                            print(dataSplit2[i3]);
                        }
                        // Keys join the entry index with the entry's second part. Example:
                        // "A-B-C,D-E-F" stores gameSMSVersion0B = A and gameSMS0B = C, then
                        // gameSMSVersion1E = D and gameSMS1E = F.
                        PlayerPrefs.SetString("gameSMSVersion" + i2 + dataSplit2[1], dataSplit2[0]);
                        PlayerPrefs.SetString("gameSMS" + i2 + dataSplit2[1], dataSplit2[2]);
                        print("////////////////////gameSMSVersion" + i2 + dataSplit2[1] + dataSplit2[0]);
                        print("///////////////////gameSMS" + i2 + dataSplit2[1] + " " + PlayerPrefs.GetString("gameSMS" + i2 + dataSplit2[1]));
                    }


                    print(prototype.GetString("sexysystemandroid"));
                    print(prototype.GetString("sexysystemandroid"));
                }
            }

            // Same steps as the main branch, applied to the "testserver" entry when the manager
            // carries one of the Test names; a change to one branch needs mirroring in the other.
            if (this.gameObject.name == "SceneManagerTest" || this.gameObject.name == "SceneManagerMonoAPKTest")
            {
                if (prototype.GetString("name") == "testserver")
                {
                    
                    if (prototype.GetString("sexysystemios") == "open")
                    {
                        PlayerPrefs.SetInt("sexysystem", 1);
                        PlayerPrefs.SetInt("closesexypic", 1);

                    }
                    if (prototype.GetString("sexysystemios") == "close")
                    {
                        PlayerPrefs.SetInt("sexysystem", 0);
                        PlayerPrefs.SetInt("closesexypic", 0);

                    }
                    PlayerPrefs.SetString("Role_CG_001", "Role_CG_001");
                    if (Application.platform != RuntimePlatform.IPhonePlayer && prototype.GetString("sexysystemandroid") == "open")
                    {
                        PlayerPrefs.SetInt("sexysystem", 1);
                        PlayerPrefs.SetInt("closesexypic", 1);

                    }
                    if (Application.platform != RuntimePlatform.IPhonePlayer && prototype.GetString("sexysystemandroid") == "close")
                    {
                        PlayerPrefs.SetInt("sexysystem", 0);
                        PlayerPrefs.SetInt("closesexypic", 0);

                    }
                    PlayerPrefs.SetString("Role_CG_001", "Role_CG_001");
                    PlayerPrefs.SetString("checkupdateversion", prototype.GetString("forceupdateandroid"));
                    PlayerPrefs.SetString("checkupdateversioniOS", prototype.GetString("forceupdateios"));
                    SetFloatPref("difficult", prototype.GetString("storydifficult"));
                    print(prototype.GetString("storydifficult"));

                    SetFloatPref("bossdifficult", prototype.GetString("bossdifficult"));
                    print(prototype.GetString("bossdifficult"));

                    SetFloatPref("pvpdifficult", prototype.GetString("pvpdifficult"));
                    print(prototype.GetString("pvpdifficult"));

                    SetFloatPref("assassindifficult", prototype.GetString("assassindifficult"));
                    print(prototype.GetString("assassindifficult"));

                    SetFloatPref("dualdifficult", prototype.GetString("dualdifficult"));
                    print(prototype.GetString("dualdifficult"));

                    PlayerPrefs.SetString("gamesms", (prototype.GetString("gamesms")));
                    print(prototype.GetString("gamesms"));
                    // Same entry format and key scheme as the main branch; an entry with fewer
                    // than three '-' parts throws here too.
                    string[] dataSplit = prototype.GetString("gamesms").Split(','); ;

                    for (int i2 = 0; i2 < dataSplit.Length; i2++)
                    {
                        print(dataSplit[i2]);

                        string[] dataSplit2 = dataSplit[i2].Split('-');
                        for (int i3 = 0; i3 < dataSplit2.Length; i3++)
                        {
                            print(dataSplit2[i3]);
                        }
                        PlayerPrefs.SetString("gameSMSVersion" + i2 + dataSplit2[1], dataSplit2[0]);
                        PlayerPrefs.SetString("gameSMS" + i2 + dataSplit2[1], dataSplit2[2]);
                        print("////////////////////gameSMSVersion" + i2 + dataSplit2[1] + dataSplit2[0]);
                        print("///////////////////gameSMS" + i2 + dataSplit2[1] + " " + PlayerPrefs.GetString("gameSMS" + i2 + dataSplit2[1]));
                    }


                    print(prototype.GetString("sexysystemandroid"));
                    print(prototype.GetString("sexysystemandroid"));
                }
            }
        }
    }

    /// <summary>
    /// Parses with the invariant culture, so "0.5" reads as one half on every device locale. When
    /// parsing fails nothing is written, and the key keeps its old value.
    /// </summary>
    private static void SetFloatPref(string key, string value)
    {
        float parsed;
        if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
            PlayerPrefs.SetFloat(key, parsed);
    }

    IEnumerator DownloadFile(string url, System.Action<string> result)
    {
        Debug.Log("Downloading " + url);
        WWW www = new WWW(url);
        // Yielding the WWW object resumes this coroutine after the transfer completes.
        yield return www;
        if ((www.error != null))
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log("Downloaded " + www.bytesDownloaded + " bytes");
        }
        result(www.text);
    }
}
