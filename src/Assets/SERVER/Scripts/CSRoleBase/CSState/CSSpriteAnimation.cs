/*
 * Scrolls a horizontal sprite strip. A coroutine started in Start advances m_OffsetX by 0.2 at an
 * interval that shrinks as the actor's MoveSpeed grows. Update applies that offset every frame to
 * a Renderer material and/or a UITexture, each showing a slice 0.2 of the texture wide.
 */
using UnityEngine;
using System.Collections;

public class CSSpriteAnimation : MonoBehaviour
{
    public CSActor m_Actor;
    /// <summary>
    /// Base step interval in seconds before dividing by MoveSpeed; with MoveSpeed 1.5 a step lasts
    /// 0.1 s.
    /// </summary>
    private float m_Speed = 0.15f;

    // 左右偏移量
    private float m_OffsetX = 0.0f;
    private Vector2 m_Offset;

    private int RunCoroutine = 0;

    [SerializeField]
    private UITexture m_UITexture;

    // Use this for initialization
    void Start ()
    {
        StartCoroutine (Run());
    }

    // Update is called once per frame
    void Update () 
    {
        // 若含有Renderer(計畫改用Texture，但資源又沒更新)
        if( GetComponent<Renderer>() != null )
        {
            m_Offset = new Vector2( m_OffsetX, 0 );
            GetComponent<Renderer>().material.SetTextureScale( "_MainTex", new Vector2( 0.2f, 1 ) );
            GetComponent<Renderer>().material.SetTextureOffset( "_MainTex", m_Offset );
        }

        if( m_UITexture != null )
        {
            m_UITexture.uvRect = new Rect( m_OffsetX, 0, 0.2f, 1 );
        }
    }

    IEnumerator Run()
    {
        for( int i = 0 ; i <= 3 ; i++ )
        {
            m_OffsetX += 0.2f;
            if( m_OffsetX >= 1 )
            {
                m_OffsetX = 0;
            }
            // Resetting i stops the loop from ever ending, so the coroutine runs until the
            // GameObject is deactivated or destroyed.
            if(i == 3)
            {
                i = 0;
            }

            yield return new WaitForSeconds( m_Speed / m_Actor.MoveSpeed );
        }
    }

    /// <summary>
    /// Swaps the texture on whichever of the two targets is present, while the offset animation
    /// keeps running.
    /// </summary>
    public void ChangeTexture( Texture2D texture )
    {
        if( GetComponent<Renderer>() != null )
        {
            GetComponent<Renderer>().material.mainTexture = texture;
        }
        
        if( m_UITexture != null )
        {
             m_UITexture.mainTexture = texture;
        }
    }
}
