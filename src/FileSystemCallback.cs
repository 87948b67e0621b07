using System;
using System.IO.IsolatedStorage;
using System.Runtime.InteropServices;

namespace Tallarel
{
    public class FileSystemCallback : Tallarel.IFileSystemCallback
    {
        public void getAvailableFreeSpace([In, Out, MarshalAs(UnmanagedType.I8)] ref Int64 _lFreeSpace)
        {
            // Free bytes left within this app's isolated storage quota, not on the whole device.
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                _lFreeSpace = store.AvailableFreeSpace;
            }
        }
    }
}
