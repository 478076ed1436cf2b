/*
 * Page for editing or removing one scanned serial. A pass-through base type binds BaseContentPage
 * to ScanSerialsItemViewModel, and the partial class adds the XAML-built controls and the button
 * handlers.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZendaDex.Core.Classes;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.Views
{
    public class ScanSerialsItemViewBase : BaseContentPage<ScanSerialsItemViewModel>, IBaseContentPage
    {
        public ScanSerialsItemViewBase(IAppServices service) : base(service)
        {

        }

        public ScanSerialsItemViewBase(IAppServices service, object data) : base(service, data)
        {

        }
        
    }
    public partial class ScanSerialsItemView : ScanSerialsItemViewBase
    {
        public ScanSerialsItemView(IAppServices service) : base(service)
        {
            InitializeComponent();
        }

        public ScanSerialsItemView(IAppServices service, object data) : base(service, data)
        {
            InitializeComponent();
        }

        public void updateBtn_Clicked(object sender, EventArgs e)
        {
            // An empty serial field shows an alert and leaves the page open without updating;
            // otherwise the view model saves the change and the page is popped.
            if (Utils.IsEmpty(serialTxt.Text))
            {
                DisplayAlert("Alert", "Please enter in a serial number.", "Ok");
                return;
            }

            ViewModel.Update();
            Services.Navigation.Pop();
        }

        public void deleteBtn_Clicked(object sender, EventArgs e)
        {
            // Deletes with no confirmation step, then returns to the previous page.
            ViewModel.Delete();
            Services.Navigation.Pop();
        }

    }
}
