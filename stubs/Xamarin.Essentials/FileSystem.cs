// Stand-in for the phone's OS (Xamarin.Essentials): the phone's storage is one folder, PHONE_HOME,
// else ~/.caltavan-phone. FileSystem and Preferences live in it.
using System;
using System.IO;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Plugins")]
[assembly: InternalsVisibleTo("Phone")]

namespace Xamarin.Essentials
{
    internal static class PhoneStorage
    {
        // Read on every use, so a host may point it elsewhere before the app starts.
        internal static string Folder(string name)
        {
            string home = Environment.GetEnvironmentVariable("PHONE_HOME");
            if (string.IsNullOrEmpty(home))
                home = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".caltavan-phone");
            return Directory.CreateDirectory(Path.Combine(home, name)).FullName;
        }
    }

    public static class FileSystem
    {
        public static string AppDataDirectory => PhoneStorage.Folder("data");

        public static string CacheDirectory => PhoneStorage.Folder("cache");
    }

    // Each shared name is a folder of the phone's storage, each key a file that holds its value.
    public static class Preferences
    {
        public static string Get(string key, string defaultValue, string sharedName)
        {
            string path = Path.Combine(PhoneStorage.Folder(Path.Combine("preferences", sharedName)), key);
            return File.Exists(path) ? File.ReadAllText(path) : defaultValue;
        }

        public static void Set(string key, string value, string sharedName)
        {
            File.WriteAllText(Path.Combine(PhoneStorage.Folder(Path.Combine("preferences", sharedName)), key), value);
        }
    }
}
