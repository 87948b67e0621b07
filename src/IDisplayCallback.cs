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
        /// Despite its name, this passes the orientation in; it returns nothing.
        /// </summary>
        void getScreenOrientation([In] Int32 _nOrientation);
    }
}
