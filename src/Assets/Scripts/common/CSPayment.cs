/*
 * Keeps a list of purchase records that are not yet finished as JSON in PlayerPrefs under the key
 * s_DmmProductData, so they survive restarts. GetAllPaymentData decodes that list and the private
 * SavePayment encodes it back, always rewriting the whole list. The public SavePayment appends a
 * record for the current role, ClearPayment drops records by transaction id, and GetFialPayment
 * returns the stored records of the current role as CSIAPManager.TransactionInfo. Every read and
 * write is gated by CSIAPManager.s_IsSavePayment; when it is false nothing is loaded or stored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CSPayment : MonoBehaviour
{
    /// <summary>
    /// Set by Awake; a later instance overwrites it, and DontDestroyOnLoad keeps the current one
    /// alive across scene loads.
    /// </summary>
    public static CSPayment s_instance = null;
    private bool m_IsShowLog = true;
    /// <summary>
    /// PlayerPrefs key that holds the whole JSON list; each write replaces the entire value.
    /// </summary>
    public static string s_DmmProductData = "DmmProductData";
    private void Awake()
    {
        s_instance = this;
        DontDestroyOnLoad(this);
    }

    private void Log(string Text)
    {
        if (m_IsShowLog)
        {
            Debug.Log("********** PaymentData:\n" + Text);
        }
    }

    /// <summary>
    /// Returns an empty list when saving is off or the key is empty. Each entry must have "tr",
    /// "id" and "uid", because calling ToString on a missing key's null value throws; a missing
    /// "txid" becomes an empty string.
    /// </summary>
    private ArrayList GetAllPaymentData()
    {
        ArrayList AllData = new ArrayList();

        if (!CSIAPManager.s_IsSavePayment)
        {
            return AllData;
        }
        ///Sample
        ///JSON={"List":[{"tr":"8944A51E-9B0F-4AB0-96BD-1DB486DFF840","id":"Gem1","uid":"10012345678"}]}
        string JSON = PlayerPrefs.GetString(s_DmmProductData);
        Log("未處理的訂單資料:" + JSON);
        if (!string.IsNullOrEmpty(JSON))
        {
            Hashtable hashDecode = MiniJSON.jsonDecode(JSON) as Hashtable;
            foreach (Hashtable hashDataInfo in (ArrayList)hashDecode["List"])
            {
                CSPaymentData TmpData = new CSPaymentData();
                TmpData.transactionIdentifier = hashDataInfo["tr"].ToString();
                TmpData.productIdentifier = hashDataInfo["id"].ToString();
                TmpData.uid = hashDataInfo["uid"].ToString();
                if (hashDataInfo.Contains("txid"))
                {
                    TmpData.txid = hashDataInfo["txid"].ToString();
                }
                else
                {
                    TmpData.txid = string.Empty;
                }
                AllData.Add(TmpData);
            }
        }

        return AllData;
    }

    /// <summary>
    /// Writes every record back under the same short keys that GetAllPaymentData reads, then calls
    /// PlayerPrefs.Save so the change is flushed to storage at once.
    /// </summary>
    private string SavePayment(ArrayList AllData)
    {
        ArrayList jsonSave = new ArrayList();
        string Result = string.Empty;
        foreach (CSPaymentData data in AllData)
        {
            Hashtable hashData = new Hashtable();
            hashData.Add("tr", data.transactionIdentifier);
            hashData.Add("id", data.productIdentifier);
            hashData.Add("uid", data.uid);
            hashData.Add("txid", data.txid);
            jsonSave.Add(hashData);
        }
        Hashtable hashSave = new Hashtable();
        hashSave.Add("List", jsonSave);
        string enResult = MiniJSON.jsonEncode(hashSave);
        PlayerPrefs.SetString(s_DmmProductData, enResult);
        PlayerPrefs.Save();
        return Result;
    }


    /// <summary>
    /// Only records whose uid matches the logged-in role are returned, so records of other accounts
    /// on the same device stay stored. The txid is passed through as signature, and originalJson
    /// stays empty.
    /// </summary>
    public List<CSIAPManager.TransactionInfo> GetFialPayment()
    {
        ArrayList AllData = GetAllPaymentData();
        List<CSIAPManager.TransactionInfo> FialPaymentData = new List<CSIAPManager.TransactionInfo>();
        foreach (CSPaymentData TmpData in AllData)
        {
            if (TmpData.uid != CSDataCenter.m_PKRoleInfo.GetUID())
            {
                continue;
            }
            CSIAPManager.TransactionInfo data = new CSIAPManager.TransactionInfo();
            data.transactionIdentifier = TmpData.transactionIdentifier;
            data.productIdentifier = TmpData.productIdentifier;
            data.signature = TmpData.txid;
            data.originalJson = string.Empty;
            FialPaymentData.Add(data);
        }
        return FialPaymentData;
    }
    /// <summary>
    /// Returns null if either id is empty. No duplicate check is made, so saving the same PaymentId
    /// twice stores two entries. When saving is off, the record is still built and returned but not
    /// stored.
    /// </summary>
    public CSPaymentData SavePayment(string PaymentId, string ItemId, string txid)
    {
        if (string.IsNullOrEmpty(PaymentId) || string.IsNullOrEmpty(ItemId))
        {
            return null;
        }

        ArrayList AllData = GetAllPaymentData();
        CSPaymentData data = new CSPaymentData();
        data.transactionIdentifier = PaymentId;
        data.productIdentifier = ItemId;
        data.uid = CSDataCenter.m_PKRoleInfo.GetUID();
        data.txid = txid;
        AllData.Add(data);
        if (CSIAPManager.s_IsSavePayment)
        {
            string Result = SavePayment(AllData);
            Log("儲存訂單資料\n PaymentId:" + data.transactionIdentifier + "\n ItemId:" + data.productIdentifier + "\n uid:" + data.uid + "\n txid:" + data.txid + "\n 結果:" + Result);
        }
        return data;
    }

    /// <summary>
    /// Removes every entry with a matching transaction id, duplicates included, and keeps all
    /// others, including entries of other uids. It returns early when nothing is stored.
    /// </summary>
    public void ClearPayment(string transactionIdentifier)
    {
        if (string.IsNullOrEmpty(transactionIdentifier))
        {
            return;
        }

        if (string.IsNullOrEmpty(PlayerPrefs.GetString(s_DmmProductData)))
        {
            return;
        }
        ArrayList AllData = GetAllPaymentData();
        ArrayList SaveData = new ArrayList();
        foreach (CSPaymentData data in AllData)
        {
            if (data.transactionIdentifier != transactionIdentifier)
            {
                SaveData.Add(data);
            }
        }
        if (CSIAPManager.s_IsSavePayment)
        {
            string Result = SavePayment(SaveData);
            Log("清除訂單資料:\n" + transactionIdentifier + "\n 結果" + Result);
        }
    }
}

public class CSPaymentData
{
    public string productIdentifier;
    public string transactionIdentifier;
    public string uid;
    public string txid;
}
