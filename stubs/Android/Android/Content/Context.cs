// Stand-in for Android's Context: resources, storage under ANDROID_DATA, services and starting activities.
using System;
using System.IO;
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Content
{
	public abstract class Context : Java.Lang.Object
	{
		public const string LayoutInflaterService = "layout_inflater";
		public const string NotificationService = "notification";
		public const string InputMethodService = "input_method";

		// The app's private folder: ANDROID_DATA, else a folder in the temp directory.
		internal static string DataDir
		{
			get
			{
				var dir = Environment.GetEnvironmentVariable("ANDROID_DATA");
				return string.IsNullOrEmpty(dir) ? Path.Combine(Path.GetTempPath(), "android_data") : dir;
			}
		}

		public virtual Resources Resources => Resources.App;

		public virtual string PackageName => PackageManager.AppPackageName;

		public virtual PackageManager PackageManager => PackageManager.Instance;

		public virtual ContentResolver ContentResolver => ContentResolver.Instance;

		public virtual Context ApplicationContext => Android.App.Application.Context;

		public virtual Java.IO.File FilesDir => Dir("files");

		public virtual Java.IO.File CacheDir => Dir("cache");

		public virtual Java.IO.File GetDatabasePath(string name) => new Java.IO.File(Dir("databases"), name);

		internal static Java.IO.File Dir(string name)
		{
			var dir = new Java.IO.File(Path.Combine(DataDir, name));
			dir.Mkdirs();
			return dir;
		}

		public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferencesFile.Open(name);

		public string GetString(int resId) => Resources.GetString(resId);

		/// <summary>
		/// Android knows many more service names; this stub returns null for any but these three.
		/// </summary>
		public virtual Java.Lang.Object GetSystemService(string name) => Android.App.AndroidHost.SystemService(this, name);

		/// <summary>
		/// Android can throw ActivityNotFoundException here; this stub instead logs any intent
		/// without a component as opened outside.
		/// </summary>
		public virtual void StartActivity(Intent intent) => Android.App.AndroidHost.StartActivity(this, intent, -1);
	}
}
