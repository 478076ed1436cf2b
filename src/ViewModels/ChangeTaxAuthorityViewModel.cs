/*
 * Keeps the tax authority and location lists for a point-of-sale screen. Every constructor, and
 * GetTaxAuthorities, copies the tax authority list from the shared PointOfSale service.
 * GetLocations requests locations from the REST client. On reply it stores them in both
 * PointOfSale and the bound Locations property. If no location has been chosen yet, it selects the
 * one whose description matches the cached client location.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using ZendaDex.Core.Services;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using GetLocations = ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetLocations;
using ZendaDex.Core.Models.RestResponseModel.GenericModels;

namespace ZendaDex.Core.ViewModels
{
	public class ChangeTaxAuthorityViewModel : BaseViewModel
	{
		private List<LocationInfo> 	_locations;
		private List<TaxAuthorityInfo> _taxAuthorities;

		public List<LocationInfo> Locations
		{
			get { return _locations; }
			set { OnPropertyChanged(ref _locations, value); }
		}
		public List<TaxAuthorityInfo> TaxAuthorities
		{
			get { return _taxAuthorities; }
			set { OnPropertyChanged(ref _taxAuthorities, value); }
		}

		public ChangeTaxAuthorityViewModel()
		{
			TaxAuthorities = Services.PointOfSale.TaxAuthorities;
		}

		public ChangeTaxAuthorityViewModel(IAppServices services) : base(services)
		{
			TaxAuthorities = Services.PointOfSale.TaxAuthorities;
		}

		public ChangeTaxAuthorityViewModel(IAppServices services, dynamic data) : base(services)
		{
			TaxAuthorities = Services.PointOfSale.TaxAuthorities;
		}

		public void GetTaxAuthorities()
		{
			TaxAuthorities = Services.PointOfSale.TaxAuthorities;
		}

		public void GetLocations()
		{
			// IsLoading is set here and cleared at the start of the callback, including when the
			// reply is null.
			IsLoading = true;

			Services.MobileRestClient.GetLocations(new GetLocations(), (queueLocations, response) =>
			{
				// Runs in the client callback without a main-thread switch and returns
				// early when the response or its locations are null.
				IsLoading = false;
				if (response == null || response.Locations == null)
					return;
				// PointOfSale and the bound property are given the same list reference.
				Services.PointOfSale.Locations = response.Locations;
				Locations = response.Locations;

				// A negative index means nothing is selected yet. Example: if no Desc equals
				// ClientLocation, FirstOrDefault yields null and IndexOf gives -1, so the
				// selection stays unset.
				if (Services.PointOfSale.SelectedLocationIndex < 0)
				{
					var location = Locations.FirstOrDefault(o => o.Desc == Services.Cache.ClientLocation);
					var selectedLocationIndex = Locations.IndexOf(location);
					Services.PointOfSale.SelectedLocationIndex = selectedLocationIndex;
				}
			});
		}
	}
}
