/*
 * Dispatch interface that feeds user input to the engine. It covers single touches with integer
 * coordinates, two-finger begin and progress with both points, and an end with one point. It also
 * covers orientation changes, moving to foreground or background, the back key, and a listener
 * pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace Tallarel
{
	/**
		@brief  COM interface для получения событий пользовательского интерфейса (нажатия, движка мыша, смена положения, ...)
	*/
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("76398C6B-8BBD-47F5-B256-6B6A8E7D9BDC")]
	public interface IUserEvents
	{
		void postTouchDown([In] int _nX, [In] int _nY);
		void postTouchUp([In] int _nX, [In] int _nY);
		void postTouchMove([In] int _nX, [In] int _nY);
		void setEventListener([In] IntPtr _pEventListener);
		void postOrientationChanged();
		void postForeground();
		void postBackground();
		void postMultiTouchBegin([In] int _nX1, [In] int _nY1, [In] int _nX2, [In] int _nY2);
		void postMultiTouchProccess([In] int _nX1, [In] int _nY1, [In] int _nX2, [In] int _nY2);
		void postMultiTouchEnd([In] int _nX, [In] int _nY);
	    void postBackKeyPress();
	}
}
