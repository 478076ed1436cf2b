/*
 * Extension methods that pass a list of views, with its spacing and padding, to
 * CustomLayout.Layout and return the AbsoluteLayout it builds.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using ZendaDex.Core.Controls;

namespace ZendaDex.Core.Classes
{
    /// <summary>
    /// Ends a ViewList chain with the page layout: ViewList.Create().AddView(a).AddView(b).Layout().
    /// </summary>
    public static class ViewLayout
    {
        public static AbsoluteLayout Layout(this IList<View> controls, LayoutOptions verticalOptions, double spacing = 0, int padding = 0)
        {
            return CustomLayout.Layout(controls, verticalOptions, spacing, padding);
        }

        /// <summary>
        /// Without verticalOptions, CustomLayout's shorter overload decides the vertical placement;
        /// spacing and padding still default to 0.
        /// </summary>
        public static AbsoluteLayout Layout(this IList<View> controls, double spacing = 0, int padding = 0)
        {
            return CustomLayout.Layout(controls, spacing, padding);
        }
    }
}
