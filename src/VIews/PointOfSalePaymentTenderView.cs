/*
 * Shows the current sale's customer, deposit, subtotal, tax and total above a form area on a
 * payment-method page. CreateControls builds a two-column grid of caption and value labels and an
 * empty form stack layout on the view model. SetupBindings then ties each row's visibility to view
 * model flags, and InitlizeView puts the grid and the form stack layout into the page content.
 * Each time the page appears, OnAppearing copies the sale's figures and customer from the
 * point-of-sale service into the view model, and the bindings refresh the labels. CreateControls
 * has to run before SetupBindings and InitlizeView, since both use the controls it creates.
 */
#region Using Directives

using ZendaDex.Core.Classes;
using ZendaDex.Core.ViewModels;

using System.Collections.Generic;


using Xamarin.Forms;

using ZendaDex.Core.Services;

#endregion

namespace ZendaDex.Core.Views
{
    public class PointOfSalePaymentTenderView : BaseContentPage<PointOfSalePaymentTenderViewModel>, IBaseContentPage
    {
        /// <summary>
        /// Fields ending in Lbl hold fixed captions placed in column 0, and the matching value
        /// labels sit in column 1; each caption shares its value label's visibility flag.
        /// </summary>
        private Grid totalsGrid;
        private Label totalLbl;
        private Label taxtotalLbl;
        private Label subtotalLbl;
        Label customerLbl;
        Label customerName;
        Label depositLbl;
        Label total;
        Label taxtotal;
        Label subtotal;
        Label deposit;
        BoxView separator;

        public PointOfSalePaymentTenderView(IAppServices services) : base(services)
        {
            // ViewModel must already be set when the base constructor returns; if the scan button
            // is not in ToolbarItems, Remove returns false and nothing changes.
            ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }

        public override void SetupBindings()
        {
            base.SetupBindings();
            // These labels are null until CreateControls has run. Each binding names a view model
            // property by string, so renaming ShowCustomer, ShowTotal or ShowDepositBtn is not
            // caught at compile time.
            customerLbl.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowCustomer"));
            customerName.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowCustomer"));
            // OnAppearing sets ShowTotal to the inverse of ShowDepositBtn, so after it runs the
            // deposit row and the subtotal, tax and total rows are not shown together. With the
            // deposit option on, only the customer and deposit rows are visible.
            totalLbl.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowTotal"));
            subtotalLbl.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowTotal"));
            taxtotalLbl.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowTotal"));
            total.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowTotal"));
            subtotal.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowTotal"));
            taxtotal.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowTotal"));
            deposit.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowDepositBtn"));
            depositLbl.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowDepositBtn"));
        }

        public override void StyleView()
        {
            base.StyleView();
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Title = "Payment Method";
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The values are read again on every appearance, so coming back to this page after the
            // sale changes shows the new figures.
            ViewModel.Total= Services.PointOfSale.Total;
            ViewModel.Subtotal= Services.PointOfSale.SubTotal;
            ViewModel.Taxtotal = Services.PointOfSale.TaxTotal;
            ViewModel.ShowDepositBtn= Services.PointOfSale.ShowDepositBtn;
            ViewModel.BackgroundColor = Color.SteelBlue;
            ViewModel.ShowTotal = !Services.PointOfSale.ShowDepositBtn;
            ViewModel.EnablePaymentBtn =true;

            if (Services.PointOfSale.Customer != null)
            {
                ViewModel.ShowCustomer = true;
                ViewModel.CustomerName = Services.PointOfSale.Customer.FullName;
            }
            else
            {
                ViewModel.CustomerName = "";
                ViewModel.ShowCustomer = false;
            }


            // When no tax authority is selected, TaxAuthorityId keeps whatever value it held
            // before.
            if (Services.PointOfSale.SelectedTaxAuthority != null)
            {
                ViewModel.TaxAuthorityId = Services.PointOfSale.SelectedTaxAuthority.Id;
            }

            // Deposit is copied only when it is positive and the deposit option is on; otherwise
            // the view model's deposit is reset to zero.
            if (Services.PointOfSale.Deposit > 0 && Services.PointOfSale.ShowDepositBtn == true)
            {
                ViewModel.Deposit = Services.PointOfSale.Deposit;
            }
            else
            {
                ViewModel.Deposit = 0;
            }
        }

        public override void CreateControls()
        {
            base.CreateControls();
            // The form stack layout is stored on the view model rather than on this page and
            // starts empty. InitlizeView adds it to the content after the totals grid.
            ViewModel.formStackLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 5,
            };


            // Rows 0 to 4 hold the customer, deposit, subtotal, tax and total pairs, and row 5
            // holds the separator. The two star columns have equal weight, so each takes half of
            // the grid's width.
            totalsGrid = new Grid
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(5, 5, 0, 0),
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(10, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(10, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(10, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(10, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(10, GridUnitType.Auto) },
                    new RowDefinition { Height = GridLength.Auto }

                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) },
                }
            };
            separator = new BoxView()
            {
                HeightRequest = 2,
                Color = Color.Black,
                Margin = new Thickness(0, 10, 0, 10),
            };
            customerLbl = new Label() { Text = "Customer Name : ", HeightRequest = 15 };
            // The text is bound to CustomerName, so a value set later in OnAppearing is shown.
            customerName = new Label() { Text = ViewModel.CustomerName, HeightRequest = 15 };
            customerName.SetBinding(Label.TextProperty, "CustomerName");
            depositLbl = new Label() { Text = "Deposit : ", HeightRequest = 15 };
            deposit = new Label() { WidthRequest = 30, HeightRequest = 15 };
            // F2 rounds to two decimals, so a deposit of 12.5 reads "$ 12.50" and 3.456 reads "$
            // 3.46"; the other amount labels use the same format.
            deposit.SetBinding(Label.TextProperty, "Deposit", stringFormat: "$ {0:F2}");
            subtotalLbl = new Label { Text = "SubTotal : ", HeightRequest = 15 };
            subtotal = new Label { WidthRequest = 30, HeightRequest = 15 };
            subtotal.SetBinding(Label.TextProperty, "Subtotal", stringFormat: "$ {0:F2}");
            taxtotalLbl = new Label { Text = "TaxTotal : ", HeightRequest = 15 };
            taxtotal = new Label { WidthRequest = 30, HeightRequest = 15 };
            taxtotal.SetBinding(Label.TextProperty, "Taxtotal", stringFormat: "$ {0:F2}");
            totalLbl = new Label { Text = "Total :", FontAttributes = FontAttributes.Bold, HeightRequest = 15 };
            total = new Label { WidthRequest = 30, FontAttributes = FontAttributes.Bold, HeightRequest = 15 };
            total.SetBinding(Label.TextProperty, "Total", stringFormat: "$ {0:F2}");

            totalsGrid.Children.Add(customerLbl, 0, 0);
            totalsGrid.Children.Add(customerName, 1, 0);
            totalsGrid.Children.Add(depositLbl, 0, 1);
            totalsGrid.Children.Add(deposit, 1, 1);
            totalsGrid.Children.Add(subtotalLbl, 0, 2);
            totalsGrid.Children.Add(subtotal, 1, 2);
            totalsGrid.Children.Add(taxtotalLbl, 0, 3);
            totalsGrid.Children.Add(taxtotal, 1, 3);
            totalsGrid.Children.Add(totalLbl, 0, 4);
            totalsGrid.Children.Add(total, 1, 4);
            // The separator spans both columns, so it draws a full-width rule under the totals.
            totalsGrid.Children.Add(separator, 0, 5);
            Grid.SetColumnSpan(separator, 2);


        }

        public override void InitlizeView()
        {
            base.InitlizeView();
            // The totals grid is added to the view list first and the form stack layout second.
            // Both must be non-null here, which requires CreateControls to have run.
            Content = Layout(
                    ViewList.AddView(
                        ViewList.AddView(ViewList.Create(null), totalsGrid)
                    , ViewModel.formStackLayout)
                , 0
            );
        }
    }
}
