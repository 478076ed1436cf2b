// Stand-in for Syncfusion's DataGridStyle (Syncfusion.SfDataGrid.XForms package): the colours and
// lines of a grid. Derived styles override the properties they change.
using Xamarin.Forms;

namespace Syncfusion.SfDataGrid.XForms
{
    public class DataGridStyle
    {
        public virtual GridLinesVisibility GridLinesVisibility { get; set; } = GridLinesVisibility.Horizontal;
        public virtual float HeaderCellBorderWidth { get; set; } = 1;
        public virtual float GridCellBorderWidth { get; set; } = 1;
        public virtual Color HeaderBackgroundColor { get; set; } = Color.White;
        public virtual Color HeaderForegroundColor { get; set; } = Color.Black;
    }

    /// <summary>
    /// Colours of one row, as a QueryRowStyle handler sets them.
    /// </summary>
    public class RowStyle
    {
        public Color BackgroundColor { get; set; } = Color.Default;
        public Color ForegroundColor { get; set; } = Color.Default;
    }
}
