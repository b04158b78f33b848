/*
 * Builds one row of the drafts list. The row shows an edit icon beside a text block: the first
 * line holds the goal's year and cycle type title, and the second holds its details, each bound by
 * property name to the row's item. A context action deletes the draft through App.Raldevex_Auth.
 * When a row was deleted, it asks App.StatsViewModel to reload its drafts. If no employee is
 * signed in, the app goes to the login page instead.
 */
using System;
using Xamarin.Forms;

namespace CaltaVan
{
    public class DraftCell : ViewCell
    {
        #region Constructors

        public DraftCell()
        {
            var img_icon_edit = new Image { Source = ImageSource.FromFile(raldevex_settings.imgfile_icon_edit_white) };

            var lbl_year = new Label { LineBreakMode = LineBreakMode.TailTruncation, HorizontalOptions = LayoutOptions.StartAndExpand, VerticalTextAlignment = TextAlignment.Center, FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)), TextColor = raldevex_settings.goalcell_color };
            // The bindings name properties as strings, so Year, Cycle_Type_Title and Goal_details
            // must match members of the row's item exactly, or the label stays blank with no error
            // raised.
            lbl_year.SetBinding(Label.TextProperty, "Year");
            var lbl_cycle_type = new Label { LineBreakMode = LineBreakMode.TailTruncation, HorizontalOptions = LayoutOptions.StartAndExpand, VerticalTextAlignment = TextAlignment.Center, FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)), TextColor = raldevex_settings.goalcell_color };
            lbl_cycle_type.SetBinding(Label.TextProperty, "Cycle_Type_Title");
            var stackGoalTitle = new StackLayout { Padding = new Thickness(0, 0), Spacing = raldevex_settings.stacklayout_h_spacing, Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.StartAndExpand};
            stackGoalTitle.Children.Add(lbl_year);
            stackGoalTitle.Children.Add(lbl_cycle_type);

            var lbl_goal = new Label { LineBreakMode = LineBreakMode.TailTruncation, HorizontalOptions = LayoutOptions.StartAndExpand, VerticalTextAlignment = TextAlignment.Center, FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)), TextColor = raldevex_settings.goalcell_color };
            lbl_goal.SetBinding(Label.TextProperty, "Goal_details");

            // As a context action this item appears only when the user opens the row's actions,
            // and IsDestructive gives it the platform's destructive styling.
            var mi_delete_draft = new MenuItem { IsDestructive = true, Text = "Delete" };
            mi_delete_draft.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));
            mi_delete_draft.Clicked += (sender, ev) =>
            {
                try
                {
                    if (raldevex_auth.CurrentEmployee == null)
                    {
                        Xamarin.Forms.Application.Current.MainPage = App.loginPage;
                        return;
                    }

                    // The goal is read from the menu item's BindingContext, which carries the
                    // row's item. If the item is not a Goal, the cast throws and the catch below
                    // ends the handler quietly.
                    Goal cur_Goal = (Goal)((MenuItem)sender).BindingContext;
                    // Deletion goes ahead only for a goal owned by the signed-in employee. Its
                    // MemberNo must be non-empty and equal the employee's, and its id must be zero
                    // or above. A goal with id 0 passes, and one with id -1 is left alone.
                    if (cur_Goal != null && !string.IsNullOrEmpty(cur_Goal.MemberNo) && raldevex_auth.CurrentEmployee != null && cur_Goal.MemberNo.Equals(raldevex_auth.CurrentEmployee.MemberNo) && cur_Goal.id >= 0)
                    {
                        int _rets = App.Raldevex_Auth.clean_delete_goal(cur_Goal.id);
                        // clean_delete_goal returns a count, and only a positive result triggers
                        // the reload. A result of 0 leaves the list exactly as it is.
                        if (_rets > 0)
                        {
                            App.StatsViewModel.reload_drafts();
                        }
                    }
                }
                catch (Exception)
                {
                }
            };
            this.ContextActions.Add(mi_delete_draft);

            var stackGoalText = new StackLayout { Padding = new Thickness(0, 0), Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.StartAndExpand, BackgroundColor = raldevex_settings.goalcell_bgcolor, Spacing = 0 };
            stackGoalText.Children.Add(stackGoalTitle);
            stackGoalText.Children.Add(lbl_goal);

            // goalcell_stacklayout_padding_left is applied as uniform padding on all four sides.
            // FillAndExpand lets the coloured background span the full row width.
            var stackGoalInfo = new StackLayout { Padding = new Thickness(raldevex_settings.goalcell_stacklayout_padding_left), Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, BackgroundColor = raldevex_settings.goalcell_bgcolor, Spacing = raldevex_settings.goalcell_stacklayout_spacing };
            stackGoalInfo.Children.Add(img_icon_edit);
            stackGoalInfo.Children.Add(stackGoalText);

            View = stackGoalInfo;
        }

        #endregion Constructors
    }
}
