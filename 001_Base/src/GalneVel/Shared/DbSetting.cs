using SQLite;

namespace GalneVel.Shared
{
	/// <summary>
	/// One stored key and value of DbSettingsRepository.
	/// </summary>
	public class DbSetting
	{
		[PrimaryKey]
		public string Key { get; set; }

		public string Value { get; set; }
	}
}
