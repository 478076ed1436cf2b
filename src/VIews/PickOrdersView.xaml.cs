/*
 * Lets a user find web orders by a reference that is typed or scanned into a text box, then open
 * one order's items on a separate page. Choosing an order from the list or the grid stores it on
 * the view model and pushes PickOrderItemsViewModel with it. The returningFromItems flag is set
 * before leaving, so the next OnAppearing reloads the orders instead of clearing the entry. The
 * fully-picked checkbox also reloads the orders.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using System;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ZendaDex.Core.Views
{
    using ZendaDex.Core.AIMSiRestClient;

    public partial class PickOrdersView : PickOrdersViewBase
    {
        /// <summary>
        /// Set whenever this page hands off to the items lookup or the items page, and cleared once
        /// OnAppearing has reloaded the orders.
        /// </summary>
        private bool returningFromItems;

        public PickOrdersView(IAppServices service) : base(service)
        {
            InitializeComponent();
        }

        public PickOrdersView(IAppServices service, Object data) : base(service, data)
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Count minus one is the top index; an empty stack gives -1, which the guard below
            // checks before indexing.
            int lastViewPosition = Navigation.NavigationStack.Count - 1;
            if (returningFromItems || (lastViewPosition >= 0 && Navigation.NavigationStack[lastViewPosition] is PickOrderItemsView))
            {
                returningFromItems = false;
                ViewModel.GetOrders();
            }
            else
            {
                // A fresh arrival clears the reference and focuses the box, so the next typed
                // entry or scan starts blank.
                this.refTxt.Text = string.Empty;
                this.refTxt.Focus();
            }
        }


        public override void InitlizeView()
        {
            base.InitlizeView();
        }

        public async void scanBtn_Clicked(object sender, EventArgs e)
        {
            // Request permissions
            bool hasPermission = await Utils.CameraPermissions(this);
            if (!hasPermission)
            {
                return;
            }

            await IOC.Services.BarCodeScanner.ScanBarcode(this, code =>
            {
                if (code.IsNotEmpty())
                {
                    this.refTxt.Text = code;
                    // Calls the unfocus handler directly with null event args, so a scanned code
                    // starts the same item lookup as typing and leaving the box; the handler does
                    // not read its args.
                    this.refTxt_Unfocused(this, null);
                }
            },
            () =>
            {
            }, "");
        }

        public void refTxt_Unfocused(object sender, FocusEventArgs e)
        {
            if (ViewModel.RefString.IsEmpty())
            {
                return;
            }

            // Marked before the lookup so that the orders list reloads when this page shows again.
            returningFromItems = true;
            ViewModel.GetOrderItems();
        }

        private void customerPicker_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
        }

        private void OrderListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ViewModel.SelectedOrder = (CustomerWebOrder)e.SelectedItem;
            returningFromItems = true;
            // Passes the selected order as an anonymous object; the item view model reads it by
            // the property name SelectedWebOrder.
            this.Services.Navigation.Push<PickOrderItemsViewModel>(new { SelectedWebOrder = (CustomerWebOrder)e.SelectedItem });
        }

        private void dataGrid_SelectionChanged(Object sender, Syncfusion.SfDataGrid.XForms.GridSelectionChangedEventArgs e)
        {
            // Casting a null CurrentItem yields null, so a selection change with no current row
            // does nothing.
            if ((CustomerWebOrder)dataGrid.CurrentItem != null)
            {
                ViewModel.SelectedOrder = (CustomerWebOrder)dataGrid.CurrentItem;
                returningFromItems = true;
                this.Services.Navigation.Push<PickOrderItemsViewModel>(new { SelectedWebOrder = (CustomerWebOrder)dataGrid.CurrentItem });
            }
        }

        private void showFullyPickedBox_CheckedChanged(System.Object sender, Xamarin.Forms.CheckedChangedEventArgs e)
        {
            ViewModel.GetOrders();
        }
    }

    public class PickOrdersViewBase : BaseContentPage<PickOrdersViewModel>, IBaseContentPage
    {
        public PickOrdersViewBase(IAppServices service) : base(service)
        {
        }

        public PickOrdersViewBase(IAppServices service, Object data) : base(service, data)
        {
        }
    }
}
