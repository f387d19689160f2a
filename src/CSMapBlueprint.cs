/*
 * Panel that shows itself through Show and hides itself through Click_Close by toggling its game
 * object.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSMapBlueprint : MonoBehaviour 
{
    public GameObject m_ScrollView;

    private List<CSDatabase.RewardInfo> m_Info;

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Click_Close()
    {
        this.gameObject.SetActive(false);
    }
}
