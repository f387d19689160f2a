/*
 * Posts a config request on Start and copies the JSON reply into PlayerPrefs. The config_type form
 * field is "M" for the SceneManager names and "T" for any other object name. A reply with status
 * "OK" is read by fixed positions in its data array, so the server's item order decides which
 * value lands in which key. Difficulties are parsed with the invariant culture, and the SMS list
 * yields start and end date parts for its first two entries. Any other status, or a request error,
 * only logs.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using System.Collections.Generic;
using LitJson;
using System.Security.Cryptography;

public class LoadConfigDB : MonoBehaviour {

    /// <summary>
    /// Time.time at request start; the last print logs the seconds the whole exchange took.
    /// </summary>
    public double TMR;
    /// <summary>
    /// Endpoint posted to by test; as a public field, a value set in the Inspector replaces this
    /// default.
    /// </summary>
    public string m_ConfigURL = "http://game-config.example/reward/game-config/api_config.php";
    // Use this for initialization
    void Start () {
        StartCoroutine(test());
    }
	
	// Update is called once per frame
	void Update () {

	}
    /// <summary>
    /// Runs once from Start; it waits for the POST to finish, then parses and stores the whole
    /// reply in a single frame.
    /// </summary>
    IEnumerator test()
    {
        TMR = Time.time;
        // Empty dictionary, so the request carries no extra headers.
        Dictionary<string, string> headers = new Dictionary<string, string>();
        WWWForm form = new WWWForm();
        form.AddField("type", "GetDataConfig");
        if (this.gameObject.name == "SceneManager" || this.gameObject.name == "SceneManagerMonoAPK")
        {
            form.AddField("config_type", "M");
        }
        else
        {
            form.AddField("config_type", "T");
        }

        // Encodes the form fields as the POST body.
        byte[] rawData = form.data;

        string Url = m_ConfigURL;
        WWW wwwDetail = new WWW(Url, rawData, headers);
        yield return wwwDetail;
        // On a transport error only the body text is logged, and no prefs change.
        if (wwwDetail.error != null)
        {
            Debug.Log("Error load detail RequestFriend : " + wwwDetail.text);

        }
        else
        {
            Debug.Log("json");
            // JsonMapper.ToObject throws on text that is not valid JSON, which ends the coroutine
            // before any pref is written.
            JsonData jsonvale = JsonMapper.ToObject(wwwDetail.text);
            if (jsonvale["status"].ToString() == "OK")
            {
                print("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxx");
                Debug.Log(jsonvale["data"].ToString());
                Debug.Log(jsonvale["data"][2]["value"].ToString());
                // data[0] holds the open/close toggle; any other value leaves sexysystem and
                // closesexypic unchanged.
                if (jsonvale["data"][0]["value"].ToString() == "open")
                {
                    PlayerPrefs.SetInt("sexysystem", 1);
                    PlayerPrefs.SetInt("closesexypic", 1);

                }
                if (jsonvale["data"][0]["value"].ToString() == "close")
                {
                    PlayerPrefs.SetInt("sexysystem", 0);
                    PlayerPrefs.SetInt("closesexypic", 0);

                }
                PlayerPrefs.SetString("Role_CG_001", "Role_CG_001");
                PlayerPrefs.SetString("checkupdateversion", jsonvale["data"][2]["value"].ToString());
                PlayerPrefs.SetString("checkupdateversioniOS", jsonvale["data"][3]["value"].ToString());
                // float.Parse throws on a malformed value and stops the coroutine, so later keys,
                // gamesms and sandboxversion included, are not written. The indices are not in key
                // order: data[5] feeds difficult, data[4] feeds bossdifficult.
                PlayerPrefs.SetFloat("difficult", float.Parse(jsonvale["data"][5]["value"].ToString(), System.Globalization.CultureInfo.InvariantCulture));
                print(jsonvale["data"][5]["value"]);

                PlayerPrefs.SetFloat("bossdifficult", float.Parse(jsonvale["data"][4]["value"].ToString(), System.Globalization.CultureInfo.InvariantCulture));
                print(jsonvale["data"][4]["value"]);

                PlayerPrefs.SetFloat("pvpdifficult", float.Parse(jsonvale["data"][6]["value"].ToString(), System.Globalization.CultureInfo.InvariantCulture));
                print(jsonvale["data"][6]["value"]);

                PlayerPrefs.SetFloat("assassindifficult", float.Parse(jsonvale["data"][7]["value"].ToString(), System.Globalization.CultureInfo.InvariantCulture));
                print(jsonvale["data"][7]["value"]);

                PlayerPrefs.SetFloat("dualdifficult", float.Parse(jsonvale["data"][8]["value"].ToString(), System.Globalization.CultureInfo.InvariantCulture));
                print(jsonvale["data"][8]["value"]);

                PlayerPrefs.SetString("gamesms", (jsonvale["data"][9]["value"].ToString()));
                print(jsonvale["data"][9]["value"].ToString());

                // Each comma entry is read as version-start-end, where start and end each split on
                // '/' into day, month, year and a time string kept as text; a missing part makes
                // the indexing throw.
                string[] dataSplit = jsonvale["data"][9]["value"].ToString().Split(',');
                for (int i = 0; i < dataSplit.Length; i++)
                {
                    string[] dataSplit2 = dataSplit[i].Split('-');
                    for (int i2 = 0; i2 < dataSplit2.Length; i2++)
                    {
                        print(i2 + " " + dataSplit2[i2]);
                    }

                    string[] dataSplit3 = dataSplit2[1].Split('/');
                    Debug.Log(dataSplit3[0]);
                    // Only the first two entries get dated keys: index 0 fills the first* keys and
                    // index 1 the second* keys, while later entries are only printed.
                    if (i == 0)
                    {
                        PlayerPrefs.SetInt("firstsmsday", int.Parse(dataSplit3[0]));
                        PlayerPrefs.SetInt("firstsmsmonth", int.Parse(dataSplit3[1]));
                        PlayerPrefs.SetInt("firstsmsyear", int.Parse(dataSplit3[2]));
                        PlayerPrefs.SetString("firstsmstime", dataSplit3[3]);

                        string[] dataSplit4 = dataSplit2[2].Split('/');
                        Debug.Log(dataSplit4[0]);
                        PlayerPrefs.SetInt("firstsmsdayend", int.Parse(dataSplit4[0]));
                        PlayerPrefs.SetInt("firstsmsmonthend", int.Parse(dataSplit4[1]));
                        PlayerPrefs.SetInt("firstsmsyearend", int.Parse(dataSplit4[2]));
                        PlayerPrefs.SetString("firstsmstimeend", dataSplit4[3]);

                        // For the first entry only, its version part is also stored under gameSMS,
                        // a key separate from the raw list under gamesms.
                        PlayerPrefs.SetString("gameSMSVersion" + i + dataSplit2[1], dataSplit2[0]);
                        PlayerPrefs.SetString("gameSMS", dataSplit2[0]);
                        print("////////////////////gameSMSVersion" + i + dataSplit2[1] + dataSplit2[0]);
                        print("///////////////////gameSMS" + i + dataSplit2[1] + " " + PlayerPrefs.GetString("gameSMS" + i + dataSplit2[1]));
                    }
                    if (i == 1)
                    {
                        PlayerPrefs.SetInt("secondsmsday", int.Parse(dataSplit3[0]));
                        PlayerPrefs.SetInt("secondsmsmonth", int.Parse(dataSplit3[1]));
                        PlayerPrefs.SetInt("secondsmsyear", int.Parse(dataSplit3[2]));
                        PlayerPrefs.SetString("secondsmstime", dataSplit3[3]);

                        string[] dataSplit4 = dataSplit2[2].Split('/');
                        Debug.Log(dataSplit4[0]);
                        PlayerPrefs.SetInt("secondsmsdayend", int.Parse(dataSplit4[0]));
                        PlayerPrefs.SetInt("secondsmsmonthend", int.Parse(dataSplit4[1]));
                        PlayerPrefs.SetInt("secondsmsyearend", int.Parse(dataSplit4[2]));
                        PlayerPrefs.SetString("secondsmstimeend", dataSplit4[3]);
                    }
                    if(dataSplit2.Length> 2)
                    {
                        print("/////////////////////TimeStart" + dataSplit2[1]);
                        print("/////////////////////TimeEnd" + dataSplit2[2]);
                    }

                }
                // data[10] is read only after the SMS loop, so an exception inside that loop
                // leaves sandboxversion unchanged.
                PlayerPrefs.SetString("sandboxversion", (jsonvale["data"][10]["value"].ToString()));
            }
            else
            {
                Debug.Log("Error");

            }
        }


        print("CCCCCCCCCCCCCCCCCCCCCCCCCCC" + (Time.time - TMR));
        yield return null;
    }


}
