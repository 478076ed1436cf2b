/*
 * Reports whether a GetImage response holds at least one image, returning false when the response
 * or its Images list is null or empty.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;

namespace ZendaDex.Core.AIMSiRestClient
{
    public static class GetImageExtentions
    {
        public static bool HasImages(this GetImage getImage)
        {
            // Works on a null receiver, since an extension method gets it as an ordinary argument.
            if (getImage == null) return false;
            else if (getImage.Images == null) return false;
            else if (getImage.Images.Count == 0) return false;
            else return true;
        }
    }
}
