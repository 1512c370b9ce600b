// Stand-in for Android's PackageManager: knows the app itself and the other apps the phone lists as installed.
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Android.Content.PM
{
	public class PackageManager : Java.Lang.Object
	{
		internal static PackageManager Instance { get; } = new PackageManager();

		// The package attribute of the app's AndroidManifest.xml (copied beside it), else the app's assembly name.
		static string _manifestPackage;

		internal static string AppPackageName
		{
			get
			{
				var manifest = Path.Combine(System.AppContext.BaseDirectory, "Properties", "AndroidManifest.xml");
				if (_manifestPackage == null && File.Exists(manifest))
					_manifestPackage = (string)XDocument.Load(manifest).Root.Attribute("package");
				return _manifestPackage ?? Android.App.AndroidHost.AppAssembly?.GetName().Name.ToLowerInvariant();
			}
		}

		// The app itself starts its launcher activity; another app listed in $ANDROID_DATA/system/packages.list (one package
		// name first on each line, as Android keeps it) opens outside the app; any other is not installed.
		public Intent GetLaunchIntentForPackage(string packageName)
		{
			var list = Path.Combine(Context.DataDir, "system", "packages.list");
			if (packageName != AppPackageName)
				return File.Exists(list) && File.ReadLines(list).Any(l => l.Split(' ')[0] == packageName)
					? new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher).SetPackage(packageName) : null;
			var launcher = Android.App.AndroidHost.LauncherActivity();
			return launcher == null ? null : new Intent(Intent.ActionMain) { Component = launcher }.AddCategory(Intent.CategoryLauncher);
		}
	}
}
