/*
 * Extension methods that read and write instance fields and properties, and call instance methods,
 * by name through reflection. Each lookup searches the object's runtime type and then each base
 * type in turn. Getters return a caller-supplied default instead of throwing. Setters and DoMethod
 * throw on a null target and report a missing member through their return value.
 */
using System;
using System.Reflection;

namespace ZendaDex.Core.Classes
{
	public static class ReflectionHelper
	{
		/// <summary>
		/// Walks up through BaseType until a public or non-public instance field with this name is
		/// found, because a lookup on a derived type does not return private fields of its base
		/// classes; returns null when the chain ends.
		/// </summary>
		private static FieldInfo GetFieldInfo(Type type, string fieldName)
		{
			FieldInfo rezult;
			do
			{
				rezult = type.GetField(fieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				type = type.BaseType;
			}
			while (rezult == null && type != null);
			return rezult;
		}

		/// <summary>
		/// A null object, a missing field, or a value that is not a TFieldType all yield
		/// defaultValue; a null field value does too, since the is test fails on null.
		/// </summary>
		public static TFieldType GetFieldValue<TFieldType>(this object obj, string fieldName, TFieldType defaultValue = default(TFieldType))
		{
			if (obj == null)
			{
				return defaultValue;
			}
			Type type = obj.GetType();
			var finfo = GetFieldInfo(type, fieldName);
			if (finfo == null)
			{
				return defaultValue;
			}
			var fval = finfo.GetValue(obj);
			if (fval is TFieldType)
			{
				return (TFieldType)fval;
			}
			return defaultValue;
		}

		/// <summary>
		/// Only a missing field returns false; the value is passed to SetValue unchanged, so a
		/// value of the wrong type makes SetValue throw.
		/// </summary>
		public static bool SetFieldValue(this object obj, string fieldName, object val)
		{
			if (obj == null)
			{
				throw new ArgumentNullException(nameof(obj));
			}
			Type type = obj.GetType();
			var finfo = GetFieldInfo(type, fieldName);
			if (finfo == null)
			{
				return false;
			}
			finfo.SetValue(obj, val);
			return true;
		}

		/// <summary>
		/// Same base-type walk as GetFieldInfo, for properties.
		/// </summary>
		private static PropertyInfo GetPropertyInfo(Type type, string propertyName)
		{
			PropertyInfo rezult;
			do
			{
				rezult = type.GetProperty(propertyName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				type = type.BaseType;
			}
			while (rezult == null && type != null);
			return rezult;
		}

		public static TPropertyType GetPropertyValue<TPropertyType>(this object obj, string propertyName, TPropertyType defaultValue = default(TPropertyType))
		{
			if (obj == null)
			{
				return defaultValue;
			}
			Type type = obj.GetType();
			var pinfo = GetPropertyInfo(type, propertyName);
			if (pinfo == null)
			{
				return defaultValue;
			}
			var pval = pinfo.GetValue(obj);
			if (pval is TPropertyType)
			{
				return (TPropertyType)pval;
			}
			return defaultValue;
		}

		public static bool SetPropertyValue(this object obj, string propertyName, object val)
		{
			if (obj == null)
			{
				throw new ArgumentNullException(nameof(obj));
			}
			Type type = obj.GetType();
			var pinfo = GetPropertyInfo(type, propertyName);
			if (pinfo == null)
			{
				return false;
			}
			// An unchanged value skips the setter, so true means a write happened; false covers
			// both a missing property and an equal value.
			if (AcuallyEquals(val, pinfo.GetValue(obj)))
			{
				return false;
			}
			pinfo.SetValue(obj, val);
			return true;
		}

		/// <summary>
		/// Boxed value types are separate objects, so after the reference check they need the typed
		/// comparisons below; unlisted types, or mixed types such as int and long, compare unequal.
		/// </summary>
		private static bool AcuallyEquals(object obj1, object obj2)
		{
			if (obj1 == obj2)
			{
				return true;
			}
			if (obj1 == null && obj2 == null)
			{
				return true;
			}
			if (obj1 is string && obj2 is string)
			{
				return (string)obj1 == (string)obj2;
			}
			if (obj1 is int && obj2 is int)
			{
				return (int)obj1 == (int)obj2;
			}
			if (obj1 is decimal && obj2 is decimal)
			{
				return (decimal)obj1 == (decimal)obj2;
			}
			if (obj1 is float && obj2 is float)
			{
				return (float)obj1 == (float)obj2;
			}
			if (obj1 is long && obj2 is long)
			{
				return (long)obj1 == (long)obj2;
			}
			if (obj1 is bool && obj2 is bool)
			{
				return (bool)obj1 == (bool)obj2;
			}
			if (obj1 is char && obj2 is char)
			{
				return (char)obj1 == (char)obj2;
			}
			if (obj1 is DateTime && obj2 is DateTime)
			{
				return (DateTime)obj1 == (DateTime)obj2;
			}
			return false;
		}

		/// <summary>
		/// Default GetProperty sees public properties only, unlike GetPropertyInfo; a null or blank
		/// name returns false.
		/// </summary>
		public static bool HasProperty(this Type obj, string propertyName)
		{
			if (propertyName.IsEmpty())
			{
				return false;
			}
			return obj.GetProperty(propertyName) != null;
		}

		public static MethodInfo GetMethodInfo(this Type type, string methodName)
		{
			MethodInfo rezult;
			do
			{
				rezult = type.GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				type = type.BaseType;
			}
			while (rezult == null && type != null);
			return rezult;
		}

		public static object DoMethod(this object obj, string methodName, params object[] parameters)
		{
			if (obj == null)
			{
				throw new ArgumentNullException(nameof(obj));
			}
			Type type = obj.GetType();
			var minfo = GetMethodInfo(type, methodName);
			// Null comes back both when no method is found and when the method returns null or
			// void.
			if (minfo != null)
			{
				return minfo.Invoke(obj, parameters);
			}
			return null;
		}
	}
}
