using System.Collections.Generic;
using ZendaDex.Core.Controls;
using Xamarin.Forms;

namespace ZendaDex.Core.Classes
{
	public static class ViewList
	{
		public static IList<View> Create(View control = null)
		{
			IList<View> list = new List<View>();
			return AddView(list, control);
		}

		public static IList<View> AddView(this IList<View> list, View control, bool hide = false)
		{
			// hide lets callers chain conditional views without breaking the fluent call chain.
			if (control != null && !hide)
			{
				list.Add(control);
			}
			return list;
		}

		public static IList<View> AddSeperator(this IList<View> list, int height)
		{
			// Zero or negative heights add nothing rather than an empty separator.
			if (height > 0)
			{
				list.Add(CustomSeperator.GetView(height));
			}
			return list;
		}

	}
}
