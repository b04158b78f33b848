/*
 * Holds the signed-in employee, their current cycle, one selected goal and that goal's activities,
 * and exposes them as bindable properties that raise PropertyChanged. reload takes the employee
 * and cycle from raldevex_auth, then refreshes or clears the goal; the goal's activities come from
 * App.DatabaseActivity by the goal's id. Cycle and activity reads are gated on Cur_MemberNo being
 * non-empty and fall back to empty strings, -1, 0 or DateTime.MinValue; cycle reads also require
 * the cycle's MemberNo to match. Edits through the Cur_goal__ setters go straight into the held
 * Goal object, and replacing the cycle, goal or activity list notifies every property derived from
 * it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace CaltaVan
{
    public class Goal_ViewModel : RaldevexViewModelBase
    {
        /// <summary>
        /// Source of Cur_MemberNo; while it is null, every member-gated property returns its
        /// fallback value. Methods that act on the goal or activities reload it from raldevex_auth
        /// first when it is null.
        /// </summary>
        Employee cur_employee;
        EmpCycle cur_cycle;
        Goal cur_goal;
        /// <summary>
        /// May be null when no goal's activities are loaded or after clearing; the three fields
        /// after it hold the count and hour totals last computed by their properties.
        /// </summary>
        ObservableCollection<GoalActivity> goalActivities_list;
        int count_goalActivities;
        double hours_accredited;
        double hours_nonaccredited;

        public Goal_ViewModel()
        { }

        /// <summary>
        /// Resets the backing fields directly rather than through the properties, so no
        /// PropertyChanged is raised and bound views are not told of the reset.
        /// </summary>
        public void clearall()
        {
            cur_employee = null;
            cur_cycle = null;
            cur_goal = null;
            goalActivities_list = null;
            count_goalActivities = 0;
            hours_accredited = 0;
            hours_nonaccredited = 0;
        }

        /// <summary>
        /// The employee must be loaded first because Cur_MemberNo, which gates the rest, reads it.
        /// With no member signed in, the cycle, goal and activities are left as they were.
        /// </summary>
        public void reload()
        {
            reload_currentEmployee();
            if (!String.IsNullOrEmpty(Cur_MemberNo))
            {
                reload_cycle();
                // Reuses the goal already held; reloadall_goal replaces it only when its MemberNo
                // matches the signed-in member, so a goal held for another member stays as it is,
                // along with its activity list.
                if (cur_goal != null)
                    reloadall_goal(cur_goal);
                else
                    clearall_goal();
            }
        }

        void reload_currentEmployee()
        {
            // Takes whatever raldevex_auth currently reports, which may be null; no notification
            // is raised here, so member-gated properties only refresh in views when something else
            // raises their names.
            cur_employee = raldevex_auth.CurrentEmployee;
        }

        public void reload_cycle()
        {
            // Assigns through the Cur_cycle setter, which returns early when the value compares
            // equal to the held cycle, so notifications fire only when a different cycle comes
            // back.
            Cur_cycle = raldevex_auth.CurrentCycle;
        }

        public void reloadall_goal(Goal in_goal)
        {
            if (cur_employee == null)
                reload_currentEmployee();

            // The goal is applied only when it belongs to the signed-in member; its activities are
            // then loaded by its id, which reload_goalActivities ignores unless it is above zero.
            if (!String.IsNullOrEmpty(Cur_MemberNo) && in_goal != null && Cur_MemberNo == in_goal.MemberNo)
            {
                reload_goal(in_goal);
                reload_goalActivities(in_goal.id);
            }
        }

        public void clearall_goal()
        {
            if (cur_employee == null)
                reload_currentEmployee();

            clear_goal();
            clear_goalActivities();
        }

        public void reload_goal(Goal in_goal)
        {
            if (cur_employee == null)
                reload_currentEmployee();

            // in_goal is dereferenced without a null check once a member is signed in, so callers
            // must pass a non-null goal; reloadall_goal checks this before calling.
            if (!String.IsNullOrEmpty(Cur_MemberNo) && Cur_MemberNo == in_goal.MemberNo)
            {
                Cur_goal = in_goal;
            }
        }

        public void clear_goal()
        {
            if (cur_employee == null)
                reload_currentEmployee();

            // Goes through the Cur_goal setter so every Cur_goal__ property notifies and then
            // reads its no-goal default, e.g. Cur_goal__Year 0 and Cur_goal__Motivation_type_index
            // -1.
            Cur_goal = null;
        }

		public void reload_goalActivities(int goal_id)
        {
            if (cur_employee == null)
                reload_currentEmployee();

            // With no signed-in member or an id of zero or below, the current list stays in place.
            if (!String.IsNullOrEmpty(Cur_MemberNo) && goal_id > 0)
            {
                var activities = App.DatabaseActivity.GetItems_ByParentId(goal_id);
                // The fetched items are copied into a new ObservableCollection and assigned
                // through the property, which recomputes the count and hour totals and notifies
                // their bindings.
                GoalActivities_list = new ObservableCollection<GoalActivity>(activities);
            }
        }

        public void clear_goalActivities()
        {
            if (cur_employee == null)
                reload_currentEmployee();

            // Assigning null through the property drops the count and both totals to 0, since
            // their getters return 0 for a null list.
            GoalActivities_list = null;
        }

        /// <summary>
        /// Returns an empty string, not null, when there is no employee or it has no member number;
        /// the rest of the class treats empty as no signed-in member.
        /// </summary>
        public String Cur_MemberNo
        {
            get
            {
                if (cur_employee != null && !String.IsNullOrEmpty(cur_employee.MemberNo))
                    return cur_employee.MemberNo;
                else
                    return String.Empty;
            }
        }

        public String Cur_emp_category
        {
            get
            {
                // Falls back to raldevex_settings.CYCLETYPE_FULL when there is no employee or its
                // category is empty.
                if (cur_employee != null && !String.IsNullOrEmpty(cur_employee.emp_category))
                    return cur_employee.emp_category;
                else
                    return raldevex_settings.CYCLETYPE_FULL;
            }
            // With no employee the assigned value is dropped silently.
            set
            {
                // The category is written into the Employee object itself, so the change is
                // visible wherever that object is shared; there is no equality check, so assigning
                // the same value still notifies.
                if (cur_employee != null)
                {
                    cur_employee.emp_category = value;

                    OnPropertyChanged("Cur_emp_category");
                }
            }
        }

        public EmpCycle Cur_cycle
        {
            get
            {
                // Every read pulls the cycle from raldevex_auth again and assigns it through the
                // setter, so a read can raise PropertyChanged for all cycle properties.
                reload_cycle();

                // Returns null whenever no employee is loaded, even if raldevex_auth supplied a
                // cycle.
                if (cur_employee != null && cur_cycle != null)
                    return cur_cycle;
                else
                    return null;
            }
            set
            {
                // Skipping equal values is what keeps the getter's reload from notifying on every
                // read.
                if (cur_cycle == value)
                    return;

                // An exception thrown by a PropertyChanged handler is swallowed here; the field is
                // already assigned, but the notifications after the failing one are not raised.
                try
                {
                    cur_cycle = value;

                    // Notifies every property derived from the cycle, including the _title ones; a
                    // new cycle-derived property needs its name added to this list.
                    OnPropertyChanged("Cur_cycle");
                    OnPropertyChanged("Cur_cycle_CycleType");
                    OnPropertyChanged("Cur_cycle_CycleType_title");
                    OnPropertyChanged("Cur_cycle_PlanStatus");
                    OnPropertyChanged("Cur_cycle_LR_StepStatus");
                    OnPropertyChanged("Cur_cycle_Year");
                    OnPropertyChanged("Cur_cycle_YearsOutOfPractice");
                    OnPropertyChanged("Cur_cycle_StartDate");
                    OnPropertyChanged("Cur_cycle_StartDate_title");
                    OnPropertyChanged("Cur_cycle_DeadlineDate");
                    OnPropertyChanged("Cur_cycle_DeadlineDate_title");
                    OnPropertyChanged("Cur_cycle_OverdueDate");
                    OnPropertyChanged("Cur_cycle_OverdueDate_title");
                    OnPropertyChanged("Cur_cycle_ExtensionDate");
                    OnPropertyChanged("Cur_cycle_ExtensionDate_title");
                }
                catch (Exception)
                { }
            }
        }

        /// <summary>
        /// The cycle's values are shown only when it belongs to the signed-in member; a cycle for
        /// another member reads as empty.
        /// </summary>
        public String Cur_cycle_CycleType
        {
            get
            {
                // Each cycle property reloads the cycle itself when none is held, so it can be
                // read before reload has run.
                if (cur_cycle == null)
                    reload_cycle();

                if (cur_employee != null && cur_cycle != null && 
                    String.Equals(cur_employee.MemberNo, cur_cycle.MemberNo) && 
                    !String.IsNullOrEmpty(cur_cycle.CycleType))
                    return cur_cycle.CycleType;
                else
                    return String.Empty;
            }
        }

        public String Cur_cycle_CycleType_title
        {
            get
            {
                if (cur_cycle == null)
                    reload_cycle();

                // Maps the cycle type to its display title, evaluating Cur_cycle_CycleType again
                // for each test. A type equal to CYCLETYPE_REIN fails the first test and returns
                // CYCLETYPE_TITLE_REIN; a type matching neither constant gives an empty string.
                if (Cur_cycle_CycleType.Equals(raldevex_settings.CYCLETYPE_FULL))
                    return raldevex_settings.CYCLETYPE_TITLE_FULL;
                else if (Cur_cycle_CycleType.Equals(raldevex_settings.CYCLETYPE_REIN))
                    return raldevex_settings.CYCLETYPE_TITLE_REIN;
                else
                    return String.Empty;
            }
        }

        public String Cur_cycle_PlanStatus
        {
            get
            {
                if (cur_cycle == null)
                    reload_cycle();

                if (cur_employee != null && cur_cycle != null &&
                    String.Equals(cur_employee.MemberNo, cur_cycle.MemberNo) &&
                    !String.IsNullOrEmpty(cur_cycle.PlanStatus))
                    return cur_cycle.PlanStatus;
                else
                    return String.Empty;
            }
        }

        public String Cur_cycle_LR_StepStatus
        {
            get
            {
                if (cur_cycle == null)
                    reload_cycle();

                if (cur_employee != null && cur_cycle != null &&
                    String.Equals(cur_employee.MemberNo, cur_cycle.MemberNo) &&
                    !String.IsNullOrEmpty(cur_cycle.LR_StepStatus))
                    return cur_cycle.LR_StepStatus;
                else
                    return String.Empty;
            }
        }

        public Int32 Cur_cycle_Year
        {
            get
            {
                if (cur_cycle == null)
                    reload_cycle();

                // A year below raldevex_settings.MOBILE_PLAN_MIN_YEAR is returned as -1, the same
                // value used when there is no cycle or the member differs, so callers cannot tell
                // these cases apart.
                if (cur_employee != null && cur_cycle != null &&
                    String.Equals(cur_employee.MemberNo, cur_cycle.MemberNo) &&
                    cur_cycle.Year >= raldevex_settings.MOBILE_PLAN_MIN_YEAR)
                    return cur_cycle.Year;
                else
                    return -1;
            }
        }

        public Int32 Cur_cycle_YearsOutOfPractice
        {
            get
            {
                if (cur_cycle == null)
                    reload_cycle();

                // Zero is a valid value here; only negative counts fall back to -1.
                if (cur_employee != null && cur_cycle != null &&
                    String.Equals(cur_employee.MemberNo, cur_cycle.MemberNo) &&
                    cur_cycle.YearsOutOfPractice >= 0)
                    return cur_cycle.YearsOutOfPractice;
                else
                    return -1;
            }
        }

        public DateTime Cur_cycle_StartDate
        {
            get
            {
                if (cur_cycle == null)
                    reload_cycle();

                // DateTime.MinValue marks an unset date both in the cycle and in the value
                // returned; any later date is passed through.
                if (cur_employee != null && cur_cycle != null &&
                    String.Equals(cur_employee.MemberNo, cur_cycle.MemberNo) &&
                    cur_cycle.StartDate > DateTime.MinValue)
                    return cur_cycle.StartDate;
                else
                    return DateTime.MinValue;
            }
        }

        public String Cur_cycle_StartDate_title
        {
            get
            {
                if (cur_cycle == null)
                    reload_cycle();

                // Formats with raldevex_datetime.longdatePattern only when the date property
                // returned a real date, which already includes the employee and member checks;
                // otherwise the title is empty.
                if (Cur_cycle_StartDate > DateTime.MinValue)
                    return Cur_cycle_StartDate.ToString(raldevex_datetime.longdatePattern);
                else
                    return String.Empty;
            }
        }

        public DateTime Cur_cycle_DeadlineDate
        {
            get
            {
                if (cur_cycle == null)
                    reload_cycle();

                if (cur_employee != null && cur_cycle != null &&
                    String.Equals(cur_employee.MemberNo, cur_cycle.MemberNo) &&
                    cur_cycle.DeadlineDate > DateTime.MinValue)
                    return cur_cycle.DeadlineDate;
                else
                    return DateTime.MinValue;
            }
        }

        public String Cur_cycle_DeadlineDate_title
        {
            get
            {
                if (cur_cycle == null)
                    reload_cycle();

                // Same rule as the start date: an unset deadline, or one for another member, shows
                // as an empty title.
                if (Cur_cycle_DeadlineDate > DateTime.MinValue)
                    return Cur_cycle_DeadlineDate.ToString(raldevex_datetime.longdatePattern);
                else
                    return String.Empty;
            }
        }

        public DateTime Cur_cycle_OverdueDate
        {
            get
            {
                if (cur_cycle == null)
                    reload_cycle();

                // DateTime.MinValue again stands for no overdue date or a cycle that is not the
                // signed-in member's.
                if (cur_employee != null && cur_cycle != null &&
                    String.Equals(cur_employee.MemberNo, cur_cycle.MemberNo) &&
                    cur_cycle.OverdueDate > DateTime.MinValue)
                    return cur_cycle.OverdueDate;
                else
                    return DateTime.MinValue;
            }
        }

        public String Cur_cycle_OverdueDate_title
        {
            get
            {
                if (cur_cycle == null)
                    reload_cycle();

                // Formats the overdue date the same way as the start date, with an empty title for
                // the MinValue case.
                if (Cur_cycle_OverdueDate > DateTime.MinValue)
                    return Cur_cycle_OverdueDate.ToString(raldevex_datetime.longdatePattern);
                else
                    return String.Empty;
            }
        }

        public DateTime Cur_cycle_ExtensionDate
        {
            get
            {
                if (cur_cycle == null)
                    reload_cycle();

                // Same member and MinValue checks as the other cycle dates, applied to the
                // extension date.
                if (cur_employee != null && cur_cycle != null &&
                    String.Equals(cur_employee.MemberNo, cur_cycle.MemberNo) &&
                    cur_cycle.ExtensionDate > DateTime.MinValue)
                    return cur_cycle.ExtensionDate;
                else
                    return DateTime.MinValue;
            }
        }

        public String Cur_cycle_ExtensionDate_title
        {
            get
            {
                if (cur_cycle == null)
                    reload_cycle();

                // Empty unless Cur_cycle_ExtensionDate passed its checks and returned a date after
                // MinValue.
                if (Cur_cycle_ExtensionDate > DateTime.MinValue)
                    return Cur_cycle_ExtensionDate.ToString(raldevex_datetime.longdatePattern);
                else
                    return String.Empty;
            }
        }

        //
        // Gets the Goal data
        //
        public Goal Cur_goal
        {
            get
            {
                // Unlike the cycle, the goal is not checked against the signed-in member on read;
                // that check happens in reload_goal before the goal is stored.
                if (cur_goal != null)
                    return cur_goal;
                else
                    return null;
            }
            // Replacing the goal notifies Cur_goal and every Cur_goal__ field property, so bound
            // views show the new goal's values. A new field property needs its name added here.
            set
            {
                // Assigns without an equality check, so setting the same goal again still raises
                // every notification below.
                cur_goal = value;
                OnPropertyChanged("Cur_goal");
                OnPropertyChanged("Cur_goal__Year");
                OnPropertyChanged("Cur_goal__Cycle_Type_Title");
                OnPropertyChanged("Cur_goal__Goal_details");
                OnPropertyChanged("Cur_goal__Motivation_type");
                OnPropertyChanged("Cur_goal__Motivation_type_index");
                OnPropertyChanged("Cur_goal__Motivation_other");
                OnPropertyChanged("Cur_goal__Reflect_relation_details");
                OnPropertyChanged("Cur_goal__Reflect_future_details");
                OnPropertyChanged("Cur_goal__Reflect_notes_details");
                OnPropertyChanged("Cur_goal__IsUseAsExample_index");
                OnPropertyChanged("Cur_goal__Accredited_hours");
                OnPropertyChanged("Cur_goal__Nonaccredited_hours");
                OnPropertyChanged("Cur_goal__Upload_type");
                OnPropertyChanged("Cur_goal__Status");
                OnPropertyChanged("Cur_goal__StatusDate");
                OnPropertyChanged("Cur_goal__SendStatus");
                OnPropertyChanged("Cur_goal__LastSendDate");
            }
        }

        /// <summary>
        /// The Cur_goal__ properties share one pattern: reads return a default and writes are
        /// dropped while no goal is held, and an unchanged value raises no notification. Writes
        /// modify the held Goal object itself, so any other holder of that object sees the edit.
        /// </summary>
        public Int32 Cur_goal__Year
        {
            get
            {
                if (cur_goal != null)
                    return cur_goal.Year;
                else
                    return 0;
            }
            set
            {
                if (cur_goal != null)
                {
                    if (cur_goal.Year == value)
                        return;

                    cur_goal.Year = value;
                    OnPropertyChanged("Cur_goal__Year");
                }
            }
        }

        public String Cur_goal__Cycle_Type_Title
        {
            get
            {
                if (cur_goal != null)
                    return cur_goal.Cycle_Type_Title;
                else
                    return String.Empty;
            }
            set
            {
                if (cur_goal != null)
                {
                    if (cur_goal.Cycle_Type_Title == value)
                        return;

                    cur_goal.Cycle_Type_Title = value;
                    OnPropertyChanged("Cur_goal__Cycle_Type_Title");
                }
            }
        }

        public String Cur_goal__Goal_details
        {
            get
            {
                if (cur_goal != null)
                    return cur_goal.Goal_details;
                else
                    return String.Empty;
            }
            set
            {
                if (cur_goal != null)
                {
                    if (cur_goal.Goal_details == value)
                        return;

                    cur_goal.Goal_details = value;
                    OnPropertyChanged("Cur_goal__Goal_details");
                }
            }
        }

        public String Cur_goal__Motivation_type
        {
            get
            {
                if (cur_goal != null)
                    return cur_goal.Motivation_type;
                else
                    return String.Empty;
            }
            set
            {
                if (cur_goal != null)
                {
                    if (cur_goal.Motivation_type == value)
                        return;

                    cur_goal.Motivation_type = value;
                    OnPropertyChanged("Cur_goal__Motivation_type");
                }
            }
        }

        public Int32 Cur_goal__Motivation_type_index
        {
            get
            {
                // Returns -1 with no goal, unlike the 0 default of Cur_goal__IsUseAsExample_index.
                if (cur_goal != null)
                    return cur_goal.Motivation_type_index;
                else
                    return -1;
            }
            set
            {
                if (cur_goal != null)
                {
                    if (cur_goal.Motivation_type_index == value)
                        return;

                    cur_goal.Motivation_type_index = value;
                    OnPropertyChanged("Cur_goal__Motivation_type_index");
                }
            }
        }

        public String Cur_goal__Motivation_other
        {
            get
            {
                if (cur_goal != null)
                    return cur_goal.Motivation_other;
                else
                    return String.Empty;
            }
            set
            {
                if (cur_goal != null)
                {
                    if (cur_goal.Motivation_other == value)
                        return;

                    cur_goal.Motivation_other = value;
                    OnPropertyChanged("Cur_goal__Motivation_other");
                }
            }
        }

        public String Cur_goal__Reflect_relation_details
        {
            get
            {
                if (cur_goal != null)
                    return cur_goal.Reflect_relation_details;
                else
                    return String.Empty;
            }
            set
            {
                if (cur_goal != null)
                {
                    if (cur_goal.Reflect_relation_details == value)
                        return;

                    cur_goal.Reflect_relation_details = value;
                    OnPropertyChanged("Cur_goal__Reflect_relation_details");
                }
            }
        }

        public String Cur_goal__Reflect_future_details
        {
            get
            {
                if (cur_goal != null)
                    return cur_goal.Reflect_future_details;
                else
                    return String.Empty;
            }
            set
            {
                if (cur_goal != null)
                {
                    if (cur_goal.Reflect_future_details == value)
                        return;

                    cur_goal.Reflect_future_details = value;
                    OnPropertyChanged("Cur_goal__Reflect_future_details");
                }
            }
        }

        public String Cur_goal__Reflect_notes_details
        {
            get
            {
                if (cur_goal != null)
                    return cur_goal.Reflect_notes_details;
                else
                    return String.Empty;
            }
            set
            {
                if (cur_goal != null)
                {
                    if (cur_goal.Reflect_notes_details == value)
                        return;

                    cur_goal.Reflect_notes_details = value;
                    OnPropertyChanged("Cur_goal__Reflect_notes_details");
                }
            }
        }

        public Int32 Cur_goal__IsUseAsExample_index
        {
            get
            {
                if (cur_goal != null)
                    return cur_goal.IsUseAsExample_index;
                else
                    return 0;
            }
            set
            {
                if (cur_goal != null)
                {
                    if (cur_goal.IsUseAsExample_index == value)
                        return;

                    cur_goal.IsUseAsExample_index = value;
                    OnPropertyChanged("Cur_goal__IsUseAsExample_index");
                }
            }
        }

        /// <summary>
        /// The goal's own hour fields are decimal and separate from the double totals summed from
        /// activities in Hours_accredited and Hours_nonaccredited; nothing here keeps the two in
        /// step.
        /// </summary>
        public decimal Cur_goal__Accredited_hours
        {
            get
            {
                if (cur_goal != null)
                    return cur_goal.Accredited_hours;
                else
                    return 0M;
            }
            set
            {
                if (cur_goal != null)
                {
                    if (cur_goal.Accredited_hours == value)
                        return;

                    cur_goal.Accredited_hours = value;
                    OnPropertyChanged("Cur_goal__Accredited_hours");
                }
            }
        }

        public decimal Cur_goal__Nonaccredited_hours
        {
            get
            {
                if (cur_goal != null)
                    return cur_goal.Nonaccredited_hours;
                else
                    return 0M;
            }
            set
            {
                if (cur_goal != null)
                {
                    if (cur_goal.Nonaccredited_hours == value)
                        return;

                    cur_goal.Nonaccredited_hours = value;
                    OnPropertyChanged("Cur_goal__Nonaccredited_hours");
                }
            }
        }

        public String Cur_goal__Upload_type
        {
            get
            {
                if (cur_goal != null)
                    return cur_goal.Upload_type;
                else
                    return String.Empty;
            }
            set
            {
                if (cur_goal != null)
                {
                    if (cur_goal.Upload_type == value)
                        return;

                    cur_goal.Upload_type = value;
                    OnPropertyChanged("Cur_goal__Upload_type");
                }
            }
        }

        public String Cur_goal__Status
        {
            get
            {
                if (cur_goal != null)
                    return cur_goal.Status;
                else
                    return String.Empty;
            }
            set
            {
                if (cur_goal != null)
                {
                    if (cur_goal.Status == value)
                        return;

                    cur_goal.Status = value;
                    OnPropertyChanged("Cur_goal__Status");
                }
            }
        }

        public DateTime Cur_goal__StatusDate
        {
            get
            {
                if (cur_goal != null)
                    return cur_goal.StatusDate;
                else
                    return DateTime.MinValue;
            }
            set
            {
                if (cur_goal != null)
                {
                    // DateTime equality compares ticks only, so a value differing just in Kind
                    // counts as unchanged and is not written.
                    if (cur_goal.StatusDate == value)
                        return;

                    cur_goal.StatusDate = value;
                    OnPropertyChanged("Cur_goal__StatusDate");
                }
            }
        }

        public String Cur_goal__SendStatus
        {
            get
            {
                if (cur_goal != null)
                    return cur_goal.SendStatus;
                else
                    return String.Empty;
            }
            set
            {
                if (cur_goal != null)
                {
                    if (cur_goal.SendStatus == value)
                        return;

                    cur_goal.SendStatus = value;
                    OnPropertyChanged("Cur_goal__SendStatus");
                }
            }
        }

        public DateTime Cur_goal__LastSendDate
        {
            get
            {
                if (cur_goal != null)
                    return cur_goal.LastSendDate;
                else
                    return DateTime.MinValue;
            }
            set
            {
                if (cur_goal != null)
                {
                    if (cur_goal.LastSendDate == value)
                        return;

                    cur_goal.LastSendDate = value;
                    OnPropertyChanged("Cur_goal__LastSendDate");
                }
            }
        }

        //
        // Gets the GoalActivity data
        //
        public ObservableCollection<GoalActivity> GoalActivities_list
        {
            get
            {
                // Hides the list while no member is signed in, though the field keeps its value.
                if (!String.IsNullOrEmpty(Cur_MemberNo))
                    return goalActivities_list;
                else
                    return null;
            }
            set
            {
                goalActivities_list = value;

                // Reading the three getters recomputes each value from the new list before the
                // notifications go out.
                count_goalActivities = Count_goalActivities;
                hours_accredited = Hours_accredited;
                hours_nonaccredited = Hours_nonaccredited;

                OnPropertyChanged("GoalActivities_list");
                OnPropertyChanged("Count_goalActivities");
                OnPropertyChanged("Hours_accredited");
                OnPropertyChanged("Hours_nonaccredited");
            }
        }

        public int Count_goalActivities
        {
            get
            {
                // Zero both for an empty list and for no list or no member.
                if (!String.IsNullOrEmpty(Cur_MemberNo) && goalActivities_list != null)
                {
                    count_goalActivities = goalActivities_list.Count;
                    return count_goalActivities;
                }
                else
                {
                    return 0;
                }
            }
        }

        public double Hours_accredited
        {
            get
            {
                if (!String.IsNullOrEmpty(Cur_MemberNo) && goalActivities_list != null)
                {
                    // Sums each activity's accredited hours on every read; activities with 1.5 and
                    // 2 hours give 3.5, and an empty list gives 0.
                    hours_accredited = goalActivities_list.Sum(item => item.Accredited_hours);
                    return hours_accredited;
                }
                else
                {
                    return 0;
                }
            }
        }

        public double Hours_nonaccredited
        {
            get
            {
                if (!String.IsNullOrEmpty(Cur_MemberNo) && goalActivities_list != null)
                {
                    // Same as Hours_accredited, summed over each activity's Nonaccredited_hours.
                    hours_nonaccredited = goalActivities_list.Sum(item => item.Nonaccredited_hours);
                    return hours_nonaccredited;
                }
                else
                {
                    return 0;
                }
            }
        }
    }
}
