/*
 * Builds one row of a file list: the item's local_FileName as a truncated label and a delete
 * button at the end. The delete handler takes the row's DocFile from the cell's BindingContext and
 * removes it through App.Raldevex_Auth.clean_delete_docfile. On a positive result, it reloads the
 * current activity's files in App.ActivityViewModel and has App.activityPage rebuild its files
 * frame list. Without a signed-in employee, the handler switches to the login page and deletes
 * nothing.
 */
using System;
using Xamarin.Forms;

namespace CaltaVan
{
    public class FileCell : ViewCell
    {
        #region Constructors

        public FileCell()
        {
            var lbl_localfilename = new Label { LineBreakMode = LineBreakMode.TailTruncation, HorizontalOptions = LayoutOptions.StartAndExpand, VerticalTextAlignment = TextAlignment.Center, FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)), TextColor = raldevex_settings.filecell_color };
            lbl_localfilename.SetBinding(Label.TextProperty, "local_FileName");
         
            // The width reuses filecell_image_height, so changing that setting also changes how
            // wide this button is.
            var deleteLocalFileButton = new ListButton { CornerRadius = 0, WidthRequest = raldevex_settings.filecell_image_height, HorizontalOptions = LayoutOptions.End, BackgroundColor = raldevex_settings.button_bgcolor_delete, TextColor = raldevex_settings.filecell_color_actionbuttons, FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Button)), Image = raldevex_settings.imgfile_icon_delete_white };
            deleteLocalFileButton.SetBinding(Button.CommandParameterProperty, new Binding ("."));
            deleteLocalFileButton.Clicked += (sender, ev) =>
            {
                try
                {
                    if (raldevex_auth.CurrentEmployee == null)
                    {
                        Xamarin.Forms.Application.Current.MainPage = App.loginPage;
                        return;
                    }

                    // Reads the DocFile from the cell's own BindingContext. This is the same row
                    // item that the CommandParameter binding to "." carries.
                    DocFile cur_DocFile = (DocFile)this.BindingContext;

                    if (App.Raldevex_Auth.clean_delete_docfile(cur_DocFile) > 0)
                    {
                        //Refresh to delete
                        if (App.ActivityViewModel != null && App.ActivityViewModel.Cur_activity != null)
                        {
                            // Reloading by the current activity's id before calling
                            // update_files_frameList keeps the view model and the activity page in
                            // step. With no current activity, the file is deleted but neither of
                            // them is refreshed.
                            App.ActivityViewModel.reload_activity_docfiles(App.ActivityViewModel.Cur_activity.id);
                            App.activityPage.update_files_frameList();
                        }
                    }
                }
                catch (Exception)
                {
                }
            };

            var stackActivityInfo = new StackLayout { Padding = new Thickness(raldevex_settings.filecell_stacklayout_padding_left, 0, 0, 0), Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, BackgroundColor = raldevex_settings.filecell_bgcolor, Spacing = raldevex_settings.filecell_stacklayout_spacing};
            stackActivityInfo.Children.Add(lbl_localfilename);
            stackActivityInfo.Children.Add(deleteLocalFileButton);

            View = stackActivityInfo;
        }

        #endregion Constructors
    }
}
