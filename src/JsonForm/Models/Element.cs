using System.Collections.Generic;

namespace ZendaDex.Core.JsonForm.Models
{
    /// <summary>
    /// One described field of a form. Its type selects the control built for it, and the other
    /// members configure that control.
    /// </summary>
    public class Element
    {
        /// <summary>
        /// The three lists start empty so that a control can read their Count or iterate them when
        /// the description leaves them out.
        /// </summary>
        public Element()
        {
            // For a list element this holds key/label pairs in alternating order; for a dropdown
            // each entry is both the key and the label.
            values = new List<string>();
            // These are nested child elements, which may contain further children.
            elements = new List<Element>();
            // These are name/value pairs that belong to the element.
            map = new List<Map>();
        }

        //
        // Summary:
        //     Gets or sets the index of the element.
        //
        // Value:
        //     The index.
        public int index { get; set; }


        //
        // Summary:
        //     Gets or sets the identifier of the element.
        //
        // Value:
        //     The identifier.
        public string id { get; set; }


        //
        // Summary:
        //     Gets or sets the download id of the element.
        //
        // Value:
        //     The download identifier.
        public string id_dl { get; set; }


        //
        // Summary:
        //     Gets or sets the type of the element.
        //
        // Value:
        //     The type.
        public string type { get; set; }


        //
        // Summary:
        //     Gets or sets the label.
        //
        // Value:
        //     The label.
        public string label { get; set; }


        //
        // Summary:
        //     Gets or sets the placeholder.
        //
        // Value:
        //     The placeholder.
        public string placeholder { get; set; }


        //
        // Summary:
        //     Gets or sets the value.
        //
        // Value:
        //     The value.
        public string value { get; set; }


        //
        // Summary:
        //     Gets or sets the minimum allowed value.
        //
        // Value:
        //     The minimum.
        public int min { get; set; }


        //
        // Summary:
        //     Gets or sets the maximum allowed value.
        //
        // Value:
        //     The maximum.
        public int max { get; set; }


        //
        // Summary:
        //     Gets or sets the height in pixels.
        //
        // Value:
        //     The height.
        public int height { get; set; }


        //
        // Summary:
        //     Gets or sets the width in pixels.
        //
        // Value:
        //     The width.
        public int width { get; set; }


        //
        // Summary:
        //     Gets or sets a value indicating whether this ZendaDex.Core.JsonForm.Models.Element
        //     is required.
        //
        // Value:
        //     true if required; otherwise, false.
        public bool required { get; set; }


        //
        // Summary:
        //     Gets or sets the required text.
        //
        // Value:
        //     The required text.
        public string requiredtext { get; set; }


        //
        // Summary:
        //     Gets or sets the error text.
        //
        // Value:
        //     The error text.
        public string errortext { get; set; }


        //
        // Summary:
        //     Gets or sets a value indicating whether this ZendaDex.Core.JsonForm.Models.Element
        //     is selected.
        //
        // Value:
        //     true if selected; otherwise, false.
        public bool selected { get; set; }


        //
        // Summary:
        //     Gets or sets a value indicating whether this ZendaDex.Core.JsonForm.Models.Element
        //     is disabled.
        //
        // Value:
        //     true if disabled; otherwise, false.
        public bool disabled { get; set; }


        //
        // Summary:
        //     Gets or sets a value indicating whether this ZendaDex.Core.JsonForm.Models.Element
        //     is total amount.
        //
        // Value:
        //     true if totalamount; otherwise, false.
        public bool totalamount { get; set; }


        //
        // Summary:
        //     Gets or sets a value indicating whether this ZendaDex.Core.JsonForm.Models.Element
        //     is add value.
        //
        // Value:
        //     true if addvalue; otherwise, false.
        public bool addvalue { get; set; }


        //
        // Summary:
        //     Gets or sets the font size.
        //
        // Value:
        //     The size of the font.
        public int fontsize { get; set; }


        //
        // Summary:
        //     Gets or sets the margin.
        //
        // Value:
        //     The margin.
        public int margin { get; set; }


        //
        // Summary:
        //     Gets or sets the mask.
        //
        // Value:
        //     The mask.
        public string mask { get; set; }


        //
        // Summary:
        //     Gets or sets the color of the backgrownd.
        //
        // Value:
        //     The color of the background.
        public string backgroundcolor { get; set; }


        //
        // Summary:
        //     Gets or sets the color of the text.
        //
        // Value:
        //     The color of the text.
        public string textcolor { get; set; }


        //
        // Summary:
        //     Gets or sets the align of the text.
        //
        // Value:
        //     The align of the text.
        public string textalign { get; set; }


        //
        // Summary:
        //     Gets or sets the type of the keyboard.
        //
        // Value:
        //     The type of the keyboard.
        public string keyboard { get; set; }


        //
        // Summary:
        //     Gets or sets the command or action to perform when tapped.
        //
        // Value:
        //     The command of tap.
        public string ontap { get; set; }


        //
        // Summary:
        //     Gets or sets the list of alternate values.
        //
        // Value:
        //     The list of values.
        public List<string> values { get; set; }


        //
        // Summary:
        //     Gets or sets the list of child elements.
        //
        // Value:
        //     The list of elements.
        public List<Element> elements { get; set; }


        //
        // Summary:
        //     Gets or sets the collection of names and values
        //
        // Value:
        //     The map of elements.
        public List<Map> map { get; set; }
    }
}
