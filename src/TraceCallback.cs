using System.Runtime.InteropServices;

namespace Tallarel
{
    [ClassInterface(ClassInterfaceType.None)]
    public class TraceCallback : Tallarel.ITraceCallback
    {
        /// <summary>
        /// Native trace text is accepted and discarded.
        /// </summary>
        public void outputDebugString([In, MarshalAs(UnmanagedType.BStr)] string _strText)
        {
        }
    }
}
