/*
 * Dispatch interface through which the phone reports to the engine. positionChanged carries a
 * listener pointer, then altitude, course, horizontal and vertical accuracy, latitude, longitude
 * and speed as floats, then the fix time split into integer parts down to milliseconds.
 * statusChanged carries an integer status.
 */
using System;
using System.Runtime.InteropServices;

namespace Tallarel
{
	/**
		@brief COM interface для отображения Global positioning system (GPS) встроенного в телефон
	*/
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("F86AC809-531E-4B2C-8453-F14EDA007E4E")]
	public interface IGPSEvents
	{
		void positionChanged(
			[In] IntPtr _pListener,
			[In] float _fAltitude, 
			[In] float _fCourse, 
			[In] float _fHorAccuracy,
			[In] float _fVerAccuracy,
			[In] float _fLatitude,
			[In] float _fLongintude,
			[In] float _fSpeed,
			[In] int _nYear,
			[In] int _nMonth,
			[In] int _nDay,
			[In] int _nHour,
			[In] int _nMin,
			[In] int _nSec,
			[In] int _nMilliSec
			);
		void statusChanged([In] IntPtr _pListener, [In] int _nStatus);
	}
}
