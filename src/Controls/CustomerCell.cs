/*
 * Builds a list row for a customer search result: a 64-unit picture column on the left and a text
 * column on the right, in a grid of fixed-height rows. Both constructors build the same view tree,
 * and only the second keeps the record it is given. No label has text of its own. Each is bound by
 * property name (Name, FullAddress, Email, Phone), so its text comes from whatever item the list
 * sets as the cell's BindingContext. The static GetHeight lets a list size its rows to this grid
 * without measuring.
 */
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using Image = Xamarin.Forms.Image;

namespace ZendaDex.Core.Controls
{
    public class CustomerCell : ViewCell
    {
        /// <summary>
        /// Set only by the second constructor; the parameterless one leaves it null.
        /// </summary>
        CustomerSearchRecord customer;

        /// <summary>
        /// Fixed row height that the list uses; it equals the grid's rows plus padding (22
        /// + 36 + 14 + 1 + 10 = 83).
        /// </summary>
        public static int GetHeight()
        {
            return 22 + 36 + 14 + 1 + 10;
        }

        /// <summary>
        /// Used when a cell is created with no arguments, for example from a DataTemplate built
        /// from the type, because C# overload resolution prefers this constructor over the one
        /// whose parameters are all optional. Any change to the layout has to be made in both
        /// constructors.
        /// </summary>
        public CustomerCell()
        {
            // The picture is a bundled file and is not bound, so every row shows the same image.
            var image = new Image()
            {
                WidthRequest = 64,
                HeightRequest = 64,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Source = ImageSource.FromFile("person.jpg"),
            };

            var nameLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black,
            };
            var address = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 12,
                TextColor = Color.Black,
            };

            var city = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 12,
                TextColor = Color.Black,
            };

            var phone = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.End,
                FontSize = 12,
                TextColor = Color.Black,
            };

            // Bindings resolve against the BindingContext, not the customer field. The label held
            // in city shows FullAddress and the label held in address shows Email.
            nameLabel.SetBinding(Label.TextProperty, "Name");
            city.SetBinding(Label.TextProperty, "FullAddress");
            address.SetBinding(Label.TextProperty, "Email");
            phone.SetBinding(Label.TextProperty, "Phone");

            // RowSpacing has to stay 0, since any gap between the four rows would make the
            // rendered height larger than the value GetHeight reports.
            var grid = new Grid
            {
                ColumnSpacing = 5,
                RowSpacing = 0,
                Padding = 5,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
            };

            grid.RowDefinitions.Add(
                new RowDefinition
                {
                    Height = new GridLength(22)
                });
            grid.RowDefinitions.Add(
                new RowDefinition
                {
                    Height = new GridLength(36)
                });
            grid.RowDefinitions.Add(
                new RowDefinition
                {
                    Height = new GridLength(14)
                });
            // The fourth row is 1 unit tall and holds no child, but it still counts toward
            // GetHeight.
            grid.RowDefinitions.Add(
                new RowDefinition
                {
                    Height = new GridLength(1)
                });


            // This fixed 64-unit column matches the image's WidthRequest.
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(64) });

            // As the only star column, it takes all the width left after the 64-unit column and
            // the 5-unit spacing. The factor 10 has no effect unless another star column is added.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });

            // The arguments are left, right, top and bottom, with exclusive ends. The image covers
            // column 0 and rows 0 through 2 (22 + 36 + 14 = 72 units), so it is centred beside all
            // three text lines.
            grid.Children.Add(image, 0, 1, 0, 3);
            grid.Children.Add(nameLabel, 1, 2, 0, 1);
            grid.Children.Add(city, 1, 2, 1, 2);
            // Email and Phone share row 2 of the text column. One is aligned to the start and the
            // other to the end, so they sit at opposite sides of the same line.
            grid.Children.Add(address, 1, 2, 2, 3);
            grid.Children.Add(phone, 1, 2, 2, 3);
            View = grid;
        }

        /// <summary>
        /// Builds the same layout as the parameterless constructor and also keeps _customer in the
        /// field.
        /// </summary>
        public CustomerCell(CustomerSearchRecord _customer = null, int index = 0)
        {
            customer = _customer;
            var image = new Image()
            {
                WidthRequest = 64,
                HeightRequest = 64,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Source = ImageSource.FromFile("person.jpg"),
            };

            var nameLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black,
            };
            var address = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 12,
                TextColor = Color.Black,
            };

            var city = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 12,
                TextColor = Color.Black,
            };

            var phone = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.End,
                FontSize = 12,
                TextColor = Color.Black,
            };

            nameLabel.SetBinding(Label.TextProperty, "Name");
            city.SetBinding(Label.TextProperty, "FullAddress");
            address.SetBinding(Label.TextProperty, "Email");
            phone.SetBinding(Label.TextProperty, "Phone");

            var grid = new Grid
            {
                ColumnSpacing = 5,
                RowSpacing = 0,
                Padding = 5,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
            };

            grid.RowDefinitions.Add(
                new RowDefinition
                {
                    Height = new GridLength(22)
                });
            grid.RowDefinitions.Add(
                new RowDefinition
                {
                    Height = new GridLength(36)
                });
            grid.RowDefinitions.Add(
                new RowDefinition
                {
                    Height = new GridLength(14)
                });
            grid.RowDefinitions.Add(
                new RowDefinition
                {
                    Height = new GridLength(1)
                });


            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(64) });

            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });

            grid.Children.Add(image, 0, 1, 0, 3);
            grid.Children.Add(nameLabel, 1, 2, 0, 1);
            grid.Children.Add(city, 1, 2, 1, 2);
            grid.Children.Add(address, 1, 2, 2, 3);
            grid.Children.Add(phone, 1, 2, 2, 3);
            View = grid;
        }
    }
}
