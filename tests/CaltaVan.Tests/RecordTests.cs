/*
 * Drives the app through its text screens as a member would, then checks what the phone's stores
 * hold for learning records (goals), their activities and their pictures. Each test starts through
 * TestPhone.SignIn as the full member, which waits until the portal figures arrive or the cycle is
 * known to be missing. Tap finds the first screen line holding a text and taps its number, while
 * Type and Pick write into the control on the line after a label. Every test shares one phone
 * store, so most tests end with clean_delete_goal on the record they made.
 */
using System;
using System.IO;
using System.Linq;
using Xamarin.Essentials;
using Xunit;

namespace CaltaVan.Tests
{
    // Learning records, their activities and pictures, as the member keeps them.
    public class RecordTests
    {
        public RecordTests()
        {
            TestPhone.SignIn(TestPhone.FullUser, TestPhone.FullPassword);
        }

        /// <summary>
        /// Rereads the goal the record page is editing from the store by its id, so asserts see
        /// what was saved rather than what the page holds in memory.
        /// </summary>
        static Goal CurrentGoal => TestPhone.StoredGoal(App.GoalViewModel.Cur_goal.id);

        // From the record page: a new activity with its type, details and hours, saved.
        internal static string AddActivity(string details, string accreditedHours, string nonaccreditedHours, bool takePicture = false)
        {
            // Must start on the record page. The tests expect the record page to come back after
            // saving.
            TestPhone.Tap("<Add New Activity>");
            TestPhone.Pick("Type of Learning Activity:", "Live program");
            TestPhone.Type("Activity Details:", details);
            TestPhone.Type("Accredited Hours:", accreditedHours);
            TestPhone.Type("Non-Accredited Hours:", nonaccreditedHours);
            // Without a picture the activity still saves, but the submit test shows that such a
            // record is refused as incomplete.
            if (takePicture)
                TestPhone.Tap("<Take Picture>");
            return TestPhone.Tap("<Save Draft Activity>");
        }

        [Fact]
        public void Add_opens_a_record_kept_at_once_as_a_draft_of_the_cycle_and_saved_with_its_answers()
        {
            // Tapping Add opens the record page and stores the goal at once, before anything is
            // typed, which is why CurrentGoal can read it straight away.
            Assert.StartsWith("=== Learning Record ===", TestPhone.Tap("[Add]"));
            Goal goal = CurrentGoal;
            // The new draft takes its year, cycle type and deadline from the signed-in member's
            // cycle.
            Assert.Equal(raldevex_settings.STATUS_DRAFT, goal.Status);
            Assert.Equal(2026, goal.Year);
            Assert.Equal(raldevex_settings.CYCLETYPE_FULL, goal.Cycle_Type);
            Assert.Equal(new DateTime(2027, 12, 31), goal.Cycle_DeadlineDate);

            TestPhone.Type("1. What is your learning goal(s)?", "Learn the new triage rules");
            // The picker is given only the start of the item, and the stored value below is the
            // item's full text.
            TestPhone.Pick("2. Identify your primary motivation", "Changes in practice");
            TestPhone.Type("4. What did I learn", "Triage is faster now");
            Assert.StartsWith("=== HomePage ===", TestPhone.Tap("<Save Draft>"));

            goal = TestPhone.StoredGoal(goal.id);
            Assert.Equal("Learn the new triage rules", goal.Goal_details);
            Assert.Equal("Changes in practice or clinical guidelines", goal.Motivation_type);
            Assert.Equal("Triage is faster now", goal.Reflect_relation_details);
            // Removes the goal so later tests that share the store do not see it.
            App.Raldevex_Auth.clean_delete_goal(goal.id);
        }

        [Fact]
        public void Drafts_are_listed_opened_and_deleted_with_their_activities_and_pictures()
        {
            TestPhone.Tap("[Add]");
            TestPhone.Type("1. What is your learning goal(s)?", "Draft to open");
            // The first draft is saved and left, so the list must show it beside the second.
            TestPhone.Tap("<Save Draft>");
            TestPhone.Tap("[Add]");
            // Read right after Add, because Cur_goal moves to each new or opened record.
            Goal doomed = CurrentGoal;
            TestPhone.Type("1. What is your learning goal(s)?", "Draft to delete");
            AddActivity("Course with a certificate", "2", "0", takePicture: true);
            // Single checks that exactly one activity row and one file row were made. Their ids
            // are kept to check the delete below.
            GoalActivity activity = App.DatabaseActivity.GetItems_ByParentId(doomed.id).Single();
            DocFile picture = App.DatabaseFile.GetItems_ByParentId(activity.id).Single();
            TestPhone.Tap("<Save Draft>");

            string screen = TestPhone.Tap("[Drafts]");
            // A draft row shows the year, the cycle as RENEWAL, the details and a Delete action.
            Assert.Contains("Row: 2026 | RENEWAL | Draft to open  {Delete}", screen);
            Assert.Contains("Draft to delete", screen);
            screen = TestPhone.Tap("Draft to open");
            Assert.Contains("Editor: \"Draft to open\"", screen);
            screen = TestPhone.Do("back");

            // The line number is found in the current screen, so it matches what is shown when the
            // action runs.
            screen = TestPhone.Do("action " + TestPhone.Find("Draft to delete", screen) + " Delete");
            Assert.DoesNotContain("Draft to delete", screen);
            // Deleting a draft removes the goal, its activity, the file row and the picture file
            // on disk, not just the listed row.
            Assert.Null(TestPhone.StoredGoal(doomed.id));
            Assert.Null(App.DatabaseActivity.GetItem(activity.id));
            Assert.Null(App.DatabaseFile.GetItem(picture.id));
            Assert.False(File.Exists(raldevex_common.getFilenamePath_documents(picture.local_FileName)));
            // Cur_goal now refers to the first draft, which was opened above, so this cleans it
            // up.
            App.Raldevex_Auth.clean_delete_goal(App.GoalViewModel.Cur_goal.id);
        }

        [Fact]
        public void Activities_are_added_to_a_record_and_deleted_from_their_page_or_their_row()
        {
            TestPhone.Tap("[Add]");
            string screen = AddActivity("Morning lecture", "1.5", "0.5");
            Assert.StartsWith("=== Learning Record ===", screen);
            screen = AddActivity("Evening reading", "0", "2");
            Assert.Contains("Row: Morning lecture", screen);
            Assert.Contains("Row: Evening reading", screen);
            // Hours are totalled over the activities: accredited 1.5 + 0 = 1.5, non-accredited 0.5
            // + 2 = 2.5.
            Assert.Equal(2, App.GoalViewModel.Count_goalActivities);
            Assert.Equal(1.5, App.GoalViewModel.Hours_accredited);
            Assert.Equal(2.5, App.GoalViewModel.Hours_nonaccredited);

            // The line after a row holds that row's delete control, and tapping it removes the
            // activity without a confirmation.
            screen = TestPhone.Do("tap " + (TestPhone.Find("Row: Evening reading") + 1));
            Assert.DoesNotContain("Evening reading", screen);

            TestPhone.Tap("Row: Morning lecture");
            // Deleting from the activity's own page asks first, and answering Delete confirms it.
            Assert.Contains("Delete Activity?", TestPhone.Tap("<Delete>"));
            screen = TestPhone.Do("Delete");
            Assert.StartsWith("=== Learning Record ===", screen);
            Assert.DoesNotContain("Morning lecture", screen);
            // Both ways of deleting remove the rows from the store, so no activity remains under
            // the goal.
            Assert.Empty(App.DatabaseActivity.GetItems_ByParentId(CurrentGoal.id));
            App.Raldevex_Auth.clean_delete_goal(CurrentGoal.id);
        }

        [Fact]
        public void Pictures_come_from_the_camera_and_the_gallery_and_are_previewed_and_deleted()
        {
            // The gallery is a Pictures folder beside the app data folder. It is emptied first so
            // that the first pick finds nothing and fails.
            DirectoryInfo gallery = Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(FileSystem.AppDataDirectory), "Pictures"));
            foreach (FileInfo old in gallery.GetFiles())
                old.Delete();
            TestPhone.Tap("[Add]");
            TestPhone.Tap("<Add New Activity>");

            Assert.Contains("Failed to get picked Photo !", TestPhone.Tap("<Select Picture>"));
            // Answers the alert so the activity page is back before the next pick.
            TestPhone.Do("1");
            File.WriteAllText(Path.Combine(gallery.FullName, "scan.bmp"), "picture");
            // A bmp file is refused by its type, and no row is added.
            Assert.Contains("Unsupported Image Type", TestPhone.Tap("<Select Picture>"));
            TestPhone.Do("1");
            File.WriteAllText(Path.Combine(gallery.FullName, "scan.png"), "picture");
            string screen = TestPhone.Tap("<Select Picture>");
            Assert.Contains("Row: PDAPMobile_app_scan.png", screen);
            screen = TestPhone.Tap("<Take Picture>");
            // A taken picture is named from the date and time: eight digits, an underscore, six
            // digits and AM or PM, then .jpg.
            Assert.Matches(@"Row: PDAPMobile_app_\d{8}_\d{6}[AP]M\.jpg", screen);
            Assert.Equal(2, App.ActivityViewModel.Count_activity_docfiles);

            screen = TestPhone.Tap("Row: PDAPMobile_app_scan.png");
            Assert.StartsWith("=== Picture Preview ===", screen);
            Assert.Contains("Image: PDAPMobile_app_scan.png", screen);
            screen = TestPhone.Tap("<Delete>");
            Assert.StartsWith("=== Learning Activity ===", screen);
            Assert.DoesNotContain("scan.png", screen);
            // Deleting from the preview removes the stored file as well as the row.
            Assert.False(File.Exists(raldevex_common.getFilenamePath_documents("PDAPMobile_app_scan.png")));

            // Deletes the remaining camera picture from the control on the line after its row.
            screen = TestPhone.Do("tap " + (TestPhone.Find("Row: PDAPMobile_app_") + 1));
            Assert.DoesNotContain("Row: PDAPMobile_app_", screen);
            Assert.Equal(0, App.ActivityViewModel.Count_activity_docfiles);
            App.Raldevex_Auth.clean_delete_goal(App.GoalViewModel.Cur_goal.id);
        }

        [Fact]
        public void A_record_is_submitted_only_when_filled_and_then_counts_on_the_portal()
        {
            // Earlier tests may already have submitted records, so the count is kept as a
            // baseline.
            string before = App.StatsViewModel.Stats_submitted_records;
            TestPhone.Tap("[Add]");
            Goal goal = CurrentGoal;
            TestPhone.Type("1. What is your learning goal(s)?", "Submit me");
            TestPhone.Pick("2. Identify your primary motivation", "Specific patient cases");
            TestPhone.Type("4. What did I learn", "Plenty");
            AddActivity("Case review", "1", "0");

            // The record has an activity but no picture, so it is refused as incomplete and stays
            // a draft.
            Assert.Contains("Please fill in all required fields!", TestPhone.Tap("<Submit>"));
            TestPhone.Do("1");
            Assert.Equal(raldevex_settings.STATUS_DRAFT, TestPhone.StoredGoal(goal.id).Status);

            TestPhone.Tap("Row: Case review");
            TestPhone.Tap("<Take Picture>");
            TestPhone.Tap("<Save Draft Activity>");
            // Submit returns home at once while the upload runs in the background. WaitFor polls
            // until the goal is stored as submitted and the statistics have changed.
            Assert.StartsWith("=== HomePage ===", TestPhone.Tap("<Submit>"));

            TestPhone.WaitFor(() => TestPhone.StoredGoal(goal.id).Status == raldevex_settings.STATUS_SUBMITTED
                && App.StatsViewModel.Stats_submitted_records != before);
            Assert.Equal(raldevex_settings.SENDSTATUS_SUBMIT_SUCCESS, TestPhone.StoredGoal(goal.id).SendStatus);
            // One more submitted record than the baseline.
            Assert.Equal(Convert.ToDecimal(before) + 1, Convert.ToDecimal(App.StatsViewModel.Stats_submitted_records));
        }

        [Fact]
        public void A_record_is_deleted_from_its_page_once_confirmed()
        {
            TestPhone.Tap("[Add]");
            Goal goal = CurrentGoal;

            Assert.Contains("Delete learning record?", TestPhone.Tap("<Delete>"));
            // Cancel keeps the goal stored and leaves the record page open.
            Assert.StartsWith("=== Learning Record ===", TestPhone.Do("Cancel"));
            Assert.NotNull(TestPhone.StoredGoal(goal.id));

            TestPhone.Tap("<Delete>");
            // Only the Delete answer removes the goal and returns to the home page.
            Assert.StartsWith("=== HomePage ===", TestPhone.Do("Delete"));
            Assert.Null(TestPhone.StoredGoal(goal.id));
        }
    }
}
