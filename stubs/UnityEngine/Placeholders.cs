// Part of the Unity engine stand-in: what a scene leaves empty. A serialized field (public, or
// [SerializeField]) of an engine type (GameObject, a stand-in component, Sprite, AudioClip, or an
// array of them) or string[] that the scene builder did not set gets a blank object named after the
// field (arrays: 64 of them), as the art and objects of the real scene would stand there.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Placeholders
    {
        const int ArraySize = 64;

        internal static bool IsStub(Type t)
        {
            string ns = t.Namespace ?? "";
            return ns.StartsWith("UnityEngine") || ns == "TMPro" || ns.StartsWith("DG.") || t.Name == "WebViewObject";
        }

        internal static bool Serialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));

        static bool Fillable(Type t) =>
            t == typeof(GameObject) || t == typeof(Sprite) || t == typeof(AudioClip) ||
            (typeof(Component).IsAssignableFrom(t) && IsStub(t));

        internal static void Fill(List<Component> made)
        {
            foreach (Component c in made.ToArray())
            {
                if (c.destroyed || IsStub(c.GetType())) continue;
                for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!Serialized(f) || f.IsDefined(typeof(HideInInspector), false) || f.GetValue(c) != null) continue;
                        Type ft = f.FieldType;
                        if (ft == typeof(string[]))
                        {
                            string[] s = new string[ArraySize];
                            for (int i = 0; i < s.Length; i++) s[i] = f.Name + i;
                            f.SetValue(c, s);
                        }
                        else if (ft.IsArray && Fillable(ft.GetElementType()))
                        {
                            Array a = Array.CreateInstance(ft.GetElementType(), ArraySize);
                            for (int i = 0; i < a.Length; i++) a.SetValue(Blank(ft.GetElementType(), f.Name + "[" + i + "]", c.gameObject), i);
                            f.SetValue(c, a);
                        }
                        else if (Fillable(ft)) f.SetValue(c, Blank(ft, f.Name, c.gameObject));
                    }
            }
        }

        static object Blank(Type t, string name, GameObject owner)
        {
            if (t == typeof(Sprite)) return new Sprite { name = name };
            if (t == typeof(AudioClip)) return new AudioClip { name = name, length = 1f };
            GameObject go = new GameObject(name);
            go.transform.SetParent(owner.transform);
            if (t == typeof(GameObject)) return go;
            if (typeof(Transform).IsAssignableFrom(t)) return go.transform;
            return go.AddComponent(t);
        }
    }
}
