/*
 * Holds separate first-name and last-name lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSNickname
{
	public List<string> m_FirstName = new List<string>();
	public List<string> m_LastName = new List<string>();
}
