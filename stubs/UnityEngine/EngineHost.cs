// Stand-in for the Unity engine: the driver that does the engine's part for the example and the
// tests (not a Unity type). It registers scenes, runs frames, feeds the finger and the UI, and
// prints the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>
        /// Exceptions thrown by the game's messages, which Unity logs and goes on from.
        /// </summary>
        public static IReadOnlyList<Exception> Exceptions { get { return World.exceptions; } }

        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            SceneManager.registered[buildIndex] = new KeyValuePair<string, Action>(name, build);
        }

        public static void SetScreenSize(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        /// <summary>
        /// Starts afresh and loads scene 0.
        /// </summary>
        public static void Start()
        {
            Reset();
            SceneManager.Switch(0);
        }

        /// <summary>
        /// Every object gone, as when the game quits: the scene unloads, preferences are saved and
        /// time starts again. Registered scenes, layers and the screen size stay.
        /// </summary>
        public static void Reset()
        {
            SceneManager.Quit();
            World.Clear();
            Physics.Clear();
            Input.Clear();
            PlayerPrefs.Quit();
            Time.time = 0f;
            Time.timeScale = 1f;
            Time.deltaTime = World.FrameTime;
        }

        public static void Frame() { World.Frame(); }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) World.Frame();
        }

        public static void Wait(float seconds) { Frames((int)Math.Round(seconds / World.FrameTime)); }

        public static void Press(float x, float y) { Input.Queue(Input.Press, new Vector3(x, y, 0)); }
        public static void Move(float x, float y) { Input.Queue(Input.Move, new Vector3(x, y, 0)); }
        public static void Release(float x, float y) { Input.Queue(Input.Release, new Vector3(x, y, 0)); }

        /// <summary>
        /// Pointer down, pointer up, then the Button's onClick (when interactable) or the Toggle's
        /// flip, on the number-th active object of that name, counted from 1 as the screen lists them.
        /// </summary>
        public static bool Click(string name, int number = 1)
        {
            GameObject go = World.objects.Where(root => root.transform.parent == null && root.activeInHierarchy)
                .SelectMany(Shown).Where(shown => shown.name == name).Skip(number - 1).FirstOrDefault();
            if (go == null)
            {
                Console.WriteLine("[click] no active object named " + name + (number > 1 ? " number " + number : ""));
                return false;
            }
            PointerEventData data = new PointerEventData();
            Send<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            Button button = go.GetComponent<Button>();
            if (button != null && button.isActiveAndEnabled && button.interactable) World.Run(button.onClick.Invoke, button);
            Toggle toggle = go.GetComponent<Toggle>();
            if (toggle != null && toggle.isActiveAndEnabled && toggle.interactable) World.Run(() => toggle.isOn = !toggle.isOn, toggle);
            return true;
        }

        /// <summary>
        /// Drags the scroll view's content sideways: begin-drag, move, drag, end-drag.
        /// </summary>
        public static bool Scroll(string name, float dx)
        {
            GameObject go = GameObject.Find(name);
            ScrollRect scrollRect = go == null ? null : go.GetComponent<ScrollRect>();
            if (scrollRect == null)
            {
                Console.WriteLine("[scroll] no active scroll view named " + name);
                return false;
            }
            PointerEventData data = new PointerEventData();
            Send<IBeginDragHandler>(go, h => h.OnBeginDrag(data));
            scrollRect.content.anchoredPosition += new Vector2(dx, 0);
            Send<IDragHandler>(go, h => h.OnDrag(data));
            Send<IEndDragHandler>(go, h => h.OnEndDrag(data));
            return true;
        }

        /// <summary>
        /// The object and its active children, depth first, in the screen's order.
        /// </summary>
        static IEnumerable<GameObject> Shown(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.m_Children)
            {
                if (child.gameObject.activeSelf)
                {
                    foreach (GameObject shown in Shown(child.gameObject)) yield return shown;
                }
            }
        }

        static void Send<T>(GameObject go, Action<T> send)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is T) World.Run(() => send((T)(object)c), c);
            }
        }

        /// <summary>
        /// What a player would see: the scene, the time scale, and every active object as a tree.
        /// </summary>
        public static string PrintScreen()
        {
            StringBuilder text = new StringBuilder();
            Scene scene = SceneManager.GetActiveScene();
            text.AppendLine(string.Format(CultureInfo.InvariantCulture, "== scene {0} {1} | timeScale {2} ==", scene.buildIndex, scene.name, Time.timeScale));
            foreach (GameObject go in World.objects)
            {
                if (go.transform.parent == null && go.activeInHierarchy) Print(go, 0, Camera.main, text);
            }
            return text.ToString();
        }

        static string F(float value) { return value.ToString("0.##", CultureInfo.InvariantCulture); }

        /// <summary>
        /// Things in the world: what touches or shows text, and roots with something drawn.
        /// </summary>
        static bool IsPlaced(GameObject go)
        {
            if (go.GetComponent<Collider>() != null || go.GetComponent<TextMesh>() != null || go.GetComponent<Camera>() != null) return true;
            if (go.transform.parent != null) return false;
            return go.GetComponent<Renderer>() != null || go.transform.m_Children.Any(child => child.gameObject.GetComponent<Renderer>() != null);
        }

        static void Print(GameObject go, int depth, Camera camera, StringBuilder text)
        {
            List<string> parts = new List<string>();
            if (!(go.transform is RectTransform) && IsPlaced(go))
            {
                Vector3 p = go.transform.position;
                string seen = "x " + F(p.x) + " z " + F(p.z);
                if (camera != null && camera.gameObject != go)
                {
                    Vector3 pixel = camera.WorldToScreenPoint(p);
                    seen += " px (" + Mathf.RoundToInt(pixel.x) + ", " + Mathf.RoundToInt(pixel.y) + ")";
                }
                parts.Add(seen);
            }
            foreach (Component c in go.components)
            {
                if (c is Animator && ((Animator)c).stateName != "") parts.Add("anim " + ((Animator)c).stateName);
                else if (c is Renderer && ((Renderer)c).sharedMaterial != null)
                {
                    foreach (var pair in ((Renderer)c).sharedMaterial.floats) parts.Add(Shader.PropertyName(pair.Key) + " " + F(pair.Value));
                }
                else if (c is TextMesh) parts.Add("\"" + ((TextMesh)c).text + "\"");
                else if (c is Text) parts.Add("\"" + ((Text)c).text.Replace("\n", "\\n") + "\"");
                else if (c is Image)
                {
                    Image image = (Image)c;
                    if (image.sprite != null) parts.Add("sprite " + image.sprite.name);
                    if (image.fillAmount < 1f) parts.Add("fill " + F(image.fillAmount));
                }
                else if (c is Slider) parts.Add("slider " + F(((Slider)c).value) + "/" + F(((Slider)c).maxValue));
                else if (c is Toggle) parts.Add(((Toggle)c).isOn ? "[x]" : "[ ]");
                else if (c is CanvasGroup && ((CanvasGroup)c).alpha < 1f) parts.Add("alpha " + F(((CanvasGroup)c).alpha));
                else if (c is AudioSource && ((AudioSource)c).isPlaying)
                {
                    AudioSource source = (AudioSource)c;
                    parts.Add("playing " + source.clip.name + (source.mute ? " (muted)" : ""));
                }
                if (c is Button && !((Button)c).interactable) parts.Add("(not interactable)");
            }
            text.Append(new string(' ', depth * 2)).Append(go.name);
            if (parts.Count > 0) text.Append("  ").Append(string.Join(", ", parts));
            text.AppendLine();
            foreach (Transform child in go.transform.m_Children)
            {
                if (child.gameObject.activeSelf) Print(child.gameObject, depth + 1, camera, text);
            }
        }
    }
}
