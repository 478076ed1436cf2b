// Stand-in for the event arguments of Syncfusion's SfDataGrid (Syncfusion.SfDataGrid.XForms
// package).
using System;
using System.Collections.Generic;

namespace Syncfusion.SfDataGrid.XForms
{
    /// <summary>
    /// Row and column of a cell; row 0 is the header row, so data row i is RowIndex i + 1.
    /// </summary>
    public struct RowColumnIndex
    {
        public RowColumnIndex(int rowIndex, int columnIndex)
        {
            RowIndex = rowIndex;
            ColumnIndex = columnIndex;
        }

        public int RowIndex { get; }
        public int ColumnIndex { get; }
    }

    public class GridTappedEventArgs : EventArgs
    {
        public GridTappedEventArgs(object rowData, RowColumnIndex rowColumnIndex)
        {
            RowData = rowData;
            RowColumnIndex = rowColumnIndex;
        }

        /// <summary>
        /// The row object that was tapped.
        /// </summary>
        public object RowData { get; }
        public RowColumnIndex RowColumnIndex { get; }
    }

    public class GridLongPressedEventArgs : EventArgs
    {
        public GridLongPressedEventArgs(object rowData, RowColumnIndex rowColumnIndex)
        {
            RowData = rowData;
            RowColumnIndex = rowColumnIndex;
        }

        public object RowData { get; }
        public RowColumnIndex RowColumnIndex { get; }
    }

    public class GridSelectionChangedEventArgs : EventArgs
    {
        public GridSelectionChangedEventArgs(IList<object> addedItems, IList<object> removedItems)
        {
            AddedItems = addedItems;
            RemovedItems = removedItems;
        }

        public IList<object> AddedItems { get; }
        public IList<object> RemovedItems { get; }
    }

    /// <summary>
    /// Asks for the style of one row; a handler sets Style and Handled.
    /// </summary>
    public class QueryRowStyleEventArgs : EventArgs
    {
        public QueryRowStyleEventArgs(object rowData, int rowIndex)
        {
            RowData = rowData;
            RowIndex = rowIndex;
        }

        public object RowData { get; }
        public int RowIndex { get; }
        public RowStyle Style { get; } = new RowStyle();
        public bool Handled { get; set; }
    }
}
