// The Host is the phone's stand-in. This file is the phone itself: it starts the app, runs its
// main thread, shows alerts and takes the user's commands (show, type, tap, pick, toggle, scan,
// answer, back, wait, quit).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ZendaDex.Host
{
    /// <summary>
    /// The phone the app runs on. Start creates and starts the app; Execute runs one command line on
    /// the phone's main thread and returns what it printed. Tests drive the app through this class.
    /// </summary>
    public sealed class Phone : IDisposable
    {
        #region [ State ]

        const string AlertSignal = "Xamarin.SendAlert", ActionSheetSignal = "Xamarin.ShowActionSheet", PromptSignal = "Xamarin.SendPrompt";
        static readonly PropertyInfo s_platformEnabled = typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        static readonly BindablePropertyKey s_isFocusedKey = (BindablePropertyKey)typeof(VisualElement).GetField("IsFocusedPropertyKey", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null);

        readonly StringBuilder _out = new StringBuilder();
        readonly List<object> _alerts = new List<object>();
        List<Page> _shown = new List<Page>();
        readonly HashSet<NavigationPage> _navigations = new HashSet<NavigationPage>();

        public Application App { get; private set; }

        /// <summary>How long the main thread must stay idle before wait returns.</summary>
        public TimeSpan Quiet { get; set; } = TimeSpan.FromMilliseconds(300);

        /// <summary>The longest wait without a number of seconds.</summary>
        public TimeSpan WaitTimeout { get; set; } = TimeSpan.FromSeconds(10);

        /// <summary>Set by the quit command.</summary>
        public bool HasQuit { get; private set; }

        /// <summary>Alerts, action sheets and prompts not answered yet (AlertArguments, ActionSheetArguments, PromptArguments).</summary>
        public IReadOnlyList<object> PendingAlerts => _alerts;

        /// <summary>The screen as it is now.</summary>
        public Screen Screen => Screen.Read(App);

        /// <summary>The page the user sees.</summary>
        public Page CurrentPage => Screen.PageChain(App, out _).LastOrDefault();

        static MainQueue Main => PhonePlatform.Instance.Main;

        #endregion

        #region [ Start and commands ]

        /// <summary>Makes Xamarin.Forms run on this phone, creates the app and starts it; returns what it printed.</summary>
        public string Start(Func<Application> createApp)
        {
            PhonePlatform.Install();
            PhonePlatform.Instance.Reset();
            // A new app starts with no popup of an earlier one open.
            foreach (var popup in Syncfusion.XForms.PopupLayout.SfPopupLayout.OpenPopups.ToList()) popup.IsOpen = false;
            PhonePlatform.Instance.Output = Print;
            Unsubscribe();
            MessagingCenter.Subscribe<Page, AlertArguments>(this, AlertSignal, (p, a) => Arrived(a));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, ActionSheetSignal, (p, a) => Arrived(a));
            MessagingCenter.Subscribe<Page, PromptArguments>(this, PromptSignal, (p, a) => Arrived(a));
            return OnMain(() =>
            {
                App = createApp();
                SyncPages();
                App.SendStart();
            }, TimeSpan.FromSeconds(3));
        }

        /// <summary>Runs one command line and returns what it printed.</summary>
        public string Execute(string commandLine)
        {
            var words = Split(commandLine);
            if (words.Count == 0) return "";
            var command = words[0].ToLowerInvariant();
            var rest = words.Skip(1).ToList();
            var text = string.Join(" ", rest);
            switch (command)
            {
                case "wait":
                    var seconds = rest.Count > 0 && double.TryParse(rest[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var s) ? TimeSpan.FromSeconds(s) : WaitTimeout;
                    return OnMain(() => { if (!Pump(Quiet, seconds, TimeSpan.FromSeconds(3))) Print($"still busy after {seconds.TotalSeconds:0.#} s"); }, TimeSpan.Zero);
                case "quit": HasQuit = true; return "";
                case "show": return OnMain(Show, TimeSpan.Zero);
            }
            return OnMain(() =>
            {
                switch (command)
                {
                    case "type": TypeInto(rest); break;
                    case "tap": Tap(rest); break;
                    case "hold": Hold(rest); break;
                    case "pick": Pick(rest); break;
                    case "toggle": Toggle(text); break;
                    case "scan": Scan(text); break;
                    case "answer": Answer(text); break;
                    case "back": Back(); break;
                    case "help": Print("commands: show | type <field> <text> | tap <target> [index] | hold <row> [index] | pick <picker> <item> | toggle <switch> | scan <code> | answer [text] | back | wait [seconds] | quit"); break;
                    default: Print("unknown command: " + command); break;
                }
            }, TimeSpan.FromSeconds(3));
        }

        /// <summary>Stops the app's timers and stops taking its alerts.</summary>
        public void Dispose()
        {
            Unsubscribe();
            PhonePlatform.Instance.StopTimers();
            PhonePlatform.Instance.Output = Console.WriteLine;
        }

        void Unsubscribe()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, AlertSignal);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, ActionSheetSignal);
            MessagingCenter.Unsubscribe<Page, PromptArguments>(this, PromptSignal);
        }

        /// <summary>Words of a command line; double quotes keep spaces inside one word.</summary>
        static List<string> Split(string line)
        {
            var words = new List<string>();
            var word = new StringBuilder();
            bool quoted = false, any = false;
            foreach (var c in line ?? "")
            {
                if (c == '"') { quoted = !quoted; any = true; }
                else if (char.IsWhiteSpace(c) && !quoted) { if (any) words.Add(word.ToString()); word.Clear(); any = false; }
                else { word.Append(c); any = true; }
            }
            if (any) words.Add(word.ToString());
            return words;
        }

        void Print(string line)
        {
            lock (_out) _out.Append(line).Append('\n');
        }

        #endregion

        #region [ Main thread ]

        /// <summary>
        /// Runs the action as the phone's main thread (this thread, with the main queue as its
        /// SynchronizationContext), then pumps the queue for up to settle; returns what was printed.
        /// </summary>
        string OnMain(Action action, TimeSpan settle)
        {
            lock (_out) _out.Clear();
            var saved = SynchronizationContext.Current;
            Main.Thread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(Main);
            try
            {
                Run(action);
                SyncPages();
                if (settle > TimeSpan.Zero) Pump(TimeSpan.FromMilliseconds(100), settle, TimeSpan.FromMilliseconds(500));
            }
            finally { SynchronizationContext.SetSynchronizationContext(saved); }
            lock (_out) return _out.ToString();
        }

        void Run(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Print($"[error] {e.GetType().Name}: {e.Message}");
            }
        }

        /// <summary>
        /// Runs queued work until the main thread has been idle for quiet, or until timeout; false if
        /// it timed out. Busy means: HTTP requests in flight, a timer due for its first tick, or
        /// async handlers still running, unless they wait on an alert or have been idle for grace.
        /// </summary>
        bool Pump(TimeSpan quiet, TimeSpan timeout, TimeSpan grace)
        {
            var deadline = DateTime.UtcNow + timeout;
            var last = DateTime.UtcNow;
            while (true)
            {
                while (Main.TryTake(out var work))
                {
                    Run(work.Work);
                    SyncPages();
                    if (!work.Timer) last = DateTime.UtcNow;
                }
                var now = DateTime.UtcNow;
                var idle = now - (PhonePlatform.HttpLastActivity > last ? PhonePlatform.HttpLastActivity : last);
                bool busy = PhonePlatform.HttpInFlight > 0 || PhonePlatform.Instance.TimerDueBefore(deadline)
                    || Main.Operations > 0 && _alerts.Count == 0 && idle < grace;
                if (idle >= quiet && !busy) return true;
                if (now >= deadline) return false;
                Main.WaitForWork(TimeSpan.FromMilliseconds(20));
            }
        }

        /// <summary>
        /// Does what a renderer would: marks the app's pages as shown (so their alerts go out) and
        /// sends Disappearing and Appearing as the page on top changes.
        /// </summary>
        void SyncPages()
        {
            for (int round = 0; round < 5 && App != null; round++)
            {
                var roots = new List<Page> { App.MainPage };
                roots.AddRange(App.MainPage?.Navigation.ModalStack ?? new List<Page>());
                foreach (var root in roots) EnablePages(root);
                var chain = Screen.PageChain(App, out var modal);
                if (!modal && App.MainPage is FlyoutPage fp && fp.Flyout != null) chain.Insert(1, fp.Flyout);
                foreach (var nav in chain.OfType<NavigationPage>().Where(_navigations.Add)) Watch(nav);
                if (chain.SequenceEqual(_shown)) return;
                var gone = _shown.Where(p => !chain.Contains(p)).Reverse().ToList();
                var come = chain.Where(p => !_shown.Contains(p)).ToList();
                _shown = chain;
                foreach (var p in gone) Run(p.SendDisappearing);
                foreach (var p in come) Run(p.SendAppearing);
            }
        }

        /// <summary>
        /// As a renderer does, a page that the navigation page pops gets Disappearing during the
        /// pop: by back or PopAsync while it still stands on the stack, by PopToRootAsync as the
        /// shown page leaves. SyncPages sends it no second one.
        /// </summary>
        void Watch(NavigationPage nav)
        {
            var controller = (INavigationPageController)nav;
            controller.PopRequested += (s, e) => Run(e.Page.SendDisappearing);
            controller.PopToRootRequested += (s, e) =>
            {
                var top = _shown.SkipWhile(p => p != nav).Skip(1).FirstOrDefault();
                if (top != null && top != nav.RootPage) Run(top.SendDisappearing);
            };
        }

        static void EnablePages(Page page)
        {
            if (page == null) return;
            if (!page.IsPlatformEnabled) s_platformEnabled.SetValue(page, true);
            foreach (var child in ((IElementController)page).LogicalChildren.OfType<Page>()) EnablePages(child);
        }

        #endregion

        #region [ Alerts ]

        static string Choices(string accept, string cancel) => string.Join("/", new[] { accept, cancel }.Where(c => c != null));

        void Arrived(object alert)
        {
            if (!Main.IsMainThread) { Main.Enqueue(() => Arrived(alert)); return; }
            _alerts.Add(alert);
            Print(AlertLine(alert));
        }

        static string AlertLine(object alert)
        {
            switch (alert)
            {
                case AlertArguments a: return $"[alert] {a.Title}: {a.Message} [{Choices(a.Accept, a.Cancel)}]";
                case ActionSheetArguments s: return $"[action sheet] {s.Title}: {string.Join(" | ", s.Buttons.Concat(new[] { s.Destruction, s.Cancel }).Where(b => b != null))}";
                case PromptArguments p: return $"[prompt] {p.Title}: {p.Message} [{Choices(p.Accept, p.Cancel)}]";
                default: return alert.ToString();
            }
        }

        /// <summary>
        /// Answers the oldest alert: an alert by its accept or cancel text (nothing = cancel), an
        /// action sheet by a button's text or index (nothing = cancel), a prompt with the text typed
        /// up to its length (nothing = cancel).
        /// </summary>
        void Answer(string text)
        {
            if (_alerts.Count == 0) { Print("no alert to answer"); return; }
            var alert = _alerts[0];
            bool Is(string choice) => choice != null && string.Equals(choice.Trim(), text.Trim(), StringComparison.OrdinalIgnoreCase);
            switch (alert)
            {
                case AlertArguments a:
                    if (text != "" && a.Accept != null && !Is(a.Accept) && !Is(a.Cancel)) { Print($"answer one of: {Choices(a.Accept, a.Cancel)}"); return; }
                    _alerts.RemoveAt(0);
                    a.SetResult(a.Accept != null && Is(a.Accept));
                    break;
                case ActionSheetArguments s:
                    var buttons = s.Buttons.Where(b => b != null).ToList();
                    string choice = text == "" ? s.Cancel
                        : buttons.Concat(new[] { s.Destruction, s.Cancel }).FirstOrDefault(Is)
                        ?? (int.TryParse(text, out var i) && i >= 0 && i < buttons.Count ? buttons[i] : null);
                    if (choice == null && text != "") { Print("answer one of: " + string.Join(" | ", buttons.Concat(new[] { s.Destruction, s.Cancel }).Where(b => b != null))); return; }
                    _alerts.RemoveAt(0);
                    s.SetResult(choice);
                    break;
                case PromptArguments p:
                    _alerts.RemoveAt(0);
                    // The prompt's entry takes no more than its MaxLength characters (-1: any).
                    p.SetResult(text == "" ? null : p.MaxLength >= 0 && text.Length > p.MaxLength ? text.Substring(0, p.MaxLength) : text);
                    break;
            }
            Print("answered " + AlertLine(alert));
        }

        #endregion

        #region [ Commands ]

        void Show()
        {
            var screen = Screen;
            foreach (var line in screen.Render().TrimEnd('\n').Split('\n')) Print(line);
            foreach (var a in _alerts) Print("pending " + AlertLine(a));
        }

        static string Norm(string s) => (s ?? "").Trim().TrimEnd(':', '*').Trim().ToLowerInvariant();

        /// <summary>The first item of the kinds whose key is the target: exact matches first, on the screen before the menu, then keys that contain it.</summary>
        static Item Find(Screen screen, string target, Func<Item, bool> kind)
        {
            var t = Norm(target);
            var all = screen.Items.Concat(screen.Menu).Where(kind).ToList();
            return all.FirstOrDefault(i => i.Keys.Any(k => Norm(k) == t))
                ?? (t == "" ? null : all.FirstOrDefault(i => i.Keys.Any(k => Norm(k).Contains(t))));
        }

        /// <summary>Splits words into a field and the rest: the longest leading words that exactly name an item, else the first word.</summary>
        static (Item Item, string Remainder) FindField(Screen screen, List<string> words, Func<Item, bool> kind)
        {
            var all = screen.Items.Concat(screen.Menu).Where(kind).ToList();
            for (int n = words.Count; n >= 1; n--)
            {
                var name = Norm(string.Join(" ", words.Take(n)));
                var item = all.FirstOrDefault(i => i.Keys.Any(k => Norm(k) == name));
                if (item != null) return (item, string.Join(" ", words.Skip(n)));
            }
            return words.Count == 0 ? (null, "") : (Find(screen, words[0], kind), string.Join(" ", words.Skip(1)));
        }

        /// <summary>type field text: sets an entry's text as the user would, then it loses focus and completes.</summary>
        void TypeInto(List<string> words)
        {
            var screen = Screen;
            var (item, text) = FindField(screen, words, i => i.Kind == "entry" || i.Kind == "date");
            if (item == null) { Print("no such field: " + (words.FirstOrDefault() ?? "")); return; }
            var e = item.Target;
            var ve = e as VisualElement;
            if (ve != null && !ve.IsEnabled) { Print("disabled: " + item.Line); return; }
            Print($"typing into {Strip(item.Line)}");
            SetFocus(ve, true);
            switch (e)
            {
                case InputView input: input.Text = text; break;
                case EntryCell cell: cell.Text = text; break;
                case Stepper st: st.Value = double.Parse(text, CultureInfo.InvariantCulture); break;
                case Slider sl: sl.Value = double.Parse(text, CultureInfo.InvariantCulture); break;
                case DatePicker dp: dp.Date = DateTime.Parse(text, CultureInfo.InvariantCulture); break;
                case TimePicker tp: tp.Time = TimeSpan.Parse(text, CultureInfo.InvariantCulture); break;
                default:
                    var p = e.GetType().GetProperty("Text") ?? e.GetType().GetProperty("Value");
                    p.SetValue(e, ConvertTo(text, p.PropertyType));
                    break;
            }
            SetFocus(ve, false);
            switch (e)
            {
                case Entry en: en.SendCompleted(); break;
                case Editor ed: ed.SendCompleted(); break;
                case SearchBar sb: ((ISearchBarController)sb).OnSearchButtonPressed(); break;
                case EntryCell cell: ((IEntryCellController)cell).SendCompleted(); break;
                default:
                    if (e.GetType().GetMethod("SendCompleted", Type.EmptyTypes) is MethodInfo send) send.Invoke(e, null);
                    else Raise(e, "Completed");
                    break;
            }
        }

        static string Strip(string line) => line.Contains(" = ") ? line.Substring(0, line.IndexOf(" = ")) : line;

        static object ConvertTo(string text, Type type)
        {
            var t = Nullable.GetUnderlyingType(type) ?? type;
            if (text == "" && t != type) return null;
            return t == typeof(string) ? text : t.IsEnum ? Enum.Parse(t, text, true) : Convert.ChangeType(text, t, CultureInfo.InvariantCulture);
        }

        static void SetFocus(VisualElement ve, bool focused)
        {
            if (ve != null && ve.IsFocused != focused) ((IElementController)ve).SetValueFromRenderer(s_isFocusedKey, focused);
        }

        /// <summary>Raises an event of the app's or a stand-in's view through its backing delegate.</summary>
        static bool Raise(object target, string eventName)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
                if (t.GetField(eventName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)?.GetValue(target) is Delegate d)
                {
                    var argsType = d.Method.GetParameters().ElementAtOrDefault(1)?.ParameterType ?? typeof(EventArgs);
                    d.DynamicInvoke(target, argsType == typeof(EventArgs) ? EventArgs.Empty : Activator.CreateInstance(argsType));
                    return true;
                }
            return false;
        }

        /// <summary>
        /// tap target [index]: a button, toolbar item, tab, list row (by text, or list and index, or
        /// "row index"), menu entry, a signature pad (draws a stroke), or anything with a tap
        /// gesture (or inside something with one).
        /// </summary>
        void Tap(List<string> words)
        {
            var screen = Screen;
            Item item = null;
            if (words.Count >= 2 && int.TryParse(words[words.Count - 1], out var index))
            {
                var target = string.Join(" ", words.Take(words.Count - 1));
                var rows = screen.Items.Concat(screen.Menu).Where(i => i.Kind == "row" && i.Index == index).ToList();
                if (Norm(target) == "row") item = rows.FirstOrDefault();
                else
                {
                    var list = Find(screen, target, i => i.Kind == "list");
                    item = list != null ? rows.FirstOrDefault(r => r.Owner == list.Target)
                        : Find(screen, target, i => i.Row != null && i.Row.Index == index);
                }
                if (item == null) { Print($"no such row: {target} {index}"); return; }
            }
            else
            {
                var target = string.Join(" ", words);
                item = Find(screen, target, i => i.Kind == "button" || i.Kind == "toolbar" || i.Kind == "tab" || i.Kind == "row")
                    ?? Find(screen, target, i => i.Kind != "list");
                if (item == null) { Print("nothing to tap: " + target); return; }
            }
            if (item.Target is VisualElement ve && !ve.IsEnabled || item.Target is MenuItem mi && !mi.IsEnabled) { Print("disabled: " + item.Line); return; }
            Print("tapping " + Strip(item.Line));
            switch (item.Kind)
            {
                case "button": Click(item.Target); break;
                case "toolbar": ((IMenuItemController)item.Target).Activate(); break;
                case "tab": SelectTab(item); break;
                case "row": TapRow(item, screen); break;
                case "switch": Flip(item.Target); break;
                case "pad": Sign(item.Target); break;
                case "entry":
                case "picker":
                case "date": SetFocus(item.Target as VisualElement, true); break;
                default:
                    if (!TapGesture(item.Target as Element)) Print("(nothing happens)");
                    break;
            }
        }

        /// <summary>hold row [index]: a long press on a row (by text, or list and index) of a list with LongPress(index).</summary>
        void Hold(List<string> words)
        {
            var screen = Screen;
            var row = int.TryParse(words.LastOrDefault(), out var index)
                ? screen.Items.Where(i => i.Kind == "row" && i.Index == index).FirstOrDefault(r => words.Count == 1 || Norm(string.Join(" ", words.Take(words.Count - 1))) == "row" || r.Owner == Find(screen, string.Join(" ", words.Take(words.Count - 1)), i => i.Kind == "list")?.Target)
                : Find(screen, string.Join(" ", words), i => i.Kind == "row");
            var press = row?.Owner.GetType().GetMethod("LongPress", new[] { typeof(int) });
            if (press == null) { Print("nothing to hold: " + string.Join(" ", words)); return; }
            Print("holding " + Strip(row.Line));
            press.Invoke(row.Owner, new object[] { row.Index });
        }

        static void Click(object target)
        {
            if (target.GetType().GetMethod("SendClicked", Type.EmptyTypes) is MethodInfo send) { send.Invoke(target, null); return; }
            Raise(target, "Clicked");
            var command = target.GetType().GetProperty("Command")?.GetValue(target) as System.Windows.Input.ICommand;
            var parameter = target.GetType().GetProperty("CommandParameter")?.GetValue(target);
            if (command?.CanExecute(parameter) == true) command.Execute(parameter);
        }

        /// <summary>A finger's stroke across a signature pad.</summary>
        static void Sign(object pad)
        {
            var points = new[] { new Point(10, 30), new Point(40, 10), new Point(70, 40), new Point(100, 20) };
            pad.GetType().GetMethod("Draw", new[] { typeof(Point[]) }).Invoke(pad, new object[] { points });
        }

        /// <summary>Sends a tap to the nearest element, from this one up, that has a tap gesture.</summary>
        static bool TapGesture(Element e)
        {
            for (; e != null && !(e is Page); e = e.Parent)
                if (e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList() is var taps && taps.Count > 0)
                {
                    foreach (var t in taps) t.SendTapped(v);
                    return true;
                }
            return false;
        }

        static void SelectTab(Item tab)
        {
            if (tab.Owner is TabbedPage tp) tp.CurrentPage = (Page)tab.Target;
            else tab.Owner.GetType().GetProperty("SelectedIndex")?.SetValue(tab.Owner, tab.Index);
        }

        /// <summary>Taps a row as a finger would: a ListView row goes through its tap, a CollectionView's is selected and its tap gesture fires, a stand-in's Tap(index) is called.</summary>
        void TapRow(Item row, Screen screen)
        {
            if (screen.Menu.Contains(row) && App.MainPage is FlyoutPage fp)
                try { fp.IsPresented = true; } catch (InvalidOperationException) { }
            switch (row.Owner)
            {
                case ListView lv:
                    if (row.Group >= 0) lv.NotifyRowTapped(row.Group, row.InGroup, (Cell)row.Target);
                    else lv.NotifyRowTapped(row.Index, (Cell)row.Target);
                    break;
                case SelectableItemsView sv:
                    if (sv.SelectionMode != SelectionMode.None) sv.SelectedItem = row.Data;
                    TapGesture(row.Target as Element);
                    break;
                case ItemsView iv:
                    TapGesture(row.Target as Element);
                    break;
                default:
                    var owner = row.Owner;
                    if (owner.GetType().GetMethod("Tap", new[] { typeof(int) }) is MethodInfo tap) tap.Invoke(owner, new object[] { row.Index });
                    else if (owner.GetType().GetProperty("SelectedItem") is PropertyInfo sel && sel.CanWrite) sel.SetValue(owner, row.Data);
                    else owner.GetType().GetProperty("SelectedIndex")?.SetValue(owner, row.Index);
                    break;
            }
        }

        /// <summary>pick picker item: chooses an item of a picker (by text or index), a date, or a row of a list or combo box.</summary>
        void Pick(List<string> words)
        {
            var screen = Screen;
            var (item, choice) = FindField(screen, words, i => i.Kind == "picker" || i.Kind == "date" || i.Kind == "list");
            if (item == null) { Print("no such picker: " + (words.FirstOrDefault() ?? "")); return; }
            Print($"picking {choice} in {Strip(item.Line)}");
            switch (item.Target)
            {
                case Picker p:
                    var i = IndexOf(p.Items.ToList(), choice);
                    if (i < 0) { Print($"no such item: {choice} (items: {string.Join(" | ", p.Items)})"); return; }
                    p.SelectedIndex = i;
                    break;
                case DatePicker dp: dp.Date = DateTime.Parse(choice, CultureInfo.InvariantCulture); break;
                case TimePicker tp: tp.Time = TimeSpan.Parse(choice, CultureInfo.InvariantCulture); break;
                default:
                    var rows = screen.Items.Where(r => r.Kind == "row" && r.Owner == item.Target).ToList();
                    var r = IndexOf(rows.Select(x => x.Text).ToList(), choice);
                    if (r < 0) { Print($"no such item: {choice}"); return; }
                    TapRow(rows[r], screen);
                    break;
            }
        }

        static int IndexOf(List<string> items, string choice)
        {
            var c = Norm(choice);
            var i = items.FindIndex(x => Norm(x) == c);
            if (i < 0 && c != "") i = items.FindIndex(x => Norm(x).Contains(c));
            if (i < 0 && int.TryParse(choice, out var n) && n >= 0 && n < items.Count) i = n;
            return i;
        }

        /// <summary>toggle switch: flips a switch, check box, switch cell or a stand-in's IsChecked/IsOn.</summary>
        void Toggle(string target)
        {
            var item = Find(Screen, target, i => i.Kind == "switch");
            if (item == null) { Print("no such switch: " + target); return; }
            if (item.Target is VisualElement ve && !ve.IsEnabled) { Print("disabled: " + item.Line); return; }
            Flip(item.Target);
            Print("toggled " + Screen.Items.Concat(Screen.Menu).FirstOrDefault(i => i.Target == item.Target)?.Line);
        }

        static void Flip(object target)
        {
            switch (target)
            {
                case Switch s: s.IsToggled = !s.IsToggled; break;
                case CheckBox c: c.IsChecked = !c.IsChecked; break;
                case SwitchCell sc: sc.On = !sc.On; break;
                default:
                    var p = target.GetType().GetProperty("IsChecked") ?? target.GetType().GetProperty("IsOn") ?? target.GetType().GetProperty("IsToggled");
                    p.SetValue(target, !(p.GetValue(target) as bool? == true));
                    break;
            }
        }

        /// <summary>scan code: hands a barcode to the scanner on screen (the page or a view with Scan(string)); \n in the code is a line break.</summary>
        void Scan(string code)
        {
            var page = CurrentPage;
            object scanner = page?.GetType().GetMethod("Scan", new[] { typeof(string) }) != null ? page
                : Screen.Items.FirstOrDefault(i => i.Kind == "scanner")?.Target;
            if (scanner == null) { Print("no scanner on screen"); return; }
            Print($"scanning {code}");
            scanner.GetType().GetMethod("Scan", new[] { typeof(string) }).Invoke(scanner, new object[] { code.Replace("\\n", "\n") });
        }

        /// <summary>back: the phone's back button; the top page may handle it, else its stack pops. On the root it does nothing.</summary>
        void Back()
        {
            Print("back");
            var popups = Syncfusion.XForms.PopupLayout.SfPopupLayout.OpenPopups;
            if (popups.Count > 0)
            {
                // The back key closes an open popup first.
                popups[popups.Count - 1].Dismiss();
                return;
            }
            var modals = App.MainPage?.Navigation.ModalStack;
            if (modals != null && modals.Count > 0)
            {
                var top = modals[modals.Count - 1];
                if (!top.SendBackButtonPressed()) top.Navigation.PopModalAsync();
            }
            else if (App.MainPage == null || !App.MainPage.SendBackButtonPressed())
                Print("at the root: nothing to go back to");
        }

        #endregion
    }
}
