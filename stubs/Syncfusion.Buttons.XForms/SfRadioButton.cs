// Stand-in for Syncfusion's SfRadioButton and SfRadioGroup (Syncfusion.Buttons.XForms package): a
// button that is checked by a click, and a stack that keeps one of its radio buttons checked.
using System;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class SfRadioButton : SfButton
    {
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool?), typeof(SfRadioButton), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfRadioButton)b).StateChanged?.Invoke(b, new StateChangedEventArgs((bool?)n)));

        public SfRadioButton()
        {
            Clicked += (sender, e) => IsChecked = true;
        }

        /// <summary>
        /// Setting it raises StateChanged when the value changes.
        /// </summary>
        public bool? IsChecked
        {
            get => (bool?)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        public event EventHandler<StateChangedEventArgs> StateChanged;
    }

    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(bool? isChecked)
        {
            IsChecked = isChecked;
        }

        public bool? IsChecked { get; }
    }

    /// <summary>
    /// When one of its radio buttons becomes checked, the others are unchecked.
    /// </summary>
    public class SfRadioGroup : StackLayout
    {
        protected override void OnChildAdded(Element child)
        {
            base.OnChildAdded(child);
            if (child is SfRadioButton button)
            {
                button.StateChanged += OnButtonStateChanged;
            }
        }

        protected override void OnChildRemoved(Element child, int oldLogicalIndex)
        {
            base.OnChildRemoved(child, oldLogicalIndex);
            if (child is SfRadioButton button)
            {
                button.StateChanged -= OnButtonStateChanged;
            }
        }

        private void OnButtonStateChanged(object sender, StateChangedEventArgs e)
        {
            if (e.IsChecked != true)
            {
                return;
            }
            foreach (var child in Children)
            {
                if (child != sender && child is SfRadioButton other && other.IsChecked == true)
                {
                    other.IsChecked = false;
                }
            }
        }
    }
}
