using UnityEngine;
using UnityEngine.SceneManagement;

namespace BRIVONOR
{
    [AddComponentMenu("BRIVONOR/Singleton")]
    public class Singleton<T> : BaseMonoBehaviour where T : BaseMonoBehaviour
    {
        public static T s_instance;
        public static T instance
        {
            get
            {
                if (s_instance == null)
                {
                    // Lazy lookup, used when instance is read before Awake or after a scene unload
                    // cleared it.
                    s_instance = (T)FindObjectOfType(typeof(T));

                    if (s_instance == null)
                    {
                        Debug.Log("An instance of " + typeof(T) + " is needed in the scene, but there is none.");
                    }
                }
                return s_instance;
            }
        }

        public override void Awake()
        {
            base.Awake();

            // A duplicate destroys its own GameObject, leaves the first instance in place and does not
            // listen for scene unloads.
            if (s_instance != null && s_instance != this)
            {
                Debug.Log(string.Format("An instance of <{0}> already exist : <{1}>, So destroy this instance : <{2}>!!", typeof(T).ToString(), s_instance.gameObject.name, gameObject.name));
                Destroy(t_gameObject);
                return;
            }
            else
            {
                s_instance = this as T;
            }

            // Subclasses override OnSceneUnloaded to decide whether the cached instance survives a
            // scene unload.
            SceneManager.sceneUnloaded += OnSceneUnloaded;
        }

        public virtual void OnSceneUnloaded(Scene scene)
        {
            // Clears the cache, so the next access finds the new scene's instance, and stops
            // listening, as this instance goes with its scene.
            s_instance = null;
            SceneManager.sceneUnloaded -= OnSceneUnloaded;
        }
    }
}
