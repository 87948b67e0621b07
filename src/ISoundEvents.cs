using System;
using System.Runtime.InteropServices;

namespace Tallarel
{
	/**
		@brief COM interface для звуковых функций 
	*/
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("00964261-1242-4E69-91DF-019BE41056C6")]
	public interface ISoundEvents
	{
		/// <summary>
		/// The listener is a raw pointer, passed as IntPtr rather than as a COM object.
		/// </summary>
		void playStopped([In] IntPtr _pListener);
	}
}
