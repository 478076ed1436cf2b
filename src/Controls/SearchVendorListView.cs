/*
 * Full-size white list view for vendor search results, with no separators, grouping or
 * pull-to-refresh, a row height taken from VendorCell, and rows alternating between white and
 * light gray.
 */
using ZendaDex.Core.Extensions;
using System;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class SearchVendorListView : CustomServicesListView
    {
        public SearchVendorListView(EventHandler<SelectedItemChangedEventArgs> itemSelected = null,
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
            RowHeight = VendorCell.GetHeight();
        }

        protected override void SetupContent(Cell content, int index)
        {
            base.SetupContent(content, index);
            var cell = content as ViewCell;
            // Index 0 is white (FFFFFF), index 1 is gray (EEEEEE) and index 2 is white again. The
            // cast expects each cell to be a ViewCell with its View set.
            cell.View.BackgroundColor = (index % 2 == 0) ? Color.FromHex("FFFFFF") : Color.FromHex("EEEEEE");
        }
    }
}
