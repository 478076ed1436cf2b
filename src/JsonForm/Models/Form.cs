using System.Collections.Generic;

namespace ZendaDex.Core.JsonForm.Models
{
    /// <summary>
    /// The root of a form description. Sections gets no default here, so it stays null unless the
    /// description supplies it.
    /// </summary>
    public class Form
    {
        //
        // Summary:
        //     Gets or sets the title.
        //
        // Value:
        //     The title of the form.
        public string title { get; set; }


        //
        // Summary:
        //     Gets or sets the returnurl.
        //
        // Value:
        //     The returnurl of the form.
        public string returnurl { get; set; }

        //
        // Summary:
        //     Gets or sets the list of sections.
        //
        // Value:
        //     The list of sections.
        public List<Section> sections { get; set; }
    }
}
