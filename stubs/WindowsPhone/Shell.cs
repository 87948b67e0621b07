// Stand-in for the phone platform: Microsoft.Phone.Shell, the app's lifetime and idle detection.
using System;
using System.Windows;

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode
    {
        Enabled,
        Disabled
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    public class PhoneApplicationService : IApplicationService
    {
        IdleDetectionMode m_userIdleDetectionMode;
        IdleDetectionMode m_applicationIdleDetectionMode;

        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }

        /// <summary>
        /// Disabled keeps the screen lit while the person does not touch it.
        /// </summary>
        public IdleDetectionMode UserIdleDetectionMode
        {
            get { return m_userIdleDetectionMode; }
            // Unlike the phone, where this setting changes whether the screen dims and locks, this
            // stub only stores the mode and prints it to the console when the new value differs
            // from the old.
            set { _print("UserIdleDetectionMode", m_userIdleDetectionMode, value); m_userIdleDetectionMode = value; }
        }

        /// <summary>
        /// Disabled keeps the app running under the lock screen.
        /// </summary>
        public IdleDetectionMode ApplicationIdleDetectionMode
        {
            get { return m_applicationIdleDetectionMode; }
            // Here too the stub only records and prints the mode, and nothing keeps the app
            // running under a lock screen.
            set { _print("ApplicationIdleDetectionMode", m_applicationIdleDetectionMode, value); m_applicationIdleDetectionMode = value; }
        }

        public event EventHandler<LaunchingEventArgs> Launching;

        public event EventHandler<ActivatedEventArgs> Activated;

        public event EventHandler<DeactivatedEventArgs> Deactivated;

        public event EventHandler<ClosingEventArgs> Closing;

        /// <summary>
        /// The host's calls: the app is started from the Start screen, and closes.
        /// </summary>
        public void RaiseLaunching()
        {
            Launching?.Invoke(this, new LaunchingEventArgs());
        }

        public void RaiseClosing()
        {
            Closing?.Invoke(this, new ClosingEventArgs());
        }

        internal void raiseActivated()
        {
            Activated?.Invoke(this, new ActivatedEventArgs());
        }

        internal void raiseDeactivated()
        {
            Deactivated?.Invoke(this, new DeactivatedEventArgs());
        }

        void IApplicationService.StartService(ApplicationServiceContext _context)
        {
        }

        void IApplicationService.StopService()
        {
        }

        static void _print(string _strName, IdleDetectionMode _old, IdleDetectionMode _new)
        {
            if (_old != _new)
            {
                Console.WriteLine("phone: " + _strName + " " + _new);
            }
        }
    }
}
