// Stand-in for the phone's XAML build: what it makes of App.xaml, written by hand once.
using System;
using System.Windows;

namespace Tallarel
{
    public partial class App : Application
    {
        bool m_bContentLoaded;

        public void InitializeComponent()
        {
            if (m_bContentLoaded)
            {
                return;
            }
            m_bContentLoaded = true;
            Application.LoadComponent(this, new Uri("/Tallarel;component/App.xaml", UriKind.Relative));
        }
    }
}
