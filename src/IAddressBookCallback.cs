/*
 * Declares an IDispatch COM interface whose one method takes two raw pointers passed unmarshaled.
 */
using System;
using System.Runtime.InteropServices;

namespace Tallarel
{
    [Guid("BA422D42-014B-4518-A42D-E1041D63C54F")]
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IAddressBookCallback
    {
        void enumContacts([In] IntPtr _pCaller, [In] IntPtr _pContactProcessor);
    }
}
