/*
 * Factory methods that each build one page with the shared IOC.Services. They let callers get a
 * ready page without passing the services themselves. Each call returns a new instance, so no page
 * is reused between calls.
 */
using ZendaDex.Core.ViewModels;

namespace ZendaDex.Core.Views
{
	public static class QuickViews
	{
		public static HomeView HomeView()
		{
			return new HomeView(IOC.Services);
		}

		public static SplashView SplashView()
		{
			return new SplashView(IOC.Services);
		}

		public static LoginView LoginView()
		{
			return new LoginView(IOC.Services);
		}

		public static LogoutView LogoutView()
		{
			return new LogoutView(IOC.Services);
		}

		public static FeedbackView FeedbackView()
		{
			return new FeedbackView(IOC.Services);
		}

        /// <summary>
        /// The method name differs from the type: NewCreditCardView returns a CreditCardsView.
        /// </summary>
        public static CreditCardsView NewCreditCardView()
        {
            return new CreditCardsView(IOC.Services);

        }

        public static PointOfSaleMainView PointOfSaleView()
        {
            return new PointOfSaleMainView(IOC.Services);
        }

        public static GetCustomerHistoryView CustomerHistoryView()
        {
            return new GetCustomerHistoryView(IOC.Services);
        }

        public static TransferRequestView TransferRequestView()
        {
            return new TransferRequestView(IOC.Services);
        }

        public static ScanApiQRView ScanQRCodeView()
        {
            return new ScanApiQRView(IOC.Services);
        }

        public static MaidenLoginView MaidenLoginView()
        {
            return new MaidenLoginView(IOC.Services);
        }

        /// <summary>
        /// The concrete WhiteLabelStoresView is returned typed as WhiteLabelStoresViewBase.
        /// </summary>
        public static WhiteLabelStoresViewBase WhiteLabelLoginView()
        {
            return new WhiteLabelStoresView(IOC.Services);
        }

        public static FullScreenScannerView FullScreenScannerView()
		{
			return new FullScreenScannerView(IOC.Services);
		}

		public static MobileSettingsView MobileSettingsView()
		{
			return new MobileSettingsView(IOC.Services);
		}

		public static HelpView HelpView()
		{
			return new HelpView(IOC.Services);
		}

	}

}
