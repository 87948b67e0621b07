using System.Runtime.InteropServices;
using Microsoft.Phone.Shell;

namespace Tallarel
{
    public class PowerCallback : Tallarel.IPowerCallback
    {
        /// <summary>
        /// Any non-zero value keeps the screen lit by disabling user idle detection. Zero restores
        /// normal dimming.
        /// </summary>
        public void setKeepBacklightOn([In, MarshalAs(UnmanagedType.I4)] int _nKeepOn)
        {
            if (0 == _nKeepOn)
            {
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Enabled;
            }
            else
            {
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
        }
    }
}
