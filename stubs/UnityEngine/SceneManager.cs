// Stand-in for the Unity engine: SceneManager. No scene files exist; the host registers a builder
// for each scene name, which creates the scene's root objects in code.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
        private static string _pending;

        /// <summary>Host API: the builder makes the scene's root objects when the scene loads.</summary>
        public static void RegisterScene(string name, Action builder)
        {
            Builders[name] = builder;
        }

        /// <summary>At the end of the frame: destroys the roots not kept by DontDestroyOnLoad, then builds the scene.</summary>
        public static void LoadScene(string sceneName)
        {
            if (!Builders.ContainsKey(sceneName))
            {
                throw new ArgumentException("Scene '" + sceneName + "' is not registered.");
            }
            _pending = sceneName;
        }

        internal static void FinishLoad()
        {
            if (_pending == null)
            {
                return;
            }
            string name = _pending;
            _pending = null;
            foreach (GameObject root in EngineLoop.Roots)
            {
                if (!root.DontDestroy)
                {
                    EngineLoop.DestroyNow(root);
                }
            }
            Builders[name]();
        }

        internal static void ClearPending()
        {
            _pending = null;
        }
    }
}
