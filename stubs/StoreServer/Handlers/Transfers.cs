// Stands in for the store REST server's stock movement calls: PhysicalSpotCheck (counts),
// StoreToStoreTransfer, OpenStoreToStoreTransfers, TransferDetails and
// ReceiveStoreToStoreTransfer (transfers between stores and transfer requests), ScanForImport,
// and TransferReasons, SearchVendors and TransferInventoryOut (stock sent out of the store), as
// the physical inventory, transfer, transfer request, scan-for-import and transfer-out screens use
// them.
using System.Text.Json.Nodes;
using Unit = StoreServer.Handlers.InventoryCalls.Unit;

namespace StoreServer.Handlers
{
    public static class TransferCalls
    {
        public static void Register(Calls calls)
        {
            calls.Add("POST PhysicalSpotCheck", PhysicalSpotCheck)
                 .Add("POST StoreToStoreTransfer", StoreToStoreTransfer)
                 .Add("GET OpenStoreToStoreTransfers", OpenStoreToStoreTransfers)
                 .Add("GET TransferDetails", TransferDetails)
                 .Add("POST ReceiveStoreToStoreTransfer", ReceiveStoreToStoreTransfer)
                 .Add("POST ScanForImport", ScanForImport)
                 .Add("GET TransferReasons", TransferReasons)
                 .Add("GET SearchVendors", SearchVendors)
                 .Add("POST TransferInventoryOut", TransferInventoryOut);
        }

        #region [ Lines ]

        /// <summary>
        /// An error line naming the item as the request did.
        /// </summary>
        private static JsonObject Error(JsonObject item, string message)
        {
            return new JsonObject
            {
                ["SkuPk"] = item["SkuPk"]?.DeepClone(), ["SasPk"] = item["SasPk"]?.DeepClone(), ["Sku"] = item.Str("Sku"), ["Serial"] = item.Str("Serial"),
                ["Quantity"] = (long)Stock.Quantity(item), ["ErrorMessage"] = message
            };
        }

        private static string Unknown(JsonObject item)
        {
            return $"Item {item.Str("Serial") ?? item.Str("Sku") ?? item.Str("SasPk") ?? item.Str("SkuPk")} was not found.";
        }

        /// <summary>
        /// The items of a request (Items) with their units; an empty list is refused.
        /// </summary>
        private static List<(JsonObject Item, Unit Unit)> Items(Request r, string empty)
        {
            var items = r.List("Items").OfType<JsonObject>().Select(i => (i, Stock.Resolve(r.Store, i))).ToList();
            if (items.Count == 0)
            {
                throw Request.Fail(empty, "NoItems");
            }
            return items;
        }

        private static JsonObject CallerLocation(Request r, params string[] names)
        {
            return Stock.Location(r, names) ?? r.Location ?? throw Request.Fail("Please select a location.", "MissingLocation");
        }

        #endregion

        #region [ Counts ]

        /// <summary>
        /// Records a count (BatchName) of Items at LocationCode against the stock there: each
        /// item's count, what the store holds and the difference. Items that are not in stock keeping,
        /// serials that are elsewhere or out, and serialized SKUs without a serial come back as
        /// ErrorItems; unknown items are kept as exceptions when ExceptionChoice says "Add As
        /// Exception".
        /// </summary>
        private static JsonObject PhysicalSpotCheck(Request r)
        {
            var location = CallerLocation(r, "LocationCode", "LocationId", "LocId");
            var loc = Stock.Id(location);
            var batch = r.Arg("BatchName", "Batch") ?? throw Request.Fail("Please enter a batch name.", "MissingBatch");
            var items = Items(r, "No Items");
            var exceptions = (r.Arg("ExceptionChoice") ?? "").Has("Exception");
            var errors = new JsonArray();
            var counts = new JsonArray();
            foreach (var group in items.GroupBy(i => (i.Unit?.Sku, i.Unit?.Serial, Code: i.Unit == null ? i.Item.Str("Sku") ?? i.Item.Str("Serial") : null)))
            {
                var (item, unit) = group.First();
                var qty = group.Sum(g => Stock.Quantity(g.Item, g.Unit));
                string error = null;
                if (unit == null)
                {
                    error = Unknown(item) + (exceptions ? " Counted as an exception." : "");
                    if (exceptions)
                    {
                        counts.Add(new JsonObject { ["Sku"] = group.Key.Code, ["Counted"] = qty, ["OnHand"] = 0, ["Exception"] = true });
                    }
                }
                else if (Stock.Serialized(unit) && unit.Serial == null)
                {
                    error = $"{unit.Sku.Str("Sku")} is serialized: please scan each serial.";
                }
                else if (unit.Serial != null && Stock.OnHand(unit, loc) == 0)
                {
                    error = Stock.Shortage(r.Store, unit, loc, 1);
                }
                else if (qty < 0)
                {
                    error = "The count cannot be negative.";
                }
                else
                {
                    var onHand = Stock.OnHand(unit, loc);
                    var count = Stock.Record(unit);
                    count["Counted"] = qty;
                    count["OnHand"] = onHand;
                    count["Difference"] = qty - onHand;
                    counts.Add(count);
                }
                if (error != null)
                {
                    errors.Add(Error(item, error));
                }
            }
            if (counts.Count > 0)
            {
                r.Store.Array("SpotChecks").Add(new JsonObject
                {
                    ["Batch"] = batch, ["Loc"] = loc, ["Date"] = DateTime.Now.Iso(), ["Employee"] = r.Employee.Str("UserName"), ["Counts"] = counts
                });
            }
            return new JsonObject { ["ErrorItems"] = errors };
        }

        #endregion

        #region [ Store to store ]

        private static JsonObject Transfer(Store store, JsonObject t)
        {
            return new JsonObject
            {
                ["RefNumber"] = t.Str("Ref"), ["DateTime"] = t.Date("Date").Iso(),
                ["From"] = InventoryCalls.LocationInfo(store.Find("Locations", "Id", t.Str("From"))),
                ["To"] = InventoryCalls.LocationInfo(store.Find("Locations", "Id", t.Str("To"))), ["IsRequest"] = t.Str("Status") == "Request"
            };
        }

        /// <summary>
        /// A transfer's lines: a serial line shows its serial as Sku (with SasPk set).
        /// </summary>
        private static JsonObject Line(Store store, JsonObject t, JsonObject l)
        {
            var unit = Stock.Resolve(store, l);
            return new JsonObject
            {
                ["QtyIn"] = l.Num("QtyIn"), ["QtyOut"] = l.Num("QtyOut"), ["Sku"] = l.Str("Serial") ?? l.Str("Sku"), ["Desc"] = unit?.Item.Str("Description") ?? l.Str("Desc"),
                ["Notes"] = l.Str("Notes") ?? "", ["OverShipment"] = l.Flag("OverShip"), ["IsADBook"] = false, ["SkuPk"] = l["SkuPk"]?.DeepClone(),
                ["SaqPk"] = unit == null ? null : (long)unit.Sku.Num("SkuPk") * 10 + (long)t.Num("From"), ["SasPk"] = l["SasPk"]?.DeepClone()
            };
        }

        /// <summary>
        /// Sends Items from FromLocationId to ToLocationId as one open transfer (all or none: any
        /// refused item comes back in ErrorItems and nothing moves); the stock leaves the sending
        /// store at once. With IsRequest the receiving store asks for the items instead (nothing
        /// moves). RequestRefNumber names the request the transfer fills.
        /// </summary>
        private static JsonObject StoreToStoreTransfer(Request r)
        {
            var from = Stock.Location(r, "FromLocationId", "LocationFrom", "FromLocation") ?? throw Request.Fail("Please select the store to transfer from.", "MissingFrom");
            var to = Stock.Location(r, "ToLocationId", "LocationTo", "ToLocation") ?? throw Request.Fail("Please select the store to transfer to.", "MissingTo");
            if (from == to)
            {
                throw Request.Fail("The stores to transfer from and to must differ.", "SameStore");
            }
            var isRequest = r.Flag("IsRequest", false);
            var requestRef = r.Arg("RequestRefNumber");
            var request = requestRef == null ? null : r.Store.Find("Transfers", "Ref", requestRef);
            if (requestRef != null && (request == null || request.Str("Status") != "Request"))
            {
                throw Request.Fail($"Transfer request {requestRef} is not open.", "RequestNotOpen");
            }
            if (request != null && (request.Str("From") != from.Str("Id") || request.Str("To") != to.Str("Id")))
            {
                throw Request.Fail($"Transfer request {requestRef} is from {r.Store.Find("Locations", "Id", request.Str("From")).Str("Desc")} to {r.Store.Find("Locations", "Id", request.Str("To")).Str("Desc")}.", "WrongStores");
            }

            var items = Items(r, "There are no items to transfer.");
            var errors = new JsonArray();
            var lines = new List<(Unit Unit, decimal Qty)>();
            foreach (var group in items.GroupBy(i => (i.Unit?.Sku, i.Unit?.Serial)))
            {
                var (item, unit) = group.First();
                var qty = group.Sum(g => Stock.Quantity(g.Item, g.Unit));
                var error = unit == null ? Unknown(item)
                    : unit.Serial != null && group.Count() > 1 ? $"Serial {unit.Serial.Str("Serial")} is on the list twice."
                    : isRequest ? (qty <= 0 ? "The quantity must be greater than zero." : null)
                    : Stock.Shortage(r.Store, unit, Stock.Id(from), qty);
                if (error != null)
                {
                    errors.Add(Error(item, error));
                }
                else
                {
                    lines.Add((unit, qty));
                }
            }
            if (errors.Count > 0)
            {
                return new JsonObject { ["RefNumber"] = null, ["ErrorItems"] = errors };
            }

            var reference = r.Store.NextId("Transfers", "Ref", 700001).ToString();
            r.Store.Array("Transfers").Add(new JsonObject
            {
                ["Ref"] = reference, ["Date"] = DateTime.Now.Iso(), ["From"] = from["Id"]?.DeepClone(), ["To"] = to["Id"]?.DeepClone(),
                ["Status"] = isRequest ? "Request" : "Open", ["Employee"] = r.Employee.Str("UserName"), ["RequestRef"] = requestRef,
                ["Lines"] = lines.Select(l =>
                {
                    var line = Stock.Record(l.Unit);
                    line.Remove("Desc");
                    line["QtyOut"] = l.Qty;
                    return (JsonNode)line;
                }).ToJsonArray()
            });
            if (!isRequest)
            {
                foreach (var (unit, qty) in lines)
                {
                    Stock.Take(unit, Stock.Id(from), qty, "In Transit");
                }
            }
            if (request != null)
            {
                request["Status"] = "Filled";
                request["FilledBy"] = reference;
            }
            return new JsonObject { ["RefNumber"] = reference, ["ErrorItems"] = new JsonArray() };
        }

        /// <summary>
        /// Open transfers (IsRequest: open requests) from FromLocationId and to ToLocationId, a
        /// store left out not narrowing; transfers with neither store given are those coming to
        /// the caller's store.
        /// </summary>
        private static JsonObject OpenStoreToStoreTransfers(Request r)
        {
            var isRequest = r.Flag("IsRequest", false);
            var from = Stock.Location(r, "FromLocationId", "LocationFrom", "FromLocation");
            var to = Stock.Location(r, "ToLocationId", "LocationTo", "ToLocation");
            if (from == null && to == null && !isRequest)
            {
                to = r.Location;
            }
            var list = r.Store.List("Transfers").Where(t => t.Str("Status") == (isRequest ? "Request" : "Open")
                && (from == null || t.Str("From") == from.Str("Id")) && (to == null || t.Str("To") == to.Str("Id")))
                .OrderBy(t => t.Date("Date"));
            return new JsonObject { ["Transfers"] = list.Select(t => (JsonNode)Transfer(r.Store, t)).ToJsonArray() };
        }

        /// <summary>
        /// The transfer (or request) RefNumber with its lines.
        /// </summary>
        private static JsonObject TransferDetails(Request r)
        {
            var reference = r.Arg("RefNumber", "Ref");
            var transfer = r.Store.Find("Transfers", "Ref", reference)
                ?? throw Request.Fail($"Transfer {reference} was not found.", "TransferNotFound", new JsonObject { ["LineItems"] = new JsonArray() });
            return new JsonObject
            {
                ["TransferInfo"] = Transfer(r.Store, transfer),
                ["LineItems"] = Stock.Objects(transfer["Lines"]).Select(l => (JsonNode)Line(r.Store, transfer, l)).ToJsonArray()
            };
        }

        /// <summary>
        /// Receives the counted Items of the open transfer RefNumber into its receiving store
        /// (all or none): each item's Quantity up to what was sent; an item not on the transfer,
        /// or more than was sent, only as an OvershipItem (taken from the sending store). The
        /// transfer is then received; what was not counted stays short.
        /// </summary>
        private static JsonObject ReceiveStoreToStoreTransfer(Request r)
        {
            var reference = r.Arg("RefNumber", "Ref");
            var transfer = r.Store.Find("Transfers", "Ref", reference) ?? throw Request.Fail("Invalid Transfer", "TransferNotFound");
            if (transfer.Str("Status") != "Open")
            {
                throw Request.Fail($"Transfer {reference} is {(transfer.Str("Status") == "Request" ? "a request, not a transfer" : "already received")}.", "TransferNotOpen");
            }
            var lines = Stock.Objects(transfer["Lines"]).ToList();
            var (from, to) = ((long)transfer.Num("From"), (long)transfer.Num("To"));
            var errors = new JsonArray();
            var received = new List<(JsonObject Line, Unit Unit, decimal Qty, bool Over)>();
            foreach (var (item, unit) in Items(r, "There are no items to receive."))
            {
                var qty = Stock.Quantity(item, unit);
                var over = item.Flag("OvershipItem");
                var line = unit == null ? null : lines.FirstOrDefault(l => unit.Serial != null ? l.Str("SasPk") == unit.Serial.Str("SasPk") : l.Str("Serial") == null && l.Str("SkuPk") == unit.Sku.Str("SkuPk"));
                var already = received.Where(x => x.Line == line && line != null && !x.Over).Sum(x => x.Qty);
                var error = unit == null ? Unknown(item)
                    : qty < 0 ? "The quantity cannot be negative."
                    : over ? (unit.Serial != null && line == null && unit.Serial.Str("Status") is "Sold" or "Rented" ? $"Serial {unit.Serial.Str("Serial")} is {unit.Serial.Str("Status").ToLowerInvariant()}." : null)
                    : line == null ? $"{Stock.Name(unit)} is not on transfer {reference}."
                    : already + qty > line.Num("QtyOut") ? $"{Stock.Name(unit)}: {already + qty:0.##} received, {line.Num("QtyOut"):0.##} sent."
                    : null;
                if (error != null)
                {
                    errors.Add(Error(item, error));
                }
                else if (qty > 0)
                {
                    received.Add((line, unit, qty, over));
                }
            }
            if (errors.Count > 0)
            {
                return new JsonObject { ["ErrorItems"] = errors };
            }

            foreach (var (line, unit, qty, over) in received)
            {
                if (over)
                {
                    if (unit.Serial == null)
                    {
                        Stock.Take(unit, from, Math.Min(qty, Math.Max(0, Stock.OnHand(unit, from))), null);
                    }
                    var extra = Stock.Record(unit);
                    extra.Remove("Desc");
                    extra["QtyOut"] = 0;
                    extra["QtyIn"] = qty;
                    extra["OverShip"] = true;
                    (transfer["Lines"] as JsonArray).Add(extra);
                }
                else
                {
                    line["QtyIn"] = line.Num("QtyIn") + qty;
                }
                Stock.Put(unit, to, qty);
            }
            transfer["Status"] = "Received";
            transfer["Received"] = DateTime.Now.Iso();
            transfer["ReceivedBy"] = r.Employee.Str("UserName");
            return new JsonObject { ["ErrorItems"] = new JsonArray() };
        }

        #endregion

        #region [ Scan for import ]

        /// <summary>
        /// Records Items as an import batch (Description) at the caller's store, serials new to
        /// stock keeping included; with ReceiveInventoryMode the quantities are received into its
        /// stock (serialized items are refused there). Refused items come back as ErrorItems; the
        /// rest are kept.
        /// </summary>
        private static JsonObject ScanForImport(Request r)
        {
            var description = r.Arg("Description") ?? throw Request.Fail("Please enter a description.", "MissingDescription");
            var location = CallerLocation(r, "LocationId", "LocationCode");
            var receive = r.Flag("ReceiveInventoryMode", false);
            var errors = new JsonArray();
            var kept = new JsonArray();
            foreach (var (item, found) in Items(r, "There are no items to import."))
            {
                // A serial not yet in stock keeping may come in for a serialized SKU.
                var sku = found == null && item.Str("Serial") != null && item.Str("Sku") != null ? InventoryCalls.Lookup(r.Store, item.Str("Sku")).FirstOrDefault(u => u.Serial == null) : null;
                var unit = found ?? (sku != null && Stock.Serialized(sku) && !receive ? sku : null);
                var qty = unit == sku && unit != null ? 1 : Stock.Quantity(item, unit);
                var serial = unit == sku ? item.Str("Serial") : unit?.Serial?.Str("Serial");
                var error = unit == null ? Unknown(item)
                    : qty <= 0 ? "The quantity must be greater than zero."
                    : receive && Stock.Serialized(unit) ? $"{unit.Sku.Str("Sku")} is serialized and cannot be received by quantity."
                    : Stock.Serialized(unit) && unit.Serial == null && unit != sku ? $"{unit.Sku.Str("Sku")} is serialized: please scan its serials."
                    : serial != null && kept.Any(k => k.Str("Serial").Same(serial)) ? $"Serial {serial} is on the list twice."
                    : null;
                if (error != null)
                {
                    errors.Add(Error(item, error));
                    continue;
                }
                var record = Stock.Record(unit);
                record["Qty"] = qty;
                if (unit == sku)
                {
                    record["Serial"] = item.Str("Serial");
                    record["NewSerial"] = true;
                }
                kept.Add(record);
                if (receive)
                {
                    Stock.Put(unit, Stock.Id(location), qty);
                }
            }
            if (kept.Count > 0)
            {
                r.Store.Array("Imports").Add(new JsonObject
                {
                    ["Description"] = description, ["Loc"] = location["Id"]?.DeepClone(), ["Received"] = receive, ["Date"] = DateTime.Now.Iso(),
                    ["Employee"] = r.Employee.Str("UserName"), ["Items"] = kept
                });
            }
            return new JsonObject { ["ErrorItems"] = errors };
        }

        #endregion

        #region [ Transfer out ]

        private static JsonObject TransferReasons(Request r)
        {
            var list = r.Store.List("TransferReasons").Select(t => (JsonNode)new JsonObject
            {
                ["Category"] = t["Category"]?.DeepClone(), ["Reason"] = t.Str("Reason"), ["IsPending"] = t.Flag("IsPending"), ["IsReturnToVendor"] = t.Flag("IsReturnToVendor")
            });
            return new JsonObject { ["Reasons"] = list.ToJsonArray() };
        }

        /// <summary>
        /// Vendors whose number or name contains SearchStr, paged by StartOffset and RecordCount.
        /// </summary>
        private static JsonObject SearchVendors(Request r)
        {
            var text = r.Arg("SearchStr", "SearchString")?.Trim() ?? "";
            var hits = r.Store.List("Vendors").Where(v => text.Length == 0 || v.Str("Acct").Has(text) || v.Str("Name").Has(text)).OrderBy(v => v.Str("Name")).ToList();
            var offset = (int)r.Long("StartOffset");
            var count = (int)r.Long("RecordCount");
            var page = hits.Skip(offset).Take(count > 0 ? count : hits.Count);
            return new JsonObject { ["Vendors"] = page.Select(v => (JsonNode)v.Pick("Acct", "Name")).ToJsonArray() };
        }

        /// <summary>
        /// Sends Items out of LocationId for ReasonCategory: a return to vendor needs VendorNumber
        /// and takes only that vendor's items. Each item leaves the stock (a serial is transferred
        /// out); refused items come back as ErrorItems, the rest go out under RefNumber.
        /// </summary>
        private static JsonObject TransferInventoryOut(Request r)
        {
            var location = Stock.Location(r, "LocationId", "LocationPk", "LocationCode") ?? throw Request.Fail("Please select a location.", "MissingLocation");
            var reason = r.Store.List("TransferReasons").FirstOrDefault(t => t.Str("Category") == r.Arg("ReasonCategory")) ?? throw Request.Fail("Please select a reason.", "MissingReason");
            var vendorNumber = r.Arg("VendorNumber");
            var vendor = vendorNumber == null || vendorNumber == "0" ? null : r.Store.Find("Vendors", "Acct", vendorNumber) ?? throw Request.Fail($"Vendor {vendorNumber} was not found.", "VendorNotFound");
            if (reason.Flag("IsReturnToVendor") && vendor == null)
            {
                throw Request.Fail($"Please choose the vendor for {reason.Str("Reason")}.", "MissingVendor");
            }
            var customer = r.Arg("CustomerAcct") is string acct && acct != "0" ? r.Store.Find("Customers", "Acct", acct) ?? throw Request.Fail($"Customer {acct} was not found.", "CustomerNotFound") : null;

            var loc = Stock.Id(location);
            var errors = new JsonArray();
            var lines = new JsonArray();
            var sent = new List<(Unit Unit, decimal Qty)>();
            foreach (var (item, unit) in Items(r, "There are no items to transfer out."))
            {
                var qty = Stock.Quantity(item, unit);
                var taken = sent.Where(s => unit != null && s.Unit.Sku == unit.Sku && s.Unit.Serial == unit.Serial).Sum(s => s.Qty);
                var error = unit == null ? Unknown(item)
                    : vendor != null && reason.Flag("IsReturnToVendor") && !unit.Sku.Str("Vendor").Same(vendor.Str("Name")) ? $"{unit.Sku.Str("Sku")} is not from {vendor.Str("Name")}."
                    : Stock.Shortage(r.Store, unit, loc, taken + qty);
                if (error != null)
                {
                    errors.Add(new JsonObject { ["ErrorMessage"] = error, ["Sku"] = item.Str("Sku"), ["Serial"] = item.Str("Serial") });
                    continue;
                }
                sent.Add((unit, qty));
            }
            if (sent.Count == 0)
            {
                return new JsonObject { ["RefNumber"] = null, ["ErrorItems"] = errors };
            }
            foreach (var (unit, qty) in sent)
            {
                Stock.Take(unit, loc, qty, reason.Flag("IsReturnToVendor") ? "Returned to Vendor" : "Transferred Out");
                var line = Stock.Record(unit);
                line["Qty"] = qty;
                lines.Add(line);
            }
            var reference = r.Store.NextId("TransfersOut", "Ref", 750001).ToString();
            r.Store.Array("TransfersOut").Add(new JsonObject
            {
                ["Ref"] = reference, ["Date"] = DateTime.Now.Iso(), ["Loc"] = loc, ["Reason"] = reason.Str("Reason"), ["Pending"] = reason.Flag("IsPending"),
                ["Vendor"] = vendor.Str("Acct"), ["Acct"] = customer?["Acct"]?.DeepClone(), ["RMA"] = r.Arg("RMA"), ["Employee"] = r.Employee.Str("UserName"), ["Lines"] = lines
            });
            return new JsonObject { ["RefNumber"] = reference, ["ErrorItems"] = errors };
        }

        #endregion
    }
}
