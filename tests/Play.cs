using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program afresh for each test: its own save folder (with the given saved values),
/// no object or static value left from the test before, and the example's scenes.
/// </summary>
public static class Play
{
    static List<(FieldInfo field, object value)> firstStatics;

    public static void Start(params (GameData key, int value)[] saved)
    {
        EngineHost.Reset();
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
        foreach (var (key, value) in saved) DataManager.SetInt(key, value);
        Restart();
    }

    /// <summary>
    /// Quits and starts the program again on the same save folder.
    /// </summary>
    public static void Restart()
    {
        EngineHost.Reset();
        ResetStatics();
        UnityEngine.Random.InitState(7);
        Scenes.Register();
        EngineHost.Start();
        EngineHost.Frame();
    }

    /// <summary>
    /// Static values start as a new process has them: as first seen, with collections empty.
    /// </summary>
    static void ResetStatics()
    {
        if (firstStatics == null)
        {
            firstStatics = new List<(FieldInfo, object)>();
            foreach (Assembly assembly in new[] { typeof(GameManager).Assembly, typeof(GoogleMobileAds.Api.AdRequest).Assembly })
            {
                foreach (Type type in assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
                {
                    RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (!field.IsLiteral && !field.IsInitOnly) firstStatics.Add((field, field.GetValue(null)));
                    }
                }
            }
        }
        foreach (var (field, value) in firstStatics)
        {
            bool isCollection = value is System.Collections.ICollection;
            field.SetValue(null, isCollection ? Activator.CreateInstance(value.GetType()) : value);
        }
    }

    /// <summary>
    /// Loads a scene through SceneController, as the game's buttons do, and waits for it.
    /// </summary>
    public static void Load(int sceneIndex)
    {
        SceneController.instance.LoadScene(sceneIndex);
        WaitFor(() => SceneManager.GetActiveScene().buildIndex == sceneIndex, 2f);
        EngineHost.Frame();
    }

    /// <summary>
    /// Runs frames until the condition holds; fails after the given seconds.
    /// </summary>
    public static void WaitFor(Func<bool> condition, float seconds)
    {
        for (int frame = 0; !condition(); frame++)
        {
            Assert.True(frame < seconds * 60, "still waiting after " + seconds + " s");
            EngineHost.Frame();
        }
    }

    /// <summary>
    /// Kills every enemy of those kinds as it comes, until the condition holds.
    /// </summary>
    public static void KillUntil(Func<bool> condition, float seconds, params ObjectPoolID[] enemies)
    {
        WaitFor(() =>
        {
            foreach (GameObject go in PoolingSystem.instance.GetAliveObjects(enemies))
            {
                EnemyCharacter enemy = go.GetComponent<EnemyCharacter>();
                if (enemy.GetCurrentState() != enemy.deathState) enemy.TrueHitObject(10);
            }
            return condition();
        }, seconds);
    }

    public static Vector3 Pixel(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

    public static void Tap(Vector3 world)
    {
        Vector3 pixel = Pixel(world);
        EngineHost.Press(pixel.x, pixel.y);
        EngineHost.Frame();
        EngineHost.Release(pixel.x, pixel.y);
        EngineHost.Frame();
    }
}
