/*
 * Builds a static splash screen with no navigation bar: a centered logo and app title on the login
 * background color, wrapped in a scroll view, with no input or handlers of its own.
 */
using Xamarin.Forms;
using Xamarin.Essentials;

namespace CaltaVan
{
    public class LaunchPage : RaldevexContentPageBase
    {
        public LaunchPage()
        {
            BackgroundColor = raldevex_settings.raldevex_bgcolor_login;
            // This attached property is read only when the page is hosted inside a NavigationPage,
            // where it hides the bar so the splash fills the screen.
            NavigationPage.SetHasNavigationBar (this, false);
            var logo = new Image { Source = raldevex_settings.imgfile_login_logo, HorizontalOptions = LayoutOptions.CenterAndExpand };
            var title = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = raldevex_settings.raldevex_color_white,
                FontSize = raldevex_settings.login_fontsize_title,
                Text = raldevex_settings.LOGIN_APPNAME1,
            };

            var layout = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(raldevex_settings.stacklayout_padding),
                BackgroundColor = raldevex_settings.raldevex_bgcolor_login,
                Children = {
                    logo,
                    title
                }
            };
            
            // The scroll view keeps the logo and title reachable on screens too short to fit them
            // at the padded size.
            var content = new ScrollView { VerticalOptions = LayoutOptions.FillAndExpand, Content = layout };
            Content = content;
        }
    }
}
