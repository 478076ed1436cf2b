// Stand-in for Syncfusion's SfCarousel (Syncfusion.SfCarousel.XForms package): a row of cards, one
// per item, built from ItemTemplate, with one card selected.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfCarousel.XForms
{
    /// <summary>
    /// The cards are the children of a horizontal stack that is the carousel's content; each card
    /// has its item as binding context.
    /// </summary>
    public class SfCarousel : ContentView
    {
        #region [ Bindable properties ]

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfCarousel), null,
                propertyChanged: (b, o, n) => ((SfCarousel)b).OnItemsSourceChanged((IEnumerable)n));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfCarousel), null,
                propertyChanged: (b, o, n) => ((SfCarousel)b).BuildCards(null, null));

        /// <summary>
        /// Setting the index in this stub only stores the value and leaves the cards where they
        /// are, whereas Syncfusion's carousel moves the selected card to the front.
        /// </summary>
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfCarousel), 0, BindingMode.TwoWay);

        #endregion

        private INotifyCollectionChanged observed;
        /// <summary>
        /// The cards sit flat, side by side, in a plain stack, while Syncfusion's carousel by
        /// default shows them in a cover-flow view that rotates and scales the cards beside the
        /// selected one.
        /// </summary>
        private readonly StackLayout cards = new StackLayout { Orientation = StackOrientation.Horizontal };

        public SfCarousel()
        {
            Content = cards;
        }

        #region [ Properties ]

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        /// <summary>
        /// Index of the card in front.
        /// </summary>
        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public double ItemWidth { get; set; } = 150;
        public double ItemHeight { get; set; } = 150;

        #endregion

        /// <summary>
        /// Brings the card of the item at index to the front.
        /// </summary>
        public void Tap(int index)
        {
            var count = ItemsSource?.Cast<object>().Count() ?? 0;
            if (index < 0 || index >= count)
            {
                throw new ArgumentOutOfRangeException(nameof(index), $"The carousel has {count} items.");
            }
            SelectedIndex = index;
        }

        private void OnItemsSourceChanged(IEnumerable source)
        {
            if (observed != null)
            {
                observed.CollectionChanged -= BuildCards;
            }
            observed = source as INotifyCollectionChanged;
            if (observed != null)
            {
                observed.CollectionChanged += BuildCards;
            }
            BuildCards(null, null);
        }

        private void BuildCards(object sender, NotifyCollectionChangedEventArgs e)
        {
            cards.Children.Clear();
            var items = ItemsSource?.Cast<object>().ToList();
            if (items == null || ItemTemplate == null)
            {
                return;
            }
            foreach (var item in items)
            {
                var made = ItemTemplate.CreateContent();
                var card = made as View ?? (made as ViewCell)?.View;
                if (card == null)
                {
                    continue;
                }
                card.BindingContext = item;
                card.WidthRequest = ItemWidth;
                card.HeightRequest = ItemHeight;
                cards.Children.Add(card);
            }
            if (SelectedIndex >= items.Count)
            {
                SelectedIndex = Math.Max(0, items.Count - 1);
            }
        }
    }
}
