/*
 * Holds one friend's display name and ID.
 */
using UnityEngine;

public class CSFacebookFriend
{
	public string name;
	public string id;
}
