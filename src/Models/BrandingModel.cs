/*
 * Describes per-environment branding (colors, logos, menu captions and custom menus), loaded from
 * the Branding.json resource into a cached BrandingModel. GetBranding picks one Branding by
 * environment name. BrandingImages resolves each logo lazily: when a URL was stored by
 * LoadBase64Logo, it builds and caches an image from that URL; otherwise it falls back to the file
 * name in the public logo property. Branding.ResetLogos and ResetMenu replace the logo URLs and
 * the menu list on an existing Branding.
 */
using System;
using System.Collections.Generic;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Helpers;
using Xamarin.Forms;

namespace ZendaDex.Core.Models
{
    [Serializable]
    public class Branding
    {
        public string EnvironmentName { get; set; }
        public string AppTitle { get; set; }
        public string RegistrationText { get; set; }
        public string PublicStoreName { get; set; }
        public BrandingColors BrandingColors { get; set; }
        public BrandingImages BrandingImages { get; set; }
        public MenuCaptions MenuCaptions { get; set; }
        public List<MenuModel> CustomMenus { get; set; }

        /// <summary>
        /// Both overloads pass straight to BrandingImages.LoadBase64Logo, so BrandingImages must be
        /// non-null first; this one takes the REST response shape, whose logos are objects carrying
        /// a Url.
        /// </summary>
        public void ResetLogos(AIMSiRestClient.RestResponseModels.BrandingImages brandingImages)
        {
            BrandingImages.LoadBase64Logo(brandingImages);
        }
        /// <summary>
        /// Takes another BrandingImages and copies its private logo URLs, dropping the cached
        /// images.
        /// </summary>
        public void ResetLogos(BrandingImages brandingImages)
        {
            BrandingImages.LoadBase64Logo(brandingImages);
        }

        /// <summary>
        /// Always leaves CustomMenus as a new list, empty when menus is null or empty, and builds
        /// new MenuModel objects carrying Enabled, Title and Url, so later edits to the passed
        /// items do not reach CustomMenus.
        /// </summary>
        public void ResetMenu(List<MenuModel> menus)
        {
            CustomMenus = new List<MenuModel>();
            if (menus?.Count > 0)
            {
                foreach (MenuModel menu in menus)
                {
                    CustomMenus.Add(new MenuModel() { Enabled = menu.Enabled, Title = menu.Title, Url = menu.Url });
                }
            }
        }
    }

    [Serializable]
    public class BrandingColors
    {
        public string Primary { get; set; }
        public string LabelColor { get; set; }
        public string ErrorMessages { get; set; }
        public string MenuBackgroundColor { get; set; }
        public string MenuCellBackgroundColor { get; set; }
        public string MenuCellSelectedColor { get; set; }
        public string MenuCellSeperatorColor { get; set; }
        public string MenuCellTextColor { get; set; }
        public string ViewBackgroundColor { get; set; }
        public string LabelTextErrorColor { get; set; }
        public string EditTextColor { get; set; }
        public string EditBackgroundColor { get; set; }
        public string ButtonTextColor { get; set; }
        public string ButtonBackgroundColor { get; set; }
        public string ListCellTextColor { get; set; }
        public string ListCellBackgroundColor { get; set; }
        public string ListCellSeperatorColor { get; set; }
        public string NavigationBarTextColor { get; set; }
        public string NavigationBarBackgroundColor { get; set; }
        public string NavigationBarHamburgerTextColor { get; set; }
        public string PopupBodyBackgroundColor { get; set; }
        public string PopupBodyTextColor { get; set; }
        public string PopupHeaderBackgroundColor { get; set; }
        public string PopupHeaderTextColor { get; set; }
        public string GridLocationBackgroundColor { get; set; }
        public string GridLocationForegroundColor { get; set; }
        public string SelectionBackgroundColor { get; set; }
        public string SelectionForegroundColor { get; set; }
        public string CCardCellBackgroundColor { get; set; }
        public string CCardCellTextColor { get; set; }

        /// <summary>
        /// Defaults come in three string forms: a six-digit string, a color name, or
        /// comma-separated red, green and blue values such as "0, 154, 222".
        /// </summary>
        public BrandingColors()
        {
            Primary = "000000";
            LabelColor = "Black";
            ErrorMessages = "Red";
            MenuBackgroundColor = "Navy";
            MenuCellBackgroundColor = "0, 154, 222";//00;9A DE
            MenuCellSelectedColor = "0, 154, 222";//00;9A DE
            MenuCellTextColor = "255, 255, 255";
            ViewBackgroundColor = "CadetBlue";
            LabelTextErrorColor = "Yellow";
            EditTextColor = "Black";
            EditBackgroundColor = "White";
            ButtonTextColor = "Black";
            ButtonBackgroundColor = "White";
            ListCellBackgroundColor = "248, 248, 248"; //F8;F8;F8
            ListCellSeperatorColor = "51, 51, 51"; //33;33;33
            ListCellTextColor = "0, 0, 0";
            MenuCellSeperatorColor = "Black";
            NavigationBarTextColor = "Black";
            NavigationBarBackgroundColor = "White";
            NavigationBarHamburgerTextColor = "Black";
            CCardCellBackgroundColor = "White";
            CCardCellTextColor = "Black";
            PopupBodyBackgroundColor = "White";
            PopupBodyTextColor = "Black";
            PopupHeaderBackgroundColor = "DarkGray";
            PopupHeaderTextColor = "White";
            GridLocationBackgroundColor = "72, 189, 244";
            GridLocationForegroundColor = "Black";
            SelectionBackgroundColor = "42, 159, 214";
            SelectionForegroundColor = "Black";
        }
    }
    /// <summary>
    /// Each of the three logos has a public file name, a private URL and a private cached
    /// ImageSource; only LoadBase64Logo and the getters set the URL and the cache.
    /// </summary>
    [Serializable]
    public class BrandingImages
    {
        private ImageSource LoginTopLogoSource { get; set; }
        private String LoginTopLogoUri { get; set; }
        public String LoginTopLogo { get; set; }
        public BrandImage LoginTopImage { get; set; }
        public BrandImage CompanyLogoImage { get; set; }

        private ImageSource MenuLogoSource { get; set; }
        private String MenuLogoUri { get; set; }
        public String MenuLogo { get; set; }
        public BrandImage MenuLogoImage { get; set; }

        private ImageSource LoginBottomLogoSource { get; set; }
        private String LoginBottomLogoUri { get; set; }
        public String LoginBottomLogo { get; set; }

        /// <summary>
        /// Starting with no URLs makes every getter fall back to the file-name property until
        /// LoadBase64Logo supplies URLs.
        /// </summary>
        public BrandingImages()
        {
            LoginTopLogoUri = null;
            LoginBottomLogoUri = null;
            MenuLogoUri = null;
        }
        /// <summary>
        /// Builds the image from the URL on the first call and reuses it afterwards; with no URL,
        /// or if building gave null, it returns an image from the LoginTopLogo file name.
        /// GetBottomLoginLogo and GetMenuLogo follow the same steps for their logos.
        /// </summary>
        public ImageSource GetTopLoginLogo()
        {
            if (!String.IsNullOrEmpty(LoginTopLogoUri))
            {
                if (LoginTopLogoSource == null)
                    LoginTopLogoSource = GetImageSource(LoginTopLogoUri);
                if (LoginTopLogoSource != null)
                    return LoginTopLogoSource;
            }
            return ImageSource.FromFile(LoginTopLogo);
        }

        public ImageSource GetBottomLoginLogo()
        {
            if (!String.IsNullOrEmpty(LoginBottomLogoUri))
            {
                if (LoginBottomLogoSource == null)
                    LoginBottomLogoSource = GetImageSource(LoginBottomLogoUri);
                if (LoginBottomLogoSource != null)
                    return LoginBottomLogoSource;
            }
            return ImageSource.FromFile(LoginBottomLogo);
        }

        public ImageSource GetMenuLogo()
        {
            if (!String.IsNullOrEmpty(MenuLogoUri))
            {
                if (MenuLogoSource == null)
                    MenuLogoSource = GetImageSource(MenuLogoUri);
                if (MenuLogoSource != null)
                    return MenuLogoSource;
            }
            return ImageSource.FromFile(MenuLogo);
        }

        /// <summary>
        /// Copies only each logo's Url from the response, or null when the response or that logo is
        /// missing, and clears the cached images so the getters rebuild from the new URLs.
        /// </summary>
        public void LoadBase64Logo(AIMSiRestClient.RestResponseModels.BrandingImages branding)
        {
            LoginTopLogoUri = branding?.LoginTopLogo?.Url;
            LoginTopLogoSource = null;
            LoginBottomLogoUri = branding?.LoginBottomLogo?.Url;
            LoginBottomLogoSource = null;
            MenuLogoUri = branding?.MenuLogo?.Url;
            MenuLogoSource = null;
        }

        /// <summary>
        /// Copies the other object's private URLs, or null when branding is null; its file-name
        /// properties and cached images are not copied.
        /// </summary>
        public void LoadBase64Logo(BrandingImages branding)
        {
            LoginTopLogoUri = branding?.LoginTopLogoUri;
            LoginTopLogoSource = null;
            LoginBottomLogoUri = branding?.LoginBottomLogoUri;
            LoginBottomLogoSource = null;
            MenuLogoSource = null;
            MenuLogoUri = branding?.MenuLogoUri;
        }

        public ImageSource GetImageSource(String uri)
        {
            ImageSource image = null;
            if (uri.IsNotEmpty())
            {
                image = ImageSource.FromUri(new Uri(uri));
            }
            return image;
        }
        /// <summary>
        /// The getters do not call this; they use ImageSource.FromFile directly and so never get
        /// its null for an empty path.
        /// </summary>
        public ImageSource GetImageFileSource(String path)
        {
            ImageSource image = null;
            if (path.IsNotEmpty())
            {
                image = ImageSource.FromFile(path);
            }
            return image;
        }
    }

    [Serializable]
    public class BrandingModel
    {
        /// <summary>
        /// Cache for Instance; stays null until the first load returns an object.
        /// </summary>
        private static BrandingModel _BrandingModel = null;
        public List<Branding> Brandings { get; set; }

        /// <summary>
        /// Compares names case-insensitively through ToUpper and returns the first match, e.g.
        /// "dev" finds "DEV". With no list or no match it returns a new Branding whose properties
        /// are all null, never null itself.
        /// </summary>
        public Branding GetBranding(string environmentEnum)
        {
            Branding retVal = new Branding();
            if (Brandings != null && Brandings.Count > 0)
            {
                foreach (var brand in Brandings)
                {
                    if (brand.EnvironmentName.ToUpper() == environmentEnum.ToUpper())
                    {
                        return brand;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Loads Branding.json once and returns the same object afterwards; a null load is retried
        /// on the next call.
        /// </summary>
        public static BrandingModel Instance()
        {
            if (_BrandingModel == null)
            {
                _BrandingModel = JsonHelper.LoadResourcesFromAssembly<BrandingModel>("Branding.json");
                
            }
            System.Console.WriteLine(_BrandingModel);
            return _BrandingModel;
        }
    }
}
