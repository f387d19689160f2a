/*
 * Posts a player's profile to a web service as a form and reads a "message" field from the JSON
 * reply. clickMemberProfile starts the sendMemberProfile coroutine with the inspector fields. That
 * coroutine replaces the user id and facebook id from game data and PlayerPrefs, skips the request
 * when the id is 0, and signs the form with MD5Hash. sendMemberInvite posts the same fields and
 * signature to a second endpoint. On a network error it shows a red alert in textAlert, which
 * CloseAlert empties ten seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using System.Security.Cryptography;
using System.Text;
using System;
using LitJson;

public class checkProfile : MonoBehaviour
{   
    public Text textAlert;
    /// <summary>
    /// Both senders read this field directly, not through a parameter, and put it first in the
    /// signed MD5Hash input.
    /// </summary>
    public string secret_key; 
    public int partner_id;
    public int game_id;
    public string facebook_id;
    public string email;
    public string sig;
    public int user_id;
    public string gender;
    public string birthday;
    public string name;
    public string profile_pic;
    public void clickMemberProfile(){
        StartCoroutine(sendMemberProfile(partner_id,game_id,facebook_id,email,sig,user_id,gender,birthday,name,profile_pic));
    }

    /// <summary>
    /// Hashes the ASCII bytes of text and returns the digest as 32 lowercase hex digits; "x2" pads
    /// each byte, so 10 becomes "0a". Non-ASCII characters are encoded as '?' before hashing.
    /// </summary>
    public static string MD5Hash(string text) {
       MD5 md5 = new MD5CryptoServiceProvider();
       md5.ComputeHash(ASCIIEncoding.ASCII.GetBytes(text));
       byte[] result = md5.Hash;
       StringBuilder strBuilder = new StringBuilder();
       for (int i = 0; i < result.Length; i++)
      {
           strBuilder.Append(result[i].ToString("x2"));
      }
      return strBuilder.ToString();
    }
    /// <summary>
    /// The parameters shadow the same-named fields, so the user id and facebook id assigned below
    /// change only this call's copies, not the component's fields.
    /// </summary>
    public IEnumerator sendMemberProfile(int partner_id,int game_id,string facebook_id,string email,string sig,int user_id,string gender,string birthday,string name,string profile_pic) {  

        if(CSDataCenter.m_PKRoleInfo != null)
        {
            var uid = CSDataCenter.m_PKRoleInfo.UID;
            // A UID such as "3_1024" yields "1024", and a UID with no underscore is used whole.
            // int.Parse throws on a non-numeric part, which ends the coroutine.
            var splitString = uid.Split(new string[]{"_"}, System.StringSplitOptions.None);

            var idPart = splitString.Length == 1 ? splitString[0] : splitString[1];

            user_id = int.Parse(idPart);

            print(idPart);
        }

        // When a StudentID is stored, it overrides the id taken from the role UID.
        if(PlayerPrefs.HasKey("StudentID"))
        {
            user_id = int.Parse(PlayerPrefs.GetString("StudentID"));
        }


        // The facebook id comes from PlayerPrefs, whatever argument was passed in; Unity returns
        // an empty string when the key is absent.
        facebook_id = PlayerPrefs.GetString("nameBuffer");
        Debug.Log("ddddddddddddddddddddddddddddddddddddddddddddddddddddddddddd"+ facebook_id +" "+ user_id);
        // If the id is still 0 after both lookups, no request is made.
        if (user_id != 0) {
                Dictionary<string, string> headers = new Dictionary<string, string>();
                WWWForm form = new WWWForm();

                form.AddField("partner_id", partner_id);
                form.AddField("game_id", game_id);
                form.AddField("facebook_id", facebook_id);
                form.AddField("email",email);
                // The signature covers secret_key, partner id, game id, facebook id and email
                // joined with no separators; for example, partner 5 and game 7 contribute "57".
                form.AddField("sig", MD5Hash(secret_key+partner_id.ToString()+game_id.ToString()+facebook_id+email));
                
                Debug.Log("user_id"+user_id);
                
                form.AddField("user_id",user_id);
                form.AddField("gender",gender);
                form.AddField("birthday",birthday);
                form.AddField("name",name);
                form.AddField("profile_pic",profile_pic);

                byte[] rawData = form.data;

                string strURL = "https://api.gameservice.example/v2/game/profile";

                // Because form data is passed, WWW sends a POST, and the yield waits until it
                // completes.
                WWW www = new WWW(strURL, rawData, headers);
                yield return www;
                Debug.Log(strURL);
                Debug.Log("Json data : " + www.text);

                if (www.error == null) {
                    bool success = JsonMapper.ToObject(www.text)["message"].ToString() == "success";
                }

        }
        yield return null;
    }
    /// <summary>
    /// Sends the arguments as given, with no id lookup and no zero check.
    /// </summary>
    public IEnumerator sendMemberInvite(int partner_id,int game_id,string facebook_id,string email,string sig,int user_id,string gender,string birthday,string name,string profile_pic) {  

                Dictionary<string, string> headers = new Dictionary<string, string>();
                WWWForm form = new WWWForm();

                form.AddField("partner_id", partner_id);
                form.AddField("game_id", game_id);
                form.AddField("facebook_id", facebook_id);
                form.AddField("email",email);
                form.AddField("sig", MD5Hash(secret_key+partner_id.ToString()+game_id.ToString()+facebook_id+email));

                form.AddField("user_id",user_id);
                form.AddField("gender",gender);
                form.AddField("birthday",birthday);
                form.AddField("name",name);
                form.AddField("profile_pic",profile_pic);

                byte[] rawData = form.data;

                string strURL = "https://rewards.gameservice.example/reward/invite_friend.php";

                WWW www = new WWW(strURL, rawData, headers);
                yield return www;
                Debug.Log(strURL);
                Debug.Log("Json data : " + www.text);

               
                // Only this sender shows a failure on screen; CloseAlert clears the text but
                // leaves the color red.
                if (www.error != null) {
                    textAlert.GetComponent<Text>().color = Color.red;
                    textAlert.GetComponent<Text>().text = "Member Profile Error";
                    StartCoroutine(CloseAlert());

                    Debug.Log("Error load detail member profile : " + www.error);

                }
                else {
                    bool success = JsonMapper.ToObject(www.text)["message"].ToString() == "success";
                }

        yield return null;
    }
    public IEnumerator CloseAlert() {
        yield return new WaitForSeconds(10.0f);
        textAlert.GetComponent<Text>().text = string.Empty;
	}
}
