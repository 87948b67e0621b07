// Stand-in for the phone platform: the touch screen's frames of touch points.
using System.Collections.Generic;

namespace System.Windows.Input
{
    public enum TouchAction
    {
        Down = 1,
        Move = 2,
        Up = 3
    }

    public class TouchDevice
    {
        public int Id { get; internal set; }
    }

    public class TouchPoint
    {
        public TouchPoint(int _nId, TouchAction _action, Point _position)
        {
            TouchDevice = new TouchDevice() { Id = _nId };
            Action = _action;
            Position = _position;
        }

        public TouchDevice TouchDevice { get; }

        public TouchAction Action { get; }

        public Point Position { get; }
    }

    public class TouchFrameEventArgs : EventArgs
    {
        readonly List<TouchPoint> m_points;

        public TouchFrameEventArgs(List<TouchPoint> _points)
        {
            m_points = _points;
        }

        /// <summary>
        /// The points in screen coordinates; only null, the screen, is asked for.
        /// </summary>
        public IEnumerable<TouchPoint> GetTouchPoints(UIElement _relativeTo)
        {
            return m_points;
        }
    }

    public static class Touch
    {
        public static event EventHandler<TouchFrameEventArgs> FrameReported;

        /// <summary>
        /// The host's call: the screen reports one frame of touch points.
        /// </summary>
        public static void ReportFrame(List<TouchPoint> _points)
        {
            FrameReported?.Invoke(null, new TouchFrameEventArgs(_points));
        }
    }
}
