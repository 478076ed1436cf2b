using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Input;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// A delivery ticket's images: shows them, opens one full size, and adds photos from the
    /// camera to the ticket, which the ticket list posts.
    /// </summary>
    public class DeliveryTicketImagesViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public DeliveryTicketImagesViewModel(IAppServices services) : base(services)
        {
        }

        /// <summary>
        /// data carries the Ticket whose images are shown.
        /// </summary>
        public DeliveryTicketImagesViewModel(IAppServices services, dynamic data) : base(services)
        {
            Ticket = (DeliveryTicket)data.Ticket;
            Title = "Delivery Images";
            if (Ticket.Images == null)
            {
                Ticket.Images = new List<Base64Image>();
            }
            foreach (var image in Ticket.Images)
            {
                ImageSources.Add(ToSource(image));
            }
            // The ticket list takes its tickets back when it reappears after this page.
            Services.DeliveryTicket.PrevPageTitle = "Delivery Images";
        }
        #endregion

        #region [ Public Props ]
        public DeliveryTicket Ticket { get; private set; }

        /// <summary>
        /// One source per image of the ticket, in the same order.
        /// </summary>
        public ObservableCollection<ImageSource> ImageSources { get; } = new ObservableCollection<ImageSource>();

        public bool NoImages => ImageSources.Count == 0;
        #endregion

        #region [ Commands ]
        public ICommand OnTakePhoto
        {
            get { return new Command(TakePhoto); }
        }
        #endregion

        #region [ Images ]
        /// <summary>
        /// Opens the image at index full size.
        /// </summary>
        public void OpenImage(int index)
        {
            if (index < 0 || index >= Ticket.Images.Count)
            {
                return;
            }
            Services.Navigation.Push<DeliveryTicketFullImageViewModel>(new { SelectedImg = Ticket.Images[index] });
        }

        /// <summary>
        /// Takes a photo and adds it to the ticket; a cancelled photo adds nothing.
        /// </summary>
        public async void TakePhoto()
        {
            await Services.Camera.TakeSnapshotImageSource(PhotoSize.Medium, (source, bytes, path, size) =>
            {
                if (bytes == null || bytes.Length == 0)
                {
                    return;
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    var image = new Base64Image { Data = Convert.ToBase64String(bytes) };
                    Ticket.Images.Add(image);
                    Ticket.HasImages = true;
                    ImageSources.Add(ToSource(image));
                    OnPropertyChanged(nameof(NoImages));
                });
            });
        }

        static ImageSource ToSource(Base64Image image)
        {
            var bytes = Convert.FromBase64String(image.Data ?? "");
            return ImageSource.FromStream(() => new MemoryStream(bytes));
        }
        #endregion
    }
}
