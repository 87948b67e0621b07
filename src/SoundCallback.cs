/*
 * Plays blocks of PCM samples pushed by native code through an XNA DynamicSoundEffectInstance, and
 * reports volume and play state back. play copies each block into a managed buffer and recreates
 * the instance when the sample rate or channel count changes. It then queues the block and starts
 * playback on the UI dispatcher. When the queue runs dry, the BufferNeeded handler tells the
 * native listener through a COM events object.
 */
using System;
using System.Windows;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Phone.InteropServices;

namespace Tallarel
{
    public class SoundCallback : Tallarel.ISoundCallback
    {
        DynamicSoundEffectInstance  m_dynamicSoundEffect;
        ISoundEvents                m_soundEvents;
        object                      m_soundEffectLock = new object();

        int                         m_nSampleRate;
        int                         m_nChannels;

        /// <summary>
        /// Native listener handle passed on to the events object. Zero means no one is told when
        /// playback stops.
        /// </summary>
        System.IntPtr               m_pListener;

        byte[]                      m_soundDataBuffer;

        public SoundCallback()
        {
            // Registration must succeed before the COM SoundEvents class can be created. On a
            // nonzero result the constructor returns with m_soundEvents null, and _dseBufferNeeded
            // then skips notification.
            if (ComBridge.RegisterComDll("TallarelCOM.dll", new Guid("182F0CBA-E6E9-42B3-A250-AB3A21A406FC")) != 0)
                return;

            m_soundEvents   = (ISoundEvents)new SoundEvents();

            m_nSampleRate   = 0;
            m_nChannels     = 0;
        }

        public void play([In] System.IntPtr _data, [In, MarshalAs(UnmanagedType.I4)] int _nDataSize, [In, MarshalAs(UnmanagedType.I4)] int _nSampleRate, [In, MarshalAs(UnmanagedType.I4)] int _nChannels)
        {
            // The buffer only grows. After a large block, smaller ones reuse it and only their
            // first _nDataSize bytes are submitted.
            if (null == m_soundDataBuffer || m_soundDataBuffer.Length < _nDataSize)
            {
                m_soundDataBuffer = new byte[_nDataSize];
            }

            Microsoft.Phone.InteropServices.Marshal.Copy(_data, m_soundDataBuffer, 0, _nDataSize);
            
            lock (m_soundEffectLock)
            {
                // The first call, or any change of sample rate or channel count, needs a new
                // instance because the format is fixed when the instance is built.
                if (null == m_dynamicSoundEffect || m_nSampleRate != _nSampleRate || m_nChannels != _nChannels)
                {
                    m_nSampleRate   = _nSampleRate;
                    m_nChannels     = _nChannels;

                    // The old instance is released, so its voice and handler don't outlive it.
                    if (null != m_dynamicSoundEffect)
                    {
                        m_dynamicSoundEffect.BufferNeeded -= _dseBufferNeeded;
                        m_dynamicSoundEffect.Dispose();
                    }

                    // A channel count of 1 selects mono; every other value is treated as stereo.
                    m_dynamicSoundEffect = new DynamicSoundEffectInstance(_nSampleRate, (1 == _nChannels) ? AudioChannels.Mono : AudioChannels.Stereo);
                    // XNA audio in a Silverlight app needs FrameworkDispatcher.Update to be
                    // pumped, so it is called once the new instance exists.
                    FrameworkDispatcher.Update();
                    m_dynamicSoundEffect.BufferNeeded += _dseBufferNeeded;
                }

                m_dynamicSoundEffect.SubmitBuffer(m_soundDataBuffer, 0, _nDataSize);
            }

            // Play is posted to the UI thread, so playback begins after play returns. The lock
            // keeps it from running while the instance is being replaced.
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                lock (m_soundEffectLock)
                {
                    m_dynamicSoundEffect.Play();
                }
            });
        }

        public void getVolume([In, Out, MarshalAs(UnmanagedType.I2)] ref ushort _ushVolume)
        {
            if (null == m_dynamicSoundEffect)
            {
                _ushVolume = 0;
            }
            else
            {
                // Volume from 0 to 1 is scaled to the full ushort range and truncated, so 0.5
                // gives 32767.
                _ushVolume = (ushort)(m_dynamicSoundEffect.Volume * ushort.MaxValue);
            }
        }

        public void setVolume([In, MarshalAs(UnmanagedType.I2)] ushort _ushVolume)
        {
            if (null == m_dynamicSoundEffect)
            {
                return;
            }

            // The inverse of getVolume: 32768 becomes about 0.5.
            m_dynamicSoundEffect.Volume = _ushVolume / (float)ushort.MaxValue;
        }

        public void getSystemVolume([In, Out, MarshalAs(UnmanagedType.I2)] ref ushort _ushVolume)
        {
            // The global master volume is reported only once an instance exists, so before the
            // first play this gives 0.
            if (null == m_dynamicSoundEffect)
            {
                _ushVolume = 0;
            }
            else
            {
                _ushVolume = (ushort)(SoundEffect.MasterVolume * ushort.MaxValue);
            }
        }

        public void setSystemVolume([In, MarshalAs(UnmanagedType.I2)] ushort _ushVolume)
        {
            // Ignored until the first play, even though MasterVolume applies to all sound effects.
            if (null == m_dynamicSoundEffect)
            {
                return;
            }

            SoundEffect.MasterVolume = _ushVolume / (float)ushort.MaxValue;
        }

        public void isPlaying([In, Out, MarshalAs(UnmanagedType.I4)] ref int _nIsPlaying)
        {
            if (null == m_dynamicSoundEffect)
            {
                _nIsPlaying = 0;
            }
            else
            {
                // Counts as playing only while the state is Playing and at least one buffer is
                // still queued, so a drained but unstopped instance reports 0.
                _nIsPlaying = ((SoundState.Playing == m_dynamicSoundEffect.State) && (0 < m_dynamicSoundEffect.PendingBufferCount)) ? 1 : 0;
            }
        }

        public void setEventListener([In] IntPtr _pListener)
        {
            m_pListener = _pListener;
        }

        private void _dseBufferNeeded(object _sender, EventArgs _e)
        {
            // BufferNeeded fires whenever the instance wants more data. Only an empty queue is
            // treated as a stop and passed to the native listener.
            if (0 == m_dynamicSoundEffect.PendingBufferCount
                && IntPtr.Zero != m_pListener
                && null != m_soundEvents)
            {
                m_soundEvents.playStopped(m_pListener);
            }
        }
    }
}
