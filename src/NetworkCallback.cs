/*
 * Answers native network queries through int out-parameters: 1 when any network is available, and
 * 1 when the connection type is GSM or CDMA mobile broadband, otherwise 0.
 */
using System.Runtime.InteropServices;
using Microsoft.Phone.Net.NetworkInformation;

namespace Tallarel
{
    public class NetworkCallback : INetworkCallback
    {
        public void
        isConnected([In, Out, MarshalAs(UnmanagedType.I4)] ref int _nConnected)
        {
            if (System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() == true)
            {
                _nConnected = 1;
            }
            else
            {
                _nConnected = 0;
            }
        }

        public void
        isActiveConnectionGPRS([In, Out, MarshalAs(UnmanagedType.I4)] ref int _nGPRS)
        {
            _nGPRS = 0;
            // Any other interface type, or none, leaves the result at 0.
            if ((NetworkInterface.NetworkInterfaceType == NetworkInterfaceType.MobileBroadbandGsm) ||
                (NetworkInterface.NetworkInterfaceType == NetworkInterfaceType.MobileBroadbandCdma))
            {
                _nGPRS = 1;
            }
        }
    }
}
