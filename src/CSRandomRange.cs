/// <summary>
/// Holds a pair of integer bounds, a maximum and a minimum.
/// </summary>
public class CSRandomRange
{
    public int m_Max;

    public int m_Min;
}
