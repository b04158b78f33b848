/*
 * Builds the home screen for the signed-in member. It shows cycle status, submission statistics
 * and a draft count, all bound to the shared App.StatsViewModel, plus a switchable tips panel of
 * shortcut buttons. The constructor creates every control once, binds each value label to a named
 * view-model property, and stacks three framed grids above the welcome text and tips section.
 * OnAppearing sends the user to the login page when no employee is signed in. Otherwise it calls
 * refreshHomePage to reload the view model and rebind it, restores the member's cached tips
 * setting, and colours the two status labels by their bound text.
 */
using System;
using Xamarin.Forms;
using System.ComponentModel;
using Xamarin.Essentials;

namespace CaltaVan
{
    /// <summary>
    /// Fields hold controls built in the constructor. Only tipsStackLayout, tipSwitch and the two
    /// status value labels are read or changed again, in the switch's Toggled handler and in
    /// OnAppearing.
    /// </summary>
    public class HomePage : RaldevexContentPageBase
    {
        /// <summary>
        /// Panel of icon descriptions whose IsVisible follows the tips switch and the cached
        /// per-member setting.
        /// </summary>
        private StackLayout tipsStackLayout;


        /// <summary>
        /// Switch whose state drives tipsStackLayout. The Toggled handler stores its state in the
        /// cache under the member number.
        /// </summary>
        private Switch tipSwitch;

        /// <summary>
        /// Heading for the server statistics grid, set to a fixed settings string rather than a
        /// binding.
        /// </summary>
        private Label infoFrameTitle;
        /// <summary>
        /// Heading bound to Stats_reqSatisfied_title; it sits on the second row of the server grid.
        /// </summary>
        private Label infoFrameStatusTitle;
        /// <summary>
        /// Heading for the on-device grid that shows the draft count.
        /// </summary>
        private Label infoFrameMobileTitle;

        /// <summary>
        /// Heading of the cycle grid, bound to Cur_cycle_CycleType_title and spanning both columns.
        /// </summary>
        private Label cycle_infoFrameTitle;

        /// <summary>
        /// Kept as a field because OnAppearing compares its bound Text with the plan status
        /// constants to choose a background colour.
        /// </summary>
        private Label statsCycle_PlanStatus_Value;
        /// <summary>
        /// Kept as a field because OnAppearing compares its bound Text with the plan step status
        /// constants to choose a background colour.
        /// </summary>
        private Label statsCycle_LR_StepStatus_Value;

        /// <summary>
        /// Starts from the settings default and is replaced in OnAppearing by the value cached for
        /// the current member number.
        /// </summary>
        private bool isToggled_tips = raldevex_settings.DEFAULT_ISTOGGLED_TIPS;

        public HomePage()
        {
            // Uses the page background from settings so the inner stack layouts, which use the
            // same colour, blend with the page.
            this.BackgroundColor = raldevex_settings.page_bgcolor;

            // Shows the navigation bar with the logo as its title icon but no back button. Pages
            // pushed from here still return to this page.
            NavigationPage.SetHasNavigationBar(this, true);

            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetTitleIcon(this, raldevex_settings.imgfile_icon_logo_white);

            // Every SetBinding below uses a property-name path resolved against this shared view
            // model. refreshHomePage later swaps the context out and back so those paths are read
            // again.
            this.BindingContext = App.StatsViewModel;


            // Each caption/value pair below follows one pattern: a caption in account_color for
            // the left column and a bound value in hours_complete_color for the right column. All
            // pairs use the same named font size.
            var yearLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.account_color,
                Text = "Cycle Year: "
            };
            var yearValueLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.hours_complete_color
            };
            // The text shown is whatever Cur_cycle_Year yields. This page does no formatting of
            // its own.
            yearValueLabel.SetBinding(Label.TextProperty, "Cur_cycle_Year");

           

            // Static caption for the plan status row of the cycle grid.
            var statsCycle_PlanStatus_Label = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.account_color,
                Text = "Status: "
            };
            // Unlike most value labels this one does not wrap. Its starting empty Text is replaced
            // by the binding on the next line.
            statsCycle_PlanStatus_Value = new Label
            {
                LineBreakMode = LineBreakMode.NoWrap,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.hours_complete_color,
                Text = ""
            };
            // OnAppearing reads this bound text back and matches it against lower-cased status
            // constants, so the binding must be in place before the page appears.
            statsCycle_PlanStatus_Value.SetBinding(Label.TextProperty, "Cur_cycle_PlanStatus");

            var statsCycle_LR_StepStatus_Label = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.account_color,
                Text = "Learning Record Status: "
            };
            // Value for the learning record step status, also NoWrap. OnAppearing colours it from
            // its bound text.
            statsCycle_LR_StepStatus_Value = new Label
            {
                LineBreakMode = LineBreakMode.NoWrap,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.hours_complete_color,
                Text = ""
            };
            // OnAppearing matches this bound text against the lower-cased step status constants.
            statsCycle_LR_StepStatus_Value.SetBinding(Label.TextProperty, "Cur_cycle_LR_StepStatus");

            var statsCycle_Deadline_Label = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.account_color,
                Text = "Due Date: "
            };
            // Caption and value both bind IsVisible to the same property, so the whole due-date
            // row hides or shows together.
            statsCycle_Deadline_Label.SetBinding(Label.IsVisibleProperty, "Cur_cycle_DeadlineDate_IsVisible");
            var statsCycle_Deadline_Value = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.hours_complete_color
            };
            // Text and visibility come from two separate view-model properties. A value can be set
            // while the row is hidden.
            statsCycle_Deadline_Value.SetBinding(Label.TextProperty, "Cur_cycle_DeadlineDate_title");
            statsCycle_Deadline_Value.SetBinding(Label.IsVisibleProperty, "Cur_cycle_DeadlineDate_IsVisible");

            // Extension-date row, built like the due-date row with a paired visibility binding.
            var statsCycle_ExtensionDate_Label = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.account_color,
                Text = "Extension Date: "
            };
            // Shares Cur_cycle_ExtensionDate_IsVisible with the value label below so both halves
            // of the row appear together.
            statsCycle_ExtensionDate_Label.SetBinding(Label.IsVisibleProperty, "Cur_cycle_ExtensionDate_IsVisible");
            var statsCycle_ExtensionDate_Value = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.hours_complete_color
            };
            // The row's visibility follows the IsVisible binding on the next line, not whether
            // this text is empty.
            statsCycle_ExtensionDate_Value.SetBinding(Label.TextProperty, "Cur_cycle_ExtensionDate_title");
            statsCycle_ExtensionDate_Value.SetBinding(Label.IsVisibleProperty, "Cur_cycle_ExtensionDate_IsVisible");

            // Caption for the years-out-of-practice row. Its visibility is bound the same way as
            // the date rows.
            var statsCycle_MemberLeave_Label = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.account_color,
                Text = "Years Out Of Practice: "
            };
            // Hides with its value label when Cur_cycle_YearsOutOfPractice_IsVisible is false.
            statsCycle_MemberLeave_Label.SetBinding(Label.IsVisibleProperty, "Cur_cycle_YearsOutOfPractice_IsVisible");
            var statsCycle_MemberLeave_Value = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.hours_complete_color
            };
            // Text and visibility bind to separate properties, so both must be kept meaningful on
            // the view model.
            statsCycle_MemberLeave_Value.SetBinding(Label.TextProperty, "Cur_cycle_YearsOutOfPractice");
            statsCycle_MemberLeave_Value.SetBinding(Label.IsVisibleProperty, "Cur_cycle_YearsOutOfPractice_IsVisible");

            // Captions for the server statistics grid come from settings constants rather than
            // literals.
            var submittedRecordsLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.account_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                Text = raldevex_settings.LABEL_STATS_SUBMITTED_RECORDS
            };
            var submittedRecordsValue = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.hours_complete_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label))
            };
            // The displayed string is taken as-is from Stats_submitted_records_and_reqd. Any
            // combining of counts happens in the view model.
            submittedRecordsValue.SetBinding(Label.TextProperty, "Stats_submitted_records_and_reqd");

            // Caption for the submitted-hours row of the server grid.
            var submittedHoursLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.account_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                Text = raldevex_settings.LABEL_STATS_SUBMITTED_HOURS
            };
            var submittedHoursValue = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.hours_complete_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label))
            };
            // Bound to Stats_submitted_hours_and_reqd, shown without further formatting.
            submittedHoursValue.SetBinding(Label.TextProperty, "Stats_submitted_hours_and_reqd");

            // Caption for the submitted accredited hours row.
            var submittedAccreditedHoursLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.account_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                Text = raldevex_settings.LABEL_STATS_SUBMITTED_ACCREDITED_HOURS
            };
            // Value for the submitted accredited hours row.
            var submittedAccreditedHoursValue = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.hours_complete_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label))
            };
            // Bound to Stats_submitted_accredited_hours_and_reqd.
            submittedAccreditedHoursValue.SetBinding(Label.TextProperty, "Stats_submitted_accredited_hours_and_reqd");

            // The three not-submitted rows mirror the three submitted rows and sit below them in
            // the grid.
            var notSubmittedRecordsLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.account_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                Text = raldevex_settings.LABEL_STATS_NOT_SUBMITTED_RECORDS
            };
            var notSubmittedRecordsValue = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.hours_complete_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label))
            };
            // Bound to Stats_not_submitted_records.
            notSubmittedRecordsValue.SetBinding(Label.TextProperty, "Stats_not_submitted_records");

            var notSubmittedHoursLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.account_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                Text = raldevex_settings.LABEL_STATS_NOT_SUBMITTED_HOURS
            };
            var notSubmittedHoursValue = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.hours_complete_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label))
            };
            // Bound to Stats_not_submitted_hours.
            notSubmittedHoursValue.SetBinding(Label.TextProperty, "Stats_not_submitted_hours");

            var notSubmittedAccreditedHoursLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.account_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                Text = raldevex_settings.LABEL_STATS_NOT_SUBMITTED_ACCREDITED_HOURS
            };
            var notSubmittedAccreditedHoursValue = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.hours_complete_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label))
            };
            // Bound to Stats_not_submitted_accredited_hours.
            notSubmittedAccreditedHoursValue.SetBinding(Label.TextProperty, "Stats_not_submitted_accredited_hours");

            // Caption for the draft count shown in the on-device grid.
            var draftGoalsLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.account_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                Text = raldevex_settings.LABEL_DRAFT_GOALS
            };
            // The only value label drawn in hours_draft_color, which sets the draft count apart
            // from the submitted figures.
            var draftGoalsValue = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.hours_draft_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label))
            };
            // Bound to DraftNumberGoal on the same stats view model as the other rows.
            draftGoalsValue.SetBinding(Label.TextProperty, "DraftNumberGoal");

            // Uses the header font size and the info-title colour, matching the other two grid
            // headings.
            this.cycle_infoFrameTitle = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.page_color_infotitle,
                FontSize = Device.GetNamedSize(raldevex_settings.page_header_fontsize_named, typeof(Label))
            };
            // The heading text comes from the view model, unlike the fixed headings of the other
            // two grids.
            cycle_infoFrameTitle.SetBinding(Label.TextProperty, "Cur_cycle_CycleType_title");

            // Seven Auto rows hold the heading on row 0 plus six caption/value rows. Two equal
            // star columns split the width in half. A new row pair needs a matching RowDefinition
            // here.
            var cycleStatsGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = raldevex_settings.grid_stats_rowspacing,
                ColumnSpacing = raldevex_settings.grid_stats_columnspacing,
                RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                ColumnDefinitions = {
                        new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star) }
                    }
            };
            // Children.Add takes the column before the row. So (0, 0) is column 0, row 0, and the
            // column span of 2 stretches the heading across both halves.
            cycleStatsGrid.Children.Add(cycle_infoFrameTitle, 0, 0);
            Grid.SetColumnSpan(cycle_infoFrameTitle, 2);

            // Rows 1 to 6 follow: caption in column 0, value in column 1.
            cycleStatsGrid.Children.Add(yearLabel, 0, 1);
            cycleStatsGrid.Children.Add(yearValueLabel, 1, 1);

            cycleStatsGrid.Children.Add(statsCycle_PlanStatus_Label, 0, 2);
            cycleStatsGrid.Children.Add(statsCycle_PlanStatus_Value, 1, 2);

            cycleStatsGrid.Children.Add(statsCycle_LR_StepStatus_Label, 0, 3);
            cycleStatsGrid.Children.Add(statsCycle_LR_StepStatus_Value, 1, 3);

            // The due-date, extension-date and years-out-of-practice rows keep their grid slots
            // even when hidden by their visibility bindings.
            cycleStatsGrid.Children.Add(statsCycle_Deadline_Label, 0, 4);
            cycleStatsGrid.Children.Add(statsCycle_Deadline_Value, 1, 4);

            cycleStatsGrid.Children.Add(statsCycle_ExtensionDate_Label, 0, 5);
            cycleStatsGrid.Children.Add(statsCycle_ExtensionDate_Value, 1, 5);

            cycleStatsGrid.Children.Add(statsCycle_MemberLeave_Label, 0, 6);
            cycleStatsGrid.Children.Add(statsCycle_MemberLeave_Value, 1, 6);

            // Wraps the grid to give it padding and the info frame background. The other two grids
            // use the same wrapper.
            var cycleStatsLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(raldevex_settings.frame_stats_padding),
                Spacing = raldevex_settings.frame_stacklayout_spacing,
                BackgroundColor = raldevex_settings.frame_bgcolor_info,
                Children =
                        {
                            cycleStatsGrid
                        }
            };



            // Fixed bold heading for the grid that shows data held on the device.
            infoFrameMobileTitle = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.page_color_infotitle,
                FontSize = Device.GetNamedSize(raldevex_settings.page_header_fontsize_named, typeof(Label)),
                FontAttributes = FontAttributes.Bold,
                Text = raldevex_settings.LABEL_INFO_TITLE_DEVICE
            };

            // Two rows: the heading, then the single draft-count pair.
            var infoGridMobile = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = raldevex_settings.grid_stats_rowspacing,
                ColumnSpacing = raldevex_settings.grid_stats_columnspacing,
                RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                ColumnDefinitions = {
                        new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star) }
                    }
            };
            // Heading at column 0, row 0, spanning both columns.
            infoGridMobile.Children.Add(infoFrameMobileTitle, 0, 0);
            Grid.SetColumnSpan(infoFrameMobileTitle, 2);

            // Draft caption and value share row 1.
            infoGridMobile.Children.Add(draftGoalsLabel, 0, 1);
            infoGridMobile.Children.Add(draftGoalsValue, 1, 1);

            // Same padded, coloured wrapper as the cycle grid.
            var infoFrameMobileStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(raldevex_settings.frame_stats_padding),
                Spacing = raldevex_settings.frame_stacklayout_spacing,
                BackgroundColor = raldevex_settings.frame_bgcolor_info,
                Children =
                        {
                            infoGridMobile
                        }
            };

            // Fixed bold heading for the server statistics grid.
            infoFrameTitle = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.page_color_infotitle,
                FontSize = Device.GetNamedSize(raldevex_settings.page_header_fontsize_named, typeof(Label)),
                FontAttributes = FontAttributes.Bold,
                Text = raldevex_settings.LABEL_INFO_TITLE_SERVER
            };

            // Second heading line, bound below. It uses the header size without bold.
            infoFrameStatusTitle = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.page_color_infotitle,
                FontSize = Device.GetNamedSize(raldevex_settings.page_header_fontsize_named, typeof(Label))
            };
            infoFrameStatusTitle.SetBinding(Label.TextProperty, "Stats_reqSatisfied_title");

            // Eight Auto rows: the fixed heading, the bound status heading, then six caption/value
            // rows.
            var infoGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = raldevex_settings.grid_stats_rowspacing,
                ColumnSpacing = raldevex_settings.grid_stats_columnspacing,
                RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                ColumnDefinitions = {
                        new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star) }
                    }
            };
            // Both headings span the two columns on rows 0 and 1.
            infoGrid.Children.Add(infoFrameTitle, 0, 0);
            Grid.SetColumnSpan(infoFrameTitle, 2);

            infoGrid.Children.Add(infoFrameStatusTitle, 0, 1);
            Grid.SetColumnSpan(infoFrameStatusTitle, 2);

            // Rows 2 to 4 hold the submitted figures and rows 5 to 7 the not-submitted ones, each
            // with the caption in column 0.
            infoGrid.Children.Add(submittedRecordsLabel, 0, 2);
            infoGrid.Children.Add(submittedRecordsValue, 1, 2);

            infoGrid.Children.Add(submittedHoursLabel, 0, 3);
            infoGrid.Children.Add(submittedHoursValue, 1, 3);

            infoGrid.Children.Add(submittedAccreditedHoursLabel, 0, 4);
            infoGrid.Children.Add(submittedAccreditedHoursValue, 1, 4);

            infoGrid.Children.Add(notSubmittedRecordsLabel, 0, 5);
            infoGrid.Children.Add(notSubmittedRecordsValue, 1, 5);

            infoGrid.Children.Add(notSubmittedHoursLabel, 0, 6);
            infoGrid.Children.Add(notSubmittedHoursValue, 1, 6);

            infoGrid.Children.Add(notSubmittedAccreditedHoursLabel, 0, 7);
            infoGrid.Children.Add(notSubmittedAccreditedHoursValue, 1, 7);

            // Same padded, coloured wrapper as the other two grids.
            var infoFrameStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(raldevex_settings.frame_stats_padding),
                Spacing = raldevex_settings.frame_stacklayout_spacing,
                BackgroundColor = raldevex_settings.frame_bgcolor_info,
                Children =
                        {
                            infoGrid
                        }
            };

            // The greeting is assembled from two settings strings around fixed text.
            var welcomeText = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = raldevex_settings.page_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_header_fontsize_named, typeof(Label)),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = "Welcome to the " + raldevex_settings.org_ID_longname + "'s " + raldevex_settings.LOGIN_APPNAME + " App!"
            };
            // Static explanation shown under the greeting.
            var detailText = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = raldevex_settings.page_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = "You can now quickly document and record your learning on the go. Learning Records can be created and saved for uploading and submitting once you are ready. Just click “Upload” or “Submit” and the information will automatically be entered into your PDAP portal."
            };

            // Heading of the tips panel, hidden along with the rest of that panel.
            var tipsLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = raldevex_settings.page_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = "Description of useful icons:"
            };

            // Icon-only button with empty text. Its width comes from home_icon_minWidth so the
            // three tip buttons line up.
            var addIconButton = new Button
            {
                WidthRequest = raldevex_settings.home_icon_minWidth,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = raldevex_settings.raldevex_bgcolor_header,
                CornerRadius = raldevex_settings.buttons_borderRadius,
                Text = string.Empty,
                Image = raldevex_settings.imgfile_icon_add_white
            };
            // The button is disabled and greyed while the handler runs. Re-enabling sits after the
            // try/catch, so it happens whether navigation succeeds, throws or is skipped.
            addIconButton.Clicked += (sender, e) =>
            {
                try
                {
                    addIconButton.IsEnabled = false;
                    addIconButton.BackgroundColor = raldevex_settings.button_bgcolor_disabled;

                    // With no signed-in employee, MainPage itself is replaced by the shared login
                    // page instead of pushing onto the stack.
                    if (raldevex_auth.CurrentEmployee == null)
                    {
                        Application.Current.MainPage = App.loginPage;
                    }
                    else
                    {
                        // Builds a fresh goal stamped with the member number and the current local
                        // time. It goes through App.GoalViewModel.reloadall_goal before the shared
                        // goal page is bound to that view model and pushed.
                        DateTime CreateDatetime = DateTime.Now;
                        Goal mGoal = new Goal { MemberNo = raldevex_auth.CurrentEmployee.MemberNo, CreateDate = CreateDatetime };

                        App.GoalViewModel.reloadall_goal(mGoal);

                        App.goalPage.BindingContext = App.GoalViewModel;
                        // PushAsync is not awaited, so the button is re-enabled as soon as the
                        // push starts rather than when navigation finishes.
                        Application.Current.MainPage.Navigation.PushAsync(App.goalPage);
                    }
                }
                catch (Exception) { }

                // Restores the header background that was swapped for the disabled colour at the
                // start of the handler.
                addIconButton.IsEnabled = true;
                addIconButton.BackgroundColor = raldevex_settings.raldevex_bgcolor_header;
            };

            // Text shown beside the add button in the tips panel.
            var addIconDescription = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = raldevex_settings.page_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = "Create new learning record."
            };

            // Pairs the add button with its description on one horizontal row.
            var addIconStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(raldevex_settings.home_icon_stacklayout_padding),
                Children = { addIconButton, addIconDescription }
            };

            // Icon-only button for drafts, built like the add button.
            var draftIconButton = new Button
            {
                WidthRequest = raldevex_settings.home_icon_minWidth,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = raldevex_settings.raldevex_bgcolor_header,
                CornerRadius = raldevex_settings.buttons_borderRadius,
                Text = string.Empty,
                Image = raldevex_settings.imgfile_icon_drafts_white,
            };
            // Follows the add button's pattern: disable, check sign-in, navigate, then re-enable
            // after any exception is swallowed.
            draftIconButton.Clicked += (sender, e) =>
            {
                try
                {
                    draftIconButton.IsEnabled = false;
                    draftIconButton.BackgroundColor = raldevex_settings.button_bgcolor_disabled;


                    if (raldevex_auth.CurrentEmployee == null)
                    {
                        Application.Current.MainPage = App.loginPage;
                    }
                    else
                    {
                        // The shared drafts page gets the same StatsViewModel instance this page
                        // uses, so both read one set of statistics.
                        App.draftsPage.BindingContext = App.StatsViewModel;
                        Application.Current.MainPage.Navigation.PushAsync(App.draftsPage);
                    }
                }
                catch (Exception) { }

                // Runs after the try/catch, so the button never stays disabled.
                draftIconButton.IsEnabled = true;
                draftIconButton.BackgroundColor = raldevex_settings.raldevex_bgcolor_header;
            };
            // Text shown beside the drafts button.
            var draftIconDescription = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = raldevex_settings.page_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = "View your saved drafts and pending uploads/submits."
            };
            // Pairs the drafts button with its description.
            var draftIconStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(raldevex_settings.home_icon_stacklayout_padding),
                Children = { draftIconButton, draftIconDescription }
            };

            // Account button. Unlike the other two tip buttons, its Text is left unset.
            var accountIconButton = new Button
            {
                WidthRequest = raldevex_settings.home_icon_minWidth,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = raldevex_settings.raldevex_bgcolor_header,
                CornerRadius = raldevex_settings.buttons_borderRadius,
                Image = raldevex_settings.imgfile_icon_account_white,
            };
            // Same disable, sign-in check and re-enable pattern as the other tip buttons.
            accountIconButton.Clicked += (sender, e) =>
            {
                try
                {
                    accountIconButton.IsEnabled = false;
                    accountIconButton.BackgroundColor = raldevex_settings.button_bgcolor_disabled;

                    if (raldevex_auth.CurrentEmployee == null)
                    {
                        Application.Current.MainPage = App.loginPage;
                    }
                    else
                    {
                        // The shared account page is pushed as-is. No binding context is set here.
                        Application.Current.MainPage.Navigation.PushAsync(App.accountPage);
                    }
                }
                catch (Exception) { }

                // Re-enabled after the try/catch regardless of outcome.
                accountIconButton.IsEnabled = true;
                accountIconButton.BackgroundColor = raldevex_settings.raldevex_bgcolor_header;
            };
            // Text shown beside the account button.
            var accountIconDescription = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = raldevex_settings.page_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = "View your app profile or sign out."
            };
            // Pairs the account button with its description.
            var accountIconStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(raldevex_settings.home_icon_stacklayout_padding),
                Children = { accountIconButton, accountIconDescription }
            };


            // Its initial visibility comes from the settings default. OnAppearing and the switch's
            // Toggled handler set it afterwards.
            this.tipsStackLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(0),
                Spacing = raldevex_settings.home_stacklayout_spacing,
                BackgroundColor = raldevex_settings.page_bgcolor,
                IsVisible = isToggled_tips,
                Children =
                    {
                        tipsLabel,
                        addIconStackLayout,draftIconStackLayout,accountIconStackLayout
                    }
            };


            // Caption placed to the left of the tips switch.
            var tooltipLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = raldevex_settings.page_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = "Show Tips:"
            };

            // The initial IsToggled matches the settings default used for the panel, so the two
            // agree before any cached value is loaded.
            tipSwitch = new Switch
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                IsToggled = isToggled_tips
            };

            // Also binds IsToggled to IsToggled_tips on the stats view model. OnAppearing later
            // sets IsToggled directly from the cache.
            tipSwitch.SetBinding(Switch.IsToggledProperty, "IsToggled_tips");
            // Toggled fires for programmatic changes as well as taps. So when OnAppearing sets
            // IsToggled to a different value, this handler runs and writes that value back to the
            // cache.
            tipSwitch.Toggled += (sender, e) =>
            {
                try
                {
                    bool isToggled = e.Value;
                    // The panel and cache change only when a binding context, a signed-in employee
                    // and a non-empty member number all exist. Otherwise the switch moves but the
                    // panel stays as it was.
                    if (this.BindingContext != null)
                    {
                        if (raldevex_auth.CurrentEmployee != null)
                        {
                            if (!String.IsNullOrEmpty(raldevex_auth.CurrentEmployee.MemberNo))
                            {
                                tipsStackLayout.IsVisible = isToggled;
                                // Stores the state with bool.ToString, which gives "True" or
                                // "False", keyed by member number. OnAppearing reads it back per
                                // member.
                                raldevex_common.set_cache_isToggled_tips(raldevex_auth.CurrentEmployee.MemberNo, isToggled.ToString());
                            }
                        }
                    }
                }
                catch (Exception) { }

                // Any exception above is swallowed, leaving the panel and cache unchanged.
                return;
            };

            // Places the caption and the switch on one horizontal row above the tips panel.
            var switchStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(0),
                Children = { tooltipLabel, tipSwitch }
            };


            // Sets the top-to-bottom order of the page: cycle frame, device frame, server frame,
            // greeting, detail text, tips switch row, then the tips panel.
            var stackLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(raldevex_settings.stacklayout_padding),
                Spacing = raldevex_settings.home_stacklayout_spacing,
                BackgroundColor = raldevex_settings.page_bgcolor,
                Children =
                    {
                        cycleStatsLayout,
                        infoFrameMobileStackLayout,
                        infoFrameStackLayout,
                        welcomeText,
                        detailText,
                        switchStackLayout,
                        tipsStackLayout
                    }
            };

            // The scroll view lets the full stack be reached on screens shorter than its content.
            var scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = stackLayout
            };

            Content = scrollView;

            // Adds the shared toolbar items held on App, which give the same add, drafts and
            // account destinations as the tip buttons.
            this.ToolbarItems.Add(App.tbiAdd);
            this.ToolbarItems.Add(App.tbiDrafts);
            this.ToolbarItems.Add(App.tbiAccount);

        }

        /// <summary>
        /// Reloads the shared stats view model, then clears and reassigns the binding context.
        /// Assigning the same object again would not count as a change, so the null step forces
        /// every binding to read its property afresh.
        /// </summary>
        public void refreshHomePage()
        {
            try
            {
                // If reload throws, the catch skips the rebinding and the labels keep their
                // previous values.
                App.StatsViewModel.reload();
                this.BindingContext = null;
                this.BindingContext = App.StatsViewModel;
            }
            catch (Exception) { }
        }


        /// <summary>
        /// Runs each time the page is shown. It refreshes data and restores per-member tips state
        /// before colouring the status labels.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                // Both platform branches replace MainPage with the shared login page and return,
                // so nothing below runs without a signed-in employee.
                if (raldevex_auth.CurrentEmployee == null)
                {
                    if (App.deviceInfo_platform.Equals(DevicePlatform.iOS))
                    {
                        Application.Current.MainPage = App.loginPage;
                    }
                    else
                    {
                        Application.Current.MainPage = App.loginPage;
                    }

                    return;
                }

                // Refreshing first means the status label text read below comes from the reloaded
                // view model.
                refreshHomePage();

                if (this.BindingContext != null)
                {
                    if (raldevex_auth.CurrentEmployee != null)
                    {
                        if (!String.IsNullOrEmpty(raldevex_auth.CurrentEmployee.MemberNo))
                        {
                            // Restores this member's cached tips setting and applies it to both
                            // the panel and the switch.
                            isToggled_tips = raldevex_common.get_cache_isToggled_tips(raldevex_auth.CurrentEmployee.MemberNo);
                            tipsStackLayout.IsVisible = isToggled_tips;
                            // If this differs from the current switch state, the Toggled handler
                            // runs and stores the same value again.
                            tipSwitch.IsToggled = isToggled_tips;

                            // Compares each lower-cased status constant with the label's bound
                            // text using case-sensitive Equals. Text that matches a constant
                            // except for letter case falls through to Transparent.
                            if (statsCycle_PlanStatus_Value != null)
                            {
                                // Confirmed complete, complete and exempt share the success
                                // colour.
                                if (raldevex_settings.PLAN_STATUS_CONFIRMED_COMPLETE.ToLower().Equals(statsCycle_PlanStatus_Value.Text)
                                        || raldevex_settings.PLAN_STATUS_COMPLETE.ToLower().Equals(statsCycle_PlanStatus_Value.Text)
                                        || raldevex_settings.PLAN_STATUS_EXEMPT.ToLower().Equals(statsCycle_PlanStatus_Value.Text)
                                    )
                                {
                                    statsCycle_PlanStatus_Value.BackgroundColor = raldevex_settings.raldevex_color_success;
                                }
                                else if (raldevex_settings.PLAN_STATUS_INCOMPLETE.ToLower().Equals(statsCycle_PlanStatus_Value.Text))
                                {
                                    // Incomplete plans use the error colour.
                                    statsCycle_PlanStatus_Value.BackgroundColor = raldevex_settings.raldevex_color_error;
                                }
                                else if (raldevex_settings.PLAN_STATUS_OVERDUE.ToLower().Equals(statsCycle_PlanStatus_Value.Text))
                                {
                                    // Overdue plans use the warning colour.
                                    statsCycle_PlanStatus_Value.BackgroundColor = raldevex_settings.raldevex_color_warning;
                                }
                                else if (raldevex_settings.PLAN_STATUS_INPROGRESS.ToLower().Equals(statsCycle_PlanStatus_Value.Text))
                                {
                                    // In-progress plans use the info colour.
                                    statsCycle_PlanStatus_Value.BackgroundColor = raldevex_settings.raldevex_color_info;
                                }
                                else
                                {
                                    // Any other text, including empty, clears a colour left over
                                    // from an earlier appearance.
                                    statsCycle_PlanStatus_Value.BackgroundColor = Color.Transparent;
                                }
                            }

                            // Step status uses a shorter mapping: complete or exempt gives
                            // success, incomplete gives error, anything else is transparent.
                            if (statsCycle_LR_StepStatus_Value != null)
                            {
                                if (raldevex_settings.PLAN_STEP_STATUS_COMPLETE.ToLower().Equals(statsCycle_LR_StepStatus_Value.Text)
                                        || raldevex_settings.PLAN_STEP_STATUS_EXEMPT.ToLower().Equals(statsCycle_LR_StepStatus_Value.Text)
                                    )
                                {
                                    statsCycle_LR_StepStatus_Value.BackgroundColor = raldevex_settings.raldevex_color_success;
                                }
                                else if (raldevex_settings.PLAN_STEP_STATUS_INCOMPLETE.ToLower().Equals(statsCycle_LR_StepStatus_Value.Text))
                                {
                                    statsCycle_LR_StepStatus_Value.BackgroundColor = raldevex_settings.raldevex_color_error;
                                }
                                else
                                {
                                    statsCycle_LR_StepStatus_Value.BackgroundColor = Color.Transparent;
                                }
                            }



                            // A signed-in employee without a current cycle gets a warning, and
                            // MainPage is then replaced by the login page.
                            if (raldevex_auth.CurrentCycle == null)
                            {
                                // DisplayAlert is not awaited, so the page switch below is issued
                                // right after the alert is requested.
                                DisplayAlert("WARNING: No cycle assigned!", "Please contact SOLDEVEX to ensure you are assigned to a valid cycle.", "OK");

                                // Sends the user back to the shared login page.
                                Application.Current.MainPage = App.loginPage;
                            }
                        }
                    }
                }

            }
            catch (Exception) { }
        }

    }
}
