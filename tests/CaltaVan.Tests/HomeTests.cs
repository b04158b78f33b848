/*
 * Signs members in and checks the Home dashboard: a reinstatement member's satisfied message and
 * counts, and the tips switch that hides the icon tips and keeps that choice across pages.
 */
using Xunit;

namespace CaltaVan.Tests
{
    // The Home dashboard and its tips switch.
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

        [Fact]
        public void The_tips_switch_hides_the_tips_for_this_member_and_their_shortcuts_work()
        {
            string screen = TestPhone.SignIn(TestPhone.FullUser, TestPhone.FullPassword);
            // The switch state may be left off from an earlier run, so it is turned on first to
            // start from a known state.
            if (screen.Contains("Switch: off"))
                TestPhone.Tap("Switch:");
            Assert.Contains("Description of useful icons:", TestPhone.Screen);

            screen = TestPhone.Tap("Switch:");
            Assert.DoesNotContain("Description of useful icons:", screen);
            TestPhone.Tap("[Drafts]");
            // Leaving Home and coming back shows that the off state is kept.
            screen = TestPhone.Tap("[Home]");
            Assert.Contains("Switch: off", screen);
            Assert.DoesNotContain("Description of useful icons:", screen);

            TestPhone.Tap("Switch:");
            Assert.StartsWith("=== Drafts ===", TestPhone.Tap("<ic_list_white.png>"));
            TestPhone.Do("back");
            Assert.StartsWith("=== Account ===", TestPhone.Tap("<ic_user_white.png>"));
            TestPhone.Do("back");
            Assert.StartsWith("=== Learning Record ===", TestPhone.Tap("<ic_plus_square_white.png>"));
            // The plus icon opened a new record; it is deleted so it does not remain in this
            // member's drafts.
            App.Raldevex_Auth.clean_delete_goal(App.GoalViewModel.Cur_goal.id);
        }
    }
}
