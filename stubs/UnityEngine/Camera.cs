// Stand-in for the Unity engine (UnityEngine): Camera. Nothing is rendered; the camera keeps its settings and does the perspective maths between screen and world.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// ScreenToViewportPoint maps a screen point into the camera's rect, ScreenToWorldPoint scales
    /// that by the field-of-view frustum at depth z and applies the transform, and ScreenPointToRay
    /// starts at the near plane.
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public int cullingMask { get; set; } = -1;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture { get; set; }

        // The first enabled camera tagged MainCamera; none, null.
        public static Camera main
        {
            get
            {
                foreach (Object o in Host.FindObjects(typeof(Camera), false, false))
                {
                    Camera c = (Camera)o;
                    if (c.enabled && c.gameObject.tag == "MainCamera")
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public void CopyFrom(Camera other)
        {
            fieldOfView = other.fieldOfView;
            nearClipPlane = other.nearClipPlane;
            cullingMask = other.cullingMask;
            rect = other.rect;
            targetTexture = other.targetTexture;
            transform.position = other.transform.position;
            transform.rotation = other.transform.rotation;
        }

        float PixelWidth { get { return Screen.width * rect.width; } }
        float PixelHeight { get { return Screen.height * rect.height; } }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3((position.x - Screen.width * rect.x) / PixelWidth, (position.y - Screen.height * rect.y) / PixelHeight, position.z);
        }

        // position.z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 v = ScreenToViewportPoint(position);
            float halfHeight = position.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
            float halfWidth = halfHeight * PixelWidth / PixelHeight;
            Vector3 local = new Vector3((v.x * 2f - 1f) * halfWidth, (v.y * 2f - 1f) * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(near, near - transform.position);
        }
    }
}
