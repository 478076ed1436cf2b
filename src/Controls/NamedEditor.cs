/*
 * Editor carrying an ID and a name for INamedControl, with Value reading and writing its Text;
 * ValueExsists is false for null or empty text.
 */
using ZendaDex.Core.Controls;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class NamedEditor : Editor, INamedControl
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public string Value
        {
            get { return Text; }
            set { Text = value; }
        }

        public bool ValueExsists => !string.IsNullOrEmpty(Value);

        public NamedEditor(string name)
        {
            Name = name;
        }

    }
}
