/*
 * The engine's entry point: start receives the phone's callback object, marshalled as IUnknown.
 */
using System;
using System.Runtime.InteropServices;

namespace Tallarel
{
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("0687BCC6-CF55-40A2-A9D3-3A44D00CDE83")]
	public interface ITallarelApplication
	{
		void start([In, MarshalAs(UnmanagedType.IUnknown)] object _pCallback);
	}
}
