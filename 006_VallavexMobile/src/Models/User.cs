/*
 * Server user record; only the "username" field is read from JSON.
 */
using Newtonsoft.Json;

namespace Vallavex.Mobile.Models
{
    public class User
    {
        [JsonProperty("username")]
        public string Username { get; private set; }
    }
}
