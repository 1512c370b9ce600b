// Stand-in for Android's PackageManager: knows only the app itself.
using System.IO;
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

		// Only the app itself can be launched; other packages are not installed here.
		public Intent GetLaunchIntentForPackage(string packageName)
		{
			if (packageName != AppPackageName)
				return null;
			var launcher = Android.App.AndroidHost.LauncherActivity();
			return launcher == null ? null : new Intent(Intent.ActionMain) { Component = launcher }.AddCategory(Intent.CategoryLauncher);
		}
	}
}
