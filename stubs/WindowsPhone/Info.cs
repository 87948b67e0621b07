// Stand-in for the phone platform: the device's identity, its network connection and the bridge
// to native code (Microsoft.Phone.Info, .Net.NetworkInformation and .InteropServices).
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Microsoft.Phone.Info
{
    public static class DeviceStatus
    {
        public static string DeviceManufacturer
        {
            get { return "Stand-in"; }
        }

        public static string DeviceName
        {
            get { return "Phone 7"; }
        }
    }

    public static class DeviceExtendedProperties
    {
        /// <summary>
        /// "DeviceUniqueId" is 20 bytes, the SHA-1 of this machine's id.
        /// </summary>
        public static bool TryGetValue(string _strName, out object _value)
        {
            _value = null;
            if (_strName != "DeviceUniqueId")
            {
                return false;
            }

            string strMachineId = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
            _value = SHA1.HashData(Encoding.UTF8.GetBytes(strMachineId));
            return true;
        }
    }
}

namespace Microsoft.Phone.Net.NetworkInformation
{
    public enum NetworkInterfaceType
    {
        None,
        Unknown,
        Ethernet,
        Wireless80211,
        MobileBroadbandGsm,
        MobileBroadbandCdma
    }

    public static class NetworkInterface
    {
        static NetworkInterfaceType? ms_type;

        /// <summary>
        /// The type of this machine's first working interface that is not loopback, until the host
        /// sets another.
        /// </summary>
        public static NetworkInterfaceType NetworkInterfaceType
        {
            get
            {
                if (ms_type.HasValue)
                {
                    return ms_type.Value;
                }

                System.Net.NetworkInformation.NetworkInterface nic = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()
                    .FirstOrDefault(_n => _n.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up
                        && _n.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Loopback);
                NetworkInterfaceType type;
                if (nic == null)
                {
                    return NetworkInterfaceType.None;
                }
                return Enum.TryParse(nic.NetworkInterfaceType.ToString(), out type) ? type : NetworkInterfaceType.Unknown;
            }
            set
            {
                ms_type = value;
            }
        }
    }
}

namespace Microsoft.Phone.InteropServices
{
    public static class ComBridge
    {
        /// <summary>
        /// The engine's classes are compiled into the app here, so there is nothing to register.
        /// </summary>
        public static int RegisterComDll(string _strDll, Guid _clsid)
        {
            return 0;
        }
    }

    public static class Marshal
    {
        public static void Copy(IntPtr _source, byte[] _destination, int _nStartIndex, int _nLength)
        {
            System.Runtime.InteropServices.Marshal.Copy(_source, _destination, _nStartIndex, _nLength);
        }

        public static void Copy(byte[] _source, int _nStartIndex, IntPtr _destination, int _nLength)
        {
            System.Runtime.InteropServices.Marshal.Copy(_source, _nStartIndex, _destination, _nLength);
        }
    }
}
