/// <summary>
/// Parses mail list packets into MailData entries and gathers them in a static list that spans
/// packets. The whole list goes to onRespond once a packet reports a size of 0 or leaves the size
/// out. Each entry's fields are optional, with a warning for each missing key. Attachments come
/// from "annex", and a pvp value may come from "content_parm".
/// </summary>
public class GetMailS2C: CSCommunication.Receiver {
    /// <summary>
    /// Other code that reads this field between packets sees a partial list until a packet with
    /// size 0 arrives.
    /// </summary>
    public static System.Collections.Generic.List<CSRespondData.MailData> s_mailData = new System.Collections.Generic.List<CSRespondData.MailData>();
    
    public static event System.Action<int, System.Collections.Generic.List<CSRespondData.MailData>> onRespond;
    
    public override void Parse(System.Collections.Hashtable param) {
        const string resultKey = "res";
        if(!param.ContainsKey(resultKey))
        {
            UnityEngine.Debug.LogWarning("packet key: " + resultKey + " is not exist!");
            if(GetMailS2C.onRespond != null)
                GetMailS2C.onRespond(-1, null);
            return;
        }
        int errorCode = int.Parse(param[resultKey].ToString());

        // The size is read before the list but only checked after all entries are added. A missing
        // size counts as 0.
        int size = 0;
        const string sizeKey = "size";
        if(!param.ContainsKey(sizeKey))
            UnityEngine.Debug.LogWarning("packet key: " + sizeKey + " is not exist!");
        else
            size = int.Parse(param[sizeKey].ToString());
        
        const string listKey = "list";
        if(param.ContainsKey(listKey))
        {
            var mails = param[listKey] as System.Collections.ArrayList;
            foreach(System.Collections.Hashtable ht in mails)
            {
                CSRespondData.MailData mail = new CSRespondData.MailData();

                const string serialKey = "serial";
                if(ht.ContainsKey(serialKey))
                    mail.serial = long.Parse(ht[serialKey].ToString());
                else
                    UnityEngine.Debug.LogWarning("packet key: " + serialKey + " is not exist!");

                const string sendTimeKey = "sendTime";
                if(ht.ContainsKey(sendTimeKey))
                    mail.send_time = long.Parse(ht[sendTimeKey].ToString()) / 1000;
                else
                    UnityEngine.Debug.LogWarning("packet key: " + sendTimeKey + " is not exist!");

                const string senderKey = "sender";
                if(ht.ContainsKey(senderKey))
                    mail.sender = ht[senderKey].ToString();
                else
                    UnityEngine.Debug.LogWarning("packet key: " + senderKey + " is not exist!");

                const string titleKey = "title";
                if(ht.ContainsKey(titleKey))
                    mail.title = ht[titleKey].ToString();
                else
                    UnityEngine.Debug.LogWarning("packet key: " + titleKey + " is not exist!");

                const string contentKey = "content";
                if(ht.ContainsKey(contentKey))
                    mail.content = ht[contentKey].ToString();
                else
                    UnityEngine.Debug.LogWarning("packet key: " + contentKey + " is not exist!");

                const string annexKey = "annex";
                if(ht.ContainsKey(annexKey))
                {
                    // Each attachment must carry id and amount, and amount is parsed as an int.
                    foreach(System.Collections.Hashtable item in ht[annexKey] as System.Collections.ArrayList)
                    {
                        CSRespondData.MailItemData m = new CSRespondData.MailItemData();
                        m.id =  item["id"].ToString();
                        m.amount = int.Parse(item["amount"].ToString());

                        mail.annex.Add(m);
                    }
                }
                else
                    UnityEngine.Debug.LogWarning("packet key: " + annexKey + " is not exist!");

                const string readFlagKey = "read_flag";
                if(ht.ContainsKey(readFlagKey))
                    mail.read_flag = int.Parse(ht[readFlagKey].ToString());
                else
                    UnityEngine.Debug.LogWarning("packet key: " + readFlagKey + " is not exist!");
                
                const string expiryTimeKey = "expiryTime";
                if(ht.ContainsKey(expiryTimeKey))
                    mail.expiry_time = long.Parse(ht[expiryTimeKey].ToString()) / 1000;
                else
                    UnityEngine.Debug.LogWarning("packet key: " + expiryTimeKey + " is not exist!");

                const string argsKey = "content_parm";
                // This block is skipped when the key is missing or its value prints as an empty
                // string. Otherwise the value is used as a list whose first element selects how
                // the rest is read.
                if(ht.ContainsKey(argsKey) && ht[argsKey].ToString() != string.Empty)
                {
                    System.Collections.ArrayList args = ht[argsKey] as System.Collections.ArrayList;
                    if(args.Count > 0)
                    {
                        int argType = int.Parse(args[0].ToString());
                        // Only type 0 is read, taking args[1] as pvp. For content_parm [0, 25],
                        // pvp becomes 25; any other type leaves pvp at its default.
                        switch(argType)
                        {
                            case 0:   //可解析类型
                            {
                                mail.pvp = int.Parse(args[1].ToString());
                                break;
                            }
                        }
                    }
                }

                s_mailData.Add(mail);
            }
        }
        else
            UnityEngine.Debug.LogWarning("packet key: " + listKey + " is not exist!");
        
        // A nonzero size keeps the entries in s_mailData for later packets, and no handler runs.
        if(size == 0)
        {
            if(GetMailS2C.onRespond != null)
                GetMailS2C.onRespond(errorCode, s_mailData);

            // This uses a fresh list rather than Clear, so the list passed to handlers is not
            // emptied under them.
            s_mailData = new System.Collections.Generic.List<CSRespondData.MailData>();
        }
    }
}
