/*
 * Builds a list cell that shows a delivery ticket in a Grid. Every shown value and both button
 * commands come through bindings on the cell's binding context, so the cell holds no ticket logic
 * of its own. The parameterless constructor builds the full layout: a chevron, the ticket type,
 * the customer, a tappable address, a delivered switch, and camera and signature buttons whose
 * commands and colors come from the bound item. Tapping the address splits its text into a
 * placemark and hands it to the device map, and any failure is swallowed. The second constructor
 * keeps the given ticket and builds a smaller single-column layout bound to the same item
 * properties.
 */
using System;
using System.Windows.Input;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using Image = Xamarin.Forms.Image;
using Environment = System.Environment;
using ZendaDex.Core.Services;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class DeliveryTicketsCell : ViewCell
    {
        /// <summary>
        /// Set only by the constructor that takes a ticket; the parameterless constructor leaves it
        /// null.
        /// </summary>
        private DeliveryTicket CurrentTicket;
        protected IAppServices Services;

        /// <summary>
        /// Wraps CommandProperty so the command can be set from code or through a binding; it
        /// defaults to null.
        /// </summary>
        public System.Windows.Input.ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(DeliveryTicketsCell), null);
        /// <summary>
        /// Exposes the fixed value 55 as a static, so callers can size rows without creating a
        /// cell.
        /// </summary>
        public static int GetHeight()
        {
            return 55;
        }

        /// <summary>
        /// Each cell instance creates its own NavigationService before either constructor body
        /// runs.
        /// </summary>
        NavigationService NavigationService = new NavigationService();

        public DeliveryTicketsCell()
        {
            // Starts toggled on, but the Delivered binding below replaces that value once a
            // binding context is set.
            var toggle = new Switch { IsToggled = true };
            toggle.VerticalOptions = LayoutOptions.Start;
            toggle.HorizontalOptions = LayoutOptions.End;

            var chevron = new Image
            {
                Source = "chevron.png",
                HeightRequest = 15,
                WidthRequest = 15,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Start
            };

            // The camera and signature buttons share the same 30 by 30 steel-blue styling; only
            // the icon and the bound command and text color differ.
            var imgBtn = new FAButton(FontAwesome.FACamera)
            {
                FontSize = 18,
                HeightRequest = 30,
                WidthRequest = 30,
                BackgroundColor = Color.SteelBlue,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                CornerRadius = 5,
                Padding = new Thickness(2),
                BorderColor = Color.SteelBlue,
                BorderWidth = 1
            };

            var sigBtn = new FAButton(FontAwesome.FAPencilSquareO)
            {
                FontSize = 18,
                HeightRequest = 30,
                WidthRequest = 30,
                BackgroundColor = Color.SteelBlue,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                CornerRadius = 5,
                Padding = new Thickness(2),
                BorderColor = Color.SteelBlue,
                BorderWidth = 1
            };

            var tName = new Label { VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions=LayoutOptions.Start, FontSize = 16, FontAttributes = FontAttributes.Bold, TextColor = Color.Black };
            var tCustomer = new Label { VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.Start, FontSize = 14, TextColor = Color.Black };
            var tDate = new Label { VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.Start, FontSize = 14, TextColor = Color.Black };
            var tFullAddress = new Label { VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.Start, FontSize = 14, TextColor = Color.Blue };

            // Attached only to the address label, so only taps on the address open a map.
            TapGestureRecognizer OpenMap = new TapGestureRecognizer();
            OpenMap.Tapped += async (s, e) =>
                {
                    // The sender is the label this recognizer is attached to, so its Text is the
                    // bound FullAddress value.
                    Label lbl = (Label)s;
                    if (lbl == null)
                        return;
                    try
                    {
                    // Expects the address text as at least two lines, with the second holding at
                    // least three comma-separated parts. Fewer lines or commas throw here, and the
                    // catch below takes them as a map that cannot be opened.
                    string[] lines = lbl.Text.Split(new[] { Environment.NewLine }, StringSplitOptions.None);

                    // The first line becomes the Thoroughfare, and the second line's parts fill
                    // Locality, AdminArea and PostalCode in that order. For a second line
                    // "Springfield, IL, 62701" the parts are "Springfield", " IL" and " 62701",
                    // and the leading spaces stay because Split does not trim.
                    var toast = lines[0];
                    var fullAddress = lines[1];
                    string[] parts = fullAddress.Split(',');
                    var location = parts[0];
                    var city = parts[1];
                    var zipCode = parts[2];
                     var placemark = new Xamarin.Essentials.Placemark
                        {
                            Thoroughfare = toast,
                            Locality = location,
                            AdminArea = city,
                            PostalCode = zipCode
                            };
                        // Awaited inside the try, so a failure to open the map lands in the catch
                        // instead of escaping the async event handler.
                        await Xamarin.Essentials.Map.OpenAsync(placemark);
                    }
                    catch (Exception )
                    {
                        // No map application available to open
                    }
                };

            tFullAddress.GestureRecognizers.Add(OpenMap);

            // Each binding reads a property of the cell's binding context by name, so the item
            // must expose these names; a name it lacks leaves the target at its default value.
            tName.SetBinding(Label.TextProperty, new Binding("RefTicketType"));
            toggle.SetBinding(Switch.IsToggledProperty, new Binding("Delivered"));
            tFullAddress.SetBinding(Label.TextProperty, new Binding("FullAddress"));
            tCustomer.SetBinding(Label.TextProperty, new Binding("CusInfo"));
            tDate.SetBinding(Label.TextProperty, new Binding("Date"));
            imgBtn.SetBinding(Button.CommandProperty, new Binding("OpenCamera"));
            // The "." path binds the parameter to the binding context itself, so the command
            // receives the whole ticket item.
            imgBtn.SetBinding(Button.CommandParameterProperty, new Binding("."));
            imgBtn.SetBinding(Button.TextColorProperty, new Binding("ImagesBtnColor"));
            sigBtn.SetBinding(Button.CommandProperty, new Binding("OpenSignaturePad"));
            sigBtn.SetBinding(Button.CommandParameterProperty, new Binding("."));
            sigBtn.SetBinding(Button.TextColorProperty, new Binding("SignatureBtnColor"));
            var grid = new Grid
            {
                ColumnSpacing = 5,
                RowSpacing = 2,
                Padding = 5,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };

            // Rows of 18, 18, 50 and 1, plus 2 units of spacing in each of the three gaps and 5 of
            // padding at top and bottom, give a grid 103 units tall.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(18) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(18) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

            // For Auto columns the 10 is ignored and the width follows the content, so column 0
            // fits the 15-wide chevron and columns 2 and 3 fit the 30-wide buttons. The lone Star
            // column 1 takes all remaining width.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Auto) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Auto) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Auto) });

            // Children.Add takes the column first, then the row.
            grid.Children.Add(chevron, 0, 0);
            grid.Children.Add(tName, 1, 0);
            // Shares cell (1, 0) with the name label; its End alignment places it at the right end
            // of that row.
            grid.Children.Add(toggle, 1, 0); 
            grid.Children.Add(tCustomer, 1, 1);
            grid.Children.Add(tFullAddress, 1, 2);
            grid.Children.Add(imgBtn, 2, 1);
            grid.Children.Add(sigBtn, 3, 1);

            // Spanning columns 1 to 3 lets the name and the switch run across the space above the
            // buttons, so the switch reaches the right edge.
            Grid.SetColumnSpan(tName, 3);
            Grid.SetColumnSpan(toggle, 3);
            // Each button spans rows 1 and 2, so it is centered in 18 + 2 + 50 = 70 units of
            // height beside the customer and address lines.
            Grid.SetRowSpan(imgBtn, 2);
            Grid.SetRowSpan(sigBtn, 2);
            

            View = grid;
        }
        /// <summary>
        /// Builds a maps query from the button text and launches it. iOS gets an Apple Maps scheme
        /// and other platforms get a Google Maps web address; any launch failure is ignored.
        /// </summary>
        private async void Address_Clicked(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            if (btn == null)
                return;

            // The button text is appended as is after the q= query key of the chosen maps address.
            var uri = Device.RuntimePlatform == Device.iOS
               ? "maps://http://maps.apple.com/?q=" + btn.Text
               : "http://maps.google.com/?q=" + btn.Text;
            var obj = new Uri(uri);
            try
            {
                await Xamarin.Essentials.Launcher.OpenAsync(uri);
            }
            catch (Exception ) { }
        }

        /// <summary>
        /// Stores the given ticket and builds a compact single-column layout bound to the same item
        /// properties as the full layout.
        /// </summary>
        public DeliveryTicketsCell(DeliveryTicket CurrentTicket = null,  int index = 0)
        {
            this.CurrentTicket = CurrentTicket;
            var toggle = new Switch { IsToggled = true };
            toggle.VerticalOptions = LayoutOptions.Start;
            toggle.HorizontalOptions = LayoutOptions.End;

            var tName = new Label { VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.Start, FontSize = 16, FontAttributes = FontAttributes.Bold, TextColor = Color.Black };
            var tCustomer = new Label { VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.Start, FontSize = 14, FontAttributes = FontAttributes.Bold, TextColor = Color.Black };
            var tDate = new Label { VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.Start, FontSize = 14, FontAttributes = FontAttributes.Bold, TextColor = Color.Black };
            var tFullAddress = new Label { VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.Start, FontSize = 14, FontAttributes = FontAttributes.Bold, TextColor = Color.Black };


            tName.SetBinding(Label.TextProperty, new Binding("RefNumber"));
            toggle.SetBinding(Switch.IsToggledProperty, new Binding("Delivered"));
            tFullAddress.SetBinding(Label.TextProperty, new Binding("FullAddress"));
            tCustomer.SetBinding(Label.TextProperty, new Binding("CusInfo"));
            tDate.SetBinding(Label.TextProperty, new Binding("Date"));

            var grid = new Grid
            {
                ColumnSpacing = 5,
                RowSpacing = 0,
                Padding = 5,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };

                // Rows of 18, 36, 18 and 1 with no row spacing; the 36 row gives the address twice
                // the height of the one-line rows.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(18) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(36) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(18) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

                // The single Star column takes the full width, so every child shares it and the
                // switch sits at the right end of row 0 beside the reference number.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });

                // Unlike the full layout, the address sits in row 1 and the customer below it in
                // row 2.
                grid.Children.Add(tName, 0, 0);
                grid.Children.Add(toggle, 0, 0);
                grid.Children.Add(tFullAddress, 0, 1);
                grid.Children.Add(tCustomer, 0, 2);

            View = grid;
        }
    }
}
