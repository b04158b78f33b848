/*
 * Drives the signed-in phone through the Account page and through resuming, reading the screen
 * text that TestPhone returns after each tap or command. The first test checks the member's
 * details and the three links, then signs out and checks that the member, their cycles, their
 * cached yearly figures and the home page's binding are all gone. The second test shows resume
 * refreshing the cached figures. It then signs the same member in from another device, straight
 * against the portal's nonce and login endpoints, after which the next resume signs the phone out.
 */
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xunit;

namespace CaltaVan.Tests
{
    // The Account page, the token check and resuming the app.
    public class AccountTests
    {
        [Fact]
        public async Task Account_shows_the_member_opens_the_portal_and_the_website_mails_and_signs_out()
        {
            TestPhone.SignIn(TestPhone.FullUser, TestPhone.FullPassword);
            string screen = TestPhone.Tap("[Account]");
            Assert.StartsWith("=== Account ===", screen);
            Assert.Contains(" Jane\n", screen);
            Assert.Contains(" Doe\n", screen);
            Assert.Contains(" " + TestPhone.FullUser + "\n", screen);
            Assert.Contains(" / (3 minimum)", screen);

            // Tapping the portal link prints a line "[Browser] <address>"; the regex takes the
            // non-space text after it, and that page is fetched outside the phone and must show
            // the member's name.
            string address = Regex.Match(TestPhone.Printed("tap " + TestPhone.Find("<Access PDAP portal>")), @"\[Browser\] (\S+)").Groups[1].Value;
            using (HttpClient browser = new HttpClient())
                Assert.Contains("Jane Doe", await browser.GetStringAsync(address));
            Assert.Contains("[Browser] " + raldevex_settings.app_website_url, TestPhone.Printed("tap " + TestPhone.Find("<About SOLDEVEX>")));
            Assert.Contains("Subject: SOLDEVEX PDAP Mobile: Mobile app feedback: username=" + TestPhone.FullUser, TestPhone.Printed("tap " + TestPhone.Find("<Email SOLDEVEX>")));

            screen = TestPhone.Tap("<Sign Out>");
            Assert.StartsWith("=== Login ===", screen);
            Assert.Null(raldevex_auth.CurrentEmployee);
            Assert.Empty(App.DatabaseEmpCycle.GetItems_byMemberNo(TestPhone.FullMemberNo));
            Assert.Empty(App.DatabaseRaldevexCacheYear.GetItems_byMemberNo(TestPhone.FullMemberNo));
            Assert.Null(App.homePage.BindingContext);
        }

        [Fact]
        public async Task Resume_checks_the_token_and_a_token_made_invalid_elsewhere_signs_the_member_out()
        {
            TestPhone.SignIn(TestPhone.ReinUser, TestPhone.ReinPassword);
            RaldevexCacheYear figure = App.DatabaseRaldevexCacheYear.GetItems_byMemberNo(raldevex_auth.CurrentEmployee.MemberNo).First();
            Assert.StartsWith("=== HomePage ===", TestPhone.Do("resume"));
            // The refresh is not immediate, so WaitFor polls until the stored copy of the same
            // figure has a newer CreateDate than the one read before resume.
            TestPhone.WaitFor(() => App.DatabaseRaldevexCacheYear.GetItem_byYearCachkeyMemberNo(figure.Year, figure.Cache_key, figure.MemberNo).CreateDate > figure.CreateDate);

            string other = TestPhone.Portal.Url + "api/nonce/nonce.php";
            using (HttpClient elsewhere = new HttpClient())
            {
                // The login form needs a nonce, so one is fetched first from the portal's nonce
                // endpoint and posted with the credentials.
                string nonce = await elsewhere.GetStringAsync(other);
                MultipartFormDataContent form = new MultipartFormDataContent
                {
                    { new StringContent(TestPhone.ReinUser), "username" }, { new StringContent(TestPhone.ReinPassword), "password" },
                    { new StringContent(nonce), "nonce" }, { new StringContent("another-phone"), "device_id" },
                };
                // A login for the same member under a different device_id; the portal must answer
                // "OK" before the phone is tested.
                Assert.Contains("\"OK\"", await (await elsewhere.PostAsync(TestPhone.Portal.Url + "api/mobile/mobile_login2.php", form)).Content.ReadAsStringAsync());
            }
            TestPhone.Do("resume");
            // The token check after resume ends with no current member, but not at once, hence
            // WaitFor.
            TestPhone.WaitFor(() => raldevex_auth.CurrentEmployee == null);

            // With no member left, a further resume lands on Login.
            Assert.StartsWith("=== Login ===", TestPhone.Do("resume"));
        }
    }
}
