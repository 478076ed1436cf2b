/*
 * Data grid text column whose header text and mapping name are both set to the single column name
 * passed in.
 */
using Syncfusion.SfDataGrid.XForms;

namespace ZendaDex.Core.Controls
{
    public class CustomGridTextColumn : GridTextColumn
    {
        public CustomGridTextColumn(string columnName)
        {
            HeaderText = columnName;
            MappingName = columnName;
        }

        /// <summary>
        /// Returns a plain GridTextColumn, not this subclass.
        /// </summary>
        public new static GridTextColumn Create(string columnName)
        {
            var column = new GridTextColumn() { HeaderText = columnName, MappingName = columnName };
            return column;
        }
    }
}
