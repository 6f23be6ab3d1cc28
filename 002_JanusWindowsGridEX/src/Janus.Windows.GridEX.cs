/*
 * Adds pointer hit testing over table and card layouts, hover tracking that drives tooltips and
 * highlighted items, row fetching through a cache, and layout, image and tree-line settings to the
 * grid. Mouse movement enters through OnMouseMove and f(MouseEventArgs). A held button continues a
 * pressed-item, column-resize or row-drag operation; with no button, c(x, y) finds the item under
 * the pointer and d(JNSCK) updates both the highlight and, through c(JNSCK), the tooltip. Every
 * JNSBF passes through g(JNSBF), which returns the current row, the single filter row, a cached
 * GridEXRow, or a new one that is cached after OnLoadingRow. Most property setters store the value
 * and call o only when it changes.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Security.Policy;
using System.Security.Principal;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.GridEX.Internal;
using System.Windows.Forms.VisualStyles;
using System.Text.RegularExpressions;


namespace Janus.Windows.GridEX
{
	public partial class GridEX : ScrollableBase, ISupportInitialize, IFormatStyleOwner, IJanusXmlLayoutsSupport, IJanusControl, ITextBoxOwner
	{
		/// <summary>
		/// Commits pending data first when azy.b() is true, passes the table to axm.a().a, calls
		/// table.cht, then scrolls the current Row into view before o.
		/// </summary>
		internal void k(GridEXTable table)
		{
			aj();
			if (azy != null && azy.b())

			{
				UpdateData();

			}
			axm.a().a(table);
			table.cht();
			EnsureVisible(Row);
			o();
		}

		/// <summary>
		/// Does more than k: it saves the current column and the current row's JNSBF, clears the
		/// current row and the selection, passes the table to axm.a().b, and then restores the
		/// position from what it saved.
		/// </summary>
		internal void l(GridEXTable table)
		{
			try
			{
				GridEXColumn column = azz;
				JNSBF currentRow = null;
				if (azy != null)
				{
					currentRow = azy.a();
				}
				Cursor cursor = Cursor.Current;
				Cursor.Current = Cursors.WaitCursor;
				aj();
				if (azy != null && azy.b())

				{
					UpdateData();

				}
				// azn is true only while the current row is cleared and the table is reloaded, and
				// azz stays null over the same span until the saved column is put back.
				azn = true;
				d((GridEXRow)null);
				azz = null;
				// bad is true only for the duration of SelectedItems.Clear().
				bad = true;
				SelectedItems.Clear();
				bad = false;
				if (axm != null && axm.a() != null)
				{
					axm.a().b(table);
				}
				table.cht();
				azn = false;
				azz = column;
				// When axk is positive, the saved row is reused only if its m() is still true, and
				// t(currentRow.ajk) and af reposition onto it; otherwise the current row becomes
				// 0. When axk is not positive, k(-1) is called.
				if (axk > 0)
				{
					if (currentRow != null && currentRow.m())
					{
						t(currentRow.ajk);
						af();
					}
					else
					{
						Row = 0;
					}
				}
				else
				{
					k(-1);
				}
				p();
				Cursor.Current = cursor;
			}
			catch
			{
			}
			finally
			{
				o();
				azw.c();
				av();
			}

		}

		/// <summary>
		/// Returns the innermost visible (anh) item under the point. Bounds come from ccr() mapped
		/// through a(..., amw), and an item's visible children in amo are tested before the item
		/// itself. In table view a row matches when y lies from amj.Y to amj.Y + amg, both ends
		/// inclusive. For example, with amj.Y = 40 and amg = 20 the range is 40..60, so at y = 60
		/// an earlier row in list order wins over a row starting at 60.
		/// </summary>
		JNSCK c(int x, int y)
		{
			if (this.axx == View.TableView)
			{
				if (aye != null)
				{
					// aye is scanned before ayd, so a row in aye is preferred when rows from both
					// lists overlap vertically.
					foreach (JNSCJ layoutRow in aye)
					{
						if (y >= layoutRow.amj.Y && y <= layoutRow.amj.Y + layoutRow.amg)
						{
							for (int index = 0; index < layoutRow.amd.Count; index++)
							{
								JNSCK item = (JNSCK)layoutRow.amd[index];
								if (item.anh)
								{
									Rectangle bounds = this.a(item.ccr(), item.amw);
									if (bounds.Contains(x, y))
									{
										if (item.amo != null)
										{
											foreach (JNSCK child in item.amo)
											{
												if (child.anh)
												{
													bounds = this.a(child.ccr(), child.amw);
													if (bounds.Contains(x, y))
													{
														return child;
													}
												}
											}
										}
										return item;
									}
								}
							}
						}
					}
				}
				if (ayd != null)
				{
					foreach (JNSCJ layoutRow in ayd)
					{
						if (y >= layoutRow.amj.Y && y <= layoutRow.amj.Y + layoutRow.amg)
						{
							for (int index = 0; index < layoutRow.amd.Count; index++)
							{
								JNSCK item = (JNSCK)layoutRow.amd[index];
								if (item.anh)
								{
									Rectangle bounds = this.a(item.ccr(), item.amw);
									if (bounds.Contains(x, y))
									{
										if (item.amo != null)
										{
											foreach (JNSCK child in item.amo)
											{
												if (child.anh)
												{
													bounds = this.a(child.ccr(), child.amw);
													if (bounds.Contains(x, y))
													{
														return child;
													}
												}
											}
										}
										return item;
									}
								}
							}
						}
					}
				}
			}
			else
			{
				// Card view first finds a card whose mapped cck() rectangle contains the point and
				// then searches only that card's items.
				if (ayc != null)
				{
					foreach (JNSCH card in ayc)
					{
						if (this.a(card.cck(), false).Contains(x, y))
						{
							// Items are walked from last to first, so a later item in alq wins
							// where items overlap.
							for (int index = card.alq.Count - 1; index >= 0; index--)
							{
								JNSCK item = (JNSCK)card.alq[index];
								if (item.anh)
								{
									Rectangle bounds = this.a(item.ccr(), item.amw);
									if (bounds.Contains(x, y))
									{
										if (item.amo != null)
										{
											foreach (JNSCK child in item.amo)
											{
												if (child.anh)
												{
													bounds = this.a(child.ccr(), child.amw);
													if (bounds.Contains(x, y))
													{
														return child;
													}
												}
											}
										}
										return item;
									}
								}
							}
						}
					}
				}
			}
			// The miss result is JNSCK.a() rather than null; d(int, int) reads ank from the result
			// without a null check.
			return JNSCK.a();
		}

		/// <summary>
		/// Matches by Y alone and treats the end as exclusive: amj.Y = 40 and amg = 20 cover
		/// 40..59. Points outside ClientRectangle return null.
		/// </summary>
		JNSCJ b(Point point)
		{
			if (!ClientRectangle.Contains(point))
			{
				return null;
			}
			if (aye != null)
			{
				foreach (JNSCJ layoutRow in aye)
				{
					if (point.Y >= layoutRow.amj.Y && point.Y < layoutRow.amj.Y + layoutRow.amg)
					{
						return layoutRow;
					}
				}
			}
			if (ayd != null)
			{
				foreach (JNSCJ layoutRow in ayd)
				{
					if (point.Y >= layoutRow.amj.Y && point.Y < layoutRow.amj.Y + layoutRow.amg)
					{
						return layoutRow;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Tests cck() directly, without the a(..., false) mapping that c(x, y) applies to cards.
		/// </summary>
		JNSCH c(Point point)
		{
			if (!ClientRectangle.Contains(point))
			{
				return null;
			}
			if (ayc != null)
			{
				foreach (JNSCH card in ayc)
				{
					if (card.cck().Contains(point))
					{
						return card;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Runs only when the hovered item changes. It hides the tooltip when nothing is hovered,
		/// or when the item is the current cell's item from a(azy, azz) while EditMode is EditOff.
		/// Otherwise it resets wrapping and size, picks text by item type and passes the screen
		/// bounds to azi.
		/// </summary>
		void c(JNSCK item)
		{
			if (azh != item)
			{
				azh = item;
				if (azh == null || (azh == this.a(azy, azz)) && EditMode == EditMode.EditOff)
				{
					J();
				}
				else
				{
					K();
					string toolTipText = global::b.a("");
					Point location = Point.Empty;
					azi.a(false);
					azi.a(new Size(0, 0));
					switch (item.ank)
					{
						case LayoutItemType.Cell:
						case LayoutItemType.TotalRowCell:
						case LayoutItemType.GroupTotalCell:
						case LayoutItemType.CardCell:
							{
								// azh is already set, so a cell without a row keeps the tooltip
								// hidden until the hover moves to another item.
								if (item.amz == null || item.amz.GridEXRow == null)
								{

									J();
									return;
								}

								// Text from the cell's own b() takes priority over the column's
								// CellToolTip setting.
								if (item.amz.GridEXRow.Cells[item.ana].b().Length > 0)
								{
									toolTipText = item.amz.GridEXRow.Cells[item.ana].b();
								}
								else
								{
									if (item.ana != null)
									{
										switch (item.ana.a())
										{
											case CellToolTip.UseCellToolTipText:
												{
													toolTipText = item.amz.GridEXRow.Cells[item.ana].a();
													break;
												}
											case CellToolTip.UseHeaderToolTip:
												{
													toolTipText = item.ana.HeaderToolTip;
													break;
												}
											// Shows the text only when the measured item.a() is
											// larger than the cell. For example, text 120x16 in a
											// cell 80x18 shows because 120 > 80. The location is
											// the cell's top-left corner in screen coordinates;
											// with WordWrap the width is capped at the cell width
											// (80) and the height is left at 0.
											case CellToolTip.TruncatedText:
												{
													Size size = item.ccr().Size;
													if (item.a().Width <= size.Width && item.a().Height <= size.Height)
													{
														break;
													}
													location = this.a(item.ccr(), item.amw).Location;
													location = PointToScreen(location);
													toolTipText = item.a();
													if (item.ana.WordWrap)
													{
														azi.a(true);
														azi.a(new Size(size.Width, 0));
													}
													break;
												}
										}
									}
								}
								break;
							}
						case LayoutItemType.ColumnHeader:
						case LayoutItemType.CardHeader:
							{
								toolTipText = item.ana.HeaderToolTip;
								break;
							}
						case LayoutItemType.ColumnSetHeader:
							{
								toolTipText = item.ann.HeaderToolTip;
								break;
							}
						case LayoutItemType.RowHeader:
						case LayoutItemType.CardCaption:
							{
								if (item.amz != null && item.amz.GridEXRow != null)
								{
									toolTipText = item.amz.GridEXRow.b();
								}
								break;
							}
					}
					// location stays Point.Empty for every case except truncated text.
					azi.alg = location;
					azi.a(global::b.a(""));
					Rectangle bounds = this.a(azh.ccr(), azh.amw);
					bounds.Location = PointToScreen(bounds.Location);
					azi.akp = bounds;
					azi.a(toolTipText);
				}
			}
		}

		/// <summary>
		/// Calls azi.d() only if the tooltip object was ever created; the tooltip paths call it
		/// when no text should show.
		/// </summary>
		void J()
		{
			if (azi != null)
			{
				azi.d();
			}
		}

		/// <summary>
		/// Creates the JNSCE on first use, owned by this grid; c(JNSCK) calls this before touching
		/// azi.
		/// </summary>
		void K()
		{
			if (azi == null)
			{
				azi = new JNSCE(this);
			}
		}

		/// <summary>
		/// The tooltip follows every new item, but the highlight (ams) is kept only when
		/// item.a(iq.a()) is true; otherwise azj becomes null. The previous item is unmarked and
		/// passed to e first. A null item clears both the tooltip and the highlight.
		/// </summary>
		void d(JNSCK item)
		{
			try
			{
				if (azj != item)
				{
					if (azj != null)
					{
						azj.ams = false;
						e(azj);
					}
					if (item != null)
					{
						c(item);
						if (item.a(iq.a()))
						{
							azj = item;
							azj.ams = true;
							e(azj);
						}
						else
						{
							azj = null;
						}
					}
					else
					{
						c((JNSCK)null);
						azj = null;
					}
				}
			}
			catch
			{
			}

		}

		/// <summary>
		/// Returns true when the move was consumed. It returns false only after the hover hit test
		/// has run and base.OnMouseMove has been called.
		/// </summary>
		internal bool f(MouseEventArgs args)
		{
			if (!ayb)
			{
				base.OnMouseMove(args);
				return true;
			}
			if (args.Button != MouseButtons.None)
			{
				if (B() != null)
				{
					g(args);
				}
				if (ayv != -1)
				{
					// x is clamped for the call to b(x, y): with a client area starting at 0, both
					// x = -20 and x = 600 become 1.
					int x = args.X;
					if (x < ClientRectangle.X || x > ClientRectangle.Right)
					{
						x = ClientRectangle.X + 1;
					}
					b(x, args.Y);
				}
				else if (ayz != Rectangle.Empty)
				{
					// Leaving the ayz rectangle raises OnRowDrag once with ayu; clearing ayz
					// prevents a repeat on later moves.
					if (!ayz.Contains(args.X, args.Y))
					{
						OnRowDrag(new RowDragEventArgs(ayu));
						ayz = Rectangle.Empty;
					}
				}
			}
			else
			{
				b((JNSCK)null);
			}
			// While azb, ayq or azg is set, each move goes only to H, G or I, and hover tracking
			// and base.OnMouseMove are skipped.
			if (azb)
			{
				H();
				return true;
			}
			if (ayq)
			{
				G();
				return true;
			}
			if (azg)
			{
				I();
				return true;
			}

			// When ayj is set and the pointer leaves ayk, the state is reset; a(point) is called
			// only when azf was 1.
			if (ayj && ayk.Contains(args.X, args.Y) == false)
			{

				ayj = false;
				int state = azf;
				if (state == 1)
				{
					a(new Point(args.X, args.Y));
				}

				ayk = Rectangle.Empty;
				azf = 0;

				return true;
			}
			// Hover is hit-tested only with no button held, so highlights do not change during
			// drags.
			if (args.Button == MouseButtons.None)
			{
				JNSCK item = c(args.X, args.Y);
				d(item);
			}
			base.OnMouseMove(args);
			return false;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			f(e);
		}

		/// <summary>
		/// Updates amt as the pointer leaves or re-enters the pressed item while the button is
		/// held. For CellDownButton or CellUpButton it also calls bae.j().w() on re-entry and v()
		/// on leaving. e(ayo) runs only when the state flips.
		/// </summary>
		void g(MouseEventArgs args)
		{
			if (B().d())
			{
				if (this.a(B().ccr(), B().amw).Contains(args.X, args.Y))
				{
					if (ayo.amt == false)
					{
						B().amt = true;
						if (ayo.ank == LayoutItemType.CellDownButton || ayo.ank == LayoutItemType.CellUpButton)
						{
							if (bae != null && bae.j() != null)
							{
								bae.j().w();
							}
						}
						e(ayo);
					}
				}
				else
				{
					if (ayo.amt)
					{
						B().amt = false;
						if (ayo.ank == LayoutItemType.CellDownButton || ayo.ank == LayoutItemType.CellUpButton)
						{
							if (bae != null && bae.j() != null)
							{
								bae.j().v();
							}
						}
						e(ayo);
					}
				}
			}
		}

		/// <summary>
		/// Returns true for RowHeader, GroupIndent and Connector. A Cell counts only when x + axy
		/// &lt; 7 and the item has a row: with axy = 0, x = 5 gives 7 - 5 = 2 &gt; 0 (true), while
		/// x = 7 gives false.
		/// </summary>
		bool d(int x, int y)
		{
			HitTest(x, y);
			JNSCK item = c(x, y);
			switch (item.ank)
			{
				case LayoutItemType.RowHeader:
				case LayoutItemType.GroupIndent:
				case LayoutItemType.Connector:
					return true;
				case LayoutItemType.Cell:
					if (((7 - (x + axy)) > 0) && (item.amz.GridEXRow != null))
					{
						return true;
					}
					break;
				default:
					return false;
			}

			return false;
		}

		/// <summary>
		/// Clears the highlight and the tooltip through d(null) once the pointer leaves the
		/// control.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			d((JNSCK)null);
		}

		/// <summary>
		/// Returns a Cell or CardCell of a Link column only when it has non-empty text from a(),
		/// or, with a row present, when ccs() &gt;= 0 or a(O()) is non-null.
		/// </summary>
		JNSCK e(int x, int y)
		{
			JNSCK item = c(x, y);
			if (item != null)
			{
				if (item.ank == LayoutItemType.Cell || (item.ank == LayoutItemType.CardCell))
				{
					if (item.ana != null && item.ana.ColumnType == ColumnType.Link)
					{
						if (item.a() != null && item.a().Length > 0)
						{
							return item;
						}
						if (item.amz != null && item.amz.GridEXRow != null)
						{
							object cell = item.amz.GridEXRow.Cells[item.ana];
							if (item.ccs() >= 0 || item.a(O()) != null)
							{
								return item;
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Looks only in a ColumnHeader layout row. Each header's sizing zone is 5 px wide and
		/// starts 3 px before its right edge, or its left edge in right-to-left layout. For a
		/// header spanning 100..200, Contains accepts x from 197 to 201. The first header whose
		/// zone holds the point decides the result: the item if AllowSize is set, otherwise null.
		/// </summary>
		JNSCK f(int x, int y)
		{
			Point point = new Point(x, y);
			JNSCJ layoutRow = b(point);
			if (layoutRow != null && layoutRow.ami == LayoutRowType.ColumnHeader)
			{
				bool allowSize = false;
				foreach (JNSCK item in layoutRow.amd)
				{
					Rectangle bounds = this.a(item.ccr(), item.amw);
					if (item.ank == LayoutItemType.ColumnHeader || item.ank == LayoutItemType.ColumnSetHeader)
					{
						Rectangle sizingArea;
						if (RightToLeft == RightToLeft.No)
						{
							sizingArea = new Rectangle(bounds.Right - 3, bounds.Top, 5, bounds.Height);
						}
						else
						{
							sizingArea = new Rectangle(bounds.Left - 3, bounds.Top, 5, bounds.Height);
						}
						if (sizingArea.Contains(point))
						{
							if (item.ank == LayoutItemType.ColumnHeader)
							{
								allowSize = item.ana.AllowSize;
								if (allowSize)
								{
									return item;
								}
								else
								{
									return null;
								}
							}
							else if (item.ank == LayoutItemType.ColumnSetHeader)
							{
								allowSize = item.ann.AllowSize;
								if (allowSize)
								{
									return item;
								}
								else
								{
									return null;
								}
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the index of the first bav rectangle that contains the point after a(..., false)
		/// mapping, or -1.
		/// </summary>
		int g(int x, int y)
		{
			if (bav != null)
			{
				for (int index = 0; index < bav.Length; index++)
				{
					Rectangle bounds = this.a(bav[index], false);
					if (bounds.Contains(x, y))
					{
						return index;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Searches only ayd rows and returns layoutRow.e for the row whose ExpandBox or
		/// GroupExpandBox is hit.
		/// </summary>
		int h(int x, int y)
		{
			if (ayd == null)
			{
				return -1;
			}
			foreach (JNSCJ layoutRow in ayd)
			{
				foreach (JNSCK item in layoutRow.amd)
				{
					if (item.ank == LayoutItemType.ExpandBox || item.ank == LayoutItemType.GroupExpandBox)
					{
						Rectangle bounds = this.a(item.ccr(), item.amw);
						if (bounds.Contains(x, y))
						{
							return layoutRow.e;
						}
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Returns card.a() for the card whose CardExpandBox is hit, or -1.
		/// </summary>
		int i(int x, int y)
		{
			if (ayc == null)
			{
				return -1;
			}
			foreach (JNSCH card in ayc)
			{
				foreach (JNSCK item in card.alq)
				{
					if (item.ank == LayoutItemType.CardExpandBox)
					{
						Rectangle bounds = this.a(item.ccr(), item.amw);
						if (bounds.Contains(x, y))
						{
							return card.a();
						}
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// d and e toggle the state, so they are called only when the current state differs from
		/// the requested one; this makes repeated calls with the same value idempotent.
		/// </summary>
		internal void a(JNSBF row, bool expanded)
		{
			if (axx == View.TableView)
			{
				if (row.c() != expanded)
				{
					d(row);
				}
			}
			else
			{
				if (row.d() != expanded)
				{
					e(row);
				}
			}
		}

		internal void d(JNSBF row)
		{
			// Only rows whose type has q() true, or Record rows, are toggled.
			if (row.a().q() || row.a() == InternalRowType.Record)
			{
				row.a(!row.c());
				o();
			}
		}

		internal void e(JNSBF row)
		{
			// Toggles card expansion only while baw is true.
			if (baw)
			{
				row.b(!row.d());
				o();
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Obsolete("'GroupByBoxInfoText' will be removed in future versions. Use GridEX.BuiltInTexts(GridEXBuiltInText.GroupByBoxInfo) instead.")]
		public string GroupByBoxInfoText
		{
			get
			{
				return BuiltInTexts[GridEXBuiltInText.GroupByBoxInfo];
			}
			set
			{
				BuiltInTexts[GridEXBuiltInText.GroupByBoxInfo] = value;
			}
		}

		[DefaultValue(true), Category("Table View"), Description("Determines whether the 'Group By Box' should be drawn.")]
		public bool GroupByBoxVisible
		{
			get
			{
				return azk;
			}
			set
			{
				if (value != azk)
				{
					azk = value;
					o();
				}
			}
		}

		/// <summary>
		/// Values below 9 throw: 8 is rejected and 9 is accepted.
		/// </summary>
		[DefaultValue(18), Category("Table View"), Description("The distance, in pixels, to indent each of the child tables.")]
		public int Indent
		{
			get
			{
				return azl;
			}
			set
			{
				if (value < 9)
				{
					throw new ArgumentOutOfRangeException(global::b.a("ᒲᓗᓍᓎᓗᓝᒉᓙᓛᓘᓙᓎᓛᓝᓢᒉᓖᓞᓜᓝᒉᓋᓎᒉᓐᓛᓎᓊᓝᓎᓛᒉᓝᓑᓊᓗᒉᓘᓛᒉᓎᓚᓞᓊᓕᒉᓝᓘᒉᒢᒗ"));
				}
				if (value != azl)
				{
					azl = value;
					o();
				}
			}
		}

		[DefaultValue(16), Category("Table View"), Description("The distance, in pixels, to indent group levels.")]
		public int GroupIndent
		{
			get
			{
				return azm;
			}
			set
			{
				// Uses the same lower bound of 9 as Indent, but throws without a message.
				if (value < 9)
				{
					throw new ArgumentOutOfRangeException();
				}
				if (value != azm)
				{
					azm = value;
					o();
				}
			}
		}

		[DefaultValue(SelectionMode.SingleSelection), Category("Behavior"), Description("Determines how the user can select rows in the control.")]
		public SelectionMode SelectionMode
		{
			get
			{
				return azo;
			}
			set
			{
				// Only stores the value; no redraw is requested.
				if (value != azo)
				{
					azo = value;
				}
			}
		}

		[DefaultValue(CellSelectionMode.EntireRow), Category("Behavior"), Description("Determines how the selected cell is highlighted.")]
		public CellSelectionMode CellSelectionMode
		{
			get
			{
				return azp;
			}
			set
			{
				// Calls o even when the value has not changed.
				azp = value;
				o();
			}
		}

		[Category("Appearance"), DefaultValue(true), Description("Indicates whether tree lines should be drawn in hierarchical mode.")]
		public bool TreeLines
		{
			get
			{
				return azq;
			}
			set
			{
				if (value != azq)
				{
					azq = value;
					o();
				}
			}
		}

		[Category("Appearance"), Description("The color of tree lines in hierarchical mode.")]
		public Color TreeLineColor
		{
			get
			{
				return azr;
			}
			// Does not touch azs or azt; L and M rebuild their pens with the new color only after
			// N has cleared them.
			set
			{
				if (value != azr)
				{
					azr = value;
					o();
				}
			}
		}

		public void ResetTreeLineColor()
		{
			TreeLineColor = SystemColors.ControlDark;
		}

		/// <summary>
		/// ControlDark is the reset value, so the color is serialized only when it differs from it.
		/// </summary>
		public bool ShouldSerializeTreeLineColor()
		{
			return !azr.Equals(SystemColors.ControlDark);
		}

		/// <summary>
		/// Creates the solid pen once and reuses it until N disposes it.
		/// </summary>
		Pen L()
		{
			if (azs == null)
			{
				azs = new Pen(azr);
			}
			return azs;
		}

		/// <summary>
		/// Builds the pen with JNSBA.a from azr and Color.Empty and caches it the same way as L.
		/// </summary>
		Pen M()
		{
			if (azt == null)
			{
				azt = JNSBA.a(azr, Color.Empty);
			}
			return azt;
		}

		/// <summary>
		/// Disposes both pens and nulls the fields, so the next L or M call builds new pens from
		/// the current azr; then it calls axo.cho when axo exists, and iq.cei.
		/// </summary>
		void N()
		{
			if (azs != null)
			{
				azs.Dispose();
				azs = null;
			}
			if (azt != null)
			{
				azt.Dispose();
				azt = null;
			}
			if (axo != null)
			{
				axo.cho();
			}
			iq.cei();
		}

		[Description("Indicates whether the control should display hierarchical tables."), Category("Behavior"), DefaultValue(false)]
		public bool Hierarchical
		{
			get
			{
				return azu;
			}
			set
			{
				// axm.a().cea and o run only when axm exists; ShowFieldChooser runs only when bbg
				// is set; av always runs on a change.
				if (value != azu)
				{
					azu = value;
					if (axm != null)
					{
						axm.a().cea();
						o();
					}
					if (bbg != null)
					{
						ShowFieldChooser();
					}
					av();
				}
			}
		}

		[Category("Appearance"), DefaultValue((string)null), Description("The ImageList that contains the images used in the control.")]
		public ImageList ExternalImageList
		{
			get
			{
				return azv;
			}
			set
			{
				if (value != azv)
				{
					azv = value;
					o();
				}
			}
		}

		protected override ImageList GetControlImageList()
		{
			return O();
		}

		/// <summary>
		/// A GridEXDropDown bound through bnd uses its owner grid's list. Otherwise the internal
		/// list is used when bcn selects it, else azv, which may be null.
		/// </summary>
		internal ImageList O()
		{
			if (this is GridEXDropDown)
			{
				GridEXDropDown dropDown = (GridEXDropDown)this;
				if (dropDown.bnd != null)
				{
					return dropDown.bnd.GridEX.O();
				}
			}
			if (bcn == ImageSource.InternalImageList)
			{
				return InternalImageList;
			}
			return azv;
		}

		/// <summary>
		/// The external list is bounds-checked: with 3 images, index 3 returns null. Bad indexes
		/// into the internal list reach the catch, which also returns null.
		/// </summary>
		Image h(int imageIndex)
		{
			try
			{
				if (bcn == ImageSource.InternalImageList)
				{
					return InternalImageList.Images[imageIndex];
				}
				if (azv != null)
				{
					if (imageIndex >= 0 && imageIndex < azv.Images.Count)
					{
						return azv.Images[imageIndex];
					}
					else
					{
						return null;
					}
				}
				return null;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Returns (0, 0) when no image list is in use.
		/// </summary>
		internal Size P()
		{
			if (bcn == ImageSource.InternalImageList)
			{
				return InternalImageList.ImageSize;
			}
			if (azv != null)
			{
				return azv.ImageSize;
			}
			return new Size(0, 0);
		}

		internal void m(GridEXTable table)
		{
			aq();
			o();
		}

		/// <summary>
		/// Marks cached GroupFooter and TotalRow objects with bto before azw.d(). If the current
		/// row is one of those types, it is cleared and fetched again by its position.
		/// </summary>
		internal void Q()
		{
			int rowPosition;
			if (axm == null)
			{
				return;
			}
			axm.a().cea();
			foreach (GridEXRow row in azw)
			{
				if (row.RowType == RowType.GroupFooter || row.RowType == RowType.TotalRow)
				{
					row.bto = true;
				}
			}
			azw.d();
			if (azy != null)
			{
				if (azy.RowType == RowType.GroupFooter || azy.RowType == RowType.TotalRow)
				{
					rowPosition = Row;
					this.d((GridEXRow)null);
					this.d(GetRow(rowPosition));
				}
			}
			o();
		}

		/// <summary>
		/// Returns null when Row equals emptyCurrentRow or when the lookup throws.
		/// </summary>
		public GridEXRow GetRow()
		{
			try
			{
				if (Row != emptyCurrentRow)
				{
					return GetRow(Row);
				}
				else
				{
					return null;
				}
			}
			catch
			{
				return null;
			}
		}

		public GridEXRow GetRow(int rowPosition)
		{
			JNSBF row = axm.a().a(rowPosition);
			return g(row);
		}

		public GridEXRow GetRow(object dataRow)
		{
			JNSBF row = axm.a().a(dataRow);
			if (row == null)
			{
				return null;
			}
			return g(row);
		}

		/// <summary>
		/// Returns an empty array when cdy() is null; each entry goes through g, so cached row
		/// objects are reused.
		/// </summary>
		public GridEXRow[] GetRows()
		{
			JNSCT rows = axm.a().cdy();
			if (rows == null)
			{
				return new GridEXRow[0];
			}
			GridEXRow[] result = new GridEXRow[rows.Count];
			for (int index = 0; index < rows.Count; index++)
			{
				result[index] = g(rows.a(index));
			}
			return result;
		}

		public GridEXRow GetTotalRow()
		{
			// Returns null unless axo exists and axo.m() is true.
			if (axo != null && axo.m())
			{
				JNSBF row = axm.a().d();
				return g(row);
			}
			return null;
		}

		internal GridEXRow b(JNSBF row, bool prepare)
		{
			if (prepare)
			{
				this.a(row);
			}
			return g(row);
		}

		/// <summary>
		/// Acts only when the cache holds this exact instance for row.a(); any other GridEXRow for
		/// the same data is ignored.
		/// </summary>
		internal void c(GridEXRow row)
		{
			GridEXRow cachedRow = azw.a(row.a());
			if (cachedRow == row)
			{
				row.bto = true;
				azw.d();
				o();
			}
		}

		/// <summary>
		/// Same lookup order as g, but it never reads or writes the cache, so each call creates a
		/// new object unless the row is the current one.
		/// </summary>
		internal GridEXRow f(JNSBF row)
		{
			if (azy != null && row == azy.a())
			{
				return azy;
			}
			if (row == null)
			{
				return null;
			}
			GridEXRow gridRow = new GridEXRow(row, this);
			if (row.a() != InternalRowType.NewRecord)
			{
				OnLoadingRow(new RowLoadEventArgs(gridRow));
			}
			this.a(gridRow, false);
			return gridRow;
		}

		/// <summary>
		/// Checks in order: the current row, null, the cache, the shared filter row from R, and
		/// finally a new object. A new row raises OnLoadingRow unless it is a NewRecord, and it is
		/// cached before a(gridRow, false) runs.
		/// </summary>
		internal GridEXRow g(JNSBF row)
		{
			if (azy != null && row == azy.a())
			{
				return azy;
			}
			if (row == null)
			{
				return null;
			}
			GridEXRow gridRow = azw.a(row);
			if (gridRow == null)
			{
				if (row.a() == InternalRowType.FilterRow)
				{
					gridRow = R();
				}
				else
				{
					if (azy != null && row == azy.a())
					{
						gridRow = azy;
					}
					else
					{
						gridRow = new GridEXRow(row, this);
						if (row.a() != InternalRowType.NewRecord)
						{
							OnLoadingRow(new RowLoadEventArgs(gridRow));
						}
						azw.a(gridRow);
						this.a(gridRow, false);
					}
				}
			}
			return gridRow;
		}

		/// <summary>
		/// The filter row is built once from axm.a().c(), and the same instance is returned
		/// afterwards.
		/// </summary>
		internal GridEXRow R()
		{
			if (azx == null)
			{
				azx = new GridEXRow(axm.a().c(), this);
			}
			return azx;
		}

		[Browsable(false)]
		public GridEXRow FilterRow
		{
			// Creates the filter row on demand only when bbf is not FilterMode.None; otherwise it
			// returns azx, which may be null.
			get
			{
				if (azx == null && bbf != FilterMode.None)
				{
					azx = R();
				}
				return azx;
			}
		}

		/// <summary>
		/// Never returns less than 1: a count of 0 from base.i().c() gives 1.
		/// </summary>
		int S()
		{
			if (base.i().c() > 0)
			{
				return base.i().c();
			}
			return 1;
		}

		/// <summary>
		/// keyData includes modifiers, so only the bare arrow, Home, End and F2 keys match here;
		/// combinations such as Shift+Up fall through to base.IsInputKey.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Up:
					{
						return true;
					}
				case Keys.Down:
					{
						return true;
					}
				case Keys.Left:
					{
						return true;
					}
				case Keys.Right:
					{
						return true;
					}
				case Keys.Home:
					{
						return true;
					}
				case Keys.End:
					{
						return true;
					}
				case Keys.F2:
					{
						return true;
					}
			}
			return base.IsInputKey(keyData);
		}
	}
}
