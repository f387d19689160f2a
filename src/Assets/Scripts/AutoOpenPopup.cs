using UnityEngine;

/// <summary>
/// On Awake, clones the WebView template under the same parent and activates the copy, leaving the
/// template itself unchanged.
/// </summary>
public class AutoOpenPopup : MonoBehaviour {

    public GameObject WebView;

    void Awake()
    {
        GameObject A;
        A = Instantiate(WebView) as GameObject;

        A.transform.parent = WebView.transform.parent;
        A.SetActive(true);
    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
