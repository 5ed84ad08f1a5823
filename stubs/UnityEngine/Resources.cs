// Stand-in for the Unity engine: Resources, sprite atlases and asset bundles. No art exists here, so
// every asset is a blank placeholder named after its path.
using System;
using System.Collections.Generic;
using UnityEngine.U2D;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> Loaded = new Dictionary<string, Object>();

        /// <summary>A blank placeholder GameObject (not in the scene) named after the path's last segment.</summary>
        public static Object Load(string path)
        {
            return Load<GameObject>(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).Name + ":" + path;
            Object asset;
            if (!Loaded.TryGetValue(key, out asset))
            {
                string name = path.Substring(path.LastIndexOf('/') + 1);
                asset = typeof(T) == typeof(GameObject) ? new GameObject(name, true) : (Object)Activator.CreateInstance(typeof(T), true);
                asset.name = name;
                Loaded[key] = asset;
            }
            return (T)asset;
        }

        internal static void Clear()
        {
            Loaded.Clear();
        }
    }

    public class AssetBundle : Object
    {
        public T LoadAsset<T>(string name) where T : Object
        {
            return Resources.Load<T>(name);
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        /// <summary>A blank sprite with that name.</summary>
        public Sprite GetSprite(string name)
        {
            Sprite sprite = new Sprite();
            sprite.name = name;
            return sprite;
        }
    }

    public static class SpriteAtlasManager
    {
        // Raised by Unity for late-bound atlases; none exist here, so it is never raised.
#pragma warning disable 0067
        public static event Action<string, Action<SpriteAtlas>> atlasRequested;
#pragma warning restore 0067
    }
}
