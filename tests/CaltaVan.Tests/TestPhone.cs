using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using CaltaVan.Portal;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CaltaVan.Tests
{
    /// <summary>
    /// The app keeps its state in statics, so every test shares one phone storage folder, one
    /// portal stand-in on a free port with its own folder, and the phone stand-in that runs App, as
    /// the program does.
    /// </summary>
    static class TestPhone
    {
        public const string FullUser = "123451980", FullPassword = "renew-2026", FullMemberNo = "12345";
        public const string ReinUser = "543211975", ReinPassword = "reinstate-2026";
        public const string NoCycleUser = "678901990", NoCyclePassword = "nocycle-2026";

        static readonly Lazy<PortalServer> portal = new Lazy<PortalServer>(() =>
        {
            Environment.SetEnvironmentVariable("PHONE_HOME", Directory.CreateTempSubdirectory("caltavan-tests").FullName);
            Environment.SetEnvironmentVariable("PORTAL_HOME", Directory.CreateTempSubdirectory("caltavan-tests-portal").FullName);
            return PortalServer.Start(0);
        });
        static CaltaVan.Phone.Phone phone;

        public static PortalServer Portal => portal.Value;

        /// <summary>The screen that the first start showed, with nothing stored on the phone.</summary>
        public static string FirstScreen { get; private set; }

        public static CaltaVan.Phone.Phone Phone
        {
            get
            {
                if (phone == null)
                {
                    phone = new CaltaVan.Phone.Phone(Portal.Url);
                    FirstScreen = phone.Screen;
                }
                return phone;
            }
        }

        /// <summary>Starts the app again on a new phone, as a user who opens it again.</summary>
        public static string Relaunch()
        {
            phone = new CaltaVan.Phone.Phone(Portal.Url);
            return phone.Screen;
        }

        public static string Screen => Phone.Screen;

        public static string Do(string line) => Phone.Do(line);

        /// <summary>The number of the first screen line that holds the text.</summary>
        public static int Find(string text, string screen = null)
        {
            string line = (screen ?? Screen).Split('\n').FirstOrDefault(l => l.Contains(text));
            Assert.True(line != null, "\"" + text + "\" is not on the screen:\n" + (screen ?? Screen));
            return int.Parse(Regex.Match(line, @"^\s*(\d+)").Groups[1].Value);
        }

        public static string Tap(string text) => Do("tap " + Find(text));

        /// <summary>Types into the entry or editor that follows the label (or shows the placeholder).</summary>
        public static string Type(string label, string text) => Do("type " + (Find(label) + (label.StartsWith("(") ? 0 : 1)) + " " + text);

        public static string Pick(string label, string item) => Do("pick " + (Find(label) + 1) + " " + item);

        /// <summary>The goal as the phone's store holds it now, whatever its status.</summary>
        public static Goal StoredGoal(int id)
        {
            using SQLite.SQLiteConnection store = new SQLite.SQLiteConnection(raldevex_common.getPath_filename_crossPlatform(raldevex_settings.org_ID + "goalSQLite.db3"));
            return store.Find<Goal>(id);
        }

        /// <summary>Runs a line and gives what the phone printed meanwhile (the browser, the mail app).</summary>
        public static string Printed(string line)
        {
            TextWriter console = Console.Out;
            StringWriter printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                Do(line);
            }
            finally
            {
                Console.SetOut(console);
            }
            return printed.ToString();
        }

        /// <summary>Waits until the app's background work makes the condition hold, then gives the screen.</summary>
        public static string WaitFor(Func<bool> condition)
        {
            DateTime deadline = DateTime.Now.AddSeconds(30);
            while (!Phone.MainThread.Invoke(condition) && DateTime.Now < deadline)
                Thread.Sleep(50);
            Assert.True(Phone.MainThread.Invoke(condition), "timed out; the screen:\n" + Screen);
            return Screen;
        }

        /// <summary>
        /// Answers what alerts wait, then shows the login page as Sign Out does (from the launch
        /// page, so that it appears even when it is already up): on appearing it clears the member.
        /// </summary>
        public static string SignOut()
        {
            while (Screen.Contains("--- alert ---"))
                Do("1");
            Phone.MainThread.Invoke(() => Application.Current.MainPage = App.launchPage);
            Phone.MainThread.Invoke(() => Application.Current.MainPage = App.loginPage);
            return Do(string.Empty);
        }

        /// <summary>Signs in on the login page by typing and tapping, and waits for the portal's figures.</summary>
        public static string SignIn(string username, string password)
        {
            SignOut();
            Type("Username:", username);
            Type("Password:", password);
            Tap("<Sign In>");
            return WaitFor(() => App.StatsViewModel.Cache_stats_reqSatisfied != null || raldevex_auth.CurrentCycle == null);
        }
    }
}
