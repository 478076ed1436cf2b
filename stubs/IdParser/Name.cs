// Stands in for IdParser.Name.
namespace IdParser
{
    /// <summary>
    /// The holder's name.
    /// </summary>
    public class Name
    {
        public string First { get; set; }

        public string Last { get; set; }
    }
}
