// Stand-in for the Exploder plug-in (Exploder.ExploderObject): no mesh is cut; Explode keeps the settings and reports the explosion finished.
using UnityEngine;

namespace Exploder
{
    public class ExploderObject : MonoBehaviour
    {
        public enum ExplosionState
        {
            ExplosionStarted,
            ExplosionFinished
        }

        public delegate void OnExplosion(float timeMS, ExplosionState state);

        public float Radius = 10f;
        public float Force = 30f;
        public bool UseForceVector;
        public float DeactivateTimeout = 10f;
        public FragmentOption FragmentOptions = new FragmentOption();

        public void Explode(OnExplosion callback)
        {
            if (callback != null)
            {
                callback(0f, ExplosionState.ExplosionFinished);
            }
        }
    }
}
