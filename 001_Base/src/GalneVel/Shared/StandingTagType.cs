namespace GalneVel.Shared
{
	/// <summary>
	/// 0 is an untagged row.
	/// </summary>
	public enum StandingTagType
	{
		Blue = 1,
		Green = 2,
		Yellow = 3,
		Red = 4
	}
}
