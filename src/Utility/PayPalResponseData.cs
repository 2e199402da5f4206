/*
 * JSON reply with two string fields, read from the "result" and "lastPaydate" keys.
 */
using Newtonsoft.Json;

namespace AmaCheck.Utility
{
    internal class PayPalResponseData
    {
        [JsonProperty("result")]
        public string Result { get; set; }

        [JsonProperty("lastPaydate")]
        public string LastPaydate { get; set; }
    }
}
