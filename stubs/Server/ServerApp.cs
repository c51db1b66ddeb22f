// Stand-in for the app's backend REST API: computes every answer the REST services ask for from
// catalog.json and the request; POSTs are kept in Posts and written to the console.
using System.Net.Mail;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace QualaFen.Server
{
    public class ServerApp
    {
        /// <summary>A POST the server took: its path, the e-mail of the token's user (or null) and its body.</summary>
        public record Post(string Path, string User, string Body);

        public static readonly List<Post> Posts = new List<Post>();

        /// <summary>PlatformFilter sends EducationType names; the API's own values are the keys' targets.</summary>
        static readonly Dictionary<string, string> Education = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["Primary"] = "primary_school", ["Secondary"] = "secondary_school", ["University"] = "students", ["Teachers"] = "teachers"
        };

        public static WebApplication Build(string url)
        {
            var builder = WebApplication.CreateBuilder();
            builder.WebHost.UseUrls(url);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            var app = builder.Build();
            var catalog = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "catalog.json")));

            JsonArray All(string list) => catalog[list].AsArray();
            JsonNode ById(string list, int id, string key = "Id") => All(list).FirstOrDefault(x => (int)x[key] == id);
            IEnumerable<JsonNode> SkusOf(JsonNode platform) => All("skus").Where(s => (int)s["platform_id"] == (int)platform["Id"]);

            app.MapGet("platforms", (HttpRequest r) => Reply(r, List(All("platforms").Where(p => Matches(p, r.Query)).Select(PlatformItem))));
            app.MapGet("platforms/{id:int}", (HttpRequest r, int id) =>
                ById("platforms", id) is JsonNode p ? Reply(r, Strip(p, "family", "newest", "technologies", "preview_image")) : Results.NotFound());
            app.MapGet("platforms/{id:int}/skus", (HttpRequest r, int id) =>
                ById("platforms", id) is JsonNode p ? Reply(r, List(SkusOf(p).Where(s => SkuMatches(s, r.Query)).Select(s => Sku(s, false)))) : Results.NotFound());
            app.MapGet("platforms/{id:int}/accessories", (HttpRequest r, int id) =>
                ById("platforms", id) is null ? Results.NotFound()
                    : Reply(r, List(All("accessories").Where(a => a["platforms"].AsArray().Any(i => (int)i == id)).Select(Accessory))));
            app.MapGet("skus", (HttpRequest r) => Reply(r, List(All("skus").Where(s => SkuMatches(s, r.Query)).Select(s => Sku(s, false)))));
            app.MapGet("skus/{id:int}", (HttpRequest r, int id) => ById("skus", id) is JsonNode s ? Reply(r, Sku(s, true)) : Results.NotFound());
            app.MapGet("daydeals", (HttpRequest r) => Reply(r, List(All("promotions").Where(p => (bool)p["daydeal"]).Select(p => Strip(p, "daydeal")))));
            app.MapGet("accessories/{id:int}", (HttpRequest r, int id) => ById("accessories", id) is JsonNode a ? Reply(r, Accessory(a)) : Results.NotFound());
            app.MapGet("accessories/search", (HttpRequest r) => Reply(r, List(Search(r.Query["q"], false))));
            app.MapGet("search", (HttpRequest r) => Reply(r, List(Search(r.Query["q"], true))));
            app.MapGet("filters", (HttpRequest r) =>
            {
                var families = new JsonObject();
                foreach (var group in All("filter_groups"))
                    ((JsonArray)(families[(string)group["Family"]] ??= new JsonArray())).Add(group.DeepClone());
                return Reply(r, families);
            });
            app.MapGet("filters/skus", (HttpRequest r) =>
            {
                var ids = r.Query["ids[]"].Select(int.Parse).ToList();
                return Reply(r, List(All("skus").Where(s => ids.All(i => s["filters"].AsArray().Any(f => (int)f == i)))
                    .Select(s => Hit("Sku", s["Id"], s["Pn"], s["long_description"]))));
            });
            app.MapGet("wizard", (HttpRequest r) => Reply(r, Wizard(r.Query["answers[]"])));
            app.MapGet("distributors", (HttpRequest r) => Reply(r, List(All("distributors"))));
            app.MapGet("events", (HttpRequest r) => Reply(r, List(All("events").Select(e => Strip(e, "NewsSections")))));
            app.MapGet("events/{id:int}", (HttpRequest r, int id) => ById("events", id, "id") is JsonNode e ? Reply(r, e.DeepClone()) : Results.NotFound());
            app.MapGet("news", (HttpRequest r) => Reply(r, List(All("news").Select(n => Strip(n, "NewsSections", "deep_link_url", "deep_link_text")))));
            app.MapGet("news/{id:int}", (HttpRequest r, int id) => ById("news", id) is JsonNode n ? Reply(r, n.DeepClone()) : Results.NotFound());
            app.MapGet("notifications", (HttpRequest r) => Reply(r, List(All("notifications"))));
            app.MapGet("highlights", (HttpRequest r) => Reply(r, List(All("highlights"))));
            app.MapGet("technology_categories", (HttpRequest r) => Reply(r, List(All("technology_categories").Select(c => Strip(c, "technologies")))));
            app.MapGet("technology_categories/{id:int}/technologies", (HttpRequest r, int id) =>
                ById("technology_categories", id) is JsonNode c ? Reply(r, List(c["technologies"].AsArray())) : Results.NotFound());

            app.MapPost("cart/send_to_me", async (HttpRequest r) =>
            {
                var user = UserOf(r);
                if (user == null) return Results.Unauthorized();
                var body = await BodyOf(r);
                if (!HasItems(body)) return Results.BadRequest(new { error = "empty cart" });
                Record(r, user, body);
                return Results.Json(new { recipient = user });
            });
            app.MapPost("files/send_to_me", (HttpRequest r) =>
            {
                var user = UserOf(r);
                if (user == null) return Results.Unauthorized();
                Record(r, user, null);
                return Results.Json(new { recipient = user });
            });
            app.MapPost("files/send_to", async (HttpRequest r) =>
            {
                var body = await BodyOf(r);
                var recipient = (string)body?["recipient"];
                if (!MailAddress.TryCreate(recipient, out var address) || address.Address != recipient)
                    return Results.BadRequest(new { error = "bad recipient" });
                Record(r, UserOf(r), body);
                return Results.Json(new { recipient });
            });
            app.MapPost("distributors/{id:int}/offer_requests", async (HttpRequest r, int id) =>
            {
                var distributor = ById("distributors", id);
                if (distributor == null) return Results.NotFound();
                var body = await BodyOf(r);
                if (!HasItems(body)) return Results.BadRequest(new { error = "empty cart" });
                Record(r, UserOf(r), body);
                return Results.Json(new { distributor = (string)distributor["Name"] });
            });
            return app;

            bool Matches(JsonNode platform, IQueryCollection q)
            {
                string family = q["filter[family]"], technology = q["filter[technology]"], education = q["filter[education]"];
                return (family == null || Same(platform["family"], family))
                    && (technology == null || platform["technologies"].AsArray().Any(t => Same(t, technology)))
                    && (q["filter[newest]"] != "true" || (bool)platform["newest"])
                    && (education == null || SkusOf(platform).Any(s => HasEducation(s, education)));
            }

            bool SkuMatches(JsonNode sku, IQueryCollection q)
            {
                string education = q["filter[education]"], promotion = q["filter[promotion]"];
                return (education == null || HasEducation(sku, education)) && (promotion == null || Same(sku["promotion"], promotion));
            }

            JsonNode PlatformItem(JsonNode p) =>
                new JsonObject { ["Id"] = (int)p["Id"], ["Name"] = (string)p["Name"], ["Claim"] = (string)p["Claim"], ["preview_image"] = (string)p["preview_image"] };

            JsonNode Sku(JsonNode s, bool details)
            {
                var sku = Strip(s, "promotion", "education", "filters");
                if (!details) sku.Remove("Specs");
                sku["platform_name"] = (string)ById("platforms", (int)s["platform_id"])?["Name"];
                sku["promotion_valid_until"] = (string)All("promotions").FirstOrDefault(p => Same(p["Name"], (string)s["promotion"]))?["valid_until"];
                return sku;
            }

            JsonNode Accessory(JsonNode a)
            {
                var accessory = Strip(a, "platforms");
                accessory["CompatiblePlatforms"] = new JsonArray(a["platforms"].AsArray().Select(i => ById("platforms", (int)i))
                    .Select(p => (JsonNode)new JsonObject { ["Id"] = (int)p["Id"], ["Name"] = (string)p["Name"] }).ToArray());
                return accessory;
            }

            // Platforms and accessories for the accessory search; platforms, SKUs and accessories for the full one.
            IEnumerable<JsonNode> Search(string q, bool withSkus)
            {
                if (string.IsNullOrWhiteSpace(q)) return Enumerable.Empty<JsonNode>();
                bool Has(params JsonNode[] texts) => texts.Any(t => t?.ToString().Contains(q.Trim(), StringComparison.OrdinalIgnoreCase) == true);
                var platforms = All("platforms").Where(p => Has(p["Name"], p["Claim"], p["Description"])).Select(p => Hit("Platform", p["Id"], p["Name"], p["Claim"]));
                var skus = All("skus").Where(s => withSkus && Has(s["Pn"], s["long_description"])).Select(s => Hit("Sku", s["Id"], s["Pn"], s["long_description"]));
                var accessories = All("accessories").Where(a => Has(a["Pn"], a["LongDescription"], a["Category"])).Select(a => Hit("Accessory", a["Id"], a["Pn"], a["LongDescription"]));
                return platforms.Concat(skus).Concat(accessories);
            }

            // Walks the questions in order: an answer to the current question is kept and narrows the
            // platforms, any other is dropped. After the last question the matching platforms come.
            JsonNode Wizard(IEnumerable<string> answers)
            {
                var questions = All("wizard");
                var kept = new JsonArray();
                IEnumerable<int> fits = All("platforms").Select(p => (int)p["Id"]);
                foreach (var given in answers)
                {
                    var answer = kept.Count < questions.Count ? questions[kept.Count]["Answers"].AsArray().FirstOrDefault(a => a["Id"].ToString() == given) : null;
                    if (answer == null) continue;
                    kept.Add(new JsonObject { ["Id"] = (int)answer["Id"], ["Button_label"] = (string)answer["Button_label"] });
                    fits = fits.Intersect(answer["platforms"].AsArray().Select(i => (int)i)).ToList();
                }
                JsonNode question = null;
                if (kept.Count < questions.Count)
                {
                    question = questions[kept.Count].DeepClone();
                    foreach (var a in question["Answers"].AsArray()) a.AsObject().Remove("platforms");
                }
                var results = question == null ? fits.Select(i => PlatformItem(ById("platforms", i))).ToArray() : new JsonNode[0];
                return new JsonObject { ["Question"] = question, ["Results"] = new JsonArray(results), ["given_answers"] = kept };
            }
        }

        static bool Same(JsonNode value, string text) => string.Equals((string)value, text, StringComparison.OrdinalIgnoreCase);

        static bool HasEducation(JsonNode sku, string education) =>
            sku["education"].AsArray().Any(e => Same(e, Education.TryGetValue(education, out var value) ? value : education));

        static JsonNode Hit(string type, JsonNode id, JsonNode title, JsonNode subTitle) =>
            new JsonObject { ["Type"] = type, ["record_id"] = (int)id, ["Title"] = (string)title, ["sub_title"] = (string)subTitle };

        static JsonObject Strip(JsonNode node, params string[] keys)
        {
            var copy = node.DeepClone().AsObject();
            foreach (var key in keys) copy.Remove(key);
            return copy;
        }

        static JsonNode List(IEnumerable<JsonNode> items)
        {
            var array = new JsonArray(items.Select(i => i.Parent == null ? i : i.DeepClone()).ToArray());
            return new JsonObject { ["count"] = array.Count, ["items"] = array };
        }

        static readonly JsonSerializerOptions Relaxed = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        // Media paths in the catalogue are made absolute on the server's own address.
        static IResult Reply(HttpRequest r, JsonNode body) =>
            Results.Content(body.ToJsonString(Relaxed).Replace("\"/media/", $"\"{r.Scheme}://{r.Host}/media/"), "application/json");

        static async Task<JsonNode> BodyOf(HttpRequest r)
        {
            try { return JsonNode.Parse(await new StreamReader(r.Body).ReadToEndAsync()); }
            catch (Exception) { return null; }
        }

        static bool HasItems(JsonNode cart) => cart?["CartItems"] is JsonArray items && items.Count > 0;

        // The e-mail of the bearer token's user: the token is an unsigned JWT, its payload is read, not checked.
        static string UserOf(HttpRequest r)
        {
            string header = r.Headers.Authorization;
            if (header == null || !header.StartsWith("Bearer ")) return null;
            var parts = header.Substring(7).Split('.');
            if (parts.Length < 2) return null;
            var payload = parts[1].Replace('-', '+').Replace('_', '/');
            try { return (string)JsonNode.Parse(Convert.FromBase64String(payload.PadRight((payload.Length + 3) / 4 * 4, '=')))?["user"]?["email"]; }
            catch (Exception) { return null; }
        }

        static void Record(HttpRequest r, string user, JsonNode body)
        {
            var post = new Post(r.Path.Value.TrimStart('/'), user, body?.ToJsonString());
            lock (Posts) Posts.Add(post);
            Console.WriteLine($"POST {post.Path} from {user ?? "(not signed in)"}: {post.Body ?? "(no body)"}");
        }
    }
}
