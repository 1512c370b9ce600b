/*
 * Turns a flat list of team members into a RecyclerView list with sections: members are sorted by
 * name and grouped by role code, and each group starts with a header row. Every row is a
 * TeamListItem. Its CellStyle picks the view type and view holder, and its Entity holds either the
 * role code or the TeamMember. Taps travel from the view holders through OnClick to ItemClick with
 * the row's position, and callers turn that position back into a row with Find.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Support.V7.Widget;
using Android.Views;
using GalneVel.Shared;

namespace Base.Droid
{
    public class TeamListItem
    {
        public TeamCellStyle CellStyle { get; set; }

        public object Entity { get; set; }
    }

	public class TeamAdapter : RecyclerView.Adapter
	{

		List<TeamListItem> _items;
		/// <summary>
		/// Sets the order of the sections; a member whose Type is not one of these codes gets no
		/// row at all.
		/// </summary>
		readonly List<int> playerTypes = new List<int>
		{
			10, // Manager
			20,	// Coach
			30, // Goalkeeper
			40, // Defender
			50	// Forward
		};

		public event EventHandler<ClickParameters> ItemClick;

		public TeamAdapter(IList<TeamMember> teamMembers)
		{
			// Sorting before grouping keeps each section alphabetical. For example, Ann(40),
			// Bob(10), Cid(40) gives Header 10, Bob, Header 40, Ann, Cid.
			teamMembers = teamMembers.OrderBy(i => i.Name).ToList();

			_items = new List<TeamListItem>();

			foreach (var playerType in playerTypes)
			{
				var membersOfType = teamMembers.Where(i => i.Type == playerType).ToList();
				// Empty groups are skipped, so no header ever appears without members under it.
				if (membersOfType != null && membersOfType.Any())
				{
					// Header
					_items.Add(new TeamListItem() { CellStyle = TeamCellStyle.Header, Entity = playerType });

					// Add items
					foreach (var teamMember in membersOfType)
					{
						_items.Add(new TeamListItem() { CellStyle = TeamCellStyle.Player, Entity = teamMember });
					}
				}
			}

		}

        public override int GetItemViewType(int position)
		{
			var item = Find(position);
			// A position with no row maps to Default, which OnCreateViewHolder answers with a
			// blank View.
			if (item == null)
			{
                return (int)TeamCellStyle.Default;
			}
			return (int)item.CellStyle;
		}
        
		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			switch ((TeamCellStyle)viewType)
			{
				case TeamCellStyle.Header:
                    return new TeamHeaderViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.TeamUnitHeader, parent, false), OnClick);
                case TeamCellStyle.Player:
                    return new TeamPlayerViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.TeamUnitPlayer, parent, false), OnClick);
			}

            return new DefaultEmptyViewHolder(new View(parent.Context));
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			var item = Find(position);
			if (item != null)
			{
				switch (item.CellStyle)
				{
					case TeamCellStyle.Header:
						var headerHolder = holder as TeamHeaderViewHolder;
						// The header's Entity is the boxed int role code taken from playerTypes,
						// cast here to TeamMemberType.
						var headerValue = (TeamMemberType)item.Entity;
						headerHolder.Bind(headerValue);
						break;
                    case TeamCellStyle.Player:
                        var playerHolder = holder as TeamPlayerViewHolder;
						var teamMember = (TeamMember)item.Entity;
						playerHolder.Bind(teamMember);
						break;
				}
			}
		}

		public override int ItemCount
		{
            get
			{
                return _items.Count;
			}
		}

		void OnClick(ClickParameters clickParameters)
		{
			if (ItemClick != null)
				ItemClick(this, clickParameters);
		}

		public TeamListItem Find(int position)
		{
			return _items.Skip(position).FirstOrDefault();
		}
	}
}
