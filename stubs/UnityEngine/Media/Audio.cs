// Stand-in for UnityEngine.AudioClip, AudioSource and AudioRolloffMode (Unity engine, not rebuilt here). No sound.
// Host API: new AudioClip(name, lengthSeconds); AudioSource.Log lists every Play/PlayOneShot (clip, volume, position,
// Time.time). isPlaying holds from Play for clip.length / pitch seconds of Time.time (until Stop if loop).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

    public class AudioClip : Object
    {
        public float length { get; }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public readonly record struct AudioPlay(AudioClip clip, float volume, Vector3 position, float time);

    public class AudioSource : Behaviour
    {
        public static readonly List<AudioPlay> Log = new();

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }

        [System.NonSerialized] float _end = float.NegativeInfinity;

        public bool isPlaying => isActiveAndEnabled && Time.time < _end;

        public void Play()
        {
            if (clip == null) return;
            Log.Add(new AudioPlay(clip, volume, transform.position, Time.time));
            _end = loop ? float.PositiveInfinity : Time.time + clip.length / pitch;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) =>
            Log.Add(new AudioPlay(clip, volume * volumeScale, transform.position, Time.time));

        public void Stop() => _end = float.NegativeInfinity;
    }
}
