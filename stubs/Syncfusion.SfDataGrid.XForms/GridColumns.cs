// Stand-in for the column types of Syncfusion's SfDataGrid (Syncfusion.SfDataGrid.XForms
// package): each column maps one row property by name and says how to show it.
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.SfDataGrid.XForms
{
    /// <summary>
    /// Base of every grid column.
    /// </summary>
    public class GridColumn : BindableObject
    {
        /// <summary>
        /// Name of the row property this column shows.
        /// </summary>
        public string MappingName { get; set; }

        public string HeaderText { get; set; }

        /// <summary>
        /// .NET format string for the cell value, e.g. "C" for currency.
        /// </summary>
        public string Format { get; set; }

        public double Width { get; set; } = double.NaN;
        public double HeaderCellTextSize { get; set; } = 14;
        public FontAttributes HeaderFontAttribute { get; set; }
        public bool AllowSorting { get; set; }
        public bool AllowEditing { get; set; }
        public bool LoadUIView { get; set; }

        /// <summary>
        /// Kind of cell the column draws; set by derived columns.
        /// </summary>
        public string CellType { get; protected internal set; } = "TextView";
    }

    public class GridTextColumn : GridColumn
    {
    }

    public class GridNumericColumn : GridColumn
    {
        public GridNumericColumn()
        {
            CellType = "Numeric";
        }

        /// <summary>
        /// Digits after the decimal point when Format is not set.
        /// </summary>
        public int NumberDecimalDigits { get; set; } = 2;
    }

    public class GridSwitchColumn : GridColumn
    {
        public GridSwitchColumn()
        {
            CellType = "Switch";
        }
    }

    /// <summary>
    /// A column whose cells are built from CellTemplate, with the row as binding context.
    /// </summary>
    public class GridTemplateColumn : GridColumn
    {
        public GridTemplateColumn()
        {
            CellType = "Template";
        }

        public DataTemplate CellTemplate { get; set; }
    }

    /// <summary>
    /// The grid's columns, in display order.
    /// </summary>
    public class Columns : ObservableCollection<GridColumn>
    {
    }
}
