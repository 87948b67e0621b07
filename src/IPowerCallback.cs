/*
 * Declares an IDispatch COM interface whose one method takes a 32-bit integer keep-on flag.
 */
using System;
using System.Runtime.InteropServices;

namespace Tallarel
{
    [Guid("F8B5831A-3B15-419A-9054-449975EFC766")]
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPowerCallback
    {
        void setKeepBacklightOn([In, MarshalAs(UnmanagedType.I4)] Int32 _nKeepOn);
    }
}
