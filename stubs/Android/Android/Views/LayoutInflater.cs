// Stand-in for Android's LayoutInflater: builds views from the app's Resources/layout/<name>.xml.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Util;

namespace Android.Views
{
	public class LayoutInflater : Java.Lang.Object
	{
		internal const string AndroidNs = "http://schemas.android.com/apk/res/android";

		static readonly ConcurrentDictionary<string, Type> _types = new ConcurrentDictionary<string, Type>();

		sealed class ElementAttributes : Java.Lang.Object, IAttributeSet
		{
			readonly XElement _element;
			public ElementAttributes(XElement element) { _element = element; }
			public string GetAttributeValue(string namespaceURI, string name) => (string)_element.Attribute(XName.Get(name, namespaceURI ?? ""));
		}

		LayoutInflater(Context context) { Context = context; }

		public Context Context { get; }

		public static LayoutInflater From(Context context) => new LayoutInflater(context);

		public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

		public View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			var element = Load(resource);
			// A merge root is added straight into root whatever attachToRoot says, while Android
			// throws unless root is given and attachToRoot is true.
			if (element.Name.LocalName == "merge")
			{
				AddChildren(element, root);
				return root;
			}
			var view = CreateView(element, root);
			if (attachToRoot)
			{
				root.AddView(view);
				return root;
			}
			return view;
		}

		XElement Load(int resource) => Context.Resources.LoadXml(resource);

		View CreateView(XElement element, ViewGroup parent)
		{
			var attrs = new ElementAttributes(element);
			var view = (View)Activator.CreateInstance(TypeOf(element.Name.LocalName), Context, attrs);
			if (parent != null)
				view.LayoutParameters = parent.GenerateLayoutParams(attrs);
			if (view is ViewGroup group)
				AddChildren(element, group);
			view.FinishInflate();
			return view;
		}

		void AddChildren(XElement element, ViewGroup parent)
		{
			foreach (var child in element.Elements())
			{
				if (child.Name.LocalName != "include")
				{
					parent.AddView(CreateView(child, parent));
					continue;
				}
				var layout = (string)child.Attribute("layout");
				var included = Inflate(ResourceId(Context, layout), parent, false);
				if (included == parent)
					continue;
				// Only the include's id and visibility override the included view; Android also
				// applies the include's layout_ attributes, such as width and height, when
				// present.
				var attrs = new ElementAttributes(child);
				if (attrs.GetAttributeValue(AndroidNs, "id") != null)
					included.Id = ResourceId(Context, attrs.GetAttributeValue(AndroidNs, "id"));
				if (attrs.GetAttributeValue(AndroidNs, "visibility") != null)
					included.Visibility = VisibilityOf(attrs);
				parent.AddView(included);
			}
		}

		// "TextView" is a stand-in widget; a dotted name is a C# type with each package part capitalised.
		internal static Type TypeOf(string name) => _types.GetOrAdd(name, n =>
		{
			var fullNames = n.Contains('.')
				? new[] { string.Join(".", n.Split('.').Select(p => char.ToUpperInvariant(p[0]) + p.Substring(1))) }
				: new[] { "Android.Widget." + n, "Android.Views." + n, "Android.Webkit." + n };
			return AppDomain.CurrentDomain.GetAssemblies()
				.SelectMany(a => fullNames.Select(f => a.GetType(f)))
				.FirstOrDefault(t => t != null) ?? throw new TypeLoadException("Error inflating class " + n);
		});

		// "@+id/x", "@id/x", "@layout/x" to the designer id; null or "" to 0.
		internal static int ResourceId(Context context, string reference)
		{
			if (string.IsNullOrEmpty(reference))
				return 0;
			var parts = reference.TrimStart('@', '+').Split('/');
			return context.Resources.GetIdentifier(parts[1], parts[0], null);
		}

		internal static ViewStates VisibilityOf(IAttributeSet attrs) => attrs.GetAttributeValue(AndroidNs, "visibility") switch
		{
			"gone" => ViewStates.Gone,
			"invisible" => ViewStates.Invisible,
			_ => ViewStates.Visible
		};

		// "@string/x" resolved through the app's strings; plain text as it is.
		internal static string ResourceText(Context context, string value)
		{
			if (value == null || !value.StartsWith("@string/"))
				return value;
			return context.Resources.GetString(ResourceId(context, value));
		}
	}
}
