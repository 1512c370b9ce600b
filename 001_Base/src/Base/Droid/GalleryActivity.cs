/*
 * Shows a full-screen, swipeable gallery of photos that the launching intent passes as a JSON
 * list, starting at a given index. OnCreate deserializes the list and finishes at once on bad or
 * empty input. Otherwise it hands the list to GalleryPagerAdapter, which inflates one page per
 * position, loads the image with Picasso and records the page in Pages. The menu actions find the
 * current page through Pages and take its bitmap. They either save it to the media store or share
 * it through a cached PNG exposed by a FileProvider URI. A mostly vertical fling closes the
 * activity.
 */
using Android.App;
using Android.Content;
using Android.Gms.Analytics.HitBuilders;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Java.IO;
using Android.Net;
using Java.Lang;
using Newtonsoft.Json;
using Plugin.CurrentActivity;
using GalneVel.Shared;
using Square.Picasso;
using System;
using System.Collections.Generic;
using System.IO;
using ActionBar = Android.Support.V7.App.ActionBar;
using Toolbar = Android.Support.V7.Widget.Toolbar;
using ShareActionProvider = Android.Support.V7.Widget.ShareActionProvider;
using Console = System.Console;
using Exception = System.Exception;
using Math = System.Math;
using Object = Java.Lang.Object;
using XamarinAndroidPhotoViewer;

namespace Base.Droid
{
	/// <summary>
	/// Activity для показа галереи фотографий
	/// </summary>
	[Android.App.Activity(Label = "GalleryActivity", Theme = "@style/AppTheme.Gallery")]
	public class GalleryActivity : BaseActivity, GestureDetector.IOnGestureListener
	{		/// <summary>
		/// Ключ extra value для передачи номера стартового фото
		/// </summary>
		public const string INDEX_EXTRA_KEY = "Index";
		
		/// <summary>
		/// Ключ extra value для передачи списка фотографий
		/// </summary>
		public const string PHOTOS_EXTRA_KEY = "Photos";

        /// <summary>
        /// Extra key for an int id. When the id is above 0, the adapter reports each photo it shows
        /// together with this id.
        /// </summary>
        public const string INDEX_TEAM_MEMBER = "TeamMember";
        
		/// <summary>
		/// Панель приложения в Material-стиле
		/// </summary>
		private Toolbar _toolbar { get; set; }
		
		/// <summary>
		/// ViewPager галереи с фотографиями
		/// </summary>
		private ViewPager _viewPager;

		/// <summary>
		/// Массив фоток для отображения
		/// </summary>
		private List<Photo> _photos;
		
		/// <summary>
		/// Позиция первого (стартового) фото
		/// </summary>
		private int _startIndex;
		
		/// <summary>
		/// Связка для обработки кликов галереи
		/// </summary>
		private GestureDetectorCompat _gestureDetector;

		protected override int LayoutResource => Resource.Layout.GalleryActivity;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			// читаем extra-параметры из намерения
			_startIndex = Intent.GetIntExtra(INDEX_EXTRA_KEY, 0);
			// A missing extra gives 0, which turns off the per-photo reports in the adapter.
			var teamMemberId = Intent.GetIntExtra(INDEX_TEAM_MEMBER, 0);
			var photosExtra = Intent.GetStringExtra(PHOTOS_EXTRA_KEY);
			try
			{
				// A missing photos extra leaves the string null, and Json.NET throws on null
				// input, so the activity logs the error and closes.
				_photos = JsonConvert.DeserializeObject<List<Photo>>(photosExtra);
			}
			catch (Exception exc)
			{
				ErrorLog.Log(exc);
				Finish();
				return;
			}

			// The JSON text null deserializes to a null list; both that and an empty list leave
			// nothing to show.
			if (_photos == null || _photos.Count == 0)
			{
				Finish();
				return;
			}
			
			// устанавливаем полноэкранные флаги окна
			Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
			// инициализируем панель приложения в Material-стиле
			_toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
			if (_toolbar != null)
			{
				SetSupportActionBar(_toolbar);
				SupportActionBar.SetDisplayHomeAsUpEnabled(true);
				SupportActionBar.SetHomeButtonEnabled(true);
				_toolbar.SetNavigationIcon(Resource.Drawable.ic_arrow_back_white_24dp);
				// The listener closes the gallery through the current-activity plugin rather than
				// through a reference to this activity.
				_toolbar.SetNavigationOnClickListener(new GalleryNavigationOnClickListener());
			}
			
			// инициализируем адаптер для ViewPager
			_viewPager = FindViewById<ViewPager>(Resource.Id.viewPager);
			// teamMemberId goes only to the adapter, which uses it for its photo reports.
			_viewPager.Adapter = new GalleryPagerAdapter(_photos, teamMemberId);
			
			// выбираем стартовую страницу
			_viewPager.CurrentItem = _startIndex;
			// настраиваем заголовок в зависимости от количества фоток
			SetupToolbarTitle(_viewPager.CurrentItem);

            // подписываемся на событие сдвига страницы
            _viewPager.PageSelected += (sender, e) => SetupToolbarTitle(e.Position);
			
			// инициализируем связку для обработки кликов галереи
			_gestureDetector = new GestureDetectorCompat(this, this);
		}

		protected override void OnResume()
		{
			base.OnResume();

			// Runs on every return to the screen, so each resume counts as another gallery page
			// view.
			GAnalytics.Instance.TrackAppPage("gallery");
		}

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			MenuInflater.Inflate(Resource.Menu.GalleryMenu, menu);
			return base.OnCreateOptionsMenu(menu);
		}

		// The photo view of the page on screen, or null while that page has not been made.
		private PhotoView CurrentPhotoView()
		{
			((GalleryPagerAdapter)_viewPager.Adapter).Pages.TryGetValue(_viewPager.CurrentItem, out var page);
			return page?.FindViewById<PhotoView>(Resource.Id.galleryPhotoView);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			if (item.ItemId == Resource.Id.menu_save_photo)
			{
				// _viewPager stays null when OnCreate finished early on bad input.
				if (_viewPager == null)
				{
					return true;
				}

				var photoView = CurrentPhotoView();
				if (photoView == null)
				{
					return true;
				}

				try
				{
					// If the page has no drawable yet, or one that is not a bitmap, this line
					// throws. The catch then logs it and reports a non-fatal exception instead of
					// showing the toast.
					var viewBitmap = ((BitmapDrawable)photoView.Drawable).Bitmap;
					// Inserts the bitmap into the shared image media store with an empty title and
					// an empty description.
					Android.Provider.MediaStore.Images.Media.InsertImage(ContentResolver, viewBitmap, string.Empty, string.Empty);
					Toast.MakeText(this, Resource.String.photo_saved_to_gallery, ToastLength.Short).Show();
				}
				catch (Exception exc)
				{
					ErrorLog.Log(exc);
					GAnalytics.Instance.TrackAppException(exc.Message, false);
				}
				
				return true;
			}
			if (item.ItemId == Resource.Id.menu_share_external)
			{
				if (_viewPager == null)
				{
					return true;
				}
				
				var photoView = CurrentPhotoView();
				if (photoView == null)
				{
					return true;
				}
				
				// The share item's provider is looked up each time the item is selected, and its
				// share intent is replaced with one for the current photo.
				var shareProvider = MenuItemCompat.GetActionProvider(item).JavaCast<ShareActionProvider>();
				if (shareProvider == null)
				{
					return true;
				}
				
				// While the photo is still loading its view holds no bitmap yet, and nothing is shared.
				var viewBitmap = (photoView.Drawable as BitmapDrawable)?.Bitmap;
				if (viewBitmap == null)
				{
					return true;
				}
				
				// Every share writes to the same images/image.png in the app cache, overwriting
				// the photo shared before.
				var imagePath = new Java.IO.File(CacheDir, "images");

                // cache current image
                try
                {
                    imagePath.Mkdirs();
                    var stream = new FileStream(System.IO.Path.Combine(imagePath.AbsolutePath, "image.png"), System.IO.FileMode.Create);
                    // PNG is lossless, so the quality value 100 has no effect here.
                    viewBitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
                    stream.Close();
                }
                catch (Exception ex)
                {
                    // A failed write is only logged, and the share intent is still set up for the
                    // same file path.
                    ErrorLog.Log(ex);
                }

                // GetUriForFile throws unless a FileProvider with this authority is declared for
                // the package with a path that covers cache/images.
                var authority = ApplicationOptions.Current.PackageName + ".fileprovider";
                var newFile = new Java.IO.File(imagePath, "image.png");
                var contentUri = Android.Support.V4.Content.FileProvider.GetUriForFile(this, authority, newFile);
				
				if (contentUri != null)
				{
					var shareIntent = new Intent(Intent.ActionSend); // новый интент для шаринга выбранной фоточки
					// Lets the receiving app read the content URI without holding storage
					// permissions of its own.
					shareIntent.AddFlags(ActivityFlags.GrantReadUriPermission);
					shareIntent.SetDataAndType(contentUri, ContentResolver.GetType(contentUri));
					shareIntent.PutExtra(Intent.ExtraStream, contentUri);
					shareProvider.SetShareIntent(shareIntent);
				}
				
				return true;
			}
			
			return base.OnOptionsItemSelected(item);
		}

		/// <summary>
		/// Настройка заголовка в зависимости от количества фоток
		/// </summary>
		private void SetupToolbarTitle(int photoIndex )
		{
			// With 5 photos and index 2, the title reads "3 of 5", using the "of" string resource;
			// a single photo gets an empty title instead.
			if (_photos.Count > 1 && SupportActionBar != null)
			{
				SupportActionBar.Title = $"{photoIndex + 1} {Resources.GetString(Resource.String.of)} {_photos.Count}";
			}
			else if (SupportActionBar != null)
			{
				SupportActionBar.Title = string.Empty;
			}
		}

		public override bool DispatchTouchEvent(MotionEvent ev)
		{
			// Each touch goes to the gesture detector first and then on to normal dispatch, so the
			// pager still swipes; the detector's result is not used.
			_gestureDetector.OnTouchEvent(ev);
			return base.DispatchTouchEvent(ev);
		}

		public bool OnDown(MotionEvent e)
		{
			return true;
		}

		public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{
			var swipeDistThreshold = 300;
			var swipeVelocityThreshold = 500;

			var swipeXDist = e2.GetX() - e1.GetX();
			var swipeYDist = e2.GetY() - e1.GetY();

			// Closes only on a mostly vertical swipe longer than 300 px at more than 500 px/s. For
			// example, 50 px across and 400 px down at 800 px/s closes. Horizontal flings return
			// false and are left to the pager.
			if (Math.Abs(swipeYDist) > Math.Abs(swipeXDist) && Math.Abs(swipeYDist) > swipeDistThreshold && Math.Abs(velocityY) > swipeVelocityThreshold)
			{
				Finish();
				return true;
			}
			
			return false;
		}

		public void OnLongPress(MotionEvent e)
		{
			
		}

		public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
		{
			return true;
		}

		public void OnShowPress(MotionEvent e)
		{
			
		}

		public bool OnSingleTapUp(MotionEvent e)
		{
			return true;
		}
	}
	
	
	/// <summary>
	/// Обработчик клика в галерее
	/// </summary>
	public class GalleryNavigationOnClickListener : Object, View.IOnClickListener
	{
		public void OnClick(View v)
		{
			// Closes the gallery only when the current activity is a GalleryActivity.
			if (CrossCurrentActivity.Current.Activity is GalleryActivity activity)
			{
				activity.Finish();
			}
		}
	}
	
	/// <summary>
	/// Адаптер для ViewPager
	/// </summary>
	public class GalleryPagerAdapter : PagerAdapter
	{
		/// <summary>
		/// Массив фоток для отображения
		/// </summary>
		private List<Photo> _photos = new List<Photo>();

        /// <summary>
        /// 0 means shown photos are not reported.
        /// </summary>
        private int _teamMemberId;
		
		public GalleryPagerAdapter(List<Photo> photos, int teamMemberId = 0)
		{
			_photos = photos;
		    _teamMemberId = teamMemberId;
		}

		public override int Count => _photos.Count;

		/// <summary>
		/// Page views by position, so the gallery saves and shares the photo on screen.
		/// </summary>
		public Dictionary<int, View> Pages { get; } = new Dictionary<int, View>();

        public override Object InstantiateItem(ViewGroup container, int position)
        {
	        // Runs each time a page is built, including rebuilds after the pager drops a page and
	        // the user swipes back, so one photo can be reported more than once.
	        if (_teamMemberId > 0)
	        {
		        YandexMetrikaHelper.ReportEvent("show_photo", _photos[position].ImageUrl, $"person/{_teamMemberId}");
	        }
            var layoutInflater = (LayoutInflater)container.Context.GetSystemService(Android.Content.Context.LayoutInflaterService);
            // Inflated without a parent; container.AddView attaches it below.
            var view = layoutInflater.Inflate(Resource.Layout.GalleryUnitPhoto, null);

            var photoView = view.FindViewById<PhotoView>(Resource.Id.galleryPhotoView);
            var progressBar = view.FindViewById<ProgressBar>(Resource.Id.bgProgressBar);

            // Picasso loads asynchronously. The progress bar is hidden only on success, because no
            // error callback is given.
            Square.Picasso.Picasso
                .With(container.Context)
                .Load(_photos[position].ImageUrl)
                .Into(photoView, () => 
                {
                    progressBar.Visibility = ViewStates.Gone;
                    }, null);

            container.AddView(view);
            // Recorded so that CurrentPhotoView can find the page on screen; DestroyItem removes
            // the entry when the pager drops the page.
            Pages[position] = view;

            return view;
        }

		public override void DestroyItem(ViewGroup container, int position, Object objectValue)
		{
			container.RemoveView((View) objectValue);
			Pages.Remove(position);
		}

		public override bool IsViewFromObject(View view, Object objectValue)
		{
			// The page view itself is the key object that InstantiateItem returns.
			return view == (View) objectValue;
		}
	}
}
