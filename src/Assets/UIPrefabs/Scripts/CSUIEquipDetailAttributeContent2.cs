/*
 * Holds the name and value labels of one derived-stat row.
 */
using UnityEngine;

public class CSUIEquipDetailAttributeContent2 : MonoBehaviour
{

    public UILabel m_PropertyName;
    public UILabel m_PropertyValue;


}
