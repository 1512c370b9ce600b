/*
 * Turns a list of matches into rows for an Android RecyclerView. The constructor sorts the matches
 * by date and builds a flat list of MatchListItem rows; in the simple style it also puts a date
 * header before the first match of each local calendar day. GetItemViewType reports each row's
 * cell style, OnCreateViewHolder inflates a layout and holder for that style, and OnBindViewHolder
 * fills the holder from the row's entity. Holders call back into OnClick, which forwards the click
 * to ItemClick, and NearestMatchIndex lets the host scroll to the first upcoming or live match.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Android.Support.V7.Widget;
using Android.Views;

using Square.Picasso;

using GalneVel.Shared;

namespace Base.Droid
{
	/// <summary>
	/// One list row. Entity holds a Match for the match styles and a DateTime for the header
	/// styles, and the binding code casts it according to CellStyle.
	/// </summary>
	public class MatchListItem
	{
		#region Public Properties

		public MatchCellStyle CellStyle { get; set; }
		public object Entity { get; set; }

		#endregion
	}


	public class MatchesAdapter : RecyclerView.Adapter
	{
		#region Events

		public event EventHandler<ClickParameters> ItemClick;
		
		#endregion


		#region Private Members

		List<MatchListItem> _items;
		
		#endregion


		#region Public Properties

		/// <summary>
		/// Index of the first match row whose match is a fixture or live, or null when there is
		/// none. Rows are in date order, so this is the earliest unfinished match. The style test
		/// runs before the cast, so header rows holding a DateTime are never cast to Match.
		/// </summary>
		public int? NearestMatchIndex
		{
		    get
		    {
		        int? result = null;
		        if (_items != null)
		        {
		            var item = _items.FirstOrDefault(i => (i.CellStyle == MatchCellStyle.Match || i.CellStyle == MatchCellStyle.MatchSimple)
		                                                  && (((Match)i.Entity).Status == MatchStatus.Fixture || ((Match)i.Entity).Status == MatchStatus.Live));
		            if (item != null)
		                result = _items.IndexOf(item);

		        }
		        return result;
		    }
		}
		
		#endregion


		#region Constructors and Destructor
		
		public MatchesAdapter(IList<Match> matches, bool isSimple)
		{
			_items = new List<MatchListItem>();
			// Sorting first keeps the rows in date order, so each day's header is added once and
			// sits directly above that day's matches.
			matches = matches.OrderBy(i => i.Date).ToList();
			if (isSimple)
			{
				var customDates = new List<int>();
				foreach (var match in matches)
				{
					var dateTime = match.Date.ConvertToLocalTimeZone();
					// Packs the local date into one sortable number: month 3 and day 2 add 302 to
					// year times 10000. Matches at different times on the same day therefore share
					// one key and one header.
					var dateKey = dateTime.Year * 10000 + dateTime.Month * 100 + dateTime.Day;
					if (!customDates.Contains(dateKey))
					{
						customDates.Add(dateKey);
						// The header's entity is the local time of the first match that day;
						// OnBindViewHolder formats it as a date.
						_items.Add(new MatchListItem { CellStyle = MatchCellStyle.HeaderSimple, Entity = dateTime });
					}
					_items.Add(new MatchListItem { CellStyle = MatchCellStyle.MatchSimple, Entity = match });
				}
			}
			else
			{
				foreach (var match in matches)
					_items.Add(new MatchListItem { CellStyle = MatchCellStyle.Match, Entity = match });
			}
		}

		#endregion


		#region Public Methods

		public override int GetItemViewType(int position)
		{
			// Positions outside the list map to the Nothing style, which OnCreateViewHolder turns
			// into an empty view.
			var item = Find(position);
			if (item == null)
				return (int)MatchCellStyle.Nothing;
			return (int)item.CellStyle;
		}

		#endregion


		#region Overrides of Adapter

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			switch ((MatchCellStyle)viewType)
			{
				case MatchCellStyle.Header:
					return new MatchUnitHeaderViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.MatchUnitHeader, parent, false), OnClick);

				case MatchCellStyle.Match:
					return new MatchUnitItemViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.MatchUnitItem, parent, false), OnClick);

				case MatchCellStyle.HeaderSimple:
					return new MatchUnitSimpleHeaderViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.MatchUnitHeaderSimple, parent, false), OnClick);

				case MatchCellStyle.MatchSimple:
					return new MatchUnitSimpleItemViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.MatchUnitItemSimple, parent, false), OnClick);
			}
			// Fallback for any style without a layout here, including Nothing.
			return new DefaultEmptyViewHolder(new View(parent.Context));
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			var item = Find(position);
			if (item == null)
				return;
			// The switch uses the row's own style, which is the style that created this holder
			// through GetItemViewType, so each cast matches its holder type.
			switch (item.CellStyle)
			{
				case MatchCellStyle.Header:
					var viewHolder = holder as MatchUnitHeaderViewHolder;
					var headerDate = (DateTime)item.Entity;
					viewHolder.Title.Text = headerDate.Format(DateUtility.DateFormat.MatchListHeader);
					break;

				case MatchCellStyle.Match:
					var itemViewHolder = holder as MatchUnitItemViewHolder;
					var match = (Match)item.Entity;
					itemViewHolder.Bind(match);
					break;

				case MatchCellStyle.HeaderSimple:
					var simpleHeaderViewHolder = holder as MatchUnitSimpleHeaderViewHolder;
					var dateTime = (DateTime)item.Entity;
					simpleHeaderViewHolder.Title.Text = dateTime.Format(DateUtility.DateFormat.MatchResultsHeader);
					break;

				case MatchCellStyle.MatchSimple:
					var simpleItemViewHolder = holder as MatchUnitSimpleItemViewHolder;
					var simpleMatch = (Match)item.Entity;
					simpleItemViewHolder.Bind(simpleMatch);
					break;
			}
		}

		public override int ItemCount => _items.Count;
		
		#endregion


		#region Public Methods

		public MatchListItem Find(int position)
		{
			// Skip followed by FirstOrDefault returns null rather than throwing for a position
			// past the end. A negative position yields the first row, because Skip treats a
			// negative count as zero.
			return _items.Skip(position).FirstOrDefault();
		}

		#endregion


		#region Private Methods

		/// <summary>
		/// Relays a holder's click, with its parameters unchanged, to ItemClick subscribers. Does
		/// nothing when no handler is subscribed.
		/// </summary>
		void OnClick(ClickParameters clickParameters)
		{
			if (ItemClick != null)
				ItemClick(this, clickParameters);
		}
		
		#endregion
	}
}
