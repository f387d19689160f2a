/*
 * Fires direction callbacks from NGUI drag events at most once per press.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSOnDrag : MonoBehaviour {
	

	private bool isTouch;
	[SerializeField]
	private float m_MovePos = 1;
	public List<EventDelegate> m_Do_Right;
	public List<EventDelegate> m_Do_Left;
	public List<EventDelegate> m_Do_Up;
	public List<EventDelegate> m_Do_Down;
	
	/// <summary>
	/// Only the first drag event after a press is tested, and isTouch is set even if no list ran. X
	/// and Y are checked separately, so both can fire. With m_MovePos 1, a delta of (3, -2) runs
	/// Right and Down.
	/// </summary>
	void OnDrag(Vector2 delta)
	{
		if(!isTouch)
		{
            if(delta.x > m_MovePos )
            {
                EventDelegate.Execute(m_Do_Right);
            }
            
            else if(delta.x < -m_MovePos )
            {
                EventDelegate.Execute(m_Do_Left);
            }

            if(delta.y > m_MovePos )
            {
                EventDelegate.Execute(m_Do_Up);
            }
            
            else if(delta.y < -m_MovePos )
            {
                EventDelegate.Execute(m_Do_Down);
            }

            isTouch = true;
		}
    }
    
    void OnPress( bool ispressing )
    {
        if( !ispressing )
        {
            isTouch = false;
        }
    }
}
