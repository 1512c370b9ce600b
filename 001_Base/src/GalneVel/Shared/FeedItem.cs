/*
 * Maps a numeric news type from feed data to the cell style used to show a feed entry, and carries
 * the item shown in that cell. Each FeedItem pairs a style with an untyped payload and a date.
 */
using Newtonsoft.Json;
using System;

namespace GalneVel.Shared
{

    public class FeedItem
    {
        public FeedCellStyle CellStyle { get; set; }
        /// <summary>
        /// Held as object, so readers must cast it to whatever type matches CellStyle.
        /// </summary>
        public object Entity { get; set; }
        public DateTime Date { get; set; }

        /// <summary>
        /// Returns null for any type code not listed, so callers must handle an unknown code. For
        /// example, 210 gives News, while 60 gives null.
        /// </summary>
        public static FeedCellStyle? CalculateNewsCellStyle(int newsType)
        {
            switch (newsType)
            {
                // Two distinct codes, 10 and 210, share the News style.
                case 10:
                case 210:
                    return FeedCellStyle.News;

                case 20:
                    return FeedCellStyle.Photo;
                case 30:
                    return FeedCellStyle.Video;
                case 50:
                    return FeedCellStyle.Poll;
                case 40:
                    return FeedCellStyle.Briefly;
                case 110:
                    return FeedCellStyle.AutoPost;
                case 130:
                    return FeedCellStyle.AutoInstagram;
                case 120:
                    return FeedCellStyle.AutoTwitter;
                case 140:
                    return FeedCellStyle.AutoYoutube;
                default:
                    return null;
            }
        }
    }

}
