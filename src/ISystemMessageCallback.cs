/*
 * Dispatch interface the engine calls to have the phone show a message, with the title and text
 * both passed as BSTR.
 */
using System;
using System.Runtime.InteropServices;

namespace Tallarel
{
    [Guid("BF0ABB18-29EC-4696-85B5-A1BA59259415")]
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISystemMessageCallback
    {
        void showSystemMessage([In, MarshalAs(UnmanagedType.BStr)] string _strTitle, [In, MarshalAs(UnmanagedType.BStr)] string _strMsg);
    }
}
