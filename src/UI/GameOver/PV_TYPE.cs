// Result sent by ReportPvEResultC2S (0 lose, 1 win, as CSInterfaceGame sends them).
public enum PV_TYPE
{
    LEAVE = 2,
}
