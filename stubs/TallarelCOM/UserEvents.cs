// Stand-in for the native engine (TallarelCOM.dll): its user-event queue. A posted event is
// handled after the post returns, through the dispatcher, as a native message queue would.
using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace Tallarel
{
    public class UserEvents : IUserEvents
    {
        IntPtr m_pListener;

        public void setEventListener([In] IntPtr _pEventListener)
        {
            m_pListener = _pEventListener;
        }

        public void postTouchDown([In] int _nX, [In] int _nY)
        {
            _post(_engine => _engine.onEvent("touch down " + _nX + "," + _nY));
        }

        public void postTouchUp([In] int _nX, [In] int _nY)
        {
            _post(_engine => _engine.onEvent("touch up " + _nX + "," + _nY));
        }

        public void postTouchMove([In] int _nX, [In] int _nY)
        {
            _post(_engine => _engine.onEvent("touch move " + _nX + "," + _nY));
        }

        public void postOrientationChanged()
        {
            _post(_engine => _engine.onOrientationChanged());
        }

        public void postForeground()
        {
            _post(_engine => _engine.onEvent("foreground"));
        }

        public void postBackground()
        {
            _post(_engine => _engine.onEvent("background"));
        }

        public void postMultiTouchBegin([In] int _nX1, [In] int _nY1, [In] int _nX2, [In] int _nY2)
        {
            _post(_engine => _engine.onEvent("multitouch begin " + _nX1 + "," + _nY1 + " " + _nX2 + "," + _nY2));
        }

        public void postMultiTouchProccess([In] int _nX1, [In] int _nY1, [In] int _nX2, [In] int _nY2)
        {
            _post(_engine => _engine.onEvent("multitouch move " + _nX1 + "," + _nY1 + " " + _nX2 + "," + _nY2));
        }

        public void postMultiTouchEnd([In] int _nX, [In] int _nY)
        {
            _post(_engine => _engine.onEvent("multitouch end " + _nX + "," + _nY));
        }

        public void postBackKeyPress()
        {
            _post(_engine => _engine.onEvent("back key"));
        }

        /// <summary>
        /// Events posted before the listener is set are dropped.
        /// </summary>
        void _post(Action<TallarelApplication> _handle)
        {
            IntPtr pListener = m_pListener;
            if (IntPtr.Zero != pListener)
            {
                Deployment.Current.Dispatcher.BeginInvoke(() => _handle(TallarelApplication.fromListener(pListener)));
            }
        }
    }
}
