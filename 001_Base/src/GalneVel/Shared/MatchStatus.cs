namespace GalneVel.Shared
{
	/// <summary>
	/// Int constants: callers compare them with the int Match.Status.
	/// </summary>
	public static class MatchStatus
	{
		public const int Fixture = 0;
		public const int Live = 1;
		public const int Played = 2;
		public const int Suspended = 3;
		public const int Cancelled = 4;
		public const int Postponed = 5;
		public const int NotStarted = 6;
		public const int InProgress = 7;
		public const int MidTimeEx = 8;
		public const int Prepared = 9;
	}
}
