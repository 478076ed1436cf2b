/*
 * Reads, validates and prefills the values of a form built from JSON, whose controls are kept in
 * the Elements dictionary keyed by control name. Controls are reached through dynamic calls such
 * as IsRequired, GetRequiredText, GetValue and GetFormInput, so each stored control type must
 * expose those members or the call fails at run time. Prefill copies customer fields into entries
 * and drop-downs, either from a passed search record or from the rent-instrument service's
 * CustomerInfo. CreateJsonForm stores any instrument and request details, derives accessory
 * description lists from them, then processes each section in order onto a StackLayout.
 */
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using C2BGetInstrumentDetail = ZendaDex.Core.AIMSiRestClient.RestRequestModels.C2BGetInstrumentDetail;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.JsonForm.Controls;
using ZendaDex.Core.JsonForm.Models;
using ZendaDex.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace ZendaDex.Core.JsonForm
{
    public partial class JsonForm
    {
        /// <summary>
        /// Returns a message for the first element, in dictionary enumeration order, whose
        /// IsRequired is true, and null when no element is required; later required elements are
        /// never reported.
        /// </summary>
        public string ValdiateRequired()
        {
            foreach (var element in Elements)
            {
                if (!(((dynamic)element.Value).IsRequired == true))
                    continue;
                string error = ((dynamic)element.Value).GetRequiredText();
                // When the control gives no text, the key is used, so a key of "AE_CUSNAME" yields
                // "AE_CUSNAME is required".
                if (error.IsEmpty())
                {
                    error = element.Key + " is required";
                }
                return error;
            }

            return null;
        }

        /// <summary>
        /// Yields one value per element with no keys filtered out, in the same order as Elements.
        /// </summary>
        public List<object> GetValues()
        {
            var formValues = new List<object>();
            foreach (var item in Elements)
            {
                formValues.Add(((dynamic)item.Value).GetValue());
            }
            return formValues;
        }

        public List<FormInput> GetFormInputValues()
        {
            var formValues = new List<FormInput>();
            // Key matching here is exact and case-sensitive, so the terms link, signature capture
            // and cdf checkbox controls contribute no FormInput only under these spellings.
            foreach (var item in Elements.Where(o => o.Key != "termslink" && o.Key != "SIGCAPTURE" && o.Key != "cdfcheckbox"))
            {
                formValues.Add(((dynamic)item.Value).GetFormInput());
            }
            return formValues;
        }

        /// <summary>
        /// Keys are matched after ToUpper, so matching is case-insensitive; only CustomEntry and
        /// CustomDropDown controls are written, and keys not listed below are left unchanged.
        /// </summary>
        public void SetEditValues(CustomerSearchRecord cusInfo)
        {
            foreach (var item in Elements.Where(o => o.Key != "termslink" ))
            {
                var entry = item.Value as CustomEntry;
                if (entry != null)
                {
                    switch (item.Key.ToUpper())
                    {
                        case "CUS_ID":
                            // Acct is converted to text because entries only hold strings.
                            entry.Text = cusInfo.Acct.ToString();
                            break;
                        case "AE_CUSNAME":
                            entry.Text = cusInfo.Name;
                            break;
                        case "AE_CUSADDRESS":
                            entry.Text = cusInfo.Addr1;
                            break;
                        case "AE_CUSEMAIL":
                            entry.Text = cusInfo.Email;
                            break;
                        case "AE_CUSCITY":
                            entry.Text = cusInfo.City;
                            break;
                        case "AE_CUSSTATE":
                            entry.Text = cusInfo.St;
                            break;
                        case "AE_CUSZIP":
                            entry.Text = cusInfo.Zip;
                            break;
                        case "AE_CUSPHONE":
                            entry.Text = cusInfo.Phone;
                            break;
                    }
                }

                var drplist = item.Value as CustomDropDown;
                if (drplist != null)
                {
                    switch (item.Key.ToUpper())
                    {
                        case "AE_CDFSELECT":
                            // AdditionalDetails and its sub-records are read without null checks,
                            // so a record lacking them throws when one of these drop-downs is
                            // present.
                            // Keeps the customer's default outside the form as well, in the shared
                            // add-customer service, before the selection below raises
                            // SelectionChanged, so the update-defaults switch stays disabled
                            // until the user picks another default.
                            IOC.Services.AddCustomer.DefaultCusDefault= cusInfo.AdditionalDetails.CustomerDefault.FullDisplayStr;
                            drplist.SelectedItem = cusInfo.AdditionalDetails.CustomerDefault.FullDisplayStr;
                            break;
                        case "AE_TAXSELECT":
                            drplist.SelectedItem = cusInfo.AdditionalDetails.TaxAuthority.FullDisplayStr;
                            break;
                        case "AE_LOCSELECT":
                            drplist.SelectedItem = cusInfo.AdditionalDetails.Location.FullDisplayStr;
                            break;
                        // For customer field keys a drop-down gets the same value as the entry
                        // cases above, but through Text rather than SelectedItem.
                        case "CUS_ID":
                            drplist.Text = cusInfo.Acct.ToString();
                            break;
                        case "AE_CUSNAME":
                            drplist.Text = cusInfo.Name;
                            break;
                        case "AE_CUSADDRESS":
                            drplist.Text = cusInfo.Addr1;
                            break;
                        case "AE_CUSEMAIL":
                            drplist.Text = cusInfo.Email;
                            break;
                        case "AE_CUSCITY":
                            drplist.Text = cusInfo.City;
                            break;
                        case "AE_CUSSTATE":
                            drplist.Text = cusInfo.St;
                            break;
                        case "AE_CUSZIP":
                            drplist.Text = cusInfo.Zip;
                            break;
                        case "AE_CUSPHONE":
                            drplist.Text = cusInfo.Phone;
                            break;
                    }
                }
            }
        }



        /// <summary>
        /// The loop stops at the first null control instead of skipping it, so every element after
        /// it is dropped from the result. Unlike GetFormInputValues, the cdf checkbox is included
        /// here.
        /// </summary>
        public List<FormInput> GetNonEmptyFormValues()
        {
            var formValues = new List<FormInput>();
            foreach (var item in Elements.Where(o => o.Key != "termslink" && o.Key != "SIGCAPTURE"))
            {
                if (item.Value == null)
                {
                    break;
                }
                formValues.Add(((dynamic)item.Value).GetFormInput());
            }
            return formValues;
        } 
        /// <summary>
        /// Returns the live dictionary rather than a copy, so changes made by the caller change
        /// this form's controls.
        /// </summary>
        public Dictionary<string, object> GetControls()
        {
            return Elements;
        }

        /// <summary>
        /// Does nothing while the rent-instrument service has no CustomerInfo. Unlike SetEditValues
        /// it writes only CustomEntry controls, leaves drop-downs untouched and stores no customer
        /// default.
        /// </summary>
        public void SetFormInputValues()
        {
            if (IOC.Services.RentInstrument.CustomerInfo != null)
            {
                foreach (var item in Elements.Where(o => o.Key != "termslink"))
                {
                    var entry = item.Value as CustomEntry;
                    if (entry != null)
                    {
                        switch (item.Key.ToUpper())
                        {
                            case "CUS_ID":
                                entry.Text = IOC.Services.RentInstrument.CustomerInfo.Acct.ToString();
                                break;
                            case "AE_CUSNAME":
                                entry.Text = IOC.Services.RentInstrument.CustomerInfo.Name;
                                break;
                            case "AE_CUSADDRESS":
                                entry.Text = IOC.Services.RentInstrument.CustomerInfo.Addr1;
                                break;
                            case "AE_CUSEMAIL":
                                entry.Text = IOC.Services.RentInstrument.CustomerInfo.Email;
                                break;
                            case "AE_CUSCITY":
                                entry.Text = IOC.Services.RentInstrument.CustomerInfo.City;
                                break;
                            case "AE_CUSSTATE":
                                entry.Text = IOC.Services.RentInstrument.CustomerInfo.St;
                                break;
                            case "AE_CUSZIP":
                                entry.Text = IOC.Services.RentInstrument.CustomerInfo.Zip;
                                break;
                            case "AE_CUSPHONE":
                                entry.Text = IOC.Services.RentInstrument.CustomerInfo.Phone;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A null or empty string builds nothing. Otherwise the parsed Form goes to the overload
        /// with no instrument or request details, so records stored by an earlier call are kept.
        /// </summary>
        public void CreateJsonForm(string json, StackLayout stackLayout)
        {
            if (string.IsNullOrEmpty(json))
            {
                return;
            }
            var model = JsonHelper.LoadResourcesFromAssembly<Form>(json);
            CreateJsonForm(model, stackLayout);
        }

        public void CreateJsonForm(Form form, StackLayout stackLayout, C2BInstrumentDetailGeneric instrumentDetails = null, C2BGetInstrumentDetail requestDetails = null)
        {
            // With a null form or no sections the call returns without changing the stored records
            // or the lists either.
            if (form != null && form.sections != null && form.sections.Count > 0)
            {
                // Null arguments leave the previously stored records in place, so a later call
                // without details reuses them.
                if (instrumentDetails != null)
                {
                    instrumentRec = instrumentDetails;
                }

                if (requestDetails != null)
                {
                    requestRec = requestDetails;
                }

                // The lists are rebuilt before any section is processed. deliveryLocList is the
                // subset of delivery items that require a location, so a DeliveryList of A
                // (requires a location) and B gives deliveryList [A, B] and deliveryLocList [A].
                if (instrumentRec != null)
                {
                    deliveryList = instrumentRec.DeliveryList.Select(o => o.AccessoryDesc).ToList();
                    deliveryLocList = instrumentRec.DeliveryList.Where(o => o.RequiresLocation).Select(o => o.AccessoryDesc).ToList();
                    maintList = instrumentRec.MaintenanceList.Select(o => o.AccessoryDesc).ToList();
                }

                // Sections are processed in list order, all onto the same stackLayout.
                foreach (var section in form.sections)
                {
                    ProcessSection(section, stackLayout);
                }

            }
        }
    }
}
