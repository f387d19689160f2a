// Activity types: ids of the ActivityType table and the "type" of the activity packets.
// The rank types are the bases CSDatabase.OriginalTypeToType maps their ranges to (500/1000 carry flags, 600 an item count).
public enum ActivityType
{
    None = 0,
    IAP_One = 1,
    IAP_Acc = 2,
    IAP_Item = 3,
    TimeSign = 4,
    NormalCoinDouble = 5,
    NormalItemDouble = 6,
    EliteItemDouble = 7,
    LotteryChoice = 8,
    Assassin = 9,
    DailyMission_Randoom = 10,
    Rank_ExchangeMany = 400,
    Rank_ExchangeOne = 500,
    Rank_Acc = 600,
    Rank_ManyExchangeMany = 900,
    Rank_ManyExchangeOne = 1000,
}
