/*
 * Hosts the native engine on the application's page. The constructor copies a bundled speed-camera
 * file into isolated storage, keeps the screen from idling and sizes the screen image to the host.
 * It then registers the COM library and starts the engine with a callback object that receives
 * touch and orientation events. Navigation to and from the page and back key presses are posted as
 * user events to that callback.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.IO.IsolatedStorage;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Input;
using Microsoft.Phone.Controls;
using Microsoft.Phone.InteropServices;
using Microsoft.Phone.Shell;

namespace Tallarel
{
	public partial class MainPage : PhoneApplicationPage
	{
        public MainPage()
		{
            InitializeComponent();
            // The copy runs before COM registration, so it happens even when registration fails.
            _copyAppData();

			// Makes UI stay always on
			PhoneApplicationService.Current.ApplicationIdleDetectionMode = IdleDetectionMode.Disabled;

            // Makes UI cover whole screen
			screenImage.Width = Application.Current.Host.Content.ActualWidth;
			// The size is read once here and is not updated when the orientation changes.
			screenImage.Height = Application.Current.Host.Content.ActualHeight;

            // A nonzero result returns before the engine and m_callback are created.
            if (ComBridge.RegisterComDll(
                    "TallarelCOM.dll",
                    new Guid("43DFE7F4-EBC6-44DA-9582-D2016C60ABB9"))
                != 0)
            {
                return;
            }

            m_pTallarelApplication = new TallarelApplication() as ITallarelApplication;
			m_callback = new NativeCallback(screenImage, Orientation);

			// Handle touch events.
			Touch.FrameReported += m_callback.getUserEventsCallback().touchFrameReported;
			// Each orientation change reaches the draw, user-events and display callbacks, in that
			// order.
			OrientationChanged += m_callback.getDrawCallback().orientationChanged;
			OrientationChanged += m_callback.getUserEventsCallback().orientationChanged;
			OrientationChanged += m_callback.getDisplayCallback().orientationChanged;

			// Start tallarel engine.
			m_pTallarelApplication.start(m_callback);
		}

		private static void
        _copyAppData()
        {
            _copyBinaryFile(ms_strSpCamsFileName, ms_strSpCamsDir);
        }

		private static void
        _copyBinaryFile(
            string _strSrcFileName,
            string _strDstDir)
        {
            // The target file is deleted and rewritten on every call, so it always matches the
            // bundled resource.
            var storage = IsolatedStorageFile.GetUserStoreForApplication();
            
            // check dst dir exists 
            if (storage.DirectoryExists(_strDstDir) == false)
                storage.CreateDirectory(_strDstDir);
            
            // read source
            var res = Application.GetResourceStream(new Uri(_strSrcFileName, UriKind.Relative))
                .Stream;
            // The file keeps its resource name inside the target directory, e.g.
            // "TallarelContent/Speedcams/SpeedCam.txt".
            string strFileName = _strDstDir + "/" + _strSrcFileName;
            // remove dst file
            if (storage.FileExists(strFileName))
                storage.DeleteFile(strFileName);
            BinaryReader binReader = new BinaryReader(res);
            var fileToWrite = storage.CreateFile(strFileName);
            try
            {
                long length = binReader.BaseStream.Length;
                int writeLength = 0;
                while (length > 0)
                {
                    // The data is copied in chunks of at most 512 bytes; for example, 1300 bytes
                    // go as 512, 512 and 276. The last chunk is below 512, so Convert.ToInt32
                    // cannot overflow.
                    writeLength = length >= 512 ? 512 : Convert.ToInt32(length);
                    fileToWrite.Write(binReader.ReadBytes(writeLength), 0, writeLength);
                    length -= writeLength;
                }
            }
            finally
            {
                // Both streams are closed even when a read or write throws.
                binReader.Close();
                fileToWrite.Close();
            }
        }

		protected override void OnNavigatedTo(NavigationEventArgs _e)
		{
			m_callback.getUserEventsCallback().postForeground();
		}
		
        protected override void OnNavigatedFrom(NavigationEventArgs _e)
		{
			m_callback.getUserEventsCallback().postBackground();
		}
		
        protected override void OnBackKeyPress(CancelEventArgs _e)
		{
			m_callback.getUserEventsCallback().postBackKeyPress();
			// System back navigation is cancelled, and the engine gets the key press instead.
			_e.Cancel = true;
		}
		
        private ITallarelApplication m_pTallarelApplication;
		private NativeCallback m_callback;
        private static string ms_strSpCamsDir = "TallarelContent/Speedcams";
        private static string ms_strSpCamsFileName = "SpeedCam.txt";
	}
}
