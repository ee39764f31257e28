// Stand-in for the Windows Phone 7 SDK (System.Device.Location). The position comes from the
// setting PHONE_LOCATION ("latitude,longitude"); with none set the location service is off.
using System;
using System.Globalization;

namespace System.Device.Location
{
    public enum GeoPositionStatus
    {
        Ready,
        Initializing,
        NoData,
        Disabled
    }

    public class GeoCoordinate
    {
        /// <summary>
        /// Any latitude and longitude are taken here, and only these two are kept.
        /// System.Device.Location's GeoCoordinate throws ArgumentOutOfRangeException for a latitude
        /// outside -90 to 90 or a longitude outside -180 to 180. It also carries Altitude,
        /// HorizontalAccuracy, Speed and Course.
        /// </summary>
        public GeoCoordinate(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; private set; }

        public double Longitude { get; private set; }
    }

    public class GeoPosition<T>
    {
        public GeoPosition(DateTimeOffset timestamp, T position)
        {
            Timestamp = timestamp;
            Location = position;
        }

        public DateTimeOffset Timestamp { get; private set; }

        public T Location { get; private set; }
    }

    public class GeoPositionChangedEventArgs<T> : EventArgs
    {
        public GeoPositionChangedEventArgs(GeoPosition<T> position)
        {
            Position = position;
        }

        public GeoPosition<T> Position { get; private set; }
    }

    public class GeoPositionStatusChangedEventArgs : EventArgs
    {
        public GeoPositionStatusChangedEventArgs(GeoPositionStatus status)
        {
            Status = status;
        }

        public GeoPositionStatus Status { get; private set; }
    }

    public class GeoCoordinateWatcher
    {
        public event EventHandler<GeoPositionStatusChangedEventArgs> StatusChanged;

        public event EventHandler<GeoPositionChangedEventArgs<GeoCoordinate>> PositionChanged;

        public GeoPositionStatus Status { get; private set; }

        public GeoCoordinateWatcher()
        {
            Status = GeoPositionStatus.Disabled;
        }

        /// <summary>
        /// Reports Ready and then the position when one is set, else Disabled.
        /// </summary>
        public void Start()
        {
            var setting = Environment.GetEnvironmentVariable("PHONE_LOCATION");
            if (string.IsNullOrEmpty(setting))
            {
                SetStatus(GeoPositionStatus.Disabled);
                return;
            }

            var parts = setting.Split(',');
            var location = new GeoCoordinate(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture));
            SetStatus(GeoPositionStatus.Ready);
            if (PositionChanged != null)
            {
                PositionChanged(this, new GeoPositionChangedEventArgs<GeoCoordinate>(new GeoPosition<GeoCoordinate>(DateTimeOffset.Now, location)));
            }
        }

        public void Stop()
        {
            Status = GeoPositionStatus.Disabled;
        }

        private void SetStatus(GeoPositionStatus status)
        {
            Status = status;
            if (StatusChanged != null)
            {
                StatusChanged(this, new GeoPositionStatusChangedEventArgs(status));
            }
        }
    }
}
