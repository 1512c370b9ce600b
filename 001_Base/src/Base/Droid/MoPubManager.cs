/*
 * Keeps small and big native ads loaded through the MoPub SDK ready for display, at most four of
 * each size. GetNativeAdvert starts a preload of the requested type and returns the newest ad
 * already cached, so it returns null until an earlier request has finished loading. PreloadAdverts
 * gets the ad unit entries from AdvertRepository and starts one native request per matching entry.
 * Each successful load reaches AddAdvertToCache through the listener's NativeAdLoaded event, and
 * both cache lists are shared across all calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Widget;
using Com.Mopub.Common;
using Com.Mopub.Nativeads;
using CrossCurrentActivity = Plugin.CurrentActivity.CrossCurrentActivity;
using Java.Lang;
using GalneVel.Shared;

namespace Base.Droid
{
    public class MoPubManager
    {
        /// <summary>
        /// Maximum number of ads kept per size; the oldest ad is dropped beyond this count.
        /// </summary>
        const int _cacheLimitCount = 4;
        List<NativeAd> _smallAdverts = new List<NativeAd>();
        List<NativeAd> _bigAdverts = new List<NativeAd>();

        /// <summary>
        /// The ad it returns stays in the cache, so repeated calls can hand out the same instance
        /// until a newer ad loads.
        /// </summary>
        public NativeAd GetNativeAdvert(AdvertType advertType)
        {
            var list = new List<AdvertType>();
            list.Add(advertType);
            this.PreloadAdverts(list).Forget();

            // Any type other than MoPubNativeBig reads the small list.
            return advertType == AdvertType.MoPubNativeBig ? _bigAdverts.LastOrDefault() : _smallAdverts.LastOrDefault();
        }

        public async Task PreloadAdverts(List<AdvertType> preloadTypes)
        {
            var repository = await AdvertRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
            var adverts = await repository.GetByTypeAsync(preloadTypes);

            foreach (var advert in adverts)
            {
                var type = (AdvertType)advert.Type;

                // The repository may return entries of other types, and this check skips them.
                if (!preloadTypes.Contains(type))
                {
                    continue;
                }

                switch (type)
                {
                    case AdvertType.MoPubNativeBig:
                    case AdvertType.MoPubNativeSmall:
                        // A new listener is made for each advert, and its handlers capture this
                        // advert's type and ad unit id.
                        var nativeListener = new MoPubNativeNetworkListener();
                        nativeListener.NativeAdLoaded += (sender, ad) =>
                        {
                            Log.WriteLine("Big MoPub native ad loaded successfully. Ad Unit ID: {0}", advert.MoPubAdUnitId);
                            this.AddAdvertToCache(type, ad);
                        };
                        // A failure is only logged, and nothing is added to the cache.
                        nativeListener.NativeAdFailed += (sender, errorCode) =>
                        {
                            Log.WriteLine("Big MoPub native ad load failed with error: {0}. Ad Unit ID: {1}", errorCode.Name(), advert.MoPubAdUnitId);
                        };
                        // Only the big layout binds a main image; both layouts bind the icon,
                        // title, text, button and privacy icon.
                        ViewBinder viewBinder;
                        if (type == AdvertType.MoPubNativeBig)
                        {
                            viewBinder = new ViewBinder.Builder(Resource.Layout.MoPubBigNativeAd)
                                .MainImageId(Resource.Id.native_ad_main_image)
                                .IconImageId(Resource.Id.native_ad_icon_image)
                                .TitleId(Resource.Id.native_ad_title)
                                .TextId(Resource.Id.native_ad_text)
                                .CallToActionId(Resource.Id.native_ad_button)
                                .PrivacyInformationIconImageId(Resource.Id.native_ad_privacy)
                                .Build();
                        }
                        else
                        {
                            viewBinder = new ViewBinder.Builder(Resource.Layout.MoPubSmallNativeAd)
                                .IconImageId(Resource.Id.native_ad_icon_image)
                                .TitleId(Resource.Id.native_ad_title)
                                .TextId(Resource.Id.native_ad_text)
                                .CallToActionId(Resource.Id.native_ad_button)
                                .PrivacyInformationIconImageId(Resource.Id.native_ad_privacy)
                                .Build();
                        }
                        // The request is tied to whichever activity is current at this moment.
                        var moPubNative = new MoPubNative(CrossCurrentActivity.Current.Activity, advert.MoPubAdUnitId, nativeListener);
                        var rendererStatic = new MoPubStaticNativeAdRenderer(viewBinder);
                        moPubNative.RegisterAdRenderer(rendererStatic);
                        // Returns before the ad loads; the result arrives later through the
                        // listener events.
                        moPubNative.MakeRequest();
                        break;
                }
            }
        }

        /// <summary>
        /// Appends the ad to the list for its size and drops the oldest entry when the count
        /// exceeds _cacheLimitCount. For example, adding a fifth ad to a list of four removes index
        /// 0 and leaves four. Null ads and other types are ignored.
        /// </summary>
        void AddAdvertToCache(AdvertType type, NativeAd nativeAdvert)
        {
            switch (type)
            {
                case AdvertType.MoPubNativeSmall:
                    if (nativeAdvert != null)
                    {
                        _smallAdverts.Add(nativeAdvert);
                        if (_smallAdverts.Count > _cacheLimitCount)
                        {
                            _smallAdverts.RemoveAt(0);
                        }
                    }
                    break;

                case AdvertType.MoPubNativeBig:
                    if (nativeAdvert != null)
                    {
                        _bigAdverts.Add(nativeAdvert);
                        if (_bigAdverts.Count > _cacheLimitCount)
                        {
                            _bigAdverts.RemoveAt(0);
                        }
                    }
                    break;
            }
        }
    }
}
