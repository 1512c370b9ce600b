// Stand-in for Plugin.Connectivity: the device is always connected.
namespace Plugin.Connectivity
{
	public static class CrossConnectivity
	{
		public static Connectivity Current { get; } = new Connectivity();
	}

	public class Connectivity
	{
		public bool IsConnected => true;
	}
}
