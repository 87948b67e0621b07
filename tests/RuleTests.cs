/*
 * Checks rules that the app's callbacks keep, both by building the callbacks directly and through
 * the launched app in Phone. The direct tests create a callback, call it as the engine would, and
 * run queued dispatcher work by hand with RunPending, since nothing else pumps it here. The host
 * tests share the running app with JobTests and restore its portrait orientation.
 */
using System;
using System.IO.IsolatedStorage;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Net.NetworkInformation;
using Microsoft.Xna.Framework;
using Xunit;

namespace Tallarel.Tests
{
    public class RuleTests
    {
        [Fact]
        public void FrameOfTheOldSizeAfterATurnIsDropped()
        {
            Image image = new Image() { Width = 480, Height = 800 };
            DrawCallback draw = new DrawCallback(image, PageOrientation.PortraitUp);
            // After the turn to landscape, 480x800 is the old size, so a frame of that size must
            // not reach the bitmap.
            draw.orientationChanged(null, new OrientationChangedEventArgs(PageOrientation.LandscapeRight));
            IntPtr pixels = Marshal.AllocHGlobal(480 * 800 * 4);
            // Only the first pixel is set, to -1 (all bits set), which is enough to tell whether a
            // frame was copied.
            Marshal.Copy(new int[] { -1 }, 0, pixels, 1);
            draw.draw(pixels, 480 * 800 * 4, 480, 800);
            // draw posts its work to the dispatcher, and RunPending executes it so that the bitmap
            // can be read now.
            Deployment.Current.Dispatcher.RunPending();
            int nOldSizePixel = ((System.Windows.Media.Imaging.WriteableBitmap)image.Source).Pixels[0];
            // The same memory described as 800x480, the new size, which must be shown.
            draw.draw(pixels, 480 * 800 * 4, 800, 480);
            // The memory is freed before the queued work runs, yet pixel 0 comes out -1, so the
            // test expects draw to copy the pixels before it returns.
            Marshal.FreeHGlobal(pixels);
            Deployment.Current.Dispatcher.RunPending();

            Assert.Equal(0, nOldSizePixel);
            Assert.Equal(-1, ((System.Windows.Media.Imaging.WriteableBitmap)image.Source).Pixels[0]);
        }

        [Fact]
        public void TouchFollowsThePageOrientationAndTwoFingersAtMost()
        {
            string output = Phone.Run("rotate LandscapeLeft", "touch 1 down 100 50", "touch 1 up 100 50",
                "rotate LandscapeRight", "touch 1 down 100 50", "touch 1 up 100 50", "rotate PortraitUp",
                "rotate PortraitDown", "touch 1 down 100 50", "touch 1 up 100 50", "rotate PortraitUp",
                "touch 1 down 1 1", "touch 2 down 2 2", "touch 3 down 3 3", "touch 3 up 3 3", "touch 4 up 4 4",
                "touch 1 up 1 1", "touch 2 up 2 2");
            // In LandscapeLeft the point 100,50 becomes 50,380, which is y, then 480 - x.
            Assert.Contains("engine: touch down 50,380\nengine: touch up 50,380\n", output);
            // In LandscapeRight the point 100,50 becomes 750,100, which is 800 - y, then x.
            Assert.Contains("engine: touch down 750,100\nengine: touch up 750,100\n", output);
            // In PortraitDown the point 100,50 becomes 100,750, which is x, then 800 - y.
            Assert.Contains("engine: touch down 100,750\nengine: touch up 100,750\n", output);
            // Fingers 3 and 4 print nothing. When finger 1 lifts, the multitouch ends at finger
            // 2's point, and finger 2's release is a plain touch up.
            Assert.EndsWith("engine: multitouch begin 1,1 2,2\nengine: multitouch end 2,2\nengine: touch up 2,2\n", output);
        }

        [Fact]
        public void FindMatchesWithoutCaseAndFindsNothingInMissingFolders()
        {
            // Matching ignores case: "SPEED*.TX?" matches SpeedCam.txt, and ? stands for exactly
            // one character.
            Assert.Equal("engine: file SpeedCam.txt\nengine: find end\n", Phone.Run("find " + Phone.InstallFolder + "SPEED*.TX?"));
            Assert.Equal("engine: find end\n", Phone.Run("find " + Phone.InstallFolder + @"Maps\*"));
            // Missing folders in either place print only the end line, with no error.
            Assert.Equal("engine: find end\n", Phone.Run("find " + Phone.DataFolder + "Maps/*"));
            IsolatedStorageFile.GetUserStoreForApplication().CreateFile("route.txt").Dispose();
            // route.txt puts a file at the store's root, yet with "folders" only the
            // TallarelContent folder is listed.
            Assert.Equal("engine: folder TallarelContent\nengine: find end\n", Phone.Run("find " + Phone.DataFolder + "* folders"));
        }

        [Fact]
        public void SoundFormatChangeMakesANewInstanceAndVolumeIsZeroBeforePlay()
        {
            SoundCallback sound = new SoundCallback();
            ushort ushVolume = 1;
            sound.getVolume(ref ushVolume);
            // ushVolume starts at 1, so reading 0 shows that both calls write a volume even before
            // anything plays.
            Assert.Equal(0, ushVolume);
            sound.getSystemVolume(ref ushVolume);
            Assert.Equal(0, ushVolume);

            IntPtr data = Marshal.AllocHGlobal(8);
            Phone.Capture(() =>
            {
                sound.play(data, 8, 8000, 1);
                sound.play(data, 8, 8000, 1);
                // Two plays in the same format; this output is thrown away, since only the next
                // block is checked.
                Deployment.Current.Dispatcher.RunPending();
            });
            string output = Phone.Capture(() =>
            {
                sound.setVolume(0);
                sound.play(data, 4, 16000, 2);
                sound.getVolume(ref ushVolume);
                Deployment.Current.Dispatcher.RunPending();
                // Update plays out one queued buffer of each playing instance. Only the new 16000
                // Hz sound prints, at volume 1.
                FrameworkDispatcher.Update();
            });
            Marshal.FreeHGlobal(data);
            Assert.Equal(ushort.MaxValue, ushVolume);
            Assert.Contains("phone: sound plays 4 bytes, 16000 Hz, 2 channel(s), volume 1\n", output);
            // The old format's queued sound is dropped with its instance.
            Assert.DoesNotContain("8000 Hz", output);
        }

        [Fact]
        public void OnlyGsmAndCdmaCountAsMobile()
        {
            NetworkCallback network = new NetworkCallback();
            // Every value of the enum is tried. nGPRS starts at -1, so each call must write 0 or
            // 1.
            foreach (NetworkInterfaceType type in Enum.GetValues<NetworkInterfaceType>())
            {
                NetworkInterface.NetworkInterfaceType = type;
                int nGPRS = -1;
                network.isActiveConnectionGPRS(ref nGPRS);
                Assert.Equal(type == NetworkInterfaceType.MobileBroadbandGsm || type == NetworkInterfaceType.MobileBroadbandCdma ? 1 : 0, nGPRS);
            }
        }
    }
}
