// Stand-in for Unity's built-in components: renderers, particles, colliders, camera, canvas, audio.
// Drawing and sound are the renderer's and the device's part: these keep their settings and state only.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public Material material { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; }
        public int sortingOrder { get; set; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Vector2 size { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer { }
    public sealed class LineRenderer : Renderer { }
    /// <summary>
    /// Clear has an empty body in this stub, so there are no trail points to drop; in Unity it
    /// removes every point the trail has laid down.
    /// </summary>
    public sealed class TrailRenderer : Renderer { public void Clear() { } }

    public sealed class ParticleSystem : Component
    {
        float m_Duration = 1f;
        bool m_Loop, m_PlayOnAwake = true;
        public float duration => m_Duration;
        public MainModule main => new MainModule(this);
        // The renderer's part: playing draws nothing here.
        public void Play() { }

        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }
            public float duration { get => m_System.m_Duration; set => m_System.m_Duration = value; }
            public bool loop { get => m_System.m_Loop; set => m_System.m_Loop = value; }
            public bool playOnAwake { get => m_System.m_PlayOnAwake; set => m_System.m_PlayOnAwake = value; }
        }
    }

    public class Collider2D : Behaviour { public bool isTrigger { get; set; } }
    public sealed class BoxCollider2D : Collider2D { }

    /// <summary>Orthographic camera over a Screen.width x Screen.height screen.</summary>
    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects())
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }
        /// <summary>
        /// This maps only an orthographic, unrotated view: the camera's rotation and projection
        /// mode never enter the maths, whereas Unity's conversion uses the camera's full
        /// projection.
        /// </summary>
        float UnitsPerPixel => 2f * orthographicSize / Screen.height;
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public sealed class AudioListener : Behaviour { }

    /// <summary>Plays a clip for its length: isPlaying and time follow the frames.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float volume { get; set; } = 1f;
        bool m_Playing;
        float m_Played, m_Since;
        public float time => m_Played + (m_Playing ? Time.time - m_Since : 0f);
        public bool isPlaying => m_Playing && clip != null && (loop || time < clip.length);
        public void Play() { m_Played = 0f; m_Since = Time.time; m_Playing = true; }
        public void Pause() { m_Played = time; m_Playing = false; }
        public void UnPause() { if (!m_Playing) { m_Since = Time.time; m_Playing = true; } }
        public void Stop() { m_Playing = false; m_Played = 0f; }
    }
}
