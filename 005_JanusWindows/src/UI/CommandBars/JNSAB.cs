/*
 * Keeps one row of command bars inside a UIRebar: it tracks the row's Bounds, lays the bars out
 * along it, and resizes them between their PartialWidth and FullWidth as the row grows or shrinks.
 * Horizontal rows work on X, Left and Width, and vertical rows on Y, Top and Height, but in both
 * FullWidth and PartialWidth give a bar's length along the row. The rebar drives the row through
 * SetBounds, and each bar drives it through the Resize and VisibleChanged handlers hooked up in
 * OnBarAdded. These lead to the bubbling methods, which shrink, grow or shift bars or pull bars in
 * from ParentRowItem, and then to FixItemsSizes and FixSelfSize. m_IsRecalculate is cleared around
 * these internal moves so that the resulting Resize events do not start a second layout pass, and
 * m_IsBubbling is raised on a row while bars are taken out of it. The GetMaxPush methods give the
 * drag limits for one bar.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using Janus.Windows.Common;

namespace Janus.Windows.UI.CommandBars
{
	// Summary:
	//     Represents an item which contains a set of UICommandBar objects.
	internal partial class JNSAB : IUICommandBarItemContainer
	{
		/// <summary>
		/// The next row in a chain of rows. RightBubble pulls bars back from it, SetBounds passes
		/// bounds on to it, and ReegionSize adds up sizes along it. Kept separate from
		/// m_ParentBarItem.
		/// </summary>
		private JNSAB m_ParentRowItem;
		/// <summary>
		/// Raised by another row's RightBubble while it takes this row's last bar. While set,
		/// OnBarResize ignores resizes and OnBarRemoved skips the rebar update and the follow-up
		/// FixSelfSize calls.
		/// </summary>
		private bool m_IsBubbling;
		/// <summary>
		/// The row owner passed to the constructor; a non-null value makes this row wrapped, and
		/// OnBarRemoved asks it to FixSelfSize when this wrapped row becomes empty.
		/// </summary>
		private JNSAB m_ParentBarItem = null;
		private UIRebar m_UIRebar = null;
		private UICommandBarCollection m_Items = null;
		/// <summary>
		/// Cached sum of the FullWidth of the visible bars, filled by RecalculateWidth; IsFullWidth
		/// and CalculateSizeByDemand read it as it stands, so refresh it after bars change.
		/// </summary>
		private int m_Width = 0;
		private int m_BarsSize = 0;
		/// <summary>
		/// Backing store for YControllerDelta; -1 means not yet set, and OnBarRemoved fills it
		/// once.
		/// </summary>
		private int m_RowIndex = -1;
		private bool m_FacedHorizontally = true;
		/// <summary>
		/// A public field rather than a property, so writes such as Bounds.Height = x in FixBarSize
		/// change the stored rectangle in place.
		/// </summary>
		public Rectangle Bounds = Rectangle.Empty;
		internal bool m_FromDesigner = false;
		/// <summary>
		/// Cleared while this row resizes or moves its own bars; IsRecalculateEnabled then reports
		/// false, so FixBarSize returns at once and CanAccommodate answers true.
		/// </summary>
		private bool m_IsRecalculate = true;
		/// <summary>
		/// Copies the orientation from the rebar once; the rowIndex argument becomes the RowIndex
		/// value, and rowOwner decides whether the row is wrapped.
		/// </summary>
		internal JNSAB(UIRebar rebar, int rowIndex, JNSAB rowOwner)
		{
			this.m_UIRebar = rebar;
			this.m_FacedHorizontally = rebar.FacedHorizontally;
			this.m_Items = new UICommandBarCollection(this);
			this.m_BarsSize = rowIndex;
			this.m_ParentBarItem = rowOwner;
		}

		internal bool IsWrapped
		{
			get { return (this.m_ParentBarItem != null); }
		}

		public UICommandBarCollection Items
		{
			get { return m_Items; }
		}

		/// <summary>
		/// Returns the lowest left position barItem can be dragged to. Bars count as ahead of it by
		/// BarLocation.X, then Location.X, then OrderIndex. On a normal row the limit is the sum of
		/// the FullWidth of visible bars ahead, e.g. two bars of 100 and 80 give 180. On a wrapped
		/// row an open bar returns 0. Otherwise bars ahead count at PartialWidth and bars behind at
		/// FullWidth, and the larger of that sum and Bounds.Right minus what follows is returned:
		/// Right 500, bars behind 150 and barItem 200 give 150, which beats 60 of partials.
		/// </summary>
		internal int GetMaxPushLeft(UICommandBar barItem)
		{
			int diff = 0;
			if (! this.IsWrapped)
			{
				foreach (UICommandBar bItem in m_Items)
				{
					if ((bItem.Visible) && (bItem != barItem))
					{
						if (  bItem.BarLocation.X < barItem.BarLocation.X ||
							  (bItem.BarLocation.X == barItem.BarLocation.X &&
							  (bItem.Location.X < barItem.Location.X ||
							  (bItem.Location.X == barItem.Location.X && bItem.OrderIndex < barItem.OrderIndex))) )
							diff += bItem.FullWidth;
					}
				}
			}
			else
			{
				if (barItem.IsOpen)
					return 0;

				diff = 0;
				int otherDiff = 0;
				foreach (UICommandBar bItem in m_Items)
				{
					if ((bItem.Visible) && (bItem != barItem))
					{
						if (  bItem.BarLocation.X < barItem.BarLocation.X ||
							  (bItem.BarLocation.X == barItem.BarLocation.X &&
							  (bItem.Location.X < barItem.Location.X ||
							  (bItem.Location.X == barItem.Location.X && bItem.OrderIndex < barItem.OrderIndex))) )
							diff += bItem.PartialWidth;
						else
							otherDiff += bItem.FullWidth;
					}
				}

				int pushDiff = this.Bounds.Right - otherDiff - barItem.FullWidth;
				if (pushDiff > diff)
					return pushDiff;
			}

			return diff;
		}
		/// <summary>
		/// Vertical counterpart of GetMaxPushLeft: the same ordering and sums on the Y axis, capped
		/// against Bounds.Bottom, with bar lengths still read from FullWidth and PartialWidth.
		/// </summary>
		internal int GetMaxPushTop(UICommandBar barItem)
		{
			int diff = 0;
			if (! this.IsWrapped)
			{
				foreach (UICommandBar bItem in m_Items)
				{
					if ((bItem.Visible) && (bItem != barItem))
					{
						if (  bItem.BarLocation.Y < barItem.BarLocation.Y ||
							  (bItem.BarLocation.Y == barItem.BarLocation.Y &&
							  (bItem.Location.Y < barItem.Location.Y ||
							  (bItem.Location.Y == barItem.Location.Y && bItem.OrderIndex < barItem.OrderIndex))) )
							diff += bItem.FullWidth;
					}
				}
			}
			else
			{
				if (barItem.IsOpen)
					return 0;

				diff = 0;
				int otherDiff = 0;
				foreach (UICommandBar bItem in m_Items)
				{
					if ((bItem.Visible) && (bItem != barItem))
					{
						if (  bItem.BarLocation.Y < barItem.BarLocation.Y ||
							  (bItem.BarLocation.Y == barItem.BarLocation.Y &&
							  (bItem.Location.Y < barItem.Location.Y ||
							  (bItem.Location.Y == barItem.Location.Y && bItem.OrderIndex < barItem.OrderIndex))) )
							diff += bItem.PartialWidth;
						else 
							otherDiff += bItem.FullWidth;
					}
				}

				int pushDiff = this.Bounds.Bottom - otherDiff - barItem.FullWidth;
				if (pushDiff > diff)
					return pushDiff;
			}

			return diff;
		}

		/// <summary>
		/// True as soon as any bar in the row, visible or not, has FixedButton set; an empty row
		/// gives false.
		/// </summary>
		internal bool IsMaxButtonFixed()
		{
			foreach (UICommandBar bItem in this.Items)
			{
				if (bItem.FixedButton)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Makes one layout change per call on a wrapped row and reports whether it made one.
		/// First, a closed bar longer than the row is made wrappable and its partial width is
		/// refreshed. Failing that, on a row of two or more bars, the first bar not fully shown is
		/// forced to full show after every bar's partial width is invalidated. Normal rows always
		/// return false.
		/// </summary>
		internal bool TryToFixMaxButton()
		{
			if (this.IsWrapped)
			{
				int clientAreaWidth = this.Bounds.Width;
				if (! this.m_FacedHorizontally) 
					clientAreaWidth = this.Bounds.Height;
				foreach (UICommandBar bItem in this.Items)
				{
					if ((! bItem.IsOpen) && (bItem.FullWidth > clientAreaWidth))
					{
						bItem.InvalidatePartialWidth();
						bItem.Wrappable = InheritableBoolean.True;
						bItem.RefreshPartialWidth();
						return true;
					}
				}
				if (Items.Count > 1)
				{
					foreach (UICommandBar bItem in Items)
					{
						if (! bItem.IsFullShown)
						{
							foreach (UICommandBar bItemInner in Items) 
								bItemInner.InvalidatePartialWidth();
							bItem.ForceFullShowState = true;
							// Assigning the property to itself runs its setter again before the
							// layout refresh.
							bItem.RowIndex = bItem.RowIndex;
							bItem.RefreshLayout(true);
							return true;
						}
					}
				}
			}

			return false;
		}


		public JNSAB ParentRowItem
		{
			get { return m_ParentRowItem; }
			set { m_ParentRowItem = value; }
		}

		/// <summary>
		/// True when the first bar is open or the cached m_Width reaches the row length (Width when
		/// horizontal, Height when vertical). This means the bars fill the row, so they must be
		/// packed edge to edge rather than left at their preferred spots.
		/// </summary>
		internal bool IsFullWidth
		{
			get
			{
				if ((Items.Count > 0) && ( Items[0].IsOpen ))
					return true;

				if (this.m_FacedHorizontally == true)
				{
					if (this.m_Width >= this.Bounds.Width)
						return true;
				}
				else
				{
					if (this.m_Width >= this.Bounds.Height)
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Sums FullWidth over visible bars only, so hidden bars take no room in m_Width.
		/// </summary>
		internal void RecalculateWidth()
		{
			m_Width = 0;
			foreach (UICommandBar bItem in this.Items)
			{
				if (bItem.Visible)
					m_Width += bItem.FullWidth;
			}
		}

		/// <summary>
		/// Returns the lowest top position for barItem in a vertical row. On a normal row it starts
		/// from Bounds.Bottom minus the bar's FullWidth and takes off the FullWidth of each visible
		/// bar below it; e.g. Bottom 600, bar 200 and one bar of 150 below give 250. On a wrapped
		/// row the FullWidth of bars matched by the condition is summed, the other bars count at
		/// PartialWidth together with barItem's own, and the result is pulled back so that both
		/// sums fit above Bounds.Bottom.
		/// </summary>
		internal int GetMaxPushBottom(UICommandBar barItem)
		{
			int diff = 0;
			if (! this.IsWrapped)
			{
				diff = this.Bounds.Bottom - barItem.FullWidth;
				foreach (UICommandBar bItem in m_Items)
				{
					if ((bItem.Visible) && (bItem != barItem))
					{
						if (  bItem.BarLocation.Y < barItem.BarLocation.Y ||
							  bItem.Location.Y <= barItem.Location.Y)
							continue;

						diff -= bItem.FullWidth;
					}
				}
			}
			else
			{
				int maxHeight = barItem.PartialWidth;
				foreach (UICommandBar bItem in m_Items)
				{
					if ((bItem.Visible) && (bItem != barItem))
					{
						if (  bItem.BarLocation.Y < barItem.BarLocation.Y ||
								(bItem.BarLocation.Y == barItem.BarLocation.Y &&
								bItem.Location.Y > barItem.Location.Y) )
						{
							diff += bItem.FullWidth;
						}
						else
						{
							maxHeight += bItem.PartialWidth;
						}
					}
				}

				if (diff + maxHeight > this.Bounds.Bottom)
					diff = this.Bounds.Bottom - maxHeight;
			}

			return diff;
		}
		/// <summary>
		/// Horizontal counterpart of GetMaxPushBottom using X, Bounds.Right and OrderIndex as a
		/// tie-break. Unlike the bottom variant, any negative result is raised to 0 before
		/// returning.
		/// </summary>
		internal int GetMaxPushRight(UICommandBar barItem)
		{
			int diff = 0;
			if (! this.IsWrapped)
			{
				diff = this.Bounds.Right - barItem.FullWidth;
				foreach (UICommandBar bItem in m_Items)
				{
					if ((bItem.Visible) && (bItem != barItem))
					{
						if (bItem.BarLocation.X < barItem.BarLocation.X || bItem.Location.X <= barItem.Location.X)
							continue;

						diff -= bItem.FullWidth;
					}
				}
			}
			else
			{
				int additionalWidth = barItem.PartialWidth;
				foreach (UICommandBar bItem in m_Items)
				{
					if ((bItem.Visible) && (bItem != barItem))
					{
						if (  bItem.BarLocation.X < barItem.BarLocation.X ||
							  (bItem.BarLocation.X == barItem.BarLocation.X &&
							  (bItem.Location.X > barItem.Location.X ||
							  (bItem.Location.X == barItem.Location.X && bItem.OrderIndex < barItem.OrderIndex))) )
						{
							diff += bItem.FullWidth;
						}
						else
						{
							additionalWidth += bItem.PartialWidth;
						}
					}
				}

				if (diff + additionalWidth > this.Bounds.Right)
					diff = this.Bounds.Right - additionalWidth;
			}

			if (diff < 0) 
				return 0;
			return diff;
		}

		/// <summary>
		/// Backed by m_BarsSize, which the constructor fills from its rowIndex argument.
		/// </summary>
		public int RowIndex
		{
			get { return m_BarsSize; }
			set { m_BarsSize = value; }
		}

		/// <summary>
		/// Backed by m_RowIndex; OnBarRemoved records the RowIndex of a removed bar here the first
		/// time.
		/// </summary>
		public int YControllerDelta
		{
			get { return m_RowIndex; }
			set { m_RowIndex = value; }
		}

		public bool FacedHorizontally
		{
			get { return m_FacedHorizontally; }
			set { m_FacedHorizontally = value; }
		}

		/// <summary>
		/// True when any bar, visible or not, holds a hosted control.
		/// </summary>
		public bool HasHostControl
		{
			get
			{
				foreach (UICommandBar bItem in m_Items)
				{
					if (bItem.m_HostControl != null)
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Gets the total size of this row and its parent rows.
		/// </summary>
		public int ReegionSize
		{
			get
			{
				if (m_FacedHorizontally)
				{
					if (this.ParentRowItem != null)
						return this.Bounds.Height + this.ParentRowItem.ReegionSize;
					return this.Bounds.Height;
				}

				if (this.ParentRowItem != null)
					return this.Bounds.Width + this.ParentRowItem.ReegionSize;
				return this.Bounds.Width;
			}
		}

		/// <summary>
		/// The largest BottomFlatRows among visible bars that have no floating window; 0 for an
		/// empty row or when none qualify.
		/// </summary>
		public int CountOfFLATRows
		{
			get
			{
				int bigSize = 0;
				foreach (UICommandBar bItem in this.Items)
				{
					if ((bItem.Visible) && 
						(bItem.GetFloatingWindow() == null) &&
						(bItem.BottomFlatRows > bigSize))
						bigSize = bItem.BottomFlatRows;
				}
				return bigSize;
			}
		}


		/// <summary>
		/// Minimum length the row needs: every visible bar at its PartialWidth. FixSelfSize shrinks
		/// bars through LeftBubble when the row is shorter than this.
		/// </summary>
		private int CalculateBarItemsW()
		{
			int size = 0;
			foreach (UICommandBar item in this.Items)
			{
				if (item.Visible)
					size += item.PartialWidth;
			}
			return size;
		}
		/// <summary>
		/// Minimum length plus the PartialWidth of the last bar of ParentRowItem, i.e. the room
		/// needed to pull that bar in as well. FixSelfSize calls RightBubble only when the row is
		/// longer than this.
		/// </summary>
		private int CalculateRowItemsW()
		{
			int size = 0;
			foreach (UICommandBar item in this.Items)
			{
				if (item.Visible)
					size += item.PartialWidth;
			}
			int additionalWidth = 0;
			if ((this.ParentRowItem != null) && (this.ParentRowItem.Items.Count > 0))
				additionalWidth = this.ParentRowItem.Items[this.ParentRowItem.Items.Count - 1].PartialWidth;
			return (size + additionalWidth);
		}


		/// <summary>
		/// Moves the last bar of ParentRowItem into this row, resetting its Location to its
		/// preferred BarLocation, then packs and resizes again. When the parent row has no bars
		/// left, the link skips to the parent's own ParentRowItem if the parent is wrapped, or is
		/// cleared otherwise, and the rebar is updated.
		/// </summary>
		private void RightBubble()
		{
			if (this.ParentRowItem != null)
			{
				if (this.ParentRowItem.Items.Count > 0)
				{
					UICommandBar bItem = this.ParentRowItem.Items[this.ParentRowItem.Items.Count - 1];
						
					// The flag is raised only around the removal, so the parent row does not react
					// to losing the bar while this row is taking it.
					this.ParentRowItem.m_IsBubbling = true;
					this.ParentRowItem.Items.Remove(bItem);
					this.ParentRowItem.m_IsBubbling = false;

					bItem.Location = bItem.BarLocation;
					this.Items.Add(bItem);

					FixItemsSizes();
					FixSelfSize();
				}
				else
				{
					if (this.ParentRowItem.IsWrapped)
						this.ParentRowItem = this.ParentRowItem.ParentRowItem;
					else
						this.ParentRowItem = null;

					m_UIRebar.PerformUpdateRebar();
				}
			}
		}

		/// <summary>
		/// Fix the rebar size conatined by each RowItem.
		/// </summary>
		public void FixSelfSize()
		{
			// Bubbling is skipped while the row has no area or the command manager is missing or
			// still initializing. Example: a row 400 long with own partials of 250 and a parent's
			// last bar of 100 needs 350, so one bar is pulled in and the check repeats.
			if ((Bounds.Width > 0) && (Bounds.Height > 0) && (m_UIRebar.CommandManager != null) && (!m_UIRebar.CommandManager.IsInitializing))
			{
				int maxWidth = CalculateRowItemsW();
				int minWidth = CalculateBarItemsW();
				if (this.m_FacedHorizontally)
				{
					if (Bounds.Width > maxWidth)
					{
						if (this.ParentRowItem != null)
						{
							RightBubble();
							// Horizontal rows recurse, so bars keep coming in until the next one
							// no longer fits; vertical rows take at most one bar per call.
							FixSelfSize();
						}
					}
					else if (Bounds.Width < minWidth)
					{
						LeftBubble();
					}
				}
				else
				{
					if (Bounds.Height > maxWidth)
						RightBubble();
					else if (Bounds.Height < minWidth)
						LeftBubble();
				}
			}

			// Runs on every call, even when the guard above skipped all resizing.
			foreach (UICommandBar bItem in this.Items)
				bItem.InvalidateBarCenteringAreas();
		}

		/// <summary>
		/// Spreads a length change dif over the bars. When shrinking, it walks bars in sort order
		/// and cuts each down no further than PartialWidth, carrying the rest on. For example, dif
		/// -50 takes a 120/100 bar to 100, leaving -30, then takes a 90-wide bar to 60 and stops.
		/// When growing, it walks in reverse order and widens only bars not fully shown, each up to
		/// FullWidth.
		/// </summary>
		private void LeftBubble(int dif)
		{
			m_IsRecalculate = false;
			int totalResize = 0;
			ArrayList arrRecTemp = this.Items.GetCollectionBySortDirection(m_FacedHorizontally, false);
			// Resizing here fires bar Resize events; with m_IsRecalculate cleared, FixBarSize
			// ignores them.
			if (dif < 0)
			{
				foreach (UICommandBar item in arrRecTemp)
				{
					if ((item.Visible) &&
						(item.ParentRow == this))
					{
						totalResize = item.Width + dif;
						if (totalResize < item.PartialWidth)
						{
							dif += item.Width - item.PartialWidth;
							item.Width = item.PartialWidth;
						}
						else
						{
							item.Width = totalResize;
							break;
						}
					}
				}
			}
			else
			{
				for (int index = arrRecTemp.Count - 1; index >= 0; index --)
				{
					UICommandBar item = (UICommandBar) arrRecTemp[index];
					if ((item.Visible) &&
						(item.ParentRow == this) &&
						(! item.IsFullShown))
					{
						totalResize = item.Width + dif;
						if (totalResize > item.FullWidth)
						{
							dif -= item.FullWidth - item.Width;
							item.Width = item.FullWidth;
						}
						else
						{
							item.Width = totalResize;
							break;
						}
					}
				}
			}

			if (this.IsFullWidth)
				FixItemsSizes();

			m_IsRecalculate = true;
		}
		/// <summary>
		/// Same distribution as LeftBubble(int) applied to bar heights for vertical rows, with
		/// heights bounded by PartialWidth and FullWidth.
		/// </summary>
		private void UpBubble(int dif)
		{
			m_IsRecalculate = false;
			int totalResize = 0;
			ArrayList arrRecTemp = this.Items.GetCollectionBySortDirection(m_FacedHorizontally, false);
			if (dif < 0)
			{
				foreach (UICommandBar item in arrRecTemp)
				{
					if ((item.Visible) &&
						(item.ParentRow == this))
					{
						totalResize = item.Height + dif;
						if (totalResize < item.PartialWidth)
						{
							dif += item.Height - item.PartialWidth;
							item.Height = item.PartialWidth;
						}
						else
						{
							item.Height = totalResize;
							break;
						}
					}
				}
			}
			else
			{
				for (int index = arrRecTemp.Count - 1; index >= 0; index --)
				{
					UICommandBar item = (UICommandBar) arrRecTemp[index];
					if ((item.Visible) &&
						(item.ParentRow == this) &&
						(! item.IsFullShown))
					{
						totalResize = item.Height + dif;
						if (totalResize > item.FullWidth)
						{
							dif -= item.FullWidth - item.Height;
							item.Height = item.FullWidth;
						}
						else
						{
							item.Height = totalResize;
							break;
						}
					}
				}
			}

			if (this.IsFullWidth)
				FixItemsSizes();

			m_IsRecalculate = true;
		}
		/// <summary>
		/// Lays the visible bars edge to edge in sort order, starting from 0 on the row axis, e.g.
		/// widths 100 and 80 give Left 0 and 100. It only does this when CanAccommodate says the
		/// bars fill the row and the row has a non-empty area.
		/// </summary>
		public void FixItemsSizes()
		{
			if (!CanAccommodate()) return;
			ArrayList arrRecTemp = this.Items.GetCollectionBySortDirection(m_FacedHorizontally,false);

			int pos = 0;
			if (Bounds.Width == 0 || Bounds.Height == 0) return;
			foreach (UICommandBar item in arrRecTemp)
			{
				if (item.Visible)
				{
					if (this.m_FacedHorizontally)
					{
						if (item.Left != pos) item.InternalSetLeft(pos);
						pos = item.Right;
					}
					else
					{
						if (item.Top != pos) item.InternalSetTop(pos);
						pos = item.Bottom;
					}
				}
			}
		}
		/// <summary>
		/// Applies new row bounds and reflows the bars. Nothing happens without a manager, while
		/// the top-level form is minimized, or when the bounds are unchanged.
		/// </summary>
		public void SetBounds(Rectangle bounds)
		{
			//Return If The Form is minimized .
			if (m_UIRebar.m_Manager == null) return;
			if (m_UIRebar.m_Manager.TopLevelForm != null && m_UIRebar.m_Manager.TopLevelForm.WindowState == FormWindowState.Minimized)
				return;

			if (bounds != this.Bounds)
			{
				Rectangle stamp = this.Bounds;
				this.Bounds = bounds;

				// The chained row is placed directly after this one: below it when horizontal, to
				// its right when vertical.
				if (this.ParentRowItem != null)
				{
					Rectangle rec = bounds;
					if (this.m_FacedHorizontally)
						rec.Y += this.Bounds.Height;
					else
						rec.X += this.Bounds.Width;

					this.ParentRowItem.SetBounds(rec);
				}

				// On shrinking, only the part that cuts into the bars counts. With an old width of
				// 600, m_Width of 450 and a new width of 400, dif is -50, not -200. Growing uses
				// the full difference.
				int dif = 0;
				if (m_FacedHorizontally)
				{
					if (bounds.Width < stamp.Width)
					{
						if (stamp.Width > m_Width) 
							dif = bounds.Width - m_Width;
						else
							dif = bounds.Width - stamp.Width;
					}
					else
						dif = bounds.Width - stamp.Width;
				}
				else
				{
					if (bounds.Height < stamp.Height)
					{
						if (stamp.Height > m_Width)
							dif = bounds.Height - m_Width;
						else
							dif = bounds.Height - stamp.Height;
					}
					else
						dif = bounds.Height - stamp.Height;
				}

				// Open bars take the whole row rectangle; the others are aligned to the row's top
				// (horizontal) or left edge (vertical).
				foreach (UICommandBar item in Items)
				{
					if (item.IsOpen)
						item.Bounds = bounds;
					else
					{
						if (m_FacedHorizontally)
							item.Top = this.Bounds.Top;
						else
							item.Left = this.Bounds.Left;
					}
				}

				if (dif != 0)
				{
					RecalculateWidth();
					// A full row absorbs dif by resizing bars; otherwise the bars only move, with
					// LeftBubble(true) when the row grew.
					if (IsFullWidth)
					{
						if (m_FacedHorizontally)
							LeftBubble(dif);
						else
							UpBubble(dif);
					}
					else
						LeftBubble(dif > 0);
				}

				FixSelfSize();
			}
		}

		private int CalculateWidth()
		{
			int width = 0;
			foreach (UICommandBar bItem in this.Items)
				width += bItem.PartialWidth;
			return width;
		}

		/// <summary>
		/// VisibleChanged handler. It refreshes the bar's partial width, moves the bars back toward
		/// their preferred places, and updates the rebar. When the bar is visible, it then pushes
		/// any overlapping bars aside (dif 0 handles overlap only), packs if full, and rebalances
		/// against the parent rows.
		/// </summary>
		private void InvalidateLayout(object sender, EventArgs e)
		{
			UICommandBar bItem = (UICommandBar) sender;
			if (bItem.Visible)
				bItem.RefreshPartialWidth();
			RecalculateWidth();
			LeftBubble(true);
			m_UIRebar.PerformUpdateRebar();
			if (bItem.Visible)
			{
				if (FacedHorizontally)
					AlignWith(bItem, 0);
				else
					AlignTop(bItem, 0);
			}

			if (this.IsFullWidth)
				FixItemsSizes();

			FixSelfSize();
		}

		/// <summary>
		/// True under the designer or when m_FromDesigner is set; FixBarSize then skips its
		/// position fixups.
		/// </summary>
		internal bool Recalculate
		{
			get
			{
				if (this.m_UIRebar != null && this.m_UIRebar.CommandManager != null && this.m_UIRebar.CommandManager.m_IsUnderDesign)
					return true;

				return m_FromDesigner;
			}
		}
		/// <summary>
		/// False while m_IsRecalculate is cleared; otherwise true unless the rebar exists and its
		/// layout is not resumed.
		/// </summary>
		internal bool IsRecalculateEnabled
		{
			get
			{
				if (!this.m_IsRecalculate)
					return false;
				return this.m_UIRebar == null || this.m_UIRebar.IsLayoutResumed;
			}
			set
			{
				this.m_IsRecalculate = value;
			}
		}
		/// <summary>
		/// Resize handler; resizes made while a bar is being bubbled out of this row are ignored.
		/// </summary>
		private void OnBarResize(object sender, EventArgs e)
		{
			if (m_IsBubbling)
				return;

			FixBarSize(sender as UICommandBar);
		}

		/// <summary>
		/// Reacts to one bar's resize. The row's cross size follows the bar when it is the only bar
		/// or the bar is bigger than the row, and the rebar is told. If the row has room the bar
		/// could use, the bar is widened to CalculateSizeByDemand and the method returns without
		/// further fixups. Otherwise a full row keeps the bar inside its far edge or is packed.
		/// </summary>
		internal void FixBarSize(UICommandBar bItem)
		{
			if (!this.IsRecalculateEnabled || this.Items.Count == 0)
				return;

			RecalculateWidth();
			if (this.m_FacedHorizontally)
			{
				if ((this.Items.Count == 1) || (this.Bounds.Height < bItem.Height))
				{
					this.Bounds.Height = bItem.Height;
					m_UIRebar.AdjustRebaling(this);
				}

				int other = CalculateSizeByDemand(bItem);
				if (other > bItem.Width)
				{
					bItem.Width = other;
					return;
				}

				if ((! this.Recalculate) && (this.Bounds.Width > 0))
				{
					if (IsFullWidth)
					{
						if ((bItem.Left + bItem.Width) > this.Bounds.Right)
							bItem.InternalSetLeft(this.Bounds.Right - bItem.Width);
						else
							FixItemsSizes();
					}
					else
						bItem.InternalSetLeft(bItem.Left);
				}
				
			}
			else
			{
				if ((this.Items.Count == 1) || (this.Bounds.Width < bItem.Width))
				{
					this.Bounds.Width = bItem.Width;
					m_UIRebar.AdjustRebaling(this);
				}

				int other = CalculateSizeByDemand(bItem);
				if (other > bItem.Height)
				{
					bItem.Height = other;
					return;
				}

				if ((!this.Recalculate) && (this.Bounds.Height > 0))
				{
					if (IsFullWidth)
					{
						// The vertical branch treats Bounds.Bottom - 1 as the last usable
						// position, while the horizontal branch uses Bounds.Right.
						if ((bItem.Top + bItem.Height) > (this.Bounds.Bottom - 1))
							bItem.InternalSetTop((this.Bounds.Bottom - 1) - bItem.Height);
						else
							FixItemsSizes();
					}
					else
						bItem.InternalSetTop(bItem.Top);
				}
			}

			FixSelfSize();
		}
		/// <summary>
		/// True when the visible bars' current sizes add up to at least the row length, i.e. they
		/// fill or overflow it. It is also true whenever recalculation is disabled, which lets
		/// FixItemsSizes pack during internal moves.
		/// </summary>
		internal bool CanAccommodate()
		{
			if (!this.IsRecalculateEnabled)
				return true;

			if (m_FacedHorizontally)
			{
				int width = 0;
				foreach (UICommandBar item in Items)
					if (item.Visible)
						width += item.Width;

				return (width >= this.Bounds.Width);
			}
			else
			{
				int height = 0;
				foreach (UICommandBar item in Items)
					if (item.Visible)
						height += item.Height;

				return ( height >= this.Bounds.Height );
			}
		}

		/// <summary>
		/// On a full row, finds the nearest bar right of bItem among bars whose preferred spot is
		/// not before bItem's, and sums their widths. It returns the larger of that bar's Left and
		/// the row length less that sum. A row that is not full returns the whole row length.
		/// </summary>
		internal int CalculateOtherWidth(UICommandBar bItem)
		{
			int alteredWidth, totalSize, thecounter;
			Point point;

			if (m_FacedHorizontally)
			{
				alteredWidth = this.Bounds.Width;
				if (this.IsFullWidth)
				{
					totalSize = 0;
					foreach (UICommandBar item in this.Items)
					{
						if ((item.Visible) && (bItem != item))
						{
							point = item.BarLocation;
							if (point.X >= bItem.BarLocation.X)
							{
								if ((item.Left < alteredWidth) && (bItem.Left < item.Left))
									alteredWidth = item.Left;
								totalSize += item.Width;
							}
						}
					}

					if (this.Bounds.Width - totalSize > alteredWidth)
						return this.Bounds.Width - totalSize;
				}
				return alteredWidth;
			}
			else
			{
				alteredWidth = this.Bounds.Height;

				if (!this.IsFullWidth)
					return alteredWidth;

				thecounter = 0;
				foreach (UICommandBar item in this.Items)
				{
					if ((item.Visible) && (bItem != item))
					{
						point = item.BarLocation;
						if (point.Y >= bItem.BarLocation.Y)
						{
							if ((item.Top < alteredWidth) && (bItem.Top < item.Top))
								alteredWidth = item.Top;
							thecounter += item.Height;
						}
					}
				}

				if (this.Bounds.Height - thecounter > alteredWidth)
					return this.Bounds.Height - thecounter;
				return alteredWidth;
			}
		}

		/// <summary>
		/// Length bItem may take given the other bars; it starts from its PartialWidth and only
		/// grows on a full row. If every other visible bar is fully shown and m_Width exactly
		/// equals the row length, bItem gets whatever they leave, e.g. 500 - (150 + 100) = 250
		/// against a partial of 80. Otherwise it gets the row length minus the others' full widths,
		/// when that beats its partial width.
		/// </summary>
		internal int CalculateSizeByDemand(UICommandBar bItem)
		{
			int minimumWidth = bItem.PartialWidth;
			int otherWidth, totalSize;
			bool isBarItemsShown;
			int barWideness;

			if (m_FacedHorizontally)
			{
				otherWidth = this.Bounds.Width;

				isBarItemsShown = true;
				totalSize = 0;
				foreach (UICommandBar item in this.Items)
				{
					if ((item.Visible) && (bItem != item))
					{
						if (!item.IsFullShown)
							isBarItemsShown = false;
						else
							otherWidth -= item.Width;
						
						totalSize += item.FullWidth;
					}
				}

				if (m_Width >= this.Bounds.Width)
				{
					if (isBarItemsShown && m_Width == this.Bounds.Width)
					{
						if (otherWidth > minimumWidth)
							return otherWidth;
					}
					else if (this.Bounds.Width - totalSize > minimumWidth)
						return this.Bounds.Width - totalSize;
				}
			}
			else
			{
				barWideness = this.Bounds.Height;

				isBarItemsShown = true;
				totalSize = 0;
				foreach (UICommandBar item in this.Items)
				{
					if ((item.Visible) && (bItem != item))
					{
						if (!item.IsFullShown)
							isBarItemsShown = false;
						else
							barWideness -= item.Height;
						totalSize += item.FullWidth;
					}
				}

				if (m_Width >= this.Bounds.Height)
				{
					if ((isBarItemsShown) && (m_Width == this.Bounds.Height))
					{
						if (barWideness > minimumWidth)
							return barWideness;
					}
					else if (this.Bounds.Height - totalSize > minimumWidth)
						return this.Bounds.Height - totalSize;
				}
			}
			return minimumWidth;
		}

		/// <summary>
		/// Open bars, and every bar in a row whose first bar is open, cannot be resized.
		/// </summary>
		internal bool IsResizeable(UICommandBar bItem)
		{
			if (bItem.IsOpen)
				return false;
			if (this.Items.Count > 0 && this.Items[0].IsOpen) 
				return false;

			return true;
		}

		/// <summary>
		/// Aligns with the specified barItem.
		/// </summary>
		internal void AlignWith(UICommandBar barItem, int dif)
		{
			ArrayList arrange = this.Items.GetCollectionBySortDirection(m_FacedHorizontally, false);
			Rectangle rec;
			int x, x2, x3, x4;

			foreach (UICommandBar item in arrange)
			{
				if ((item.Visible) && (item.ParentRow == this) && (item != barItem))
				{
					if (dif < 0)
					{
						rec = Rectangle.Intersect(item.Bounds, barItem.Bounds);
						if (rec.Width > 0 && rec.Height > 0)
						{
							m_IsRecalculate = false;
							if (item.BarLocation.X <= barItem.BarLocation.X)
								item.InternalSetLeft(barItem.Left - item.Width);
							else
								item.InternalSetLeft(barItem.Right);
							m_IsRecalculate = true;
							if (IsFullWidth) FixItemsSizes();
							
							return;
						}
						else
						{
							if (!CanAccommodate())
							{
								// The bar sits right of its preferred spot, so it moves left by
								// |dif|, not past BarLocation.X, and not into barItem when
								// barItem's preferred spot comes first.
								if (item.BarLocation.X < item.Location.X)
								{
									x = item.Location.X + dif;
									if (x < item.BarLocation.X)
										x = item.BarLocation.X;
									if (x < barItem.Right)
									{
										if (barItem.BarLocation.X < item.BarLocation.X)
											x = barItem.Right;
									}
									m_IsRecalculate = false;
									item.InternalSetLeft(x);
									m_IsRecalculate = true;
								}
								else if (!item.IsFullShown)
								{
									// dif is negative, so Width - dif widens: dif -30 on a 60-wide
									// bar with FullWidth 100 gives 90, then recursion with +30 and
									// the remaining dif becomes 0.
									x2 = item.Width - dif;
									if (x2 > item.FullWidth)
										x2 = item.FullWidth;

									if (item.Width < x2)
									{
										x3 = x2 - item.Width;
										item.Width = x2;
										AlignWith(item, x3);
										dif = dif + x3;
									}
								}
							}
						}
					}
					else
					{
						rec = Rectangle.Intersect(item.Bounds, barItem.Bounds);
						if (rec.Width > 0 && rec.Height > 0)
						{
							m_IsRecalculate = false;
							// A bar at the very left edge cannot be placed before barItem, so it
							// goes after it instead.
							if (item.BarLocation.X <= barItem.BarLocation.X && barItem.Left > 0)
								item.InternalSetLeft(barItem.Left - item.Width);
							else
								item.InternalSetLeft(barItem.Right);
							m_IsRecalculate = true;
							return;
						}
						else
						{
							// With dif 0 only overlaps are resolved, since this block needs a
							// positive dif.
							if (!CanAccommodate() && dif > 0)
							{
								if (item.BarLocation.X > item.Location.X)
								{
									if (item.IsFullShown)
									{
										x = item.Location.X + dif;
										if (x > item.BarLocation.X)
											x = item.BarLocation.X;
										m_IsRecalculate = false;
										item.InternalSetLeft(x);
										m_IsRecalculate = true;
									}
									else
									{
										x4 = item.Width + dif;
										if (x4 > item.FullWidth)
											x4 = item.FullWidth;

										if (item.Width < x4)
										{
											x3 = x4 - item.Width;
											item.Width = x4;
											AlignWith(item, x3);
											dif = dif - x3;
										}
									}
								}
								else if (!item.IsFullShown)
								{
									int maxDimension = item.Width + dif;
									if (maxDimension > item.FullWidth)
										maxDimension = item.FullWidth;

									if (item.Width < maxDimension)
									{
										int difference = maxDimension - item.Width;
										item.Width = maxDimension;
										AlignWith(item, difference);
										dif = dif - difference;
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Aligns with the specified barItem from top.
		/// </summary>
		internal void AlignTop(UICommandBar barItem, int dif)
		{
			ArrayList arrange = this.Items.GetCollectionBySortDirection(m_FacedHorizontally, false);
			Rectangle rec;
			int x, x2, x3, x4;
			foreach (UICommandBar item in arrange)
			{
				if ((item.Visible) && (item.ParentRow == this) && (item != barItem))
				{
					if (dif < 0)
					{
						rec = Rectangle.Intersect(item.Bounds, barItem.Bounds);
						if (rec.Width > 0 && rec.Height > 0)
						{
							m_IsRecalculate = false;
							if (item.BarLocation.Y <= barItem.BarLocation.Y)
								item.InternalSetTop(barItem.Top - item.Height);
							else
								item.InternalSetTop(barItem.Bottom);
							m_IsRecalculate = true;
							if (IsFullWidth) FixItemsSizes();
							return;
						}
						else
						{
							if (!CanAccommodate())
							{
								if (item.BarLocation.Y < item.Location.Y)
								{
									x = item.Location.Y + dif;
									if (x < item.BarLocation.Y)
										x = item.BarLocation.Y;
									if (x < barItem.Bottom)
									{
										if (barItem.BarLocation.Y < item.BarLocation.Y)
											x = barItem.Bottom;
									}
									m_IsRecalculate = false;
									item.InternalSetTop(x);
									m_IsRecalculate = true;
								}
								else if (!item.IsFullShown)
								{
									x2 = item.Height - dif;
									if (x2 > item.FullWidth)
										x2 = item.FullWidth;
									if (item.Height < x2)
									{
										x3 = x2 - item.Height;
										item.Height = x2;
										AlignTop(item, x3);
										dif = dif + x3;
									}
								}
							}
						}
					}
					else
					{
						rec = Rectangle.Intersect(item.Bounds, barItem.Bounds);
						if (rec.Width > 0 && rec.Height > 0)
						{
							m_IsRecalculate = false;
							if (item.BarLocation.Y <= barItem.BarLocation.Y && barItem.Top > 0)
								item.InternalSetTop(barItem.Top - item.Height);
							else
								item.InternalSetTop(barItem.Bottom);
							m_IsRecalculate = true;
							return;
						}
						else
						{
							if (!CanAccommodate() && dif > 0)
							{
								if (item.BarLocation.Y > item.Location.Y)
								{
									if (item.IsFullShown)
									{
										x = item.Location.Y + dif;
										if (x > item.BarLocation.Y)
											x = item.BarLocation.Y;
										m_IsRecalculate = false;
										item.InternalSetTop(x);
										m_IsRecalculate = true;
									}
									else
									{
										x4 = item.Height + dif;
										if (x4 > item.FullWidth)
											x4 = item.FullWidth;
										if (item.Height < x4)
										{
											x3 = x4 - item.Height;
											item.Height = x4;
											AlignTop(item, x3);
											dif = dif - x3;
										}
									}
								}
								else if (!item.IsFullShown)
								{
									int maxDimension = item.Height + dif;
									if (maxDimension > item.FullWidth)
										maxDimension = item.FullWidth;
									if (item.Height < maxDimension)
									{
										int difference = maxDimension - item.Height;
										item.Height = maxDimension;
										AlignTop(item, difference);
										dif = dif - difference;
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Walks the point right past any other bar that starts at the same X and belongs to the
		/// row barItem last had, refreshing that bar's layout first when flagged, and repeats from
		/// the new point until no such bar starts there.
		/// </summary>
		private Point ControlPosition(UICommandBar barItem, Point point)
		{
			Point newPoint = point;
			foreach (UICommandBar bar in this.Items)
			{
				if (bar != barItem)
				{
					if (bar.Location.X == newPoint.X)
					{
						if (bar.RowIndex == barItem.m_SavedRowIndex)
						{
							if (bar.m_IsRefreshBarItemLocation)
								bar.RefreshLayout(true);
							newPoint = new Point(bar.Right, newPoint.Y);
							return ControlPosition(barItem, newPoint);
						}
					}
				}
			}
			return newPoint;
		}

		#region IUICommandBarItemContainer Members

		/// <summary>
		/// Reports initializing when there is no rebar or its layout is locked.
		/// </summary>
		bool IUICommandBarItemContainer.IsInitializing
		{
			get 
			{
				return m_UIRebar == null || m_UIRebar.LayoutLock; 
			}
		}

		/// <summary>
		/// Takes a newly added bar into the row. The bar is marked as loading until the end, and
		/// the mark is also cleared on the early-return path. The handlers added below must match
		/// the ones removed in OnBarRemoved.
		/// </summary>
		void IUICommandBarItemContainer.OnBarAdded(UICommandBar commandBar)
		{
			commandBar.m_IsBarItemCollectionLoader = true;
			if (commandBar.m_IsRefreshBarItemLocation)
			{
				commandBar.ParentRow = this;
				commandBar.RefreshLayout(true);
			}

			int totalSize;
			if (FacedHorizontally)
			{
				totalSize = CalculateBarItemsW();
				// When the row is too narrow for the bars' partial widths, the row is reflowed and
				// the method returns early if the new bar has moved elsewhere.
				if (this.Bounds.Width > 0 && this.Bounds.Width < totalSize)
				{
					LeftBubble();
					// Returning here leaves the Resize and VisibleChanged handlers unattached,
					// which is correct only because the bar is no longer in this row.
					if (! Items.Contains(commandBar))
					{
						RecalculateWidth();
						if (this.IsFullWidth)
							FixItemsSizes();
						commandBar.m_IsBarItemCollectionLoader = false;
						return;
					}
				}
				else
				{
					commandBar.Top = this.Bounds.Top;

					// The rebar is updated when this is the first bar or the bar is taller than
					// the row, since the row height may change.
					if (Items.Count == 1 || this.Bounds.Height < commandBar.Height)
						m_UIRebar.PerformUpdateRebar();
				}
			}
			else
			{
				commandBar.Left = this.Bounds.Left;

				if (Items.Count == 1 || this.Bounds.Width < commandBar.Width)
					m_UIRebar.PerformUpdateRebar();
			}

			commandBar.ParentRow = this;
			commandBar.Resize += new EventHandler(this.OnBarResize);
			commandBar.VisibleChanged += new EventHandler(this.InvalidateLayout);

			RecalculateWidth();
			if (Items.Count > 1)
			{
				if (this.FacedHorizontally)
				{
					totalSize = this.GetMaxPushLeft(commandBar);
					// A bar added at position 0 while other bars lie ahead of it goes just after
					// the last bar in sort order, or the second-last when it is itself last. For
					// example, a neighbour with BarLocation.X 200 puts it at 201.
					if (commandBar.Location.X == 0 && totalSize > 0)
					{
						ArrayList list = Items.GetCollectionBySortDirection(m_FacedHorizontally, false);
						if (list.Count > 0)
						{
							UICommandBar bItem = (UICommandBar)list[list.Count - 1];

							if (bItem == commandBar && list.Count > 1)
							{
								bItem = (UICommandBar)list[list.Count - 2];
							}
							
							int locstamp = bItem.BarLocation.X + 1;
							commandBar.SetBarLocation(new Point(locstamp, commandBar.BarLocation.Y));
							commandBar.InternalSetLeft(locstamp);
						}
					}
				}
				else
				{
					totalSize = GetMaxPushTop(commandBar);
					if (commandBar.Location.Y == 0 && totalSize > 0)
					{
						ArrayList list = Items.GetCollectionBySortDirection(m_FacedHorizontally, false);
						if (list.Count > 0)
						{
							UICommandBar bItem = (UICommandBar)list[list.Count - 1];

							if (bItem == commandBar && list.Count > 1)
							{
								bItem = (UICommandBar)list[list.Count - 2];
							}
							
							int locstamp = bItem.BarLocation.Y + 1;
							commandBar.SetBarLocation(new Point(commandBar.BarLocation.X, locstamp));
							commandBar.InternalSetTop(locstamp);
						}
					}
				}
			}

			// Without a layout loader, a bar still at 0 is moved past same-row bars sharing its
			// position, then its current Location becomes its preferred BarLocation.
			if (m_UIRebar != null && m_UIRebar.m_Manager != null && m_UIRebar.m_Manager.LayoutLoader == null)
			{
				if (FacedHorizontally)
				{
					if (commandBar.Location.X == 0)
					{
						Point point = commandBar.Location;
						foreach (UICommandBar bar in this.Items)
						{
							if (bar != commandBar)
							{
								if (bar.Location.X == point.X)
								{
									if (bar.RowIndex == commandBar.m_SavedRowIndex)
									{
										if (bar.m_IsRefreshBarItemLocation)
											bar.RefreshLayout(true);
										point = new Point(bar.Right, point.Y);
									}
								}
							}
						}

						commandBar.Location = point;
					}
				}
				else
				{
					if (commandBar.Location.Y == 0)
					{
						Point point = commandBar.Location;
						foreach (UICommandBar bar in this.Items)
						{
							if (bar != commandBar)
							{
								if (bar.m_IsRefreshBarItemLocation)
									bar.RefreshLayout(true);

								// Vertical rows take the bottom of each other bar in turn, so the
								// last one in collection order decides the position.
								point = new Point(point.X, bar.Bottom);
							}
						}
						commandBar.Location = point;
					}
				}
				commandBar.SetBarLocation(commandBar.Location);
			}

			if (this.IsFullWidth)
				FixItemsSizes();

			commandBar.RefreshPartialWidth();
			commandBar.m_IsBarItemCollectionLoader = false;

			FixSelfSize();
		}

		/// <summary>
		/// Unhooks the bar's handlers and reflows what remains. An emptied normal row removes
		/// itself from the rebar's Rows. An emptied wrapped row asks its owner to FixSelfSize
		/// unless bubbling, and a row with bars left moves them back toward their preferred places.
		/// </summary>
		void IUICommandBarItemContainer.OnBarRemoved(UICommandBar commandBar)
		{
			if (m_RowIndex == -1 && this.Items.Count > 0)
				this.YControllerDelta = commandBar.RowIndex;

			commandBar.ParentRow = null;
			commandBar.Resize -= new EventHandler(this.OnBarResize);
			commandBar.VisibleChanged -= new EventHandler(this.InvalidateLayout);

			RecalculateWidth();
			if (this.Items.Count == 0)
			{
				if (! this.IsWrapped)
					m_UIRebar.Rows.Remove(this);
				else if (! this.m_IsBubbling)
					m_ParentBarItem.FixSelfSize();
			}
			else
				LeftBubble(true);

			if (! this.m_IsBubbling)
			{
				this.m_UIRebar.PerformUpdateRebar();
				FixSelfSize();
			}
		}

		/// <summary>
		/// Full refresh: recompute the cached width, update the rebar, then rebalance against
		/// parent rows.
		/// </summary>
		void IUICommandBarItemContainer.Invalidate()
		{
			RecalculateWidth();
			this.m_UIRebar.PerformUpdateRebar();
			FixSelfSize();
		}
		#endregion

		/// <summary>
		/// Does nothing on wrapped rows. For each visible bar of this row that allows
		/// recalculation, the bar snaps to its preferred BarLocation when the pixel just beside it
		/// is free. With shouldFix, a bar sitting left of its preferred spot checks the pixel past
		/// its far edge, so it can move back toward that spot.
		/// </summary>
		internal void LeftBubble(bool shouldFix)
		{
			if (this.IsWrapped) return;

			ArrayList barItems = Items.GetCollectionBySortDirection(m_FacedHorizontally, false);
			foreach (UICommandBar bItem in barItems)
			{
				if ((bItem.Visible) &&
					(bItem.ParentRow == this) &&
					(bItem.IsRecalculateEnabled()))
				{
						if (m_FacedHorizontally)
						{
							if (AlignWithUp(bItem, shouldFix && bItem.BarLocation.X > bItem.Location.X))
								bItem.InternalSetLeft(bItem.BarLocation.X);
						}
						else if (AlignWithUp(bItem, shouldFix && bItem.BarLocation.Y > bItem.Location.Y))
								bItem.InternalSetTop(bItem.BarLocation.Y);
				}
			}
		}

		/// <summary>
		/// Probes one pixel outside bItem: before its left edge, or above its top when vertical, or
		/// just past the far edge when shouldFix. It returns true when no visible bar covers that
		/// point. The probe lies outside bItem's own bounds, so only other bars can block it.
		/// </summary>
		private bool AlignWithUp(UICommandBar bItem, bool shouldFix)
		{
			int actRow, actCol;
			if (m_FacedHorizontally)
			{
				actRow = bItem.Bounds.Y;
				actCol = bItem.Bounds.X - 1;
				if (shouldFix)
					actCol = bItem.Bounds.Right + 1;
			}
			else
			{
				actRow = bItem.Bounds.Y - 1;
				actCol = bItem.Bounds.X;
				if (shouldFix)
					actRow = bItem.Bounds.Bottom + 1;
			}

			foreach (UICommandBar item in Items)
				if ((item.Visible) && (item.Bounds.Contains(actCol, actRow)))
					return false;

			return true;
		}

		#region IUICommandBarItemContainer Members

		/// <summary>
		/// Needs m_UIRebar to be set; it returns the rebar's command manager.
		/// </summary>
		UICommandManager IUICommandBarItemContainer.GetCommandManagerOwner()
		{
			return this.m_UIRebar.CommandManager;
		}
		#endregion

	}
}
