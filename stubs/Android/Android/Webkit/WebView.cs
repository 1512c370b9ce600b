// Stand-in for Android's WebView: keeps the address or HTML it was given and tells its client the page finished; renders nothing.
using System;
using System.Net;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Webkit
{
	public class WebView : Android.Views.View
	{
		WebViewClient _client;
		bool _paused;

		public WebView(Context context) : base(context) { }
		public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public WebView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
		public WebView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs) { }
		protected WebView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public WebSettings Settings { get; } = new WebSettings();
		public string Url { get; private set; }

		// The HTML given by LoadData, null for a loaded address.
		internal string Data { get; private set; }

		public virtual void SetWebViewClient(WebViewClient client) { _client = client; }

		public virtual void LoadUrl(string url) => Load(url, null);

		// As Android's data: address: the data ends at the first '#' and %xx stands for the character it encodes.
		public virtual void LoadData(string data, string mimeType, string encoding) => Load("about:blank", Uri.UnescapeDataString(data.Split('#')[0]));

		public virtual void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl) => Load(baseUrl, data);

		void Load(string url, string data)
		{
			Url = url;
			Data = data;
			Post(() => _client?.OnPageFinished(this, url));
		}

		public virtual void OnPause() { _paused = true; }

		public virtual void OnResume() { _paused = false; }

		public virtual void ClearHistory() { }

		public virtual void ClearCache(bool includeDiskFiles) { }

		public virtual void Destroy() { }

		// The page's text without its tags; for a page without text (an embedded player) the address it embeds; else the address loaded. A paused page says so.
		internal override string ScreenText
		{
			get
			{
				var text = Data == null ? "" : WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(Data, "<(script|style)[^>]*>.*?</\\1>|<[^>]+>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase), "\\s+", " ")).Trim();
				var embedded = Data == null ? null : Regex.Match(Data, "src=[\"']([^\"']+)").Groups[1].Value;
				return (text.Length > 0 ? text : "<" + (string.IsNullOrEmpty(embedded) ? Url : embedded) + ">") + (_paused ? " (paused)" : "");
			}
		}
	}
}
