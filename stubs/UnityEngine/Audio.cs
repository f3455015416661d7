// Stand-in for Unity's engine (audio and camera): AudioClip with real sample data, AudioSource (playing is
// state only, following the engine clock), AudioListener, Camera, Microphone (one device, "Microphone",
// that records silence as the engine clock runs).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float[] m_Data;
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency == 0 ? 0 : (float)samples / frequency; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip c = new AudioClip();
            c.name = name;
            c.samples = lengthSamples;
            c.channels = channels;
            c.frequency = frequency;
            c.m_Data = new float[lengthSamples * channels];
            return c;
        }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            return Create(name, lengthSamples, channels, frequency, stream);
        }

        // Copies interleaved samples from offsetSamples on, as many as fit in data and in the clip.
        public bool GetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            if (start < 0 || start > m_Data.Length) return false;
            Array.Copy(m_Data, start, data, 0, Math.Min(data.Length, m_Data.Length - start));
            return true;
        }
        public bool SetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            if (start < 0 || start > m_Data.Length) return false;
            Array.Copy(data, 0, m_Data, start, Math.Min(data.Length, m_Data.Length - start));
            return true;
        }
    }

    // A source plays from Play until clip.length seconds of engine time have passed (for ever when it
    // loops); Pause holds that time.
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        bool m_Playing, m_Paused;
        float m_StartTime, m_PausedAt;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Paused || m_Clip == null || !isActiveAndEnabled) return false;
                return loop || Time.time - m_StartTime < m_Clip.length;
            }
        }
        public void Play() { m_Playing = true; m_Paused = false; m_StartTime = Time.time; }
        public void Stop() { m_Playing = false; m_Paused = false; }
        public void Pause() { if (m_Playing && !m_Paused) { m_Paused = true; m_PausedAt = Time.time; } }
        public void UnPause() { if (m_Paused) { m_Paused = false; m_StartTime += Time.time - m_PausedAt; } }
    }

    public sealed class AudioListener : Behaviour { }

    public sealed class Camera : Behaviour
    {
        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.s_Objects.ToArray())
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }
    }

    public static class Microphone
    {
        internal class Recording { public AudioClip clip; public bool loop; public double start; }
        internal static readonly Dictionary<string, Recording> s_Recordings = new Dictionary<string, Recording>();
        static string Device(string name) { return string.IsNullOrEmpty(name) ? "Microphone" : name; }

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            if (Device(deviceName) != "Microphone")
            {
                Debug.LogError("Microphone device not found: " + deviceName);
                return null;
            }
            Recording r = new Recording();
            r.clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
            r.loop = loop;
            r.start = Time.s_Time;
            s_Recordings[Device(deviceName)] = r;
            return r.clip;
        }
        public static void End(string deviceName) { s_Recordings.Remove(Device(deviceName)); }
        // Samples written so far: wraps round when looping, stops at the clip's end otherwise.
        public static int GetPosition(string deviceName)
        {
            Recording r;
            if (!s_Recordings.TryGetValue(Device(deviceName), out r)) return 0;
            long n = Samples(r);
            return (int)(r.loop ? n % Math.Max(1, r.clip.samples) : Math.Min(n, r.clip.samples));
        }
        static long Samples(Recording r) { return (long)Math.Round((Time.s_Time - r.start) * r.clip.frequency); }
    }
}
