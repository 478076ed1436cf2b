using System;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;

namespace ZendaDex.Core.Extensions
{
    /// <summary>
    /// Fluent set-up of data grid columns and sort descriptions, e.g.
    /// new GridNumericColumn().Column("Retail").Currency().
    /// </summary>
    public static class GridColumnExtensions
    {
        /// <summary>
        /// Maps the column to the row property mappingName; the header shows header, or the
        /// property name when no header is given.
        /// </summary>
        public static T Column<T>(this T column, string mappingName, string header = null) where T : GridColumn
        {
            column.MappingName = mappingName;
            column.HeaderText = header ?? mappingName;
            return column;
        }

        /// <summary>
        /// Maps the column to mappingName and draws each cell with a new cellType (a cell class
        /// with a parameterless constructor), bound to the row.
        /// </summary>
        public static GridTemplateColumn Column(this GridTemplateColumn column, string mappingName, Type cellType)
        {
            column.MappingName = mappingName;
            column.HeaderText = mappingName;
            column.CellTemplate = new DataTemplate(cellType);
            return column;
        }

        /// <summary>
        /// Sorts on the column mapped to columnName.
        /// </summary>
        public static SortColumnDescription Column(this SortColumnDescription description, string columnName)
        {
            description.ColumnName = columnName;
            return description;
        }

        /// <summary>
        /// Shows the numbers as currency with two decimals.
        /// </summary>
        public static GridNumericColumn Currency(this GridNumericColumn column)
        {
            column.Format = "C";
            column.NumberDecimalDigits = 2;
            return column;
        }

        /// <summary>
        /// Shows the numbers without decimals.
        /// </summary>
        public static GridNumericColumn NoDecimal(this GridNumericColumn column)
        {
            column.NumberDecimalDigits = 0;
            return column;
        }
    }
}
