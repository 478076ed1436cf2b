/*
 * ListView preset for inventory search results, with the same layout settings and alternating row
 * colours as the customer list, plus an optional ItemSelected handler taken from the constructor.
 */
using ZendaDex.Core.Extensions;
using System;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class SearchInventoryListView : CustomServicesListView
    {
        public SearchInventoryListView(EventHandler<SelectedItemChangedEventArgs> itemSelected = null, ListViewCachingStrategy cachingStrategy = ListViewCachingStrategy.RetainElement) : base(cachingStrategy)
        {
            VerticalOptions = LayoutOptions.FillAndExpand;
            HorizontalOptions = LayoutOptions.FillAndExpand;

            this.HasUnevenRows = true;        
            this.SeparatorVisibility = SeparatorVisibility.None;
            this.SeparatorColor = Services.Branding.BrandingColors.ListCellSeperatorColor.ToColor();
			this.BackgroundColor = Color.White;

			IsGroupingEnabled = false;
            SelectedItem = null;
            IsPullToRefreshEnabled = false;
            // Adding a null handler leaves the event unchanged, so the default argument adds
            // nothing.
            ItemSelected += itemSelected;
        }

        protected override void SetupContent(Cell content,int index)
        {
            base.SetupContent(content,index);
            var viewCell = content as ViewCell;
            // Index parity picks the colour: index 2 gets white FFFFFF, and index 5 gets EEEEEE.
            viewCell.View.BackgroundColor = index % 2 == 0 ? Color.FromHex("FFFFFF") : Color.FromHex("EEEEEE");
        }
    }


}
