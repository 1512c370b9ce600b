/*
 * Has no members, so its values come only from casts or default.
 */
namespace GalneVel.Shared
{
	public enum ErrorCode
	{
	}
}
