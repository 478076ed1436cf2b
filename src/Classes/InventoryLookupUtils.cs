/*
 * Looks up an inventory item through the mobile REST client and turns the reply into a single
 * InventoryLookupModel, asking the user to pick one when several results come back. Both overloads
 * build the same request, store the calling page in a shared static field, and post the reply
 * handling to the main thread. On the main thread they show alerts or an action sheet, and
 * lookupHandler then receives the chosen model or null. The second overload adds a POSMode that
 * silences not-found alerts in "Order" mode, and an invType that picks a match by serial or SKU
 * without asking the user.
 */
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using InventoryLookup = ZendaDex.Core.AIMSiRestClient.RestRequestModels.InventoryLookup;
using ZendaDex.Core.Models;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZendaDex.Core.Classes
{
    public static class InventoryLookupUtils
    {
        /// <summary>
        /// Shared by every call of both overloads and read only when a reply is handled on the main
        /// thread, so a newer lookup replaces the page that shows alerts and sheets for a reply
        /// that is still pending.
        /// </summary>
        private static ContentPage parent;

        /// <summary>
        /// The result reaches the caller through lookupHandler: a filled model when one result is
        /// found or chosen, or null on cancel or an empty result list. When the response or its
        /// Results is null, an alert is shown and the handler is not called at all.
        /// </summary>
        public static async Task<InventoryLookupModel> GetInventoryLookup(string SearchString, string Location, ContentPage contentPage, System.Action<InventoryLookupModel> lookupHandler)
        {
            InventoryLookup request = new InventoryLookup
            {
                Item = SearchString,
                LocationCode = Location
            };

            parent = contentPage;

            // One instance is filled in place by the callback. The lambda captures this variable,
            // so setting it to null inside the callback also changes what the final return reads.
            InventoryLookupModel model = new InventoryLookupModel();

            // The second lambda argument is the server reply. All handling is posted to the main
            // thread because it awaits dialogs on the page.
            await IOC.Services.MobileRestClient.InventoryLookup(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The two early returns below skip lookupHandler, so the caller gets no
                    // callback for a missing response or missing Results.
                    if (response == null)
                    {
                        await parent.DisplayAlert("Alert!", "No response from the server.", "OK");
                        return;
                    }

                    if (response.Results == null)
                    {
                        await parent.DisplayAlert("Alert!", "No item found.", "OK");
                        return;
                    }

                    // With several results the user picks one by its DisplayDescription; the sheet
                    // lists the descriptions in server order.
                    if (response.Results.Count > 1)
                    {
                        var descriptions = response.Results.Select(r => r.DisplayDescription).ToArray();

                        var action = await parent.DisplayActionSheet("Choose the item to add", "Cancel", null, descriptions);

                        switch (action)
                        {
                            // The action sheet returns its cancel button text, or null when it
                            // is dismissed; either way the handler gets null.
                            case "Cancel":
                            case null:
                                model = null;
                                break;

                            default:
                                // Every result whose DisplayDescription equals the chosen text is
                                // copied in turn, so with duplicate descriptions the last one
                                // wins. For example, if two results are both shown as "Strings",
                                // the second one's Sku and keys end up in the model. If nothing
                                // matches, the handler gets the fresh model with its default
                                // values.
                                foreach (var inventoryLookupObj in response.Results)
                                {
                                    if (inventoryLookupObj.DisplayDescription.Equals(action))
                                    {
                                        model.AvailableQty = inventoryLookupObj.AvailableQty;
                                        model.ComputerQty = inventoryLookupObj.ComputerQty;
                                        model.Serial = inventoryLookupObj.Serial;
                                        // ScanQuantity starts at 1 for a chosen item, whatever
                                        // quantities the server reports.
                                        model.ScanQuantity = 1;
                                        model.InventoryType = inventoryLookupObj.InventoryType;
                                        model.SadPk = inventoryLookupObj.SadPk;
                                        model.SasPk = inventoryLookupObj.SasPk;
                                        model.Sku = inventoryLookupObj.Sku;
                                        model.SkuPk = inventoryLookupObj.SkuPk;
                                        model.Description = inventoryLookupObj.Description;
                                        model.ResultType = inventoryLookupObj.ResultType;
                                        model.Category = inventoryLookupObj.Category;
                                        model.SubCategory = inventoryLookupObj.SubCategory;
                                    }
                                }

                                break;
                        }
                    }
                    else if (response.Results.Count == 1)
                    {
                        // A single result is copied without asking the user.
                        foreach (var inventoryLookupObj in response.Results)
                        {
                            model.AvailableQty = inventoryLookupObj.AvailableQty;
                            model.ComputerQty = inventoryLookupObj.ComputerQty;
                            model.Serial = inventoryLookupObj.Serial;
                            model.ScanQuantity = 1;
                            model.InventoryType = inventoryLookupObj.InventoryType;
                            model.SadPk = inventoryLookupObj.SadPk;
                            model.SasPk = inventoryLookupObj.SasPk;
                            model.Sku = inventoryLookupObj.Sku;
                            model.SkuPk = inventoryLookupObj.SkuPk;
                            model.Description = inventoryLookupObj.Description;
                            model.ResultType = inventoryLookupObj.ResultType;
                            model.Category = inventoryLookupObj.Category;
                            model.SubCategory = inventoryLookupObj.SubCategory;
                        }
                    }
                    else
                    {
                        // Reached when Results exists but is empty. The alert is awaited before
                        // the handler is told null.
                        await parent.DisplayAlert("Not Found", "The scanned item is not in the inventory.", "OK");
                        model = null;
                    }

                    // Runs after any dialog has closed, so the handler sees the user's choice.
                    lookupHandler(model);
                });
            });

            // Returns the captured model as it stands when the REST call's task completes. The
            // reply is handled in work posted to the main thread, so its fields may still be unset
            // at that point, and the final selection arrives through lookupHandler.
            return model;
        }

        /// <summary>
        /// invType defaults to an empty string and is consulted only when more than one result
        /// comes back.
        /// </summary>
        public static async Task<InventoryLookupModel> GetInventoryLookup(string SearchString, string Location, ContentPage contentPage, string POSMode, System.Action<InventoryLookupModel> lookupHandler, string invType="")
        {
            InventoryLookup request = new InventoryLookup
            {
                Item = SearchString,
                LocationCode = Location
            };

            parent = contentPage;

            InventoryLookupModel model = new InventoryLookupModel();

            await IOC.Services.MobileRestClient.InventoryLookup(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The mode test runs after the null check. In "Order" mode a response without
                    // Results (the server's "not found") goes on to the not-found branch below, which
                    // hands null back so the caller can offer to add a new item. POSMode must not be
                    // null here, because Equals is called on it.
                    if (response == null && !POSMode.Equals("Order"))
                    {
                        await parent.DisplayAlert("Alert!", "No response from the server.", "OK");
                        return;
                    }

                    // Null-conditional access lets an Order-mode call with a null response or null
                    // Results fall through. Every test below also uses ?., so such a reply reaches
                    // the final else branch.
                    if (response?.Results == null && !POSMode.Equals("Order"))
                    {
                        await parent.DisplayAlert("Alert!", "No item found.", "OK");
                        return;
                    }

                    if (response?.Results?.Count > 1)
                    {
                        // With invType set, a match is picked from the scanned text instead of an
                        // action sheet. "SAS" compares against Serial and requires InventoryType
                        // "S"; any other value compares against Sku and requires "A".
                        if (!Utils.IsEmpty(invType))
                        {
                            // Letter case is ignored by upper-casing both sides, so scanning
                            // "ab12" picks a result with Serial "AB12" and type "S".
                            // FirstOrDefault takes the first such result in server order.
                            if (invType == "SAS")
                            {
                                // A result with no Serial does not match, and no match is handed
                                // back as not found.
                                var inventoryLookupObj = response.Results.FirstOrDefault(o => o.Serial?.ToUpper() == SearchString.ToUpper() && o.InventoryType == "S");
                                if (inventoryLookupObj == null)
                                {
                                    // The return skips the handler call at the end, so the handler
                                    // is called once, with null.
                                    lookupHandler(null);
                                    return;
                                }
                                model.AvailableQty = inventoryLookupObj.AvailableQty;
                                model.ComputerQty = inventoryLookupObj.ComputerQty;
                                model.Serial = inventoryLookupObj.Serial;
                                model.ScanQuantity = 1;
                                model.InventoryType = inventoryLookupObj.InventoryType;
                                model.SadPk = inventoryLookupObj.SadPk;
                                model.SasPk = inventoryLookupObj.SasPk;
                                model.Sku = inventoryLookupObj.Sku;
                                model.SkuPk = inventoryLookupObj.SkuPk;
                                model.Description = inventoryLookupObj.Description;
                                model.ResultType = inventoryLookupObj.ResultType;
                                model.Category = inventoryLookupObj.Category;
                                model.SubCategory = inventoryLookupObj.SubCategory;
                                // IsADBook and NicsPrice are copied only in this overload; the
                                // first overload leaves them at their defaults.
                                model.IsADBook = inventoryLookupObj.ADBookItem;
                                model.NicsPrice = inventoryLookupObj.NicsPrice;
                            }
                            else
                            {
                                // Taken for any invType other than "SAS" that passes the IsEmpty
                                // test. Scanning "gtr-1" matches a result with Sku "GTR-1" and
                                // type "A".
                                var inventoryLookupObj = response.Results.FirstOrDefault(o => o.Sku.ToUpper() == SearchString.ToUpper() && o.InventoryType == "A");
                                if (inventoryLookupObj == null)
                                {
                                    lookupHandler(null);
                                    return;
                                }
                                model.AvailableQty = inventoryLookupObj.AvailableQty;
                                model.ComputerQty = inventoryLookupObj.ComputerQty;
                                model.Serial = inventoryLookupObj.Serial;
                                model.ScanQuantity = 1;
                                model.InventoryType = inventoryLookupObj.InventoryType;
                                model.SadPk = inventoryLookupObj.SadPk;
                                model.SasPk = inventoryLookupObj.SasPk;
                                model.Sku = inventoryLookupObj.Sku;
                                model.SkuPk = inventoryLookupObj.SkuPk;
                                model.Description = inventoryLookupObj.Description;
                                model.ResultType = inventoryLookupObj.ResultType;
                                model.Category = inventoryLookupObj.Category;
                                model.SubCategory = inventoryLookupObj.SubCategory;
                                model.IsADBook = inventoryLookupObj.ADBookItem;
                                model.NicsPrice = inventoryLookupObj.NicsPrice;
                            }
                        }
                        else
                        {
                            // Without invType, the choice falls back to the same action sheet as
                            // the first overload.
                            var descriptions = response.Results.Select(r => r.DisplayDescription).ToArray();

                            var action = await parent.DisplayActionSheet("Choose the item to add", "Cancel", null, descriptions);

                            switch (action)
                            {
                                // Same selection rules as the first overload: cancel or a
                                // dismissed sheet gives null.
                                case "Cancel":
                                case null:
                                    model = null;
                                    break;

                                default:
                                    // As in the first overload, the last result with the chosen
                                    // description wins, and an unmatched choice leaves the model's
                                    // defaults.
                                    foreach (var inventoryLookupObj in response.Results)
                                    {
                                        if (inventoryLookupObj.DisplayDescription.Equals(action))
                                        {
                                            model.AvailableQty = inventoryLookupObj.AvailableQty;
                                            model.ComputerQty = inventoryLookupObj.ComputerQty;
                                            model.Serial = inventoryLookupObj.Serial;
                                            model.ScanQuantity = 1;
                                            model.InventoryType = inventoryLookupObj.InventoryType;
                                            model.SadPk = inventoryLookupObj.SadPk;
                                            model.SasPk = inventoryLookupObj.SasPk;
                                            model.Sku = inventoryLookupObj.Sku;
                                            model.SkuPk = inventoryLookupObj.SkuPk;
                                            model.Description = inventoryLookupObj.Description;
                                            model.ResultType = inventoryLookupObj.ResultType;
                                            model.Category = inventoryLookupObj.Category;
                                            model.SubCategory = inventoryLookupObj.SubCategory;
                                            model.IsADBook = inventoryLookupObj.ADBookItem;
                                            model.NicsPrice = inventoryLookupObj.NicsPrice;                                            
                                        }
                                    }

                                    break;
                            }
                        }
                    }
                    else if (response?.Results?.Count == 1)
                    {
                        foreach (var inventoryLookupObj in response.Results)
                        {
                            model.AvailableQty = inventoryLookupObj.AvailableQty;
                            model.ComputerQty = inventoryLookupObj.ComputerQty;
                            model.Serial = inventoryLookupObj.Serial;
                            model.ScanQuantity = 1;
                            model.InventoryType = inventoryLookupObj.InventoryType;
                            model.SadPk = inventoryLookupObj.SadPk;
                            model.SasPk = inventoryLookupObj.SasPk;
                            model.Sku = inventoryLookupObj.Sku;
                            model.SkuPk = inventoryLookupObj.SkuPk;
                            model.Description = inventoryLookupObj.Description;
                            model.ResultType = inventoryLookupObj.ResultType;
                            model.Category = inventoryLookupObj.Category;
                            model.SubCategory = inventoryLookupObj.SubCategory;
                            model.IsADBook = inventoryLookupObj.ADBookItem;
                            model.NicsPrice = inventoryLookupObj.NicsPrice;
                        }
                    }
                    else
                    {
                        // Reached for an empty Results list in any mode, and in Order mode also
                        // for a null response or null Results. The alert is skipped in Order mode,
                        // so only the handler's null reports the miss.
                        if (POSMode == null || !POSMode.Equals("Order"))
                            await parent.DisplayAlert("Not Found", "The scanned item is not in the inventory.", "OK");
                        model = null;
                    }

                    // Reached by every path except the two early returns at the top and the
                    // no-match returns in the invType branch.
                    lookupHandler(model);
                });
            });

            // As in the first overload, the selection reaches the caller through lookupHandler
            // rather than through this value.
            return model;
        }
    }
}
