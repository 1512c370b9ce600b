/*
 * Row styles of a chat list; Unknown is 0, so an unset style reads as Unknown.
 */
namespace GalneVel.Shared
{
	public enum ChatCellStyle
	{
		Unknown,
		Default,
		Comment,
		CommentTop,
		CommentWithChildren,
		DateHeader,
		IncomingMessage,
		NewMessages,
		Notification,
		OutgoingMessage,
		Reply,
		ShowAllComments,
		Simple,
		TopCommentsFooter,
		TopCommentsHeader,
		WriteComment
	}
}
