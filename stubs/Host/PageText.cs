// The Host is the phone's stand-in. This file reads the screen as the user sees it: the page on
// top and, in order, what it shows, as text lines and as the items that commands act on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ZendaDex.Host
{
    /// <summary>One thing on the screen that a command can read or act on.</summary>
    public sealed class Item
    {
        /// <summary>label, entry, button, switch, picker, date, list, row, toolbar, tab, web, pdf, image, scanner or pad.</summary>
        public string Kind;
        /// <summary>The element, toolbar item, cell or page it is.</summary>
        public object Target;
        /// <summary>The list of a row; the tabbed page or tab view of a tab.</summary>
        public object Owner;
        /// <summary>The list row an element lies in, if any.</summary>
        public Item Row;
        /// <summary>Row or tab index; a grouped ListView row's group and place in it.</summary>
        public int Index = -1, Group = -1, InGroup = -1;
        /// <summary>A row's item.</summary>
        public object Data;
        /// <summary>A label's or row's text, an entry's value.</summary>
        public string Text;
        public string Line;
        public int Depth;
        /// <summary>What commands may call it by: name, text, placeholder, the label before it.</summary>
        public List<string> Keys = new List<string>();

        public override string ToString() => Line;
    }

    /// <summary>The screen: the chain of pages down to the one on top, its items and the flyout menu.</summary>
    public sealed class Screen
    {
        #region [ Reading ]

        public List<Page> Chain { get; private set; }
        public Page Page => Chain.LastOrDefault();
        public bool Modal { get; private set; }
        public List<Item> Items { get; } = new List<Item>();
        public List<Item> Menu { get; } = new List<Item>();

        /// <summary>
        /// The pages from the top modal page (or MainPage) down through flyout details, navigation
        /// stacks and tabs to the page the user sees.
        /// </summary>
        public static List<Page> PageChain(Application app, out bool modal)
        {
            var chain = new List<Page>();
            var modals = app?.MainPage?.Navigation.ModalStack;
            modal = modals != null && modals.Count > 0;
            var page = modal ? modals[modals.Count - 1] : app?.MainPage;
            while (page != null && !chain.Contains(page))
            {
                chain.Add(page);
                page = page is FlyoutPage f ? f.Detail : (page as IPageContainer<Page>)?.CurrentPage;
            }
            return chain;
        }

        public static Screen Read(Application app)
        {
            var s = new Screen { Chain = PageChain(app, out var modal), Modal = modal };
            if (s.Page == null) return s;
            var r = new Reader(s.Items);
            foreach (var p in s.Chain) r.LearnNames(p);
            // An open popup lies over the page, so its items come first.
            foreach (var popup in Syncfusion.XForms.PopupLayout.SfPopupLayout.OpenPopups)
            {
                r.Add("popup", popup, $"[Popup {popup.PopupView.HeaderTitle}]", 1);
                r.Walk(popup.PopupView, 2);
            }
            foreach (var p in s.Chain)
                foreach (var t in p.ToolbarItems)
                    r.Add("toolbar", t, $"[Toolbar {t.Text}]{Disabled(t.IsEnabled)}", 1, t.Text);
            foreach (var tp in s.Chain.OfType<TabbedPage>())
                for (int i = 0; i < tp.Children.Count; i++)
                {
                    var tab = r.Add("tab", tp.Children[i], $"[Tab {tp.Children[i].Title}]{Mark(tp.CurrentPage == tp.Children[i])}", 1, tp.Children[i].Title);
                    tab.Owner = tp;
                    tab.Index = i;
                }
            if (s.Chain.OfType<NavigationPage>().Any() && NavigationPage.GetTitleView(s.Page) is View titleView)
                r.Walk(titleView, 1);
            r.Walk(s.Page, 1);
            // The flyout menu is read whenever the main page is a FlyoutPage, whatever its
            // IsPresented, while a device shows the menu only once it is opened. Under a modal
            // page the menu is left out.
            if (!modal && app.MainPage is FlyoutPage fp && fp.Flyout != null)
                new Reader(s.Menu).Walk(fp.Flyout, 1);
            return s;
        }

        /// <summary>The page's type and title, then a line for each item, then the menu.</summary>
        public string Render()
        {
            var sb = new StringBuilder();
            if (Page == null) return "(no page)\n";
            sb.Append(Modal ? "modal page " : "page ").Append(Page.GetType().Name);
            if (!string.IsNullOrEmpty(Page.Title)) sb.Append(" \"").Append(Page.Title).Append('"');
            sb.Append('\n');
            foreach (var i in Items) sb.Append(' ', 2 * i.Depth).Append(i.Line).Append('\n');
            if (Menu.Count > 0) sb.Append("menu:\n");
            foreach (var i in Menu) sb.Append(' ', 2 * i.Depth).Append(i.Line).Append('\n');
            return sb.ToString();
        }

        #endregion

        #region [ Text of values ]

        internal static string Disabled(bool enabled) => enabled ? "" : " (disabled)";
        internal static string Mark(bool selected) => selected ? " *" : "";
        internal static string OnOff(bool on) => on ? "on" : "off";

        internal static string Format(object value)
        {
            switch (value)
            {
                case null: return "";
                case DateTime d: return d.TimeOfDay == TimeSpan.Zero ? d.ToString("yyyy-MM-dd") : d.ToString("yyyy-MM-dd HH:mm");
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return value.ToString();
            }
        }

        /// <summary>An item's text: itself if simple, its own ToString, or its first few property values.</summary>
        internal static string ItemText(object item)
        {
            if (item == null) return "";
            var t = item.GetType();
            if (t.IsPrimitive || item is string || item is decimal || item is DateTime || item is Enum) return Format(item);
            if (t.GetMethod("ToString", Type.EmptyTypes).DeclaringType != typeof(object)) return item.ToString();
            var values = t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetIndexParameters().Length == 0 && IsSimple(p.PropertyType))
                .Select(p => Format(p.GetValue(item))).Where(v => v != "").Take(4);
            return string.Join(" | ", values);
        }

        static bool IsSimple(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            return t.IsPrimitive || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime) || t.IsEnum;
        }

        /// <summary>The value at a dotted property path of an item.</summary>
        internal static object PathValue(object item, string path)
        {
            foreach (var part in (path ?? "").Split('.'))
            {
                if (item == null || part == "") return item;
                item = item is IDictionary d ? d[part] : item.GetType().GetProperty(part)?.GetValue(item);
            }
            return item;
        }

        static string LabelText(Label l) => l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(s => s.Text)) : l.Text;

        static string SourceText(ImageSource s)
        {
            switch (s)
            {
                case null: return "(none)";
                case FileImageSource f: return f.File;
                case UriImageSource u: return u.Uri?.ToString();
                case FontImageSource g: return "glyph " + g.Glyph;
                default: return "(" + s.GetType().Name.Replace("ImageSource", "").ToLowerInvariant() + ")";
            }
        }

        static string WebText(WebViewSource s)
        {
            switch (s)
            {
                case UrlWebViewSource u: return u.Url;
                case HtmlWebViewSource _: return "html";
                default: return "";
            }
        }

        /// <summary>
        /// An HTML page's text as a web view shows it: tags dropped, a line per table row,
        /// paragraph or break, a row's cells joined by |. A form's text is left to its fields.
        /// </summary>
        internal static IEnumerable<string> HtmlLines(string html)
        {
            // Script and style blocks are dropped without running. So text a script would write,
            // or a style would hide or add, differs from what a web view shows.
            var text = Regex.Replace(html ?? "", @"<(head|script|style|form)\b.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(Regex.Replace(text, @"\s+", " "), @"</?(br|tr|p|div|li|h\d|table)\b[^>]*>", "\n", RegexOptions.IgnoreCase);
            text = WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(text, @"</t[dh]>", " | ", RegexOptions.IgnoreCase), "<[^>]*>", "")).Replace('\u00a0', ' ');
            return text.Split('\n').Select(l => l.Trim().TrimEnd('|').Trim()).Where(l => l != "");
        }

        /// <summary>A PDF's text lines: the strings its Tj operators show, a new line at each line move.</summary>
        internal static IEnumerable<string> PdfLines(Stream stream)
        {
            // A stream that cannot seek yields no lines at all. Otherwise the stream's position is
            // put back after copying, so the viewer's own reading is not moved.
            if (stream == null || !stream.CanSeek) return Enumerable.Empty<string>();
            var at = stream.Position;
            var buffer = new MemoryStream();
            stream.Position = 0;
            stream.CopyTo(buffer);
            stream.Position = at;
            var lines = new List<string> { "" };
            // Only strings shown with the Tj operator in uncompressed content are found. Text in
            // compressed streams, or drawn with the TJ, ' or " operators, gives no lines, though a
            // PDF viewer shows it. An escape such as \n or an octal code keeps only what follows
            // the backslash, so \n becomes n.
            foreach (Match m in Regex.Matches(Encoding.Latin1.GetString(buffer.ToArray()), @"\(((?:\\.|[^\\)])*)\)\s*Tj|T\*|\bT[dD]\b|\bET\b"))
                if (m.Groups[1].Success) lines[lines.Count - 1] += Regex.Replace(m.Groups[1].Value, @"\\(.)", "$1");
                else lines.Add("");
            return lines.Select(l => l.TrimEnd()).Where(l => l != "");
        }

        #endregion

        /// <summary>Walks elements in reading order and adds an item for each visible thing.</summary>
        internal sealed class Reader
        {
            /// <summary>Views made from item templates, kept per list and item so a row stays the same row.</summary>
            static readonly ConditionalWeakTable<object, Dictionary<object, View>> s_rows = new ConditionalWeakTable<object, Dictionary<object, View>>();
            static readonly FieldInfo s_scopeNames = typeof(NameScope).GetField("_names", BindingFlags.NonPublic | BindingFlags.Instance);
            static readonly Assembly s_forms = typeof(Element).Assembly;

            readonly List<Item> _items;
            readonly Dictionary<object, string> _names = new Dictionary<object, string>(ReferenceEqualityComparer.Instance);
            readonly HashSet<object> _learned = new HashSet<object>(ReferenceEqualityComparer.Instance);
            string _lastLabel;
            Item _row;

            public Reader(List<Item> items) { _items = items; }

            #region [ Elements ]

            public Item Add(string kind, object target, string line, int depth, params string[] keys)
            {
                var item = new Item { Kind = kind, Target = target, Line = line, Depth = depth, Row = _row };
                var name = Name(target);
                if (name != null) item.Keys.Add(name);
                item.Keys.AddRange(keys.Where(k => !string.IsNullOrWhiteSpace(k)));
                if (kind != "row") item.Keys.Add(target.GetType().Name);
                _items.Add(item);
                return item;
            }

            string Name(object o)
            {
                if (o != null && _names.TryGetValue(o, out var n)) return n;
                var e = o as Element;
                return !string.IsNullOrEmpty(e?.StyleId) ? e.StyleId : !string.IsNullOrEmpty((o as VisualElement)?.AutomationId) ? ((VisualElement)o).AutomationId : null;
            }

            static string Head(string what, string label) => string.IsNullOrEmpty(label) ? "[" + what : "[" + what + " " + label;

            static string Join(params string[] parts) => string.Join("|", parts.Where(p => !string.IsNullOrEmpty(p)));

            /// <summary>Names of elements: the x:Names of a XAML name scope, and the fields of the app's own pages and views.</summary>
            public void LearnNames(Element e)
            {
                if (!_learned.Add(e)) return;
                for (var t = e.GetType(); t != null && t.Assembly != s_forms; t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!typeof(Element).IsAssignableFrom(f.FieldType) || !(f.GetValue(e) is Element value) || _names.ContainsKey(value)) continue;
                        var name = f.Name.StartsWith("<") ? f.Name.Substring(1, f.Name.IndexOf('>') - 1) : f.Name;
                        _names[value] = name;
                    }
                if (NameScope.GetNameScope(e) is NameScope scope && s_scopeNames?.GetValue(scope) is Dictionary<string, object> names)
                    foreach (var n in names) _names[n.Value] = n.Key;
            }

            static bool Tappable(Element e) => e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

            static bool HasScan(object o) => o.GetType().GetMethod("Scan", new[] { typeof(string) }) != null;

            /// <summary>A signature pad: a view drawn on through Draw(points).</summary>
            internal static bool IsPad(object o) => o.GetType().GetMethod("Draw", new[] { typeof(Point[]) }) != null;

            public void Walk(Element e, int depth)
            {
                // Only IsVisible hides an element here. An element with Opacity 0, with no size,
                // or scrolled or clipped out of view is still read and listed, though a user of a
                // device would not see it.
                if (e == null || e is VisualElement ve && !ve.IsVisible) return;
                LearnNames(e);
                if (e is View && HasScan(e)) { Add("scanner", e, $"[Scanner {Name(e) ?? e.GetType().Name}]", depth); return; }
                if (e is View && IsPad(e))
                {
                    var blank = e.GetType().GetProperty("IsBlank")?.GetValue(e) as bool? != false;
                    Add("pad", e, $"{Head("Signature", Name(e))}] {(blank ? "blank" : "signed")}{Disabled(((View)e).IsEnabled)}", depth, _lastLabel);
                    return;
                }
                switch (e)
                {
                    case Label l:
                        var text = LabelText(l);
                        if (string.IsNullOrEmpty(text) && !Tappable(l)) return;
                        Add("label", l, text + (Tappable(l) ? " (tap)" : ""), depth, text).Text = text;
                        // A switch with its label beside it, after it, is also called by that label.
                        if (_items.Count > 1 && _items[_items.Count - 2] is Item before && before.Kind == "switch" && (before.Target as Element)?.Parent == l.Parent)
                            before.Keys.Add(text);
                        _lastLabel = text;
                        return;
                    case Entry en: AddInput(en, "Entry", en.Text, en.Placeholder, en.IsPassword, depth); return;
                    case Editor ed: AddInput(ed, "Editor", ed.Text, ed.Placeholder, false, depth); return;
                    case SearchBar sb: AddInput(sb, "Search", sb.Text, sb.Placeholder, false, depth); return;
                    case Button b: AddButton(b, "Button", b.Text, depth); return;
                    case ImageButton ib: AddButton(ib, "ImageButton", Name(ib) ?? SourceText(ib.Source), depth); return;
                    case Switch sw: Add("switch", sw, $"{Head("Switch", Name(sw))} {OnOff(sw.IsToggled)}]", depth, _lastLabel); return;
                    case CheckBox cb: Add("switch", cb, $"{Head("CheckBox", Name(cb))} {OnOff(cb.IsChecked)}]", depth, _lastLabel); return;
                    case Picker p:
                        Add("picker", p, $"{Head("Picker", Join(Name(p), p.Title))}] = {(p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : "")} (items: {string.Join(" | ", p.Items)})",
                            depth, p.Title, _lastLabel);
                        return;
                    // The date is always written as yyyy-MM-dd, and the time below as hours and
                    // minutes, whatever the picker's Format, which a device uses for the text it
                    // shows.
                    case DatePicker dp: Add("date", dp, $"{Head("Date", Name(dp))}] = {dp.Date:yyyy-MM-dd}{Disabled(dp.IsEnabled)}", depth, _lastLabel); return;
                    case TimePicker tp: Add("date", tp, $"{Head("Time", Name(tp))}] = {tp.Time:hh\\:mm}{Disabled(tp.IsEnabled)}", depth, _lastLabel); return;
                    case Stepper st: Add("entry", st, $"{Head("Stepper", Name(st))}] = {Format(st.Value)}", depth, _lastLabel); return;
                    case Slider sl: Add("entry", sl, $"{Head("Slider", Name(sl))}] = {Format(sl.Value)}", depth, _lastLabel); return;
                    case ListView lv: AddListView(lv, depth); return;
                    case ItemsView iv: AddItemsView(iv, depth); return;
                    case WebView w: Add("web", w, $"[Web {WebText(w.Source)}]", depth); AddLines(w, HtmlLines((w.Source as HtmlWebViewSource)?.Html), depth + 1); AddWebForm(w, depth + 1); return;
                    case Syncfusion.SfPdfViewer.XForms.SfPdfViewer pdf: Add("pdf", pdf, $"[Pdf {pdf.PageCount} page(s)]", depth); AddLines(pdf, PdfLines(pdf.InputFileStream), depth + 1); return;
                    case Image img: Add("image", img, $"[Image {SourceText(img.Source)}]{(Tappable(img) ? " (tap)" : "")}", depth, Name(img)); return;
                    case ActivityIndicator ai: if (ai.IsRunning) Add("label", ai, "[Busy]", depth); return;
                }
                if (e is View && e.GetType().Assembly != s_forms && Generic(e, depth)) return;
                foreach (var child in Children(e)) Walk(child, depth);
            }

            /// <summary>Logical children, a grid's in row and column order; for a view of the app's own with none, its View properties.</summary>
            static IEnumerable<Element> Children(Element e)
            {
                IEnumerable<Element> children = ((IElementController)e).LogicalChildren;
                if (e is Grid)
                    children = children.OrderBy(c => Grid.GetRow(c)).ThenBy(c => Grid.GetColumn(c)).ToList();
                if (!children.Any() && e.GetType().Assembly != s_forms)
                    children = e.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                        .Where(p => typeof(View).IsAssignableFrom(p.PropertyType) && p.GetIndexParameters().Length == 0 && p.DeclaringType.Assembly != s_forms)
                        .Select(p => p.GetValue(e) as Element).Where(c => c != null).Distinct().ToList();
                return children;
            }

            /// <summary>Lines of text a web or PDF view shows, under it.</summary>
            void AddLines(Element e, IEnumerable<string> lines, int depth)
            {
                foreach (var line in lines) Add("label", e, line, depth).Text = line;
            }

            /// <summary>The fields, check boxes and submit buttons of the form a web view shows.</summary>
            void AddWebForm(WebView w, int depth)
            {
                var form = WebForm.Read(w);
                if (form == null) return;
                foreach (var f in form.Fields.Where(f => f.Type != "hidden"))
                    if (f.Type == "checkbox") Add("switch", f, $"{Head("Switch", f.Name)} {OnOff(f.IsChecked)}]", depth, f.Name, f.Label);
                    else Add("entry", f, $"{Head("Entry", Join(f.Name, f.Placeholder))}] = {f.Text}", depth, f.Name, f.Label, f.Placeholder).Text = f.Text;
                foreach (var b in form.Buttons) Add("button", b, $"{Head("Button", b.Text)}]", depth, b.Text);
            }

            void AddInput(Element e, string what, string text, string placeholder, bool password, int depth)
            {
                var shown = password && !string.IsNullOrEmpty(text) ? new string('*', text.Length) : text;
                Add("entry", e, $"{Head(what, Join(Name(e), placeholder))}] = {shown}{Disabled(((VisualElement)e).IsEnabled)}", depth, placeholder, _lastLabel).Text = text;
            }

            void AddButton(Element e, string what, string text, int depth)
                => Add("button", e, $"{Head(what, text)}]{Disabled(((VisualElement)e).IsEnabled)}", depth, text);

            #endregion

            #region [ Lists ]

            void AddListView(ListView lv, int depth)
            {
                if (lv.Header is View header) Walk(header, depth);
                Add("list", lv, Head("List", Name(lv)) + "]", depth, _lastLabel);
                var items = ((ITemplatedItemsView<Cell>)lv).TemplatedItems;
                int index = 0;
                if (lv.IsGroupingEnabled)
                    for (int g = 0; g < items.Count; g++)
                    {
                        var group = items.GetGroup(g);
                        Add("label", group, "-- " + (group.Name ?? ItemText(group.BindingContext)), depth + 1);
                        for (int i = 0; i < group.Count; i++)
                            AddRow(lv, group[i], group[i].BindingContext, index++, g, i, depth + 1, Equals(lv.SelectedItem, group[i].BindingContext));
                    }
                else
                    for (int i = 0; i < items.Count; i++)
                        AddRow(lv, items[i], items[i].BindingContext, index++, -1, i, depth + 1, Equals(lv.SelectedItem, items[i].BindingContext));
                if (lv.Footer is View footer) Walk(footer, depth);
            }

            void AddItemsView(ItemsView iv, int depth)
            {
                if ((iv as StructuredItemsView)?.Header is View header) Walk(header, depth);
                Add("list", iv, Head("List", Name(iv)) + "]", depth, _lastLabel);
                var items = (iv is GroupableItemsView g && g.IsGrouped
                    ? iv.ItemsSource?.Cast<object>().SelectMany(grp => (grp as IEnumerable)?.Cast<object>() ?? new[] { grp })
                    : iv.ItemsSource?.Cast<object>())?.ToList() ?? new List<object>();
                var selected = (iv as SelectableItemsView)?.SelectedItem;
                // Every item of the source gets a row here, with its view made from the template.
                // A device list draws only the rows that fit its height and makes the others on
                // scrolling, so rows far down are listed here before a user could see them.
                for (int i = 0; i < items.Count; i++)
                    AddRow(iv, RowView(iv, items[i], iv.ItemTemplate), items[i], i, -1, i, depth + 1, selected != null && Equals(selected, items[i]));
                if (items.Count == 0 && iv.EmptyView is string empty) Add("label", iv, empty, depth + 1);
                if (items.Count == 0 && iv.EmptyView is View emptyView) Walk(emptyView, depth + 1);
                if ((iv as StructuredItemsView)?.Footer is View footer) Walk(footer, depth);
            }

            /// <summary>A view with ItemsSource or DataSource of the app's or a stand-in's: a data grid, combo box or list.</summary>
            void AddGenericList(Element e, IEnumerable source, int depth)
            {
                var t = e.GetType();
                var columns = (t.GetProperty("Columns")?.GetValue(e) as IEnumerable)?.Cast<object>().ToList();
                var mappings = columns?.Select(c => c.GetType().GetProperty("MappingName")?.GetValue(c) as string).ToList();
                var headers = columns?.Select((c, i) => c.GetType().GetProperty("HeaderText")?.GetValue(c) as string ?? mappings[i]).ToList();
                Add("list", e, Head("List", Name(e)) + "]" + (headers?.Count > 0 ? " " + string.Join(" | ", headers) : ""), depth,
                    _lastLabel, Str(e, "Watermark"), Str(e, "Placeholder"));
                var display = t.GetProperty("DisplayMemberPath")?.GetValue(e) as string;
                var template = t.GetProperty("ItemTemplate")?.GetValue(e) as DataTemplate;
                var selected = t.GetProperty("SelectedItem")?.GetValue(e);
                int index = 0;
                foreach (var data in source?.Cast<object>() ?? Enumerable.Empty<object>())
                {
                    string text = null;
                    if (!string.IsNullOrEmpty(display)) text = Format(PathValue(data, display));
                    else if (mappings?.Count > 0) text = string.Join(" | ", mappings.Select(m => Format(PathValue(data, m))));
                    AddRow(e, text == null ? RowView(e, data, template) : null, data, index++, -1, -1, depth + 1, selected != null && Equals(selected, data), text);
                }
            }

            /// <summary>The view a template makes for an item, made once per list and item.</summary>
            static View RowView(object owner, object data, DataTemplate template)
            {
                if (template == null || data == null) return null;
                var rows = s_rows.GetOrCreateValue(owner);
                if (rows.TryGetValue(data, out var view)) return view;
                var chosen = template is DataTemplateSelector selector ? selector.SelectTemplate(data, owner as BindableObject) : template;
                var content = chosen?.CreateContent();
                view = content as View ?? (content as ViewCell)?.View;
                if (view != null)
                {
                    view.BindingContext = data;
                    view.Parent = owner as Element;
                }
                return rows[data] = view;
            }

            /// <summary>
            /// A row: its index and text (a cell's text, or the labels of its view joined by |), then the
            /// buttons, entries and switches inside it, each knowing its row.
            /// </summary>
            void AddRow(object owner, object content, object data, int index, int group, int inGroup, int depth, bool selected, string text = null)
            {
                var row = new Item { Kind = "row", Target = content, Owner = owner, Index = index, Group = group, InGroup = inGroup, Data = data, Depth = depth };
                _items.Add(row);
                int start = _items.Count;
                var parts = new List<string> { text };
                var saved = (_row, _lastLabel);
                _row = row;
                switch (content)
                {
                    case TextCell tc: parts.Add(tc.Text); parts.Add(tc.Detail); break;
                    case SwitchCell sc: Add("switch", sc, $"{Head("Switch", sc.Text)} {OnOff(sc.On)}]", depth + 1, sc.Text); break;
                    case EntryCell ec:
                        parts.Add(ec.Label);
                        Add("entry", ec, $"{Head("Entry", Join(ec.Label, ec.Placeholder))}] = {ec.Text}", depth + 1, ec.Label, ec.Placeholder);
                        break;
                    case ViewCell vc: Walk(vc.View, depth + 1); break;
                    case View v: Walk(v, depth + 1); break;
                }
                // Plain labels inside the row make up its text rather than lines of their own.
                for (int i = start; i < _items.Count; i++)
                    if (_items[i].Kind == "label" && _items[i].Row == row)
                    {
                        parts.Add(_items[i].Text);
                        if (!(_items[i].Target is Element el && Tappable(el))) _items.RemoveAt(i--);
                    }
                (_row, _lastLabel) = saved;
                var joined = string.Join(" | ", parts.Where(p => !string.IsNullOrWhiteSpace(p)));
                if (joined == "") joined = ItemText(data);
                row.Text = joined;
                row.Line = $"{index}: {joined}{Mark(selected)}";
                row.Keys.Add(joined);
                row.Keys.AddRange(parts.Where(p => !string.IsNullOrWhiteSpace(p)));
            }

            #endregion

            #region [ Views of the app and of stand-ins ]

            /// <summary>
            /// Views that are not Xamarin.Forms' own, read by their members: lists (ItemsSource or
            /// DataSource), tab views (Items with a Title), check boxes and radio buttons (IsChecked,
            /// IsOn), buttons (Text and Clicked or Command), entries (settable Text or Value), and a
            /// Hint that labels the entry inside. Returns false to walk on into the children.
            /// </summary>
            bool Generic(Element e, int depth)
            {
                var t = e.GetType();
                var name = Name(e);
                var source = t.GetProperty("ItemsSource") ?? t.GetProperty("DataSource");
                var text = t.GetProperty("Text");
                // A data grid's ItemsSource is typed object; its rows are the enumerable it holds.
                if (source != null && (typeof(IEnumerable).IsAssignableFrom(source.PropertyType) || source.PropertyType == typeof(object)) && source.PropertyType != typeof(string))
                {
                    if (text?.PropertyType == typeof(string) && text.CanWrite)
                        AddInput(e, "Entry", text.GetValue(e) as string, Str(e, "Watermark") ?? Str(e, "Placeholder"), false, depth);
                    AddGenericList(e, source.GetValue(e) as IEnumerable, depth);
                    return true;
                }
                // A chart: a row for each point of its series, the x value and the y value read by
                // the series' binding paths (a pie's slices with their labels and values).
                if (t.GetProperty("Series")?.GetValue(e) is IEnumerable series && !(series is string))
                {
                    Add("list", e, Head("Chart", name) + "]", depth, name);
                    int index = 0;
                    foreach (var s in series.Cast<object>())
                        foreach (var point in (s.GetType().GetProperty("ItemsSource")?.GetValue(s) as IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>())
                            AddRow(e, null, point, index++, -1, -1, depth + 1, false, Format(PathValue(point, Str(s, "XBindingPath"))) + " | " + Format(PathValue(point, Str(s, "YBindingPath"))));
                    return true;
                }
                if (t.GetProperty("Items")?.GetValue(e) is IEnumerable tabs && !(tabs is string))
                {
                    var list = tabs.Cast<object>().ToList();
                    if (list.Count > 0 && list.All(i => i.GetType().GetProperty("Title") != null))
                    {
                        var selected = t.GetProperty("SelectedIndex")?.GetValue(e) as int? ?? 0;
                        for (int i = 0; i < list.Count; i++)
                        {
                            var title = Str(list[i], "Title");
                            var tab = Add("tab", list[i], $"[Tab {title}]{Mark(i == selected)}", depth, title);
                            tab.Owner = e;
                            tab.Index = i;
                        }
                        if (selected >= 0 && selected < list.Count && list[selected].GetType().GetProperty("Content")?.GetValue(list[selected]) is Element content)
                            Walk(content, depth);
                        return true;
                    }
                }
                var check = t.GetProperty("IsChecked") ?? t.GetProperty("IsOn") ?? t.GetProperty("IsToggled");
                if (check != null && (check.PropertyType == typeof(bool) || check.PropertyType == typeof(bool?)))
                {
                    var label = text?.GetValue(e) as string;
                    Add("switch", e, $"{Head("Switch", Join(name, label))} {OnOff(check.GetValue(e) as bool? == true)}]", depth, label, _lastLabel);
                    return true;
                }
                if (text?.PropertyType == typeof(string) && (t.GetEvent("Clicked") != null || t.GetProperty("Command") != null))
                {
                    AddButton(e, "Button", text.GetValue(e) as string, depth);
                    return true;
                }
                var value = text ?? t.GetProperty("Value");
                if (value != null && value.CanWrite && value.GetIndexParameters().Length == 0)
                {
                    AddInput(e, "Entry", Format(value.GetValue(e)), Str(e, "Placeholder") ?? Str(e, "Watermark"), false, depth);
                    return true;
                }
                var hint = Str(e, "Hint");
                if (!string.IsNullOrEmpty(hint))
                {
                    Add("label", e, hint, depth, hint).Text = hint;
                    _lastLabel = hint;
                }
                return false;
            }

            static string Str(object o, string property)
            {
                var p = o.GetType().GetProperty(property);
                return p != null && p.GetIndexParameters().Length == 0 ? p.GetValue(o) as string : null;
            }

            #endregion
        }
    }
}
