using System.Collections.Generic;
using System.Threading.Tasks;
using Base.Droid;

namespace GalneVel.Shared
{
	/// <summary>
	/// Hands out loaded native adverts; Instance stays null until Initialize runs.
	/// </summary>
	public class AdvertManager
	{
		public static AdvertManager Instance { get; private set; }

		public static void Initialize()
		{
			if (Instance == null)
				Instance = new AdvertManager();
		}

		public MoPubManager MoPubManager { get; } = new MoPubManager();

		/// <summary>
		/// The first type with a loaded advert wins; null when none has loaded.
		/// </summary>
		public Task<AdvertContainer> GetAdvertContainer(List<AdvertType> advertTypes)
		{
			foreach (var type in advertTypes)
			{
				var advert = MoPubManager.GetNativeAdvert(type);
				if (advert != null)
					return Task.FromResult(new AdvertContainer { AdvertType = type, MPNativeAdObject = advert });
			}
			return Task.FromResult<AdvertContainer>(null);
		}
	}
}
