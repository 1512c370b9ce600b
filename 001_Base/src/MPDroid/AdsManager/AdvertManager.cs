using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Base.Droid;
using GalneVel.Shared;

namespace MPDroid.AdsManager
{
    /// <summary>
    /// Hands the advert views a loaded advert. Set up on the splash screen when adverts are on;
    /// the native ads themselves come from MoPubManager's cache.
    /// </summary>
    public class AdvertManager
    {
        public static AdvertManager Instance { get; private set; }

        public MoPubManager MoPubManager { get; private set; }

        private AdvertManager()
        {
            MoPubManager = new MoPubManager();
        }

        public static void Initialize()
        {
            if (Instance == null)
            {
                Instance = new AdvertManager();
            }
        }

        /// <summary>
        /// The first stored advert of the given types whose native ad has loaded, or null when
        /// there is none (the view then collapses).
        /// </summary>
        public async Task<AdvertContainer> GetAdvertContainer(List<AdvertType> advertTypes)
        {
            var repository = await AdvertRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
            var advert = (await repository.GetByTypeAsync(advertTypes)).FirstOrDefault();
            if (advert == null)
            {
                return null;
            }

            var advertType = (AdvertType)advert.Type;
            var nativeAd = MoPubManager.GetNativeAdvert(advertType);
            if (nativeAd == null)
            {
                return null;
            }

            return new AdvertContainer
            {
                Advert = advert,
                AdvertType = advertType,
                MPNativeAdObject = nativeAd
            };
        }
    }
}
