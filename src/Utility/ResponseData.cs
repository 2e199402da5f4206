/*
 * Shapes used to deserialize the sign-up check response: a result string plus a list of entries,
 * each carrying an email, location text, a numeric user type and a usage period.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace AmaCheck.Utility
{
    class ResponseData
    {
        [JsonProperty("result")]
        public string Result { get; set; }

        [JsonProperty("data")]
        public List<ResponseDataDetail> Data { get; set; }
    }

    class ResponseDataDetail
    {
        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("location")]
        public string Location { get; set; }

        [JsonProperty("user_type")]
        public int User_type { get; set; }

        [JsonProperty("usage_period")]
        public string Usage_period { get; set; }
   }

}
