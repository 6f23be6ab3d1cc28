/*
 * Lays out the command bars that share one row of a rebar along a single axis, chosen by
 * horizontal, using Left/Width/OriginalPos.X or Top/Height/OriginalPos.Y. The row keeps its bounds
 * in alo and the summed full length of its visible bars in totalLength, which k() must refresh
 * before a(Rectangle) or e() read it. Bar attach and detach arrive through the Janusk members, and
 * bar Resize and VisibleChanged events arrive through the two handlers. Each change moves, widens
 * or repacks sibling bars so that they do not overlap and drift back toward OriginalPos. The alq
 * flag is cleared around internal moves so that the Resize events they raise do not re-enter
 * a(UICommandBar). Most paths finish with f().
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;

namespace Janus.Windows.UI.CommandBars
{
	internal partial class Janusi : Janusk
	{
		/// <summary>
		/// Owning rebar: the row calls p() and a(this) on it after layout changes, and it removes
		/// itself from its Rows when its last bar leaves.
		/// </summary>
		private UIRebar rebar;

		/// <summary>
		/// Bars held by this row; Janusk.a(UICommandBar) subscribes the row's handlers to each one
		/// and Janusk.b removes them.
		/// </summary>
		private UICommandBarCollection commandBars;

		/// <summary>
		/// Sum of FullLenght over visible bars only, rebuilt from scratch by k(); it is stale after
		/// an add, remove or visibility change until k() runs.
		/// </summary>
		private int totalLength;

		/// <summary>
		/// Stored and returned by g() and d(int) only; no layout code in this row reads it.
		/// </summary>
		private int rowPosition;

		/// <summary>
		/// Janusk.b treats -1 as unset and then copies the removed bar's RowIndex into it.
		/// </summary>
		private int rowIndex;

		/// <summary>
		/// True lays bars out along X using Left and Width; false lays them out along Y using Top
		/// and Height.
		/// </summary>
		private bool horizontal;

		/// <summary>
		/// Row bounds. a(Rectangle) replaces them, and a(UICommandBar) grows their height or width
		/// to fit a taller or wider bar.
		/// </summary>
		public Rectangle alo;

		/// <summary>
		/// When set, a(UICommandBar) still fixes the row size and bar length but skips moving the
		/// resized bar back into the row.
		/// </summary>
		internal bool alp;

		/// <summary>
		/// Layout guard: a(UICommandBar) does nothing while this is false, and IsRowFull then
		/// reports full. Internal moves clear it and then set it back.
		/// </summary>
		internal bool alq;

		/// <summary>
		/// Returns the row's own collection, not a copy.
		/// </summary>
		public UICommandBarCollection h()
		{
			return commandBars;
		}

		/// <summary>
		/// Computes an X coordinate for commandBar from the bars ahead of and behind it. Outside
		/// m() mode it is the sum of the full lengths of visible bars ordered before it: lower
		/// OriginalPos.X, or an equal one with a smaller Location.X. In m() mode a full-row bar
		/// gets 0. Otherwise the result is the larger of the preceding bars' MinSize sum and
		/// alo.Right minus the following bars' full lengths minus its own. Example: Right 500,
		/// following 300, own 150 gives 50; preceding minimums of 80 give 80.
		/// </summary>
		internal int f(UICommandBar commandBar)
		{
			int offset = 0;
			int trailing;
			if (!m())
			{
				foreach (UICommandBar item in commandBars)
				{
					if (item.Visible && item != commandBar && item.OriginalPos.X <= commandBar.OriginalPos.X && (item.OriginalPos.X < commandBar.OriginalPos.X || item.Location.X < commandBar.Location.X))
					{
						offset += item.FullLenght;
					}
				}
			}
			else
			{
				if (commandBar.IsFullRow)
				{
					return 0;
				}
				offset = 0;
				trailing = 0;
				foreach (UICommandBar item2 in commandBars)
				{
					if (item2.Visible && item2 != commandBar)
					{
						// Ties on both OriginalPos.X and Location.X fall back to Index, so two
						// stacked bars never both count each other as preceding.
						if (item2.OriginalPos.X <= commandBar.OriginalPos.X && (item2.OriginalPos.X < commandBar.OriginalPos.X || item2.Location.X < commandBar.Location.X || (item2.Location.X == commandBar.Location.X && item2.Index < commandBar.Index)))
						{
							offset += item2.MinSize;
						}
						else
						{
							trailing += item2.FullLenght;
						}
					}
				}
				int limit = alo.Right - trailing - commandBar.FullLenght;
				if (limit > offset)
				{
					return limit;
				}
			}
			return offset;
		}

		/// <summary>
		/// Vertical counterpart of f(UICommandBar): it compares OriginalPos.Y and Location.Y and
		/// uses alo.Bottom as the far edge.
		/// </summary>
		internal int g(UICommandBar commandBar)
		{
			int offset = 0;
			int trailing;
			if (!m())
			{
				foreach (UICommandBar item in commandBars)
				{
					if (item.Visible && item != commandBar && item.OriginalPos.Y <= commandBar.OriginalPos.Y && (item.OriginalPos.Y < commandBar.OriginalPos.Y || item.Location.Y < commandBar.Location.Y))
					{
						offset += item.FullLenght;
					}
				}
			}
			else
			{
				if (commandBar.IsFullRow)
				{
					return 0;
				}
				offset = 0;
				trailing = 0;
				foreach (UICommandBar item2 in commandBars)
				{
					if (item2.Visible && item2 != commandBar)
					{
						if (item2.OriginalPos.Y <= commandBar.OriginalPos.Y && (item2.OriginalPos.Y < commandBar.OriginalPos.Y || item2.Location.Y < commandBar.Location.Y || (item2.Location.Y == commandBar.Location.Y && item2.Index < commandBar.Index)))
						{
							offset += item2.MinSize;
						}
						else
						{
							trailing += item2.FullLenght;
						}
					}
				}
				int limit = alo.Bottom - trailing - commandBar.FullLenght;
				if (limit > offset)
				{
					return limit;
				}
			}
			return offset;
		}

		/// <summary>
		/// Stops at the first bar whose bf() is true; an empty row gives false.
		/// </summary>
		internal bool e()
		{
			foreach (UICommandBar item in h())
			{
				if (item.bf())
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Acts only in m() mode, measuring the row's width or height as the orientation dictates.
		/// First, the first non-full-row bar longer than the row is made Wrappable. Otherwise, when
		/// the row holds two or more bars, the first bar not fully shown is flagged after every bar
		/// gets a3(). The method handles at most one bar per call and returns true if it changed
		/// something.
		/// </summary>
		internal bool l()
		{
			if (m())
			{
				int length = alo.Width;
				if (!horizontal)
				{
					length = alo.Height;
				}
				foreach (UICommandBar item in commandBars)
				{
					if (!item.IsFullRow && item.FullLenght > length)
					{
						item.a3();
						item.Wrappable = InheritableBoolean.True;
						item.a6();
						return true;
					}
				}
				if (commandBars.Count > 1)
				{
					foreach (UICommandBar item2 in commandBars)
					{
						if (!item2.IsFullShown)
						{
							foreach (UICommandBar item3 in commandBars)
							{
								item3.a3();
							}
							item2.apw = true;
							// Assigning RowIndex its current value runs the property setter again.
							item2.RowIndex = item2.RowIndex;
							item2.a6();
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Hidden bars are left out, so a bar that becomes visible only counts after the next call.
		/// </summary>
		internal void k()
		{
			totalLength = 0;
			foreach (UICommandBar item in commandBars)
			{
				if (item.Visible)
				{
					totalLength += item.FullLenght;
				}
			}
		}

		/// <summary>
		/// Computes a Y coordinate for commandBar measured from the far end. Outside m() mode it
		/// starts at alo.Bottom minus its own full length and subtracts each visible bar lying
		/// beyond it. In m() mode it sums the full lengths of the bars before it and the MinSize of
		/// itself and the bars after it or tied with it. If the two overrun alo.Bottom, the result
		/// is pulled back. Example: 200 before, minimums 150, Bottom 300 gives 150.
		/// </summary>
		internal int b(UICommandBar commandBar)
		{
			int position = 0;
			int minSizes;
			if (!m())
			{
				position = alo.Bottom - commandBar.FullLenght;
				foreach (UICommandBar item in commandBars)
				{
					if (item.Visible && item != commandBar && item.OriginalPos.Y >= commandBar.OriginalPos.Y && item.Location.Y > commandBar.Location.Y)
					{
						position -= item.FullLenght;
					}
				}
			}
			else
			{
				minSizes = commandBar.MinSize;
				foreach (UICommandBar item2 in commandBars)
				{
					if (item2.Visible && item2 != commandBar)
					{
						if (item2.OriginalPos.Y > commandBar.OriginalPos.Y || (item2.OriginalPos.Y == commandBar.OriginalPos.Y && item2.Location.Y <= commandBar.Location.Y))
						{
							minSizes += item2.MinSize;
							continue;
						}
						position += item2.FullLenght;
					}
				}
				if (position + minSizes > alo.Bottom)
				{
					position = alo.Bottom - minSizes;
				}
			}
			return position;
		}

		/// <summary>
		/// Horizontal counterpart of b(UICommandBar) using OriginalPos.X and alo.Right; unlike it,
		/// the result is clamped so it is never below 0.
		/// </summary>
		internal int h(UICommandBar commandBar)
		{
			int position = 0;
			int minSizes;
			if (!m())
			{
				position = alo.Right - commandBar.FullLenght;
				foreach (UICommandBar item in commandBars)
				{
					if (item.Visible && item != commandBar && item.OriginalPos.X >= commandBar.OriginalPos.X && item.Location.X > commandBar.Location.X)
					{
						position -= item.FullLenght;
					}
				}
			}
			else
			{
				minSizes = commandBar.MinSize;
				foreach (UICommandBar item2 in commandBars)
				{
					if (item2.Visible && item2 != commandBar)
					{
						if (item2.OriginalPos.X > commandBar.OriginalPos.X || (item2.OriginalPos.X == commandBar.OriginalPos.X && item2.Location.X <= commandBar.Location.X))
						{
							minSizes += item2.MinSize;
							continue;
						}
						position += item2.FullLenght;
					}
				}
				if (position + minSizes > alo.Right)
				{
					position = alo.Right - minSizes;
				}
			}
			if (position < 0)
			{
				return 0;
			}
			return position;
		}

		/// <summary>
		/// Plain accessor pairs for rowPosition, rowIndex and horizontal follow; the setters only
		/// store the value and trigger no layout.
		/// </summary>
		public int g()
		{
			return rowPosition;
		}

		public void d(int value)
		{
			rowPosition = value;
		}

		public int j()
		{
			return rowIndex;
		}

		public void c(int value)
		{
			rowIndex = value;
		}

		public bool d()
		{
			return horizontal;
		}

		public void a(bool value)
		{
			horizontal = value;
		}

		/// <summary>
		/// True as soon as any bar in the row has a non-null aqy; an empty row gives false.
		/// </summary>
		public bool c()
		{
			foreach (UICommandBar item in commandBars)
			{
				if (item.aqy != null)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Largest aqb among visible bars that have no FloatingBar; 0 when the row is empty or
		/// every bar floats or is hidden.
		/// </summary>
		public int i()
		{
			int max = 0;
			foreach (UICommandBar item in h())
			{
				if (item.Visible && item.FloatingBar == null && item.aqb > max)
				{
					max = item.aqb;
				}
			}
			return max;
		}

		/// <summary>
		/// Calls cc() on every bar, hidden ones included; most layout paths in this row end here.
		/// </summary>
		public void f()
		{
			foreach (UICommandBar item in h())
			{
				item.cc();
			}
		}

		/// <summary>
		/// Packs the visible bars end to end, starting at 0, in the order that
		/// commandBars.a(horizontal, false) returns. A bar is moved only when it is not already in
		/// place, and the next start is its far edge. Example: widths 100 and 80 put them at 0 and
		/// 100. Nothing happens while the row has zero width or height.
		/// </summary>
		public void n()
		{
			ArrayList arrayList = commandBars.a(horizontal, false);
			int position = 0;
			if (alo.Width == 0 || alo.Height == 0)
			{
				return;
			}
			foreach (UICommandBar item in arrayList)
			{
				if (item.Visible)
				{
					if (horizontal)
					{
						if (item.Left != position)
						{
							item.b(position);
						}
						position = item.Right;
					}
					else
					{
						if (item.Top != position)
						{
							item.a(position);
						}
						position = item.Bottom;
					}
				}
			}
		}

		/// <summary>
		/// Applies new row bounds. It skips when rebar.aww is null, when the parent form is
		/// minimized, or when the bounds are unchanged. When the row shrinks while wider than its
		/// bars, delta is measured from totalLength because the empty slack absorbs part of the
		/// shrink. Example: old 800, bars 600, new 500 gives -100 rather than -300.
		/// </summary>
		public void a(Rectangle bounds)
		{
			if (rebar.aww == null || (rebar.aww.ParentForm != null && rebar.aww.ParentForm.WindowState == FormWindowState.Minimized))
			{
				return;
			}
			if (bounds != alo)
			{
				int delta = 0;
				if (horizontal)
				{
					if (bounds.Width < alo.Width)
					{
						if (alo.Width > totalLength)
						{
							delta = bounds.Width - totalLength;
						}
						else
						{
							delta = bounds.Width - alo.Width;
						}
					}
					else
					{
						delta = bounds.Width - alo.Width;
					}
				}
				else if (bounds.Height < alo.Height)
				{
					if (alo.Height > totalLength)
					{
						delta = bounds.Height - totalLength;
					}
					else
					{
						delta = bounds.Height - alo.Height;
					}
				}
				else
				{
					delta = bounds.Height - alo.Height;
				}
				// alo must hold the new bounds before the bars are aligned, since the loop reads
				// alo.Top and alo.Left.
				alo = bounds;
				foreach (UICommandBar item in commandBars)
				{
					if (item.IsFullRow)
					{
						item.Bounds = bounds;
					}
					else if (horizontal)
					{
						item.Top = alo.Top;
					}
					else
					{
						item.Left = alo.Left;
					}
				}
				if (delta != 0)
				{
					k();
					if (m())
					{
						GetTotalMinSize();
						if (horizontal)
						{
							b(delta);
						}
						else
						{
							a(delta);
						}
					}
					else
					{
						// Outside m() mode bars are only returned toward their original positions,
						// probing ahead of them when the row grew.
						b(delta > 0);
					}
				}
				f();
			}
		}

		/// <summary>
		/// Includes hidden bars, unlike totalLength.
		/// </summary>
		private int GetTotalMinSize()
		{
			int total = 0;
			foreach (UICommandBar item in commandBars)
			{
				total += item.MinSize;
			}
			return total;
		}

		/// <summary>
		/// A bar that becomes visible gets a6() first. Then totalLength is rebuilt so the new
		/// visible set counts, bars are returned toward their original places, and the rebar and
		/// bars are refreshed.
		/// </summary>
		private void OnCommandBarVisibleChanged(object sender, EventArgs e)
		{
			UICommandBar uICommandBar = (UICommandBar)sender;
			if (uICommandBar.Visible)
			{
				uICommandBar.a6();
			}
			k();
			b(true);
			rebar.p();
			f();
		}

		private void OnCommandBarResize(object sender, EventArgs e)
		{
			a(sender as UICommandBar);
		}

		/// <summary>
		/// Reacts to a bar's resize; it returns at once while alq is false or the row is empty. The
		/// row first grows to the bar's height (or width) when the bar is alone or larger. Then, if
		/// e() asks for more length than the bar has, the bar is lengthened and the method returns
		/// before f(). Otherwise, unless alp is set, a bar that overruns the row's far edge in m()
		/// mode is pulled back inside it.
		/// </summary>
		internal void a(UICommandBar commandBar)
		{
			if (!alq || commandBars.Count == 0)
			{
				return;
			}
			if (horizontal)
			{
				if (commandBars.Count == 1 || alo.Height < commandBar.Height)
				{
					alo.Height = commandBar.Height;
					rebar.a(this);
				}
				int width = e(commandBar);
				if (width > commandBar.Width)
				{
					commandBar.Width = width;
					return;
				}
				if (!alp && alo.Width > 0)
				{
					if (m())
					{
						if (commandBar.Left + commandBar.Width > alo.Right)
						{
							commandBar.b(alo.Right - commandBar.Width);
						}
					}
					else
					{
						// Outside m() mode the bar is re-placed at its current Left so that b(int)
						// on the bar runs again.
						commandBar.b(commandBar.Left);
					}
				}
			}
			else
			{
				if (commandBars.Count == 1 || alo.Width < commandBar.Width)
				{
					alo.Width = commandBar.Width;
					rebar.a(this);
				}
				int height = e(commandBar);
				if (height > commandBar.Height)
				{
					commandBar.Height = height;
					return;
				}
				if (!alp && alo.Height > 0)
				{
					if (m())
					{
						// The vertical limit is alo.Bottom - 1, and a bar that fits triggers a
						// full repack through n(); the horizontal branch has neither.
						if (commandBar.Top + commandBar.Height > alo.Bottom - 1)
						{
							commandBar.a(alo.Bottom - 1 - commandBar.Height);
						}
						else
						{
							n();
						}
					}
					else
					{
						commandBar.a(commandBar.Top);
					}
				}
			}
			f();
		}

		/// <summary>
		/// Reports full when alq is false, so internal moves never take the sliding and widening
		/// paths. Otherwise it compares the summed visible widths (or heights) to the row: 300 +
		/// 250 against 500 is full.
		/// </summary>
		private bool IsRowFull()
		{
			if (!alq)
			{
				return true;
			}
			if (horizontal)
			{
				int width = 0;
				foreach (UICommandBar item in commandBars)
				{
					if (item.Visible)
					{
						width += item.Width;
					}
				}
				return width >= alo.Width;
			}
			int height = 0;
			foreach (UICommandBar item2 in commandBars)
			{
				if (item2.Visible)
				{
					height += item2.Height;
				}
			}
			return height >= alo.Height;
		}

		/// <summary>
		/// Returns the row's width (or height) as a limit. In m() mode it lowers this to the
		/// nearest Left (or Top) of a visible bar that has an original position not before
		/// commandBar and starts beyond commandBar's current start.
		/// </summary>
		internal int c(UICommandBar commandBar)
		{
			int limit;
			if (horizontal)
			{
				limit = alo.Width;
				if (m())
				{
					foreach (UICommandBar item in commandBars)
					{
						if (item.Visible && commandBar != item && item.OriginalPos.X >= commandBar.OriginalPos.X)
						{
							if (item.Left < limit && commandBar.Left < item.Left)
							{
								limit = item.Left;
							}
						}
					}
				}
			}
			else
			{
				limit = alo.Height;
				if (m())
				{
					foreach (UICommandBar item2 in commandBars)
					{
						if (item2.Visible && commandBar != item2 && item2.OriginalPos.Y >= commandBar.OriginalPos.Y)
						{
							if (item2.Top < limit && commandBar.Top < item2.Top)
							{
								limit = item2.Top;
							}
						}
					}
				}
			}
			return limit;
		}

		/// <summary>
		/// Computes the length a bar should have, never below its MinSize. Unless the bars' total
		/// reaches the row length, MinSize is returned. Fully shown neighbours subtract their
		/// current width, and every neighbour adds its full length to othersLength. Example: row
		/// 600, total 700, others 450 give 150, which becomes MinSize 200 if that is larger.
		/// </summary>
		internal int e(UICommandBar commandBar)
		{
			int minSize;
			int availableWidth;
			bool allFullShown;
			int othersLength;
			int availableHeight;
			bool allFullShownVertical;
			int othersLengthVertical;
			if (horizontal)
			{
				minSize = commandBar.MinSize;
				availableWidth = alo.Width;
				allFullShown = true;
				othersLength = 0;
				foreach (UICommandBar item in commandBars)
				{
					if (item.Visible && commandBar != item)
					{
						if (!item.IsFullShown)
						{
							allFullShown = false;
						}
						else
						{
							availableWidth -= item.Width;
						}
						othersLength += item.FullLenght;
					}
				}
				if (totalLength >= alo.Width)
				{
					// An exact fit with every neighbour fully shown uses the space they leave. If
					// that space is not above MinSize, the else branch is not tried and MinSize is
					// returned.
					if (allFullShown && totalLength == alo.Width)
					{
						if (availableWidth > minSize)
						{
							return availableWidth;
						}
					}
					else if (alo.Width - othersLength > minSize)
					{
						return alo.Width - othersLength;
					}
				}
			}
			else
			{
				minSize = commandBar.MinSize;
				availableHeight = alo.Height;
				allFullShownVertical = true;
				othersLengthVertical = 0;
				foreach (UICommandBar item2 in commandBars)
				{
					if (item2.Visible && commandBar != item2)
					{
						if (!item2.IsFullShown)
						{
							allFullShownVertical = false;
						}
						else
						{
							availableHeight -= item2.Height;
						}
						othersLengthVertical += item2.FullLenght;
					}
				}
				if (totalLength >= alo.Height)
				{
					if (allFullShownVertical && totalLength == alo.Height)
					{
						if (availableHeight > minSize)
						{
							return availableHeight;
						}
					}
					else if (alo.Height - othersLengthVertical > minSize)
					{
						return alo.Height - othersLengthVertical;
					}
				}
			}
			return minSize;
		}

		/// <summary>
		/// Adjusts the siblings after commandBar's width changed by delta; recursive calls pass the
		/// amount a sibling grew. An overlapping sibling is moved to the side its OriginalPos.X
		/// puts it on, and the loop then stops. With negative delta and a row that is not full,
		/// siblings pushed right slide back by delta, no further than OriginalPos.X or
		/// commandBar.Right. Partly shown siblings widen instead, capped at FullLenght.
		/// </summary>
		internal void b(UICommandBar commandBar, int delta)
		{
			foreach (UICommandBar item in commandBars)
			{
				if (item.Visible && item != commandBar)
				{
					if (delta < 0)
					{
						Rectangle intersection = Rectangle.Intersect(item.Bounds, commandBar.Bounds);
						if (intersection.Width > 0 && intersection.Height > 0)
						{
							alq = false;
							if (item.OriginalPos.X <= commandBar.OriginalPos.X)
							{
								item.b(commandBar.Left - item.Width);
							}
							else
							{
								item.b(commandBar.Right);
							}
							alq = true;
							if (m())
							{
								n();
							}
							// Only the first overlapping sibling is handled per call.
							break;
						}
						if (!IsRowFull())
						{
							if (item.OriginalPos.X < item.Location.X)
							{
								int left = item.Location.X + delta;
								if (left < item.OriginalPos.X)
								{
									left = item.OriginalPos.X;
								}
								if (left < commandBar.Right)
								{
									left = commandBar.Right;
								}
								alq = false;
								item.b(left);
								alq = true;
							}
							else if (!item.IsFullShown)
							{
								int width = item.Width - delta;
								if (width > item.FullLenght)
								{
									width = item.FullLenght;
								}
								if (item.Width < width)
								{
									int grown = width - item.Width;
									item.Width = width;
									b(item, grown);
									// The growth is handed on recursively and delta moves toward
									// zero: delta -40, width 60 and full 80 give width 80, grown
									// 20, and delta -20 left.
									delta += grown;
								}
							}
						}
					}
					else
					{
						Rectangle intersection2 = Rectangle.Intersect(item.Bounds, commandBar.Bounds);
						if (intersection2.Width > 0 && intersection2.Height > 0)
						{
							alq = false;
							// A bar that would go before commandBar is placed after it instead
							// when commandBar starts at 0, since nothing fits to its left.
							if (item.OriginalPos.X <= commandBar.OriginalPos.X && commandBar.Left > 0)
							{
								item.b(commandBar.Left - item.Width);
							}
							else
							{
								item.b(commandBar.Right);
							}
							alq = true;
							break;
						}
						// With positive delta, siblings left of their OriginalPos.X slide forward
						// if fully shown, capped at OriginalPos.X, and otherwise widen. Any other
						// partly shown sibling widens too, and each growth is taken off delta.
						if (!IsRowFull() && delta > 0)
						{
							if (item.OriginalPos.X > item.Location.X)
							{
								if (item.IsFullShown)
								{
									int left2 = item.Location.X + delta;
									if (left2 > item.OriginalPos.X)
									{
										left2 = item.OriginalPos.X;
									}
									alq = false;
									item.b(left2);
									alq = true;
								}
								else
								{
									int width2 = item.Width + delta;
									if (width2 > item.FullLenght)
									{
										width2 = item.FullLenght;
									}
									if (item.Width < width2)
									{
										int grown2 = width2 - item.Width;
										item.Width = width2;
										b(item, grown2);
										delta -= grown2;
									}
								}
							}
							else if (!item.IsFullShown)
							{
								int width3 = item.Width + delta;
								if (width3 > item.FullLenght)
								{
									width3 = item.FullLenght;
								}
								if (item.Width < width3)
								{
									int grown3 = width3 - item.Width;
									item.Width = width3;
									b(item, grown3);
									delta -= grown3;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Vertical counterpart of b(UICommandBar, int) using Top, Height, Bottom and
		/// OriginalPos.Y, with the same overlap, slide, widen and recursion rules.
		/// </summary>
		internal void a(UICommandBar commandBar, int delta)
		{
			foreach (UICommandBar item in commandBars)
			{
				if (item.Visible && item != commandBar)
				{
					if (delta < 0)
					{
						Rectangle intersection = Rectangle.Intersect(item.Bounds, commandBar.Bounds);
						if (intersection.Width > 0 && intersection.Height > 0)
						{
							alq = false;
							if (item.OriginalPos.Y <= commandBar.OriginalPos.Y)
							{
								item.a(commandBar.Top - item.Height);
							}
							else
							{
								item.a(commandBar.Bottom);
							}
							alq = true;
							if (m())
							{
								n();
							}
							break;
						}
						if (!IsRowFull())
						{
							if (item.OriginalPos.Y < item.Location.Y)
							{
								int top = item.Location.Y + delta;
								if (top < item.OriginalPos.Y)
								{
									top = item.OriginalPos.Y;
								}
								if (top < commandBar.Bottom)
								{
									top = commandBar.Bottom;
								}
								alq = false;
								item.a(top);
								alq = true;
							}
							else if (!item.IsFullShown)
							{
								int height = item.Height - delta;
								if (height > item.FullLenght)
								{
									height = item.FullLenght;
								}
								if (item.Height < height)
								{
									int grown = height - item.Height;
									item.Height = height;
									a(item, grown);
									delta += grown;
								}
							}
						}
					}
					else
					{
						Rectangle intersection2 = Rectangle.Intersect(item.Bounds, commandBar.Bounds);
						if (intersection2.Width > 0 && intersection2.Height > 0)
						{
							alq = false;
							if (item.OriginalPos.Y <= commandBar.OriginalPos.Y && commandBar.Top > 0)
							{
								item.a(commandBar.Top - item.Height);
							}
							else
							{
								item.a(commandBar.Bottom);
							}
							alq = true;
							break;
						}
						if (!IsRowFull() && delta > 0)
						{
							if (item.OriginalPos.Y > item.Location.Y)
							{
								if (item.IsFullShown)
								{
									int top2 = item.Location.Y + delta;
									if (top2 > item.OriginalPos.Y)
									{
										top2 = item.OriginalPos.Y;
									}
									alq = false;
									item.a(top2);
									alq = true;
								}
								else
								{
									int height2 = item.Height + delta;
									if (height2 > item.FullLenght)
									{
										height2 = item.FullLenght;
									}
									if (item.Height < height2)
									{
										int grown2 = height2 - item.Height;
										item.Height = height2;
										a(item, grown2);
										delta -= grown2;
									}
								}
							}
							else if (!item.IsFullShown)
							{
								int height3 = item.Height + delta;
								if (height3 > item.FullLenght)
								{
									height3 = item.FullLenght;
								}
								if (item.Height < height3)
								{
									int grown3 = height3 - item.Height;
									item.Height = height3;
									a(item, grown3);
									delta -= grown3;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns true when the row has no rebar, else the rebar's awm.
		/// </summary>
		bool Janusk.a()
		{
			if (rebar == null)
			{
				return true;
			}
			return rebar.awm;
		}

		/// <summary>
		/// Attaches a bar by aligning it to the row's top (or left) edge and subscribing the
		/// handlers. Each attach must be paired with Janusk.b, which unsubscribes them, or the
		/// handlers would run twice. totalLength is rebuilt before any layout. In m() mode the
		/// bar's own coordinate is applied again and the row is repacked.
		/// </summary>
		void Janusk.a(UICommandBar commandBar)
		{
			if (horizontal)
			{
				commandBar.Top = alo.Top;
				if (commandBars.Count == 1 || alo.Height < commandBar.Height)
				{
					rebar.p();
				}
			}
			else
			{
				commandBar.Left = alo.Left;
				if (commandBars.Count == 1 || alo.Width < commandBar.Width)
				{
					rebar.p();
				}
			}
			commandBar.Resize += OnCommandBarResize;
			commandBar.VisibleChanged += OnCommandBarVisibleChanged;
			commandBar.RebarRow = this;
			k();
			if (m())
			{
				if (horizontal)
				{
					commandBar.b(commandBar.Location.X);
				}
				else
				{
					commandBar.a(commandBar.Location.Y);
				}
				n();
			}
			commandBar.a6();
			f();
		}

		/// <summary>
		/// Detaches a bar: it clears RebarRow, drops the handlers and rebuilds totalLength. An
		/// empty row then removes itself from rebar.Rows; otherwise bars are returned toward their
		/// original positions.
		/// </summary>
		void Janusk.b(UICommandBar commandBar)
		{
			if (rowIndex == -1 && commandBars.Count > 0)
			{
				// An unset row index (-1) takes the departing bar's RowIndex while other bars
				// remain.
				c(commandBar.RowIndex);
			}
			commandBar.RebarRow = null;
			commandBar.Resize -= OnCommandBarResize;
			commandBar.VisibleChanged -= OnCommandBarVisibleChanged;
			k();
			if (commandBars.Count == 0)
			{
				rebar.Rows.Remove(this);
			}
			else
			{
				b(true);
			}
			rebar.p();
			f();
		}

		/// <summary>
		/// Refreshes after an outside change: it rebuilds totalLength before the rebar's p() and
		/// the bars' cc() run.
		/// </summary>
		void Janusk.a()
		{
			k();
			rebar.p();
			f();
		}

		/// <summary>
		/// Returns each visible bar that sits away from its original position back to OriginalPos
		/// in a single step, but only when IsPositionFree finds the adjacent pixel empty. grow
		/// probes ahead of the bar when its original place lies forward; otherwise the probe is
		/// behind it.
		/// </summary>
		internal void b(bool grow)
		{
			foreach (UICommandBar item in commandBars)
			{
				if (item.Visible && item.IsNotOriginalPosition)
				{
					if (horizontal)
					{
						if (IsPositionFree(item, grow && item.OriginalPos.X > item.Location.X))
						{
							item.b(item.OriginalPos.X);
						}
					}
					else if (IsPositionFree(item, grow && item.OriginalPos.Y > item.Location.Y))
					{
						item.a(item.OriginalPos.Y);
					}
				}
			}
		}

		/// <summary>
		/// Probes one point just outside commandBar along the row axis: X - 1, or Right + 1 when
		/// after, on its top row. Example: X 100 and width 50 probe 99 or 151. It returns false if
		/// any visible bar's Bounds contain the point, the bar itself included.
		/// </summary>
		private bool IsPositionFree(UICommandBar commandBar, bool after)
		{
			int x;
			int y;
			if (horizontal)
			{
				y = commandBar.Bounds.Y;
				x = commandBar.Bounds.X - 1;
				if (after)
				{
					x = commandBar.Bounds.Right + 1;
				}
			}
			else
			{
				y = commandBar.Bounds.Y - 1;
				x = commandBar.Bounds.X;
				if (after)
				{
					y = commandBar.Bounds.Bottom + 1;
				}
			}
			foreach (UICommandBar item in commandBars)
			{
				if (item.Visible && item.Bounds.Contains(x, y))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Hands out the rebar's CommandManager, so the row needs a rebar here.
		/// </summary>
		UICommandManager Janusk.a()
		{
			return rebar.CommandManager;
		}
	}
}
