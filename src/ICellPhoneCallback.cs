/*
 * Dispatch interface the engine calls to have the phone place a call or send a text, with the
 * number and message passed as BSTR strings.
 */
using System;
using System.Runtime.InteropServices;

namespace Tallarel
{
    [Guid("0355208D-D9CE-45C5-9ED4-C49ADFB3B750")]
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ICellPhoneCallback
    {
        void call([In, MarshalAs(UnmanagedType.BStr)] string _strNumber);
        void sendSMS([In, MarshalAs(UnmanagedType.BStr)] string _strNumber, [In, MarshalAs(UnmanagedType.BStr)] string _strMessage);
    }
}
