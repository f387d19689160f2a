// State of a lottery's free draw.
public enum LotteryState
{
    Free,
    InCD,
    NoFree,
}
