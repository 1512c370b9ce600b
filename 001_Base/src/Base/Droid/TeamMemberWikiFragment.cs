/*
 * Shows a team member's Wikipedia page in a web view fragment that is not a navigation root.
 * NewInstance stores the member id and the page URL in the arguments bundle. OnCreate reads them
 * back into fields, and InitAsync hands the URL, titled "Wikipedia", to the base web view.
 */
using System.Threading.Tasks;
using Android.OS;
using GalneVel.Shared;

namespace Base.Droid
{
    public class TeamMemberWikiFragment : BaseWebViewFragment
	{
        private const string TEAM_MEMBER_ID_BUNDLE_KEY = "TeamMemberId";
        private const string TEAM_MEMBER_NAME_BUNDLE_KEY = "TeamMemberName";
        private const string TEAM_MEMBER_WIKI_URL_BUNDLE_KEY = "TeamMemberWikiUrl";

        private int _teamMemberId;
        private string _teamMemberWikiUrl;

        public override bool IsNavigationRootFragment
        {
            get
            {
                return false;
            }
        }

        public TeamMemberWikiFragment()
		{

		}

        public static TeamMemberWikiFragment NewInstance(int memberId, string memberName, string memberWikiUrl)
        {
            var fragment = new TeamMemberWikiFragment();
            Bundle args = new Bundle();
            args.PutInt(TEAM_MEMBER_ID_BUNDLE_KEY, memberId);
            args.PutString(TEAM_MEMBER_WIKI_URL_BUNDLE_KEY, memberWikiUrl);
            fragment.Arguments = args;
            return fragment;
        }

        protected override Task<WebViewFragmentParams> InitAsync()
        {
            return Task.FromResult(new WebViewFragmentParams("Wikipedia", _teamMemberWikiUrl));
            
        }

        public override string OnBecomeVisible()
		{
            // Builds the screen path from the id; for example, id 42 gives teammember/42/wiki.
            return $"teammember/{_teamMemberId}/wiki";
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			if (Arguments != null)
			{
				// Missing keys fall back to id 0 and an empty URL; with no Arguments at all, the
				// URL stays null.
				_teamMemberId = Arguments.GetInt(TEAM_MEMBER_ID_BUNDLE_KEY, 0);
				_teamMemberWikiUrl = Arguments.GetString(TEAM_MEMBER_WIKI_URL_BUNDLE_KEY, string.Empty);
			}
		}

		public override string SetYandexMetricaAlias()
		{
			return string.Empty;
		} 
	}
}
