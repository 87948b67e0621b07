using System.Runtime.InteropServices;
using System.Windows;

namespace Tallarel
{
    public class SystemMessageCallback : ISystemMessageCallback
    {
        public void showSystemMessage([In, MarshalAs(UnmanagedType.BStr)] string _strTitle, [In, MarshalAs(UnmanagedType.BStr)] string _strMsg)
        {
            // MessageBox must run on the UI thread. The native caller returns before the box is
            // shown or closed.
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                MessageBox.Show(_strMsg, _strTitle, MessageBoxButton.OK);
            });
        }
    }
}
