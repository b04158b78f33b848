using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CaltaVan
{
    /// <summary>
    /// The signed-in member and the portal's web service: sign in, token check, statistics, upload
    /// and portal sign-on, the member's fields encrypted at rest, and the clean-up of the member's
    /// local data. It owns the one EmployeeLocalDB; the constructor reads nothing, because that
    /// store decrypts through App.Raldevex_Auth.
    /// </summary>
    public class raldevex_auth
    {
        private static EmployeeLocalDB databaseEmployee;
        private static Employee currentEmployee;
        private static EmpCycle currentCycle;
        private static readonly SemaphoreSlim upload_semaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Dates go both ways in raldevex_datetime.datetimePattern.
        /// </summary>
        private static readonly JsonSerializerSettings json_settings = new JsonSerializerSettings { DateFormatString = raldevex_datetime.datetimePattern };

        public raldevex_auth()
        {
        }

        private static EmployeeLocalDB DatabaseEmployee
        {
            get
            {
                if (databaseEmployee == null)
                    databaseEmployee = new EmployeeLocalDB();
                return databaseEmployee;
            }//end get
        }

        /// <summary>
        /// The signed-in member or null, kept in memory once read from the store.
        /// </summary>
        public static Employee CurrentEmployee
        {
            get
            {
                try
                {
                    if (currentEmployee == null)
                        currentEmployee = DatabaseEmployee.GetLastCreated();
                }
                catch (Exception ex) { }

                return currentEmployee;
            }//end get
        }

        /// <summary>
        /// The member's latest cycle of the member's category: REIN, else FULL. The same object is
        /// given until the cycles change, so the view models raise no needless notifications.
        /// </summary>
        public static EmpCycle CurrentCycle
        {
            get
            {
                Employee employee = CurrentEmployee;
                if (employee == null)
                    return null;

                if (currentCycle == null || currentCycle.MemberNo != employee.MemberNo)
                {
                    if (employee.emp_category == raldevex_settings.CYCLETYPE_REIN)
                        currentCycle = App.DatabaseEmpCycle.GetLatestItem_byMemberNo_REIN(employee.MemberNo);
                    else
                        currentCycle = App.DatabaseEmpCycle.GetLatestItem_byMemberNo_FULL(employee.MemberNo);
                }
                return currentCycle;
            }//end get
        }

        public static NameValueCollection get_customHeader()
        {
            NameValueCollection headers = new NameValueCollection();
            headers.Add(raldevex_settings.WEBSERVICE_API_VERSION_NUM_NAME, raldevex_settings.WEBSERVICE_API_VERSION_NUM_CURRENT.ToString(CultureInfo.InvariantCulture));
            return headers;
        }//end func

        public bool hasAToken_currentEmployee()
        {
            Employee employee = CurrentEmployee;
            return employee != null && !string.IsNullOrEmpty(employee.AToken);
        }//end func

        /// <summary>
        /// The JSON body of an answer with HTTP 200, or null when there was no such answer.
        /// </summary>
        private static JObject get_response_json(Hashtable result)
        {
            try
            {
                if (result != null && result.Count > 0 && (int)result["http_code"] == 200)
                    return JObject.Parse((string)result["http_response"]);
            }
            catch (Exception ex) { }

            return null;
        }//end func

        /// <summary>
        /// Signs in with a fresh nonce. On OK the member and the member's cycles are stored before
        /// it returns true; anything else, and no answer, give false.
        /// </summary>
        public async Task<bool> isAuth_usernamePasswordAsync(string username, string password)
        {
            string nonce = await raldevex_http.httpGet_serverNonceAsync().ConfigureAwait(false);
            if (string.IsNullOrEmpty(nonce))
                return false;

            Dictionary<string, object> parameters = new Dictionary<string, object>
            {
                { "username", username },
                { "password", password },
                { "nonce", nonce },
                { "device_id", App.Device_id },
            };
            JObject json = get_response_json(await raldevex_http.httpPost_loginAsync(parameters).ConfigureAwait(false));
            if (json == null || (string)json["status"] != "OK")
                return false;

            Employee employee = JsonConvert.DeserializeObject<Employee>(json["employee"].ToString(), json_settings);
            employee.CreateDate = DateTime.Now;
            if (DatabaseEmployee.SaveItem(employee) <= 0)
                return false;
            currentEmployee = employee;
            currentCycle = null;

            foreach (EmpCycle cycle in JsonConvert.DeserializeObject<List<EmpCycle>>(json["cycles"].ToString(), json_settings))
            {
                cycle.id = App.DatabaseEmpCycle.GetMaxID() + 1;
                cycle.MemberNo = employee.MemberNo;
                cycle.CreateDate = DateTime.Now;
                App.DatabaseEmpCycle.SaveItem(cycle);
            }
            return true;
        }//end func

        /// <summary>
        /// "ATOKEN_VALID" or "ATOKEN_INVALID" as the portal says; string.Empty with no member, no
        /// token or no answer.
        /// </summary>
        public async Task<string> webAuth_ATokenAsync()
        {
            Employee employee = CurrentEmployee;
            if (employee == null || string.IsNullOrEmpty(employee.AToken))
                return string.Empty;

            Dictionary<string, object> parameters = new Dictionary<string, object>
            {
                { "MemberNo", employee.MemberNo },
                { "AToken", employee.AToken },
            };
            JObject json = get_response_json(await raldevex_http.httpPost_ATokenAsync(parameters).ConfigureAwait(false));
            if (json == null)
                return string.Empty;
            return (string)json["status"] ?? string.Empty;
        }//end func

        /// <summary>
        /// Stores the portal's figures for the current cycle in RaldevexCacheYear, numbers written
        /// in the phone's culture, and returns how many rows it stored.
        /// </summary>
        public async Task<int> webAuth_statsGoalsAsync()
        {
            Employee employee = CurrentEmployee;
            EmpCycle cycle = CurrentCycle;
            if (employee == null || cycle == null || string.IsNullOrEmpty(employee.AToken))
                return 0;

            Dictionary<string, object> parameters = new Dictionary<string, object>
            {
                { "MemberNo", employee.MemberNo },
                { "AToken", employee.AToken },
                { "CycleType", cycle.CycleType },
                { "Year", cycle.Year },
            };
            JObject json = get_response_json(await raldevex_http.httpPost_stats_goalAsync(parameters).ConfigureAwait(false));
            if (json == null || (string)json["status"] != "OK" || !(json["stats"] is JObject stats))
                return 0;

            int saved = 0;
            foreach (JProperty stat in stats.Properties())
            {
                string value = (string)stat.Value;
                if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal number))
                    value = number.ToString(CultureInfo.CurrentCulture);

                RaldevexCacheYear item = new RaldevexCacheYear { Year = cycle.Year, Cache_key = stat.Name, MemberNo = employee.MemberNo, Cache_value = value };
                if (App.DatabaseRaldevexCacheYear.SaveItem(item) > 0)
                    saved++;
            }
            return saved;
        }//end func

        /// <summary>
        /// Sends each of the member's SENDING goals with its activities and files, one POST a goal,
        /// and sets the goal's status from the answer. Returns how many goals left SENDING. Two
        /// uploads never run at once.
        /// </summary>
        public async Task<int> uploadAll_sending_activityAsync()
        {
            await upload_semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                Employee employee = CurrentEmployee;
                if (employee == null || string.IsNullOrEmpty(employee.AToken))
                    return 0;

                int left_sending = 0;
                foreach (Goal goal in App.DatabaseGoal.GetItems_byMemberNo_sending(employee.MemberNo).ToList())
                {
                    List<GoalActivity> activities = App.DatabaseActivity.GetItems_ByParentId(goal.id).ToList();
                    List<DocFile> files = activities.SelectMany(activity => App.DatabaseFile.GetItems_ByParentId(activity.id)).ToList();

                    Dictionary<string, object> parameters = new Dictionary<string, object>
                    {
                        { "MemberNo", employee.MemberNo },
                        { "AToken", employee.AToken },
                        { "device_id", App.Device_id },
                        { "goal", JsonConvert.SerializeObject(goal, json_settings) },
                        { "activities", JsonConvert.SerializeObject(activities, json_settings) },
                        { "files", JsonConvert.SerializeObject(files.Select(file => new { file.id_parent, file.local_FileName })) },
                    };
                    foreach (DocFile file in files)
                    {
                        parameters.Add("file" + file.id, new FormFile
                        {
                            Name = file.local_FileName,
                            ContentType = raldevex_common.getContentType_fromFileExtension(file.local_FileName),
                            FilePath = raldevex_common.getFilenamePath_documents(file.local_FileName),
                        });
                    }

                    JObject json = get_response_json(await raldevex_http.httpPost_upload_goalAsync(parameters).ConfigureAwait(false));
                    string sendStatus = json == null ? null : (string)json["status"];
                    if (sendStatus == raldevex_settings.SENDSTATUS_SUBMIT_SUCCESS)
                        goal.Status = raldevex_settings.STATUS_SUBMITTED;
                    else if (sendStatus == raldevex_settings.SENDSTATUS_SUCCESS || sendStatus == raldevex_settings.SENDSTATUS_SAVE_SUCCESS_SUBMIT_FAILED)
                        goal.Status = raldevex_settings.STATUS_UPLOADED;
                    else if (sendStatus == raldevex_settings.SENDSTATUS_INVALID)
                        goal.Status = raldevex_settings.STATUS_DRAFT;
                    else
                        sendStatus = null;

                    if (sendStatus == null)
                    {
                        goal.SendStatus = raldevex_settings.SENDSTATUS_FAILED;
                    }
                    else
                    {
                        goal.SendStatus = sendStatus;
                        goal.LastSendDate = DateTime.Now;
                        left_sending++;
                        if (json["files"] is JObject server_files)
                        {
                            foreach (DocFile file in files.Where(file => server_files[file.local_FileName] != null))
                            {
                                file.server_FileName = (string)server_files[file.local_FileName];
                                App.DatabaseFile.SaveItem(file);
                            }
                        }
                    }
                    App.DatabaseGoal.SaveItem(goal);
                }
                return left_sending;
            }
            finally
            {
                upload_semaphore.Release();
            }
        }//end func

        /// <summary>
        /// The portal sign-on address for the member, with a fresh nonce; null with no member or no
        /// nonce.
        /// </summary>
        public string webAuth_get_SSO_URL()
        {
            Employee employee = CurrentEmployee;
            if (employee == null)
                return null;

            string nonce = raldevex_http.httpGet_serverNonce();
            if (string.IsNullOrEmpty(nonce))
                return null;

            return raldevex_http.URL_SSOLogin
                + "?MemberNo=" + Uri.EscapeDataString(employee.MemberNo)
                + "&PToken=" + Uri.EscapeDataString(employee.PToken ?? string.Empty)
                + "&nonce=" + Uri.EscapeDataString(nonce);
        }//end func

        /// <summary>
        /// Deletes the stored member and forgets the member and cycle held in memory. Callers
        /// navigate.
        /// </summary>
        public void Clear_CurrentEmployee()
        {
            DatabaseEmployee.DeleteAll();
            currentEmployee = null;
            currentCycle = null;
        }//end func

        public void Clear_EmpCycle()
        {
            App.DatabaseEmpCycle.DeleteAll();
            currentCycle = null;
        }//end func

        public void Clear_viewModels()
        {
            App.StatsViewModel.clearall();
            App.GoalViewModel.clearall();
            App.ActivityViewModel.clearall();
        }//end func

        /// <summary>
        /// Deletes the cached statistics; the tips setting in RaldevexCache stays.
        /// </summary>
        public void Clear_Caches_stats()
        {
            App.DatabaseRaldevexCacheYear.DeleteAll();
        }//end func

        /// <summary>
        /// The pages that App holds lose their view models; the two frames keep theirs.
        /// </summary>
        public void Clear_PagesContext()
        {
            App.homePage.BindingContext = null;
            App.accountPage.BindingContext = null;
            App.draftsPage.BindingContext = null;
            App.pendingPage.BindingContext = null;
            App.goalPage.BindingContext = null;
            App.activityPage.BindingContext = null;
            App.fileImagePage.BindingContext = null;
        }//end func

        /// <summary>
        /// Deletes the goal with its activities and their files, rows and files on disk. Returns the
        /// goal rows deleted; 0 for id 0.
        /// </summary>
        public int clean_delete_goal(int id)
        {
            if (id == 0)
                return 0;

            foreach (GoalActivity activity in App.DatabaseActivity.GetItems_ByParentId(id).ToList())
                clean_delete_activity(activity.id);
            return App.DatabaseGoal.DeleteItem(id);
        }//end func

        public int clean_delete_activity(int id)
        {
            foreach (DocFile docfile in App.DatabaseFile.GetItems_ByParentId(id).ToList())
                clean_delete_docfile(docfile);
            return App.DatabaseActivity.DeleteItem(id);
        }//end func

        public int clean_delete_docfile(DocFile d)
        {
            if (d == null)
                return 0;

            string path_filename = raldevex_common.getFilenamePath_documents(d.local_FileName);
            if (raldevex_common.checkFileExists(path_filename))
                File.Delete(path_filename);
            return App.DatabaseFile.DeleteItem(d.id);
        }//end func

        /// <summary>
        /// The fields that the record page marks (*): the goal, its motivation (and "Other"), what
        /// was learned, and enough activities, each with a type, details, enough hours, and a file
        /// when it has accredited hours.
        /// </summary>
        public bool isFilled_goal(Goal g)
        {
            if (g == null || string.IsNullOrEmpty(g.Goal_details) || string.IsNullOrEmpty(g.Reflect_relation_details))
                return false;
            if (string.IsNullOrEmpty(g.Motivation_type) || g.Motivation_type == raldevex_settings.GOAL_MOTIVATION_TYPE_SELECTION_DEFAULT)
                return false;
            if (g.Motivation_type == raldevex_settings.GOAL_MOTIVATION_TYPE_OTHER && string.IsNullOrEmpty(g.Motivation_other))
                return false;

            List<GoalActivity> activities = App.DatabaseActivity.GetItems_ByParentId(g.id).ToList();
            if (activities.Count < raldevex_settings.GOALREQ_NUM_ACTIVITIES)
                return false;

            foreach (GoalActivity activity in activities)
            {
                if (string.IsNullOrEmpty(activity.Activity_type) || activity.Activity_type == raldevex_settings.GOAL_ACTIVITY_TYPE_SELECTION_DEFAULT || string.IsNullOrEmpty(activity.Details))
                    return false;
                if (activity.Accredited_hours < raldevex_settings.GOALACTIVITY_MINHOURS && activity.Nonaccredited_hours < raldevex_settings.GOALACTIVITY_MINHOURS)
                    return false;
                if (activity.Accredited_hours > raldevex_settings.GOALACTIVITY_INVALID_HOURS && !App.DatabaseFile.GetItems_ByParentId(activity.id).Any())
                    return false;
            }
            return true;
        }//end func

        /// <summary>
        /// AES with a key derived from the device id and the organisation; a random IV goes before
        /// the cipher text, and the result is base64. Null or "" give "".
        /// </summary>
        public string encrypt_data2(string data)
        {
            if (string.IsNullOrEmpty(data))
                return string.Empty;

            using (Aes aes = Aes.Create())
            {
                aes.Key = get_key_data2();
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    byte[] plain = Encoding.UTF8.GetBytes(data);
                    byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    return raldevex_common.raldevex_bytes2string_base64_encode(aes.IV.Concat(cipher).ToArray());
                }
            }
        }//end func

        public string decrypt_data2(string data)
        {
            if (string.IsNullOrEmpty(data))
                return string.Empty;

            byte[] bytes = raldevex_common.raldevex_string2bytes_base64_decode(data);
            using (Aes aes = Aes.Create())
            {
                aes.Key = get_key_data2();
                aes.IV = bytes.Take(16).ToArray();
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(bytes, 16, bytes.Length - 16));
                }
            }
        }//end func

        private static byte[] get_key_data2()
        {
            using (SHA256 sha256 = SHA256.Create())
            {
                return sha256.ComputeHash(Encoding.UTF8.GetBytes(App.Device_id + raldevex_settings.org_ID));
            }
        }//end func
    }
}
