/*
 * Builds and runs a form for editing one learning record, a Goal held as Cur_goal in the
 * Goal_ViewModel that is set as the page's BindingContext. The constructor lays out editors and
 * pickers bound by property path to that view model, adds the activities frame held by App, and
 * wires four buttons. Save Draft, Upload and Submit all go through save. save fills unset goal
 * fields from the view model's current cycle, sets Status and Upload_type, and hands the goal to
 * App.DatabaseGoal. Delete asks for confirmation, then removes the goal by id. Each time the page
 * appears it stores a brand-new goal as a draft, reloads and rebinds the view model, and paints
 * empty required inputs in the error colour.
 */
using System;
using System.Collections.Generic;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CaltaVan {
    /// <summary>
    /// The visual tree is built in code by the constructor. Required-field colours are set in two
    /// places: in control events and again in OnAppearing. This is because a binding that fills a
    /// control does not raise Completed, so the events alone would leave stale colours after a
    /// reload.
    /// </summary>
    public class GoalPage : RaldevexContentPageBase {
        /// <summary>
        /// These are public custom DateTime format strings with a four-digit year, a two-digit
        /// month and a two-digit day. The first also carries a 24-hour time with seconds; the
        /// second keeps only the date.
        /// </summary>
        public static readonly string datetimePattern = "yyyy-MM-dd HH:mm:ss";
        public static readonly string datePattern = "yyyy-MM-dd";

        /// <summary>
        /// This points at the frame instance held by App rather than a new one. The constructor
        /// sets that frame's goalPage back to this page and rebinds its list view, so with several
        /// GoalPage instances the frame refers to the one built last.
        /// </summary>
        public GoalActivityFrame goalActivitiesFrame;
        DateTime currentDateTime;

        /// <summary>
        /// This is kept as a field, unlike the optional editors, because OnAppearing reads its text
        /// again to recolour this required answer.
        /// </summary>
        Editor goalDetailsEditor;

        /// <summary>
        /// Items come from the values of GoalLocalDB.goalMotivationTypeDict. The change handler
        /// copies the selected item's text into Motivation_type, while the binding carries only the
        /// index.
        /// </summary>
        Picker motivationTypePicker;

        /// <summary>
        /// This label and motivationOtherEntry are switched together by checkMotivationOther,
        /// depending on the goal's status and its motivation type.
        /// </summary>
        Label motivationOtherLabel;
        Entry motivationOtherEntry;

        /// <summary>
        /// This holds the required answer to question 4 and is a field so OnAppearing can recolour
        /// it.
        /// </summary>
        Editor relationsDetailsEditor;

        public GoalPage() {
            try {
                BackgroundColor = raldevex_settings.page_bgcolor;
                currentDateTime = DateTime.Now;
                // The title icon and Title appear in the navigation bar, which is explicitly
                // shown; the page's own headerLabel is only added to the layout later, and only on
                // some platforms.
                NavigationPage.SetTitleIcon(this, raldevex_settings.imgfile_icon_logo_white);
                Title = "Learning Record";
                NavigationPage.SetHasNavigationBar(this, true);

                // This header is built on every platform but inserted at the top of the layout
                // only on UWP and iOS, at the end of the constructor.
                Label headerLabel = new Label {
                    Text = "Learning Record",
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = raldevex_settings.page_color_title,
                    FontAttributes = FontAttributes.Bold,
                    FontSize = Device.GetNamedSize(raldevex_settings.page_header_fontsize_named, typeof(Label))
                };
                // The text comes from a binding rather than being set here, so this label stays
                // empty until a BindingContext with that property is present.
                Label cycleType_Label = new Label {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = Device.GetNamedSize(raldevex_settings.page_header_fontsize_named, typeof(Label)),
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = raldevex_settings.activity_color
                };
                // The path resolves against the page's BindingContext. The handlers always cast
                // that context to Goal_ViewModel, so the bound names are expected on that type.
                cycleType_Label.SetBinding(Label.TextProperty, "Cur_goal__Cycle_Type_Title");

                Label year_itemLabel = new Label {
                    FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = raldevex_settings.activity_color,
                    Text = "Year: "
                };
                Label year_Label = new Label {
                    FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = raldevex_settings.activity_color
                };
                // The year is shown as bound text only. save sets Goal.Year itself when the stored
                // year is at or below the minimum.
                year_Label.SetBinding(Label.TextProperty, "Cur_goal__Year");

                // Only the right side gets padding; the label pair sits side by side with the
                // configured horizontal spacing.
                StackLayout cycleDate_StackLayout = new StackLayout {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Spacing = raldevex_settings.stacklayout_h_spacing,
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(0, 0, raldevex_settings.stacklayout_h_padding_leftright, 0),
                    Children = {
                        year_itemLabel , year_Label
                    }
                };

                // "1. What is your learning goal(s)?"
                Label goal_itemLabel = new Label {
                    FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = raldevex_settings.activity_color,
                    Text = "1. What is your learning goal(s)? (*)",
                };
                // FontSize is cast to int, which truncates the named size; a named size of 17.5
                // would become 17.
                goalDetailsEditor = new Editor {
                    Keyboard = Keyboard.Default,
                    FontSize = (int)Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Editor)),
                    BackgroundColor = raldevex_settings.activity_entry_bgcolor,
                    MinimumHeightRequest = raldevex_settings.activity_editor_height,
                    HeightRequest = raldevex_settings.activity_editor_height,
                };
                // Editor text binds two-way by default, so typing writes into the view model
                // property and a reload of the view model refills the editor.
                goalDetailsEditor.SetBinding(Editor.TextProperty, "Cur_goal__Goal_details");
                // Completed fires when the user finishes editing, not on every keystroke, so the
                // colour changes only then or in OnAppearing. Null or empty text turns the field
                // the error colour; whitespace alone still counts as filled.
                goalDetailsEditor.Completed += (sender, e) => {
                    try {
                        if (string.IsNullOrEmpty(goalDetailsEditor.Text)) {
                            goalDetailsEditor.BackgroundColor = raldevex_settings.raldevex_color_error;
                        } else {
                            goalDetailsEditor.BackgroundColor = raldevex_settings.activity_entry_bgcolor;
                        }
                    } catch (Exception) { }
                };

                // "2. Identify your primary motivation in choosing this learning goal?"
                Label motivationType_itemLabel = new Label {
                    FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = raldevex_settings.activity_color,
                    Text = "2. Identify your primary motivation in choosing this learning goal(s). (*)",
                };

                // The picker title is what shows while SelectedIndex is -1, that is, while nothing
                // is selected.
                motivationTypePicker = new Picker {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    BackgroundColor = raldevex_settings.activity_entry_bgcolor,
                    Title = "Primary Motivation...",
                };
                // Items are added before the SelectedIndex binding, so a bound index has entries
                // to select. Index n means the nth value in the order the dictionary enumerates
                // its Values, and the stored index only keeps its meaning while that order holds.
                foreach (string item_type in GoalLocalDB.goalMotivationTypeDict.Values) {
                    motivationTypePicker.Items.Add(item_type);
                }
                // Picker.SelectedIndex binds two-way by default, so a user choice is written back
                // through the binding path as an index.
                motivationTypePicker.SetBinding(Picker.SelectedIndexProperty, "Cur_goal__Motivation_type_index");
                // This runs both when the user picks an item and when the binding sets the index.
                // It copies the chosen text, or an empty string for no selection, into
                // goal.Motivation_type. checkMotivationOther is called afterwards because it reads
                // that updated Motivation_type to decide whether the Other field shows.
                motivationTypePicker.SelectedIndexChanged += (object sender, EventArgs args) => {
                    try {
                        if (this.BindingContext != null) {
                            Goal goal = ((Goal_ViewModel)this.BindingContext).Cur_goal;
                            string motivationType = string.Empty;
                            // -1 is the picker's value for no selection; it cannot be used to
                            // index Items.
                            if (motivationTypePicker.SelectedIndex == -1) {
                                motivationType = string.Empty;
                            } else {
                                motivationType = motivationTypePicker.Items[motivationTypePicker.SelectedIndex];
                            }
                            // Choosing the item whose text equals
                            // GOAL_MOTIVATION_TYPE_SELECTION_DEFAULT is treated the same as
                            // choosing nothing, so the picker turns the error colour even though
                            // an index was selected.
                            if (string.IsNullOrEmpty(motivationType) || motivationType.Equals(raldevex_settings.GOAL_MOTIVATION_TYPE_SELECTION_DEFAULT)) {
                                motivationTypePicker.BackgroundColor = raldevex_settings.raldevex_color_error;
                            } else {
                                motivationTypePicker.BackgroundColor = raldevex_settings.activity_entry_bgcolor;
                            }

                            // The picker is recoloured even when Cur_goal is null; only the model
                            // write and the visibility check need a goal.
                            if (goal != null) {
                                goal.Motivation_type = motivationType;
                                checkMotivationOther();
                            }
                        }
                    } catch (Exception) { }

                };

                motivationOtherLabel = new Label {
                    FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = raldevex_settings.activity_color,
                    Text = "Other:",
                };
                // The placeholder shows only while the text is empty. The same empty state also
                // triggers the error colour when the entry is visible.
                motivationOtherEntry = new Entry {
                    Keyboard = Keyboard.Default,
                    FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Entry)),
                    TextColor = raldevex_settings.activity_color,
                    BackgroundColor = raldevex_settings.activity_entry_bgcolor,
                    Placeholder = "Specify Other...",
                };
                motivationOtherEntry.SetBinding(Entry.TextProperty, "Cur_goal__Motivation_other");
                // This checks on every keystroke. While the entry is hidden it never shows the
                // error colour, so the Other text only counts as required once
                // checkMotivationOther has made it visible.
                motivationOtherEntry.TextChanged += (object sender, TextChangedEventArgs e) => {
                    try {
                        if (motivationOtherEntry.IsVisible && string.IsNullOrEmpty(motivationOtherEntry.Text)) {
                            motivationOtherEntry.BackgroundColor = raldevex_settings.raldevex_color_error;
                        } else {
                            motivationOtherEntry.BackgroundColor = raldevex_settings.activity_entry_bgcolor;
                        }
                    } catch (Exception) { }
                };


                // "Learning Resource"
                goalActivitiesFrame = App.goalActivitiesFrame;
                // This gives the shared frame a reference back to this page.
                // update_activity_frameList is public, so it can be called through such a
                // reference.
                goalActivitiesFrame.goalPage = this;
                // The path is resolved against whatever binding context the list view ends up
                // with, normally inherited from this page once the frame sits in the layout below.
                goalActivitiesFrame.listView.SetBinding(ListView.ItemsSourceProperty, "GoalActivities_list");

                // "4 .What did I learn in relation to my goal?"
                Label learning_itemLabel = new Label {
                    FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = raldevex_settings.activity_color,
                    Text = "4. What did I learn in relation to my goal(s) and/or how will/have I used this learning? (*)",
                };
                // This is built like goalDetailsEditor and is also checked in OnAppearing, because
                // question 4 is marked as required.
                relationsDetailsEditor = new Editor {
                    Keyboard = Keyboard.Default,
                    FontSize = (int)Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Editor)),
                    BackgroundColor = raldevex_settings.activity_entry_bgcolor,
                    MinimumHeightRequest = raldevex_settings.activity_editor_height,
                    HeightRequest = raldevex_settings.activity_editor_height,
                };
                // This is a two-way binding to the reflection text; save does not check it, but
                // App.Raldevex_Auth.isFilled_goal is consulted before Upload and Submit.
                relationsDetailsEditor.SetBinding(Editor.TextProperty, "Cur_goal__Reflect_relation_details");
                // The logic matches the goal editor: the colour is recomputed when editing
                // completes, and null or empty text turns the field the error colour.
                relationsDetailsEditor.Completed += (sender, e) => {
                    try {
                        if (string.IsNullOrEmpty(relationsDetailsEditor.Text)) {
                            relationsDetailsEditor.BackgroundColor = raldevex_settings.raldevex_color_error;
                        } else {
                            relationsDetailsEditor.BackgroundColor = raldevex_settings.activity_entry_bgcolor;
                        }
                    } catch (Exception) { }
                };

                // "5 .What future learning goal did this activity trigger for you?"
                Label future_itemLabel = new Label {
                    FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = raldevex_settings.activity_color,
                    Text = "5. What future learning goal did this activity trigger for you? (optional)",
                };
                // This is an optional answer, so it stays a local variable with no validation
                // handler; the binding alone keeps it in step with the goal.
                Editor futureDetailsEditor = new Editor {
                    Keyboard = Keyboard.Default,
                    FontSize = (int)Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Editor)),
                    BackgroundColor = raldevex_settings.activity_entry_bgcolor,
                    MinimumHeightRequest = raldevex_settings.activity_editor_height,
                    HeightRequest = raldevex_settings.activity_editor_height,
                };
                futureDetailsEditor.SetBinding(Editor.TextProperty, "Cur_goal__Reflect_future_details");

                // "6 .My personal notes on this activity."
                Label notes_itemLabel = new Label {
                    FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = raldevex_settings.activity_color,
                    Text = "6. My personal notes on this activity. (optional)",
                };
                // This editor is also optional and bound only, with nothing that recolours it.
                Editor notesDetailsEditor = new Editor {
                    Keyboard = Keyboard.Default,
                    FontSize = (int)Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Editor)),
                    BackgroundColor = raldevex_settings.activity_entry_bgcolor,
                    MinimumHeightRequest = raldevex_settings.activity_editor_height,
                    HeightRequest = raldevex_settings.activity_editor_height,
                };
                notesDetailsEditor.SetBinding(Editor.TextProperty, "Cur_goal__Reflect_notes_details");

                // "7. Would you be willing to have your Learning Record used as an example?"
                Label example_itemLabel = new Label {
                    FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Label)),
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = raldevex_settings.activity_color,
                    Text = "7. Would you be willing to have your Learning Record used as an example?",
                };

                // No change handler is attached here; the selection is stored only as the bound
                // index, unlike the motivation picker, which also writes the text.
                Picker exampleTypePicker = new Picker {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    BackgroundColor = raldevex_settings.activity_entry_bgcolor,
                    Title = "Use as example?...",
                };
                // As with the motivation picker, items are filled before binding so the bound
                // index maps onto the dictionary's value order.
                foreach (string item_type in GoalLocalDB.goalIsUseAsExampleDict.Values) {
                    exampleTypePicker.Items.Add(item_type);
                }
                exampleTypePicker.SetBinding(Picker.SelectedIndexProperty, "Cur_goal__IsUseAsExample_index");


                // Actions:
                // Save go back to activity list page.
                Button saveButton = new Button {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons,
                    TextColor = raldevex_settings.activity_color_actionbuttons,
                    Image = raldevex_settings.imgfile_icon_save_white,
                    FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Button)),
                    Text = "Save Draft"
                };
                // The button is disabled and greyed while the handler runs, so a second tap cannot
                // start another save during an await. The final two lines re-enable it on every
                // path, because the catch swallows any exception and execution continues past it.
                saveButton.Clicked += async (sender, e) => {
                    try {
                        saveButton.IsEnabled = false;
                        saveButton.BackgroundColor = raldevex_settings.button_bgcolor_disabled;

                        // With no signed-in employee, the whole application root is replaced by
                        // the login page and nothing is saved.
                        if (raldevex_auth.CurrentEmployee != null) {
                            // A failed save keeps the page open, with its alert, to retry.
                            if (save(raldevex_settings.STATUS_DRAFT) > 0)
                                await this.Navigation.PopAsync();
                        } else {
                            // Replacing MainPage discards the current navigation stack, so this
                            // page is no longer reachable after this line.
                            Application.Current.MainPage = App.loginPage;
                        }
                    } catch (Exception) { }
                    // This also runs after a successful pop, so the button is restored on a page
                    // that is no longer shown.
                    saveButton.IsEnabled = true;
                    saveButton.BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons;
                };

                // Upload go back to activity list page.
                Button uploadButton = new Button {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons,
                    TextColor = raldevex_settings.activity_color_actionbuttons,
                    Image = raldevex_settings.imgfile_icon_upload_white,
                    FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Button)),
                    Text = "Upload"
                };
                // Checks run in this order: sign-in, binding context, attached document files,
                // then required fields. A failure at the file or required-field stage still stores
                // the goal as a draft so entered text is kept, and then warns the user; a missing
                // context only warns.
                uploadButton.Clicked += async (sender, e) => {
                    try {
                        uploadButton.IsEnabled = false;
                        uploadButton.BackgroundColor = raldevex_settings.button_bgcolor_disabled;

                        // This early return skips the shared tail at the end of the handler, so
                        // the button has to be restored here explicitly.
                        if (raldevex_auth.CurrentEmployee == null) {
                            Application.Current.MainPage = App.loginPage;
                            uploadButton.IsEnabled = true;
                            uploadButton.BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons;
                            return;
                        }

                        if (this.BindingContext != null) {
                            // The context is kept as well as the goal because the file check needs
                            // its GoalActivities_list, not just Cur_goal.
                            Goal_ViewModel context = ((Goal_ViewModel)this.BindingContext);
                            Goal goal = context.Cur_goal;

                            //Check file's options
                            if (!raldevex_common.canUpload_docfile_goalActivityList(context.GoalActivities_list)) {
                                // DRAFT
                                save(raldevex_settings.STATUS_DRAFT);

                                // The draft save just above does not stop on failure; if it fails,
                                // save shows its own error alert and then this warning follows.
                                await DisplayAlert("Warning: upload files validation failed", "At least one file failed validation!", "OK");

                                uploadButton.IsEnabled = true;
                                uploadButton.BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons;
                                return;
                            }

                            // Sending is gated on isFilled_goal. The warning text below says
                            // documentation is required for accredited hours, so that check is the
                            // one that decides what counts as complete.
                            if (App.Raldevex_Auth.isFilled_goal(goal)) {
                                // Upload/SENDING; a failed save keeps the page open, with its alert.
                                if (save(raldevex_settings.STATUS_SENDING) > 0) {
                                    // The page is popped first and the single sync run starts
                                    // afterwards. At that point the goal is already stored with
                                    // STATUS_SENDING, and the page is already gone if the sync is
                                    // slow.
                                    await this.Navigation.PopAsync();

                                    // Just sync once
                                    App.Raldevex_SyncService_upload.StartSyncOnce_upload();
                                }
                            } else {
                                // DRAFT
                                save(raldevex_settings.STATUS_DRAFT);
                                // The result of the draft save is not checked. If it returns -1,
                                // its "Failed to Save." alert is raised before this warning is
                                // awaited.
                                await DisplayAlert("Warning", "Please fill in all required fields!\n  (Note: Documentation is required for accredited hours)", "OK");
                            }
                        } else {
                            // With no BindingContext nothing is saved at all, unlike the two
                            // validation failures above, which still store a draft.
                            await DisplayAlert("Warning", "Cannot upload empty learning record !!!", "OK");
                        }
                    } catch (Exception) { }

                    uploadButton.IsEnabled = true;
                    uploadButton.BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons;
                };

                // Submit go back to activity list page.
                Button submitButton = new Button {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons,
                    TextColor = raldevex_settings.activity_color_actionbuttons,
                    Image = raldevex_settings.imgfile_icon_upload_white,
                    FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Button)),
                    Text = "Submit"
                };
                // This follows the same sequence as Upload. The differences are the
                // UPLOAD_TYPE_SUBMIT argument, which save stores in Goal.Upload_type, and the
                // wording of the alerts.
                submitButton.Clicked += async (sender, e) => {
                    try {
                        submitButton.IsEnabled = false;
                        submitButton.BackgroundColor = raldevex_settings.button_bgcolor_disabled;

                        // Same early exit as Upload: the root page becomes the login page and the
                        // button is restored before returning.
                        if (raldevex_auth.CurrentEmployee == null) {
                            Application.Current.MainPage = App.loginPage;
                            submitButton.IsEnabled = true;
                            submitButton.BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons;
                            return;
                        }

                        if (this.BindingContext != null) {
                            Goal_ViewModel context = ((Goal_ViewModel)this.BindingContext);
                            Goal goal = context.Cur_goal;

                            //Check file's options
                            if (!raldevex_common.canUpload_docfile_goalActivityList(context.GoalActivities_list)) {
                                // DRAFT
                                save(raldevex_settings.STATUS_DRAFT);

                                await DisplayAlert("Warning: submit files validation failed", "At least one file failed validation!", "OK");

                                submitButton.IsEnabled = true;
                                submitButton.BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons;
                                return;
                            }


                            // A complete goal is stored as STATUS_SENDING with the submit upload
                            // type. An incomplete one is stored as STATUS_DRAFT, which save pairs
                            // with UPLOAD_TYPE_SAVE because only the sending path passes the
                            // submit type.
                            if (App.Raldevex_Auth.isFilled_goal(goal)) {
                                // SUBMIT / SENDING; a failed save keeps the page open, with its alert.
                                if (save(raldevex_settings.STATUS_SENDING, raldevex_settings.UPLOAD_TYPE_SUBMIT) > 0) {
                                    // As with Upload, navigation back happens before
                                    // StartSyncOnce_upload is called, and only when save returned
                                    // a positive value.
                                    await this.Navigation.PopAsync();

                                    // Just sync once
                                    App.Raldevex_SyncService_upload.StartSyncOnce_upload();
                                }
                            } else {
                                // DRAFT
                                save(raldevex_settings.STATUS_DRAFT);
                                await DisplayAlert("Warning", "Please fill in all required fields!\n  (Note: Documentation is required for accredited hours)", "OK");
                            }
                        } else {
                            // Submitting without a context shows this warning and stores nothing.
                            await DisplayAlert("Warning", "Cannot submit empty learning record !!!", "OK");
                        }
                    } catch (Exception) { }

                    submitButton.IsEnabled = true;
                    submitButton.BackgroundColor = raldevex_settings.activity_bgcolor_actionbuttons;
                };

                // Delete then go back to goal list page.
                Button deleteButton = new Button {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = raldevex_settings.button_bgcolor_delete,
                    TextColor = raldevex_settings.activity_color_actionbuttons,
                    Image = raldevex_settings.imgfile_icon_delete_white,
                    FontSize = Device.GetNamedSize(raldevex_settings.page_fontsize_named, typeof(Button)),
                    Text = "Delete"
                };
                // This uses the same disable-and-restore pattern as the other buttons, but the
                // restore colour is the delete colour rather than the action-button colour.
                deleteButton.Clicked += async (sender, e) => {
                    try {
                        deleteButton.IsEnabled = false;
                        deleteButton.BackgroundColor = raldevex_settings.button_bgcolor_disabled;

                        if (raldevex_auth.CurrentEmployee == null) {
                            Application.Current.MainPage = App.loginPage;
                            deleteButton.IsEnabled = true;
                            deleteButton.BackgroundColor = raldevex_settings.button_bgcolor_delete;
                            return;
                        }

                        Goal_ViewModel context = ((Goal_ViewModel)this.BindingContext);
                        Goal tmp_goal = context.Cur_goal;

                        // A null Cur_goal skips the confirmation, so the tap only flashes the
                        // button.
                        if (tmp_goal != null) {
                            // Confirm delete or not
                            if (await DisplayAlert("Delete learning record?", "Are you sure you want to delete this learning record?", "Delete", "Cancel")) {
                                // This is reached only when the two-button alert returns true,
                                // that is, when the user chose Delete. The goal is removed by id
                                // and the page is popped; choosing Cancel changes nothing.
                                App.Raldevex_Auth.clean_delete_goal(tmp_goal.id);
                                await this.Navigation.PopAsync();
                            }
                        }
                    } catch (Exception) { }

                    // This restores button_bgcolor_delete, matching how the button was created,
                    // not the shared action-button colour.
                    deleteButton.IsEnabled = true;
                    deleteButton.BackgroundColor = raldevex_settings.button_bgcolor_delete;
                };

                // The buttons are stacked vertically in the order Save Draft, Upload, Submit,
                // Delete, with top padding separating them from the last question.
                StackLayout StackLayout_actions = new StackLayout {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0, raldevex_settings.activity_stacklayout_actionbuttons_padding_top, 0, 0),
                    Spacing = raldevex_settings.activity_stacklayout_actionbuttons_spacing,
                    Children = {
                        saveButton,
                        uploadButton,
                        submitButton,
                        deleteButton
                    }
                };


                // Section labels
                Label goal_1_SectionLabel = new Label {
                    FontSize = Device.GetNamedSize(raldevex_settings.page_header_fontsize_named, typeof(Label)),
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = raldevex_settings.sectiontitle_color_title,
                    Text = "PLAN",
                };
                // Each section title is wrapped in its own coloured stack so the background band
                // spans the row. The PLAN, ACT and REFLECT bands are built the same way.
                StackLayout goalSection_1_StackLayout = new StackLayout {
                    BackgroundColor = raldevex_settings.sectiontitle_bgcolor,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Padding = new Thickness(raldevex_settings.sectiontitle_padding),
                    Spacing = raldevex_settings.sectiontitle_spacing,
                    Children = {
                        goal_1_SectionLabel
                    }
                };
                Label activity_2_SectionLabel = new Label {
                    FontSize = Device.GetNamedSize(raldevex_settings.page_header_fontsize_named, typeof(Label)),
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = raldevex_settings.sectiontitle_color_title,
                    Text = "ACT",
                };
                // The ACT band precedes goalActivitiesFrame, the only content in that section.
                StackLayout activitySection_2_StackLayout = new StackLayout {
                    BackgroundColor = raldevex_settings.sectiontitle_bgcolor,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Padding = new Thickness(raldevex_settings.sectiontitle_padding),
                    Spacing = raldevex_settings.sectiontitle_spacing,
                    Children = {
                        activity_2_SectionLabel
                    }
                };
                Label reflect_3_SectionLabel = new Label {
                    FontSize = Device.GetNamedSize(raldevex_settings.page_header_fontsize_named, typeof(Label)),
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = raldevex_settings.sectiontitle_color_title,
                    Text = "REFLECT",
                };
                // The REFLECT band precedes questions 4 to 7, where only question 4 is recoloured
                // as required by this page.
                StackLayout reflectSection_3_StackLayout = new StackLayout {
                    BackgroundColor = raldevex_settings.sectiontitle_bgcolor,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Padding = new Thickness(raldevex_settings.sectiontitle_padding),
                    Spacing = raldevex_settings.sectiontitle_spacing,
                    Children = {
                        reflect_3_SectionLabel
                    }
                };

                // Main
                StackLayout stackLayout = new StackLayout {
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Padding = new Thickness(raldevex_settings.stacklayout_padding),
                    Spacing = raldevex_settings.stacklayout_spacing,
                    BackgroundColor = raldevex_settings.page_bgcolor,
                    Children = {
                        cycleType_Label,
                        cycleDate_StackLayout,

                        goalSection_1_StackLayout,
                        goal_itemLabel,
                        goalDetailsEditor,
                        motivationType_itemLabel,
                        motivationTypePicker,
                        motivationOtherLabel,
                        motivationOtherEntry,

                        activitySection_2_StackLayout,
                        goalActivitiesFrame,

                        reflectSection_3_StackLayout,
                        learning_itemLabel,
                        relationsDetailsEditor,
                        future_itemLabel,
                        futureDetailsEditor,
                        notes_itemLabel,
                        notesDetailsEditor,

                        example_itemLabel,
                        exampleTypePicker,

                        StackLayout_actions,

                    }
                };

                // The page's own header is shown on UWP and iOS only
                if (App.deviceInfo_platform.Equals(DevicePlatform.UWP) || App.deviceInfo_platform.Equals(DevicePlatform.iOS)) {
                    // Index 0 puts the header above the cycle type label, because the Children
                    // list above is built without it.
                    stackLayout.Children.Insert(0, headerLabel);
                }

                // Scroll view
                Content = new ScrollView {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Content = stackLayout
                };


            } catch (Exception) { }
        }

        // Save the single record.
        // Will abort save if record is not created.
        // Return record Id if it saved.
        // Return -1 if abort save or failed save.
        int save(string Status, string upload_type = "SAVE") {
            // This returns the positive value from App.DatabaseGoal.SaveItem on success, otherwise
            // -1. A missing context alerts and returns immediately. A goal without a member number
            // and nobody signed in sends the app to the login page and returns -1 with no alert. A
            // null goal, a result of zero or less, or any exception falls through to the generic
            // alert at the end.
            try {
                if (this.BindingContext != null) {
                    // One timestamp is taken and used for both CreateDate and StatusDate, so a
                    // first save gives both the same value.
                    DateTime curDateTime = DateTime.Now;

                    Goal_ViewModel context = ((Goal_ViewModel)this.BindingContext);
                    Goal goal = context.Cur_goal;

                    if (goal != null) {
                        // Validation required field/properties
                        if (string.IsNullOrEmpty(goal.MemberNo)) {
                            // Without a signed-in employee, or with one whose member number is
                            // empty, the goal cannot be attributed, so saving stops and the user
                            // is sent to log in.
                            if (raldevex_auth.CurrentEmployee == null || string.IsNullOrEmpty(raldevex_auth.CurrentEmployee.MemberNo)) {
                                Application.Current.MainPage = App.loginPage;
                                return -1;
                            } else {
                                goal.MemberNo = raldevex_auth.CurrentEmployee.MemberNo;
                            }
                        }
                        // An unset DateTime holds DateTime.MinValue, so equal ticks mean the goal
                        // has never been given a creation time.
                        if (goal.CreateDate.Ticks == DateTime.MinValue.Ticks) {
                            goal.CreateDate = curDateTime;
                        }
                        // A year at or below the minimum, including the minimum itself, is
                        // replaced. For example, with a minimum of 2000, a goal Year of 0 becomes
                        // Cur_cycle_Year when that is 2023, and becomes 2000 when Cur_cycle_Year
                        // is 0.
                        if (goal.Year <= raldevex_settings.MOBILE_PLAN_MIN_YEAR) {
                            goal.Year = (context.Cur_cycle_Year >= raldevex_settings.MOBILE_PLAN_MIN_YEAR) ? context.Cur_cycle_Year : raldevex_settings.MOBILE_PLAN_MIN_YEAR;
                        }
                        // Each cycle field from here down is copied from the view model only while
                        // it still holds its empty or default value, so once saved a goal keeps
                        // its own cycle data even if the current cycle changes.
                        if (string.IsNullOrEmpty(goal.Cycle_Type)) {
                            goal.Cycle_Type = context.Cur_cycle_CycleType;
                        }
                        if (string.IsNullOrEmpty(goal.Cycle_Type_Title)) {
                            goal.Cycle_Type_Title = context.Cur_cycle_CycleType_title;
                        }
                        // Zero or a negative number of years out of practice counts as unset.
                        if (goal.Cycle_YearsOutOfPractice <= 0) {
                            goal.Cycle_YearsOutOfPractice = context.Cur_cycle_YearsOutOfPractice;
                        }
                        // DateTime.MinValue marks an unset cycle date here, as with CreateDate.
                        if (goal.Cycle_StartDate == DateTime.MinValue) {
                            goal.Cycle_StartDate = context.Cur_cycle_StartDate;
                        }
                        if (goal.Cycle_DeadlineDate == DateTime.MinValue) {
                            goal.Cycle_DeadlineDate = context.Cur_cycle_DeadlineDate;
                        }
                        if (goal.Cycle_OverdueDate == DateTime.MinValue) {
                            goal.Cycle_OverdueDate = context.Cur_cycle_OverdueDate;
                        }
                        if (goal.Cycle_ExtensionDate == DateTime.MinValue) {
                            goal.Cycle_ExtensionDate = context.Cur_cycle_ExtensionDate;
                        }

                        // StatusDate is refreshed on every save, draft saves included, unlike
                        // CreateDate, which is set only once.
                        goal.StatusDate = curDateTime;
                        // Only STATUS_SENDING passes through. Null, empty, STATUS_DRAFT and any
                        // other text all end up as STATUS_DRAFT.
                        if (Status == raldevex_settings.STATUS_SENDING) {
                            // Sending/Upload
                            goal.Status = raldevex_settings.STATUS_SENDING;
                        } else if (string.IsNullOrEmpty(Status) || Status == raldevex_settings.STATUS_DRAFT) {
                            goal.Status = raldevex_settings.STATUS_DRAFT;
                        } else {
                            goal.Status = raldevex_settings.STATUS_DRAFT;
                        }

                        // Any upload_type other than UPLOAD_TYPE_SUBMIT, including the default
                        // argument, is stored as UPLOAD_TYPE_SAVE.
                        if (upload_type == raldevex_settings.UPLOAD_TYPE_SUBMIT) {
                            goal.Upload_type = raldevex_settings.UPLOAD_TYPE_SUBMIT;
                        } else {
                            goal.Upload_type = raldevex_settings.UPLOAD_TYPE_SAVE;
                        }

                        // Only a positive result counts as success; zero falls through to the
                        // generic failure alert below.
                        int rowCount = App.DatabaseGoal.SaveItem(goal);
                        if (rowCount > 0) {
                            return rowCount;
                        }
                    }
                } else {
                    // The alert is shown without awaiting it, so -1 returns at once while the
                    // dialog is still open; callers treat -1 as failure and do not pop the page.
                    DisplayAlert("ERROR", "Failed to Save. (Context)", "OK");
                    return -1;
                }
            } catch (Exception) { }

            // This is reached for a null goal, a non-positive SaveItem result, or any caught
            // exception.
            DisplayAlert("ERROR", "Failed to Save.", "OK");
            return -1;
        }

        /// <summary>
        /// Visibility is changed only for a goal with a positive id, that is, one already stored.
        /// For an unsaved goal the Other controls keep their current state, but the colour check at
        /// the end still runs.
        /// </summary>
        void checkMotivationOther() {
            try {
                if (this.BindingContext != null) {
                    Goal goal = ((Goal_ViewModel)this.BindingContext).Cur_goal;
                    if (goal != null && goal.id > 0) {
                        // Draft goals keep the Other entry editable when Other is chosen; any
                        // other status shows it read-only.
                        if (goal.Status.Equals(raldevex_settings.STATUS_DRAFT)) {
                            // Type is draft
                            if (goal.Motivation_type.Equals(raldevex_settings.GOAL_MOTIVATION_TYPE_OTHER)) {
                                // Only the draft-plus-Other case enables the entry; the three
                                // other branches all leave it disabled.
                                motivationOtherLabel.IsVisible = true;
                                motivationOtherEntry.IsEnabled = true;
                                motivationOtherEntry.IsVisible = true;
                            } else {
                                motivationOtherLabel.IsVisible = false;
                                motivationOtherEntry.IsEnabled = false;
                                motivationOtherEntry.IsVisible = false;
                            }
                        } else {
                            // Type is sent
                            if (goal.Motivation_type.Equals(raldevex_settings.GOAL_MOTIVATION_TYPE_OTHER)) {
                                // A sent goal still shows its Other text but disabled, so it can
                                // be read and not changed.
                                motivationOtherLabel.IsVisible = true;
                                motivationOtherEntry.IsEnabled = false;  //read only
                                motivationOtherEntry.IsVisible = true;
                            } else {
                                motivationOtherLabel.IsVisible = false;
                                motivationOtherEntry.IsEnabled = false; //read only
                                motivationOtherEntry.IsVisible = false;
                            }
                        }
                    }
                    // This runs after the visibility change so it sees the new state; an entry
                    // just hidden is reset to the normal colour.
                    if (motivationOtherEntry.IsVisible && string.IsNullOrEmpty(motivationOtherEntry.Text)) {
                        motivationOtherEntry.BackgroundColor = raldevex_settings.raldevex_color_error;
                    } else {
                        motivationOtherEntry.BackgroundColor = raldevex_settings.activity_entry_bgcolor;
                    }
                }
            } catch (Exception) { }
        }

        /// <summary>
        /// This is public, so it can be called from outside the page. It needs a context, a
        /// signed-in employee with a member number, a goal and the frame; when any of them is
        /// missing it does nothing.
        /// </summary>
        public void update_activity_frameList() {
            try {
                if (this.BindingContext != null) {
                    Goal_ViewModel context = ((Goal_ViewModel)this.BindingContext);
                    Goal goal = context.Cur_goal;

                    if (raldevex_auth.CurrentEmployee != null && !string.IsNullOrEmpty(raldevex_auth.CurrentEmployee.MemberNo)) {
                        if (goal != null && goalActivitiesFrame != null) {
                            // check goalActivitiesFrame
                            if (context.Count_goalActivities < 1) {
                                goalActivitiesFrame.mainStackLayout.BackgroundColor = raldevex_settings.raldevex_color_error;
                            } else {
                                goalActivitiesFrame.mainStackLayout.BackgroundColor = raldevex_settings.goalactivityframe_bgcolor;
                            }

                            // check listview
                            if (goalActivitiesFrame.listView != null) {
                                // The list height is recomputed from the current activity count,
                                // passing goalactivityframe_listview_minCount as the minimum
                                // count.
                                raldevex_common.adjust_listview_height(goalActivitiesFrame.listView, context.Count_goalActivities, raldevex_settings.goalactivityframe_listview_minCount);
                            }
                        }
                    }
                }
            } catch (Exception) { }
        }

        void refreshGoalPage() {
            // Refresh GoalActivity List items
            try {
                // The view model is reloaded first so the rebind below picks up fresh data,
                // including a goal just saved by OnAppearing.
                App.GoalViewModel.reload();
                // refresh activity page
                this.BindingContext = null;
                // Setting the same instance again would not notify the bindings, so clearing to
                // null first forces every binding on the page and its children to re-read. The
                // page ends up bound to App.GoalViewModel whatever context it had before.
                this.BindingContext = App.GoalViewModel;
            } catch (Exception) { }
        }

        protected override void OnAppearing() {
            // The base call comes first; every check below is inside a try whose catch discards
            // exceptions.
            base.OnAppearing();
            try {
                // Without a signed-in employee the root page becomes the login page on every
                // platform.
                if (raldevex_auth.CurrentEmployee == null) {
                    if (App.deviceInfo_platform.Equals(DevicePlatform.iOS)) {
                        Application.Current.MainPage = App.loginPage;
                    } else {
                        Application.Current.MainPage = App.loginPage;
                    }
                } else {
                    // All refresh and colour work below needs a context to read Cur_goal and the
                    // activity count from.
                    if (this.BindingContext != null) {

                        DateTime curDateTime = DateTime.Now;

                        Goal_ViewModel context = ((Goal_ViewModel)this.BindingContext);
                        Goal goal = context.Cur_goal;

                        if (raldevex_auth.CurrentEmployee != null && !string.IsNullOrEmpty(raldevex_auth.CurrentEmployee.MemberNo)) {
                            if (goal != null) {
                                // A goal with id 0 is stored as a draft before refreshGoalPage
                                // reloads the view model, so the record exists in the database
                                // when that reload runs.
                                if (goal != null && goal.id == 0) {
                                    save(raldevex_settings.STATUS_DRAFT);
                                }

                                // refresh list everytime
                                refreshGoalPage();


                                // This recolours after the rebind, because bindings refill the
                                // editors without raising Completed.
                                if (string.IsNullOrEmpty(goalDetailsEditor.Text)) {
                                    goalDetailsEditor.BackgroundColor = raldevex_settings.raldevex_color_error;
                                } else {
                                    goalDetailsEditor.BackgroundColor = raldevex_settings.activity_entry_bgcolor;
                                }

                                // This uses the same rule as the picker handler, but only
                                // recolours and writes nothing to the goal.
                                string motivationType = string.Empty;
                                if (motivationTypePicker.SelectedIndex == -1) {
                                    motivationType = string.Empty;
                                } else {
                                    motivationType = motivationTypePicker.Items[motivationTypePicker.SelectedIndex];
                                }
                                if (string.IsNullOrEmpty(motivationType) || motivationType.Equals(raldevex_settings.GOAL_MOTIVATION_TYPE_SELECTION_DEFAULT)) {
                                    motivationTypePicker.BackgroundColor = raldevex_settings.raldevex_color_error;
                                } else {
                                    motivationTypePicker.BackgroundColor = raldevex_settings.activity_entry_bgcolor;
                                }

                                // This uses the visibility left by earlier calls to
                                // checkMotivationOther, since OnAppearing does not call it
                                // directly.
                                if (motivationOtherEntry.IsVisible && string.IsNullOrEmpty(motivationOtherEntry.Text)) {
                                    motivationOtherEntry.BackgroundColor = raldevex_settings.raldevex_color_error;
                                } else {
                                    motivationOtherEntry.BackgroundColor = raldevex_settings.activity_entry_bgcolor;
                                }

                                // This is the last required input. Afterwards the frame colour and
                                // list height are refreshed through update_activity_frameList, and
                                // the height is then adjusted once more directly.
                                if (string.IsNullOrEmpty(relationsDetailsEditor.Text)) {
                                    relationsDetailsEditor.BackgroundColor = raldevex_settings.raldevex_color_error;
                                } else {
                                    relationsDetailsEditor.BackgroundColor = raldevex_settings.activity_entry_bgcolor;
                                }

                                // update frame
                                update_activity_frameList();

                                // update activitylist adjusting height
                                raldevex_common.adjust_listview_height(goalActivitiesFrame.listView, context.Count_goalActivities, raldevex_settings.goalactivityframe_listview_minCount);
                            }
                        }
                    }
                }
            } catch (Exception) { }
        }
    }
}
