// Stand-in for Syncfusion's SfTabItem, TabItemCollection and the tab view's settings
// (Syncfusion.SfTabView.XForms package).
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.XForms.TabView
{
    /// <summary>
    /// One tab: a header title and the content shown while the tab is selected.
    /// </summary>
    public class SfTabItem : ContentView
    {
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(SfTabItem), "");

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }
    }

    public class TabItemCollection : ObservableCollection<SfTabItem>
    {
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(int index, string name)
        {
            Index = index;
            Name = name;
        }

        /// <summary>
        /// Index of the tab now selected.
        /// </summary>
        public int Index { get; }

        /// <summary>
        /// Title of the tab now selected.
        /// </summary>
        public string Name { get; }
    }

    /// <summary>
    /// The bar that marks the selected tab.
    /// </summary>
    public class SelectionIndicatorSettings
    {
        public Color Color { get; set; } = Color.Default;
        public SelectionIndicatorPosition Position { get; set; }
        public double StrokeThickness { get; set; } = 2;
    }

    public enum SelectionIndicatorPosition
    {
        Bottom,
        Top,
        Fill
    }

    public enum OverflowMode
    {
        Scroll,
        DropDown,
        CenterButton
    }

    public enum TabHeaderPosition
    {
        Top,
        Bottom
    }
}
