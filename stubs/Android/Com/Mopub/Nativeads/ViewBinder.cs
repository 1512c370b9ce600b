// Stand-in for MoPub's view binder: maps the ad's parts to the layout's view ids.
namespace Com.Mopub.Nativeads
{
	public class ViewBinder : Java.Lang.Object
	{
		ViewBinder()
		{
		}

		public class Builder : Java.Lang.Object
		{
			public Builder(int layoutId)
			{
			}

			public Builder MainImageId(int mainImageId) => this;
			public Builder IconImageId(int iconImageId) => this;
			public Builder TitleId(int titleId) => this;
			public Builder TextId(int textId) => this;
			public Builder CallToActionId(int callToActionId) => this;
			public Builder PrivacyInformationIconImageId(int privacyInformationIconImageId) => this;
			public ViewBinder Build() => new ViewBinder();
		}
	}
}
