// Stand-in for the phone platform (Silverlight's System.Windows on Windows Phone 7): the phone
// that the app runs on, done plainly on this machine, with only what the app uses.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Interop;
using System.Windows.Resources;
using System.Windows.Threading;

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public SilverlightHost Host { get; } = new SilverlightHost();

        public UIElement RootVisual { get; set; }

        public IList ApplicationLifetimeObjects { get; } = new List<object>();

        public Dictionary<object, object> Resources { get; } = new Dictionary<object, object>();

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        /// <summary>
        /// The phone hands an exception that nothing caught to the app before it closes the app.
        /// </summary>
        public void RaiseUnhandledException(Exception _exception)
        {
            UnhandledException?.Invoke(this, new ApplicationUnhandledExceptionEventArgs(_exception));
        }

        /// <summary>
        /// Opens a file of the app's install folder, the output folder here; null when it is not there.
        /// </summary>
        public static StreamResourceInfo GetResourceStream(Uri _uri)
        {
            string strPath = Path.Combine(AppContext.BaseDirectory, _uri.OriginalString.TrimStart('/'));
            return File.Exists(strPath) ? new StreamResourceInfo(File.OpenRead(strPath)) : null;
        }

        public static void LoadComponent(object _component, Uri _uri)
        {
            XamlLoader.load(_component, _uri);
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception _exception)
        {
            ExceptionObject = _exception;
        }

        public Exception ExceptionObject { get; }
    }

    public interface IApplicationService
    {
        void StartService(ApplicationServiceContext context);
        void StopService();
    }

    public class ApplicationServiceContext
    {
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();

        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    public enum MessageBoxButton
    {
        OK = 0
    }

    public static class MessageBox
    {
        /// <summary>
        /// The platform's MessageBox.Show opens a modal dialog and returns a MessageBoxResult; this
        /// stub returns nothing and only prints the caption and text to the console.
        /// </summary>
        public static void Show(string _strText, string _strCaption, MessageBoxButton _button)
        {
            Console.WriteLine("phone: message box \"" + _strCaption + "\": " + _strText);
        }
    }

    public struct Point
    {
        public Point(double _x, double _y)
        {
            X = _x;
            Y = _y;
        }

        public double X { get; }

        public double Y { get; }
    }

    public class UIElement
    {
    }

    public class FrameworkElement : UIElement
    {
        /// <summary>
        /// The elements that the XAML of this element names with x:Name.
        /// </summary>
        internal Dictionary<string, object> m_names = new Dictionary<string, object>();

        public double Width { get; set; } = double.NaN;

        public double Height { get; set; } = double.NaN;

        public object FindName(string _strName)
        {
            object element;
            return m_names.TryGetValue(_strName, out element) ? element : null;
        }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public Content Content { get; } = new Content();

        public Settings Settings { get; } = new Settings();
    }

    /// <summary>
    /// The phone's screen, 480x800 whichever way the phone is turned.
    /// </summary>
    public class Content
    {
        public double ActualWidth { get { return 480; } }

        public double ActualHeight { get { return 800; } }
    }

    public class Settings
    {
        /// <summary>
        /// Only stored here: no frame-rate counter is drawn, whereas the platform overlays one on
        /// the screen while this is true.
        /// </summary>
        public bool EnableFrameRateCounter { get; set; }
    }
}

namespace System.Windows.Controls
{
    public class Grid : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class Image : FrameworkElement
    {
        public Media.ImageSource Source { get; set; }

        public Media.Stretch Stretch { get; set; } = Media.Stretch.Uniform;
    }

    public class Page : FrameworkElement
    {
        public UIElement Content { get; set; }
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public StreamResourceInfo(Stream _stream)
        {
            Stream = _stream;
        }

        public Stream Stream { get; }
    }
}

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(object _content, Uri _uri)
        {
            Content = _content;
            Uri = _uri;
        }

        public object Content { get; }

        public Uri Uri { get; }
    }

    public class NavigationFailedEventArgs : EventArgs
    {
        public NavigationFailedEventArgs(Uri _uri, Exception _exception)
        {
            Uri = _uri;
            Exception = _exception;
        }

        public Uri Uri { get; }

        public Exception Exception { get; }
    }
}
