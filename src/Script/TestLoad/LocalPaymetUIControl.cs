/*
 * Switches a payment screen among three panels, TRUE_, DTAC_ and AIS_, with Start showing TRUE_
 * first.
 */
using UnityEngine;

public class LocalPaymetUIControl : MonoBehaviour {

    public GameObject AIS_;
    public GameObject DTAC_;
    public GameObject TRUE_;
    public GameObject SMSConfirm;
    public GameObject MolConfirm;
    public UILabel PriceSMS;
    public UILabel GemsSMS;
    // Use this for initialization
    void Start () {
        TRUE_.SetActive(true);
        DTAC_.SetActive(false);
        AIS_.SetActive(false);
    }
    /// <summary>
    /// Only SMSConfirm is hidden; the panel chosen last stays as it was.
    /// </summary>
    public void Close()
    {
        SMSConfirm.SetActive(false);
    }
    /// <summary>
    /// Each Open method sets all three panels, so only its own stays visible whatever was shown
    /// before.
    /// </summary>
    public void OpenTrue()
    {
        TRUE_.SetActive(true);
        DTAC_.SetActive(false);
        AIS_.SetActive(false);
    }
    public void OpenDtac()
    {
        TRUE_.SetActive(false);
        DTAC_.SetActive(true);
        AIS_.SetActive(false);
    }
    public void OpenAIS()
    {
        TRUE_.SetActive(false);
        DTAC_.SetActive(false);
        AIS_.SetActive(true);
    }
    // Update is called once per frame
    void Update () {
	
	}
}
