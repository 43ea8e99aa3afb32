// Stand-in for UnityEngine.SceneManagement: scenes are built by the start's registered builders.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene : IEquatable<Scene>
    {
        internal readonly int _handle;
        private readonly string _name;

        internal Scene(int handle, string name)
        {
            _handle = handle;
            _name = name;
        }

        public string name => _name;

        public bool Equals(Scene other) => _handle == other._handle;
        public override bool Equals(object obj) => obj is Scene s && Equals(s);
        public override int GetHashCode() => _handle;
        public static bool operator ==(Scene a, Scene b) => a._handle == b._handle;
        public static bool operator !=(Scene a, Scene b) => a._handle != b._handle;
    }

    public static class SceneManager
    {
        internal const int PrefabHandle = -1;
        internal const int DontDestroyHandle = -2;
        private static readonly Dictionary<string, Action> _builders = new Dictionary<string, Action>();
        private static Scene _active = new Scene(1, "");
        private static string _pending;
        private static AsyncOperation _pendingOperation;

        internal static int ActiveHandle => _active._handle;
        /// <summary>The scene whose builder is running: its objects get no lifecycle calls yet.</summary>
        internal static int BuildingHandle;

        public static void RegisterScene(string name, Action build) => _builders[name] = build;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!_builders.ContainsKey(sceneName))
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been registered");
                return null;
            }
            // A second call before the next frame replaces the pending name, so the earlier
            // operation never completes, unlike Unity, which loads requested scenes in turn.
            _pending = sceneName;
            return _pendingOperation = new AsyncOperation();
        }

        public static Scene GetActiveScene() => _active;

        public static Scene GetSceneByName(string name) => _active.name == name ? _active : default;

        /// <summary>Run by Engine.Frame: unloads the active scene, builds the pending one, then wakes its objects.</summary>
        internal static void LoadPending()
        {
            if (_pending == null) return;
            string name = _pending;
            AsyncOperation operation = _pendingOperation;
            _pending = null;
            foreach (GameObject go in Engine.Objects.ToArray())
                if (!go._destroyed && go._scene == _active._handle && go.transform._parent == null) Engine.DestroyNow(go);
            _active = new Scene(_active._handle + 1, name);
            BuildingHandle = _active._handle;
            try
            {
                _builders[name]();
            }
            finally
            {
                BuildingHandle = 0;
            }
            foreach (GameObject go in Engine.Objects.ToArray())
                if (!go._destroyed && go._scene == _active._handle && go.transform._parent == null) Engine.RefreshTree(go);
            operation.isDone = true;
            operation.progress = 1f;
        }
    }
}
