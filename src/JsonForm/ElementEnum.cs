/*
 * Lists the element types a JSON form can hold. Each member carries a StringValue text equal to
 * its own name, mixed case included.
 */
using ZendaDex.Core.Helpers;

namespace ZendaDex.Core.JsonForm
{
    /// <summary>
    /// The values run from 0 to 32 with no gaps, and each is assigned explicitly. Adding a member
    /// therefore never shifts the existing numbers, but reusing a number would give two names the
    /// same value.
    /// </summary>
    public enum ElementEnum
    {
        /// <summary>
        /// Unknown is 0, so default(ElementEnum) and an unset field both read as Unknown.
        /// </summary>
        [StringValue("Unknown")]
        Unknown = 0,
        [StringValue("entry")]
        entry = 1,
        [StringValue("editor")]
        editor = 2,
        [StringValue("password")]
        password = 3,
        [StringValue("checkbox")]
        checkbox = 4,
        [StringValue("option")]
        option = 5,
        [StringValue("button")]
        button = 6,
        [StringValue("label")]
        label = 7,
        [StringValue("list")]
        list = 8,
        [StringValue("picker")]
        picker = 9,
        [StringValue("dropdown")]
        dropdown = 10,
        [StringValue("cardtype")]
        cardtype = 11,
        [StringValue("cardmonth")]
        cardmonth = 12,
        [StringValue("cardyear")]
        cardyear = 13,
        [StringValue("group")]
        group = 14,
        [StringValue("tableproduct")]
        tableproduct = 15,
        [StringValue("tableprice")]
        tableprice = 16,
        [StringValue("tabledue")]
        tabledue = 17,
        [StringValue("rowcheckbox")]
        rowcheckbox = 18,
        [StringValue("rowoption")]
        rowoption = 19,
        [StringValue("rowproduct")]
        rowproduct = 20,
        [StringValue("rowdue")]
        rowdue = 21,
        [StringValue("webview")]
        webview = 22,
        [StringValue("grid")]
        grid = 23,
        [StringValue("image")]
        image = 24,
        [StringValue("licensemap")]
        licensemap = 25,
        /// <summary>
        /// The attribute text keeps the mixed case of the member name, as ACHSwitch does.
        /// </summary>
        [StringValue("entryWButton")]
        entryWButton = 26,
        [StringValue("selectcustomer")]
        selectcustomer = 27,
        [StringValue("hyperlink")]
        hyperlink = 28,
        [StringValue("ACHSwitch")]
        ACHSwitch = 29,
        [StringValue("sigcapture")]
        sigcapture = 30,
        [StringValue("dupcustomer")]
        dupcustomer = 31,
        /// <summary>
        /// C# allows the trailing comma after the last member, so a new member can be appended
        /// without editing this line.
        /// </summary>
        [StringValue("cdfcheckbox")]
        cdfcheckbox = 32,
    }
}
