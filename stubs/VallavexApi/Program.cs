// Stand-in for the game's web API (this machine only): the REST calls of the phone app and the
// cards_updater reads of the NFC library, answered from vallavex-api.json beside this program.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;

namespace VallavexApi
{
    /// <summary>
    /// Serves a fixed data set read once from vallavex-api.json at start. Login and signup hand out
    /// random tokens that are kept only in memory, and /user/ maps a VallavexToken header back to
    /// its username. The card routes answer from the catalogue; the active route looks cards up
    /// under the family name action, and the trailing number of both card routes is ignored. The
    /// cards_updater routes answer per tag UID from the tag states. Signups join the in-memory user
    /// list only, so they last until the process ends. Start returns once the server listens, so
    /// tests can run it in-process, while Main then blocks until shutdown.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Start(args).WaitForShutdown();
        }

        /// <summary>Starts the API (127.0.0.1:5080 unless --urls says otherwise) and returns it running.</summary>
        public static WebApplication Start(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            if (builder.Configuration["urls"] == null)
                builder.WebHost.UseUrls("http://127.0.0.1:5080");
            var app = builder.Build();

            var data = JsonSerializer.Deserialize<Data>(
                File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "vallavex-api.json")),
                new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
            var tokens = new ConcurrentDictionary<string, string>();

            string NewToken(string username)
            {
                var token = Guid.NewGuid().ToString("N");
                tokens[token] = username;
                return token;
            }

            object CardJson(CatalogueCard c) => new
            {
                numEdition = c.NumEdition,
                numCard = c.NumCard,
                fields = new { code = c.Code, numEdition = c.NumEdition, numCard = c.NumCard, name = c.Name },
            };

            IResult OneCard(string family, int edition, int id)
            {
                var card = data.Cards.FirstOrDefault(c => c.Family == family && c.NumEdition == edition && c.NumCard == id);
                return card == null ? Results.NotFound() : Results.Json(CardJson(card));
            }

            app.MapPost("/login/", (Credentials body) =>
            {
                var user = data.Users.FirstOrDefault(u => u.Username == body.Username);
                if (user == null || user.Password != body.Password)
                    return Results.BadRequest();
                return Results.Json(new { token = NewToken(user.Username) });
            });

            app.MapPost("/signup/", (Credentials body) =>
            {
                lock (data.Users)
                {
                    if (string.IsNullOrEmpty(body.Username) || data.Users.Any(u => u.Username == body.Username))
                        return Results.BadRequest();
                    data.Users.Add(new User { Username = body.Username, Password = body.Password, Email = body.Email });
                }
                return Results.Json(new { token = NewToken(body.Username) });
            });

            app.MapGet("/user/", (HttpRequest request) =>
            {
                var header = request.Headers.Authorization.ToString();
                const string scheme = "VallavexToken ";
                if (header.StartsWith(scheme) && tokens.TryGetValue(header.Substring(scheme.Length), out var username))
                    return Results.Json(new { username });
                return Results.Unauthorized();
            });

            app.MapGet("/cards/", () => Results.Json(data.Cards.Select(CardJson)));
            app.MapGet("/cards/champion/{edition:int}/{id:int}/{n:int}/", (int edition, int id) => OneCard("champion", edition, id));
            app.MapGet("/cards/active/{edition:int}/{id:int}/{n:int}/", (int edition, int id) => OneCard("action", edition, id));

            app.MapGet("/cards_updater/card_family/{uid}/", (string uid) =>
                data.Tags.TryGetValue(uid, out var tag) ? Results.Json(new { card_family = tag.Family }) : Results.NotFound());

            app.MapGet("/cards_updater/{family}/{action}/{uid}/", (string family, string action, string uid) =>
            {
                if (!data.Tags.TryGetValue(uid, out var tag) || tag.Family != family)
                    return Results.NotFound();
                switch (action)
                {
                    case "read_active":
                        return tag.Locked ? Results.BadRequest() : Results.Json(new { mask = tag.Mask });
                    case "read_passive":
                        return Results.Json(new { mask = tag.Passive });
                    case "read_name":
                        return Results.Json(new { name = tag.Name });
                    case "read_exp":
                        return Results.Json(new { exp = tag.Exp, name = tag.Name, level = tag.Level });
                    case "get_level":
                        return Results.Json(new { level = tag.Level });
                    case "get_faction":
                        return Results.Json(new { faction = tag.Faction });
                    case "is_sealed":
                        return Results.Json(new { is_sealed = tag.IsSealed });
                    case "get_skins":
                        return Results.Json(tag.Skins.Select(s => new { skin = s.Skin, slot = s.Slot }));
                    case "get_active_skin":
                        return Results.Json(new { skin = tag.ActiveSkin });
                    case "get_relics":
                        return Results.Json(tag.Relics.Select(r => new { relic = r.Relic, slot = r.Slot }));
                    case "get_traits":
                        return Results.Json(tag.Traits.Select(t => new { trait = t.Trait, slot = t.Slot }));
                }
                return Results.NotFound();
            });

            app.Start();
            return app;
        }

        private class Data
        {
            public List<User> Users { get; set; } = new List<User>();
            public List<CatalogueCard> Cards { get; set; } = new List<CatalogueCard>();
            public Dictionary<string, TagState> Tags { get; set; } = new Dictionary<string, TagState>();
        }

        private class User
        {
            public string Username { get; set; }
            public string Password { get; set; }
            public string Email { get; set; }
        }

        private class Credentials
        {
            public string Username { get; set; }
            public string Password { get; set; }
            public string Email { get; set; }
            public string Version { get; set; }
        }

        private class CatalogueCard
        {
            public string Family { get; set; }
            public int NumEdition { get; set; }
            public int NumCard { get; set; }
            public string Code { get; set; }
            public string Name { get; set; }
        }

        private class TagState
        {
            public string Family { get; set; }
            public string Mask { get; set; } = "";
            public string Passive { get; set; } = "";
            public string Name { get; set; } = "";
            public int Exp { get; set; }
            public int Level { get; set; }
            public int Faction { get; set; }
            public bool IsSealed { get; set; }
            public bool Locked { get; set; }
            public string ActiveSkin { get; set; } = "";
            public List<SkinSlot> Skins { get; set; } = new List<SkinSlot>();
            public List<RelicSlot> Relics { get; set; } = new List<RelicSlot>();
            public List<TraitSlot> Traits { get; set; } = new List<TraitSlot>();
        }

        private class SkinSlot
        {
            public string Skin { get; set; }
            public int Slot { get; set; }
        }

        private class RelicSlot
        {
            public string Relic { get; set; }
            public int Slot { get; set; }
        }

        private class TraitSlot
        {
            public string Trait { get; set; }
            public int Slot { get; set; }
        }
    }
}
