/*
 * Plain mutable holders for a slide menu entry and its category, with no logic: all members are
 * public auto-properties, filled through object initializers.
 */
using System;

namespace ZendaDex.Core
{
	public class SlideMenuItem
	{
		public string Title { get; set; }
		public string IconSource { get; set; } 
		public Type TargetType { get; set; }
		public object Data { get; set; }
        public MenuEnums MenuEnum { get; set; }
        public string MinimumApiVersion { get; set; }
        public Category Category { get; set; }
        public SlideMenuItem() { }
    }

    public class Category
    {
        public int CategoryId { get; set; }
        public string CategoryDesc { get; set; }
        public Category() { }
    }
}
