/*
 * Parses a packed photo string of the form "url#comment#source;url#comment#source" into Photo
 * objects. ParseOne simply takes the first entry of ParseList.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace GalneVel.Shared
{
	public class Photo
	{
		public string ImageUrl { get; set; }
		public string Comment { get; set; }
		public string Source { get; set; }

		public static Photo ParseOne(string input)
		{
			var result = ParseList(input);
			if (result.Count > 0)
			{
				return result[0];
			}
			// Null when the input is null or empty, or when no entry has a URL.
			return null;
		}


		public static List<Photo> ParseList(string input)
		{
			var result = new List<Photo>();

			if (!string.IsNullOrEmpty(input))
			{
				var photos = input.Split(';');
				foreach (string item in photos)
				{
					// Fields after the third '#' are ignored, and missing fields stay empty. For
					// example, "a.jpg#Nice;;b.jpg" yields two photos: one with comment "Nice", and
					// one with an empty comment and source.
					var content = item.Split('#');
					var url = string.Empty;
					var comment = string.Empty;
					var source = string.Empty;

					if (content.Any())
						url = content[0];
					if (content.Length > 1)
						comment = content[1];
					if (content.Length > 2)
						source = content[2];

					// Entries with an empty URL, such as those from a doubled or trailing ';', are
					// skipped.
					if (!string.IsNullOrEmpty(url))
						result.Add(new Photo() { ImageUrl = url, Comment = comment, Source = source });
				}
			}
			
			return result;
		}
	}
}
