/*
 * Receives animation event names; every handler is empty, so the events arrive and do nothing.
 */
using UnityEngine;


public class CSAnimationEvent : MonoBehaviour
{
	void OnStart()
	{

	}

	void OnHit(string _EffectObj)
	{
		
	}
	
	void OnFinish(string _state)
	{
		
	}
	
	void OnEnter()
	{
		
	}


	void OnEffectObj( string _EffectObj )
	{

	}
	
	void OnEffectAudio(string _EffectAudio)
	{

	}
	
	void OnRoleAudio(string _RoleAudio)
	{

	}
	
}
