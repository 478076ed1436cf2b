// Stand-in for Syncfusion's SfDataGrid (Syncfusion.SfDataGrid.XForms package): a grid that keeps
// its rows and columns and, without a renderer, is tapped by row index through Tap.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace Syncfusion.SfDataGrid.XForms
{
    /// <summary>
    /// Rows come from ItemsSource, in its order; columns map row properties by MappingName.
    /// </summary>
    public class SfDataGrid : View
    {
        #region [ Bindable properties ]

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(object), typeof(SfDataGrid), null,
                propertyChanged: (b, o, n) => ((SfDataGrid)b).OnItemsSourceChanged(o, n));

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfDataGrid), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfDataGrid)b).OnSelectedItemChanged(n));

        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfDataGrid), -1, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfDataGrid)b).OnSelectedIndexChanged((int)n));

        #endregion

        #region [ Fields ]

        private bool autoGenerateColumns = true;
        private INotifyCollectionChanged observed;
        private bool syncing;
        private readonly List<GridColumn> generatedColumns = new List<GridColumn>();

        #endregion

        #region [ Properties ]

        public object ItemsSource
        {
            get => GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        /// <summary>
        /// Index of the selected row in ItemsSource; -1 when nothing is selected.
        /// </summary>
        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        /// <summary>
        /// The row that was last selected, kept with SelectedItem.
        /// </summary>
        public object CurrentItem { get; private set; }

        /// <summary>
        /// Single by default, so a tapped row becomes the selected row.
        /// </summary>
        public SelectionMode SelectionMode { get; set; } = SelectionMode.Single;

        public Columns Columns { get; } = new Columns();

        public SortColumnDescriptions SortColumnDescriptions { get; } = new SortColumnDescriptions();

        /// <summary>
        /// When true, a text column is added for each public property of the rows that no column
        /// maps yet; turning it off removes those columns again.
        /// </summary>
        public bool AutoGenerateColumns
        {
            get => autoGenerateColumns;
            set
            {
                autoGenerateColumns = value;
                GenerateColumns();
            }
        }

        public DataGridStyle GridStyle { get; set; } = new DataGridStyle();
        public ColumnSizer ColumnSizer { get; set; }
        public ScrollingMode ScrollingMode { get; set; }
        public VerticalOverScrollMode VerticalOverScrollMode { get; set; }
        public GroupingMode GroupingMode { get; set; }
        public double RowHeight { get; set; } = 48;
        public double HeaderRowHeight { get; set; } = 48;
        public int FrozenColumnsCount { get; set; }
        public bool AllowSorting { get; set; }
        public bool AllowTriStateSorting { get; set; }
        public bool AllowDraggingColumn { get; set; }
        public bool AllowResizingColumn { get; set; }
        public bool AllowGroupExpandCollapse { get; set; }
        public bool ShowColumnWhenGrouped { get; set; }

        #endregion

        #region [ Events ]

        public event EventHandler<GridTappedEventArgs> GridTapped;
        public event EventHandler<GridLongPressedEventArgs> GridLongPressed;
        public event EventHandler<GridSelectionChangedEventArgs> SelectionChanged;
        public event EventHandler<QueryRowStyleEventArgs> QueryRowStyle;

        #endregion

        #region [ Taps ]

        /// <summary>
        /// Taps the row at index in ItemsSource: selects it (unless SelectionMode is None), raises
        /// SelectionChanged when the selection moved, then GridTapped with the row.
        /// </summary>
        public void Tap(int index)
        {
            var row = RowAt(index);
            if (SelectionMode != SelectionMode.None)
            {
                SelectRow(row);
            }
            GridTapped?.Invoke(this, new GridTappedEventArgs(row, new RowColumnIndex(index + 1, 0)));
        }

        /// <summary>
        /// Long-presses the row at index in ItemsSource: raises GridLongPressed with the row.
        /// </summary>
        public void LongPress(int index)
        {
            var row = RowAt(index);
            GridLongPressed?.Invoke(this, new GridLongPressedEventArgs(row, new RowColumnIndex(index + 1, 0)));
        }

        #endregion

        #region [ Rows ]

        /// <summary>
        /// The rows as they stand now, in ItemsSource order.
        /// </summary>
        private IList<object> Rows()
        {
            return ItemsSource is IEnumerable items && !(ItemsSource is string)
                ? items.Cast<object>().ToList()
                : new List<object>();
        }

        private object RowAt(int index)
        {
            var rows = Rows();
            if (index < 0 || index >= rows.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index), $"The grid has {rows.Count} rows.");
            }
            return rows[index];
        }

        /// <summary>
        /// A tap selects the row and raises SelectionChanged when the selection moved. Selecting
        /// from code (SelectedItem, SelectedIndex) raises nothing.
        /// </summary>
        private void SelectRow(object row)
        {
            var previous = SelectedItem;
            SelectedItem = row;
            if (!Equals(previous, row))
            {
                var removed = previous == null ? new List<object>() : new List<object> { previous };
                SelectionChanged?.Invoke(this, new GridSelectionChangedEventArgs(new List<object> { row }, removed));
            }
        }

        private void OnSelectedItemChanged(object item)
        {
            if (syncing)
            {
                return;
            }
            syncing = true;
            Follow(SelectedIndexProperty, item == null ? -1 : Rows().IndexOf(item));
            CurrentItem = item;
            syncing = false;
        }

        private void OnSelectedIndexChanged(int index)
        {
            if (syncing || SelectionMode == SelectionMode.None)
            {
                return;
            }
            var rows = Rows();
            syncing = true;
            CurrentItem = index >= 0 && index < rows.Count ? rows[index] : null;
            Follow(SelectedItemProperty, CurrentItem);
            syncing = false;
        }

        private void OnItemsSourceChanged(object oldValue, object newValue)
        {
            if (observed != null)
            {
                observed.CollectionChanged -= OnRowsChanged;
            }
            observed = newValue as INotifyCollectionChanged;
            if (observed != null)
            {
                observed.CollectionChanged += OnRowsChanged;
            }
            OnRowsChanged(this, null);
        }

        private void OnRowsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var rows = Rows();
            if (SelectedItem != null)
            {
                // A selected row that left the source is dropped; one that moved keeps its row.
                Follow(SelectedItemProperty, rows.Contains(SelectedItem) ? SelectedItem : null);
                OnSelectedItemChanged(SelectedItem);
            }
            GenerateColumns();
            if (QueryRowStyle != null)
            {
                for (int i = 0; i < rows.Count; i++)
                {
                    QueryRowStyle(this, new QueryRowStyleEventArgs(rows[i], i + 1));
                }
            }
        }

        private void GenerateColumns()
        {
            if (!autoGenerateColumns)
            {
                generatedColumns.ForEach(column => Columns.Remove(column));
                generatedColumns.Clear();
                return;
            }
            var first = Rows().FirstOrDefault(row => row != null);
            if (first == null)
            {
                return;
            }
            foreach (var property in first.GetType().GetRuntimeProperties())
            {
                if (property.GetMethod == null || !property.GetMethod.IsPublic || property.GetMethod.IsStatic
                    || property.GetIndexParameters().Length > 0
                    || Columns.Any(column => column.MappingName == property.Name))
                {
                    continue;
                }
                var generated = new GridTextColumn { MappingName = property.Name, HeaderText = property.Name };
                generatedColumns.Add(generated);
                Columns.Add(generated);
            }
        }

        /// <summary>
        /// Sets a property the grid keeps in step, only when it differs, so that a binding on it
        /// is not dropped by setting the value it already has.
        /// </summary>
        private void Follow(BindableProperty property, object value)
        {
            if (!Equals(GetValue(property), value))
            {
                SetValue(property, value);
            }
        }

        #endregion
    }
}
