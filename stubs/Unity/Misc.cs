// Stands in for Unity's services: Application, PlayerPrefs, Resources, ScriptableObject, JsonUtility, SystemInfo, WWW, Debug, Screen, AndroidJavaClass, attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Every attribute here has an empty body, so header text, ranges and other arguments are
    /// ignored and nothing reads them.
    /// </summary>
    public class PropertyAttribute : Attribute { }
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute(int minLines, int maxLines) { } }
    public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }

    public static class Application
    {
        public static string openedURL;
        public static bool quitCalled;
        /// <summary>
        /// This stub returns a fixed string, unlike Unity, which returns the product name from the
        /// player settings.
        /// </summary>
        public static string productName { get { return "DalreTro"; } }
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("DALRETRO_DATA");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".dalretro");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        /// <summary>
        /// This stub only records and logs the URL, unlike Unity, which hands it to the system to
        /// open.
        /// </summary>
        public static void OpenURL(string url) { openedURL = url; Debug.Log("Open URL: " + url); }
        /// <summary>
        /// This stub only sets a flag that callers can check, unlike Unity, which closes the
        /// running player.
        /// </summary>
        public static void Quit() { quitCalled = true; }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                string id = Environment.GetEnvironmentVariable("DALRETRO_DEVICE_ID");
                if (!string.IsNullOrEmpty(id)) return id;
                string seed = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                return Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(seed))).ToLowerInvariant();
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1280 by 720 in this stub, unlike Unity, which reports the
        /// current screen or window size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout;
    }

    /// <summary>
    /// This stub's Vibrate does nothing, unlike Unity's, which vibrates a handheld device.
    /// </summary>
    public static class Handheld { public static void Vibrate() { } }

    public static class Debug
    {
        /// <summary>
        /// This stub always gives false, unlike Unity, which gives true in the editor and in
        /// development builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
        public static void LogException(Exception exception, Object context) { Console.Error.WriteLine(exception); }
    }

    public static class PlayerPrefs
    {
        class Store { public Dictionary<string, int> ints = new Dictionary<string, int>(); public Dictionary<string, string> strings = new Dictionary<string, string>(); }
        static Store store;
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        static string file { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }
        static Store S { get { return store ?? (store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file), options) : new Store()); } }
        internal static void Reload() { store = null; }

        public static int GetInt(string key, int defaultValue = 0) { int v; return S.ints.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { S.strings.Remove(key); S.ints[key] = value; }
        public static string GetString(string key, string defaultValue = "") { string v; return S.strings.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetString(string key, string value) { S.ints.Remove(key); S.strings[key] = value; }
        public static void DeleteAll() { S.ints.Clear(); S.strings.Clear(); }
        public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(S, options)); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        internal static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            return so;
        }
    }

    public static class Resources
    {
        internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static Dictionary<string, Object> data = new Dictionary<string, Object>();
        static string Dir { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, null); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        internal static Object Load(string path, Type type)
        {
            GameObject prefab;
            if (prefabs.TryGetValue(path, out prefab)) return type == typeof(Transform) ? prefab.transform : type == null || type == typeof(GameObject) ? prefab : null;
            if (type == typeof(GameObject) || type == typeof(Transform)) return null;
            if (type == null || typeof(ScriptableObject).IsAssignableFrom(type))
            {
                Object o;
                if (data.TryGetValue(path, out o)) return o;
                string file = Path.Combine(Dir, path + ".json");
                string typeName = Path.GetFileName(path);
                Type t = type ?? AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                    .FirstOrDefault(x => x.Name == typeName && typeof(ScriptableObject).IsAssignableFrom(x));
                if (t == null || !File.Exists(file)) return null;
                ScriptableObject so = ScriptableObject.CreateInstance(t);
                so.name = typeName;
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
                return data[path] = so;
            }
            // When no registered asset matches, this stub builds a blank instance named after the
            // last path segment, unlike Unity, which returns null.
            var blank = (Object)Activator.CreateInstance(type, true);
            blank.name = Path.GetFileName(path);
            return blank;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string file = Path.Combine(Dir, path + ".count");
            int n = File.Exists(file) ? int.Parse(File.ReadAllText(file).Trim()) : 0;
            return Enumerable.Range(0, n).Select(i => (T)Load(path + "_" + i, typeof(T))).ToArray();
        }

        /// <summary>
        /// This stub loads right away and returns a request already marked done, unlike Unity,
        /// which can finish the load over later frames.
        /// </summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return new ResourceRequest { asset = Load<T>(path), isDone = true }; }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }

    public static class JsonUtility
    {
        class ObjectRefs : JsonConverterFactory
        {
            public override bool CanConvert(Type t) { return typeof(Object).IsAssignableFrom(t); }
            public override JsonConverter CreateConverter(Type t, JsonSerializerOptions o) { return (JsonConverter)Activator.CreateInstance(typeof(Ref<>).MakeGenericType(t)); }
        }
        class Ref<T> : JsonConverter<T> where T : Object
        {
            public override T Read(ref Utf8JsonReader r, Type t, JsonSerializerOptions o)
            {
                if (r.TokenType != JsonTokenType.String) { r.Skip(); return null; }
                return Resources.Load(r.GetString(), typeof(T)) as T;
            }
            /// <summary>
            /// Object references are written as JSON null in this stub, unlike Unity, which writes
            /// an instance ID for them.
            /// </summary>
            public override void Write(Utf8JsonWriter w, T v, JsonSerializerOptions o) { w.WriteNullValue(); }
        }
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new ObjectRefs() } };

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute))) yield return f;
        }

        public static string ToJson(object obj)
        {
            var d = new Dictionary<string, object>();
            foreach (FieldInfo f in Fields(obj.GetType())) d[f.Name] = JsonSerializer.SerializeToElement(f.GetValue(obj), f.FieldType, options);
            return JsonSerializer.Serialize(d);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                    foreach (FieldInfo f in Fields(objectToOverwrite.GetType()))
                    {
                        JsonElement e;
                        if (doc.RootElement.TryGetProperty(f.Name, out e)) f.SetValue(objectToOverwrite, e.Deserialize(f.FieldType, options));
                    }
            }
            catch (JsonException ex) { throw new ArgumentException(ex.Message, ex); }
        }
    }

    public sealed class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient();
        volatile bool done;
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public bool isDone { get { return done; } }
        public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }
        /// <summary>
        /// This stub gives a new empty texture each time and ignores the downloaded bytes, unlike
        /// Unity, which decodes the downloaded image.
        /// </summary>
        public Texture2D texture { get { return new Texture2D(); } }

        public WWW(string url)
        {
            Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage r = await http.GetAsync(url);
                    bytes = await r.Content.ReadAsByteArrayAsync();
                    if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
                catch (Exception e) { error = e.Message; bytes = new byte[0]; }
                done = true;
            });
        }

        public void Dispose() { }
    }

    public class AndroidJavaObject : IDisposable
    {
        static bool ttsInit;
        internal static float ttsRate = 1, ttsPitch = 1;
        internal static string ttsLastSpoken;
        internal static void Reset() { ttsInit = false; ttsRate = ttsPitch = 1; ttsLastSpoken = null; }

        public T CallStatic<T>(string methodName, params object[] args) { return (T)CallStatic(methodName, args, typeof(T)); }
        public void CallStatic(string methodName, params object[] args) { CallStatic(methodName, args, null); }

        object CallStatic(string m, object[] a, Type t)
        {
            switch (m)
            {
                case "GetDeviceCountry": return System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName;
                case "init": ttsInit = true; ttsRate = (float)a[0]; ttsPitch = (float)a[1]; return null;
                case "shutdown": ttsInit = false; return null;
                case "isInitDone": return ttsInit;
                case "isSpeaking": return false;
                case "getStatus": return ttsInit ? 0 : -1;
                case "setSpeechRate": ttsRate = (float)a[0]; return 0;
                case "setPitch": ttsPitch = (float)a[0]; return 0;
                case "speak": ttsLastSpoken = (string)a[0]; return 0;
            }
            // A method name not handled above gives a default value or null in this stub, unlike
            // Unity, which throws when the Java method is not found.
            return t != null && t.IsValueType ? Activator.CreateInstance(t) : null;
        }

        public void Dispose() { }
    }

    /// <summary>
    /// The class name is ignored, so every instance answers the same fixed set of method names.
    /// </summary>
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) { } }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
