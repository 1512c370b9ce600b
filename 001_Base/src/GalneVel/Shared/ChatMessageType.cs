namespace GalneVel.Shared
{
	/// <summary>
	/// Int constants: callers compare them with the int ChatMessage.Type.
	/// </summary>
	public static class ChatMessageType
	{
		public const int Default = 0;
		public const int Message = 1;
		public const int Notification = 2;
	}
}
