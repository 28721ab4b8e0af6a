// Stand-in for Unity's player loop and scene loading (UnityEngine.SceneManagement): not Unity. The host
// registers scenes by name, marks prefabs and runs frames through Engine; the scripts see only Unity's API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> s_objects = new();
        internal static readonly List<GameObject> s_pendingDestroys = new();
        private static readonly List<(int frame, Action action)> s_continuations = new();
        private static readonly Dictionary<string, Action> s_scenes = new();
        private static bool s_loading;

        public static void RegisterScene(string name, Action build) => s_scenes[name] = build;

        /// <summary>Keeps the object out of the scene as a template: never awoken, updated or found.</summary>
        public static GameObject Prefab(GameObject obj)
        {
            obj.m_prefab = true;
            return obj;
        }

        /// <summary>
        /// Destroys every object of the scene, builds the named one, then wakes it: Awake on every
        /// component before any Start.
        /// </summary>
        internal static void LoadScene(string name)
        {
            if (!s_scenes.TryGetValue(name, out Action build))
            {
                System.Console.Error.WriteLine($"Scene '{name}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            s_pendingDestroys.AddRange(s_objects.Where(o => o.transform.parent == null));
            DestroyPending();
            s_loading = true;
            try { build(); }
            finally { s_loading = false; }
            foreach (GameObject root in s_objects.Where(o => o.transform.parent == null).ToList())
                Wake(root);
        }

        /// <summary>
        /// One frame: Start where it is due, Update on each active component, the continuations
        /// queued before this frame, then the destroys.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            List<MonoBehaviour> behaviours = Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.m_started))
            {
                behaviour.m_started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.isActiveAndEnabled))
                Call(behaviour, "Update");
            List<(int frame, Action action)> due = s_continuations.Where(c => c.frame < Time.frameCount).ToList();
            s_continuations.RemoveAll(due.Contains);
            due.ForEach(c => c.action());
            DestroyPending();
        }

        internal static void QueueNextFrame(Action continuation) => s_continuations.Add((Time.frameCount, continuation));

        internal static void Wake(GameObject obj)
        {
            if (s_loading || !obj.activeInHierarchy || obj.isPrefab)
                return;
            foreach (MonoBehaviour behaviour in obj.m_components.OfType<MonoBehaviour>().Where(b => !b.m_awoken).ToList())
            {
                behaviour.m_awoken = true;
                Call(behaviour, "Awake");
            }
            foreach (Transform child in obj.transform.m_children.ToList())
                Wake(child.gameObject);
        }

        private static void DestroyPending()
        {
            List<GameObject> pending = s_pendingDestroys.ToList();
            s_pendingDestroys.Clear();
            foreach (GameObject obj in pending.Where(s_objects.Contains))
            {
                obj.transform.SetParent(null);
                DestroyTree(obj);
            }
        }

        private static void DestroyTree(GameObject obj)
        {
            foreach (MonoBehaviour behaviour in obj.m_components.OfType<MonoBehaviour>().Where(b => b.m_awoken))
                Call(behaviour, "OnDestroy");
            s_objects.Remove(obj);
            foreach (Transform child in obj.transform.m_children)
                DestroyTree(child.gameObject);
        }

        private static void Call(MonoBehaviour behaviour, string message) =>
            behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}
