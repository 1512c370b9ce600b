// Stand-in for Android's Resources: ids through the app's designer class, values from Resources/values*/*.xml beside the app.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Android.Content.Res
{
	/// <summary>
	/// Ids are found by reflection over the designer class, and values are read from plain XML
	/// folders chosen by language. Unlike Android, display metrics are fixed at density 3 whatever
	/// the device.
	/// </summary>
	public class Resources : Java.Lang.Object
	{
		const string DesignerClass = "Droid.PrivaRel.Free.Resource";

		static Dictionary<int, (string type, string name)> _names;
		static Dictionary<(string type, string name), int> _ids;
		static bool _mapped;

		readonly Dictionary<(string type, string name), string> _values = new Dictionary<(string, string), string>();
		string _language;

		public Resources()
		{
			Load(Java.Util.Locale.Default.Language);
		}

		// The app's one set of resources (Context.Resources).
		internal static Resources App { get; } = new Resources();

		/// <summary>
		/// Unlike Android, where system resources hold only the platform's, this gives the app's
		/// own resources.
		/// </summary>
		public static Resources System => App;

		// The fixed phone: 1080x1920 pixels at density 3 (480 dpi).
		public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics
		{
			Density = 3, ScaledDensity = 3, WidthPixels = 1080, HeightPixels = 1920, Xdpi = 480, Ydpi = 480, DensityDpi = 480,
		};

		public Configuration Configuration { get; private set; } = new Configuration { Locale = Java.Util.Locale.Default };

		// A new locale picks the values-<lang> folders from now on.
		public void UpdateConfiguration(Configuration config, Android.Util.DisplayMetrics metrics)
		{
			Configuration = config;
			if (config.Locale != null)
				SetLanguage(config.Locale.Language);
		}

		internal static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

		public string GetString(int id) => Value(id);

		public bool GetBoolean(int id) => bool.Parse(Value(id));

		public float GetDimension(int id) => Dimension(Value(id));

		// Colour as 0xAARRGGBB.
		internal int GetColorArgb(int id) => ParseColor(Value(id));

		// "#RGB", "#ARGB", "#RRGGBB", "#AARRGGBB" or "@color/x".
		internal int ParseColor(string value)
		{
			var hex = Resolve(value).TrimStart('#');
			if (hex.Length <= 4)
				hex = string.Concat(hex.Select(c => new string(c, 2)));
			return Android.Graphics.Color.ParseColor("#" + hex);
		}

		public XmlReader GetXml(int id)
		{
			var (type, name) = Name(id);
			var path = Path.Combine(Folder, type, name + ".xml");
			if (!File.Exists(path))
				throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
			return XmlReader.Create(path);
		}

		// The root element of a layout, menu or xml resource.
		internal XElement LoadXml(int id)
		{
			using (var reader = GetXml(id))
				return XDocument.Load(reader).Root;
		}

		// A blank drawable that knows its resource name (what the screen shows for an icon or image).
		internal Android.Graphics.Drawables.Drawable GetDrawable(int id) => new Android.Graphics.Drawables.ColorDrawable { Source = GetResourceEntryName(id) };

		public string GetResourceEntryName(int resid) => Name(resid).name;

		/// <summary>
		/// defPackage is ignored, and unlike Android a name of the form "package:type/entry" is not
		/// split up.
		/// </summary>
		public int GetIdentifier(string name, string defType, string defPackage)
		{
			Map();
			return _ids.TryGetValue((defType, name), out var id) ? id : 0;
		}

		internal void SetLanguage(string language)
		{
			if (language != _language)
				Load(language);
		}

		static (string type, string name) Name(int id)
		{
			Map();
			if (!_names.TryGetValue(id, out var n))
				throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
			return n;
		}

		string Value(int id)
		{
			var key = Name(id);
			lock (_values)
				if (_values.TryGetValue(key, out var v))
					return Resolve(v);
			throw new NotFoundException("Resource ID #0x" + id.ToString("x") + " (" + key.type + "/" + key.name + ")");
		}

		// "@color/x" and the like point at another value.
		string Resolve(string value)
		{
			for (var i = 0; i < 10 && value.StartsWith("@") && value.Contains('/'); i++)
			{
				var parts = value.TrimStart('@').Split('/');
				lock (_values)
					if (!_values.TryGetValue((parts[0], parts[1]), out value))
						throw new NotFoundException(string.Join("/", parts));
			}
			return value;
		}

		static float Dimension(string value)
		{
			var units = new[] { ("dip", 3f), ("dp", 3f), ("sp", 3f), ("px", 1f), ("pt", 480f / 72), ("in", 480f), ("mm", 480f / 25.4f) };
			foreach (var (unit, scale) in units)
				if (value.EndsWith(unit))
					return float.Parse(value.Substring(0, value.Length - unit.Length), CultureInfo.InvariantCulture) * scale;
			return float.Parse(value, CultureInfo.InvariantCulture);
		}

		static void Map()
		{
			if (_mapped)
				return;
			var names = new Dictionary<int, (string, string)>();
			var ids = new Dictionary<(string, string), int>();
			var designer = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(DesignerClass)).FirstOrDefault(t => t != null);
			foreach (var kind in designer?.GetNestedTypes() ?? Type.EmptyTypes)
			{
				var type = kind.Name switch { "Dimension" => "dimen", "Boolean" => "bool", _ => kind.Name.ToLowerInvariant() };
				foreach (var field in kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
				{
					var id = (int)field.GetValue(null);
					names.TryAdd(id, (type, field.Name));
					ids[(type, field.Name)] = id;
				}
			}
			_names = names;
			_ids = ids;
			// Looked for again until the app's assembly is loaded.
			_mapped = designer != null;
		}

		// values, then values-<lang>, values-<lang>-r<REGION>: later folders override, as Android's best match does.
		void Load(string language)
		{
			_language = language;
			var rtl = new[] { "ar", "fa", "he", "iw", "ur" }.Contains(language);
			var folders = Directory.Exists(Folder) ? Directory.GetDirectories(Folder, "values*") : new string[0];
			var chosen = folders
				.Select(f => (path: f, rank: Rank(Path.GetFileName(f).Split('-').Skip(1).ToArray(), language, rtl)))
				.Where(f => f.rank >= 0)
				.OrderBy(f => f.rank);
			lock (_values)
			{
				_values.Clear();
				foreach (var folder in chosen)
					foreach (var file in Directory.GetFiles(folder.path, "*.xml"))
						foreach (var e in XDocument.Load(file).Root.Elements())
						{
							var name = (string)e.Attribute("name");
							if (name == null)
								continue;
							var type = e.Name.LocalName == "item" ? (string)e.Attribute("type") : e.Name.LocalName;
							_values[(type, name)] = e.Name.LocalName == "string" ? Unescape(e) : e.Value.Trim();
						}
			}
		}

		// -1: the folder does not apply; otherwise its weight (higher wins).
		static int Rank(string[] qualifiers, string language, bool rtl)
		{
			var rank = 0;
			foreach (var q in qualifiers)
			{
				if (q == language)
					rank += 10;
				else if (q.Length == 3 && q[0] == 'r' && char.IsUpper(q[1]))
					rank += 1;
				else if (q == "ldrtl" && rtl)
					rank += 5;
				else if (q.Length > 1 && q[0] == 'v' && int.TryParse(q.Substring(1), out var api) && api <= 24)
					rank += 0;
				else
					return -1;
			}
			return rank;
		}

		// Android string rules: outer quotes kept literal spaces, backslash escapes.
		static string Unescape(XElement e)
		{
			var raw = string.Concat(e.Nodes().Select(n => n is XText t ? t.Value : ((XElement)n).Value));
			var sb = new StringBuilder();
			var quoted = false;
			for (var i = 0; i < raw.Length; i++)
			{
				var c = raw[i];
				if (c == '\\' && i + 1 < raw.Length)
				{
					var next = raw[++i];
					sb.Append(next == 'n' ? '\n' : next == 't' ? '\t' : next);
				}
				else if (c == '"')
					quoted = !quoted;
				else if (!quoted && char.IsWhiteSpace(c))
				{
					if (sb.Length == 0 || sb[sb.Length - 1] != ' ')
						sb.Append(' ');
				}
				else
					sb.Append(c);
			}
			return quoted ? sb.ToString() : sb.ToString().Trim();
		}

		public class Theme : Java.Lang.Object
		{
		}

		public class NotFoundException : Exception
		{
			public NotFoundException(string name) : base(name) { }
		}
	}
}
