// Replacement of the club API: every route the app's repositories, Session, ShareRepository and MainActivity call, answered from data.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using static Server.Store;

namespace Server
{
    static class Api
    {
        // The app's PollType and ShareType numbers.
        const int PollFeed = 1, PollMatch = 2, PollPrediction = 3;
        const int ShareNews = 10, SharePrediction = 20, ShareGoal = 30;

        /// <summary>Maps a GET route whose answer is computed under the store's lock and sent as JSON.</summary>
        public static void Get(WebApplication app, Store d, string path, Func<HttpContext, object> answer) => app.MapGet(path, (HttpContext c) =>
        {
            string json;
            lock (d)
                json = Json(answer(c));
            return Results.Text(json, "application/json", Encoding.UTF8);
        });

        public static int R(HttpContext c, string key) => int.Parse((string)c.Request.RouteValues[key]);

        public static int Q(HttpContext c, string key) => int.TryParse(c.Request.Query[key], out var v) ? v : 0;

        public static string T(HttpContext c, string key) => c.Request.Query[key];

        public static object Response(bool success, string error = null, string token = null, int userId = 0) =>
            new { Status = success ? "Success" : "Error", ErrorCode = 0, ErrorMessage = error, Token = token, UserId = userId };

        public static void Map(WebApplication app, Store d)
        {
            void Get(string path, Func<HttpContext, object> answer) => Api.Get(app, d, path, answer);
            IEnumerable<JsonObject> Of(string list, string key, int value) => d.L(list).Where(o => I(o, key) == value);
            JsonObject One(string list, int id) => Of(list, "Id", id).FirstOrDefault();
            bool Plays(JsonObject m, int team) => I(m, "Team1Id") == team || I(m, "Team2Id") == team;
            // A team row as it is in one season: the cache keys teams by Id, so each season's copy has its own HistoryCounter.
            JsonObject InSeason(JsonObject t, int season)
            {
                var copy = t.DeepClone().AsObject();
                copy.Remove("Seasons");
                copy["SeasonId"] = season;
                copy["HistoryCounter"] = S(t, "HistoryCounter") + "-s" + season;
                return copy;
            }
            int FirstSeason(JsonObject t) => (int)t["Seasons"][0];

            Get("/app", c => S(d.Obj("app"), "Alias") == T(c, "alias") ? d.Obj("app") : null);
            Get("/advert", c => d.L("adverts"));
            Get("/competitions/top", c => d.L("competitions"));
            Get("/contentpage", c => d.L("contentpages"));
            Get("/homepage", c => d.L("homepage"));
            Get("/menu", c => d.L("menu"));
            Get("/promoapplication", c => d.L("promo"));
            Get("/teammember", c => d.L("teammembers"));
            Get("/teams/top", c => d.L("teams").Select(t => InSeason(t, FirstSeason(t))).ToList());
            foreach (var (route, list) in new[] { ("textbroadcast", "broadcasts"), ("events", "events"), ("lineups", "lineups"), ("bench", "bench"), ("statistics", "statistics") })
                Get("/match/{m:int}/" + route, c => Of(list, "MatchId", R(c, "m")));
            Get("/matches/{m:int}", c => One("matches", R(c, "m")));
            Get("/matches/hot", c =>
            {
                // The same pick as MatchRepository.GetHotMatchesAsync: latest finished first, then the upcoming ones, at most 7.
                int season = Q(c, "seasonId"), team = Q(c, "teamId");
                var cut = DateTime.UtcNow.AddHours(-3);
                var matches = d.L("matches").Where(m => (season <= 0 || I(m, "SeasonId") == season) && (team <= 0 || Plays(m, team))).ToList();
                var finished = matches.Where(m => D(m, "Date") < cut).OrderByDescending(m => D(m, "Date"));
                var current = matches.Where(m => D(m, "Date") >= cut).OrderBy(m => D(m, "Date"));
                var done = finished.Take(3).ToList();
                var next = current.Take(7 - done.Count).ToList();
                if (next.Count < 4)
                    done = finished.Take(7 - next.Count).ToList();
                return done.Concat(next).ToList();
            });
            Get("/season/{s:int}/allmatches", c => Of("matches", "SeasonId", R(c, "s")));
            Get("/season/{s:int}/round/{r:int}/gameweek/{g:int}/matches", c => Of("matches", "SeasonId", R(c, "s")).Where(m => I(m, "RoundId") == R(c, "r") && I(m, "Gameweek") == R(c, "g")));
            Get("/season/{s:int}/matches", c => Of("matches", "SeasonId", R(c, "s")).Where(m => Plays(m, c.Request.Query.ContainsKey("teamId") ? Q(c, "teamId") : I(m, "ApplicationTeamId"))));
            Get("/season/{s:int}/rounds", c => Of("rounds", "SeasonId", R(c, "s")));
            Get("/season/{s:int}/periodtypes", c => Of("periodtypes", "SeasonId", R(c, "s")));
            Get("/season/{s:int}/playerstats/type/{t:int}", c => Of("playerstats", "SeasonId", R(c, "s")).Where(o => I(o, "Type") == R(c, "t")));
            Get("/season/{s:int}/teamstats/type/{t:int}", c => Of("teamstats", "SeasonId", R(c, "s")).Where(o => I(o, "Type") == R(c, "t")));
            Get("/season/{s:int}/standings", c => Of("standings", "SeasonId", R(c, "s")));
            Get("/season/{s:int}/standings/team/{t:int}", c =>
            {
                var standings = Of("standings", "SeasonId", R(c, "s")).ToList();
                var own = standings.FirstOrDefault(o => I(o, "TeamId") == R(c, "t"));
                return standings.Where(o => own != null && I(o, "GroupId") == I(own, "GroupId"));
            });
            Get("/season/{s:int}/teams", c => d.L("teams").Where(t => t["Seasons"].AsArray().Any(s => (int)s == R(c, "s"))).Select(t => InSeason(t, R(c, "s"))).OrderBy(t => S(t, "Name")).ToList());
            Get("/season/{s:int}/team/{t:int}/squad", c => Of("squad", "SeasonId", R(c, "s")).Where(o => I(o, "TeamId") == R(c, "t")));
            Get("/competition/{c:int}/seasons", c => Of("seasons", "CompetitionId", R(c, "c")));
            Get("/seasons/{s:int}", c => Of("seasons", "SeasonId", R(c, "s")).FirstOrDefault());

            Get("/news", c =>
            {
                var news = d.L("news");
                if (c.Request.Query.ContainsKey("id"))
                    return WithComments(d, One("news", Q(c, "id")));
                if (T(c, "actualIds") == "true")
                    return news.Select(n => I(n, "Id")).ToList();
                news = news.OrderByDescending(n => D(n, "Date"));
                if (c.Request.Query.ContainsKey("matchId"))
                    news = news.Where(n => I(n, "MatchId") == Q(c, "matchId"));
                if (c.Request.Query.ContainsKey("teamId"))
                {
                    var alias = S(d.Team(Q(c, "teamId")), "Alias") ?? "-";
                    news = news.Where(n => (S(n, "RelatedTeams") ?? "").Contains(alias));
                }
                if (c.Request.Query.ContainsKey("seasonId"))
                    news = news.Where(n => I(n, "SeasonId") == Q(c, "seasonId"));
                if (c.Request.Query.ContainsKey("favTeams"))
                {
                    // Competition and Complex apps: main news plus those of the favourite teams ("none" names no team).
                    var favourites = T(c, "favTeams").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
                    news = news.Where(n => B(n, "IsMain") || favourites.Any(a => (S(n, "RelatedTeams") ?? "").Contains(a)));
                }
                if (c.Request.Query.ContainsKey("end"))
                {
                    var end = DateTime.ParseExact(T(c, "end"), "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
                    news = news.Where(n => D(n, "Date") < end).Take(Q(c, "count") > 0 ? Q(c, "count") : 50);
                }
                return news.Select(n => WithComments(d, n)).ToList();
            });

            Get("/poll", c =>
            {
                var (list, key) = Q(c, "pollType") switch
                {
                    PollFeed => ("news", "Poll"),
                    PollMatch => ("broadcasts", "Poll"),
                    PollPrediction => ("matches", "ResultPredictionPoll"),
                    _ => throw new ArgumentException("pollType"),
                };
                var item = One(list, Q(c, "pollId"));
                var poll = JsonNode.Parse(S(item, key));
                // answerId is the 1-based position of the answer, as the app counts it.
                var answer = poll["Answers"][Q(c, "answerId") - 1];
                answer["Count"] = I(answer, "Count") + 1;
                item[key] = Json(poll);
                Touch(item);
                return I(answer, "Count");
            });

            Get("/team", c =>
            {
                var team = d.Team(Q(c, "teamId"));
                team["LikesCount"] = Math.Max(0, I(team, "LikesCount") + (T(c, "incrementlikes") == "True" ? 1 : -1));
                Touch(team);
                return InSeason(team, FirstSeason(team));
            });

            Get("/share", c =>
            {
                var app = d.Obj("app");
                var text = $"{S(app, "Name")}: news, matches and chat of {S(d.Team(I(app, "RelatedTeamId")), "Name")}";
                var url = d.Text("storeUrl");
                switch (Q(c, "shareType"))
                {
                    case ShareNews:
                        var news = One("news", Q(c, "itemId"));
                        text = S(news, "Title");
                        url = S(news, "Url") ?? url;
                        break;
                    case SharePrediction:
                        var match = One("matches", Q(c, "itemId"));
                        var answer = JsonNode.Parse(S(match, "ResultPredictionPoll"))["Answers"][Q(c, "answerId") - 1];
                        text = $"My prediction for {S(match, "Team1Name")} - {S(match, "Team2Name")}: {S(answer, "Title")}";
                        break;
                    case ShareGoal:
                        var goal = One("broadcasts", Q(c, "itemId"));
                        text = $"Goal! {S(goal, "PlayerName")} ({S(goal, "TeamName")}), {I(goal, "Minute")}'";
                        break;
                }
                return new { Text = text, Url = url, ImageData = d.Text("shareImage") };
            });

            Get("/user/session", c =>
            {
                if (string.IsNullOrEmpty(T(c, "token")) || Q(c, "provider") == 0)
                    return Response(false, "No account");
                // One user per provider account; each sign-in opens a new session.
                var account = Q(c, "provider") + ":" + T(c, "token");
                var user = d.L("users").FirstOrDefault(u => S(u, "Account") == account);
                if (user == null)
                {
                    user = new JsonObject { ["Id"] = d.NextUserId, ["Name"] = "Fan " + d.NextUserId++, ["Account"] = account };
                    d.Add("users", user);
                }
                var session = Guid.NewGuid().ToString("N");
                d.Sessions[session] = I(user, "Id");
                return Response(true, token: session, userId: I(user, "Id"));
            });
            Get("/user/logout", c => d.Sessions.Remove(T(c, "sessionId") ?? "") ? Response(true) : Response(false, "Unknown session"));
            Get("/settings", c =>
            {
                d.DeviceSettings[T(c, "payload") ?? ""] = T(c, "settings");
                return Response(true);
            });
        }

        static JsonObject WithComments(Store d, JsonObject news)
        {
            if (news != null)
                news["CommentsCount"] = Chat.Room(d, Chat.RoomNews, I(news, "Id")).Count();
            return news;
        }
    }
}
