/*
 * Shows a plain-text summary of version, build, database, environment, logged-in user, device info
 * and branding colours in one label. The construction hooks split the work: CreateControls makes
 * the label and a Submit toolbar item, InitlizeView places the label, LoadContent builds the text
 * into ViewModel.InfoLogTxt, and SetupBindings binds the label to it.
 */
using System;
using ZendaDex.Core.Classes;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Services;
using Xamarin.Forms;
using Newtonsoft.Json;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace ZendaDex.Core.Views
{
    public class InfoView : BaseContentPage<InfoViewModel>, IBaseContentPage
    {
        Label infoContent;

        public InfoView(IAppServices service) : base(service)
        {
            // Runs after all hooks, and removes the view model's scan item from this page's
            // toolbar.
            ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }

        public override void SetupBindings()
        {

            base.SetupBindings();
            infoContent.SetBinding(Label.TextProperty, "InfoLogTxt");
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // Called before the text is built, because the format reads ViewModel.DbName.
            ViewModel.GetDatabaseInfo();
            Title = "Info Console";
            // Device info, environment and branding colours are serialized as indented JSON so
            // they read line by line in the label.
            ViewModel.InfoLogTxt = String.Format(
            "Version Number: {0}" +
            "\nBuild Number: {1}" +
            "\nDatabase Name: {2}" +
            "\nEnviroment: {3}" +
            "\n\nLogged in Employee:\n{4}" +
            "\n\nDeviceInfo:\n{5}" +
            "\n\nEnvironment:\n\n{6}" +
            "BrandingColors:\n{7}", Services.DeviceInfo.GetVersionNumber(), Services.DeviceInfo.GetBuildNumber(), ViewModel.DbName, Services.Environment.Environment.EnvironmentName, Services.Cache.Username, JsonConvert.SerializeObject(Services.DeviceInfo, Formatting.Indented), JsonConvert.SerializeObject(Services.Environment.Environment, Formatting.Indented), JsonConvert.SerializeObject(Services.Branding.BrandingColors, Formatting.Indented));

        }

        public override void CreateControls()
        {
            base.CreateControls();
            ViewModel.SubmitButton = new ToolbarItem { Command = ViewModel.OnSubmit, Text = "Submit" }; ToolbarItems.Add(ViewModel.SubmitButton);

            infoContent = new Label { Text = "Info", TextColor = Color.Black, VerticalOptions = LayoutOptions.StartAndExpand, HorizontalOptions = LayoutOptions.StartAndExpand };
        }

        public override void InitlizeView()
        {
            base.InitlizeView();

            Content = Layout(infoContent);

        }
    }
}
