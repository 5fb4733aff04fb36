// Stand-in for the Unity engine: the application, saved preferences, the log and the Android
// bridge (a device that is not rebuilt: each call prints what it was asked).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// A fixed identifier here, whereas Unity returns the bundle identifier set for the build.
        /// </summary>
        public static string identifier { get { return "com.example.game"; } }
        /// <summary>
        /// Always false in this stub, unlike Unity, which returns true when running inside the
        /// editor.
        /// </summary>
        public static bool isEditor { get { return false; } }

        /// <summary>
        /// The folder named by PERSISTENT_DATA_PATH, else save/ under the working folder.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "save");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Only prints the address; Unity opens it with the device's browser or default handler.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[open url] " + url); }

        /// <summary>
        /// Writes a blank PNG of the screen's size into persistentDataPath.
        /// </summary>
        public static void CaptureScreenshot(string filename)
        {
            byte[] png = new Texture2D(Screen.width, Screen.height).EncodeToPNG();
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename), png);
        }
    }

    /// <summary>
    /// Whole numbers kept in a file in persistentDataPath, so they last from one run to the next.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    string file = Path.Combine(Application.persistentDataPath, FileName);
                    if (File.Exists(file))
                    {
                        foreach (string line in File.ReadAllLines(file))
                        {
                            int split = line.LastIndexOf('=');
                            if (split > 0) values[line.Substring(0, split)] = int.Parse(line.Substring(split + 1));
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static void SetInt(string key, int value) { Values[key] = value; }

        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            File.WriteAllLines(Path.Combine(Application.persistentDataPath, FileName), Values.Select(pair => pair.Key + "=" + pair.Value));
        }

        /// <summary>
        /// Saves, as on quitting, and reads the file afresh on the next call.
        /// </summary>
        internal static void Quit()
        {
            if (values != null) Save();
            values = null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public class AndroidJavaObject
    {
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Console.WriteLine("[android] new " + className + "(" + Arguments(args) + ")");
        }

        protected AndroidJavaObject(string className, bool quiet) { this.className = className; }

        static string Arguments(object[] args)
        {
            return string.Join(", ", args.Select(a => a is string ? "\"" + a + "\"" : Convert.ToString(a)));
        }

        /// <summary>
        /// Object results are new stand-in objects; a string result names what was asked.
        /// </summary>
        static T Result<T>(string what)
        {
            if (typeof(T) == typeof(string)) return (T)(object)what;
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(what, true);
            return default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine("[android] " + className + "." + methodName + "(" + Arguments(args) + ")");
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return Result<T>(className + "." + methodName + "()");
        }

        /// <summary>
        /// Logs like an instance call and invokes nothing, whereas Unity calls the named static
        /// Java method.
        /// </summary>
        public T CallStatic<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return Result<T>(className + "." + methodName + "()");
        }

        /// <summary>
        /// Unity reads the Java static field's value; here a string result is only the field's name
        /// and value types give their default.
        /// </summary>
        public T GetStatic<T>(string fieldName) { return Result<T>(className + "." + fieldName); }

        public override string ToString() { return className; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }
}
