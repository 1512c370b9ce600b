// Stand-in for Google Analytics' hit builders: each builds the hit's parameter map.
using System.Collections.Generic;

namespace Android.Gms.Analytics.HitBuilders
{
	/// <summary>
	/// Each builder fills a map of hit parameters, starting with the hit type, and Build returns a
	/// copy of it.
	/// </summary>
	public abstract class HitBuilder : Java.Lang.Object
	{
		protected readonly Dictionary<string, string> Parameters = new Dictionary<string, string>();

		public IDictionary<string, string> Build()
		{
			return new Dictionary<string, string>(Parameters);
		}
	}

	public class ScreenViewBuilder : HitBuilder
	{
		public ScreenViewBuilder()
		{
			Parameters["&t"] = "screenview";
		}
	}

	public class EventBuilder : HitBuilder
	{
		public EventBuilder()
		{
			Parameters["&t"] = "event";
		}

		public EventBuilder SetCategory(string category) { Parameters["&ec"] = category; return this; }
		public EventBuilder SetAction(string action) { Parameters["&ea"] = action; return this; }
		public EventBuilder SetLabel(string label) { Parameters["&el"] = label; return this; }
	}

	public class ExceptionBuilder : HitBuilder
	{
		public ExceptionBuilder()
		{
			Parameters["&t"] = "exception";
		}

		public ExceptionBuilder SetDescription(string description) { Parameters["&exd"] = description; return this; }
		public ExceptionBuilder SetFatal(bool fatal) { Parameters["&exf"] = fatal ? "1" : "0"; return this; }
	}
}
