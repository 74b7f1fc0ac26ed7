// Part of the Unity engine stand-in: AudioClip (length read from WAV/Ogg headers), AudioSource (plain play state, no output), AudioListener.
using System;

namespace UnityEngine
{
    public enum AudioType
    {
        UNKNOWN = 0,
        ACC = 1,
        AIFF = 2,
        IT = 10,
        MOD = 12,
        MPEG = 13,
        OGGVORBIS = 14,
        S3M = 17,
        WAV = 20,
        XM = 21,
        XMA = 22,
        VAG = 23,
        AUDIOQUEUE = 24,
    }

    public sealed class AudioClip : Object
    {
        internal byte[] m_Data = new byte[0];
        int m_Samples;
        int m_Channels = 1;
        int m_Frequency = 44100;

        AudioClip() { }

        public float length => m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f;

        /// <summary>
        /// The _3D and stream flags are ignored and no sample buffer is made, so only the name,
        /// length, channel count and frequency exist. Unity's Create gives a clip whose samples can
        /// be written with SetData.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream) =>
            new AudioClip { name = name ?? "", m_Samples = Math.Max(0, lengthSamples), m_Channels = Math.Max(1, channels), m_Frequency = Math.Max(1, frequency) };

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => Create(name, lengthSamples, channels, frequency, false, stream);

        /// <summary>For the asset loaders: a clip from WAV/Ogg Vorbis bytes (other data gives a clip of length 0).</summary>
        internal static AudioClip FromFile(string name, string extension, byte[] data)
        {
            var clip = new AudioClip { name = name ?? "", m_Data = data ?? new byte[0] };
            try
            {
                if (data != null && data.Length >= 12 && data[0] == 'R' && data[1] == 'I' && data[2] == 'F' && data[3] == 'F') clip.ReadWav(data);
                else if (data != null && data.Length >= 4 && data[0] == 'O' && data[1] == 'g' && data[2] == 'g' && data[3] == 'S') clip.ReadOgg(data);
            }
            catch (Exception) { }
            return clip;
        }

        void ReadWav(byte[] d)
        {
            int pos = 12, bits = 16;
            while (pos + 8 <= d.Length)
            {
                string id = System.Text.Encoding.ASCII.GetString(d, pos, 4);
                int size = BitConverter.ToInt32(d, pos + 4);
                if (id == "fmt ")
                {
                    m_Channels = Math.Max(1, (int)BitConverter.ToInt16(d, pos + 10));
                    m_Frequency = Math.Max(1, BitConverter.ToInt32(d, pos + 12));
                    bits = Math.Max(8, (int)BitConverter.ToInt16(d, pos + 22));
                }
                else if (id == "data")
                {
                    int bytes = Math.Min(size, d.Length - pos - 8);
                    m_Samples = bytes / (m_Channels * (bits / 8));
                    return;
                }
                pos += 8 + size + (size & 1);
            }
        }

        void ReadOgg(byte[] d)
        {
            // Identification header: "\x01vorbis", version (4), channels (1), rate (4), in the first page's packet.
            for (int i = 0; i + 16 < d.Length && i < 512; i++)
            {
                if (d[i] == 1 && d[i + 1] == 'v' && d[i + 2] == 'o' && d[i + 3] == 'r' && d[i + 4] == 'b' && d[i + 5] == 'i' && d[i + 6] == 's')
                {
                    m_Channels = Math.Max(1, (int)d[i + 11]);
                    m_Frequency = Math.Max(1, BitConverter.ToInt32(d, i + 12));
                    break;
                }
            }
            // The last page's granule position is the total sample count.
            for (int i = d.Length - 14; i >= 0; i--)
            {
                if (d[i] == 'O' && d[i + 1] == 'g' && d[i + 2] == 'g' && d[i + 3] == 'S')
                {
                    long granule = BitConverter.ToInt64(d, i + 6);
                    if (granule > 0 && granule < int.MaxValue) m_Samples = (int)granule;
                    return;
                }
            }
        }
    }

    /// <summary>Plays nothing: Play/Stop/Pause set the state; a non-looping clip stops by itself once its length has passed.</summary>
    public sealed class AudioSource : Behaviour
    {
        bool m_Playing;
        float m_StartTime;
        float m_PausedAt = -1f;

        public AudioClip clip { get; set; }
        /// <summary>
        /// The value is stored as given with no clamping, unlike Unity, which keeps
        /// AudioSource.volume within 0 to 1.
        /// </summary>
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }

        public bool isPlaying
        {
            get
            {
                if (!m_Playing) return false;
                if (loop || IsNull(clip) || clip.length <= 0f) return true;
                if (Time.time - m_StartTime >= clip.length / Math.Max(0.01f, Math.Abs(pitch))) m_Playing = false;
                return m_Playing;
            }
        }

        public float time
        {
            get
            {
                if (!m_Playing) return m_PausedAt > 0f ? m_PausedAt : 0f;
                float t = (Time.time - m_StartTime) * Math.Abs(pitch);
                return !IsNull(clip) && clip.length > 0f ? (loop ? t % clip.length : Math.Min(t, clip.length)) : t;
            }
            set => m_StartTime = Time.time - value / Math.Max(0.01f, Math.Abs(pitch));
        }

        public void Play()
        {
            m_Playing = true;
            m_StartTime = Time.time - (m_PausedAt > 0f ? m_PausedAt : 0f);
            m_PausedAt = -1f;
        }

        /// <summary>
        /// The delay is ignored and play starts at once, unlike Unity, where the delay is a count
        /// of samples (at 44.1 kHz) to wait before playing.
        /// </summary>
        public void Play(ulong delay) => Play();

        public void Stop()
        {
            m_Playing = false;
            m_PausedAt = -1f;
        }

        public void Pause()
        {
            if (!m_Playing) return;
            m_PausedAt = time;
            m_Playing = false;
        }
    }

    public sealed class AudioListener : Behaviour
    {
    }
}
