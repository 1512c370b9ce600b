/*
 * Four named display kinds, numbered 0 to 3 in declaration order.
 */
namespace GalneVel.Shared
{
	public enum ChatDisplayType
	{
		Chat,
		Comments,
		Messages,
		Section
	}
}
