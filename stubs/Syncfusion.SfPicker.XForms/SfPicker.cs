// Stand-in for Syncfusion's SfPicker (Syncfusion.SfPicker.XForms package): a wheel of items, shown
// by DisplayMemberPath, with one selected. Without a renderer an item is picked by index through
// Tap.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfPicker.XForms
{
    /// <summary>
    /// SelectedIndex counts in ItemsSource; an index set before the items arrive selects its item
    /// when they do, quietly.
    /// </summary>
    public class SfPicker : View
    {
        #region [ Bindable properties ]

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(object), typeof(SfPicker), null,
                propertyChanged: (b, o, n) => ((SfPicker)b).OnItemsSourceChanged(n));

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfPicker), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfPicker)b).OnSelectedItemChanged(n));

        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfPicker), -1, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfPicker)b).OnSelectedIndexChanged((int)n));

        #endregion

        private INotifyCollectionChanged observed;

        // The selection itself; the bindable properties follow these fields, and a change that
        // already matches its field is the picker's own update coming back.
        private object selectedItem;
        private int selectedIndex = -1;

        #region [ Properties ]

        public object ItemsSource
        {
            get => GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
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
        /// Property of the item shown as its text; empty shows the item's ToString().
        /// </summary>
        public string DisplayMemberPath { get; set; }

        public string HeaderText { get; set; }
        public Color HeaderBackgroundColor { get; set; } = Color.Default;
        public bool ShowFooter { get; set; } = true;
        public PickerMode PickerMode { get; set; }

        #endregion

        /// <summary>
        /// Raised when the selected item changes by a pick or from code; not when arriving items
        /// resolve an earlier index.
        /// </summary>
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        /// <summary>
        /// Picks the item at index in ItemsSource.
        /// </summary>
        public void Tap(int index)
        {
            var items = Items();
            if (index < 0 || index >= items.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index), $"The picker has {items.Count} items.");
            }
            SelectedIndex = index;
        }

        private List<object> Items()
        {
            return ItemsSource is IEnumerable items && !(ItemsSource is string)
                ? items.Cast<object>().ToList()
                : new List<object>();
        }

        private void OnItemsSourceChanged(object source)
        {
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
        /// New items quietly keep the selected item where it still is, or else resolve the kept
        /// index.
        /// </summary>
        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var items = Items();
            var kept = selectedItem == null ? -1 : items.IndexOf(selectedItem);
            if (kept >= 0)
            {
                Select(selectedItem, kept, false);
            }
            else
            {
                Select(selectedIndex >= 0 && selectedIndex < items.Count ? items[selectedIndex] : null, selectedIndex, false);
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

        private void Select(object item, int index, bool raise)
        {
            var previous = selectedItem;
            selectedItem = item;
            selectedIndex = index;
            // Only values that differ are set, so a binding is not dropped by its own value.
            if (!Equals(GetValue(SelectedIndexProperty), index))
            {
                SetValue(SelectedIndexProperty, index);
            }
            if (!Equals(GetValue(SelectedItemProperty), item))
            {
                SetValue(SelectedItemProperty, item);
            }
            if (raise && !Equals(previous, item))
            {
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(item, previous));
            }
        }
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(object newValue, object oldValue)
        {
            NewValue = newValue;
            OldValue = oldValue;
        }

        public object NewValue { get; }
        public object OldValue { get; }
    }

    public enum PickerMode
    {
        Default,
        Dialog
    }
}
