/*
 * A content page that has no logic beyond loading its layout from XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.Views
{
    public partial class RentInstrumentAdvanceView : ContentPage
    {
        public RentInstrumentAdvanceView()
        {
            InitializeComponent();
        }
    }
}
