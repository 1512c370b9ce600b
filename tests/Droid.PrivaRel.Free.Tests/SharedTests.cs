/*
 * Each test gets its own class instance, and with it a new ANDROID_DATA directory and a fresh
 * Device and C set up with five languages, so stored settings, polls and the chat database start
 * empty. Formatting tests switch Device.Instance.Language first. Stored values are checked by
 * writing them and reading them back; for chat state the reading goes through a second repository
 * over the same database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Base.Droid;
using GalneVel.Shared;
using Xunit;

namespace Droid.PrivaRel.Free.Tests
{
	// The rules GalneVel.Shared rests on that need no server: plural forms, date texts, stored settings, polls.
	public class SharedTests
	{
		public SharedTests()
		{
			// This is set before Device.Initialize runs. The first asserts of the settings, chat
			// and poll tests (false, 0, unanswered) rely on this directory holding nothing from
			// another test.
			Environment.SetEnvironmentVariable("ANDROID_DATA", AppRun.NewData());
			var options = new ApplicationOptions(new List<string> { "en", "ru", "de", "es", "pt" }, AppTypes.Club, true, 0,
				"", "1.0", "rma", "http://127.0.0.1:9", "", "", "", "Test", "Test");
			Device.Initialize(options);
			// C takes Device.Instance, so Device must be initialized first.
			C.Initialize(options, Device.Instance);
		}

		/// <summary>
		/// Russian picks form 1, 2 or 5 by the last digits: 21 ends in 1 and gives 1, 104 ends in 4
		/// and gives 2, while 11 and 12 give 5. English gives 1 for one, and 5 for 2 and 21 alike.
		/// </summary>
		[Theory]
		[InlineData("ru", 1, 1)]
		[InlineData("ru", 3, 2)]
		[InlineData("ru", 5, 5)]
		[InlineData("ru", 11, 5)]
		[InlineData("ru", 12, 5)]
		[InlineData("ru", 21, 1)]
		[InlineData("ru", 104, 2)]
		[InlineData("en", 1, 1)]
		[InlineData("en", 2, 5)]
		[InlineData("en", 21, 5)]
		public void PluralFormFollowsTheLanguage(string language, int count, int form)
		{
			// The form number is appended to the key, so Russian with 3 yields "day2".
			Assert.Equal("day" + form, DateUtility.GetCase(language, "day", count));
			Assert.Equal("day" + form, Localization.GetCase(language, "day", count));
		}

		[Theory]
		[InlineData("en", "March 5, 2024  18:30")]
		[InlineData("ru", "5 марта 2024, 18:30")]
		[InlineData("de", "5. {0} 2024, 18:30")]
		[InlineData("es", "5 de {0} 2024, 18:30")]
		[InlineData("pt", "{0} 5, 2024  18:30")]
		public void MatchDateFollowsTheLanguage(string language, string text)
		{
			// Format takes no language argument and follows Device.Instance.Language. The English
			// and Portuguese texts have two spaces before the time.
			Device.Instance.Language = language;
			// {0}: the month as the app's resources give it for that language.
			Assert.Equal(string.Format(text, Localization.Get("marchg")), new DateTime(2024, 3, 5, 18, 30, 0).Format(DateUtility.DateFormat.MatchDateTime));
		}

		/// <summary>
		/// Offsets are minutes before DateUtility.NSNow: 180 minutes reads as 3 hours, 1800 (30
		/// hours) as yesterday, and 4320 as 3 days, which German builds from the "ago" and "day5"
		/// resources.
		/// </summary>
		[Theory]
		[InlineData("en", -5, "Just now")]
		[InlineData("en", -25, "25 minutes ago")]
		[InlineData("ru", -21, "21 минуту назад")]
		[InlineData("ru", -180, "3 часа назад")]
		[InlineData("ru", -1800, "Вчера")]
		[InlineData("de", -4320, "{0} 3 {1}")]
		public void NewsDateTellsHowLongAgo(string language, int minutes, string text)
		{
			Device.Instance.Language = language;
			Assert.Equal(string.Format(text, Localization.Get("ago"), Localization.Get("day5")), DateUtility.NSNow.AddMinutes(minutes).Format(DateUtility.DateFormat.NewsDateTime));
		}

		[Fact]
		public void SettingsSurviveARoundTrip()
		{
			// The list is stored as a comma list with a trailing comma; reading it back yields
			// just the two ids.
			Settings.FavoriteTeams = new List<string> { "rma", "fcb" };
			Assert.Equal("rma,fcb,", Settings.FavouriteTeamsString);
			Assert.Equal(new[] { "rma", "fcb" }, Settings.FavoriteTeams);

			Assert.False(Settings.IsNotifyAboutCards);
			Settings.IsNotifyAboutCards = true;
			Assert.True(Settings.IsNotifyAboutCards);

			Device.Instance.ApiAccessTokenCreationDateTicks = 638000000000000000L;
			Assert.Equal(638000000000000000L, Device.Instance.ApiAccessTokenCreationDateTicks);
		}

		[Fact]
		public async Task ChatStateIsKeptInTheDatabase()
		{
			var repository = await DbSettingsRepository.Create(C.Instance);
			Assert.Equal(0, await repository.GetChatLastSeenMessageId(ChatRoomType.App, 1));
			await repository.SetChatLastSeenMessageId(ChatRoomType.App, 1, 42);
			await repository.SetChatMessageLike(42, true);
			await repository.SetChatMessageLike(43, false);

			// The new repository reads from the database, not from the first one's memory.
			repository = await DbSettingsRepository.Create(C.Instance);
			Assert.Equal(42, await repository.GetChatLastSeenMessageId(ChatRoomType.App, 1));
			// The value is kept per room type, so the News room with the same id still gives 0.
			Assert.Equal(0, await repository.GetChatLastSeenMessageId(ChatRoomType.News, 1));
			Assert.True(await repository.GetChatMessageLike(42));
			Assert.False(await repository.GetChatMessageLike(43));
		}

		[Fact]
		public void PollAnswersAndCountsAreKept()
		{
			// Answers are kept per poll type and id, so answering Feed 15 leaves Match 15
			// unanswered.
			Assert.False(PollViewModel.IsPollAnswered(PollType.Feed, 15));
			PollViewModel.SavePollAnswerIdToSettings(PollType.Feed, 15, 3);
			Assert.True(PollViewModel.IsPollAnswered(PollType.Feed, 15));
			Assert.Equal(3, PollViewModel.GetPollAnswerIdFromSettings(PollType.Feed, 15));
			Assert.False(PollViewModel.IsPollAnswered(PollType.Match, 15));

			// Raising the first count from 2 to 3 serializes back with the same property order. An
			// empty poll gives an empty Answers list, not null.
			var poll = PollViewModel.Get("{\"Answers\":[{\"Title\":\"Yes\",\"Count\":2},{\"Title\":\"No\",\"Count\":5}]}");
			poll.Answers[0].Count++;
			Assert.Equal("{\"Answers\":[{\"Title\":\"Yes\",\"Count\":3},{\"Title\":\"No\",\"Count\":5}]}", PollViewModel.Set(poll));
			Assert.Empty(PollViewModel.Get(PollViewModel.Set(new PollViewModel())).Answers);
		}
	}
}
