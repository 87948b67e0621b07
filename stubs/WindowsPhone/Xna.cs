// Stand-in for the phone platform: XNA's framework dispatcher and dynamic sound. Playing a buffer
// prints what the speaker would play.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;

namespace Microsoft.Xna.Framework
{
    public static class FrameworkDispatcher
    {
        /// <summary>
        /// Each playing sound plays out its oldest submitted buffer.
        /// </summary>
        public static void Update()
        {
            foreach (DynamicSoundEffectInstance instance in DynamicSoundEffectInstance.ms_playing.ToArray())
            {
                instance.playOut();
            }
        }
    }
}

namespace Microsoft.Xna.Framework.Audio
{
    public enum AudioChannels
    {
        Mono = 1,
        Stereo = 2
    }

    public enum SoundState
    {
        Playing,
        Stopped
    }

    public class SoundEffect
    {
        public static float MasterVolume { get; set; } = 1;
    }

    public class DynamicSoundEffectInstance
    {
        internal static readonly List<DynamicSoundEffectInstance> ms_playing = new List<DynamicSoundEffectInstance>();

        readonly Queue<byte[]> m_buffers = new Queue<byte[]>();
        readonly int m_nSampleRate;
        readonly AudioChannels m_channels;

        /// <summary>
        /// No checks here, whereas XNA throws for a sample rate outside 8000 to 48000 Hz.
        /// </summary>
        public DynamicSoundEffectInstance(int _nSampleRate, AudioChannels _channels)
        {
            m_nSampleRate = _nSampleRate;
            m_channels = _channels;
        }

        public float Volume { get; set; } = 1;

        public SoundState State { get; private set; } = SoundState.Stopped;

        public int PendingBufferCount
        {
            get { return m_buffers.Count; }
        }

        public event EventHandler<EventArgs> BufferNeeded;

        public void SubmitBuffer(byte[] _buffer, int _nOffset, int _nCount)
        {
            m_buffers.Enqueue(_buffer.AsSpan(_nOffset, _nCount).ToArray());
        }

        public void Play()
        {
            State = SoundState.Playing;
            if (!ms_playing.Contains(this))
            {
                ms_playing.Add(this);
            }
        }

        /// <summary>
        /// Stops the sound and drops what is still queued.
        /// </summary>
        public void Dispose()
        {
            State = SoundState.Stopped;
            ms_playing.Remove(this);
            m_buffers.Clear();
        }

        internal void playOut()
        {
            if (0 == m_buffers.Count)
            {
                return;
            }

            byte[] buffer = m_buffers.Dequeue();
            Console.WriteLine("phone: sound plays " + buffer.Length + " bytes, " + m_nSampleRate + " Hz, " + (int)m_channels
                + " channel(s), volume " + (Volume * SoundEffect.MasterVolume).ToString("0.###", System.Globalization.CultureInfo.InvariantCulture));
            // Raised after every buffer that plays out, whereas XNA raises BufferNeeded when the
            // pending queue runs low.
            BufferNeeded?.Invoke(this, EventArgs.Empty);
        }
    }
}
