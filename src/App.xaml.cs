using System;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Devices;
using Microsoft.Phone.Info;
using Microsoft.Phone.Shell;
using System.Runtime.InteropServices;

using Microsoft.Xna.Framework.Media;
using System.Windows.Resources;

namespace Tallarel
{
	public partial class App : Application
	{
		/// <summary>
		/// Pumps the XNA framework dispatcher from a Silverlight timer, since a Silverlight app has
		/// no XNA game loop to do it; XNA media and sound calls depend on these updates.
		/// </summary>
		public class XNAAsyncDispatcher : IApplicationService
		{
			public XNAAsyncDispatcher(TimeSpan _dispatchInterval)
			{
				m_frameworkDispatcherTimer = new System.Windows.Threading.DispatcherTimer();
				m_frameworkDispatcherTimer.Tick += frameworkDispatcherTimer_Tick;
				m_frameworkDispatcherTimer.Interval = _dispatchInterval;
			}

			/// <summary>
			/// Runs once the app is added to ApplicationLifetimeObjects, so ticking begins with the
			/// app's lifetime rather than at construction.
			/// </summary>
			void IApplicationService.StartService(ApplicationServiceContext context)
			{
				m_frameworkDispatcherTimer.Start();
			}

			/// <summary>
			/// Stopping the timer halts dispatcher updates; XNA media events are not delivered
			/// until the service starts again.
			/// </summary>
			void IApplicationService.StopService()
			{
				m_frameworkDispatcherTimer.Stop();
			}
	
			void frameworkDispatcherTimer_Tick(object _sender, EventArgs _e)
			{
				// Must run on the UI thread, which DispatcherTimer guarantees for its Tick
				// handler.
				Microsoft.Xna.Framework.FrameworkDispatcher.Update();
			}
			private System.Windows.Threading.DispatcherTimer m_frameworkDispatcherTimer;
		}
		public PhoneApplicationFrame RootFrame
		{
			get;
			private set;
		}
		public App()
        {
            // Hooked before InitializeComponent so exceptions raised during XAML loading also
            // reach the handler.
            UnhandledException += Application_UnhandledException;
            InitializeComponent();
            InitializePhoneApplication();

            // Show graphics profiling information while debugging.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                Application.Current.Host.Settings.EnableFrameRateCounter = true;
                // Keeps the screen from locking while debugging, so the session is not suspended
                // by idle timeout.
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
			// A 50 ms interval gives 20 dispatcher updates per second.
			ApplicationLifetimeObjects.Add(new XNAAsyncDispatcher(TimeSpan.FromMilliseconds(50)));
        }
		private void Application_Launching(object _sender, LaunchingEventArgs e)
		{
		}

		private void Application_Activated(object _sender, ActivatedEventArgs e)
		{
		}

		private void Application_Deactivated(object _sender, DeactivatedEventArgs e)
		{
		}

		private void Application_Closing(object _sender, ClosingEventArgs e)
		{
		}
		private void RootFrame_NavigationFailed(object _sender, System.Windows.Navigation.NavigationFailedEventArgs e)
		{
			if(System.Diagnostics.Debugger.IsAttached)
			{	
				System.Diagnostics.Debugger.Break();
			}
		}
		private void Application_UnhandledException(object _sender, ApplicationUnhandledExceptionEventArgs e)
		{
			if(System.Diagnostics.Debugger.IsAttached)
			{	
				 System.Diagnostics.Debugger.Break();
			}
		}
		private void InitializePhoneApplication()
		{
			// Guards against building a second frame, which would drop the handlers attached to
			// the first.
			if(m_bPhoneApplicationInitialized)
				return;
			RootFrame = new PhoneApplicationFrame();
			// The frame becomes the root visual only after its first navigation, so the blank
			// frame is never shown before content.
			RootFrame.Navigated += CompleteInitializePhoneApplication;
			RootFrame.NavigationFailed += RootFrame_NavigationFailed;
			m_bPhoneApplicationInitialized = true;
		}

		private void CompleteInitializePhoneApplication(object _sender, System.Windows.Navigation.NavigationEventArgs _e)
		{
			// The check avoids reassigning RootVisual when it already holds the frame.
			if(RootVisual != RootFrame)
				RootVisual = RootFrame;
			// Unsubscribed after the first navigation so later navigations do not reassign the
			// root visual.
			RootFrame.Navigated -= CompleteInitializePhoneApplication;
		}
		#region Phone application initialization

		// Avoid double-initialization
		private bool m_bPhoneApplicationInitialized = false;
		#endregion
    }
}
/**
	@brief COM interface для отображения книги контактов
*/
[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("4350B02A-26FB-4125-800D-22072A09EEDC")]
public interface IAddressBookContactProcessor
{
	/// <summary>
	/// Called once per contact phone entry; _pProcessor is handed back unchanged as the caller's
	/// context.
	/// </summary>
	void processContactInfo(IntPtr _pProcessor, string _strFirstName, string _strMiddleName, string _strLastName, string _strCompanyName, string _strPhone, int _nPhoneType);
	/// <summary>
	/// Signals the end of enumeration with the number of contacts reported.
	/// </summary>
	void processFinished(IntPtr _pCaller, int _ncount);
}
/**
	@brief COM interface для отображения Global positioning system (GPS) встроенного в телефон
*/
[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("F86AC809-531E-4B2C-8453-F14EDA007E4E")]
public interface IGPSEvents
{
	/// <summary>
	/// Date and time arrive as separate integer fields rather than a single timestamp value.
	/// </summary>
	void positionChanged(
		[In] IntPtr _pListener,
		[In] float _fAltitude, 
		[In] float _fCourse, 
		[In] float _fHorAccuracy,
		[In] float _fVerAccuracy,
		[In] float _fLatitude,
		[In] float _fLongintude,
		[In] float _fSpeed,
		[In] int _nYear,
		[In] int _nMonth,
		[In] int _nDay,
		[In] int _nHour,
		[In] int _nMin,
		[In] int _nSec,
		[In] int _nMilliSec
		);
	void statusChanged([In] IntPtr _pListener, [In] int _nStatus);
}
[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("0687BCC6-CF55-40A2-A9D3-3A44D00CDE83")]
public interface ITallarelApplication
{
	/// <summary>
	/// The callback object is passed as IUnknown, so the receiver queries it for the callback
	/// interfaces it needs.
	/// </summary>
	void start([In, MarshalAs(UnmanagedType.IUnknown)] object _pCallback);
}
/**
	@brief COM interface для звуковых функций 
*/
[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("00964261-1242-4E69-91DF-019BE41056C6")]
public interface ISoundEvents
{
	void playStopped([In] IntPtr _pListener);
}
/**
	@brief  COM interface для получения событий пользовательского интерфейса (нажатия, движка мыша, смена положения, ...)
*/
[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("76398C6B-8BBD-47F5-B256-6B6A8E7D9BDC")]
public interface IUserEvents
{
	void postTouchDown([In] int _nX, [In] int _nY);
	void postTouchUp([In] int _nX, [In] int _nY);
	void postTouchMove([In] int _nX, [In] int _nY);
	/// <summary>
	/// The listener pointer must be set before posted events can be delivered.
	/// </summary>
	void setEventListener([In] IntPtr _pEventListener);
	void postOrientationChanged();
	void postForeground();
	void postBackground();
	void postMultiTouchBegin([In] int _nX1, [In] int _nY1, [In] int _nX2, [In] int _nY2);
	void postMultiTouchProccess([In] int _nX1, [In] int _nY1, [In] int _nX2, [In] int _nY2);
	/// <summary>
	/// Multitouch ends with a single point, the finger that stays down.
	/// </summary>
	void postMultiTouchEnd([In] int _nX, [In] int _nY);
    void postBackKeyPress();
}
