using System.Collections.ObjectModel;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Blanket discount for the whole sale: the discount mode and the amount. The page writes the
    /// choice to Services.PointOfSale; the sale page applies it when it appears.
    /// </summary>
    public class DiscountsViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ Public Props ]
        ObservableCollection<DiscountModeModel> _DiscountModes;
        public ObservableCollection<DiscountModeModel> DiscountModes
        {
            get => _DiscountModes;
            set => OnPropertyChanged(_DiscountModes = value);
        }

        string _DiscountModeLbl;
        /// <summary>
        /// Caption of the amount, e.g. "Blanket Percent Discount:".
        /// </summary>
        public string DiscountModeLbl
        {
            get => _DiscountModeLbl;
            set => OnPropertyChanged(_DiscountModeLbl = value);
        }

        float _BlanketDiscount;
        /// <summary>
        /// A percentage or an amount, as the chosen mode says.
        /// </summary>
        public float BlanketDiscount
        {
            get => _BlanketDiscount;
            set => OnPropertyChanged(_BlanketDiscount = value);
        }
        #endregion

        #region [ CTOR ]
        public DiscountsViewModel(IAppServices services) : base(services)
        {
            DiscountModes = Services.PointOfSale.DiscountModes;
            BlanketDiscount = Services.PointOfSale.BlanketDiscount;
            DiscountModeLbl = (Services.PointOfSale.SelectedDiscountMode?.Name ?? "Blanket Percent") + " Discount:";
        }

        public DiscountsViewModel() : this(IOC.Services)
        {
        }
        #endregion
    }
}
