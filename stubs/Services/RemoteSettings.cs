// Stand-in for Unity Remote Settings (UnityEngine.RemoteSettings): values its host sets, and the Updated event when it updates them.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated;

        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void Set(string key, object value)
        {
            values[key] = value;
        }

        public static void ForceUpdate()
        {
            // Raises Updated at once with the values already Set; Unity asks the server first and
            // raises it when the answer comes.
            Updated?.Invoke();
        }

        public static int GetInt(string key, int defaultValue)
        {
            object value;
            return values.TryGetValue(key, out value) ? System.Convert.ToInt32(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object value;
            return values.TryGetValue(key, out value) ? System.Convert.ToSingle(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        internal static void Reset()
        {
            values.Clear();
            Updated = null;
        }
    }
}
