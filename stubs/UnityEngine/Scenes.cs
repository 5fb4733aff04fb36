// Stand-in for the Unity engine: scenes by build index, each built by a registered function, and
// switched at the end of a frame.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public sealed class AsyncOperation : YieldInstruction
    {
        internal readonly int sceneIndex;
        internal bool done;

        internal AsyncOperation(int sceneIndex) { this.sceneIndex = sceneIndex; }

        public bool allowSceneActivation { get; set; } = true;

        /// <summary>
        /// Held at 0.9 until the switch, as a loaded scene waits for activation.
        /// </summary>
        public float progress { get { return done ? 1f : 0.9f; } }

        public bool isDone { get { return done; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly int index;
        readonly string sceneName;

        internal Scene(int index, string name)
        {
            this.index = index;
            sceneName = name;
        }

        public int buildIndex { get { return index; } }
        public string name { get { return sceneName; } }
    }

    public static class SceneManager
    {
        internal static readonly SortedDictionary<int, KeyValuePair<string, Action>> registered = new SortedDictionary<int, KeyValuePair<string, Action>>();
        static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
        static Scene active = new Scene(-1, "");

        public static event UnityAction<Scene> sceneUnloaded;

        /// <summary>
        /// Before the first switch this is a scene with build index -1 and no name, while Unity
        /// always has a loaded scene active.
        /// </summary>
        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(int sceneBuildIndex) { pending.Add(new AsyncOperation(sceneBuildIndex)); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            // An index that is not registered still gives an operation, which completes after the
            // error is logged; Unity's LoadSceneAsync returns null for an invalid index.
            AsyncOperation operation = new AsyncOperation(sceneBuildIndex);
            pending.Add(operation);
            return operation;
        }

        /// <summary>
        /// Loads are done in the order asked, each once its activation is allowed.
        /// </summary>
        internal static void ProcessPending()
        {
            while (pending.Count > 0 && pending[0].allowSceneActivation)
            {
                AsyncOperation operation = pending[0];
                pending.RemoveAt(0);
                Switch(operation.sceneIndex);
                operation.done = true;
            }
        }

        /// <summary>
        /// Destroys what is not kept, raises sceneUnloaded, builds the new scene, then wakes its
        /// active objects in creation order.
        /// </summary>
        internal static void Switch(int index)
        {
            KeyValuePair<string, Action> scene;
            if (!registered.TryGetValue(index, out scene))
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in World.objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad) World.DestroyNow(go);
            }
            World.Compact();
            Unload();

            active = new Scene(index, scene.Key);
            int first = World.objects.Count;
            World.building = true;
            try
            {
                scene.Value();
            }
            finally
            {
                World.building = false;
            }
            foreach (GameObject go in World.objects.GetRange(first, World.objects.Count - first))
            {
                if (!go.destroyed && go.activeInHierarchy) World.WakeBuilt(go);
            }
        }

        static void Unload()
        {
            if (active.buildIndex < 0) return;
            Scene old = active;
            active = new Scene(-1, "");
            if (sceneUnloaded != null) sceneUnloaded(old);
        }

        /// <summary>
        /// Every object gone and the scene unloaded, as when the game quits.
        /// </summary>
        internal static void Quit()
        {
            foreach (GameObject go in World.objects.ToArray())
            {
                if (go.transform.parent == null) World.DestroyNow(go);
            }
            Unload();
            sceneUnloaded = null;
            pending.Clear();
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }

    public abstract class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0);
        }
    }
}
