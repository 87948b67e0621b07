/*
 * Declares an IDispatch COM interface with start and stop calls and a listener passed as a raw
 * pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace Tallarel
{
    [Guid("396FB03D-C08C-4198-8F9E-BDA834609683")]
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IGPSCallback
    {
        void start();
        void stop();
        void setGPSEventListener([In] IntPtr _pListener);
    }
}
