// Stands in for the store REST server's stock calls: CategoryListing, Manufacturers,
// SearchInventory, InventoryLookup, InventoryDetail, InventoryHistory, InventoryImage (GET and
// POST), EditInventory, UpdatePrice, InventoryAutoPrice and LocatorListing, as the search,
// item detail, item history, edit-item and image screens use them.
using System.Text.Json.Nodes;

namespace StoreServer.Handlers
{
    public static class InventoryCalls
    {
        public static void Register(Calls calls)
        {
            calls.Add("GET CategoryListing", CategoryListing)
                 .Add("GET Manufacturers", Manufacturers)
                 .Add("GET SearchInventory", SearchInventory)
                 .Add("GET InventoryLookup", InventoryLookup)
                 .Add("GET InventoryDetail", InventoryDetail)
                 .Add("GET InventoryHistory", InventoryHistory)
                 .Add("GET InventoryImage", GetImages)
                 .Add("POST InventoryImage", PostImages)
                 .Add("POST EditInventory", EditInventory)
                 .Add("POST UpdatePrice", UpdatePrice)
                 .Add("GET InventoryAutoPrice", InventoryAutoPrice)
                 .Add("GET LocatorListing", LocatorListing);
        }

        #region [ Stock model ]

        /// <summary>
        /// One stock unit: a model (SAD), one of its SKUs (variants) and, for serialized stock,
        /// one serial (SAS).
        /// </summary>
        public sealed record Unit(JsonObject Item, JsonObject Sku, JsonObject Serial, string ResultType = "SKU");

        private static readonly string[] PriceFields = { "Retail", "OurPrice", "SalePrice", "MinPrice", "PriceA", "PriceB", "PriceC" };

        private static IEnumerable<JsonObject> Objects(JsonNode list)
        {
            return (list as JsonArray ?? new JsonArray()).OfType<JsonObject>();
        }

        public static IEnumerable<Unit> Skus(Store store)
        {
            return store.List("Inventory").SelectMany(i => Objects(i["Variants"]).Select(v => new Unit(i, v, null)));
        }

        public static IEnumerable<Unit> Serials(Store store)
        {
            return Skus(store).SelectMany(u => Objects(u.Sku["Serials"]).Select(s => u with { Serial = s, ResultType = "SERIAL" }));
        }

        /// <summary>
        /// Units whose SKU, barcode, serial or vendor item number is the code (any case).
        /// </summary>
        public static List<Unit> Lookup(Store store, string code)
        {
            code = code?.Trim();
            var found = Serials(store).Where(u => u.Serial.Str("Serial").Same(code))
                .Concat(Skus(store).Where(u => u.Sku.Str("Sku").Same(code)))
                .Concat(Skus(store).Where(u => (u.Sku["Barcodes"] as JsonArray)?.Any(b => b.Text().Same(code)) == true).Select(u => u with { ResultType = "BARCODE" }))
                .Concat(Skus(store).Where(u => u.Sku.Str("Vin").Same(code)).Select(u => u with { ResultType = "VENDOR ITEM NUMBER" }));
            return found.GroupBy(u => (u.Sku, u.Serial)).Select(g => g.First()).ToList();
        }

        /// <summary>
        /// The unit a key names: PkType SAD (default) the model with its first SKU, SKU a SKU, SAS
        /// (or SERIAL) a serial; SadPk, SkuPk or SasPk may be sent instead.
        /// </summary>
        public static Unit Find(Request r)
        {
            var type = (r.Arg("PkType", "ImageType") ?? (r.Num("SasPk") != null ? "SAS" : r.Num("SkuPk") != null ? "SKU" : "SAD")).ToUpperInvariant();
            var pk = r.Num("Pk", type == "SAS" || type == "SERIAL" ? "SasPk" : type == "SKU" ? "SkuPk" : "SadPk", "InventoryPk")?.ToString();
            var unit = type switch
            {
                "SKU" => Skus(r.Store).FirstOrDefault(u => u.Sku.Str("SkuPk") == pk),
                "SAS" or "SERIAL" => Serials(r.Store).FirstOrDefault(u => u.Serial.Str("SasPk") == pk),
                _ => Skus(r.Store).FirstOrDefault(u => u.Item.Str("SadPk") == pk) is Unit m ? m with { ResultType = "SAD" } : null
            };
            return unit ?? throw Request.Fail("Item Not Found.", "ItemNotFound");
        }

        public static JsonObject LocEntry(JsonObject sku, long loc)
        {
            return Objects(sku["Locs"]).FirstOrDefault(l => (long)l.Num("Loc") == loc);
        }

        /// <summary>
        /// A price of a SKU at a location (the location's own price, else the SKU's), or of a serial.
        /// </summary>
        public static decimal? Price(JsonObject sku, long loc, string field, JsonObject serial = null)
        {
            var source = new[] { serial, LocEntry(sku, loc), sku }.FirstOrDefault(o => o?[field] != null);
            return source == null ? null : source.Num(field);
        }

        /// <summary>
        /// On hand (not sold or rented out), out on rent and available at a location (all
        /// locations when loc is 0).
        /// </summary>
        public static (decimal OnHand, decimal Out) Quantity(JsonObject item, JsonObject sku, long loc)
        {
            if (item.Str("InvType") == "S")
            {
                var serials = Objects(sku["Serials"]).Where(s => loc == 0 || (long)s.Num("Loc") == loc).ToList();
                return (serials.Count(s => s.Str("Status") == "In Stock"), serials.Count(s => s.Str("Status") == "Rented"));
            }
            return (Objects(sku["Locs"]).Where(l => loc == 0 || (long)l.Num("Loc") == loc).Sum(l => l.Num("Qty")), 0);
        }

        private static JsonArray Attributes(JsonNode attrs)
        {
            return (attrs as JsonObject ?? new JsonObject()).Select(a => (JsonNode)new JsonObject { ["Name"] = a.Key, ["Value"] = a.Value?.DeepClone() }).ToJsonArray();
        }

        public static JsonObject LocationInfo(JsonObject location)
        {
            return location.Pick("Id", "Desc", "ShortDesc", "Region", "Latitude", "Longitude", "Active");
        }

        /// <summary>
        /// The location a call names (LocFk, LocationId or LocationCode), else the caller's.
        /// </summary>
        private static JsonObject CallLocation(Request r)
        {
            var code = r.Arg("LocationCode", "StLoc");
            var id = r.Arg("LocFk", "LocationId");
            var location = id != null ? r.Store.Find("Locations", "Id", id) : code != null ? r.Store.Find("Locations", "ShortDesc", code) : r.Location;
            return location ?? throw Request.Fail("Unknown location " + (id ?? code) + ".", "UnknownLocation");
        }

        #endregion

        #region [ Listings ]

        /// <summary>
        /// Categories of the asked kinds (Include* flags: inventory I, non-inventory N, return R,
        /// payment P), active only unless IncludeInactive; CategoryNumber (0: all) narrows to one.
        /// </summary>
        private static JsonObject CategoryListing(Request r)
        {
            var kinds = new Dictionary<string, bool>
            {
                ["I"] = r.Flag("IncludeInventory", true), ["N"] = r.Flag("IncludeNonInventory", true),
                ["R"] = r.Flag("IncludeReturn", true), ["P"] = r.Flag("IncludePayment", true)
            };
            var number = r.Arg("CategoryNumber");
            number = number == "0" ? null : number;
            var inactive = r.Flag("IncludeInactive", false);
            var list = r.Store.List("Categories")
                .Where(c => kinds.GetValueOrDefault(c.Str("Type")) && (number == null || c.Str("Number") == number) && (inactive || c.Flag("Active", true)))
                .Select(c => (JsonNode)new JsonObject
                {
                    ["CategoryNumber"] = c["Number"]?.DeepClone(),
                    ["CategoryType"] = c.Str("Type"),
                    ["Description"] = c.Str("Description"),
                    ["Active"] = c.Flag("Active", true),
                    ["PaymentCategoryType"] = c.Str("PaymentType"),
                    ["AllowedOnMobile"] = c.Flag("Mobile", c.Str("Type") != "P"),
                    ["SubCategoryListing"] = Objects(c["Subs"]).Where(s => inactive || s.Flag("Active", true)).Select(s => (JsonNode)new JsonObject
                    {
                        ["SubNumber"] = s["Number"]?.DeepClone(),
                        ["Description"] = s.Str("Description"),
                        ["Active"] = s.Flag("Active", true),
                        ["Price"] = s.Num("Price"),
                        ["SkuAttributes"] = Names(s["SkuAttributes"]),
                        ["SerialAttributes"] = Names(s["SerialAttributes"])
                    }).ToJsonArray()
                });
            return new JsonObject { ["CategoryListing"] = list.ToJsonArray() };
        }

        private static JsonArray Names(JsonNode names)
        {
            return (names as JsonArray ?? new JsonArray()).Select((n, i) => (JsonNode)new JsonObject { ["AttributeName"] = n?.DeepClone(), ["Priority"] = i + 1 }).ToJsonArray();
        }

        private static JsonObject Manufacturers(Request r)
        {
            var list = r.Store.List("Manufacturers").Select(m => (JsonNode)new JsonObject
            {
                ["Id"] = m["Id"]?.DeepClone(), ["Manufacturer"] = m.Str("Name"), ["WebName"] = m.Str("Name"), ["WebId"] = m["WebId"]?.DeepClone()
            });
            return new JsonObject { ["Manufacturers"] = list.ToJsonArray() };
        }

        /// <summary>
        /// Locators of a location (StLoc or LocationCode), all when none is named.
        /// </summary>
        private static JsonObject LocatorListing(Request r)
        {
            var code = r.Arg("StLoc", "LocationCode");
            var list = r.Store.List("Locators").Where(l => code == null || l.Str("StLoc").Same(code)).Select(l => (JsonNode)new JsonObject
            {
                ["Locator"] = l.Str("Locator"), ["StLoc"] = l.Str("StLoc"), ["Type"] = l.Str("Type"), ["Notes"] = l.Str("Notes"), ["SingleItem"] = l.Flag("SingleItem")
            });
            return new JsonObject { ["LocatorListing"] = list.ToJsonArray() };
        }

        #endregion

        #region [ Search and lookup ]

        /// <summary>
        /// SKUs whose model, description, manufacturer or SKU contains SearchStr (or whose barcode
        /// or serial is it), within Cat / Sub / Mfg, with at least MinimumAvailableQuantity
        /// available at LocFk; paged by StartOffset and RecordCount.
        /// </summary>
        private static JsonObject SearchInventory(Request r)
        {
            var text = r.Arg("SearchStr", "SearchString")?.Trim() ?? "";
            var cat = r.Arg("Cat");
            var sub = r.Arg("Sub");
            var mfg = r.Arg("Mfg");
            var loc = r.Arg("LocFk") == null ? 0 : r.Long("LocFk");
            var min = r.Num("MinimumAvailableQuantity");
            var codes = Lookup(r.Store, text).Select(u => u.Sku).ToHashSet();

            var hits = Skus(r.Store).Where(u =>
                (text.Length == 0 || codes.Contains(u.Sku) || new[] { u.Item.Str("Model"), u.Item.Str("Description"), u.Item.Str("Mfg"), u.Sku.Str("Sku") }.Any(f => f.Has(text)))
                && (cat == null || u.Item.Str("Category") == cat) && (sub == null || u.Item.Str("Sub") == sub)
                && (mfg == null || u.Item.Str("Mfg").Same(mfg))
                && (min == null || Quantity(u.Item, u.Sku, loc).OnHand >= min)).ToList();

            var offset = (int)r.Long("StartOffset");
            var count = (int)r.Long("RecordCount");
            var page = hits.Skip(offset).Take(count > 0 ? count : hits.Count).ToList();
            var homeLoc = loc != 0 ? loc : (long)r.Location.Num("Id");
            return new JsonObject
            {
                ["StartOffset"] = offset,
                ["RecordCount"] = page.Count,
                ["RemainingRecords"] = Math.Max(0, hits.Count - offset - page.Count),
                ["TotalRecords"] = hits.Count,
                ["Records"] = page.Select(u => (JsonNode)SearchRecord(r.Store, u, homeLoc, loc, text, codes)).ToJsonArray()
            };
        }

        private static JsonObject SearchRecord(Store store, Unit u, long priceLoc, long qtyLoc, string text, HashSet<JsonObject> codes)
        {
            var category = store.Find("Categories", "Number", u.Item.Str("Category"));
            var sale = Price(u.Sku, priceLoc, "SalePrice");
            var our = Price(u.Sku, priceLoc, "OurPrice") ?? 0;
            var record = new JsonObject
            {
                ["Pk"] = u.Item["SadPk"]?.DeepClone(),
                ["Description"] = u.Item.Str("Description"),
                ["InventoryType"] = u.Item.Str("InvType"),
                ["Manufacturer"] = u.Item.Str("Mfg"),
                ["Model"] = u.Item.Str("Model"),
                ["Category"] = category?["Number"]?.DeepClone(),
                ["CategoryDescription"] = category.Str("Description"),
                ["SubCategory"] = u.Item["Sub"]?.DeepClone(),
                ["SubCategoryDescription"] = Objects(category?["Subs"]).FirstOrDefault(s => s.Str("Number") == u.Item.Str("Sub")).Str("Description"),
                ["SelectionCode"] = u.Item.Str("SelectionCode"),
                ["Sku"] = u.Sku.Str("Sku"),
                ["Discontinued"] = u.Item.Flag("Discontinued"),
                ["ComputerQuantity"] = Quantity(u.Item, u.Sku, 0).OnHand,
                ["AvailableQuantity"] = Quantity(u.Item, u.Sku, qtyLoc).OnHand,
                ["OurPrice"] = our,
                ["CustomerPrice"] = sale ?? our,
                ["ActiveePrice"] = sale ?? our,
                ["RetailPrice"] = Price(u.Sku, priceLoc, "Retail"),
                ["PriceA"] = Price(u.Sku, priceLoc, "PriceA"),
                ["PriceB"] = Price(u.Sku, priceLoc, "PriceB"),
                ["PriceC"] = Price(u.Sku, priceLoc, "PriceC"),
                ["MinPrice"] = Price(u.Sku, priceLoc, "MinPrice"),
                ["HasImage"] = store.List("Images").Any(i => i.Str("Of") == "SAD" && i.Str("Pk") == u.Item.Str("SadPk") || i.Str("Of") == "SKU" && i.Str("Pk") == u.Sku.Str("SkuPk")),
                ["MatchedOn"] = text.Length == 0 ? null : codes.Contains(u.Sku) ? "Code" : u.Item.Str("Model").Has(text) ? "Model" : u.Sku.Str("Sku").Has(text) ? "Sku" : u.Item.Str("Mfg").Has(text) ? "Manufacturer" : "Description"
            };
            var n = 1;
            foreach (var a in u.Sku["Attributes"] as JsonObject ?? new JsonObject())
            {
                record["Attribute" + n++] = a.Value?.DeepClone();
            }
            return record;
        }

        /// <summary>
        /// Units found by code (Item) with their quantities at LocationCode ("ALL" for every
        /// location; the caller's location by default). An unknown code gets an empty Results list.
        /// </summary>
        private static JsonObject InventoryLookup(Request r)
        {
            var item = r.Arg("Item") ?? throw Request.Fail("Please enter an item to look up.", "MissingItem");
            var units = Lookup(r.Store, item);
            var loc = "ALL".Same(r.Arg("LocationCode")) ? 0 : (long)CallLocation(r).Num("Id");
            return new JsonObject
            {
                ["Results"] = units.Select(u => (JsonNode)new JsonObject
                {
                    ["ResultType"] = u.ResultType,
                    ["Sku"] = u.Sku.Str("Sku"),
                    ["Serial"] = u.Serial.Str("Serial"),
                    ["Description"] = u.Item.Str("Description"),
                    ["ComputerQty"] = u.Serial != null ? (u.Serial.Str("Status") == "In Stock" ? 1 : 0) : Quantity(u.Item, u.Sku, loc).OnHand,
                    ["AvailableQty"] = u.Serial != null ? (u.Serial.Str("Status") == "In Stock" ? 1 : 0) : Quantity(u.Item, u.Sku, loc).OnHand,
                    ["Category"] = u.Item["Category"]?.DeepClone(),
                    ["SubCategory"] = u.Item["Sub"]?.DeepClone(),
                    ["SadPk"] = u.Item["SadPk"]?.DeepClone(),
                    ["SkuPk"] = u.Sku["SkuPk"]?.DeepClone(),
                    ["SasPk"] = u.Serial?["SasPk"]?.DeepClone(),
                    ["InventoryType"] = u.Item.Str("InvType"),
                    ["SerialDetails"] = u.Serial == null ? null : SerialInfo(u, (long)u.Serial.Num("Loc"))
                }).ToJsonArray()
            };
        }

        #endregion

        #region [ Detail ]

        private static JsonObject InventoryDetail(Request r)
        {
            var unit = Find(r);
            return Detail(r.Store, unit, r.Flag("IncludeSerialInfo", false) || unit.Serial != null);
        }

        private static JsonObject SerialInfo(Unit u, long loc)
        {
            var s = u.Serial;
            return new JsonObject
            {
                ["SasPk"] = s["SasPk"]?.DeepClone(),
                ["Serial"] = s.Str("Serial"),
                ["Retail"] = Price(u.Sku, loc, "Retail", s),
                ["OurPrice"] = Price(u.Sku, loc, "OurPrice", s),
                ["SalePrice"] = Price(u.Sku, loc, "SalePrice", s) ?? 0,
                ["Status"] = s.Str("Status"),
                ["SaleInfo"] = u.Sku.Str("SaleEnds") == null ? null : "Sale ends " + u.Sku.Str("SaleEnds"),
                ["PriceA"] = Price(u.Sku, loc, "PriceA", s),
                ["PriceB"] = Price(u.Sku, loc, "PriceB", s),
                ["PriceC"] = Price(u.Sku, loc, "PriceC", s),
                ["MinPrice"] = Price(u.Sku, loc, "MinPrice", s),
                ["AllowPriceChange"] = !u.Item.Flag("Locked"),
                ["Cost"] = s.Num("Cost"),
                ["WeightedCost"] = s.Num("Cost"),
                ["Attributes"] = Attributes(s["Attributes"]),
                ["CustomerAcct"] = (long)s.Num("Acct")
            };
        }

        /// <summary>
        /// The model with its SKUs (one SKU, or one serial, when the key named it), each with its
        /// locations, prices, quantities and serials, its add-ons, substitutes, barcodes and images.
        /// </summary>
        public static JsonObject Detail(Store store, Unit unit, bool withSerials)
        {
            var item = unit.Item;
            var category = store.Find("Categories", "Number", item.Str("Category"));
            var variants = unit.ResultType == "SAD" ? Objects(item["Variants"]).ToList() : new List<JsonObject> { unit.Sku };
            var serials = new JsonArray();
            var details = variants.Select(v =>
            {
                var u = new Unit(item, v, null);
                var locs = Objects(v["Locs"]).Select(l => (long)l.Num("Loc"))
                    .Concat(Objects(v["Serials"]).Select(s => (long)s.Num("Loc"))).Distinct()
                    .Where(l => unit.Serial == null || (long)unit.Serial.Num("Loc") == l);
                var locationDetails = locs.Select(l =>
                {
                    var location = store.Find("Locations", "Id", l.ToString());
                    var entry = LocEntry(v, l);
                    var (onHand, rentedOut) = Quantity(item, v, l);
                    var locSerials = Objects(v["Serials"]).Where(s => (long)s.Num("Loc") == l && s.Str("Status") != "Sold" && (unit.Serial == null || s == unit.Serial))
                        .Select(s => (JsonNode)SerialInfo(u with { Serial = s }, l)).ToJsonArray();
                    foreach (var s in locSerials)
                    {
                        serials.Add(s.DeepClone());
                    }
                    var sale = Price(v, l, "SalePrice");
                    return (JsonNode)new JsonObject
                    {
                        ["SaqPk"] = (long)v.Num("SkuPk") * 10 + l,
                        ["LocationInfo"] = LocationInfo(location),
                        ["Serials"] = withSerials ? locSerials : null,
                        ["Retail"] = Price(v, l, "Retail"),
                        ["CustomerPrice"] = sale ?? Price(v, l, "OurPrice"),
                        ["OurPrice"] = Price(v, l, "OurPrice"),
                        ["SalePrice"] = sale,
                        ["SaleInfo"] = v.Str("SaleEnds") == null ? null : "Sale ends " + v.Str("SaleEnds"),
                        ["PriceA"] = Price(v, l, "PriceA"),
                        ["PriceB"] = Price(v, l, "PriceB"),
                        ["PriceC"] = Price(v, l, "PriceC"),
                        ["MinPrice"] = Price(v, l, "MinPrice"),
                        ["AllowPriceChange"] = !item.Flag("Locked"),
                        ["Qty"] = onHand + rentedOut,
                        ["QtyAvail"] = onHand,
                        ["QtyOut"] = rentedOut,
                        ["ReorderMin"] = (long)entry.Num("Min"),
                        ["ReorderMax"] = (long)entry.Num("Max"),
                        ["AverageCost"] = v.Num("Cost"),
                        ["WeightedCost"] = v.Num("Cost"),
                        ["Locator"] = entry.Str("Locator"),
                        ["SelectionCode"] = item.Str("SelectionCode")
                    };
                }).ToJsonArray();
                return (JsonNode)new JsonObject
                {
                    ["SkuPk"] = v["SkuPk"]?.DeepClone(),
                    ["Sku"] = v.Str("Sku"),
                    ["VendorCost"] = v.Num("Cost"),
                    ["VendorName"] = v.Str("Vendor"),
                    ["Attributes"] = Attributes(v["Attributes"]),
                    ["LocationDetails"] = locationDetails,
                    ["Substitutes"] = (v["Substitutes"] as JsonArray ?? new JsonArray())
                        .Select(s => (JsonNode)(s.Text() + " - " + Lookup(store, s.Text()).FirstOrDefault()?.Item.Str("Description"))).ToJsonArray(),
                    ["Barcodes"] = v["Barcodes"]?.DeepClone() ?? new JsonArray()
                };
            }).ToJsonArray();

            var images = Images(store, "SAD", item.Str("SadPk"));
            return new JsonObject
            {
                ["inventorypk"] = (unit.Serial ?? (unit.ResultType == "SAD" ? item : unit.Sku))[unit.Serial != null ? "SasPk" : unit.ResultType == "SAD" ? "SadPk" : "SkuPk"]?.DeepClone(),
                ["SadPk"] = item["SadPk"]?.DeepClone(),
                ["InvType"] = item.Str("InvType"),
                ["Model"] = item.Str("Model"),
                ["Description"] = item.Str("Description"),
                ["Mfg"] = item.Str("Mfg"),
                ["Category"] = item["Category"]?.DeepClone(),
                ["CategoryDescription"] = category.Str("Description"),
                ["SubCategory"] = item["Sub"]?.DeepClone(),
                ["SubCategoryDescription"] = Objects(category?["Subs"]).FirstOrDefault(s => s.Str("Number") == item.Str("Sub")).Str("Description"),
                ["SelectionCode"] = item.Str("SelectionCode"),
                ["SelectionCodeDescription"] = item.Str("SelectionCode") == "R" ? "Rental" : "Sale",
                ["Notes"] = item.Str("Notes") ?? "",
                ["Images"] = images,
                ["HasImages"] = images.Count > 0,
                ["VariantDetails"] = details,
                ["AddOns"] = (item["AddOns"] as JsonArray ?? new JsonArray()).Select(a => Skus(store).FirstOrDefault(u => u.Sku.Str("SkuPk") == a.ToJsonString()))
                    .Where(u => u != null).Select(u => (JsonNode)new JsonObject
                    {
                        ["SadPk"] = u.Item["SadPk"]?.DeepClone(), ["SkuPk"] = u.Sku["SkuPk"]?.DeepClone(), ["CatPk"] = u.Item["Category"]?.DeepClone(),
                        ["Item"] = u.Sku.Str("Sku"), ["Description"] = u.Item.Str("Description"), ["Price"] = Price(u.Sku, 0, "OurPrice")
                    }).ToJsonArray(),
                ["Serials"] = withSerials ? serials : null
            };
        }

        #endregion

        #region [ History ]

        /// <summary>
        /// The item found by code (Item; a serial narrows to that serial) with every sale, order,
        /// rental and service line that names it, newest first.
        /// </summary>
        private static JsonObject InventoryHistory(Request r)
        {
            var code = r.Arg("Item") ?? throw Request.Fail("Please enter an item or serial.", "MissingItem");
            var unit = Lookup(r.Store, code).FirstOrDefault() ?? throw Request.Fail("Item Not Found.", "ItemNotFound");
            var sku = unit.Sku.Str("Sku");
            var serial = unit.Serial.Str("Serial");
            bool Matches(JsonNode line) => line.Str("Sku").Same(sku) && (serial == null || line.Str("Serial").Same(serial));

            var sales = r.Store.List("Transactions").SelectMany(t => Objects(t["Lines"]).Where(Matches).Select(l => Record(r.Store, t, l.Str("Serial"), l.Num("Qty"), Ledger.LineAmount(l),
                t.Str("Ref"), Ledger.TypeNames.GetValueOrDefault(t.Str("Type")), t.Date("Date"), 0)));
            var rentals = r.Store.List("Contracts").SelectMany(c => Objects(c["Items"]).Where(Matches).Select(i => Record(r.Store, c, i.Str("Serial"), 1, c.Num("Price"),
                c.Str("Ref"), "Rental", c.Date("Start"), (long)c.Num("Sub"))));

            var detail = Detail(r.Store, unit with { ResultType = unit.Serial != null ? "SERIAL" : "SKU" }, true);
            return new JsonObject
            {
                ["InventoryDetail"] = detail,
                ["HistoryRecords"] = sales.Concat(rentals).OrderByDescending(h => h.Date("DateVal")).Select(h => (JsonNode)h).ToJsonArray()
            };
        }

        private static JsonObject Record(Store store, JsonObject source, string serial, decimal qty, decimal amount, string reference, string type, DateTime date, long sub)
        {
            var customer = store.Find("Customers", "Acct", source.Str("Acct"));
            return new JsonObject
            {
                ["DateVal"] = date.Iso(),
                ["Acct"] = (long)source.Num("Acct"),
                ["Sub"] = sub,
                ["CusName"] = customer.Str("Name"),
                ["Qty"] = qty,
                ["Amt"] = amount,
                ["Ref"] = reference,
                ["Type"] = type,
                ["Serial"] = serial,
                ["Employee"] = source.Str("Employee"),
                ["Stloc"] = store.Find("Locations", "Id", source.Str("Loc")).Str("ShortDesc"),
                ["CusPk"] = (long)source.Num("Acct")
            };
        }

        #endregion

        #region [ Images ]

        private static JsonArray Images(Store store, string of, string pk)
        {
            return store.List("Images").Where(i => i.Str("Of") == of && i.Str("Pk") == pk).Select(i => (JsonNode)new JsonObject
            {
                ["Url"] = null,
                ["ImageStream"] = i.Str("Png"),
                ["ImageSize"] = (Convert.FromBase64String(i.Str("Png")).Length).ToString(),
                ["UriPk"] = i["Id"]?.DeepClone()
            }).ToJsonArray();
        }

        /// <summary>
        /// The images kept for a model (PkType SAD or MODEL), a SKU or a serial (SAS or SERIAL).
        /// </summary>
        private static (string Of, string Pk) ImageOwner(Request r)
        {
            var kind = (r.Arg("PkType", "ImageType") ?? "SAD").ToUpperInvariant();
            var unit = Find(r);
            return kind switch
            {
                "SKU" => ("SKU", unit.Sku.Str("SkuPk")),
                "SAS" or "SERIAL" => ("SAS", unit.Serial.Str("SasPk")),
                _ => ("SAD", unit.Item.Str("SadPk"))
            };
        }

        private static JsonObject GetImages(Request r)
        {
            var (of, pk) = ImageOwner(r);
            return new JsonObject { ["Images"] = Images(r.Store, of, pk) };
        }

        /// <summary>
        /// Adds each image of Images that has an ImageStream and no UriPk, deletes each one with
        /// Delete set or whose UriPk is in DeleteUriPks; answers the owner's images.
        /// </summary>
        private static JsonObject PostImages(Request r)
        {
            var (of, pk) = ImageOwner(r);
            var list = r.Store.Array("Images");
            var images = r.List("Images").OfType<JsonObject>().ToList();
            var deletes = images.Where(i => i.Flag("Delete") && i.Num("UriPk") > 0).Select(i => i.Str("UriPk"))
                .Concat(Texts(r.List("DeleteUriPks", "DeletedImages"))).ToHashSet();
            foreach (var gone in list.OfType<JsonObject>().Where(i => i.Str("Of") == of && i.Str("Pk") == pk && deletes.Contains(i.Str("Id"))).ToList())
            {
                list.Remove(gone);
            }
            foreach (var image in images.Where(i => !i.Flag("Delete") && i.Num("UriPk") == 0))
            {
                var data = image.Str("ImageStream");
                try
                {
                    Convert.FromBase64String(data ?? "");
                }
                catch (FormatException)
                {
                    throw Request.Fail("An image is not valid base64 data.", "BadImage");
                }
                if (!string.IsNullOrEmpty(data))
                {
                    list.Add(new JsonObject { ["Id"] = r.Store.NextId("Images", "Id", 501), ["Of"] = of, ["Pk"] = long.Parse(pk), ["Png"] = data });
                }
            }
            return new JsonObject { ["Images"] = Images(r.Store, of, pk) };
        }

        #endregion

        #region [ Changes ]

        /// <summary>
        /// Changes the keyed item: Description, Notes, Quantity and Locator at the location,
        /// Barcodes (the whole list, or AddBarcodes / DeleteBarcodes) and prices (see SetPrices).
        /// </summary>
        private static JsonObject EditInventory(Request r)
        {
            var unit = Find(r);
            var location = CallLocation(r);
            var loc = (long)location.Num("Id");

            if (r.Arg("Description", "EditDescription") is string description)
            {
                unit.Item["Description"] = description.Trim();
            }
            if (r.Arg("Notes") is string notes)
            {
                unit.Item["Notes"] = notes;
            }

            var entry = LocEntry(unit.Sku, loc);
            if (r.Num("Quantity", "Qty", "EditQuantity") is decimal qty)
            {
                if (qty < 0)
                {
                    throw Request.Fail("The quantity cannot be negative.", "BadQuantity");
                }
                if (unit.Item.Str("InvType") == "S")
                {
                    // The count shown (on hand, with rented out, or the one serial) may come back.
                    var (onHand, rentedOut) = Quantity(unit.Item, unit.Sku, loc);
                    if (qty != onHand && qty != onHand + rentedOut && !(unit.Serial != null && qty <= 1))
                    {
                        throw Request.Fail("The quantity of a serialized item follows its serials.", "SerializedQuantity");
                    }
                }
                else
                {
                    entry = EnsureLoc(unit.Sku, loc);
                    entry["Qty"] = qty;
                }
            }

            if (r.Arg("Locator", "EditLocator") is string locator)
            {
                if (!r.Store.List("Locators").Any(l => l.Str("Locator").Same(locator) && l.Str("StLoc") == location.Str("ShortDesc")))
                {
                    throw Request.Fail($"Locator {locator} does not exist at {location.Str("Desc")}.", "UnknownLocator");
                }
                EnsureLoc(unit.Sku, loc)["Locator"] = locator.ToUpperInvariant();
            }

            var barcodes = Texts(unit.Sku["Barcodes"] as JsonArray ?? new JsonArray()).ToList();
            if (r.Args["Barcodes"] is JsonArray all)
            {
                barcodes = Texts(all).ToList();
            }
            barcodes = barcodes.Concat(Texts(r.List("AddBarcodes"))).Where(b => !Texts(r.List("DeleteBarcodes")).Any(d => d.Same(b))).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            foreach (var code in barcodes)
            {
                var other = Lookup(r.Store, code).FirstOrDefault(u => u.Sku != unit.Sku);
                if (other != null)
                {
                    throw Request.Fail($"Barcode {code} is already used by {other.Sku.Str("Sku")}.", "DuplicateBarcode");
                }
            }
            unit.Sku["Barcodes"] = barcodes.Select(b => (JsonNode)b).ToJsonArray();

            SetPrices(r, unit, loc);
            unit.Item["Modified"] = DateTime.Now.Iso();
            return null;
        }

        /// <summary>
        /// Changes the keyed item's OurPrice (or Price) and other prices like EditInventory.
        /// </summary>
        private static JsonObject UpdatePrice(Request r)
        {
            var unit = Find(r);
            if (!PriceFields.Any(f => r.Num(f) != null) && r.Num("Price") == null)
            {
                throw Request.Fail("Please enter a price.", "MissingPrice");
            }
            SetPrices(r, unit, (long)CallLocation(r).Num("Id"));
            return null;
        }

        private static IEnumerable<string> Texts(JsonArray list)
        {
            return list.Select(b => b.Text()).Where(b => !string.IsNullOrWhiteSpace(b));
        }

        public static JsonObject EnsureLoc(JsonObject sku, long loc)
        {
            var entry = LocEntry(sku, loc);
            if (entry == null)
            {
                entry = new JsonObject { ["Loc"] = loc, ["Qty"] = 0 };
                (sku["Locs"] as JsonArray ?? (JsonArray)(sku["Locs"] = new JsonArray())).Add(entry);
            }
            return entry;
        }

        /// <summary>
        /// Sets the prices sent (Retail or RetailPrice, OurPrice or Price, SalePrice, MinPrice or
        /// MinimumPrice, PriceA-C) on the serial, on the SKU at the location, or on the SKU for
        /// every location when UpdateAllLocations is set. Needs the ChangePrice right, an item
        /// that allows price changes, and keeps OurPrice at or above MinPrice.
        /// </summary>
        private static void SetPrices(Request r, Unit unit, long loc)
        {
            var given = PriceFields.ToDictionary(f => f, f => r.Num(f, f == "OurPrice" ? "Price" : f == "Retail" ? "RetailPrice" : f == "MinPrice" ? "MinimumPrice" : f));
            if (given.Values.All(v => v == null))
            {
                return;
            }
            var role = r.Store.Find("Roles", "Name", r.Employee.Str("Role"));
            if ((role?["Rights"] as JsonArray)?.Any(x => x.Text() == "ChangePrice") != true)
            {
                throw Request.Fail("You are not allowed to change prices.", "NoPriceRight");
            }
            if (unit.Item.Flag("Locked"))
            {
                throw Request.Fail("Prices of this item cannot be changed.", "PriceLocked");
            }
            if (given.Values.Any(v => v < 0))
            {
                throw Request.Fail("Prices cannot be negative.", "BadPrice");
            }
            var our = given["OurPrice"] ?? Price(unit.Sku, loc, "OurPrice", unit.Serial);
            var min = given["MinPrice"] ?? Price(unit.Sku, loc, "MinPrice", unit.Serial);
            if (our < min)
            {
                throw Request.Fail($"Our price {our:0.00} cannot be below the minimum price {min:0.00}.", "BelowMinimum");
            }

            var allLocations = r.Flag("UpdateAllLocations", false) || r.Flag("AllLocations", false);
            foreach (var (field, value) in given.Where(g => g.Value != null))
            {
                if (unit.Serial != null)
                {
                    unit.Serial[field] = value;
                }
                else if (allLocations)
                {
                    unit.Sku[field] = value;
                    foreach (var entry in Objects(unit.Sku["Locs"]))
                    {
                        entry.Remove(field);
                    }
                }
                else
                {
                    EnsureLoc(unit.Sku, loc)[field] = value;
                }
            }
        }

        /// <summary>
        /// The auto-price rules for the keyed SKU (its category, sub-category and vendor; rules
        /// without one apply to all) and, for AutoPriceId (or the only rule), the prices it gives:
        /// the rule's factors times the SKU's cost or retail, to the cent.
        /// </summary>
        private static JsonObject InventoryAutoPrice(Request r)
        {
            var unit = Find(r);
            var rules = r.Store.List("AutoPrice").Where(a =>
                (a["Category"] == null || a.Str("Category") == unit.Item.Str("Category"))
                && (a["SubCategory"] == null || a.Str("SubCategory") == unit.Item.Str("Sub"))
                && (a["VendorName"] == null || a.Str("VendorName").Same(unit.Sku.Str("Vendor")))).ToList();
            var id = r.Arg("AutoPriceId", "AutoPriceRecordId", "RecordId", "Id");
            if (id != null)
            {
                rules = rules.Where(a => a.Str("Id") == id).ToList();
            }
            if (rules.Count == 0)
            {
                throw Request.Fail("No auto price records apply to this item.", "NoAutoPrice");
            }

            var result = new JsonObject
            {
                ["AutoPriceRecords"] = rules.Select(a => (JsonNode)new JsonObject
                {
                    ["Id"] = a["Id"]?.DeepClone(),
                    ["Description"] = a.Str("Description"),
                    ["Category"] = a["Category"]?.DeepClone(),
                    ["CategoryDescription"] = r.Store.Find("Categories", "Number", a.Str("Category")).Str("Description") ?? "All categories",
                    ["SubCategory"] = a["SubCategory"]?.DeepClone(),
                    ["SubCategoryDescription"] = a["SubCategory"] == null ? "All sub-categories" : null,
                    ["Vendor"] = a["Vendor"]?.DeepClone(),
                    ["VendorName"] = a.Str("VendorName")
                }).ToJsonArray()
            };
            if (rules.Count == 1)
            {
                var rule = rules[0];
                var basis = rule.Str("Basis") == "Retail" ? Price(unit.Sku, 0, "Retail", unit.Serial) ?? 0 : (unit.Serial ?? unit.Sku).Num("Cost");
                foreach (var (field, factor) in new[] { ("OurPrice", "Our"), ("MinimumPrice", "Min"), ("PriceA", "A"), ("PriceB", "B"), ("PriceC", "C") })
                {
                    result[field] = Math.Round(basis * rule.Num(factor), 2, MidpointRounding.AwayFromZero);
                }
            }
            return result;
        }

        #endregion
    }
}
