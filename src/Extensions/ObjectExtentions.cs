using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Newtonsoft.Json;

namespace ZendaDex.Core.Extensions
{
    /// <summary>
    /// Helpers on any object: JSON text, defaults for nulls, building objects from arguments and
    /// picking between two values.
    /// </summary>
    public static class ObjectExtentions
    {
        static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };

        /// <summary>
        /// The object as JSON text; null gives "null".
        /// </summary>
        public static string ToJson(this object obj)
        {
            return JsonConvert.SerializeObject(obj, JsonSettings);
        }

        /// <summary>
        /// Picks ifTrue when the condition holds, otherwise ifFalse. Example:
        /// (name.IsEmpty()).Eval("", "Please enter a name.") gives the message only for an empty
        /// name.
        /// </summary>
        public static T Eval<T>(this bool condition, T ifFalse, T ifTrue)
        {
            return condition ? ifTrue : ifFalse;
        }

        /// <summary>
        /// The object itself, or a new empty one when it is null: "" for strings, an empty array
        /// for arrays, otherwise the type's parameterless constructor. Types without one give
        /// null back.
        /// </summary>
        public static T GetObjectIfNull<T>(this T obj)
        {
            if (obj != null)
            {
                return obj;
            }

            var type = typeof(T);
            if (type == typeof(string))
            {
                return (T)(object)string.Empty;
            }
            if (type.IsArray)
            {
                return (T)(object)Array.CreateInstance(type.GetElementType(), 0);
            }

            var info = type.GetTypeInfo();
            if (info.IsValueType || info.IsAbstract || info.IsInterface ||
                !info.DeclaredConstructors.Any(c => c.IsPublic && !c.IsStatic && c.GetParameters().Length == 0))
            {
                return obj;
            }

            return (T)Activator.CreateInstance(type);
        }

        /// <summary>
        /// Builds a T through the public constructor that fits the arguments. Trailing null
        /// arguments are left out first, so (services, null) prefers T(services) over
        /// T(services, data); when no constructor takes that many, fewer leading arguments are
        /// tried down to T(), and only then the nulls are passed. Among fitting constructors of one
        /// length, the one with the most specific (non-object) parameters wins.
        /// </summary>
        public static T GetObject<T>(params object[] args)
        {
            args = args ?? new object[] { null };

            var count = args.Length;
            while (count > 0 && args[count - 1] == null)
            {
                count--;
            }

            var constructors = typeof(T).GetTypeInfo().DeclaredConstructors
                .Where(c => c.IsPublic && !c.IsStatic)
                .ToList();

            var lengths = Enumerable.Range(0, count + 1).Reverse()
                .Concat(Enumerable.Range(count + 1, args.Length - count));

            foreach (var length in lengths)
            {
                ConstructorInfo best = null;
                var bestScore = -1;

                foreach (var constructor in constructors)
                {
                    var score = Fits(constructor.GetParameters(), args, length);
                    if (score > bestScore)
                    {
                        best = constructor;
                        bestScore = score;
                    }
                }

                if (best != null)
                {
                    try
                    {
                        return (T)best.Invoke(args.Take(length).ToArray());
                    }
                    catch (TargetInvocationException ex) when (ex.InnerException != null)
                    {
                        ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                        throw;
                    }
                }
            }

            throw new MissingMethodException($"{typeof(T).Name} has no public constructor for {args.Length} argument(s).");
        }

        /// <summary>
        /// True for null and for values that are copied as a whole: numbers, bool, char, enums,
        /// strings, decimal, dates, time spans and Guids (nullable or not).
        /// </summary>
        public static bool IsPrimitive(this object value)
        {
            if (value == null)
            {
                return true;
            }

            var type = value.GetType();
            var info = type.GetTypeInfo();
            return info.IsPrimitive || info.IsEnum ||
                   type == typeof(string) || type == typeof(decimal) ||
                   type == typeof(DateTime) || type == typeof(DateTimeOffset) ||
                   type == typeof(TimeSpan) || type == typeof(Guid);
        }

        /// <summary>
        /// -1 when the first length arguments do not fit the parameters, otherwise the number of
        /// parameters more specific than object.
        /// </summary>
        static int Fits(ParameterInfo[] parameters, object[] args, int length)
        {
            if (parameters.Length != length)
            {
                return -1;
            }

            var score = 0;
            for (var i = 0; i < length; i++)
            {
                var parameterType = parameters[i].ParameterType;
                var parameterInfo = parameterType.GetTypeInfo();
                if (args[i] == null)
                {
                    if (parameterInfo.IsValueType && Nullable.GetUnderlyingType(parameterType) == null)
                    {
                        return -1;
                    }
                }
                else if (!parameterInfo.IsAssignableFrom(args[i].GetType().GetTypeInfo()))
                {
                    return -1;
                }

                if (parameterType != typeof(object))
                {
                    score++;
                }
            }
            return score;
        }
    }
}
