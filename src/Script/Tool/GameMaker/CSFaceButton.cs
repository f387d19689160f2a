/*
 * One entry in an editor list. Init sets its type, index and label and shows it, and SelectFace
 * forwards the choice to CharEditor: by index for the two face types, by name for character
 * actions.
 */
using UnityEngine;


public class CSFaceButton : MonoBehaviour 
{
	public CharEditor _CE;
	public UILabel _Label;
	public Anima_Type _Type;
	int _Index = 0;
	string _Name;
	string[] _Face = new string[6]{"正常", "喜歡", "開心", "傷心", "憤怒", "其他"};
	string[] _Effect = new string[7]{"正常", "陰沉", "害羞", "十字繃", "注意", "青筋", "其他"};


	// Use this for initialization
	void Start () 
	{

	}

	public void SelectFace()
	{
		switch(_Type)
		{
		case Anima_Type.FaceNormal:
			_CE.ChangeFaceAnimation(_Index, _Type);
			break;
		case Anima_Type.FaceEffect:
			_CE.ChangeFaceAnimation(_Index, _Type);
			break;
		case Anima_Type.CharAction:
			_CE.ChangeActionAnimation(_Name);
			break;
		}
	}

	public void Init(string _name, int ind, Anima_Type _type)
	{
		_Type = _type;
		_Index = ind;
		_Name = _name;
		_Label.text = _Name;
		this.gameObject.SetActive(true);

	}

}
