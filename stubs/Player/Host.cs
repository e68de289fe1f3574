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

    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + NameOf(t);

    /// <summary>The object's name, with its place among its siblings of that name where the name repeats (e.g. ShopItem[0]).</summary>
    static string NameOf(Transform t)
    {
        int place = 0, count = 0;
        foreach (Transform sibling in t.parent)
        {
            if (sibling == t) place = count;
            if (sibling.name == t.name) count++;
        }
        return count > 1 ? t.name + "[" + place + "]" : t.name;
    }

    static bool Names(string part, Transform t) => part == t.name || part.EndsWith("]") && t.parent != null && part == NameOf(t);

    /// <summary>
    /// The active object named by the path's last part whose hierarchy holds the path's other parts in
    /// order (e.g. SignInPanel/m_BtnSignIn); of several, the last one drawn. A part NAME[N] names the
    /// Nth (from 0) of the siblings called NAME.
    /// </summary>
    public static GameObject Target(string path)
    {
        string[] parts = path.Split('/');
        GameObject found = null;
        foreach (GameObject root in Engine.Roots())
            foreach (Transform t in root.GetComponentsInChildren<Transform>())
            {
                if (!Names(parts[parts.Length - 1], t)) continue;
                int i = parts.Length - 2;
                for (Transform up = t.parent; up != null && i >= 0; up = up.parent)
                    if (Names(parts[i], up)) i--;
                if (i < 0) found = t.gameObject;
            }
        if (found == null) Console.WriteLine("no active object at " + path);
        return found;
    }

    /// <summary>Where an object shows on the screen: through its canvas's camera, or the main camera for the field.</summary>
    public static Vector2 ScreenPoint(GameObject go)
    {
        if (CanvasOf(go.transform) is Canvas canvas)
            return RectTransformUtility.WorldToScreenPoint(canvas.worldCamera, go.transform.position);
        return Camera.main != null ? (Vector2)Camera.main.WorldToScreenPoint(go.transform.position) : (Vector2)go.transform.position;
    }

    static Canvas CanvasOf(Transform t)
    {
        for (; t != null; t = t.parent)
            if (t.GetComponent<Canvas>() is Canvas canvas) return canvas;
        return null;
    }

    /// <summary>
    /// The UI raycaster's part: the active raycast filters drawn above the target (the UI over the field, later
    /// over earlier in the UI), the topmost first, are asked at the touch's point with their canvas's camera;
    /// the first that answers true takes the touch.
    /// </summary>
    static GameObject Raycast(GameObject target, Vector2 at)
    {
        var ui = new List<Transform>();
        foreach (GameObject root in Engine.Roots())
            foreach (Transform t in root.GetComponentsInChildren<Transform>())
                if (CanvasOf(t) != null) ui.Add(t);
        for (int i = ui.Count - 1; i > ui.IndexOf(target.transform); i--)
            foreach (Component c in ui[i].GetComponents<Component>())
                if (c is ICanvasRaycastFilter filter && ((Behaviour)c).isActiveAndEnabled
                    && filter.IsRaycastLocationValid(at, CanvasOf(ui[i]).worldCamera))
                {
                    Console.WriteLine("touch at " + PathOf(target.transform) + " taken by " + PathOf(ui[i]));
                    return ui[i].gameObject;
                }
        return target;
    }

    public static void Tap(GameObject target)
    {
        if (target == null) return;
        Vector2 at = ScreenPoint(target);
        Input.mousePosition = at;
        target = Raycast(target, at);
        var data = new PointerEventData { position = at, pressPosition = at, pointerPress = target };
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
        Input.mousePosition = from;
        target = Raycast(target, from);
        var data = new PointerEventData { position = from, pressPosition = from, pointerPress = target };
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

    /// <summary>
    /// The renderer's and the speaker's stand-in: the open panels (with their scale while it is not 1), the active UI
    /// objects under them with their texts and toggles' states, and the sounds playing with their clips.
    /// </summary>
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
                else if (t.GetComponent<UnityEngine.UI.Toggle>() is UnityEngine.UI.Toggle toggle) label = toggle.isOn ? "[toggle on]" : "[toggle off]";
                else if (t.GetComponent<UnityEngine.UI.Selectable>() != null) label = "[button]";
                if (label != null) text.AppendLine(PathOf(t) + " " + label);
                foreach (AudioSource sound in t.GetComponents<AudioSource>())
                    if (sound.isPlaying) text.AppendLine(PathOf(t) + " [sound] " + sound.clip.name);
            }
        return text.ToString();
    }
}
