/*
 * Builds a page that lists goals awaiting upload, with a pending count, an Upload All button, and
 * rows that can be tapped to pull a goal back to draft. The labels and the list bind to the page's
 * BindingContext, which the constructor never sets. OnAppearing refreshes only after a caller has
 * set it, and then rebinds the page to App.StatsViewModel. The button's state is recomputed by
 * checkEnable_submitButton after a binding change, after a row is pulled back, and on connectivity
 * changes while the page is shown. Each event path first checks for a signed-in employee and
 * otherwise replaces the main page with the login page.
 */
using Xamarin.Forms;
using System;
using Xamarin.Essentials;

namespace CaltaVan
{
    public class PendingPage : RaldevexContentPageBase
    {
        public ListView listView;
        Button submitButton;
        /// <summary>
        /// Held in a field so that OnDisappearing can remove the same delegate instance OnAppearing
        /// added; a new lambda there would not unsubscribe anything.
        /// </summary>
        EventHandler<ConnectivityChangedEventArgs> connectivityChanged;
        public PendingPage()
        {
            this.BackgroundColor = raldevex_settings.page_bgcolor;

            NavigationPage.SetTitleIcon(this, raldevex_settings.imgfile_icon_logo_white);
            this.Title = "Pending Uploads";
            NavigationPage.SetHasNavigationBar(this, true);

            // Only a change to internet access while the app flag also reports connected re-checks
            // the button; losing the connection does not disable it here, only the next re-check
            // does. The page listens only while it is shown (OnAppearing to OnDisappearing).
            connectivityChanged = (sender, args) =>
            {
                if (args.NetworkAccess == NetworkAccess.Internet && App.connectivity_is_connected)
                {
                    checkEnable_submitButton();
                }
            };


            Label headerLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = raldevex_settings.page_color_title,
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(raldevex_settings.page_header_fontsize_named, typeof(Label)),
                Text = "Pending Uploads",
            };

            Label headerPendingTitle = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = raldevex_settings.account_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                Text = raldevex_settings.LABEL_UPLOAD_GOALS
            };

            Label headerPendingCount = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = raldevex_settings.hours_pending_color,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
            };
            // Resolves against the page's BindingContext, so the count stays blank until a context
            // exposing PendingNumberGoal is set.
            headerPendingCount.SetBinding(Label.TextProperty, "PendingNumberGoal");

            StackLayout stacklayout_top = new StackLayout
            {
                Padding = new Thickness(0, 0, raldevex_settings.stacklayout_h_padding_leftright, 0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Spacing = raldevex_settings.stacklayout_h_spacing,
                Children ={
                    headerPendingTitle,
                    headerPendingCount,
                },
            };

            // Starts enabled with the action-button colour; once disabled, only
            // checkEnable_submitButton turns it back on, and it uses the pending action-button
            // colour instead.
            submitButton = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons,
                TextColor = raldevex_settings.activity_color_actionbuttons,
                Image = raldevex_settings.imgfile_icon_upload_white,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Button)),
                Text = "Upload All"
            };
            submitButton.Clicked += delegate
            {
                try
                {
                    // Disabled before the sync starts so repeated taps do not start it again; this
                    // handler never re-enables it, and with no signed-in employee it stays
                    // disabled while the login page is shown.
                    submitButton.IsEnabled = false;
                    submitButton.BackgroundColor = raldevex_settings.button_bgcolor_disabled;
                    if (raldevex_auth.CurrentEmployee == null)
                    {
                        Application.Current.MainPage = App.loginPage;
                        return;
                    }
                    // The call is not awaited, and this handler neither reloads the list nor
                    // rechecks the button afterwards.
                    App.Raldevex_SyncService_upload.StartSyncOnce_upload();
                }
                catch (Exception)
                {
                }
            };

            StackLayout stacklayout_upload = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(raldevex_settings.frame_stacklayout_padding),
                Spacing = raldevex_settings.frame_stacklayout_spacing,
                Children ={
                    stacklayout_top,
                    submitButton,
                },
            };

            Frame uploadFrame = new Frame
            {
                BackgroundColor = raldevex_settings.frame_bgcolor_info,
                BorderColor = raldevex_settings.frame_outlinecolor,
                HasShadow = raldevex_settings.frame_hasShadow,
                Content = stacklayout_upload,
            };

            listView = new ListView(ListViewCachingStrategy.RetainElement)
            {
                HasUnevenRows = raldevex_settings.pending_hasUnevenRows,
                SeparatorColor = raldevex_settings.listview_color_seperator,
                RowHeight = raldevex_settings.pending_rowHeight
            };
            listView.ItemTemplate = new DataTemplate(typeof(PendingCell));
            listView.SetBinding(ListView.ItemsSourceProperty, "Goals_sending_list");
            // A selected row with a member number is set back to draft with an empty send status
            // and saved, and the pending data and button are refreshed only if the save succeeds.
            listView.ItemSelected += delegate (object sender, SelectedItemChangedEventArgs ev)
            {
                try
                {
                    if (raldevex_auth.CurrentEmployee == null)
                    {
                        Application.Current.MainPage = App.loginPage;
                        return;
                    }
                    // The cast expects every item in the bound list to be a Goal; any exception
                    // here is swallowed by the empty handler.
                    Goal selectedGoal = (Goal)ev.SelectedItem;
                    if (!string.IsNullOrEmpty(selectedGoal.MemberNo))
                    {
                        selectedGoal.Status = raldevex_settings.STATUS_DRAFT;
                        selectedGoal.SendStatus = raldevex_settings.SENDSTATUS_EMPTY;
                        // A positive return from SaveItem counts as success; on zero nothing is
                        // reloaded and the button state is left as it was.
                        if (App.DatabaseGoal.SaveItem(selectedGoal) > 0)
                        {
                            App.StatsViewModel.reload_pending();
                            checkEnable_submitButton();
                        }
                    }
                }
                catch (Exception)
                {
                }
            };

            StackLayout stacklayout_pending = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(raldevex_settings.stacklayout_padding),
                Spacing = raldevex_settings.stacklayout_spacing,
            };
            // The in-page header label is added only on UWP and iOS; other platforms show only the
            // navigation bar title.
            if (App.deviceInfo_platform.Equals(DevicePlatform.UWP) ||
                App.deviceInfo_platform.Equals(DevicePlatform.iOS))
            {
                stacklayout_pending.Children.Add(headerLabel);
            }
            stacklayout_pending.Children.Add(uploadFrame);
            stacklayout_pending.Children.Add(listView);
            ScrollView detailsScrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = stacklayout_pending
            };
            this.Content = detailsScrollView;

            //Adding Top App Bar
            this.ToolbarItems.Add(App.tbiHome);
            this.ToolbarItems.Add(App.tbiAccount);
        }
        /// <summary>
        /// Leaves the button untouched when the view model or its list is null; otherwise it
        /// derives the state from the pending count and App.connectivity_is_connected.
        /// </summary>
        private void checkEnable_submitButton()
        {
            try
            {
                if (App.StatsViewModel != null && App.StatsViewModel.Goals_sending_list != null)
                {
                    int count = App.StatsViewModel.Goals_sending_list.Count;
                    // For example, a count of 0, or any count while disconnected, disables the
                    // button, but only if it is currently enabled.
                    if(count < 1 || !App.connectivity_is_connected)
                    {
                        if (submitButton.IsEnabled)
                        {
                            submitButton.IsEnabled = false;
                            submitButton.BackgroundColor = raldevex_settings.button_bgcolor_disabled;
                        }
                    }
                    // This test is the inverse of the first. For example, a count of 2 while
                    // connected, with the button disabled, enables it; the IsEnabled checks skip
                    // redundant writes.
                    if(count > 0 && App.connectivity_is_connected && !submitButton.IsEnabled)
                    {
                        submitButton.IsEnabled = true;
                        submitButton.BackgroundColor = raldevex_settings.pending_bgcolor_actionbuttons;
                    }
                }
                
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Reloads the pending data first, so the rebinding below picks up the new list and count.
        /// </summary>
        private void refreshPendingPage()
        {
            try
            {
                App.StatsViewModel.reload_pending();

                // Clearing and then re-setting the same view model raises OnBindingContextChanged
                // and re-evaluates every binding, which assigning the same object again would not
                // do. The null pass skips the button check; the second pass runs it.
                this.BindingContext = null;
                this.BindingContext = App.StatsViewModel;
            }
            catch (Exception)
            {
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Subscribed before the sign-in check, so the handler stays attached even when this
            // method redirects to login, until OnDisappearing runs.
            Connectivity.ConnectivityChanged += connectivityChanged;

            try
            {
                //validate user
                if (raldevex_auth.CurrentEmployee == null)
                {
                    // Both branches assign the same login page.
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
                // Refreshes only when a caller has already set a BindingContext and the employee
                // has a non-empty member number; otherwise the page keeps whatever data it showed
                // before.
                if (this.BindingContext != null
                        && raldevex_auth.CurrentEmployee != null && !string.IsNullOrEmpty(raldevex_auth.CurrentEmployee.MemberNo))
                {
                    refreshPendingPage();

                    int listsize = App.StatsViewModel.Goals_sending_list.Count;
                    // Resizes the list for its current item count, passing
                    // drafts_listview_minCount as the minimum count.
                    raldevex_common.adjust_listview_height(listView, listsize, raldevex_settings.drafts_listview_minCount);
                }
            }
            catch (Exception)
            {
            }
        }
        protected override void OnDisappearing()
        {
            // Removes the handler added in OnAppearing, so connectivity changes no longer touch
            // the button while the page is hidden.
            Connectivity.ConnectivityChanged -= connectivityChanged;
            base.OnDisappearing();
        }
        protected override void OnBindingContextChanged()
        {
            try
            {
                // Skips the check when the context is cleared, as happens in the first step of
                // refreshPendingPage.
                if (this.BindingContext != null)
                {
                    checkEnable_submitButton();
                }
            }
            catch (Exception)
            {
            }
            base.OnBindingContextChanged();
        }
    }
}
