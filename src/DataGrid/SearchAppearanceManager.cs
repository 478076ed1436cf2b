using Syncfusion.SfDataGrid.XForms.DataPager;

namespace ZendaDex.Core.DataGrid
{
    /// <summary>
    /// Look of the page buttons under the search grids; it keeps the pager's own look.
    /// </summary>
    public class SearchAppearanceManager : AppearanceManager
    {
    }
}
