// Stand-in for UnityEngine.WWWForm: form fields sent url-encoded.
using System.Collections.Generic;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// Keeps the raw string, where Unity's WWWForm stores the value as UTF-8 bytes when it is
        /// added.
        /// </summary>
        public void AddField(string fieldName, string value) => m_Fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }
}
