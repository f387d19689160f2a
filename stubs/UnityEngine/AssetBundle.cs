// Stand-in for the Unity engine (UnityEngine): AssetBundle. Engine bundles cannot be read here, so a bundle holds no loadable asset.
using System;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        internal AssetBundle()
        {
        }

        // A bundle read from its downloaded bytes; none from no bytes.
        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            return binary == null || binary.Length == 0 ? null : new AssetBundle();
        }

        public Object LoadAsset(string name, Type type)
        {
            return null;
        }

        public Object[] LoadAllAssets()
        {
            return new Object[0];
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            Destroy(this);
        }
    }
}
