/*
 * ListView preset for customer search results: full size, uneven row heights, no grouping or
 * pull-to-refresh, a white background, and alternating row colours applied as each cell is set up.
 */
using ZendaDex.Core.Extensions;
using System;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class SearchCustomerListView : CustomServicesListView
    {
        public SearchCustomerListView(EventHandler<SelectedItemChangedEventArgs> itemSelected = null, ListViewCachingStrategy cachingStrategy = ListViewCachingStrategy.RetainElement) : base(cachingStrategy)
        {
            VerticalOptions = LayoutOptions.FillAndExpand;
            HorizontalOptions = LayoutOptions.FillAndExpand;

            this.HasUnevenRows = true;
            this.SeparatorVisibility = SeparatorVisibility.None;
            this.SeparatorColor = Services.Branding.BrandingColors.ListCellSeperatorColor.ToColor();
			this.BackgroundColor =Color.White;

			IsGroupingEnabled = false;
            SelectedItem = null;
            IsPullToRefreshEnabled = false;
        }

        /// <summary>
        /// After the base setup, even indexes get white and odd ones light grey, so index 0 gets
        /// FFFFFF and index 3 gets EEEEEE.
        /// </summary>
        protected override void SetupContent(Cell content,int index)
        {
            base.SetupContent(content, index);
            var viewCell = content as ViewCell;
            viewCell.View.BackgroundColor = index % 2 == 0 ? Color.FromHex("FFFFFF") : Color.FromHex("EEEEEE");
        }
    }


}
