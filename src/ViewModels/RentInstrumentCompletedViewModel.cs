using System;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Completion page for a posted rental; it shows the returned content and prints by WebRef.
    /// </summary>
    public class RentInstrumentCompletedViewModel : BaseViewModel, IBaseViewModel
    {
        public string Content;

        public string WebRef = "";

        public RentInstrumentCompletedViewModel(IAppServices services) : base(services)
        {
        }

        /// <summary>
        /// Reads Html and WebRef from the dynamic data. The rental form passes Topic, WebRef and
        /// BaseUrl, with no Html member.
        /// </summary>
        public RentInstrumentCompletedViewModel(IAppServices services, dynamic data) : base(services)
        {
            Content = data.Html;
            WebRef = data.WebRef;
        }

        public void Print()
        {
                // Passes today's date with the time part set to midnight.
                PrintUtils.Print(this.WebRef, ContentPage, true, this,
                    null, new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day));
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
