// Stand-in for UnityEngine's static services: Time, Input, Debug, Application, Screen, SystemInfo,
// LayerMask, SortingLayer, Graphics, and the attributes and enums the game uses.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        /// <summary>
        /// Equals game time, advanced frame by frame through Advance; Unity's value is real time
        /// since startup, apart from the frames' deltaTime.
        /// </summary>
        public static float realtimeSinceStartup => time;
        internal static void Advance(float dt) { deltaTime = dt; time += dt; }
        internal static void Reset() { deltaTime = 0; time = 0; }
    }

    public enum KeyCode { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    /// <summary>Input as the host delivers it: mouse position and presses, keys down for one frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        static readonly HashSet<int> s_ButtonsDown = new HashSet<int>();
        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; }
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => new Touch { position = mousePosition };
        public static bool GetKeyDown(KeyCode key) => s_KeysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => s_ButtonsDown.Contains(button);
        public static void PressKey(KeyCode key) => s_KeysDown.Add(key);
        public static void PressMouseButton(int button) => s_ButtonsDown.Add(button);
        internal static void EndFrame() { s_KeysDown.Clear(); s_ButtonsDown.Clear(); }
    }

    public static class Debug
    {
        static readonly object s_Lock = new object();
        static void Write(string text) { lock (s_Lock) Console.Out.WriteLine(text); }
        public static void Log(object message) => Write(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Write("Warning: " + message);
        public static void LogError(object message) => Write("Error: " + message);
        public static void LogException(Exception e) => Write("Exception: " + e);
    }

    public static class Application
    {
        public static bool isMobilePlatform => false;
        /// <summary>
        /// Only logs the address here; Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1080 by 1920 portrait size here; Unity reports the real screen or window.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static int sleepTimeout { get; set; }
    }

    public static class SystemInfo
    {
        public static string deviceModel => "StandIn";
        // One id per machine and user, stable across starts, as a phone's is.
        public static string deviceUniqueIdentifier =>
            new Guid(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToString("N");
    }

    /// <summary>Layers as the project's settings name them: built-in ones first, then one index for each other name.</summary>
    public struct LayerMask
    {
        static readonly List<string> s_Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        public static int NameToLayer(string layerName)
        {
            int i = s_Names.IndexOf(layerName);
            // An undefined name gets a new layer index appended here, and later calls return that
            // index; Unity returns -1 for a name not in the project's settings.
            if (i >= 0 && layerName != "") return i;
            s_Names.Add(layerName);
            return s_Names.Count - 1;
        }
    }

    public sealed class SortingLayer
    {
        static readonly List<string> s_Names = new List<string> { "Default" };
        public static int NameToID(string name)
        {
            if (!s_Names.Contains(name)) s_Names.Add(name);
            return s_Names.IndexOf(name);
        }
    }

    /// <summary>Drawing is the renderer's part: a blit draws nothing here.</summary>
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum RenderTextureFormat { ARGB32, Depth, ARGBHalf }
    public enum TextureFormat { RGBA32 = 4 }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    public class PropertyAttribute : Attribute { }
    public class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type m_Type;
        public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
    }
}
