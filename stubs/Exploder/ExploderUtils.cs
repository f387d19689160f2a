// Stand-in for the Exploder plug-in (Exploder.ExploderUtils): activation and the centre of an object's renderers.
using UnityEngine;

namespace Exploder
{
    public class ExploderUtils
    {
        public static void SetActive(GameObject obj, bool status)
        {
            obj.SetActive(status);
        }

        // Meshes have no bounds here, so the centre is the mean position of the renderers (the object's own position without any).
        public static Vector3 GetCentroid(GameObject obj)
        {
            Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();
            if (renderers.Length == 0)
            {
                return obj.transform.position;
            }
            Vector3 sum = Vector3.zero;
            foreach (Renderer renderer in renderers)
            {
                sum += renderer.transform.position;
            }
            return sum / renderers.Length;
        }
    }
}
