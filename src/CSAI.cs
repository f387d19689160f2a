// One row of the AIBehavior table (read by CSReadAIBehavior): how an AI-driven fighter picks its commands (CSAICommand).
public class CSAI
{
    public string m_ID;
    public string m_Type;
    // Seconds between two choices while idle.
    public float m_Frequency_Idle;
    // Seconds a block is held (picked between m_Min and m_Max).
    public CSRandomRange m_Continued_Defense;
    // The punch combinations (CSDatabase.FISTTYPE, 0 = none) and their weights.
    public CSCombinationCommand[] m_Combination = new CSCombinationCommand[3];
    // Weights of attack/dodge/block: on its own, and answering an attack of the opponent.
    public CSProbability m_Probability_Normal = new CSProbability();
    public CSProbability m_Probability_Passive = new CSProbability();
    // Seconds between two looks at the opponent.
    public float m_Frequency_Detect;
}
