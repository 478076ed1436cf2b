/*
 * Exposes read-only branding data, namely colors, images, menu captions, custom menus and a
 * BrandingType string. One of two loaders fills it, from a server response object or from a local
 * Branding. The aliases bind the colors, images and captions to the Models types.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using BrandingColors = ZendaDex.Core.Models.BrandingColors;
using BrandingImages = ZendaDex.Core.Models.BrandingImages;
using MenuCaptions = ZendaDex.Core.Models.MenuCaptions;
using ZendaDex.Core.Models;
using System.Collections.Generic;

namespace ZendaDex.Core.Services
{
    public interface IBrandingService
    {
        Branding Branding { get; }
        BrandingColors BrandingColors { get; }
        BrandingImages BrandingImages { get; }
        MenuCaptions MenuCaptions { get; }
        List<MenuModel> CustomMenus { get; }

        string BrandingType { get; }

        void LoadFromServer(BrandingObj branding);
        void LoadFromLocal(Branding branding);
    }
}
