using Xunit;

namespace CaltaVan.Tests
{
    // Jobs 4 and 5: the Home dashboard and its tips switch.
    public class HomeTests
    {
        [Fact]
        public void A_reinstatement_cycle_with_a_complete_plan_is_satisfied_as_of_today()
        {
            string screen = TestPhone.SignIn(TestPhone.ReinUser, TestPhone.ReinPassword);

            Assert.Contains("REINSTATEMENT", screen);
            Assert.Contains("Minimum Requirements For Reinstatement Satisfied As Of Today. Please Contact The Registration Department To Complete The Reinstatement Process.", screen);
            Assert.Contains("0 / (2 minimum)", screen);
        }
    }
}
