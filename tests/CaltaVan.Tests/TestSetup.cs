using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xamarin.Essentials;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CaltaVan.Tests
{
    // The app keeps its state in statics, so all tests share one phone storage folder.
    static class TestSetup
    {
        [ModuleInitializer]
        internal static void Init()
        {
            Environment.SetEnvironmentVariable("PHONE_HOME", Directory.CreateTempSubdirectory("caltavan-tests").FullName);
            App.mainDir = FileSystem.AppDataDirectory;
        }
    }
}
