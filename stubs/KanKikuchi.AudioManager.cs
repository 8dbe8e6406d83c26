// Stand-in for the KanKikuchi AudioManager package (BGMManager, SEManager): keeps which clips play,
// their volume, pause and fades over frames, and prints each play and stop; not the real package.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace KanKikuchi.AudioManager
{
    public abstract class AudioManager<T> where T : AudioManager<T>, new()
    {
        static T instance;
        public static T Instance { get { if (instance == null) { instance = new T(); Engine.frameEnd += instance.Advance; } return instance; } }
        /// <summary>Clips named by path have no length here; a one-shot of a path counts as playing for this long.</summary>
        public const float UnknownLength = 1f;

        /// <summary>One playing (or delayed) clip.</summary>
        public class Player
        {
            public string name;
            public float volumeRate = 1, pitch = 1, delay, length, elapsed;
            public bool isLoop, paused;
            public float fadeFrom = 1, fadeTo = 1, fadeDuration, fadeTime;
            public Action fadeCallback;
            public float Volume => volumeRate * (fadeDuration > 0 ? Mathf.Lerp(fadeFrom, fadeTo, fadeTime / fadeDuration) : fadeTo);
        }
        protected readonly List<Player> players = new List<Player>();
        public float BaseVolume { get; private set; } = 1f;
        protected abstract string Tag { get; }

        public IReadOnlyList<Player> Players => players;
        public bool IsPlaying() => players.Any(p => !p.paused);
        public string[] GetCurrentAudioNames() => players.Select(p => p.name).ToArray();
        public void ChangeBaseVolume(float volume) => BaseVolume = Mathf.Clamp01(volume);

        protected Player Start(string name, float volumeRate, float delay, float pitch, bool isLoop, float length)
        {
            var p = new Player { name = name, volumeRate = volumeRate, delay = delay, pitch = pitch, isLoop = isLoop, length = length };
            players.Add(p);
            Console.WriteLine("[" + Tag + "] " + name);
            return p;
        }
        IEnumerable<Player> Matching(string name) => players.Where(p => name == "" || p.name == name).ToList();
        public void Stop(string audioPath = "")
        {
            foreach (var p in Matching(audioPath)) { players.Remove(p); Console.WriteLine("[" + Tag + "] stop " + p.name); }
        }
        public void Pause(string audioPath = "") { foreach (var p in Matching(audioPath)) p.paused = true; }
        public void UnPause(string audioPath = "") { foreach (var p in Matching(audioPath)) p.paused = false; }
        public void FadeOut(string audioPath, float duration = 1f, Action callback = null) => Fade(audioPath, 0, duration, callback);
        public void FadeOut(float duration = 1f, Action callback = null) => FadeOut("", duration, callback);
        public void FadeIn(string audioPath, float duration = 1f, Action callback = null)
        {
            foreach (var p in Matching(audioPath)) { p.fadeFrom = 0; p.fadeTo = 1; p.fadeDuration = duration; p.fadeTime = 0; p.fadeCallback = callback; }
        }
        void Fade(string audioPath, float to, float duration, Action callback)
        {
            var list = Matching(audioPath).ToList();
            foreach (var p in list) { p.fadeFrom = p.Volume / Math.Max(p.volumeRate, 1e-6f); p.fadeTo = to; p.fadeDuration = duration; p.fadeTime = 0; p.fadeCallback = null; }
            if (list.Count > 0) list[list.Count - 1].fadeCallback = callback;
            else callback?.Invoke();
        }

        void Advance()
        {
            float dt = Time.unscaledDeltaTime;
            foreach (var p in players.ToList())
            {
                if (p.paused) continue;
                if (p.delay > 0) { p.delay -= dt; continue; }
                p.elapsed += dt * p.pitch;
                if (p.fadeDuration > 0)
                {
                    p.fadeTime = Math.Min(p.fadeTime + dt, p.fadeDuration);
                    if (p.fadeTime >= p.fadeDuration)
                    {
                        var cb = p.fadeCallback; p.fadeCallback = null;
                        p.fadeFrom = p.fadeTo; p.fadeDuration = 0;
                        if (p.fadeTo <= 0) { players.Remove(p); Console.WriteLine("[" + Tag + "] faded out " + p.name); }
                        cb?.Invoke();
                        continue;
                    }
                }
                if (!p.isLoop && p.elapsed >= p.length) players.Remove(p);
            }
        }
    }

    public class BGMManager : AudioManager<BGMManager>
    {
        protected override string Tag => "BGM";
        public void Play(string audioPath, float volumeRate = 1, float delay = 0, float pitch = 1, bool isLoop = true, bool allowsDuplicate = false)
        {
            if (!allowsDuplicate) Stop();
            Start(audioPath, volumeRate, delay, pitch, isLoop, UnknownLength);
        }
        public void Play(AudioClip audioClip, float volumeRate = 1, float delay = 0, float pitch = 1, bool isLoop = true, bool allowsDuplicate = false)
        {
            if (!allowsDuplicate) Stop();
            Start(audioClip.name, volumeRate, delay, pitch, isLoop, audioClip.length);
        }
    }

    public class SEManager : AudioManager<SEManager>
    {
        protected override string Tag => "SE";
        /// <summary>
        /// The callback argument is ignored in this stub, so it never runs; the package's SEManager
        /// calls it once the sound has finished playing.
        /// </summary>
        public void Play(string audioPath, float volumeRate = 1, float delay = 0, float pitch = 1, bool isLoop = false, Action callback = null)
            => Start(audioPath, volumeRate, delay, pitch, isLoop, UnknownLength);
        public void Play(AudioClip audioClip, float volumeRate = 1, float delay = 0, float pitch = 1, bool isLoop = false, Action callback = null)
            => Start(audioClip.name, volumeRate, delay, pitch, isLoop, audioClip.length);
    }

    public static class BGMSwitcher
    {
        /// <summary>Fades the playing BGM out while the new one fades in over the same time.</summary>
        public static void CrossFade(string audioPath, float fadeDuration = 1f)
        {
            BGMManager.Instance.FadeOut(fadeDuration);
            BGMManager.Instance.Play(audioPath, 1, 0, 1, true, true);
            BGMManager.Instance.FadeIn(audioPath, fadeDuration);
        }
    }
}
