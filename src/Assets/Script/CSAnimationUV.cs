/*
 * Scrolls a UITexture's UV rectangle along u, v or both to animate it.
 */
using UnityEngine;

public class CSAnimationUV : MonoBehaviour 
{
	public float scrollSpeed = 0.5F;
	public UITexture m_Texture;

	public bool u;
	public bool v;
	float offset;


	public void Show()
	{
		offset = 0;
		gameObject.SetActive( true );

	}

	public void Hide()
	{
		gameObject.SetActive( false );
	}

	/// <summary>
	/// The offset is kept in [0, 1) by modulo, so speed 0.5 wraps every 2 seconds. Width and height
	/// are kept, and with neither flag set nothing changes.
	/// </summary>
	void FixedUpdate () 
	{
		offset += Time.deltaTime * scrollSpeed;
		offset %= 1f;

		if( u && v ){
			m_Texture.uvRect = new Rect (offset, offset, m_Texture.uvRect.width, m_Texture.uvRect.height);
		}else if( u ){
			m_Texture.uvRect = new Rect (offset, 0, m_Texture.uvRect.width, m_Texture.uvRect.height);
		}else if( v ){
			m_Texture.uvRect = new Rect (0, offset, m_Texture.uvRect.width, m_Texture.uvRect.height);
		}
	}
}
