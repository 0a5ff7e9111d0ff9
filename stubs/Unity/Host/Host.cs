// Stands in for the host that runs the Unity player: the frame loop, a text view of the screen and typed input.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine.UI;

namespace UnityEngine.Host
{
    public static class Host
    {
        public static float DeltaTime = 0.05f;

        public static void Frame() { Loop.Frame(DeltaTime); }

        public static void Wait(float seconds)
        {
            float end = Time.time + seconds - 0.0001f;
            while (Time.time < end) { Frame(); Thread.Sleep((int)(DeltaTime * 1000)); }
        }

        public static bool WaitUntil(Func<bool> cond, float realSeconds = 10)
        {
            var sw = Stopwatch.StartNew();
            while (!cond() && sw.Elapsed.TotalSeconds < realSeconds) { Frame(); Thread.Sleep(2); }
            return cond();
        }

        public static string Screen()
        {
            var sb = new StringBuilder();
            foreach (GameObject g in GameObject.roots.ToArray()) Show(g, 0, sb);
            return sb.ToString();
        }

        static void Show(GameObject g, int depth, StringBuilder sb)
        {
            if (!g.activeInHierarchy) return;
            var own = g.components.Where(c => c is MonoBehaviour && !c.destroyed && c.GetType().Assembly != typeof(Host).Assembly).ToList();
            if (own.Count > 0) sb.Append(' ', depth * 2).AppendLine(string.Join(" ", own.Select(c => "[" + c.GetType().Name + "]")));
            int d = own.Count > 0 ? depth + 1 : depth;
            foreach (Text t in g.components.OfType<Text>())
                if (t.enabled && !string.IsNullOrEmpty(t.text)) sb.Append(' ', d * 2).AppendLine(t.text.Replace("\n", "\n" + new string(' ', d * 2)));
            foreach (Transform c in g.transform.children.ToArray()) Show(c.gameObject, d, sb);
        }

        static string PathOf(GameObject g) { return g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name; }

        public static object Tap(string target, string method, params string[] args)
        {
            int slash = target.LastIndexOf('/');
            string typeName = target.Substring(slash + 1), objName = slash < 0 ? null : target.Substring(0, slash);
            Component comp = GameObject.roots.ToArray().SelectMany(r => r.Walk()).Where(g => g.activeInHierarchy)
                .Where(g => objName == null || PathOf(g) == objName || PathOf(g).EndsWith("/" + objName))
                .SelectMany(g => g.components).FirstOrDefault(c => c.GetType().Name == typeName && !c.destroyed);
            if (comp == null) throw new InvalidOperationException("no active " + target);
            MethodInfo m = comp.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(x => x.Name == method && args.Length <= x.GetParameters().Length && x.GetParameters().Skip(args.Length).All(p => p.IsOptional));
            if (m == null) throw new InvalidOperationException("no public method " + typeName + "." + method + " taking " + args.Length + " argument(s)");
            Button off = GameObject.roots.ToArray().SelectMany(r => r.Walk()).SelectMany(g => g.components).OfType<Button>()
                .FirstOrDefault(b => !b.interactable && !b.destroyed && b.onClick.listeners.Any(l => l.Target == comp && l.Method.Name == method));
            if (off != null) throw new InvalidOperationException("button " + PathOf(off.gameObject) + " is switched off");
            ParameterInfo[] ps = m.GetParameters();
            object[] values = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
            try { return m.Invoke(comp, values); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        static object Convert(string s, Type t)
        {
            if (t.IsEnum) return Enum.Parse(t, s, true);
            return System.Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static void Key(KeyCode key) { Input.pending = key; }

        public static string Execute(string line)
        {
            List<string> w = Regex.Matches(line ?? "", "\"([^\"]*)\"|(\\S+)").Select(x => x.Groups[1].Success ? x.Groups[1].Value : x.Value).ToList();
            try
            {
                switch (w.Count == 0 ? "" : w[0].ToLowerInvariant())
                {
                    case "tap": Tap(w[1], w[2], w.Skip(3).ToArray()); Frame(); break;
                    case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); Frame(); break;
                    case "wait": Wait(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture)); break;
                    case "show": break;
                    default: return "error: commands are tap <target> <method> [args..], key <key>, wait <seconds>, show";
                }
            }
            catch (Exception e) { return "error: " + (e is ArgumentOutOfRangeException ? "missing argument" : e.Message); }
            return Screen();
        }

        public static void Reset()
        {
            Loop.Reset();
            foreach (GameObject g in Resources.prefabs.Values) Loop.DestroyNow(g);
            Resources.prefabs.Clear();
            Resources.data.Clear();
            PlayerPrefs.Reload();
            FB.Reset();
            Advertisements.Advertisement.Reset();
            AndroidJavaObject.Reset();
            Application.openedURL = null;
            Application.quitCalled = false;
        }

        public static void RegisterPrefab(string path, GameObject prefab)
        {
            prefab.MakeAsset();
            Resources.prefabs[path] = prefab;
        }
    }
}
