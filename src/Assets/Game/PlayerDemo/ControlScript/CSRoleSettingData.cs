/*
 * Loads per-role display settings from the "role_setting" text table on the first GetRoleDataByID
 * call and keeps them in a dictionary keyed by role ID. Each row needs at least 16 fields; an
 * optional 17th sets the talk standby time.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class CSRoleSettingData {

	private void LoadStringTable()
	{
		string url = CSDatabase.instance.LoadTextData("role_setting","UrlFile",true);
		CSDatabase.instance.ParseTextData(url, fields => {
			// Colour fields are 0–255 and divided by 255; for example, 255,128,0 becomes (1, about
			// 0.502, 0). Floats parse with invariant culture, while ints use the current culture.
			CSRoleData data = new CSRoleData{
				m_RoleID = fields[0],
				m_RoleSize = new Vector2(int.Parse(fields[1]),int.Parse(fields[2])),
				m_RoleColor = new Color(float.Parse(fields[3], CultureInfo.InvariantCulture)/255,float.Parse(fields[4], CultureInfo.InvariantCulture)/255,float.Parse(fields[5], CultureInfo.InvariantCulture)/255),
				m_FaceDir = int.Parse(fields[6]),
				m_OffsetPos = new Vector2(int.Parse(fields[7]),int.Parse(fields[8])),
				m_FaceOffset = new Vector2(float.Parse(fields[9], CultureInfo.InvariantCulture),float.Parse(fields[10], CultureInfo.InvariantCulture)),
				m_FaceDefault = fields[11],
				m_FaceSize = new Vector2(int.Parse(fields[12]),int.Parse(fields[13])),
				m_RoleSelectSize = new Vector2(int.Parse(fields[14]),int.Parse(fields[15]))
			};
			if(fields.Length>16){
				data.m_TalkStandbyTime = float.Parse(fields[16], CultureInfo.InvariantCulture);
			}
			// Dictionary.Add throws if two rows share a role ID.
			m_RoleSettingData.Add(data.m_RoleID,data);
		});
	}

	static public CSRoleData GetRoleDataByID(string RoleID)
	{
		// Creating and loading the table happens once; later calls reuse s_instance.
		if(s_instance==null){
			s_instance = new CSRoleSettingData();
			s_instance.LoadStringTable();
		}
		if(s_instance.m_RoleSettingData.ContainsKey(RoleID)){
			return s_instance.m_RoleSettingData[RoleID];
		}
		// An unknown role ID returns null rather than throwing.
		return null;
	}



	private Dictionary<string,CSRoleData> m_RoleSettingData = new Dictionary<string,CSRoleData>();
	public class CSRoleData
	{
		public string m_RoleID;
		public Vector2 m_RoleSize;
		public Color m_RoleColor;
		public int m_FaceDir;
		public Vector2 m_OffsetPos;
		public Vector2 m_FaceOffset;
		public string m_FaceDefault;
		public Vector2 m_FaceSize;
		public Vector2 m_RoleSelectSize;
		/// <summary>
		/// Rows with only 16 fields keep this 10 s default.
		/// </summary>
		public float m_TalkStandbyTime = 10;
	}

	static public CSRoleSettingData s_instance;
}
