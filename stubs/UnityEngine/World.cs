// Stand-in for the Unity engine: the world the objects live in, and the frame that runs them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        public const float FrameTime = 1f / 60f;

        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        public static readonly List<Collider> colliders = new List<Collider>();
        public static readonly List<Animator> animators = new List<Animator>();
        public static readonly List<Coroutine> coroutines = new List<Coroutine>();
        public static readonly List<Object> pendingDestroy = new List<Object>();
        public static readonly List<Exception> exceptions = new List<Exception>();
        public static int frame;
        public static float realTime;
        // While a scene builds or a clone is made, nothing wakes.
        public static bool building;
        public static int cloning;

        /// <summary>
        /// Runs a message; an exception is logged and the frame goes on, as in Unity.
        /// </summary>
        public static void Run(Action action, Object context)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                exceptions.Add(e);
                Debug.LogError(e.GetType().Name + ": " + e.Message + " (" + (context ? context.name : "?") + ")\n" + e.StackTrace);
            }
        }

        public static void OnComponentAdded(Component component)
        {
            if (component is MonoBehaviour) behaviours.Add((MonoBehaviour)component);
            else if (component is Collider) colliders.Add((Collider)component);
            else if (component is Animator) animators.Add((Animator)component);
            if (building || cloning > 0 || !component.gameObject.activeInHierarchy) return;
            if (component is MonoBehaviour) ((MonoBehaviour)component).Wake();
            else component.OnActivated();
        }

        public static void OnActiveChanged(GameObject go, bool wasActive)
        {
            bool isActive = go.activeInHierarchy;
            if (isActive == wasActive || building || cloning > 0) return;
            if (isActive) Activate(go);
            else Deactivate(go);
        }

        /// <summary>
        /// Wakes what has not woken (Awake, then OnEnable) and enables the rest, children after.
        /// </summary>
        static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                MonoBehaviour behaviour = c as MonoBehaviour;
                if (behaviour == null) c.OnActivated();
                else if (!behaviour.awoken) behaviour.Wake();
                else if (behaviour.enabled) behaviour.Call("OnEnable");
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.gameObject.activeSelf && go.activeInHierarchy) Activate(child.gameObject);
            }
        }

        static void Deactivate(GameObject go)
        {
            HashSet<MonoBehaviour> stopped = new HashSet<MonoBehaviour>();
            Deactivate(go, stopped);
            foreach (Coroutine c in coroutines)
            {
                if (stopped.Contains(c.owner)) c.done = true;
            }
        }

        static void Deactivate(GameObject go, HashSet<MonoBehaviour> stopped)
        {
            foreach (Component c in go.components)
            {
                // Scripts going inactive only lose their coroutines here and get no OnDisable,
                // while Unity calls OnDisable on each enabled script whose object is deactivated.
                if (c is MonoBehaviour) stopped.Add((MonoBehaviour)c);
                else c.OnDeactivated();
            }
            foreach (Transform child in go.transform.m_Children)
            {
                if (child.gameObject.activeSelf) Deactivate(child.gameObject, stopped);
            }
        }

        /// <summary>
        /// Wakes the not yet woken components of an object made during a scene build.
        /// </summary>
        public static void WakeBuilt(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                MonoBehaviour behaviour = c as MonoBehaviour;
                if (behaviour == null) c.OnActivated();
                else if (!behaviour.awoken) behaviour.Wake();
            }
        }

        public static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy) Deactivate(go);
                Transform parent = go.transform.m_Parent;
                if (parent != null) parent.m_Children.Remove(go.transform);
                // Scripts on a destroyed object are only flagged here and get no OnDisable or
                // OnDestroy, both of which Unity sends; Compact later drops them from the lists.
                MarkDestroyed(go);
                return;
            }
            Component component = obj as Component;
            if (component == null) obj.destroyed = true;
            // Destroying a Transform does nothing here; Unity also keeps the Transform, but it
            // logs an error.
            if (component == null || component is Transform) return;
            component.OnDeactivated();
            component.destroyed = true;
            component.gameObject.components.Remove(component);
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == component) c.done = true;
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Transform child in go.transform.m_Children)
            {
                MarkDestroyed(child.gameObject);
            }
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            go.destroyed = true;
        }

        public static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(o => o.destroyed);
            colliders.RemoveAll(o => o.destroyed);
            animators.RemoveAll(o => o.destroyed);
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary>
        /// One frame: time, input, trigger contacts, Starts, Updates, coroutines, animators,
        /// end-of-frame coroutines, destroys and a scene switch.
        /// </summary>
        public static void Frame()
        {
            frame++;
            // Every frame lasts exactly 1/60 s here, while Unity measures real frame time: at
            // timeScale 0.5, deltaTime is 1/120 and Time.time gains that much, while realTime
            // still gains 1/60.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            realTime += FrameTime;

            Input.Apply();
            // Triggers are checked once every frame, even at timeScale 0, while Unity steps
            // physics on its fixed timestep in scaled time, so a paused Unity game gets no new
            // trigger messages.
            Physics.Step();

            MonoBehaviour[] snapshot = behaviours.ToArray();
            foreach (MonoBehaviour b in snapshot)
            {
                if (!b.destroyed && b.awoken && !b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    b.Call("Start");
                }
            }
            foreach (MonoBehaviour b in snapshot)
            {
                if (!b.destroyed && b.started && b.isActiveAndEnabled) b.CallUpdate();
            }

            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.wait == Coroutine.Wait.EndOfFrame || c.yieldFrame >= frame) continue;
                if (c.wait == Coroutine.Wait.NextFrame || Time.time >= c.resumeTime - 1e-5f) c.Step();
            }

            foreach (Animator a in animators.ToArray())
            {
                if (!a.destroyed && a.isActiveAndEnabled) a.Step(Time.deltaTime);
            }

            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.wait == Coroutine.Wait.EndOfFrame) c.Step();
            }

            DestroyPending();
            SceneManagement.SceneManager.ProcessPending();
            DestroyPending();
        }

        /// <summary>
        /// A duplicate that destroys itself while a scene loads is gone before any Start runs.
        /// </summary>
        static void DestroyPending()
        {
            foreach (Object o in pendingDestroy.ToArray())
            {
                DestroyNow(o);
            }
            pendingDestroy.Clear();
            Compact();
        }

        public static void Clear()
        {
            objects.Clear();
            behaviours.Clear();
            colliders.Clear();
            animators.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            exceptions.Clear();
            frame = 0;
            realTime = 0f;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = World.FrameTime;
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float unscaledDeltaTime { get { return World.FrameTime; } }
    }

    public static class Input
    {
        static bool held, down, up;
        static Vector3 position;
        static readonly List<KeyValuePair<int, Vector3>> queued = new List<KeyValuePair<int, Vector3>>();

        internal const int Press = 0, Move = 1, Release = 2;

        internal static void Queue(int change, Vector3 at) { queued.Add(new KeyValuePair<int, Vector3>(change, at)); }

        /// <summary>
        /// Applies what the finger did since the last frame; down and up hold for this frame only.
        /// </summary>
        internal static void Apply()
        {
            down = up = false;
            foreach (var change in queued)
            {
                position = change.Value;
                if (change.Key == Press) held = down = true;
                else if (change.Key == Release)
                {
                    held = false;
                    up = true;
                }
            }
            queued.Clear();
        }

        internal static void Clear()
        {
            held = down = up = false;
            position = Vector3.zero;
            queued.Clear();
        }

        /// <summary>
        /// Only button 0 is tracked, so any other index gives false, while Unity also reports the
        /// other mouse buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static Vector3 mousePosition { get { return position; } }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is 1280 by 720 unless this assembly sets it, while Unity reports the real
        /// window size.
        /// </summary>
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
    }

    public sealed class Camera : Behaviour
    {
        [SerializeField] float m_FieldOfView = 60f;

        public float fieldOfView
        {
            get { return m_FieldOfView; }
            set { m_FieldOfView = value; }
        }

        public float aspect { get { return Screen.width / (float)Screen.height; } }

        /// <summary>
        /// The enabled camera tagged MainCamera on an active object.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in World.objects)
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera camera = go.GetComponent<Camera>();
                    if (camera && camera.enabled) return camera;
                }
                return null;
            }
        }

        float TanHalfFov { get { return Mathf.Tan(m_FieldOfView * Mathf.Deg2Rad / 2f); } }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float nx = pos.x / Screen.width * 2f - 1f, ny = pos.y / Screen.height * 2f - 1f;
            Vector3 local = new Vector3(nx * TanHalfFov * aspect, ny * TanHalfFov, 1f);
            // The ray starts at the camera's position, while Unity's ray starts on the near clip
            // plane.
            return new Ray(transform.position, transform.rotation * local);
        }

        /// <summary>
        /// Pixels from the bottom-left corner; z is the depth in front of the camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (Mathf.Abs(local.z) < 1e-6f) return new Vector3(0, 0, local.z);
            float nx = local.x / (local.z * TanHalfFov * aspect), ny = local.y / (local.z * TanHalfFov);
            return new Vector3((nx + 1f) / 2f * Screen.width, (ny + 1f) / 2f * Screen.height, local.z);
        }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;
        static int lastId;
        internal readonly int id = ++lastId;

        /// <summary>
        /// Turning a collider off ends its contacts, so it enters again when it touches again.
        /// </summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                m_Enabled = value;
                if (!value) Physics.EndContacts(this);
            }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        internal override void OnDeactivated() { Physics.EndContacts(this); }

        internal virtual void GetBox(out Vector3 min, out Vector3 max)
        {
            min = max = transform.position;
        }
    }

    public sealed class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        /// <summary>
        /// The world box from the transform's position and scale; rotation is not applied.
        /// </summary>
        internal override void GetBox(out Vector3 min, out Vector3 max)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 centre = transform.position + Vector3.Scale(scale, m_Center);
            Vector3 half = Vector3.Scale(scale, m_Size) / 2f;
            half = new Vector3(Mathf.Abs(half.x), Mathf.Abs(half.y), Mathf.Abs(half.z));
            min = centre - half;
            max = centre + half;
        }
    }

    public static class Physics
    {
        static readonly bool[,] ignored = new bool[32, 32];
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
        }

        public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }

        static bool IsLive(Collider c) { return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy; }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in World.colliders)
            {
                if (!IsLive(c) || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector3 min, max;
                c.GetBox(out min, out max);
                Vector3 closest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                if (Vector3.Distance(closest, position) <= radius) found.Add(c);
            }
            return found.ToArray();
        }

        internal static void EndContacts(Collider collider)
        {
            contacts.RemoveWhere(pair => pair.Item1 == (object)collider || pair.Item2 == (object)collider);
        }

        internal static void Clear() { contacts.Clear(); }

        /// <summary>
        /// Sends OnTriggerEnter to both sides of every pair of boxes that began to overlap.
        /// </summary>
        internal static void Step()
        {
            List<Collider> live = new List<Collider>();
            List<Vector3> mins = new List<Vector3>(), maxs = new List<Vector3>();
            foreach (Collider c in World.colliders)
            {
                if (!IsLive(c)) continue;
                Vector3 min, max;
                c.GetBox(out min, out max);
                live.Add(c);
                mins.Add(min);
                maxs.Add(max);
            }

            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    if (ignored[live[i].gameObject.layer, live[j].gameObject.layer]) continue;
                    // Any two live boxes count, whether or not either is a trigger and with no
                    // Rigidbody, while Unity sends trigger messages only when one collider is a
                    // trigger and a Rigidbody takes part.
                    if (mins[i].x > maxs[j].x || mins[j].x > maxs[i].x || mins[i].y > maxs[j].y || mins[j].y > maxs[i].y
                        || mins[i].z > maxs[j].z || mins[j].z > maxs[i].z) continue;
                    var pair = live[i].id < live[j].id ? (live[i], live[j]) : (live[j], live[i]);
                    now.Add(pair);
                    // Only entering is reported: a pair that stays overlapped gets nothing more,
                    // and no OnTriggerStay or OnTriggerExit is ever sent, while Unity sends both.
                    if (!contacts.Contains(pair)) entered.Add(pair);
                }
            }
            contacts = now;

            foreach (var pair in entered)
            {
                SendTriggerEnter(pair.Item1, pair.Item2);
                SendTriggerEnter(pair.Item2, pair.Item1);
            }
        }

        static readonly Type[] colliderParameter = { typeof(Collider) };

        static void SendTriggerEnter(Collider receiver, Collider other)
        {
            foreach (Component c in receiver.gameObject.components.ToArray())
            {
                MonoBehaviour behaviour = c as MonoBehaviour;
                if (behaviour == null) continue;
                MethodInfo method = Messages.Find(behaviour.GetType(), "OnTriggerEnter", colliderParameter);
                if (method != null) World.Run(() => method.Invoke(behaviour, new object[] { other }), behaviour);
            }
        }
    }
}
