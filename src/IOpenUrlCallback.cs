/*
 * Declares an IDispatch COM interface with a call taking a URL marshaled as a BSTR, plus a
 * parameterless openMarket.
 */
using System;
using System.Runtime.InteropServices;

namespace Tallarel
{
    [Guid("E0C0197C-A92F-4afd-B4CC-62D2842FDBD5")]
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IOpenUrlCallback
    {
        void openUrl([In, MarshalAs(UnmanagedType.BStr)] String _strUrl);
        void openMarket();
    }
}
