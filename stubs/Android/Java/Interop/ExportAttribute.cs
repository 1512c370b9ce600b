// Stand-in for Xamarin's Java.Interop.ExportAttribute (the app imports Java.Interop).
using System;

namespace Java.Interop
{
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ExportAttribute : Attribute
	{
		public ExportAttribute(string name) { Name = name; }

		public string Name { get; }
	}
}
