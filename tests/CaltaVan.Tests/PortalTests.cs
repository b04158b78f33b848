/*
 * Exercises the app's portal protocol by calling raldevex_auth and raldevex_http directly, against
 * the portal server that TestPhone starts, instead of going through screens. Each test begins
 * signed out, because the constructor runs TestPhone.SignOut, and then signs in for itself, so the
 * static CurrentEmployee and CurrentCycle come only from that test. SignInElsewhere logs the same
 * member in from another device, which makes the app's token stop being accepted. SaveSendingGoal
 * writes a goal, an activity and a picture straight into the phone's stores for
 * uploadAll_sending_activityAsync to send, and Stat reads the per-year statistics cache that
 * webAuth_statsGoalsAsync fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CaltaVan.Tests
{
    // The app's half of the protocol (raldevex_auth, as the app calls it) against the portal stand-in.
    public class PortalTests
    {
        /// <summary>
        /// Taken from App rather than built here, so the calls act on the same static member and
        /// cycle that the app's pages read.
        /// </summary>
        readonly raldevex_auth auth;

        public PortalTests()
        {
            // A member left signed in by an earlier test could otherwise make a refused sign-in
            // look like a success. The first SignOut of a run also creates the phone, which starts
            // the portal server.
            TestPhone.SignOut();
            auth = App.Raldevex_Auth;
        }

        /// <summary>
        /// Uses a fresh nonce and a device id other than the phone's, and returns the portal's
        /// status string, which is OK when the login is accepted.
        /// </summary>
        static async Task<string> SignInElsewhere(string username, string password)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>
            {
                { "username", username }, { "password", password }, { "nonce", await raldevex_http.httpGet_serverNonceAsync() }, { "device_id", "another-phone" },
            };
            // The post result is a Hashtable whose http_response entry holds the JSON body. Its
            // status field is what the tests compare.
            return (string)JObject.Parse((string)(await raldevex_http.httpPost_loginAsync(parameters))["http_response"])["status"];
        }

        [Fact]
        public async Task Sign_in_stores_the_member_and_the_cycles()
        {
            // A successful sign-in both fetches the member and stores the member's cycles on the
            // phone, which the asserts below read back.
            Assert.True(await auth.isAuth_usernamePasswordAsync(TestPhone.FullUser, TestPhone.FullPassword));

            Employee employee = raldevex_auth.CurrentEmployee;
            Assert.Equal(TestPhone.FullMemberNo, employee.MemberNo);
            Assert.Equal("Jane", employee.FirstName);
            Assert.False(string.IsNullOrEmpty(employee.AToken));
            // Single fails if the stored cycles for this member number zero or more than one.
            // Because every test shares one phone store, repeated sign-ins must not add duplicate
            // cycles.
            EmpCycle cycle = App.DatabaseEmpCycle.GetItems_byMemberNo(TestPhone.FullMemberNo).Single();
            Assert.Equal(2026, cycle.Year);
            Assert.Equal(new DateTime(2027, 12, 31), cycle.DeadlineDate);
            // DateTime.MinValue is the stored extension date of a cycle that has none.
            Assert.Equal(DateTime.MinValue, cycle.ExtensionDate);
            // CurrentCycle must be the very row that was stored, compared by id.
            Assert.Equal(cycle.id, raldevex_auth.CurrentCycle.id);
        }

        [Fact]
        public async Task Sign_in_is_refused_for_a_wrong_password_or_a_spent_nonce()
        {
            Assert.False(await auth.isAuth_usernamePasswordAsync(TestPhone.FullUser, "wrong"));
            // A refused sign-in must leave no member behind, not just return false.
            Assert.Null(raldevex_auth.CurrentEmployee);

            // One nonce is used for two posts. The portal accepts the first and answers FAILED to
            // the second, so a nonce works for a single login.
            string nonce = await raldevex_http.httpGet_serverNonceAsync();
            Dictionary<string, object> parameters = new Dictionary<string, object>
            {
                { "username", TestPhone.FullUser }, { "password", TestPhone.FullPassword }, { "nonce", nonce }, { "device_id", App.Device_id },
            };
            Hashtable first = await raldevex_http.httpPost_loginAsync(parameters);
            Hashtable again = await raldevex_http.httpPost_loginAsync(parameters);
            Assert.Equal("OK", (string)JObject.Parse((string)first["http_response"])["status"]);
            Assert.Equal("FAILED", (string)JObject.Parse((string)again["http_response"])["status"]);

            // An error status comes back with its code, and the app takes it as no sign-in.
            Assert.Equal(404, (int)(await raldevex_http.HttpGetTimeoutAsync(raldevex_settings.portal_url + "missing", null))["http_code"]);
            // The login post builds its address from portal_url, so adding a missing path makes
            // the login itself come back as 404.
            string portal = raldevex_settings.portal_url;
            raldevex_settings.portal_url = portal + "missing/";
            // portal_url is static, so the finally restores it; otherwise every later test would
            // post to the missing path.
            try
            {
                Assert.Equal(404, (int)(await raldevex_http.httpPost_loginAsync(parameters))["http_code"]);
            }
            finally
            {
                raldevex_settings.portal_url = portal;
            }
        }

        [Fact]
        public async Task A_sign_in_elsewhere_makes_the_token_invalid()
        {
            Assert.True(await auth.isAuth_usernamePasswordAsync(TestPhone.ReinUser, TestPhone.ReinPassword));
            // Right after signing in, the stored token is accepted.
            Assert.Equal("ATOKEN_VALID", await auth.webAuth_ATokenAsync());

            Assert.Equal("OK", await SignInElsewhere(TestPhone.ReinUser, TestPhone.ReinPassword));

            // The second login has replaced the app's session, so the same token is now rejected.
            Assert.Equal("ATOKEN_INVALID", await auth.webAuth_ATokenAsync());
            // With the token rejected, the statistics call returns 0. A signed-in call in the
            // statistics test returns 10.
            Assert.Equal(0, await auth.webAuth_statsGoalsAsync());
        }

        /// <summary>
        /// Needs a signed-in member, because it reads CurrentEmployee and CurrentCycle. goal.id and
        /// activity.id are read after their SaveItem calls, so each child row links to its saved
        /// parent. The activity carries 2 accredited and 1.5 non-accredited hours.
        /// </summary>
        static Goal SaveSendingGoal(string uploadType, string details = "Keep up with the guidelines")
        {
            EmpCycle cycle = raldevex_auth.CurrentCycle;
            Goal goal = new Goal
            {
                MemberNo = raldevex_auth.CurrentEmployee.MemberNo,
                Year = cycle.Year,
                Cycle_Type = cycle.CycleType,
                Goal_details = details,
                Status = raldevex_settings.STATUS_SENDING,
                Upload_type = uploadType,
            };
            App.DatabaseGoal.SaveItem(goal);
            GoalActivity activity = new GoalActivity { MemberNo = goal.MemberNo, id_parent = goal.id, Accredited_hours = 2, Nonaccredited_hours = 1.5 };
            App.DatabaseActivity.SaveItem(activity);
            // Putting the goal id in the file name keeps pictures of different goals apart in the
            // shared documents folder.
            DocFile file = new DocFile { id_parent = activity.id, local_FileName = "upload" + goal.id + ".png" };
            File.WriteAllText(raldevex_common.getFilenamePath_documents(file.local_FileName), "picture");
            App.DatabaseFile.SaveItem(file);
            return goal;
        }

        /// <summary>
        /// Returns the cached value as a string for the current cycle's year, the given key and the
        /// current member. Callers convert it to decimal.
        /// </summary>
        static string Stat(string key) => App.DatabaseRaldevexCacheYear.GetItem_byYearCachkeyMemberNo(raldevex_auth.CurrentCycle.Year, key, raldevex_auth.CurrentEmployee.MemberNo).Cache_value;

        [Fact]
        public async Task A_submitted_upload_changes_the_statistics()
        {
            Assert.True(await auth.isAuth_usernamePasswordAsync(TestPhone.FullUser, TestPhone.FullPassword));
            // Earlier tests share this portal and may already have submitted records, so records
            // and hours are kept as a baseline and are not compared with fixed numbers.
            Assert.Equal(10, await auth.webAuth_statsGoalsAsync());
            decimal records = Convert.ToDecimal(Stat(raldevex_settings.CACHE_STATS_FULL_SUBMITTED_RECORDS_KEY));
            decimal hours = Convert.ToDecimal(Stat(raldevex_settings.CACHE_STATS_FULL_SUBMITTED_HOURS_KEY));
            Assert.Equal(3m, Convert.ToDecimal(Stat(raldevex_settings.CACHE_STATS_FULL_REQD_SUBMITTED_RECORDS_KEY)));

            Goal goal = SaveSendingGoal(raldevex_settings.UPLOAD_TYPE_SUBMIT);
            // The result is the number of goals sent, here the one saved above.
            Assert.Equal(1, await auth.uploadAll_sending_activityAsync());
            // Statistics are fetched again, because Stat reads only the cache that this call
            // refreshes.
            Assert.Equal(10, await auth.webAuth_statsGoalsAsync());

            Assert.Equal(raldevex_settings.STATUS_SUBMITTED, TestPhone.StoredGoal(goal.id).Status);
            Assert.Equal(records + 1, Convert.ToDecimal(Stat(raldevex_settings.CACHE_STATS_FULL_SUBMITTED_RECORDS_KEY)));
            // The activity has 2 accredited plus 1.5 non-accredited hours, so submitting it adds
            // 3.5 hours and one record.
            Assert.Equal(hours + 3.5m, Convert.ToDecimal(Stat(raldevex_settings.CACHE_STATS_FULL_SUBMITTED_HOURS_KEY)));
        }

        [Fact]
        public async Task An_upload_takes_the_status_that_the_portal_gives()
        {
            Assert.True(await auth.isAuth_usernamePasswordAsync(TestPhone.FullUser, TestPhone.FullPassword));
            // Three goals cover three outcomes: a save, a submit, and a save with empty details.
            Goal saved = SaveSendingGoal(raldevex_settings.UPLOAD_TYPE_SAVE);
            Goal submitted = SaveSendingGoal(raldevex_settings.UPLOAD_TYPE_SUBMIT);
            Goal empty = SaveSendingGoal(raldevex_settings.UPLOAD_TYPE_SAVE, details: "");

            // The refused goal is counted too, so the result counts goals sent, not goals
            // accepted.
            Assert.Equal(3, await auth.uploadAll_sending_activityAsync());

            // Rereads each goal from the store, because the upload changes the stored rows while
            // the local objects keep their old fields.
            Goal Stored(Goal goal) => TestPhone.StoredGoal(goal.id);
            Assert.Equal(raldevex_settings.STATUS_UPLOADED, Stored(saved).Status);
            Assert.Equal(raldevex_settings.SENDSTATUS_SUCCESS, Stored(saved).SendStatus);
            Assert.Equal(raldevex_settings.STATUS_SUBMITTED, Stored(submitted).Status);
            Assert.Equal(raldevex_settings.SENDSTATUS_SUBMIT_SUCCESS, Stored(submitted).SendStatus);
            // The portal turns empty details down, and the goal goes back to draft with
            // SENDSTATUS_INVALID.
            Assert.Equal(raldevex_settings.STATUS_DRAFT, Stored(empty).Status);
            Assert.Equal(raldevex_settings.SENDSTATUS_INVALID, Stored(empty).SendStatus);
            DocFile file = App.DatabaseFile.GetItems_ByParentId(App.DatabaseActivity.GetItems_ByParentId(saved.id).Single().id).Single();
            // The server name ends with an underscore, the goal id, an underscore and the local
            // name. For example, goal 7 with upload7.png gives a name ending in _7_upload7.png.
            Assert.EndsWith("_" + saved.id + "_" + file.local_FileName, file.server_FileName);

            Goal late = SaveSendingGoal(raldevex_settings.UPLOAD_TYPE_SAVE);
            Assert.Equal("OK", await SignInElsewhere(TestPhone.FullUser, TestPhone.FullPassword));
            // After the login elsewhere the token is rejected. The upload is still counted as
            // sent, but the goal goes back to draft as invalid.
            Assert.Equal(1, await auth.uploadAll_sending_activityAsync());
            Assert.Equal(raldevex_settings.STATUS_DRAFT, Stored(late).Status);
            Assert.Equal(raldevex_settings.SENDSTATUS_INVALID, Stored(late).SendStatus);
        }

        [Fact]
        public async Task The_sign_on_address_opens_the_portal_as_the_member_once()
        {
            Assert.True(await auth.isAuth_usernamePasswordAsync(TestPhone.FullUser, TestPhone.FullPassword));

            string address = auth.webAuth_get_SSO_URL();

            using HttpClient browser = new HttpClient();
            // The first fetch opens the portal as the member, and the page shows the member's
            // name. Fetching the same address again is answered as not valid, so it works once.
            Assert.Contains("Jane Doe", await browser.GetStringAsync(address));
            Assert.Contains("not valid", await browser.GetStringAsync(address));
        }

        [Fact]
        public void The_time_server_answers()
        {
            DateTime? now = App.Raldevex_Datetime.get_accurateDatetimeUTC(true);

            Assert.NotNull(now);
            // The result must be present and within five seconds of this machine's UTC clock.
            Assert.InRange(now.Value, DateTime.UtcNow.AddSeconds(-5), DateTime.UtcNow.AddSeconds(5));
        }
    }
}
