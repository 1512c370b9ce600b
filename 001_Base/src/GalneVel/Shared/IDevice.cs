/*
 * An interface with no members, which ChatMessageRepository.Create accepts as a parameter.
 */
namespace GalneVel.Shared
{
	public interface IDevice
	{
	}
}
