// Stand-in for NGUI (UIRect): the base of widgets and panels.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}
