/*
 * Talks to the card server through an HttpClient field and turns JSON responses into Card, User
 * and Authentication models with Json.NET. Login and signup post credentials and, on success,
 * store the returned token as the client's Authorization header, which later GET calls then carry.
 * Failures inside the try blocks are written to debug output and reported as null, an empty list
 * or false instead of thrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

using Vallavex.Mobile.Models;

using Newtonsoft.Json;

namespace Vallavex.Mobile.Infrastructure.Services.Common
{
    public class RestService : IRestService
    {
        /// <summary>
        /// Login and signup replace this client, so a header set earlier lasts only until one of
        /// them runs.
        /// </summary>
        private HttpClient client;
        private string token;

        public RestService()
        {
            client = new HttpClient();
        }
        public string Token
        {
            get { return token; }
            set
            {
                // The scheme is "VallavexToken", so Token "abc" sends "Authorization:
                // VallavexToken abc".
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("VallavexToken", value);
                token = value;
            }
        }

        public async Task<Card> GetCard(byte edition, byte id, bool isChampion)
        {
            var card = default(Card);
            try
            {
                // The chosen format receives edition, id and 0 as its three arguments.
                string cardUri = string.Format(isChampion ? Constants.Champion : Constants.Active, edition, id, 0);
                var uri = new Uri(string.Format(Constants.ApiUrlWithParam, cardUri));
                HttpResponseMessage response = await client.GetAsync(uri);
                if (response.IsSuccessStatusCode)
                {
                    string content = await response.Content.ReadAsStringAsync();
                    card = JsonConvert.DeserializeObject<Card>(content);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"				ERROR {0}", ex.Message);
            }
            // Null when the status is not a success or any step throws.
            return card;
        }

        public async Task<List<Card>> GetCards()
        {
            List<Card> cards = new List<Card>();
            // Built outside the try, so an error while forming this Uri reaches the caller instead
            // of being logged.
            var uri = new Uri(string.Format(Constants.ApiUrlWithParam, Constants.Cards));

            try
            {
                HttpResponseMessage response = await client.GetAsync(uri);
                if (response.IsSuccessStatusCode)
                {
                    string content = await response.Content.ReadAsStringAsync();
                    cards = JsonConvert.DeserializeObject<List<Card>>(content);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"				ERROR {0}", ex.Message);
            }
            // Stays the empty list on a failed status or an exception, so callers need not check
            // for null on those paths.
            return cards;
        }

        public async Task<User> GetUser()
        {
            var user = default(User);

            var uri = new Uri(string.Format(Constants.ApiUrlWithParam, Constants.User));

            try
            {
                // ConfigureAwait(false) lets the rest of this method continue off the caller's
                // synchronization context.
                HttpResponseMessage response = await client.GetAsync(uri).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    string content = await response.Content.ReadAsStringAsync();
                    user = JsonConvert.DeserializeObject<User>(content);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"				ERROR {0}", ex.Message);
            }

            return user;
        }

        public async Task<bool> TryToAuthentify(string username, string password)
        {
            var uri = new Uri(string.Format(Constants.ApiUrlWithParam, Constants.Login));

            try
            {
                // Serialized as username, password and a version field fixed to "companion".
                var jsonAnonym = new { username, password, version = "companion" };
                string jsonString = JsonConvert.SerializeObject(jsonAnonym);
                HttpContent content = new StringContent(jsonString, Encoding.UTF8, "application/json");

                // Each call starts from a fresh client without the earlier Authorization header;
                // only a successful response sets Token, which adds the header back.
                client.Dispose();
                client = new HttpClient();
                HttpResponseMessage response = await client.PostAsync(uri, content);

                if (response.IsSuccessStatusCode)
                {
                    string res = await response.Content.ReadAsStringAsync();
                    // Assigning through the property rather than the field is what puts the token
                    // into the client's default headers.
                    this.Token = JsonConvert.DeserializeObject<Authentication>(res).Token;
                    return true;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"				ERROR {0}", ex.Message);
            }

            return false;
        }

        public async Task<bool> TryToSignup(string username, string password, string email)
        {
            var uri = new Uri(string.Format(Constants.ApiUrlWithParam, Constants.Signup));

            try
            {
                // Unlike login, the body carries email and no version field.
                var jsonAnonym = new { username, password, email };
                string jsonString = JsonConvert.SerializeObject(jsonAnonym);
                HttpContent content = new StringContent(jsonString, Encoding.UTF8, "application/json");

                client.Dispose();
                client = new HttpClient();
                HttpResponseMessage response = await client.PostAsync(uri, content);

                if (response.IsSuccessStatusCode)
                {
                    string res = await response.Content.ReadAsStringAsync();
                    // A successful signup logs the user in the same way, leaving the returned
                    // token on the client.
                    this.Token = JsonConvert.DeserializeObject<Authentication>(res).Token;
                    return true;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"				ERROR {0}", ex.Message);
            }

            return false;
        }
    }
}
