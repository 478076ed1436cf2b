// Stand-in for the event arguments and enumerations of Syncfusion's SfComboBox
// (Syncfusion.SfComboBox.XForms package).
using System;

namespace Syncfusion.XForms.ComboBox
{
    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(object value)
        {
            Value = value;
        }

        /// <summary>
        /// The newly selected item; null when the selection was cleared.
        /// </summary>
        public object Value { get; }
    }

    public class ValueChangedEventArgs : EventArgs
    {
        public ValueChangedEventArgs(string value)
        {
            Value = value;
        }

        /// <summary>
        /// The new text.
        /// </summary>
        public string Value { get; }
    }

    public enum ComboBoxMode
    {
        Classic,
        Material,
        Advanced,
        SuggestionSearch
    }

    public enum SuggestionMode
    {
        StartsWith,
        Contains
    }

    public enum SuggestionBoxPlacement
    {
        Bottom,
        Top,
        FromBottom
    }

    public enum OccurrenceMode
    {
        None,
        FirstOccurence
    }
}
