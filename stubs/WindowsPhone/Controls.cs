// Stand-in for the phone platform: Microsoft.Phone.Controls, the frame that shows the app's pages,
// and the calls by which the host turns the phone, presses Back, leaves the app and comes back.
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Xml.Linq;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Controls
{
    public enum PageOrientation
    {
        None = 0,
        Portrait = 1,
        Landscape = 2,
        PortraitUp = 5,
        PortraitDown = 9,
        LandscapeLeft = 18,
        LandscapeRight = 34
    }

    public enum SupportedPageOrientation
    {
        Portrait = 1,
        Landscape = 2,
        PortraitOrLandscape = 3
    }

    public class OrientationChangedEventArgs : EventArgs
    {
        public OrientationChangedEventArgs(PageOrientation _orientation)
        {
            Orientation = _orientation;
        }

        public PageOrientation Orientation { get; }
    }

    public class PhoneApplicationPage : Page
    {
        public PageOrientation Orientation { get; private set; } = PageOrientation.PortraitUp;

        /// <summary>
        /// A page follows the phone into portrait only, unless it says otherwise.
        /// </summary>
        public SupportedPageOrientation SupportedOrientations { get; set; } = SupportedPageOrientation.Portrait;

        public event EventHandler<OrientationChangedEventArgs> OrientationChanged;

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        protected internal virtual void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        protected internal virtual void OnBackKeyPress(CancelEventArgs e)
        {
        }

        internal void turn(PageOrientation _orientation)
        {
            if (((int)SupportedOrientations & (int)_orientation) != 0)
            {
                Orientation = _orientation;
                OrientationChanged?.Invoke(this, new OrientationChangedEventArgs(_orientation));
            }
        }
    }

    public class PhoneApplicationFrame : FrameworkElement
    {
        Uri m_uri;

        public object Content { get; private set; }

        public PageOrientation Orientation { get; private set; } = PageOrientation.PortraitUp;

        public event EventHandler<NavigationEventArgs> Navigated;

        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        PhoneApplicationPage Page
        {
            get { return Content as PhoneApplicationPage; }
        }

        /// <summary>
        /// Shows the page class that the XAML at _uri names in x:Class.
        /// </summary>
        public bool Navigate(Uri _uri)
        {
            Assembly assembly = Application.Current.GetType().Assembly;
            XElement xaml = XamlLoader.read(assembly, _uri.OriginalString.TrimStart('/'));
            Type type = xaml == null ? null : assembly.GetType((string)xaml.Attribute(XamlLoader.ms_xaml + "Class") ?? "");
            if (type == null)
            {
                NavigationFailed?.Invoke(this, new NavigationFailedEventArgs(_uri, new InvalidOperationException("No page at " + _uri)));
                return false;
            }

            m_uri = _uri;
            Content = Activator.CreateInstance(type, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DoNotWrapExceptions, null, null, null);
            NavigationEventArgs args = new NavigationEventArgs(Content, _uri);
            Navigated?.Invoke(this, args);
            Page.OnNavigatedTo(args);
            return true;
        }

        /// <summary>
        /// The host's call: the phone is turned.
        /// </summary>
        public void Turn(PageOrientation _orientation)
        {
            Orientation = _orientation;
            Page?.turn(_orientation);
        }

        /// <summary>
        /// The host's call: the Back key. False when the page let it through and the app closes.
        /// </summary>
        public bool PressBack()
        {
            CancelEventArgs args = new CancelEventArgs();
            Page?.OnBackKeyPress(args);
            return args.Cancel;
        }

        /// <summary>
        /// The host's call: the Start key takes the person away from the app.
        /// </summary>
        public void Leave()
        {
            Page?.OnNavigatedFrom(new NavigationEventArgs(Content, m_uri));
            PhoneApplicationService.Current.raiseDeactivated();
        }

        /// <summary>
        /// The host's call: the person comes back to the app.
        /// </summary>
        public void Return()
        {
            PhoneApplicationService.Current.raiseActivated();
            Page?.OnNavigatedTo(new NavigationEventArgs(Content, m_uri));
        }
    }
}
