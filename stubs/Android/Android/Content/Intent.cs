// Stand-in for Android's Intent: action, data, target activity type and extras.
using System;
using Android.OS;

namespace Android.Content
{
	public class Intent : Java.Lang.Object
	{
		public const string ActionMain = "android.intent.action.MAIN";
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionSend = "android.intent.action.SEND";
		public const string ActionChooser = "android.intent.action.CHOOSER";
		public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";
		public const string CategoryDefault = "android.intent.category.DEFAULT";
		public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
		public const string CategoryLauncher = "android.intent.category.LAUNCHER";
		public const string CategoryHome = "android.intent.category.HOME";
		public const string ExtraText = "android.intent.extra.TEXT";
		public const string ExtraSubject = "android.intent.extra.SUBJECT";
		public const string ExtraEmail = "android.intent.extra.EMAIL";
		public const string ExtraStream = "android.intent.extra.STREAM";
		public const string ExtraTitle = "android.intent.extra.TITLE";

		Bundle _extras;

		public Intent() { }

		public Intent(string action) { Action = action; }

		public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }

		public Intent(Context packageContext, Type type) { Component = type; }

		public string Action { get; private set; }

		public Android.Net.Uri Data { get; private set; }

		public string Type { get; private set; }

		public ActivityFlags Flags { get; private set; }

		public System.Collections.Generic.List<string> Categories { get; } = new System.Collections.Generic.List<string>();

		// The activity class this intent starts (null for intents handled outside the app).
		public Type Component { get; internal set; }

		// Chooser target (Intent.CreateChooser).
		internal Intent Target;

		public Bundle Extras => _extras == null ? null : new Bundle(_extras);

		Bundle Put() => _extras ??= new Bundle();

		public Intent PutExtra(string name, int value) { Put().PutInt(name, value); return this; }
		public Intent PutExtra(string name, long value) { Put().PutLong(name, value); return this; }
		public Intent PutExtra(string name, bool value) { Put().PutBoolean(name, value); return this; }
		public Intent PutExtra(string name, string value) { Put().PutString(name, value); return this; }
		public Intent PutExtra(string name, string[] value) { Put().PutStringArray(name, value); return this; }
		public Intent PutExtra(string name, Java.Lang.Object value) { Put().Values[name] = value; return this; }

		public Intent PutExtras(Bundle extras) { Put().PutAll(extras); return this; }

		public int GetIntExtra(string name, int defaultValue) => _extras == null ? defaultValue : _extras.GetInt(name, defaultValue);

		public string GetStringExtra(string name) => _extras?.GetString(name);

		/// <summary>
		/// Android keeps categories as a set, but this list keeps duplicates.
		/// </summary>
		public Intent AddCategory(string category) { Categories.Add(category); return this; }

		public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }

		public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }

		public Intent SetAction(string action) { Action = action; return this; }

		/// <summary>
		/// Android's SetType also clears Data; this stub leaves Data as it was.
		/// </summary>
		public Intent SetType(string type) { Type = type; return this; }

		public string Package { get; private set; }

		public Intent SetPackage(string packageName) { Package = packageName; return this; }

		public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }

		public static Intent CreateChooser(Intent target, string title)
		{
			// Android stores the target as the EXTRA_INTENT extra; this stub keeps it in Target,
			// so Extras holds only the title.
			var chooser = new Intent(ActionChooser) { Target = target };
			chooser.PutExtra(ExtraTitle, title);
			return chooser;
		}

		// How the screen tells an intent the app does not handle itself.
		public override string ToString()
		{
			// Android prints its own "Intent { act=... }" form, but this stub builds a shorter
			// text: for example, CreateChooser(new Intent(ActionSend).PutExtra(ExtraText, "hi"),
			// "Share") gives "Share: SEND text=hi".
			var text = Action?.Replace("android.intent.action.", "");
			if (Categories.Contains(CategoryHome))
				text = "home screen";
			if (Target != null)
				text = GetStringExtra(ExtraTitle) + ": " + Target;
			if (Data != null)
				text += " " + Data;
			if (Type != null)
				text += " type=" + Type;
			if (Package != null)
				text += " package=" + Package;
			if (_extras != null && Target == null)
				foreach (var pair in _extras.Values)
					text += " " + pair.Key.Replace("android.intent.extra.", "") + "=" + (pair.Value is string[] a ? string.Join(",", a) : pair.Value);
			return text;
		}
	}

	[Flags]
	public enum ActivityFlags
	{
		GrantReadUriPermission = 0x1,
		NewTask = 0x10000000,
		ClearTask = 0x8000,
	}

	public class ActivityNotFoundException : Exception
	{
		public ActivityNotFoundException(string message) : base(message) { }
	}
}
