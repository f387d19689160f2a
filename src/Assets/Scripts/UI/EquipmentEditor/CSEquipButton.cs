/*
 * Holds one part choice for the character editor: Init stores the index and part type, shows the
 * name on the label and activates the button, and SelectEquip passes that index and type to
 * SwitchPart.
 */
using UnityEngine;

public class CSEquipButton : MonoBehaviour {
    
    public CharEditor _CE;                      // Character Editer
    public UILabel _Label;                      // Text
    public Part_Type _Type;                     // Type

    private int _Index;                         // Asset Index
    private string _Name;                       // Asset Name
    
    void Start()
    {
    }

    public void SelectEquip()
    {
        _CE.SwitchPart(_Index, _Type);
    }

    public void Init(string _name, int ind, Part_Type _type)
    {
        _Type = _type;
        _Index = ind;
        _Name = _name;
        _Label.text = _Name;
        this.gameObject.SetActive(true);
    }
}
