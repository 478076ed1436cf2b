using ZendaDex.Core.Helpers;

namespace ZendaDex.Core.Extensions
{
    /// <summary>
    /// Copies same-named simple properties from one object into another through AutoMapper and
    /// returns the target, so calls chain: Create().CopyFrom(item).
    /// </summary>
    public static class CopyExtensions
    {
        public static T CopyFrom<T>(this T target, object source)
        {
            return AutoMapper.CopyPropertyValues(source, target);
        }

        /// <summary>
        /// CopyFrom with the source's type named, as in Create().CopyFrom&lt;Target, Source&gt;(item).
        /// </summary>
        public static T CopyFrom<T, TSource>(this T target, TSource source)
        {
            return AutoMapper.CopyPropertyValues(source, target);
        }

        /// <summary>
        /// A new T holding the same-named values of source: record.Create&lt;HistroyRecordModel&gt;().
        /// </summary>
        public static T Create<T>(this object source) where T : new()
        {
            return new T().CopyFrom(source);
        }

        /// <summary>
        /// As CopyFrom, but null source values leave the target's values as they are.
        /// </summary>
        public static T CopyFromNotNulls<T>(this T target, object source)
        {
            return AutoMapper.CopyPropertyValuesNotNulls(source, target);
        }
    }
}
