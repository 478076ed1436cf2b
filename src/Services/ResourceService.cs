/*
 * Holds translated resource strings fetched from the REST client, and looks up display text by
 * case-insensitive match on the original string. It also requests the training-video link, which
 * arrives later and is stored in the cache.
 */
using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZendaDex.Core.Services
{
    public class ResourceService : BaseService, IResourceService
    {
        #region Properties

        public List<ResourceString> ResourceStrings { get; set; }

        #endregion
        #region Constructor
        public ResourceService()
        {
            ResourceStrings = new List<ResourceString>();
        }
        #endregion

        #region Methods

        public void LoadResource()
        {
            // The list is replaced asynchronously when the response arrives. Until then Get
            // returns its input unchanged.
            Services.MobileRestClient.GetResourceStrings(new ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetResourceStrings(), (request, resourceStrings) =>
            {
                ResourceStrings = resourceStrings.ResourceStrings;
            });
        }

        /// <summary>
        /// Returns the Transposed text of the first entry whose Original equals the search ignoring
        /// case; with no match or an empty list, returns the search text itself.
        /// </summary>
        public string Get(string search)
        {
            if (ResourceStrings != null && ResourceStrings.Count > 0)
            {
                foreach (ResourceString resourceString in ResourceStrings)
                {
                    if (resourceString.Original.ToLower() == search.ToLower())
                    {
                        return resourceString.Transposed;
                    }
                }
            }

            return search;
        }

        /// <summary>
        /// Always returns an empty string at once. The link is written to
        /// Services.Cache.TrainingVideoLink on the main thread when the response arrives. A null
        /// response leaves the cache unchanged.
        /// </summary>
        public string GetTrainingVideos()
        {
            string returnSting = string.Empty;

            var req = new Info()
            {
                RequestedInfo = "HelpVideos"
            };

            Services.MobileRestClient.Info(req, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (response != null)
                        Services.Cache.TrainingVideoLink = response.Info;
                });
            });
            return returnSting;
        }

        #endregion
    }
}
