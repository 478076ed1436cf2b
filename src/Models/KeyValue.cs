namespace ZendaDex.Core.Models
{
    /// <summary>
    /// A key and its value, as a form control reports its input.
    /// </summary>
    public class KeyValue<TKey, TValue>
    {
        public TKey Key { get; set; }
        public TValue Value { get; set; }

        public KeyValue(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }
    }
}
