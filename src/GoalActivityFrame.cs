/*
 * Builds a frame that shows the current goal's activity count, its accredited and non-accredited
 * hours, a list of its activities and a button to add a new activity. The count and hour labels
 * get their text through bindings to App.GoalViewModel, which is set as the frame's
 * BindingContext. Selecting a row loads that activity into App.ActivityViewModel and pushes
 * App.activityPage. The button creates a GoalActivity from the current goal, saves it, reloads the
 * goal's activities and opens the same page for it. Both handlers send the user to App.loginPage
 * when no employee is signed in.
 */
using CaltaVan;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using Xamarin.Forms;

namespace CaltaVan
{
    public class GoalActivityFrame : Frame
    {
        public StackLayout mainStackLayout;
        public ListView listView;
        /// <summary>
        /// Stays null unless a caller assigns it, and is used only to show error alerts. While it
        /// is null, every failure in the two handlers passes without any message.
        /// </summary>
        public GoalPage goalPage;
        /// <summary>
        /// Kept as a field, unlike the hour labels, so code outside the constructor can reach it.
        /// Its text comes only from the binding set below.
        /// </summary>
        public Label titleCountLabel;

        public GoalActivityFrame()
        {
            this.BackgroundColor = Color.Transparent;
            this.BorderColor = raldevex_settings.goalactivityframe_OutlineColor;
            // Set before the bindings are created so they resolve against the goal view model. The
            // add handler later casts this value to Goal_ViewModel, so it must stay that type. Any
            // other type throws InvalidCastException, and the catch turns that into the generic
            // "Failed to add activity" alert.
            this.BindingContext = App.GoalViewModel;

            #region title 

            Label titleLeadLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.goalactivityframe_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                Text = raldevex_settings.goalactivityframe_title
            };


            titleCountLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = raldevex_settings.goalactivityframe_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label))
            };

          // The label starts empty and shows Count_goalActivities from the BindingContext. nameof
          // keeps the property name checked at compile time, so a rename in Goal_ViewModel cannot
          // silently break the path.
          titleCountLabel.SetBinding(Label.TextProperty, nameof(Goal_ViewModel.Count_goalActivities));



            // Thickness(left, top, right, bottom) is used, so only the right side gets padding;
            // the lead label sits flush with the frame's inner padding.
            StackLayout titleStackLayout = new StackLayout
            {
                Padding = new Thickness(0, 0, raldevex_settings.stacklayout_h_padding_leftright, 0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Spacing = raldevex_settings.stacklayout_h_spacing,
                Children =
                        {                            
                            titleLeadLabel,
                            titleCountLabel
                        }
            };
            #endregion

            #region total accredited hours

            Label accreditedHoursTitleLeadLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.goalactivityframe_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                Text = raldevex_settings.goalactivityframe_title_hoursAccredited
            };


            Label accreditedHoursTitleCountLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = raldevex_settings.goalactivityframe_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label))
            };

            // Same pattern as the count label, bound to Hours_accredited.
            accreditedHoursTitleCountLabel.SetBinding(Label.TextProperty, nameof(Goal_ViewModel.Hours_accredited));



            StackLayout accreditedHoursTitleStackLayout = new StackLayout
            {
                Padding = new Thickness(0, 0, raldevex_settings.stacklayout_h_padding_leftright, 0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Spacing = raldevex_settings.stacklayout_h_spacing,
                Children =
                        {
                            accreditedHoursTitleLeadLabel,
                            accreditedHoursTitleCountLabel
                        }
            };
            #endregion

            #region total non-accredited hours

            Label nonAccreditedHoursTitleLeadLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.goalactivityframe_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                Text = raldevex_settings.goalactivityframe_title_hoursNonccredited
            };


            Label nonAccreditedHoursTitleCountLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = raldevex_settings.goalactivityframe_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label))
            };

            // Bound to Hours_nonaccredited; the lead text comes from a settings value named
            // goalactivityframe_title_hoursNonccredited, spelled as it stands.
            nonAccreditedHoursTitleCountLabel.SetBinding(Label.TextProperty, nameof(Goal_ViewModel.Hours_nonaccredited));



            StackLayout nonAccreditedHoursTitleStackLayout = new StackLayout
            {
                Padding = new Thickness(0, 0, raldevex_settings.stacklayout_h_padding_leftright, 0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Spacing = raldevex_settings.stacklayout_h_spacing,
                Children =
                        {
                            nonAccreditedHoursTitleLeadLabel,
                            nonAccreditedHoursTitleCountLabel
                        }
            };
            #endregion


            // RetainElement keeps one cell for each item rather than recycling cells. With a fixed
            // HeightRequest, longer lists scroll inside the frame.
            listView = new ListView(ListViewCachingStrategy.RetainElement)
            {
                RowHeight = raldevex_settings.goalactivityframe_rowHeight,
                HeightRequest = raldevex_settings.goalactivityframe_listview_height,
                SeparatorColor = raldevex_settings.listview_color_seperator,
                HasUnevenRows = raldevex_settings.goalactivityframe_hasUnevenRows,
            };
            
             // The row template is shared through App.
             this.listView.ItemTemplate = App.dataTemplate_goalActivityCell;

            listView.ItemSelected += (sender, e) =>
            {

                try
                {

                    // Replacing MainPage swaps the whole root page instead of pushing onto the
                    // navigation stack. This return also leaves the tapped row selected.
                    if (raldevex_auth.CurrentEmployee == null)
                    {
                        Application.Current.MainPage = App.loginPage;
                        return;
                    }

                    // Clearing SelectedItem at the end can raise ItemSelected again with a null
                    // item. The null check turns that second call into a no-op apart from clearing
                    // the selection again.
                    GoalActivity goalActivity = (GoalActivity)e.SelectedItem;

                    if (goalActivity != null)
                    {
                        // The activity view model is loaded before the page is bound and shown, so
                        // the page opens on the selected activity.
                        App.ActivityViewModel.reloadall_activity(goalActivity);

                        App.activityPage.BindingContext = App.ActivityViewModel;
                        // Not awaited, so the selection is cleared as soon as navigation starts.
                        Navigation.PushAsync(App.activityPage);
                    }

                    ((ListView)sender).SelectedItem = null;
                }
                catch (System.Exception ex)
                {
                    ((ListView)sender).SelectedItem = null;
                    if (goalPage != null)
                    {
                        goalPage.DisplayAlert("Error", "Failed to open activity.", "OK");
                    }
                }
            };


            // Its enabled state and colour are switched by the click handler while work is in
            // progress.
            Button addActivityButton = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,                
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Button)),
                Image = raldevex_settings.imgfile_icon_plus_white,
                BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons,
                TextColor = raldevex_settings.activity_color_actionbuttons,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Text = "Add New Activity"
            };

            // Async event handler. The button is disabled first so repeated taps cannot add
            // duplicate activities while the awaits run. Every early return restores it, and so
            // does the end of the handler after try/catch.
            addActivityButton.Clicked += async (sender, args) =>
            {
                try
                {
                    addActivityButton.IsEnabled = false;
                    addActivityButton.BackgroundColor = raldevex_settings.button_bgcolor_disabled;

                    // This check is stricter than the one in the list handler: an employee with a
                    // null or empty MemberNo is also sent to login.
                    if (raldevex_auth.CurrentEmployee == null || string.IsNullOrEmpty(raldevex_auth.CurrentEmployee.MemberNo))
                    {
                        Application.Current.MainPage = App.loginPage;
                        addActivityButton.IsEnabled = true;
                        addActivityButton.BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons;
                        return;
                    }

                    // This reads the frame's BindingContext, not App.GoalViewModel directly, so
                    // the new activity attaches to whatever goal that context currently holds.
                    Goal_ViewModel goalVM = (Goal_ViewModel)this.BindingContext;
                    Goal goal = goalVM.Cur_goal;
                    // Without a current goal there is no parent id or cycle data to copy, so the
                    // handler warns and stops.
                    if (goal == null)
                    {
                        if (goalPage != null)
                        {
                            await goalPage.DisplayAlert("Error", "Unable to add activity because there's no associated learning record !", "OK");
                        }
                        addActivityButton.IsEnabled = true;
                        addActivityButton.BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons;
                        return;
                    }

                        


                    // CreateDate keeps the full current time, while CompletedDate starts from
                    // raldevex_common.getCurrentDate_timeMin().
                    DateTime datetime = DateTime.Now;

                    // id_parent links the activity to its goal. The member, year and every cycle
                    // field are copied from the goal, so the activity carries the goal's cycle
                    // dates at the moment it is created.
                    var goalActivity = new GoalActivity
                    {
                        id_parent = goal.id,
                        MemberNo = goal.MemberNo,
                        CreateDate = datetime,
                        CompletedDate = raldevex_common.getCurrentDate_timeMin(),
                        Year = goal.Year,
                        Cycle_Type = goal.Cycle_Type,
                        Cycle_Type_Title = goal.Cycle_Type_Title,

                        Cycle_YearsOutOfPractice = goal.Cycle_YearsOutOfPractice,
                        Cycle_StartDate = goal.Cycle_StartDate,
                        Cycle_DeadlineDate = goal.Cycle_DeadlineDate,
                        Cycle_OverdueDate = goal.Cycle_OverdueDate,
                        Cycle_ExtensionDate = goal.Cycle_ExtensionDate,
                    };

                    // A result above zero counts as saved. At zero or below nothing is shown, and
                    // the button is simply re-enabled further down.
                    if (App.DatabaseActivity.SaveItem(goalActivity) > 0)
                    {
                        if (App.GoalViewModel != null && goalVM != null)
                        {
                            // The goal's activity list is reloaded by goal id before the goal page
                            // refreshes. This refresh goes through App.goalPage, not the goalPage
                            // field.
                            goalVM.reload_goalActivities(goal.id);
                            App.goalPage.update_activity_frameList();

                            // Same steps as selecting a row, so the new, still-empty activity
                            // opens for editing right away.
                            App.ActivityViewModel.reloadall_activity(goalActivity);

                            App.activityPage.BindingContext = App.ActivityViewModel;
                            await Navigation.PushAsync(App.activityPage);

                        }
                    }
                    
                }
                catch (System.Exception ex)
                {
                    // Any exception in the steps above ends here, including a failed save, a
                    // failed reload or a failed navigation.
                    if (goalPage != null)
                    {
                        await goalPage.DisplayAlert("Error", "Failed to add activity.", "OK");
                    }
                }

                // Reached after both the success path and the catch, so the button is usable again
                // once navigation or the alert returns.
                addActivityButton.IsEnabled = true;
                addActivityButton.BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons;
            };

            StackLayout actionButtonsStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, raldevex_settings.activity_stacklayout_actionbuttons_padding_top, 0, 0),
                Spacing = raldevex_settings.activity_stacklayout_actionbuttons_spacing,
                Children = { addActivityButton }
            };


            // The children's order gives the vertical layout: count, accredited hours,
            // non-accredited hours, list, then the add button.
            mainStackLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(raldevex_settings.frame_stacklayout_padding),
                BackgroundColor = Color.Transparent,
                Children = 
                {
                    titleStackLayout,
                    accreditedHoursTitleStackLayout,
                    nonAccreditedHoursTitleStackLayout,
                    listView,
                    actionButtonsStackLayout
                }
            };
            this.Content = mainStackLayout;
        }
    }
}
