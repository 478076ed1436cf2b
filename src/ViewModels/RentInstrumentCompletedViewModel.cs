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
        /// Reads Topic (the contract's HTML) and WebRef from the dynamic data, as the rental form
        /// and the card page pass them.
        /// </summary>
        public RentInstrumentCompletedViewModel(IAppServices services, dynamic data) : base(services)
        {
            Content = data.Topic;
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
