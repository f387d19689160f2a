/*
 * Drives in-game purchases paid by SMS or by MOL for the current player and reports each stage to
 * a payment log endpoint. The SMS path runs OnClickSmsBuy, BUYSMS, smsBuy, smsCheck, then
 * smsCheckLocalPayment. The MOL path starts with MolManeger.molBuy and resumes when callMethodMOL
 * is called, then runs molCheck and molCheckLocalPayment. Each stage is a coroutine that posts a
 * form, waits for the reply and starts the next stage with StartCoroutine; a check that gets a
 * status other than "200" restarts itself with the same order. The SMS stages share the orderid_,
 * code_ and sig_ fields written by smsBuy, while the MOL stages pass order data as arguments.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using UnityEngine;
using UnityEngine.UI;


public class Controller : MonoBehaviour
{
    /// <summary>
    /// Its clickMemberProfile is called when this component is enabled and again before each MOL
    /// purchase.
    /// </summary>
    public checkProfile MonoProfile;
    /// <summary>
    /// Confirmation panels for the two payment kinds, and a general result alert that CloseAlert
    /// hides again after 3 seconds.
    /// </summary>
    public GameObject bgSMSAlert;
    public GameObject bgMOLAlert;
    public GameObject bgAlert;
    public Text txtSMSAlert;
    public Text txtMOLAlert;
    public Text txtAlert;
    public Text txtLogout;
    public GameObject ConfirmSMS;



    #region SMS
    public UILabel GemTX, PriceTX;
    #endregion


    #region CS_file
    /// <summary>
    /// partnerid_, gameid_ and secret_ go into every payment form or signature; userid_ is filled
    /// by Start from the role UID and stays 0 when no role info exists.
    /// </summary>
    public int partnerid_ = 0;
    public int gameid_ = 0;
    public string secret_;
    public int userid_ = 0;

    /// <summary>
    /// SMS purchase state written by smsBuy. The SMS log coroutines read orderid_ and code_ from
    /// here, so a second SMS purchase replaces the values the logs of the first one send.
    /// </summary>
    private string message_;
    private string serviceNumber_;
    private string orderid_;
    private string code_;
    private string sig_;
    #endregion

    public UIInput MolInput;
    public static Controller instance;
    /// <summary>
    /// Copied into this GameObject's name when an SMS buy button is clicked.
    /// </summary>
    public string codeName;


    /// <summary>
    /// Name of the last clicked SMS buy button; BUYSMS sends it as the payment code.
    /// </summary>
    public string Obj;
    void OnEnable()
    {
        MonoProfile.clickMemberProfile();
    }

    void Start()
    {
        // The numeric user id is taken from the role UID: "abc_123" splits to ["abc", "123"] and
        // gives 123, while "123" has no underscore and is used whole. int.Parse throws if the
        // chosen part is not a number.
        if (CSDataCenter.m_PKRoleInfo != null)
        {
            string[] pid_split = CSDataCenter.m_PKRoleInfo.UID.Split('_');
            string finalPid = (pid_split.Length == 1) ? pid_split[0] : pid_split[1];
            userid_ = int.Parse(finalPid);
            print("CONTROL" + finalPid);
        }


    }
    /// <summary>
    /// Swaps the SMS confirm panel for the ConfirmSMS panel and remembers the clicked button's
    /// name, which later becomes the code sent to the payment API.
    /// </summary>
    public void OnClickSmsBuy(GameObject obj)
    {
        ConfirmSMS.SetActive(true);
        bgSMSAlert.SetActive(false);
        gameObject.name = codeName;
        Obj = obj.name;

    }
    /// <summary>
    /// Obj is set only by OnClickSmsBuy, so that must run first for a code to be sent.
    /// </summary>
    public void BUYSMS()
    {
        print(Obj);
        StartCoroutine(smsBuy(Obj));
    }


    /// <summary>
    /// The three MOL handlers differ only in the last string given to molBuy; each refreshes the
    /// profile and hides the MOL panel before buying.
    /// </summary>
    public void OnClickMOLBuyTrue()
    {
        MonoProfile.clickMemberProfile();
        bgMOLAlert.SetActive(false);

        MolManeger mol = new MolManeger();
        Debug.Log(partnerid_.ToString() + "-" + gameid_.ToString() + "-" + userid_.ToString());
        mol.molBuy(partnerid_, gameid_, secret_, userid_, "BOA-1TRUE");
    }

    public void OnClickMOLBuyAIS()
    {
        MonoProfile.clickMemberProfile();

        bgMOLAlert.SetActive(false);

        MolManeger mol = new MolManeger();
        Debug.Log(partnerid_.ToString() + "-" + gameid_.ToString() + "-" + userid_.ToString());
        mol.molBuy(partnerid_, gameid_, secret_, userid_, "BOA-1AIS");

    }

    public void OnClickMOLBuyDTAC()
    {
        MonoProfile.clickMemberProfile();



        bgMOLAlert.SetActive(false);

        MolManeger mol = new MolManeger();
        Debug.Log(partnerid_.ToString() + "-" + gameid_.ToString() + "-" + userid_.ToString());
        mol.molBuy(partnerid_, gameid_, secret_, userid_, "BOA-1DTAC");

    }

    /// <summary>
    /// First SMS stage: creates an order, signs it, posts it and, on status "200", sends the
    /// returned message to the returned service number, then starts polling with smsCheck after 30
    /// seconds. Any other status, or a request error, ends the flow here with no check started.
    /// </summary>
    public IEnumerator smsBuy(string code)
    {
        // Each purchase gets a fresh GUID as its order id.
        orderid_ = System.Guid.NewGuid().ToString();
        code_ = code;
        // The signature is the MD5 of secret, partner id, game id, the type "1", code and order id
        // joined with no separator; with partner 5, game 7 and code "C1" the input is secret + "5"
        // + "7" + "1" + "C1" + orderid. The same sig is passed on to both later check stages.
        sig_ = MD5Hash(secret_ + partnerid_.ToString() + gameid_.ToString() + "1" + code_ + orderid_);
        // Started only after orderid_ and code_ are assigned, because LogStartSMSBuy reads those
        // fields.
        StartCoroutine(LogStartSMSBuy());
        Dictionary<string, string> pHeaders = new Dictionary<string, string>(); //your header inform

        WWWForm pForm = new WWWForm();
        pForm.AddField("partner_id", partnerid_);
        pForm.AddField("game_id", gameid_);
        pForm.AddField("code", code_);
        pForm.AddField("orderid", orderid_);
        // Type "1" marks SMS in every form and log; MOL uses "2".
        pForm.AddField("type", "1");
        pForm.AddField("sig", sig_);

        pForm.AddField("user_id", userid_);
        Debug.Log("userid_" + userid_.ToString());
        byte[] rawData = pForm.data;
        string URLPath = "https://api.payment.example/v2/bypass/payment";

        WWW wwwDetail = new WWW(URLPath, rawData, pHeaders);

        // Suspends the coroutine until the request finishes, with or without an error.
        yield return wwwDetail;

        JsonData jsonD = JsonMapper.ToObject(wwwDetail.text);
        Debug.Log("status " + jsonD["status"].ToString());
        Debug.Log("status " + jsonD["message_text"].ToString());

        if (wwwDetail.error != null)
        {
            Debug.Log("Error load detail RequestFriend : " + wwwDetail.error);
        }
        else
        {
            Debug.Log("Load success");
            JsonData jsonData = JsonMapper.ToObject(wwwDetail.text);
            // The raw reply body and its status are logged whether or not the status is "200".
            StartCoroutine(LogENDSMSBuy(jsonData["status"].ToString(), wwwDetail.text));
            if (jsonData["status"].ToString() == "200")
            {
                Debug.Log("service number : " + jsonData["service_number"].ToString());
                message_ = jsonData["message"].ToString();
                serviceNumber_ = jsonData["service_number"].ToString();

                SendSMS send = new SendSMS();
                send.Send(message_, serviceNumber_);

                // The 30-second pause comes before the first check, giving the SMS time to be sent
                // and billed.
                yield return new WaitForSeconds(30);
                StartCoroutine(smsCheck(orderid_, code_, sig_));
            }

        }
        yield return null;
    }



    /// <summary>
    /// Second SMS stage: asks the payment API whether the order is paid. On "200" it shows success
    /// and, after 3 seconds, starts smsCheckLocalPayment; on another status it starts a new
    /// smsCheck at once with the same order, so checking repeats until "200". A request error shows
    /// an alert and ends the chain.
    /// </summary>
    public IEnumerator smsCheck(string orderid, string code, string sig)
    {
        Debug.Log("Check API SMS Payment 1.order id : " + orderid + " 2.code : " + code + " 3.sig : " + sig + " 4.user id : " + userid_.ToString() + " 5.partner : " + partnerid_.ToString() + " 6.game id : " + gameid_.ToString());
        // LogStartSMSCheck logs orderid_ and code_ from the fields, not the orderid and code
        // passed in here.
        StartCoroutine(LogStartSMSCheck());
        Dictionary<string, string> pHeaders = new Dictionary<string, string>(); //your header inform

        WWWForm pForm = new WWWForm();
        pForm.AddField("user_id", userid_);
        pForm.AddField("partner_id", partnerid_);
        pForm.AddField("game_id", gameid_);
        pForm.AddField("code", code);
        pForm.AddField("type", "1");
        pForm.AddField("orderid", orderid);
        pForm.AddField("sig", sig);

        byte[] rawData = pForm.data;
        string URLPath = "https://api.payment.example/v2/bypass/payment/check";

        WWW wwwDetail = new WWW(URLPath, rawData, pHeaders);

        yield return wwwDetail;

        if (wwwDetail.error != null)
        {
            txtAlert.text = "Check API Error URL.";
            bgAlert.SetActive(true);
            StartCoroutine(CloseAlert());
            Debug.Log("Error load detail RequestFriend : " + wwwDetail.text);
        }
        else
        {
            JsonData jsonData = JsonMapper.ToObject(wwwDetail.text);
            StartCoroutine(LogENDSMSCheck(jsonData["status"].ToString(), wwwDetail.text));
            if (jsonData["status"].ToString() == "200")
            {
                Debug.Log(jsonData["detail"].ToString());
                txtAlert.text = "Check SMS Payment Success.";
                bgAlert.SetActive(true);
                StartCoroutine(CloseAlert());
                yield return new WaitForSeconds(3);
                StartCoroutine(smsCheckLocalPayment(orderid, code, sig));
            }
            else
            {
                txtAlert.text = "Check SMS Payment Error.";
                bgAlert.SetActive(true);
                StartCoroutine(CloseAlert());
                // The retry is a new coroutine with no delay between attempts, while this one
                // finishes.
                StartCoroutine(smsCheck(orderid, code, sig));
            }

        }
        yield return null;
    }

    /// <summary>
    /// Final SMS stage: posts the same order and signature to the reward endpoint and repeats
    /// itself on any status but "200"; success just shows an alert.
    /// </summary>
    public IEnumerator smsCheckLocalPayment(string orderid, string code, string sig)
    {
        StartCoroutine(LogStartSMSReward());
        Dictionary<string, string> pHeaders = new Dictionary<string, string>(); //your header inform

        WWWForm pForm = new WWWForm();
        pForm.AddField("user_id", userid_);
        pForm.AddField("partner_id", partnerid_);
        pForm.AddField("game_id", gameid_);
        pForm.AddField("code", code);
        pForm.AddField("type", "1");
        pForm.AddField("orderid", orderid);
        pForm.AddField("sig", sig);

        byte[] rawData = pForm.data;
        string URLPath = "https://apipay.game.example/reward/local_payment.php";

        WWW wwwDetail = new WWW(URLPath, rawData, pHeaders);

        yield return wwwDetail;

        if (wwwDetail.error != null)
        {
            txtAlert.text = "Check New API Error URL.";
            bgAlert.SetActive(true);
            StartCoroutine(CloseAlert());
            Debug.Log("Error load detail RequestFriend : " + wwwDetail.text);
        }
        else
        {
            // The body is trimmed before parsing, so surrounding whitespace in the reply does not
            // reach the JSON parser.
            JsonData jsonData = JsonMapper.ToObject(wwwDetail.text.Trim());
            if (jsonData["status"].ToString() == "200")
            {
                Debug.Log(jsonData["detail"].ToString());
                txtAlert.text = "Check SMS Payment Success in New API.";
                bgAlert.SetActive(true);
                StartCoroutine(CloseAlert());
            }
            else
            {
                txtAlert.text = "Check SMS Payment Error in New API.";
                bgAlert.SetActive(true);
                StartCoroutine(CloseAlert());
                StartCoroutine(smsCheckLocalPayment(orderid, code, sig));
            }

        }
        yield return null;
    }

    /// <summary>
    /// Entry point for the MOL result: records the buy stage as ended with status "200" and the
    /// amount as response text, so amount "50" is logged as "{amount=50}", then starts molCheck.
    /// </summary>
    public void callMethodMOL(string orderid, string code, string sig, string amount)
    {
        StartCoroutine(LogENDMOLBuy(orderid, "200", "{amount=" + amount + "}"));
        Debug.Log("call success :: orderid: " + orderid + " code: " + code + " sig: " + sig + " amount:" + amount);

        StartCoroutine(molCheck(orderid, code, sig, amount));

    }

    /// <summary>
    /// Same shape as smsCheck but with type "2": on "200" it waits 3 seconds and starts
    /// molCheckLocalPayment; on another status it restarts itself with the same order and amount.
    /// </summary>
    public IEnumerator molCheck(string orderid, string code, string sig, string amount)
    {
        Debug.Log("Check API MOL Payment 1.order id : " + orderid + " 2.code : " + code + " 3.sig : " + sig + " 4.user id : " + userid_.ToString() + " 5.partner : " + partnerid_.ToString() + " 6.game id : " + gameid_.ToString());
        // MOL logs take the order id and code as arguments, so they do not depend on the SMS
        // fields.
        StartCoroutine(LogStartMOLCheck(orderid, code));
        Dictionary<string, string> pHeaders = new Dictionary<string, string>(); //your header inform

        WWWForm pForm = new WWWForm();
        pForm.AddField("user_id", userid_);
        pForm.AddField("partner_id", partnerid_);
        pForm.AddField("game_id", gameid_);
        pForm.AddField("code", code);
        pForm.AddField("type", "2");
        pForm.AddField("orderid", orderid);
        pForm.AddField("sig", sig);


        byte[] rawData = pForm.data;
        string URLPath = "https://api.payment.example/v2/bypass/payment/check";

        WWW wwwDetail = new WWW(URLPath, rawData, pHeaders);

        yield return wwwDetail;

        if (wwwDetail.error != null)
        {
            txtAlert.text = "Check API Error URL.";
            bgAlert.SetActive(true);
            StartCoroutine(CloseAlert());
            Debug.Log("Error load detail RequestFriend : " + wwwDetail.text);
        }
        else
        {
            Debug.Log("Load success");
            JsonData jsonData = JsonMapper.ToObject(wwwDetail.text);
            StartCoroutine(LogENDMOLCheck(orderid, jsonData["status"].ToString(), wwwDetail.text));
            if (jsonData["status"].ToString() == "200")
            {
                Debug.Log("detail : " + jsonData["detail"].ToString() + " message_text : " + jsonData["message_text"].ToString() + " amount : " + jsonData["amount"].ToString());
                txtAlert.text = "Check MOL Payment Success.";
                bgAlert.SetActive(true);
                StartCoroutine(CloseAlert());
                yield return new WaitForSeconds(3);
                StartCoroutine(molCheckLocalPayment(orderid, code, sig));
            }
            else
            {
                Debug.Log("message_text : " + jsonData["message_text"].ToString());
                txtAlert.text = "Check MOL Payment Error.";
                bgAlert.SetActive(true);
                StartCoroutine(CloseAlert());
                // The amount is only carried forward for the next retry; molCheckLocalPayment does
                // not receive it.
                StartCoroutine(molCheck(orderid, code, sig, amount));
            }

        }
        yield return null;
    }

    /// <summary>
    /// Final MOL stage: posts the order to the reward endpoint with type "2" and repeats itself on
    /// any status but "200".
    /// </summary>
    public IEnumerator molCheckLocalPayment(string orderid, string code, string sig)
    {
        Debug.Log("Check New API MOL Payment 1.user id : " + userid_.ToString() + " 2.partner : " + partnerid_.ToString() + " 3.game id : " + gameid_.ToString() + " 4.code : " + code + " 5.type : 2 6.orderid : " + orderid + " 7.sig : " + sig);
        StartCoroutine(LogStartMOLReward(orderid, code));
        Dictionary<string, string> pHeaders = new Dictionary<string, string>(); //your header inform

        WWWForm pForm = new WWWForm();
        pForm.AddField("user_id", userid_);
        pForm.AddField("partner_id", partnerid_);
        pForm.AddField("game_id", gameid_);
        pForm.AddField("code", code);
        pForm.AddField("type", "2");
        pForm.AddField("orderid", orderid);
        pForm.AddField("sig", sig);

        byte[] rawData = pForm.data;
        string URLPath = "https://apipay.game.example/reward/local_payment.php";

        WWW wwwDetail = new WWW(URLPath, rawData, pHeaders);

        yield return wwwDetail;

        if (wwwDetail.error != null)
        {
            txtAlert.text = "Check New API Error URL.";
            bgAlert.SetActive(true);
            StartCoroutine(CloseAlert());
            Debug.Log("Error load detail RequestFriend : " + wwwDetail.text);
        }
        else
        {
            JsonData jsonData = JsonMapper.ToObject(wwwDetail.text.Trim());
            if (jsonData["status"].ToString() == "200")
            {
                Debug.Log("detail new api : " + jsonData["detail"].ToString());
                txtAlert.text = "Check MOL Payment Success in New API.";
                bgAlert.SetActive(true);
                StartCoroutine(CloseAlert());
            }
            else
            {
                Debug.Log("detail new api : " + jsonData["detail"].ToString());
                txtAlert.text = "Check MOL Payment Error in New API.";
                bgAlert.SetActive(true);
                StartCoroutine(CloseAlert());
                StartCoroutine(molCheckLocalPayment(orderid, code, sig));
            }

        }
        yield return null;
    }


    /// <summary>
    /// Returns the MD5 of the ASCII bytes of text as lowercase hex. ASCII encoding turns each
    /// non-ASCII character into '?', so such text hashes the same as the text with '?' in its
    /// place.
    /// </summary>
    public static string MD5Hash(string text)
    {
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

        //compute hash from the bytes of text
        md5.ComputeHash(ASCIIEncoding.ASCII.GetBytes(text));

        //get hash result after compute it
        byte[] result = md5.Hash;

        StringBuilder strBuilder = new StringBuilder();
        // MD5 yields 16 bytes, so the result is always 32 hex characters; a byte of 10 becomes
        // "0a" through the "x2" format.
        for (int i = 0; i < result.Length; i++)
        {
            //change it into 2 hexadecimal digits
            //for each byte
            strBuilder.Append(result[i].ToString("x2"));
        }

        return strBuilder.ToString();
    }

    #region SMS
    /// <summary>
    /// PlayerPrefs.DeleteAll removes every stored preference key, not only login data, before the
    /// logout message is shown.
    /// </summary>
    public void logout()
    {
        PlayerPrefs.DeleteAll();
        StartCoroutine(txtAlertLogout());
    }
    /// <summary>
    /// Opens the SMS confirm panel; its confirm path goes through OnClickSmsBuy.
    /// </summary>
    public void smsAlert()
    {
        txtSMSAlert.GetComponent<Text>().text = "Please confirm your SMS purchase, Do you want to buy?";
        bgSMSAlert.SetActive(true);
    }

    public void molAlert()
    {
        txtMOLAlert.GetComponent<Text>().text = "Please confirm your MOL purchase. Do you want to buy?";
        bgMOLAlert.SetActive(true);
    }

    public void CloseSMSAlert()
    {
        bgSMSAlert.SetActive(false);
    }

    public void CloseMOLAlert()
    {
        bgMOLAlert.SetActive(false);
    }
    /// <summary>
    /// Hides the general alert after 3 seconds. Each alert starts its own timer, so an earlier
    /// timer can hide a later alert before its own 3 seconds pass.
    /// </summary>
    public IEnumerator CloseAlert()
    {
        yield return new WaitForSeconds(3);
        bgAlert.SetActive(false);
    }

    /// <summary>
    /// Shows the logout text for 2 seconds, then clears it to an empty string.
    /// </summary>
    public IEnumerator txtAlertLogout()
    {
        txtLogout.text = "Log Out Success.";
        yield return new WaitForSeconds(2);
        txtLogout.text = string.Empty;
    }
    #endregion

    #region LOG_PAYMENT
    /// <summary>
    /// Each log call posts a cmd of "payment", "check" or "reward" with a func of "start" or "end"
    /// to the same log endpoint; a failed log is only written to the console and never stops or
    /// retries the payment flow.
    /// </summary>
    public IEnumerator LogStartSMSBuy()
    {
        WWWForm wForm = new WWWForm();

        wForm.AddField("user_id", userid_);
        wForm.AddField("game_id", gameid_);
        wForm.AddField("orderid", orderid_);
        wForm.AddField("code", code_);
        wForm.AddField("type", "1");
        wForm.AddField("cmd", "payment");
        wForm.AddField("func", "start");
        // request_data repeats the fields as one string, for example user 42, game 7, code "C1"
        // and order G give "user_id=42,game_id=7,code=C1,orderid=G,type=1".
        wForm.AddField("request_data", string.Format("user_id={0},game_id={1},code={2},orderid={3},type=1", userid_, gameid_, code_, orderid_));
        string URLPath = "https://apipay.game.example/payment/game/payment.php";

        WWW wwwDetail = new WWW(URLPath, wForm);

        yield return wwwDetail;

        if (wwwDetail.error != null)
        {
            Debug.Log("Error load detail RequestFriend : " + wwwDetail.text);
        }
        yield return null;
    }

    /// <summary>
    /// End records carry only the order id, the status and the raw reply body; the start record is
    /// matched by order id.
    /// </summary>
    public IEnumerator LogENDSMSBuy(string status, string response)
    {
        Debug.Log("LogENDSMSBuy");
        WWWForm wForm = new WWWForm();

        wForm.AddField("orderid", orderid_);
        wForm.AddField("status", status);
        wForm.AddField("response_data", response);
        wForm.AddField("type", "1");
        wForm.AddField("cmd", "payment");
        wForm.AddField("func", "end");
        string URLPath = "https://apipay.game.example/payment/game/payment.php";

        WWW wwwDetail = new WWW(URLPath, wForm);

        yield return wwwDetail;

        if (wwwDetail.error != null)
        {
            Debug.Log("Error load detail RequestFriend : " + wwwDetail.text);
        }
        yield return null;
    }

    /// <summary>
    /// Reads orderid_ and code_ from the fields, so it logs the most recent SMS order.
    /// </summary>
    public IEnumerator LogStartSMSCheck()
    {
        WWWForm wForm = new WWWForm();

        wForm.AddField("user_id", userid_);
        wForm.AddField("game_id", gameid_);
        wForm.AddField("orderid", orderid_);
        wForm.AddField("code", code_);
        wForm.AddField("type", "1");
        wForm.AddField("user_id", userid_);
        wForm.AddField("cmd", "check");
        wForm.AddField("func", "start");
        wForm.AddField("request_data", string.Format("user_id={0},game_id={1},code={2},orderid={3},type=1", userid_, gameid_, code_, orderid_));
        string URLPath = "https://apipay.game.example/payment/game/payment.php";

        WWW wwwDetail = new WWW(URLPath, wForm);

        yield return wwwDetail;

        if (wwwDetail.error != null)
        {
            Debug.Log("Error load detail RequestFriend : " + wwwDetail.text);
        }
        yield return null;
    }

    /// <summary>
    /// Called from smsCheck with the reply status and raw body after each check attempt, including
    /// retries.
    /// </summary>
    public IEnumerator LogENDSMSCheck(string status, string response)
    {
        Debug.Log("LogENDSMSBuy");
        WWWForm wForm = new WWWForm();

        wForm.AddField("orderid", orderid_);
        wForm.AddField("status", status);
        wForm.AddField("response_data", response);
        wForm.AddField("type", "1");
        wForm.AddField("cmd", "check");
        wForm.AddField("func", "end");
        string URLPath = "https://apipay.game.example/payment/game/payment.php";

        WWW wwwDetail = new WWW(URLPath, wForm);

        yield return wwwDetail;

        if (wwwDetail.error != null)
        {
            Debug.Log("Error load detail RequestFriend : " + wwwDetail.text);
        }
        yield return null;
    }

    /// <summary>
    /// The reward start record posts no separate code field; the code appears only inside
    /// request_data.
    /// </summary>
    public IEnumerator LogStartSMSReward()
    {
        WWWForm wForm = new WWWForm();

        wForm.AddField("user_id", userid_);
        wForm.AddField("game_id", gameid_);
        wForm.AddField("orderid", orderid_);
        wForm.AddField("type", "1");
        wForm.AddField("user_id", userid_);
        wForm.AddField("cmd", "reward");
        wForm.AddField("func", "start");
        wForm.AddField("request_data", string.Format("user_id={0},game_id={1},code={2},orderid={3},type=1", userid_, gameid_, code_, orderid_));
        string URLPath = "https://apipay.game.example/payment/game/payment.php";

        WWW wwwDetail = new WWW(URLPath, wForm);

        yield return wwwDetail;

        if (wwwDetail.error != null)
        {
            Debug.Log("Error load detail RequestFriend : " + wwwDetail.text);
        }
        yield return null;
    }


    /// <summary>
    /// Starts LogStartMOLBuy on this component for a caller that holds only the order id and code.
    /// </summary>
    public void SendLogStartMOLBuy(string orderid, string code)
    {
        StartCoroutine(LogStartMOLBuy(orderid, code));
    }

    /// <summary>
    /// Logs the MOL buy start with type "2" and the given order id and code, which are written into
    /// request_data as well.
    /// </summary>
    public IEnumerator LogStartMOLBuy(string orderid, string code)
    {
        WWWForm wForm = new WWWForm();

        wForm.AddField("user_id", userid_);
        wForm.AddField("game_id", gameid_);
        wForm.AddField("orderid", orderid);
        wForm.AddField("code", code);
        wForm.AddField("type", "2");
        wForm.AddField("cmd", "payment");
        wForm.AddField("func", "start");
        wForm.AddField("request_data", string.Format("user_id={0},game_id={1},code={2},orderid={3},type=2", userid_, gameid_, code, orderid));
        string URLPath = "https://apipay.game.example/payment/game/payment.php";

        WWW wwwDetail = new WWW(URLPath, wForm);

        yield return wwwDetail;

        if (wwwDetail.error != null)
        {
            Debug.Log("Error load detail RequestFriend : " + wwwDetail.text);
        }
        yield return null;
    }

    /// <summary>
    /// Called from callMethodMOL with a fixed status "200" and the amount text as the response.
    /// </summary>
    public IEnumerator LogENDMOLBuy(string orderid, string status, string response)
    {
        Debug.Log("LogENDSMSBuy");
        WWWForm wForm = new WWWForm();

        wForm.AddField("orderid", orderid);
        wForm.AddField("status", status);
        wForm.AddField("response_data", response);
        wForm.AddField("type", "2");
        wForm.AddField("cmd", "payment");
        wForm.AddField("func", "end");
        string URLPath = "https://apipay.game.example/payment/game/payment.php";

        WWW wwwDetail = new WWW(URLPath, wForm);

        yield return wwwDetail;

        if (wwwDetail.error != null)
        {
            Debug.Log("Error load detail RequestFriend : " + wwwDetail.text);
        }
        yield return null;
    }

    /// <summary>
    /// Called at the start of every molCheck attempt, so each retry logs a new check start for the
    /// same order.
    /// </summary>
    public IEnumerator LogStartMOLCheck(string orderid, string code)
    {
        WWWForm wForm = new WWWForm();

        wForm.AddField("user_id", userid_);
        wForm.AddField("game_id", gameid_);
        wForm.AddField("orderid", orderid);
        wForm.AddField("code", code);
        wForm.AddField("type", "2");
        wForm.AddField("cmd", "check");
        wForm.AddField("func", "start");
        wForm.AddField("request_data", string.Format("user_id={0},game_id={1},code={2},orderid={3},type=1", userid_, gameid_, code, orderid));
        string URLPath = "https://apipay.game.example/payment/game/payment.php";

        WWW wwwDetail = new WWW(URLPath, wForm);

        yield return wwwDetail;

        if (wwwDetail.error != null)
        {
            Debug.Log("Error load detail RequestFriend : " + wwwDetail.text);
        }
        yield return null;
    }

    /// <summary>
    /// Receives the check reply's status and raw body from molCheck.
    /// </summary>
    public IEnumerator LogENDMOLCheck(string orderid, string status, string response)
    {
        Debug.Log("LogENDSMSBuy");
        WWWForm wForm = new WWWForm();

        wForm.AddField("orderid", orderid);
        wForm.AddField("status", status);
        wForm.AddField("response_data", response);
        wForm.AddField("type", "2");
        wForm.AddField("cmd", "check");
        wForm.AddField("func", "end");
        string URLPath = "https://apipay.game.example/payment/game/payment.php";

        WWW wwwDetail = new WWW(URLPath, wForm);

        yield return wwwDetail;

        if (wwwDetail.error != null)
        {
            Debug.Log("Error load detail RequestFriend : " + wwwDetail.text);
        }
        yield return null;
    }

    /// <summary>
    /// Called at the start of each molCheckLocalPayment attempt; like the SMS reward log it sends
    /// the code only inside request_data.
    /// </summary>
    public IEnumerator LogStartMOLReward(string orderid, string code)
    {
        WWWForm wForm = new WWWForm();

        wForm.AddField("user_id", userid_);
        wForm.AddField("game_id", gameid_);
        wForm.AddField("orderid", orderid);
        wForm.AddField("type", "2");
        wForm.AddField("cmd", "reward");
        wForm.AddField("func", "start");
        wForm.AddField("request_data", string.Format("user_id={0},game_id={1},code={2},orderid={3},type=1", userid_, gameid_, code, orderid));
        string URLPath = "https://apipay.game.example/payment/game/payment.php";

        WWW wwwDetail = new WWW(URLPath, wForm);

        yield return wwwDetail;

        if (wwwDetail.error != null)
        {
            Debug.Log("Error load detail RequestFriend : " + wwwDetail.text);
        }
        yield return null;
    }
    #endregion
}
