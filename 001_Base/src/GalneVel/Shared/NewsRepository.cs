/*
 * Keeps a local SQLite cache of news items and fills it from the web API. Instances come only from
 * the async Create factory, which opens the connection and makes sure the News table exists before
 * any query runs. The Get methods read from the cache and return items strictly older than a given
 * date, newest first, up to a count. The Download methods fetch JSON from the API and deserialize
 * it on a worker thread. They insert unknown items, replace changed ones and return the server's
 * list. Most failures are logged and become an empty list or null, but Create, UpdateItemInDb and
 * SendPollAnswerToServer let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace GalneVel.Shared {
    public class NewsRepository {
        /// <summary>
        /// Page size the Get methods use when takeCount is null, zero or negative. The Download
        /// methods leave out the count parameter instead.
        /// </summary>
        private const int DefaultNewsReturnCount = 50;

        /// <summary>
        /// Connection owned by this instance. Every cache read and write below goes through it.
        /// </summary>
        SQLite.SQLiteAsyncConnection _db;
        /// <summary>
        /// Supplies ApiUrl for every request and AppType, which decides how news is filtered
        /// locally and which parameters are sent.
        /// </summary>
        IApplicationOptions appOptions;
        /// <summary>
        /// Used here only to build a TeamRepository in GetForTeamAllAsync.
        /// </summary>
        IDevice device;
        private readonly IConstants constants;

        /// <summary>
        /// Для данного репозитория используем static фабрику а не конструктор, т.к. при создании неоходимо
        /// произвести инициализацию таблиц БД, что является асинхронной операцией.
        /// Конструктор же не может быть асинхронным)
        /// </summary>
        public async static Task<NewsRepository> Create(IApplicationOptions appOptions, IDevice device, IConstants constants) {
            // Dates are stored as ticks, so the Date comparisons and ordering in the queries below
            // work on plain numbers.
            var db = new SQLite.SQLiteAsyncConnection(constants.GetDbPath(), storeDateTimeAsTicks: true);

            // Creates the News table if it is missing. This finishes before the instance is handed
            // out, so no query can run against a missing table.
            await db.CreateTableAsync<News>();

            return new NewsRepository(appOptions, device, constants, db);
        }

        private NewsRepository(IApplicationOptions appOptions, IDevice device, IConstants constants, SQLite.SQLiteAsyncConnection db) {
            this.appOptions = appOptions;
            this.device = device;
            this.constants = constants;
            _db = db;
        }

        /// <summary>
        /// Получение списка новостей, не связанных с какой-либо командой, за указанный период
        /// </summary>
        public async Task<IList<News>> GetDateRangeAsync(DateTime startDate, int? takeCount = null) {
            try {
                // Only news strictly older than startDate is returned, newest first. Passing the
                // date of the oldest item already shown therefore fetches the next, older page.
                var end = startDate;
                // Example: null, 0 or -5 all become 50, while 20 stays 20.
                if (!takeCount.HasValue || takeCount.Value <= 0) {
                    takeCount = DefaultNewsReturnCount;
                }

                IList<News> news = null;

                // Если это СДЮШОР - то это и есть наша избранная команда
                if (this.appOptions.AppType == AppTypes.Club) {
                    // In club mode every cached item counts, so no team filter is applied.
                    news = await _db.Table<News>()
                        .Where(i => i.Date < end)
                        .OrderByDescending(i => i.Date)
                        .Take(takeCount.Value)
                        .ToListAsync();
                } else {
                    var value = Settings.FavouriteTeamsString;
                    // The filter starts from IsMain, and each favourite alias is combined with it
                    // through ExpressionUtility.Or. With the value "a,,b" the empty entry is
                    // dropped, giving IsMain, RelatedTeams containing "a", or RelatedTeams
                    // containing "b". With no favourites, only main news can match.
                    Expression<Func<News, bool>> condition = i => i.IsMain;
                    if (!string.IsNullOrWhiteSpace(value)) {
                        var aliasesArr = value.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (var alias in aliasesArr) {
                            condition = ExpressionUtility.Or(condition, i => i.RelatedTeams.Contains(alias));
                        }
                    }

                    // The team filter is applied before sorting and Take, so the limit counts only
                    // rows that already passed it.
                    news = await _db.Table<News>()
                        .Where(condition)
                        .Where(i => i.Date < end)
                        .OrderByDescending(i => i.Date)
                        .Take(takeCount.Value)
                        .ToListAsync();
                }

                return news;
            } catch (Exception e) {
                // Any failure in building or running the query is logged, and the caller gets an
                // empty list rather than null.
                ErrorLog.Log(e);
            }
            return new List<News>();
        }

        /// <summary>
        /// Получение всех новостей матча.
        /// </summary>
        public async Task<IList<News>> GetForMatchAllAsync(int matchId) {
            try {
                // No date bound and no limit: every cached item for the match, newest first.
                return await _db.Table<News>().Where(i => i.MatchId == matchId).OrderByDescending(i => i.Date).ToListAsync();
            } catch (Exception e) {
                ErrorLog.Log(e);
            }
            return new List<News>();
        }

        /// <summary>
        /// Получение новостей связанных с указанной командой за опереленный период
        /// </summary>
        public async Task<IList<News>> GetForTeamAllAsync(int teamId, DateTime startDate, int? takeCount = null) {
            try {
                if (!takeCount.HasValue || takeCount.Value <= 0) {
                    takeCount = DefaultNewsReturnCount;
                }

                // 1. Получаем информацию команда указанн
                var teamRepository = await TeamRepository.Create(appOptions, device, constants);
                var team = await teamRepository.GetAsync(teamId);

                IList<News> news = new List<News>();

                // Если инфомация была найдена, и её alias не пуст
                if (team != null && !string.IsNullOrWhiteSpace(team.Alias)) {
                    news = await _db.Table<News>()
                        .Where(i => i.RelatedTeams.Contains(team.Alias) && i.Date < startDate)
                        .OrderByDescending(i => i.Date)
                        .Take(takeCount.Value)
                        .ToListAsync();
                }

                return news;
            } catch (Exception e) {
                ErrorLog.Log(e);
            }
            return new List<News>();
        }

        /// <summary>
        /// Получение новостей, за указанный сезон
        /// </summary>
        public async Task<IList<News>> GetForSeasonAllAsync(int seasonId, DateTime startDate, int? takeCount = null) {
            try {
                if (!takeCount.HasValue || takeCount.Value <= 0) {
                    takeCount = DefaultNewsReturnCount;
                }

                // Same paging rule as GetDateRangeAsync, filtered by SeasonId instead of teams.
                return await _db.Table<News>()
                    .Where(i => i.SeasonId == seasonId && i.Date < startDate)
                    .OrderByDescending(i => i.Date)
                    .Take(takeCount.Value)
                    .ToListAsync();
            } catch (Exception e) {
                ErrorLog.Log(e);
            }
            return new List<News>();
        }

        public async Task<News> GetAsync(int id) {
            try {
                // Yields null when no row has this id, and also when the lookup throws.
                return await _db.FindAsync<News>(i => i.Id == id);
            } catch (Exception e) {
                ErrorLog.Log(e);
            }
            return null;
        }

        /// <summary>
        /// Writes the item over the row with the same primary key and returns the number of rows
        /// changed. Errors are not caught here.
        /// </summary>
        public async Task<int> UpdateItemInDb(News item) {
            return await _db.UpdateAsync(item);
        }

        /// <summary>
        /// Загрузка ВСЕХ новостей из сети и их сохранение БД.
        /// Может быть использовано при синхронизации данных всех новостей.
        /// </summary>
        public async Task<IList<News>> DownloadDateRangeAsync(DateTime startDate, int? takeCount = null) {
            try {
                // The client is disposed when the method exits, including when an exception is
                // thrown.
                using var webClient = new WebClient();

                // Example: with takeCount 20, AppType Competition and no favourites, the query
                // gains "&count=20&favTeams=none". Without a positive count, no count parameter is
                // sent.
                var url = $"{appOptions.ApiUrl}/news?end={DateUtility.PrepareApiRequestDateString(startDate)}&payload={constants.GetRequestPayload()}";

                if (takeCount != null && takeCount.Value > 0) {
                    url = $"{url}&count={takeCount.Value}";
                }

                if (appOptions.AppType == AppTypes.Competition || appOptions.AppType == AppTypes.Complex) {
                    var favouriteTeamsString = Settings.FavouriteTeamsString;
                    // "none" replaces an empty favourites string, so the parameter never goes out
                    // blank.
                    url = $"{url}&favTeams={(string.IsNullOrWhiteSpace(favouriteTeamsString) ? "none" : favouriteTeamsString)}";
                }

                var data = await webClient.DownloadStringTaskAsync(url);

                // Deserialization runs on the thread pool, keeping the calling thread free while
                // the JSON is parsed.
                var news = await Task.Run(() => JsonConvert.DeserializeObject<List<News>>(data));

                // A null or empty response touches no database rows and falls through to a fresh
                // empty list.
                if (news != null && news.Count > 0) {
                    // Сохранение в БД:
                    foreach (var newsItem in news) {
                        // Each item is looked up by id. Unknown ids are inserted, and a known id
                        // is replaced by delete then insert only when HistoryCounter or
                        // CommentsCount differ. Otherwise the cached row stays as it is.
                        var dbNewsItem = await _db.FindAsync<News>(i => i.Id == newsItem.Id);
                        if (dbNewsItem == null) {
                            await _db.InsertAsync(newsItem);
                        } else if (dbNewsItem.HistoryCounter != newsItem.HistoryCounter 
                            || dbNewsItem.CommentsCount != newsItem.CommentsCount) {
                            await _db.DeleteAsync(dbNewsItem);
                            await _db.InsertAsync(newsItem);
                        }
                    }

                    // The server's deserialized list is returned, not the rows read back from the
                    // cache.
                    return news;
                }
            } catch (Exception e) {
                ErrorLog.Log(e);
            }
            return new List<News>();
        }

        /// <summary>
        /// Загрузка новостей для указанной команды.
        /// </summary>
        public async Task<IList<News>> DownloadForTeamDateRangeAsync(int teamId, DateTime startDate, int? takeCount = null) {
            try {
                using var webClient = new WebClient();

                // Saved items keep the RelatedTeams the server sent. GetForTeamAllAsync later
                // selects them by alias, not by this teamId.
                var url = $"{appOptions.ApiUrl}/news?teamId={teamId}&end={DateUtility.PrepareApiRequestDateString(startDate)}&payload={constants.GetRequestPayload()}";

                if (takeCount != null && takeCount.Value > 0) {
                    url = $"{url}&count={takeCount.Value}";
                }

                var data = await webClient.DownloadStringTaskAsync(url);

                var news = await Task.Run(() => JsonConvert.DeserializeObject<List<News>>(data));

                // Unlike DownloadDateRangeAsync, an empty server list is returned as is. Only
                // HistoryCounter decides whether a cached item is replaced.
                if (news != null) {
                    // Сохранение в БД:
                    foreach (var newsItem in news) {
                        var dbNewsItem = await _db.FindAsync<News>(i => i.Id == newsItem.Id);
                        if (dbNewsItem == null) {
                            await _db.InsertAsync(newsItem);
                        } else if (dbNewsItem.HistoryCounter != newsItem.HistoryCounter) {
                            await _db.DeleteAsync(dbNewsItem);
                            await _db.InsertAsync(newsItem);
                        }
                    }

                    return news;
                }
            } catch (Exception e) {
                ErrorLog.Log(e);
            }

            return new List<News>();
        }

        /// <summary>
        /// Загрузка новостей для указанного сезона.
        /// </summary>
        public async Task<IList<News>> DownloadForSeasonDateRangeAsync(int seasonId, DateTime startDate, int? takeCount = null) {
            try {
                using var webClient = new WebClient();

                // Same flow as the team download, keyed by seasonId. GetForSeasonAllAsync later
                // reads these rows by SeasonId.
                var url = $"{appOptions.ApiUrl}/news?seasonId={seasonId}&end={DateUtility.PrepareApiRequestDateString(startDate)}&payload={constants.GetRequestPayload()}";

                if (takeCount != null && takeCount.Value > 0) {
                    url = $"{url}&count={takeCount.Value}";
                }

                var data = await webClient.DownloadStringTaskAsync(url);

                var news = await Task.Run(() => JsonConvert.DeserializeObject<List<News>>(data));

                if (news != null) {
                    // Сохранение в БД:
                    foreach (var newsItem in news) {
                        var dbNewsItem = await _db.FindAsync<News>(i => i.Id == newsItem.Id);
                        if (dbNewsItem == null) {
                            await _db.InsertAsync(newsItem);
                        } else if (dbNewsItem.HistoryCounter != newsItem.HistoryCounter) {
                            await _db.DeleteAsync(dbNewsItem);
                            await _db.InsertAsync(newsItem);
                        }
                    }

                    return news;
                }
            } catch (Exception e) {
                ErrorLog.Log(e);
            }

            return new List<News>();
        }

        /// <summary>
        /// Отправка ответа на Poll на сервер.
        /// Результат - обновлённый счетчик ответов.
        /// </summary>
        public async Task<int> SendPollAnswerToServer(PollType pollType, int pollId, int answerId) {
            // There is no try block here, so network and JSON errors reach the caller.
            using var webClient = new WebClient();

            var url = $"{appOptions.ApiUrl}/poll?pollType={(int)pollType}&pollId={pollId}&answerId={answerId}&payload={constants.GetRequestPayload()}";

            var data = await webClient.DownloadStringTaskAsync(url);

            // The body is read as a single JSON integer, the updated answer count.
            return await Task.Run(() => JsonConvert.DeserializeObject<int>(data));
        }

        /// <summary>
        /// Загрузка ВСЕХ новостей из сети для указанного матча.
        /// </summary>
        public async Task<IList<News>> DownloadForMatchAllAsync(int matchId) {
            try {
                using var webClient = new WebClient();

                var url = $"{appOptions.ApiUrl}/news?matchId={matchId}&payload={constants.GetRequestPayload()}";

                var data = await webClient.DownloadStringTaskAsync(url);

                var news = await Task.Run(() => JsonConvert.DeserializeObject<List<News>>(data));

                if (news != null) {
                    // Snapshot of the rows currently cached for this match, taken before any
                    // deletes or inserts.
                    var existingNews = await _db.Table<News>().Where(i => i.MatchId == matchId).ToListAsync();

                    // Может быть такое, что какая-то новость поменяла свой matchId. Тогда её ИД пропадает из списка новостей для конкретного матча,
                    // но остаётся в таблице новостей для старого, по-сути, уже неверного matchId. Потому убираем такие записи
                    var newsIds = news.Select(i => i.Id).ToList();
                    // Example: the cache holds ids 1, 2 and 3 for the match, and the server
                    // returns 2, 3 and 4. Item 1 is deleted and 4 is inserted. Items 2 and 3 are
                    // replaced only if their HistoryCounter changed.
                    var differentNews = existingNews.Where(i => !newsIds.Contains(i.Id));

                    // differentNews is evaluated lazily over the in-memory snapshot, so deleting
                    // rows while iterating does not disturb the enumeration.
                    foreach (var differentNewsItem in differentNews) {
                        await _db.DeleteAsync(differentNewsItem);
                    }

                    // Сохранение в БД:
                    foreach (var newsItem in news) {
                        var dbNewsItem = await _db.FindAsync<News>(i => i.Id == newsItem.Id);
                        if (dbNewsItem == null) {
                            await _db.InsertAsync(newsItem);
                        } else if (dbNewsItem.HistoryCounter != newsItem.HistoryCounter) {
                            await _db.DeleteAsync(dbNewsItem);
                            await _db.InsertAsync(newsItem);
                        }
                    }

                    return news;
                }
            } catch (Exception e) {
                ErrorLog.Log(e);
            }

            return new List<News>();
        }

        /// <summary>
        /// Загрузка новости по ида с сервера
        /// </summary>
        public async Task<News> DownloadAsync(int newsId) {
            try {
                using var webClient = new WebClient();
                var url = $"{appOptions.ApiUrl}/news?id={newsId}&payload={constants.GetRequestPayload()}";
                var data = await webClient.DownloadStringTaskAsync(url);

                // The downloaded item is returned without being stored in the cache.
                return await Task.Run(() => JsonConvert.DeserializeObject<News>(data));
            } catch (Exception e) {
                ErrorLog.Log(e);
            }

            return null;
        }

        /// <summary>
        /// Загрузка Ids всех актуальных на данный момент новостей.
        /// Если такое ид есть в БД приложения, а сервер данную новость в свою ответную часть не включил - то такие
        /// новости удаляются. Это делается для того, чтобы работала удалённая функция ВСЕХ новостей.
        /// </summary>
        public async Task<IList<int>> DownloadActualIdsAndRemoveAsync() {
            try {
                using var webClient = new WebClient();

                var url = $"{appOptions.ApiUrl}/news?actualIds=true&payload={constants.GetRequestPayload()}";

                var data = await webClient.DownloadStringTaskAsync(url);

                // The response is read as a plain list of integer ids.
                var newsIds = await Task.Run(() => JsonConvert.DeserializeObject<List<int>>(data));

                // A null or empty id list deletes nothing and ends in an empty result.
                if (newsIds != null && newsIds.Count > 0) {
                    // Теперь удаляем все новости, которые остались в БД, но не были отданы с сервера,
                    // т.к. они оказались неактуальными
                    var existingNews = await _db.Table<News>().ToListAsync();
                    // Example: the cache holds 1 to 5 and the server returns [2, 4]. Rows 1, 3 and
                    // 5 are deleted, and [2, 4] is returned.
                    var newsToRemove = existingNews.Where(i => !newsIds.Contains(i.Id));
                    foreach (var newsItem in newsToRemove) {
                        await _db.DeleteAsync(newsItem);
                    }

                    return newsIds;
                }
            } catch (Exception e) {
                ErrorLog.Log(e);
            }

            return new List<int>();
        }
    }
}
