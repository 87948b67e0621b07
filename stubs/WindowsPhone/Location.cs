// Stand-in for the phone platform: System.Device.Location, the phone's GPS receiver.
using System.Collections.Generic;

namespace System.Device.Location
{
    public enum GeoPositionAccuracy
    {
        Default = 0,
        High = 1
    }

    public enum GeoPositionStatus
    {
        Ready = 0,
        Initializing = 1,
        NoData = 2,
        Disabled = 3
    }

    public class GeoCoordinate
    {
        /// <summary>
        /// This stub stores any values; the platform's GeoCoordinate throws
        /// ArgumentOutOfRangeException for a latitude outside -90..90 or a longitude outside
        /// -180..180.
        /// </summary>
        public GeoCoordinate(double _dLatitude, double _dLongitude)
        {
            Latitude = _dLatitude;
            Longitude = _dLongitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }

        public double Altitude { get; set; } = double.NaN;

        public double HorizontalAccuracy { get; set; } = double.NaN;

        public double VerticalAccuracy { get; set; } = double.NaN;

        public double Speed { get; set; } = double.NaN;

        public double Course { get; set; } = double.NaN;
    }

    public class GeoPosition<T>
    {
        public GeoPosition(DateTimeOffset _timestamp, T _location)
        {
            Timestamp = _timestamp;
            Location = _location;
        }

        public DateTimeOffset Timestamp { get; }

        public T Location { get; }
    }

    public class GeoPositionChangedEventArgs<T> : EventArgs
    {
        public GeoPositionChangedEventArgs(GeoPosition<T> _position)
        {
            Position = _position;
        }

        public GeoPosition<T> Position { get; }
    }

    public class GeoPositionStatusChangedEventArgs : EventArgs
    {
        public GeoPositionStatusChangedEventArgs(GeoPositionStatus _status)
        {
            Status = _status;
        }

        public GeoPositionStatus Status { get; }
    }

    public class GeoCoordinateWatcher
    {
        static readonly List<GeoCoordinateWatcher> ms_started = new List<GeoCoordinateWatcher>();

        /// <summary>
        /// The accuracy is ignored in this stub; the platform's watcher keeps it as
        /// DesiredAccuracy.
        /// </summary>
        public GeoCoordinateWatcher(GeoPositionAccuracy _desiredAccuracy)
        {
        }

        public event EventHandler<GeoPositionChangedEventArgs<GeoCoordinate>> PositionChanged;

        public event EventHandler<GeoPositionStatusChangedEventArgs> StatusChanged;

        public void Start()
        {
            if (!ms_started.Contains(this))
            {
                ms_started.Add(this);
            }
            // Ready comes at once, inside the call; the platform's watcher reports Initializing
            // first.
            StatusChanged?.Invoke(this, new GeoPositionStatusChangedEventArgs(GeoPositionStatus.Ready));
        }

        public void Stop()
        {
            ms_started.Remove(this);
            StatusChanged?.Invoke(this, new GeoPositionStatusChangedEventArgs(GeoPositionStatus.Disabled));
        }

        /// <summary>
        /// The host's call: the receiver has a fix, which every started watcher gets.
        /// </summary>
        public static void ReportFix(GeoCoordinate _location)
        {
            GeoPosition<GeoCoordinate> position = new GeoPosition<GeoCoordinate>(DateTimeOffset.Now, _location);
            foreach (GeoCoordinateWatcher watcher in ms_started.ToArray())
            {
                watcher.PositionChanged?.Invoke(watcher, new GeoPositionChangedEventArgs<GeoCoordinate>(position));
            }
        }
    }
}
