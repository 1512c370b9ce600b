/*
 * Two outcomes: Success is 0 and therefore the default, Error is 1.
 */
namespace GalneVel.Shared
{
	public enum ResponseStatus
	{
		Success,
		Error
	}
}
