/*
 * Converts poll answers to and from the JSON stored with a poll. It also records, in the key-value
 * settings store, which answer the user chose, keyed per poll type and poll id.
 */
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GalneVel.Shared
{
	public class PollViewModel
	{
		[JsonProperty("Answers")]
		public List<PollAnswerViewModel> Answers { get; set; }

		public static PollViewModel Get(string pollJson)
		{
			var result = new PollViewModel();
			result.Answers = new List<PollAnswerViewModel>();
			// With no JSON, the default holding an empty Answers list is returned. Otherwise the
			// deserialized object replaces it entirely.
			if (!string.IsNullOrEmpty(pollJson))
			{
				result = JsonConvert.DeserializeObject<PollViewModel>(pollJson);
			}
			return result;
		}

		public static string Set(PollViewModel pollViewModel)
		{
			// A null model, or one without answers, serializes to an empty string, which Get turns
			// back into an empty Answers list.
			if (pollViewModel != null && pollViewModel.Answers != null && pollViewModel.Answers.Any())
			{
				return JsonConvert.SerializeObject(pollViewModel);
			}
			return string.Empty;
		}

        private static string GeneratePollKey(PollType type, int pollId)
        {
            // For example, a poll type whose enum value is 2 with id 15 gives "poll-2-15".
            return $"poll-{(int)type}-{pollId}";           
        }

        public static bool IsPollAnswered(PollType type, int pollId)
        {
            // Settings.GetIntValue returns 0 for an absent key, so any stored id above 0 counts as
            // answered.
            return GetPollAnswerIdFromSettings(type, pollId) > 0;
        }

        public static int GetPollAnswerIdFromSettings(PollType type, int pollId)
        {
            return Settings.GetIntValue(GeneratePollKey(type, pollId));
        }

        public static bool SavePollAnswerIdToSettings(PollType type, int pollId, int answerId)
        {
            return Settings.SetIntValue(GeneratePollKey(type, pollId), answerId);
        }
    }

	public class PollAnswerViewModel
	{
		[JsonProperty("Title")]
		public string Title { get; set; }

		[JsonProperty("Count")]
		public int Count { get; set; }
	}
}
