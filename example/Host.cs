using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// ホストの役：フレームを 30 fps で回し、コマンドを UI のボタンやイベントのように渡す。
///   &lt;object&gt; &lt;method&gt; [args]  名前のアクティブなオブジェクトのスクリプト（なければ GameObject）の public メソッドを呼ぶ
///   wait &lt;秒&gt;                その時間ぶんフレームを回す
///   pause / resume            OnApplicationPause(true/false) を送る
///   show                      アクティブなテキストを「名前: テキスト」で並べる
/// </summary>
public static class Host
{
    public const float Fps = 30f;

    public static void Start()
    {
        Engine.Reset();
        Scenes.Register();
        Engine.LoadScene("TitleScene");
        Engine.Frame(1f / Fps);
    }

    public static List<string> Command(string line)
    {
        List<string> output = new List<string>();
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return output;
        switch (words[0])
        {
            case "wait":
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture), Fps);
                return output;
            case "pause":
            case "resume":
                Engine.Pause(words[0] == "pause");
                break;
            case "show":
                output.AddRange(Show());
                return output;
            default:
                if (words.Length < 2) output.Add("? " + line);
                else output.AddRange(Invoke(words[0], words[1], words[2..]));
                break;
        }
        Engine.Frame(1f / Fps);
        return output;
    }

    // 画面（テキストだけ）
    public static List<string> Show()
    {
        List<string> lines = new List<string>();
        foreach (GameObject go in Engine.Objects)
        {
            if (!go.activeInHierarchy) continue;
            foreach (TMPro.TMP_Text t in go.GetComponents<TMPro.TMP_Text>())
                if (t.enabled && !string.IsNullOrEmpty(t.text)) lines.Add(go.name + ": " + t.text);
        }
        return lines;
    }

    static List<string> Invoke(string objectName, string method, string[] args)
    {
        List<string> output = new List<string>();
        GameObject go = GameObject.Find(objectName);
        if (go == null) { output.Add("no active object: " + objectName); return output; }
        bool called = false;
        foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>())
            called |= TryCall(m, method, args, output);
        if (!called && !TryCall(go, method, args, output)) output.Add("no method: " + objectName + " " + method);
        return output;
    }

    static bool TryCall(object target, string method, string[] args, List<string> output)
    {
        foreach (MethodInfo mi in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
        {
            ParameterInfo[] ps = mi.GetParameters();
            if (mi.Name != method || ps.Length < args.Length || (ps.Length > args.Length && !ps[args.Length].IsOptional)) continue;
            object[] values = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
                values[i] = i < args.Length ? Convert(args[i], ps[i].ParameterType) : ps[i].DefaultValue;
            object result = Engine.Call(target, method, values);
            if (result != null) output.Add(result.ToString());
            return true;
        }
        return false;
    }

    static object Convert(string text, Type type)
    {
        if (type.IsEnum) return int.TryParse(text, out int n) ? Enum.ToObject(type, n) : Enum.Parse(type, text);
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }
}
