/*
 * Sets up the phone application. The constructor hooks unhandled exceptions, loads the XAML and
 * creates the root frame, which becomes the visual root only after its first navigation completes.
 * A nested lifetime service runs a dispatcher timer that pumps the XNA framework while the
 * application runs. With a debugger attached, the frame rate counter is shown, idle detection is
 * off, and navigation failures or unhandled exceptions break into the debugger.
 */
using System;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Info;
using Microsoft.Phone.Shell;
using System.Runtime.InteropServices;

using System.Windows.Resources;

namespace Tallarel
{
	public partial class App : Application
	{
		/// <summary>
		/// Added to ApplicationLifetimeObjects, so the platform calls StartService and StopService
		/// to start and stop the timer along with the application.
		/// </summary>
		public class XNAAsyncDispatcher : IApplicationService
		{
			public XNAAsyncDispatcher(TimeSpan _dispatchInterval)
			{
				m_frameworkDispatcherTimer = new System.Windows.Threading.DispatcherTimer();
				m_frameworkDispatcherTimer.Tick += frameworkDispatcherTimer_Tick;
				m_frameworkDispatcherTimer.Interval = _dispatchInterval;
			}

			void IApplicationService.StartService(ApplicationServiceContext context)
			{
				m_frameworkDispatcherTimer.Start();
			}

			void IApplicationService.StopService()
			{
				m_frameworkDispatcherTimer.Stop();
			}
	
			void frameworkDispatcherTimer_Tick(object _sender, EventArgs _e)
			{
				// XNA needs FrameworkDispatcher.Update called regularly when it runs outside an
				// XNA game loop, and each timer tick makes one such call.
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
            UnhandledException += Application_UnhandledException;
            InitializeComponent();
            InitializePhoneApplication();

            // Show graphics profiling information while debugging.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                Application.Current.Host.Settings.EnableFrameRateCounter = true;
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
			// A 50 ms interval gives about 20 updates a second.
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
			// Guard so a second call neither creates another frame nor attaches the handlers
			// twice.
			if(m_bPhoneApplicationInitialized)
				return;
			RootFrame = new PhoneApplicationFrame();
			RootFrame.Navigated += CompleteInitializePhoneApplication;
			RootFrame.NavigationFailed += RootFrame_NavigationFailed;
			m_bPhoneApplicationInitialized = true;
		}

		private void CompleteInitializePhoneApplication(object _sender, System.Windows.Navigation.NavigationEventArgs _e)
		{
			// The frame becomes RootVisual only once the first navigation has finished, and the
			// handler then detaches itself so later navigations skip it.
			if(RootVisual != RootFrame)
				RootVisual = RootFrame;
			RootFrame.Navigated -= CompleteInitializePhoneApplication;
		}
		#region Phone application initialization

		// Avoid double-initialization
		private bool m_bPhoneApplicationInitialized = false;
		#endregion
    }
}
