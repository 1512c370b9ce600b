/*
 * Pairs a cell style with the entity that a match statistics row displays. Both are plain settable
 * properties, and the entity is held as a bare object.
 */
using System;
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Util;
using Android.Views;
using Android.Widget;
using GalneVel.Shared;
using Java.Util;
using Plugin.Settings;

namespace Base.Droid
{
    public class MatchStatListItem
    {
        public MatchStatCellStyle CellStyle { get; set; }
        
        public Object Entity { get; set; }
    }
}
