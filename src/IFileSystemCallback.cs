/*
 * Declares an IDispatch COM interface that returns free space as a 64-bit integer through a ref
 * argument.
 */
using System;
using System.Runtime.InteropServices;

namespace Tallarel
{
    [Guid("7C69D73B-8E12-4293-9853-35519EC1E8D3")]
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IFileSystemCallback
    {
        void getAvailableFreeSpace([In, Out, MarshalAs(UnmanagedType.I8)] ref Int64 _lFreeSpace);
    }
}
