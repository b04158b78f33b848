/*
 * Builds the sign-in screen in code and runs the sign-in flow from the button's click handler. The
 * handler checks App's connectivity flag and that both fields are filled, asks App.Raldevex_Auth
 * to authenticate, then reloads the stats and goal view models, starts a one-off stats sync and
 * rearranges navigation so the home page becomes the root. OnAppearing clears the current
 * employee, cycle, view models, stats caches and page context each time the page is shown, so
 * coming back here resets the session. Tapping the help label opens an email draft to the help
 * address through Xamarin.Essentials.
 */
using System;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Collections.Generic;

namespace CaltaVan
{
    public class LoginPage : RaldevexContentPageBase
    {
        /// <summary>
        /// Kept as fields rather than locals so OnAppearing can focus the username box and the
        /// click handler can read and then clear both values.
        /// </summary>
        private Entry usernameEntry, passwordEntry;

        public LoginPage()
        {
            BackgroundColor = raldevex_settings.raldevex_bgcolor_login;
            NavigationPage.SetHasNavigationBar(this, false);
            Title = "Login";

            var indicator = new Image { Source = raldevex_settings.imgfile_poweredbybridara, 
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End
            };
            var logo = new Image { Source = raldevex_settings.imgfile_login_logo, HorizontalOptions = LayoutOptions.CenterAndExpand };
            var logotitle = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = raldevex_settings.raldevex_color_white,
                FontSize = raldevex_settings.login_fontsize_title,
                Text = raldevex_settings.LOGIN_APPNAME1,
            };
            var logotitle2 = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = raldevex_settings.raldevex_color_white,
                FontSize = raldevex_settings.login_fontsize_title,
                Text = raldevex_settings.LOGIN_APPNAME2,
            };
            var usernameLabel = new Label
            {
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = raldevex_settings.raldevex_color_white,
                Text = raldevex_settings.LABEL_USERNAME,
            };

            usernameEntry = new Entry
            {
                Keyboard = Keyboard.Default,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Entry)),
                TextColor = raldevex_settings.entry_color,
                BackgroundColor = raldevex_settings.entry_bgcolor,
                Placeholder = "Username",
            };
            // Replaces the Default keyboard set in the initializer with one built from
            // KeyboardFlags.None, which turns off capitalization, spellcheck and suggestions so
            // the username is taken exactly as typed.
            usernameEntry.Keyboard = Keyboard.Create(KeyboardFlags.None);

            var passwordLabel = new Label
            {
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = raldevex_settings.raldevex_color_white,
                Text = raldevex_settings.LABEL_PASSWORD,
            };

            passwordEntry = new Entry
            {
                Keyboard = Keyboard.Default,
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Entry)),
                TextColor = raldevex_settings.entry_color,
                BackgroundColor = raldevex_settings.entry_bgcolor,
                Placeholder = "Password",
                IsPassword=true,
            };
            // Placed in row 6, between the username entry and the password label, to show the
            // expected username pattern; the text is static and is not checked against what the
            // user types.
            var format_username = new Label
            {
                FontSize = raldevex_settings.page_fontsize_14,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = raldevex_settings.raldevex_color_white,
                Text = "( Your username is your 5-digit eServices ID immediately followed by your year of birth, i.e. #####YYYY )",
            };
            var loginButton = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = Device.GetNamedSize(raldevex_settings.page_header_fontsize_named, typeof(Button)),
                BackgroundColor=raldevex_settings.login_bgcolor_signin,
                TextColor = raldevex_settings.login_color_signin,
                Text = "Sign In",
            };

            // The button is disabled and greyed first, so repeated taps while authentication is
            // awaited can't start a second attempt.
            loginButton.Clicked += async (sender, e) =>
            {
                try
                {
                    loginButton.IsEnabled = false;
                    loginButton.BackgroundColor = raldevex_settings.button_bgcolor_disabled;

                    // Offline case: warns, restores the button and returns before any field check
                    // or authentication call.
                    if (!App.connectivity_is_connected)
                    {
                        await DisplayAlert("Warning", "No Internet Connection!  Please enable your internet connection.", "OK");
                        loginButton.IsEnabled = true;
                        loginButton.BackgroundColor = raldevex_settings.login_bgcolor_signin;
                        return;
                    }

                    // A null or empty username or password stops here with a retry alert; control
                    // then falls through to the button restore at the end of the handler.
                    if (string.IsNullOrEmpty(usernameEntry.Text) || string.IsNullOrEmpty(passwordEntry.Text))
                    {
                        await DisplayAlert("Validation Error", "Username and Password are required, please enter both !", "Retry");
                    }
                    else
                    {
                        // The outcome rests on isAuth_usernamePasswordAsync; only a result of true
                        // leads into loading the home page.
                        if (await App.Raldevex_Auth.isAuth_usernamePasswordAsync(usernameEntry.Text, passwordEntry.Text) == true)
                        {
                            try
                            {
                                // Both view models are reloaded before navigation so the home page
                                // has data when it appears; StartSyncOnce_stats then starts a
                                // single stats sync.
                                App.StatsViewModel.reload();
                                App.GoalViewModel.reload();
                                App.Raldevex_SyncService_stats_goals.StartSyncOnce_stats();

                                // When the navigation page is already MainPage, the login page
                                // sits on its stack, so the home page is inserted beneath it;
                                // PopToRootAsync then removes the login page and leaves the home
                                // page as root.
                                if (Application.Current.MainPage == App.mainNavigation)
                                {
                                    Navigation.InsertPageBefore(App.homePage, App.loginPage);
                                }
                                
                                await App.mainNavigation.PopToRootAsync();

                                // On a first sign-in the login page itself is MainPage, so the
                                // navigation page replaces it here after the pop.
                                if (Application.Current.MainPage == App.loginPage)
                                {
                                    Application.Current.MainPage = App.mainNavigation;
                                }

                                // Stats are reloaded a second time, after navigation has finished.
                                App.StatsViewModel.reload();
                            }
                            catch (Exception ex)
                            {
                                // Authentication has already succeeded here, so the alert reports
                                // only the navigation failure and the fields below are still
                                // cleared.
                                await DisplayAlert("ERROR", "Signed in, but failed to open your home page.", "OK");
                            }
                            // Clears the typed credentials so they are not shown if the login page
                            // is displayed again.
                            usernameEntry.Text = string.Empty;
                            passwordEntry.Text = string.Empty;
                        }
                        else
                        {
                            // Wrong credentials: shows a retry alert and re-enables the button.
                            await DisplayAlert("Failed To Sign In!", "Incorrect Username or Password.", "Retry");
                            loginButton.IsEnabled = true;
                            loginButton.BackgroundColor = raldevex_settings.login_bgcolor_signin;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the connectivity check, the alerts or authentication ends
                    // here with a generic retry message.
                    await DisplayAlert("Failed To Sign In!", "Please try again.", "Retry");
                }
                // Reached on every path that does not return early, including success and
                // validation failure, so the button always ends enabled with its normal color.
                loginButton.IsEnabled = true;
                loginButton.BackgroundColor = raldevex_settings.login_bgcolor_signin;
            };

            // The two spans are joined into one word-wrapped label; the second, in accent blue,
            // shows the help email address.
            var helpTextSpan = new Span
            {
                FontSize = raldevex_settings.page_fontsize_12,
                TextColor = raldevex_settings.raldevex_color_white,
                Text = "If you forgot your username and/or password, please email ",
            };
            var helpEmailSpan = new Span
            {
                FontSize = raldevex_settings.page_fontsize_12,
                TextColor = raldevex_settings.raldevex_color_accent_blue90,
                Text = raldevex_settings.app_help_email_address,
            };
            var fs = new FormattedString();
            fs.Spans.Add(helpTextSpan);
            fs.Spans.Add(helpEmailSpan);
            
            var helpRequestLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                InputTransparent = false,
                FormattedText = fs,
            };

            // The recognizer sits on the whole label, so a single tap anywhere on the help text,
            // not only on the address span, opens the composer.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.NumberOfTapsRequired = 1;
            tapGestureRecognizer.Tapped += async (sender, e) =>
            {
                try
                {
                    // Builds a plain-text message to the help address with the login-specific
                    // subject and body from settings; Email.ComposeAsync hands it to the device's
                    // mail composer.
                    List<string> recipients = new List<string> { raldevex_settings.app_help_email_address };

                    var message = new EmailMessage
                    {
                        Subject = raldevex_settings.app_help_email_subject_login,
                        Body = raldevex_settings.app_help_email_body_login,
                        To = recipients,
                        BodyFormat = EmailBodyFormat.PlainText,
                    };
                
                    await Email.ComposeAsync(message);
                }
                catch (FeatureNotSupportedException fbnsEx)
                {
                    // Email is not supported on this device
                }
                catch (Exception ex)
                {
                }
                
                return;
            };
            helpRequestLabel.GestureRecognizers.Add(tapGestureRecognizer);
            

            // A single-column grid: rows 3, 9, 11 and 13 receive no child and act as fixed-height
            // spacers sized from settings, while the Auto rows size to their content.
            var grid = new Grid
            {
                VerticalOptions= LayoutOptions.FillAndExpand,
                RowSpacing = raldevex_settings.grid_rowspacing,
                ColumnSpacing = raldevex_settings.grid_columnspacing,
                RowDefinitions = {
                    new RowDefinition { Height = GridLength.Auto },//row 0
                    new RowDefinition { Height = GridLength.Auto }, //row 1
                    new RowDefinition { Height = GridLength.Auto }, //row 2
                    new RowDefinition { Height = raldevex_settings.login_grid_row_height_afterlogo }, //row 3
                    new RowDefinition { Height = GridLength.Auto }, //row 4 - username label
                    new RowDefinition { Height = GridLength.Auto }, //row 5 - username entry
                    new RowDefinition { Height = GridLength.Auto }, //row 6 - username format label
                    new RowDefinition { Height = GridLength.Auto }, //row 7 - username password label
                    new RowDefinition { Height = GridLength.Auto }, //row 8 - password entry
                    new RowDefinition { Height = raldevex_settings.login_grid_row_height_afterentries }, //row 9
                    new RowDefinition { Height = GridLength.Auto }, //row 10 - login button
                    new RowDefinition { Height = raldevex_settings.login_grid_row_height_afterbutton }, //row 11
                    new RowDefinition { Height = GridLength.Auto }, //row 12 - help request 
                    new RowDefinition { Height = raldevex_settings.login_grid_row_height_afterbutton }, //row 13
                    new RowDefinition { Height = raldevex_settings.login_grid_row_height_bridara }, //row 14 - bridara indicator
                }
            };
        
            // Each child is placed by column 0 and a row index, so reordering the RowDefinitions
            // means updating these indexes to match.
            grid.Children.Add(logo, 0, 0);

            grid.Children.Add(logotitle, 0, 1);
            grid.Children.Add(logotitle2, 0, 2);
            grid.Children.Add(usernameLabel, 0, 4);
            grid.Children.Add(usernameEntry, 0, 5);
            grid.Children.Add(format_username, 0, 6);
            grid.Children.Add(passwordLabel, 0, 7);
            grid.Children.Add(passwordEntry, 0, 8);
            grid.Children.Add(loginButton, 0, 10);
            grid.Children.Add(helpRequestLabel, 0, 12);
            grid.Children.Add(indicator, 0, 14);

            // EndAndExpand pushes the grid toward the bottom of the scroll view when the screen is
            // taller than the content.
            var layout = new StackLayout
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                Padding = new Thickness(raldevex_settings.stacklayout_padding),
                BackgroundColor = raldevex_settings.raldevex_bgcolor_login,
                Children = {
                    grid
                }
            };
            
            var content = new ScrollView { VerticalOptions = LayoutOptions.FillAndExpand, Content = layout };
            Content = content;

            
        }

        /// <summary>
        /// Runs every time the page appears, including when other pages send the user back here, so
        /// the session state is reset before the next sign-in.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                // Each call clears one piece of session state held by App.Raldevex_Auth; an
                // exception from any of them skips the remaining clears and the focus call.
                App.Raldevex_Auth.Clear_CurrentEmployee();

                App.Raldevex_Auth.Clear_EmpCycle();

                App.Raldevex_Auth.Clear_viewModels();

                App.Raldevex_Auth.Clear_Caches_stats();

                App.Raldevex_Auth.Clear_PagesContext();

                // Focus places the cursor in the username entry so input can start without a tap.
                usernameEntry.Focus();
            }
            catch (Exception ex)
            {

            }
        }
    }
}
