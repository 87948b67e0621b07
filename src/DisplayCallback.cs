/*
 * Keeps the page orientation last read from the frame and reports it to native code as an integer
 * code.
 */
using System.Runtime.InteropServices;
using Microsoft.Phone.Controls;

namespace Tallarel
{
    public class DisplayCallback : Tallarel.IDisplayCallback
    {
        PageOrientation m_pageOrientation = PageOrientation.Portrait;

        /// <summary>
        /// Portrait and PortraitUp both map to 1, and Landscape and LandscapeLeft both map to 3.
        /// PortraitDown gives 2, LandscapeRight gives 4, and any other value gives 0. Until
        /// orientationChanged runs, the default Portrait yields 1.
        /// </summary>
        public void getScreenOrientation([In, Out, MarshalAs(UnmanagedType.I4)] ref int _nOrientation)
        {
            switch (m_pageOrientation)
            {
                case PageOrientation.Portrait:
                case PageOrientation.PortraitUp:
                    _nOrientation = 1;
                    break;
                case PageOrientation.PortraitDown:
                    _nOrientation = 2;
                    break;
                case PageOrientation.Landscape:
                case PageOrientation.LandscapeLeft:
                    _nOrientation = 3;
                    break;
                case PageOrientation.LandscapeRight:
                    _nOrientation = 4;
                    break;
                default:
                    _nOrientation = 0;
                    break;
            }              
        }

        public void orientationChanged(object _sender, OrientationChangedEventArgs _e)
        {
            // Reads the orientation from the root frame rather than from the event arguments.
            // RootVisual must be a PhoneApplicationFrame, or the cast yields null and this line
            // throws.
            m_pageOrientation = (System.Windows.Application.Current.RootVisual as PhoneApplicationFrame).Orientation;
        }
    }
}
