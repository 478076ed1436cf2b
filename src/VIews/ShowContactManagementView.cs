/*
 * Shows one contact-management case as labelled rows, with a round edit button above them.
 * CreateControls fills controlsFields with text, switch and word-wrapped rows, then adds the edit
 * button and a stack of those rows to controls, and InitlizeView lays out controls as the page
 * body. Tapping the button hands off to the view model's edit navigation. Each time the page
 * appears, it reloads the customer's cases if the shared ContactManagement service records the
 * edit page as the previous page.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Controls;
using Xamarin.Forms.Xaml;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Extensions;
using IdParser;
using Syncfusion.SfDataGrid.XForms;
using System.Runtime.CompilerServices;
using ZendaDex.Core.Models;
using Syncfusion.XForms.Buttons;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.Views
{
    public class ShowContactManagementView : BaseContentPage<ShowContactManagementViewModel>, IBaseContentPage
    {
        ActivityIndicator loadingIndicator;
        StackLayout loadingStacklayout;
        SfButton editButton;

        /// <summary>
        /// Row views collected by CreateControls, which later become one stack inside controls.
        /// </summary>
        public IList<View> controlsFields = ViewList.Create();
        /// <summary>
        /// Top-level views in display order: the edit button first, then the row stack.
        /// </summary>
        public IList<View> controls = ViewList.Create();
        
        public ShowContactManagementView(IAppServices service) : base(service)
        {
            this.ToolbarItems.Remove(this.ViewModel.toolbarScanButton);
        }

        public ShowContactManagementView(IAppServices service, object data) : base(service, data)
        {
            this.ToolbarItems.Remove(this.ViewModel.toolbarScanButton);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The null check comes first, so Equals is never called on a missing PrevPage; any
            // other value skips the reload.
            if (Services.ContactManagement.PrevPage != null && Services.ContactManagement.PrevPage.Equals("Edit Contact Management"))
            {
                // Fixed arguments are used: 0, 10 and two empty strings.
                ViewModel.LoadCustomerCases(0, 10, "", "");
            }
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
            // Fixed page title, set after the base content has loaded.
            this.Title = "Contact Management";
        }

        public override void CreateControls()
        {
            base.CreateControls();
            // Every row gets this same 100-unit title size, so the labels line up in one column.
            var titleSize = 100;

            // A 50 by 50 button with a large corner radius, so it shows as a circle holding the
            // pencil image.
            this.editButton = new SfButton
            {
                BorderColor = Color.SteelBlue,
                BackgroundColor = Color.SteelBlue,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                CornerRadius = 100,
                Opacity = .8,
                Margin = new Thickness(0, 5, 10, 5),
                Padding = 0,
                ImageSource = "pencil.png",
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = 20,
                WidthRequest = 50,
                HeightRequest = 50,
                IsVisible = true,
                ShowIcon = true,
                ImageAlignment = Alignment.Left,
            };
            // A tap goes to EditButton_Clicked, which only forwards to the view model.
            editButton.Clicked += EditButton_Clicked;

            AddTextRow(controlsFields, "Ref:", "RefNum", titleSize);
            AddTextRow(controlsFields, "Date:", "DateTime", titleSize);
            AddTextRow(controlsFields, "Action:", "Status", titleSize);
            AddTextRow(controlsFields, "Topic:", "Topic", titleSize);
            AddTextRow(controlsFields, "Employee:", "Employee", titleSize);
            AddTextRow(controlsFields, "Act Date:", "ActionDate", titleSize);
            // The switch row receives the current bool value rather than a name string like the
            // text rows, so it reflects isClosed as it was when the controls were built.
            AddSwitchRow(controlsFields, "Closed:", ViewModel.isClosed, titleSize);
            // The Closed Date row is added only when isClosed is true here. Because the rows are
            // built once, a later change to isClosed does not add or remove it.
            if (ViewModel.isClosed)
            {
                AddTextRow(controlsFields, "Closed Date:", "ClosedDate", titleSize);
            }
            // The three notes rows wrap their text, unlike the single-line rows above.
            AddTextRowWordWrap(controlsFields, "Notes 1:", "Note1", titleSize);
            AddTextRowWordWrap(controlsFields, "Notes 2:", "Note2", titleSize);
            AddTextRowWordWrap(controlsFields, "Notes 3:", "Note3", titleSize);
            AddTextRow(controlsFields, "Contact:", "ContactEmail", titleSize);
            controls.Add(editButton);
            // The stack is added after the button, so the rows appear below it.
            controls.Add(CustomStackLayout.Create(controlsFields, LayoutOptions.StartAndExpand));
        }

        private void EditButton_Clicked(object sender, EventArgs e)
        {
            // Navigation to the edit screen is left to the view model.
            ViewModel.GoToEditContactMgmt();
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
            // Only the views collected in controls become the page body.
            this.Content = Layout(controls);
        }
    }
}
