namespace GalneVel.Shared
{
	/// <summary>
	/// App is 40: the share dialog falls back to the raw value 40.
	/// </summary>
	public enum ShareType
	{
		News = 10,
		Prediction = 20,
		MatchGoal = 30,
		App = 40
	}
}
