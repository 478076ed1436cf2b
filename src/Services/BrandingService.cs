using ZendaDex.Core.Extensions;
using ZendaDex.Core.Models;
using Xamarin.Essentials;

namespace ZendaDex.Core.Services
{
    /// <summary>
    /// Brand IOC service
    /// </summary>
    public class BrandingService : BaseService, IBrandingService
    {

        #region Life cycle

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ZendaDex.Core.Services.BrandingService"/> class.
        /// </summary>
        /// <param name="services"></param>
        public BrandingService(IAppServices services)
             : base(services)
        {

        }

        #endregion

        #region Variables

        /// <summary>
        /// The _ custom menus.
        /// </summary>
        System.Collections.Generic.List<MenuModel> _CustomMenus;

        /// <summary>
        /// Gets or sets the custom menus.
        /// </summary>
        /// <value>The custom menus.</value>
        public System.Collections.Generic.List<MenuModel> CustomMenus
        {
           // Reads from Branding on first use, so the first access also loads the whole Branding
           // object.
           get
            {
                if (_CustomMenus == null)
                {
                    this._CustomMenus = this.Branding.CustomMenus;
                }
                return _CustomMenus;
            }
            private set { _CustomMenus = value; }
        }

        /// <summary>
        /// The _ branding colors.
        /// </summary>
        public BrandingColors _BrandingColors;

        /// <summary>
        /// Gets or sets the branding colors.
        /// </summary>
        /// <value>The branding colors.</value>
        public BrandingColors BrandingColors
        {
            get
            {
                if( this._BrandingColors == null)
                {
                    this._BrandingColors = Branding.BrandingColors;
                }
                return _BrandingColors;
            }
            private set { _BrandingColors = value; }
        }

        /// <summary>
        /// The _ branding images.
        /// </summary>
        public BrandingImages _BrandingImages;

        /// <summary>
        /// Gets or sets the branding images.
        /// </summary>
        /// <value>The branding images.</value>
        public BrandingImages BrandingImages
        {
            get
            {
                if(this._BrandingImages == null)
                {
                    this._BrandingImages = Branding.BrandingImages;
                }
                return _BrandingImages;
            }
            private set { _BrandingImages = value; }
        }

        /// <summary>
        /// The _ menu captions.
        /// </summary>
        public MenuCaptions _MenuCaptions;

        /// <summary>
        /// Gets or sets the menu captions.
        /// </summary>
        /// <value>The menu captions.</value>
        public MenuCaptions MenuCaptions
        {
            get
            {
                if (this._MenuCaptions == null)
                {
                    this._MenuCaptions = Branding.MenuCaptions;
                }
                return _MenuCaptions;
            }
            private set { this._MenuCaptions = value; }
        }

        /// <summary>
        /// The _ branding.
        /// </summary>
        Branding _Branding;

        /// <summary>
        /// Gets the branding.
        /// </summary>
        /// <value>The branding.</value>
        public Branding Branding
        {
            get
            {
                if (_Branding == null)
                {
                    // Built lazily from the branding name in app settings, and the four part
                    // caches are seeded from the same object so they start consistent with it.
                    _Branding = BrandingModel.Instance()
                        .GetBranding(AppSettingsModel.Instance().AppSettings.Branding);
                    this._BrandingColors = _Branding.BrandingColors;
                    this._BrandingImages = _Branding.BrandingImages;
                    this._MenuCaptions = _Branding.MenuCaptions;
                    this._CustomMenus = _Branding.CustomMenus;
                }
                return _Branding;
            }
        }

        /// <summary>
        ///  BrandingType
        /// </summary>
        string _BrandingType;

        /// <summary>
        /// Gets the type of the branding.
        /// </summary>
        /// <value>The type of the branding.</value>
        public string BrandingType
        {
            get
            {
                // An empty or null type falls back to "Development"; nothing shown ever sets
                // another value.
                if (this._BrandingType.IsEmpty())
                {
                    this._BrandingType = "Development";
                }
                return _BrandingType;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Loads from server.
        /// </summary>
        /// <param name="branding">Branding.</param>
        public void LoadFromServer(AIMSiRestClient.RestResponseModels.BrandingObj branding)
        {                                               
            // A null payload leaves the current branding untouched.
            if(branding != null)
            {   
                // Only non-null fields overwrite the current branding, so values the server omits
                // keep their local ones. Reading Branding first loads it if it is not loaded yet.
                this.Branding.CopyFromNotNulls(branding);

                // Captions and colors are merged field by field, while logos and menus below are
                // replaced as a whole.
                _Branding.MenuCaptions.CopyFromNotNulls(branding.MenuCaptions);
                _Branding.BrandingColors.CopyFromNotNulls(branding.BrandingColors);

                _Branding.ResetLogos(branding.BrandingImages);
                _Branding.ResetMenu(branding.CustomMenus);

                // Clearing the part caches makes the next read of each property pull from the
                // updated _Branding.
                this.BrandingColors = null;
                this.BrandingImages = null;
                this.MenuCaptions = null;
                this.CustomMenus = null;
            }
        }

        /// <summary>
        /// Loads from branding.
        /// </summary>
        /// <param name="branding">Branding.</param>
		public void LoadFromLocal(Branding branding)
        {
            if (branding != null)
            {
                // Same merge as LoadFromServer but from a local Branding; reading Branding first
                // loads it if it is not loaded yet.
                this.Branding.CopyFromNotNulls(branding);

                _Branding.MenuCaptions.CopyFromNotNulls(branding.MenuCaptions);
                _Branding.BrandingColors.CopyFromNotNulls(branding.BrandingColors);

                _Branding.ResetLogos(branding.BrandingImages);
                _Branding.ResetMenu(branding.CustomMenus);

                // Clearing the part caches makes later reads see the merged values.
                this.BrandingColors = null;
                this.BrandingImages = null;
                this.MenuCaptions = null;
                this.CustomMenus = null;
            }
        }

        #endregion
    }
}
