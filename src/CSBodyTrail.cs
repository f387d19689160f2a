/*
 * Drives a body-trail effect from animation: while the game state is GAMEING, each Update copies
 * the Animator's "BodyTrail" float into the alpha of the trail material's _TintColor, and
 * OnEnableBodyTrail shows or hides the trail object.
 */
using UnityEngine;

public class CSBodyTrail : MonoBehaviour {
    public Animator m_Animator;
    public GameObject bodyTrail;
    public float color_a;




    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (CSGameManager.s_GameState == GAMESTATE.GAMEING)
        {
            Color color = bodyTrail.GetComponent<Renderer>().material.GetColor("_TintColor");
            color_a = m_Animator.GetFloat("BodyTrail");
            // Only alpha changes; red, green and blue keep the material's current values.
            color = new Color(color.r, color.g, color.b, color_a);
            bodyTrail.GetComponent<Renderer>().material.SetColor("_TintColor", color);
        }
	}

    public void OnEnableBodyTrail(bool enable)
    {
        bodyTrail.SetActive(enable);
    }
}
