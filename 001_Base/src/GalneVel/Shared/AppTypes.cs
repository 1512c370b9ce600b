/*
 * Kinds of app passed to ApplicationOptions; values run from 0.
 */
namespace GalneVel.Shared
{
	public enum AppTypes
	{
		Club,
		Competition,
		Complex,
		TaldalinSport
	}
}
