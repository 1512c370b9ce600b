namespace GalneVel.Shared
{
	/// <summary>
	/// Int constants: callers compare them with the int Match.Status, numbered as the server sends it.
	/// </summary>
	public static class MatchStatus
	{
		public const int Live = 1;
		public const int Fixture = 2;
		public const int Suspended = 3;
		public const int Cancelled = 4;
		public const int Played = 5;
		public const int Postponed = 6;
	}
}
