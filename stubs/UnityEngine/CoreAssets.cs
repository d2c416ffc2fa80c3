// Stand-in for the Unity engine (UnityEngine): assets and Resources, audio, particles, animators, Application, Screen, SystemInfo, JsonUtility and the Android plugin bridge.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using UnityEngine.Serialization;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        [NonSerialized] byte[] data;
        public TextAsset() : this(new byte[0]) { }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public byte[] bytes => data;
        public string text => new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd();
    }

    public class Sprite : Object { }
    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader, so a lookup never fails in this stub, unlike Unity, where
        /// Shader.Find gives null when no shader has that name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }
    public class Material : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public Material(Shader shader) { name = shader?.name ?? ""; }
        public void SetInt(string name, int value) => values[name] = value;
        public void SetFloat(string name, float value) => values[name] = value;
        public int GetInt(string name) => (int)GetFloat(name);
        public float GetFloat(string name) => values.TryGetValue(name, out var v) ? v : 0;
    }
    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip reports one second in this stub, unlike Unity, where length is read-only and
        /// comes from the clip's audio data.
        /// </summary>
        public float length = 1;
    }
    public class AssetBundle : Object { }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        [NonSerialized] bool playing;
        [NonSerialized] float start;
        public bool isPlaying => playing && clip != null && (loop || Time.time - start < clip.length);
        public void Play() { playing = true; start = Time.time; }
        public void Stop() => playing = false;
    }

    public sealed class ParticleSystem : Component
    {
        /// <summary>
        /// Every system counts as playing for one second after Play in this stub, unlike Unity,
        /// where the main module's duration and particle lifetimes decide when playback ends.
        /// </summary>
        const float duration = 1;
        [NonSerialized] bool playing = true;
        [NonSerialized] float start = Time.time;
        public bool isPlaying => playing && Time.time - start < duration;
        public bool isStopped => !isPlaying;
        public void Play(bool withChildren = true) { foreach (var p in All(withChildren)) { p.playing = true; p.start = Time.time; } }
        public void Stop(bool withChildren = true) { foreach (var p in All(withChildren)) p.playing = false; }
        ParticleSystem[] All(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }
    public sealed class TrailRenderer : Renderer { }

    public sealed class Animator : Behaviour
    {
        [NonSerialized] string state = "";
        [NonSerialized] float start;
        /// <summary>
        /// The layer argument is ignored, and normalizedTime is taken as seconds to subtract from
        /// the start time, unlike Unity, where it is a fraction of the state's length.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) { state = stateName; start = Time.time - normalizedTime; }
        /// <summary>
        /// The normalizedTime reported is the seconds elapsed since Play, unlike Unity, where it is
        /// the fraction of the state's length played, so a 2-second state reaches 1 after 2 seconds
        /// there but after 1 second here.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state, Time.time - start);
    }
    public struct AnimatorStateInfo
    {
        readonly string state;
        public AnimatorStateInfo(string state, float normalizedTime) { this.state = state; this.normalizedTime = normalizedTime; }
        public float normalizedTime { get; }
        public bool IsName(string name) => state == name;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static string root;
        internal static string Root
        {
            get
            {
                if (root != null) return root;
                root = Path.Combine(AppContext.BaseDirectory, "Resources");
                for (var d = new DirectoryInfo(AppContext.BaseDirectory); !Directory.Exists(root) && d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "src", "Resources"))) root = Path.Combine(d.FullName, "src", "Resources");
                return root;
            }
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            var key = type.FullName + ":" + path;
            if (cache.TryGetValue(key, out var o) && !o.destroyed) return o;
            var dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            var name = Path.GetFileName(path);
            // A path with no matching file still yields an object in this stub: a new GameObject,
            // a component on one, or a fresh instance of the type. Unity's Resources.Load gives
            // null when nothing is found at the path.
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault(f => !f.EndsWith(".meta")) : null;
            if (file != null && type.IsAssignableFrom(typeof(TextAsset))) o = new TextAsset(File.ReadAllBytes(file));
            else if (type == typeof(Object) || type == typeof(GameObject)) o = Asset(new GameObject(name));
            else if (typeof(Component).IsAssignableFrom(type)) o = Asset(new GameObject(name)).GetComponent(type);
            else o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return cache[key] = o;
        }
        static GameObject Asset(GameObject g) { g.scene = false; Host.objects.Remove(g); return g; }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".meta"))
                .Select(f => Path.GetRelativePath(Root, f)).Select(f => Path.Combine(Path.GetDirectoryName(f), Path.GetFileNameWithoutExtension(f)))
                .Select(f => Load(f, typeof(T)) as T).Where(o => o != null).ToArray();
        }
    }

    public enum RuntimePlatform { Android = 11 }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
    }

    public static class Application
    {
        /// <summary>
        /// The platform is fixed to Android in this stub, unlike Unity, which reports the platform
        /// actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".mergetrade");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string dataPath => Path.GetDirectoryName(Resources.Root);
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static SystemLanguage systemLanguage
        {
            get
            {
                var c = CultureInfo.CurrentUICulture;
                if (c.TwoLetterISOLanguageName == "zh")
                    return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") || c.Name.EndsWith("MO") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                var i = Array.IndexOf(languages, c.TwoLetterISOLanguageName is "nb" or "nn" ? "no" : c.TwoLetterISOLanguageName);
                return i < 0 ? SystemLanguage.Unknown : (SystemLanguage)i;
            }
        }
        static readonly string[] languages = "af ar eu be bg ca zh cs da nl en et fo fi fr de el he hu is id it ja ko lv lt no pl pt ro ru sr sk sl es sv th tr uk vi".Split(' ');
        public static void Quit()
        {
            if (Host.quit) return;
            Host.quit = true;
            Host.Quit();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed to 1080 by 1920 in this stub, unlike Unity, which reports the current
        /// screen or window size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                var id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : "";
                if (id.Length == 0) id = Convert.ToHexString(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
                return id;
            }
        }
        public static string deviceName => Environment.MachineName;
        public static string deviceModel
        {
            get
            {
                const string f = "/sys/class/dmi/id/product_name";
                var m = File.Exists(f) ? File.ReadAllText(f).Trim() : "";
                return m.Length > 0 ? m : System.Runtime.InteropServices.RuntimeInformation.OSDescription;
            }
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            var o = Activator.CreateInstance(type, true);
            FromJsonOverwrite(json, o);
            return o;
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using var doc = JsonDocument.Parse(json);
            Fill(doc.RootElement, objectToOverwrite);
        }

        static void Fill(JsonElement e, object o)
        {
            if (e.ValueKind != JsonValueKind.Object) return;
            foreach (var f in Clone.Fields(o.GetType()))
            {
                if (!e.TryGetProperty(f.Name, out var v))
                {
                    var old = f.GetCustomAttributes<FormerlySerializedAs>().FirstOrDefault(a => e.TryGetProperty(a.oldName, out _));
                    if (old == null) continue;
                    v = e.GetProperty(old.oldName);
                }
                f.SetValue(o, Read(v, f.FieldType, f.GetValue(o)));
            }
        }

        static object Read(JsonElement e, Type t, object existing)
        {
            if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? existing : null;
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ToString();
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0;
            if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt64());
            if (t.IsPrimitive || t == typeof(decimal))
                return e.TryGetInt64(out var l) && t != typeof(float) && t != typeof(double) ? Convert.ChangeType(l, t) : Convert.ChangeType(e.GetDouble(), t);
            if (typeof(Object).IsAssignableFrom(t)) return e.ValueKind == JsonValueKind.String ? Resources.Load(e.GetString(), t) : existing;
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = e.EnumerateArray().Select(x => Read(x, et, null)).ToList();
                if (!t.IsArray) { var list = (IList)Activator.CreateInstance(t); items.ForEach(x => list.Add(x)); return list; }
                var arr = Array.CreateInstance(et, items.Count);
                for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                return arr;
            }
            var o = existing ?? Activator.CreateInstance(t, true);
            Fill(e, o);
            return o;
        }
    }

    public class AndroidJavaClass
    {
        readonly Type type;
        public AndroidJavaClass(string className)
        {
            // The class name is looked up as a .NET type in this stub's assembly, unlike Unity,
            // which resolves a Java class through JNI.
            type = typeof(AndroidJavaClass).Assembly.GetType(className) ?? throw new Exception("java.lang.ClassNotFoundException: " + className);
        }
        object Call(string methodName, object[] args)
        {
            // The method is picked as the first public static one with that name and parameter
            // count, and argument types are not checked, unlike Unity, which matches the call by
            // its JNI signature.
            var m = type.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length)
                ?? throw new Exception("java.lang.NoSuchMethodError: " + methodName);
            return m.Invoke(null, args);
        }
        public void CallStatic(string methodName, params object[] args) => Call(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => (T)Convert.ChangeType(Call(methodName, args), typeof(T));
    }
}

namespace com.lorronex.tools
{
    public static class TimeUtils
    {
        public static long getUptime() => Environment.TickCount64 / 1000;
        public static long getTimestamp() => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    public static class LinkApp
    {
        public static void showGooglePlay(string id) => UnityEngine.Debug.Log("https://play.google.com/store/apps/details?id=" + id);
    }
}
