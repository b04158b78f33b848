/*
 * Builds the account screen in code: a two-column grid of caption and value labels bound by
 * property name to App.StatsViewModel, then buttons for the portal, the website, a help email and
 * sign-out, and a version line. The constructor only creates and places views, and values reach
 * the labels through bindings once the layout becomes the page content. Each time the page
 * appears, OnAppearing does one of two things. Without a signed-in employee it sends the user to
 * the login page. Otherwise it reloads the view model, rebinds, starts one-off token and stats
 * syncs, and colors the two status labels from their text. All four button handlers disable their
 * button while acting and then restore it.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;



namespace CaltaVan
{
    /// <summary>
    /// The layout is built entirely in the constructor. The only base member overridden here is
    /// OnAppearing, which calls the base implementation first.
    /// </summary>
    public class AccountPage : RaldevexContentPageBase
    {

        #region Variables -------------------------------------------------------------------

        /// <summary>
        /// These four section-title labels are assigned only in the constructor. They are placed
        /// across both columns: infoFrameTitle at grid row 16, infoFrameStatusTitle at 17,
        /// infoFrameMobileTitle at 12 and cycle_infoFrameTitle at 4.
        /// </summary>
        Label infoFrameTitle;
        Label infoFrameStatusTitle;
        Label infoFrameMobileTitle;
        Label cycle_infoFrameTitle;
        /// <summary>
        /// This is a field rather than a local because OnAppearing reads its bound Text to choose a
        /// background color. The binding to Cur_cycle_PlanStatus must stay on this label for that
        /// text to be current.
        /// </summary>
        Label statsCycle_PlanStatus_Value;
        /// <summary>
        /// This is a field for the same reason as the plan status label. OnAppearing reads its
        /// Text, bound to Cur_cycle_LR_StepStatus, to choose the success, error or transparent
        /// background.
        /// </summary>
        Label statsCycle_LR_StepStatus_Value;

        #endregion



        #region Constructor -------------------------------------------------------------------

        /// <summary>
        /// Builds the whole visual tree once. Nothing here reads data directly, so fresh values on
        /// every visit depend on OnAppearing reloading the view model and resetting the binding
        /// context.
        /// </summary>
        public AccountPage()
        {

            #region Variables

            // The page background comes from settings; the buttons below use their own
            // account_bgcolor_signout background.
            BackgroundColor = raldevex_settings.account_bgcolor;


            // These are declared ahead of assignment so each click lambda can refer to its own
            // button to disable and re-enable it. Every button is assigned before its handler is
            // attached, so the captured variable is never null inside the handler.
            Button websiteButton;
            Button emailButton;
            Label labelUsername;
            Button SSOPDAPWebPortalButton;
            Button signoutButton;

            #endregion

            #region Title / ToolBar Icon

            // Shows the white logo in the navigation bar's title area. This only has an effect
            // while the page is hosted inside a NavigationPage.
            NavigationPage.SetTitleIcon(this, raldevex_settings.imgfile_icon_logo_white);

            #endregion

            #region Content Page Properties

            Title = "Account";
            // Keeps the navigation bar visible so the title icon and the toolbar item added at the
            // end of the constructor can be seen.
            NavigationPage.SetHasNavigationBar(this, true);

            #endregion

            #region Binding

            // This is set before any label exists. The labels bound below inherit this context
            // once they are part of the page content, so each path such as Cur_FirstName is
            // resolved against App.StatsViewModel. refreshAccountPage later resets the context to
            // this same object.
            BindingContext = App.StatsViewModel;
            #endregion

            #region ACCOUNT STACK


            #region Header

            // This page-level heading is added to the layout only on iOS and UWP, by the platform
            // check near the end of the constructor. On other platforms only the page Title shows
            // "Account".
            Label labelAccount = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = raldevex_settings.page_color_title,
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(raldevex_settings.page_header_fontsize_named, typeof(Label)),
                Text = "Account"
            };


            #region Label: username

            Label labelFirstName = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.account_color_names,
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(raldevex_settings.page_header_fontsize_named, typeof(Label))
            };
            // First and last names are separate bound labels in a horizontal stack, so each one
            // truncates on its own when a name is too long for its share of the width.
            labelFirstName.SetBinding(Label.TextProperty, "Cur_FirstName");

            Label labelLastName = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.account_color_names,
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(raldevex_settings.page_header_fontsize_named, typeof(Label))
            };
            labelLastName.SetBinding(Label.TextProperty, "Cur_LastName");
            // Goes into grid row 0 spanning both columns. With HorizontalOptions Center, the pair
            // of names is centered above the caption and value columns.
            var headerStackName = new StackLayout
            {
                Padding = new Thickness(raldevex_settings.null_spacing),
                Spacing = raldevex_settings.stacklayout_h_spacing,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Children = { labelFirstName
                            ,labelLastName
                        }
            };



            #region GRID
            // Sets the caption-and-value pattern used through the grid. A caption with fixed Text
            // in account_color goes in column 0, and a bound value label goes in column 1 of the
            // same row.
            labelUsername = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.account_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                Text = raldevex_settings.LABEL_USERNAME
            };
            // Its bound text is also read by the email handler, which appends it to the help email
            // subject.
            Label usernameLabelValue = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.account_color_names,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label))
            };
            // Bound to Cur_username. Whatever this label shows when the email button is tapped is
            // what goes into the subject line.
            usernameLabelValue.SetBinding(Label.TextProperty, "Cur_username");
            #endregion





            Label cycleYearLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.account_color,
                Text = "Cycle Year: "
            };

            // Value labels use hours_complete_color, which sets them apart from the account_color
            // captions beside them.
            Label cycleYearLabelValue = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.hours_complete_color
            };
            // The cycle year row has no visibility binding, unlike the date and
            // years-out-of-practice rows below, so it is always shown.
            cycleYearLabelValue.SetBinding(Label.TextProperty, "Cur_cycle_Year");

            Label planStatusLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.account_color,
                Text = "Status: "
            };
            // Assigned to the field so OnAppearing can recolor its background. Its Text starts
            // empty until the binding supplies Cur_cycle_PlanStatus.
            statsCycle_PlanStatus_Value = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.hours_complete_color,
                Text = ""
            };
            statsCycle_PlanStatus_Value.SetBinding(Label.TextProperty, "Cur_cycle_PlanStatus");

            Label lrStepStatusLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.account_color,
                Text = "Learning Record Status: "
            };
            // Assigned to the field for OnAppearing's step-status coloring. Its Text starts empty
            // until Cur_cycle_LR_StepStatus is supplied.
            statsCycle_LR_StepStatus_Value = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.hours_complete_color,
                Text = ""
            };
            statsCycle_LR_StepStatus_Value.SetBinding(Label.TextProperty, "Cur_cycle_LR_StepStatus");

            Label cycleDueDateLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.account_color,
                Text = "Due Date: "
            };
            // The caption and its value are both bound to Cur_cycle_DeadlineDate_IsVisible, so
            // they hide and show as a pair.
            cycleDueDateLabel.SetBinding(Label.IsVisibleProperty, "Cur_cycle_DeadlineDate_IsVisible");

            Label cycleDueDateLabelValue = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.hours_complete_color
            };
            // Text and visibility come from two separate view-model properties. A date title can
            // therefore exist while the row is still hidden.
            cycleDueDateLabelValue.SetBinding(Label.TextProperty, "Cur_cycle_DeadlineDate_title");
            cycleDueDateLabelValue.SetBinding(Label.IsVisibleProperty, "Cur_cycle_DeadlineDate_IsVisible");


            Label cycleExtensionDateLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.account_color,
                Text = "Extension Date: "
            };
            // Paired with the value label below through the same Cur_cycle_ExtensionDate_IsVisible
            // flag, so the caption never appears without its value.
            cycleExtensionDateLabel.SetBinding(Label.IsVisibleProperty, "Cur_cycle_ExtensionDate_IsVisible");

            Label cycleExtensionDateLabelValue = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.hours_complete_color
            };
            cycleExtensionDateLabelValue.SetBinding(Label.TextProperty, "Cur_cycle_ExtensionDate_title");
            cycleExtensionDateLabelValue.SetBinding(Label.IsVisibleProperty, "Cur_cycle_ExtensionDate_IsVisible");


            Label cycleYearsOutOfPracticeLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.account_color,
                Text = "Years Out Of Practice: "
            };
            // Shares the Cur_cycle_YearsOutOfPractice_IsVisible flag with its value label, so the
            // whole row appears or disappears together.
            cycleYearsOutOfPracticeLabel.SetBinding(Label.IsVisibleProperty, "Cur_cycle_YearsOutOfPractice_IsVisible");

            Label cycleYearsOutOfPracticeLabelValue = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.hours_complete_color
            };
            cycleYearsOutOfPracticeLabelValue.SetBinding(Label.TextProperty, "Cur_cycle_YearsOutOfPractice");
            cycleYearsOutOfPracticeLabelValue.SetBinding(Label.IsVisibleProperty, "Cur_cycle_YearsOutOfPractice_IsVisible");



            #region GRID: STATS

            // Caption for submitted records; its caption text comes from settings rather than a
            // literal. Its value binds to Stats_submitted_records_and_reqd, and the page does no
            // formatting, so the label shows whatever that property renders as.
            Label statsHoursCompletedtitleLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.account_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                Text = raldevex_settings.LABEL_STATS_SUBMITTED_RECORDS
            };
            Label statsHoursCompletedLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.hours_complete_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label))
            };
            // The stats values in rows 18 to 23 are all bound Text only, with no visibility
            // binding. They always occupy their rows.
            statsHoursCompletedLabel.SetBinding(Label.TextProperty, "Stats_submitted_records_and_reqd");

            Label statsHoursAccreditedtitleLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.account_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                Text = raldevex_settings.LABEL_STATS_SUBMITTED_HOURS
            };
            Label statsHoursAccreditedLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.hours_complete_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label))
            };
            statsHoursAccreditedLabel.SetBinding(Label.TextProperty, "Stats_submitted_hours_and_reqd");

            Label statsAccreditedHoursCompletedtitleLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.account_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                Text = raldevex_settings.LABEL_STATS_SUBMITTED_ACCREDITED_HOURS
            };
            Label statsAccreditedHoursCompletedLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.hours_complete_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label))
            };
            statsAccreditedHoursCompletedLabel.SetBinding(Label.TextProperty, "Stats_submitted_accredited_hours_and_reqd");

            Label statsActivitiesNotSubmittedtitleLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.account_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                Text = raldevex_settings.LABEL_STATS_NOT_SUBMITTED_RECORDS
            };
            Label statsActivitiesNotSubmittedLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.hours_complete_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label))
            };
            // The not-submitted values keep the same hours_complete_color as the submitted values;
            // no color is chosen from the numbers here.
            statsActivitiesNotSubmittedLabel.SetBinding(Label.TextProperty, "Stats_not_submitted_records");

            Label statsHoursNotSubmittedtitleLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.account_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                Text = raldevex_settings.LABEL_STATS_NOT_SUBMITTED_HOURS
            };
            Label statsHoursNotSubmittedLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.hours_complete_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label))
            };
            statsHoursNotSubmittedLabel.SetBinding(Label.TextProperty, "Stats_not_submitted_hours");

            Label statsAccreditedHoursNotSubmittedtitleLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.account_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                Text = raldevex_settings.LABEL_STATS_NOT_SUBMITTED_ACCREDITED_HOURS
            };
            Label statsAccreditedHoursNotSubmittedLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.hours_complete_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label))
            };
            statsAccreditedHoursNotSubmittedLabel.SetBinding(Label.TextProperty, "Stats_not_submitted_accredited_hours");

            Label statDraftGoalstitleLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.account_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                Text = raldevex_settings.LABEL_DRAFT_GOALS
            };
            // The draft-goal count uses hours_draft_color, the only value label in the grid with
            // that color.
            Label statDraftGoalsLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.hours_draft_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label))
            };
            statDraftGoalsLabel.SetBinding(Label.TextProperty, "DraftNumberGoal");

            Label statPendGoalstitleLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.account_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                Text = raldevex_settings.LABEL_UPLOAD_GOALS
            };
            Label statPendGoalsLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.account_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label))
            };
            statPendGoalsLabel.SetBinding(Label.TextProperty, "PendingNumberGoal");

            #endregion

            #endregion

            #region GRID

            // The cycle section title is bound to Cur_cycle_CycleType_title, so it follows the
            // cycle type. The device and server headings below use fixed text from settings
            // instead.
            cycle_infoFrameTitle = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.page_color_infotitle,
                FontSize = Device.GetNamedSize(raldevex_settings.page_header_fontsize_named, typeof(Label))
            };
            cycle_infoFrameTitle.SetBinding(Label.TextProperty, "Cur_cycle_CycleType_title");

            infoFrameMobileTitle = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.page_color_infotitle,
                FontSize = Device.GetNamedSize(raldevex_settings.page_header_fontsize_named, typeof(Label)),
                FontAttributes = FontAttributes.Bold,
                Text = raldevex_settings.LABEL_INFO_TITLE_DEVICE
            };
            infoFrameTitle = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.page_color_infotitle,
                FontSize = Device.GetNamedSize(raldevex_settings.page_header_fontsize_named, typeof(Label)),
                FontAttributes = FontAttributes.Bold,
                Text = raldevex_settings.LABEL_INFO_TITLE_SERVER
            };

            // The requirements status title is bound to Stats_reqSatisfied_title and spans both
            // columns directly under the server heading.
            infoFrameStatusTitle = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.page_color_infotitle,
                FontSize = Device.GetNamedSize(raldevex_settings.page_header_fontsize_named, typeof(Label))
            };
            infoFrameStatusTitle.SetBinding(Label.TextProperty, "Stats_reqSatisfied_title");

            #endregion

            #region INFORMATION

            #region WEBSITE Button

            // The website, portal and sign-out buttons share background, text color and an icon
            // from settings. They use the platform default corner radius.
            websiteButton = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = raldevex_settings.account_bgcolor_signout,
                TextColor = raldevex_settings.account_color_signout,
                Image = raldevex_settings.imgfile_icon_external_link_white,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Button)),
                Text = raldevex_settings.LABEL_WEBSITE
            };
            //ACTION
            websiteButton.Clicked += (sender, args) =>
            {
                // Every path through this handler ends with the button re-enabled. On success that
                // happens through the delayed timer, and on an exception it happens immediately in
                // the catch.
                try
                {
                    // Disabling and greying the button first means repeated taps during the action
                    // are ignored. Both properties are restored on every exit path below.
                    websiteButton.IsEnabled = false;
                    websiteButton.BackgroundColor = raldevex_settings.button_bgcolor_disabled;

                    // Without a signed-in employee, the app root is swapped to the login page
                    // instead of opening the link. The timer below still re-enables this button a
                    // second later.
                    if (raldevex_auth.CurrentEmployee == null) { Application.Current.MainPage = App.loginPage; }
                    else
                    {
                        // new Uri throws on a malformed app_website_url. The catch then restores
                        // the button at once instead of after the delay.
                        Device.OpenUri(new Uri(raldevex_settings.app_website_url));
                    }

                    // This is a one-shot timer. Its callback returns false, so it runs once, one
                    // second after the tap, and puts the button back to enabled with its normal
                    // background.
                    Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                    {
                        websiteButton.IsEnabled = true;
                        websiteButton.BackgroundColor = raldevex_settings.account_bgcolor_signout;
                        return false;       //stop execting
                    });

                }
                catch (Exception exp)
                {
                    // Restores the button immediately. The exception is discarded, so a failed
                    // open shows the user nothing.
                    websiteButton.IsEnabled = true;
                    websiteButton.BackgroundColor = raldevex_settings.account_bgcolor_signout;
                }
            };
            #endregion

            #region EMAIL Button

            // This is the only button that sets CornerRadius, using buttons_borderRadius. The
            // other three use the platform default.
            emailButton = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = raldevex_settings.account_bgcolor_signout,
                TextColor = raldevex_settings.account_color_signout,
                Image = raldevex_settings.imgfile_icon_external_link_white,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Button)),
                CornerRadius = raldevex_settings.buttons_borderRadius,
                Text = raldevex_settings.LABEL_EMAIL
            };

            //ACTION
            emailButton.Clicked += async (sender, args) =>
            {
                try
                {
                    emailButton.IsEnabled = false;
                    emailButton.BackgroundColor = raldevex_settings.button_bgcolor_disabled;
                    // This is the same signed-in check as the website button. The email composer
                    // is only opened when raldevex_auth.CurrentEmployee is set.
                    if (raldevex_auth.CurrentEmployee == null) { Application.Current.MainPage = App.loginPage; }
                    else
                    {
                        // A list holding the single help address, because EmailMessage.To takes a
                        // list of recipients.
                        var recipients = new List<string>();
                        recipients.Add(raldevex_settings.app_help_email_address);
                        // Opens the device mail composer with a plain-text body from settings. The
                        // re-enable timer starts only after this await completes. The subject
                        // appends the username label's current text, and string concatenation
                        // treats a null Text as empty.
                        await Xamarin.Essentials.Email.ComposeAsync(
                             new Xamarin.Essentials.EmailMessage
                             {
                                 Subject = raldevex_settings.app_help_email_subject_account + usernameLabelValue.Text,
                                 Body = raldevex_settings.app_help_email_body_account,
                                 BodyFormat = Xamarin.Essentials.EmailBodyFormat.PlainText,
                                 To = recipients
                             }
                                        );
                    }
                    // This is the same one-shot, one-second re-enable as the website button.
                    Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                    {
                        emailButton.IsEnabled = true;
                        emailButton.BackgroundColor = raldevex_settings.account_bgcolor_signout;
                        return false;       //stop execting
                    });
                }
                catch (Xamarin.Essentials.FeatureNotSupportedException fbsEx)
                {
                    // Xamarin.Essentials raises FeatureNotSupportedException when the device
                    // cannot compose email. It is handled like any other failure, by restoring the
                    // button straight away, with no message shown.
                    emailButton.IsEnabled = true;
                    emailButton.BackgroundColor = raldevex_settings.account_bgcolor_signout;
                }
                catch (Exception exp)
                {
                    emailButton.IsEnabled = true;
                    emailButton.BackgroundColor = raldevex_settings.account_bgcolor_signout;
                }
            };
            #endregion

            #region SSO-PDAP Button

            SSOPDAPWebPortalButton = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = raldevex_settings.account_bgcolor_signout,
                TextColor = raldevex_settings.account_color_signout,
                Image = raldevex_settings.imgfile_icon_external_link_white,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Button)),
                Text = "Access PDAP portal"
            };
            //ACTION
            SSOPDAPWebPortalButton.Clicked += async (sender, args) =>
            {
                try
                {
                    // Disabled before the URL lookup. A slow webAuth_get_SSO_URL call therefore
                    // cannot be triggered twice by repeated taps.
                    SSOPDAPWebPortalButton.IsEnabled = false;
                    SSOPDAPWebPortalButton.BackgroundColor = raldevex_settings.button_bgcolor_disabled;

                    if (raldevex_auth.CurrentEmployee == null) { Application.Current.MainPage = App.loginPage; }
                    else
                    {
                        // Asks App.Raldevex_Auth for the portal's single-sign-on URL. A null or
                        // empty result counts as failure and is reported with an alert instead of
                        // being opened.
                        var ssoUrl = App.Raldevex_Auth.webAuth_get_SSO_URL();
                        if (String.IsNullOrEmpty(ssoUrl))
                        {
                            // Awaited, so the one-second re-enable timer starts only after the
                            // user dismisses the alert.
                            await DisplayAlert("ERROR", "Failed to open PDAP web portal.", "OK");
                        }
                        else
                        {
                            // A non-empty but malformed URL makes new Uri throw, which the catch
                            // below handles by restoring the button.
                            Device.OpenUri(new Uri(ssoUrl));
                        }
                    }

                    // One-shot re-enable. It runs after both the alert path and the open path, but
                    // not after an exception, which restores the button without delay.
                    Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                    {
                        SSOPDAPWebPortalButton.IsEnabled = true;
                        SSOPDAPWebPortalButton.BackgroundColor = raldevex_settings.account_bgcolor_signout;
                        return false;       //stop execting
                    });

                }
                catch (Exception exp)
                {
                    SSOPDAPWebPortalButton.IsEnabled = true;
                    SSOPDAPWebPortalButton.BackgroundColor = raldevex_settings.account_bgcolor_signout;
                }
            };
            #endregion


            #endregion

            #region PAGE

            #region Sign Out Button

            signoutButton = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = raldevex_settings.account_bgcolor_signout,
                TextColor = raldevex_settings.account_color_signout,
                Image = raldevex_settings.imgfile_icon_logout_white,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Button)),
                Text = "Sign Out"
            };
            //ACTION
            signoutButton.Clicked += (sender, args) =>
            {
                try
                {
                    // In this handler, signing out consists of greying the button and replacing
                    // the application's root page with the shared App.loginPage instance.
                    signoutButton.IsEnabled = false;
                    signoutButton.BackgroundColor = raldevex_settings.button_bgcolor_disabled;
                    Application.Current.MainPage = App.loginPage;

                }
                catch (Exception exp) { }

                // Re-enabled immediately rather than through a timer. It sits outside the try, so
                // it runs whether or not the page swap threw, and the button is ready if this page
                // is shown again.
                signoutButton.IsEnabled = true;
                signoutButton.BackgroundColor = raldevex_settings.account_bgcolor_signout;
            };
            #endregion

            // Wraps App.AppVersionName in parentheses after the word Version, in the smaller named
            // font size from settings.
            var versionLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = raldevex_settings.account_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_small_named, typeof(Label)),
                Text = "(Version: " + App.AppVersionName + ")"
            };

            // Defines 34 rows. Content rows are Auto, and the separators use fixed Absolute
            // heights from settings. The Children.Add calls below address rows by index, so adding
            // or removing a definition here shifts every later index. For example, the portal
            // button is at row 25 because row 24 is the after-stats spacer. The two 1-star columns
            // split the width equally between captions and values.
            var grid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = raldevex_settings.grid_rowspacing,
                ColumnSpacing = raldevex_settings.grid_columnspacing,
                RowDefinitions = {
                        new RowDefinition { Height = GridLength.Auto },     //NAME STACK

                        new RowDefinition { Height = new GridLength(raldevex_settings.account_grid_row_height_seperator_small, GridUnitType.Absolute) },

                        new RowDefinition { Height = GridLength.Auto },    //username
                        new RowDefinition { Height = new GridLength(raldevex_settings.account_grid_row_height_seperator_large, GridUnitType.Absolute) },
                        new RowDefinition { Height = GridLength.Auto },     //Cycle title
                        new RowDefinition { Height = GridLength.Auto },     //Cycle Year
                        new RowDefinition { Height = GridLength.Auto },     //Cycle plan status
                        new RowDefinition { Height = GridLength.Auto },     //Cycle LR Step status
                        new RowDefinition { Height = GridLength.Auto },     //Cycle Due Date
                        new RowDefinition { Height = GridLength.Auto },     //Cycle Extension Date
                        new RowDefinition { Height = GridLength.Auto },     //Cycle Out Of Practice

                        new RowDefinition { Height = new GridLength(raldevex_settings.account_grid_row_height_seperator_small, GridUnitType.Absolute) },

                        new RowDefinition { Height = GridLength.Auto },    //device
                        new RowDefinition { Height = GridLength.Auto },    //draft goals
                        new RowDefinition { Height = GridLength.Auto },

                        new RowDefinition { Height = new GridLength(raldevex_settings.account_grid_row_height_seperator_small , GridUnitType.Absolute) },

                        new RowDefinition { Height = GridLength.Auto },    //SERVER
                        new RowDefinition { Height = GridLength.Auto },    //requirements status
                        new RowDefinition { Height = GridLength.Auto },    //submitted records
                        new RowDefinition { Height = GridLength.Auto },    //submitted hours
                        new RowDefinition { Height = GridLength.Auto },    //submitted accredited hours
                        new RowDefinition { Height = GridLength.Auto },    //activities not submitted
                        new RowDefinition { Height = GridLength.Auto },    //hours not submitted
                        new RowDefinition { Height = GridLength.Auto },    //accredited hours not submitted
                        new RowDefinition { Height = new GridLength(raldevex_settings.account_grid_row_height_afterstats , GridUnitType.Absolute) },

                        new RowDefinition { Height = GridLength.Auto },    //portal
                        new RowDefinition { Height = new GridLength(raldevex_settings.account_grid_row_height_website , GridUnitType.Absolute) },

                        new RowDefinition { Height = GridLength.Auto },    //website
                        new RowDefinition { Height = new GridLength(raldevex_settings.account_grid_row_height_website , GridUnitType.Absolute) },

                        new RowDefinition { Height = GridLength.Auto },    //email
                        new RowDefinition { Height = new GridLength(raldevex_settings.account_grid_row_height_website , GridUnitType.Absolute) },

                        new RowDefinition { Height = GridLength.Auto },    //signout

                        new RowDefinition { Height = new GridLength(raldevex_settings.account_grid_row_height_seperator_small, GridUnitType.Absolute) },

                        new RowDefinition { Height = GridLength.Auto },    //version

                    },
                ColumnDefinitions = {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },  //description
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },  //data

                    }
            };

            // Wraps the grid so that CenterAndExpand can center it vertically inside the outer
            // stack when the content is shorter than the screen.
            var accountPageGrid = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(raldevex_settings.null_spacing),
                Spacing = raldevex_settings.null_spacing,
                Children = {
                                grid
                            }
            };
            // Grid.Children.Add takes the column and then the row. The header goes in column 0,
            // row 0, and the span makes it cover both columns.
            grid.Children.Add(headerStackName, 0, 0);
            Grid.SetColumnSpan(headerStackName, 2);

            // Row 1 is left empty as a small spacer between the name and the username.
            grid.Children.Add(labelUsername, 0, 2);
            grid.Children.Add(usernameLabelValue, 1, 2);

            // Row 3 is the large spacer. The cycle section begins at row 4 with its bound title
            // across both columns.
            grid.Children.Add(cycle_infoFrameTitle, 0, 4);
            Grid.SetColumnSpan(cycle_infoFrameTitle, 2);

            // Rows 5 to 10 hold the cycle details. The last three may collapse through their
            // visibility bindings.
            grid.Children.Add(cycleYearLabel, 0, 5);
            grid.Children.Add(cycleYearLabelValue, 1, 5);

            grid.Children.Add(planStatusLabel, 0, 6);
            grid.Children.Add(statsCycle_PlanStatus_Value, 1, 6);
            grid.Children.Add(lrStepStatusLabel, 0, 7);
            grid.Children.Add(statsCycle_LR_StepStatus_Value, 1, 7);

            grid.Children.Add(cycleDueDateLabel, 0, 8);
            grid.Children.Add(cycleDueDateLabelValue, 1, 8);
            grid.Children.Add(cycleExtensionDateLabel, 0, 9);
            grid.Children.Add(cycleExtensionDateLabelValue, 1, 9);
            grid.Children.Add(cycleYearsOutOfPracticeLabel, 0, 10);
            grid.Children.Add(cycleYearsOutOfPracticeLabelValue, 1, 10);

            // Row 11 is a spacer. The device section heading goes at row 12 and the draft goals at
            // row 13.
            grid.Children.Add(infoFrameMobileTitle, 0, 12);
            Grid.SetColumnSpan(infoFrameMobileTitle, 2);

            grid.Children.Add(statDraftGoalstitleLabel, 0, 13);
            grid.Children.Add(statDraftGoalsLabel, 1, 13);

            // Row 15 is a spacer. The server section starts at row 16, with the requirements
            // status title at row 17.
            grid.Children.Add(infoFrameTitle, 0, 16);
            Grid.SetColumnSpan(infoFrameTitle, 2);

            grid.Children.Add(infoFrameStatusTitle, 0, 17);
            Grid.SetColumnSpan(infoFrameStatusTitle, 2);

            // Rows 18 to 23 pair each statistic caption in column 0 with its bound value in column
            // 1.
            grid.Children.Add(statsHoursCompletedtitleLabel, 0, 18);
            grid.Children.Add(statsHoursCompletedLabel, 1, 18);

            grid.Children.Add(statsHoursAccreditedtitleLabel, 0, 19);
            grid.Children.Add(statsHoursAccreditedLabel, 1, 19);

            grid.Children.Add(statsAccreditedHoursCompletedtitleLabel, 0, 20);
            grid.Children.Add(statsAccreditedHoursCompletedLabel, 1, 20);

            grid.Children.Add(statsActivitiesNotSubmittedtitleLabel, 0, 21);
            grid.Children.Add(statsActivitiesNotSubmittedLabel, 1, 21);

            grid.Children.Add(statsHoursNotSubmittedtitleLabel, 0, 22);
            grid.Children.Add(statsHoursNotSubmittedLabel, 1, 22); ;

            grid.Children.Add(statsAccreditedHoursNotSubmittedtitleLabel, 0, 23);
            grid.Children.Add(statsAccreditedHoursNotSubmittedLabel, 1, 23);

            // The buttons sit at rows 25, 27, 29 and 31, each spanning both columns. Fixed
            // account_grid_row_height_website spacers separate them.
            grid.Children.Add(SSOPDAPWebPortalButton, 0, 25);
            Grid.SetColumnSpan(SSOPDAPWebPortalButton, 2);

            grid.Children.Add(websiteButton, 0, 27);
            Grid.SetColumnSpan(websiteButton, 2);

            grid.Children.Add(emailButton, 0, 29);
            Grid.SetColumnSpan(emailButton, 2);

            grid.Children.Add(signoutButton, 0, 31);
            Grid.SetColumnSpan(signoutButton, 2);

            // Row 33 is the last row definition. A new row after it needs a matching
            // RowDefinition, or the grid will add the child into an implicit row.
            grid.Children.Add(versionLabel, 0, 33);
            Grid.SetColumnSpan(versionLabel, 2);

            #endregion

            // The outer stack receives the optional heading and the centered grid. Its padding and
            // spacing come from settings.
            var accountStackLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = raldevex_settings.stacklayout_padding,
                Spacing = raldevex_settings.stacklayout_spacing
            };

            #endregion

            #endregion

            #region Content: STACK
            // Only iOS and UWP get the in-page Account heading. On every platform the grid follows
            // it, or comes first when there is no heading.
            if (App.deviceInfo_platform.Equals(Xamarin.Essentials.DevicePlatform.iOS) || App.deviceInfo_platform.Equals(Xamarin.Essentials.DevicePlatform.UWP))
            {
                accountStackLayout.Children.Add(labelAccount);
            }
            accountStackLayout.Children.Add(accountPageGrid);


            // The ScrollView keeps the 34-row grid reachable on screens too short to show it all.
            ScrollView scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = accountStackLayout
            };
            Content = scrollView;

            #endregion

            #region ToolbarItem

            // Adds App.tbiHome, a toolbar item held by App rather than created by this page.
            ToolbarItems.Add(App.tbiHome);

            #endregion

        }
        #endregion



        #region Actions ----------------------------------------------------------------------------

        /// <summary>
        /// Reloads the shared view model, then clears and resets BindingContext. Assigning the same
        /// instance again would not re-evaluate bindings, so the null step forces every bound label
        /// to read the reloaded values.
        /// </summary>
        void refreshAccountPage()
        {
            // Errors are swallowed so a failed reload never interrupts OnAppearing. The page then
            // keeps its previous values.
            try
            {
                // Runs before the context is cleared. If reload throws, the old BindingContext and
                // its label values stay in place.
                App.StatsViewModel.reload();
                BindingContext = null;
                BindingContext = App.StatsViewModel;
            }
            catch (Exception exp)
            {
            }

        }

        #endregion

        #region Events ------------------------------------------------------------------

        /// <summary>
        /// Runs each time the page comes on screen, and the order of steps matters. It checks
        /// authentication first, then refreshes so the label text is current, then starts the
        /// syncs, and colors last because coloring reads the refreshed text.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Both platform branches below assign the same login page. Any unauthenticated
                // user is sent there, and nothing else in this method runs.
                if (raldevex_auth.CurrentEmployee == null)
                {
                    if (App.deviceInfo_platform.Equals(Xamarin.Essentials.DevicePlatform.iOS))
                    {
                        Application.Current.MainPage = App.loginPage;
                    }
                    else
                    {
                        Application.Current.MainPage = App.loginPage;
                    }
                    return;     //if user is not authenticated, then EXIT sub and force ui to the login page.
                }

                // Refreshing here, before the coloring below, makes the status labels' Text
                // reflect the view model as just reloaded.
                refreshAccountPage();

                // The guard needs a bound context and a non-empty MemberNo. If MemberNo is null or
                // empty, the refresh above still happens, but no sync starts and the status
                // backgrounds keep whatever colors they had before.
                if (BindingContext != null && raldevex_auth.CurrentEmployee != null && !String.IsNullOrEmpty(raldevex_auth.CurrentEmployee.MemberNo))
                {
                    //refresh authentication token
                    App.Raldevex_SyncService_authAToken.StartSyncOnce_authAToken();
                    // Starts a one-off stats and goals sync, and nothing here waits for it. The
                    // coloring below uses the values loaded by refreshAccountPage, and later
                    // changes recolor nothing until the page appears again.
                    App.Raldevex_SyncService_stats_goals.StartSyncOnce_stats();


                    //statsCycle_PlanStatus_Value Status Color
                    if (raldevex_settings.PLAN_STATUS_CONFIRMED_COMPLETE.ToLower().Equals(statsCycle_PlanStatus_Value.Text)
                                                    || raldevex_settings.PLAN_STATUS_COMPLETE.ToLower().Equals(statsCycle_PlanStatus_Value.Text)
                                                    || raldevex_settings.PLAN_STATUS_EXEMPT.ToLower().Equals(statsCycle_PlanStatus_Value.Text)
                        )
                    {
                        // Confirmed complete, complete and exempt all map to the success color.
                        // Each comparison lowercases only the constant and uses case-sensitive
                        // string.Equals, so the bound text must already be lowercase to match.
                        // Null text matches nothing.
                        statsCycle_PlanStatus_Value.BackgroundColor = raldevex_settings.raldevex_color_success;
                    }
                    else if (raldevex_settings.PLAN_STATUS_INCOMPLETE.ToLower().Equals(statsCycle_PlanStatus_Value.Text))
                    {
                        // Incomplete takes raldevex_color_error. The checks run in order, so the
                        // first matching status wins.
                        statsCycle_PlanStatus_Value.BackgroundColor = raldevex_settings.raldevex_color_error;
                    }
                    else if (raldevex_settings.PLAN_STATUS_OVERDUE.ToLower().Equals(statsCycle_PlanStatus_Value.Text))
                    {
                        // Overdue takes raldevex_color_warning, and in progress, on the next
                        // branch, takes raldevex_color_info.
                        statsCycle_PlanStatus_Value.BackgroundColor = raldevex_settings.raldevex_color_warning;
                    }
                    else if (raldevex_settings.PLAN_STATUS_INPROGRESS.ToLower().Equals(statsCycle_PlanStatus_Value.Text))
                    {
                        statsCycle_PlanStatus_Value.BackgroundColor = raldevex_settings.raldevex_color_info;
                    }
                    else
                    {
                        // Any other text, including empty or null, clears the background, so a
                        // color from an earlier visit does not linger after the status changes.
                        statsCycle_PlanStatus_Value.BackgroundColor = Color.Transparent;
                    }


                    //statsCycle_LR_StepStatus_Value Status Color
                    if (raldevex_settings.PLAN_STEP_STATUS_COMPLETE.ToLower().Equals(statsCycle_LR_StepStatus_Value.Text)
                        || raldevex_settings.PLAN_STEP_STATUS_EXEMPT.ToLower().Equals(statsCycle_LR_StepStatus_Value.Text))
                    {
                        // Learning-record steps use a shorter scale. Complete or exempt give
                        // success, incomplete gives error, and anything else gives Transparent;
                        // steps have no overdue or in-progress color.
                        statsCycle_LR_StepStatus_Value.BackgroundColor = raldevex_settings.raldevex_color_success;
                    }
                    else if (raldevex_settings.PLAN_STEP_STATUS_INCOMPLETE.ToLower().Equals(statsCycle_LR_StepStatus_Value.Text))
                    {
                        statsCycle_LR_StepStatus_Value.BackgroundColor = raldevex_settings.raldevex_color_error;
                    }
                    else
                    {
                        // Cleared for unmatched text, just like the plan status, so a stale color
                        // never outlives the status that set it.
                        statsCycle_LR_StepStatus_Value.BackgroundColor = Color.Transparent;
                    }
                }
            }
            catch (Exception exp)
            {
            }
        }
        #endregion
    }

}
