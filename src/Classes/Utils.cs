/*
 * Helpers for parsing numeric strings, rounding decimals, turning dotted version strings into one
 * comparable number, testing values for emptiness and checking camera permission. The parse
 * helpers never throw: null or unparsable input returns the supplied default.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZendaDex.Core.Classes
{
	public static class Utils
	{
		/// <summary>
		/// Up to four dot-separated parts are packed into one long: "1.2.3" gives 1×1000000000 +
		/// 2×1000000 + 3×1000 + 0 = 1002003000. Missing or non-numeric parts count as 0, and parts
		/// past the fourth are ignored.
		/// </summary>
		public static long GetProductVersion(this string version)
		{
			if (version.IsEmpty())
			{
				return 0;
			}

			string[] rez = version.Split('.');
			return rez.FirstOrDefault().TryParseL() * 1000000000 +
				   rez.ElementAtOrDefault(1).TryParseL() * 1000000 +
				   rez.ElementAtOrDefault(2).TryParseL() * 1000 +
				   rez.ElementAtOrDefault(3).TryParseL();
		}

		public static long TryParseL(this string numStr, long def = 0)
		{
			if (numStr == null)
			{
				return def;
			}

			return !long.TryParse(numStr, out long result) ? def : result;
		}

		public static decimal AIMRound(this decimal origVal, int decimalPlaces = 0)
		{
			// Halves round to the even neighbour, so 2.5 gives 2 and 3.5 gives 4.
			return decimal.Round(origVal, decimalPlaces, MidpointRounding.ToEven);
		}

		public static decimal TryParseD(this string numStr, decimal def = 0.00M)
		{
			return numStr == null ? def : (!decimal.TryParse(numStr, out decimal result) ? def : result);
		}

		/// <summary>
		/// The status is only checked, never requested; when it is not granted, an alert is shown
		/// on the given page and the result is false.
		/// </summary>
		public static async Task<bool> CameraPermissions(Page parent)
		{
			PermissionStatus cam = await Permissions.CheckStatusAsync<Permissions.Camera>();
			if (cam != PermissionStatus.Granted)
			{
				await parent.DisplayAlert("Alert!", "Please enable camera permissions for AIM Mobile in your device settings.", "OK");
				return false;
			}
			return true;
		}

		public static int TryParseI(this string numStr, int def = 0)
		{
            if (numStr == null)
            {
				return def;
            }
			// A string with a dot is parsed as decimal and rounded by AIMRound, so "2.5" gives 2
			// and "2.51" gives 3.
			if (numStr.Contains('.'))
			{
				// Round to the closest number if it's a decimal string.
				decimal dval = Utils.TryParseD(numStr, def).AIMRound();
				if (dval > int.MaxValue || dval < int.MinValue)
				{
					// If it's a huge number, then fall back to the default.
					return def;
				}
				return (int)dval;
			}
			return !int.TryParse(numStr, out int result) ? def : result;
		}

		/// <summary>
		/// Null, blank or whitespace strings, numeric zero, false, default DateTime and Guid, zero
		/// TimeSpan and empty byte arrays count as empty; any other non-null value, a double
		/// included, does not.
		/// </summary>
		public static bool IsEmpty(this object inObj)
		{
			if (inObj == null)
			{
				return true;
			}
			switch (inObj)
			{
				case string str:
				{
					var s = (string)str;
					return (s.Trim() == string.Empty);
				}
				case int i1:
				{
					var i = (int)i1;
					return (i == 0);
				}
				case long i:
				{
					var l = (long)i;
					return (l == 0);
				}
				case decimal i2:
				{
					var d = (decimal)i2;
					return (d == Decimal.Zero);
				}
				case short i3:
				{
					var s = (short)i3;
					return (s == 0);
				}
				case bool b:
				{
					var o = (bool)b;
					return (o == false);
				}
				case float f:
				{
					// Floats within 0.0001 of zero count as empty.
					var o = (float)f;
					return (Math.Abs(o) < 0.0001);
				}
				case DateTime d1:
				{
					var dt = (DateTime)d1;
					return (dt == default(DateTime));
				}

				case byte[] bytes:
				{
					var o = (byte[])bytes;
					return (o.Length == 0);
				}

				case Guid guid:
				{
					var o = (Guid)guid;
					return (o == default(Guid));
				}

				case TimeSpan span:
				{
					var o = (TimeSpan)span;
					return (o.TotalSeconds == 0);
				}
			}

			return false;
		}
	}
}
