/*
 * Shows the change between two attribute values as a colored arrow with its magnitude. It hides
 * itself when the value is unchanged and can place itself after a label.
 */
using UnityEngine;

public class CSUIAttributeChangeItem : MonoBehaviour
{
	public UISprite m_Arrow;
    public UILabel  m_Value;
    private float m_TextDelta = 15f;

    public void SetValue(int beforeValue, int afterValue, UILabel lefttext = null)
    {
        // For example, 120 to 100 gives -20: blue arrow, text "20".
        int _valueChange = (afterValue - beforeValue);

        if (_valueChange > 0)
        {
            gameObject.SetActive(true);
			CSCommonFunctionScript.SetSprite(m_Arrow, "arrow-red");
            m_Value.color = Color.red;
            m_Value.text = _valueChange.ToString();
        }
        else if (_valueChange < 0)
        {
            gameObject.SetActive(true);
            CSCommonFunctionScript.SetSprite(m_Arrow, "arrow-blue");
            m_Value.color = Color.blue;
            m_Value.text = (-_valueChange).ToString();
        }
        else
        {
            gameObject.SetActive(false);        
        }

        if (lefttext != null)
        {
            // Places the item 15 units right of the end of the label's printed text, keeping y and
            // z.
            transform.localPosition = new Vector3(lefttext.transform.localPosition.x + lefttext.printedSize.x + m_TextDelta,
                transform.localPosition.y, transform.localPosition.z);
        }
    }
}
