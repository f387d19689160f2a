// Stand-in for the Unity engine (UnityEngine): Collider, BoxCollider and Rigidbody. No physics; they keep their settings.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
    }
}
