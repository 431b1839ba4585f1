// Stand-in for UnityEngine's runtime services (Unity engine): Time, Application, Screen (a 1080x1920
// phone), Debug (to standard output), Resources (plain text data files beside the program),
// ScriptableObject, Sprite, AudioClip, yield instructions and the platform enums.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
        }
        internal static void Reset() { timeScale = 1f; deltaTime = unscaledDeltaTime = time = unscaledTime = 0f; }
    }

    public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { English, Japanese }

    public static class Application
    {
        public static int targetFrameRate = 30;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Only Japanese or English comes out, chosen from the current UI culture of the process,
        /// while Unity reports the device's language from many more values.
        /// </summary>
        public static SystemLanguage systemLanguage =
            CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja" ? SystemLanguage.Japanese : SystemLanguage.English;
        public static string persistentDataPath
        {
            get
            {
                // Unity gives a fixed folder per app; here it comes from GAME_DATA_PATH or a
                // SaveData folder beside the program, created on each read.
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(AppContext.BaseDirectory, "SaveData");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        // 開いたアドレス（最後のもの）
        public static string LastOpenedURL { get; private set; }
        public static void OpenURL(string url)
        {
            // Unlike Unity, which hands the address to the system, nothing opens; the address is
            // kept and printed.
            LastOpenedURL = url;
            Console.WriteLine("OpenURL: " + url);
        }
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
        public static Rect safeArea => new Rect(0, 0, width, height);
    }

    public static class Debug
    {
        public static bool Quiet;
        public static void Log(object message) { if (!Quiet) Console.WriteLine(message); }
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public class ScriptableObject : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { public float length = 1f; }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Resources
    {
        // Resources/名前.txt：1 行目にクラス名、2 行目に Param の項目名（タブ区切り）、以下 1 行 1 Param。
        // 配列の項目はひとつのセルに空白区切りで並べる。
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (!File.Exists(file)) return null;
            string[] lines = File.ReadAllLines(file);
            Type type = typeof(Resources).Assembly.GetType(lines[0].Trim());
            Object asset = (Object)Activator.CreateInstance(type);
            asset.name = path;
            FieldInfo list = type.GetField("param");
            Type rowType = list.FieldType.GetGenericArguments()[0];
            System.Collections.IList rows = (System.Collections.IList)list.GetValue(asset);
            string[] header = lines[1].Split('\t');
            for (int l = 2; l < lines.Length; l++)
            {
                if (lines[l].Length == 0) continue;
                string[] cells = lines[l].Split('\t');
                object row = Activator.CreateInstance(rowType);
                for (int i = 0; i < header.Length && i < cells.Length; i++)
                {
                    FieldInfo f = rowType.GetField(header[i]);
                    f.SetValue(row, Parse(f.FieldType, cells[i]));
                }
                rows.Add(row);
            }
            return asset;
        }

        static object Parse(Type t, string cell)
        {
            if (t.IsArray)
            {
                string[] items = cell.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                Array a = Array.CreateInstance(t.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) a.SetValue(Parse(t.GetElementType(), items[i]), i);
                return a;
            }
            if (t == typeof(string)) return cell;
            if (t.IsEnum) return Enum.Parse(t, cell);
            return Convert.ChangeType(cell, t, CultureInfo.InvariantCulture);
        }

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation(true);
    }
}
