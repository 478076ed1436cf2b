// Stands in for the store system's stock keeping behind sales, counts, imports and transfers:
// the unit a scanned line names, what a location holds of it, and moving it in and out.
using System.Text.Json.Nodes;
using StoreServer.Handlers;
using Unit = StoreServer.Handlers.InventoryCalls.Unit;

namespace StoreServer
{
    public static class Stock
    {
        #region [ Lines ]

        public static IEnumerable<JsonObject> Objects(JsonNode list)
        {
            return (list as JsonArray ?? new JsonArray()).OfType<JsonObject>();
        }

        private static string Key(JsonNode line, string name)
        {
            var value = line.Str(name);
            return string.IsNullOrWhiteSpace(value) || value == "0" ? null : value;
        }

        /// <summary>
        /// The unit a scanned line names: SasPk or Serial a serial, SkuPk or Sku (also a barcode or
        /// a serial typed as Sku) a SKU; null when none matches.
        /// </summary>
        public static Unit Resolve(Store store, JsonNode line)
        {
            if (Key(line, "SasPk") is string sasPk)
            {
                return InventoryCalls.Serials(store).FirstOrDefault(u => u.Serial.Str("SasPk") == sasPk);
            }
            if (Key(line, "Serial") is string serial)
            {
                return InventoryCalls.Serials(store).FirstOrDefault(u => u.Serial.Str("Serial").Same(serial));
            }
            if (Key(line, "SkuPk") is string skuPk)
            {
                return InventoryCalls.Skus(store).FirstOrDefault(u => u.Sku.Str("SkuPk") == skuPk);
            }
            return Key(line, "Sku") is string sku ? InventoryCalls.Lookup(store, sku).FirstOrDefault() : null;
        }

        /// <summary>
        /// A line's quantity (Quantity, Qty), at least 1 for a serial.
        /// </summary>
        public static decimal Quantity(JsonNode line, Unit unit = null)
        {
            var qty = line["Quantity"] != null ? line.Num("Quantity") : line.Num("Qty");
            return unit?.Serial != null ? 1 : qty;
        }

        public static bool Serialized(Unit unit)
        {
            return unit.Item.Str("InvType") == "S";
        }

        /// <summary>
        /// The unit's name on an error line or a record: SKU, and the serial when there is one.
        /// </summary>
        public static string Name(Unit unit)
        {
            return unit.Sku.Str("Sku") + (unit.Serial == null ? "" : " serial " + unit.Serial.Str("Serial"));
        }

        /// <summary>
        /// A record of a line as stock keeping stores it (Sku, SkuPk, Serial, SasPk, Desc).
        /// </summary>
        public static JsonObject Record(Unit unit)
        {
            return new JsonObject
            {
                ["Sku"] = unit.Sku.Str("Sku"), ["SkuPk"] = unit.Sku["SkuPk"]?.DeepClone(), ["Serial"] = unit.Serial?.Str("Serial"),
                ["SasPk"] = unit.Serial?["SasPk"]?.DeepClone(), ["Desc"] = unit.Item.Str("Description")
            };
        }

        #endregion

        #region [ Quantities ]

        /// <summary>
        /// How many of the unit a location holds to sell or send: a serial in stock there counts 1.
        /// </summary>
        public static decimal OnHand(Unit unit, long loc)
        {
            if (unit.Serial != null)
            {
                return unit.Serial.Str("Status") == "In Stock" && (long)unit.Serial.Num("Loc") == loc ? 1 : 0;
            }
            return Serialized(unit) ? 0 : InventoryCalls.LocEntry(unit.Sku, loc).Num("Qty");
        }

        /// <summary>
        /// Why qty of the unit cannot leave loc, or null when it can.
        /// </summary>
        public static string Shortage(Store store, Unit unit, long loc, decimal qty)
        {
            var where = store.Find("Locations", "Id", loc.ToString()).Str("Desc");
            if (Serialized(unit) && unit.Serial == null)
            {
                return $"{unit.Sku.Str("Sku")} is serialized: please scan the serial.";
            }
            if (unit.Serial != null)
            {
                var at = store.Find("Locations", "Id", unit.Serial.Str("Loc")).Str("Desc");
                return unit.Serial.Str("Status") != "In Stock" ? $"Serial {unit.Serial.Str("Serial")} is {unit.Serial.Str("Status")?.ToLowerInvariant()}."
                    : (long)unit.Serial.Num("Loc") != loc ? $"Serial {unit.Serial.Str("Serial")} is at {at}, not {where}." : null;
            }
            var onHand = OnHand(unit, loc);
            return qty <= 0 ? "The quantity must be greater than zero." : qty > onHand ? $"Only {onHand:0.##} of {unit.Sku.Str("Sku")} on hand at {where}." : null;
        }

        /// <summary>
        /// Takes qty of the unit out of loc; a serial gets the status (and account) given.
        /// </summary>
        public static void Take(Unit unit, long loc, decimal qty, string status, JsonNode acct = null)
        {
            if (unit.Serial != null)
            {
                unit.Serial["Status"] = status;
                unit.Serial["Acct"] = acct?.DeepClone();
                return;
            }
            var entry = InventoryCalls.EnsureLoc(unit.Sku, loc);
            entry["Qty"] = entry.Num("Qty") - qty;
        }

        /// <summary>
        /// Puts qty of the unit into loc; a serial is in stock there again.
        /// </summary>
        public static void Put(Unit unit, long loc, decimal qty)
        {
            if (unit.Serial != null)
            {
                unit.Serial["Loc"] = loc;
                unit.Serial["Status"] = "In Stock";
                unit.Serial.Remove("Acct");
                return;
            }
            var entry = InventoryCalls.EnsureLoc(unit.Sku, loc);
            entry["Qty"] = entry.Num("Qty") + qty;
        }

        #endregion

        #region [ Locations ]

        /// <summary>
        /// The location the first present argument names: an id, a short or long name, or an
        /// object with an Id; null when none is present, an error when it names none.
        /// </summary>
        public static JsonObject Location(Request r, params string[] names)
        {
            foreach (var name in names)
            {
                var node = r.Args[name];
                var text = node is JsonObject o ? o.Str("Id") ?? o.Str("ShortDesc") : node.Text();
                if (string.IsNullOrWhiteSpace(text) || text == "0")
                {
                    continue;
                }
                return r.Store.List("Locations").FirstOrDefault(l => l.Str("Id") == text || l.Str("ShortDesc").Same(text) || l.Str("Desc").Same(text))
                    ?? throw Request.Fail($"Unknown location {text}.", "UnknownLocation");
            }
            return null;
        }

        public static long Id(JsonObject location)
        {
            return (long)location.Num("Id");
        }

        #endregion
    }
}
