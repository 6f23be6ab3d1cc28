/*
 * Carries out an interactive move or resize of a UICommandBar, one screen point at a time.
 * c(Point) handles each pointer step and takes one of four paths: it resizes a floating bar by
 * changing its row count, docks the bar into one of the manager's four rebars, slides it along its
 * current rebar row, or floats it at the pointer. c() ends the operation: it removes this object
 * from the application's message filters, restores the saved cursor and notifies the manager and
 * the bar. While the filter is installed, some messages end the operation and others are
 * swallowed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.Internal;
using NativeMethods = Janus.Windows.UI.BRARORA;

namespace Janus.Windows.UI.CommandBars
{
	internal class Janusd : IMessageFilter
	{
		/// <summary>
		/// Selects the ResizeFloatingBar branch: Janusl.b is compared with the floating bar's Left,
		/// c with its right side, a with its Top and d with its bottom; Janusl.e turns resizing off
		/// even when isResizing is set.
		/// </summary>
		private Janusl resizeEdge;
		private UICommandBar commandBar;
		internal UICommandManager akd;
		/// <summary>
		/// Cursor handle returned by SetCursor, kept so c() can put it back; zero means there is
		/// nothing to restore.
		/// </summary>
		private nint previousCursor;
		/// <summary>
		/// Once true, c(Point) skips TryDock and stops updating OriginalPos on the bar's axis, so
		/// the bar only slides along its row.
		/// </summary>
		private bool movingInRow;
		/// <summary>
		/// Cleared by DockToRebar whenever the bar changes row or asks for a new row, which stops
		/// the switch into movingInRow.
		/// </summary>
		private bool canMoveInRow;
		private Point origin;
		internal Janusb g;
		internal Rectangle h;
		/// <summary>
		/// Subtracted from the screen point before it becomes FloatingLocation, so the floating bar
		/// keeps the same offset from the pointer.
		/// </summary>
		internal Point i;
		private bool isResizing;
		/// <summary>
		/// Reference point for the resize direction tests and for the in-row move thresholds;
		/// ResizeFloatingBar resets it to the new edge after each row change.
		/// </summary>
		private Point lastPosition;
		/// <summary>
		/// Removes the filter first so no later message can call back into this object while it is
		/// shutting down.
		/// </summary>
		public void c()
		{
			Application.RemoveMessageFilter(this);
			this.akd.b(EventArgs.Empty);
			if (this.g != null)
			{
				this.g.b(false);
			}
			if (this.previousCursor != IntPtr.Zero)
			{
				NativeMethods.SetCursor(this.previousCursor);
				this.previousCursor = IntPtr.Zero;
			}
			this.commandBar.b1();
		}

		/// <summary>
		/// Finds the narrowest width that fits FullLenght into one more row than now. Example:
		/// FullLenght 301 and 2 rows give width 100, which needs 4 rows, so the loop widens to 101
		/// and gets 3. MinSize takes priority, so the row count can stay the same.
		/// </summary>
		private void IncreaseRows()
		{
			int num = this.commandBar.FullLenght / (this.commandBar.FloatingRows + 1);
			if (num < this.commandBar.MinSize)
			{
				num = this.commandBar.MinSize;
			}
			int num2 = this.commandBar.FullLenght / num;
			if (this.commandBar.FullLenght % num != 0)
			{
				num2++;
			}
			while (num2 > this.commandBar.FloatingRows + 1)
			{
				num++;
				num2 = this.commandBar.FullLenght / num;
				if (this.commandBar.FullLenght % num != 0)
				{
					num2++;
				}
			}
			this.commandBar.FloatingSize = new Size(num, this.commandBar.FloatingSize.Height);
			// Relayout happens a second time when the new width still yields fewer rows than the
			// target.
			this.commandBar.a6();
			if (this.commandBar.FullLenght / this.commandBar.FloatingSize.Width < num2)
			{
				this.commandBar.a6();
			}
			this.commandBar.FloatingBar.b(null);
		}

		private void DecreaseRows()
		{
			this.DecreaseRows(this.commandBar.FloatingRows, 0);
		}

		/// <summary>
		/// Widens the bar so its length fits into one fewer row. If the layout still reports the
		/// same row count, it tries again with 4 more pixels each time, for example 150, then 154,
		/// then 158. The rows &gt; 1 test also keeps the divisor FloatingRows - 1 from becoming
		/// zero.
		/// </summary>
		private void DecreaseRows(int rows, int extraWidth)
		{
			if (rows > 1)
			{
				this.commandBar.FloatingSize = new Size(this.commandBar.FullLenght / (this.commandBar.FloatingRows - 1) + extraWidth, this.commandBar.FloatingSize.Height);
				this.commandBar.a6();
				this.commandBar.FloatingBar.b(null);
				if (this.commandBar.FloatingRows == rows)
				{
					this.DecreaseRows(rows, extraWidth + 4);
				}
			}
		}

		/// <summary>
		/// The pointer's direction relative to lastPosition, and whether it has crossed the dragged
		/// edge, decide whether rows are added or removed. Dragging an edge outward calls
		/// DecreaseRows, which makes the bar wider or shorter. Dragging it inward calls
		/// IncreaseRows.
		/// </summary>
		private void ResizeFloatingBar(Point screenPoint)
		{
			Point edge;
			int floatingRows = this.commandBar.FloatingRows;
			Janusl janusl = this.resizeEdge;
			if (janusl != Janusl.b)
			{
				if (janusl != Janusl.c)
				{
					switch (janusl)
					{
						case Janusl.a:
                            {
                                if (screenPoint.Y > this.lastPosition.Y)
                                {
                                    if (screenPoint.Y > this.commandBar.FloatingBar.Top)
                                    {
                                        // The height is saved before the relayout so Top can be
                                        // moved up by the growth. This keeps the bottom edge in
                                        // place while the top edge is dragged.
                                        int height = this.commandBar.Height;
                                        this.DecreaseRows();
                                        if (floatingRows != this.commandBar.FloatingRows)
                                        {
                                            this.commandBar.FloatingBar.Top -= (this.commandBar.Height - height);
                                        }
                                        if (this.commandBar.FloatingBar.h() != null)
                                        {
                                            this.commandBar.FloatingBar.h().Update();
                                        }
                                        this.lastPosition.Y = this.commandBar.FloatingBar.Top;
                                        return;
                                    }
                                }
                                else
                                {
                                    if (screenPoint.Y < this.lastPosition.Y && screenPoint.Y < this.commandBar.FloatingBar.Top)
                                    {
                                        this.lastPosition.Y = this.commandBar.FloatingBar.Top;
                                        int width2 = this.commandBar.Height;
                                        this.IncreaseRows();
                                        if (floatingRows != this.commandBar.FloatingRows)
                                        {
                                            this.commandBar.FloatingBar.Top -= (this.commandBar.Height - width2);
                                        }
                                        if (this.commandBar.FloatingBar.h() != null)
                                        {
                                            this.commandBar.FloatingBar.h().Update();
                                            return;
                                        }
                                        return;
                                    }
                                }

                                break;
                            }
						case Janusl.d:
							{
								edge = this.commandBar.PointToScreen(new Point(this.commandBar.Left, this.commandBar.Height));
								if (screenPoint.Y > this.lastPosition.Y)
								{
									if (screenPoint.Y > edge.Y)
									{
										this.IncreaseRows();
										if (this.commandBar.FloatingBar.h() != null)
										{
											this.commandBar.FloatingBar.h().Update();
										}
										this.lastPosition.Y = edge.Y;
										return;
									}
								}
								else
								{
									if (screenPoint.Y < edge.Y)
									{
										this.lastPosition.Y = edge.Y;
										this.DecreaseRows();
										if (this.commandBar.FloatingBar.h() != null)
										{
											this.commandBar.FloatingBar.h().Update();
											return;
										}
										return;
									}
								}
								break;
							}
					}
				}
				else
				{
					edge = this.commandBar.PointToScreen(new Point(this.commandBar.Right, this.commandBar.Top));
					if (screenPoint.X > this.lastPosition.X)
					{
						if (screenPoint.X > edge.X)
						{
							this.DecreaseRows();
							if (this.commandBar.FloatingBar.h() != null)
							{
								this.commandBar.FloatingBar.h().Update();
							}
							this.lastPosition.X = edge.X;
							return;
						}
					}
					else
					{
						if (screenPoint.X < edge.X)
						{
							this.lastPosition.X = edge.X;
							this.IncreaseRows();
							if (this.commandBar.FloatingBar.h() != null)
							{
								this.commandBar.FloatingBar.h().Update();
								return;
							}
							return;
						}
					}
				}
			}
			else
			{
				if (screenPoint.X < this.lastPosition.X)
				{
					if (screenPoint.X < this.commandBar.FloatingBar.Left)
					{
						// Same anchoring on the X axis: Left is moved by the change in width so
						// the right side stays in place.
						int width = this.commandBar.Width;
						this.DecreaseRows();
						if (floatingRows != this.commandBar.FloatingRows)
						{
							this.commandBar.FloatingBar.Left -= (this.commandBar.Width - width);
						}
						if (this.commandBar.FloatingBar.h() != null)
						{
							this.commandBar.FloatingBar.h().Update();
						}
						this.lastPosition.X = this.commandBar.FloatingBar.Left;
						return;
					}
				}
				else
				{
					if (screenPoint.X > this.lastPosition.X && screenPoint.X > this.commandBar.FloatingBar.Left)
					{
						this.lastPosition.X = this.commandBar.FloatingBar.Left;
						int width2 = this.commandBar.Width;
						this.IncreaseRows();
						if (floatingRows != this.commandBar.FloatingRows)
						{
							this.commandBar.FloatingBar.Left -= (this.commandBar.Width - width2);
						}
						if (this.commandBar.FloatingBar.h() != null)
						{
							this.commandBar.FloatingBar.h().Update();
							return;
						}
						return;
					}
				}
			}
		}

		/// <summary>
		/// Each pointer step resets aqk to -1 before anything else. A pointer inside h, when g
		/// exists, hands the drag over to g: the bar is removed from the manager and this operation
		/// ends.
		/// </summary>
		public void c(Point screenPoint)
		{
			this.commandBar.aqk = -1;
			if (this.commandBar.CommandOwner != null && this.g != null && this.h.Contains(screenPoint))
			{
				this.g.Capture = true;
				this.akd.CommandBars.Remove(this.commandBar);
				this.g.Visible = true;
				this.c();
				return;
			}
			if (this.isResizing && this.resizeEdge != Janusl.e)
			{
				this.ResizeFloatingBar(screenPoint);
				return;
			}
			// The move cursor is loaded once per operation; the cursor it replaces is kept in
			// previousCursor for c().
			if (this.previousCursor == IntPtr.Zero)
			{
				this.previousCursor = NativeMethods.SetCursor(NativeMethods.LoadCursor(IntPtr.Zero, 32646));
			}
			// TryDock has a side effect: when it returns true, the bar has already been docked. It
			// only floats the bar when no dock zone matches.
			if (!this.movingInRow && !this.TryDock(screenPoint))
			{
				screenPoint.Y -= this.i.Y;
				screenPoint.X -= this.i.X;
				try
				{
					this.commandBar.FloatingLocation = screenPoint;
					// Setting DockStyle to Floating is meant to create FloatingBar, which is why
					// the null test is repeated before the update steps.
					if (this.commandBar.FloatingBar == null)
					{
						this.commandBar.DockStyle = BarsDockStyle.Floating;
					}
					if (this.commandBar.FloatingBar != null)
					{
						this.commandBar.FloatingBar.e();
						this.commandBar.cc();
						if (this.commandBar.FloatingBar.h() != null)
						{
							this.commandBar.FloatingBar.h().Update();
						}
						this.commandBar.FloatingBar.Update();
					}
					return;
				}
				catch (Exception exception)
				{
					MessageBox.Show(exception.ToString());
					return;
				}
			}
			// The in-row slide happens only for bars that do not fill their row and that have a
			// rebar owner; it also runs after a successful dock.
			if (!this.commandBar.IsFullRow)
			{
				UIRebar rebarOwner = this.commandBar.RebarOwner;
				if (rebarOwner != null)
				{
					Point point = rebarOwner.PointToClient(screenPoint);
					this.commandBar.IsMoving = true;
					if (this.commandBar.DockHorizontal)
					{
						// Switches to in-row moving once the pointer is more than 7 pixels from
						// lastPosition.X. For example, from 100 a step to 108 switches and a step
						// to 107 does not. The vertical branch uses 5 pixels, inclusive.
						if (this.commandBar.RebarRow.m() && this.canMoveInRow)
						{
							if (this.movingInRow)
							{
								// The old cursor is restored before a new one is set, so
								// previousCursor keeps holding the cursor from before the
								// operation and not an intermediate one.
								if (this.previousCursor != IntPtr.Zero)
								{
									NativeMethods.SetCursor(this.previousCursor);
									this.previousCursor = IntPtr.Zero;
								}
								this.previousCursor = NativeMethods.SetCursor(NativeMethods.LoadCursor(IntPtr.Zero, 32644));
							}
							else if (screenPoint.X < this.lastPosition.X - 7 || screenPoint.X > this.lastPosition.X + 7)
							{
								this.movingInRow = true;
							}
						}
						// Clamped to the range 0 through the row bounds' Right so the bar cannot
						// leave its row.
						if (point.X < 0)
						{
							point.X = 0;
						}
						else
						{
							if (point.X > this.commandBar.RebarRow.alo.Right)
							{
								point.X = this.commandBar.RebarRow.alo.Right;
							}
						}
						if (!this.movingInRow)
						{
							this.commandBar.OriginalPos = new Point(point.X, this.commandBar.OriginalPos.Y);
						}
						this.commandBar.Location = new Point(point.X, this.commandBar.OriginalPos.Y);
					}
					else
					{
						if (this.commandBar.RebarRow.m() && this.canMoveInRow)
						{
							if (this.movingInRow)
							{
								if (this.previousCursor != IntPtr.Zero)
								{
									NativeMethods.SetCursor(this.previousCursor);
									this.previousCursor = IntPtr.Zero;
								}
								this.previousCursor = NativeMethods.SetCursor(NativeMethods.LoadCursor(IntPtr.Zero, 32644));
							}
							else if (screenPoint.Y <= this.lastPosition.Y - 5 || screenPoint.Y >= this.lastPosition.Y + 5)
							{
								this.movingInRow = true;
							}
						}
						if (point.Y < 0)
						{
							point.Y = 0;
						}
						else
						{
							if (point.Y > this.commandBar.RebarRow.alo.Bottom)
							{
								point.Y = this.commandBar.RebarRow.alo.Bottom;
							}
						}
						if (!this.movingInRow)
						{
							this.commandBar.OriginalPos = new Point(this.commandBar.OriginalPos.X, point.Y);
						}
						this.commandBar.Location = new Point(this.commandBar.OriginalPos.X, point.Y);
					}
					// Whatever the path, OriginalPos ends up equal to the final Location, and the
					// rebar is repainted immediately.
					this.commandBar.IsMoving = false;
					this.commandBar.OriginalPos = this.commandBar.Location;
					rebarOwner.Update();
				}
			}
		}

		/// <summary>
		/// Places the bar into a rebar row chosen by rebar.a, which returns a row index and sets
		/// flag when a new row should be inserted. On the first dock the bar captures the mouse and
		/// records this object in aqy.
		/// </summary>
		private void DockToRebar(UIRebar rebar, Point point)
		{
			if (point.X < 0)
			{
				point.X = 0;
			}
			if (point.Y < 0)
			{
				point.Y = 0;
			}
			if (this.commandBar.aqy == null)
			{
				this.commandBar.Capture = true;
				this.commandBar.aqy = this;
			}
			bool flag = false;
			int num = rebar.a(point.X, point.Y, ref flag);
			if (num >= 0 && this.commandBar.RebarRow != null)
			{
				if (num < this.commandBar.RebarOwner.Rows.Count)
				{
					Janusi janusi = (Janusi)this.commandBar.RebarOwner.Rows[num];
					// In a shared row, a pointer within 5 pixels of the row's edge asks for a new
					// row. On a bottom or right rebar the new row goes after this one (num++);
					// otherwise it goes before.
					if (janusi.h().Count > 1)
					{
						if (this.commandBar.DockHorizontal)
						{
							if (this.commandBar.RebarOwner.Dock == DockStyle.Bottom)
							{
								if (point.Y >= janusi.alo.Bottom - 5)
								{
									flag = true;
									num++;
								}
							}
							else
							{
								if (point.Y <= janusi.alo.Top + 5)
								{
									flag = true;
								}
							}
						}
						else
						{
							if (this.commandBar.RebarOwner.Dock == DockStyle.Right)
							{
								if (point.X >= janusi.alo.Right - 5)
								{
									flag = true;
									num++;
								}
							}
							else
							{
								if (point.X <= janusi.alo.X + 5)
								{
									flag = true;
								}
							}
						}
					}
					else
					{
						// A lone row that does not hold this bar and lies past the bar's current
						// row is entered only when the pointer is within 5 pixels of its far edge.
						// Example: on a Top rebar with a row bottom of 52, the bar stays in its
						// row until Y reaches 47.
						if (!janusi.d(this.commandBar) && num > this.commandBar.RowIndex)
						{
							switch (rebar.Dock)
							{
								case DockStyle.Top:
								{
									if (point.Y < janusi.alo.Bottom - 5)
									{
										num = this.commandBar.RowIndex;
									}
									break;
								}
								case DockStyle.Bottom:
								{
									if (point.Y > janusi.alo.Top + 5)
									{
										num = this.commandBar.RowIndex;
									}
									break;
								}
								case DockStyle.Left:
								{
									if (point.X < janusi.alo.Right - 5)
									{
										num = this.commandBar.RowIndex;
									}
									break;
								}
								case DockStyle.Right:
								{
									if (point.X > janusi.alo.X + 5)
									{
										num = this.commandBar.RowIndex;
									}
									break;
								}
							}
						}
						flag = false;
					}
				}
				else
				{
					// When the index is past the last row and the bar is alone in its own row, the
					// index is pulled back by one.
					if (this.commandBar.RebarRow.h().Count == 1)
					{
						num--;
					}
				}
			}
			this.commandBar.IsMoving = true;
			// Changing row, or asking for a new one, turns off in-row sliding for the rest of the
			// operation.
			if (flag || num != this.commandBar.RowIndex)
			{
				this.canMoveInRow = false;
			}
			this.commandBar.apw = flag;
			this.commandBar.RowIndex = num;
			this.commandBar.DockStyle = rebar.DockStyle;
			this.commandBar.IsMoving = false;
		}

		/// <summary>
		/// Returns true after docking the bar when the point is in a dock zone. The current rebar
		/// owner's client area, inflated by 4 pixels, is checked first. Then come the Top, Left,
		/// Bottom and Right zones, in that order, so at a corner the first match wins.
		/// </summary>
		private bool TryDock(Point screenPoint)
		{
			// When aqm is set, the bar never docks and always floats.
			if (this.commandBar.aqm)
			{
				return false;
			}
			if (this.commandBar.RebarOwner != null)
			{
				Point point = this.commandBar.RebarOwner.PointToClient(screenPoint);
				Rectangle ownerBounds = this.commandBar.RebarOwner.ClientRectangle;
				ownerBounds.Inflate(4, 4);
				if (ownerBounds.Contains(point))
				{
					// The point is clamped along the rebar's long axis, chosen by awp, so a point
					// in the inflated margin still maps inside the rebar.
					if (!this.commandBar.RebarOwner.awp)
					{
						if (point.X > this.commandBar.RebarOwner.Width)
						{
							point.X = this.commandBar.RebarOwner.Width;
						}
					}
					else
					{
						if (point.Y > this.commandBar.RebarOwner.Height)
						{
							point.Y = this.commandBar.RebarOwner.Height;
						}
					}
					this.DockToRebar(this.commandBar.RebarOwner, point);
					return true;
				}
			}
			Point point2;
			Rectangle r;
			if (this.akd.TopRebar.IsPlaced)
			{
				point2 = this.akd.TopRebar.PointToClient(screenPoint);
				r = this.akd.TopRebar.ClientRectangle;
				// A placed rebar's zone is its client area extended 10 pixels toward the
				// container's interior; an unplaced rebar uses a 10-pixel strip along that side of
				// the container's DisplayRectangle.
				r.Height += 10;
			}
			else
			{
				r = this.akd.ContainerControl.DisplayRectangle;
				r.Height = 10;
				point2 = this.akd.ContainerControl.PointToClient(screenPoint);
			}
			if (r.Contains(point2))
			{
				this.DockToRebar(this.akd.TopRebar, point2);
				return true;
			}
			if (this.akd.LeftRebar.IsPlaced)
			{
				point2 = this.akd.LeftRebar.PointToClient(screenPoint);
				r = this.akd.LeftRebar.ClientRectangle;
				r.Width += 10;
			}
			else
			{
				r = this.akd.ContainerControl.DisplayRectangle;
				r.Width = 10;
				point2 = this.akd.ContainerControl.PointToClient(screenPoint);
			}
			if (r.Contains(point2))
			{
				this.DockToRebar(this.akd.LeftRebar, point2);
				return true;
			}
			if (this.akd.BottomRebar.IsPlaced)
			{
				point2 = this.akd.BottomRebar.PointToClient(screenPoint);
				r = this.akd.BottomRebar.ClientRectangle;
				r.Y -= 10;
				r.Height += 10;
			}
			else
			{
				r = this.akd.ContainerControl.DisplayRectangle;
				r.Y = r.Bottom - 10;
				r.Height = 10;
				// The bottom strip is raised above each bottom-docked status bar. Example: a
				// DisplayRectangle 400 high gives a strip starting at 390, or at 368 above a
				// 22-pixel status bar.
				foreach (Control control in this.akd.ContainerControl.Controls)
				{
					if (control.Dock == DockStyle.Bottom && (control is Janus.Windows.UI.StatusBar.UIStatusBar || control is System.Windows.Forms.StatusBar))
					{
						r.Y -= control.Height;
					}
				}
				point2 = this.akd.ContainerControl.PointToClient(screenPoint);
			}
			if (r.Contains(point2))
			{
				this.DockToRebar(this.akd.BottomRebar, point2);
				return true;
			}
			if (this.akd.RightRebar.IsPlaced)
			{
				point2 = this.akd.RightRebar.PointToClient(screenPoint);
				r = this.akd.RightRebar.ClientRectangle;
				r.X -= 10;
				r.Width += 10;
			}
			else
			{
				r = this.akd.ContainerControl.DisplayRectangle;
				r.X = r.Right - 10;
				r.Width = 10;
				point2 = this.akd.ContainerControl.PointToClient(screenPoint);
			}
			if (r.Contains(point2))
			{
				this.DockToRebar(this.akd.RightRebar, point2);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Messages 6 and 28, message 256 with WParam 27, and the group below end the operation but
		/// are still delivered. The last group is swallowed by returning true.
		/// </summary>
		bool IMessageFilter.PreFilterMessage(ref Message m)
		{
			switch (m.Msg)
			{
				case 6:
				case 28:
				{
					this.c();
					break;
				}
				case 256:
				{
					if ((int)m.WParam == 27)
					{
						this.c();
					}
					break;
				}
				case 161:
				case 164:
				case 167:
				case 171:
				case 516:
				case 519:
				case 523:
				{
					this.c();
					break;
				}
				case 162:
				case 165:
				case 168:
				case 172:
				case 517:
				case 520:
				case 524:
				{
					return true;
				}
			}
			return false;
		}
	}
}
