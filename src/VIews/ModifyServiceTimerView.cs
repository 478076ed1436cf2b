/*
 * Builds the page in code: CreateControls makes the controls and their bindings, and InitlizeView
 * lays them out. The Search button, the entry's return key and a scan all pass a ticket number to
 * ViewModel.GetTicketDetails. The details block and the services list stay visible only while
 * ShowTicketDetails is true. A tapped service and the ticket's whole list are stored on
 * Services.ServiceTimer before the stopwatch view model is pushed, so the stopwatch page takes its
 * data from that shared service rather than from this page.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;

namespace ZendaDex.Core.Views
{
    /// <summary>
    /// Service timer: a repair ticket typed or scanned, its customer and item, and its services
    /// with their time so far; a tapped service opens its stopwatch.
    /// </summary>
    public class ModifyServiceTimerView : BaseContentPage<ModifyServiceTimerViewModel>, IBaseContentPage
    {
        Entry ticketTxt;
        Button searchBtn;
        Button scanBtn;
        StackLayout detailsStack;
        ListView servicesList;
        ActivityIndicator loading;

        public ModifyServiceTimerView(IAppServices service) : base(service)
        {
        }

        public ModifyServiceTimerView(IAppServices service, object data) : base(service, data)
        {
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Title = "Service Timer";
        }

        /// <summary>
        /// Coming back from a stopwatch, the ticket is read again so the times are the server's.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // On the first appearance, before any ticket is shown, this condition fails and
            // nothing is loaded.
            if (ViewModel.ShowTicketDetails && ViewModel.RefNumber.IsNotEmpty())
            {
                // Reloads by RefNumber, not by the entry's text, so a number typed but not yet
                // searched does not change which ticket is read.
                ViewModel.GetTicketDetails(ViewModel.RefNumber);
            }
        }

        public override void CreateControls()
        {
            base.CreateControls();

            ticketTxt = new Entry { Placeholder = "Ticket #", HorizontalOptions = LayoutOptions.FillAndExpand };
            // Return in the entry and the Search button share one handler, so both behave the same
            // way.
            ticketTxt.Completed += SearchBtn_Clicked;

            searchBtn = new Button { Text = "Search" };
            searchBtn.Clicked += SearchBtn_Clicked;

            scanBtn = new Button { Text = "Scan" };
            scanBtn.Clicked += ScanBtn_Clicked;

            var refLbl = new Label { FontAttributes = FontAttributes.Bold, TextColor = Color.Black };
            // Each label adds a prefix to its bound value, so a RefNumber of 1042 reads "Ticket:
            // 1042".
            refLbl.SetBinding(Label.TextProperty, "RefNumber", stringFormat: "Ticket: {0}");
            var dateLbl = new Label { TextColor = Color.Black };
            dateLbl.SetBinding(Label.TextProperty, "TimeStamp", stringFormat: "Date: {0}");
            var customerLbl = new Label { TextColor = Color.Black };
            customerLbl.SetBinding(Label.TextProperty, "CustomerName", stringFormat: "Customer: {0}");
            var itemLbl = new Label { TextColor = Color.Black };
            itemLbl.SetBinding(Label.TextProperty, "Item", stringFormat: "Item: {0}");
            var itemDescLbl = new Label { TextColor = Color.Black };
            itemDescLbl.SetBinding(Label.TextProperty, "ItemDescription");

            detailsStack = new StackLayout { Spacing = 2, Children = { refLbl, dateLbl, customerLbl, itemLbl, itemDescLbl } };
            // The header block and the services list both follow ShowTicketDetails, so they appear
            // and hide together.
            detailsStack.SetBinding(IsVisibleProperty, "ShowTicketDetails");

            servicesList = new ListView
            {
                HasUnevenRows = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = new DataTemplate(() =>
                {
                    var desc = new Label { FontAttributes = FontAttributes.Bold, TextColor = Color.Black };
                    desc.SetBinding(Label.TextProperty, "Description");
                    var tech = new Label { FontSize = 12, TextColor = Color.Black };
                    tech.SetBinding(Label.TextProperty, "Technician");
                    var time = new Label { FontSize = 12, TextColor = Color.Black };
                    // Shows AccumulatedTime as its own text form after "Time: "; no other
                    // formatting is applied here.
                    time.SetBinding(Label.TextProperty, "AccumulatedTime", stringFormat: "Time: {0}");
                    var done = new Label { FontSize = 12, TextColor = Color.Black };
                    done.SetBinding(Label.TextProperty, "DateCompleted", stringFormat: "Completed: {0}");
                    return new ViewCell { View = new StackLayout { Padding = 5, Spacing = 0, Children = { desc, tech, time, done } } };
                })
            };
            servicesList.SetBinding(ListView.ItemsSourceProperty, "TicketServices");
            servicesList.SetBinding(IsVisibleProperty, "ShowTicketDetails");
            // Tapping a row hands that service on to the stopwatch page.
            servicesList.ItemTapped += ServicesList_ItemTapped;

            loading = new ActivityIndicator();
            loading.SetBinding(IsVisibleProperty, "IsLoading");
            loading.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
        }

        void SearchBtn_Clicked(object sender, EventArgs e)
        {
            // An entry never typed in passes null and a blank one passes an empty string; neither
            // case is filtered here, unlike the scan path, which checks IsNotEmpty.
            ViewModel.GetTicketDetails(ticketTxt.Text?.Trim());
        }

        async void ScanBtn_Clicked(object sender, EventArgs e)
        {
            // The scanner's callback may run off the UI thread, so the entry and the lookup are
            // updated through Device.BeginInvokeOnMainThread.
            await Services.BarCodeScanner.ScanBarcode(this, code =>
            {
                if (code.IsNotEmpty())
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // The scanned code is written to the entry first, so a later Search press
                        // asks for the same ticket.
                        ticketTxt.Text = code;
                        ViewModel.GetTicketDetails(code);
                    });
                }
            }, () => { }, "");
        }

        /// <summary>
        /// The tapped service and the ticket's list go to the timer service for the stopwatch.
        /// </summary>
        void ServicesList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Clears the highlight so the same row can be tapped again after coming back.
            servicesList.SelectedItem = null;
            // A tap on anything that is not a ServiceInfo, null included, does nothing.
            if (!(e.Item is ServiceInfo service))
            {
                return;
            }
            // Both values are stored before Push, so they are already in place when the stopwatch
            // page reads them.
            Services.ServiceTimer.SelectedServiceInfo = service;
            Services.ServiceTimer.TicketServices = ViewModel.TicketServices;
            Services.Navigation.Push<ServiceTimerStopwatchViewModel>();
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
            // The ticket entry and its two buttons share one row; the details block, the services
            // list and the spinner stack below it in that order.
            Content = new StackLayout
            {
                Padding = 10,
                Children =
                {
                    new StackLayout { Orientation = StackOrientation.Horizontal, Children = { ticketTxt, searchBtn, scanBtn } },
                    detailsStack,
                    servicesList,
                    loading
                }
            };
        }
    }
}
