using Syncfusion.SfDataGrid.XForms;

namespace ZendaDex.Core.DataGrid
{
    /// <summary>
    /// Grid look for search results, where each row is one drawn cell and the header is hidden:
    /// no grid lines or borders, so the cells draw their own separators.
    /// </summary>
    public class SearchDataGridStyle : DataGridStyle
    {
        public SearchDataGridStyle()
        {
            GridLinesVisibility = GridLinesVisibility.None;
            HeaderCellBorderWidth = 0;
            GridCellBorderWidth = 0;
        }
    }
}
