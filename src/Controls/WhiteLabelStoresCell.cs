/*
 * Builds list rows for white-label store profiles, showing a logo with the store name and email.
 * The argument-free constructor binds the image and both labels to the BindingContext. The other
 * constructor first resolves a logo from the passed profile through GetCompanyLogo, either
 * decoding base64 data or downloading it from a URL with a fallback icon. Name and email still
 * come from bindings in both cases.
 */
using System;
using System.Net;
using System.IO;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Models;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Syncfusion.XForms.Buttons;
using ZXing;
using static ZendaDex.Core.Extensions.ColorExtentions;

namespace ZendaDex.Core.Controls
{
    public class WhiteLabelStoresCell : ViewCell
    {
        /// <summary>
        /// This is the profile GetCompanyLogo reads. It is set only by the constructor that takes a
        /// profile, which calls GetCompanyLogo only when the profile is non-null, because the
        /// method dereferences it without a check.
        /// </summary>
        private WhiteLabelProfile CurrentItem;
        /// <summary>
        /// Holds the result of GetCompanyLogo. It stays null when the profile lacks a logo type or
        /// logo data, or when the type is neither "STREAM" nor "URL".
        /// </summary>
        public ImageSource CompanyLogo;
        public static int GetHeight()
        {
            return 55;
        }

        public WhiteLabelStoresCell()
        {
            // CompanyLogo is not assigned at this point, so the image shows only what the
            // StoreImage binding below supplies.
            var ImgSource = new Image { Source = CompanyLogo };
            ImgSource.HeightRequest = 50;
            ImgSource.WidthRequest = 50;
            ImgSource.HorizontalOptions = LayoutOptions.Start;
            ImgSource.Margin = new Thickness(2, 0, 0, 0);
            
            var dLabel = new Label { TextColor = Color.Black };
            dLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            dLabel.Padding = new Thickness(0, 5, 0, 0);

            var pLabel = new Label { TextColor = Color.Black };
            pLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            pLabel.Padding = new Thickness(0, 0, 0, 5);
            
            pLabel.SetBinding(Label.TextProperty, "Email");
            dLabel.SetBinding(Label.TextProperty, "StoreName");
            ImgSource.SetBinding(Image.SourceProperty, "StoreImage");
            
            var viewGrid = new Grid
            {
                ColumnSpacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                BackgroundColor = Color.White
            };
            viewGrid.RowDefinitions.Add(new RowDefinition { Height = 30 });
            viewGrid.RowDefinitions.Add(new RowDefinition { Height = 30 });
            viewGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            
            // The image and the store name share row 0, and the image is then spanned over both
            // rows. It sits 50 by 50 at the left while both labels center across the full width.
            viewGrid.Children.Add(ImgSource, 0, 0);
            viewGrid.Children.Add(dLabel, 0, 0);
            viewGrid.Children.Add(pLabel, 0, 1);
            Grid.SetRowSpan(ImgSource, 2);

            View = viewGrid;
        }

        private void GetCompanyLogo()
        {
            WebClient client = new WebClient();
            // Logo type and logo data must both be present. The type is compared case-sensitively,
            // so "stream" or "url" match neither branch and leave CompanyLogo unchanged.
            if (!CurrentItem.StoreLogoType.IsEmpty() && !CurrentItem.StoreLogo.IsEmpty())
            {
                if (CurrentItem.StoreLogoType == "STREAM")
                {
                    // The base64 text is decoded inside the factory, each time the image asks for
                    // a stream. Invalid base64 therefore raises FormatException at image load, not
                    // here.
                    CompanyLogo = ImageSource.FromStream(() => { return new MemoryStream(Convert.FromBase64String(@CurrentItem.StoreLogo)); });
                }
                else if (CurrentItem.StoreLogoType == "URL")
                {
                    try
                    {
                        // The bytes are downloaded once and blocking, on the calling thread. Each
                        // stream request then wraps a fresh MemoryStream around the same bytes, so
                        // the image can be reloaded. Any failure during the download falls back to
                        // the bundled "icon.png".
                        var NetworkImage = client.DownloadData(CurrentItem.StoreLogo);
                        CompanyLogo = ImageSource.FromStream(() =>
                        {
                            var stream = new MemoryStream(NetworkImage);
                            return stream;
                        });
                    }
                    catch (Exception)
                    {
                        CompanyLogo = ImageSource.FromFile("icon.png");
                    }
                }

            }
        }

        public WhiteLabelStoresCell(WhiteLabelProfile CurrentItem = null, int index = 0)
        {
            this.CurrentItem = CurrentItem;
            if (CurrentItem != null)
            {
                GetCompanyLogo();
            }

            // GetCompanyLogo has already run, so the image takes the resolved logo directly. There
            // is no StoreImage binding here.
            var ImgSource = new Image { Source = CompanyLogo };
            ImgSource.HeightRequest = 20;
            ImgSource.WidthRequest = 20;
            ImgSource.Margin = new Thickness(1, 0, 1, 0);
            ImgSource.HorizontalOptions = LayoutOptions.Start;


            var dLabel = new Label();
            dLabel.WidthRequest = 30;
            dLabel.TextColor = Color.Black;
            dLabel.HorizontalOptions = LayoutOptions.EndAndExpand;

            var pLabel = new Label();
            pLabel.WidthRequest = 130;
            pLabel.TextColor = Color.Black;

            pLabel.SetBinding(Label.TextProperty, "Email");
            dLabel.SetBinding(Label.TextProperty, "StoreName");

            var viewGrid = new Grid
            {
                Padding = 1,
                ColumnSpacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                BackgroundColor = Color.White
            };
            // Rows of 50 and 36 hold the image with the store name, then the email. The 130-wide
            // email label starts at the left edge under the image.
            viewGrid.RowDefinitions.Add(new RowDefinition { Height = 50 });
            viewGrid.RowDefinitions.Add(new RowDefinition { Height = 36 });
            viewGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            viewGrid.Children.Add(ImgSource, 0, 0);
            viewGrid.Children.Add(dLabel, 0, 0);
            viewGrid.Children.Add(pLabel, 0, 1);

            View = viewGrid;
        }
    }
}
