// Stand-in for UnityEngine's audio (Unity engine): an AudioSource plays its clip for the clip's length
// (or on and on when it loops) against the audio clock AudioSettings.dspTime; nothing is heard.
namespace UnityEngine
{
    public static class AudioSettings
    {
        public static double dspTime => Time.unscaledTime;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public float volume = 1f;
        double startAt = double.MaxValue, pausedAt = -1;
        public void Play() { startAt = AudioSettings.dspTime; pausedAt = -1; }
        public void PlayScheduled(double time) { startAt = time; pausedAt = -1; }
        public void Stop() { startAt = double.MaxValue; pausedAt = -1; }
        public void Pause() { if (isPlaying) pausedAt = AudioSettings.dspTime; }
        public void UnPause()
        {
            if (pausedAt < 0) return;
            startAt += AudioSettings.dspTime - pausedAt;
            pausedAt = -1;
        }
        public bool isPlaying
        {
            get
            {
                if (clip == null || pausedAt >= 0 || !isActiveAndEnabled) return false;
                double t = AudioSettings.dspTime - startAt;
                return t >= 0 && (loop || t < clip.length);
            }
        }
    }
}
