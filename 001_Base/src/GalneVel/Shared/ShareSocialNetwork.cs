/*
 * A single member, All, which equals 0 and is therefore the default.
 */
namespace GalneVel.Shared
{
	public enum ShareSocialNetwork
	{
		All
	}
}
