/*
 * Bundles an Advert with its AdvertType and a native ad object held untyped as object.
 */
namespace GalneVel.Shared
{
    public class AdvertContainer
    {
        public Advert Advert { get; set; }
        public AdvertType AdvertType { get; set; }

        public object MPNativeAdObject { get; set; }

        public AdvertContainer()
        {
        }
    }
}
