/*
 * Presents the signed-in employee's current cycle, draft and pending goals, and cached yearly
 * statistics as bindable properties for Xamarin.Forms pages. Data enters through reload(). It
 * takes the employee and cycle from raldevex_auth and loads goal lists from App.DatabaseGoal. It
 * also loads one RaldevexCacheYear row per statistic from App.DatabaseRaldevexCacheYear, keyed by
 * cycle year, cache key and member number. Each Cache_ setter parses its row's value and raises
 * change notifications. The Stats_ getters turn those values into display text, mapping negative
 * sentinels to status labels and rounding hours. Member-dependent getters reload a missing
 * employee or cycle on demand and return empty, zero, -1, MinValue or null results while
 * Cur_MemberNo is empty.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace CaltaVan
{
    // Controls how the Staticstics and Onboarding pages use
    // data as MVVM pattern.
    // Handles the viewbinding and the result when the user access
    // any view bindings on the view and this viewmodel
    public class Stats_ViewModel : RaldevexViewModelBase
    {
        // Stats required and submitted as RaldevexCacheYear items
        // to get todays' update besides selected cycle year
        private Employee cur_employee;
        /// <summary>
        /// Cycle last taken from raldevex_auth.CurrentCycle. It is normally written through the
        /// Cur_cycle setter, so a new reference raises notifications for Cur_cycle and each derived
        /// Cur_cycle_ property; clearall writes it directly.
        /// </summary>
        private EmpCycle cur_cycle;

        /// <summary>
        /// Draft goals of the current member. reload_drafts replaces the whole collection, and the
        /// Goals_draft_list setter keeps draftNumberGoal equal to its count.
        /// </summary>
        private ObservableCollection<Goal> goals_draft_list;
        /// <summary>
        /// Goals returned by GetItems_byMemberNo_sending, shown as pending. The Goals_sending_list
        /// setter keeps pendingNumberGoal in step with it.
        /// </summary>
        private ObservableCollection<Goal> goals_sending_list;
        /// <summary>
        /// Each decimal stats_ field holds the last parsed value of its paired cache row. Both the
        /// Cache_ setter and the Stats_ getter overwrite it from Cache_value, so it is a working
        /// copy, not a separate source. Assigning a null row does not clear it.
        /// </summary>
        private decimal stats_not_submitted_records;
        // caching today for calculation that gets updated
        private RaldevexCacheYear cache_stats_not_submitted_records;
        private decimal stats_not_submitted_hours;
        // caching today for calculation that gets updated
        private RaldevexCacheYear cache_stats_not_submitted_hours;
        private decimal stats_not_submitted_accredited_hours;
        // caching today for calculation that gets updated
        private RaldevexCacheYear cache_stats_not_submitted_accredited_hours;
        private decimal stats_submitted_records;
        // caching today for calculation that gets updated
        private RaldevexCacheYear cache_stats_submitted_records;
        private decimal stats_submitted_hours;
        // caching today for calculation that gets updated
        private RaldevexCacheYear cache_stats_submitted_hours;
        private decimal stats_submitted_accredited_hours;
        // caching today for calculation that gets updated
        private RaldevexCacheYear cache_stats_submitted_accredited_hours;
        private decimal stats_reqd_submitted_records;
        // caching today for calculation that gets updated
        private RaldevexCacheYear cache_stats_reqd_submitted_records;
        private decimal stats_reqd_submitted_hours;
        // caching today for calculation that gets updated
        private RaldevexCacheYear cache_stats_reqd_submitted_hours;
        private decimal stats_reqd_submitted_accredited_hours;
        // caching today for calculation that gets updated
        private RaldevexCacheYear cache_stats_reqd_submitted_accredited_hours;
        /// <summary>
        /// Parsed with Convert.ToBoolean from the reqSatisfied cache row. Stats_reqSatisfied
        /// reports false whenever no row is held, whatever this field still contains.
        /// </summary>
        private bool stats_reqSatisfied;
        // caching today for calculation that gets updated
        private RaldevexCacheYear cache_stats_reqSatisfied;

        // count number of Goal from the database for
        // Drafts and Pending Review that 
        // ObservableCollenction uses to collect Goal from the database
        // but only the current employee 
        private double draftNumberGoal;
        /// <summary>
        /// Both counts are stored as double and recomputed only in the list setters. Adding to or
        /// removing from a held collection in place leaves them unchanged, so replacing the list is
        /// what keeps them current.
        /// </summary>
        private double pendingNumberGoal;

        /// <summary>
        /// Starts at the settings default. reload_istoggled_tips overwrites it only when a stored
        /// cache row exists for the member.
        /// </summary>
        private bool isToggled_tips = raldevex_settings.DEFAULT_ISTOGGLED_TIPS;

        /// <summary>
        /// Construction loads nothing. Member data appears after reload(), or piecemeal as getters
        /// lazily pull the employee and cycle from raldevex_auth.
        /// </summary>
        public Stats_ViewModel()
        {
        }
        /// <summary>
        /// Resets every field straight to its default without using the property setters, so no
        /// change notification is raised. Bound views keep their old text until the properties are
        /// announced again, for example by a later reload(). Because cur_employee becomes null, the
        /// next member-dependent getter pulls raldevex_auth.CurrentEmployee again.
        /// </summary>
        public void clearall()
        {
            cur_employee = null;
            cur_cycle = null;

            // Nulling the lists here also skips the list setters, so the count fields are reset
            // separately below.
            goals_draft_list = null;
            goals_sending_list = null;
            stats_not_submitted_records = 0;
            cache_stats_not_submitted_records = null;
            stats_not_submitted_hours = 0;
            cache_stats_not_submitted_hours = null;
            stats_not_submitted_accredited_hours = 0;
            cache_stats_not_submitted_accredited_hours = null;
            stats_submitted_records = 0;
            cache_stats_submitted_records = null;
            stats_submitted_hours = 0;
            cache_stats_submitted_hours = null;
            stats_submitted_accredited_hours = 0;
            cache_stats_submitted_accredited_hours = null;
            stats_reqd_submitted_records = 0;
            cache_stats_reqd_submitted_records = null;
            stats_reqd_submitted_hours = 0;
            cache_stats_reqd_submitted_hours = null;
            stats_reqd_submitted_accredited_hours = 0;
            cache_stats_reqd_submitted_accredited_hours = null;
            stats_reqSatisfied = false;
            cache_stats_reqSatisfied = null;

            pendingNumberGoal = 0;
            draftNumberGoal = 0;
             
            // The tips toggle returns to the configured default, the same value the field starts
            // with at construction.
            isToggled_tips = raldevex_settings.DEFAULT_ISTOGGLED_TIPS;
        }

        /// <summary>
        /// Refreshes everything for whoever raldevex_auth now reports. The employee is read first
        /// because Cur_MemberNo gates each later step. When no member is signed in nothing else
        /// runs, so lists, cache rows and the tips flag keep whatever they held before.
        /// </summary>
        public void reload()
        {
            reload_currentEmployee();
            if (!string.IsNullOrEmpty(this.Cur_MemberNo))
            {
                // The cycle is loaded before the statistics because reload_stats_goals picks its
                // cache keys from the cycle year and cycle type.
                reload_cycle();
                // Goal lists do not depend on the cycle; they are filtered by member number only.
                reload_draftsAndPending();
                reload_stats_goals();

                // The tips flag comes last and reads the non-yearly RaldevexCache table, not
                // RaldevexCacheYear.
                reload_istoggled_tips();
            }
        }
        /// <summary>
        /// Writes the field directly. No change notification is raised here for Cur_MemberNo or the
        /// name properties, even when the signed-in employee changes.
        /// </summary>
        private void reload_currentEmployee()
        {
            // Takes whatever raldevex_auth holds now. It may be null when nobody is signed in, and
            // every member-based getter below then falls back to empty, -1, MinValue, null or
            // false.
            this.cur_employee = raldevex_auth.CurrentEmployee;
        }
        /// <summary>
        /// Assigns through the Cur_cycle setter. An unchanged reference returns early; a new one
        /// announces Cur_cycle and every derived Cur_cycle_ property. The Cur_cycle getter calls
        /// this on every read, not only when the field is null.
        /// </summary>
        public void reload_cycle()
        {
            this.Cur_cycle = raldevex_auth.CurrentCycle;
        }
        /// <summary>
        /// Replaces the draft list with a fresh ObservableCollection built from the database query
        /// for the current member number. The setter then recounts it and raises notifications.
        /// With no member, the old list is left in place. The employee and cycle guards let this
        /// run on its own, outside reload().
        /// </summary>
        public void reload_drafts()
        {
            if (this.cur_employee == null) { this.reload_currentEmployee(); }
            if (this.cur_cycle == null) { this.reload_cycle(); }
            if (!string.IsNullOrEmpty(this.Cur_MemberNo))
            {

                // The query takes only the member number, so drafts from any cycle of that member
                // are included if the database returns them.
                var DraftitemList = App.DatabaseGoal.GetItems_byMemberNo_draft(this.Cur_MemberNo);
                // Building a new collection rather than editing the held one is what runs the
                // setter, recounts, and raises events for both Goals_draft_list and
                // DraftNumberGoal.
                this.Goals_draft_list = new ObservableCollection<Goal>(DraftitemList);
            }
        }
        /// <summary>
        /// Same pattern as reload_drafts, for goals returned by the sending query. The result feeds
        /// Goals_sending_list and PendingNumberGoal.
        /// </summary>
        public void reload_pending()
        {
            if (this.cur_employee == null) { this.reload_currentEmployee(); }
            if (this.cur_cycle == null) { this.reload_cycle(); }
            if (!string.IsNullOrEmpty(this.Cur_MemberNo))
            {
                // Filtered by member number alone, like the draft query.
                var PendingitemList = App.DatabaseGoal.GetItems_byMemberNo_sending(this.Cur_MemberNo);
                this.Goals_sending_list = new ObservableCollection<Goal>(PendingitemList);
            }
        }
        /// <summary>
        /// Both callees repeat the same guards, so the checks here only decide whether either one
        /// runs. Drafts load before pending goals, but neither depends on the other.
        /// </summary>
        public void reload_draftsAndPending()
        {
            if (this.cur_employee == null) { this.reload_currentEmployee(); }
            if (this.cur_cycle == null) { this.reload_cycle(); }
            if (!string.IsNullOrEmpty(this.Cur_MemberNo))
            {
                this.reload_drafts();
                this.reload_pending();
            }
        }
        /// <summary>
        /// Loads the ten cached statistic rows for the member's current cycle year, choosing the
        /// full-cycle or reinstatement key set by cycle type. Each assignment goes through a Cache_
        /// setter that parses the row and announces the matching Stats_ text. Nothing is loaded,
        /// and earlier rows stay, when there is no member, no cycle, a year below
        /// MOBILE_PLAN_MIN_YEAR, or an empty cycle type.
        /// </summary>
        public void reload_stats_goals()
        {
            if (this.cur_employee == null) { this.reload_currentEmployee(); }
            if (this.cur_cycle == null) { this.reload_cycle(); }
            // Cur_cycle_Year already returns -1 for another member's cycle or a year below the
            // minimum. If the minimum were 2020, a 2018 cycle would read as -1 and fail here.
            // Reading Cur_cycle also re-reads the cycle from raldevex_auth.
            if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.Cur_cycle != null && this.Cur_cycle_Year >= raldevex_settings.MOBILE_PLAN_MIN_YEAR && !string.IsNullOrEmpty(this.Cur_cycle_CycleType))
            {
                // reinstatement uses different stats as compared to full-cycle
                if (this.Cur_cycle_CycleType == raldevex_settings.CYCLETYPE_FULL)
                {
                    // Every row is fetched with the same year and member number; only the key
                    // differs. A null result leaves that property null and its Stats_ text empty.
                    this.Cache_stats_not_submitted_records = App.DatabaseRaldevexCacheYear.GetItem_byYearCachkeyMemberNo(this.Cur_cycle_Year, raldevex_settings.CACHE_STATS_FULL_NOT_SUBMITTED_RECORDS_KEY, this.Cur_MemberNo);
                    this.Cache_stats_not_submitted_hours = App.DatabaseRaldevexCacheYear.GetItem_byYearCachkeyMemberNo(this.Cur_cycle_Year, raldevex_settings.CACHE_STATS_FULL_NOT_SUBMITTED_HOURS_KEY, this.Cur_MemberNo);
                    this.Cache_stats_not_submitted_accredited_hours = App.DatabaseRaldevexCacheYear.GetItem_byYearCachkeyMemberNo(this.Cur_cycle_Year, raldevex_settings.CACHE_STATS_FULL_NOT_SUBMITTED_ACCREDITED_HOURS_KEY, this.Cur_MemberNo);
                    this.Cache_stats_submitted_records = App.DatabaseRaldevexCacheYear.GetItem_byYearCachkeyMemberNo(this.Cur_cycle_Year, raldevex_settings.CACHE_STATS_FULL_SUBMITTED_RECORDS_KEY, this.Cur_MemberNo);
                    this.Cache_stats_submitted_hours = App.DatabaseRaldevexCacheYear.GetItem_byYearCachkeyMemberNo(this.Cur_cycle_Year, raldevex_settings.CACHE_STATS_FULL_SUBMITTED_HOURS_KEY, this.Cur_MemberNo);
                    this.Cache_stats_submitted_accredited_hours = App.DatabaseRaldevexCacheYear.GetItem_byYearCachkeyMemberNo(this.Cur_cycle_Year, raldevex_settings.CACHE_STATS_FULL_SUBMITTED_ACCREDITED_HOURS_KEY, this.Cur_MemberNo);
                    // The three reqd_ rows are the required minimums that the _and_reqd properties
                    // print beside the submitted values.
                    this.Cache_stats_reqd_submitted_records = App.DatabaseRaldevexCacheYear.GetItem_byYearCachkeyMemberNo(this.Cur_cycle_Year, raldevex_settings.CACHE_STATS_FULL_REQD_SUBMITTED_RECORDS_KEY, this.Cur_MemberNo);
                    this.Cache_stats_reqd_submitted_hours = App.DatabaseRaldevexCacheYear.GetItem_byYearCachkeyMemberNo(this.Cur_cycle_Year, raldevex_settings.CACHE_STATS_FULL_REQD_SUBMITTED_HOURS_KEY, this.Cur_MemberNo);
                    this.Cache_stats_reqd_submitted_accredited_hours = App.DatabaseRaldevexCacheYear.GetItem_byYearCachkeyMemberNo(this.Cur_cycle_Year, raldevex_settings.CACHE_STATS_FULL_REQD_SUBMITTED_ACCREDITED_HOURS_KEY, this.Cur_MemberNo);
                    // Read last. Its setter announces both Stats_reqSatisfied and the combined
                    // title.
                    this.Cache_stats_reqSatisfied = App.DatabaseRaldevexCacheYear.GetItem_byYearCachkeyMemberNo(this.Cur_cycle_Year, raldevex_settings.CACHE_STATS_FULL_REQSATISFIED_KEY, this.Cur_MemberNo);
                } 
                else if (this.Cur_cycle_CycleType == raldevex_settings.CYCLETYPE_REIN)
                {
                    // Reinstatement cycle: the same ten properties are filled from the REIN key
                    // set, so the pages bind one set of property names for either cycle type. A
                    // cycle type that matches neither constant loads nothing.
                    this.Cache_stats_not_submitted_records = App.DatabaseRaldevexCacheYear.GetItem_byYearCachkeyMemberNo(this.Cur_cycle_Year, raldevex_settings.CACHE_STATS_REIN_NOT_SUBMITTED_RECORDS_KEY, this.Cur_MemberNo);
                    this.Cache_stats_not_submitted_hours = App.DatabaseRaldevexCacheYear.GetItem_byYearCachkeyMemberNo(this.Cur_cycle_Year, raldevex_settings.CACHE_STATS_REIN_NOT_SUBMITTED_HOURS_KEY, this.Cur_MemberNo);
                    this.Cache_stats_not_submitted_accredited_hours = App.DatabaseRaldevexCacheYear.GetItem_byYearCachkeyMemberNo(this.Cur_cycle_Year, raldevex_settings.CACHE_STATS_REIN_NOT_SUBMITTED_ACCREDITED_HOURS_KEY, this.Cur_MemberNo);
                    this.Cache_stats_submitted_records = App.DatabaseRaldevexCacheYear.GetItem_byYearCachkeyMemberNo(this.Cur_cycle_Year, raldevex_settings.CACHE_STATS_REIN_SUBMITTED_RECORDS_KEY, this.Cur_MemberNo);
                    this.Cache_stats_submitted_hours = App.DatabaseRaldevexCacheYear.GetItem_byYearCachkeyMemberNo(this.Cur_cycle_Year, raldevex_settings.CACHE_STATS_REIN_SUBMITTED_HOURS_KEY, this.Cur_MemberNo);
                    this.Cache_stats_submitted_accredited_hours = App.DatabaseRaldevexCacheYear.GetItem_byYearCachkeyMemberNo(this.Cur_cycle_Year, raldevex_settings.CACHE_STATS_REIN_SUBMITTED_ACCREDITED_HOURS_KEY, this.Cur_MemberNo);
                    this.Cache_stats_reqd_submitted_records = App.DatabaseRaldevexCacheYear.GetItem_byYearCachkeyMemberNo(this.Cur_cycle_Year, raldevex_settings.CACHE_STATS_REIN_REQD_SUBMITTED_RECORDS_KEY, this.Cur_MemberNo);
                    this.Cache_stats_reqd_submitted_hours = App.DatabaseRaldevexCacheYear.GetItem_byYearCachkeyMemberNo(this.Cur_cycle_Year, raldevex_settings.CACHE_STATS_REIN_REQD_SUBMITTED_HOURS_KEY, this.Cur_MemberNo);
                    this.Cache_stats_reqd_submitted_accredited_hours = App.DatabaseRaldevexCacheYear.GetItem_byYearCachkeyMemberNo(this.Cur_cycle_Year, raldevex_settings.CACHE_STATS_REIN_REQD_SUBMITTED_ACCREDITED_HOURS_KEY, this.Cur_MemberNo);
                    this.Cache_stats_reqSatisfied = App.DatabaseRaldevexCacheYear.GetItem_byYearCachkeyMemberNo(this.Cur_cycle_Year, raldevex_settings.CACHE_STATS_REIN_REQSATISFIED_KEY, this.Cur_MemberNo);
                }
            }
        }
        /// <summary>
        /// Reads the member's saved tips preference from RaldevexCache. Only the exact text of
        /// bool.TrueString, "True", turns tips on; any other stored text, including "true", turns
        /// them off. With no saved row, the current value is kept.
        /// </summary>
        public void reload_istoggled_tips()
        {
            if (this.cur_employee == null) { this.reload_currentEmployee(); }
            if (this.cur_cycle == null) { this.reload_cycle(); }
            if (!string.IsNullOrEmpty(this.Cur_MemberNo))
            {
                // Keyed by cache key and member number only. Unlike the statistics, this
                // preference is not tied to a cycle year.
                RaldevexCache raldevexCache = App.DatabaseRaldevexCache.GetItem_byCachkeyMemberNo(raldevex_settings.CACHE_ISTOGGLED_TIPS_KEY, this.Cur_MemberNo);
                if (raldevexCache != null)
                {
                    // Assigned through IsToggled_tips, so a change raises a notification and an
                    // equal value does nothing.
                    this.IsToggled_tips = (raldevexCache.Cache_value == bool.TrueString ? true : false);
                }
            }
        }

        //! Member Login
        public string Cur_MemberNo
        {
            // Employee member no
            get
            {
                // Returns an empty string, never null, when there is no employee or the number is
                // blank. The reload methods and the Stats_, list and tips properties test it with
                // IsNullOrEmpty, and reading it can pull a missing employee from raldevex_auth.
                if (this.cur_employee == null) { this.reload_currentEmployee(); }
                if (this.cur_employee != null && !string.IsNullOrEmpty(this.cur_employee.MemberNo))
                {
                    return this.cur_employee.MemberNo;
                }
                else { return string.Empty; }
            }
        }
        /// <summary>
        /// Lazily reloads a missing employee. Returns empty for a missing employee or a blank
        /// username.
        /// </summary>
        public string Cur_username
        {
            // Employee member username
            get
            {
                if (this.cur_employee == null) { this.reload_currentEmployee(); }
                if (this.cur_employee != null && !string.IsNullOrEmpty(this.cur_employee.username))
                {
                    return this.cur_employee.username;
                }
                else { return string.Empty; }
            }
        }
        /// <summary>
        /// Returns empty, never null, when the employee or its first name is missing.
        /// </summary>
        public string Cur_FirstName
        {
            // Employee member first name
            get
            {
                if (this.cur_employee == null) { this.reload_currentEmployee(); }
                if (this.cur_employee != null && !string.IsNullOrEmpty(this.cur_employee.FirstName))
                {
                    return this.cur_employee.FirstName;
                }
                else { return string.Empty; }
            }
        }
        /// <summary>
        /// Same fallback as the first name: empty when there is no employee or the last name is
        /// blank.
        /// </summary>
        public string Cur_LastName
        {
            // Employee member last name
            get
            {
                if (this.cur_employee == null) { this.reload_currentEmployee(); }
                if (this.cur_employee != null && !string.IsNullOrEmpty(this.cur_employee.LastName))
                {
                    return this.cur_employee.LastName;
                }
                else { return string.Empty; }
            }
        }
        /// <summary>
        /// Returns the raw category text unchanged, or empty when the employee or the category is
        /// missing.
        /// </summary>
        public string Cur_emp_category
        {
            // Employee member category
            get
            {
                if (this.cur_employee == null) { this.reload_currentEmployee(); }
                if (this.cur_employee != null && !string.IsNullOrEmpty(this.cur_employee.emp_category))
                {
                    return this.cur_employee.emp_category;
                }
                else { return string.Empty; }
            }
        }

        //! Cycle for Stats
        public EmpCycle Cur_cycle
        {
            // Unlike the other getters, this one re-reads raldevex_auth.CurrentCycle on every
            // access. If auth now holds a different cycle object, the read itself runs the setter
            // and raises notifications for all cycle-derived properties. The Cache_ getters and
            // reload_stats_goals read this property, so they refresh the cycle as a side effect.
            get
            {
                // Only the employee is loaded lazily here; the cycle is always reloaded on the
                // next line.
                if (this.cur_employee == null) { this.reload_currentEmployee(); }
                this.reload_cycle();
                if (this.cur_cycle != null)
                {
                    return this.cur_cycle;
                }
                else { return null; }
            }
            set
            {
                // A reference check, as in the other view models: the getters below reload a
                // missing cycle, so re-announcing the same (null) cycle would call them back forever.
                if (this.cur_cycle == value) { return; }
                // An exception thrown by a handler while these notifications are raised is caught
                // and discarded. Names after the one that threw are then not announced.
                try
                {
                    this.cur_cycle = value;
                    // Derived properties are announced by name because their getters read
                    // cur_cycle. Without these calls, bindings to dates, titles and visibility
                    // flags would keep showing the previous cycle.
                    OnPropertyChanged(nameof(this.Cur_cycle));
                    OnPropertyChanged(nameof(this.Cur_cycle_CycleType));
                    OnPropertyChanged(nameof(this.Cur_cycle_CycleType_title));
                    OnPropertyChanged(nameof(this.Cur_cycle_PlanStatus));
                    OnPropertyChanged(nameof(this.Cur_cycle_LR_StepStatus));
                    OnPropertyChanged(nameof(this.Cur_cycle_Year));
                    OnPropertyChanged(nameof(this.Cur_cycle_YearsOutOfPractice));
                    OnPropertyChanged(nameof(this.Cur_cycle_YearsOutOfPractice_IsVisible));
                    OnPropertyChanged(nameof(this.Cur_cycle_StartDate));
                    OnPropertyChanged(nameof(this.Cur_cycle_StartDate_title));
                    OnPropertyChanged(nameof(this.Cur_cycle_DeadlineDate));
                    OnPropertyChanged(nameof(this.Cur_cycle_DeadlineDate_title));
                    OnPropertyChanged(nameof(this.Cur_cycle_DeadlineDate_IsVisible));
                    OnPropertyChanged(nameof(this.Cur_cycle_OverdueDate));
                    OnPropertyChanged(nameof(this.Cur_cycle_OverdueDate_title));
                    OnPropertyChanged(nameof(this.Cur_cycle_ExtensionDate));
                    OnPropertyChanged(nameof(this.Cur_cycle_ExtensionDate_title));
                    OnPropertyChanged(nameof(this.Cur_cycle_ExtensionDate_IsVisible));

                }
                catch (System.Exception excep)
                {
                }
            }
        }
        /// <summary>
        /// Returns the cycle type only when the cycle belongs to the signed-in member, compared by
        /// member number with static string.Equals; otherwise it returns empty. reload_stats_goals,
        /// the type title and the reqSatisfied title all branch on this value.
        /// </summary>
        public string Cur_cycle_CycleType
        {
            get
            {
                if (this.cur_employee == null) { this.reload_currentEmployee(); }
                if (this.cur_cycle == null) { this.reload_cycle(); }
                if (this.cur_employee != null && this.cur_cycle != null && string.Equals(this.cur_employee.MemberNo, this.cur_cycle.MemberNo) && !string.IsNullOrEmpty(this.cur_cycle.CycleType))
                {
                    return this.cur_cycle.CycleType;
                }
                else { return string.Empty; }
            }
        }
        /// <summary>
        /// Maps the raw type to its display title. A type matching neither constant, or an empty
        /// one, gives an empty title.
        /// </summary>
        public string Cur_cycle_CycleType_title
        {
            get
            {
                if (this.cur_employee == null) { this.reload_currentEmployee(); }
                if (this.cur_cycle == null) { this.reload_cycle(); }
                // Calling Equals on the property is safe from null because Cur_cycle_CycleType
                // returns empty rather than null.
                if (this.Cur_cycle_CycleType.Equals(raldevex_settings.CYCLETYPE_FULL))
                {
                    return raldevex_settings.CYCLETYPE_TITLE_FULL;

                }
                else if (this.Cur_cycle_CycleType.Equals(raldevex_settings.CYCLETYPE_REIN))
                {
                    return raldevex_settings.CYCLETYPE_TITLE_REIN;
                }
                else { return string.Empty; }
            }
        }
        /// <summary>
        /// Lower-cased so that callers compare against lower-cased constants, as
        /// Stats_reqSatisfied_title does with the plan-status settings.
        /// </summary>
        public string Cur_cycle_PlanStatus
        {
            get
            {
                if (this.cur_employee == null) { this.reload_currentEmployee(); }
                if (this.cur_cycle == null) { this.reload_cycle(); }
                if (this.cur_employee != null && this.cur_cycle != null && string.Equals(this.cur_employee.MemberNo, this.cur_cycle.MemberNo) && !string.IsNullOrEmpty(this.cur_cycle.PlanStatus))
                {
                    return this.cur_cycle.PlanStatus.ToLower();
                }
                else { return string.Empty; }
            }
        }
        /// <summary>
        /// Lower-cased like the plan status. Empty when the cycle is missing, belongs to another
        /// member, or has no step status.
        /// </summary>
        public string Cur_cycle_LR_StepStatus
        {
            get
            {
                if (this.cur_employee == null) { this.reload_currentEmployee(); }
                if (this.cur_cycle == null) { this.reload_cycle(); }
                if (this.cur_employee != null && this.cur_cycle != null && string.Equals(this.cur_employee.MemberNo, this.cur_cycle.MemberNo) && !string.IsNullOrEmpty(this.cur_cycle.LR_StepStatus))
                {
                    return this.cur_cycle.LR_StepStatus.ToLower();
                }
                else { return string.Empty; }
            }
        }
        /// <summary>
        /// -1 means no usable cycle. It is returned for a missing cycle, another member's cycle, or
        /// a year below MOBILE_PLAN_MIN_YEAR. Every Cache_ getter and reload_stats_goals compare
        /// against that minimum, so such cycles show no statistics.
        /// </summary>
        public int Cur_cycle_Year
        {
            get
            {
                if (this.cur_employee == null) { this.reload_currentEmployee(); }
                if (this.cur_cycle == null) { this.reload_cycle(); }
                if (this.cur_employee != null && this.cur_cycle != null && string.Equals(this.cur_employee.MemberNo, this.cur_cycle.MemberNo) && this.cur_cycle.Year >= raldevex_settings.MOBILE_PLAN_MIN_YEAR)
                {
                    return this.cur_cycle.Year;
                }
                else { return -1; }
            }
        }
        /// <summary>
        /// Zero is a valid value here. Only a negative count, or no matching cycle, gives -1.
        /// </summary>
        public int Cur_cycle_YearsOutOfPractice
        {
            get
            {
                if (this.cur_employee == null) { this.reload_currentEmployee(); }
                if (this.cur_cycle == null) { this.reload_cycle(); }
                if (this.cur_employee != null && this.cur_cycle != null && string.Equals(this.cur_employee.MemberNo, this.cur_cycle.MemberNo) && this.cur_cycle.YearsOutOfPractice >= 0)
                {
                    return this.cur_cycle.YearsOutOfPractice;
                }
                else { return -1; }
            }
        }
        /// <summary>
        /// Uses exactly the condition of Cur_cycle_YearsOutOfPractice, so the field is shown
        /// whenever that property returns 0 or more, including 0.
        /// </summary>
        public bool Cur_cycle_YearsOutOfPractice_IsVisible
        {
            get
            {
                if (this.cur_employee == null) { this.reload_currentEmployee(); }
                if (this.cur_cycle == null) { this.reload_cycle(); }
                if (this.cur_employee != null && this.cur_cycle != null && string.Equals(this.cur_employee.MemberNo, this.cur_cycle.MemberNo) && this.cur_cycle.YearsOutOfPractice >= 0)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// DateTime.MinValue marks an unset date. A cycle whose start date equals MinValue is
        /// reported as unset, and the _title property turns that into empty text.
        /// </summary>
        public DateTime Cur_cycle_StartDate
        {
            get
            {
                if (this.cur_employee == null) { this.reload_currentEmployee(); }
                if (this.cur_cycle == null) { this.reload_cycle(); }
                if (this.cur_employee != null && this.cur_cycle != null && string.Equals(this.cur_employee.MemberNo, this.cur_cycle.MemberNo) && this.cur_cycle.StartDate > DateTime.MinValue)
                {
                    return this.cur_cycle.StartDate;
                }
                else { return DateTime.MinValue; }
            }
        }
        /// <summary>
        /// Formats with raldevex_datetime.longdatePattern. It reads Cur_cycle_StartDate twice, and
        /// each read rechecks ownership. Unlike its siblings it does not reload the employee
        /// itself, but Cur_cycle_StartDate does.
        /// </summary>
        public string Cur_cycle_StartDate_title
        {
            get
            {
                if (this.cur_cycle == null) { this.reload_cycle(); }
                if (this.Cur_cycle_StartDate > DateTime.MinValue)
                {
                    return this.Cur_cycle_StartDate.ToString(raldevex_datetime.longdatePattern);
                }
                else { return string.Empty; }
            }
        }
        /// <summary>
        /// Same ownership and MinValue rules as the start date. An unset deadline comes back as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime Cur_cycle_DeadlineDate
        {
            get
            {
                if (this.cur_employee == null) { this.reload_currentEmployee(); }
                if (this.cur_cycle == null) { this.reload_cycle(); }
                if (this.cur_employee != null && this.cur_cycle != null && string.Equals(this.cur_employee.MemberNo, this.cur_cycle.MemberNo) && this.cur_cycle.DeadlineDate > DateTime.MinValue)
                {
                    return this.cur_cycle.DeadlineDate;
                }
                else { return DateTime.MinValue; }
            }
        }
        /// <summary>
        /// Empty text for an unset deadline or a cycle of another member; otherwise the long-date
        /// form.
        /// </summary>
        public string Cur_cycle_DeadlineDate_title
        {
            get
            {
                if (this.cur_employee == null) { this.reload_currentEmployee(); }
                if (this.cur_cycle == null) { this.reload_cycle(); }
                if (this.Cur_cycle_DeadlineDate > DateTime.MinValue)
                {
                    return this.Cur_cycle_DeadlineDate.ToString(raldevex_datetime.longdatePattern);
                }
                else { return string.Empty; }
            }
        }
        /// <summary>
        /// Depends only on the cycle type, not on whether a deadline date is set. The deadline row
        /// is shown for full cycles and hidden for reinstatement or unrecognised types.
        /// </summary>
        public bool Cur_cycle_DeadlineDate_IsVisible
        {
            get
            {
                if (this.cur_employee == null) { this.reload_currentEmployee(); }
                if (this.cur_cycle == null) { this.reload_cycle(); }
                if (this.cur_employee != null && this.cur_cycle != null && string.Equals(this.cur_employee.MemberNo, this.cur_cycle.MemberNo) && this.cur_cycle.CycleType.Equals(raldevex_settings.CYCLETYPE_FULL))
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Same MinValue convention as the other cycle dates: MinValue when missing, unowned or
        /// unset.
        /// </summary>
        public DateTime Cur_cycle_OverdueDate
        {
            get
            {
                if (this.cur_employee == null) { this.reload_currentEmployee(); }
                if (this.cur_cycle == null) { this.reload_cycle(); }
                if (this.cur_employee != null && this.cur_cycle != null && string.Equals(this.cur_employee.MemberNo, this.cur_cycle.MemberNo) && this.cur_cycle.OverdueDate > DateTime.MinValue)
                {
                    return this.cur_cycle.OverdueDate;
                }
                else { return DateTime.MinValue; }
            }
        }
        /// <summary>
        /// Long-date text of the overdue date, or empty when Cur_cycle_OverdueDate is MinValue.
        /// </summary>
        public string Cur_cycle_OverdueDate_title
        {
            get
            {
                if (this.cur_employee == null) { this.reload_currentEmployee(); }
                if (this.cur_cycle == null) { this.reload_cycle(); }
                if (this.Cur_cycle_OverdueDate > DateTime.MinValue)
                {
                    return this.Cur_cycle_OverdueDate.ToString(raldevex_datetime.longdatePattern);
                }
                else { return string.Empty; }
            }
        }
        /// <summary>
        /// Returns the extension date only when it is set and the cycle is the member's own.
        /// </summary>
        public DateTime Cur_cycle_ExtensionDate
        {
            get
            {
                if (this.cur_employee == null) { this.reload_currentEmployee(); }
                if (this.cur_cycle == null) { this.reload_cycle(); }
                if (this.cur_employee != null && this.cur_cycle != null && string.Equals(this.cur_employee.MemberNo, this.cur_cycle.MemberNo) && this.cur_cycle.ExtensionDate > DateTime.MinValue)
                {
                    return this.cur_cycle.ExtensionDate;
                }
                else { return DateTime.MinValue; }
            }
        }
        /// <summary>
        /// Formats the extension date with the long-date pattern; empty when no extension is set.
        /// </summary>
        public string Cur_cycle_ExtensionDate_title
        {
            get
            {
                if (this.cur_employee == null) { this.reload_currentEmployee(); }
                if (this.cur_cycle == null) { this.reload_cycle(); }
                if (this.Cur_cycle_ExtensionDate > DateTime.MinValue)
                {
                    return this.Cur_cycle_ExtensionDate.ToString(raldevex_datetime.longdatePattern);
                }
                else { return string.Empty; }
            }
        }
        /// <summary>
        /// Shown only when an extension date is set, unlike the deadline, whose visibility follows
        /// the cycle type.
        /// </summary>
        public bool Cur_cycle_ExtensionDate_IsVisible
        {
            get
            {
                if (this.cur_employee == null) { this.reload_currentEmployee(); }
                if (this.cur_cycle == null) { this.reload_cycle(); }
                if (this.cur_employee != null && this.cur_cycle != null && string.Equals(this.cur_employee.MemberNo, this.cur_cycle.MemberNo) && this.cur_cycle.ExtensionDate > DateTime.MinValue)
                {
                    return true;
                }
                return false;
            }
        }

        //! Stats of Goals Completed
        public RaldevexCacheYear Cache_stats_reqSatisfied
        {
            // Returns the stored row only while a member, a cycle and a qualifying year exist.
            // Reading it therefore re-reads the cycle through Cur_cycle. The Stats_ getters use
            // the field directly and skip this year check.
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.Cur_cycle != null && Cur_cycle_Year >= raldevex_settings.MOBILE_PLAN_MIN_YEAR)
                {
                    return this.cache_stats_reqSatisfied;
                }
                else { return null; }
            }
            // Stores the row, then parses Cache_value with Convert.ToBoolean when a member and a
            // row exist. It announces both the flag and its title. Text that Convert.ToBoolean
            // cannot read makes it throw out of this setter.
            set
            {
                this.cache_stats_reqSatisfied = value;
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_reqSatisfied != null)
                {
                    var cachevalue = this.cache_stats_reqSatisfied.Cache_value;
                    this.stats_reqSatisfied = Convert.ToBoolean(cachevalue);
                }
                OnPropertyChanged(nameof(this.Stats_reqSatisfied));
                OnPropertyChanged(nameof(this.Stats_reqSatisfied_title));
            }
        }
        /// <summary>
        /// Parses the cached value again on every read and stores it, so the field always matches
        /// the row currently held. No row or no member gives false.
        /// </summary>
        public bool Stats_reqSatisfied
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_reqSatisfied != null)
                {
                    
                    var cachevalue = this.cache_stats_reqSatisfied.Cache_value;
                    this.stats_reqSatisfied = Convert.ToBoolean(cachevalue);
                    return this.stats_reqSatisfied;
                }
                return false;
            }
        }
        /// <summary>
        /// Builds LABEL_MINIMUM_REQUIREMENTS, then the reinstatement label, then the status label.
        /// Full cycles get only satisfied or not satisfied. Reinstatement cycles add
        /// LABEL_FOR_REINSTATEMENT, and a confirmed-complete or complete plan status replaces the
        /// status label with the matching reinstatement label. Confirmed-complete is checked first.
        /// </summary>
        public string Stats_reqSatisfied_title
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_reqSatisfied != null)
                {
                    var satisfied_title = string.Empty;
                    if (this.Stats_reqSatisfied)
                    {
                        satisfied_title = raldevex_settings.LABEL_SATISFIED;
                    }
                    else
                    {
                        satisfied_title = raldevex_settings.LABEL_NOT_SATISFIED;

                    }

                    var reinstatement_title = string.Empty;
                    // An empty cycle type passes this test but fails the REIN test below, so it
                    // keeps the plain satisfied or not-satisfied wording.
                    if (!this.Cur_cycle_CycleType.Equals(raldevex_settings.CYCLETYPE_FULL)){
                        if(this.Cur_cycle_CycleType.Equals(raldevex_settings.CYCLETYPE_REIN))
                        {
                            reinstatement_title = raldevex_settings.LABEL_FOR_REINSTATEMENT;
                            // Cur_cycle_PlanStatus is lower-cased, so the constant is lower-cased
                            // before comparing. Without that, a constant containing capitals would
                            // never match.
                            if (this.Cur_cycle_PlanStatus.Equals(raldevex_settings.PLAN_STATUS_CONFIRMED_COMPLETE.ToLower()))
                            {
                                satisfied_title = raldevex_settings.LABEL_SATISFIED_REIN_CONFIRMED_COMPLETE;
                            }
                            else if (this.Cur_cycle_PlanStatus.Equals(raldevex_settings.PLAN_STATUS_COMPLETE.ToLower()))
                            {
                                satisfied_title = raldevex_settings.LABEL_SATISFIED_REIN_COMPLETE;
                            }
                        }
                    }
                    // Plain concatenation, so any spacing or punctuation between the parts must
                    // already be in the label constants.
                    return raldevex_settings.LABEL_MINIMUM_REQUIREMENTS + reinstatement_title + satisfied_title;


                }
                else { return string.Empty; }
            }
        }
        /// <summary>
        /// Shows how old the cached row is, formatted from its CreateDate and wrapped in
        /// parentheses. If the formatter returned "5 min", the text would be "(5 min)". Empty with
        /// no member or no row.
        /// </summary>
        public string ElapsedTime_stats_reqSatisfied
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_reqSatisfied != null)
                {
                    var elapsed = App.Raldevex_Datetime.get_elapsedFormatted(this.cache_stats_reqSatisfied.CreateDate);
                    return "(" + elapsed + ")";
                }
                else { return string.Empty; }
            }
        }
        // number of goals that have not yet been submitted
        public RaldevexCacheYear Cache_stats_not_submitted_records
        {
            // Same gate as the other Cache_ getters: member, cycle, and a year at or above
            // MOBILE_PLAN_MIN_YEAR. Otherwise it returns null.
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.Cur_cycle != null && Cur_cycle_Year >= raldevex_settings.MOBILE_PLAN_MIN_YEAR)
                {
                    return this.cache_stats_not_submitted_records;
                }
                else { return null; }
            }
            // Parses the row into the decimal field and announces Stats_not_submitted_records. A
            // null row leaves the old number in the field, but the Stats_ getter then returns
            // empty, so the stale value is never shown.
            set
            {
                this.cache_stats_not_submitted_records = value;
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_not_submitted_records != null)
                {
                    var cachevalue = this.cache_stats_not_submitted_records.Cache_value;
                    this.stats_not_submitted_records = Convert.ToDecimal(cachevalue);
                }
                OnPropertyChanged(nameof(this.Stats_not_submitted_records));
            }
        }
        /// <summary>
        /// This sentinel decoding is shared by every numeric Stats_ property here. -2 shows
        /// STATUS_COMPLETIONHOURS_NOINTERNET, any other negative such as -1 shows
        /// STATUS_COMPLETIONHOURS_FAILED, and zero or more shows the number itself. Record counts
        /// are not rounded, so a cached 7 is shown as "7".
        /// </summary>
        public string Stats_not_submitted_records
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_not_submitted_records != null)
                {
                    
                    var cachevalue = this.cache_stats_not_submitted_records.Cache_value;
                    this.stats_not_submitted_records = Convert.ToDecimal(cachevalue);
                    var statstring = string.Empty;
                    // -2 must be tested before the general negative case, or it would fall through
                    // to the failure label.
                    if (this.stats_not_submitted_records == -2)
                    {
                        statstring = raldevex_settings.STATUS_COMPLETIONHOURS_NOINTERNET;
                    } else if (this.stats_not_submitted_records < 0)
                    {
                        statstring = raldevex_settings.STATUS_COMPLETIONHOURS_FAILED;
                    } else { statstring = Convert.ToString(this.stats_not_submitted_records); }
                    return statstring;
                }
                else { return  string.Empty;  }
            }
        }
        /// <summary>
        /// Age of the not-submitted-records row, in parentheses. Empty when that row is absent.
        /// </summary>
        public string ElapsedTime_stats_not_submitted_records
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_not_submitted_records != null)
                {
                    var elapsed = App.Raldevex_Datetime.get_elapsedFormatted(this.cache_stats_not_submitted_records.CreateDate);
                    return "(" + elapsed + ")";
                }
                else { return string.Empty; }
            }
        }
        // number of NOT SUBMITTED hours
        public RaldevexCacheYear Cache_stats_not_submitted_hours
        {
            // Null outside a qualifying member cycle, even if a row from an earlier cycle is still
            // stored in the field.
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.Cur_cycle != null && Cur_cycle_Year >= raldevex_settings.MOBILE_PLAN_MIN_YEAR)
                {
                    return this.cache_stats_not_submitted_hours;
                }
                else { return null; }
            }
            // Announces only Stats_not_submitted_hours; no combined text depends on the
            // not-submitted rows.
            set
            {
                this.cache_stats_not_submitted_hours = value;
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_not_submitted_hours != null)
                {
                    var cachevalue = this.cache_stats_not_submitted_hours.Cache_value;
                    this.stats_not_submitted_hours = Convert.ToDecimal(cachevalue);
                }
                OnPropertyChanged(nameof(this.Stats_not_submitted_hours));
            }
        }
        /// <summary>
        /// Hours follow the same sentinel rules and are then rounded to two places with
        /// Math.Round's default to-even rule, so 12.345 becomes 12.34 and 12.355 becomes 12.36. The
        /// text comes from Convert.ToString, so the decimal separator follows the current culture.
        /// </summary>
        public string Stats_not_submitted_hours
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_not_submitted_hours != null)
                {
                    
                    var cachevalue = this.cache_stats_not_submitted_hours.Cache_value;
                    this.stats_not_submitted_hours = Convert.ToDecimal(cachevalue);
                    var statstring = string.Empty;
                    if (this.stats_not_submitted_hours == -2)
                    {
                        statstring = raldevex_settings.STATUS_COMPLETIONHOURS_NOINTERNET;
                    } else if (this.stats_not_submitted_hours < 0)
                    {
                        statstring = raldevex_settings.STATUS_COMPLETIONHOURS_FAILED;
                    } else
                    { 
                        // round the cache if caching decimal values
                        this.stats_not_submitted_hours = Math.Round(this.stats_not_submitted_hours, 2);
                        // A decimal keeps the scale it was parsed with, so 3.50 stays "3.50" while
                        // 3.5 shows as "3.5". Rounding only trims values with more than two
                        // places.
                        statstring = Convert.ToString(this.stats_not_submitted_hours); }
                    return statstring;
                }
                else { return string.Empty; }
            }
        }
        /// <summary>
        /// Same elapsed-time format as the other rows, based on the not-submitted-hours row's
        /// CreateDate.
        /// </summary>
        public string ElapsedTime_stats_not_submitted_hours
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_not_submitted_hours != null)
                {
                    var elapsed = App.Raldevex_Datetime.get_elapsedFormatted(this.cache_stats_not_submitted_hours.CreateDate);
                    return "(" + elapsed + ")";
                }
                else { return string.Empty; }
            }
        }
        // number of NOT SUBMITTED ACCREDITED hours
        public RaldevexCacheYear Cache_stats_not_submitted_accredited_hours
        {
            // Shares the member, cycle and minimum-year gate of the other Cache_ getters.
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.Cur_cycle != null && Cur_cycle_Year >= raldevex_settings.MOBILE_PLAN_MIN_YEAR)
                {
                    return this.cache_stats_not_submitted_accredited_hours;
                }
                else { return null; }
            }
            // Parses and announces the accredited not-submitted hours. The conversion runs only
            // when a member and a row exist.
            set
            {
                this.cache_stats_not_submitted_accredited_hours = value;
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_not_submitted_accredited_hours != null)
                {
                    var cachevalue = this.cache_stats_not_submitted_accredited_hours.Cache_value;
                    this.stats_not_submitted_accredited_hours = Convert.ToDecimal(cachevalue);
                }
                OnPropertyChanged(nameof(this.Stats_not_submitted_accredited_hours));
            }
        }
        /// <summary>
        /// Accredited hours use the hours rules: -2 and other negatives map to status labels, and
        /// other values are rounded to two places. For example, 4.005 is shown as "4.00" under
        /// to-even rounding.
        /// </summary>
        public string Stats_not_submitted_accredited_hours
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_not_submitted_accredited_hours != null)
                {

                    var cachevalue = this.cache_stats_not_submitted_accredited_hours.Cache_value;
                    this.stats_not_submitted_accredited_hours = Convert.ToDecimal(cachevalue);
                    var statstring = string.Empty;
                    if (this.stats_not_submitted_accredited_hours == -2)
                    {
                        statstring = raldevex_settings.STATUS_COMPLETIONHOURS_NOINTERNET;
                    } else if (this.stats_not_submitted_accredited_hours < 0)
                    {
                        statstring = raldevex_settings.STATUS_COMPLETIONHOURS_FAILED;
                    } else
                    {
                        // round the cache if caching decimal values
                        this.stats_not_submitted_accredited_hours = Math.Round(this.stats_not_submitted_accredited_hours, 2);
                        statstring = Convert.ToString(this.stats_not_submitted_accredited_hours); }
                    return statstring;
                }
                else { return string.Empty; }
            }
        }
        /// <summary>
        /// Age of the accredited not-submitted row. Empty without a member or a row.
        /// </summary>
        public string ElapsedTime_stats_not_submitted_accredited_hours
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_not_submitted_accredited_hours != null)
                {
                    var elapsed = App.Raldevex_Datetime.get_elapsedFormatted(this.cache_stats_not_submitted_accredited_hours.CreateDate);
                    return "(" + elapsed + ")";
                }
                else { return string.Empty; }
            }
        }
        // current number of SUBMITTED RECORDS
        public RaldevexCacheYear Cache_stats_submitted_records
        {
            // Same gate as the other Cache_ getters. This row also feeds the
            // submitted-versus-minimum text.
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.Cur_cycle != null && Cur_cycle_Year >= raldevex_settings.MOBILE_PLAN_MIN_YEAR)
                {
                    return this.cache_stats_submitted_records;
                }
                else { return null; }
            }
            // Also announces Stats_submitted_records_and_reqd, because that combined text is built
            // from this row.
            set
            {
                this.cache_stats_submitted_records = value;
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_submitted_records != null)
                {
                    var cachevalue = this.cache_stats_submitted_records.Cache_value;
                    this.stats_submitted_records = Convert.ToDecimal(cachevalue);
                }
                OnPropertyChanged(nameof(this.Stats_submitted_records));
                OnPropertyChanged(nameof(this.Stats_submitted_records_and_reqd));
            }
        }
        /// <summary>
        /// Record-count rules: sentinels become labels, and other values are shown unrounded as
        /// parsed.
        /// </summary>
        public string Stats_submitted_records
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_submitted_records != null)
                {
                    var cachevalue = this.cache_stats_submitted_records.Cache_value;
                    this.stats_submitted_records = Convert.ToDecimal(cachevalue);
                    var statstring = string.Empty;
                    if (this.stats_submitted_records == -2)
                    {
                        statstring = raldevex_settings.STATUS_COMPLETIONHOURS_NOINTERNET;
                    } else if (this.stats_submitted_records < 0)
                    {
                        statstring = raldevex_settings.STATUS_COMPLETIONHOURS_FAILED;
                    }
                    else { statstring = Convert.ToString(this.stats_submitted_records); }
                    return statstring;
                }
                else { return string.Empty; }
            }
        }
        /// <summary>
        /// Joins the two formatted texts as "submitted / (required minimum)", so 3 and 5 give "3 /
        /// (5 minimum)". Either side can be a status label instead of a number. The whole text is
        /// empty until both rows are held.
        /// </summary>
        public string Stats_submitted_records_and_reqd
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_submitted_records != null && this.cache_stats_reqd_submitted_records != null)
                {
                    // These locals share the property names but hold copies. Each read reparses
                    // the cache value and may overwrite the decimal fields.
                    var Stats_submitted_records = this.Stats_submitted_records;
                    var Stats_reqd_submitted_records = this.Stats_reqd_submitted_records;
                    return Stats_submitted_records + " / (" + Stats_reqd_submitted_records + " minimum)";
                }
                else { return string.Empty; }
            }
        }
        /// <summary>
        /// Age of the submitted-records row only; the required-minimum row has its own elapsed
        /// text.
        /// </summary>
        public string ElapsedTime_stats_submitted_records
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_submitted_records != null)
                {
                    var elapsed = App.Raldevex_Datetime.get_elapsedFormatted(this.cache_stats_submitted_records.CreateDate);
                    return "(" + elapsed + ")";
                }
                else { return string.Empty; }
            }
        }
        // current number of SUBMITTED HOURS
        public RaldevexCacheYear Cache_stats_submitted_hours
        {
            // Null outside a qualifying member cycle. This row also feeds
            // Stats_submitted_hours_and_reqd.
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.Cur_cycle != null && Cur_cycle_Year >= raldevex_settings.MOBILE_PLAN_MIN_YEAR)
                {
                    return this.cache_stats_submitted_hours;
                }
                else { return null; }
            }
            // Announces both the hours text and the combined submitted-versus-minimum hours text.
            set
            {
                this.cache_stats_submitted_hours = value;
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_submitted_hours != null)
                {
                    var cachevalue = this.cache_stats_submitted_hours.Cache_value;
                    this.stats_submitted_hours = Convert.ToDecimal(cachevalue);
                }
                OnPropertyChanged(nameof(this.Stats_submitted_hours));
                OnPropertyChanged(nameof(this.Stats_submitted_hours_and_reqd));
            }
        }
        /// <summary>
        /// Same sentinels and two-place to-even rounding as the other hour values.
        /// </summary>
        public string Stats_submitted_hours
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_submitted_hours != null)
                {
                    var cachevalue = this.cache_stats_submitted_hours.Cache_value;
                    this.stats_submitted_hours = Convert.ToDecimal(cachevalue);
                    var statstring = string.Empty;
                    if (this.stats_submitted_hours == -2)
                    {
                        statstring = raldevex_settings.STATUS_COMPLETIONHOURS_NOINTERNET;
                    } else if (this.stats_submitted_hours < 0)
                    {
                        statstring = raldevex_settings.STATUS_COMPLETIONHOURS_FAILED;
                    }
                    else {
                        // round the cache if caching decimal values
                        this.stats_submitted_hours = Math.Round(this.stats_submitted_hours, 2);
                        statstring = Convert.ToString(this.stats_submitted_hours); }
                    return statstring;
                }
                else { return string.Empty; }
            }
        }
        /// <summary>
        /// Hours version of the combined text. 12.5 submitted against 20 required reads "12.5 / (20
        /// minimum)", and a failed or offline value shows its label in that slot.
        /// </summary>
        public string Stats_submitted_hours_and_reqd
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_submitted_hours != null && this.cache_stats_reqd_submitted_hours != null)
                {
                    var Stats_submitted_hours = this.Stats_submitted_hours;
                    var Stats_reqd_submitted_hours = this.Stats_reqd_submitted_hours;
                    return Stats_submitted_hours + " / (" + Stats_reqd_submitted_hours + " minimum)";
                }
                else { return string.Empty; }
            }
        }
        /// <summary>
        /// Age of the submitted-hours row, in parentheses.
        /// </summary>
        public string ElapsedTime_stats_submitted_hours
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_submitted_hours != null)
                {
                    var elapsed = App.Raldevex_Datetime.get_elapsedFormatted(this.cache_stats_submitted_hours.CreateDate);
                    return "(" + elapsed + ")";
                }
                else { return string.Empty; }
            }
        }
        // current number of SUBMITTED ACCREDITED HOURS
        public RaldevexCacheYear Cache_stats_submitted_accredited_hours
        {
            // Same gate as the other Cache_ getters: member, cycle and minimum year.
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.Cur_cycle != null && Cur_cycle_Year >= raldevex_settings.MOBILE_PLAN_MIN_YEAR)
                {
                    return this.cache_stats_submitted_accredited_hours;
                }
                else { return null; }
            }
            // Announces the accredited-hours text and its combined submitted-versus-minimum text.
            set
            {
                this.cache_stats_submitted_accredited_hours = value;
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_submitted_accredited_hours != null)
                {
                    var cachevalue = this.cache_stats_submitted_accredited_hours.Cache_value;
                    this.stats_submitted_accredited_hours = Convert.ToDecimal(cachevalue);
                }
                OnPropertyChanged(nameof(this.Stats_submitted_accredited_hours));
                OnPropertyChanged(nameof(this.Stats_submitted_accredited_hours_and_reqd));
            }
        }
        /// <summary>
        /// Sentinel labels for negatives, otherwise the value rounded to two places.
        /// </summary>
        public string Stats_submitted_accredited_hours
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_submitted_accredited_hours != null)
                {
                    var cachevalue = this.cache_stats_submitted_accredited_hours.Cache_value;
                    this.stats_submitted_accredited_hours = Convert.ToDecimal(cachevalue);
                    var statstring = string.Empty;
                    if (this.stats_submitted_accredited_hours == -2)
                    {
                        statstring = raldevex_settings.STATUS_COMPLETIONHOURS_NOINTERNET;
                    } else if (this.stats_submitted_accredited_hours < 0)
                    {
                        statstring = raldevex_settings.STATUS_COMPLETIONHOURS_FAILED;
                    }
                    else {
                        // round the cache if caching decimal values
                        this.stats_submitted_accredited_hours = Math.Round(this.stats_submitted_accredited_hours, 2);
                        statstring = Convert.ToString(this.stats_submitted_accredited_hours); }
                    return statstring;
                }
                else { return string.Empty; }
            }
        }
        /// <summary>
        /// Empty until both the submitted and the required accredited rows are held; otherwise it
        /// reads like "6 / (10 minimum)".
        /// </summary>
        public string Stats_submitted_accredited_hours_and_reqd
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_submitted_accredited_hours != null && this.cache_stats_reqd_submitted_accredited_hours != null)
                {
                    var Stats_submitted_accredited_hours = this.Stats_submitted_accredited_hours;
                    var Stats_reqd_submitted_accredited_hours = this.Stats_reqd_submitted_accredited_hours;
                    return Stats_submitted_accredited_hours + " / (" + Stats_reqd_submitted_accredited_hours + " minimum)";
                }
                else { return string.Empty; }
            }
        }
        /// <summary>
        /// Age of the submitted accredited-hours row, in parentheses.
        /// </summary>
        public string ElapsedTime_stats_submitted_accredited_hours
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_submitted_accredited_hours != null)
                {
                    var elapsed = App.Raldevex_Datetime.get_elapsedFormatted(this.cache_stats_submitted_accredited_hours.CreateDate);
                    return "(" + elapsed + ")";
                }
                else { return string.Empty; }
            }
        }
        // minimum number of SUBMITTED RECORDS
        public RaldevexCacheYear Cache_stats_reqd_submitted_records
        {
            // Required minimum of records for the cycle year, returned only within a qualifying
            // member cycle.
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.Cur_cycle != null && Cur_cycle_Year >= raldevex_settings.MOBILE_PLAN_MIN_YEAR)
                {
                    return this.cache_stats_reqd_submitted_records;
                }
                else { return null; }
            }
            // Also announces Stats_submitted_records_and_reqd, because the minimum appears inside
            // that text.
            set
            {
                this.cache_stats_reqd_submitted_records = value;
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_reqd_submitted_records != null)
                {
                    var cachevalue = this.cache_stats_reqd_submitted_records.Cache_value;
                    this.stats_reqd_submitted_records = Convert.ToDecimal(cachevalue);
                }
                OnPropertyChanged(nameof(this.Stats_reqd_submitted_records));
                OnPropertyChanged(nameof(this.Stats_submitted_records_and_reqd));
            }
        }
        /// <summary>
        /// Unrounded, like the other record counts. A stored -2 still shows the no-internet label
        /// rather than a minimum.
        /// </summary>
        public string Stats_reqd_submitted_records
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_reqd_submitted_records != null)
                {
                    var cachevalue = this.cache_stats_reqd_submitted_records.Cache_value;
                    this.stats_reqd_submitted_records = Convert.ToDecimal(cachevalue);
                    var statstring = string.Empty;
                    if (this.stats_reqd_submitted_records == -2)
                    {
                        statstring = raldevex_settings.STATUS_COMPLETIONHOURS_NOINTERNET;
                    } else if (this.stats_reqd_submitted_records < 0)
                    {
                        statstring = raldevex_settings.STATUS_COMPLETIONHOURS_FAILED;
                    }
                    else { statstring = Convert.ToString(this.stats_reqd_submitted_records); }
                    return statstring;
                }
                else { return string.Empty; }
            }
        }
        /// <summary>
        /// Age of the required-records row, in parentheses.
        /// </summary>
        public string ElapsedTime_stats_reqd_submitted_records
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_reqd_submitted_records != null)
                {
                    var elapsed = App.Raldevex_Datetime.get_elapsedFormatted(this.cache_stats_reqd_submitted_records.CreateDate);
                    return "(" + elapsed + ")";
                }
                else { return string.Empty; }
            }
        }
        // minimum number of SUBMITTED HOURS
        public RaldevexCacheYear Cache_stats_reqd_submitted_hours
        {
            // Required minimum of hours, gated like every other Cache_ getter.
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.Cur_cycle != null && Cur_cycle_Year >= raldevex_settings.MOBILE_PLAN_MIN_YEAR)
                {
                    return this.cache_stats_reqd_submitted_hours;
                }
                else { return null; }
            }
            // Announces the minimum-hours text and the combined hours text that embeds it.
            set
            {
                this.cache_stats_reqd_submitted_hours = value;
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_reqd_submitted_hours != null)
                {
                    var cachevalue = this.cache_stats_reqd_submitted_hours.Cache_value;
                    this.stats_reqd_submitted_hours = Convert.ToDecimal(cachevalue);
                }
                OnPropertyChanged(nameof(this.Stats_reqd_submitted_hours));
                OnPropertyChanged(nameof(this.Stats_submitted_hours_and_reqd));
            }
        }
        /// <summary>
        /// Minimum hours use the hours formatting: sentinel labels, otherwise two-place to-even
        /// rounding.
        /// </summary>
        public string Stats_reqd_submitted_hours
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_reqd_submitted_hours != null)
                {
                    var cachevalue = this.cache_stats_reqd_submitted_hours.Cache_value;
                    this.stats_reqd_submitted_hours = Convert.ToDecimal(cachevalue);
                    var statstring = string.Empty;
                    if (this.stats_reqd_submitted_hours == -2)
                    {
                        statstring = raldevex_settings.STATUS_COMPLETIONHOURS_NOINTERNET;
                    } else if (this.stats_reqd_submitted_hours < 0)
                    {
                        statstring = raldevex_settings.STATUS_COMPLETIONHOURS_FAILED;
                    }
                    else {
                        // round the cache if caching decimal values
                        this.stats_reqd_submitted_hours = Math.Round(this.stats_reqd_submitted_hours, 2);
                        statstring = Convert.ToString(this.stats_reqd_submitted_hours); }
                    return statstring;
                }
                else { return string.Empty; }
            }
        }
        /// <summary>
        /// Age of the required-hours row, in parentheses.
        /// </summary>
        public string ElapsedTime_stats_reqd_submitted_hours
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_reqd_submitted_hours != null)
                {
                    var elapsed = App.Raldevex_Datetime.get_elapsedFormatted(this.cache_stats_reqd_submitted_hours.CreateDate);
                    return "(" + elapsed + ")";
                }
                else { return string.Empty; }
            }
        }
        // minimum number of SUBMITTED ACCREDITED HOURS
        public RaldevexCacheYear Cache_stats_reqd_submitted_accredited_hours
        {
            // Required minimum of accredited hours, returned only within a qualifying member
            // cycle.
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.Cur_cycle != null && Cur_cycle_Year >= raldevex_settings.MOBILE_PLAN_MIN_YEAR)
                {
                    return this.cache_stats_reqd_submitted_accredited_hours;
                }
                else { return null; }
            }
            // Announces the minimum accredited-hours text and the combined accredited text.
            set
            {
                this.cache_stats_reqd_submitted_accredited_hours = value;
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_reqd_submitted_accredited_hours != null)
                {
                    var cachevalue = this.cache_stats_reqd_submitted_accredited_hours.Cache_value;
                    this.stats_reqd_submitted_accredited_hours = Convert.ToDecimal(cachevalue);
                }
                OnPropertyChanged(nameof(this.Stats_reqd_submitted_accredited_hours));
                OnPropertyChanged(nameof(this.Stats_submitted_accredited_hours_and_reqd));
            }
        }
        /// <summary>
        /// Same rules as the other hour values. A cached 10 is shown as "10", and any negative
        /// other than -2 is shown as the failure label.
        /// </summary>
        public string Stats_reqd_submitted_accredited_hours
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_reqd_submitted_accredited_hours != null)
                {
                    var cachevalue = this.cache_stats_reqd_submitted_accredited_hours.Cache_value;
                    this.stats_reqd_submitted_accredited_hours = Convert.ToDecimal(cachevalue);
                    var statstring = string.Empty;
                    if (this.stats_reqd_submitted_accredited_hours == -2)
                    {
                        statstring = raldevex_settings.STATUS_COMPLETIONHOURS_NOINTERNET;
                    } else if (this.stats_reqd_submitted_accredited_hours < 0)
                    {
                        statstring = raldevex_settings.STATUS_COMPLETIONHOURS_FAILED;
                    }
                    else {
                        // round the cache if caching decimal values
                        this.stats_reqd_submitted_accredited_hours = Math.Round(this.stats_reqd_submitted_accredited_hours, 2);
                        statstring = Convert.ToString(this.stats_reqd_submitted_accredited_hours); }
                    return statstring;
                }
                else { return string.Empty; }
            }
        }
        /// <summary>
        /// Age of the required accredited-hours row, in parentheses.
        /// </summary>
        public string ElapsedTime_stats_reqd_submitted_accredited_hours
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && this.cache_stats_reqd_submitted_accredited_hours != null)
                {
                    var elapsed = App.Raldevex_Datetime.get_elapsedFormatted(this.cache_stats_reqd_submitted_accredited_hours.CreateDate);
                    return "(" + elapsed + ")";
                }
                else { return string.Empty; }
            }
        }

        /// <summary>
        /// Returns null while no member is signed in, even if a list is still held. A bound list
        /// therefore empties on sign-out only when the property is re-read.
        /// </summary>
        public ObservableCollection<Goal> Goals_draft_list
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo))
                {
                    return this.goals_draft_list;
                }
                else { return null; }
            }
            // Accepts null; the count then becomes 0. Both the list and its count are announced on
            // every assignment, even an unchanged one.
            set
            {
                this.goals_draft_list = value;
                
                // LINQ Count() over the collection, stored as double.
                if (this.goals_draft_list != null) { this.draftNumberGoal = this.goals_draft_list.Count(); }
                else { this.draftNumberGoal = 0; }

                OnPropertyChanged(nameof(this.Goals_draft_list));
                OnPropertyChanged(nameof(this.DraftNumberGoal));
            }
        }
        /// <summary>
        /// 0 without a member; otherwise the count taken at the last list assignment.
        /// </summary>
        public double DraftNumberGoal
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo))
                {
                    return this.draftNumberGoal;
                }
                else { return 0; }
            }
        }
        /// <summary>
        /// Pending goals, hidden as null while no member is signed in.
        /// </summary>
        public ObservableCollection<Goal> Goals_sending_list
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo))
                {
                    return this.goals_sending_list;
                }
                else { return null; }
            }
            // Same as the draft setter: recount, with null counting as 0, then announce the list
            // and PendingNumberGoal.
            set { 
                this.goals_sending_list = value;
                
                if(this.goals_sending_list != null) { this.pendingNumberGoal = this.goals_sending_list.Count(); }
                else { this.pendingNumberGoal = 0; }

                OnPropertyChanged(nameof(this.Goals_sending_list));
                OnPropertyChanged(nameof(this.PendingNumberGoal));
            }
        }
        /// <summary>
        /// 0 without a member; otherwise the count of the last assigned pending list.
        /// </summary>
        public double PendingNumberGoal
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo))
                {
                    return this.pendingNumberGoal;
                }
                else { return 0; }
            }
        }

        /// <summary>
        /// With no member signed in, the tips are reported as on, whatever the stored field holds.
        /// The stored value is used only for a member.
        /// </summary>
        public bool IsToggled_tips
        {
            get
            {
                if (string.IsNullOrEmpty(this.Cur_MemberNo))
                {
                    return true;
                }
                return this.isToggled_tips;
            }
            set
            {
                // Skips equal values, so reload_istoggled_tips can reassign an unchanged
                // preference without raising a notification.
                if (this.isToggled_tips == value) { return; }
                this.isToggled_tips = value;
                OnPropertyChanged(nameof(this.IsToggled_tips));
            }
        }
    }
}
