/*
 * Plain holder for a scene name and a UI name.
 */
using UnityEngine;

public class CSTutorialScene
{
    public string m_Scene;
    public string m_UI;
}
