/*
 * Dispatch interface for the phone's sound. play takes a pointer to sample data with its byte
 * size, sample rate and channel count. The volume getters and setters pass ushort values
 * marshalled as I2, isPlaying fills an int flag, and setEventListener registers a listener
 * pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace Tallarel
{
    [Guid("6D8A1F96-FEC8-4F08-BA52-C34E294C4482")]
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISoundCallback
    {
        void play([In] IntPtr _data, [In, MarshalAs(UnmanagedType.I4)] int _nDataSize, [In, MarshalAs(UnmanagedType.I4)] int _nSampleRate, [In, MarshalAs(UnmanagedType.I4)] int _nChannels);
        void getVolume([In, Out, MarshalAs(UnmanagedType.I2)] ref ushort _ushVolume);
        void setVolume([In, MarshalAs(UnmanagedType.I2)] ushort _ushVolume);
        void getSystemVolume([In, Out, MarshalAs(UnmanagedType.I2)] ref ushort _ushVolume);
        void setSystemVolume([In, MarshalAs(UnmanagedType.I2)] ushort _ushVolume);
        void isPlaying([In, Out, MarshalAs(UnmanagedType.I4)] ref int _nIsPlaying);
        void setEventListener([In] IntPtr _pListener);
    }
}
