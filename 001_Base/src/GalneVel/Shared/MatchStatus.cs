namespace GalneVel.Shared
{
	/// <summary>
	/// Int constants: callers compare them with the int Match.Status. The screens test 1 as a
	/// running match, 2 as one still to come and 5 as a finished one.
	/// </summary>
	public static class MatchStatus
	{
		public const int Live = 1;
		public const int InProgress = 1;
		public const int Fixture = 2;
		public const int NotStarted = 2;
		public const int Prepared = 2;
		public const int Suspended = 3;
		public const int Cancelled = 4;
		public const int Played = 5;
		public const int MidTimeEx = 5;
		public const int Postponed = 6;
	}
}
