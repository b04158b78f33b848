/*
 * Previews one document file: its local file name, the picture loaded from its local path, and a
 * delete button. The page's BindingContext must be a DocFile. Each time the page shows,
 * OnAppearing turns that file's local_FileName into a path with
 * raldevex_common.getFilenamePath_documents and sets the image source from it. Deleting goes
 * through App.Raldevex_Auth.clean_delete_docfile, then reloads the current activity's files, has
 * App.activityPage rebuild its files frame list, and pops this page. Each handler sends the app to
 * the login page when no employee is signed in.
 */
using System;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace CaltaVan
{
    public class FileImagePage : RaldevexContentPageBase
    {
        #region properties

        /// <summary>
        /// Held as a field so OnAppearing can set its Source after the constructor has built the
        /// layout.
        /// </summary>
        Image previewImage;

        #endregion properties

        #region Constructors

        public FileImagePage()
        {

            NavigationPage.SetTitleIcon(this, raldevex_settings.imgfile_icon_logo_white);
            this.Title = "Picture Preview";
            NavigationPage.SetHasNavigationBar(this, true);

            var lbl_page_header = new Label { VerticalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.CenterAndExpand, TextColor = raldevex_settings.page_color_title, FontAttributes = FontAttributes.Bold, FontSize = Device.GetNamedSize(raldevex_settings.page_header_fontsize_named, typeof(Label)), Text = "Picture Preview" };

            var lbl_localfilename = new Label { VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center, TextColor = raldevex_settings.fileimage_color, FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)) };
            // Bound by name to the DocFile in BindingContext, so the label follows whichever file
            // the page is given. The image, by contrast, is set only in OnAppearing.
            lbl_localfilename.SetBinding(Label.TextProperty, "local_FileName");

            previewImage = new Image { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };


            var deleteFileButton = new Button { HorizontalOptions = LayoutOptions.FillAndExpand, BackgroundColor = raldevex_settings.button_bgcolor_delete, TextColor = raldevex_settings.activity_color_actionbuttons, Image = raldevex_settings.imgfile_icon_delete_white, FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Button)), Text = "Delete" };
            // The handler is async only so it can await PopAsync. The delete and reload calls
            // before it are not awaited.
            deleteFileButton.Clicked += async (sender, e) =>
            {
                try
                {
                    if (raldevex_auth.CurrentEmployee == null)
                    {
                        Xamarin.Forms.Application.Current.MainPage = App.loginPage;
                        return;
                    }

                    DocFile cur_DocFile = (DocFile)this.BindingContext;
                    // The null check covers a page with no BindingContext. Only a positive count
                    // from clean_delete_docfile leads on to the refresh and the pop.
                    if ((cur_DocFile != null) && (App.Raldevex_Auth.clean_delete_docfile(cur_DocFile) > 0))
                    {
                        //Refresh to delete
                        if (App.ActivityViewModel != null && App.ActivityViewModel.Cur_activity != null)
                        {
                            // The page is popped only inside this block, so after a delete with no
                            // current activity the preview stays open.
                            App.ActivityViewModel.reload_activity_docfiles(App.ActivityViewModel.Cur_activity.id);
                            App.activityPage.update_files_frameList();
                            await Navigation.PopAsync();
                        }
                    }
                }
                catch (Exception)
                {
                }
            };

            var stackFileInfo = new StackLayout { VerticalOptions = LayoutOptions.StartAndExpand, Padding = new Thickness(raldevex_settings.stacklayout_padding), BackgroundColor = Color.Transparent };
            // As on the drafts page, the header label is added only on UWP and iOS, where it sits
            // above the file name.
            if ((App.deviceInfo_platform.Equals(DevicePlatform.UWP)) || (App.deviceInfo_platform.Equals(DevicePlatform.iOS)))
            {
            stackFileInfo.Children.Add(lbl_page_header);
            }
            stackFileInfo.Children.Add(lbl_localfilename);
            stackFileInfo.Children.Add(previewImage);
            stackFileInfo.Children.Add(deleteFileButton);
            var scrollview = new ScrollView() { VerticalOptions = LayoutOptions.FillAndExpand, Content = stackFileInfo };

            this.Content = scrollview;

            this.ToolbarItems.Add(App.tbiHome);
        }
        #endregion Constructors

        /************************************************************
	    * Function Name: OnAppearing *
	    *
	    * Description: While the object be load ,
	    *                  this action be trigger
	    *************************************************************/
        protected override void OnAppearing()
        {
            base.OnAppearing();

            try
            {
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

                // The BindingContext is cast to DocFile, and any other type throws into the catch,
                // leaving the image unchanged.
                if ((this.BindingContext != null))
                {
                    DocFile cur_DocFile = (DocFile)this.BindingContext;
                    // When local_FileName is null or empty, the image source is left untouched and
                    // keeps what it showed before.
                    if ((cur_DocFile != null) && !string.IsNullOrEmpty(cur_DocFile.local_FileName))
                    {
                        //Local file image only
                        string this_local_docfile_path = raldevex_common.getFilenamePath_documents(cur_DocFile.local_FileName);
                        if (!string.IsNullOrEmpty(this_local_docfile_path))
                        {
                            // Assigning a string uses ImageSource's implicit conversion from
                            // string, which loads it as a file path, or from the URI when the
                            // string is an absolute URI.
                            this.previewImage.Source = this_local_docfile_path;
                        }
                        else
                        {
                            // When getFilenamePath_documents returns an empty path, the source is
                            // replaced with an empty string instead of a file path.
                            this.previewImage.Source = string.Empty;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
