// Stand-in for Syncfusion's SfTabView (Syncfusion.SfTabView.XForms package): a row of tabs whose
// selected tab is the view's content.
using System;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Syncfusion.XForms.TabView
{
    /// <summary>
    /// The selected SfTabItem is the content, so only that tab's views are in the visual tree.
    /// </summary>
    public class SfTabView : ContentView
    {
        #region [ Fields ]

        private TabItemCollection items;
        private int selectedIndex = -1;

        #endregion

        public SfTabView()
        {
            Items = new TabItemCollection();
        }

        #region [ Properties ]

        public TabItemCollection Items
        {
            get => items;
            set
            {
                if (items != null)
                {
                    items.CollectionChanged -= OnItemsChanged;
                }
                items = value ?? new TabItemCollection();
                items.CollectionChanged += OnItemsChanged;
                selectedIndex = -1;
                OnItemsChanged(items, null);
            }
        }

        /// <summary>
        /// Index of the tab shown. Setting it to another tab switches the content and raises
        /// SelectionChanged.
        /// </summary>
        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                if (value < 0 || value >= items.Count || value == selectedIndex)
                {
                    return;
                }
                selectedIndex = value;
                Content = items[value];
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(value, items[value].Title));
            }
        }

        public SelectionIndicatorSettings SelectionIndicatorSettings { get; set; } = new SelectionIndicatorSettings();
        public OverflowMode OverflowMode { get; set; }
        public TabHeaderPosition TabHeaderPosition { get; set; }
        public Color TabHeaderBackgroundColor { get; set; } = Color.Default;

        #endregion

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        /// <summary>
        /// Keeps a tab shown while there are tabs: the first one when the shown tab went away.
        /// </summary>
        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (selectedIndex >= 0 && selectedIndex < items.Count && ReferenceEquals(Content, items[selectedIndex]))
            {
                return;
            }
            var shown = Content as SfTabItem;
            var index = shown == null ? -1 : items.IndexOf(shown);
            if (index >= 0)
            {
                selectedIndex = index;
            }
            else if (items.Count > 0)
            {
                selectedIndex = 0;
                Content = items[0];
            }
            else
            {
                selectedIndex = -1;
                Content = null;
            }
        }
    }
}
