// Stand-in for Unity's assets: art, audio, shaders and materials are blank placeholders named after
// their path; TextAsset holds the text of a data file.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ScriptableObject : Object { }

    public class Texture : Object
    {
        public int width { get; set; } = 100;
        public int height { get; set; } = 100;
        public FilterMode filterMode { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// depthBuffer and format are ignored and each call makes a new texture, where Unity reuses
        /// pooled ones; ReleaseTemporary does nothing.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) => new RenderTexture { width = width, height = height };
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; } = new Texture2D();
        public Rect rect => new Rect(0, 0, texture.width, texture.height);
        public Rect textureRect => rect;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Unity returns null for an unknown shader name; here every name gives a new blank shader.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; name = shader?.name; }
        public Material(Material source) { shader = source.shader; name = source.name; m_Values = new Dictionary<string, object>(source.m_Values); }
        public Shader shader { get; set; }
        public float GetFloat(string name) => m_Values.TryGetValue(name, out object v) ? (float)v : 0f;
        public void SetFloat(string name, float value) => m_Values[name] = value;
        public void SetInt(string name, int value) => m_Values[name] = (float)value;
        public void SetColor(string name, Color value) => m_Values[name] = value;
        public void SetVector(string name, Vector4 value) => m_Values[name] = value;
        public void SetTexture(string name, Texture value) => m_Values[name] = value;
    }

    public sealed class AudioClip : Object
    {
        // A blank clip plays for a fixed length.
        public float length => 2f;
    }

    public sealed class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }
}
