/*
 * Shows a grid table's header layout in a horizontally scrollable control and lets the user
 * select, move and resize headers with the mouse. a() rebuilds the layout after every change and
 * recomputes the total width, the selection rectangle and the scroll state. A mouse down either
 * starts a width drag on a header's right edge, or selects the header and starts a move once the
 * cursor leaves the drag threshold. Both kinds of drag run inside a blocking DoDragDrop, with
 * OnQueryContinueDrag driving each step.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Security;
using System.Security.Permissions;
using System.Web;
using System.Web.UI.WebControls;
using System.Windows.Forms;
using System.Windows.Forms.Design;

#endregion

namespace Janus.Web.GridEX.Designer.Design
{
	internal class GridEXLayoutGrid : BorderedScrollControl
	{
		#region Fields

		/// <summary>
		/// Pixel margin that sets how far past a header's left edge a resize must stay, and how
		/// wide the edge zones are that auto-scroll during a header drag.
		/// </summary>
		private const int padding = 8;

		private GridEXPreview m_gridPainter = null;
		private GridEXTable table = null;
		private Janus.Web.GridEX.Designer.Internal.LayoutRow layoutSource = null;
		/// <summary>
		/// Scroll position in layout pixels. Write it through the offset property so the value is
		/// clamped and the display follows.
		/// </summary>
		private int _offset = 0;
		private int width = 0;
		private Object _selectedObject = null;
		private Rectangle selectionRect = new Rectangle();
		private EventHandler selectedObjectChange;

		/// <summary>
		/// During a resize, dragData.a is the leftmost x the guide line may reach and dragData.b is
		/// the x of the line currently drawn, or -1 when no line is drawn.
		/// </summary>
		private Janus.Web.GridEX.Designer.Internal.LayoutGridDragState dragData = new Janus.Web.GridEX.Designer.Internal.LayoutGridDragState();
		private Janus.Web.GridEX.Designer.Internal.LayoutItem dragSource = null;
		private bool dragging = false;

		private Janus.Web.GridEX.Designer.Internal.FeedbackDrawer indicator = null;
		private bool dragDrop = false;
		/// <summary>
		/// beginTableDrag is true only while beginDrag waits for the cursor to leave the drag
		/// threshold; cancelTableDrag records that it left.
		/// </summary>
		private bool beginTableDrag = false;
		private bool cancelTableDrag = false;
		private Rectangle dragRect = Rectangle.Empty;

		private Janus.Web.GridEX.Designer.Internal.LayoutItem hintSource = null;
		private EventHandler headerDraggedEvent;

		private Cursor savedCursor;

		#endregion

		#region Methods

		public GridEXLayoutGrid()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			AllowDrop = true;
		}

		/// <summary>
		/// Must run before anything else. Until it does, m_gridPainter is null, so a() returns at
		/// once and OnPaint only paints the base.
		/// </summary>
		public void SetTable(GridEXTable t)
		{
			this.m_gridPainter = new GridEXPreview(t.GridEX);
			this.table = t;
			this.RightToLeft = this.m_gridPainter.RightToLeft;
			a();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			a();
		}

		/// <summary>
		/// Lays the table's headers out again before repainting, so the sets and columns the column
		/// set form adds or removes show.
		/// </summary>
		public override void Refresh()
		{
			a();
			base.Refresh();
		}

		internal void a()
		{
			if (this.m_gridPainter == null)
				return;

			Graphics g = this.CreateGraphics();

			this.layoutSource = PaintGridEXTable.CreateColumnHeaderLayout(this.table, g, this.m_gridPainter.a(this.table));
			this.layoutSource.ItemOffsetPoint = this.GetClientArea().Location;

			// Calculate table width.
			this.width = 0;
			// Width is the largest right edge among the items, so items ending at 120 and 340 give
			// a width of 340.
			foreach (Janus.Web.GridEX.Designer.Internal.LayoutItem l in this.layoutSource.Headers)
			{
				if (l.Rectangle.Right > this.width)
					this.width = l.Rectangle.Right;
			}

			this.ComputeSelectionRect();

			// Scrolling is enabled only when the headers are wider than GetClientArea(). Otherwise _offset is
			// reset directly, which skips the setter's k().d call.
			if (this.width > this.GetClientArea().Width)
			{
				this.GetHorizontalScrollBar().SetSmallChange(6);
				this.SetHorizontalScrollRange(0, this.width, this.GetClientArea().Width, this._offset);
				this.SetHorizontalScrollRequired(true);
			}
			else
			{
				this.SetHorizontalScrollRequired(false);
				this._offset = 0;
			}

			g.Dispose();
			this.Invalidate();
		}

		private int offset
		{
			get
			{
				return this._offset;
			}
			set
			{
				// Keeps the view from scrolling past either end of the table. With width 500 and
				// h() 300 wide, 250 becomes 200 and -10 becomes 0; when width is smaller than h(),
				// the first clamp goes negative and the second brings it back to 0.
				if (value + this.GetClientArea().Width > this.width)
					value = this.width - this.GetClientArea().Width;

				if (value < 0)
					value = 0;

				if (this._offset != value)
				{
					this._offset = value;
					this.GetHorizontalScrollBar().SetValue(this._offset);
					this.Invalidate();
				}
			}
		}

		internal object selectedObject
		{
			get
			{
				return this._selectedObject;
			}
			set
			{
				if (this._selectedObject != value)
				{
					this._selectedObject = value;
					this.ComputeSelectionRect();
					this.Invalidate();
					this.OnSelectedObjectChange(EventArgs.Empty);
				}
			}
		}

		public event EventHandler SelectedObjectChange
		{
			add
			{
				this.selectedObjectChange += value;
			}
			remove
			{
				this.selectedObjectChange -= value;
			}
		}

		protected virtual void OnSelectedObjectChange(EventArgs e)
		{
			if (this.selectedObjectChange != null)
				this.selectedObjectChange(this, e);
		}

		/// <summary>
		/// Computes selectionRect in unscrolled layout coordinates. For a column set it is the
		/// union of every item whose ya is the set or whose column belongs to it, and for a column
		/// it is the first item whose xt matches.
		/// </summary>
		private void ComputeSelectionRect()
		{
			this.selectionRect = Rectangle.Empty;

			if (this.layoutSource == null)
				return;

			if (this._selectedObject is GridEXColumnSet)
			{
				foreach (Janus.Web.GridEX.Designer.Internal.LayoutItem l in this.layoutSource.Headers)
				{
					if (l.ColumnSet == this._selectedObject || (l.Column != null && l.Column.ColumnSet == this._selectedObject))
					{
						if (this.selectionRect.IsEmpty)
							this.selectionRect = l.RenderRectangle;
						else
							this.selectionRect = Rectangle.Union(this.selectionRect, l.RenderRectangle);
					}
				}
			}
			else if (this._selectedObject is GridEXColumn)
			{
				foreach (Janus.Web.GridEX.Designer.Internal.LayoutItem l in this.layoutSource.Headers)
				{
					if (l.Column == this._selectedObject)
					{
						this.selectionRect = l.RenderRectangle;
						break;
					}
				}
			}
			else
				this.selectionRect = Rectangle.Empty;
		}

		protected internal override void OnScrollBarScroll(int scrollCode)
		{
			// Both handled codes read the position back from k().f() through the clamping offset
			// setter; any other code is ignored.
			switch (scrollCode)
			{
				case 2:
					this.offset = this.GetHorizontalScrollBar().GetValue();
					break;
				case 3:
					this.offset = this.GetHorizontalScrollBar().GetValue();
					break;
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			if (this.layoutSource != null)
			{
				object c = null;
				// A hit on a header's right edge takes priority over selection and starts a width
				// resize.
				Janus.Web.GridEX.Designer.Internal.LayoutItem l = this.GetItemAtResizeEdge(e.X, e.Y);
				if (l != null)
				{
					Rectangle r = this.a(l.RenderRectangle, l.xz);
					dragSource = l;

					this.dragData.b = -1;
					this.dragging = true;
					// The minimum line x is the header's left edge plus padding. With r.Right 180
					// and width 100 it is 88, which dragColumnWidth turns into a width of 9.
					if (l.Type == Janus.Web.GridEX.Designer.Internal.LayoutItemType.ColumnHeader)
						this.dragData.a = r.Right - (int)l.Column.Width.Value + GridEXLayoutGrid.padding;
					else
						this.dragData.a = r.Right - (int)l.ColumnSet.Width.Value + GridEXLayoutGrid.padding;

					// This call blocks until the mouse is released, while OnQueryContinueDrag
					// moves the guide line and applies the width at the end.
					this.DoDragDrop(this, DragDropEffects.None);
				}
				else
				{
					l = null;

					// The first item containing the point decides the selection: a column header
					// selects its xt, a column-set header its ya, and any other item clears the
					// selection.
					foreach (Janus.Web.GridEX.Designer.Internal.LayoutItem l0 in this.layoutSource.Headers)
					{
						Rectangle r = this.a(l0.RenderRectangle, l0.xz);
						if (r.Contains(e.X, e.Y))
						{
							if (l0.Type == Janus.Web.GridEX.Designer.Internal.LayoutItemType.ColumnHeader)
								c = l0.Column;
							else if (l0.Type == Janus.Web.GridEX.Designer.Internal.LayoutItemType.ColumnSetHeader)
								c = l0.ColumnSet;
							l = l0;
							break;
						}
					}

					this.selectedObject = c;
					if (l != null && c != null)
						startDragDrop(e, l);
				}
			}
		}

		protected override void OnGiveFeedback(GiveFeedbackEventArgs e)
		{
			base.OnGiveFeedback(e);
			if (this.dragging)
			{
				e.UseDefaultCursors = false;
				this.a(Cursors.VSplit, true);
			}
			if (this.dragDrop || this.beginTableDrag)
			{
				e.UseDefaultCursors = false;
			}
		}

		internal int TableWidth
		{
			get
			{
				if (this.layoutSource != null)
					return this.layoutSource.Height;
				else
					return 0;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (this.m_gridPainter == null)
			{
				base.OnPaint(e);
				return;
			}

			Rectangle r;

			// Headers are painted between the painter's E() and B(), the same bracketing used when
			// painting the drag indicator. Empty headers use the local a(Graphics, Rectangle)
			// instead.
			PaintGridEXFormatStyle f = this.m_gridPainter.a(this.table);
			this.m_gridPainter.E();
			foreach (Janus.Web.GridEX.Designer.Internal.LayoutItem l in this.layoutSource.Headers)
			{
				r = this.a(l.RenderRectangle, l.xz);

				if (l.Type == Janus.Web.GridEX.Designer.Internal.LayoutItemType.EmptyHeader)
					this.a(e.Graphics, r);
				else
					this.m_gridPainter.d(e.Graphics, l, f, r);
			}
			this.m_gridPainter.B();

			Brush b;

			if (!this.selectionRect.IsEmpty)
			{
				b = new SolidBrush(Color.FromArgb(125, SystemColors.Highlight));
				e.Graphics.FillRectangle(b, a(this.selectionRect, true));
				b.Dispose();
			}

			if (this.table.ColumnSets.Count == 0)
			{
				StringFormat drawFormat = new StringFormat();
				drawFormat.Alignment = StringAlignment.Center;
				e.Graphics.DrawString(
					ResourceCultureManager.get("GridEXDesigner_LayoutDragColumnStripe_Message"),
					this.Font,
					SystemBrushes.ControlDark,
					this.GetClientArea(),
					drawFormat);
				drawFormat.Dispose();
			}

			base.DrawBorder(e.Graphics, (Janus.Web.GridEX.Designer.Internal.JanusGridEXUIRenderer)null);
		}

		private Janus.Web.GridEX.Designer.Internal.LayoutRow a(Point p)
		{
			// Returns layoutSource only when p.Y lies from xs.Y up to, but not including, xs.Y
			// plus its b value; x is never checked.
			if (this.layoutSource != null && p.Y >= this.layoutSource.ItemOffsetPoint.Y && p.Y < layoutSource.ItemOffsetPoint.Y + this.layoutSource.Height)
				return this.layoutSource;

			return null;
		}

		/// <summary>
		/// Runs a placeholder drag over a DragSize rectangle centered on the mouse, which
		/// OnQueryContinueDrag cancels as soon as the cursor leaves it. A true result means the
		/// user moved far enough to start a real header drag; releasing inside the rectangle
		/// returns false.
		/// </summary>
		private bool beginDrag(int x, int y)
		{
			bool oldValue = this.AllowDrop;
			this.AllowDrop = true;

			Point mouse = new Point(x, y);
			mouse = this.PointToScreen(mouse);
			this.beginTableDrag = true;
			this.cancelTableDrag = false;

			Size dragSize = SystemInformation.DragSize;
			dragRect = new Rectangle(mouse.X - dragSize.Width / 2, mouse.Y - dragSize.Height / 2, dragSize.Width, dragSize.Height);
			this.DoDragDrop(dragRect, DragDropEffects.None);

			this.beginTableDrag = false;

			this.AllowDrop = oldValue;
			return this.cancelTableDrag;
		}

		private void showHeaderWidth()
		{
			Point mp = Cursor.Position;
			mp = this.PointToClient(mp);

			int x = mp.X;
			if (x < dragData.a)
				x = dragData.a;

			if (x == dragData.b)
				return;

			Rectangle r = this.a(dragSource.RenderRectangle, dragSource.xz);
			// Erase previous line.
			//
			if (this.dragData.b != -1)
			{
				// DrawReversibleLine inverts pixels, so drawing the old line again erases it. Both
				// lines run in screen coordinates from the header's top to the bottom of GetClientArea().
				Point top = this.PointToScreen(new Point(dragData.b, r.Top));
				Point bottom = this.PointToScreen(new Point(this.dragData.b, GetClientArea().Bottom));
				ControlPaint.DrawReversibleLine(top, bottom, System.Drawing.Color.Black);
			}

			// Draw current line.
			//
			dragData.b = x;

			Point startPosition = this.PointToScreen(new Point(dragData.b, r.Top));
			Point endPosition = this.PointToScreen(new Point(this.dragData.b, GetClientArea().Bottom));
			ControlPaint.DrawReversibleLine(startPosition, endPosition, System.Drawing.Color.Black);
		}

		/// <summary>
		/// Ends a resize by erasing the last guide line and then, unless the drag was cancelled,
		/// adding x - r.Right + 1 to the width and rebuilding the layout. Releasing at r.Right - 1
		/// leaves the width unchanged, and each pixel further right adds one.
		/// </summary>
		private void dragColumnWidth(bool e)
		{
			dragging = false;

			Point mp = Cursor.Position;
			mp = this.PointToClient(mp);

			int x = mp.X;
			if (x < dragData.a)
				x = dragData.a;

			Rectangle r = this.a(dragSource.RenderRectangle, dragSource.xz);
			if (dragData.b != -1)
			{
				Point top = this.PointToScreen(new Point(dragData.b, r.Top));
				Point bottom = this.PointToScreen(new Point(this.dragData.b, GetClientArea().Bottom));
				ControlPaint.DrawReversibleLine(top, bottom, System.Drawing.Color.Black);
			}

			// Apply the new width unless the drag was cancelled.
			//
			if (!e)
			{
				if (dragSource.Type == Janus.Web.GridEX.Designer.Internal.LayoutItemType.ColumnHeader)
					dragSource.Column.Width = (int)dragSource.Column.Width.Value + (x - r.Right + 1);
				else if (dragSource.Type == Janus.Web.GridEX.Designer.Internal.LayoutItemType.ColumnSetHeader)
					dragSource.ColumnSet.Width = (int)dragSource.ColumnSet.Width.Value + (x - r.Right + 1);
				this.a();
			}
		}

		/// <summary>
		/// Accepts a header dragged over the grid, so that releasing the button ends the drag as a
		/// drop (Mono ends a drag no control accepts as cancelled); OnQueryContinueDrag does the drop.
		/// </summary>
		protected override void OnDragOver(DragEventArgs e)
		{
			base.OnDragOver(e);
			e.Effect = e.AllowedEffect;
		}

		protected override void OnQueryContinueDrag(QueryContinueDragEventArgs e)
		{
			if (this.dragging)
			{
				if (e.Action == DragAction.Continue)
					showHeaderWidth();
				else
					this.dragColumnWidth(e.Action == DragAction.Cancel);
			}


			// Only show a drag ui once we move away from the start drag position
			//
			if (this.beginTableDrag)
			{
				Point p = Cursor.Position;
				if (!dragRect.Contains(p))
				{
					e.Action = DragAction.Cancel;
					this.cancelTableDrag = true;
				}
				return;
			}
			else if (this.dragDrop)
			{
				processDragDrop(e);
				return;
			}
			else
				base.OnQueryContinueDrag(e);
		}

		private void startDragDrop(MouseEventArgs me, Janus.Web.GridEX.Designer.Internal.LayoutItem item)
		{
			if (me.Button != MouseButtons.Left)
				return;

			if (this.beginDrag(me.X, me.Y))
			{
				Rectangle r = this.a(item.RenderRectangle, item.xz);

				if (item.Type == Janus.Web.GridEX.Designer.Internal.LayoutItemType.ColumnHeader)
				{
					GridEXColumn col = item.Column;

					// The column is detached and the layout rebuilt before the drag starts. It is
					// re-added only when dropped on an empty header, so a drop anywhere else
					// leaves it removed.
					item.ColumnSet.Remove(col);
					this.a();
					this.Update();
					this.DragDetachedColumn(item, me.X - r.X, me.Y - r.Y);
				}
				else
				{
					// A column set stays in place and travels in a DataObject, while the indicator
					// shows a copy of its header painted at the origin.
					PaintGridEXFormatStyle f = m_gridPainter.a(item.TableHeader);

					this.AllowDrop = true;
					this.dragDrop = true;

					Graphics g = CreateGraphics();
					indicator = PaintIndicator(g, item, r.Width, r.Height);
					g.Dispose();
					g = null;

					this.Update();

					indicator.SetCanDrop(true);

					g = indicator.GetGraphics();
					indicator.cursorOffset = new Point(me.X - r.X, me.Y - r.Y);
					r.Offset(-r.X, -r.Y);

					item.yc = false;
					item.yb = false;
					m_gridPainter.E();
					m_gridPainter.d(g, item, f, r);

					m_gridPainter.B();
					item.yc = true;

					f.DisposeResources();

					DataObject data = new DataObject();
					data.SetData("Janus.GridEX.Designer.HeaderItem", false, item);

					DoDragDrop(data, DragDropEffects.Move);
				}
			}
		}

		private Janus.Web.GridEX.Designer.Internal.FeedbackDrawer PaintIndicator(Graphics g, Janus.Web.GridEX.Designer.Internal.LayoutItem l, int w, int h)
		{
			// When the unmanaged-code demand succeeds a TranslucentFeedbackDrawer indicator is used; if it throws
			// SecurityException, a plain FeedbackDrawer is created instead.
			try
			{
				new SecurityPermission(SecurityPermissionFlag.UnmanagedCode).Demand();
				return createIndicator(g, l, w, h);
			}
			catch (SecurityException)
			{
				return new Janus.Web.GridEX.Designer.Internal.FeedbackDrawer(g, l, w, h);
			}
		}

		private Janus.Web.GridEX.Designer.Internal.FeedbackDrawer createIndicator(Graphics g, Janus.Web.GridEX.Designer.Internal.LayoutItem l, int w, int h)
		{
			return new Janus.Web.GridEX.Designer.Internal.TranslucentFeedbackDrawer(g, l, w ,h);
		}

		/// <summary>
		/// Drags a detached column item. Its header is painted into the indicator at the origin,
		/// with x and y as the grab point, and AllowDrop is restored once DoDragDrop returns.
		/// </summary>
		internal void DragDetachedColumn(Janus.Web.GridEX.Designer.Internal.LayoutItem l, int x, int y)
		{
			Rectangle r = l.RenderRectangle;
			PaintGridEXFormatStyle f = this.m_gridPainter.a(l.TableHeader);
			bool oldValue = this.AllowDrop;
			this.AllowDrop = true;
			this.dragDrop = true;

			Graphics g = CreateGraphics();
			this.indicator = this.PaintIndicator(g, l, r.Width, r.Height);
			g.Dispose();
			g = null;

			this.Update();
			this.indicator.SetCanDrop(true);

			g = this.indicator.GetGraphics();
			this.indicator.cursorOffset = new Point(x, y);
			r.Offset(-r.X, -r.Y);

			m_gridPainter.E();

			l.yc = false;
			m_gridPainter.d(g, l, f, r);
			l.yc = true;

			m_gridPainter.B();
			f.DisposeResources();

			DoDragDrop(l, DragDropEffects.Move);

			this.AllowDrop = oldValue;
		}

		/// <summary>
		/// Runs on each continue step of a header drag. It accepts the target only when it is the
		/// column-header row of the dragged item's own table, auto-scrolls near the edges, and
		/// finds either an empty header for a column (hintSource) or an insert position for a
		/// column set (dropPosition).
		/// </summary>
		private void moveDrop(QueryContinueDragEventArgs e)
		{
			// Position indicator on mouse cursor
			//
			Point cp = Cursor.Position;
			this.indicator.Move();

			// Hit test
			//
			cp = this.PointToClient(cp);

			Janus.Web.GridEX.Designer.Internal.LayoutRow target = this.a(cp);

			this.indicator.rowUnderCursor = target;
			if (target != null)
			{
				if (target.RowType == Janus.Web.GridEX.Designer.Internal.LayoutRowType.ColumnHeader)
				{
					if (this.indicator.draggedItem.Type == Janus.Web.GridEX.Designer.Internal.LayoutItemType.ColumnHeader)
						this.indicator.SetCanDrop(target.OwnerTable == this.indicator.draggedItem.Column.Table);
					else
						this.indicator.SetCanDrop(target.OwnerTable == this.indicator.draggedItem.ColumnSet.Table);

					if (this.indicator.CanDrop())
					{
						// Scroll horizontally when the cursor is near an edge.
						//
						if (cp.X > 0 && cp.X < GridEXLayoutGrid.padding)
						{
							if (offset > 0)
							{
								this.indicator.EraseArrows();
								this.indicator.EraseHeader();
								this.offset = this.offset - 10 * GridEXLayoutGrid.padding;
								this.Update();
								indicator.Move();
							}
						}
						else if (cp.X > this.GetClientArea().Right - GridEXLayoutGrid.padding)
						{
							// The new offset is capped so the table's end meets GetClientArea().Right. With
							// width 1000, GetClientArea().Right 400 and offset 560, 640 is capped to 600.
							int width = PaintGridEXTable.GetTableWidth(target.OwnerTable);
							if (width - offset > this.GetClientArea().Right)
							{
								this.indicator.EraseArrows();
								this.indicator.EraseHeader();
								int newOffset = offset + 10 * GridEXLayoutGrid.padding;
								if (width - newOffset < this.GetClientArea().Right)
									newOffset = width - this.GetClientArea().Right;

								this.offset = newOffset;
								this.Update();
								indicator.Move();
							}
						}

						// Show rect marker
						//
						Rectangle drawRect = Rectangle.Empty;

						this.indicator.dropPosition = -1;
						
						bool flag = false;

						foreach (Janus.Web.GridEX.Designer.Internal.LayoutItem item in target.Headers)
						{
							drawRect = this.a(item.RenderRectangle, item.xz);

							if (this.indicator.draggedItem.Type == Janus.Web.GridEX.Designer.Internal.LayoutItemType.ColumnHeader)
							{
								// A dragged column only targets empty headers. Entering a new one
								// highlights it as the hint, and flag records that the cursor is
								// still on a hint.
								if (item.Type == Janus.Web.GridEX.Designer.Internal.LayoutItemType.EmptyHeader && drawRect.Contains(cp))
								{
									if (item == this.indicator.draggedItem)
										break;
									else if (item != this.hintSource)
									{
										this.hintSource = item;
										this.selectionRect = item.RenderRectangle;
										this.indicator.EraseHeader();
										this.Invalidate();
										this.Update();
										indicator.Move();
									}
									flag = true;
									break;
								}
							}
							else if (this.indicator.draggedItem.Type == Janus.Web.GridEX.Designer.Internal.LayoutItemType.ColumnSetHeader
								&& item.Type == Janus.Web.GridEX.Designer.Internal.LayoutItemType.ColumnSetHeader
								&& drawRect.Contains(cp))
							{
								if (item == this.indicator.draggedItem)
									break;

								// The right half of a column-set header inserts after it (Position
								// + 1) and the left half before it. The marker becomes a
								// zero-width rectangle on that edge.
								if (cp.X - drawRect.X > drawRect.Right - cp.X)
								{
									drawRect = new Rectangle(drawRect.Right, drawRect.Top, 0, drawRect.Height);
									indicator.dropPosition = item.ColumnSet.Position + 1;
								}
								else
								{
									drawRect = new Rectangle(drawRect.Left, drawRect.Top, 0, drawRect.Height);
									indicator.dropPosition = item.ColumnSet.Position;
								}

								break;
							}

						}

						if (this.indicator.dropPosition != -1)
						{
							Rectangle sourceRect = this.a(this.indicator.draggedItem.RenderRectangle, this.indicator.draggedItem.xz);
							// Arrows stay hidden when the marker sits on the dragged header's own
							// left or right edge in the same row. Otherwise x is clamped to
							// 0..h().Right before it is converted to screen coordinates.
							if (drawRect.X != sourceRect.X && drawRect.X != sourceRect.Right || drawRect.Y != sourceRect.Y)
							{
								if (drawRect.X < 0)
									drawRect.X = 0;
								if (drawRect.X > this.GetClientArea().Right)
									drawRect.X = this.GetClientArea().Right;
								drawRect.Location = this.PointToScreen(drawRect.Location);
								indicator.DrawArrows(drawRect);
							}
							else
								this.indicator.EraseArrows();
						}
						else
							this.indicator.EraseArrows();

						if (!flag && this.hintSource != null)
						{
							this.hintSource = null;
							this.selectionRect = Rectangle.Empty;
							this.indicator.EraseHeader();
							this.Invalidate();
							this.Update();
							indicator.Move();
						}
					}
				}
				else
					this.indicator.SetCanDrop(false);
			}
			else
				this.indicator.SetCanDrop(false);
		}

		/// <summary>
		/// The layout changes only on a drop onto an accepted target that has a marker or a hint.
		/// In every case the indicator is disposed, the layout rebuilt and headerDragged raised.
		/// </summary>
		private void processDragDrop(QueryContinueDragEventArgs e)
		{
			if (e.Action == DragAction.Continue)
			{
				if (this.indicator != null)
					this.moveDrop(e);
			}
			else
			{
				if (this.indicator != null)
				{
					this.indicator.EraseArrows();
					this.indicator.EraseHeader();

					if (e.Action == DragAction.Drop
						&& this.indicator.CanDrop()
						&& this.indicator.rowUnderCursor != null)
					{
						if (this.indicator.dropPosition != -1 || this.hintSource != null)
						{
							if (this.indicator.rowUnderCursor.RowType == Janus.Web.GridEX.Designer.Internal.LayoutRowType.ColumnHeader)
							{
								if (indicator.draggedItem.Type == Janus.Web.GridEX.Designer.Internal.LayoutItemType.ColumnSetHeader)
								{
									// dropPosition counts positions with the dragged set still present, so a
									// later target shifts down by one. A set at 1 dropped at dropPosition 4
									// ends at 3, and dropPosition 0 gives 0.
									if (this.indicator.dropPosition <= this.indicator.draggedItem.ColumnSet.Position)
										this.indicator.draggedItem.ColumnSet.Position = this.indicator.dropPosition;
									else
										this.indicator.draggedItem.ColumnSet.Position = this.indicator.dropPosition - 1;
									this.indicator.draggedItem.ColumnSet.Visible = true;
								}
								else if (hintSource != null)
								{
									// The column is added to the hinted header's ya with that
									// item's xx and xw, and the column becomes the selection.
									this.hintSource.ColumnSet.Add(this.indicator.draggedItem.Column, this.hintSource.RowIndex, this.hintSource.IndentWidth);
									selectedObject = indicator.draggedItem.Column;
								}
							}
						}
					}

					this.indicator.Dispose();
					this.indicator = null;

					this.a();

					this.OnHeaderDragged(EventArgs.Empty);
				}
			}
		}

		internal event EventHandler headerDragged
		{
			add
			{
				this.headerDraggedEvent += value;
			}
			remove
			{
				this.headerDraggedEvent -= value;
			}
		}

		protected virtual void OnHeaderDragged(EventArgs e)
		{
			if (this.headerDraggedEvent != null)
				this.headerDraggedEvent(this, e);
		}

		/// <summary>
		/// Maps a layout rectangle to control coordinates, subtracting offset only when flag is
		/// set. Right-to-left, x is mirrored within the larger of width and GetClientArea().Width from
		/// GetClientArea().Left, plus the border width. For example, h() at 0 and 400 wide, width 300 and r.Right 100 give
		/// 300 plus the border width.
		/// </summary>
		private Rectangle a(Rectangle r, bool flag)
		{
			if (RightToLeft == RightToLeft.No)
			{
				if (flag)
					r.Offset(-offset, 0);
				return r;
			}
			else
			{
				// Calculate table width.
				int tableWidth = 0;
				if (width < this.GetClientArea().Width)
				{
					Rectangle rr = this.GetClientArea();
					tableWidth = rr.Width;
				}
				else
					tableWidth = width;

				tableWidth += this.GetClientArea().Left;
				int left = tableWidth - r.Right;

				left += this.borderWidth;
				if (flag)
					left -= offset;

				r.X = left;
				return r;
			}
		}

		/// <summary>
		/// Draws an empty header with frame lines on its bottom and right edges. The remaining
		/// area, one pixel smaller each way, is filled with a blend of white and the control
		/// colour.
		/// </summary>
		private void a(Graphics graph, Rectangle r)
		{
			graph.DrawLine(SystemPens.WindowFrame, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
			graph.DrawLine(SystemPens.WindowFrame, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);

			r.Width -= 1;
			r.Height -= 1;

			Brush b = new SolidBrush(Janus.Web.GridEX.Designer.Internal.PaintHelper.BlendColors(Color.White, SystemColors.Control, 0.75f));
			graph.FillRectangle(b, r);
			b.Dispose();
			b = null;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			Janus.Web.GridEX.Designer.Internal.LayoutItem l = GetItemAtResizeEdge(e.X, e.Y);
			if (l != null)
			{
				this.a(Cursors.VSplit, true);
				return;
			}

			this.a(null, false);
		}

		/// <summary>
		/// Each column or column-set header has a 5-pixel edge zone from r.Right - 3 through
		/// r.Right + 1, and the first match in layout order wins.
		/// </summary>
		private Janus.Web.GridEX.Designer.Internal.LayoutItem GetItemAtResizeEdge(int x, int y)
		{
			Point p = new Point(x, y);
			foreach (Janus.Web.GridEX.Designer.Internal.LayoutItem l in this.layoutSource.Headers)
			{
				Rectangle r = this.a(l.RenderRectangle, l.xz);
				if (l.Type == Janus.Web.GridEX.Designer.Internal.LayoutItemType.ColumnHeader || l.Type == Janus.Web.GridEX.Designer.Internal.LayoutItemType.ColumnSetHeader)
				{
					Rectangle rr = new Rectangle(r.Right - 3, r.Top, 5, r.Height);
					if (rr.Contains(p))
					{
						if (l.Type == Janus.Web.GridEX.Designer.Internal.LayoutItemType.ColumnHeader || l.Type == Janus.Web.GridEX.Designer.Internal.LayoutItemType.ColumnSetHeader)
							return l;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Changes the cursor only when it differs. A null cursor restores the saved one, or
		/// Default if none was saved; when b is true, the current cursor is saved before switching.
		/// </summary>
		private void a(Cursor cursor, bool b)
		{
			if (this.Cursor != cursor)
			{
				if (cursor == null)
				{
					if (savedCursor == null)
						this.Cursor = Cursors.Default;
					else
					{
						this.Cursor = savedCursor;
						savedCursor = null;
					}
				}
				else
				{
					if (b)
						savedCursor = this.Cursor;
					this.Cursor = cursor;
				}
			}
		}

		#endregion
	}
}
