// The host's typed commands (see README): each command acts, then the engine runs one frame; `wait` runs many.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    public const float Frame = 1f / 30f;
    static bool registered;
    static PointerEventData hovered;
    static GameObject hoveredObject;

    /// <summary>Registers the build settings once, clears the engine and Photon, and loads scene 0 "Menu".</summary>
    public static void Start(string scene = "Menu")
    {
        if (!registered)
        {
            SceneManager.Register("Menu", MenuScene.Build);
            SceneManager.Register("Network", NetworkScene.Build);
            SceneManager.Register("Game", OnlineScene.Build);
            SceneManager.Register("TutorialGame", TutorialScene.Build);
            registered = true;
        }
        Photon.Pun.PhotonNetwork.Reset();
        Engine.Reset();
        SceneManager.LoadScene(scene);
        Engine.Step(Frame);
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Step(Frame);
    }

    public static void Wait(float seconds) => Frames((int)Math.Ceiling(seconds / Frame - 1e-4));

    /// <summary>An active object by name or path, or null.</summary>
    public static GameObject Find(string name) => GameObject.Find(name) ?? GameObject.Find(name + "(Clone)");

    static GameObject Need(string name) => Find(name) ?? throw new ArgumentException("no active object " + name);

    /// <summary>Runs a typed line: commands split by ';' act in turn, then one frame runs if any of them asks
    /// for it (a `press` and an `other` on one line reach the server in the same frame).</summary>
    public static void Run(string line)
    {
        if (line.Split(';').Aggregate(false, (frame, command) => Act(command) | frame)) Frames(1);
    }

    static bool Act(string line)
    {
        string[] w = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return false;
        string arg = w.Length > 1 ? w[1] : "";
        switch (w[0])
        {
            case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); return false;
            case "key": Input.PressKey(Enum.Parse<KeyCode>(arg, true)); break;
            case "axis":
                int space = arg.LastIndexOf(' ');
                Input.SetAxis(arg[..space], float.Parse(arg[(space + 1)..], CultureInfo.InvariantCulture));
                break;
            case "type":
                string[] t = arg.Split(' ', 2);
                Type(t[0], t.Length > 1 ? t[1] : "");
                break;
            case "click": Click(arg); break;
            case "press": Console.WriteLine(Press(arg)); break;
            case "point": Point(arg); break;
            case "mouse": Input.PressMouse(int.Parse(arg)); break;
            case "hover": Hover(arg); break;
            case "unhover": Hover(null); break;
            case "other":
                string[] o = arg.Split(' ', 2);
                Photon.Pun.PhotonNetwork.OtherPlayerJoinOrCreateRoom(o[0], o[1], new Photon.Realtime.RoomOptions { MaxPlayers = 2 });
                break;
            case "add": Add(arg); break;
            case "seed": UnityEngine.Random.InitState(int.Parse(arg)); return false;
            case "show": Console.Write(Show()); return false;
            default: throw new ArgumentException("unknown command " + w[0]);
        }
        return true;
    }

    /// <summary>Focuses the InputField on that object and sets its text; leaving the field ends the edit. On a
    /// Slider, Toggle or Dropdown it sets the value the player picks.</summary>
    public static void Type(string name, string text)
    {
        GameObject g = Need(name);
        if (g.GetComponent<Slider>() is Slider s) { s.value = float.Parse(text, CultureInfo.InvariantCulture); return; }
        if (g.GetComponent<Toggle>() is Toggle t) { t.isOn = bool.Parse(text); return; }
        if (g.GetComponent<Dropdown>() is Dropdown d) { d.value = int.Parse(text); return; }
        var field = g.GetComponent<InputField>() ?? throw new ArgumentException(name + " has no InputField");
        field.Select();
        field.ActivateInputField();
        field.text = text;
        field.onEndEdit.Invoke(text);
    }

    public static void Click(string name)
    {
        var button = Need(name).GetComponent<Button>() ?? throw new ArgumentException(name + " has no Button");
        button.onClick.Invoke();
    }

    /// <summary>Calls Component.Method [arg] on the first active such component, as a button bound to it does.</summary>
    public static string Press(string what)
    {
        string[] p = what.Split(' ', 2);
        string[] cm = p[0].Split('.');
        var target = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(b => b.GetType().Name == cm[0])
            ?? throw new ArgumentException("no active " + cm[0]);
        var m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .FirstOrDefault(x => x.Name == cm[1] && x.GetParameters().Length == (p.Length > 1 ? 1 : 0))
            ?? throw new ArgumentException("no method " + p[0]);
        object[] args = p.Length > 1 ? new[] { Convert.ChangeType(p[1], m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) } : new object[0];
        try { m.Invoke(target, args); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        return "pressed " + p[0];
    }

    /// <summary>Puts that game script on a new object in the open scene, as a scene holds it; each field=prefab
    /// sets that field to the prefab of that name in Resources.</summary>
    public static void Add(string what)
    {
        string[] p = what.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var type = typeof(GameManager).Assembly.GetType(p[0]) ?? throw new ArgumentException("no script " + p[0]);
        var script = new GameObject(p[0]).AddComponent(type);
        foreach (var f in p.Skip(1).Select(x => x.Split('=')))
            type.GetField(f[0]).SetValue(script, Resources.Load<GameObject>(f[1]));
    }

    /// <summary>The camera the player looks through: the main camera, else the first active one.</summary>
    public static Camera ActiveCamera() =>
        Camera.main ?? UnityEngine.Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);

    /// <summary>Puts the mouse over that object through the active camera.</summary>
    public static void Point(string name)
    {
        Vector3 world = Need(name).transform.position;
        Camera cam = ActiveCamera() ?? throw new ArgumentException("no active camera");
        cam.transform.LookAt(world);
        Input.mousePosition = cam.WorldToScreenPoint(world);
        EventSystem.PointerOverUI = false;
    }

    public static void Hover(string name)
    {
        if (hoveredObject)
            foreach (var h in hoveredObject.GetComponents<IPointerExitHandler>()) h.OnPointerExit(hovered);
        hoveredObject = name == null ? null : Need(name);
        EventSystem.PointerOverUI = hoveredObject != null;
        if (!hoveredObject) return;
        hovered = new PointerEventData { pointerEnter = hoveredObject };
        foreach (var h in hoveredObject.GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(hovered);
    }

    /// <summary>The screen: every active Text and InputField with its text, but for those on a disabled Canvas.</summary>
    public static string Show()
    {
        var sb = new System.Text.StringBuilder($"== {SceneManager.GetActiveScene()?.name} ==\n");
        bool shown(Component c) => !(c.GetComponentInParent<Canvas>() is Canvas canvas) || canvas.enabled;
        var fields = UnityEngine.Object.FindObjectsOfType<InputField>();
        foreach (var f in fields) if (shown(f)) sb.Append($"[{f.name}] {f.text}\n");
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Text>())
            if (t.enabled && t.text != "" && shown(t) && !fields.Any(f => f.textComponent == t)) sb.Append($"{t.name}: {t.text}\n");
        return sb.ToString();
    }
}
