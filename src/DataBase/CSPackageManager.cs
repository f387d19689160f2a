/*
 * Keeps a list of sent packets by index, so each can be dropped when a reply carrying that index
 * under "S_id" arrives. Both static methods do nothing until a manager has run Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CSPackageManager : MonoBehaviour {

	private static CSPackageManager instance
	{
		get; 
		set;
	}

	private void Awake()
	{
		instance = this;
	}

	public static void AddData(int Index, string method, string data)
	{
		if (instance == null)
			return;

		PackageData package = new PackageData();
		package.id = Index;
		package.method = method;
		package.data = data;
		instance.m_SaveSendData.Add(package);
	}

	public static void RemoveData(Hashtable Param)
	{
		if (instance == null)
			return;

		string key = "S_id";
		if (!Param.ContainsKey(key))
			return;

		// int.Parse throws if the S_id value is not an integer. Only the first match is removed,
		// and returning right after Remove keeps the loop from advancing over the changed list,
		// which would throw.
		var Index = int.Parse(Param[key].ToString());
		foreach (var Data in instance.m_SaveSendData)
		{
			if (Data.id == Index)
			{
				instance.m_SaveSendData.Remove(Data);
				return;
			}
		}
	}

	private class PackageData
	{
		public int id;
		public string method;
		public string data;
	}

	#region Data

	// 保存送出的所有封包
	private List<PackageData> m_SaveSendData = new List<PackageData>();
	#endregion
}
