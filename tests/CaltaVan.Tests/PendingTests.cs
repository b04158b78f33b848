/*
 * Covers the Pending Uploads list, where records sent but not yet accepted by the portal wait. The
 * first test goes offline, sends three new records from Home and checks that each can be reverted
 * to draft or deleted, and that Upload All, enabled only once online, submits the rest and raises
 * the submitted count by one. The second writes a pending record straight into the database and
 * points the portal address at a port with no server, so the upload fails and the record stays
 * pending, shown as failed.
 */
using System;
using Xunit;

namespace CaltaVan.Tests
{
    // The records that wait to be sent, from Drafts, "View Pending Uploads".
    public class PendingTests
    {
        /// <summary>
        /// Writes a pending record straight into the database, bypassing the screens, with status
        /// SENDING and send status FAILED.
        /// </summary>
        static Goal SavePending(string details)
        {
            Goal goal = new Goal
            {
                MemberNo = TestPhone.FullMemberNo,
                Year = 2026,
                Cycle_Type = raldevex_settings.CYCLETYPE_FULL,
                Cycle_Type_Title = raldevex_settings.CYCLETYPE_TITLE_FULL,
                Goal_details = details,
                Status = raldevex_settings.STATUS_SENDING,
                SendStatus = raldevex_settings.SENDSTATUS_FAILED,
                Upload_type = raldevex_settings.UPLOAD_TYPE_SAVE,
            };
            App.DatabaseGoal.SaveItem(goal);
            return goal;
        }

        // From Home: a new record with its answers and one non-accredited activity, sent with the button.
        static Goal SendRecord(string details, string button)
        {
            TestPhone.Tap("[Add]");
            // The new record is captured right after [Add], so its id is known for the later
            // checks.
            Goal goal = App.GoalViewModel.Cur_goal;
            TestPhone.Type("1. What is your learning goal(s)?", details);
            TestPhone.Pick("2. Identify your primary motivation", "Specific patient cases");
            TestPhone.Type("4. What did I learn", "Plenty");
            RecordTests.AddActivity(details, "0", "1");
            Assert.StartsWith("=== HomePage ===", TestPhone.Tap(button));
            return goal;
        }

        [Fact]
        public void Records_sent_offline_wait_in_the_list_to_go_back_to_drafts_be_deleted_or_be_sent_online()
        {
            TestPhone.SignIn(TestPhone.FullUser, TestPhone.FullPassword);
            // The count is read first because this member may already have submitted records.
            decimal submittedRecords = Convert.ToDecimal(App.StatsViewModel.Stats_submitted_records);
            TestPhone.Do("offline");
            try
            {
                Goal send = SendRecord("Pending to send", "<Submit>");
                Goal revert = SendRecord("Pending to revert", "<Upload>");
                Goal delete = SendRecord("Pending to delete", "<Upload>");
                TestPhone.Tap("[Drafts]");

                string screen = TestPhone.Tap("<View Pending Uploads>");

                Assert.StartsWith("=== Pending Uploads ===", screen);
                // Offline, Upload All is shown disabled.
                Assert.Contains("<Upload All> (disabled)", screen);
                // Each row shows year, cycle title and details, with the actions it offers in
                // braces.
                Assert.Contains("Row: 2026 | RENEWAL | Pending to revert  {Revert to Draft, Delete}", screen);
                Assert.Contains("Pending to send", screen);

                // Find gives the row's id, and the action command names the row and the action to
                // run.
                screen = TestPhone.Do("action " + TestPhone.Find("Pending to revert") + " Revert to Draft");
                Assert.DoesNotContain("Pending to revert", screen);
                Assert.Equal(raldevex_settings.STATUS_DRAFT, TestPhone.StoredGoal(revert.id).Status);

                screen = TestPhone.Do("action " + TestPhone.Find("Pending to delete") + " Delete");
                Assert.DoesNotContain("Pending to delete", screen);
                Assert.Null(TestPhone.StoredGoal(delete.id));

                // Online, the button appears without "(disabled)".
                Assert.Contains("<Upload All>\n", TestPhone.Do("online"));
                TestPhone.Tap("<Upload All>");
                // Sending happens in the background; WaitFor returns the screen once the stored
                // record is SUBMITTED and the count has risen by one.
                screen = TestPhone.WaitFor(() => TestPhone.StoredGoal(send.id).Status == raldevex_settings.STATUS_SUBMITTED
                    && Convert.ToDecimal(App.StatsViewModel.Stats_submitted_records) == submittedRecords + 1);
                Assert.DoesNotContain("Row:", screen);
                Assert.Contains(submittedRecords + 1 + " / (3 minimum)", TestPhone.Tap("[Home]"));
                // The reverted record is back in drafts and is deleted here so that it does not
                // remain.
                App.Raldevex_Auth.clean_delete_goal(revert.id);
            }
            finally
            {
                // Runs even when an assert fails, so that later tests start signed out and online.
                TestPhone.SignOut();
                TestPhone.Do("online");
            }
        }

        // With no answer from the portal a record stays pending, marked as failed.
        [Fact]
        public void With_no_answer_from_the_portal_a_record_stays_pending_as_failed()
        {
            TestPhone.SignIn(TestPhone.FullUser, TestPhone.FullPassword);
            Goal goal = SavePending("Pending while the portal is away");
            // The send status is reset to EMPTY, so a FAILED value seen later can only come from
            // this upload.
            goal.SendStatus = raldevex_settings.SENDSTATUS_EMPTY;
            App.DatabaseGoal.SaveItem(goal);
            TestPhone.Tap("[Drafts]");
            TestPhone.Tap("<View Pending Uploads>");

            string portal = raldevex_settings.portal_url;
            // A loopback port with no server, so the upload gets no answer.
            raldevex_settings.portal_url = "http://127.0.0.1:1/portal_app/";
            try
            {
                TestPhone.Tap("<Upload All>");
                TestPhone.WaitFor(() => TestPhone.StoredGoal(goal.id).SendStatus == raldevex_settings.SENDSTATUS_FAILED);
            }
            finally
            {
                // The real address is restored even if waiting times out.
                raldevex_settings.portal_url = portal;
            }
            Assert.Equal(raldevex_settings.STATUS_SENDING, TestPhone.StoredGoal(goal.id).Status);
            TestPhone.Do("back");
            // Reopening the list shows the row marked SEND_FAILED.
            Assert.Contains("Pending while the portal is away | SEND_FAILED", TestPhone.Tap("<View Pending Uploads>"));
            App.Raldevex_Auth.clean_delete_goal(goal.id);
        }
    }
}
