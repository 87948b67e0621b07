/*
 * Forwards the platform location watcher's events to native code. After the COM library is
 * registered, the constructor creates a high-accuracy watcher and hooks its position and status
 * events, which are passed through a native events object to a listener pointer. The native side
 * supplies that pointer with setGPSEventListener and starts or stops the watcher. Events that
 * arrive while no listener is set are dropped.
 */
using System;
using System.Device.Location;
using System.Runtime.InteropServices;
using System.Windows;
using Microsoft.Phone.InteropServices;

namespace Tallarel
{
	public class GPSCallback : IGPSCallback
	{
		public GPSCallback()
        {
            // On a nonzero result the constructor returns before creating the events object and
            // the watcher, so both stay null.
            if (ComBridge.RegisterComDll(
                    "TallarelCOM.dll",
                    new System.Guid("820BDBE0-FE86-459C-A26F-83A382E80A64"))
                != 0)
            {
                return;
            }

			m_pGPSEvents = new GPSEvents() as IGPSEvents;

			m_geoCoordinateWatcher = new GeoCoordinateWatcher(GeoPositionAccuracy.High);
			m_geoCoordinateWatcher.PositionChanged += this.onPositionChanged;
			m_geoCoordinateWatcher.StatusChanged += this.onStatusChanged;
		}

		// IGPSCallback

		public void
        start()
		{
			// BeginInvoke queues Start on the UI thread and returns at once, so the watcher may
			// not be running yet when start returns.
			Deployment.Current.Dispatcher.BeginInvoke(() => m_geoCoordinateWatcher.Start());
		}

		public void
        stop()
		{
            Deployment.Current.Dispatcher.BeginInvoke(() => m_geoCoordinateWatcher.Stop());
		}

		public void
        setGPSEventListener([In] IntPtr _pListener)
		{
			m_pListener = _pListener;
		}
		
        // Private

		private void
        onPositionChanged(
            object _sender,
            GeoPositionChangedEventArgs<GeoCoordinate> _e)
		{
			if (m_pListener != IntPtr.Zero)
            {
				// Each double is narrowed to float, which keeps about seven significant digits of
				// latitude and longitude; unknown values such as a NaN course stay NaN. The
				// timestamp is sent as separate parts.
				m_pGPSEvents.positionChanged(
                    m_pListener,
                    (float)_e.Position.Location.Altitude,
                    (float)_e.Position.Location.Course,
                    (float)_e.Position.Location.HorizontalAccuracy,
                    (float)_e.Position.Location.VerticalAccuracy,
                    (float)_e.Position.Location.Latitude,
                    (float)_e.Position.Location.Longitude,
                    (float)_e.Position.Location.Speed,
                    _e.Position.Timestamp.Year,
                    _e.Position.Timestamp.Month,
                    _e.Position.Timestamp.Day,
                    _e.Position.Timestamp.Hour,
                    _e.Position.Timestamp.Minute,
                    _e.Position.Timestamp.Second,
                    _e.Position.Timestamp.Millisecond);
			}
		}

		private void
        onStatusChanged(
            object _sender,
            GeoPositionStatusChangedEventArgs _e)
		{
			if (m_pListener != IntPtr.Zero)
            {
				// The status enum is sent as its numeric value.
				m_pGPSEvents.statusChanged(m_pListener, (int)_e.Status);
			}
		}

		private IGPSEvents m_pGPSEvents;
		private readonly GeoCoordinateWatcher m_geoCoordinateWatcher;
		private IntPtr m_pListener;
    }
}
