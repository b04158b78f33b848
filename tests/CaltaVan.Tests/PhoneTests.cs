using Xunit;

namespace CaltaVan.Tests
{
    // The phone stand-in's platform running App, as the program runs it.
    public class PhoneTests
    {
        [Fact]
        public void Start_shows_login_with_no_member_and_home_for_a_member_with_a_token()
        {
            _ = TestPhone.Phone;
            // FirstScreen is the screen App showed at start, before any sign-in.
            Assert.StartsWith("=== Login ===", TestPhone.FirstScreen);
            Assert.Contains("<Sign In>", TestPhone.FirstScreen);

            TestPhone.SignIn(TestPhone.FullUser, TestPhone.FullPassword);
            // After a sign-in, relaunching goes straight to Home instead of Login.
            string screen = TestPhone.Relaunch();

            Assert.StartsWith("=== HomePage ===", screen);
            Assert.Contains("RENEWAL", screen);
            Assert.Contains("[Drafts]", screen);
        }

        [Fact]
        public void Signing_in_on_the_login_page_shows_the_cycle_and_the_portal_figures_on_home()
        {
            string screen = TestPhone.SignIn(TestPhone.FullUser, TestPhone.FullPassword);

            Assert.StartsWith("=== HomePage ===", screen);
            Assert.Contains("RENEWAL", screen);
            Assert.Contains("2026", screen);
            Assert.Contains("in progress", screen);
            Assert.Contains("December 31, 2027", screen);
            Assert.Contains(" / (3 minimum)", screen);
            // The two minimums belong to two separate counts shown on Home.
            Assert.Contains(" / (20 minimum)", screen);
            Assert.Contains("Minimum Requirements ", screen);
        }
    }
}
