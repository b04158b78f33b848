// Stand-in for the board's portal web service that raldevex_auth calls. Members, their passwords
// and cycles, and the records the portal holds at its first start come from members.json beside it.
// It checks passwords, gives and spends nonces, issues and checks tokens, keeps uploaded records and
// files, and computes the statistics from the records it holds. Its sessions, records and files last
// across restarts in a folder of its own: PORTAL_HOME, else ~/.caltavan-portal. It starts the time
// server too.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace CaltaVan.Portal
{
    public class PortalServer
    {
        public class Cycle
        {
            public string CycleType { get; set; }
            public int Year { get; set; }
            public int YearsOutOfPractice { get; set; }
            public string PlanStatus { get; set; }
            public string LR_StepStatus { get; set; }
            public DateTime? StartDate { get; set; }
            public DateTime? DeadlineDate { get; set; }
            public DateTime? OverdueDate { get; set; }
            public DateTime? ExtensionDate { get; set; }
            public decimal required_records { get; set; }
            public decimal required_hours { get; set; }
            public decimal required_accredited_hours { get; set; }
        }

        // A learning record on the portal; one per member, device and goal id once uploaded.
        public class Record
        {
            public string device_id { get; set; }
            public int goal_id { get; set; }
            public string CycleType { get; set; }
            public int Year { get; set; }
            public bool submitted { get; set; }
            public decimal Accredited_hours { get; set; }
            public decimal Nonaccredited_hours { get; set; }
        }

        public class Member
        {
            public string username { get; set; }
            public string password { get; set; }
            public string MemberNo { get; set; }
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public string app_profile { get; set; }
            public string emp_category { get; set; }
            public List<Cycle> cycles { get; set; } = new List<Cycle>();
            public List<Record> records { get; set; } = new List<Record>();
        }

        public class Data
        {
            public double token_lifetime_minutes { get; set; }
            public double nonce_lifetime_minutes { get; set; }
            public List<Member> members { get; set; }
        }

        // The member's newest tokens: each sign-in replaces them.
        public class Session
        {
            public string AToken { get; set; }
            public string PToken { get; set; }
            public DateTime Issued { get; set; }
        }

        // What lasts across restarts: each member's session and the records held for each member.
        public class State
        {
            public ConcurrentDictionary<string, Session> sessions { get; set; } = new ConcurrentDictionary<string, Session>();
            public Dictionary<string, List<Record>> records { get; set; } = new Dictionary<string, List<Record>>();
        }

        const string Base = "/portal_app/";
        const string DatePattern = "yyyy-MM-dd HH:mm:ss";
        static readonly JsonSerializerOptions json = new JsonSerializerOptions { PropertyNamingPolicy = null };

        readonly Data data;
        readonly string stateFile;
        readonly string uploadFolder;
        readonly ConcurrentDictionary<string, DateTime> nonces = new ConcurrentDictionary<string, DateTime>();
        readonly ConcurrentDictionary<string, Session> sessions;
        WebApplication app;
        NtpServer timeServer;

        // The members come from members.json; the sessions and the members' records from the state
        // kept in the portal's folder, once there is one.
        PortalServer(Data data)
        {
            this.data = data;
            string home = Environment.GetEnvironmentVariable("PORTAL_HOME");
            if (string.IsNullOrEmpty(home))
                home = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".caltavan-portal");
            uploadFolder = Directory.CreateDirectory(Path.Combine(home, "files")).FullName;
            stateFile = Path.Combine(home, "state.json");
            State state = File.Exists(stateFile) ? JsonSerializer.Deserialize<State>(File.ReadAllText(stateFile), json) : new State();
            sessions = state.sessions;
            foreach (Member member in data.members)
            {
                if (state.records.TryGetValue(member.MemberNo, out List<Record> records))
                    member.records = records;
            }
        }

        /// <summary>The address the app's portal_url points at, ending in "portal_app/".</summary>
        public string Url { get; private set; }

        /// <summary>Starts the web service on 127.0.0.1 and the port (0: a free one), and the time server.</summary>
        public static PortalServer Start(int port)
        {
            Data data = JsonSerializer.Deserialize<Data>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "members.json")), json);
            PortalServer portal = new PortalServer(data);
            portal.timeServer = new NtpServer();

            WebApplicationBuilder builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls("http://127.0.0.1:" + port);
            portal.app = builder.Build();
            portal.Map(portal.app);
            portal.app.StartAsync().GetAwaiter().GetResult();
            portal.Url = portal.app.Urls.First() + Base;
            return portal;
        }

        public void Stop()
        {
            app.StopAsync().GetAwaiter().GetResult();
            timeServer.Dispose();
        }

        public void WaitForShutdown() => app.WaitForShutdown();

        void Map(WebApplication web)
        {
            web.MapGet(Base + "api/nonce/nonce.php", () =>
            {
                string nonce = NewToken();
                nonces[nonce] = DateTime.Now;
                return Results.Text(nonce, "text/plain");
            });

            web.MapPost(Base + "api/mobile/mobile_login2.php", async (HttpRequest request) =>
            {
                IFormCollection form = await request.ReadFormAsync();
                bool fresh = SpendNonce(form["nonce"]);
                Member member = data.members.FirstOrDefault(m => m.username == form["username"] && m.password == form["password"]);
                if (!fresh || member == null)
                    return Answer(new { status = "FAILED" });

                Session session = new Session { AToken = NewToken(), PToken = NewToken(), Issued = DateTime.Now };
                sessions[member.MemberNo] = session;
                SaveState();
                return Answer(new
                {
                    status = "OK",
                    employee = new { member.MemberNo, member.username, member.FirstName, member.LastName, session.AToken, session.PToken, member.app_profile, member.emp_category },
                    cycles = member.cycles.Select(CycleAnswer),
                });
            });

            web.MapPost(Base + "api/mobile/mobile_AToken2.php", async (HttpRequest request) =>
            {
                IFormCollection form = await request.ReadFormAsync();
                return Answer(new { status = ValidMember(form) != null ? "ATOKEN_VALID" : "ATOKEN_INVALID" });
            });

            web.MapPost(Base + "api/mobile/mobile_stats_goals2.php", async (HttpRequest request) =>
            {
                IFormCollection form = await request.ReadFormAsync();
                Member member = ValidMember(form);
                if (member == null)
                    return Answer(new { status = "ATOKEN_INVALID" });

                int.TryParse(form["Year"], NumberStyles.Integer, CultureInfo.InvariantCulture, out int year);
                return Answer(new { status = "OK", stats = Statistics(member, form["CycleType"], year) });
            });

            web.MapPost(Base + "api/mobile/mobile_upload_goal2.php", async (HttpRequest request) =>
            {
                IFormCollection form = await request.ReadFormAsync();
                Member member = ValidMember(form);
                using JsonDocument goalDocument = JsonDocument.Parse(form["goal"].ToString());
                JsonElement goal = goalDocument.RootElement;
                if (member == null || !goal.TryGetProperty("Goal_details", out JsonElement details) || string.IsNullOrWhiteSpace(details.ToString()))
                    return Answer(new { status = "SEND_INVALID" });

                Record record = new Record
                {
                    device_id = form["device_id"],
                    goal_id = goal.GetProperty("id").GetInt32(),
                    CycleType = goal.GetProperty("Cycle_Type").GetString(),
                    Year = goal.GetProperty("Year").GetInt32(),
                };
                using (JsonDocument activities = JsonDocument.Parse(form["activities"].ToString()))
                {
                    foreach (JsonElement activity in activities.RootElement.EnumerateArray())
                    {
                        record.Accredited_hours += activity.GetProperty("Accredited_hours").GetDecimal();
                        record.Nonaccredited_hours += activity.GetProperty("Nonaccredited_hours").GetDecimal();
                    }
                }

                string status = "SEND_SUCCESS";
                if (goal.GetProperty("Upload_type").GetString() == "SUBMIT")
                {
                    Cycle cycle = member.cycles.FirstOrDefault(c => c.CycleType == record.CycleType && c.Year == record.Year);
                    record.submitted = cycle?.OverdueDate == null || DateTime.Now <= cycle.OverdueDate;
                    status = record.submitted ? "SEND_SUBMIT_SUCCESS" : "SEND_SAVE_SUCCESS_SUBMIT_FAILED";
                }

                Dictionary<string, string> files = new Dictionary<string, string>();
                foreach (IFormFile file in form.Files)
                {
                    string name = Path.GetFileName(file.FileName);
                    string serverName = member.MemberNo + "_" + record.device_id + "_" + record.goal_id + "_" + name;
                    using (FileStream stored = File.Create(Path.Combine(uploadFolder, serverName)))
                        await file.CopyToAsync(stored);
                    files[name] = serverName;
                }

                lock (member.records)
                {
                    member.records.RemoveAll(r => r.device_id == record.device_id && r.goal_id == record.goal_id);
                    member.records.Add(record);
                }
                SaveState();
                return Answer(new { status, files });
            });

            web.MapGet(Base + "Login/mobileapp_ssologin.php", (HttpRequest request) =>
            {
                bool fresh = SpendNonce(request.Query["nonce"]);
                Member member = data.members.FirstOrDefault(m => m.MemberNo == request.Query["MemberNo"]);
                bool valid = fresh && member != null && sessions.TryGetValue(member.MemberNo, out Session session) && session.PToken == request.Query["PToken"];
                string text = valid
                    ? "Welcome, " + WebUtility.HtmlEncode(member.FirstName + " " + member.LastName) + " (member " + WebUtility.HtmlEncode(member.MemberNo) + ")."
                    : "This sign-on link is not valid.";
                return Results.Content("<html><head><title>PDAP portal</title></head><body><h1>PDAP portal</h1><p>" + text + "</p></body></html>", "text/html");
            });
        }

        static IResult Answer(object body) => Results.Json(body, json);

        void SaveState()
        {
            lock (data)
            {
                State state = new State { sessions = sessions };
                foreach (Member member in data.members)
                {
                    lock (member.records)
                        state.records[member.MemberNo] = member.records.ToList();
                }
                File.WriteAllText(stateFile, JsonSerializer.Serialize(state, json));
            }
        }

        static string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(24));

        // A nonce is taken once, and only within its lifetime.
        bool SpendNonce(string nonce)
        {
            return !string.IsNullOrEmpty(nonce) && nonces.TryRemove(nonce, out DateTime given)
                && DateTime.Now - given <= TimeSpan.FromMinutes(data.nonce_lifetime_minutes);
        }

        // The member whose AToken is the newest one and younger than the token lifetime, else null.
        Member ValidMember(IFormCollection form)
        {
            Member member = data.members.FirstOrDefault(m => m.MemberNo == form["MemberNo"]);
            if (member != null && sessions.TryGetValue(member.MemberNo, out Session session) && session.AToken == form["AToken"]
                && DateTime.Now - session.Issued < TimeSpan.FromMinutes(data.token_lifetime_minutes))
                return member;
            return null;
        }

        static Dictionary<string, object> CycleAnswer(Cycle cycle)
        {
            Dictionary<string, object> answer = new Dictionary<string, object>
            {
                ["CycleType"] = cycle.CycleType,
                ["Year"] = cycle.Year,
                ["YearsOutOfPractice"] = cycle.YearsOutOfPractice,
                ["PlanStatus"] = cycle.PlanStatus,
                ["LR_StepStatus"] = cycle.LR_StepStatus,
            };
            // An absent date is left out.
            foreach (var date in new[] { ("StartDate", cycle.StartDate), ("DeadlineDate", cycle.DeadlineDate), ("OverdueDate", cycle.OverdueDate), ("ExtensionDate", cycle.ExtensionDate) })
            {
                if (date.Item2 != null)
                    answer[date.Item1] = date.Item2.Value.ToString(DatePattern, CultureInfo.InvariantCulture);
            }
            return answer;
        }

        // The ten figures of the cycle, from the records held for that member, cycle type and year.
        static Dictionary<string, string> Statistics(Member member, string cycleType, int year)
        {
            List<Record> held;
            lock (member.records)
                held = member.records.Where(r => r.CycleType == cycleType && r.Year == year).ToList();
            Cycle cycle = member.cycles.FirstOrDefault(c => c.CycleType == cycleType && c.Year == year) ?? new Cycle();
            List<Record> submitted = held.Where(r => r.submitted).ToList();

            string prefix = "STATS_" + cycleType + "_";
            Dictionary<string, string> stats = new Dictionary<string, string>();
            void Figures(string name, decimal records, decimal hours, decimal accredited)
            {
                stats[prefix + name + "_RECORDS"] = records.ToString("0.##", CultureInfo.InvariantCulture);
                stats[prefix + name + "_HOURS"] = hours.ToString("0.##", CultureInfo.InvariantCulture);
                stats[prefix + name + "_ACCREDITED_HOURS"] = accredited.ToString("0.##", CultureInfo.InvariantCulture);
            }
            Figures("NOT_SUBMITTED", held.Count - submitted.Count, held.Where(r => !r.submitted).Sum(r => r.Accredited_hours + r.Nonaccredited_hours), held.Where(r => !r.submitted).Sum(r => r.Accredited_hours));
            decimal submittedHours = submitted.Sum(r => r.Accredited_hours + r.Nonaccredited_hours);
            decimal submittedAccredited = submitted.Sum(r => r.Accredited_hours);
            Figures("SUBMITTED", submitted.Count, submittedHours, submittedAccredited);
            Figures("REQD_SUBMITTED", cycle.required_records, cycle.required_hours, cycle.required_accredited_hours);
            bool satisfied = submitted.Count >= cycle.required_records && submittedHours >= cycle.required_hours && submittedAccredited >= cycle.required_accredited_hours;
            stats[prefix + "REQSATISFIED"] = satisfied ? "True" : "False";
            return stats;
        }
    }
}
