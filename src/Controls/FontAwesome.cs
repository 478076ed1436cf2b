using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    /// <summary>
    /// Glyphs of the FontAwesome 4 icon font used on buttons, and the font's name per platform.
    /// </summary>
    public static class FontAwesome
    {
        #region Glyphs

        public const string FABarcode = "\uf02a";
        public const string FACamera = "\uf030";
        public const string FAExpand = "\uf065";
        public const string FAKeyboardO = "\uf11c";
        public const string FALightbulbO = "\uf0eb";
        public const string FAPencilSquareO = "\uf044";
        public const string FATrashO = "\uf014";

        #endregion

        /// <summary>
        /// Android names the font by its asset file and family; iOS by the family alone.
        /// </summary>
        public static string FontName()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    return "fontawesome-webfont.ttf#FontAwesome";
                default:
                    return "FontAwesome";
            }
        }
    }
}
