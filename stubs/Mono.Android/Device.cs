// Stand-in for the Android host: the device's services (Android.Locations, Android.Telephony),
// Android.OS, Android.Util and Android.Runtime, with only the members the phone app calls.
using System.Collections.Generic;
using System.Linq;
using Android.OS;

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Util
{
    public static class Log
    {
        public static int Debug(string tag, string msg)
        {
            System.Diagnostics.Debug.WriteLine("D/" + tag + ": " + msg);
            return 0;
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.Telephony
{
    public class TelephonyManager
    {
        internal TelephonyManager(string deviceId)
        {
            DeviceId = deviceId;
        }

        public string DeviceId { get; }

        /// <summary>
        /// Not every SIM card gives its number away: this one does not.
        /// </summary>
        public string Line1Number => null;
    }
}

namespace Android.Locations
{
    public enum Accuracy
    {
        Fine = 1,
        Coarse = 2
    }

    public enum Power
    {
        High = 3
    }

    public enum Availability
    {
        Available = 2
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Bundle extras);
    }

    public class Location
    {
        public Location(string provider)
        {
            Provider = provider;
        }

        public string Provider { get; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class Criteria
    {
        public Accuracy Accuracy { get; set; }
        public Power PowerRequirement { get; set; }
    }

    public class LocationProvider
    {
        internal LocationProvider(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class LocationManager
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";

        readonly Dictionary<ILocationListener, string> listeners = new Dictionary<ILocationListener, string>();

        public LocationProvider GetProvider(string name)
        {
            return new LocationProvider(name);
        }

        /// <summary>
        /// Fine accuracy takes the GPS, any other the network.
        /// </summary>
        public string GetBestProvider(Criteria criteria, bool enabledOnly)
        {
            return criteria.Accuracy == Accuracy.Fine ? GpsProvider : NetworkProvider;
        }

        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            listeners[listener] = provider;
        }

        public void RemoveUpdates(ILocationListener listener)
        {
            listeners.Remove(listener);
        }

        /// <summary>
        /// A fix, handed to every listener with the provider it asked for.
        /// </summary>
        internal void Deliver(double latitude, double longitude)
        {
            foreach (KeyValuePair<ILocationListener, string> listener in listeners.ToList())
            {
                listener.Key.OnLocationChanged(new Location(listener.Value) { Latitude = latitude, Longitude = longitude });
            }
        }
    }
}
