/*
 * Holds fields read from a driver's license: the full and split name, the address parts, the
 * license number and the birthday, all as strings under upper-case DL_ names.
 */
using Newtonsoft.Json;

namespace ZendaDex.Core.Models
{
    public class JsonDriversModel
    {
        public string DL_FULLNAME { get; set; }
        public string DL_FIRSTNAME { get; set; }
        public string DL_LASTNAME { get; set; }
        public string DL_ADDRESS { get; set; }
        public string DL_CITY { get; set; }
        public string DL_STATE { get; set; }
        public string DL_ZIP { get; set; }
        public string DL_NUM { get; set; }
        public string DL_BIRTHDAY { get; set; }

    }
}
