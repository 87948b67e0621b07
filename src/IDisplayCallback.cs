using System;
using System.Runtime.InteropServices;

namespace Tallarel
{
    [Guid("4ACD5144-8AB9-4F41-A0F0-5C727A7E82B7")]
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDisplayCallback
    {
        /// <summary>
        /// The orientation code comes back in the argument, passed by reference.
        /// </summary>
        void getScreenOrientation([In, Out, MarshalAs(UnmanagedType.I4)] ref Int32 _nOrientation);
    }
}
