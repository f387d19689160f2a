using UnityEngine;
using System.Reflection;
using System.Collections;

/// <summary>
/// score ： 陣列儲存每個星級積分路線, score[3] = { 1000, 1000, 2000 }, max{100*3}
/// rate : 陣列儲存每個星級隨機積分, rate[3] = { 80, 90, 80 }, max{100*3} 
/// isWin : 是否勝利, 
/// dodgeRate ： 閃避率 int
/// hitRate ： 命中率 int
/// down ： 倒地 int
/// knockedDown ： 被打倒地 int
/// faint : 昏倒
///  progress ： 昏倒時間(0~)秒
///  rate ：出現機率 加總1 等於100% 端遊戲記得加亂數判斷機率，送最後資訊， 昏倒時間 出現機率  ＜／亂數值＞
///  dizzy : 量眩
///    progress ： 昏倒時間(0~)秒
///    rate ：出現機率 加總1 等於100% 端遊戲記得加亂數判斷機率，送最後資訊， 量眩時間 出現機率  ＜／亂數值＞
/// total_star ： 獲取星級數量
/// total_hurt ： 造成傷害
/// total_time ：戰鬥時間 秒
/// max_one_hit : 最大招連
/// </summary>
 
public class reportAssassinChapterC2S : CSCommunication.Sender
{
    /// <summary>
    /// If pseudo is null, will send request to server!
    /// Otherwise, it will call function to simulate receive process!
    /// </summary>
    /// <param name="pseudo"></param>
    public static void Send(ArrayList score, ArrayList rate, bool isWin, int dodgeRate, int hitRate, int down, int knockedDown, int faint, int dizzy, int total_star, int total_hurt, int total_time, int max_one_hit,Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            // score and rate are sent as given, one entry per star as described above, e.g. score
            // {1000, 1000, 2000}. faint and dizzy go out as single ints.
            param.Add("score", score);
            param.Add("rate", rate);
            param.Add("isWin", isWin);
            param.Add("dodgeRate", dodgeRate);
            param.Add("hitRate", hitRate);
            param.Add("down", down);
            param.Add("knockedDown", knockedDown);
            param.Add("faint", faint);
            param.Add("dizzy", dizzy);
            param.Add("total_star", total_star);
            param.Add("total_hurt", total_hurt);
            param.Add("total_time", total_time);
            param.Add("max_one_hit", max_one_hit);
            CSCommunication.SendPacket(MethodInfo.GetCurrentMethod().DeclaringType.Name, param);
        }
        else
        {
            // In pseudo mode none of the stats are sent or used. The table is parsed as a chapter
            // report reply.
            new reportAssassinChapterS2C().Parse(pseudo);
        }
    }
}
