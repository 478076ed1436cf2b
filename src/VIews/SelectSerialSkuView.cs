/*
 * Lets the user choose one item when several inventory records share a serial number. A heading
 * label with a black rule under it sits above a list whose items and row template come from the
 * view model's SerialDetails and ItemFunc. Choosing a row stores that record as the current serial
 * in the shared contract fulfillment service and then pops this page. The choice stays in that
 * service for other code to read.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Extensions;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    public class SelectSerialSkuView : BaseContentPage<ViewModels.SelectSerialSkuViewModel>, IBaseContentPage
    {
        ListView duplicateSerialList;
        Label selectOneLabel;
        Grid labelGrid;

        public SelectSerialSkuView(Services.IAppServices service) : base(service, null)
        {
        }

        public SelectSerialSkuView(Services.IAppServices service, object data) : base(service, data)
        {
        }

        public override void SetupBindings()
        {
            base.SetupBindings();
        }

        public override void StyleView()
        {
            base.StyleView();
        }

        public override void LoadContent()
        {
            base.LoadContent();

            NavigationPage.SetHasNavigationBar(this, true);
            Title = "Duplicate Serials Detected";
        }

        public override void CreateControls()
        {
            base.CreateControls();

            // The rows are 30 units for the heading text and 2 units for the rule under it.
            this.labelGrid = new Grid
            {
                ColumnSpacing = 10,
                RowSpacing = 5,
                Padding = 0,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White,
                RowDefinitions =
                        {
                            new RowDefinition { Height = 30 },
                            new RowDefinition { Height = 2},
                        },
                ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) }
                        }
            };

            this.selectOneLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black,
                Text = "Please select the correct item below.",
                FontSize = 20,
                Padding = new Thickness(0, 5, 0, 5)
            };


            // ItemsSource is assigned once rather than bound. If the SerialDetails property is
            // replaced with a new collection later, the list keeps showing the old one.
            this.duplicateSerialList = new ListView
            {
                ItemsSource = ViewModel.SerialDetails,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.Default,
                ItemTemplate = new DataTemplate(ViewModel.ItemFunc),
                SeparatorColor = this.Services.Branding.BrandingColors.ListCellSeperatorColor.ToColor(),
                IsGroupingEnabled = false,
                SelectedItem = null,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            var line = new BoxView
            {
                Color = Color.Black,
                WidthRequest = 100,
                HeightRequest = 2,
            };
            
            this.duplicateSerialList.ItemSelected += this.DuplicateSerialList_ItemSelected;
            this.labelGrid.Children.Add(this.selectOneLabel, 0, 0);
            this.labelGrid.Children.Add(line, 0, 1);
        }

        public void DuplicateSerialList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // ItemSelected also fires with a null item when the selection is cleared, and this
            // check skips that case.
            if (e.SelectedItem != null)
            {
                var inventoryLookupObj = e.SelectedItem as InventoryLookupObj;
                this.Services.ContractFulfillment.CurrentSerial = inventoryLookupObj;
                // Popping right after storing the choice returns the user to the previous page.
                this.Services.Navigation.Pop();
            }
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
            // Stacks the heading grid above the list of duplicate serials.
            this.Content = this.Layout(
                    ViewList.Create().AddView(this.labelGrid).AddView(this.duplicateSerialList));
        }
    }
}
