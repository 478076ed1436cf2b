/*
 * Shows the duplicate customer records held by the add-customer service, along with a
 * select-button flag and a screen background color. Both constructors read the same shared list
 * and set the same starting state. The second constructor does not read its data argument.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Services;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
    public class AddCustomerDuplicatesViewModel : BaseViewModel
    {
        #region view model Settings

        /// <summary>
        /// Backing field for ShowSelectBtn. Writing it directly skips the change notification that
        /// the property raises.
        /// </summary>
        public bool _showSelectBtn;

        /// <summary>
        /// DupList 
        /// </summary>
        public List<CustomerSearchRecord> DupList { get; private set; }

        /// <summary>
        /// show the select button
        /// </summary>
        public bool ShowSelectBtn
        {
            get { return _showSelectBtn; }
            set
            {
                _showSelectBtn = value;
                OnPropertyChanged("ShowSelectBtn");
            }
        }
        /// <summary>
        /// set the color of the ui
        /// </summary>
        public Color BackgroundColor
        {
            get { return _backgroundColor; }
            set
            {
                _backgroundColor = value;
                OnPropertyChanged("BackgroundColor");
            }
        }

        /// <summary>
        /// Starts as SteelBlue, but each constructor sets the property to LightGray, so bindings
        /// see LightGray once construction ends.
        /// </summary>
        public Color _backgroundColor = Color.SteelBlue;

        #endregion view model Settings

        public AddCustomerDuplicatesViewModel(IAppServices services) : base(services)
        {
            // Takes the shared list only when it is non-null and has at least one record. The same
            // list instance is used, not a copy. Otherwise DupList stays null rather than empty,
            // so a binding must cope with null.
            if (Services.AddCustomer.DupList?.Any() == true)
            {
                DupList = Services.AddCustomer.DupList;
            }

            ShowSelectBtn = false;
            //set the color of the screen
            BackgroundColor = Color.LightGray;
        }

        /// <summary>
        /// Does the same setup as the single-argument constructor.
        /// </summary>
        public AddCustomerDuplicatesViewModel(IAppServices services, object data) : base(services)
        {
            if (Services.AddCustomer.DupList?.Any() == true)
            {
                DupList = Services.AddCustomer.DupList;
            }

            ShowSelectBtn = false;
            //set the color of the screen
            BackgroundColor = Color.LightGray;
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
