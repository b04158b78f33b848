/*
 * Holds the app's shared settings as static fields of one class: web service version numbers, HTTP
 * timeouts, sync timer intervals, cache keys, status and label strings, colors, image file names,
 * and layout sizes. Many fields are derived from earlier ones, such as labels built from org_ID,
 * ramps of font sizes, and aliases of colors and icons. Static readonly initializers run in
 * textual order, so a field must appear after every field its initializer reads; placed above one,
 * it would read null or zero instead. The fields are all const or static readonly, apart from
 * portal_url, which can be reassigned at run time.
 */
using System;

using Xamarin.Forms;

namespace CaltaVan
{
    // =============
    // raldevex settings
    // =============

    public static class raldevex_settings
    {
        /// <summary>
        /// A const, unlike the readonly fields below, so its value is copied into every calling
        /// assembly when they compile; changing it takes effect only once those callers are
        /// rebuilt.
        /// </summary>
        public const int MOBILE_PLAN_MIN_YEAR = 2013;
        /// <summary>
        /// Also a const, with the same year as MOBILE_PLAN_MIN_YEAR but held separately, so
        /// changing one leaves the other as it is.
        /// </summary>
        public const int MOBILE_CPD_ACTIVITY_MIN_YEAR = 2013;
        /// <summary>
        /// A count threshold kept as a const, so it too is baked into callers at compile time.
        /// </summary>
        public const int MOBILE_CPD_ACTIVITY_MIN_ANNUAL_ACTIVITIES = 12;

        // ---------
        // Webservice
        // ---------
        public static readonly string WEBSERVICE_API_VERSION_NUM_NAME = "API_VERSION_NUM";
        /// <summary>
        /// Base address of the portal's web service; raldevex_http builds its addresses from it
        /// when they are used, so a host may point it elsewhere before the app starts.
        /// </summary>
        public static string portal_url = "https://www2.portal.example/portal_app/";
        /// <summary>
        /// The numbered versions are ints; WEBSERVICE_API_VERSION_NUM_NAME above holds only the
        /// name string "API_VERSION_NUM" that goes with them.
        /// </summary>
        public static readonly int WEBSERVICE_API_VERSION_NUM_1 = 1;
        public static readonly int WEBSERVICE_API_VERSION_NUM_2 = 2;
        /// <summary>
        /// Copies NUM_1 (value 1) when the class initializes, so it is fixed for the whole run;
        /// moving to version 2 means pointing this initializer at WEBSERVICE_API_VERSION_NUM_2,
        /// which is declared just above it and so is already set.
        /// </summary>
        public static readonly int WEBSERVICE_API_VERSION_NUM_CURRENT = WEBSERVICE_API_VERSION_NUM_1; // !!! Main source of control for webservice api

        // ---------
        // org and app
        // ---------
        public static readonly bool ISMEMBERNO_EMPNUMBER_UNIQUE = true; // masterfile is unique by membernumber only
        /// <summary>
        /// Read by LABEL_WEBSITE, LABEL_EMAIL and both help email subjects below; they must stay
        /// after this line, or they would take a null value.
        /// </summary>
        public static readonly string org_ID = "SOLDEVEX";
        /// <summary>
        /// A display name for the org; unlike org_ID, none of the fields here read it.
        /// </summary>
        public static readonly string org_ID_longname = "Professional Licensing Board";
        public static readonly string org_Bridara = "Bridara";
        /// <summary>
        /// Source of genID_prefix, filesframe_filename_prefix and
        /// goalactivityframe_filename_prefix, so renaming it changes all three strings at once.
        /// </summary>
        public static readonly string app_filename = "PDAPMobile";
        public static readonly string app_website_url = "http://www.licensing-board.example/";
        /// <summary>
        /// Gives "About SOLDEVEX"; LABEL_EMAIL below gives "Email SOLDEVEX".
        /// </summary>
        public static readonly string LABEL_WEBSITE = "About" + " " + org_ID;
        public static readonly string LABEL_EMAIL = "Email" + " " + org_ID;
        /// <summary>
        /// LOGIN_APPNAME and LOGIN_APPNAME1 hold equal text, but the email subjects below read only
        /// LOGIN_APPNAME, so editing LOGIN_APPNAME1 leaves them as they are.
        /// </summary>
        public static readonly string LOGIN_APPNAME = "PDAP Mobile";
        public static readonly string LOGIN_APPNAME1 = "PDAP Mobile"; // name of webservice
        public static readonly string LOGIN_APPNAME2 = ""; // update sql db
        public static readonly string app_help_email_address = "eServices@licensing-board.example";
        /// <summary>
        /// The "mailto:" prefix turns the plain address into a URI with the mailto scheme; the
        /// address itself stays in app_help_email_address.
        /// </summary>
        public static readonly string app_help_email_url = "mailto:" + app_help_email_address;
        /// <summary>
        /// Gives "SOLDEVEX PDAP Mobile: Forgot username and/or password".
        /// </summary>
        public static readonly string app_help_email_subject_login = org_ID + " " + LOGIN_APPNAME + ": " + "Forgot username and/or password";
        public static readonly string app_help_email_body_login = "";
        /// <summary>
        /// Built like the login subject, but its text ends in "username=", so the resulting string
        /// stops right at the point where a value would follow.
        /// </summary>
        public static readonly string app_help_email_subject_account = org_ID + " " + LOGIN_APPNAME + ": " + "Mobile app feedback: username=";
        public static readonly string app_help_email_body_account = "";
        /// <summary>
        /// Gives "PDAPMobile-"; genID_suffix below gives "-CLY", so text joined between them reads
        /// "PDAPMobile-…-CLY".
        /// </summary>
        public static readonly string genID_prefix = app_filename + "-";
        public static readonly string genID_suffix = "-" + "CLY";

        // ---------
        // httpget
        // ---------
        public static readonly int HTTPGET_RETRY_COUNT = 3;
        // httpget
        public static readonly int HTTPGET_TIMEOUT_MILLISECONDS = 60000;
        // post multipart
        public static readonly int HTTPPOST_MULTIPLART_RETRY_COUNT = 2; // DEFAULT is 3
        /// <summary>
        /// A ladder of millisecond values whose names give the duration; for example 10 min × 60 s
        /// × 1000 = 600000. The per-call timeouts below pick rungs from it.
        /// </summary>
        public static readonly int HTTPPOST_MULTIPLART_TIMEOUT_MILLISECONDS_10MIN = 600000;
        public static readonly int HTTPPOST_MULTIPLART_TIMEOUT_MILLISECONDS_5MIN = 300000;
        public static readonly int HTTPPOST_MULTIPLART_TIMEOUT_MILLISECONDS_3MIN = 180000;
        public static readonly int HTTPPOST_MULTIPLART_TIMEOUT_MILLISECONDS_150SEC = 150000;
        public static readonly int HTTPPOST_MULTIPLART_TIMEOUT_MILLISECONDS_2MIN = 120000;
        public static readonly int HTTPPOST_MULTIPLART_TIMEOUT_MILLISECONDS_90SEC = 90000;
        /// <summary>
        /// One minute, which is both the multipart default and the login timeout. It equals the
        /// 60000 used for HTTP GET.
        /// </summary>
        public static readonly int HTTPPOST_MULTIPLART_TIMEOUT_MILLISECONDS_1MIN = 60000;
        public static readonly int HTTPPOST_MULTIPLART_TIMEOUT_MILLISECONDS_30SEC = 30000;
        // default multipart
        public static readonly int HTTPPOST_MULTIPLART_TIMEOUT_MILLISECONDS = HTTPPOST_MULTIPLART_TIMEOUT_MILLISECONDS_1MIN; // default
        // multipart custom by webservice call
        public static readonly int HTTPPOST_MULTIPLART_TIMEOUT_MILLISECONDS_LOGIN = HTTPPOST_MULTIPLART_TIMEOUT_MILLISECONDS_1MIN;
        /// <summary>
        /// The ATOKEN and STATS calls both get 90000 ms, one and a half times the 60000 ms default.
        /// </summary>
        public static readonly int HTTPPOST_MULTIPLART_TIMEOUT_MILLISECONDS_ATOKEN = HTTPPOST_MULTIPLART_TIMEOUT_MILLISECONDS_90SEC;
        public static readonly int HTTPPOST_MULTIPLART_TIMEOUT_MILLISECONDS_STATS = HTTPPOST_MULTIPLART_TIMEOUT_MILLISECONDS_90SEC;
        /// <summary>
        /// Uploads get the longest rung, 600000 ms, ten times the default multipart timeout.
        /// </summary>
        public static readonly int HTTPPOST_MULTIPLART_TIMEOUT_MILLISECONDS_UPLOAD = HTTPPOST_MULTIPLART_TIMEOUT_MILLISECONDS_10MIN;

        // ---------
        // app
        // ---------
        public static readonly bool enable_FileListview_scrollbuttons = false;

        // ---------
        // syncservice
        // ---------
        public static readonly bool ENABLED_SYNCSERVICE_AUTHATOKEN_ONCE = true;
        /// <summary>
        /// The sync flags come in pairs, one for a single run and one for a timer; for each task
        /// the timer's hours, minutes and seconds are set further down.
        /// </summary>
        public static readonly bool ENABLED_SYNCSERVICE_AUTHATOKEN_TIMER = true;
        public static readonly bool ENABLED_SYNCSERVICE_UPLOAD_ONCE = true;
        public static readonly bool ENABLED_SYNCSERVICE_UPLOAD_TIMER = true;
        public static readonly bool ENABLED_SYNCSERVICE_STATS_GOALS_ONCE = true;
        /// <summary>
        /// The only one of these flags that is false; the stats-goals interval below is still set,
        /// at ten minutes.
        /// </summary>
        public static readonly bool ENABLED_SYNCSERVICE_STATS_GOALS_TIMER = false;

        /// <summary>
        /// Split into hours, minutes and seconds; 0 h 11 min 0 s comes to 660 seconds.
        /// </summary>
        public static readonly int SYNCSERVICE_UPLOAD_TIMER_HOURS = 0;
        public static readonly int SYNCSERVICE_UPLOAD_TIMER_MINUTES = 11;
        public static readonly int SYNCSERVICE_UPLOAD_TIMER_SECONDS = 0;

        /// <summary>
        /// 0 h 10 min 0 s, or 600 seconds, one minute shorter than the upload interval.
        /// </summary>
        public static readonly int SYNCSERVICE_STATS_GOALS_TIMER_HOURS = 0;
        public static readonly int SYNCSERVICE_STATS_GOALS_TIMER_MINUTES = 10;
        public static readonly int SYNCSERVICE_STATS_GOALS_TIMER_SECONDS = 0;

        /// <summary>
        /// 0 h 5 min 0 s, or 300 seconds, the shortest of the three sync intervals.
        /// </summary>
        public static readonly int SYNCSERVICE_AUTHATOKEN_TIMER_HOURS = 0;
        public static readonly int SYNCSERVICE_AUTHATOKEN_TIMER_MINUTES = 5;
        public static readonly int SYNCSERVICE_AUTHATOKEN_TIMER_SECONDS = 0;

        /// <summary>
        /// Each key's text is its field name without the CACHE_ prefix and the _KEY suffix. FULL
        /// and REIN keys mirror CYCLETYPE_FULL and CYCLETYPE_REIN, and every key here is a distinct
        /// string.
        /// </summary>
        public static readonly string CACHE_STATS_FULL_NOT_SUBMITTED_RECORDS_KEY = "STATS_FULL_NOT_SUBMITTED_RECORDS";
        public static readonly string CACHE_STATS_FULL_NOT_SUBMITTED_HOURS_KEY = "STATS_FULL_NOT_SUBMITTED_HOURS";
        public static readonly string CACHE_STATS_FULL_NOT_SUBMITTED_ACCREDITED_HOURS_KEY = "STATS_FULL_NOT_SUBMITTED_ACCREDITED_HOURS";

        /// <summary>
        /// Submitted counterparts of the three not-submitted FULL keys above: records, hours and
        /// accredited hours.
        /// </summary>
        public static readonly string CACHE_STATS_FULL_SUBMITTED_RECORDS_KEY = "STATS_FULL_SUBMITTED_RECORDS";
        public static readonly string CACHE_STATS_FULL_SUBMITTED_HOURS_KEY = "STATS_FULL_SUBMITTED_HOURS";
        public static readonly string CACHE_STATS_FULL_SUBMITTED_ACCREDITED_HOURS_KEY = "STATS_FULL_SUBMITTED_ACCREDITED_HOURS";

        /// <summary>
        /// REQD variants of the submitted keys; the words REQD and SUBMITTED both appear in their
        /// text, so they stay distinct from the plain submitted keys.
        /// </summary>
        public static readonly string CACHE_STATS_FULL_REQD_SUBMITTED_RECORDS_KEY = "STATS_FULL_REQD_SUBMITTED_RECORDS";
        public static readonly string CACHE_STATS_FULL_REQD_SUBMITTED_HOURS_KEY = "STATS_FULL_REQD_SUBMITTED_HOURS";
        public static readonly string CACHE_STATS_FULL_REQD_SUBMITTED_ACCREDITED_HOURS_KEY = "STATS_FULL_REQD_SUBMITTED_ACCREDITED_HOURS";

        /// <summary>
        /// A single flag key for each cycle type; the REIN one is
        /// CACHE_STATS_REIN_REQSATISFIED_KEY.
        /// </summary>
        public static readonly string CACHE_STATS_FULL_REQSATISFIED_KEY = "STATS_FULL_REQSATISFIED";

        /// <summary>
        /// Repeats the FULL key set with REIN in place of FULL, in the same order.
        /// </summary>
        public static readonly string CACHE_STATS_REIN_NOT_SUBMITTED_RECORDS_KEY = "STATS_REIN_NOT_SUBMITTED_RECORDS";
        public static readonly string CACHE_STATS_REIN_NOT_SUBMITTED_HOURS_KEY = "STATS_REIN_NOT_SUBMITTED_HOURS";
        public static readonly string CACHE_STATS_REIN_NOT_SUBMITTED_ACCREDITED_HOURS_KEY = "STATS_REIN_NOT_SUBMITTED_ACCREDITED_HOURS";

        public static readonly string CACHE_STATS_REIN_SUBMITTED_RECORDS_KEY = "STATS_REIN_SUBMITTED_RECORDS";
        public static readonly string CACHE_STATS_REIN_SUBMITTED_HOURS_KEY = "STATS_REIN_SUBMITTED_HOURS";
        public static readonly string CACHE_STATS_REIN_SUBMITTED_ACCREDITED_HOURS_KEY = "STATS_REIN_SUBMITTED_ACCREDITED_HOURS";

        public static readonly string CACHE_STATS_REIN_REQD_SUBMITTED_RECORDS_KEY = "STATS_REIN_REQD_SUBMITTED_RECORDS";
        public static readonly string CACHE_STATS_REIN_REQD_SUBMITTED_HOURS_KEY = "STATS_REIN_REQD_SUBMITTED_HOURS";
        public static readonly string CACHE_STATS_REIN_REQD_SUBMITTED_ACCREDITED_HOURS_KEY = "STATS_REIN_REQD_SUBMITTED_ACCREDITED_HOURS";

        /// <summary>
        /// Ends the REIN set, as CACHE_STATS_FULL_REQSATISFIED_KEY ends the FULL set.
        /// </summary>
        public static readonly string CACHE_STATS_REIN_REQSATISFIED_KEY = "STATS_REIN_REQSATISFIED";

        /// <summary>
        /// A key paired with DEFAULT_ISTOGGLED_TIPS on the next line, which gives true as its
        /// default.
        /// </summary>
        public static readonly string CACHE_ISTOGGLED_TIPS_KEY = "ISTOGGLED_TIPS";
        public static readonly bool DEFAULT_ISTOGGLED_TIPS = true;

        /// <summary>
        /// Short display strings, each ending in an exclamation mark.
        /// </summary>
        public static readonly string STATUS_COMPLETIONHOURS_NOINTERNET = "No internet!";
        public static readonly string STATUS_COMPLETIONHOURS_FAILED = "Failed!";

        /// <summary>
        /// Record states. STATUS_SENDING is "SENDING" with no dots, so it does not equal
        /// SENDSTATUS_SENDING ("SENDING...") in a string comparison.
        /// </summary>
        public static readonly string STATUS_DRAFT = "DRAFT";
        public static readonly string STATUS_SENDING = "SENDING";
        public static readonly string STATUS_UPLOADED = "UPLOADED";
        public static readonly string STATUS_SUBMITTED = "SUBMITTED";

        /// <summary>
        /// Results of a send. Except for the sending text and the empty value, each one begins with
        /// "SEND_", so none of them equals any of the STATUS_ values above.
        /// </summary>
        public static readonly string SENDSTATUS_SENDING = "SENDING...";
        public static readonly string SENDSTATUS_SUBMIT_SUCCESS = "SEND_SUBMIT_SUCCESS";
        public static readonly string SENDSTATUS_SUBMIT_FAILED = "SEND_SUBMIT_FAILED";
        public static readonly string SENDSTATUS_SAVE_SUCCESS_SUBMIT_FAILED = "SEND_SAVE_SUCCESS_SUBMIT_FAILED";

        /// <summary>
        /// Generic results without the SUBMIT or SAVE part; SENDSTATUS_SUCCESS and
        /// SENDSTATUS_SUBMIT_SUCCESS are different strings.
        /// </summary>
        public static readonly string SENDSTATUS_SUCCESS = "SEND_SUCCESS";
        public static readonly string SENDSTATUS_INVALID = "SEND_INVALID";
        public static readonly string SENDSTATUS_ERROR = "SEND_ERROR";
        public static readonly string SENDSTATUS_FAILED = "SEND_FAILED";
        public static readonly string SENDSTATUS_EMPTY = string.Empty;

        /// <summary>
        /// Upload types whose text matches the SAVE and SUBMIT words inside
        /// SENDSTATUS_SAVE_SUCCESS_SUBMIT_FAILED.
        /// </summary>
        public static readonly string UPLOAD_TYPE_SAVE = "SAVE";
        public static readonly string UPLOAD_TYPE_SUBMIT = "SUBMIT";

        // ---------
        // cycle
        // ---------
        public static readonly string CYCLETYPE_FULL = "FULL";
        /// <summary>
        /// "REIN" is the code, and CYCLETYPE_TITLE_REIN holds the longer display title for the same
        /// cycle type.
        /// </summary>
        public static readonly string CYCLETYPE_REIN = "REIN";
        /// <summary>
        /// FULL shows as "RENEWAL", so the code and the title differ in text for both cycle types.
        /// </summary>
        public static readonly string CYCLETYPE_TITLE_FULL = "RENEWAL";
        public static readonly string CYCLETYPE_TITLE_REIN = "REINSTATEMENT";

        // ---------
        // plan step status
        // ---------
        public static readonly string PLAN_STATUS_INPROGRESS = "IN PROGRESS";
        /// <summary>
        /// Uses an underscore, while PLAN_STATUS_INPROGRESS uses a space ("IN PROGRESS"); a
        /// comparison must match each spelling exactly.
        /// </summary>
        public static readonly string PLAN_STATUS_CONFIRMED_COMPLETE = "CONFIRMED_COMPLETE"; // Brought forward from Reflect
        /// <summary>
        /// Equal in text to PLAN_STEP_STATUS_COMPLETE and GOAL_STATUS_COMPLETE, so these compare
        /// equal across the plan, step and goal families.
        /// </summary>
        public static readonly string PLAN_STATUS_COMPLETE = "COMPLETE"; // Brought forward from Reflect & Declaration user registration
        public static readonly string PLAN_STATUS_INCOMPLETE = "INCOMPLETE"; // Brought forward from Reflect
        public static readonly string PLAN_STATUS_OVERDUE = "OVERDUE"; // Brought forward from Reflect
        public static readonly string PLAN_STATUS_EXEMPT = "EXEMPT"; // Brought forward from Reflect

        /// <summary>
        /// Step statuses are a three-value subset of the plan statuses above, with the same
        /// spellings.
        /// </summary>
        public static readonly string PLAN_STEP_STATUS_INCOMPLETE = "INCOMPLETE";
        public static readonly string PLAN_STEP_STATUS_COMPLETE = "COMPLETE";
        public static readonly string PLAN_STEP_STATUS_EXEMPT = "EXEMPT";

        // ---------
        // goals
        // ---------
        public static readonly string GOAL_STATUS_INPROGRESS = "IN PROGRESS";
        /// <summary>
        /// Goal statuses share their text with the plan statuses: "IN PROGRESS", "COMPLETE" and
        /// "INCOMPLETE".
        /// </summary>
        public static readonly string GOAL_STATUS_COMPLETE = "COMPLETE";
        public static readonly string GOAL_STATUS_INCOMPLETE = "INCOMPLETE";

        /// <summary>
        /// The motivation placeholder, like the activity one below, is "Select One".
        /// </summary>
        public static readonly string GOAL_MOTIVATION_TYPE_OTHER = "Other";
        /// <summary>
        /// Identical to GOAL_ACTIVITY_TYPE_SELECTION_DEFAULT, so a string check against either one
        /// matches both.
        /// </summary>
        public static readonly string GOAL_MOTIVATION_TYPE_SELECTION_DEFAULT = "Select One";

        public static readonly string GOAL_ACTIVITY_TYPE_SELECTION_DEFAULT = "Select One";

        /// <summary>
        /// Yes and No display values, both capitalized exactly as shown.
        /// </summary>
        public static readonly string GOAL_ISUSEASEXAMPLE_YES = "Yes";
        public static readonly string GOAL_ISUSEASEXAMPLE_NO = "No";

        // ---------
        // labels
        // ---------
        public static readonly string LABEL_USERNAME = "Username:";
        /// <summary>
        /// Login labels all end in a colon, like LABEL_USERNAME.
        /// </summary>
        public static readonly string LABEL_PASSWORD = "Password:";
        public static readonly string LABEL_MEMBER_NUMBER = "Member Number:";

        /// <summary>
        /// Hour and goal labels, each ending in a colon.
        /// </summary>
        public static readonly string LABEL_DRAFT_HOURS = "Draft Hours:";
        public static readonly string LABEL_UPLOAD_HOURS = "Upload Hours:";
        public static readonly string LABEL_UPLOAD_GOALS = "Pending Upload Goal:";
        public static readonly string LABEL_DRAFT_GOALS = "Draft Learning Records in PDAP Mobile:";

        /// <summary>
        /// A single colon with no space, despite its name; the stats labels below append it
        /// directly.
        /// </summary>
        public static readonly string LABEL_COLON_SPACER = ":";
        /// <summary>
        /// For example "Submitted Hours" + ":" gives "Submitted Hours:"; replacing
        /// LABEL_COLON_SPACER changes every stats label at once, and they must stay after it.
        /// </summary>
        public static readonly string LABEL_STATS_SUBMITTED_RECORDS = "Submitted Learning Records" + LABEL_COLON_SPACER;
        public static readonly string LABEL_STATS_SUBMITTED_HOURS = "Submitted Hours" + LABEL_COLON_SPACER;
        public static readonly string LABEL_STATS_SUBMITTED_ACCREDITED_HOURS = "Submitted Accredited Hours" + LABEL_COLON_SPACER;

        /// <summary>
        /// The unsubmitted labels are built the same way, for instance "Unsubmitted Hours:".
        /// </summary>
        public static readonly string LABEL_STATS_NOT_SUBMITTED_RECORDS = "Unsubmitted Learning Records" + LABEL_COLON_SPACER;
        public static readonly string LABEL_STATS_NOT_SUBMITTED_HOURS = "Unsubmitted Hours" + LABEL_COLON_SPACER;
        public static readonly string LABEL_STATS_NOT_SUBMITTED_ACCREDITED_HOURS = "Unsubmitted Accredited Hours" + LABEL_COLON_SPACER;

        /// <summary>
        /// Has a trailing space, and the SATISFIED labels below have a leading space, so joining
        /// them with a word between leaves a single space on each side.
        /// </summary>
        public static readonly string LABEL_MINIMUM_REQUIREMENTS = "Minimum Requirements" + " ";
        /// <summary>
        /// With the leading space, "Minimum Requirements " + "X" + " Satisfied" reads "Minimum
        /// Requirements X Satisfied".
        /// </summary>
        public static readonly string LABEL_SATISFIED = " " + "Satisfied";
        /// <summary>
        /// Also begins with a space, like every one of the satisfied and not-satisfied labels.
        /// </summary>
        public static readonly string LABEL_SATISFIED_REIN_COMPLETE = " " + "Satisfied As Of Today. Please Contact The Registration Department To Complete The Reinstatement Process.";
        public static readonly string LABEL_SATISFIED_REIN_CONFIRMED_COMPLETE = " " + "Satisfied As Of Today. Confirmed Complete.";
        /// <summary>
        /// Writes NOT in capitals to set it apart from LABEL_SATISFIED, and has the same leading
        /// space.
        /// </summary>
        public static readonly string LABEL_NOT_SATISFIED = " " + "NOT Satisfied";

        public static readonly string LABEL_FOR_REINSTATEMENT = "For Reinstatement";

        public static readonly string LABEL_CYCLE_INFO_TITLE_SERVER = "Cycle Statistics";
        public static readonly string LABEL_INFO_TITLE_SERVER = "Learning Record(s) in PDAP Portal";
        public static readonly string LABEL_INFO_TITLE_DEVICE = "Learning Record(s) in PDAP Mobile";
        /// <summary>
        /// Two spaces, not an empty string, so a label showing it still has text in it.
        /// </summary>
        public static readonly string LABEL_BLANK = "  ";

        public static readonly string STATSCHART_MODEL_TITLE = "GROW";
        public static readonly string STATSCHART_MODEL_SUBTITLE = "Ongoing Professional Growth";

        // =============
        // colors
        // =============
        public static readonly Color raldevex_color_info50 = Color.FromHex("#3100ff"); // blue10
        /// <summary>
        /// Each step of this ramp mixes the base #3100ff 10% further toward white, with a fraction
        /// of (suffix−50)/50. For info55, 0x31=49 becomes 49+(255−49)×0.1≈70 (0x46), and 0x00
        /// becomes 0+255×0.1≈26 (0x1a).
        /// </summary>
        public static readonly Color raldevex_color_info55 = Color.FromHex("#461aff"); // blue15
        public static readonly Color raldevex_color_info60 = Color.FromHex("#5a33ff"); // blue20
        public static readonly Color raldevex_color_info65 = Color.FromHex("#6f4dff"); // blue25
        public static readonly Color raldevex_color_info70 = Color.FromHex("#8466ff"); // blue30
        public static readonly Color raldevex_color_info75 = Color.FromHex("#9880ff"); // blue35
        public static readonly Color raldevex_color_info80 = Color.FromHex("#ad99ff"); // blue40
        public static readonly Color raldevex_color_info85 = Color.FromHex("#c1b3ff"); // blue45
        public static readonly Color raldevex_color_info90 = Color.FromHex("#d6ccff"); // blue50
        /// <summary>
        /// Falls between the ramp's steps at fraction 0.88: 49+206×0.88≈230 (0xe6) and 255×0.88≈224
        /// (0xe0). Its trailing comment differs from its neighbors'.
        /// </summary>
        public static readonly Color raldevex_color_info94 = Color.FromHex("#e6e0ff");
        public static readonly Color raldevex_color_info95 = Color.FromHex("#eae5ff"); // blue55
        /// <summary>
        /// The alias most fields use for info; it points at info94 (#e6e0ff), not at a numbered
        /// step of five.
        /// </summary>
        public static readonly Color raldevex_color_info = raldevex_color_info94;

        /// <summary>
        /// Same mixing rule on the base #fcfc03: warning95 comes out as 252+3×0.9≈255 (ff) and
        /// 3+252×0.9≈230 (e6), giving #ffffe6.
        /// </summary>
        public static readonly Color raldevex_color_warning50 = Color.FromHex("#fcfc03"); // yellow10
        public static readonly Color raldevex_color_warning55 = Color.FromHex("#fdfd1c"); // yellow15
        public static readonly Color raldevex_color_warning60 = Color.FromHex("#fdfd35"); // yellow20
        public static readonly Color raldevex_color_warning65 = Color.FromHex("#fdfd4e"); // yellow25
        public static readonly Color raldevex_color_warning70 = Color.FromHex("#fdfd68"); // yellow30
        public static readonly Color raldevex_color_warning75 = Color.FromHex("#fefe81"); // yellow35
        public static readonly Color raldevex_color_warning80 = Color.FromHex("#fefe9a"); // yellow40
        public static readonly Color raldevex_color_warning85 = Color.FromHex("#fefeb3"); // yellow45
        public static readonly Color raldevex_color_warning90 = Color.FromHex("#fefecd"); // yellow50
        public static readonly Color raldevex_color_warning95 = Color.FromHex("#ffffe6"); // yellow55
        /// <summary>
        /// The alias takes the palest step, warning95.
        /// </summary>
        public static readonly Color raldevex_color_warning = raldevex_color_warning95;

        /// <summary>
        /// The red ramp from the base #fc0303 follows the same rule; error70 at fraction 0.4 gives
        /// 3+252×0.4≈104 (0x68), or #fd6868.
        /// </summary>
        public static readonly Color raldevex_color_error50 = Color.FromHex("#fc0303"); // red10
        public static readonly Color raldevex_color_error55 = Color.FromHex("#fd1c1c"); // red15
        public static readonly Color raldevex_color_error60 = Color.FromHex("#fd3535"); // red20
        public static readonly Color raldevex_color_error65 = Color.FromHex("#fd4e4e"); // red25
        public static readonly Color raldevex_color_error70 = Color.FromHex("#fd6868"); // red30
        public static readonly Color raldevex_color_error75 = Color.FromHex("#fe8181"); // red35
        public static readonly Color raldevex_color_error80 = Color.FromHex("#fe9a9a"); // red40
        public static readonly Color raldevex_color_error85 = Color.FromHex("#feb3b3"); // red45
        public static readonly Color raldevex_color_error90 = Color.FromHex("#fecdcd"); // red50
        public static readonly Color raldevex_color_error95 = Color.FromHex("#ffe6e6"); // red55
        /// <summary>
        /// The alias takes the palest red, error95.
        /// </summary>
        public static readonly Color raldevex_color_error = raldevex_color_error95;

        /// <summary>
        /// The green ramp from the base #05fa89 follows the same rule; success89 at fraction 0.78
        /// gives 5+250×0.78=200 (c8), 250+5×0.78≈254 (fe) and 137+118×0.78≈229 (e5).
        /// </summary>
        public static readonly Color raldevex_color_success50 = Color.FromHex("#05fa89"); // green10
        public static readonly Color raldevex_color_success55 = Color.FromHex("#1efb94"); // green10-55
        public static readonly Color raldevex_color_success60 = Color.FromHex("#37fba0"); // green15
        public static readonly Color raldevex_color_success65 = Color.FromHex("#50fcac"); // green20
        public static readonly Color raldevex_color_success70 = Color.FromHex("#69fcb8"); // green25
        public static readonly Color raldevex_color_success75 = Color.FromHex("#82fdc4"); // green30
        public static readonly Color raldevex_color_success80 = Color.FromHex("#9bfdd0"); // green35
        public static readonly Color raldevex_color_success85 = Color.FromHex("#b4fedb"); // green40
        public static readonly Color raldevex_color_success89 = Color.FromHex("#c8fee5");
        public static readonly Color raldevex_color_success90 = Color.FromHex("#cdfee7"); // green45
        public static readonly Color raldevex_color_success95 = Color.FromHex("#e6fff3"); // green50
        /// <summary>
        /// The alias takes success89, an off-ramp step, and not success90 or success95.
        /// </summary>
        public static readonly Color raldevex_color_success = raldevex_color_success89;

        /// <summary>
        /// Arguments are hue, saturation, luminosity and alpha, each from 0 to 1; luminosity 0
        /// gives black whatever the hue.
        /// </summary>
        public static readonly Color raldevex_color_black = Color.FromHsla(0.00, 0.00, 0.00, 1.00); // BLACK
        /// <summary>
        /// Luminosity 1 gives white in HSL whatever the hue and saturation, so the 1.00 values in
        /// those two places change nothing.
        /// </summary>
        public static readonly Color raldevex_color_white = Color.FromHsla(1.00, 1.00, 1.00, 1.00); // WHITE
        /// <summary>
        /// Saturation 0 makes the hue irrelevant, so each grey comes from luminosity alone; grey50
        /// gives channels of about 0.5×255≈128.
        /// </summary>
        public static readonly Color raldevex_color_grey05 = Color.FromHsla(0.00, 0.00, 0.05, 1.00); // grey05
        public static readonly Color raldevex_color_grey10 = Color.FromHsla(0.00, 0.00, 0.10, 1.00); // grey10
        public static readonly Color raldevex_color_grey15 = Color.FromHsla(0.00, 0.00, 0.15, 1.00); // grey15
        public static readonly Color raldevex_color_grey20 = Color.FromHsla(0.00, 0.00, 0.20, 1.00); // grey20
        public static readonly Color raldevex_color_grey25 = Color.FromHsla(0.00, 0.00, 0.25, 1.00); // grey25
        public static readonly Color raldevex_color_grey30 = Color.FromHsla(0.00, 0.00, 0.30, 1.00); // grey30
        public static readonly Color raldevex_color_grey35 = Color.FromHsla(0.00, 0.00, 0.35, 1.00); // grey35
        public static readonly Color raldevex_color_grey40 = Color.FromHsla(0.00, 0.00, 0.40, 1.00); // grey40
        public static readonly Color raldevex_color_grey45 = Color.FromHsla(0.00, 0.00, 0.45, 1.00); // grey45
        public static readonly Color raldevex_color_grey50 = Color.FromHsla(0.00, 0.00, 0.50, 1.00); // grey50
        public static readonly Color raldevex_color_grey55 = Color.FromHsla(0.00, 0.00, 0.55, 1.00); // grey55
        public static readonly Color raldevex_color_grey60 = Color.FromHsla(0.00, 0.00, 0.60, 1.00); // grey60
        public static readonly Color raldevex_color_grey65 = Color.FromHsla(0.00, 0.00, 0.65, 1.00); // grey65
        public static readonly Color raldevex_color_grey70 = Color.FromHsla(0.00, 0.00, 0.70, 1.00); // grey70
        public static readonly Color raldevex_color_grey75 = Color.FromHsla(0.00, 0.00, 0.75, 1.00); // grey75
        public static readonly Color raldevex_color_grey80 = Color.FromHsla(0.00, 0.00, 0.80, 1.00); // grey80
        public static readonly Color raldevex_color_grey85 = Color.FromHsla(0.00, 0.00, 0.85, 1.00); // grey85
        public static readonly Color raldevex_color_grey90 = Color.FromHsla(0.00, 0.00, 0.90, 1.00); // grey90
        /// <summary>
        /// Past grey90 the steps shrink from 0.05 to 0.01 in luminosity, for near-white tints.
        /// </summary>
        public static readonly Color raldevex_color_grey91 = Color.FromHsla(0.00, 0.00, 0.91, 1.00); // grey91
        public static readonly Color raldevex_color_grey92 = Color.FromHsla(0.00, 0.00, 0.92, 1.00); // grey92
        public static readonly Color raldevex_color_grey93 = Color.FromHsla(0.00, 0.00, 0.93, 1.00); // grey93
        public static readonly Color raldevex_color_grey94 = Color.FromHsla(0.00, 0.00, 0.94, 1.00); // grey94
        public static readonly Color raldevex_color_grey95 = Color.FromHsla(0.00, 0.00, 0.95, 1.00); // grey95
        public static readonly Color raldevex_color_grey96 = Color.FromHsla(0.00, 0.00, 0.96, 1.00); // grey96
        public static readonly Color raldevex_color_grey97 = Color.FromHsla(0.00, 0.00, 0.97, 1.00); // grey97
        public static readonly Color raldevex_color_grey98 = Color.FromHsla(0.00, 0.00, 0.98, 1.00); // grey98
        public static readonly Color raldevex_color_grey99 = Color.FromHsla(0.00, 0.00, 0.99, 1.00); // grey99

        /// <summary>
        /// Below 50 this ramp scales the base #0051ff toward black by the fraction suffix/50:
        /// blue25 gives 0x51×0.5≈40 (0x28) and 0xff×0.5≈128 (0x80), or #002880.
        /// </summary>
        public static readonly Color raldevex_color_accent_blue05 = Color.FromHex("#00081a");
        public static readonly Color raldevex_color_accent_blue10 = Color.FromHex("#001033");
        public static readonly Color raldevex_color_accent_blue15 = Color.FromHex("#00184d");
        public static readonly Color raldevex_color_accent_blue20 = Color.FromHex("#002066");
        public static readonly Color raldevex_color_accent_blue25 = Color.FromHex("#002880");
        public static readonly Color raldevex_color_accent_blue30 = Color.FromHex("#003099");
        public static readonly Color raldevex_color_accent_blue35 = Color.FromHex("#0039b3");
        public static readonly Color raldevex_color_accent_blue40 = Color.FromHex("#0041cc");
        public static readonly Color raldevex_color_accent_blue45 = Color.FromHex("#0049e6");
        public static readonly Color raldevex_color_accent_blue50 = Color.FromHex("#0051ff");
        /// <summary>
        /// Above 50 it mixes toward white as the info ramp does: blue55 gives 81+174×0.1≈98 (0x62),
        /// or #1a62ff.
        /// </summary>
        public static readonly Color raldevex_color_accent_blue55 = Color.FromHex("#1a62ff");
        public static readonly Color raldevex_color_accent_blue60 = Color.FromHex("#3374ff");
        public static readonly Color raldevex_color_accent_blue65 = Color.FromHex("#4d85ff");
        public static readonly Color raldevex_color_accent_blue70 = Color.FromHex("#6696ff");
        public static readonly Color raldevex_color_accent_blue75 = Color.FromHex("#80a8ff");
        public static readonly Color raldevex_color_accent_blue80 = Color.FromHex("#99b9ff");
        public static readonly Color raldevex_color_accent_blue85 = Color.FromHex("#b3cbff");
        public static readonly Color raldevex_color_accent_blue90 = Color.FromHex("#ccdcff");
        public static readonly Color raldevex_color_accent_blue95 = Color.FromHex("#e6eeff");
        /// <summary>
        /// Set by hex outside the ramp, between blue05 and blue10 in darkness.
        /// </summary>
        public static readonly Color raldevex_color_accent_text = Color.FromHex("#000E2C"); // blue10 (only #060580 does not change on hover)
        /// <summary>
        /// accent_blue and accent_blue_header hold equal values in separate fields, so changing one
        /// leaves the other, and the login and header backgrounds, as they are.
        /// </summary>
        public static readonly Color raldevex_color_accent_blue = Color.FromHex("#001E5F"); // blue20
        public static readonly Color raldevex_color_accent_blue_header = Color.FromHex("#001E5F"); // blue20

        /// <summary>
        /// The green accent ramp only lightens, from the base #00ff5e: green55 gives 94+161×0.1≈110
        /// (0x6e).
        /// </summary>
        public static readonly Color raldevex_color_accent_green50 = Color.FromHex("#00ff5e");
        public static readonly Color raldevex_color_accent_green55 = Color.FromHex("#1aff6e");
        public static readonly Color raldevex_color_accent_green60 = Color.FromHex("#33ff7e");
        public static readonly Color raldevex_color_accent_green65 = Color.FromHex("#4dff8e");
        public static readonly Color raldevex_color_accent_green70 = Color.FromHex("#66ff9e");
        public static readonly Color raldevex_color_accent_green75 = Color.FromHex("#80ffae");
        public static readonly Color raldevex_color_accent_green80 = Color.FromHex("#99ffbe");
        public static readonly Color raldevex_color_accent_green85 = Color.FromHex("#b3ffcf");
        public static readonly Color raldevex_color_accent_green90 = Color.FromHex("#ccffdf");
        public static readonly Color raldevex_color_accent_green95 = Color.FromHex("#e6ffef");
        public static readonly Color raldevex_color_accent_green_text = Color.FromHex("#007B2E"); // green10 (only #0c8c4D does not change on hover)
        /// <summary>
        /// Like the blue accents, the main green and its text color are set outside the ramp.
        /// </summary>
        public static readonly Color raldevex_color_accent_green = Color.FromHex("#00AE41"); // green15

        public static readonly Color raldevex_color_accent_grey_text = Color.FromHex("#8D9196"); // grey10 (only #efeff0 does not change on hover)
        /// <summary>
        /// A pair of greys that, like the blue and green accents, consists of a text shade and a
        /// main shade.
        /// </summary>
        public static readonly Color raldevex_color_accent_grey = Color.FromHex("#a2a5a9"); // grey15

        // ---------
        // login page
        // ---------
        public static readonly Color raldevex_bgcolor_login = raldevex_color_accent_blue;

        /// <summary>
        /// Three near-white greys, each a few steps apart on all three equal channels.
        /// </summary>
        public static readonly Color raldevex_color_lightgrey01 = Color.FromHex("#FCFCFC"); // (rgba(252, 252, 252, 1)
        public static readonly Color raldevex_color_lightgrey02 = Color.FromHex("#F9F9F9"); // (rgba(249, 249, 249, 1)
        public static readonly Color raldevex_color_lightgrey03 = Color.FromHex("#F8F8F8"); // (rgba(248, 248, 248, 1)

        // ---------
        // header page
        // ---------
        public static readonly Color raldevex_bgcolor_header = raldevex_color_accent_blue_header;
        /// <summary>
        /// White on the accent_blue_header background declared just above.
        /// </summary>
        public static readonly Color raldevex_color_header = raldevex_color_white;

        // ---------
        // icons 
        // ---------
        public static readonly Color raldevex_color_icon01 = raldevex_color_white;
        /// <summary>
        /// The only icon color given directly as hex; icon01 is an alias of white.
        /// </summary>
        public static readonly Color raldevex_color_icon02 = Color.FromHex("#1E96C1");

        // ---------
        // button 
        // ---------
        public static readonly Color raldevex_bgcolor_wrapper_upload = Color.FromHex("#E7E7E7"); // rgba(231, 231, 231, 1)

        // ---------
        // header text
        // ---------
        public static readonly Color raldevex_color_text = Color.FromHex("#6B6B6B");

        // ---------
        // button background
        // ---------
        public static readonly Color raldevex_bgcolor_button = Color.FromHex("#008EC0"); // rgba(0, 142, 192, 1)

        // ---------
        // entry background
        // ---------
        public static readonly Color raldevex_bgcolor_input = raldevex_color_white;


        // =============
        // images files
        // =============
        // icons
        public static readonly string imgfile_poweredbybridara = "PoweredByBridara.png";
        /// <summary>
        /// Image file names; the icon set below follows a pattern of "ic_" + name + "_white.png",
        /// apart from the red times icon.
        /// </summary>
        public static readonly string imgfile_login_logo = "SOLDEVEX_Login_Logo.png";
        public static readonly string imgfile_icon_logo_white = "a_ic_topbar.png";
        public static readonly string imgfile_icon_home_white = "ic_home_white.png";
        public static readonly string imgfile_icon_logout_white = "ic_sign_out_white.png";
        public static readonly string imgfile_icon_login_white = "ic_sign_in_white.png";
        public static readonly string imgfile_icon_external_link_white = "ic_external_link_square_white.png";
        public static readonly string imgfile_icon_spinner_white = "ic_spinner_white.png";
        public static readonly string imgfile_icon_cog_white = "ic_cog_white.png";
        public static readonly string imgfile_icon_ellipsis_v_white = "ic_ellipsis_v_white.png";
        public static readonly string imgfile_icon_bars_white = "ic_bars_white.png";
        public static readonly string imgfile_icon_list_white = "ic_list_white.png";
        public static readonly string imgfile_icon_account_white = "ic_user_white.png";
        /// <summary>
        /// An alias that reuses the list icon's file name. It must stay below
        /// imgfile_icon_list_white, or it would read null when the class initializes.
        /// </summary>
        public static readonly string imgfile_icon_drafts_white = raldevex_settings.imgfile_icon_list_white;
        public static readonly string imgfile_icon_plus_white = "ic_plus_square_white.png";
        /// <summary>
        /// The add icon reuses the plus icon, and the same ordering rule applies.
        /// </summary>
        public static readonly string imgfile_icon_add_white = raldevex_settings.imgfile_icon_plus_white;
        public static readonly string imgfile_icon_edit_white = "ic_pencil_square_o_white.png";
        public static readonly string imgfile_icon_times_red = "ic_times_red.png";
        public static readonly string imgfile_icon_times_white = "ic_times_white.png";
        public static readonly string imgfile_icon_trash_white = "ic_trash_white.png";
        /// <summary>
        /// The delete icon reuses the trash icon; renaming the trash file changes both.
        /// </summary>
        public static readonly string imgfile_icon_delete_white = raldevex_settings.imgfile_icon_trash_white;
        public static readonly string imgfile_icon_undo_white = "ic_undo_white.png";

        /// <summary>
        /// Save, cancel and upload icons; cancel uses the ban image.
        /// </summary>
        public static readonly string imgfile_icon_save_white = "ic_save_white.png";
        public static readonly string imgfile_icon_cancel_white = "ic_ban_white.png";
        public static readonly string imgfile_icon_upload_white = "ic_upload_white.png";

        /// <summary>
        /// Camera and file icons; the "_o" files are the outline forms of their plain counterparts.
        /// </summary>
        public static readonly string imgfile_icon_take_photo_white = "ic_camera_white.png";
        public static readonly string imgfile_icon_file_image_white = "ic_file_photo_o_white.png";
        public static readonly string imgfile_icon_file_text_outline_white = "ic_file_text_o_white.png";
        public static readonly string imgfile_icon_file_white = "ic_file_white.png";
        public static readonly string imgfile_icon_file_outline_white = "ic_file_o_white.png";

        /// <summary>
        /// Plain and square checkmark icons.
        /// </summary>
        public static readonly string imgfile_icon_checkmark_white = "ic_check_white.png";
        public static readonly string imgfile_icon_checkmark_square_white = "ic_check_square_white.png";

        /// <summary>
        /// One chevron icon for each direction.
        /// </summary>
        public static readonly string imgfile_icon_chevron_down_white = "ic_chevron_down_white.png";
        public static readonly string imgfile_icon_chevron_left_white = "ic_chevron_left_white.png";
        public static readonly string imgfile_icon_chevron_right_white = "ic_chevron_right_white.png";
        public static readonly string imgfile_icon_chevron_up_white = "ic_chevron_up_white.png";

        // chart logos
        public static readonly string imgfile_grow_logo = "Grow_logo.png";

        // =============
        // toast
        // =============
        public static readonly int toast_timeout_sec = 3;

        // =============
        // grid
        // =============
        public static readonly int grid_rowspacing = 6;
        /// <summary>
        /// Grid column spacing is one unit less than row spacing (5 against 6), the same as the
        /// stats grid pair below.
        /// </summary>
        public static readonly int grid_columnspacing = 5;

        /// <summary>
        /// Stats grid values copy the general grid's numbers but are separate fields, and their
        /// padding is 0.
        /// </summary>
        public static readonly int grid_stats_rowspacing = 6;
        public static readonly int grid_stats_columnspacing = 5;
        public static readonly int grid_stats_padding = 0;

        /// <summary>
        /// Zero spacing under a name of its own.
        /// </summary>
        public static readonly int null_spacing = 0;
        /// <summary>
        /// Vertical stack values: padding 15 on every side and spacing 10. The _h_ set below uses 5
        /// for all four.
        /// </summary>
        public static readonly int stacklayout_padding = 15;
        public static readonly int stacklayout_padding_topbottom = 15;
        public static readonly int stacklayout_padding_leftright = 15;
        public static readonly int stacklayout_spacing = 10;
        public static readonly int stacklayout_h_padding = 5;
        public static readonly int stacklayout_h_padding_topbottom = 5;
        public static readonly int stacklayout_h_padding_leftright = 5;
        public static readonly int stacklayout_h_spacing = 5;

        /// <summary>
        /// Cell padding and spacing are read again by the goal, activity and pending cell fields
        /// below.
        /// </summary>
        public static readonly int cell_stacklayout_padding = 10;
        public static readonly int cell_stacklayout_spacing = 5;

        // =============
        // listview
        // =============
        public static readonly Color listview_color_seperator = Color.Transparent;
        /// <summary>
        /// List defaults; drafts and pending copy these, so these lines must stay above those ones.
        /// </summary>
        public static readonly int listview_minCount = 2;
        public static readonly int listview_rowHeight = 60;
        /// <summary>
        /// 60 × 2 = 120.
        /// </summary>
        public static readonly int listview_rowHeight_2x = listview_rowHeight * 2;
        /// <summary>
        /// False, with every row at the fixed listview_rowHeight of 60.
        /// </summary>
        public static readonly bool listview_hasUnevenRows = false;

        // =============
        // frame
        // =============
        public static readonly int frame_stats_padding = 10;

        /// <summary>
        /// frame_bgcolor and frame_bgcolor_info both take info95 (#eae5ff), while the highlight
        /// takes success95.
        /// </summary>
        public static readonly Color frame_bgcolor = raldevex_color_info95;
        public static readonly Color frame_bgcolor_info = raldevex_color_info95;
        public static readonly Color frame_bgcolor_highlight = raldevex_color_success95;
        public static readonly Color frame_outlinecolor = Color.Transparent;
        public static readonly bool frame_hasShadow = false;

        /// <summary>
        /// Inside a frame the stack padding is 10 and the spacing 5, with 10 between layouts.
        /// </summary>
        public static readonly int frame_stacklayout_padding = 10;
        public static readonly int frame_stacklayout_spacing = 5;
        public static readonly int frame_stacklayout_layout_spacing = 10;

        // =============
        // entry
        // =============
        public static readonly Color entry_color = raldevex_color_grey30;
        /// <summary>
        /// Dark grey text (luminosity 0.30) on white.
        /// </summary>
        public static readonly Color entry_bgcolor = raldevex_color_white;

        // =============
        // page
        // =============
        public static readonly NamedSize page_fontsize_named = NamedSize.Medium;
        /// <summary>
        /// NamedSize values, which the platform resolves to a size; the int sizes below are fixed
        /// numbers.
        /// </summary>
        public static readonly NamedSize page_fontsize_small_named = NamedSize.Small;
        public static readonly NamedSize page_header_fontsize_named = NamedSize.Large;

        /// <summary>
        /// Fixed sizes for superscript and small text, below the base size of 18.
        /// </summary>
        public static readonly int page_fontsize_superscript = 8;
        public static readonly int page_fontsize_10 = 10;
        public static readonly int page_fontsize_12 = 12;
        public static readonly int page_fontsize_14 = 14;
        /// <summary>
        /// Base size for the heading ramp below; changing it moves all six heading sizes with it.
        /// </summary>
        public static readonly int page_fontsize = 18;
        /// <summary>
        /// The headings step down by two: h1=30, h2=28, h3=26, h4=24, h5=22 and h6=20.
        /// </summary>
        public static readonly int page_h1_fontsize = page_fontsize + 12;
        public static readonly int page_h2_fontsize = page_fontsize + 10;
        public static readonly int page_h3_fontsize = page_fontsize + 8;
        public static readonly int page_h4_fontsize = page_fontsize + 6;
        public static readonly int page_h5_fontsize = page_fontsize + 4;
        public static readonly int page_h6_fontsize = page_fontsize + 2;
        public static readonly Color page_bgcolor = raldevex_color_white;
        /// <summary>
        /// Form pages use grey95, a shade off the white page background.
        /// </summary>
        public static readonly Color page_form_bgcolor = raldevex_color_grey95;
        public static readonly Color page_color = raldevex_color_grey20;
        /// <summary>
        /// Section titles take accent_blue (#001E5F), while info titles take black.
        /// </summary>
        public static readonly Color page_color_title = raldevex_color_accent_blue; // SECTION TITLES
        public static readonly Color page_color_infotitle = raldevex_color_black;

        /// <summary>
        /// The draft, complete and pending hours all use h6 (20) in grey25, as three separate
        /// fields.
        /// </summary>
        public static readonly int hours_draft_fontsize = page_h6_fontsize;
        public static readonly Color hours_draft_color = raldevex_color_grey25;

        public static readonly int hours_complete_fontsize = page_h6_fontsize;
        public static readonly Color hours_complete_color = raldevex_color_grey25;

        public static readonly int hours_pending_fontsize = page_h6_fontsize;
        public static readonly Color hours_pending_color = raldevex_color_grey25;

        // =============
        // buttons
        // =============
        public static readonly int buttons_minWidth = 50;
        /// <summary>
        /// 50 × 1 + 25 = 75, and the steps that follow are plain multiples: 100, 150, 200 and 250.
        /// </summary>
        public static readonly int buttons_minWidth1x = buttons_minWidth * 1 + 25;
        public static readonly int buttons_minWidth2x = buttons_minWidth * 2;
        public static readonly int buttons_minWidth3x = buttons_minWidth * 3;
        public static readonly int buttons_minWidth4x = buttons_minWidth * 4;
        public static readonly int buttons_minWidth5x = buttons_minWidth * 5;
        /// <summary>
        /// Disabled buttons use grey85; delete uses error70 (#fd6868).
        /// </summary>
        public static readonly int buttons_borderRadius = 4;
        public static readonly Color button_bgcolor_disabled = raldevex_color_grey85;
        public static readonly Color button_bgcolor_delete = raldevex_color_error70;

        // =============
        // tab
        // =============
        public static readonly double tab_height = 50; // Height of the TabbedPage in device-independent units (Height of the BottomNavigationView)
        /// <summary>
        /// The tab colors share values with the home icon background (grey85) and the page text
        /// (grey20).
        /// </summary>
        public static readonly Color tab_bgcolor = raldevex_color_grey85; // Color of the Tab region (the linear layout holding the bottom navigation tabs)
        public static readonly Color tab_color = raldevex_color_grey20; // Color bottom navigation text and icons
        public static readonly Color tab_color_title = raldevex_color_accent_blue; // Color bottom navigation text and icons

        /// <summary>
        /// Tab titles.
        /// </summary>
        public static readonly string tab_title_home = "Home";
        public static readonly string tab_title_act_add = "Add";
        public static readonly string tab_title_act_drafts = "Drafts";
        public static readonly string tab_title_account = "Account";

        // =============
        // home tab
        // =============
        public static readonly double home_icon_height = 50;
        public static readonly int home_icon_stacklayout_padding = 10;
        public static readonly Color home_icon_bgcolor = raldevex_color_grey85;
        /// <summary>
        /// Copies buttons_minWidth1x, which is 75.
        /// </summary>
        public static readonly int home_icon_minWidth = buttons_minWidth1x;
        public static readonly int home_stacklayout_spacing = 15;

        // =============
        // account tab
        // =============
        public static readonly int account_grid_column_width_seperator = 5;
        /// <summary>
        /// The account grid's row separators come in 10, 15 and 30.
        /// </summary>
        public static readonly int account_grid_row_height_seperator_small = 10;
        public static readonly int account_grid_row_height_seperator = 15;
        public static readonly int account_grid_row_height_seperator_large = 30;
        public static readonly int account_grid_row_height_website = 10;
        /// <summary>
        /// The largest gap on the account grid is the one after stats, at 50.
        /// </summary>
        public static readonly int account_grid_row_height_afterstats = 50;

        /// <summary>
        /// Names use h4 (24), the member number the base 18, and hours h6 (20).
        /// </summary>
        public static readonly int account_fontsize_names = page_h4_fontsize;
        public static readonly int account_fontsize_membernumber = page_fontsize;
        public static readonly int account_fontsize_hours = page_h6_fontsize;
        public static readonly Color account_bgcolor = raldevex_color_white;
        public static readonly Color account_color = raldevex_color_grey30;
        public static readonly Color account_color_names = raldevex_color_grey25;

        /// <summary>
        /// White on accent_blue, as for the drafts and pending action buttons.
        /// </summary>
        public static readonly Color account_bgcolor_signout = raldevex_color_accent_blue;
        public static readonly Color account_color_signout = raldevex_color_white;

        public static readonly int account_stacklayout_names_padding_left = 5;

        // =============
        // login page
        // =============
        public static readonly int login_stacklayout_spacing = 40;
        /// <summary>
        /// The title is 40, more than page_h1_fontsize at 30.
        /// </summary>
        public static readonly int login_fontsize_title = 40;

        /// <summary>
        /// Login grid row gaps, from top to bottom, run 15, 25, 20, 30 and 20.
        /// </summary>
        public static readonly int login_grid_row_height_afterlogo = 15;
        public static readonly int login_grid_row_height_afterentries = 25;
        public static readonly int login_grid_row_height_afterbutton = 20;
        public static readonly int login_grid_row_height_afterhelp = 30;
        public static readonly int login_grid_row_height_bridara = 20;

        /// <summary>
        /// The colors swap the login page's own: white behind, with the login background blue
        /// (#001E5F) in front.
        /// </summary>
        public static readonly Color login_bgcolor_signin = raldevex_color_white;
        /// <summary>
        /// Reads raldevex_bgcolor_login, which is declared earlier, so it has a value by the time
        /// this runs.
        /// </summary>
        public static readonly Color login_color_signin = raldevex_settings.raldevex_bgcolor_login;

        // =============
        // draft tab
        // =============
        public static readonly int drafts_listview_minCount = listview_minCount;
        /// <summary>
        /// Both drafts_rowHeight_min and drafts_rowHeight_2x come to 60 × 2 = 120, the first from
        /// listview_rowHeight and the second from drafts_rowHeight.
        /// </summary>
        public static readonly int drafts_rowHeight = listview_rowHeight;
        public static readonly int drafts_rowHeight_min = listview_rowHeight * 2;
        public static readonly int drafts_rowHeight_2x = drafts_rowHeight * 2;
        public static readonly bool drafts_hasUnevenRows = false;

        /// <summary>
        /// The draft action buttons are white on accent_blue.
        /// </summary>
        public static readonly Color drafts_bgcolor_actionbuttons = raldevex_color_accent_blue;
        public static readonly Color drafts_color_actionbuttons = raldevex_color_white;

        /// <summary>
        /// Copies frame_bgcolor (info95) when the class initializes; later changes to frame_bgcolor
        /// are not reflected here.
        /// </summary>
        public static readonly Color drafts_pendingFrame_bgcolor = frame_bgcolor;
        public static readonly Color drafts_pendingFrame_outlinecolor = Color.Transparent;
        /// <summary>
        /// Padding 3, less than the frame default of 10.
        /// </summary>
        public static readonly int drafts_pendingFrame_stacklayout_padding = 3;

        public static readonly bool drafts_pendingFrame_hasShadow = false;

        /// <summary>
        /// Goal cells are white on accent_blue.
        /// </summary>
        public static readonly Color goalcell_color = raldevex_color_white;
        public static readonly Color goalcell_bgcolor = raldevex_color_accent_blue;

        /// <summary>
        /// Goal cell spacing and padding copy the cell defaults of 10 and 5; the title uses h6
        /// (20).
        /// </summary>
        public static readonly int goalcell_stacklayout_padding_left = cell_stacklayout_padding;
        public static readonly int goalcell_stacklayout_spacing = cell_stacklayout_spacing;
        public static readonly int goalcell_title_fontsize = page_h6_fontsize;

        /// <summary>
        /// Activity cells repeat the goal cell values.
        /// </summary>
        public static readonly Color activitycell_color = raldevex_color_white;
        public static readonly Color activitycell_bgcolor = raldevex_color_accent_blue;

        public static readonly int activitycell_stacklayout_padding_left = cell_stacklayout_padding;
        public static readonly int activitycell_stacklayout_spacing = cell_stacklayout_spacing;
        public static readonly int activitycell_title_fontsize = page_h6_fontsize;

        // =============
        // pending tab
        // =============
        public static readonly int pending_listview_minCount = listview_minCount;
        /// <summary>
        /// Pending list values follow the listview defaults.
        /// </summary>
        public static readonly int pending_rowHeight = listview_rowHeight;
        /// <summary>
        /// Reads drafts_rowHeight and not pending_rowHeight; both are 60 now, giving 120, but only
        /// a change to drafts_rowHeight would move it.
        /// </summary>
        public static readonly int pending_rowHeight_2x = drafts_rowHeight * 2;
        public static readonly bool pending_hasUnevenRows = listview_hasUnevenRows;

        public static readonly Color pending_bgcolor_actionbuttons = raldevex_color_accent_blue;
        public static readonly Color pending_color_actionbuttons = raldevex_color_white;

        /// <summary>
        /// Pending activity cells use the same colors and sizes as activity cells.
        /// </summary>
        public static readonly Color pendingactivitycell_color = raldevex_color_white;
        public static readonly Color pendingactivitycell_bgcolor = raldevex_color_accent_blue;

        public static readonly int pendingactivitycell_stacklayout_padding_left = cell_stacklayout_padding;
        public static readonly int pendingactivitycell_stacklayout_spacing = cell_stacklayout_spacing;
        public static readonly int pendingactivitycell_title_fontsize = page_h6_fontsize;

        // =============
        // activity tab
        // =============
        public static readonly Color activity_color = raldevex_color_grey20;
        /// <summary>
        /// Activity text is grey20 on accent_blue.
        /// </summary>
        public static readonly Color activity_bgcolor = raldevex_color_accent_blue;

        public static readonly int activity_stacklayout_padding_left = 5;

        /// <summary>
        /// The action button row is inset 5 on the left and 10 at the top, with 10 between buttons.
        /// </summary>
        public static readonly int activity_stacklayout_actionbuttons_padding_left = 5;
        public static readonly int activity_stacklayout_actionbuttons_padding_top = 10;
        public static readonly int activity_stacklayout_actionbuttons_spacing = 10;
        public static readonly Color activity_bgcolor_actionbuttons = raldevex_color_accent_blue;
        public static readonly Color activity_color_actionbuttons = raldevex_color_white;

        /// <summary>
        /// Entries are black on blue95; disabled ones take grey85.
        /// </summary>
        public static readonly Color activity_entry_color = raldevex_color_black;
        public static readonly Color activity_entry_bgcolor = raldevex_color_accent_blue95;
        public static readonly Color activity_entry_disabled_bgcolor = raldevex_color_grey85;

        /// <summary>
        /// (18 × 10) + 10 = 190, so it scales with page_fontsize.
        /// </summary>
        public static readonly int activity_editor_height = (page_fontsize * 10) + 10;

        /// <summary>
        /// The activity type default is the string "1", not an int.
        /// </summary>
        public static readonly string activity_activitytype_value_default = "1";

        /// <summary>
        /// An hours range from 0 to 2000.
        /// </summary>
        public static readonly double activity_hours_min = 0;
        public static readonly double activity_hours_max = 2000;
        /// <summary>
        /// 24, well below activity_hours_max.
        /// </summary>
        public static readonly double activity_hours_ini_max = 24;

        // Calendar
        public static readonly int activity_startdate_minDate_month = 1;
        public static readonly int activity_startdate_minDate_day = 1;

        public static readonly int activity_startdate_maxDate_month = 12;
        public static readonly int activity_startdate_maxDate_day = 31;

        // Plan 
        public static readonly int GOALREQ_NUM_ACTIVITIES = 1;
        /// <summary>
        /// A quarter hour, above GOALACTIVITY_INVALID_HOURS of 0.
        /// </summary>
        public static readonly double GOALACTIVITY_MINHOURS = 0.25;
        /// <summary>
        /// Equal to activity_hours_min, so a value of 0 hours is at the minimum and also matches
        /// the invalid value.
        /// </summary>
        public static readonly double GOALACTIVITY_INVALID_HOURS = 0;

        // =============
        // files
        // =============
        public static readonly string filesframe_filename_prefix = app_filename + "_app_";
        /// <summary>
        /// The prefix is "PDAPMobile_app_" and the extension keeps its leading dot, so a name
        /// between them ends in ".jpg".
        /// </summary>
        public static readonly string filesframe_filename_dotExtension = ".jpg";

        public static readonly Color filesframe_bgcolor = raldevex_color_accent_blue95;
        public static readonly Color filesframe_color = raldevex_color_grey20;
        public static readonly Color filesframe_OutlineColor = Color.Transparent;

        public static readonly string filesframe_title = "Documentation (Required for accredited hours): ";

        public static readonly bool filesframe_hasUnevenRows = false;
        public static readonly bool filesframe_hasShadow = false;

        /// <summary>
        /// With a count of 0 the list height below comes out as 0 and the scroll size as 0.
        /// </summary>
        public static readonly int filesframe_listview_minCount = 0;
        public static readonly int filesframe_rowHeight = 80;
        public static readonly int filesframe_rowHeight_2x = filesframe_rowHeight * 2;
        /// <summary>
        /// n rows of 80 plus n−1 one-unit gaps when n&gt;0, so n=2 gives 161. The check keeps n=0
        /// at 0 rather than −1.
        /// </summary>
        public static readonly double filesframe_listview_height = (filesframe_listview_minCount > 0) ? (filesframe_listview_minCount * filesframe_rowHeight) + (filesframe_listview_minCount - 1) : 0; // prevent scrolling
        /// <summary>
        /// Equals the minimum count, which is 0.
        /// </summary>
        public static readonly int filesframe_listview_scrollsize = filesframe_listview_minCount;

        /// <summary>
        /// File cells are white on accent_blue.
        /// </summary>
        public static readonly Color filecell_color = raldevex_color_white;
        public static readonly Color filecell_bgcolor = raldevex_color_accent_blue;
        public static readonly Color filecell_color_actionbuttons = raldevex_color_white;

        public static readonly int filecell_stacklayout_padding_left = 5;
        public static readonly int filecell_stacklayout_spacing = 2;
        public static readonly int filecell_title_fontsize = page_fontsize;
        /// <summary>
        /// 80 − 20 = 60, leaving 20 of the row for other content.
        /// </summary>
        public static readonly int filecell_image_height = filesframe_rowHeight - 20;

        public static readonly Color fileimage_bgcolor_actionbuttons = raldevex_color_accent_blue;
        public static readonly Color fileimage_color_actionbuttons = raldevex_color_white;
        public static readonly Color fileimage_color = raldevex_color_grey25;

        // =============
        // goalactivity (from paf)
        // =============
        public static readonly string goalactivityframe_filename_prefix = app_filename + "_app_";
        /// <summary>
        /// Holds the same prefix and extension strings as the files frame, built separately from
        /// app_filename.
        /// </summary>
        public static readonly string goalactivityframe_filename_dotExtension = ".jpg";

        public static readonly Color goalactivityframe_bgcolor = raldevex_color_accent_blue95;
        public static readonly Color goalactivityframe_color = raldevex_color_grey20;
        public static readonly Color goalactivityframe_OutlineColor = Color.Transparent;

        public static readonly string goalactivityframe_title = "Activities: ";
        /// <summary>
        /// "Nonccredited" is spelled this way in the field name; its text reads "Non-Accredited".
        /// </summary>
        public static readonly string goalactivityframe_title_hoursAccredited = "Total Accredited Hours: ";
        public static readonly string goalactivityframe_title_hoursNonccredited = "Total Non-Accredited Hours: ";

        public static readonly bool goalactivityframe_hasUnevenRows = false;
        public static readonly bool goalactivityframe_hasShadow = false;

        /// <summary>
        /// Count 0, so the height and scroll size below are 0, by the same formula as the files
        /// frame.
        /// </summary>
        public static readonly int goalactivityframe_listview_minCount = 0;
        public static readonly int goalactivityframe_rowHeight = 80;
        public static readonly int goalactivityframe_rowHeight_2x = goalactivityframe_rowHeight * 2;
        /// <summary>
        /// With 3 rows, for example, it would be 3 × 80 + 2 = 242.
        /// </summary>
        public static readonly double goalactivityframe_listview_height = (goalactivityframe_listview_minCount > 0) ? (goalactivityframe_listview_minCount * goalactivityframe_rowHeight) + (goalactivityframe_listview_minCount - 1) : 0; // prevent scrolling
        public static readonly int goalactivityframe_listview_scrollsize = goalactivityframe_listview_minCount;

        /// <summary>
        /// Goal activity cells are white on accent_blue.
        /// </summary>
        public static readonly Color goalactivitycell_color = raldevex_color_white;
        public static readonly Color goalactivitycell_bgcolor = raldevex_color_accent_blue;
        public static readonly Color goalactivitycell_color_actionbuttons = raldevex_color_white;

        public static readonly int goalactivitycell_stacklayout_padding_left = 5;
        public static readonly int goalactivitycell_stacklayout_spacing = 2;
        public static readonly int goalactivitycell_title_fontsize = page_fontsize;
        /// <summary>
        /// Reads filesframe_rowHeight, not goalactivityframe_rowHeight; both are 80, giving 60, but
        /// changing only the goal activity row height leaves this value where it is.
        /// </summary>
        public static readonly int goalactivitycell_image_height = filesframe_rowHeight - 20;

        // =============
        // sections
        // =============
        public static readonly Color sectiontitle_bgcolor = raldevex_color_accent_green;
        /// <summary>
        /// Black on the green accent (#00AE41).
        /// </summary>
        public static readonly Color sectiontitle_color_title = Color.Black;
        public static readonly Color sectiontitle_OutlineColor = Color.Transparent;

        /// <summary>
        /// Section title padding and spacing are both 10.
        /// </summary>
        public static readonly int sectiontitle_padding = 10;
        public static readonly int sectiontitle_spacing = 10;

        // =============
        // data entry
        // =============
        public static readonly DateTime datepickerMinDate = new DateTime(1900, 1, 1);
        /// <summary>
        /// Paired with datepickerMinDate on the line above; both have a midnight time part, so the
        /// last day is included only as a date value, without a time of day.
        /// </summary>
        public static readonly DateTime datepickerMaxDate = new DateTime(2100, 12, 31);
    }
}
