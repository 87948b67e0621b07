/*
 * Sends native trace text to the managed debug output.
 */
using System.Runtime.InteropServices;

namespace Tallarel
{
    [ClassInterface(ClassInterfaceType.None)]
    public class TraceCallback : Tallarel.ITraceCallback
    {
        public void outputDebugString([In, MarshalAs(UnmanagedType.BStr)] string _strText)
        {
            System.Diagnostics.Debug.WriteLine(_strText);
        }
    }
}
