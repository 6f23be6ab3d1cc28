/*
 * Shows a table's layout header row at design time and lets the user select, resize and rearrange
 * its column set and column headers. SetData supplies the grid and table, and Fill rebuilds the
 * header row, measures its width, reapplies the selection highlight and sets up horizontal
 * scrolling. A mouse press either starts a width resize or selects a header. Resizes and header
 * drags run inside a DoDragDrop loop whose OnQueryContinueDrag ticks go to
 * ResizeColumn/AfterResize or DragHeader/QueryContinueDragDragColumnSet. Every drawing, hit test
 * and drag calculation maps layout rectangles to client coordinates through GetDisplayRectangle,
 * which applies the scroll offset and right-to-left mirroring.
 */
namespace Janus.Windows.GridEX.Design
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Windows.Forms;
	using Janus.Windows.GridEX.Internal;

	internal partial class JNSM : ScrollableBase
	{
		/// <summary>
		/// Scroll codes acted on by OnScrollBarScroll; both read the scrollbar's current value into
		/// ScrollPos.
		/// </summary>
		private const int ScrollCodePageLeft = 2;
		private const int ScrollCodePageRight = 3;

		private GridEX grid;
		private GridEXTable table;
		private System.Drawing.Rectangle selectedRectangle;
		private object selectedObject;
		private int scrollPos;
		/// <summary>
		/// Right edge of the widest header cell, set by Fill; it decides whether scrolling is
		/// needed and is the mirroring width in right-to-left mode.
		/// </summary>
		private int contentWidth = 0;
		private EventHandler selectedObjectChange;
		private JNSCJ headersRow;

		/// <summary>
		/// LineX is the x of the reversible resize line now on screen, or -1 when none is drawn;
		/// MinX is the smallest x the dragged edge may reach.
		/// </summary>
		private JNSBC resizeInfo;
		private JNSCK resizingCell;
		private bool resizing;
		private JNSAY dragger;
		private bool draggingHeader;
		/// <summary>
		/// While set, moving the cursor outside dragStartBounds (screen coordinates, compared with
		/// Cursor.Position) cancels the drag loop and sets dragStartLeft.
		/// </summary>
		private bool waitingDragStart = false;
		private bool dragStartLeft;
		private Rectangle dragStartBounds;
		/// <summary>
		/// Empty header cell under the mouse while a column is dragged; on drop the column is added
		/// to that cell's column set at its row and column.
		/// </summary>
		private JNSCK targetCell;
		private EventHandler headerDragged;
		/// <summary>
		/// Cursor that FindCursor replaced with the split cursor, restored when the mouse leaves an
		/// edge.
		/// </summary>
		private Cursor storedCursor;

		public JNSM()
		{
			// Double buffering with all painting in WM_PAINT keeps the frequent Invalidate/Update
			// cycles during scrolling and dragging from flickering.
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			AllowDrop = true;
		}

		#region Data
		/// <summary>
		/// Must be called before the control shows anything useful: Fill returns at once and
		/// OnPaint falls back to base painting while grid is null.
		/// </summary>
		public void SetData(GridEX grid, GridEXTable table)
		{
			this.grid = grid;
			this.table = table;
			// Copies the grid's direction so GetDisplayRectangle mirrors headers the same way the
			// grid does.
			RightToLeft = this.grid.RightToLeft;
			Fill();
		}
		#endregion

		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize (e);
			// The client width decides whether the scrollbar is needed, so the layout is rebuilt
			// on every resize.
			Fill();
		}

		/// <summary>
		/// Rebuilds the header row and scroll state from the table. Example: cells ending at 120,
		/// 250 and 400 give contentWidth 400; with a client width of 300 the scrollbar spans 0 to
		/// 400 with a page of 300 and keeps the current scrollPos, while a client width of 400 or
		/// more disables it and resets scrollPos to 0.
		/// </summary>
		internal void Fill()
		{
			if (this.grid == null) return;

			// The Graphics is used to measure the new layout and is disposed at the end of the
			// method.
			Graphics graph = CreateGraphics();
			this.headersRow = this.table.CreateLayoutHeadersRow(graph, this.grid.GetFormatStyle(this.table));
			this.headersRow.Location = ClientRectangle.Location;
			this.contentWidth = 0;
			foreach (JNSCK item in this.headersRow.Cells)
			{
				if (item.DisplayRectangle.Right > this.contentWidth)
					this.contentWidth = item.DisplayRectangle.Right;

			}
			// The old highlight belongs to the discarded cells, so it is recomputed against the
			// new row before painting.
			SelectCurrentObject();
			if (this.contentWidth > ClientRectangle.Width)
			{
				HScroll.ResetTrackBarWithLargeChange(6);
				SetScrollBarValues(0, this.contentWidth, ClientRectangle.Width, this.scrollPos);
				EnableScrollBar(true);

			}
			else
			{
				this.EnableScrollBar(false);
				this.scrollPos = 0;
			}
			graph.Dispose();
			Invalidate();
		}

		/// <summary>
		/// Clamps to the range 0 to contentWidth minus client width; the lower clamp runs second so
		/// narrow content gives 0. Example: contentWidth 400, width 300, value 150 becomes 100; the
		/// scrollbar and view update only when the value changes.
		/// </summary>
		private int ScrollPos
		{
			get { return this.scrollPos; }
			set
			{
				if (value + ClientRectangle.Width > this.contentWidth)
					value = this.contentWidth - ClientRectangle.Width;

				if (value < 0)
					value = 0;

				if (this.scrollPos != value)
				{
					this.scrollPos = value;
					HScroll.Value = this.scrollPos;
					Invalidate();
				}
			}
		}

		
		#region Selected object
		/// <summary>
		/// The setter recomputes the highlight, repaints and raises SelectedObjectChange only when
		/// a different object reference is assigned.
		/// </summary>
		internal object SelectedObject
		{
			get { return this.selectedObject; }
			set
			{
				if (this.selectedObject != value)
				{
					this.selectedObject = value;
					SelectCurrentObject();
					Invalidate();
					OnSelectedObjectChange(EventArgs.Empty);
				}
			}
		}

		public event EventHandler SelectedObjectChange
		{
			add { this.selectedObjectChange = (EventHandler)Delegate.Combine(this.selectedObjectChange, value); }
			remove { this.selectedObjectChange = (EventHandler)Delegate.Remove(this.selectedObjectChange, value); }
		}

		protected virtual void OnSelectedObjectChange(EventArgs e)
		{
			if (this.selectedObjectChange != null)
				this.selectedObjectChange(this, e);
		}

		/// <summary>
		/// A column set is highlighted by the union of its own header cell and its columns' cells;
		/// a column by its first matching cell; anything else, including null, clears the
		/// highlight. The rectangle stays in layout coordinates and is mapped when painted.
		/// </summary>
		private void SelectCurrentObject()
		{
			this.selectedRectangle = Rectangle.Empty;
			if (this.headersRow == null) return;
			if (this.selectedObject is GridEXColumnSet)
			{
				foreach (JNSCK item in this.headersRow.Cells)
				{
					if (item.ColumnSet == this.selectedObject || (item.Column != null && item.Column.ColumnSet == this.selectedObject))
					{
						if (this.selectedRectangle.IsEmpty)
							this.selectedRectangle = item.DisplayRectangle;
						else
							this.selectedRectangle = Rectangle.Union(this.selectedRectangle, item.DisplayRectangle);
					}
				}
			}
			else if (this.selectedObject is GridEXColumn)
			{
				foreach (JNSCK item in this.headersRow.Cells)
				{
					if (item.Column == this.selectedObject)
					{
						this.selectedRectangle = item.DisplayRectangle;
						break;
					}
				}
			}
			else
				this.selectedRectangle = Rectangle.Empty;
		}
		#endregion

		/// <summary>
		/// Only the page-left and page-right codes move the view here; other codes leave ScrollPos
		/// unchanged.
		/// </summary>
		protected internal override void OnScrollBarScroll(int scrollCode)
		{
			switch (scrollCode)
			{
				case ScrollCodePageLeft:
				{
					ScrollPos = HScroll.Value;
					break;
				}
				case ScrollCodePageRight:
				{
					ScrollPos = HScroll.Value;
					break;
				}
			}
		}

		/// <summary>
		/// Edge hit testing runs first, so the five-pixel strip around a header's right edge starts
		/// a resize instead of a selection.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (this.headersRow != null)
			{
				object header = null;
				JNSCK lengthCell = HitTestLengthCell(e.X, e.Y);
                if (lengthCell != null)
                {
                    Rectangle cellRectangle = GetDisplayRectangle(lengthCell.DisplayRectangle, lengthCell.Visible);
                    this.resizingCell = lengthCell;
                    this.resizeInfo.LineX = -1;
                    this.resizing = true;
                    // MinX keeps at least 8 pixels of width: for a cell whose right edge is at 200
                    // and whose width is 100, MinX is 108.
                    if (lengthCell.Type == LayoutItemType.ColumnHeader)
                        this.resizeInfo.MinX = cellRectangle.Right - lengthCell.Column.Width + 8;
                    else
                        this.resizeInfo.MinX = cellRectangle.Right - lengthCell.ColumnSet.Width + 8;
                    // DoDragDrop blocks and raises QueryContinueDrag repeatedly, which is what
                    // drives ResizeColumn until the button is released or the drag is cancelled.
                    DoDragDrop(this, DragDropEffects.None);
                }
                else
                {
                    lengthCell = null;
                    foreach (JNSCK item in this.headersRow.Cells)
                    {
                        Rectangle cellRectangle = GetDisplayRectangle(item.DisplayRectangle, item.Visible);
                        if (cellRectangle.Contains(e.X, e.Y))
                        {
                            if (item.Type == LayoutItemType.ColumnHeader)
                                header = item.Column;
                            else if (item.Type == LayoutItemType.ColumnSetHeader)
                                header = item.ColumnSet;
                            lengthCell = item;
                            break;
                        }
                    }
                    // Clicking outside every header, or on an empty header cell, sets null and
                    // clears the selection.
                    SelectedObject = header;
                    if (lengthCell != null && header != null)
                        HandleMouseDown(e, lengthCell);
                }
            }
		}

		/// <summary>
		/// Keeps the split cursor during a resize and suppresses the default drag cursors while a
		/// header drag is pending or running.
		/// </summary>
		protected override void OnGiveFeedback(GiveFeedbackEventArgs e)
		{
			base.OnGiveFeedback (e);
			if (this.resizing)
			{
				e.UseDefaultCursors = false;
                FindCursor(Cursors.VSplit, true);
			}
			if (this.draggingHeader || this.waitingDragStart)
			{
				e.UseDefaultCursors = false;
			}
		}

		#region Drag drop

		internal int HeaderBarHeight
		{
			get
			{
				if (this.headersRow != null)
					return this.headersRow.Height;
				return 0;
			}
		}

		/// <summary>
		/// Draws each cell at its display position, then the translucent selection overlay, a
		/// centred message when the table has no column sets, and the scrollbars last so they sit
		/// on top.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (this.grid == null)
			{
				base.OnPaint (e);
				return;
			}
			Rectangle rect;
			GridEXFormatStyle headerStyle = this.grid.GetFormatStyle(this.table);
			this.grid.GetColumnHeaderWidth();
			foreach (JNSCK item in this.headersRow.Cells)
			{
				rect = GetDisplayRectangle(item.DisplayRectangle, item.Visible);
				if (item.Type == LayoutItemType.EmptyHeader)
					DrawEmptyHeader(e.Graphics, rect);
				else
					this.grid.DrawHeader(e.Graphics, item, headerStyle, rect);
			}
			if (!this.selectedRectangle.IsEmpty)
			{
				Brush br = new SolidBrush(Color.FromArgb(125, SystemColors.Highlight));
				e.Graphics.FillRectangle(br, GetDisplayRectangle(this.selectedRectangle, true));
				br.Dispose();
			}
			if (this.table.ColumnSets.Count == 0)
			{
				StringFormat strFormat = new StringFormat();
				strFormat.Alignment = StringAlignment.Center;
				e.Graphics.DrawString(GridEXLocalize.GetString(LocalizeID.TableLayoutHeaderNothingExists), Font, SystemBrushes.ControlDark, ClientRectangle, strFormat);
				strFormat.Dispose();
			}
			base.DrawScrollBars(e.Graphics);
		}

		/// <summary>
		/// Returns the whole header row when the point's Y lies within its band; X is ignored.
		/// </summary>
		private JNSCJ HeaderCellAt(Point location)
		{
            if (this.headersRow != null && location.Y >= this.headersRow.Location.Y && location.Y < this.headersRow.Location.Y + this.headersRow.Height)
				return this.headersRow;
			return null;
		}

		private JNSAY CreateDragger(Graphics graph, JNSCK cell, int x, int y)
		{
			return CreateDraggerCore(graph, cell, x, y);
		}

		private JNSAY CreateDraggerCore(Graphics graph, JNSCK cell, int x, int y)
		{
			return new JNSDA(graph, cell, x, y);
		}

		/// <summary>
		/// Runs on each drag tick: moves the drag image, accepts only a column header row of the
		/// same table, auto-scrolls near the edges, then finds either an insertion point or an
		/// empty target cell and draws or erases the arrows.
		/// </summary>
		private void DragHeader(QueryContinueDragEventArgs e)
		{
			Point mousePosition = MousePosition;
			this.dragger.Move();
			mousePosition = PointToClient(mousePosition);
			JNSCJ row = HeaderCellAt(mousePosition);
			this.dragger.TargetRow = row;
			if (row == null)
			{
				this.dragger.CanDrop = false;
				return;
			}
			if (row.RowType != LayoutRowType.ColumnHeader)
			{
				this.dragger.CanDrop = false;
				return;
			}

			JNSCK draggedCell = this.dragger.DraggedCell;
			if (draggedCell.Type == LayoutItemType.ColumnHeader)
				this.dragger.CanDrop = row.Table == draggedCell.Column.Table;
			else
				this.dragger.CanDrop = row.Table == draggedCell.ColumnSet.Table;

			if (!this.dragger.CanDrop)
				return;

			// Within 8 pixels of the left edge the view scrolls back 80 pixels; the drag images
			// are erased before the repaint and redrawn by Move after Update has painted.
			if (mousePosition.X > 0 && mousePosition.X < 8)
			{
				if (ScrollPos > 0)
				{
					this.dragger.EraseArrows();
					this.dragger.EraseHeader();
					ScrollPos = this.scrollPos - 80;
					Update();
					this.dragger.Move();
				}
			}
			else if (mousePosition.X > ClientRectangle.Right - 8)
			{
				int headersWidth = row.Table.GetHeadersWidth();
				if (headersWidth - this.scrollPos > ClientRectangle.Right)
				{
					this.dragger.EraseArrows();
					this.dragger.EraseHeader();
					// Example: headersWidth 500, client right 300, scrollPos 150 gives 230, which
					// would leave 270 visible, so it is capped at 200.
					int newScrollPos = this.scrollPos + 80;
					if (headersWidth - newScrollPos < ClientRectangle.Right)
						newScrollPos = headersWidth - ClientRectangle.Right;
					ScrollPos = newScrollPos;
					Update();
					this.dragger.Move();
				}
			}

			// A dragged column can only target an empty header cell; a dragged column set inserts
			// before or after the set under the mouse.
			Rectangle targetRectangle = Rectangle.Empty;
			this.dragger.InsertPosition = -1;
			bool overEmptyCell = false;
			foreach (JNSCK cell in row.Cells)
			{
				targetRectangle = GetDisplayRectangle(cell.DisplayRectangle, cell.Visible);
				if (draggedCell.Type == LayoutItemType.ColumnHeader)
				{
					if (cell.Type != LayoutItemType.EmptyHeader || !targetRectangle.Contains(mousePosition))
						continue;
					// Hovering over the dragged cell itself stops the search without a target.
					if (cell == draggedCell)
						break;
					if (cell != this.targetCell)
					{
						this.targetCell = cell;
						// The highlight rectangle is reused to mark the empty cell the column
						// would land in.
						this.selectedRectangle = cell.DisplayRectangle;
						this.dragger.EraseHeader();
						Invalidate();
						Update();
						this.dragger.Move();
					}
					overEmptyCell = true;
					break;
				}
				if (draggedCell.Type == LayoutItemType.ColumnSetHeader && cell.Type == LayoutItemType.ColumnSetHeader && targetRectangle.Contains(mousePosition))
				{
					if (cell == draggedCell)
						break;
					// Chooses the nearer half: for a cell at X 100 with width 60 and the mouse at
					// 140, 40 exceeds 20, so the insertion goes after the set, at Position + 1.
					if (mousePosition.X - targetRectangle.X > targetRectangle.Right - mousePosition.X)
					{
						targetRectangle = new Rectangle(targetRectangle.Right, targetRectangle.Top, 0, targetRectangle.Height);
						this.dragger.InsertPosition = cell.ColumnSet.Position + 1;
					}
					else
					{
						targetRectangle = new Rectangle(targetRectangle.Left, targetRectangle.Top, 0, targetRectangle.Height);
						this.dragger.InsertPosition = cell.ColumnSet.Position;
					}
					break;
				}
			}

			if (this.dragger.InsertPosition != -1)
			{
				Rectangle draggedRectangle = GetDisplayRectangle(draggedCell.DisplayRectangle, draggedCell.Visible);
				// Arrows are hidden when the insertion line coincides with either edge of the
				// dragged cell on the same row; they are clamped to the client area and converted
				// to screen coordinates for the dragger.
				if (targetRectangle.X != draggedRectangle.X && targetRectangle.X != draggedRectangle.Right || targetRectangle.Y != draggedRectangle.Y)
				{
					if (targetRectangle.X < 0)
						targetRectangle.X = 0;
					if (targetRectangle.X > ClientRectangle.Right)
						targetRectangle.X = ClientRectangle.Right;
					targetRectangle.Location = PointToScreen(targetRectangle.Location);
					this.dragger.DrawArrows(targetRectangle);
				}
				else
					this.dragger.EraseArrows();
			}
			else
				this.dragger.EraseArrows();

			// Leaving the empty target cell removes its highlight and repaints under the drag
			// image.
			if (!overEmptyCell && this.targetCell != null)
			{
				this.targetCell = null;
				this.selectedRectangle = Rectangle.Empty;
				this.dragger.EraseHeader();
				Invalidate();
				Update();
				this.dragger.Move();
			}
		}

		/// <summary>
		/// Continue forwards to DragHeader; a drop or cancel erases the drag images, applies any
		/// valid drop, disposes the dragger, rebuilds the row and raises HeaderDragged.
		/// </summary>
		private void QueryContinueDragDragColumnSet(QueryContinueDragEventArgs e)
		{
			if (e.Action == System.Windows.Forms.DragAction.Continue)
			{
				if (this.dragger != null)
					DragHeader(e);
				return;
			}

			if (this.dragger != null)
			{
				this.dragger.EraseArrows();
				this.dragger.EraseHeader();
				if (e.Action == System.Windows.Forms.DragAction.Drop && this.dragger.CanDrop && this.dragger.TargetRow != null)
				{
					if (this.dragger.InsertPosition != -1 || this.targetCell != null)
					{
						if (this.dragger.TargetRow.RowType == LayoutRowType.ColumnHeader)
						{
							JNSCK draggedCell = this.dragger.DraggedCell;
							if (draggedCell.Type == LayoutItemType.ColumnSetHeader)
							{
								// Moving a set rightward frees its old slot first, so the target
								// shifts down by one: a set at 1 inserted at 4 gets 3, while
								// inserting at 0 gives 0.
								if (this.dragger.InsertPosition <= draggedCell.ColumnSet.Position)
									draggedCell.ColumnSet.Position = this.dragger.InsertPosition;
								else
									draggedCell.ColumnSet.Position = this.dragger.InsertPosition - 1;
								draggedCell.ColumnSet.Visible = true;
							}
							else if (this.targetCell != null)
							{
								this.targetCell.ColumnSet.Add(draggedCell.Column, this.targetCell.RowIndex, this.targetCell.ColIndex);
								SelectedObject = draggedCell.Column;
							}
						}
					}
				}
				this.dragger.Dispose();
				this.dragger = null;
				Fill();
				OnHeaderDragged(EventArgs.Empty);
			}
		}

		internal event EventHandler HeaderDragged
		{
			add { this.headerDragged = (EventHandler)Delegate.Combine(this.headerDragged, value); }
			remove { this.headerDragged = (EventHandler)Delegate.Remove(this.headerDragged, value); }
		}

		protected virtual void OnHeaderDragged(EventArgs e)
		{
			if (this.headerDragged != null)
				this.headerDragged(this, e);
		}
		#endregion

		#region Size columns
		/// <summary>
		/// Draws the resize line in reversible mode: drawing again at the old LineX erases it
		/// before the line is drawn at the new x, clamped to MinX.
		/// </summary>
		private void ResizeColumn()
		{
			Point mousePosition = Cursor.Position;
			mousePosition = PointToClient(mousePosition);

			int x = mousePosition.X;
			if (x < this.resizeInfo.MinX)
				x = this.resizeInfo.MinX;

			// Returning when x is unchanged matters, since redrawing at the same place would erase
			// the line.
			if (x == this.resizeInfo.LineX) return;

			Rectangle lastCellRectangle = GetDisplayRectangle(this.resizingCell.DisplayRectangle, this.resizingCell.Visible);
			Point p1, p2;
			if (this.resizeInfo.LineX != -1)
			{
				p1 = PointToScreen(new Point(this.resizeInfo.LineX, lastCellRectangle.Top));
				p2 = PointToScreen(new Point(this.resizeInfo.LineX, ClientRectangle.Bottom));
				JNSBA.DrawReversibleLine(this, p1, p2, Color.Black);
			}
			this.resizeInfo.LineX = x;
			p1 = PointToScreen(new Point(this.resizeInfo.LineX, lastCellRectangle.Top));
			p2 = PointToScreen(new Point(this.resizeInfo.LineX, ClientRectangle.Bottom));
			JNSBA.DrawReversibleLine(this, p1, p2, Color.Black);
		}

		/// <summary>
		/// Ends a resize by erasing the line and, unless cancelled, growing the width by the
		/// distance from the cell's right edge: with the right edge at 200 and a drop at 250, the
		/// width gains 51.
		/// </summary>
		private void AfterResize(bool cancel)
		{
			this.resizing = false;
			Point mousePosition = Cursor.Position;
			mousePosition = PointToClient(mousePosition);

			int x = mousePosition.X;
			if (x < this.resizeInfo.MinX)
				x = this.resizeInfo.MinX;

			Rectangle lastCellRectangle = GetDisplayRectangle(this.resizingCell.DisplayRectangle, this.resizingCell.Visible);
			if (this.resizeInfo.LineX != -1)
			{
				Point p1 = PointToScreen(new Point(this.resizeInfo.LineX, lastCellRectangle.Top));
				Point p2 = PointToScreen(new Point(this.resizeInfo.LineX, ClientRectangle.Bottom));
				JNSBA.DrawReversibleLine(this, p1, p2, Color.Black);
			}

			if (!cancel)
			{
				if (this.resizingCell.Type == LayoutItemType.ColumnHeader)
					this.resizingCell.Column.Width += (x - lastCellRectangle.Right + 1);
				else if (this.resizingCell.Type == LayoutItemType.ColumnSetHeader)
					this.resizingCell.ColumnSet.Width += (x - lastCellRectangle.Right + 1);
				Fill();
			}
		}

		#endregion

		/// <summary>
		/// While a resize is under way every tick goes to the resize handlers; pending and running
		/// header drags are checked afterwards.
		/// </summary>
		protected override void OnQueryContinueDrag(QueryContinueDragEventArgs e)
		{
			if (this.resizing)
			{
				if (e.Action == System.Windows.Forms.DragAction.Continue)
					ResizeColumn();
				else
					AfterResize(e.Action == System.Windows.Forms.DragAction.Cancel);
			}

			if (this.waitingDragStart)
			{
				Point p = Cursor.Position;
				if (!this.dragStartBounds.Contains(p))
				{
					e.Action = System.Windows.Forms.DragAction.Cancel;
					this.dragStartLeft = true;
				}
			}
			else if (this.draggingHeader)
			{
				QueryContinueDragDragColumnSet(e);
			}
			else
				base.OnQueryContinueDrag(e);
		}

		/// <summary>
		/// Left-to-right: scrollable rectangles shift left by scrollPos, so X 150 at scrollPos 100
		/// draws at 50. Right-to-left: X is mirrored across the larger of content and client width,
		/// plus the client left and ScrollBarWidth, less scrollPos.
		/// </summary>
		private Rectangle GetDisplayRectangle(Rectangle rect, bool scrollable)
		{
			if (RightToLeft == RightToLeft.No)
			{
				if (scrollable)
					rect.Offset(-this.scrollPos, 0);
				return rect;
			}
			int width;
			if (this.contentWidth < ClientRectangle.Width)
				width = ClientRectangle.Width;
			else
				width = this.contentWidth;
			width += ClientRectangle.Left;
			int x = width - rect.Right;
			x += ScrollBarWidth;
			if (scrollable)
				x -= this.scrollPos;
			rect.X = x;
			return rect;
		}

		#region DrawEmptyColumn

		/// <summary>
		/// Draws the bottom and right frame lines, then fills the area shrunk by one pixel so the
		/// fill leaves those lines intact.
		/// </summary>
		private void DrawEmptyHeader(Graphics graph, Rectangle rect)
		{
			graph.DrawLine(SystemPens.WindowFrame, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
			graph.DrawLine(SystemPens.WindowFrame, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
			rect.Width -= 1;
			rect.Height -= 1;
			Brush br = new SolidBrush(JNSBA.MixColors(Color.White, SystemColors.Control, 0.75f));
			graph.FillRectangle(br, rect);
			br.Dispose();
			br = null;
		}
		#endregion

		protected override void OnMouseMove(MouseEventArgs e)
		{
			JNSCK lengthCell = HitTestLengthCell(e.X, e.Y);
			if (lengthCell != null)
			{
				FindCursor(Cursors.VSplit, true);
			}
			else
				FindCursor(null, false);
		}

		/// <summary>
		/// The hit strip starts 3 pixels left of a header's right edge and is 5 wide; only column
		/// and column set headers qualify, and the first match wins.
		/// </summary>
		private JNSCK HitTestLengthCell(int x, int y)
		{
			Point p = new Point(x, y);
			foreach (JNSCK rectCell in this.headersRow.Cells)
			{
				Rectangle rect = GetDisplayRectangle(rectCell.DisplayRectangle, rectCell.Visible);
				if (rectCell.Type == LayoutItemType.ColumnHeader || rectCell.Type == LayoutItemType.ColumnSetHeader)
				{
					Rectangle rect2 = new Rectangle(rect.Right - 3, rect.Top, 5, rect.Height);
					if (rect2.Contains(p))
					{
						if (rectCell.Type == LayoutItemType.ColumnHeader || rectCell.Type == LayoutItemType.ColumnSetHeader)
							return rectCell;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Passing null restores the stored cursor, or the default one; storing happens only when
		/// the cursor actually changes, so repeated split requests keep the original cursor.
		/// </summary>
		private void FindCursor(Cursor cursor, bool store)
		{
			if (Cursor != cursor)
			{
				if (cursor == null)
				{
					if (this.storedCursor == null)
						Cursor = Cursors.Default;
					else
					{
						Cursor = this.storedCursor;
						this.storedCursor = null;
					}
				}
				else
				{
					if (store)
						this.storedCursor = Cursor;
					Cursor = cursor;
				}
			}
		}
	}
}
