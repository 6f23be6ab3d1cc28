/*
 * Runs an interactive drag of a command bar. One constructor moves a bar, docked or floating, and
 * the other resizes a floating bar from one edge. The caller passes screen mouse positions to
 * OnMouseTravelResize. A resize goes to VerifyResize. A move either floats the bar at the mouse
 * minus a grab offset, slides it along its band, or uses canDock and setNewRowIndex to put it in a
 * row of the nearest rebar. As a message filter it calls Dispose on activation changes, on a key
 * code and on listed mouse messages, and it swallows another set of messages. Dispose removes the
 * filter, frees any cursor the controller created and calls FinishDrag on the bar.
 */
using System;
using System.Drawing;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.CommandBars
{
	/// <summary>
	/// This class handles the resizing, docking and floating of command bars.
	/// </summary>
	internal class DragController : IMessageFilter
	{
		#region · MemberData ·
		/// <summary>
		/// System cursor identifiers loaded with a null instance handle. The size-all cursor is
		/// loaded when a move first runs. The horizontal-size cursor replaces it once sliding along
		/// a freeform band has canceled docking.
		/// </summary>
		private const uint IDC_SIZEWE = 32644;
		private const uint IDC_SIZEALL = 32646;

		private UICommandBar _commandBar;
		/// <summary>
		/// Copy of a system cursor owned by this controller. It is destroyed in Dispose, or before
		/// a replacement is loaded, and is reset to Zero each time, so Zero always means no handle
		/// is held.
		/// </summary>
		private IntPtr _hCursor = IntPtr.Zero;
		internal UICommandManager _commandManager;
		/// <summary>
		/// Set once the mouse leaves the tolerance around the start point on a freeform band. From
		/// then on canDock is no longer tried and the band slide skips SetPreLocation. Nothing in
		/// this class clears it again.
		/// </summary>
		private bool _dockCanceled;
		/// <summary>
		/// Mouse position inside the bar, passed to the move constructor; it is only used to scale
		/// offsetPoint.
		/// </summary>
		private Point _mouseDownPoint = Point.Empty;
		/// <summary>
		/// Starts true and is cleared by setNewRowIndex on any overlap or row change. While it is
		/// true, a freeform band ignores small moves near the start point.
		/// </summary>
		private bool _wiggleCorrected = true;
		/// <summary>
		/// When this is set and the mouse enters FloatingFormRect while the bar floats, this form
		/// is shown in place of the bar and the drag ends. Dispose deactivates it.
		/// </summary>
		internal FloatingForm floatForm = null;
		internal Rectangle FloatingFormRect = Rectangle.Empty;
		/// <summary>
		/// Edge being dragged in a resize. The Floating mode sends positions through the normal
		/// move path instead of VerifyResize.
		/// </summary>
		private ResizeMode resizeMode;

		/// <summary>
		/// Subtracted from the mouse position to get the floating location, so the bar keeps its
		/// relative grab point after it floats.
		/// </summary>
		internal Point offsetPoint = Point.Empty;
		/// <summary>
		/// Reference screen point. For a move it is the bar's top-left at the start. For a resize
		/// it is the dragged edge, and VerifyResize moves it to the new edge after each reflow.
		/// </summary>
		private Point getOriginalPoint = Point.Empty;
		/// <summary>
		/// Set only by the resize constructor; it makes OnMouseTravelResize hand positions to
		/// VerifyResize.
		/// </summary>
		private bool resize = false;
		#endregion

		#region · Constructors ·
		/// <summary>
		/// Constructs a <see cref="DragController"/> object.
		/// </summary>
        /// <param name="ptOffset">Calculated mouse offset in the point set.</param>
        internal DragController(UICommandManager commandManager, UICommandBar dragBar, Point ptOffset)
		{
			this._commandManager = commandManager;
            _commandBar = dragBar;

            // Start position in screen coordinates; the freeform tolerance in OnMouseTravelResize
            // is measured from it.
            getOriginalPoint = _commandBar.PointToScreen(new Point(0, 0));

            _mouseDownPoint = ptOffset;

			// Scales the grab offset from docked size to floating size across the bar's thickness.
			// Example: a horizontal bar 24 pixels tall, grabbed at Y 12, with a FloatingSize
			// height of 60, gives an offset of (12 / 24) * 60 = 30 on Y and 0 on X. For a vertical
			// bar only X is set.
			if (_commandBar.IsHorizontal())
			{
				offsetPoint.Y = (int)(((float)_mouseDownPoint.Y / (float)_commandBar.Height) * _commandBar.FloatingSize.Height);
				offsetPoint.X = 0;
			}
			else
			{
				offsetPoint.X = (int)(((float)_mouseDownPoint.X / (float)_commandBar.Width) * _commandBar.FloatingSize.Width);
			}
			// If the bar's band is no longer listed among its rebar's bands, the row index is
			// advanced by one.
			if (_commandBar.GetBand() != null && !_commandBar.GetRebar().GetBands().Contains(_commandBar.GetBand()))
                _commandBar.RowIndex += 1;
        }

        /// <summary>
        /// Starts an edge resize of a floating bar; the caller supplies the mode, a fallback origin
        /// and the float offset.
        /// </summary>
        internal DragController(UICommandBar dragBar, ResizeMode resizeMode, Point originalPoint, Point offsetPoint)
        {
            this._commandManager = dragBar.CommandManager;
            _commandBar = dragBar;

            this.resizeMode = resizeMode;
            this.offsetPoint = offsetPoint;

            // Right and Bottom start from the container's bottom-right corner, and Top and Left
            // from its top-left. Any other mode keeps the supplied point.
            switch (this.resizeMode)
            {
                case ResizeMode.Right:
                case ResizeMode.Bottom:
                    getOriginalPoint = new Point(_commandBar.FloatingContainer().Right, _commandBar.FloatingContainer().Bottom);
                    break;
                case ResizeMode.Top:
                case ResizeMode.Left:
                    getOriginalPoint = _commandBar.FloatingContainer().Location;
                    break;
                default:
                    getOriginalPoint = originalPoint;
                    break;
            }


            resize = true;

            // Same band check as in the move constructor.
            if (_commandBar.GetBand() != null && !_commandBar.GetRebar().GetBands().Contains(_commandBar.GetBand()))
            {
                _commandBar.RowIndex += 1;
            }
        }
		#endregion

		#region · Internal methods ·
		/// <summary>
		/// Ends the drag operation.
		/// </summary>
		public void Dispose()
		{
			// Removing the filter needs unmanaged code permission, so the permission is asserted
			// for the call and reverted in finally. Any exception from the removal is discarded so
			// the rest of the teardown still runs.
			CodeAccessPermission perm = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			perm.Assert();
			try
			{
				Application.RemoveMessageFilter(this);
			}
			catch{}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}

			// The manager's event is raised first, then the floating form is deactivated and the
			// cursor freed. FinishDrag on the bar is always the last step.
			_commandManager.FireEvent(EventArgs.Empty);
			if (floatForm != null)
				floatForm.Active(false);

			if (_hCursor != IntPtr.Zero)
			{
				JanusStructApi.DestroyCursor(_hCursor);
				_hCursor = IntPtr.Zero;
			}

			_commandBar.FinishDrag ();
		}

        /// <summary>
        /// Narrows the floating bar so its content wraps into one more row. The width is the total
        /// floating width divided by rows + 1, raised to the minimum width. It is then widened one
        /// pixel at a time until the rounded-up total / width fits in rows + 1. Example: a total of
        /// 310 with 2 rows gives 103; 310 / 103 rounds up to 4 rows, so the width becomes 104,
        /// where 310 / 104 rounds up to 3.
        /// </summary>
        private void FloatingWidthControll()
        {
            int rowLenght = _commandBar.GetFloatingWidthLength() / (_commandBar.GetRowCount() + 1);

            if (rowLenght < _commandBar.GetMinimumWidth())
                rowLenght = _commandBar.GetMinimumWidth();

            int controlLenght = (_commandBar.GetFloatingWidthLength() / rowLenght);

            if (_commandBar.GetFloatingWidthLength() % rowLenght != 0)
                controlLenght++;

            while (controlLenght > _commandBar.GetRowCount() + 1)
            {
                rowLenght++;

                controlLenght = (_commandBar.GetFloatingWidthLength() / rowLenght);

                if (_commandBar.GetFloatingWidthLength() % rowLenght != 0)
                    controlLenght++;
            }

            _commandBar.FloatingSize = new Size(rowLenght, _commandBar.FloatingSize.Height);
            _commandBar.RecalculateLayout();

            // A second layout pass runs when the floored total / width is below the rounded-up row
            // count.
            if ((_commandBar.GetFloatingWidthLength() / _commandBar.FloatingSize.Width) < controlLenght)
                _commandBar.RecalculateLayout();

            // Repaints the container's commands after the layout has changed.
            _commandBar.FloatingContainer().InvalidateCommands(null);
        }

        /// <summary>
        /// Widens the bar to remove one row. It starts adjustOffset at the current row count with
        /// no extra width.
        /// </summary>
        private void cutRowsInrows()
        {
           adjustOffset(_commandBar.GetRowCount(), 0);
        }

        /// <summary>
        /// Only acts on more than one row. It sets the width to the total floating width / (rows -
        /// 1) + controlOffset and lays the bar out again. If the row count has not changed, it
        /// recurses with 4 more pixels. Example: a total of 300 with 3 rows tries 150, then 154,
        /// then 158, stopping once the count drops.
        /// </summary>
        private void adjustOffset(int controlRow, int controlOffset)
        {
            if (controlRow > 1)
            {
                _commandBar.FloatingSize = new Size((_commandBar.GetFloatingWidthLength() / (_commandBar.GetRowCount() - 1) + controlOffset), _commandBar.FloatingSize.Height);
                _commandBar.RecalculateLayout();

                _commandBar.FloatingContainer().InvalidateCommands(null);


                if (_commandBar.GetRowCount() == controlRow)
                    adjustOffset(controlRow, controlOffset + 4);
            }
        }

        /// <summary>
        /// Reflows a floating bar one row at a time as an edge is dragged. _controlRows holds the
        /// row count from before the reflow, so a branch can tell whether the layout changed. Every
        /// branch that reflows repaints the parent and moves getOriginalPoint to the current edge,
        /// so the next step compares against it.
        /// </summary>
        private void VerifyResize(Point p)
        {
            int _controlRows = _commandBar.GetRowCount();
            Point _tempGetScreenPoint;

            switch (resizeMode)
            {
                // Moving the left edge outward drops a row through cutRowsInrows, and moving it
                // inward adds one through FloatingWidthControll.
                case ResizeMode.Left:
                    if (p.X < getOriginalPoint.X)
                    {
                        if (p.X < _commandBar.FloatingContainer().Left)
                        {
                            int oldWidth = _commandBar.Width;

                            cutRowsInrows();

                            if (_controlRows != _commandBar.GetRowCount())
                            {
                                // Shifts the container left by the bar's width gain, or right by a
                                // loss. Example: a width going from 100 to 140 moves Left 40
                                // pixels left.
                                _commandBar.FloatingContainer().Left -= _commandBar.Width - oldWidth;
                            }

                            if (_commandBar.FloatingContainer().GetParentControl() != null)
                                _commandBar.FloatingContainer().GetParentControl().Update();

                            // Read after the shift so the reference matches the container's new
                            // left edge.
                            getOriginalPoint.X = _commandBar.FloatingContainer().Left;
                            return;
                        }
                    }
                    else if(p.X > getOriginalPoint.X)
                    {
                        if (p.X > _commandBar.FloatingContainer().Left)
                        {
                            getOriginalPoint.X = _commandBar.FloatingContainer().Left;
                            
                            int oldWidth = _commandBar.Width;

                            FloatingWidthControll();

                            if (_controlRows != _commandBar.GetRowCount())
                            {
                                _commandBar.FloatingContainer().Left -= _commandBar.Width - oldWidth;
                            }

                            if (_commandBar.FloatingContainer().GetParentControl() != null)
                                _commandBar.FloatingContainer().GetParentControl().Update();

                            return;
                        }
                    }
                    break;

                case ResizeMode.Right:
                    // Right edge of the bar in screen coordinates, taken before any reflow.
                    _tempGetScreenPoint = _commandBar.PointToScreen(new Point(_commandBar.Width, 0));
                    if (p.X > getOriginalPoint.X)
                    {
                        // Past the bar's right edge, a row is dropped.
                        if (p.X > _tempGetScreenPoint.X)
                        {
                            cutRowsInrows();

                            if (_commandBar.FloatingContainer().GetParentControl() != null)
                                _commandBar.FloatingContainer().GetParentControl().Update();

                            getOriginalPoint.X = _tempGetScreenPoint.X;
                            return;
                        }
                    }
                    else if (p.X < _tempGetScreenPoint.X)
                    {
                        getOriginalPoint.X = _tempGetScreenPoint.X;

                        FloatingWidthControll();

                        if (_commandBar.FloatingContainer().GetParentControl() != null)
                            _commandBar.FloatingContainer().GetParentControl().Update();

                        return;
                    }
                    break;

                // Top mirrors Left. Moving down drops a row and moving up adds one, and the
                // container's Top is shifted by the height change.
                case ResizeMode.Top:
                    if (p.Y > getOriginalPoint.Y)
                    {
                        if (p.Y > _commandBar.FloatingContainer().Top)
                        {
                            int oldHeight = _commandBar.Height;

                            cutRowsInrows();

                            if (_controlRows != _commandBar.GetRowCount())
                            {
                                // Example: a height going from 30 to 54 moves Top up 24 pixels.
                                _commandBar.FloatingContainer().Top -= _commandBar.Height - oldHeight;
                            }

                            if (_commandBar.FloatingContainer().GetParentControl() != null)
                                _commandBar.FloatingContainer().GetParentControl().Update();

                            getOriginalPoint.Y = _commandBar.FloatingContainer().Top;
                            return;
                        }
                    }
                    else if (p.Y < getOriginalPoint.Y)
                    {
                        if (p.Y < _commandBar.FloatingContainer().Top)
                        {
                            getOriginalPoint.Y = _commandBar.FloatingContainer().Top;
                            int oldHeight = _commandBar.Height;

                            FloatingWidthControll();

                            if (_controlRows != _commandBar.GetRowCount())
                            {
                                _commandBar.FloatingContainer().Top -= _commandBar.Height - oldHeight;
                            }

                            if (_commandBar.FloatingContainer().GetParentControl() != null)
                                _commandBar.FloatingContainer().GetParentControl().Update();

                            return;
                        }
                    }
                    break;

                case ResizeMode.Bottom:
                    // Only the Y of this screen point is used; it is the bar's bottom edge.
                    _tempGetScreenPoint = _commandBar.PointToScreen(new Point(_commandBar.Left, _commandBar.Height));
                    if (p.Y > getOriginalPoint.Y)
                    {
                        // Moving below the bottom edge adds a row, and moving back above it drops
                        // one.
                        if (p.Y > _tempGetScreenPoint.Y)
                        {
                            FloatingWidthControll();

                            if (_commandBar.FloatingContainer().GetParentControl() != null)
                                _commandBar.FloatingContainer().GetParentControl().Update();

                            getOriginalPoint.Y = _tempGetScreenPoint.Y;
                            return;
                        }
                    }
                    else if (p.Y < _tempGetScreenPoint.Y)
                    {
                        getOriginalPoint.Y = _tempGetScreenPoint.Y;
                        cutRowsInrows();

                        if (_commandBar.FloatingContainer().GetParentControl() != null)
                            _commandBar.FloatingContainer().GetParentControl().Update();

                        return;
                    }
                    break;
           }
        }
		/// <summary>
		/// Update the <see cref="UICommandBar"/> bounds in screen coordinates using mouse position
		/// as the origin.  The <see cref="UICommandBar"/> being dragged could be floated or docked.
		/// </summary>
        /// <param name="p">The mouse position in screen coordinates.</param>
		public void OnMouseTravelResize(Point p)
		{
			// Clears the tracked command index before any drag handling.
			_commandBar.TrackCommandIndex = -1;

			// A floating bar whose mouse enters FloatingFormRect is taken out of the manager's bar
			// collection and floatForm is shown instead. Dispose ends the drag, so nothing else in
			// this call runs.
			if (_commandBar.FloatingHost() != null && floatForm != null && FloatingFormRect.Contains(p))
			{
				DragHelper.SetFormPos(floatForm, true);
				_commandManager.CommandBars.Remove(_commandBar);
				floatForm.Visible = true;
				Dispose();
				return;
			}

            // Edge resizes skip floating and docking.
            if (resize && resizeMode != ResizeMode.Floating)
            {
                VerifyResize(p);
				return;
            }

			// The size-all cursor is copied once and reused on later moves; Dispose frees the
			// copy.
			if (_hCursor == IntPtr.Zero)
			{
				_hCursor = JanusStructApi.CopyCursor(JanusStructApi.LoadCursor(IntPtr.Zero, IDC_SIZEALL));
			}

            // The bar floats only while docking is not canceled and canDock finds no zone. canDock
            // runs only in that case, and when it returns true it has already moved the bar into a
            // rebar row.
            Point tempPoint;

			// handle floating case
            if (!_dockCanceled && !canDock(p))
            {
                // Example: the mouse at (500, 300) with an offset of (0, 30) puts the floating
                // bar's top-left at (500, 270).
                tempPoint = new Point(p.X, p.Y);

                tempPoint.Y -= offsetPoint.Y;
				tempPoint.X -= offsetPoint.X;

                // Any exception while floating is swallowed, so the next mouse position is handled
                // as usual.
                try
                {
                    _commandBar.FloatingLocation = tempPoint;

                    //if the command bar is currently not in a floating state
                    if (_commandBar.FloatingContainer() == null)
                    {
                        _commandBar.DockStyle = BarsDockStyle.Floating;
                    }

                    // Checked again because setting DockStyle above may have created the
                    // container.
                    if (_commandBar.FloatingContainer() != null)
                    {
                        // The size is committed and reset before the parent and the container
                        // repaint at once.
                        _commandBar.FloatingContainer().CommitFloatingSize();

                        _commandBar.ResetSizeWhenFloating();

                        if (_commandBar.FloatingContainer().GetParentControl() != null)
                            _commandBar.FloatingContainer().GetParentControl().Update();

                        _commandBar.FloatingContainer().Update();
                    }
                }
                catch
                {
                }
            }
			else if (!_commandBar.IsFloating())
			{
				// Band slide for a docked bar, reached when canDock succeeded or docking was
				// canceled. The point is converted into rebar client coordinates.
				UIRebar rebar = _commandBar.GetRebar();
				if (rebar != null)
				{
					Point pt = rebar.PointToClient(p);
					// The drag indicator is drawn with true before the move and false once it is
					// done.
					_commandBar.DrawDragIndicator(true);

					if (_commandBar.IsHorizontal())
					{
						// Freeform tolerance on a horizontal band. Example: with a start X of 200,
						// a mouse at 205 returns without moving, and 210 cancels docking. An X of
						// exactly 200 falls through. Once docking is canceled, each call replaces
						// the cursor.
						if (_commandBar.GetBand() != null &&
							_commandBar.GetBand().IsFreeformDocking() &&
							this._wiggleCorrected)
						{
							if (_dockCanceled)
							{
								// The previous copy is destroyed first, so only one handle is held
								// at a time.
								if (_hCursor != IntPtr.Zero)
								{
									JanusStructApi.DestroyCursor(_hCursor);
									_hCursor = IntPtr.Zero;
								}
								_hCursor = JanusStructApi.CopyCursor(JanusStructApi.LoadCursor(IntPtr.Zero, IDC_SIZEWE));
							}
							else if (p.X < getOriginalPoint.X - 7 || p.X > getOriginalPoint.X + 7)
							{
								_dockCanceled = true;
							}
							else if (p.X < getOriginalPoint.X || p.X > getOriginalPoint.X)
							{
								return;
							}
						}

						// X is clamped between 0 and the band's right edge in rebar coordinates.
						if (pt.X < 0)
							pt.X = 0;
						else if (_commandBar.GetBand() != null && pt.X > _commandBar.GetBand().Bounds.Right)
							pt.X = _commandBar.GetBand().Bounds.Right;

						// The pre-location is recorded only while docking is still possible. The
						// location always takes the new X and keeps the Y from GetScreenLocation.
						if (!_dockCanceled)
						{
							_commandBar.SetPreLocation(new Point(pt.X, _commandBar.GetScreenLocation().Y));
						}
						_commandBar.Location = new Point(pt.X, _commandBar.GetScreenLocation().Y);
					}
					else
					{
						// Vertical bars use a 5-pixel tolerance on Y. Unlike the horizontal case,
						// small moves are not ignored, and a move of 5 or more cancels docking.
						if (_commandBar.GetBand() != null &&
							_commandBar.GetBand().IsFreeformDocking() &&
							this._wiggleCorrected)
						{
							if (_dockCanceled)
							{
								if (_hCursor != IntPtr.Zero)
								{
									JanusStructApi.DestroyCursor(_hCursor);
									_hCursor = IntPtr.Zero;
								}
								_hCursor = JanusStructApi.CopyCursor(JanusStructApi.LoadCursor(IntPtr.Zero, IDC_SIZEWE));
							}
							else if ((p.Y <= getOriginalPoint.Y - 5 || p.Y >= getOriginalPoint.Y + 5))
							{
								_dockCanceled = true;
							}
						}

						// Y is clamped between 0 and the band's bottom edge.
						if (pt.Y < 0)
							pt.Y = 0;
						else if (_commandBar.GetBand() != null && pt.Y > _commandBar.GetBand().Bounds.Bottom)
							pt.Y = _commandBar.GetBand().Bounds.Bottom;

						if (!_dockCanceled)
						{
							_commandBar.SetPreLocation(new Point(_commandBar.GetScreenLocation().X, pt.Y));
						}
						_commandBar.Location = new Point(_commandBar.GetScreenLocation().X, pt.Y);
					}

					// If Location now differs from GetScreenLocation, the whole point becomes the
					// pre-location. Otherwise only the coordinate along the bar's axis is
					// refreshed from it.
					if (_commandBar.Location != _commandBar.GetScreenLocation())
					{
						_commandBar.SetPreLocation(_commandBar.Location);
					}
					else
					{
						if (_commandBar.IsHorizontal())
						{
							_commandBar.SetPreLocationX(_commandBar.GetScreenLocation().X);
						}
						else
						{
							_commandBar.SetPreLocationY(_commandBar.GetScreenLocation().Y);
						}
					}

					_commandBar.DrawDragIndicator(false);
					// Repaints the rebar immediately while the mouse is still moving.
					rebar.Update();
				}
			}
		}

		/// <summary>
		/// Picks and applies the rebar row for a point in rebarContainer's client coordinates.
		/// Negative coordinates are clamped to 0. On first use this controller is registered as the
		/// bar's active drag controller.
		/// </summary>
		private void setNewRowIndex(UIRebar rebarContainer, Point p)
		{
			if (p.X < 0)
				p.X = 0;
			if (p.Y < 0)
				p.Y = 0;

			if (_commandBar.ActiveDragController == null)
			{
                DragHelper.SetFormPos(_commandBar, true);
				_commandBar.ActiveDragController = this;
			}

			bool overlap = false;
            // RowIndexFromPoint may also set overlap. A negative row leaves the bar unchanged.
            int newRowIndex = rebarContainer.RowIndexFromPoint(p.X, p.Y, ref overlap);

			if (newRowIndex >= 0)
			{
                //Validation of the next control and this control
                if (_commandBar.GetBand() != null)
                {
                    //get the next control
                    if (newRowIndex < _commandBar.GetRebar().GetBands().Count)
                    {
                        RebarBand tempNextCommandBar = (RebarBand)_commandBar.GetRebar().GetBands()[newRowIndex];

                        //if more then one adjust depending on the current control position
                        if (tempNextCommandBar.GetBars().Count > 1)
                        {
                            switch (_commandBar.IsHorizontal())
                            {
                                case true:
                                    switch (_commandBar.GetRebar().Dock)
                                    {
                                        case DockStyle.Bottom:
                                            if (p.Y >= tempNextCommandBar.Bounds.Bottom - 5)
                                            {
                                                overlap = true;
                                                newRowIndex++;
                                            }
                                            break;

                                        default:
                                            if (p.Y <= tempNextCommandBar.Bounds.Top + 5)
                                                overlap = true;
                                            break;
                                    }
                                    break;

                                case false:
                                    switch (_commandBar.GetRebar().Dock)
                                    {
                                        case DockStyle.Right:
                                            if (p.X >= tempNextCommandBar.Bounds.Right - 5)
                                            {
                                                overlap = true;
                                                newRowIndex++;
                                            }
                                            break;

                                        default:
                                            if (p.X <= tempNextCommandBar.Bounds.X + 5)
                                                overlap = true;
                                            break;
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            //Check that the next control is no this control and also that he next control is greater then the current position
                            if (!tempNextCommandBar.ContainsBar(_commandBar))
                                if (newRowIndex > _commandBar.RowIndex)
                                    switch (rebarContainer.Dock)
                                    {
                                        case DockStyle.Top:
                                            if (p.Y < tempNextCommandBar.Bounds.Bottom - 5)
                                                newRowIndex = _commandBar.RowIndex;
                                            break;

                                        case DockStyle.Bottom:
                                            if (p.Y > tempNextCommandBar.Bounds.Top + 5)
                                                newRowIndex = _commandBar.RowIndex;
                                            break;

                                        case DockStyle.Left:
                                            if (p.X < tempNextCommandBar.Bounds.Right - 5)
                                                newRowIndex = _commandBar.RowIndex;
                                            break;

                                        case DockStyle.Right:
                                            if (p.X < tempNextCommandBar.Bounds.X + 5)
                                                newRowIndex = _commandBar.RowIndex;
                                            break;
                                    }
                            // For single-bar rows the overlap is always cleared.
                            overlap = false;
                        }
                    }
                    else
                        if (_commandBar.GetBand().GetBars().Count == 1)
                            newRowIndex--;
                }



				_commandBar.DrawDragIndicator(true);
                // Any overlap or row change turns off the freeform tolerance for the rest of the
                // drag.
                if (overlap || newRowIndex != _commandBar.RowIndex)
				{
					_wiggleCorrected = false;
				}

				// if overlaps, indicate an overlaping wrap dock
				_commandBar.overlapWrapDock = overlap;
				// The row and dock style come from the container. The band is told to redock only
				// when the row actually changed and the bar still has a band.
				int orgRowIndex = _commandBar.RowIndex;

                _commandBar.RowIndex = newRowIndex;                
				_commandBar.DockStyle = rebarContainer.DockStyleFromContainerType();

				if (orgRowIndex != _commandBar.RowIndex && _commandBar.GetBand() != null)
				{
					_commandBar.GetBand().OnCommandBarReDock();
				}

				_commandBar.DrawDragIndicator(false);
			}
		}

        /// <summary>
        /// Tests the bar's own rebar, then the manager's top, left, bottom and right rebars, in
        /// that order. The first zone that contains the point gets setNewRowIndex and true.
        /// Expanded bars never dock.
        /// </summary>
        private bool canDock(Point p)
        {
            //The commandbar is currently expanded so we will not test for a dock.
            if (_commandBar.ExpandedOnly)
                return false;
            Point containerPoint;
            Rectangle bounds;

            //Test if the point is in the current rebar
            if (_commandBar.GetRebar() != null)
            {
                containerPoint = _commandBar.GetRebar().PointToClient(p);
                bounds = _commandBar.GetRebar().ClientRectangle;
                // The current rebar's area grows 4 pixels on each side. A point inside it is
                // clamped to the rebar's length along its axis before a row is picked.
                bounds.Inflate(4, 4);

                if (bounds.Contains(containerPoint))
                {
                    if (_commandBar.GetRebar().isVertical == false)
                    {
                        if (containerPoint.X > _commandBar.GetRebar().Width)
                        {
                            containerPoint.X = _commandBar.GetRebar().Width;
                        }
                    }
                    else
                    {
                        if (containerPoint.Y > _commandBar.GetRebar().Height)
                        {
                            containerPoint.Y = _commandBar.GetRebar().Height;
                        }
                    }

                    this.setNewRowIndex(_commandBar.GetRebar(), containerPoint);
                    return true;
                }
            }

            //Test if the point is set in the main rebar top for location
            if (_commandManager.TopRebar.IsActive())
            {
                // An active top rebar's zone reaches 10 pixels below it. When it is inactive, the
                // zone is the top 10-pixel strip of the container's display rectangle, in
                // container client coordinates.
                containerPoint = _commandManager.TopRebar.PointToClient(p);
                bounds = _commandManager.TopRebar.ClientRectangle;
                bounds.Height += 10;
            }
            else
            {
                bounds = _commandManager.ContainerControl.DisplayRectangle;
                bounds.Height = 10;
                containerPoint = _commandManager.ContainerControl.PointToClient(p);
            }

            if (bounds.Contains(containerPoint))
            {
                this.setNewRowIndex(_commandManager.TopRebar, containerPoint);
                return true;
            }

            //Test if the point is set in the main rebar left for location
            if (_commandManager.LeftRebar.IsActive())
            {
                // Same for the left side: the zone reaches 10 pixels right of an active rebar, or
                // is the left 10-pixel strip.
                containerPoint = _commandManager.LeftRebar.PointToClient(p);
                bounds = _commandManager.LeftRebar.ClientRectangle;
                bounds.Width += 10;
            }
            else
            {
                bounds = _commandManager.ContainerControl.DisplayRectangle;
                bounds.Width = 10;
                containerPoint = _commandManager.ContainerControl.PointToClient(p);
            }

            if (bounds.Contains(containerPoint))
            {
                this.setNewRowIndex(_commandManager.LeftRebar, containerPoint);
                return true;
            }

            //Test if the point is set in the main rebar bottom for location
            if (_commandManager.BottomRebar.IsActive())
            {
                // An active bottom rebar's zone starts 10 pixels above it.
                containerPoint = _commandManager.BottomRebar.PointToClient(p);
                bounds = _commandManager.BottomRebar.ClientRectangle;
                bounds.Y -= 10;
                bounds.Height += 10;
            }
            else
            {
                // For an inactive bottom rebar, the strip is raised by the height of each
                // bottom-docked status bar. Example: a display bottom of 600 with a 22-pixel
                // status bar gives a strip from 568 to 578.
                bounds = _commandManager.ContainerControl.DisplayRectangle;
                bounds.Y = bounds.Bottom - 10;
                bounds.Height = 10;

                foreach (Control c in _commandManager.ContainerControl.Controls)
                {
                    if (c.Dock == DockStyle.Bottom)
                    {
                        if (c is Janus.Windows.UI.StatusBar.UIStatusBar || c is StatusBar)
                        {
                            bounds.Y -= c.Height;
                        }
                    }
                }

                containerPoint = _commandManager.ContainerControl.PointToClient(p);
            }

            if (bounds.Contains(containerPoint))
            {
                this.setNewRowIndex(_commandManager.BottomRebar, containerPoint);
                return true;
            }

            //Test if the point is set in the main rebar right for location
            if (_commandManager.RightRebar.IsActive())
            {
                // An active right rebar's zone reaches 10 pixels left of it. Otherwise the zone is
                // the right 10-pixel strip.
                containerPoint = _commandManager.RightRebar.PointToClient(p);
                bounds = _commandManager.RightRebar.ClientRectangle;
                bounds.X = bounds.X - 10;
                bounds.Width = bounds.Width + 10;
            }
            else
            {
                bounds = _commandManager.ContainerControl.DisplayRectangle;
                bounds.X = bounds.Right - 10;
                bounds.Width = 10;
                containerPoint = _commandManager.ContainerControl.PointToClient(p);
            }
            if (bounds.Contains(containerPoint))
            {
                this.setNewRowIndex(_commandManager.RightRebar, containerPoint);
                return true;
            }

            // Outside all zones the caller floats the bar.
            return false;
        }		
		#region IMessageFilter Members

        bool IMessageFilter.PreFilterMessage(ref Message m)
		{
			// Activation messages end the drag. So does a key down with key code 27, and so does
			// the first group of listed codes. The second group returns true, so those messages
			// are not dispatched. Every other message passes on with false.
			switch (m.Msg)
			{
				case 0x06: // WM_ACTIVATE
				case 0x1C: // WM_ACTIVATEAPP
				{
					Dispose();
					break;
				}
				case 0x100: //WM_KEYDOWN
				{
					if (((int)m.WParam) == 27)
					{
						Dispose();
					}
					break;
				}
				case 0xA1:
				case 0xA4:
				case 0xA7:
				case 0xAB:
				case 0x204:
				case 0x207:
				case 0x20B:
				{
					Dispose();
					break;
				}
				case 0xA2:
				case 0xA5:
				case 0xA8:
				case 0xAC:
				case 0x205:
				case 0x208:
				case 0x20C:
				{
					return true;
				}
			}
			return false;
		}
		#endregion
		#endregion
	}
}
