/*
 * Plain data holders for a chat message and the optional structured system data attached to it;
 * the only behaviour is the message's ToString override.
 */
using System;

namespace GalneVel.Shared
{
    public class ChatMessage
    {
        public int Id { get; set; }

        public int Type { get; set; }

        public DateTime Date { get; set; }

        public DateTime LocalDate { get; set; }

        public string UniqueKey { get; set; }

        public int UserId { get; set; }

        public string UserName { get; set; }

        public string UserLogoUrl { get; set; }

        public string Text { get; set; }

        public string ReplyTo { get; set; }

        public int ReplyToMessageId { get; set; }

        public string ReplyToMessageText { get; set; }

        public int LikeCount { get; set; }

        public ChatSystemData Data { get; set; }

        public override string ToString()
        {
            // Only the Id is printed, so two messages with the same Id show identically whatever
            // their text or sender.
            return Id.ToString();
        }
    }

    public class ChatSystemData
    {
        public int ChatSystemDataType { get; set; }

        // Minute.
        public int Minute { get; set; }

        // Extra minute (45+2).
        public int MinuteExtra { get; set; }

        // Score "1:0".
        public string Score { get; set; }

        // Player.
        public string PlayerName { get; set; }

        // Second player.
        public string SecondPlayerName { get; set; }

        // Team.
        public string TeamName { get; set; }       
    }
}
