/*
 * Two device form factors: Phone is 0 and the default, Pad is 1.
 */
namespace GalneVel.Shared
{
	public enum DeviceTypes
	{
		Phone,
		Pad
	}
}
