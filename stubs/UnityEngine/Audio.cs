// Stands in for Unity's audio as plain data holders: AudioClip keeps its samples and length,
// AudioSource "plays" its clip for the clip's length in game time (looping sources until stopped),
// AudioListener marks the listener. Nothing is heard.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float[] data = new float[0];
        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        /// <summary>Copies samples from offsetSamples on into data (wrapping around, as Unity does).</summary>
        public bool GetData(float[] data, int offsetSamples)
        {
            if (this.data.Length == 0) return false;
            for (int i = 0; i < data.Length; i++) data[i] = this.data[((offsetSamples * channels + i) % this.data.Length + this.data.Length) % this.data.Length];
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            if (this.data.Length == 0) return false;
            for (int i = 0; i < data.Length; i++) this.data[(offsetSamples * channels + i) % this.data.Length] = data[i];
            return true;
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        float startedAt;
        float pausedAt;
        bool playing;
        bool paused;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }

        /// <summary>The play position in seconds, in game time.</summary>
        public float time => !playing || clip is null ? 0f : ((paused ? pausedAt : Time.time) - startedAt) * pitch % Math.Max(clip.length, 0.0001f);

        /// <summary>Playing, not paused, and (unless looping) not yet past the clip's length in game time.</summary>
        public bool isPlaying => playing && !paused && (loop || clip is not null && Time.time - startedAt < clip.length / Math.Max(Math.Abs(pitch), 0.01f));

        /// <summary>Starts the clip, or resumes it where it was paused.</summary>
        public void Play()
        {
            if (paused) { startedAt += Time.time - pausedAt; paused = false; return; }
            startedAt = Time.time;
            playing = true;
        }

        public void Pause()
        {
            if (!playing || paused) return;
            pausedAt = Time.time;
            paused = true;
        }

        public void Stop() { playing = false; paused = false; }

        /// <summary>As Unity: a temporary object at the point plays the clip and is destroyed at its end.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Object.Destroy(go, clip is null ? 0f : clip.length);
        }
    }

    public sealed class AudioListener : Behaviour { }
}
