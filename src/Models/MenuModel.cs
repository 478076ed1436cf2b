/*
 * Describes one menu entry by its title, target URL and whether it is enabled.
 */
using System;

namespace ZendaDex.Core.Models
{
    [Serializable]
    public class MenuModel
    {
        public string Title { get; set; }
        public string Url { get; set; }
        public bool Enabled { get; set; }
    }
}
