/*
 * Two plain holders pairing a state ID with either a parameter table or a direction.
 */
using System.Collections;

[System.Serializable]
public class CSActionListData
{
	public int									m_StateID;
	public Hashtable							m_Parameter;
}

public class CSActionData
{
	public int									m_StateID;
	public DIRECTION_TYPE						m_Direction;

}
