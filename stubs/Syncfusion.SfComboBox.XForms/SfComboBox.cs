// Stand-in for Syncfusion's SfComboBox (Syncfusion.SfComboBox.XForms package): an editable drop-down
// that shows its DataSource by DisplayMemberPath, filters it by the typed Text and, without a
// renderer, is picked from by index through Tap.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace Syncfusion.XForms.ComboBox
{
    /// <summary>
    /// SelectedIndex counts in DataSource. An index set before the items arrive is kept and
    /// resolved when they do, quietly, as is a Text that names an item.
    /// </summary>
    public class SfComboBox : View
    {
        #region [ Bindable properties ]

        public static readonly BindableProperty DataSourceProperty =
            BindableProperty.Create(nameof(DataSource), typeof(IEnumerable), typeof(SfComboBox), null,
                propertyChanged: (b, o, n) => ((SfComboBox)b).OnSourceChanged((IEnumerable)n));

        /// <summary>
        /// The same list as DataSource, under the name XAML binds.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfComboBox), null,
                propertyChanged: (b, o, n) => ((SfComboBox)b).Follow(DataSourceProperty, n));

        public static readonly BindableProperty DisplayMemberPathProperty =
            BindableProperty.Create(nameof(DisplayMemberPath), typeof(string), typeof(SfComboBox), null,
                propertyChanged: (b, o, n) => ((SfComboBox)b).OnItemsChanged(null, null));

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SfComboBox), "", BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfComboBox)b).OnTextChanged((string)n));

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfComboBox), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfComboBox)b).OnSelectedItemChanged(n));

        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfComboBox), -1, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfComboBox)b).OnSelectedIndexChanged((int)n));

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SfComboBox), Color.Black);

        public static readonly BindableProperty WatermarkProperty =
            BindableProperty.Create(nameof(Watermark), typeof(string), typeof(SfComboBox), "");

        #endregion

        #region [ Fields ]

        private INotifyCollectionChanged observed;
        private List<object> filteredItems = new List<object>();

        // The selection itself. The bindable properties follow these fields; a property change
        // that already matches its field is the control's own update coming back, not a new
        // choice. (Xamarin.Forms delays a nested set of a property until its outer set ends.)
        private object selectedItem;
        private int selectedIndex = -1;
        private string text = "";

        #endregion

        #region [ Properties ]

        public IEnumerable DataSource
        {
            get => (IEnumerable)GetValue(DataSourceProperty);
            set => SetValue(DataSourceProperty, value);
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// Property path of the item shown as its text; empty shows the item's ToString().
        /// </summary>
        public string DisplayMemberPath
        {
            get => (string)GetValue(DisplayMemberPathProperty);
            set => SetValue(DisplayMemberPathProperty, value);
        }

        public string Text
        {
            get => text;
            set => SetValue(TextProperty, value);
        }

        public object SelectedItem
        {
            get => selectedItem;
            set => SetValue(SelectedItemProperty, value);
        }

        public int SelectedIndex
        {
            get => selectedIndex;
            set => SetValue(SelectedIndexProperty, value);
        }

        /// <summary>
        /// The selected item itself.
        /// </summary>
        public object SelectedValue => SelectedItem;

        /// <summary>
        /// The items the drop-down lists now: in editable mode those whose text contains Text
        /// (ignoring case), else, or when Text is empty or is the selected item's text, all
        /// items. Tap picks from this list.
        /// </summary>
        public IList<object> FilteredItems => filteredItems.AsReadOnly();

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public string Watermark
        {
            get => (string)GetValue(WatermarkProperty);
            set => SetValue(WatermarkProperty, value);
        }

        public double TextSize { get; set; } = 17;
        public Color BorderColor { get; set; } = Color.Default;
        public bool AutoComplete { get; set; }
        public bool IsEditableMode { get; set; }
        public bool ShowClearButton { get; set; } = true;
        public double MaximumDropDownHeight { get; set; } = 400;
        public SuggestionBoxPlacement SuggestionBoxPlacement { get; set; } = SuggestionBoxPlacement.Bottom;
        public SuggestionMode SuggestionMode { get; set; } = SuggestionMode.StartsWith;
        public ComboBoxMode ComboBoxMode { get; set; }
        public OccurrenceMode TextHighlightMode { get; set; }

        #endregion

        #region [ Events ]

        /// <summary>
        /// Raised when the selected item changes by a pick or from code; not when arriving items
        /// resolve an earlier index or text.
        /// </summary>
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        /// <summary>
        /// Raised when Text changes.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs> ValueChanged;

        #endregion

        #region [ Picking ]

        /// <summary>
        /// Picks the item at index in FilteredItems: it becomes SelectedItem, its text becomes
        /// Text, and SelectionChanged is raised with it.
        /// </summary>
        public void Tap(int index)
        {
            if (index < 0 || index >= filteredItems.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index), $"The list shows {filteredItems.Count} items.");
            }
            SelectedItem = filteredItems[index];
        }

        /// <summary>
        /// Lists more items. The list always holds every matching item, so this reads DataSource
        /// again.
        /// </summary>
        public void LoadMoreItems()
        {
            Filter();
        }

        #endregion

        #region [ Items ]

        private List<object> Items()
        {
            return DataSource?.Cast<object>().ToList() ?? new List<object>();
        }

        /// <summary>
        /// The text shown for item: the value at DisplayMemberPath, or the item itself.
        /// </summary>
        private string DisplayOf(object item)
        {
            object value = item;
            if (!string.IsNullOrEmpty(DisplayMemberPath))
            {
                foreach (var name in DisplayMemberPath.Split('.'))
                {
                    value = value?.GetType().GetRuntimeProperty(name)?.GetValue(value);
                }
            }
            return value?.ToString() ?? "";
        }

        private void OnSourceChanged(IEnumerable source)
        {
            Follow(ItemsSourceProperty, source);
            if (observed != null)
            {
                observed.CollectionChanged -= OnItemsChanged;
            }
            observed = source as INotifyCollectionChanged;
            if (observed != null)
            {
                observed.CollectionChanged += OnItemsChanged;
            }
            OnItemsChanged(null, null);
        }

        /// <summary>
        /// New items quietly keep the selected item where it still is; otherwise they resolve the
        /// kept index, or else a Text that names an item.
        /// </summary>
        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var items = Items();
            var kept = selectedItem == null ? -1 : items.IndexOf(selectedItem);
            if (kept >= 0)
            {
                Select(selectedItem, kept, false);
            }
            else if (selectedIndex >= 0)
            {
                Select(selectedIndex < items.Count ? items[selectedIndex] : null, selectedIndex, false);
            }
            else if (!string.IsNullOrEmpty(text))
            {
                var index = IndexOfText(items, text);
                if (index >= 0)
                {
                    Select(items[index], index, false);
                }
            }
            Filter();
        }

        private int IndexOfText(List<object> items, string text)
        {
            return items.FindIndex(item => string.Equals(DisplayOf(item), text, StringComparison.OrdinalIgnoreCase));
        }

        private void Filter()
        {
            var items = Items();
            var typed = text ?? "";
            if (!IsEditableMode || typed.Length == 0 || (selectedItem != null && DisplayOf(selectedItem) == typed))
            {
                filteredItems = items;
            }
            else
            {
                filteredItems = items.Where(item => DisplayOf(item).IndexOf(typed, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            }
        }

        #endregion

        #region [ Selection ]

        /// <summary>
        /// Sets index, item and text together, then raises ValueChanged when the text changed and,
        /// when asked, SelectionChanged when the item changed.
        /// </summary>
        private void Select(object item, int index, bool raise)
        {
            var previous = selectedItem;
            var oldText = text;
            selectedItem = item;
            selectedIndex = index;
            if (item != null)
            {
                text = DisplayOf(item);
            }
            Follow(SelectedIndexProperty, selectedIndex);
            Follow(SelectedItemProperty, selectedItem);
            Follow(TextProperty, text);
            Filter();
            if (text != oldText)
            {
                ValueChanged?.Invoke(this, new ValueChangedEventArgs(text));
            }
            if (raise && !Equals(previous, item))
            {
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(item));
            }
        }

        private void OnSelectedItemChanged(object item)
        {
            if (!Equals(item, selectedItem))
            {
                Select(item, item == null ? -1 : Items().IndexOf(item), true);
            }
        }

        private void OnSelectedIndexChanged(int index)
        {
            if (index != selectedIndex)
            {
                var items = Items();
                Select(index >= 0 && index < items.Count ? items[index] : null, index, true);
            }
        }

        /// <summary>
        /// Typed text filters the list and raises ValueChanged; text that names an item then
        /// selects it.
        /// </summary>
        private void OnTextChanged(string value)
        {
            if (value == text)
            {
                return;
            }
            text = value;
            Filter();
            ValueChanged?.Invoke(this, new ValueChangedEventArgs(value));
            if (!string.IsNullOrEmpty(value))
            {
                var items = Items();
                var index = IndexOfText(items, value);
                if (index >= 0 && !Equals(items[index], selectedItem))
                {
                    Select(items[index], index, true);
                }
            }
        }

        /// <summary>
        /// Sets a property the control keeps in step, only when it differs, so that a binding on
        /// it is not dropped by setting the value it already has.
        /// </summary>
        private void Follow(BindableProperty property, object value)
        {
            if (!Equals(GetValue(property), value))
            {
                SetValue(property, value);
            }
        }

        #endregion
    }
}
