/*
 * Declares an IDispatch COM interface whose two queries each write a 32-bit integer result into a
 * ref argument.
 */
using System;
using System.Runtime.InteropServices;

namespace Tallarel
{
    [Guid("0DAF37F7-C304-424C-BF75-60363BCD7B6A")]
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INetworkCallback
    {
        void isConnected([In, Out, MarshalAs(UnmanagedType.I4)] ref Int32 _nConnected);
        void isActiveConnectionGPRS([In, Out, MarshalAs(UnmanagedType.I4)] ref Int32 _nGPRS);
    }
}
