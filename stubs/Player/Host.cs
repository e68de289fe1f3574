// Stand-in for the Unity player (the host's part): the scene start, the frame loop and input delivery.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;

public class Host
{
    readonly Queue<Action> m_Steps = new Queue<Action>();
    float m_Waiting;

    public bool Quit { get; private set; }
    /// <summary>A command is still running (a wait or a drag's frames).</summary>
    public bool Busy => m_Waiting > 0 || m_Steps.Count > 0;

    public void Start(string scene)
    {
        Engine.SceneBuilder = Scenes.Build;
        Engine.LoadNow(scene);
    }

    public void Frame(float deltaTime)
    {
        if (m_Waiting > 0) m_Waiting -= deltaTime;
        else if (m_Steps.Count > 0) m_Steps.Dequeue()();
        Engine.Frame(deltaTime);
    }

    /// <summary>Carries out one command line; what it prints goes to standard output.</summary>
    public void Command(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "tap": Tap(Target(words[1])); break;
            case "drag": Drag(Target(words[1]), new Vector2(float.Parse(words[2]), float.Parse(words[3]))); break;
            case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); break;
            case "wait": m_Waiting = float.Parse(words[1]); break;
            case "screen": Console.Write(Screen()); break;
            case "focus":
                bool focus = bool.Parse(words[1]);
                Engine.ApplicationMessage("OnApplicationFocus", focus);
                Engine.ApplicationMessage("OnApplicationPause", !focus);
                break;
            case "quit":
                Engine.ApplicationMessage("OnApplicationQuit");
                Quit = true;
                break;
            default: Console.WriteLine("unknown command: " + line); break;
        }
    }

    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    /// <summary>
    /// The active object named by the path's last part whose hierarchy holds the path's other parts in
    /// order (e.g. SignInPanel/m_BtnSignIn); of several, the last one drawn.
    /// </summary>
    public static GameObject Target(string path)
    {
        string[] parts = path.Split('/');
        GameObject found = null;
        foreach (GameObject root in Engine.Roots())
            foreach (Transform t in root.GetComponentsInChildren<Transform>())
            {
                if (t.name != parts[parts.Length - 1]) continue;
                int i = parts.Length - 2;
                for (Transform up = t.parent; up != null && i >= 0; up = up.parent)
                    if (up.name == parts[i]) i--;
                if (i < 0) found = t.gameObject;
            }
        if (found == null) Console.WriteLine("no active object at " + path);
        return found;
    }

    /// <summary>Where an object shows on the screen: through its canvas's camera, or the main camera for the field.</summary>
    public static Vector2 ScreenPoint(GameObject go)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
            if (t.GetComponent<Canvas>() is Canvas canvas)
                return RectTransformUtility.WorldToScreenPoint(canvas.worldCamera, go.transform.position);
        return Camera.main != null ? (Vector2)Camera.main.WorldToScreenPoint(go.transform.position) : (Vector2)go.transform.position;
    }

    public static void Tap(GameObject target)
    {
        if (target == null) return;
        var data = new PointerEventData { position = ScreenPoint(target), pressPosition = ScreenPoint(target), pointerPress = target };
        Input.mousePosition = data.position;
        Input.PressMouseButton(0);
        EventSystem.Send(target, EventTriggerType.PointerDown, data);
        EventSystem.Send(target, EventTriggerType.PointerUp, data);
        EventSystem.Send(target, EventTriggerType.PointerClick, data);
    }

    /// <summary>Begin drag, drag over a few frames and end drag at the screen point, then pointer up.</summary>
    public void Drag(GameObject target, Vector2 to)
    {
        if (target == null) return;
        Vector2 from = ScreenPoint(target);
        var data = new PointerEventData { position = from, pressPosition = from, pointerPress = target };
        Input.mousePosition = from;
        Input.PressMouseButton(0);
        EventSystem.Send(target, EventTriggerType.PointerDown, data);
        m_Steps.Enqueue(() => { data.dragging = true; EventSystem.Send(target, EventTriggerType.BeginDrag, data); });
        const int steps = 5;
        for (int i = 1; i <= steps; i++)
        {
            Vector2 at = from + (to - from) * ((float)i / steps);
            m_Steps.Enqueue(() =>
            {
                data.delta = at - data.position;
                data.position = at;
                Input.mousePosition = at;
                EventSystem.Send(target, EventTriggerType.Drag, data);
            });
        }
        m_Steps.Enqueue(() =>
        {
            EventSystem.Send(target, EventTriggerType.EndDrag, data);
            data.dragging = false;
            EventSystem.Send(target, EventTriggerType.PointerUp, data);
        });
    }

    /// <summary>The renderer's stand-in: the open panels (with their scale while it is not 1) and the active UI objects under them, with their texts.</summary>
    public static string Screen()
    {
        var text = new StringBuilder();
        foreach (GameObject root in Engine.Roots())
            foreach (Transform t in root.GetComponentsInChildren<Transform>())
            {
                string label = null;
                if (t.GetComponent<UIBasePanel>() != null) label = t.localScale == Vector3.one ? "[panel]" : "[panel] scale " + t.localScale.x.ToString("0.00");
                else if (t.GetComponent<TMPro.TMP_Text>() is TMPro.TMP_Text tmp && tmp.text != "") label = "\"" + tmp.text + "\"";
                else if (t.GetComponent<UnityEngine.UI.Text>() is UnityEngine.UI.Text txt && txt.text != "") label = "\"" + txt.text + "\"";
                else if (t.GetComponent<UnityEngine.UI.Selectable>() != null) label = "[button]";
                if (label != null) text.AppendLine(PathOf(t) + " " + label);
            }
        return text.ToString();
    }
}
