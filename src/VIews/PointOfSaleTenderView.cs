/*
 * Shows the payment-method page for the current sale: a block of totals and customer details above
 * a column of payment buttons. CreateControls builds the two grids and wires the button handlers.
 * SetupBindings and InitlizeView use the controls that CreateControls assigns, so they depend on
 * it having run first. Each time the page appears, OnAppearing copies the totals, the deposit flag
 * and the customer from the shared Services.PointOfSale into the view model, and the bindings show
 * those values. Each payment button sets EnablePaymentBtn to false, which disables all five bound
 * buttons, before it starts its view-model action.
 */
using System;
using ZendaDex.Core.Controls;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Views;
using ZendaDex.Core.Services;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    public class PointOfSaleTenderView : BaseContentPage<PointOfSaleTenderViewModel>, IBaseContentPage
    {
        /// <summary>
        /// Layout containers: totalsGrid holds the customer and money rows, and it sits in the
        /// first row of paymentTypesGrid.
        /// </summary>
        Grid paymentTypesGrid, totalsGrid;
        /// <summary>
        /// Payment buttons created in CreateControls; the bindings and click handlers set up on
        /// this page refer to them.
        /// </summary>
        FAButton creditCardBtn, creditCardSwipeBtn, creditCardOnFileBtn, cashBtn, chargeBtn, suspendBtn;
        Label totalLbl, taxtotalLbl, subtotalLbl, customerLbl, customerName, depositLbl, total, taxtotal, subtotal, deposit;

        public PointOfSaleTenderView(IAppServices services) : base(services)
        {
            // Removes the scan toolbar item from this page's toolbar.
            ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }

        public override void SetupBindings()
        {
            base.SetupBindings();

            // The customer caption, the customer name and the card-on-file button show only when
            // ShowCustomer is true, which OnAppearing sets when the sale has a customer.
            customerLbl.SetBinding(VisualElement.IsVisibleProperty, "ShowCustomer");
            customerName.SetBinding(VisualElement.IsVisibleProperty, "ShowCustomer");
            creditCardOnFileBtn.SetBinding(VisualElement.IsVisibleProperty, "ShowCustomer");
            // All five placed payment buttons share EnablePaymentBtn, so one click handler
            // disables them all together; nothing on this page sets the flag back to true.
            creditCardBtn.SetBinding(VisualElement.IsEnabledProperty, "EnablePaymentBtn");
            creditCardOnFileBtn.SetBinding(VisualElement.IsEnabledProperty, "EnablePaymentBtn");
            cashBtn.SetBinding(VisualElement.IsEnabledProperty, "EnablePaymentBtn");
            chargeBtn.SetBinding(VisualElement.IsEnabledProperty, "EnablePaymentBtn");
            suspendBtn.SetBinding(VisualElement.IsEnabledProperty, "EnablePaymentBtn");
            // Only the caption labels are bound to ShowTotal; the labels with the amounts have no
            // visibility binding.
            totalLbl.SetBinding(VisualElement.IsVisibleProperty, "ShowTotal");
            subtotalLbl.SetBinding(VisualElement.IsVisibleProperty, "ShowTotal");
            taxtotalLbl.SetBinding(VisualElement.IsVisibleProperty, "ShowTotal");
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

            // Values are read again on every appearance, so totals changed on other pages, such as
            // the item details page, appear here.
            ViewModel.Total = Services.PointOfSale.Total;
            ViewModel.Subtotal = Services.PointOfSale.SubTotal;
            ViewModel.Taxtotal = Services.PointOfSale.TaxTotal;
            ViewModel.ShowDepositBtn = Services.PointOfSale.ShowDepositBtn;
            // Totals captions are hidden whenever the deposit button is shown, and shown
            // otherwise.
            ViewModel.ShowTotal = !Services.PointOfSale.ShowDepositBtn;

            // Without a customer, the name is cleared and the customer controls are hidden, so no
            // name from an earlier sale stays on screen.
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
        }

        public override void CreateControls()
        {
            base.CreateControls();

            totalsGrid = new Grid
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            // With GridUnitType.Auto the number is ignored and each row takes the height of its
            // content.
            totalsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Auto) });
            totalsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Auto) });
            totalsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Auto) });
            totalsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Auto) });

            // Two equal star widths split the row in half, with captions on the left and values on
            // the right.
            totalsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });
            totalsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

            customerLbl = new Label { Text = "Customer Name : ", HeightRequest = 15 };
            // Text is bound to CustomerName, so later changes reach this label.
            customerName = new Label { Text = ViewModel.CustomerName, HeightRequest = 15 };
            customerName.SetBinding(Label.TextProperty, "CustomerName");
            subtotalLbl = new Label { Text = "SubTotal : ", HeightRequest = 15 };
            subtotal = new Label { WidthRequest = 30, HeightRequest = 15 };
            // Formats the amount to two decimals, so 12.5 is shown as "$ 12.50".
            subtotal.SetBinding(Label.TextProperty, "Subtotal", stringFormat: "$ {0:F2}");
            taxtotalLbl = new Label { Text = "TaxTotal : ", HeightRequest = 15 };
            taxtotal = new Label { WidthRequest = 30, HeightRequest = 15 };
            taxtotal.SetBinding(Label.TextProperty, "Taxtotal", stringFormat: "$ {0:F2}");

            totalLbl = new Label { Text = "Total :", FontAttributes = FontAttributes.Bold, HeightRequest = 15 };
            total = new Label { WidthRequest = 30, FontAttributes = FontAttributes.Bold, HeightRequest = 15 };
            total.SetBinding(Label.TextProperty, "Total", stringFormat: "$ {0:F2}");

            totalsGrid.Children.Add(customerLbl, 0, 0);
            totalsGrid.Children.Add(customerName, 1, 0);
            totalsGrid.Children.Add(subtotalLbl, 0, 1);
            totalsGrid.Children.Add(subtotal, 1, 1);
            totalsGrid.Children.Add(taxtotalLbl, 0, 2);
            totalsGrid.Children.Add(taxtotal, 1, 2);
            totalsGrid.Children.Add(totalLbl, 0, 3);
            totalsGrid.Children.Add(total, 1, 3);

            paymentTypesGrid = new Grid
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // Row 0 sizes to the totals block, and rows 1 to 5 share the remaining height equally
            // because each has the same star weight.
            paymentTypesGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Auto) });
            paymentTypesGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(15, GridUnitType.Star) });
            paymentTypesGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(15, GridUnitType.Star) });
            paymentTypesGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(15, GridUnitType.Star) });
            paymentTypesGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(15, GridUnitType.Star) });
            paymentTypesGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(15, GridUnitType.Star) });
            paymentTypesGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(200, GridUnitType.Star) });

            creditCardSwipeBtn = new FAButton("Credit Card (Swipe)") { Text = "Credit Card (Swipe)", BorderWidth = 1, TextColor = Color.Black, Margin = 2 };
            creditCardBtn = new FAButton("Credit Card (Keyed)") { Text = "Credit Card (Keyed)", BorderWidth = 1, TextColor = Color.Black, Margin = 2 };
            creditCardOnFileBtn = new FAButton("Credit Card (On File)") { Text = "Credit Card (On File)", BorderWidth = 1, TextColor = Color.Black, Margin = 2 };
            cashBtn = new FAButton("Cash") { Text = "Cash", BorderWidth = 1, TextColor = Color.Black, Margin = 2 };
            chargeBtn = new FAButton("Charge") { Text = "Charge", BorderWidth = 1, TextColor = Color.Black, Margin = 2 };
            suspendBtn = new FAButton("Suspend") { Text = "Suspend", BorderWidth = 1, TextColor = Color.Black, Margin = 2 };

            // Row order from the top: totals, card on file, keyed card, cash, charge, suspend.
            paymentTypesGrid.Children.Add(totalsGrid, 0, 0);
            paymentTypesGrid.Children.Add(creditCardOnFileBtn, 0, 1);
            paymentTypesGrid.Children.Add(creditCardBtn, 0, 2);
            paymentTypesGrid.Children.Add(cashBtn, 0, 3);
            paymentTypesGrid.Children.Add(chargeBtn, 0, 4);
            paymentTypesGrid.Children.Add(suspendBtn, 0, 5);

            creditCardOnFileBtn.Clicked += CreditCardOnFileBtn_Clicked;
            creditCardBtn.Clicked += CreditCardBtn_Clicked;
            cashBtn.Clicked += CashBtn_Clicked;
            chargeBtn.Clicked += ChargeBtn_Clicked;
            suspendBtn.Clicked += SuspendBtn_Clicked;
        }

        void CreditCardOnFileBtn_Clicked(Object sender, EventArgs e)
        {
            // Buttons are disabled before the payment starts, so a second tap cannot start another
            // payment while this one runs.
            ViewModel.EnablePaymentBtn = false;
            ViewModel.CreditCardOnFile();
        }

        void SuspendBtn_Clicked(Object sender, EventArgs e)
        {
            ViewModel.EnablePaymentBtn = false;
            ViewModel.SuspendPayment();
        }

        void ChargeBtn_Clicked(Object sender, EventArgs e)
        {
            ViewModel.EnablePaymentBtn = false;
            ViewModel.ChargePayment();
        }

        void CashBtn_Clicked(Object sender, EventArgs e)
        {
            ViewModel.EnablePaymentBtn = false;
            ViewModel.CashPayment();
        }

        void CreditCardBtn_Clicked(Object sender, EventArgs e)
        {
            ViewModel.EnablePaymentBtn = false;
            ViewModel.CardPayment();
        }

        public override void InitlizeView()
        {
            base.InitlizeView();

            // The payment grid becomes the whole page content inside this AbsoluteLayout,
            // replacing any Content set before.
            var BottomContent = new Xamarin.Forms.AbsoluteLayout()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            BottomContent.Children.Add(paymentTypesGrid);
            Content = BottomContent;
        }
    }
}
