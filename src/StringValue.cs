/*
 * Attribute that carries one string, set only by its constructor and read through Value.
 */
using System;

namespace ZendaDex.Core
{
    public class StringValue : Attribute
    {
        private string _value;

        public StringValue(string value)
        {
            _value = value;
        }

        public string Value
        {
            get { return _value; }
        }

    }
}
