// Test helpers: each test starts on an empty world with the example's scenes registered and its
// own saved-progress file.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    static readonly string prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".prefs");

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs);
        // Downloads go to a closed port on this machine unless a test serves them itself.
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
        File.Delete(prefs);
        PlayerPrefs.Reload();
        Host.Reset();
        Debug.Lines.Clear();
        Application.OpenedURLs.Clear();
        Scenes.Register();
    }

    /// <summary>Adds T to a new active object and gives each of its unassigned GameObject or
    /// component fields a fresh active object named after the field.</summary>
    protected static T Make<T>(string name = null) where T : Component
    {
        T c = null;
        Host.Build(() => c = Fill(new GameObject(name ?? typeof(T).Name).AddComponent<T>()));
        return c;
    }

    protected static T Fill<T>(T c) where T : Component
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (f.GetValue(c) is UnityEngine.Object o && o != null) continue;
            if (f.FieldType == typeof(GameObject)) f.SetValue(c, new GameObject(f.Name));
            else if (f.FieldType == typeof(Transform)) f.SetValue(c, new GameObject(f.Name).transform);
            else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
                f.SetValue(c, new GameObject(f.Name).AddComponent(f.FieldType));
        }
        return c;
    }

    /// <summary>Sends an engine message about another object to target's object, as the physics
    /// does: OnTrigger… get its collider, OnCollision… a Collision, others the object.</summary>
    protected static void Touch(Component target, string message, GameObject other)
    {
        object arg = message.StartsWith("OnCollision") ? new Collision(other)
            : message.StartsWith("OnTrigger") ? other.GetComponent<Collider>() ?? other.AddComponent<BoxCollider>()
            : (object)other;
        target.SendMessage(message, arg);
    }

    protected static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
}
