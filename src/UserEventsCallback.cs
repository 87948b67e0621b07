/*
 * Turns Silverlight touch frames, orientation changes and lifecycle notices into calls on a COM
 * UserEvents object, which forwards them to a native listener. touchFrameReported handles lifts
 * first, then new contacts, and reports movement only when neither changed the set of contacts. Up
 * to two contacts are tracked: one is reported as single touch, two as a multi-touch gesture, and
 * any more are ignored. Every position is remapped to the current orientation by _transformPoint
 * before it is posted.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Input;

namespace Tallarel
{
    public class UserEventsCallback : Tallarel.IUserEventsCallback
    {
        IUserEvents             m_pUserEvents;
        Microsoft.Phone.Controls.PageOrientation
                                m_orientation        = Microsoft.Phone.Controls.PageOrientation.PortraitUp;
        /// <summary>
        /// Number of valid leading entries in m_touches: 0, 1 or 2.
        /// </summary>
        int                     m_nActiveTouches;
        /// <summary>
        /// Slot 0 holds the first contact and slot 1 the second. A slot is meaningful only while
        /// m_nActiveTouches covers it.
        /// </summary>
        TouchPoint[]            m_touches;

        public UserEventsCallback()
        {
            // On a nonzero registration result the constructor returns early, leaving
            // m_pUserEvents and m_touches null.
            if (Microsoft.Phone.InteropServices.ComBridge.RegisterComDll("TallarelCOM.dll", new Guid("6F67BE2E-9AF8-470C-ACCC-48F1F954235B")) != 0)
                return;

            m_pUserEvents   = (IUserEvents)new UserEvents();
            m_touches       = new TouchPoint[2];
        }

        public void setEventListener([In] System.IntPtr _pEventListener)
        {
            m_pUserEvents.setEventListener(_pEventListener);
        }

        public void postBackKeyPress()
        {
            m_pUserEvents.postBackKeyPress();
        }

        public void postForeground()
        {
            m_pUserEvents.postForeground();
        }

        public void postBackground()
        {
            m_pUserEvents.postBackground();
        }

        public void touchFrameReported(object _sender, TouchFrameEventArgs _e)
        {
            // Lifts are applied before new contacts, so a finger raised and another placed in the
            // same frame frees its slot first. The enumerator is then reset to walk the same
            // points again.
            System.Collections.Generic.IEnumerator<TouchPoint> points       = _e.GetTouchPoints(null).GetEnumerator();
            bool                                               bUpProcessed = false;
            while (points.MoveNext())
            {
                TouchPoint  touchPoint = points.Current;
                if (touchPoint.Action == TouchAction.Up)
                {
                    if (_processTouchUp(touchPoint))
                    {
                        bUpProcessed = true;
                    }
                }
            }

            bool    bDownProcessed = false;
            points.Reset();
            while (points.MoveNext())
            {
                TouchPoint  touchPoint = points.Current;
                if (touchPoint.Action == TouchAction.Down)
                {
                    if (_processTouchDown(touchPoint))
                    {
                        bDownProcessed = true;
                    }
                }
            }

            // Movement is reported only in frames that neither ended nor started a tracked
            // contact, so a begin or end event is never followed by a move in the same frame.
            if (!bUpProcessed && !bDownProcessed)
            {
                _processTouchMove(_e);
            }
        }
        
        public void orientationChanged(object _sender, Microsoft.Phone.Controls.OrientationChangedEventArgs _e)
        {
            m_orientation = _e.Orientation;
            // m_orientation is updated before native code is told, so later touches use the new
            // mapping.
            m_pUserEvents.postOrientationChanged();
        }

        System.Windows.Point _transformPoint(System.Windows.Point _point)
        {
            double width = System.Windows.Application.Current.Host.Content.ActualWidth;
            double height= System.Windows.Application.Current.Host.Content.ActualHeight;
            double x = _point.X;
            double y = _point.Y;
            // Flips coordinates using the host content's size. Example in LandscapeLeft with width
            // 480: (100, 200) becomes (200, 380). PortraitUp and Portrait pass through unchanged.
            switch (m_orientation)
            {
                case Microsoft.Phone.Controls.PageOrientation.PortraitDown:
                    y = height - _point.Y;
                    break;
                case Microsoft.Phone.Controls.PageOrientation.Landscape:
                case Microsoft.Phone.Controls.PageOrientation.LandscapeLeft:
                    x = _point.Y;
                    y = width - _point.X;
                    break;
                case Microsoft.Phone.Controls.PageOrientation.LandscapeRight:
                    x = height - _point.Y;
                    y = _point.X;
                    break;
            }

            return new System.Windows.Point(x, y);
        }

        bool _processTouchDown(TouchPoint _touchPoint)
        {
            // A third simultaneous contact is ignored and reported as unprocessed.
            if (2 == m_nActiveTouches)
            {
                return false;
            }
            else if (1 == m_nActiveTouches)       // Two finger Touch
            {
                // The first contact keeps its last recorded position, and both positions are sent
                // together as the start of the gesture.
                m_touches[1]    = _touchPoint;

                var touch1p     = _transformPoint(new System.Windows.Point(m_touches[0].Position.X, m_touches[0].Position.Y));
                var touch2p     = _transformPoint(new System.Windows.Point(m_touches[1].Position.X, m_touches[1].Position.Y));
                m_pUserEvents.postMultiTouchBegin((int)touch1p.X, (int)touch1p.Y, (int)touch2p.X, (int)touch2p.Y);

                m_nActiveTouches= 2;
            }
            else if (0 == m_nActiveTouches)     // Emulate User first touch and moving with mouse button pressed.
            {
                m_touches[0]    = _touchPoint;
                m_nActiveTouches= 1;

                var p           = _transformPoint(new System.Windows.Point(m_touches[0].Position.X, m_touches[0].Position.Y));
                m_pUserEvents.postTouchDown((int)p.X, (int)p.Y);
            }

            // True tells touchFrameReported that the set of contacts changed, which suppresses the
            // move report for this frame.
            return true;
        }

        void _processTouchMove(TouchFrameEventArgs _e)
        {
            if (0 == m_nActiveTouches)
            {
                return;
            }

            bool bHasPoints                                     = false;
            System.Collections.Generic.IEnumerator<TouchPoint>  points = _e.GetTouchPoints(null).GetEnumerator();

            while (points.MoveNext())
            {
                TouchPoint  touchPoint = points.Current;
                // Points are matched by touch device id, and untracked contacts are skipped.
                if (touchPoint.TouchDevice.Id == m_touches[0].TouchDevice.Id)
                {
                    m_touches[0]    = touchPoint;
                    bHasPoints      = true;
                }
                else if ((2 == m_nActiveTouches) && touchPoint.TouchDevice.Id == m_touches[1].TouchDevice.Id)
                {
                    m_touches[1]    = touchPoint;
                    bHasPoints      = true;
                }
            }

            // If no tracked contact appears in the frame, nothing is posted.
            if (!bHasPoints)
            {
                return;
            }

            if (2 == m_nActiveTouches)
            {
                var touch1p = _transformPoint(new System.Windows.Point(m_touches[0].Position.X, m_touches[0].Position.Y));
                var touch2p = _transformPoint(new System.Windows.Point(m_touches[1].Position.X, m_touches[1].Position.Y));
                m_pUserEvents.postMultiTouchProccess((int)touch1p.X, (int)touch1p.Y, (int)touch2p.X, (int)touch2p.Y);
            }
            else
            {
                var p = _transformPoint(new System.Windows.Point(m_touches[0].Position.X, m_touches[0].Position.Y));
                m_pUserEvents.postTouchMove((int)p.X, (int)p.Y);
            }
        }

        bool _processTouchUp(TouchPoint _touchPoint)
        {
            if (0 == m_nActiveTouches)
            {
                return false;
            }
            else if (_touchPoint.TouchDevice.Id == m_touches[0].TouchDevice.Id && 1 == m_nActiveTouches)
            {
                // A single contact lifting posts touch up at its last stored position, not at the
                // lift point.
                var pt  = _transformPoint(new System.Windows.Point(m_touches[0].Position.X, m_touches[0].Position.Y));
                m_pUserEvents.postTouchUp((int)pt.X, (int)pt.Y);

                m_nActiveTouches= 0;
            }
            else if (_touchPoint.TouchDevice.Id == m_touches[0].TouchDevice.Id && 2 == m_nActiveTouches)
            {
                // When the first of two contacts lifts, the second moves into slot 0, so slot 0
                // always holds the remaining contact. The gesture end carries its position.
                m_touches[0]    = m_touches[1];

                var pt          = _transformPoint(new System.Windows.Point(m_touches[0].Position.X, m_touches[0].Position.Y));
                m_pUserEvents.postMultiTouchEnd((int)pt.X, (int)pt.Y);
                m_nActiveTouches= 1;
            }
            else if (_touchPoint.TouchDevice.Id == m_touches[1].TouchDevice.Id && 2 == m_nActiveTouches)
            {
                // When the second contact lifts, slot 0 already holds the remaining contact.
                var pt = _transformPoint(new System.Windows.Point(m_touches[0].Position.X, m_touches[0].Position.Y));
                m_pUserEvents.postMultiTouchEnd((int)pt.X, (int)pt.Y);
                m_nActiveTouches = 1;
            }
            else
            {
                // A lift from an untracked contact, such as an ignored third finger, changes
                // nothing.
                return false;
            }

            return true;
        }
    }
}
