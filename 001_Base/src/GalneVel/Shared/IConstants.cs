/*
 * Supplies the database file path that DbSettingsRepository opens, and a request payload string.
 */
namespace GalneVel.Shared
{
	public interface IConstants
	{
		string GetDbPath();
		string GetRequestPayload();
	}
}
