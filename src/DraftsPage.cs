/*
 * Shows the signed-in employee's drafts. The page has a frame with the pending-upload count and a
 * button that opens the pending page, a frame with the draft count, and a list of draft goals
 * drawn with DraftCell. All labels and the list bind by name to the page's BindingContext, which
 * refreshDraftsPage resets to App.StatsViewModel after reloading drafts and pending goals.
 * OnAppearing runs that refresh and re-enables the pending button that its click disables.
 * Selecting a draft loads it into App.GoalViewModel and pushes the shared goal page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace CaltaVan
{
    public class DraftsPage : RaldevexContentPageBase
    {
        #region properties

        /// <summary>
        /// Public, so other code can reach the list. Its rows come from Goals_draft_list on the
        /// binding context.
        /// </summary>
        public ListView listView;
        /// <summary>
        /// Kept as a field because OnAppearing must re-enable it after the click handler has
        /// disabled it.
        /// </summary>
        Button pendingButton;


        #endregion properties

        #region Constructors

        public DraftsPage()
        {

            this.BackgroundColor = raldevex_settings.page_bgcolor;
            NavigationPage.SetTitleIcon(this, raldevex_settings.imgfile_icon_logo_white);
            this.Title = "Drafts";
            NavigationPage.SetHasNavigationBar(this, true);

            var lbl_page_header = new Label { VerticalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.CenterAndExpand, TextColor = raldevex_settings.page_color_title, FontAttributes = FontAttributes.Bold, FontSize = Device.GetNamedSize(raldevex_settings.page_header_fontsize_named, typeof(Label)), Text = "Drafts" };

            var lbl_pending_label = new Label { VerticalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.Start, TextColor = raldevex_settings.account_color, FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)), Text = raldevex_settings.LABEL_UPLOAD_GOALS};
            var lbl_pending_count = new Label { VerticalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.StartAndExpand, TextColor = raldevex_settings.account_color, FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)) };
            // PendingNumberGoal and DraftNumberGoal are read from whatever object is the page's
            // BindingContext, so both counts change when refreshDraftsPage swaps that context.
            lbl_pending_count.SetBinding(Label.TextProperty, "PendingNumberGoal");

            var pendingStack = new StackLayout { Padding = new Thickness(0,0, raldevex_settings.stacklayout_h_padding_leftright, 0), Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.StartAndExpand, Spacing = raldevex_settings.stacklayout_h_spacing };
            pendingStack.Children.Add(lbl_pending_label);
            pendingStack.Children.Add(lbl_pending_count);

            pendingButton = new Button { HorizontalOptions = LayoutOptions.FillAndExpand, BackgroundColor = raldevex_settings.drafts_bgcolor_actionbuttons, TextColor = raldevex_settings.drafts_color_actionbuttons, Image = raldevex_settings.imgfile_icon_list_white, FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)), Text = "View Pending Uploads" };
            pendingButton.Clicked += (sender, e) =>
            {
                try
                {
                    // The button is disabled and greyed before navigating, so repeated taps do not
                    // push the pending page again. It is re-enabled only by OnAppearing, and the
                    // sign-in return below leaves it disabled.
                    pendingButton.IsEnabled = false;
                    pendingButton.BackgroundColor = raldevex_settings.button_bgcolor_disabled;
                    if (raldevex_auth.CurrentEmployee == null)
                    {
                        Xamarin.Forms.Application.Current.MainPage = App.loginPage;
                        return;
                    }

                    // The pending page is given the same App.StatsViewModel as this page, so it
                    // shows the lists that refreshDraftsPage last reloaded.
                    App.pendingPage.BindingContext = App.StatsViewModel;
                    // PushAsync is started without being awaited, so the handler returns before
                    // the navigation finishes.
                    this.Navigation.PushAsync(App.pendingPage);
                }
                catch (Exception)
                {
                }
            };

            var pendingStackLayout = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand, Padding = new Thickness(raldevex_settings.frame_stacklayout_padding), Spacing = raldevex_settings.frame_stacklayout_spacing};
            pendingStackLayout.Children.Add(pendingStack);
            pendingStackLayout.Children.Add(pendingButton);

            var pendingFrame = new Frame { BackgroundColor = raldevex_settings.drafts_pendingFrame_bgcolor, BorderColor = raldevex_settings.drafts_pendingFrame_outlinecolor, HasShadow = raldevex_settings.drafts_pendingFrame_hasShadow, Content = pendingStackLayout };

            var lbl_draft_label = new Label { VerticalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.Start, TextColor = raldevex_settings.account_color, FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)), Text = raldevex_settings.LABEL_DRAFT_GOALS};
            var lbl_draft_count = new Label { VerticalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.StartAndExpand, TextColor = raldevex_settings.hours_draft_color, FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)) };
            lbl_draft_count.SetBinding(Label.TextProperty, "DraftNumberGoal");

            var draftStack = new StackLayout { Padding = new Thickness(0, 0, raldevex_settings.stacklayout_h_padding_leftright, 0), Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.StartAndExpand, Spacing = raldevex_settings.stacklayout_h_spacing };
            draftStack.Children.Add(lbl_draft_label);
            draftStack.Children.Add(lbl_draft_count);

            var draftStackLayout = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand, Padding = new Thickness(raldevex_settings.frame_stacklayout_padding), Spacing = raldevex_settings.frame_stacklayout_spacing};
            draftStackLayout.Children.Add(draftStack);

            var infoFrame = new Frame { BackgroundColor = raldevex_settings.frame_bgcolor_info, BorderColor = raldevex_settings.frame_outlinecolor, HasShadow = raldevex_settings.frame_hasShadow, Content = draftStackLayout};

            // RetainElement creates a DraftCell for every item instead of recycling cells.
            // RowHeight from settings governs row size when rows are not uneven.
            listView = new ListView(ListViewCachingStrategy.RetainElement) { HasUnevenRows = raldevex_settings.drafts_hasUnevenRows, SeparatorColor = raldevex_settings.listview_color_seperator, RowHeight = raldevex_settings.drafts_rowHeight};
            listView.ItemTemplate = new DataTemplate(typeof(DraftCell));
            listView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "Goals_draft_list");
            listView.ItemSelected += (sender, e) =>
            {
                try
                {
                    if (raldevex_auth.CurrentEmployee == null)
                    {
                        Xamarin.Forms.Application.Current.MainPage = App.loginPage;
                        return;
                    }

                    // The cast requires every row item to be a Goal, and any other type throws
                    // into the catch. The view model is reloaded with the goal before the goal
                    // page is bound and pushed, so that page shows the chosen draft.
                    Goal goal_selected = (Goal)e.SelectedItem;
                    App.GoalViewModel.reloadall_goal(goal_selected);
                    App.goalPage.BindingContext = App.GoalViewModel;
                    this.Navigation.PushAsync(App.goalPage);
                }
                catch (Exception)
                {
                }
            };


            var stackLayout = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand, Padding = new Thickness(raldevex_settings.stacklayout_padding),Spacing = raldevex_settings.stacklayout_spacing};
            // The page's own header label is added only on UWP and iOS. On other platforms, only
            // the Title set above names the page.
            if ((App.deviceInfo_platform.Equals(DevicePlatform.UWP)) || (App.deviceInfo_platform.Equals(DevicePlatform.iOS)))
            {
                stackLayout.Children.Add(lbl_page_header);
            }
            stackLayout.Children.Add(pendingFrame);
            stackLayout.Children.Add(infoFrame);
            stackLayout.Children.Add(listView);

            // The frames and the list share one ScrollView, so the count frames scroll off the top
            // along with the draft rows.
            var scrollview = new ScrollView() { VerticalOptions = LayoutOptions.FillAndExpand, Content = stackLayout};
            this.Content = scrollview;

            this.ToolbarItems.Add(App.tbiAdd);
            this.ToolbarItems.Add(App.tbiHome);
            this.ToolbarItems.Add(App.tbiAccount);
        }

        #endregion Constructors

        #region Method

            /// <summary>
            /// Reloads drafts and pending goals in App.StatsViewModel, then sets BindingContext to
            /// null and back. Assigning the same object again would not count as a change, so the
            /// detour through null makes every binding on the page read the reloaded values.
            /// </summary>
            void refreshDraftsPage()
            {
                try
                {
                    App.StatsViewModel.reload_draftsAndPending();

                    this.BindingContext = null;
                    this.BindingContext = App.StatsViewModel;
                }
                catch (Exception)
                {
                }
            }

            #endregion Method

            protected override void OnAppearing()
            {
                base.OnAppearing();

                try
                {
                    // With no signed-in employee, both branches assign the login page as the main
                    // page, and the return skips the refresh.
                    if (raldevex_auth.CurrentEmployee == null)
                    {
                        if (App.deviceInfo_platform.Equals(DevicePlatform.iOS))
                        {
                            Xamarin.Forms.Application.Current.MainPage = App.loginPage;
                        }
                        else
                        {
                            Xamarin.Forms.Application.Current.MainPage = App.loginPage;
                        }

                        return;
                    }

                    // The refresh runs only when a BindingContext has already been set and the
                    // employee has a member number. A page whose BindingContext was never set is
                    // not given one here.
                    if ((this.BindingContext != null) && (raldevex_auth.CurrentEmployee != null) && (!string.IsNullOrEmpty(raldevex_auth.CurrentEmployee.MemberNo)))
                    {
                        refreshDraftsPage();

                        // Re-enabling sits inside the refresh condition, so it happens only on
                        // appearances that also refresh the page, and it restores the button's
                        // normal colour.
                        if (!pendingButton.IsEnabled)
                        {
                            pendingButton.IsEnabled = true;
                            pendingButton.BackgroundColor = raldevex_settings.drafts_bgcolor_actionbuttons;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
    }
}
