/*
 * Declares an IDispatch COM interface whose one method passes an event listener as a raw pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace Tallarel
{
    [Guid("D3438671-8BDD-46f6-826D-6CCD61BAD51E")]
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IUserEventsCallback
    {
        void setEventListener([In] IntPtr _pEventListener);
    }
}
