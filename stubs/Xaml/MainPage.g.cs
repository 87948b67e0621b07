// Stand-in for the phone's XAML build: what it makes of MainPage.xaml, written by hand once.
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace Tallarel
{
    public partial class MainPage : PhoneApplicationPage
    {
        internal Grid LayoutRoot;
        internal Image screenImage;
        bool m_bContentLoaded;

        public void InitializeComponent()
        {
            if (m_bContentLoaded)
            {
                return;
            }
            m_bContentLoaded = true;
            Application.LoadComponent(this, new Uri("/Tallarel;component/MainPage.xaml", UriKind.Relative));
            LayoutRoot = (Grid)FindName("LayoutRoot");
            screenImage = (Image)FindName("screenImage");
        }
    }
}
