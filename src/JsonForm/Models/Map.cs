namespace ZendaDex.Core.JsonForm.Models
{
    /// <summary>
    /// One name/value pair in an element's map list.
    /// </summary>
    public class Map
    {
        //
        // Summary:
        //     Gets or sets the name.
        //
        // Value:
        //     The name.
        public string name { get; set; }

        //
        // Summary:
        //     Gets or sets the value.
        //
        // Value:
        //     The value.
        public string value { get; set; }
    }
}
