/*
 * Plain data holder that pairs an ID with a model string.
 */
using UnityEngine;

public class CSModuleFace {

	public string m_ID;
	public string m_Model;
	
}
