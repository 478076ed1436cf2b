/*
 * An SfDataGrid set up with the dark grid style, star column sizing, sorting turned on and
 * selection turned off, which shows dataModel as its items.
 */
using Syncfusion.SfDataGrid.XForms;

namespace ZendaDex.Core.Controls
{
    public class CustomSfDataGridTabView : SfDataGrid
    {
        public DataGridStyle DataGridStyle { get; set; }

        public CustomSfDataGridTabView( object dataModel, string itemSource)
        {
            DataGridStyle = new DataGrid.DarkDataGridStyle();
            ColumnSizer = ColumnSizer.Star;
            // Columns are not generated from the item type, so they must be added to Columns
            // before any data shows.
            AutoGenerateColumns = false;
            AllowSorting = true;
            SelectionMode = SelectionMode.None;
            ItemsSource = dataModel;
            ScrollingMode = ScrollingMode.Line;
            VerticalOverScrollMode = VerticalOverScrollMode.Bounce;
            GridStyle = DataGridStyle;
        }
    }
}
