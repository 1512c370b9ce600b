/*
 * Places one lineup player at a given rectangle: Initialize inflates the player layout into this
 * view once and caches its children, then BindData sizes and positions the view from a frame and
 * fills in the name, shirt number and photo. BindData uses the cached children, so Initialize must
 * run first.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Net;
using GalneVel.Shared;
using Square.Picasso;

namespace Base.Droid
{
  public class LineupPlayerView : LinearLayout
  {
    bool _isInitialized = false;

    View _view;
    ImageView _playerLogo;
    TextView _playerNumber;
    TextView _playerName;
    
    public LineupPlayerView(Context context) : base(context) { }
    public LineupPlayerView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
    public LineupPlayerView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    public LineupPlayerView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    public LineupPlayerView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

    public void Initialize()
    {
      if (!_isInitialized)
      {

        // With this view as the root, the layout attaches here and the returned view is this view
        // itself.
        _view = Inflate(this.Context, Resource.Layout.LineupPlayerUnit, this);
        _playerLogo = _view.FindViewById<ImageView>(Resource.Id.imageViewPlayerLogo);
        _playerNumber = _view.FindViewById<TextView>(Resource.Id.textViewPlayerNumber);
        _playerName = _view.FindViewById<TextView>(Resource.Id.textViewPlayerName);

        _isInitialized = true;
      }
    }

    public void BindData(MatchLineup item, Rect frame)
    {
      // The cast needs the parent to supply margin parameters; a frame with left 10, top 20, right
      // 110 and bottom 70 gives width 100, height 50, left margin 10 and top margin 20.
      var parameters = (MarginLayoutParams)_view.LayoutParameters;
      parameters.Width = frame.Width();
      parameters.Height = frame.Height();
      parameters.TopMargin = frame.Top;
      parameters.LeftMargin = frame.Left;
      _view.LayoutParameters = parameters;

      _playerName.Text = item.PlayerName;
      // A number of zero or below hides the field with Gone, so it takes no space.
      if (item.PlayerShirtNumber > 0)
      {
        _playerNumber.Visibility = ViewStates.Visible;
        _playerNumber.Text = item.PlayerShirtNumber.ToString();
      }
      else
        _playerNumber.Visibility = ViewStates.Gone;

      // When no photo is parsed from Logo, the default player drawable is shown.
      var photo = Photo.ParseOne(item.Logo);
      if (photo != null)
        Picasso.With(_playerLogo.Context).Load(photo.ImageUrl).Into(_playerLogo);
      else
        _playerLogo.SetImageResource(Resource.Drawable.ic_player_default);
    }
  }
}
