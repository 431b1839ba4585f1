// Stand-in for UnityEngine's Animator and ParticleSystem (Unity engine). An Animator plays the clip
// that the scene gives it: time runs by the frame (times the "PlaySpeed" parameter where the clip
// says so), and each event it passes is sent by name to the GameObject's scripts, as Unity's
// animation events are. An object that becomes active starts its clip from the beginning.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public int intParameter;
        public AnimationEvent(float time, string functionName, int intParameter = 0)
        {
            this.time = time; this.functionName = functionName; this.intParameter = intParameter;
        }
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public bool loop;
        public string speedParameter;
        public List<AnimationEvent> events = new List<AnimationEvent>();
    }

    public class Animator : Behaviour
    {
        // シーンが与えるクリップ（ステート名はどれもこのクリップを指す）
        public AnimationClip clip;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        float clipTime;

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (clip != null) clipTime = normalizedTime * clip.length;
        }

        internal override void EngineEnable() => clipTime = 0f;

        // (前の時刻, 今の時刻] に入るイベントを送る。時刻 0 のイベントはクリップの頭で送る
        internal override void EngineTick(float dt)
        {
            if (clip == null || clip.length <= 0) return;
            float rate = (clip.speedParameter == null ? 1f : GetFloat(clip.speedParameter));
            if (rate <= 0 || (!clip.loop && clipTime >= clip.length)) return;
            float from = clipTime, to = clipTime + dt * rate;
            while (gameObject.activeInHierarchy && enabled)
            {
                float end = Mathf.Min(to, clip.length);
                foreach (AnimationEvent e in clip.events.ToArray())
                    if ((e.time > from || (e.time == 0 && from == 0)) && e.time <= end) Send(e);
                if (to < clip.length || !clip.loop) { clipTime = end; return; }
                to -= clip.length;
                from = clipTime = 0f;
                if (to <= 0) return;
            }
        }

        void Send(AnimationEvent e)
        {
            if (!gameObject.activeInHierarchy) return;
            foreach (Component c in gameObject.GetComponents<MonoBehaviour>())
            {
                if (Engine.Find(c.GetType(), e.functionName, 1) != null) Engine.Call(c, e.functionName, e.intParameter);
                else Engine.Call(c, e.functionName);
            }
        }
    }

    public class ParticleSystem : Component
    {
        public struct MainModule { }
        public bool isPlaying { get; private set; }
        public MainModule main => new MainModule();
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public class Camera : Behaviour
    {
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public static class RectTransformUtility
    {
        // 画面は 1 単位 1 ピクセル、原点は画面の中央
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) =>
            new Vector2(worldPoint.x + Screen.width / 2f, worldPoint.y + Screen.height / 2f);
    }
}
