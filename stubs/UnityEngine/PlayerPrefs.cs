// Stand-in for Unity's PlayerPrefs (engine stand-in, no renderer): kept in memory, cleared by Host.Reset.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> s_Ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            int v;
            return s_Ints.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value) { s_Ints[key] = value; }

        public static void DeleteAll() { s_Ints.Clear(); }
    }
}
