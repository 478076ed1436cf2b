/*
 * View model for adding or updating a card. It keeps a TokenPk value, which the constructor sets
 * to -1. Model setup and localisation go unchanged to BaseViewModel.
 */
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using Xamarin.Forms;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Views;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;

namespace ZendaDex.Core.ViewModels
{
    public class AddUpdateCardViewModel : BaseViewModel, IBaseViewModel
    {
        public AddUpdateCardViewModel(IAppServices services) : base(services)
        {
            // Set before any caller can assign it, so TokenPk reads -1 until changed.
            TokenPk = -1;
        }
        public override void InitlizeModel()
        {
            base.InitlizeModel();

        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }

        public long TokenPk { get; set; }
    }
}
