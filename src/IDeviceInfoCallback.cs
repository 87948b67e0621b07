using System;
using System.Runtime.InteropServices;

namespace Tallarel
{
    [Guid("1EEBF0A6-A0C5-44F6-AE5E-FD71EFC5BF98")]
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDeviceInfoCallback
    {
        void getOEMInfo([In, Out, MarshalAs(UnmanagedType.BStr)] ref string _strText);
        /// <summary>
        /// The ID is written into the caller's buffer of _nDataSize bytes.
        /// </summary>
        void getDeviceUniqueID([In] IntPtr _pData, [In, MarshalAs(UnmanagedType.I4)] int _nDataSize);
    }
}
