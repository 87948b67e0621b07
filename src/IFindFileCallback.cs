/*
 * Dispatch interface for listing a path. A caller calls find, optionally asking for folders only,
 * then calls next until its result is 0. For each entry found, isFile tells whether the entry just
 * returned is a file.
 */
using System;
using System.Runtime.InteropServices;

namespace Tallarel
{
    [Guid("55CC1289-8A10-4D2F-935A-E4F5012BA4E8")]
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IFindFileCallback
    {
        void find([In, MarshalAs(UnmanagedType.BStr)] string _strFindPath, [In, MarshalAs(UnmanagedType.I4)] int _nFoldersOnly);
        void isFile([In, Out, MarshalAs(UnmanagedType.I4)] ref int _nResult);
        void next([In, Out, MarshalAs(UnmanagedType.I4)] ref int _nResult, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string _strFileName);
    }
}
