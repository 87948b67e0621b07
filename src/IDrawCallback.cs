/*
 * Dispatch interface through which the engine asks for the screen size and hands over frames.
 * getWidth and getHeight fill their ref arguments instead of returning values, and draw passes a
 * pixel buffer with its byte size and dimensions.
 */
using System;
using System.Runtime.InteropServices;

namespace Tallarel
{
    [Guid("E6D8C997-BEBE-4149-993C-C2581A7020CC")]
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDrawCallback
    {
        void getWidth([In, Out, MarshalAs(UnmanagedType.I4)] ref int _nWidth);
        void getHeight([In, Out, MarshalAs(UnmanagedType.I4)] ref int _nHeight);
        /// <summary>
        /// Pixels are 32-bit, _nWidth by _nHeight, in _nDataSize bytes.
        /// </summary>
        void draw([In] IntPtr _pixels, [In, MarshalAs(UnmanagedType.I4)] int _nDataSize, [In, MarshalAs(UnmanagedType.I4)] int _nWidth, [In, MarshalAs(UnmanagedType.I4)] int _nHeight);
    }
}
