// Replacement of the club API and the chat service: the data file in memory, with its dates moved to the present.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Server
{
    public sealed class Store
    {
        readonly JsonObject _root;

        /// <summary>Session token -> user id (/user/session, /user/logout, the hub's "token").</summary>
        public readonly Dictionary<string, int> Sessions = new();
        public readonly Dictionary<string, string> DeviceSettings = new();
        /// <summary>Chat message id -> session tokens that like it.</summary>
        public readonly Dictionary<int, HashSet<string>> Likes = new();
        public int NextUserId = 100;
        public int NextMessageId;

        public Store(string path)
        {
            _root = JsonNode.Parse(System.IO.File.ReadAllText(path)).AsObject();
            // Whole quarter hours, so kick-off times stay round.
            var shift = TimeSpan.FromMinutes(15 * Math.Floor((DateTime.UtcNow - D(_root, "now")).TotalMinutes / 15));
            foreach (var list in _root.Where(p => p.Value is JsonArray).Select(p => p.Key).ToList())
                foreach (var o in L(list))
                    foreach (var key in new[] { "Date", "EndDate", "MinuteLastUpdated" })
                        if (o[key] != null)
                            o[key] = Iso(D(o, key) + shift);
            var app = Obj("app");
            foreach (var s in L("seasons"))
                s["CompetitionName"] = S(L("competitions").First(c => I(c, "Id") == I(s, "CompetitionId")), "Name");
            foreach (var m in L("matches"))
            {
                foreach (var n in new[] { "1", "2" })
                {
                    var t = Team(I(m, "Team" + n + "Id"));
                    m["Team" + n + "Alias"] = S(t, "Alias");
                    m["Team" + n + "Name"] = S(t, "Name");
                    m["Logo" + n] = S(t, "Logo");
                }
                var season = L("seasons").First(s => I(s, "SeasonId") == I(m, "SeasonId"));
                m["CompetitionName"] = S(season, "CompetitionName");
                m["RoundName"] = S(L("rounds").FirstOrDefault(r => I(r, "SeasonId") == I(m, "SeasonId") && I(r, "RoundId") == I(m, "RoundId") && I(r, "Gameweek") == I(m, "Gameweek")), "Name");
                m["ApplicationTeamId"] = I(app, "RelatedTeamId");
                m["LocalDate"] = S(m, "Date");
            }
            foreach (var o in L("standings"))
            {
                var t = Team(I(o, "TeamId"));
                o["TeamAlias"] = S(t, "Alias");
                o["TeamName"] = S(t, "Name");
                o["Logo"] = S(t, "Logo");
                o["ApplicationTeamId"] = I(app, "RelatedTeamId");
            }
            foreach (var o in L("playerstats"))
            {
                var t = Team(I(o, "TeamId"));
                o["TeamName"] = S(t, "Name");
                o["TeamLogo"] = S(t, "Logo");
            }
            foreach (var o in L("events").Concat(L("lineups")).Concat(L("bench")))
            {
                var m = L("matches").First(x => I(x, "Id") == I(o, "MatchId"));
                o["IsHomeTeam"] = I(o, "TeamId") != 0 && I(o, "TeamId") == I(m, "Team1Id");
                o["IsAwayTeam"] = I(o, "TeamId") != 0 && I(o, "TeamId") == I(m, "Team2Id");
            }
            foreach (var o in L("broadcasts"))
            {
                var t = Team(I(o, "TeamId"));
                o["TeamAlias"] = S(t, "Alias");
                o["TeamName"] = S(t, "Name");
            }
            foreach (var c in L("chat"))
                Chat.Fill(this, c);
            NextMessageId = L("chat").Max(c => I(c, "Id"));
        }

        public IEnumerable<JsonObject> L(string list) => _root[list].AsArray().Select(n => n.AsObject());

        public JsonObject Obj(string key) => _root[key].AsObject();

        public string Text(string key) => (string)_root[key];

        public JsonObject Team(int id) => L("teams").FirstOrDefault(t => I(t, "Id") == id);

        public JsonObject User(int id) => L("users").FirstOrDefault(u => I(u, "Id") == id);

        public void Add(string list, JsonObject item) => _root[list].AsArray().Add(item);

        public static int I(JsonNode o, string key) => o?[key] == null ? 0 : o[key].GetValue<int>();

        public static bool B(JsonNode o, string key) => o?[key] != null && o[key].GetValue<bool>();

        public static string S(JsonNode o, string key) => o?[key] == null ? null : (string)o[key];

        public static DateTime D(JsonNode o, string key) => DateTime.Parse(S(o, key), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);

        public static string Iso(DateTime d) => d.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);

        /// <summary>A changed row gets a new HistoryCounter, so the apps' cache sync replaces it.</summary>
        public static void Touch(JsonObject o) => o["HistoryCounter"] = S(o, "HistoryCounter").Split('.')[0] + "." + Guid.NewGuid().ToString("N").Substring(0, 6);

        static readonly JsonSerializerOptions Plain = new() { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>A node, a list of nodes or a plain value as the JSON text the app's Newtonsoft reads.</summary>
        public static string Json(object value) => value switch
        {
            null => "null",
            JsonNode node => node.ToJsonString(Plain),
            IEnumerable<JsonObject> list => "[" + string.Join(",", list.Select(n => n.ToJsonString(Plain))) + "]",
            _ => JsonSerializer.Serialize(value, Plain),
        };
    }
}
