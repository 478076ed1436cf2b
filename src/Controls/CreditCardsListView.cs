/*
 * Full-size white list view for credit cards, with no separators, grouping or pull-to-refresh,
 * starting with no selected item, and with rows alternating between white and light gray
 * backgrounds.
 */
using ZendaDex.Core.Extensions;
using System;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class CreditCardsListView : CustomServicesListView
    {
        public CreditCardsListView(EventHandler<SelectedItemChangedEventArgs> itemSelected = null,
            ListViewCachingStrategy cachingStrategy = ListViewCachingStrategy.RetainElement)

        : base(cachingStrategy)
        {
            VerticalOptions = LayoutOptions.FillAndExpand;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            HasUnevenRows = true;
            SeparatorVisibility = SeparatorVisibility.None;
            SeparatorColor = Services.Branding.BrandingColors.ListCellSeperatorColor.ToColor();
            BackgroundColor = Color.White;
            IsGroupingEnabled = false;
            SelectedItem = null;
            IsPullToRefreshEnabled = false;
        }

        protected override void SetupContent(Cell content, int index)
        {
            base.SetupContent(content, index);
            var cell = content as ViewCell;
            // Even indexes get FFFFFF and odd ones EEEEEE, so rows 0, 1 and 2 come out white,
            // gray, white. Every cell must be a ViewCell with its View set.
            cell.View.BackgroundColor = (index % 2 == 0) ? Color.FromHex("FFFFFF") : Color.FromHex("EEEEEE");
        }
    }
}
