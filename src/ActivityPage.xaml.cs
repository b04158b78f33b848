/*
 * Builds, entirely in code, the form for editing one learning activity, and handles saving and
 * deleting it. Each input binds to a flattened Cur_activity__ property of an Activity_ViewModel
 * that is set as BindingContext elsewhere, so nothing is shown until that context arrives. On
 * appearing, an activity with id 0 is saved first so it gets an id. The view model is then
 * reloaded and rebound, and the hour fields are normalized. Completion-date limits are computed
 * from the activity's cycle dates, and required fields are colored. Save fills missing member,
 * date, year and cycle fields before writing to App.DatabaseActivity, and delete asks for
 * confirmation before removing the record and refreshing the goal page. The page shares
 * App.filesFrame and the currentDateTime field with its helper methods, and several of those
 * methods rewrite that field.
 */
using System;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CaltaVan {
        /********BEGIN activity page****************************************************/

        public class ActivityPage : RaldevexContentPageBase {



        /// <summary>
        /// Year-month-day format strings with a four-digit year and two-digit month and day.
        /// datePattern sets how the completion date picker displays its value.
        /// </summary>
        public static readonly string datetimePattern = "yyyy-MM-dd HH:mm:ss";
        public static readonly string datePattern = "yyyy-MM-dd";

        /// <summary>
        /// A single frame instance owned by App and reused rather than built per page. The
        /// constructor takes it, points it back at this page and binds its list to this page's
        /// document files.
        /// </summary>
        public FilesFrame filesFrame;

        /// <summary>
        /// Scratch "now" value. It is rewritten by save, by both completion-date getters and by
        /// is_within_activity_cycle_dates, which sets it to whatever date it is given.
        /// </summary>
        private DateTime currentDateTime;
        /// <summary>
        /// Value from getCurrentDate_timeMax. The date getters use it as the default upper limit
        /// for the completion date whenever no later cycle limit applies.
        /// </summary>
        private DateTime currentDateTime_midnight;
        /// <summary>
        /// Results of the last get_completiondate_minDate and get_completiondate_maxDate calls.
        /// They are stored here as well as returned.
        /// </summary>
        private DateTime completiondate_minDate;
        private DateTime completiondate_maxDate;

        Picker activityTypePicker;
        Entry courseTitleEntry;
        Entry providerEntry;
        Editor detailsEditor;
        /// <summary>
        /// Public, unlike its neighbours. check_hours and update_files_frameList read its text
        /// directly instead of going through the view model.
        /// </summary>
        public Entry accreditedhoursValueEntry;
        Entry nonaccreditedhoursValueEntry;

        DatePicker completiondateDatePicker;


        /// <summary>
        /// Creates every control and wires its binding path, but sets no BindingContext. The paths
        /// resolve only once a view model is assigned, and until then the event handlers find a
        /// null context and do nothing.
        /// </summary>
        public ActivityPage()
        {
            BackgroundColor = raldevex_settings.page_bgcolor;

            // Seeds the shared time fields. The date-limit methods take fresh values each time
            // they run.
            currentDateTime = DateTime.Now;
            currentDateTime_midnight = CaltaVan.raldevex_common.getCurrentDate_timeMax();


            // Shows the logo in the navigation bar and keeps the bar visible, so the back button
            // is there for the Navigation.PopAsync calls made after save or delete.
            NavigationPage.SetTitleIcon(this, raldevex_settings.imgfile_icon_logo_white);
            Title = "Learning Activity";
            NavigationPage.SetHasNavigationBar(this, true);


            // Page heading. It is added to the layout only on UWP and iOS, as the platform check
            // further down shows.
            Label headerLabel = new Label
            {
                Text = "Learning Activity",
                TextColor = raldevex_settings.page_color_title,
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(raldevex_settings.page_header_fontsize_named, typeof(Label)),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };

            Label goalActivityTypeTag_Label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(raldevex_settings.page_header_fontsize_named, typeof(Label)),
                TextColor = raldevex_settings.activity_color,
                VerticalTextAlignment = TextAlignment.Center
            };
            // Shows the cycle type title of the current activity above the form.
            goalActivityTypeTag_Label.SetBinding(Label.TextProperty, "Cur_activity__Cycle_Type_Title");

            Label yearHeaderLabel = new Label
            {
                Text = "Year: ",
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = raldevex_settings.activity_color
            };
            Label yearValueLabel = new Label
            {
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = raldevex_settings.activity_color
            };
            // The year is display-only here. save assigns it when the stored value is at or below
            // the configured minimum.
            yearValueLabel.SetBinding(Label.TextProperty, "Cur_activity__Year");

            StackLayout yearStackLayout = new StackLayout
            {
                Padding = new Thickness(0, 0, raldevex_settings.stacklayout_h_padding_leftright, 0),
                Spacing = raldevex_settings.stacklayout_h_spacing,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Children = {
                    yearHeaderLabel,
                    yearValueLabel
                }
            };

            Label activityTypeHeaderLabel = new Label
            {
                Text = "3. What were your learning activities?",
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                TextColor = raldevex_settings.activity_color
            };

            Label activityTypeLabel = new Label
            {
                Text = "Type of Learning Activity: (*)",
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = raldevex_settings.activity_color
            };
            // The choice is stored by position, so the item list must stay in the same order as
            // the index the view model holds.
            activityTypePicker = new Picker
            {
                Title = "Activity Type...",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = raldevex_settings.activity_entry_bgcolor,
            };
            // Items come from the dictionary's values in enumeration order, and that order is what
            // Cur_activity__Activity_type_index refers to.
            foreach (var activityType in ActivityLocalDB.activityActivityTypeDict.Values)
            {
                activityTypePicker.Items.Add(activityType);
            }
            // The binding moves the selected position, not the text. The handler below keeps the
            // text in step.
            activityTypePicker.SetBinding(Picker.SelectedIndexProperty, "Cur_activity__Activity_type_index");
            // Runs on user picks and also when the binding changes the index. It copies the chosen
            // text into Activity_type and marks an empty or default choice with the error color.
            activityTypePicker.SelectedIndexChanged += (sender, args) =>
            {
                try
                {
                    // During construction and rebinding the context can be null, and then the
                    // picker is left alone.
                    if (BindingContext == null) { }
                    else
                    {
                        GoalActivity tmpActivity = ((Activity_ViewModel)this.BindingContext).Cur_activity;

                        string tmpstr = string.Empty;
                        // -1 means nothing is selected, which is treated the same as an empty
                        // type.
                        if (activityTypePicker.SelectedIndex == -1) { tmpstr = string.Empty; }
                        else { tmpstr = activityTypePicker.Items[activityTypePicker.SelectedIndex]; }

                        // The default placeholder entry counts as missing, because the type is a
                        // required (*) field.
                        if (string.IsNullOrEmpty(tmpstr) ||
                            tmpstr.Equals(raldevex_settings.GOAL_ACTIVITY_TYPE_SELECTION_DEFAULT)) {
                            activityTypePicker.BackgroundColor = raldevex_settings.raldevex_color_error;
                        }
                        else { activityTypePicker.BackgroundColor = raldevex_settings.activity_entry_bgcolor; }

                        if (tmpActivity != null) {
                            // The plain text is written onto the model in addition to the bound
                            // index, so both stay in agreement.
                            tmpActivity.Activity_type = tmpstr;
                        }
                    }
                }
                catch (Exception) { }
            };

            Label courseTitleLabel = new Label
            {
                Text = "Course Title: ",
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = raldevex_settings.activity_color
            };
            courseTitleEntry = new Entry
            {
                Keyboard = Keyboard.Default,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Entry)),
                TextColor = raldevex_settings.activity_entry_color,
                BackgroundColor = raldevex_settings.activity_entry_bgcolor,
                Placeholder = "Course Title...",
            };
            // Entry.Text binds two-way by default, so typing updates the view model property
            // directly.
            courseTitleEntry.SetBinding(Entry.TextProperty, "Cur_activity__Course_title");

            Label providerLabel = new Label
            {
                Text = "Provider: ",
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = raldevex_settings.activity_color
            };
            providerEntry = new Entry
            {
                Keyboard = Keyboard.Default,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Entry)),
                TextColor = raldevex_settings.activity_entry_color,
                BackgroundColor = raldevex_settings.activity_entry_bgcolor,
                Placeholder = "Provider...",
            };
            providerEntry.SetBinding(Entry.TextProperty, "Cur_activity__Provider");

            Label ceusHeaderLabel = new Label
            {
                Text = "CEUs: ",
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = raldevex_settings.activity_color
            };
            // The initial "0" shows only until the binding supplies Cur_activity__CEUs.
            Entry CEUsEntry = new Entry
            { 
                Keyboard = Keyboard.Numeric,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Entry)),
                TextColor = raldevex_settings.activity_entry_color,
                BackgroundColor = raldevex_settings.activity_entry_bgcolor,
                Text = "0"
            };
            CEUsEntry.SetBinding(Entry.TextProperty, "Cur_activity__CEUs");
            // On Completed the text is reformatted to two decimals. Input that cannot be parsed
            // becomes 0, so "1.5" shows as "1.50" and "abc" as "0.00", and the rewrite flows back
            // through the binding.
            CEUsEntry.Completed += (object sender, EventArgs e) =>
            {
                try
                {
                    double tmpCEUs = 0;
                    if (!double.TryParse(CEUsEntry.Text, out tmpCEUs))
                    { tmpCEUs = 0; }
                    CEUsEntry.Text = string.Format("{0:F2}", tmpCEUs);
                }
                catch (Exception) { }
            };

            Label detailsLabel = new Label
            {
                Text = "Activity Details: (*)",
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = raldevex_settings.activity_color
            };
            // The minimum and the requested height are both set to the same value so the editor
            // keeps a fixed multi-line area.
            detailsEditor = new Editor
            {
                Keyboard = Keyboard.Default,
                FontSize = (int)Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Editor)),
                BackgroundColor = raldevex_settings.activity_entry_bgcolor,

                MinimumHeightRequest = raldevex_settings.activity_editor_height,
                HeightRequest = raldevex_settings.activity_editor_height
            };
            detailsEditor.SetBinding(Editor.TextProperty, "Cur_activity__Details");
            // Details are required (*). When editing finishes, an empty editor turns the error
            // color and any text restores the normal background.
            detailsEditor.Completed += (object sender, EventArgs e) =>
            {
                try
                {
                    if (string.IsNullOrEmpty(detailsEditor.Text))
                    {
                        detailsEditor.BackgroundColor = raldevex_settings.raldevex_color_error;
                    }
                    else
                    {
                        detailsEditor.BackgroundColor = raldevex_settings.activity_entry_bgcolor;
                    }
                }
                catch (Exception) { }
            };

            Label accreditedhoursLabel = new Label
            {
                Text = "Accredited Hours:",
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = raldevex_settings.activity_color
            };
            // Together with the non-accredited entry, this value decides both the hours warning
            // and the color of the files frame.
            accreditedhoursValueEntry = new Entry
            {
                Keyboard = Keyboard.Numeric,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Entry)),
                TextColor = raldevex_settings.activity_entry_color,
                BackgroundColor = raldevex_settings.activity_entry_bgcolor
            };
            accreditedhoursValueEntry.SetBinding(Entry.TextProperty, "Cur_activity__Accredited_hours");
            // Finishing either hour entry runs check_hours. That call normalizes both entries, not
            // only the one that raised the event.
            accreditedhoursValueEntry.Completed += (object sender, EventArgs e) =>
            {
                try
                {
                    check_hours();
                }
                catch (Exception) { }
            };

            // Places the label and the entry side by side with no gap.
            StackLayout accreditedhoursStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0,
                Children = {
                    accreditedhoursLabel,
                    accreditedhoursValueEntry
                    }
                };

            Label nonaccreditedhoursLabel = new Label
            {
                Text = "Non-Accredited Hours:",
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = raldevex_settings.activity_color
            };
            nonaccreditedhoursValueEntry = new Entry
            {
                Keyboard = Keyboard.Numeric,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Entry)),
                TextColor = raldevex_settings.activity_entry_color,
                BackgroundColor = raldevex_settings.activity_entry_bgcolor
            };
            nonaccreditedhoursValueEntry.SetBinding(Entry.TextProperty, "Cur_activity__Nonaccredited_hours");
            nonaccreditedhoursValueEntry.Completed += (object sender, EventArgs e) =>
            {
                try
                {
                    check_hours();
                }
                catch (Exception) { }
            };

            StackLayout nonaccreditedhoursStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0,
                Children = {
                    nonaccreditedhoursLabel,
                    nonaccreditedhoursValueEntry
                    }
                };

            Label completiondateLabel = new Label
            {
                Text = "Completion Date: (*)",
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = raldevex_settings.activity_color
            };
            // MinimumDate and MaximumDate are not set here.
            // refresh_datePickers_MinimumMaximumDates sets them on appearing from the activity's
            // cycle dates.
            completiondateDatePicker = new DatePicker
            {
                BackgroundColor = raldevex_settings.activity_entry_bgcolor,
                Format = datePattern
            };
            // The picked date writes back to the completion date of the current activity.
            completiondateDatePicker.SetBinding(DatePicker.DateProperty, "Cur_activity__CompletedDate");
            completiondateDatePicker.DateSelected += (object sender, DateChangedEventArgs e) =>
            {
            };

            // Because the shared frame is placed inside this page's layout, it inherits the page's
            // BindingContext and can bind its list to Activity_docfiles_list.
            filesFrame = App.filesFrame;
            // Gives the shared frame a reference to this page instance.
            filesFrame.activityPage = this;
            filesFrame.listView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "Activity_docfiles_list");

            Button saveButton = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons,
                TextColor = raldevex_settings.activity_color_actionbuttons,
                Image = raldevex_settings.imgfile_icon_save_white,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Button)),
                Text = "Save Draft Activity",
            };
            // The button is disabled while the handler runs to block repeated taps during the
            // awaited navigation, and it is re-enabled afterwards whatever the outcome. Any
            // exception is swallowed before that point.
            saveButton.Clicked += async (object sender, EventArgs e) =>
            {
                try
                {
                    ((Button)sender).IsEnabled = false;
                    ((Button)sender).BackgroundColor = raldevex_settings.button_bgcolor_disabled;

                    // Without a signed-in employee there is nothing to save against, so the app is
                    // swapped to the login page instead.
                    if (raldevex_auth.CurrentEmployee == null)
                    {
                        Application.Current.MainPage = App.loginPage;
                    }
                    else
                    {
                        // The page closes only when the save succeeds; a failed save shows its
                        // error alert and keeps the edits here to correct and retry.
                        if (save() > 0)
                            await Navigation.PopAsync();
                    }
                }
                catch (Exception) { }

                ((Button)sender).IsEnabled = true;
                ((Button)sender).BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons;
            };
            Button deleteButton = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = raldevex_settings.button_bgcolor_delete,
                TextColor = raldevex_settings.activity_color_actionbuttons,
                Image = raldevex_settings.imgfile_icon_delete_white,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Button)),
                Text = "Delete",
            };
            // Asks for confirmation, deletes through App.Raldevex_Auth, then refreshes the goal's
            // activity list and the goal page before leaving.
            deleteButton.Clicked += async (object sender, EventArgs e) =>
            {
                try
                {
                    ((Button)sender).IsEnabled = false;
                    ((Button)sender).BackgroundColor = raldevex_settings.button_bgcolor_disabled;

                    // Same session check as save. The button is restored here and again after the
                    // try block.
                    if (raldevex_auth.CurrentEmployee == null) {
                        Application.Current.MainPage = App.loginPage;
                        ((Button)sender).IsEnabled = true;
                        ((Button)sender).BackgroundColor = raldevex_settings.button_bgcolor_delete;
                    }
                    else{
                        // If BindingContext is not an Activity_ViewModel, the cast throws and the
                        // outer catch only restores the button.
                        GoalActivity tmp_activity = ((Activity_ViewModel)this.BindingContext).Cur_activity;
                        if (tmp_activity == null) { }
                        else {
                            // DisplayAlert returns true for the "Delete" button and false for
                            // "Cancel".
                            var answer = await DisplayAlert("Delete Activity?", "Are you sure you want to delete this activity?", "Delete", "Cancel");
                            if (answer) {
                                int delresult = App.Raldevex_Auth.clean_delete_activity(tmp_activity.id);
                                // The page is popped only when the delete reports a positive
                                // result and a current goal exists whose list can be refreshed.
                                // Otherwise the page stays open.
                                if (delresult > 0 &&
                                    App.GoalViewModel != null && App.GoalViewModel.Cur_goal != null)
                                {
                                    // Reloads the goal's activities and rebuilds the goal page
                                    // list so the deleted entry disappears there before this page
                                    // closes.
                                    App.GoalViewModel.reload_goalActivities(App.GoalViewModel.Cur_goal.id);
                                    App.goalPage.update_activity_frameList();

                                    await Navigation.PopAsync();
                                }
                            }
                        }
                    }
                }
                catch (Exception) { }

                ((Button)sender).IsEnabled = true;
                ((Button)sender).BackgroundColor = raldevex_settings.button_bgcolor_delete;
            };

            // Save and Delete share the row and expand to fill it.
            StackLayout actionButtonStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, raldevex_settings.activity_stacklayout_actionbuttons_padding_top, 0, 0),
                Spacing = raldevex_settings.activity_stacklayout_actionbuttons_spacing,
                Children = {
                    saveButton,
                    deleteButton
                }
            };


            var parentStackLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(raldevex_settings.stacklayout_padding),
                Spacing = raldevex_settings.stacklayout_spacing,
                BackgroundColor = raldevex_settings.page_bgcolor
            };

            // Only UWP and iOS add the in-page heading. Other platforms rely on the navigation bar
            // title.
            if (App.deviceInfo_platform.Equals(Xamarin.Essentials.DevicePlatform.UWP) ||
                App.deviceInfo_platform.Equals(Xamarin.Essentials.DevicePlatform.iOS))
            { parentStackLayout.Children.Add(headerLabel); }

            // The order of these additions is the top-to-bottom order of the form.
            parentStackLayout.Children.Add(goalActivityTypeTag_Label);
            parentStackLayout.Children.Add(yearStackLayout);
            parentStackLayout.Children.Add(activityTypeHeaderLabel);
            parentStackLayout.Children.Add(activityTypeLabel);
            parentStackLayout.Children.Add(activityTypePicker);
            parentStackLayout.Children.Add(courseTitleLabel);
            parentStackLayout.Children.Add(courseTitleEntry);
            parentStackLayout.Children.Add(providerLabel);
            parentStackLayout.Children.Add(providerEntry);
            parentStackLayout.Children.Add(ceusHeaderLabel);
            parentStackLayout.Children.Add(CEUsEntry);
            parentStackLayout.Children.Add(detailsLabel);
            parentStackLayout.Children.Add(detailsEditor);
            parentStackLayout.Children.Add(accreditedhoursStackLayout);
            parentStackLayout.Children.Add(nonaccreditedhoursStackLayout);
            parentStackLayout.Children.Add(completiondateLabel);
            parentStackLayout.Children.Add(completiondateDatePicker);

            // The shared files frame sits between the date picker and the action buttons.
            parentStackLayout.Children.Add(filesFrame);

            parentStackLayout.Children.Add(actionButtonStackLayout);


            // The ScrollView lets the long form scroll on small screens.
            var contentView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = parentStackLayout
            };
            Content = contentView;
        }//******END ActivityPage() CTOR************************/

        /********Businesss Functions BEGIN**********************************************/
        int save()
        {
            // Returns the database result, which is above zero on success, or -1. Every failure
            // path except the login redirect shows an alert. The alerts are not awaited, so
            // callers continue immediately.
            try
            {
                // Without a view model there is no activity to write.
                if (BindingContext == null)
                {
                    DisplayAlert("ERROR", "Failed to Save. (Context)", "OK");
                    return -1;
                }
                else
                {
                    // Refreshes "now" so a first save stamps the current time as the creation
                    // date.
                    currentDateTime = DateTime.Now;
                    Activity_ViewModel tmpViewModel = (Activity_ViewModel)this.BindingContext;
                    GoalActivity tmpActivity = tmpViewModel.Cur_activity;

                    if (tmpActivity != null)
                    {
                        // A record without a member number takes the signed-in employee's number.
                        // If none is available, the app goes to the login page and returns -1 with
                        // no alert.
                        if (string.IsNullOrEmpty(tmpActivity.MemberNo))
                        {
                            if (raldevex_auth.CurrentEmployee == null || string.IsNullOrEmpty(raldevex_auth.CurrentEmployee.MemberNo))
                            {
                                Application.Current.MainPage = App.loginPage;
                                return -1;
                            }

                            tmpActivity.MemberNo = raldevex_auth.CurrentEmployee.MemberNo;
                        }

                        // A default DateTime has the ticks of DateTime.MinValue, which marks a
                        // creation date that was never set.
                        long activityCreateDate_ticks = tmpActivity.CreateDate.Ticks;
                        if (activityCreateDate_ticks == DateTime.MinValue.Ticks)
                        { tmpActivity.CreateDate = currentDateTime; }

                        // A year at or below the minimum is replaced by the cycle year when that
                        // reaches the minimum, or else by the minimum itself. An activity with
                        // year 0 and a cycle year below the minimum ends up with the minimum.
                        if (tmpActivity.Year <= raldevex_settings.MOBILE_CPD_ACTIVITY_MIN_YEAR)
                        {
                            tmpActivity.Year = (tmpViewModel.Cur_cycle_Year >= raldevex_settings.MOBILE_CPD_ACTIVITY_MIN_YEAR) ? tmpViewModel.Cur_cycle_Year : raldevex_settings.MOBILE_CPD_ACTIVITY_MIN_YEAR;
                        }

                        //cycle ------> 
                        if (string.IsNullOrEmpty(tmpActivity.Cycle_Type))
                        { tmpActivity.Cycle_Type = tmpViewModel.Cur_cycle_CycleType; }
                        // Cycle values are copied from the view model only when empty, zero or
                        // DateTime.MinValue, so an activity that already has cycle data keeps it
                        // on later saves.
                        if (string.IsNullOrEmpty(tmpActivity.Cycle_Type_Title))
                        { tmpActivity.Cycle_Type_Title = tmpViewModel.Cur_cycle_CycleType_title; }
                        if (tmpActivity.Cycle_YearsOutOfPractice <= 0)
                        { tmpActivity.Cycle_YearsOutOfPractice = tmpViewModel.Cur_cycle_YearsOutOfPractice; }

                        // DateTime.MinValue marks a cycle date that is unset.
                        if (tmpActivity.Cycle_StartDate == DateTime.MinValue)
                        { tmpActivity.Cycle_StartDate = tmpViewModel.Cur_cycle_StartDate; }
                        if (tmpActivity.Cycle_DeadlineDate == DateTime.MinValue)
                        { tmpActivity.Cycle_DeadlineDate = tmpViewModel.Cur_cycle_DeadlineDate; }
                        if (tmpActivity.Cycle_OverdueDate == DateTime.MinValue)
                        { tmpActivity.Cycle_OverdueDate = tmpViewModel.Cur_cycle_OverdueDate; }
                        if (tmpActivity.Cycle_ExtensionDate == DateTime.MinValue)
                        { tmpActivity.Cycle_ExtensionDate = tmpViewModel.Cur_cycle_ExtensionDate; }

                        // A result of zero or less falls through to the failure alert and -1.
                        int returnResult = App.DatabaseActivity.SaveItem(tmpActivity);
                        if (returnResult > 0)
                        {
                            // Reloads the parent goal's activities so the goal page shows the
                            // saved state.
                            App.GoalViewModel.reload_goalActivities(tmpActivity.id_parent);

                            return returnResult;
                        }
                    }
                }
            }
            catch (Exception) { }

            DisplayAlert("ERROR", "Failed to Save.", "OK");
            return -1;
        }

        //2023/07/27 --> check if in dates
        bool is_within_activity_cycle_dates(DateTime inDateTime)
        {
            // Returns true only for a saved activity (id above 0) of cycle type CYCLETYPE_FULL or
            // CYCLETYPE_REIN, and only when the date is at or after the cycle start and on or
            // before a deadline, overdue or extension date that is set. Both cycle types apply the
            // same three tests. For example, a date past the deadline but before a set overdue
            // date still counts as inside. Any other case, including a null context, returns
            // false.
            try
            {
                // Side effect: the shared currentDateTime field takes the given value. Callers
                // pass DateTime.Now, which they have already stored there.
                currentDateTime = inDateTime;
                if (BindingContext == null) { }
                else
                {
                    Activity_ViewModel tmpViewModel = (Activity_ViewModel)this.BindingContext;
                    GoalActivity tmpActivity = tmpViewModel.Cur_activity;

                    if (tmpActivity != null && tmpActivity.id > 0)
                    {
                        // Dates not after datepickerMinDate count as unset. An unset start becomes
                        // DateTime.MinValue, so the lower bound always passes, and an unset end
                        // date fails its "> MinValue" test and is skipped.
                        DateTime currentPeriod_start = tmpActivity.Cycle_StartDate > raldevex_settings.datepickerMinDate ? tmpActivity.Cycle_StartDate : DateTime.MinValue;
                        DateTime currentPeriod_deadline = tmpActivity.Cycle_DeadlineDate > raldevex_settings.datepickerMinDate ? tmpActivity.Cycle_DeadlineDate : DateTime.MinValue;
                        DateTime currentPeriod_overdue = tmpActivity.Cycle_OverdueDate > raldevex_settings.datepickerMinDate ? tmpActivity.Cycle_OverdueDate : DateTime.MinValue;
                        DateTime currentPeriod_extension = tmpActivity.Cycle_ExtensionDate > raldevex_settings.datepickerMinDate ? tmpActivity.Cycle_ExtensionDate : DateTime.MinValue;

                        if (tmpActivity.Cycle_Type == raldevex_settings.CYCLETYPE_FULL)
                        {
                            if (currentDateTime >= currentPeriod_start &&
                                (currentPeriod_deadline > DateTime.MinValue && currentDateTime <= currentPeriod_deadline)
                                ) { return true; }
                            else if (currentDateTime >= currentPeriod_start &&
                                (currentPeriod_overdue > DateTime.MinValue && currentDateTime <= currentPeriod_overdue)
                                ) { return true; }
                            else if (currentDateTime >= currentPeriod_start &&
                                (currentPeriod_extension > DateTime.MinValue && currentDateTime <= currentPeriod_extension)
                                ) { return true; }
                            else { return false; }
                        }
                        else if (tmpActivity.Cycle_Type == raldevex_settings.CYCLETYPE_REIN)
                        {
                            if (currentDateTime >= currentPeriod_start &&
                                (currentPeriod_deadline > DateTime.MinValue && currentDateTime <= currentPeriod_deadline)
                                ) { return true; }
                            else if (currentDateTime >= currentPeriod_start &&
                                (currentPeriod_overdue > DateTime.MinValue && currentDateTime <= currentPeriod_overdue)
                                ) { return true; }
                            else if (currentDateTime >= currentPeriod_start &&
                                (currentPeriod_extension > DateTime.MinValue && currentDateTime <= currentPeriod_extension)
                                ) { return true; }
                            else { return false; }
                        }
                    }
                }
            }
            catch (Exception) { }

            return false;
        }

        /// <summary>
        /// Computes and caches the earliest allowed completion date. Without a BindingContext it
        /// reads raldevex_auth.CurrentCycle, and otherwise it reads the cycle dates stored on a
        /// saved activity. CYCLETYPE_FULL gives the cycle start. CYCLETYPE_REIN gives one year back
        /// plus one day, counted either from now or from the deadline. Every other case returns the
        /// current time.
        /// </summary>
        DateTime get_completiondate_minDate()
        {
            // Assigned before branching. With a null context is_within_activity_cycle_dates
            // returns false, but only the context branch reads the value.
            bool inDates;

            try
            {
                currentDateTime = DateTime.Now;
                // Now minus one year plus one day, so a completion on the same calendar day one
                // year ago, or earlier, is excluded.
                DateTime tmp_currentDate_minus1year = currentDateTime.AddYears(-1);
                DateTime firstCourseProgram_completionDate_minimum = tmp_currentDate_minus1year.AddDays(1);
                inDates = is_within_activity_cycle_dates(currentDateTime);

                if (BindingContext == null)
                {
                    if (raldevex_auth.CurrentCycle != null)
                    {
                        // An unset cycle start falls back to now, which leaves no past dates to
                        // choose.
                        DateTime currentPeriod_start = raldevex_auth.CurrentCycle.StartDate > raldevex_settings.datepickerMinDate ? raldevex_auth.CurrentCycle.StartDate : currentDateTime;
                        //2023/07/27 --> GOALHR-37-42 --> Start Date to Deadline Date ---------------->
                        if (raldevex_auth.CurrentCycle.CycleType == raldevex_settings.CYCLETYPE_FULL)
                        {   //2023/07/18 --> GOALHR-55 --> Original Completion Date minimum is before the Start Date
                            completiondate_minDate = currentPeriod_start;
                            return completiondate_minDate;
                        }
                        else if (raldevex_auth.CurrentCycle.CycleType == raldevex_settings.CYCLETYPE_REIN)
                        {
                            // Without a context, REIN always uses the rolling one-year window
                            // counted from today.
                            completiondate_minDate = firstCourseProgram_completionDate_minimum;
                            return completiondate_minDate;
                        }
                    }
                }
                else
                {
                    Activity_ViewModel tmpViewModel = (Activity_ViewModel)this.BindingContext;
                    GoalActivity tmpActivity = tmpViewModel.Cur_activity;

                    if (tmpActivity != null && tmpActivity.id > 0)
                    {
                        // An unset start or deadline is replaced by now, so the limits below still
                        // come out as real dates.
                        DateTime currentPeriod_start = tmpActivity.Cycle_StartDate > raldevex_settings.datepickerMinDate ? tmpActivity.Cycle_StartDate : currentDateTime;
                        DateTime currentPeriod_deadline = tmpActivity.Cycle_DeadlineDate > raldevex_settings.datepickerMinDate ? tmpActivity.Cycle_DeadlineDate : currentDateTime;

                        if (tmpActivity.Cycle_Type == raldevex_settings.CYCLETYPE_FULL)
                        {   //2023/07/27 --> GOALHR-37-42 --> Start Date to Deadline Date ---------------->
                            //2023/07/18 --> GOALHR-55 --> Original Completion Date minimum is before the Start Date
                            completiondate_minDate = currentPeriod_start;
                            return completiondate_minDate;
                        }
                        else if (tmpActivity.Cycle_Type == raldevex_settings.CYCLETYPE_REIN)
                        {
                            // While today is inside the cycle dates, the window runs back one year
                            // from today. Otherwise it is anchored one year before the deadline.
                            if (inDates) { completiondate_minDate = firstCourseProgram_completionDate_minimum; }
                            else
                            {
                                // Counting one year back from the deadline and adding one day
                                // gives a window that ends on the deadline and is exactly one year
                                // long.
                                DateTime completiondate_minimum = currentPeriod_deadline.AddYears(-1).AddDays(1);
                                completiondate_minDate = completiondate_minimum;
                            }
                            return completiondate_minDate;
                        }
                    }
                }
            }
            catch (Exception) { }

            // Fallback when no cycle applies or an exception occurs. The picker then has no
            // earlier date than the current moment.
            return currentDateTime;
        }

        /// <summary>
        /// Computes and caches the latest allowed completion date, reading the same two sources as
        /// get_completiondate_minDate. Without a specific limit it returns the
        /// getCurrentDate_timeMax value, so today stays selectable.
        /// </summary>
        DateTime get_completiondate_maxDate()
        {
            try
            {
                currentDateTime = DateTime.Now;
                currentDateTime_midnight = CaltaVan.raldevex_common.getCurrentDate_timeMax();
                bool inDates = is_within_activity_cycle_dates(currentDateTime);

                if (BindingContext == null)
                {
                    if (raldevex_auth.CurrentCycle != null)
                    {
                        // In the global-cycle branch, an unset deadline or overdue date falls back
                        // to the midnight value.
                        DateTime currentPeriod_deadline = raldevex_auth.CurrentCycle.DeadlineDate > raldevex_settings.datepickerMinDate ? raldevex_auth.CurrentCycle.DeadlineDate : currentDateTime_midnight;
                        DateTime currentPeriod_overdue = raldevex_auth.CurrentCycle.OverdueDate > raldevex_settings.datepickerMinDate ? raldevex_auth.CurrentCycle.OverdueDate : currentDateTime_midnight;
                        //2023/07/27 --> GOALHR-37-42 --> Start Date to Deadline Date ---------------->
                        if (raldevex_auth.CurrentCycle.CycleType == raldevex_settings.CYCLETYPE_FULL)
                        {
                            // If now is past the deadline, the deadline becomes the limit, and
                            // otherwise the midnight value does. A passed overdue date then
                            // replaces that result.
                            completiondate_maxDate = currentDateTime > currentPeriod_deadline ? currentPeriod_deadline : currentDateTime_midnight;
                            completiondate_maxDate = currentDateTime > currentPeriod_overdue ? currentPeriod_overdue : completiondate_maxDate;
                            return completiondate_maxDate;
                        }
                        else if (raldevex_auth.CurrentCycle.CycleType == raldevex_settings.CYCLETYPE_REIN)
                        {
                            // Without a context, REIN caps at the deadline once it has passed and
                            // otherwise allows up to today.
                            completiondate_maxDate = currentDateTime > currentPeriod_deadline ? currentPeriod_deadline : currentDateTime_midnight;
                            return completiondate_maxDate;
                        }
                    }
                }
                else
                {
                    Activity_ViewModel tmpViewModel = (Activity_ViewModel)this.BindingContext;
                    GoalActivity tmpActivity = tmpViewModel.Cur_activity;

                    if (tmpActivity != null && tmpActivity.id > 0)
                    {
                        DateTime currentPeriod_start = tmpActivity.Cycle_StartDate > raldevex_settings.datepickerMinDate ? tmpActivity.Cycle_StartDate : currentDateTime;
                        // An unset deadline defaults to the midnight value, while unset overdue
                        // and extension dates become DateTime.MinValue so their checks below are
                        // skipped.
                        DateTime currentPeriod_deadline = tmpActivity.Cycle_DeadlineDate > raldevex_settings.datepickerMinDate ? tmpActivity.Cycle_DeadlineDate : currentDateTime_midnight;
                        DateTime currentPeriod_overdue = tmpActivity.Cycle_OverdueDate > raldevex_settings.datepickerMinDate ? tmpActivity.Cycle_OverdueDate : DateTime.MinValue;
                        DateTime currentPeriod_extension = tmpActivity.Cycle_ExtensionDate > raldevex_settings.datepickerMinDate ? tmpActivity.Cycle_ExtensionDate : DateTime.MinValue;

                        if (tmpActivity.Cycle_Type == raldevex_settings.CYCLETYPE_FULL)
                        {   //2023/07/27 --> GOALHR-37-42 --> Start Date to Deadline Date ---------------->
                            // Inside the cycle, the limit is today. Outside it, the stages are
                            // checked from latest to earliest and the last one already passed
                            // becomes the limit. For example, a cycle with only a deadline set,
                            // once that deadline has passed, caps the picker at the deadline.
                            if (inDates) { completiondate_maxDate = currentDateTime_midnight; }
                            else if (currentPeriod_extension > DateTime.MinValue && currentDateTime > currentPeriod_extension) { completiondate_maxDate = currentPeriod_extension; }
                            else if (currentPeriod_overdue > DateTime.MinValue && currentDateTime > currentPeriod_overdue) { completiondate_maxDate = currentPeriod_overdue; }
                            else if (currentPeriod_deadline > DateTime.MinValue && currentDateTime > currentPeriod_deadline) { completiondate_maxDate = currentPeriod_deadline; }
                            else if (currentPeriod_start > DateTime.MinValue && currentDateTime < currentPeriod_start)
                            {
                                // The cycle has not started yet, so dates up to the deadline are
                                // allowed.
                                completiondate_maxDate = currentPeriod_deadline;
                            }
                            else { completiondate_maxDate = currentDateTime_midnight; }
                            return completiondate_maxDate;
                        }
                        else if (tmpActivity.Cycle_Type == raldevex_settings.CYCLETYPE_REIN)
                        {
                            // REIN allows up to today while inside the cycle dates and otherwise
                            // caps at the deadline, or at the midnight value when the deadline is
                            // unset.
                            if (inDates) { completiondate_maxDate = currentDateTime_midnight; }
                            else { completiondate_maxDate = currentPeriod_deadline; }
                            return completiondate_maxDate;
                        }
                    }
                }
            }
            catch (Exception) { }

            // Fallback when no cycle applies or an exception occurs.
            return currentDateTime_midnight;
        }

        //GOALHR-55 ---> adjust datePicker min/max dates
        void refresh_datePickers_MinimumMaximumDates()
        {
            // Called from OnAppearing after the view model is reloaded, so the limits reflect the
            // activity's current cycle data. The minimum is set before the maximum.
            try
            { 
                currentDateTime = DateTime.Now;
                currentDateTime_midnight = CaltaVan.raldevex_common.getCurrentDate_timeMax();

                // Each getter refreshes the shared time fields and caches its own result.
                completiondateDatePicker.MinimumDate = get_completiondate_minDate();
                completiondateDatePicker.MaximumDate = get_completiondate_maxDate();

                //datepicker background colors
                if (string.IsNullOrEmpty((completiondateDatePicker.Date.ToString(CaltaVan.raldevex_datetime.datePattern))))
                {
                    completiondateDatePicker.BackgroundColor = raldevex_settings.raldevex_color_error;
                }
                else
                {
                    completiondateDatePicker.BackgroundColor = raldevex_settings.activity_entry_bgcolor;
                }
            }
            catch (Exception) { }
        }

        //GOALAC-30 --> WARN if hours below min-allowed
        public void check_hours()
        {
            // Only runs for a saved activity (id above 0). Both hour entries are parsed with
            // getDoubleFromString, and any value below GOALACTIVITY_MINHOURS becomes 0. Both are
            // rewritten with two decimals, and both turn the error color unless at least one
            // reaches the minimum. The files frame is then re-evaluated.
            try
            {
                if (BindingContext == null) { }
                else
                {
                    Activity_ViewModel tmpViewModel = (Activity_ViewModel)this.BindingContext;
                    GoalActivity tmpActivity = tmpViewModel.Cur_activity;

                    if (tmpActivity != null && tmpActivity.id > 0)
                    {
                        double tmpHoursValue = CaltaVan.raldevex_common.getDoubleFromString(accreditedhoursValueEntry.Text);
                        // A nonzero value below the minimum, including a negative one, is cleared
                        // to 0 rather than kept.
                        if (tmpHoursValue == 0) { tmpHoursValue = 0; }
                        else if (tmpHoursValue < raldevex_settings.GOALACTIVITY_MINHOURS) { tmpHoursValue = 0; }

                        double tmpNonAccHoursValue = CaltaVan.raldevex_common.getDoubleFromString(nonaccreditedhoursValueEntry.Text);
                        if (tmpNonAccHoursValue == 0) { tmpNonAccHoursValue = 0; }
                        else if (tmpNonAccHoursValue < raldevex_settings.GOALACTIVITY_MINHOURS) { tmpNonAccHoursValue = 0; }

                        // Writing Text pushes the normalized values back through the bindings to
                        // the view model. For example, "3" becomes "3.00" if that meets the
                        // minimum.
                        accreditedhoursValueEntry.Text = string.Format("{0:F2}", tmpHoursValue);
                        nonaccreditedhoursValueEntry.Text = string.Format("{0:F2}", tmpNonAccHoursValue);

                        // One kind of hours meeting the minimum is enough to clear the warning on
                        // both entries.
                        if (tmpHoursValue >= raldevex_settings.GOALACTIVITY_MINHOURS || tmpNonAccHoursValue >= raldevex_settings.GOALACTIVITY_MINHOURS)
                        {
                            accreditedhoursValueEntry.BackgroundColor = raldevex_settings.activity_entry_bgcolor;
                            nonaccreditedhoursValueEntry.BackgroundColor = raldevex_settings.activity_entry_bgcolor;
                        }
                        else
                        {
                            accreditedhoursValueEntry.BackgroundColor = raldevex_settings.raldevex_color_error;
                            nonaccreditedhoursValueEntry.BackgroundColor = raldevex_settings.raldevex_color_error;
                        }

                        // The frame's color depends on the hours that were just normalized, so it
                        // is refreshed after them.
                        update_files_frameList();
                    }
                }
            }
            catch (Exception) { }
        }

        //GOALAC-30 --> WARN if hours below min-allowed
        public void update_files_frameList()
        {
            // Colors the shared files frame and resizes its list. It reads the entries with the
            // same below-minimum-to-zero rule as check_hours but does not rewrite them. It needs a
            // signed-in employee with a member number, a current activity and the frame.
            try
            {
                if (BindingContext == null) { }
                else
                {
                    Activity_ViewModel tmpViewModel = (Activity_ViewModel)this.BindingContext;
                    GoalActivity tmpActivity = tmpViewModel.Cur_activity;

                    if (raldevex_auth.CurrentEmployee != null && !string.IsNullOrEmpty(raldevex_auth.CurrentEmployee.MemberNo) &&
                        tmpActivity != null && filesFrame != null)
                    {
                        double tmpHoursValue = CaltaVan.raldevex_common.getDoubleFromString(accreditedhoursValueEntry.Text);
                        if (tmpHoursValue == 0) { tmpHoursValue = 0; }
                        else if (tmpHoursValue < raldevex_settings.GOALACTIVITY_MINHOURS) { tmpHoursValue = 0; }

                        double tmpNonAccHoursValue = CaltaVan.raldevex_common.getDoubleFromString(nonaccreditedhoursValueEntry.Text);
                        if (tmpNonAccHoursValue == 0) { tmpNonAccHoursValue = 0; }
                        else if (tmpNonAccHoursValue < raldevex_settings.GOALACTIVITY_MINHOURS) { tmpNonAccHoursValue = 0; }

                        // The frame shows its normal color when the accredited hours equal
                        // GOALACTIVITY_INVALID_HOURS and the non-accredited hours are at least
                        // that value, or when the accredited hours meet the minimum and at least
                        // one document file is attached. Anything else shows the error color.
                        if ((tmpHoursValue == raldevex_settings.GOALACTIVITY_INVALID_HOURS && tmpNonAccHoursValue >= raldevex_settings.GOALACTIVITY_INVALID_HOURS) ||
                            (tmpHoursValue >= raldevex_settings.GOALACTIVITY_MINHOURS && tmpViewModel.Count_activity_docfiles > 0))
                        { filesFrame.mainStackLayout.BackgroundColor = raldevex_settings.filesframe_bgcolor; }
                        else { filesFrame.mainStackLayout.BackgroundColor = raldevex_settings.raldevex_color_error; }

                        //GOALIZA-39 --> update minListViewCount_pref field
                        if (filesFrame.listView != null)
                        {
                            // Sizes the list to the current number of document files, with a
                            // minimum row count taken from settings.
                            CaltaVan.raldevex_common.adjust_listview_height(filesFrame.listView,
                                tmpViewModel.Count_activity_docfiles, raldevex_settings.filesframe_listview_minCount);
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        void refreshActivityPage()
        {
            // Reloads the shared view model and rebinds it. Clearing the context first makes every
            // binding read the reloaded values, because reassigning the same instance alone would
            // not count as a change.
            try
            {
                App.ActivityViewModel.reload();
                BindingContext = null;
                BindingContext = App.ActivityViewModel;
            }
            catch (Exception) { }
        }
        /********Businesss Functions END************************************************/



        /********Overrides BEGIN********************************************************/
        protected override void OnAppearing()
        {
            // The base call runs before any of the page logic.
            base.OnAppearing();

            try
            {
                // Without a signed-in employee, both platform branches replace the main page with
                // the login page.
                if (raldevex_auth.CurrentEmployee == null)
                {
                    if (App.deviceInfo_platform.Equals(Xamarin.Essentials.DevicePlatform.iOS))
                    { Application.Current.MainPage = App.loginPage; }
                    else {  Application.Current.MainPage = App.loginPage; }
                }
            }
            catch (Exception) { }

            try
            {
                // Everything below needs a view model, a signed-in employee with a member number
                // and a current activity. The steps run in a fixed order: save, reload, hours
                // check, date limits, then field colors.
                if (BindingContext == null) { }
                else
                {
                    currentDateTime = DateTime.Now;
                    Activity_ViewModel tmpViewModel = (Activity_ViewModel)this.BindingContext;
                    GoalActivity tmpActivity = tmpViewModel.Cur_activity;

                    if (raldevex_auth.CurrentEmployee != null && !string.IsNullOrEmpty(raldevex_auth.CurrentEmployee.MemberNo) &&
                        tmpActivity != null)
                    {
                        // A new activity (id 0) is saved first so it gets an id. check_hours and
                        // the date getters act only on activities with an id above 0.
                        if (tmpActivity != null && tmpActivity.id == 0) { save(); }

                        // Rebinds to the reloaded view model so the controls show the record as it
                        // was just saved.
                        refreshActivityPage();

                        check_hours();
                        // Sets the date picker's range after the reload so it uses the activity's
                        // stored cycle dates.
                        refresh_datePickers_MinimumMaximumDates();

                        // Repeats the type-picker check from the picker handler so the
                        // required-field color is correct when the page is shown.
                        string tmpstr = string.Empty;
                        if (activityTypePicker.SelectedIndex == -1) { tmpstr = string.Empty; }
                        else { tmpstr = activityTypePicker.Items[activityTypePicker.SelectedIndex]; }

                        if (string.IsNullOrEmpty(tmpstr) ||
                            tmpstr.Equals(raldevex_settings.GOAL_ACTIVITY_TYPE_SELECTION_DEFAULT))
                        {
                            activityTypePicker.BackgroundColor = raldevex_settings.raldevex_color_error;
                        }
                        else { activityTypePicker.BackgroundColor = raldevex_settings.activity_entry_bgcolor; }

                        // Repeats the required-details check from the editor's Completed handler
                        // for the reloaded text.
                        if (string.IsNullOrEmpty(detailsEditor.Text))
                        {
                            detailsEditor.BackgroundColor = raldevex_settings.raldevex_color_error;
                        }
                        else { detailsEditor.BackgroundColor = raldevex_settings.activity_entry_bgcolor; }

                        //GOALIZA-39 --> update minListViewCount_pref field
                        CaltaVan.raldevex_common.adjust_listview_height(filesFrame.listView,
                            tmpViewModel.Count_activity_docfiles, raldevex_settings.filesframe_listview_minCount);
                    }
                }
            }
            catch (Exception) { }
        }
        /********Overrides END**********************************************************/

    }//******END activity page****************************************************/

}
