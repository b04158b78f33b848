/*
 * A list cell for a goal awaiting send, bound to a Goal: an icon, then year and cycle type on one
 * line with goal details beneath, and the send status at the right. Two context actions act on the
 * bound goal: revert sets it back to draft and saves it, and delete removes it through
 * App.Raldevex_Auth. Each action first checks that an employee is signed in and that the goal's
 * MemberNo matches the current employee's, and afterwards reloads the pending list in
 * App.StatsViewModel.
 */
using System;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace CaltaVan
{
    public class PendingCell : ViewCell
    {
        public PendingCell()
        {
            var activitycell_sendicon = new Image
            {
                Source = ImageSource.FromFile(raldevex_settings.imgfile_icon_undo_white),
            };

            var activitycell_year = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                TextColor = raldevex_settings.goalcell_color,
            };
            // Bindings name properties on the cell's BindingContext, expected to be a Goal; a
            // property the item lacks leaves the label empty rather than raising an error.
            activitycell_year.SetBinding(Label.TextProperty, "Year");


            var activitycell_cycle_type = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                TextColor = raldevex_settings.activitycell_color,
            };
            activitycell_cycle_type.SetBinding(Label.TextProperty, "Cycle_Type_Title");



            // Year and cycle type share one horizontal row, and the goal details label sits below
            // them in the vertical column.
            var activitycell_yearcycle = new StackLayout
            {
                Padding = new Thickness(0,0),
                Spacing = raldevex_settings.stacklayout_h_spacing,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Children = {
                activitycell_year, activitycell_cycle_type
                }
            };
            







            var activitycell_goal = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                TextColor = raldevex_settings.activitycell_color,
            };
            activitycell_goal.SetBinding(Label.TextProperty, "Goal_details");


            var activitycell_pendingflag = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                TextColor = raldevex_settings.pendingactivitycell_color,
            };
            // This label is the last child of the outer horizontal layout, so the send status
            // shows to the right of the text column.
            activitycell_pendingflag.SetBinding(Label.TextProperty, "SendStatus");

            var tappablecell = new StackLayout
            {
                Padding = new Thickness(0, 0),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                BackgroundColor = raldevex_settings.pendingactivitycell_bgcolor,
                Spacing = 0,
                Children = {
                activitycell_yearcycle,activitycell_goal
                }
            };

            //Action to revert goal to draft
            var revert = new MenuItem { IsDestructive = false, Text = "Revert to Draft" };
            // Binding to "." passes the whole Goal as the command parameter; the Clicked handlers
            // below read the goal from the MenuItem's BindingContext instead.
            revert.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));
            revert.Clicked += async (sender, ev) =>
            {
                try
                {
                    // With no signed-in employee the login page replaces MainPage and the goal is
                    // left unchanged.
                    if (raldevex_auth.CurrentEmployee == null)
                    {
                        Application.Current.MainPage = App.loginPage;
                        return;
                    }

                    var mi = ((MenuItem)sender);
                    Goal rowselecteditem = ((Goal)mi.BindingContext);
                    // The goal must exist and carry a MemberNo equal to the current employee's;
                    // otherwise the tap does nothing and no alert is shown.
                    if (rowselecteditem != null && !string.IsNullOrEmpty(rowselecteditem.MemberNo) && raldevex_auth.CurrentEmployee != null)
                    {
                        if ((rowselecteditem.MemberNo).Equals(raldevex_auth.CurrentEmployee.MemberNo))
                        {
                            // Setting the draft status and an empty SendStatus takes the goal out
                            // of the pending state; SaveItem returns a count, and zero or less
                            // counts as a failed save.
                            rowselecteditem.Status = raldevex_settings.STATUS_DRAFT;
                            rowselecteditem.SendStatus = raldevex_settings.SENDSTATUS_EMPTY;
                            // The pending list is reloaded from storage either way, so a goal
                            // that failed to save shows as pending again, and the user is told.
                            int result = App.DatabaseGoal.SaveItem(rowselecteditem);
                            App.StatsViewModel.reload_pending();
                            if (result <= 0)
                            {
                                await Application.Current.MainPage.DisplayAlert("ERROR", "Failed to Save.", "OK");
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Any exception, such as a failed cast or save, ends with the same
                    // save-failure alert.
                    await Application.Current.MainPage.DisplayAlert("ERROR", "Failed to Save.", "OK");
                }
            };

            //Action to delete goal
            var delete = new MenuItem { IsDestructive = true, Text = "Delete" };
            delete.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));
            delete.Clicked += async (sender, ev) =>
            {
                try
                {
                    if (raldevex_auth.CurrentEmployee == null)
                    {
                        Application.Current.MainPage = App.loginPage;
                        return;
                    }

                    var mi = ((MenuItem)sender);
                    Goal rowselecteditem = ((Goal)mi.BindingContext);
                    // The result stays 0 unless clean_delete_goal runs, and only a positive count
                    // reloads the list, so a skipped or unsuccessful delete leaves the list as it
                    // was with no alert.
                    int result = 0;

                    if (rowselecteditem != null && !string.IsNullOrEmpty(rowselecteditem.MemberNo) && raldevex_auth.CurrentEmployee != null)
                    {
                        if ((rowselecteditem.MemberNo).Equals(raldevex_auth.CurrentEmployee.MemberNo))
                        {
                            // An id of zero or more is passed to the delete; a negative id skips
                            // it.
                            if (rowselecteditem.id >= 0)
                            {
                                result = App.Raldevex_Auth.clean_delete_goal(rowselecteditem.id);
                                if (result > 0)
                                {
                                    App.StatsViewModel.reload_pending();
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Only an exception produces this alert; a delete that returns zero stays
                    // silent.
                    await Application.Current.MainPage.DisplayAlert("ERROR", "Failed to Delete.", "OK");
                }
            };


            // Both actions are added to the cell's context actions, revert first, so they show in
            // that order.
            ContextActions.Add(revert);
            ContextActions.Add(delete);
            // Icon, text column and status label run left to right; the left and right padding
            // comes from settings and the top and bottom padding is zero.
            var maincontentstacklayout = new StackLayout
            {
                Padding = new Thickness(raldevex_settings.pendingactivitycell_stacklayout_padding_left, 0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor= raldevex_settings.pendingactivitycell_bgcolor,
                Spacing = raldevex_settings.pendingactivitycell_stacklayout_spacing,
                Children = {activitycell_sendicon,tappablecell, activitycell_pendingflag}
            };

            View = maincontentstacklayout;
        }
    }
}
