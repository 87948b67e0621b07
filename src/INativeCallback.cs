/*
 * Root dispatch interface the engine holds after start. Each get method takes no arguments and
 * returns the callback for one phone service, so the engine reaches drawing, files, GPS, sound,
 * input and the rest only through this object. NativeCallback implements it.
 */
using System;
using System.Runtime.InteropServices;

namespace Tallarel
{
    [Guid("7C7FF22D-DE26-4268-A7C7-D720DA39E39B")]
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface INativeCallback
    {
        /// <summary>
        /// The engine asks for each phone service through its own callback interface.
        /// </summary>
        IAddressBookCallback getAddressBookCallback();
        ICellPhoneCallback getCellPhoneCallback();
        IDeviceInfoCallback getDeviceInfoCallback();
        IDisplayCallback getDisplayCallback();
        IDrawCallback getDrawCallback();
        IFileSystemCallback getFileSystemCallback();
        IFindFileCallback getFindFileCallback();
        IGPSCallback getGPSCallback();
        INetworkCallback getNetworkCallback();
        IOpenUrlCallback getOpenURLCallback();
        IPowerCallback getPowerCallback();
        ISoundCallback getSoundCallback();
        ISystemMessageCallback getSystemMessageCallback();
        ITraceCallback getTraceCallback();
        IUserEventsCallback getUserEventsCallback();
    }
}
