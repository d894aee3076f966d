/*
 * Login or signup response; JsonProperty lets Json.NET fill the private Token setter.
 */
using Newtonsoft.Json;

namespace Vallavex.Mobile.Models
{
    public class Authentication
    {
        [JsonProperty("token")]
        public string Token { get; private set; }
        public User User { get; set; }
    }
}
