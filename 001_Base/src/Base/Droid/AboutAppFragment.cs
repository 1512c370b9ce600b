/*
 * Builds the about page's parameters for the web-view base: it creates the content page
 * repository, downloads all pages, then reads the page stored under the "about" alias and passes
 * its text as the page body. When no page has that alias, the body is an empty string rather than
 * an error, so the screen still opens with its title.
 */
using System.Threading.Tasks;
using GalneVel.Shared;

namespace Base.Droid
{
    /// <summary>
    /// "About the app" page from Settings: the content page of the app (ContentPageRepository),
    /// shown as local HTML.
    /// </summary>
    public class AboutAppFragment : BaseWebViewFragment
    {
        private const string ABOUT_PAGE_ALIAS = "about";

        public override bool IsNavigationRootFragment => false;

        protected override async Task<WebViewFragmentParams> InitAsync()
        {
            var title = Resources.GetString(Resource.String.about);
            var repository = await ContentPageRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
            await repository.DownloadAllAsync();
            var page = await repository.GetAsync(ABOUT_PAGE_ALIAS);
            return new WebViewFragmentParams(title, page?.Text ?? string.Empty, true);
        }

        public override string OnBecomeVisible()
        {
            return "settings/about";
        }

        public override string SetYandexMetricaAlias()
        {
            return "about";
        }
    }
}
