// The phone's part, which the phone itself does for an installed app: it launches the app on the
// stand-in phone (stubs/WindowsPhone), then reads one command a line and does to the phone what a
// person would. Any other line goes to the engine stand-in's console (stubs/TallarelCOM).
using System;
using System.Collections.Generic;
using System.Device.Location;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Net.NetworkInformation;
using Microsoft.Phone.Shell;
using Microsoft.Phone.UserData;
using Tallarel;

namespace Host
{
    /// <summary>
    /// Drives the app from standard input. Main starts the app once and hands each line to Execute.
    /// It stops when input ends, on "quit", or when PressBack returns false, and then closes the
    /// app. Replies go to standard output, and trace and error text go to standard error.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Usage line printed when a command's arguments do not read, keyed by command name.
        /// Execute looks it up only for commands whose case can set bRead to false, so each such
        /// command needs an entry here or the lookup throws KeyNotFoundException. The nettype line
        /// lists the NetworkInterfaceType names as they are when the class is first used.
        /// </summary>
        static readonly Dictionary<string, string> ms_usage = new Dictionary<string, string>()
        {
            { "touch", "touch ID down|move|up X Y [ID down|move|up X Y]" },
            { "rotate", "rotate PortraitUp|PortraitDown|LandscapeLeft|LandscapeRight" },
            { "fix", "fix LAT LON [ALTITUDE SPEED COURSE]" },
            { "contact", "contact FIRST|MIDDLE|LAST|COMPANY|PHONE|KIND" },
            { "nettype", "nettype " + string.Join("|", Enum.GetNames<NetworkInterfaceType>()) },
            { "screen", "screen FILE" },
            { "wait", "wait MS" }
        };

        /// <summary>
        /// Set by Start and read by Execute and Close, so Start must run before either of them.
        /// </summary>
        static App ms_app;

        /// <summary>
        /// Returns 0 when input ends or a command stops the app, and 1 when anything throws. Close
        /// runs only on the normal path, not after an exception.
        /// </summary>
        public static int Main()
        {
            // Trace output goes to standard error and is flushed on each write, so it does not mix
            // with the command replies on standard output.
            Trace.Listeners.Add(new TextWriterTraceListener(Console.Error));
            Trace.AutoFlush = true;
            try
            {
                Start();
                string strLine;
                // The && stops the loop at end of input before Execute is called, and also stops
                // it as soon as Execute returns false.
                while (null != (strLine = Console.ReadLine()) && Execute(strLine))
                {
                }
                Close();
                return 0;
            }
            catch (Exception e)
            {
                // If an Application exists, its unhandled-exception event is raised first; the ?.
                // skips this when the failure came before any Application was created, for example
                // inside new App().
                Application.Current?.RaiseUnhandledException(e);
                Console.Error.WriteLine(e.Message);
                return 1;
            }
        }

        /// <summary>
        /// Launches the app as the phone does.
        /// </summary>
        public static void Start()
        {
            // The steps follow the phone's launch order. Lifetime services start before the
            // Launching event, and the first page is navigated to after it. Then the UI thread's
            // queue is run, so that whatever these steps queued is done before the first command
            // is read.
            ms_app = new App();
            foreach (IApplicationService service in ms_app.ApplicationLifetimeObjects)
            {
                service.StartService(new ApplicationServiceContext());
            }
            PhoneApplicationService.Current.RaiseLaunching();
            ms_app.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
            Deployment.Current.Dispatcher.RunPending();
        }

        /// <summary>
        /// Does one command, then runs what the UI thread has queued; false when the app closes.
        /// </summary>
        public static bool Execute(string _strLine)
        {
            // Empty entries are dropped, so repeated spaces do not shift the arguments. A blank
            // line gives no arguments and falls to the empty command, which does nothing.
            string[] args = _strLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string strCommand = 0 == args.Length ? "" : args[0];
            PhoneApplicationFrame frame = ms_app.RootFrame;
            // bRead false means the arguments did not read, and a usage line is printed after the
            // switch. bRunning false makes Main's loop stop.
            bool bRead = true;
            bool bRunning = true;
            switch (strCommand)
            {
                case "":
                    break;
                case "touch":
                    bRead = _touch(args);
                    break;
                case "rotate":
                    // The argument must exactly match one of the four names, case included, before
                    // Enum.Parse runs. This turns away other PageOrientation members and numeric
                    // text such as "1", which Enum.Parse alone would accept.
                    bRead = 2 == args.Length && Array.IndexOf(new[] { "PortraitUp", "PortraitDown", "LandscapeLeft", "LandscapeRight" }, args[1]) >= 0;
                    if (bRead)
                    {
                        frame.Turn(Enum.Parse<PageOrientation>(args[1]));
                    }
                    break;
                case "back":
                    // Only this command and "quit" can end the loop; a false result from PressBack
                    // ends it the same way quit does.
                    bRunning = frame.PressBack();
                    break;
                case "leave":
                    frame.Leave();
                    break;
                case "return":
                    frame.Return();
                    break;
                case "fix":
                    bRead = _fix(args);
                    break;
                case "contact":
                    // The fields come from the raw line rather than from args, so a field may hold
                    // spaces and empty fields are kept. For example, "contact Ann||Lee|||" gives
                    // Ann, "", Lee, "", "", "", which is six fields.
                    bRead = _contact(_strLine.Trim().Substring(strCommand.Length).Trim().Split('|'));
                    break;
                case "nettype":
                    NetworkInterfaceType type = NetworkInterfaceType.None;
                    // Enum.TryParse also accepts numeric text and comma lists of names, and
                    // matches case-sensitively here. IsDefined then turns away any value that is
                    // not a single named member, such as "99".
                    bRead = 2 == args.Length && Enum.TryParse(args[1], out type) && Enum.IsDefined(type);
                    if (bRead)
                    {
                        NetworkInterface.NetworkInterfaceType = type;
                    }
                    break;
                case "screen":
                    bRead = 2 == args.Length;
                    if (bRead)
                    {
                        _screen(frame, args[1]);
                    }
                    break;
                case "wait":
                    int nMilliseconds = 0;
                    // Negative or non-numeric values are refused. A value of 0 is allowed and
                    // still runs the queue once, because _wait's loop always runs at least once.
                    bRead = 2 == args.Length && int.TryParse(args[1], out nMilliseconds) && nMilliseconds >= 0;
                    if (bRead)
                    {
                        _wait(nMilliseconds);
                    }
                    break;
                case "quit":
                    bRunning = false;
                    break;
                default:
                    // Every other line, unknown words included, goes to the engine's console,
                    // which prints its own answer. bRead stays true, so no phone usage line is
                    // printed.
                    TallarelApplication.execute(_strLine);
                    break;
            }

            if (!bRead)
            {
                Console.WriteLine("usage: " + ms_usage[strCommand]);
            }
            // The UI thread's queue runs after every command, including those passed to the
            // engine, so their effects are done before the next line is read.
            Deployment.Current.Dispatcher.RunPending();
            return bRunning;
        }

        /// <summary>
        /// Closes the app as the phone does.
        /// </summary>
        public static void Close()
        {
            // Closing is raised before the lifetime services stop, the reverse of the order Start
            // uses.
            PhoneApplicationService.Current.RaiseClosing();
            foreach (IApplicationService service in ms_app.ApplicationLifetimeObjects)
            {
                service.StopService();
            }
        }

        /// <summary>
        /// Uses Float style with the invariant culture, so "52.5" and "-1e3" parse the same under
        /// any locale. A comma decimal such as "1,5" is refused.
        /// </summary>
        static bool _number(string _strText, out double _dValue)
        {
            return double.TryParse(_strText, NumberStyles.Float, CultureInfo.InvariantCulture, out _dValue);
        }

        /// <summary>
        /// One touch frame of one or two fingers, in screen coordinates.
        /// </summary>
        static bool _touch(string[] _args)
        {
            List<TouchPoint> points = new List<TouchPoint>();
            // Reads groups of four arguments after the command and stops when fewer than four
            // remain. A trailing partial group is therefore not parsed, but the count check below
            // rejects it.
            for (int i = 1; i + 3 < _args.Length; i += 4)
            {
                int nId;
                TouchAction action;
                double dX;
                double dY;
                // Action names match without regard to case. IsDefined rejects numeric text that
                // names no TouchAction member.
                if (!int.TryParse(_args[i], out nId) || !Enum.TryParse(_args[i + 1], true, out action) || !Enum.IsDefined(action)
                    || !_number(_args[i + 2], out dX) || !_number(_args[i + 3], out dY))
                {
                    return false;
                }
                points.Add(new TouchPoint(nId, action, new Point(dX, dY)));
            }

            // Only one or two complete groups are accepted, meaning 5 or 9 arguments. For example,
            // "touch 1 down 10 20" reports one point, while a 13-argument line is parsed but never
            // reported.
            if (5 != _args.Length && 9 != _args.Length)
            {
                return false;
            }
            Touch.ReportFrame(points);
            return true;
        }

        static bool _fix(string[] _args)
        {
            // Every argument is parsed before the count is checked. "fix" alone gives an empty
            // array, which fails the count check instead of failing on values[0].
            double[] values = new double[_args.Length - 1];
            for (int i = 0; i < values.Length; ++i)
            {
                if (!_number(_args[i + 1], out values[i]))
                {
                    return false;
                }
            }

            if (2 != values.Length && 5 != values.Length)
            {
                return false;
            }
            GeoCoordinate location = new GeoCoordinate(values[0], values[1]);
            // Altitude, speed and course are set only when all five values are given; with two
            // values, they keep whatever GeoCoordinate holds by default.
            if (5 == values.Length)
            {
                location.Altitude = values[2];
                location.Speed = values[3];
                location.Course = values[4];
            }
            GeoCoordinateWatcher.ReportFix(location);
            return true;
        }

        /// <summary>
        /// Adds a contact to the phone; an empty company or phone is left out, and so is the name
        /// when all its parts are empty.
        /// </summary>
        static bool _contact(string[] _fields)
        {
            PhoneNumberKind kind = PhoneNumberKind.Mobile;
            // There must be exactly six fields. An empty kind means Mobile, and any other kind
            // must name a PhoneNumberKind member, matched without regard to case. The kind is
            // checked even when no phone number is given.
            if (6 != _fields.Length || ("" != _fields[5] && (!Enum.TryParse(_fields[5], true, out kind) || !Enum.IsDefined(kind))))
            {
                return false;
            }

            Contact contact = new Contact();
            // The concatenation tests whether all three name parts are empty. If any part is
            // non-empty, all three are set, and the empty ones are stored as empty strings.
            if ("" != _fields[0] + _fields[1] + _fields[2])
            {
                contact.CompleteName = new CompleteName() { FirstName = _fields[0], MiddleName = _fields[1], LastName = _fields[2] };
            }
            if ("" != _fields[3])
            {
                contact.Companies.Add(new ContactCompanyInformation() { CompanyName = _fields[3] });
            }
            if ("" != _fields[4])
            {
                contact.PhoneNumbers.Add(new ContactPhoneNumber() { PhoneNumber = _fields[4], Kind = kind });
            }
            Contacts.OnPhone.Add(contact);
            return true;
        }

        /// <summary>
        /// Writes what the screen shows, the page's image, as a binary PPM.
        /// </summary>
        static void _screen(PhoneApplicationFrame _frame, string _strPath)
        {
            // FindName yields null when the page has no element named screenImage, and the casts
            // throw if the types differ. Either way, the exception reaches Main, which exits with
            // 1.
            Image image = (Image)((FrameworkElement)_frame.Content).FindName("screenImage");
            WriteableBitmap bitmap = (WriteableBitmap)image.Source;
            MemoryStream ppm = new MemoryStream();
            // The header is made of magic P6, the width and height, and the maximum value 255,
            // each followed by a newline. For example, 480 by 800 gives "P6\n480 800\n255\n".
            ppm.Write(Encoding.ASCII.GetBytes("P6\n" + bitmap.PixelWidth + " " + bitmap.PixelHeight + "\n255\n"));
            foreach (int nPixel in bitmap.ShownPixels)
            {
                // Writes bits 16 to 23, then 8 to 15, then 0 to 7 of each pixel and drops the top
                // byte. For example, 0xFF336699 becomes the bytes 33 66 99.
                ppm.Write(new[] { (byte)(nPixel >> 16), (byte)(nPixel >> 8), (byte)nPixel });
            }

            // The whole image is built in memory and then written in one call. Only I/O and access
            // errors are caught and reported on the "phone:" line; any other error reaches Main.
            try
            {
                File.WriteAllBytes(_strPath, ppm.ToArray());
                Console.WriteLine("phone: screen " + bitmap.PixelWidth + "x" + bitmap.PixelHeight + " written to " + _strPath);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                Console.WriteLine("phone: screen not written: " + e.Message);
            }
        }

        /// <summary>
        /// Lets the time pass, running the UI thread's queue and timers meanwhile.
        /// </summary>
        static void _wait(int _nMilliseconds)
        {
            // Uses UTC so that a change of local time does not move the end time. The queue runs
            // at least once, then again every 5 ms, so the wait can run past the end by one sleep
            // plus the queue's work.
            DateTime end = DateTime.UtcNow.AddMilliseconds(_nMilliseconds);
            do
            {
                Deployment.Current.Dispatcher.RunPending();
                Thread.Sleep(5);
            }
            while (DateTime.UtcNow < end);
        }
    }
}
