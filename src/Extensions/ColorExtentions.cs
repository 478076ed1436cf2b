using System;
using System.Globalization;
using System.Reflection;
using Xamarin.Forms;

namespace ZendaDex.Core.Extensions
{
    /// <summary>
    /// Turns the colour text of the branding into a Color. The text may be a colour name
    /// ("Navy"), hex with or without '#' ("009ADE", "#FF009ADE") or a decimal "R, G, B" or
    /// "R, G, B, A" list ("0, 154, 222").
    /// </summary>
    public static class ColorExtentions
    {
        public static Color ToColor(this string color)
        {
            if (string.IsNullOrWhiteSpace(color))
            {
                return Color.Default;
            }

            var text = color.Trim();

            // "R, G, B" or "R, G, B, A" with 0-255 parts.
            if (text.Contains(","))
            {
                var parts = text.Split(',');
                if (parts.Length == 3 || parts.Length == 4)
                {
                    var values = new int[4] { 0, 0, 0, 255 };
                    for (var i = 0; i < parts.Length; i++)
                    {
                        if (!int.TryParse(parts[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out values[i]))
                        {
                            return Color.Default;
                        }
                    }
                    return Color.FromRgba(values[0], values[1], values[2], values[3]);
                }
                return Color.Default;
            }

            // A named colour such as "CadetBlue", matched without regard to case.
            foreach (var field in typeof(Color).GetRuntimeFields())
            {
                if (field.IsStatic && field.IsPublic && field.FieldType == typeof(Color) && string.Equals(field.Name, text, StringComparison.OrdinalIgnoreCase))
                {
                    return (Color)field.GetValue(null);
                }
            }

            // Hex digits, with or without the leading '#': RGB, ARGB, RRGGBB or AARRGGBB.
            var hex = text.TrimStart('#');
            if (IsHex(hex) && (hex.Length == 3 || hex.Length == 4 || hex.Length == 6 || hex.Length == 8))
            {
                return Color.FromHex("#" + hex);
            }

            return Color.Default;
        }

        static bool IsHex(string text)
        {
            foreach (var c in text)
            {
                if (!Uri.IsHexDigit(c))
                {
                    return false;
                }
            }
            return text.Length > 0;
        }
    }
}
