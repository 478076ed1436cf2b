/*
 * Represents one key/value form field with a flag saying whether its value is encrypted. The flag
 * is false unless a caller passes true, both in the parameterless constructor and through the
 * optional argument.
 */
namespace ZendaDex.Core.Models
{
    public class FormInput
    {
        #region Class Properties

        public string Key { get; set; }
        public string Value { get; set; }
        public bool Encrypted { get; set; }

        #endregion Class Properties

        #region Constructors and Destructors

        public FormInput()
        {
            this.Encrypted = false;
        }

        public FormInput(string _key, string _value, bool _encypted = false)
        {
            this.Key = _key;
            this.Value = _value;
            this.Encrypted = _encypted;
        }

        #endregion Constructors and Destructors

        #region Public Methods

        /// <summary>
        /// Static shorthand that forwards straight to the matching constructor.
        /// </summary>
        public static FormInput Create(string _key, string _value, bool _encypted = false)
        {
            return new FormInput(_key, _value, _encypted);
        }

        #endregion Public Methods
    }
}
