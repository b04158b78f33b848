// Stand-in for the phone: it points the app's settings at this machine, hosts App on the phone
// platform, sends appearing and disappearing as the visible page changes, answers alerts and action
// sheets, and shows the visible page on a text screen that takes taps and typing as commands. It goes
// offline and online on command.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CaltaVan.Phone
{
    public class Phone
    {
        // An alert or action sheet waiting for the user; answered with one of its buttons.
        class Dialog
        {
            public string Text;
            public List<string> Buttons = new List<string>();
            public Action<string> Answer;
        }

        readonly MainThread main = new MainThread();
        readonly Queue<Dialog> dialogs = new Queue<Dialog>();
        readonly List<object> numbered = new List<object>();
        Page visiblePage;

        /// <summary>
        /// Points the app at the portal, sets up the platform, creates App and starts it.
        /// </summary>
        public Phone(string portalUrl)
        {
            raldevex_settings.portal_url = portalUrl;
            raldevex_datetime.ntp_timeservers = new[] { "127.0.0.1" };
            PhonePlatform platform = new PhonePlatform(main);
            Device.PlatformServices = platform;
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(platform);

            main.Invoke(() =>
            {
                MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) => dialogs.Enqueue(new Dialog
                {
                    Text = alert.Title + Environment.NewLine + alert.Message,
                    Buttons = new[] { alert.Accept, alert.Cancel }.Where(button => button != null).ToList(),
                    Answer = button => alert.SetResult(button == alert.Accept),
                }));
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, sheet) => dialogs.Enqueue(new Dialog
                {
                    Text = sheet.Title,
                    Buttons = new[] { sheet.Destruction }.Concat(sheet.Buttons).Concat(new[] { sheet.Cancel }).Where(button => button != null).ToList(),
                    Answer = button => sheet.SetResult(button),
                }));
                new App();
                return 0;
            });
            main.AfterWork = CheckVisiblePage;
            main.Invoke(() =>
            {
                CheckVisiblePage();
                Application.Current.SendStart();
                return 0;
            });
            WaitUntilSettled();
        }

        public MainThread MainThread => main;

        /// <summary>The text screen as it stands, once the app's work has settled.</summary>
        public string Screen => main.Invoke(Render);

        /// <summary>
        /// Runs one line as the user types it: the answer to a waiting alert (its button, or the
        /// button's number), else a command. Returns the screen after it.
        /// </summary>
        public string Do(string line)
        {
            string result = main.Invoke(() => dialogs.Count > 0 ? AnswerDialog(line.Trim()) : Execute(line.Trim()));
            WaitUntilSettled();
            return (result == null ? string.Empty : result + Environment.NewLine) + Screen;
        }

        // Settled: no work queued, and no tap's handler still running unless it waits for the user.
        void WaitUntilSettled()
        {
            DateTime deadline = DateTime.Now.AddMinutes(2);
            int quiet = 0;
            while (quiet < 3 && DateTime.Now < deadline)
            {
                Thread.Sleep(20);
                bool settled = main.IsIdle && (main.Outstanding == 0 || main.Invoke(() => dialogs.Count) > 0);
                quiet = settled ? quiet + 1 : 0;
            }
        }

        // Like a phone, the page that leaves the screen disappears and the page that comes on it appears.
        void CheckVisiblePage()
        {
            for (int i = 0; i < 10; i++)
            {
                Page page = Application.Current?.MainPage;
                while (page is NavigationPage navigation)
                    page = navigation.CurrentPage;
                if (page == visiblePage)
                    return;
                Page previous = visiblePage;
                visiblePage = page;
                previous?.SendDisappearing();
                if (page == null)
                    continue;
                // The page is on the platform now, as when a renderer takes it: its alerts are shown.
                page.IsPlatformEnabled = true;
                page.SendAppearing();
            }
        }

        string AnswerDialog(string line)
        {
            Dialog dialog = dialogs.Peek();
            string button = int.TryParse(line, out int number) && number >= 1 && number <= dialog.Buttons.Count
                ? dialog.Buttons[number - 1]
                : dialog.Buttons.FirstOrDefault(b => string.Equals(b, line, StringComparison.OrdinalIgnoreCase));
            if (button == null)
                return "(answer with one of the buttons)";
            dialogs.Dequeue();
            dialog.Answer(button);
            return null;
        }

        string Execute(string line)
        {
            string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            string command = words.Length > 0 ? words[0].ToLowerInvariant() : string.Empty;
            switch (command)
            {
                case "":
                    return null;
                case "back":
                    // The value SendBackButtonPressed returns is ignored, so a back press that no
                    // page handles does nothing here, whereas on Android an unhandled back press
                    // goes on to the activity's own default back handling.
                    Application.Current.MainPage.SendBackButtonPressed();
                    return null;
                case "sleep":
                    Application.Current.SendSleep();
                    return null;
                case "resume":
                    Application.Current.SendResume();
                    return null;
                case "offline":
                case "online":
                    Xamarin.Essentials.Connectivity.SetOnline(command == "online");
                    return null;
            }

            object target = words.Length > 1 && int.TryParse(words[1], out int number) && number >= 1 && number <= numbered.Count ? numbered[number - 1] : null;
            string text = words.Length > 2 ? words[2] : string.Empty;
            if (target == null)
                return "(commands: tap N, type N text, pick N item, date N yyyy-MM-dd, action N name, back, sleep, resume, offline, online, quit)";

            switch (command)
            {
                case "tap":
                    return Tap(target);
                case "type" when target is InputView input:
                    // Completed is raised after every typed line here, unlike a real Entry, which
                    // raises it only when the user finishes with the return key.
                    input.Text = text;
                    (input as Entry)?.SendCompleted();
                    (input as Editor)?.SendCompleted();
                    return null;
                case "pick" when target is Picker picker:
                    // The item itself, else the one item that begins with the text.
                    string[] begun = picker.Items.Where(item => item.StartsWith(text, StringComparison.OrdinalIgnoreCase)).ToArray();
                    int index = picker.Items.IndexOf(picker.Items.FirstOrDefault(item => string.Equals(item, text, StringComparison.OrdinalIgnoreCase))
                        ?? (begun.Length == 1 ? begun[0] : null));
                    if (index < 0)
                        return "(no such item: " + string.Join(" | ", picker.Items) + ")";
                    picker.SelectedIndex = index;
                    return null;
                case "date" when target is DatePicker datePicker:
                    if (!DateTime.TryParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
                        return "(a date is written yyyy-MM-dd)";
                    datePicker.Date = date;
                    return null;
                case "action" when target is Row row:
                    MenuItem action = row.Cell.ContextActions.FirstOrDefault(item => string.Equals(item.Text, text, StringComparison.OrdinalIgnoreCase));
                    if (action == null)
                        return "(no such action)";
                    ((IMenuItemController)action).Activate();
                    return null;
            }
            return "(" + command + " does not apply to element " + words[1] + ")";
        }

        string Tap(object target)
        {
            switch (target)
            {
                case ToolbarItem item:
                    ((IMenuItemController)item).Activate();
                    return null;
                case Button button:
                    if (!button.IsEnabled)
                        return "(the button is disabled)";
                    button.SendClicked();
                    return null;
                case Switch toggle:
                    toggle.IsToggled = !toggle.IsToggled;
                    return null;
                case Row row:
                    row.List.NotifyRowTapped(row.Index, row.Cell);
                    return null;
                case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                    // One tap here fires every tap recognizer on the view, whatever its
                    // NumberOfTapsRequired, unlike the platforms, which fire a recognizer only
                    // after its required number of taps.
                    foreach (TapGestureRecognizer tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                        tap.SendTapped(view);
                    return null;
            }
            return "(nothing happens)";
        }

        // One row of a list: its cell, made from the list's template as the platform makes it.
        class Row
        {
            public ListView List;
            public int Index;
            public Cell Cell;
        }

        string Render()
        {
            StringBuilder screen = new StringBuilder();
            numbered.Clear();
            void Line(object target, string text, int indent = 0)
            {
                numbered.Add(target);
                screen.AppendLine(numbered.Count.ToString(CultureInfo.InvariantCulture).PadLeft(3) + " " + new string(' ', indent) + text);
            }

            Page page = visiblePage;
            screen.AppendLine("=== " + (string.IsNullOrEmpty(page?.Title) ? page?.GetType().Name : page.Title) + " ===");
            foreach (ToolbarItem item in page?.ToolbarItems ?? Enumerable.Empty<ToolbarItem>())
                Line(item, "[" + item.Text + "]");

            void Walk(Element element, int indent)
            {
                if (element is VisualElement visual && !visual.IsVisible)
                    return;
                bool tappable = element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
                switch (element)
                {
                    case Label label:
                        string text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(span => span.Text)) : label.Text;
                        if (!string.IsNullOrWhiteSpace(text))
                            Line(label, text.Trim() + (tappable ? "  (tap)" : string.Empty), indent);
                        return;
                    case Entry entry:
                        Line(entry, "Entry: " + (string.IsNullOrEmpty(entry.Text) ? "(" + entry.Placeholder + ")" : entry.IsPassword ? new string('*', entry.Text.Length) : "\"" + entry.Text + "\""), indent);
                        return;
                    case Editor editor:
                        Line(editor, "Editor: " + (string.IsNullOrEmpty(editor.Text) ? "(" + editor.Placeholder + ")" : "\"" + editor.Text + "\""), indent);
                        return;
                    case Button button:
                        string face = !string.IsNullOrEmpty(button.Text) ? button.Text : (button.ImageSource as FileImageSource)?.File;
                        Line(button, "<" + face + ">" + (button.IsEnabled ? string.Empty : " (disabled)"), indent);
                        return;
                    case Switch toggle:
                        Line(toggle, "Switch: " + (toggle.IsToggled ? "on" : "off"), indent);
                        return;
                    case Picker picker:
                        Line(picker, "Picker: " + (picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : "(" + picker.Title + ")"), indent);
                        return;
                    case DatePicker datePicker:
                        Line(datePicker, "Date: " + datePicker.Date.ToString(datePicker.Format, CultureInfo.InvariantCulture), indent);
                        return;
                    case Image image:
                        Line(image, "Image: " + System.IO.Path.GetFileName((image.Source as FileImageSource)?.File), indent);
                        return;
                    case ListView list:
                        for (int i = 0; i < list.TemplatedItems.Count; i++)
                        {
                            Cell cell = list.TemplatedItems[i];
                            List<string> labels = new List<string>();
                            CollectLabels((cell as ViewCell)?.View, labels);
                            string actions = cell.ContextActions.Count > 0 ? "  {" + string.Join(", ", cell.ContextActions.Select(item => item.Text)) + "}" : string.Empty;
                            Line(new Row { List = list, Index = i, Cell = cell }, "Row: " + string.Join(" | ", labels) + actions, indent);
                            WalkButtons((cell as ViewCell)?.View, indent + 4);
                        }
                        return;
                }
                foreach (Element child in ((IElementController)element).LogicalChildren)
                    Walk(child, indent);
            }

            void CollectLabels(Element element, List<string> labels)
            {
                if (element is Label label && label.IsVisible && !string.IsNullOrWhiteSpace(label.Text))
                    labels.Add(label.Text.Trim());
                else if (element != null && !(element is Button))
                    foreach (Element child in ((IElementController)element).LogicalChildren)
                        CollectLabels(child, labels);
            }

            void WalkButtons(Element element, int indent)
            {
                if (element is Button)
                    Walk(element, indent);
                else if (element != null)
                    foreach (Element child in ((IElementController)element).LogicalChildren)
                        WalkButtons(child, indent);
            }

            if (page != null)
                Walk(page, 0);
            foreach (Dialog dialog in dialogs.Take(1))
            {
                screen.AppendLine("--- alert ---");
                screen.AppendLine(dialog.Text);
                for (int i = 0; i < dialog.Buttons.Count; i++)
                    screen.AppendLine("  " + (i + 1) + ". " + dialog.Buttons[i]);
            }
            return screen.ToString();
        }
    }
}
