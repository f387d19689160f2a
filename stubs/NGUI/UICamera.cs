// Stand-in for NGUI (UICamera): the UI's event camera; its statics hold what the input sets.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static readonly List<UICamera> sList = new List<UICamera>();

    public static Camera currentCamera;
    public static GameObject hoveredObject;
    public static int touchCount;

    // The camera of the first enabled UICamera.
    public static Camera mainCamera
    {
        get { return sList.Count > 0 ? sList[0].GetComponent<Camera>() : null; }
    }

    void OnEnable()
    {
        sList.Add(this);
    }

    // The camera that takes this frame's input.
    void Update()
    {
        currentCamera = GetComponent<Camera>();
    }

    void OnDisable()
    {
        sList.Remove(this);
    }
}
