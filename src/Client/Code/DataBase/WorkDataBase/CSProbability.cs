/// <summary>
/// Plain holder for three settable integer properties: Attack, Dodge and Defense.
/// </summary>
public class CSProbability
{
	public int Attack { get; set; }
	public int Dodge { get; set; }
	public int Defense { get; set; }
}
