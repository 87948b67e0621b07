/*
 * Every service callback is created when the object is constructed, and each request returns that
 * same instance, so all callers share one object per service. Only the draw callback depends on
 * constructor arguments. For user events, drawing and display, public getters return the concrete
 * classes for C# callers, while explicit implementations give the engine the interface types.
 */
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace Tallarel
{
    /// <summary>
    /// Holds one callback for each phone service and hands them to the native engine, which asks
    /// for each one through INativeCallback.
    /// </summary>
    public class NativeCallback : Tallarel.INativeCallback
    {
        AddressBookCallback     m_addressBookCallback   = new AddressBookCallback();
        CellPhoneCallback       m_cellPhoneCallback     = new CellPhoneCallback();
        DeviceInfoCallback      m_deviceInfoCallback    = new DeviceInfoCallback();
        DisplayCallback         m_displayCallback       = new DisplayCallback();
        /// <summary>
        /// Created in the constructor rather than by an initializer like the others, because it
        /// needs the image and orientation that only the constructor receives.
        /// </summary>
        DrawCallback            m_drawCallback;
        FileSystemCallback      m_fileSystemCallback    = new FileSystemCallback();
        FindFileCallback        m_findFileCallback      = new FindFileCallback();
        GPSCallback             m_gpsCallback           = new GPSCallback();
        NetworkCallback         m_networkCallback       = new NetworkCallback();
        OpenURLCallback         m_openURLCallback       = new OpenURLCallback();
        PowerCallback           m_powerCallback         = new PowerCallback();
        SoundCallback           m_soundCallback         = new SoundCallback();
        SystemMessageCallback   m_systemMessageCallback = new SystemMessageCallback();
        TraceCallback           m_traceCallback         = new TraceCallback();
        UserEventsCallback      m_userEventsCallback    = new UserEventsCallback();

        public NativeCallback(Image _image, PageOrientation _pageOrientation)
        {
            m_drawCallback = new DrawCallback(_image, _pageOrientation);
        }

        public UserEventsCallback getUserEventsCallback()
        {
            return m_userEventsCallback;
        }

        public DrawCallback getDrawCallback()
        {
            return m_drawCallback;
        }

        public DisplayCallback getDisplayCallback()
        {
            return m_displayCallback;
        }

        /// <summary>
        /// The interface method must be implemented explicitly because the public getter's return
        /// type differs from the interface's. Both methods return the same field, so callers
        /// through either path share one object.
        /// </summary>
        IUserEventsCallback INativeCallback.getUserEventsCallback()
        {
            return m_userEventsCallback;
        }

        IDrawCallback INativeCallback.getDrawCallback()
        {
            return m_drawCallback;
        }

        IDisplayCallback INativeCallback.getDisplayCallback()
        {
            return m_displayCallback;
        }

        /// <summary>
        /// The remaining services are implemented directly by public methods, because these already
        /// return the interface types that INativeCallback declares.
        /// </summary>
        public IAddressBookCallback getAddressBookCallback()
        {
            return m_addressBookCallback;
        }

        public ICellPhoneCallback getCellPhoneCallback()
        {
            return m_cellPhoneCallback;
        }

        public IDeviceInfoCallback getDeviceInfoCallback()
        {
            return m_deviceInfoCallback;
        }

        public IFileSystemCallback getFileSystemCallback()
        {
            return m_fileSystemCallback;
        }

        public IFindFileCallback getFindFileCallback()
        {
            return m_findFileCallback;
        }

        public IGPSCallback getGPSCallback()
        {
            return m_gpsCallback;
        }

        public INetworkCallback getNetworkCallback()
        {
            return m_networkCallback;
        }

        public IOpenUrlCallback getOpenURLCallback()
        {
            return m_openURLCallback;
        }

        public IPowerCallback getPowerCallback()
        {
            return m_powerCallback;
        }

        public ISoundCallback getSoundCallback()
        {
            return m_soundCallback;
        }

        public ISystemMessageCallback getSystemMessageCallback()
        {
            return m_systemMessageCallback;
        }

        public ITraceCallback getTraceCallback()
        {
            return m_traceCallback;
        }
    }
}
