// Stand-in for the phone's OS (Xamarin.Essentials): a plain Android phone on Wi-Fi with Internet
// access, until the phone goes offline. App, device and display information are fixed values.
using System;
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    public struct DevicePlatform
    {
        readonly string name;

        DevicePlatform(string name)
        {
            this.name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");
        public static DevicePlatform UWP { get; } = new DevicePlatform("UWP");

        public override string ToString() => name;
    }

    public struct DeviceIdiom
    {
        readonly string name;

        DeviceIdiom(string name)
        {
            this.name = name;
        }

        public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");

        public override string ToString() => name;
    }

    public enum DeviceType
    {
        Unknown,
        Physical,
        Virtual
    }

    /// <summary>
    /// Each value is a fixed constant here, whereas Xamarin.Essentials reports the running device;
    /// DeviceType is always Virtual.
    /// </summary>
    public static class DeviceInfo
    {
        public static string Model => "Phone stand-in";
        public static string Manufacturer => "CaltaVan";
        public static string Name => "Text phone";
        public static string VersionString => "13";
        public static DevicePlatform Platform => DevicePlatform.Android;
        public static DeviceIdiom Idiom => DeviceIdiom.Phone;
        public static DeviceType DeviceType => DeviceType.Virtual;
    }

    /// <summary>
    /// Fixed names and versions, whereas Xamarin.Essentials reads them from the installed app.
    /// </summary>
    public static class AppInfo
    {
        public static string Name => "PDAP Mobile";
        public static string PackageName => "com.soldevex.pdapmobile";
        public static string VersionString => "1.0";
        public static string BuildString => "1";
    }

    public enum DisplayOrientation
    {
        Unknown,
        Portrait,
        Landscape
    }

    public enum DisplayRotation
    {
        Unknown,
        Rotation0,
        Rotation90,
        Rotation180,
        Rotation270
    }

    public struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density, DisplayOrientation orientation, DisplayRotation rotation)
        {
            Width = width;
            Height = height;
            Density = density;
            Orientation = orientation;
            Rotation = rotation;
        }

        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
        public DisplayOrientation Orientation { get; }
        public DisplayRotation Rotation { get; }
    }

    public static class DeviceDisplay
    {
        /// <summary>
        /// A fixed 1080 by 2340 portrait screen at density 3, whereas Xamarin.Essentials reports
        /// the actual main display.
        /// </summary>
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(1080, 2340, 3, DisplayOrientation.Portrait, DisplayRotation.Rotation0);
    }

    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    public enum ConnectionProfile
    {
        Unknown,
        Bluetooth,
        Cellular,
        Ethernet,
        WiFi
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        internal ConnectivityChangedEventArgs(NetworkAccess networkAccess, IEnumerable<ConnectionProfile> connectionProfiles)
        {
            NetworkAccess = networkAccess;
            ConnectionProfiles = connectionProfiles;
        }

        public NetworkAccess NetworkAccess { get; }
        public IEnumerable<ConnectionProfile> ConnectionProfiles { get; }
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess { get; private set; } = NetworkAccess.Internet;

        /// <summary>
        /// Derived from NetworkAccess alone, Wi-Fi while online and none while offline, whereas
        /// Xamarin.Essentials lists the device's active connection profiles.
        /// </summary>
        public static IEnumerable<ConnectionProfile> ConnectionProfiles =>
            NetworkAccess == NetworkAccess.Internet ? new[] { ConnectionProfile.WiFi } : new ConnectionProfile[0];

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        // The phone goes online (Internet over Wi-Fi) or offline (no network); each change is announced
        // on the caller's thread, which for the phone is the main thread.
        internal static void SetOnline(bool online)
        {
            NetworkAccess access = online ? NetworkAccess.Internet : NetworkAccess.None;
            if (access == NetworkAccess)
                return;
            NetworkAccess = access;
            ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(NetworkAccess, ConnectionProfiles));
        }
    }
}
