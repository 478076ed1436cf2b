/*
 * Keeps two ID-keyed registries of form controls: one holds every control, the other only controls
 * whose Element is flagged addvalue or totalamount. AddElement and AddAutoElement register
 * controls and set each one's FormIndex, Clear empties both registries, and GetJson serializes the
 * result of GetValues.
 */
using System;
using System.Collections.Generic;
using ZendaDex.Core.JsonForm.Controls;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using C2BGetInstrumentDetail = ZendaDex.Core.AIMSiRestClient.RestRequestModels.C2BGetInstrumentDetail;
using Newtonsoft.Json;


namespace ZendaDex.Core.JsonForm
{
    public partial class JsonForm
    {
        /// <summary>
        /// Keyed by control ID; the first control registered under an ID stays, and later ones with
        /// that ID are not stored.
        /// </summary>
        private Dictionary<string, object> Elements;
        private Dictionary<string, object> AutoElements;
        private decimal subTotalAmt = 0.0m;
        private decimal taxTotalAmt = 0.0m;
        private decimal totalAmt = 0.0m;
        private double   TotalAmount = 0;
        
        private ContentPage ContentPage;
        C2BInstrumentDetailGeneric instrumentRec;
        List<String> maintList;
        List<String> deliveryList;
        List<String> deliveryLocList;
        C2BGetInstrumentDetail requestRec;
     

        public JsonForm(ContentPage contentPage)
        {
           
            ContentPage = contentPage;
            Elements = new Dictionary<string, object>();
            AutoElements = new Dictionary<string, object>();
        }

        public void Clear()
        {
            Elements.Clear();
            AutoElements.Clear();
        }

        public dynamic AddElement<T>(ICustomControl<T> element)
        {
            if (!string.IsNullOrEmpty(element.ID) && !Elements.ContainsKey(element.ID))
            {
                Elements.Add(element.ID, element);
            }

            // Runs even when nothing was added, so an empty or repeated ID gets the index of the
            // last stored entry; with three stored controls, a duplicate gets 2.
            element.FormIndex = Elements.Count - 1;
            return element;
        }

        public object AddAutoElement(dynamic element)
        {
            // Controls with neither flag set are returned unregistered, and their FormIndex is
            // left unchanged.
            if (element.Element.addvalue == false && element.Element.totalamount == false)
            {
                return element;
            }

            if (!string.IsNullOrEmpty(element.ID) && !AutoElements.ContainsKey(element.ID))
            {
                AutoElements.Add(element.ID, element);
            }


            element.FormIndex = AutoElements.Count - 1;
            return element;
        }
    


        public string GetJson()
        {
            var values = GetValues();

            var json = JsonConvert.SerializeObject(values);

            return json;
        }
    }
}
