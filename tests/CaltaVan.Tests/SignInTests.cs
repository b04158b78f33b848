/*
 * Checks the login page's refusals and its help label by typing and tapping on the phone's screen.
 * SignInExpectingAlert signs out, fills both fields and taps Sign In, then returns the screen with
 * the alert, which each caller answers with "1".
 */
using System.IO;
using System.Linq;
using Xamarin.Essentials;
using Xunit;

namespace CaltaVan.Tests
{
    // The login page's checks and its help email.
    public class SignInTests
    {
        static string SignInExpectingAlert(string username, string password)
        {
            TestPhone.SignOut();
            TestPhone.Type("Username:", username);
            TestPhone.Type("Password:", password);
            return TestPhone.Tap("<Sign In>");
        }

        [Fact]
        public void Sign_in_is_refused_with_a_field_empty_a_wrong_password_or_no_connection()
        {
            Assert.Contains("Username and Password are required, please enter both !", SignInExpectingAlert(TestPhone.FullUser, ""));
            Assert.StartsWith("=== Login ===", TestPhone.Do("1"));

            Assert.Contains("Incorrect Username or Password.", SignInExpectingAlert(TestPhone.FullUser, "wrong"));
            TestPhone.Do("1");

            // offline cuts the phone's connection for one attempt. online is restored before
            // anything is asserted, so a failed assert cannot leave later tests offline.
            TestPhone.Do("offline");
            string screen = SignInExpectingAlert(TestPhone.FullUser, TestPhone.FullPassword);
            TestPhone.Do("1");
            TestPhone.Do("online");
            Assert.Contains("No Internet Connection!", screen);
            // None of the three refusals leaves a member signed in.
            Assert.Null(raldevex_auth.CurrentEmployee);
        }

        [Fact]
        public void A_member_without_a_cycle_is_told_so_and_sent_back_to_login()
        {
            TestPhone.SignOut();
            TestPhone.Type("Username:", TestPhone.NoCycleUser);
            TestPhone.Type("Password:", TestPhone.NoCyclePassword);

            string screen = TestPhone.Tap("<Sign In>");

            // A member with no cycle is turned back to login with a warning, and no member stays
            // signed in.
            Assert.StartsWith("=== Login ===", screen);
            Assert.Contains("WARNING: No cycle assigned!", screen);
            TestPhone.Do("1");
            Assert.Null(raldevex_auth.CurrentEmployee);
        }

        [Fact]
        public void The_help_label_writes_a_mail_to_the_help_address()
        {
            TestPhone.SignOut();

            // The tap's console output holds the mail that the phone opens.
            string printed = TestPhone.Printed("tap " + TestPhone.Find("If you forgot your username"));

            Assert.Contains("To: " + raldevex_settings.app_help_email_address, printed);
            // The mail is also written to an outbox folder beside the app data, and the last file
            // by name is read.
            string mail = new DirectoryInfo(Path.Combine(Path.GetDirectoryName(FileSystem.AppDataDirectory), "outbox")).GetFiles().OrderBy(file => file.Name).Last().FullName;
            Assert.Contains("Subject: SOLDEVEX PDAP Mobile: Forgot username and/or password", File.ReadAllText(mail));
        }
    }
}
