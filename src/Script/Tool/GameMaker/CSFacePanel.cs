/*
 * Fills a scroll view with buttons for one animation type. Start picks the fixed name list for
 * _Type, then CreateFaceButton clones _FaceButton once per name and calls Init with the name and
 * its index.
 */
using UnityEngine;


public class CSFacePanel : MonoBehaviour 
{

	public string[]	             _AllMotion;
	public GameObject			_ScrollView;
	public GameObject			_FaceButton;
	public Anima_Type			_Type;

	// Use this for initialization
	void Start () 
	{
		string[] faceNormal = new string[13]{"base_stand", "base_like", "base_happy", "base_sad", "base_angry",
												"SP01", "SP02", "SP03", "SP04", "SP05", "SP06", "SP07", "SP08"};
		string[] faceEffect = new string[6]{"BFB","BFA","CFA","TFA","AFA","WFA"};

		string[] charAction = new string[9]{"LIke" ,"Stab", "Slap", "Happy", "Faint", "Scare", "Please", "Yeah", "jump"};

		// Only the three listed types replace _AllMotion; any other type keeps the array set in
		// the inspector.
		switch(_Type)
		{
		case Anima_Type.FaceNormal:
			_AllMotion = faceNormal;
			break;
		case Anima_Type.FaceEffect:
			_AllMotion = faceEffect;
			break;
		case Anima_Type.CharAction:
			_AllMotion = charAction;
			break;
		}
		CreateFaceButton();
	}


	public void CreateFaceButton()
	{
		for(int i = 0; i<_AllMotion.Length; i++)
		{
			GameObject Clone = (GameObject)Instantiate(_FaceButton);
			
			Clone.transform.parent = _ScrollView.transform;
			Clone.transform.localScale = new Vector3(1f,1f,1f);
			// Stacks buttons downward 40 units apart starting at y 60, e.g. the fourth button (i =
			// 3) sits at y -60.
			Clone.transform.localPosition = new Vector3(0, 60-(i*40), 0);
			
		    Clone.GetComponent<CSFaceButton>().Init( _AllMotion[i], i, _Type);

		}
	}



}
