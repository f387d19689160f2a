// Stand-in for NGUI (UIEventTrigger): runs its handlers on the press and the release the input sends, as a view
// wires a control that acts while it is held.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();

    // Sent by the input, or by a test, as gameObject.SendMessage("OnPress", pressed).
    void OnPress(bool pressed)
    {
        EventDelegate.Execute(pressed ? onPress : onRelease);
    }
}
