// Stand-in for the Support library's PreferenceFragmentCompat: reads the settings XML from Resources/xml into preferences; its view lists them for the launcher's screen.
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.Support.V7.Preferences
{
	public abstract class PreferenceFragmentCompat : Android.Support.V4.App.Fragment
	{
		public PreferenceScreen PreferenceScreen { get; private set; }

		public abstract void OnCreatePreferences(Bundle savedInstanceState, string rootKey);

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			OnCreatePreferences(savedInstanceState, null);
		}

		/// <summary>
		/// Android inflates a RecyclerView list here; this view only gives the rows as screen text.
		/// </summary>
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => new PreferenceListView(inflater.Context, this);

		public void AddPreferencesFromResource(int preferencesResId)
		{
			// Each call replaces the screen, whereas Android inflates the resource into the screen
			// already there.
			PreferenceScreen = (PreferenceScreen)Read(Context.Resources.LoadXml(preferencesResId));
		}

		public Preference FindPreference(string key) => PreferenceScreen?.FindPreference(key);

		Preference Read(XElement e)
		{
			// Any other element becomes a plain Preference, where Android's inflater builds the
			// class it names.
			var preference = e.Name.LocalName.Split('.').Last() switch
			{
				"PreferenceScreen" => new PreferenceScreen(Context, null),
				"PreferenceCategory" => new PreferenceCategory(Context, null),
				"SwitchPreferenceCompat" => new SwitchPreferenceCompat(Context, null),
				"ListPreference" => new ListPreference(Context, null),
				_ => new Preference(Context, null),
			};
			preference.Key = Text(e, "key");
			preference.Title = Text(e, "title");
			preference.Summary = Text(e, "summary");
			preference.Load(Text(e, "defaultValue"));
			foreach (var child in e.Elements())
				((PreferenceGroup)preference).AddPreference(Read(child));
			return preference;
		}

		// "@string/name" is looked up in the app's strings.
		string Text(XElement e, string attribute) => LayoutInflater.ResourceText(Context, (string)e.Attribute(XName.Get(attribute, LayoutInflater.AndroidNs)));

		// The preference list as the screen shows it.
		class PreferenceListView : FrameLayout
		{
			readonly PreferenceFragmentCompat _fragment;

			public PreferenceListView(Context context, PreferenceFragmentCompat fragment) : base(context) { _fragment = fragment; }

			internal override string ScreenText
			{
				get
				{
					var text = new StringBuilder();
					Append(text, _fragment.PreferenceScreen);
					return text.ToString().TrimEnd();
				}
			}

			static void Append(StringBuilder text, PreferenceGroup group)
			{
				for (var i = 0; i < (group?.PreferenceCount ?? 0); i++)
				{
					var p = group.GetPreference(i);
					if (!p.Visible)
						continue;
					text.Append(p.Key == null ? p.Title : "[" + p.Key + "] " + p.Title);
					if (p is SwitchPreferenceCompat s)
						text.Append(s.Checked ? " (on)" : " (off)");
					if (p.Summary != null)
						text.Append(": " + p.Summary);
					text.AppendLine();
					Append(text, p as PreferenceGroup);
				}
			}
		}
	}
}
