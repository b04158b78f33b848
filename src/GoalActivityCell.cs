/*
 * A list cell for one GoalActivity that shows its wrapped Details text beside a delete button.
 * Deleting goes through App.Raldevex_Auth.clean_delete_activity, and only a positive result
 * reloads the current goal's activities and refreshes the goal page's list.
 */
using System;
using Xamarin.Forms;

namespace CaltaVan
{
    //-----------------------
    public class GoalActivityCell : ViewCell
    {
        public GoalActivityCell()
        {
            Label detailsLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                TextColor = raldevex_settings.goalactivitycell_color,
                LineBreakMode = LineBreakMode.WordWrap
            };
            // Bound against the cell's BindingContext, which is the row's item, so each row shows
            // that item's Details.
            detailsLabel.SetBinding(Label.TextProperty, nameof(GoalActivity.Details));

            ListButton deleteButton = new ListButton
            {
                HorizontalOptions = LayoutOptions.End,
                BackgroundColor = raldevex_settings.button_bgcolor_delete,
                TextColor = raldevex_settings.goalactivitycell_color_actionbuttons,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Button)),
                Image = raldevex_settings.imgfile_icon_delete_white,
                CornerRadius=0,
                WidthRequest= raldevex_settings.goalactivitycell_image_height
            };
            // The "." path binds the whole row item as CommandParameter; the Clicked handler below
            // reads this.BindingContext instead.
            deleteButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            deleteButton.Clicked += (sender, ev) =>
            {
                try
                {
                    if ((raldevex_auth.CurrentEmployee == null)) 
                    { Xamarin.Forms.Application.Current.MainPage = App.loginPage; return; }

                    // remove
                    var cur_goalactivity = (GoalActivity)this.BindingContext;
                    // The row is removed only when the delete returns a count above zero; with
                    // zero, the list is left as it is.
                    if (App.Raldevex_Auth.clean_delete_activity(cur_goalactivity.id) > 0)
                    {
                        if (App.GoalViewModel != null)
                        {
                            // The activities are reloaded by the current goal's id, so with no
                            // current goal the deletion is saved but the list is not refreshed.
                            if (App.GoalViewModel.Cur_goal != null)
                            {
                                App.GoalViewModel.reload_goalActivities(App.GoalViewModel.Cur_goal.id); // update the viewmodel activities list

                                App.goalPage.update_activity_frameList();
                            }
                        }
                    }
                }
                catch (Exception) {
                    // DisplayAlert is not awaited here, because this handler is not async.
                    Xamarin.Forms.Application.Current.MainPage.DisplayAlert("ERROR", "Failed to Delete.", "OK");
                }
            };

            StackLayout cellWrapper_StackLayout = new StackLayout
            {
                Padding = new Thickness(raldevex_settings.goalactivitycell_stacklayout_padding_left, 0, 0, 0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = raldevex_settings.goalactivitycell_bgcolor,
                Spacing = raldevex_settings.goalactivitycell_stacklayout_spacing,
                Children =
                {
                    detailsLabel, deleteButton
                }
            };

            View = cellWrapper_StackLayout;
        }
    }
}
