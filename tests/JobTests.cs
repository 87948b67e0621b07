using System;
using System.Diagnostics;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Info;
using Microsoft.Phone.Shell;
using Microsoft.Phone.UserData;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tallarel.Tests
{
    /// <summary>
    /// The app launched once, as the host launches it; each test types the host's lines and reads
    /// what the phone and the engine print.
    /// </summary>
    static class Phone
    {
        /// <summary>
        /// These are the folder prefixes the engine uses. The find tests put patterns after them
        /// and expect the files of the output folder and of the app's isolated store, respectively.
        /// </summary>
        public const string InstallFolder = @"\Applications\Install\00000000-0000-0000-0000-000000000000\Install\";
        public const string DataFolder = @"\Applications\Data\00000000-0000-0000-0000-000000000000\Data\IsolatedStore\";

        public static readonly string StartOutput;

        static Phone()
        {
            // The app is launched the first time any test touches Phone, whatever order xUnit
            // picks. The launch output is kept so that StartCopiesSpeedCamsAndStartsTheEngine can
            // check it later.
            StartOutput = Capture(Host.Program.Start);
        }

        public static string Run(params string[] _lines)
        {
            // The lines run in order and all of their output comes back as one string, so a test
            // can assert the exact sequence across several commands.
            return Capture(() => Array.ForEach(_lines, _l => Host.Program.Execute(_l)));
        }

        public static string Capture(Action _action)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                _action();
            }
            finally
            {
                // The previous writer is restored in finally, so an action that throws still
                // leaves the console as it was. The exception then propagates and no text is
                // returned.
                Console.SetOut(console);
            }
            // Removing \r makes the expected strings independent of the platform's line ending,
            // for example "a\r\nb" becomes "a\nb".
            return output.ToString().Replace("\r", "");
        }

        public static WriteableBitmap Screen()
        {
            // The bitmap is reached through the running app: the content of RootFrame is the page,
            // whose screenImage (named in its XAML) holds the picture.
            FrameworkElement page = (FrameworkElement)((App)Application.Current).RootFrame.Content;
            return (WriteableBitmap)((Image)page.FindName("screenImage")).Source;
        }
    }

    public class JobTests
    {
        [Fact]
        public void StartCopiesSpeedCamsAndStartsTheEngine()
        {
            // Contains is used because other lines may be printed around these two during launch.
            Assert.Contains("engine: started, screen 480x800\nengine: foreground\n", Phone.StartOutput);
            using (Stream copy = IsolatedStorageFile.GetUserStoreForApplication().OpenFile("TallarelContent/Speedcams/SpeedCam.txt", FileMode.Open))
            {
                MemoryStream bytes = new MemoryStream();
                copy.CopyTo(bytes);
                // The copy in the isolated store must match the file in the output folder byte for
                // byte.
                Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "SpeedCam.txt")), bytes.ToArray());
            }
        }

        [Fact]
        public void DrawShowsTheFrame()
        {
            Assert.Contains("engine: frame 480x800 sent", Phone.Run("rect 1 2 3 4 00ff00"));
            WriteableBitmap screen = Phone.Screen();
            // The expectations treat "rect 1 2 3 4" as x 1, y 2, width 3, height 4. That makes x
            // 3, y 5 (index 5 * 480 + 3) the last pixel inside the rectangle, opaque green. The
            // pixel at y 6 lies just below it.
            Assert.Equal(unchecked((int)0xFF00FF00), screen.ShownPixels[5 * 480 + 3]);
            Assert.NotEqual(unchecked((int)0xFF00FF00), screen.ShownPixels[6 * 480 + 3]);
        }

        [Fact]
        public void TurnRotatesThePictureAndTellsTheEngine()
        {
            Phone.Run("rect 10 20 1 1 0000ff");
            string output = Phone.Run("rotate LandscapeLeft", "size", "orientation");
            WriteableBitmap screen = Phone.Screen();
            // The phone is turned back so that later tests again see the portrait 480x800 screen
            // they expect.
            string back = Phone.Run("rotate PortraitUp");

            Assert.Equal("engine: orientation changed, screen 800x480, orientation 3\nengine: screen 800x480\nengine: orientation 3\n", output);
            Assert.Equal(800, screen.PixelWidth);
            // The pixel drawn at x 10, y 20 in portrait lands at x 20, y 469 of the 800-wide
            // landscape picture, which is 479 - 10.
            Assert.Equal(unchecked((int)0xFF0000FF), screen.Pixels[469 * 800 + 20]);
            Assert.Equal("engine: orientation changed, screen 480x800, orientation 1\n", back);
            // After the turn back the pixel is again at x 10, y 20 of the 480-wide picture, so the
            // round trip loses nothing.
            Assert.Equal(unchecked((int)0xFF0000FF), Phone.Screen().Pixels[20 * 480 + 10]);
        }

        [Fact]
        public void TouchReachesTheEngine()
        {
            string output = Phone.Run("touch 1 down 100 50", "touch 1 move 110 60", "touch 2 down 200 300",
                "touch 1 move 120 70 2 move 210 310", "touch 2 up 210 310", "touch 1 up 120 70");
            // Finger 1 alone gives plain touch events. When finger 2 goes down, a multitouch
            // begins with finger 1's last point, 110,60. Releasing finger 2 ends the multitouch at
            // finger 1's point, and finger 1's own release is a plain touch up.
            Assert.Equal("engine: touch down 100,50\nengine: touch move 110,60\nengine: multitouch begin 110,60 200,300\n"
                + "engine: multitouch move 120,70 210,310\nengine: multitouch end 120,70\nengine: touch up 120,70\n", output);
        }

        [Fact]
        public void LeaveReturnAndBackReachTheEngine()
        {
            Assert.Equal("engine: background\nengine: foreground\n", Phone.Run("leave", "return"));
            bool bOpen = false;
            // Besides printing the back key line, Execute must return true for "back", which the
            // test reads as the app staying open.
            Assert.Equal("engine: back key\n", Phone.Capture(() => bOpen = Host.Program.Execute("back")));
            Assert.True(bOpen);
        }

        [Fact]
        public void GpsStatusAndPositionsReachTheEngine()
        {
            string output = Phone.Run("gps start", "fix 55.75 37.5 150 12.5 90", "gps stop", "fix 1 2");
            // With no accuracy given, the fix prints NaN/NaN. The time stamp is the current local
            // time, so only its year prefix is checked.
            Assert.StartsWith("engine: gps status 0\nengine: gps position 55.75 37.5, altitude 150, speed 12.5, course 90, accuracy NaN/NaN, at "
                + DateTime.Now.Year + "-", output);
            // The fix sent after "gps stop" prints nothing, since the output ends with the stop
            // status.
            Assert.EndsWith("\nengine: gps status 3\n", output);
        }

        [Fact]
        public void SoundPlaysAndTheEngineHearsItStop()
        {
            // "wait 200" gives the buffer time to play out, so the engine hears the sound stop.
            string output = Phone.Run("play 440 100", "wait 200");
            // 4410 bytes equals 100 ms at 22050 Hz with two-byte mono samples (2205 samples).
            Assert.StartsWith("engine: play 4410 bytes, 22050 Hz, 1 channel(s)\n", output);
            Assert.Contains("phone: sound plays 4410 bytes, 22050 Hz, 1 channel(s), volume ", output);
            Assert.EndsWith("\nengine: play stopped\n", output);
            Assert.Equal("engine: volume 32767\n", Phone.Run("volume 32767"));
            Assert.Equal("engine: playing 0\n", Phone.Run("playing"));
        }

        [Fact]
        public void ContactsReachTheEngine()
        {
            // Contacts.OnPhone is shared by all tests. Clearing it first makes the final count
            // only the three contacts added here.
            Contacts.OnPhone.Clear();
            string output = Phone.Run("contact Ivan|Petrovich|Sidorov|Acme|+7900|Work", "contact Anna|||||", "contact |||Acme|+7901|Work", "contacts");
            // Empty name fields pass through as empty. The type Work comes back as 2 and a missing
            // type as -1.
            Assert.Equal("engine: contact Ivan|Petrovich|Sidorov|Acme|+7900|2\nengine: contact Anna|||||-1\n"
                + "engine: contact |||Acme|+7901|2\nengine: contacts end, 3\n", output);
        }

        [Fact]
        public void CallAndSmsOpenTheirChoosers()
        {
            Assert.Equal("phone: call +7900, name \"\"\nphone: SMS to +7900: see you at 5\n", Phone.Run("call +7900", "sms +7900 see you at 5"));
        }

        [Fact]
        public void DeviceGivesMakerModelAndUniqueId()
        {
            object id;
            DeviceExtendedProperties.TryGetValue("DeviceUniqueId", out id);
            // Asking for 21 gives the unique id in hex followed by "00", while asking for 19 gives
            // 38 zeros instead.
            Assert.Equal("engine: oem Stand-in Phone 7\nengine: device id " + Convert.ToHexString((byte[])id) + "00\n"
                + "engine: device id " + new string('0', 38) + "\n", Phone.Run("oem", "deviceid 21", "deviceid 19"));
        }

        [Fact]
        public void FreeSpaceIsTheStoreQuotaLeft()
        {
            // The expected number is read from the store just before the command, so it matches
            // only while nothing writes in between.
            Assert.Equal("engine: free space " + IsolatedStorageFile.GetUserStoreForApplication().AvailableFreeSpace + "\n", Phone.Run("freespace"));
        }

        [Fact]
        public void FindListsInstallFolderAndIsolatedStorage()
        {
            // The install folder is the output folder, which holds SpeedCam.txt and dirList.txt.
            // The store holds the SpeedCam.txt copied at launch.
            Assert.Equal("engine: file SpeedCam.txt\nengine: file dirList.txt\nengine: find end\n", Phone.Run("find " + Phone.InstallFolder + "*"));
            Assert.Equal("engine: file SpeedCam.txt\nengine: find end\n", Phone.Run("find " + Phone.DataFolder + "TallarelContent/Speedcams/*"));
        }

        [Fact]
        public void NetworkIsConnectedAndMobile()
        {
            // The connected flag follows this machine's real network state, while "mobile 1" comes
            // from the nettype line.
            int nConnected = System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() ? 1 : 0;
            Assert.Equal("engine: connected " + nConnected + ", mobile 1\n", Phone.Run("nettype MobileBroadbandCdma", "network"));
        }

        [Fact]
        public void BrowserAndStoreReviewOpen()
        {
            Assert.Equal("phone: browser opens http://example.com/a\nphone: store review page of this app\n", Phone.Run("url http://example.com/a", "market"));
        }

        [Fact]
        public void BacklightStaysOnThenDims()
        {
            Phone.Run("backlight 1");
            // "backlight 1" turns idle detection off so the screen stays lit, and "backlight 0"
            // turns it back on.
            Assert.Equal(IdleDetectionMode.Disabled, PhoneApplicationService.Current.UserIdleDetectionMode);
            Phone.Run("backlight 0");
            Assert.Equal(IdleDetectionMode.Enabled, PhoneApplicationService.Current.UserIdleDetectionMode);
        }

        [Fact]
        public void MessageBoxShowsTitleAndText()
        {
            Assert.Equal("phone: message box \"Route\": Turn left\n", Phone.Run("message Route|Turn left"));
        }

        [Fact]
        public void TraceReachesTheDebugOutput()
        {
            StringWriter debug = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(debug);
            Trace.Listeners.Add(listener);
            Phone.Run("trace route found");
            // The listener is removed before it is flushed and read, so later tests don't write
            // into it. Flush pushes its buffered text into the StringWriter.
            Trace.Listeners.Remove(listener);
            listener.Flush();
            Assert.Contains("route found", debug.ToString());
        }
    }
}
