// Stand-in for the enumerations of Syncfusion's SfDataGrid (Syncfusion.SfDataGrid.XForms package).
namespace Syncfusion.SfDataGrid.XForms
{
    public enum SelectionMode
    {
        None,
        Single,
        SingleDeselect,
        Multiple
    }

    public enum ColumnSizer
    {
        None,
        Auto,
        Star,
        LastColumnFill
    }

    public enum ScrollingMode
    {
        Pixel,
        Line
    }

    public enum VerticalOverScrollMode
    {
        Bounce,
        None
    }

    public enum GroupingMode
    {
        Single,
        Multiple
    }

    public enum GridLinesVisibility
    {
        None,
        Horizontal,
        Vertical,
        Both
    }
}
