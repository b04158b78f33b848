/*
 * Builds a framed panel for one activity: a title with a bound count of its document files, a list
 * of those files, and two buttons that attach a picture taken with the camera or picked from the
 * photo library. Both button handlers follow the same path: check or request permissions, disable
 * the button, check login and the current activity, obtain the image, confirm it is on disk, move
 * it into the documents folder, save a DocFile row linked by the activity id, then reload the view
 * model's file list and the activity page's frame list. The frame reads App.ActivityViewModel
 * through its BindingContext. Alerts appear only once the owner has assigned activityPage. Every
 * exit taken after a button is disabled enables it again.
 */
using System;
using System.Linq;
using System.IO;
using Xamarin.Essentials;
using Xamarin.Forms;

using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;

namespace CaltaVan
{
    //-----------------------------------------------------------------------
    public class FilesFrame : Frame
    {
        /// <summary>
        /// Holds the whole layout and becomes the frame's Content at the end of the constructor; it
        /// is public, so the owner can reach the inner views.
        /// </summary>
        public StackLayout mainStackLayout;
        /// <summary>
        /// Public so the owner can reach it; the constructor sets the row template but never sets
        /// ItemsSource, so the rows must be supplied from outside this class.
        /// </summary>
        public ListView listView;

        /// <summary>
        /// Host page used only to show alerts. Each alert checks it for null first, so leaving it
        /// unset hides the messages while the handlers still exit the same way.
        /// </summary>
        public ActivityPage activityPage;
        /// <summary>
        /// Shows the file count bound from the view model; kept as a field so the owner can reach
        /// it after construction.
        /// </summary>
        public Label titleCountLabel;

        public FilesFrame()
        {
            this.BackgroundColor = Color.Transparent;
            this.BorderColor = raldevex_settings.filesframe_OutlineColor;
            // The click handlers later cast this.BindingContext to Activity_ViewModel. If it is
            // replaced with an object of another type, that cast throws and the catch reports a
            // failed save.
            this.BindingContext = App.ActivityViewModel;

            Label titleLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                TextColor = raldevex_settings.filesframe_color,
                
                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                Text = raldevex_settings.filesframe_title
            };

            titleCountLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                TextColor = raldevex_settings.filesframe_color,

                FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label))
            };
            // The path is a plain string resolved against the BindingContext this label inherits
            // from the frame; a property that does not exist leaves the text empty instead of
            // failing.
            titleCountLabel.SetBinding(Label.TextProperty, "Count_activity_docfiles");

            StackLayout titleStackLayout = new StackLayout
            {
                Padding = new Thickness(0, 0, raldevex_settings.stacklayout_h_padding_leftright, 0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Spacing = raldevex_settings.stacklayout_h_spacing,
                Children = {
                    titleLabel,
                    titleCountLabel
                }
            };

            // RetainElement keeps one cell per item rather than recycling cells, which suits a
            // short list of files with a fixed height request.
            listView = new ListView(ListViewCachingStrategy.RetainElement)
            {
                RowHeight = raldevex_settings.filesframe_rowHeight,
                HeightRequest = raldevex_settings.filesframe_listview_height,
                SeparatorColor = raldevex_settings.listview_color_seperator,
                HasUnevenRows = raldevex_settings.filesframe_hasUnevenRows,
            };

            // The selection handler below casts each selected item to DocFile, so the list must
            // hold DocFile objects for this shared template.
            listView.ItemTemplate  = App.dataTemplate_fileCell;  // assign the cell structure
            // Setting SelectedItem to null at the end raises ItemSelected again with a null item;
            // the null check on the DocFile is what makes that second call do nothing.
            listView.ItemSelected += (sender, e) =>
            {
                try
                {
                    // With no signed-in employee the whole main page is swapped for the login
                    // page, and the row stays highlighted because the handler returns before
                    // clearing it.
                    if (raldevex_auth.CurrentEmployee == null) { App.Current.MainPage = App.loginPage; return; }

                    DocFile theDocFile = (DocFile)e.SelectedItem;
                    if (theDocFile != null)
                    {
                        // App.fileImagePage is one shared page instance, so each selection
                        // overwrites its BindingContext with the chosen file before it is pushed.
                        App.fileImagePage.BindingContext = theDocFile;
                        // PushAsync is not awaited, so the selection is cleared while the
                        // navigation is still running.
                        Navigation.PushAsync(App.fileImagePage);
                    }
                    ((ListView)sender).SelectedItem = null; // un-highlight the selected item

                }
                catch (Exception)
                {
                }
            };
            Button pickPicButton = new Button();
            pickPicButton.HorizontalOptions = LayoutOptions.FillAndExpand;
            pickPicButton.FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Button));
            pickPicButton.Image = raldevex_settings.imgfile_icon_file_image_white;
            pickPicButton.BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons;
            pickPicButton.TextColor = raldevex_settings.activity_color_actionbuttons;
            pickPicButton.VerticalOptions = LayoutOptions.CenterAndExpand;
            pickPicButton.Text = "Select Picture";
            // Async handler: the button is disabled during the awaits that follow so that a second
            // tap cannot start a second pick and save a duplicate file.
            pickPicButton.Clicked += async (sender, args) =>
            {
                try
                {
                    // The media plugin must be initialised before IsPickPhotoSupported and
                    // PickPhotoAsync are used further down.
                    await CrossMedia.Current.Initialize();

                    // grant permissions
                    PermissionStatus photosStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Photos);
                    // Both Photos and Storage must be granted; if either is missing, both are
                    // requested together.
                    PermissionStatus storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

                    // do we have permissions?
                    if (photosStatus != PermissionStatus.Granted || storageStatus != PermissionStatus.Granted) // dont have permissions, so request...
                    {
                        // The request returns a status per permission, and both statuses are read
                        // again from it so the check that follows sees the user's answer.
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Photos, Permission.Storage });
                        photosStatus = results[Permission.Photos];
                        storageStatus = results[Permission.Storage];
                    }

                    // last check if we have permissions..
                    if (photosStatus != PermissionStatus.Granted || storageStatus != PermissionStatus.Granted)
                    {
                        // nope..bummer
                        if (activityPage != null)
                        {
                            // This denial path returns before the button is disabled, so it has no
                            // button state to restore.
                            await activityPage.DisplayAlert("Permissions Denied", "Please enable Photos and/or Storage permissions and try again.", "OK");
                        }

                        //Push them to the settings screen to change the permission(s)
                        CrossPermissions.Current.OpenAppSettings();
                        // Returns right after the settings screen is opened; the user has to tap
                        // the button again once the permissions are changed.
                        return;
                    }

                    // disable the button
                    pickPicButton.IsEnabled = false;
                    // From here on, every return and the final exit must put back IsEnabled and
                    // the action-button colour, or the button stays greyed out.
                    pickPicButton.BackgroundColor = raldevex_settings.button_bgcolor_disabled;

                    // check login
                    if (raldevex_auth.CurrentEmployee == null) 
                    { 
                        // Login is checked only after permissions, so a user who is signed out
                        // still sees the permission prompts first.
                        App.Current.MainPage = App.loginPage; 

                        // enable the button
                        pickPicButton.IsEnabled = true;
                        pickPicButton.BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons;
                        
                        return; 
                    }

                    // find the GoalActivity
                    var tmp_activityViewModel = (Activity_ViewModel)this.BindingContext;
                    // The current activity's id becomes id_parent of the new DocFile, so without
                    // an activity nothing can be attached.
                    var tmp_activity = tmp_activityViewModel.Cur_activity;
                    if (tmp_activity == null)
                    {
                        if (activityPage != null)
                        {
                            await activityPage.DisplayAlert("Error", "No Associated GoalActivity !", "OK");
                        }

                        // enable the button
                        pickPicButton.IsEnabled = true;
                        pickPicButton.BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons;
                        
                        return;
                    }

                    // is it supported ?
                    if (!CrossMedia.Current.IsPickPhotoSupported)
                    {
                        if (activityPage != null)
                        {
                            await activityPage.DisplayAlert("Not Supported", "Pick Photo Not Supported !", "OK");
                        }

                        // enable the button
                        pickPicButton.IsEnabled = true;
                        pickPicButton.BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons;
                        
                        return;
                    }

                    // select image from library
                    var imageFile = await CrossMedia.Current.PickPhotoAsync();
                    // A null result from the picker is reported as a failure and nothing is saved.
                    if (imageFile == null)
                    {
                        if (activityPage != null)
                        {
                            await activityPage.DisplayAlert("Error", "Failed to get picked Photo !", "OK");
                        }

                        // enable the button
                        pickPicButton.IsEnabled = true;
                        pickPicButton.BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons;
                        
                        return;
                    }

                    // check for the selected picture is it truely exists or not ?
                    var imageFileInfo = new System.IO.FileInfo(imageFile.Path);
                    // The path the plugin returns is checked on disk before the file is moved,
                    // because MoveTo would throw on a missing source.
                    if (!imageFileInfo.Exists)
                    {
                        if (activityPage != null)
                        {
                            await activityPage.DisplayAlert("Error", "Failed to get picked picture, please try again ! (Errorcode=P101)", "Retry");
                        }

                        // enable the button
                        pickPicButton.IsEnabled = true;
                        pickPicButton.BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons;
                        
                        return;
                    }

                    // check content type supported ?
                    if (string.IsNullOrEmpty(raldevex_common.getContentType_fromFileExtension(imageFileInfo.Name)))
                    {
                        // An empty content type from getContentType_fromFileExtension means the
                        // file's extension is not one the app handles, so the pick is refused
                        // before anything is moved.
                        if (activityPage != null)
                        {
                            await activityPage.DisplayAlert("Unsupported Image Type", "Please pick an image that is of type JPEG, GIF, or PNG !", "OK");
                        }

                        // enable the button
                        pickPicButton.IsEnabled = true;
                        pickPicButton.BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons;
                        
                        return;
                    }

                    // move the picked image to our documents folder
                    var tmp_documentsFolder = raldevex_common.getDirectoryInfo_documents();
                    // The documents folder is never created here; if it is missing the user is
                    // told to retry and the picked file stays where it was.
                    if (!tmp_documentsFolder.Exists)
                    {
                        if (activityPage != null)
                        {
                            await activityPage.DisplayAlert("Error", "Failed to move picked picture, please try again ! (Errorcode=P201)", "Retry");
                        }

                        // enable the button
                        pickPicButton.IsEnabled = true;
                        pickPicButton.BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons;

                        return;
                    }
                    // The target name is the configured prefix followed by the picked file's own
                    // name, so picking IMG_0001.jpg gives the prefix plus IMG_0001.jpg. A second
                    // file with the same name targets the same path.
                    var pic_filename = raldevex_settings.filesframe_filename_prefix+imageFileInfo.Name;
                    // Path.Combine joins the documents folder and the new name into the full
                    // target path that MoveTo and the DocFile both use.
                    var pic_fullfilename = Path.Combine(tmp_documentsFolder.FullName, pic_filename);
                    // MoveTo moves the picked file instead of copying it, so the original path no
                    // longer holds the image afterwards. It throws if the target already exists;
                    // the catch below then tells the user, and no DocFile is saved.
                    imageFileInfo.MoveTo(pic_fullfilename);

                    // save fileinfo to database storage
                    var newPic_fileinfo = new System.IO.FileInfo(pic_fullfilename);
                    // The directory and the file name are stored separately, both read back from
                    // the moved file, so the row points at the file's new location.
                    var newDocFile = new DocFile
                    {
                        id_parent = tmp_activity.id,
                        local_FilePath = newPic_fileinfo.DirectoryName,
                        local_FileName = newPic_fileinfo.Name
                    };

                    // add new DocFile to list store
                    if (App.DatabaseFile.SaveItem(newDocFile) > 0)
                    {
                        // no matter what page is setting the binding content,update the viewmodel field(files) itself !
                        if (App.ActivityViewModel != null && tmp_activityViewModel != null)
                        {
                            // update the viewmodel files list
                            tmp_activityViewModel.reload_activity_docfiles(tmp_activity.id);

                            // reload listview
                            App.activityPage.update_files_frameList();
                        }
                    }

                }
                catch (Exception)
                {
                    // Any exception in the steps above ends here, including a MoveTo name
                    // collision or a failed save; the code after the catch enables the button
                    // again.
                    if (activityPage != null)
                    {
                        await activityPage.DisplayAlert("Error", "Failed to save picked picture, please try again !", "OK");
                    }
                }

                // enable the button
                pickPicButton.IsEnabled = true;
                // Reached after a success and after a caught exception, so the button is enabled
                // again whatever the outcome.
                pickPicButton.BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons;
                return;
            };

            Button takePicButton = new Button();
            takePicButton.HorizontalOptions = LayoutOptions.FillAndExpand;
            takePicButton.FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Button));
            takePicButton.Image = raldevex_settings.imgfile_icon_take_photo_white;
            takePicButton.BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons;
            takePicButton.TextColor = raldevex_settings.activity_color_actionbuttons;
            takePicButton.VerticalOptions = LayoutOptions.CenterAndExpand;
            takePicButton.Text = "Take Picture";
            takePicButton.Clicked += async (sender, args) =>
            {
                try
                {
                    // Initialisation must come first so that IsCameraAvailable and
                    // IsTakePhotoSupported report real values.
                    await CrossMedia.Current.Initialize();

                    // grant permissions
                    PermissionStatus cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                    // Camera and Storage must both be granted; Photos is not needed for capturing.
                    PermissionStatus storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

                    // do we have permissions?
                    if (cameraStatus != PermissionStatus.Granted || storageStatus != PermissionStatus.Granted) // dont have permissions, so request...
                    {
                        // Both permissions are requested in one call and both statuses are read
                        // again from the returned results.
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera, Permission.Storage });
                        cameraStatus = results[Permission.Camera];
                        storageStatus = results[Permission.Storage];
                    }

                    // last check if we have permissions..
                    if (cameraStatus != PermissionStatus.Granted || storageStatus != PermissionStatus.Granted)
                    {
                        // nope..bummer
                        if (activityPage != null)
                        {
                            await activityPage.DisplayAlert("Permissions Denied", "Please enable Camera and/or Storage permissions and try again.", "OK");
                        }

                        //Push them to the settings screen to change the permission(s)
                        CrossPermissions.Current.OpenAppSettings();
                        // As with picking, this exit comes before the button is disabled, so there
                        // is nothing to restore.
                        return;
                    }

                    // disable the button
                    takePicButton.IsEnabled = false;
                    // Disabling here stops a second capture from starting while the camera UI and
                    // the file steps are awaited.
                    takePicButton.BackgroundColor = raldevex_settings.button_bgcolor_disabled;

                    // check login
                    if (raldevex_auth.CurrentEmployee == null) 
                    { 
                        App.Current.MainPage = App.loginPage;

                        // enable the button
                        takePicButton.IsEnabled = true;
                        takePicButton.BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons;
                        
                        return; 
                    }

                    // find the GoalActivity
                    var tmp_activityViewModel = (Activity_ViewModel)this.BindingContext;
                    // Supplies the id that links the captured photo to its activity; a null
                    // activity aborts before the camera opens.
                    var tmp_activity = tmp_activityViewModel.Cur_activity;
                    if (tmp_activity == null)
                    {
                        if (activityPage != null)
                        {
                            await activityPage.DisplayAlert("Error", "No Associated GoalActivity !", "OK");
                        }

                        // enable the button
                        takePicButton.IsEnabled = true;
                        takePicButton.BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons;
                        
                        return;
                    }

                    // is it supported ?
                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                    {
                        // The device needs a camera that is present and a plugin that supports
                        // taking photos; if either is missing, the camera is never launched.
                        if (activityPage != null)
                        {
                            await activityPage.DisplayAlert("No Camera", "Take Photo Not Supported !", "OK");
                        }

                        // enable the button
                        takePicButton.IsEnabled = true;
                        takePicButton.BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons;
                        
                        return;
                    }

                    // take a new photo
                    var pic_filename = raldevex_settings.filesframe_filename_prefix + String.Format("{0:yyyyMMdd_hhmmsstt}", DateTime.Now) + raldevex_settings.filesframe_filename_dotExtension;
                     
                    // save to temporary folder
                    var imageFile = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                    {
                         SaveToAlbum = true,
                         Directory = raldevex_settings.app_filename,
                         Name = pic_filename
                    });

                     // error !
                    if (imageFile == null)
                    {
                        // A null result means no photo came back from the camera, so nothing is
                        // moved or saved.
                        if (activityPage != null)
                        {
                            await activityPage.DisplayAlert("Error", "Failed to get taken picture !", "OK");
                        }

                        // enable the button
                        takePicButton.IsEnabled = true;
                        takePicButton.BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons;
                        
                        return;
                    }

                    // check for the taken picture is it truely exists or not ?
                    var imageFileInfo = new System.IO.FileInfo(imageFile.Path);
                    // The captured file is checked on disk before MoveTo, which would throw on a
                    // missing source.
                    if (!imageFileInfo.Exists)
                    {
                        if (activityPage != null)
                        {
                            await activityPage.DisplayAlert("Error", "Failed to get taken picture, please try again ! (Errorcode=T101)", "Retry");
                        }

                        // enable the button
                        takePicButton.IsEnabled = true;
                        takePicButton.BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons;
                        
                        return;
                    }

                    // move the taken image to our documents folder
                    var tmp_documentsFolder = raldevex_common.getDirectoryInfo_documents();
                    // The folder is not created on demand; if it is missing, the captured file
                    // stays in the plugin's folder and no row is saved.
                    if (!tmp_documentsFolder.Exists)
                    {
                        if (activityPage != null)
                        {
                            await activityPage.DisplayAlert("Error", "Failed to move taken picture, please try again ! (Errorcode=T201)", "Retry");
                        }

                        // enable the button
                        takePicButton.IsEnabled = true;
                        takePicButton.BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons;

                        return;
                    }
                    // pic_filename uses the 12-hour pattern yyyyMMdd_hhmmsstt, so a shot at
                    // 3:05:09 in the afternoon ends in _030509PM before the extension. Two shots
                    // within the same second therefore get the same name.
                    var pic_fullfilename = Path.Combine(tmp_documentsFolder.FullName, pic_filename);
                    // This moves the captured file out of the plugin's folder into the documents
                    // folder. A name collision throws, and the catch below tells the user.
                    imageFileInfo.MoveTo(pic_fullfilename);

                    // save fileinfo to database storage
                    var newPic_fileinfo = new System.IO.FileInfo(pic_fullfilename);
                    // The row keeps the moved file's directory and name separately, so it points
                    // at the documents folder and not the plugin's folder.
                    var newDocFile = new DocFile
                    {
                        id_parent = tmp_activity.id,
                        local_FilePath = newPic_fileinfo.DirectoryName,
                        local_FileName = newPic_fileinfo.Name
                    };

                    // add new DocFile to list store
                    if (App.DatabaseFile.SaveItem(newDocFile) > 0) 
                    {
                        // no matter what page is setting the binding content,update the viewmodel field(files) itself !
                        if (App.ActivityViewModel != null && tmp_activityViewModel != null)
                        {
                            // update the viewmodel files list
                            tmp_activityViewModel.reload_activity_docfiles(tmp_activity.id);

                            // reload listview
                            App.activityPage.update_files_frameList();
                        }
                    }

                }
                catch (Exception)
                {
                    // Errors in any step above, from the camera call to the database save, land
                    // here and end in this one generic message.
                    if (activityPage != null)
                    {
                        await activityPage.DisplayAlert("Error", "Failed to save taken picture, please try again !", "OK");
                    }
                }

                // enable the button
                takePicButton.IsEnabled = true;
                // Runs after a success and after a caught exception, enabling the take button
                // again either way.
                takePicButton.BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons;
                return;
            };

            // Vertical stack that puts the take button above the pick button, both stretched to
            // the frame's width.
            StackLayout buttonsLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, raldevex_settings.activity_stacklayout_actionbuttons_padding_top, 0, 0),
                Spacing = raldevex_settings.activity_stacklayout_actionbuttons_spacing,
                Children =
                {
                   takePicButton, pickPicButton
                }
            };
 
            // 标题，ListView，按钮
            mainStackLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(raldevex_settings.frame_stacklayout_padding),
                BackgroundColor = Color.Transparent,
                Children =
                {
                    titleStackLayout,
                    listView, 
                    buttonsLayout
                }
            };

            // The frame shows the title row, then the file list, then the buttons, in that order.
            Content = mainStackLayout;
        } // end of FilesFrame()

    }
}
