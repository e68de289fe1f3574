// Stand-in for UnityEngine.JsonUtility, handing on to Newtonsoft.Json with Unity's rules: public and
// [SerializeField] fields (base class first), of serializable types only; no properties, no
// dictionaries; compact output; null strings, arrays and serializable classes written as empty.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings { ContractResolver = new UnityFields(), ObjectCreationHandling = ObjectCreationHandling.Replace };

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            // Newtonsoft accepts any target type here, top-level arrays and primitives included;
            // Unity's FromJson fills only plain serializable classes and structs.
            try { return JsonConvert.DeserializeObject(json, type, s_Settings); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }
        public static string ToJson(object obj) => obj == null ? "" : JsonConvert.SerializeObject(obj, s_Settings);

        internal static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            // Arrays of arrays and lists of lists pass this check because only the element type is
            // tested, so they are written here; Unity's serializer skips such nested collections.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsSerializable && !t.IsGenericType;
        }

        class UnityFields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                var chain = new List<Type>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
                var members = new List<MemberInfo>();
                foreach (Type t in chain)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsNotSerialized && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) && Serializable(f.FieldType))
                            members.Add(f);
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                p.ValueProvider = new EmptyForNull((FieldInfo)member, p.ValueProvider);
                return p;
            }
        }

        class EmptyForNull : IValueProvider
        {
            readonly FieldInfo m_Field;
            readonly IValueProvider m_Inner;
            public EmptyForNull(FieldInfo field, IValueProvider inner) { m_Field = field; m_Inner = inner; }
            public void SetValue(object target, object value) => m_Inner.SetValue(target, value);
            public object GetValue(object target)
            {
                object v = m_Inner.GetValue(target);
                if (v != null) return v;
                Type t = m_Field.FieldType;
                if (t == typeof(string)) return "";
                if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
                return t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : null;
            }
        }
    }
}
