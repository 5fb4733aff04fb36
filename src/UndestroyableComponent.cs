/*
 * Keeps this singleton's GameObject across scene loads from Start on, and overrides the
 * scene-unload hook to do nothing.
 */
using UnityEngine;
using BRIVONOR;
using UnityEngine.SceneManagement;

public class UndestroyableComponent : Singleton<UndestroyableComponent> {
    void Start()
    {
        DontDestroyOnLoad(t_gameObject);
    }

    public override void OnSceneUnloaded(Scene scene)
    {
    }

}
