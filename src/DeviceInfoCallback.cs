/*
 * Answers native queries about the device: a readable manufacturer-and-model string, and the raw
 * unique-ID bytes copied into a buffer the caller supplies.
 */
using System.Runtime.InteropServices;
using Microsoft.Phone.Info;
using Microsoft.Phone.InteropServices;

namespace Tallarel
{
    public class DeviceInfoCallback : Tallarel.IDeviceInfoCallback
    {
        public void getOEMInfo([In, Out, MarshalAs(UnmanagedType.BStr)] ref string _strText)
        {
            _strText = DeviceStatus.DeviceManufacturer + " " + DeviceStatus.DeviceName;
        }

        public void getDeviceUniqueID([In] System.IntPtr _pData, [In, MarshalAs(UnmanagedType.I4)] int _nDataSize)
        {
            byte[]  deviceID    = null;
            object  value;

            if (DeviceExtendedProperties.TryGetValue("DeviceUniqueId", out value))
            {
                deviceID = (byte[])value;
            }

            // If the ID is unavailable or longer than _nDataSize, the method returns without
            // writing, so the caller's buffer keeps its old contents and nothing signals the
            // failure.
            if (null == deviceID || deviceID.Length > _nDataSize)
            {
                return;
            }

            Microsoft.Phone.InteropServices.Marshal.Copy(deviceID, 0, _pData, deviceID.Length);
        }
    }
}
