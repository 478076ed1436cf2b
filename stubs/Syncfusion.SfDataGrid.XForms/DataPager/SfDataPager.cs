// Stand-in for Syncfusion's SfDataPager (Syncfusion.SfDataGrid.XForms package): splits rows into
// pages and, with on-demand paging, asks its owner to load each page it moves to. It shows the
// page number between a previous and a next button.
using System;
using Xamarin.Forms;

namespace Syncfusion.SfDataGrid.XForms.DataPager
{
    public class SfDataPager : ContentView
    {
        readonly Label pageLabel = new Label();

        public SfDataPager()
        {
            var previous = new Button { Text = "Previous Page" };
            var next = new Button { Text = "Next Page" };
            previous.Clicked += (s, e) => MoveToPage(PageIndex - 1);
            next.Clicked += (s, e) => MoveToPage(PageIndex + 1);
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { previous, pageLabel, next } };
            ShowPage();
        }

        #region [ Properties ]

        public int PageSize { get; set; } = 10;

        /// <summary>
        /// Number of pages; the owner sets it once it knows the total row count. The page shown
        /// stays inside the new count.
        /// </summary>
        public int PageCount
        {
            get => pageCount;
            set { pageCount = value; PageIndex = Math.Max(0, Math.Min(PageIndex, value - 1)); ShowPage(); }
        }
        int pageCount;

        /// <summary>
        /// The page shown now, from 0.
        /// </summary>
        public int PageIndex { get; private set; }

        /// <summary>
        /// When true, moving to a page raises OnDemandLoading for that page's rows.
        /// </summary>
        public bool UseOnDemandPaging { get; set; }

        public bool EnableGridPaging { get; set; }
        public AppearanceManager AppearanceManager { get; set; } = new AppearanceManager();

        #endregion

        public event EventHandler<OnDemandLoadingEventArgs> OnDemandLoading;

        /// <summary>
        /// Moves to page pageIndex (from 0) and, with on-demand paging, raises OnDemandLoading with
        /// that page's first row and size. Pages outside 0..PageCount-1 are ignored.
        /// </summary>
        public void MoveToPage(int pageIndex)
        {
            if (pageIndex < 0 || pageIndex >= PageCount)
            {
                return;
            }
            PageIndex = pageIndex;
            ShowPage();
            if (UseOnDemandPaging)
            {
                OnDemandLoading?.Invoke(this, new OnDemandLoadingEventArgs(pageIndex * PageSize, PageSize));
            }
        }

        void ShowPage()
        {
            pageLabel.Text = $"Page {PageIndex + 1} of {Math.Max(PageCount, 1)}";
        }
    }

    public class OnDemandLoadingEventArgs : EventArgs
    {
        public OnDemandLoadingEventArgs(int startIndex, int pageSize)
        {
            StartIndex = startIndex;
            PageSize = pageSize;
        }

        /// <summary>
        /// Offset of the page's first row among all rows.
        /// </summary>
        public int StartIndex { get; }
        public int PageSize { get; }
    }

    /// <summary>
    /// Look of the pager's buttons; derived managers change it.
    /// </summary>
    public class AppearanceManager
    {
    }
}
