/*
 * Helpers for checking a host and port pair and for building a JSONClass from a plain dictionary.
 */
using System.Collections.Generic;
using com.zalrenix.server.simplejson;

namespace com.zalrenix.server.util
{
    public static class Util
    {
        public delegate void OnUnityUpdate();

        public static bool isAddressValid(string host, int port)
        {
            // Valid ports run from 1 to 65535, and a null or empty host always fails.
            return !string.IsNullOrEmpty(host) && port > 0 && port <= 65535;
        }

        public static JSONNode GetJsonObjectFromDictionary(Dictionary<string, object> dict)
        {
            JSONClass jsonObj = new JSONClass();
            foreach (KeyValuePair<string, object> pair in dict)
            {
                // JSONNode values are added unchanged, ints become raw JSONData printed unquoted,
                // and other values become quoted ToString text. For example, true becomes the
                // string "True", and null becomes JSONData holding null.
                jsonObj.Add(pair.Key, pair.Value as JSONNode ?? (pair.Value is int ? new JSONData((int)pair.Value) : (JSONNode)(pair.Value?.ToString())));
            }
            return jsonObj;
        }
    }
}
