/*
 * Declares an IDispatch COM interface taking one string, marshaled as a BSTR, for debug output.
 */
using System;
using System.Runtime.InteropServices;

namespace Tallarel
{
    [Guid("D6A60B69-6EFA-4C75-BF45-38BC1C9A3B71")]
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ITraceCallback
    {
        void outputDebugString([In, MarshalAs(UnmanagedType.BStr)] String _strText);
    }
}
