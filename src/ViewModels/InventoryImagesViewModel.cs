/*
 * Keeps three image sets of one item (model, SKU and serial) in bindable collections, each loaded
 * by a request keyed by PkType and the matching key. Which sets exist, and which SKU or serial key
 * applies, come from Services.Image, set by the page that opens this one. Edits stay local until
 * Save: a photo taken is added, and a removed saved image leaves its key in _deleted. Save then
 * posts each changed set and refills it from the server's reply. Every reply is handed to the main
 * thread before the collections are touched.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using InventoryDetail = ZendaDex.Core.AIMSiRestClient.RestResponseModels.InventoryDetail;
using InventoryImage = ZendaDex.Core.AIMSiRestClient.RestRequestModels.InventoryImage;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// The model, SKU and serial images of one item. Where Services.Image.AllowDelete is set, photos
    /// may be taken and images deleted; Save sends the changes of each set to the server.
    /// </summary>
    public class InventoryImagesViewModel : BaseViewModel, IBaseViewModel
    {
        /// <summary>
        /// For each set name, this holds the UriPk keys of saved images removed here but not yet
        /// deleted on the server. Deleted creates each list on first use.
        /// </summary>
        readonly Dictionary<string, List<long>> _deleted = new Dictionary<string, List<long>>();

        #region [ CTOR ]
        public InventoryImagesViewModel(IAppServices services) : base(services)
        {
        }

        /// <summary>
        /// Data is the item: an InventoryDetailModel, or the server's InventoryDetail.
        /// </summary>
        public InventoryImagesViewModel(IAppServices services, object data) : base(services)
        {
            // The detail tab passes its model, while a raw server answer is wrapped with an empty
            // search string.
            InventoryDetail = data as InventoryDetailModel;
            if (InventoryDetail == null && data is InventoryDetail detail)
            {
                InventoryDetail = InventoryDetailModel.Create(detail, "");
            }
            // Loading starts at once, and a null item leaves every set empty.
            LoadImages();
        }
        #endregion

        #region [ Public Props ]
        public InventoryDetailModel InventoryDetail { get; private set; }

        public ObservableCollection<InventoryImageModel> ModelImagesSource { get; } = new ObservableCollection<InventoryImageModel>();
        public ObservableCollection<InventoryImageModel> SkuImagesSource { get; } = new ObservableCollection<InventoryImageModel>();
        public ObservableCollection<InventoryImageModel> SerialImagesSource { get; } = new ObservableCollection<InventoryImageModel>();
        #endregion

        #region [ Public Methods ]
        /// <summary>
        /// Loads each set of images from the server; the serial set only for a serial.
        /// </summary>
        public void LoadImages()
        {
            if (InventoryDetail == null)
            {
                return;
            }
            foreach (var type in ImageTypes())
            {
                LoadImages(type);
            }
        }

        /// <summary>
        /// Adds a photo from the camera to a set ("MODEL", "SKU" or "SERIAL"); it is sent on Save.
        /// </summary>
        public async void TakeAnImage(string type)
        {
            await Services.Camera.TakeSnapshotImageSource(PhotoSize.Medium, (source, data, path, size) =>
            {
                // A cancelled or empty capture adds nothing.
                if (data == null || data.Length == 0)
                {
                    return;
                }
                // Save treats images without a UriPk as new and sends their streams.
                Device.BeginInvokeOnMainThread(() => Images(type).Add(InventoryImageModel.Create(data)));
            });
        }

        /// <summary>
        /// Takes the image at index out of a set; a saved one is deleted on the server on Save.
        /// </summary>
        public void DeleteImage(string type, int? index)
        {
            var images = Images(type);
            // Out-of-range indexes are ignored: with 3 images, an index of 3 or -1 does nothing.
            if (index == null || index < 0 || index >= images.Count)
            {
                return;
            }
            var image = images[index.Value];
            images.RemoveAt(index.Value);
            // Only an image already on the server has a key to delete; a photo not yet sent simply
            // disappears.
            if (image.UriPk != null)
            {
                Deleted(type).Add(image.UriPk.Value);
            }
        }

        /// <summary>
        /// Deletes from the serial set.
        /// </summary>
        public void DeleteImage(int? index)
        {
            DeleteImage("SERIAL", index);
        }

        /// <summary>
        /// Sends each changed set: the new images and the keys of the deleted ones.
        /// </summary>
        public void EditSaveCommand()
        {
            // A set counts as changed when it holds an image without a UriPk or has keys waiting
            // for deletion. The serial set is considered only when ImageTypes yields it.
            var changed = ImageTypes().Where(t => Images(t).Any(o => o.UriPk == null) || Deleted(t).Any()).ToList();
            if (!changed.Any())
            {
                ContentPage.DisplayAlert("Alert!", "There are no changes to save.", "Ok");
                return;
            }

            // One request goes out per changed set. pending counts the replies still due and is
            // decremented on the main thread, so only the last reply ends loading and shows the
            // outcome. For example, if MODEL and SKU changed, pending starts at 2: the first reply
            // takes it to 1 and returns quietly, and the second takes it to 0 and reports.
            var pending = changed.Count;
            var errors = new List<string>();
            IsLoading = true;
            foreach (var type in changed)
            {
                var request = Request(type);
                request.Images = Images(type).Where(o => o.UriPk == null).Select(o => new ImageInfo { ImageStream = o.ImageStream }).ToList();
                request.DeleteUriPks = Deleted(type).ToList();
                Services.MobileRestClient.PostInventoryImage(request, (queue, response) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // A missing response or status counts as failure, as does a non-empty
                        // error message.
                        if (response?.Status?.ErrorMessage.IsNotEmpty() != false)
                        {
                            errors.Add(response?.Status?.ErrorMessage ?? "No response from server");
                        }
                        else
                        {
                            // On success the recorded deletions are dropped and the set is
                            // replaced by the server's list. On failure both the new images and
                            // the keys stay, so a later Save sends them again.
                            Deleted(type).Clear();
                            Fill(type, response.Images);
                        }
                        if (--pending > 0)
                        {
                            return;
                        }
                        IsLoading = false;
                        if (errors.Any())
                        {
                            // Identical messages from several sets are shown once.
                            await ContentPage.DisplayAlert("Alert!", string.Join("\n", errors.Distinct()), "Ok");
                            return;
                        }
                        await ContentPage.DisplayAlert("Images", "Images saved.", "Ok");
                    });
                });
            }
        }
        #endregion

        #region [ Private Methods ]
        IEnumerable<string> ImageTypes()
        {
            yield return "MODEL";
            yield return "SKU";
            // The serial set exists only when the opener chose a serial, which leaves InvType
            // "SAS" with a key.
            if (Services.Image.InvType == "SAS" && Services.Image.InventoryPk != null)
            {
                yield return "SERIAL";
            }
        }

        ObservableCollection<InventoryImageModel> Images(string type)
        {
            // Any name other than MODEL or SKU maps to the serial set.
            return type == "MODEL" ? ModelImagesSource : type == "SKU" ? SkuImagesSource : SerialImagesSource;
        }

        List<long> Deleted(string type)
        {
            if (!_deleted.ContainsKey(type))
            {
                _deleted[type] = new List<long>();
            }
            return _deleted[type];
        }

        /// <summary>
        /// The request naming a set: the model's key, the SKU's (the one being viewed, else the
        /// item's) or the serial's.
        /// </summary>
        InventoryImage Request(string type)
        {
            long pk;
            switch (type)
            {
                case "MODEL":
                    pk = InventoryDetail.SadPk;
                    break;
                case "SKU":
                    // The service key is used for the SKU set only when the opener was viewing a
                    // SKU. When it was viewing a serial, the item's SkuPk is used instead, or 0
                    // when that is absent.
                    pk = Services.Image.InvType == "SKU" && Services.Image.InventoryPk != null ? Services.Image.InventoryPk.Value : InventoryDetail.SkuPk ?? 0;
                    break;
                default:
                    // The serial set, and any other name, uses the service key, or 0 when it is
                    // absent.
                    pk = Services.Image.InventoryPk ?? 0;
                    break;
            }
            return new InventoryImage { Pk = pk, PkType = type };
        }

        void LoadImages(string type)
        {
            // Each set's request sets IsLoading, and each reply clears it.
            IsLoading = true;
            Services.MobileRestClient.GetInventoryImage(Request(type), (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = false;
                    // On failure the set keeps its current contents, and Error takes the message.
                    if (response?.Status?.ErrorMessage.IsNotEmpty() != false)
                    {
                        Error = response?.Status?.ErrorMessage ?? "No response from server";
                        return;
                    }
                    Fill(type, response.Images);
                });
            });
        }

        void Fill(string type, IList<ImageInfo> images)
        {
            var list = Images(type);
            // The set is replaced rather than merged, and a null list from the server leaves it
            // empty.
            list.Clear();
            foreach (var image in images ?? new List<ImageInfo>())
            {
                list.Add(InventoryImageModel.Create(image));
            }
        }
        #endregion
    }
}
