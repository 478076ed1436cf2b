using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;

namespace ZendaDex.Core.DataGrid
{
    /// <summary>
    /// Grid look for lists with column headers: a dark header with white text and a line
    /// between rows.
    /// </summary>
    public class DarkDataGridStyle : DataGridStyle
    {
        public DarkDataGridStyle()
        {
            HeaderBackgroundColor = Color.FromHex("333333");
            HeaderForegroundColor = Color.White;
            GridLinesVisibility = GridLinesVisibility.Horizontal;
            HeaderCellBorderWidth = 1;
            GridCellBorderWidth = 1;
        }
    }
}
