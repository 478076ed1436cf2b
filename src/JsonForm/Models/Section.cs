using System.Collections.Generic;

namespace ZendaDex.Core.JsonForm.Models
{
  /// <summary>
  /// A titled group of elements within a form.
  /// </summary>
  public class Section
  {
    /// <summary>
    /// Elements starts empty so a section with no children can still be iterated.
    /// </summary>
    public Section()
    {
        elements = new List<Element>();
    }

    //
    // Summary:
    //     Gets or sets the header of the section.
    //
    // Value:
    //     The header.
    public string header { get; set; }

    //
    // Summary:
    //     Gets or sets the identifier of the section.
    //
    // Value:
    //     The identifier.
    public string id { get; set; }

    //
    // Summary:
    //     Gets or sets the type of the section.
    //
    // Value:
    //     The type.
    public string type { get; set; }


    //
    // Summary:
    //     Gets or sets the list of child elements.
    //
    // Value:
    //     The list of elements.
    public List<Element> elements { get; set; }
  }
}
