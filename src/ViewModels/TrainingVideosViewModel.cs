/*
 * Shows the training video link held in Services.Cache.TrainingVideoLink through RequestedInfo.
 * The value is read once in the constructor, so a later change to the cache appears only if
 * RequestedInfo is set again.
 */
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    public class TrainingVideosViewModel:BaseViewModel
    {
        private string _requestedInfo;
        public string RequestedInfo
        {
            get => _requestedInfo;
            set => OnPropertyChanged(_requestedInfo = value, "RequestedInfo");
        }
        
        public TrainingVideosViewModel(IAppServices services):base(services)
        {
            RequestedInfo = Services.Cache.TrainingVideoLink;
        }
        
        public override void InitlizeModel()
        {
            base.InitlizeModel();
        }
        
        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }
    }
}
