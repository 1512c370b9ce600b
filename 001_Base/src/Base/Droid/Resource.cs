namespace Base.Droid
{
	/// <summary>
	/// The app's resource ids under the name the shared code uses.
	/// </summary>
	public class Resource : global::Droid.PrivaRel.Free.Resource
	{
	}
}
