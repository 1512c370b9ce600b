using System;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Gms.Analytics;
using Android.OS;
using Android.Views;
using GalneVel.Shared;
using Xamarin.Facebook;
using Xamarin.Facebook.AppEvents;
using Environment = System.Environment;
using File = System.IO.File;
using Path = System.IO.Path;
using Uri = Android.Net.Uri;
using Debug = System.Diagnostics.Debug;

namespace Base.Droid
{
	public abstract class SplashActivityBase : Activity
	{
		public SplashActivityBase()
		{
			// Creates these calendar types so that they are referenced in the app. The GetType
			// calls only touch the instances.
			var thaiBuddhistCalendar = new ThaiBuddhistCalendar();
			var persianCalendar = new PersianCalendar();
			var hijriCalendar = new HijriCalendar();
			var umAlQuraCalendar = new UmAlQuraCalendar();

			thaiBuddhistCalendar.GetType();
			persianCalendar.GetType();
			hijriCalendar.GetType();
			umAlQuraCalendar.GetType();
		}

		/// <summary>
		/// Установка параметров приложений
		/// </summary>
		public abstract void SetAppOptions();

		protected override async void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			// Must run first, since ApplicationOptions.Current is read by everything below.
			SetAppOptions();
			
			// стиль экрана для андроида Lollipop
			if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
			{
				Window.DecorView.SystemUiVisibility = (StatusBarVisibility)
					(SystemUiFlags.LayoutFullscreen | SystemUiFlags.LayoutStable);
				Window.SetStatusBarColor(GalneVel.Shared.Color.FromResource(Resource.Color.ColorPrimary));
			}

			// получение контекста приложения
			SportApplication.SetAppContext();
			ApplicationOptions.Current.PackageName = SportApplication.AppContext.PackageName;

			// проверка контекста в Push-сервисе
			try
			{
				// GCM check or registration failures are only logged, so startup continues without
				// push.
				Gcm.Client.GcmClient.CheckDevice(this);
				Gcm.Client.GcmClient.CheckManifest(this);
				Gcm.Client.GcmClient.Register(this, GcmBroadcastReceiver.SENDER_IDS);
			}
			catch (Exception ex)
			{
				ErrorLog.Log(ex);
			}

			// инициализация Device'а и C
			Device.Initialize(ApplicationOptions.Current);
			C.Initialize(ApplicationOptions.Current, Device.Instance);

			// инициализация Google-аналитики
			GAnalytics.Initialize(this);

			// YandexMetrica
			YandexMetrikaHelper.Activate(this, Application);
			
			// Facebook
			FacebookSdk.SdkInitialize(Application);
			AppEventsLogger.ActivateApp(Application, ApplicationOptions.Current.FacebookAppId);
			
			// определение языка из ресурсов приложения
			Device.Instance.Language = Device.Instance.Language;
			// подсчет кол-ва запусков
			Device.Instance.LaunchesCount++;

			// The locale property is reported only on the first launch.
			if (Device.Instance.LaunchesCount == 1)
			{
				YandexMetrikaHelper.ReportUserProperty("locale", Device.Instance.Language);
			}
			
			// загрузка данных приложения
			await AppRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance).DownloadAsync(ApplicationOptions.Current.ClubAlias);

			// инициализация рекламного менеджера
			if (ApplicationOptions.Current.IsAdvertsActive)
			{
				var advertRepository =  await AdvertRepository.Create(ApplicationOptions.Current, Device.Instance, C.Instance);
				await advertRepository.DownloadAllAsync();
				
				AdvertManager.Initialize();	
				if (AdvertManager.Instance != null && AdvertManager.Instance.MoPubManager != null)
				{
					AdvertManager.Instance.MoPubManager.PreloadAdverts(new []
						{
							AdvertType.MoPubNativeBig, 
							AdvertType.MoPubNativeSmall
						}
						.ToList())
						.Forget();
				}
			}

			// идентификатор новости из ссылки
			int newsId = CheckIntentForNewsId(Intent);

			// providing extra for the new intent, if it has them
			var extras = Intent.Extras;
			// Copies the launch extras so push payload values (NewsId, MatchId, chat ids) reach
			// MainActivity.
			var newIntent = new Intent(this, typeof(MainActivity));
			if (extras != null)
			{
				newIntent.PutExtras(extras);
			}

			if (newsId > 0)
			{
				// A news id from a link is put in after the copied extras, so it replaces any
				// NewsId already among them.
				newIntent.PutExtra("NewsId", newsId);
			}
			
			// переключение на основное Activity
			StartActivity(newIntent);
			// Finishing removes the splash screen from the back stack.
			Finish();
		}

		protected override void OnNewIntent(Intent intent)
		{
			base.OnNewIntent(intent);

			// идентификатор новости из ссылки
			int newsId = CheckIntentForNewsId(intent);

			var extras = intent.Extras;
			var newIntent = new Intent(this, typeof(MainActivity));
			if (extras != null)
			{
				newIntent.PutExtras(extras);
			}

			if (newsId > 0)
			{
				newIntent.PutExtra("NewsId", newsId);
			}

			// переключение на основное Activity
			StartActivity(newIntent);
			Finish();
		}

		private int CheckIntentForNewsId(Intent intent)
		{
			Uri uri = intent.Data;
			int newsId = -1;
			// The whole link, its trailing slashes trimmed, is searched, so both "https://host/ru/news/123/"
			// and "scheme://news/123" give "123", and "scheme://news/" has no id. A tail that is not a number
			// makes TryParse set 0, which callers ignore because they only accept values above 0.
			if (uri != null && !string.IsNullOrEmpty(uri.Path))
			{
				string link = uri.ToString().TrimEnd('/');
				int index = link.IndexOf("news/", StringComparison.OrdinalIgnoreCase);
				if (index > 0)
				{
					Int32.TryParse(link.Substring(index + 5), out newsId);
				}
			}
			return newsId;
		}
	}
}
