// Stand-in for Syncfusion's SortColumnDescription (Syncfusion.SfDataGrid.XForms package): a column
// the grid sorts on.
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Syncfusion.SfDataGrid.XForms
{
    public class SortColumnDescription
    {
        public string ColumnName { get; set; }
        public ListSortDirection SortDirection { get; set; } = ListSortDirection.Ascending;
    }

    public class SortColumnDescriptions : ObservableCollection<SortColumnDescription>
    {
    }
}
