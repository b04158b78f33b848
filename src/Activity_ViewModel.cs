/*
 * Exposes an employee and cycle taken from raldevex_auth, one GoalActivity and the DocFile records
 * stored under that activity's id as change-notifying properties for binding. reload is the usual
 * entry point: it refreshes the employee, then the cycle, then either reloads the held activity
 * and its files or clears them. Cycle and activity values are read through flat Cur_cycle_* and
 * Cur_activity__* properties. These fall back to empty strings, -1, 0 or DateTime.MinValue when
 * data is missing or belongs to another member number. Most public methods fetch the employee
 * first if none is loaded yet, so they can be called before reload.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CaltaVan
{
    public class Activity_ViewModel : RaldevexViewModelBase
    {

        /// <summary>
        /// Source of Cur_MemberNo, which nearly every getter and load method checks. Activities are
        /// only accepted, and cycle field values only shown, when their MemberNo equals this
        /// employee's.
        /// </summary>
        Employee cur_employee;
        EmpCycle cur_cycle;
        GoalActivity cur_activity;
        /// <summary>
        /// Normally set through Activity_docfiles_list so the cached count and both notifications
        /// stay in step; clearall is the one place that resets it directly.
        /// </summary>
        ObservableCollection<DocFile> activity_docfiles_list;
        /// <summary>
        /// Cached copy of the list's Count, refreshed whenever Count_activity_docfiles is read.
        /// </summary>
        int count_activity_docfiles;

        public Activity_ViewModel()
        {
        }

        /// <summary>
        /// Resets the fields directly, so no change notifications are raised and bound views are
        /// not told. clearall_activity clears through the properties instead.
        /// </summary>
        public void clearall()
        {
            cur_employee = null;
            cur_cycle = null;
            cur_activity = null;

            activity_docfiles_list = null;
            count_activity_docfiles = 0;
        }

        /// <summary>
        /// Employee comes first because the Cur_MemberNo check below and every later step depend on
        /// it. With an empty member number nothing else runs, so any earlier cycle and activity
        /// stay in their fields.
        /// </summary>
        public void reload()
        {
            reload_currentEmployee();

            if (!string.IsNullOrEmpty(this.Cur_MemberNo))
            {
                reload_cycle();

                // Re-applying the held activity re-raises its notifications and refetches its
                // files. If its MemberNo no longer matches the reloaded employee,
                // reloadall_activity changes nothing and the old activity stays.
                if (cur_activity != null)
                {
                    reloadall_activity(cur_activity);
                }
                else
                {
                    clearall_activity();
                }
            }
        }

        private void reload_currentEmployee()
        {
            cur_employee = raldevex_auth.CurrentEmployee;
        }

        public void reload_cycle()
        {
            // Goes through the Cur_cycle setter, so a different cycle raises notifications for
            // every cycle-derived property, while the same one raises none.
            Cur_cycle = raldevex_auth.CurrentCycle;
        }

        /// <summary>
        /// Sets the activity and loads its files only when in_activity is non-null and belongs to
        /// the current member. Otherwise both the activity and the file list are left unchanged,
        /// not cleared.
        /// </summary>
        public void reloadall_activity(GoalActivity in_activity)
        {
            if (cur_employee == null)
                reload_currentEmployee();

            if (!string.IsNullOrEmpty(Cur_MemberNo))
            {
                if (in_activity != null && Cur_MemberNo == in_activity.MemberNo)
                {
                    reload_activity(in_activity);
                    reload_activity_docfiles(in_activity.id);
                }
            }
        }

        /// <summary>
        /// Clears through the property setters, so bound views are told the activity and file list
        /// are gone.
        /// </summary>
        public void clearall_activity()
        {
            if (cur_employee == null)
                reload_currentEmployee();

            clear_activity();
            clear_activity_docfiles();
        }

        /// <summary>
        /// in_activity must not be null here, since its MemberNo is read without the null check
        /// reloadall_activity makes.
        /// </summary>
        public void reload_activity(GoalActivity in_activity)
        {
            if (cur_employee == null)
                reload_currentEmployee();

            if (!string.IsNullOrEmpty(Cur_MemberNo))
            {
                if (Cur_MemberNo == in_activity.MemberNo)
                {
                    this.Cur_activity = in_activity;
                }
            }
        }

        public void clear_activity()
        {
            if (cur_employee == null)
                reload_currentEmployee();

            this.Cur_activity = null;
        }

        /// <summary>
        /// Needs a member number and a positive id. For example, activity_id 0 leaves whatever list
        /// was there before in place.
        /// </summary>
        public void reload_activity_docfiles(int activity_id)
        {
            if (cur_employee == null)
                reload_currentEmployee();

            if (!string.IsNullOrEmpty(Cur_MemberNo) && activity_id > 0)
            {
                // Wrapped in a new ObservableCollection and assigned through the property, so both
                // the list and count notifications fire.
                IEnumerable<DocFile> result = App.DatabaseFile.GetItems_ByParentId(activity_id);
                this.Activity_docfiles_list = new ObservableCollection<DocFile>(result);
            }
        }

        public void clear_activity_docfiles()
        {
            if (cur_employee == null)
                reload_currentEmployee();

            this.Activity_docfiles_list = null;
        }


        /// <summary>
        /// Never null: a missing employee or member number gives an empty string, which the
        /// IsNullOrEmpty checks elsewhere treat as "no member".
        /// </summary>
        public string Cur_MemberNo
        {
            get
            {
                if (cur_employee != null && !string.IsNullOrEmpty(cur_employee.MemberNo))
                    return cur_employee.MemberNo;
                return string.Empty;
            }
        }

        public string Cur_emp_category
        {
            get
            {
                if (cur_employee != null && !string.IsNullOrEmpty(cur_employee.emp_category))
                    return cur_employee.emp_category;
                // With no employee or an empty category, the full cycle type is reported as the
                // default.
                return raldevex_settings.CYCLETYPE_FULL;
            }
            // With no employee the assigned value is dropped.
            set
            {
                if (cur_employee != null)
                {
                    cur_employee.emp_category = value;
                    OnPropertyChanged("Cur_emp_category");
                }
            }
        }

        /// <summary>
        /// Reading this property reloads the cycle from raldevex_auth, and that reload goes through
        /// the setter below. The equality check in the setter stops repeated reads from re-raising
        /// every notification when the same cycle comes back.
        /// </summary>
        public EmpCycle Cur_cycle
        {
            get
            {
                reload_cycle();

                // Returns null while no employee is loaded, even if a cycle was fetched.
                if (cur_employee != null && cur_cycle != null)
                    return cur_cycle;
                return null;
            }
            set
            {
                if (cur_cycle == value)
                    return;

                try { 
                    cur_cycle = value;
                    OnPropertyChanged("Cur_cycle");

                    // Every flat Cur_cycle_* property reads cur_cycle, so all are re-announced; a
                    // new one needs its name added here.
                    OnPropertyChanged("Cur_cycle_CycleType");
                    OnPropertyChanged("Cur_cycle_CycleType_title");
                    OnPropertyChanged("Cur_cycle_PlanStatus");
                    OnPropertyChanged("Cur_cycle_LR_StepStatus");
                    OnPropertyChanged("Cur_cycle_Year"); OnPropertyChanged("Cur_cycle_YearsOutOfPractice");
                    OnPropertyChanged("Cur_cycle_StartDate");
                    OnPropertyChanged("Cur_cycle_StartDate_title");
                    OnPropertyChanged("Cur_cycle_DeadlineDate");
                    OnPropertyChanged("Cur_cycle_DeadlineDate_title");
                    OnPropertyChanged("Cur_cycle_OverdueDate");
                    OnPropertyChanged("Cur_cycle_OverdueDate_title");
                    OnPropertyChanged("Cur_cycle_ExtensionDate");
                    OnPropertyChanged("Cur_cycle_ExtensionDate_title");
                }
                catch (Exception ex)
                {

                }
            }
        }

        public string Cur_cycle_CycleType
        {
            get
            {
                // Fetched lazily only when no cycle is held, unlike the Cur_cycle getter, which
                // reloads on every read.
                if (cur_cycle == null)
                    reload_cycle();

                // A cycle whose MemberNo differs from the employee's counts as missing and yields
                // an empty string, as do a missing employee and an empty CycleType.
                if (cur_employee != null && cur_cycle != null && string.Equals(cur_employee.MemberNo, cur_cycle.MemberNo) && !string.IsNullOrEmpty(cur_cycle.CycleType))
                    return cur_cycle.CycleType;
                return string.Empty;
            }
        }
        public string Cur_cycle_CycleType_title
        {
            get
            {
                if (cur_cycle == null)
                    reload_cycle();

                // Maps the stored type code to its display title; any other code, or no usable
                // cycle, gives an empty string. Example: a CycleType equal to CYCLETYPE_REIN
                // returns CYCLETYPE_TITLE_REIN.
                if (Cur_cycle_CycleType.Equals(raldevex_settings.CYCLETYPE_FULL))
                    return raldevex_settings.CYCLETYPE_TITLE_FULL;
                else if (Cur_cycle_CycleType.Equals(raldevex_settings.CYCLETYPE_REIN))
                    return raldevex_settings.CYCLETYPE_TITLE_REIN;
                return string.Empty;
            }
        }
        public string Cur_cycle_PlanStatus
        {
            get
            {
                if (cur_cycle == null)
                    reload_cycle();

                // Same member-number match as the other cycle fields; a mismatch reads as an empty
                // status.
                if (cur_employee != null && cur_cycle != null && string.Equals(cur_employee.MemberNo, cur_cycle.MemberNo) && !string.IsNullOrEmpty(cur_cycle.PlanStatus))
                    return cur_cycle.PlanStatus;
                return string.Empty;
            }
        }
        public string Cur_cycle_LR_StepStatus
        {
            get
            {
                if (cur_cycle == null)
                    reload_cycle();

                if (cur_employee != null && cur_cycle != null && string.Equals(cur_employee.MemberNo, cur_cycle.MemberNo) && !string.IsNullOrEmpty(cur_cycle.LR_StepStatus))
                    return cur_cycle.LR_StepStatus;
                return string.Empty;
            }
        }
        public int Cur_cycle_Year
        {
            get
            {
                if (cur_cycle == null)
                    reload_cycle();

                // Years below MOBILE_PLAN_MIN_YEAR are treated as missing and reported as -1, as
                // is a missing or mismatched cycle.
                if (cur_employee != null && cur_cycle != null && string.Equals(cur_employee.MemberNo, cur_cycle.MemberNo) && cur_cycle.Year >= raldevex_settings.MOBILE_PLAN_MIN_YEAR)
                    return cur_cycle.Year;
                return -1;
            }
        }
        public int Cur_cycle_YearsOutOfPractice
        {
            get
            {
                if (cur_cycle == null)
                    reload_cycle();

                // -1 marks a missing value, so a real value of 0 years still passes the >= 0 test
                // and is returned.
                if (cur_employee != null && cur_cycle != null && string.Equals(cur_employee.MemberNo, cur_cycle.MemberNo) && cur_cycle.YearsOutOfPractice >= 0)
                    return cur_cycle.YearsOutOfPractice;
                return -1;
            }
        }
        public DateTime Cur_cycle_StartDate
        {
            get
            {
                if (cur_cycle == null)
                    reload_cycle();

                // DateTime.MinValue is the no-date marker for all four cycle dates. The _title
                // properties turn it into an empty string.
                if (cur_employee != null && cur_cycle != null && string.Equals(cur_employee.MemberNo, cur_cycle.MemberNo) && cur_cycle.StartDate > DateTime.MinValue)
                    return cur_cycle.StartDate;
                return DateTime.MinValue;
            }
        }
        public string Cur_cycle_StartDate_title
        {
            get
            {
                if (cur_cycle == null)
                    reload_cycle();

                // Example: a missing cycle or a StartDate of MinValue gives an empty title, and
                // any later date is formatted with raldevex_datetime.longdatePattern.
                if (Cur_cycle_StartDate > DateTime.MinValue)
                    return Cur_cycle_StartDate.ToString(raldevex_datetime.longdatePattern);
                return string.Empty;
            }
        }
        public DateTime Cur_cycle_DeadlineDate
        {
            get
            {
                if (cur_cycle == null)
                    reload_cycle();

                if (cur_employee != null && cur_cycle != null && string.Equals(cur_employee.MemberNo, cur_cycle.MemberNo) && cur_cycle.DeadlineDate > DateTime.MinValue)
                    return cur_cycle.DeadlineDate;
                return DateTime.MinValue;
            }
        }
        public string Cur_cycle_DeadlineDate_title
        {
            get
            {
                if (cur_cycle == null)
                    reload_cycle();

                // Same rule as the start-date title, applied to the deadline.
                if (Cur_cycle_DeadlineDate > DateTime.MinValue)
                    return Cur_cycle_DeadlineDate.ToString(raldevex_datetime.longdatePattern);
                return string.Empty;
            }
        }
        public DateTime Cur_cycle_OverdueDate
        {
            get
            {
                if (cur_cycle == null)
                    reload_cycle();

                if (cur_employee != null && cur_cycle != null && string.Equals(cur_employee.MemberNo, cur_cycle.MemberNo) && cur_cycle.OverdueDate > DateTime.MinValue)
                    return cur_cycle.OverdueDate;
                return DateTime.MinValue;
            }
        }
        public string Cur_cycle_OverdueDate_title
        {
            get
            {
                if (cur_cycle == null)
                    reload_cycle();

                // Same rule as the start-date title, applied to the overdue date.
                if (Cur_cycle_OverdueDate > DateTime.MinValue)
                    return Cur_cycle_OverdueDate.ToString(raldevex_datetime.longdatePattern);
                return string.Empty;
            }
        }
        public DateTime Cur_cycle_ExtensionDate
        {
            get
            {
                if (cur_cycle == null)
                    reload_cycle();

                if (cur_employee != null && cur_cycle != null && string.Equals(cur_employee.MemberNo, cur_cycle.MemberNo) && cur_cycle.ExtensionDate > DateTime.MinValue)
                    return cur_cycle.ExtensionDate;
                return DateTime.MinValue;
            }
        }
        public string Cur_cycle_ExtensionDate_title
        {
            get
            {
                if (cur_cycle == null)
                    reload_cycle();

                // Same rule as the start-date title, applied to the extension date.
                if (Cur_cycle_ExtensionDate > DateTime.MinValue)
                    return Cur_cycle_ExtensionDate.ToString(raldevex_datetime.longdatePattern);
                return string.Empty;
            }
        }


        public GoalActivity Cur_activity
        {
            get
            {
                if (cur_activity != null)
                    return cur_activity;
                else
                    return null;
            }
            // Replacing the activity notifies every Cur_activity__ field property too, so bound
            // views show the new activity's values. A new field property needs its name added here.
            set
            {
                // There is no equality check, so assigning the same activity again still re-raises
                // every notification. That is how reload refreshes views bound to an unchanged
                // activity.
                cur_activity = value;
                OnPropertyChanged("Cur_activity");
                OnPropertyChanged("Cur_activity__Year");
                OnPropertyChanged("Cur_activity__Activity_type_index");
                OnPropertyChanged("Cur_activity__Cycle_Type_Title");
                OnPropertyChanged("Cur_activity__Course_title");
                OnPropertyChanged("Cur_activity__Provider");
                OnPropertyChanged("Cur_activity__CEUs");
                OnPropertyChanged("Cur_activity__Details");
                OnPropertyChanged("Cur_activity__CompletedDate");
                OnPropertyChanged("Cur_activity__Accredited_hours");
                OnPropertyChanged("Cur_activity__Nonaccredited_hours");
            }
        }
        public int Cur_activity__Year
        {
            get
            {
                // Defaults when no activity is held: 0 here, -1 for the type index, empty strings
                // for text, 0 for hours and CEUs, and MinValue for the completed date.
                if (cur_activity != null) return cur_activity.Year;
                return 0;
            }
            set
            {
                // Setters write into the held GoalActivity instance itself, so any other holder of
                // that instance sees the edit. With no activity the value is dropped, and a
                // notification fires only when the value actually changes.
                if (cur_activity != null)
                {
                    if (cur_activity.Year != value)
                    {
                        cur_activity.Year = value;
                        OnPropertyChanged("Cur_activity__Year");
                    }

                }
            }
        }
        public int Cur_activity__Activity_type_index
        {
            get
            {
                if (cur_activity != null) return cur_activity.Activity_type_index;
                // -1 rather than 0 is returned when no activity is held.
                return -1;
            }
            set
            {
                if (cur_activity != null)
                {
                    if (cur_activity.Activity_type_index != value)
                    {
                        cur_activity.Activity_type_index = value;
                        OnPropertyChanged("Cur_activity__Activity_type_index");
                    }

                }
            }
        }
        public string Cur_activity__Cycle_Type_Title
        {
            get
            {
                if (cur_activity != null) return cur_activity.Cycle_Type_Title;
                return string.Empty;
            }
            set
            {
                if (cur_activity != null)
                {
                    if (cur_activity.Cycle_Type_Title != value)
                    {
                        cur_activity.Cycle_Type_Title = value;
                        OnPropertyChanged("Cur_activity__Cycle_Type_Title");
                    }

                }
            }
        }
        public string Cur_activity__Course_title
        {
            get
            {
                if (cur_activity != null) return cur_activity.Course_title;
                return string.Empty;
            }
            set
            {
                if (cur_activity != null)
                {
                    if (cur_activity.Course_title != value)
                    {
                        cur_activity.Course_title = value;
                        OnPropertyChanged("Cur_activity__Course_title");
                    }

                }
            }
        }
        public string Cur_activity__Provider
        {
            get
            {
                if (cur_activity != null) return cur_activity.Provider;
                return string.Empty;
            }
            set
            {
                if (cur_activity != null)
                {
                    if (cur_activity.Provider != value)
                    {
                        cur_activity.Provider = value;
                        OnPropertyChanged("Cur_activity__Provider");
                    }

                }
            }
        }
        public double Cur_activity__CEUs
        {
            get
            {
                if (cur_activity != null) return cur_activity.CEUs;
                return 0;
            }
            set
            {
                if (cur_activity != null)
                {
                    // Compared with exact double equality, so any difference at all is written and
                    // notified.
                    if (cur_activity.CEUs != value)
                    {
                        cur_activity.CEUs = value;
                        OnPropertyChanged("Cur_activity__CEUs");
                    }

                }
            }
        }
        public string Cur_activity__Details
        {
            get
            {
                if (cur_activity != null) return cur_activity.Details;
                return string.Empty;
            }
            set
            {
                if (cur_activity != null)
                {
                    if (cur_activity.Details != value)
                    {
                        cur_activity.Details = value;
                        OnPropertyChanged("Cur_activity__Details");
                    }

                }
            }
        }
        public DateTime Cur_activity__CompletedDate
        {
            get
            {
                if (cur_activity != null) return cur_activity.CompletedDate;
                return DateTime.MinValue;
            }
            set
            {
                if (cur_activity != null)
                {
                    // A set to DateTime.MinValue is stored like any other date; only the getter's
                    // no-activity fallback uses it as a marker.
                    if (cur_activity.CompletedDate != value)
                    {
                        cur_activity.CompletedDate = value;
                        OnPropertyChanged("Cur_activity__CompletedDate");
                    }

                }
            }
        }
        public double Cur_activity__Accredited_hours
        {
            get
            {
                if (cur_activity != null) return cur_activity.Accredited_hours;
                return 0;
            }
            set
            {
                if (cur_activity != null)
                {
                    // Same write-through and change-only notification as the other activity
                    // fields.
                    if (cur_activity.Accredited_hours != value)
                    {
                        cur_activity.Accredited_hours = value;
                        OnPropertyChanged("Cur_activity__Accredited_hours");
                    }

                }
            }
        }
        public double Cur_activity__Nonaccredited_hours
        {
            get
            {
                if (cur_activity != null) return cur_activity.Nonaccredited_hours;
                return 0;
            }
            set
            {
                if (cur_activity != null)
                {
                    if (cur_activity.Nonaccredited_hours != value)
                    {
                        cur_activity.Nonaccredited_hours = value;
                        OnPropertyChanged("Cur_activity__Nonaccredited_hours");
                    }

                }
            }
        }
        public ObservableCollection<DocFile> Activity_docfiles_list
        {
            get
            {
                // Hidden as null while no member number is known, even if a list is still stored
                // in the field.
                if (!string.IsNullOrEmpty(this.Cur_MemberNo))
                    return activity_docfiles_list;
                else
                    return null;
            }
            set
            {
                activity_docfiles_list = value;
                // Reading the property recomputes the count and stores it here. Example: a 3-item
                // list sets it to 3, and null resets it to 0 because the getter then returns 0.
                count_activity_docfiles = this.Count_activity_docfiles;
                OnPropertyChanged("Activity_docfiles_list");
                OnPropertyChanged("Count_activity_docfiles");
            }
        }
        public int Count_activity_docfiles
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Cur_MemberNo) && activity_docfiles_list != null)
                {
                    // Refreshed on each read so the field matches the live collection after items
                    // are added or removed.
                    count_activity_docfiles = activity_docfiles_list.Count;
                    return count_activity_docfiles;
                }

                // Zero both without a member number and with a null list; the cached field is not
                // touched on this path.
                return 0;
            }
        }
    }
}
