/*
 * Holds a range sprite and two untyped ArrayList data collections.
 */
using UnityEngine;
using System.Collections;

public class CSMap : MonoBehaviour
{
    public UISprite m_MoveRange;
    public ArrayList m_PosData=new ArrayList(); 
    public ArrayList m_CloudData=new ArrayList(); 
}
