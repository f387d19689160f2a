/*
 * Fills a scroll view with part-selection buttons for the character editor when it starts.
 * CreateButton first builds one label for each asset in the editor array that matches _Type. It
 * then instantiates the button prefab once per label and gives each its label, index and type
 * through CSEquipButton.Init.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSEquipPanel : MonoBehaviour
{
    public CharEditor _CE;                      // Character Editer
    public GameObject _ScrollView;              // Button Container
    public GameObject _EquipButton;             // 部件选择按钮Prefab
    public Part_Type _Type;                     // 部件类型

    void Start()
    {
        CreateButton();
    }

    public void CreateButton()
    {
        List<string> ass = new List<string>();
        int len = 0;
        // Types other than the four listed leave len at 0, so no buttons are made.
        switch (_Type)
        {
            case Part_Type.Head:        // 臉部素材
                len = _CE._HeadArray.Length;
                for (int i = 0; i < len; ++i)
                {
                    // Face labels are numbered from 4, so index 0 is shown as 4.
                    ass.Add("臉部" + (i + 4).ToString() + "C");
                }
                break;
            
            case Part_Type.Hair:        // 髮型素材
                len = _CE._HairArray.Length;
                for (int i = 0; i < len; ++i)
                {
                    ass.Add("髮型" + i.ToString());
                }
                break;
            
            case Part_Type.Cloths:      // 衣服素材
                len = _CE._BodyArray.Length;
                for (int i = 0; i < len; ++i)
                {
                    ass.Add(_CE._BodyArray[i].name+ i.ToString());
                }
                break;

            case Part_Type.Shoes:       // 鞋子素材
                len = _CE._ShoesArray.Length;
                for (int i = 0; i < len; ++i)
                {
                    ass.Add(_CE._ShoesArray[i].name+ i.ToString());
                }
                break;
        }

        for (int i = 0; i < len; ++i)
        {
            GameObject btn = (GameObject)Instantiate(_EquipButton);
            btn.transform.parent = _ScrollView.transform;
            btn.transform.localScale = new Vector3(1f, 1f, 1f);
            // Buttons stack downward 40 units apart from y 60: index 0 sits at 60, 1 at 20 and 2
            // at -20.
            btn.transform.localPosition = new Vector3(0f, 60 - i * 40, 0f);
            btn.GetComponent<CSEquipButton>().Init(ass[i], i, _Type);
        }
    }
}
