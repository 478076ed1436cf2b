/*
 * Copies values from one object's properties onto same-named settable properties of another, using
 * reflection over the properties each runtime type declares itself. CopyPropertyValuesNotNulls is
 * the variant that leaves a destination property untouched when the source value is null. Both
 * return the destination object.
 */
using System.Linq;
using System.Reflection;
using ZendaDex.Core.Extensions;

namespace ZendaDex.Core.Helpers
{
    public static class AutoMapper
    {
        public static TDest CopyPropertyValuesNotNulls<TDest>(object srcObject, TDest destObject)
        {
            return CopyPropertyValues(srcObject, destObject, false);
        }

        public static TDest CopyPropertyValues<TDest>(object srcObject, TDest destObject, bool copyIfNull = true)
        {
            if (srcObject != null && destObject != null)
            {
                // Source values are read once into a name-keyed dictionary before the loop. Only
                // properties declared on the source's own runtime type are included, not inherited
                // ones.
                var srcProperties = srcObject.GetType().GetTypeInfo().DeclaredProperties.ToDictionary(i => i.Name, i => i.GetValue(srcObject));

                var destProperties = destObject.GetType().GetTypeInfo().DeclaredProperties;

                foreach (var destProperty in destProperties)
                    try
                    {
                        object value = null;

                        // Read-only destination properties have no setter and are passed over.
                        if (destProperty.SetMethod == null)
                            continue;

                        if (!srcProperties.TryGetValue(destProperty.Name, out value))
                            continue;

                        // Values that the IsPrimitive extension rejects are skipped, so nested
                        // objects are not copied.
                        if (!value.IsPrimitive())
                            continue;

                        if (!copyIfNull && value == null)
                            continue;

                        destProperty.SetValue(destObject, value);
                    }
                    catch (System.Exception ex)
                    {
                        // A failure on one property is reported to the crash service, and the loop
                        // goes on with the next property.
                        IOC.Services.Crash.Push(ex);
                    }
            }

            return destObject;
        }
    }
}
