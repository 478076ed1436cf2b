/*
 * Syncfusion tab view with a fixed look: a 0072bc selection indicator 10 thick along the bottom of
 * the selected tab, headers on top on white, and scrolling when the tabs overflow.
 */
using Syncfusion.XForms.TabView;
using Xamarin.Forms;

namespace ZendaDex.Core.CustomControls
{
    public class CustomTabView : SfTabView
    {
          SelectionIndicatorSettings selectionIndicatorSettings;

        public CustomTabView(TabItemCollection tabItems = null)
        {
            selectionIndicatorSettings = new SelectionIndicatorSettings()
            {
                Color = Color.FromHex("0072bc"),
                Position = SelectionIndicatorPosition.Bottom,
                StrokeThickness = 10
            };

            // Assigned appearance configuration to the SelectionIndicatorSettings property
            SelectionIndicatorSettings = selectionIndicatorSettings;

            //Set Overflow mode
            this.OverflowMode = OverflowMode.Scroll;

            this.TabHeaderPosition = TabHeaderPosition.Top;
            this.TabHeaderBackgroundColor = Color.White;

            // A null collection leaves the default Items in place rather than replacing them.
            if (tabItems != null)
            {
                this.Items = tabItems;
            }
        }
    }
}
