/*
 * Tests the rules of raldevex_auth directly, without screens: encrypting member fields, deciding
 * whether a learning record is filled, and deleting a goal with everything under it.
 * SaveCompleteGoal writes a record that passes isFilled_goal and takes an optional change, which
 * the theory uses to break one required field per case. Records are saved as goal, then activity
 * linked by the goal's id, then the activity's file row, which is the order the deletion test then
 * undoes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace CaltaVan.Tests
{
    public class AuthRulesTests
    {
        /// <summary>
        /// Every record these tests save belongs to this member number, not to a member who signs
        /// in.
        /// </summary>
        const string MemberNo = "rules-member";

        public AuthRulesTests()
        {
            // The value is discarded; reading TestPhone.Phone is only for its side effect of
            // getting the phone and App running before a test reaches App's members.
            _ = TestPhone.Phone;
        }

        [Fact]
        public void Member_fields_are_encrypted_at_rest_and_come_back()
        {
            raldevex_auth auth = App.Raldevex_Auth;

            string cipher = auth.encrypt_data2("Ada Lovelace");

            Assert.NotEqual("Ada Lovelace", cipher);
            // The cipher text is base64, and even its decoded bytes must not hold the plain text.
            Assert.DoesNotContain("Ada", raldevex_common.raldevex_base64_decode(cipher));
            Assert.Equal("Ada Lovelace", auth.decrypt_data2(cipher));
            // Null and empty input both encrypt to an empty string, and an empty string decrypts
            // to empty.
            Assert.Equal(string.Empty, auth.encrypt_data2(null));
            Assert.Equal(string.Empty, auth.encrypt_data2(string.Empty));
            Assert.Equal(string.Empty, auth.decrypt_data2(string.Empty));
        }

        // A record with every field that the record page marks (*), one activity with accredited
        // hours and its picture.
        static Goal SaveCompleteGoal(Action<Goal, GoalActivity> change = null)
        {
            Goal goal = new Goal
            {
                MemberNo = MemberNo,
                Goal_details = "Learn the new guidelines",
                Motivation_type = GoalLocalDB.goalMotivationTypeDict[5],
                Reflect_relation_details = "Applied them at work",
                Status = raldevex_settings.STATUS_DRAFT,
            };
            GoalActivity activity = new GoalActivity
            {
                MemberNo = MemberNo,
                Activity_type = ActivityLocalDB.activityActivityTypeDict[1],
                Details = "Workshop",
                Accredited_hours = 2,
            };
            // The change runs before anything is saved, so it can alter any field or blank the
            // activity's MemberNo.
            change?.Invoke(goal, activity);
            App.DatabaseGoal.SaveItem(goal);
            // A null MemberNo is the "no activity" case: the activity and its file are then not
            // saved at all.
            if (activity.MemberNo != null)
            {
                // The activity is linked by goal.id, which is why the goal is saved first.
                activity.id_parent = goal.id;
                App.DatabaseActivity.SaveItem(activity);
                // Details of "no file" is the marker for saving the activity without its picture
                // row.
                if (activity.Details != "no file")
                    App.DatabaseFile.SaveItem(new DocFile { id_parent = activity.id, local_FileName = "rules.jpg" });
            }
            return goal;
        }

        public static IEnumerable<object[]> MissingFields()
        {
            // Each entry breaks exactly one rule of the complete record; its key becomes the case
            // name and the assert message. For hours, 0.2 accredited plus 0.2 non-accredited must
            // fail, while 0 plus 1 passes in A_complete_record_is_filled.
            var changes = new Dictionary<string, Action<Goal, GoalActivity>>
            {
                ["no learning goal"] = (g, a) => g.Goal_details = "",
                ["motivation not chosen"] = (g, a) => g.Motivation_type = raldevex_settings.GOAL_MOTIVATION_TYPE_SELECTION_DEFAULT,
                ["Other without its text"] = (g, a) => g.Motivation_type = raldevex_settings.GOAL_MOTIVATION_TYPE_OTHER,
                ["nothing learned"] = (g, a) => g.Reflect_relation_details = null,
                ["no activity"] = (g, a) => a.MemberNo = null,
                ["activity type not chosen"] = (g, a) => a.Activity_type = raldevex_settings.GOAL_ACTIVITY_TYPE_SELECTION_DEFAULT,
                ["no activity details"] = (g, a) => a.Details = "",
                ["hours below the minimum"] = (g, a) => { a.Accredited_hours = 0.2; a.Nonaccredited_hours = 0.2; },
                ["accredited hours without a file"] = (g, a) => a.Details = "no file",
            };
            return changes.Select(change => new object[] { change.Key, change.Value });
        }

        [Theory]
        [MemberData(nameof(MissingFields))]
        public void A_record_with_a_required_field_missing_is_not_filled(string missing, Action<Goal, GoalActivity> change)
        {
            // Passing the case name as the message names the broken rule when a case fails.
            Assert.False(App.Raldevex_Auth.isFilled_goal(SaveCompleteGoal(change)), missing);
        }

        [Fact]
        public void A_complete_record_is_filled()
        {
            Assert.True(App.Raldevex_Auth.isFilled_goal(SaveCompleteGoal()));
            // Motivation "Other" passes once Motivation_other has text, and an activity with only
            // non-accredited hours needs no file.
            Assert.True(App.Raldevex_Auth.isFilled_goal(SaveCompleteGoal((g, a) =>
            {
                g.Motivation_type = raldevex_settings.GOAL_MOTIVATION_TYPE_OTHER;
                g.Motivation_other = "A colleague asked";
                a.Accredited_hours = 0;
                a.Nonaccredited_hours = 1;
                a.Details = "no file";
            })));
        }

        [Fact]
        public void Deleting_a_goal_removes_its_activities_and_their_files()
        {
            Goal goal = SaveCompleteGoal();
            // A second complete goal that the deletion must leave untouched.
            Goal other = SaveCompleteGoal();
            GoalActivity second = new GoalActivity { MemberNo = MemberNo, id_parent = goal.id };
            App.DatabaseActivity.SaveItem(second);
            List<DocFile> files = new List<DocFile>();
            // Each activity of the goal, including the bare one just added, ends up with exactly
            // one file row and a real file on disk; rows saved earlier are removed first so that
            // files lists every row the deletion must clear.
            foreach (GoalActivity activity in App.DatabaseActivity.GetItems_ByParentId(goal.id).ToList())
            {
                foreach (DocFile old in App.DatabaseFile.GetItems_ByParentId(activity.id).ToList())
                    App.DatabaseFile.DeleteItem(old.id);
                DocFile file = new DocFile { id_parent = activity.id, local_FileName = "goal" + goal.id + "_" + activity.id + ".jpg" };
                File.WriteAllText(raldevex_common.getFilenamePath_documents(file.local_FileName), "picture");
                App.DatabaseFile.SaveItem(file);
                files.Add(file);
            }

            // One goal deleted gives 1; an id with no goal, such as 0 below, gives 0.
            Assert.Equal(1, App.Raldevex_Auth.clean_delete_goal(goal.id));

            Assert.Empty(App.DatabaseActivity.GetItems_ByParentId(goal.id));
            Assert.All(files, file =>
            {
                Assert.Null(App.DatabaseFile.GetItem(file.id));
                Assert.False(File.Exists(raldevex_common.getFilenamePath_documents(file.local_FileName)));
            });
            // The other goal is still filled, so its activity and picture survived.
            Assert.True(App.Raldevex_Auth.isFilled_goal(other));
            Assert.Equal(0, App.Raldevex_Auth.clean_delete_goal(0));
        }
    }
}
