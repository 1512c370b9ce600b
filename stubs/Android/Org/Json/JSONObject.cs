// Stand-in for org.json.JSONObject over System.Text.Json.
using System.Text.Json;

namespace Org.Json
{
	public class JSONObject : Java.Lang.Object
	{
		readonly JsonElement _root;

		/// <summary>
		/// Bad JSON throws JsonException here, not JSONException as org.json does.
		/// </summary>
		public JSONObject(string json) { _root = JsonDocument.Parse(json).RootElement; }

		public string GetString(string name)
		{
			if (!_root.TryGetProperty(name, out var value))
				throw new JSONException("No value for " + name);
			return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
		}

		public override string ToString() => _root.GetRawText();
	}

	public class JSONException : Java.Lang.Throwable
	{
		public JSONException(string message) : base(message) { }
	}
}
