/*
 * Plain data for one entry in a ranking list for a player's role.
 */
using UnityEngine;

public class CSAssassin_RankData  
{
	public int						m_Index;				//排名
	public int						m_RoleRank;				//段位
	public float					m_RankValue;				//ELO
	public string					m_UserUID;
	public string					m_RoleName;					//角色名稱


}
