/*
 * Displays one base64-encoded image, passed in as navigation data, as a full-size ImageSource. The
 * two-argument constructor reads SelectedImg from the data dynamically. The ImageSource decodes
 * lazily: each time the stream is requested, SelectedImage.Data is decoded at that moment into a
 * new MemoryStream. The parameterless constructor leaves both properties null.
 */
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using System;
using System.IO;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
    public class DeliveryTicketFullImageViewModel: BaseViewModel
    {
        private Base64Image selectedImage;
        public Base64Image SelectedImage
        {
            get
            {
                return selectedImage;
            }
            set
            {
                OnPropertyChanged(selectedImage = value, "SelectedImage");
            }
        }

        private ImageSource _selectedImg;
        public ImageSource SelectedImgSrc
        { 
            get => _selectedImg;
            set => OnPropertyChanged(_selectedImg = value, "SelectedImgSrc");
        }

        public DeliveryTicketFullImageViewModel()
        {
        }

        public DeliveryTicketFullImageViewModel(IAppServices services, object data)
            :base(services)
        {
            // Because the cast is dynamic, data must expose a SelectedImg member that can be
            // assigned to Base64Image, or the binder throws at run time.
            SelectedImage = ((dynamic)data).SelectedImg;
            SelectedImgSrc = ImageSource.FromStream(() =>
            {
                var byteArray = Convert.FromBase64String(SelectedImage.Data);
                return new MemoryStream(byteArray);
            });
            
        }
    }
}
