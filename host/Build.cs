// Scene-building helpers: a scene is built under inactive roots and activated when every field is set, as
// Unity's deserialised scenes are; prefabs are templates under an inactive "Prefabs" root, registered by name.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class B
{
    static readonly List<GameObject> roots = new List<GameObject>();
    static GameObject prefabs;

    /// <summary>A scene root, kept inactive until Finish.</summary>
    public static GameObject Root(string name, Vector3 position = default)
    {
        var g = new GameObject(name);
        g.SetActive(false);
        g.transform.position = position;
        roots.Add(g);
        return g;
    }

    /// <summary>Activates the roots made since the last Finish: Awake and OnEnable see a wired scene.</summary>
    public static void Finish()
    {
        var list = roots.ToArray();
        roots.Clear();
        prefabs = null;
        foreach (var g in list) g.SetActive(true);
    }

    /// <summary>A template that is never woken: Instantiate and PhotonNetwork.Instantiate copy it.</summary>
    public static GameObject Prefab(string name)
    {
        if (!prefabs)
        {
            prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
        }
        var g = Go(name, prefabs);
        Resources.Register(name, g);
        return g;
    }

    public static GameObject Go(string name, GameObject parent, Vector3 localPosition = default)
    {
        var g = new GameObject(name);
        if (parent) g.transform.SetParent(parent.transform, false);
        g.transform.localPosition = localPosition;
        return g;
    }

    public static T Add<T>(GameObject g) where T : Component => g.AddComponent<T>();

    public static GameObject Panel(GameObject parent, string name, bool active = true)
    {
        var g = Go(name, parent);
        g.SetActive(active);
        return g;
    }

    public static Text Text(GameObject parent, string name, string text = "")
    {
        var t = Go(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Image(GameObject parent, string name) => Go(name, parent).AddComponent<Image>();

    /// <summary>A button whose onClick calls target.method(arg), saved like a scene's persistent listener.</summary>
    public static Button Button(GameObject parent, string name, Object target = null, string method = null, object arg = null)
    {
        var g = Go(name, parent);
        var b = g.AddComponent<Button>();
        b.image = g.AddComponent<Image>();
        Text(g, "Text", name);
        if (target) b.onClick.AddPersistentListener(target, method, arg);
        return b;
    }

    public static InputField Input(GameObject parent, string name)
    {
        var g = Go(name, parent);
        var f = g.AddComponent<InputField>();
        f.textComponent = Text(g, "Text");
        f.placeholder = Text(g, "Placeholder");
        return f;
    }

    /// <summary>A [SerializeField] private field, set as the scene file would.</summary>
    public static void Private(object o, string field, object value) =>
        o.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(o, value);

    public static AudioSource Sound(GameObject parent, string name) => Go(name, parent).AddComponent<AudioSource>();
}
