/*
 * Uses FindPlayerS2C's parser but raises RandomPlayerS2C's own onRespond, so the two events stay
 * separate.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class RandomPlayerS2C : CSCommunication.Receiver
{
    public static event Action<int, List<CSRespondData.FriendData>> onRespond;

    // 隨機推薦的玩家: the same list as FindPlayerS2C's
    public override void Parse(Hashtable param)
    {
        new FindPlayerS2C().ParsePlayers(param, onRespond);
    }
}
