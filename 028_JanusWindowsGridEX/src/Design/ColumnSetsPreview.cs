/*
 * Draws a design-time preview of one grid table's column-set headers, scrolls it horizontally and
 * lets the user select, resize and drag headers. SelectNewControl stores the grid and table and
 * calls RecalcSize, which rebuilds formattingInfo, measures the content width, sets up the scroll
 * bar and recomputes the selection highlight. OnPaint and every hit test place each entry of
 * formattingInfo.acv through TransformHeaderRectangle, which applies scrolling and right-to-left
 * mirroring. A mouse-down on a header's right edge starts a resize that OnQueryContinueDrag tracks
 * with a reversible line. A mouse-down elsewhere changes SelectedObject and may start a header
 * drag that columnDragManager tracks while headerDragging is set.
 */
namespace Janus.Windows.GridEX.Design
{
	using System;
	using System.Drawing;
	using System.Security;
	using System.Security.Permissions;
	using System.Windows.Forms;
	using Janus.Windows.GridEX.Internal;

	internal partial class ColumnSetsPreview : ScrollableBase
	{
		/// <summary>
		/// grid and table are set only by SelectNewControl; until then RecalcSize does nothing and
		/// OnPaint paints only the base control.
		/// </summary>
		GridEX grid;
		GridEXTable table;
		/// <summary>
		/// Rebuilt by each RecalcSize; while it is null, hit tests, selection and mouse handling
		/// return early.
		/// </summary>
		Janusad formattingInfo;

		/// <summary>
		/// Field b is the smallest x the resize line may reach; field d is the x of the line now
		/// drawn on screen, or -1 when no line is drawn.
		/// </summary>
		Janusi dragInsertMarkerPos;
		Januso resizeColumn;
		bool columnDragging;
		Janusm columnDragManager;
		bool headerDragging;
		bool dropTargetDragging = false;
		bool autoHide;
		Rectangle bounds;
		/// <summary>
		/// Janusab.w entry now highlighted as the drop target while a Janusab.e header is dragged;
		/// null when there is none.
		/// </summary>
		Januso previewColumn;
		/// <summary>
		/// Cursor saved by SetCursor when hold is true, and restored by SetCursor(null).
		/// </summary>
		Cursor heldCursor;

		/// <summary>
		/// Double buffering with user painting in WM_PAINT lets OnPaint redraw the whole control at
		/// once without flicker.
		/// </summary>
		public ColumnSetsPreview()
		{
			SetStyle( ControlStyles.DoubleBuffer, true );
			SetStyle( ControlStyles.AllPaintingInWmPaint, true );
			SetStyle( ControlStyles.UserPaint, true );
			AllowDrop = true;
		}
		
		/// <summary>
		/// Copying RightToLeft from the grid makes TransformHeaderRectangle mirror the headers the
		/// same way the grid does.
		/// </summary>
		public void SelectNewControl( GridEX grid, GridEXTable table )
		{
			this.grid = grid;
			this.table = table;

			RightToLeft = grid.RightToLeft;

			RecalcSize();
		}

		/// <summary>
		/// The client width decides whether the scroll bar shows and where mirrored headers land,
		/// so a resize needs a new layout.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);

			RecalcSize();
		}
	
		internal void RecalcSize()
		{
			Graphics g;

			if (grid == null)
				return;

			// The Graphics is only for measuring the layout and is disposed before Invalidate.
			g = CreateGraphics();

			formattingInfo = table.a( g, grid.o( table ) );

			// HitTestHeader compares the cursor's y against i.Y, so the band starts at the client
			// area's top.
			formattingInfo.i = ClientRectangle.Location;

			// Content width is the largest adj.Right over all entries; headers ending at 120 and
			// 340 give 340.
			rightMostColumnPos = 0;
			foreach( Januso column in formattingInfo.acv )
			{
				if( column.adj.Right > rightMostColumnPos )
					rightMostColumnPos = column.adj.Right;
			}

			RecalcPreviewSelection();

			// The scroll bar shows only when the content is wider than the client. With 340 of
			// content in a 300-wide client it is shown; otherwise it is hidden and scrollPos is
			// reset to 0 so nothing stays shifted.
			if( rightMostColumnPos > ClientRectangle.Width )
			{
				HorizontalScroll.c( 6 );
				a( 0, rightMostColumnPos, ClientRectangle.Width, scrollPos );
				HScrollVisible = true;
			}
			else
			{
				HScrollVisible = false;
				scrollPos = 0;
			}

			g.Dispose();

			Invalidate();
		}

		int rightMostColumnPos = 0;
		int scrollPos;
		/// <summary>
		/// The setter clamps into 0..(content width - client width). With 340 and 300, setting 100
		/// stores 40. When the content is narrower than the client, the second check gives 0. The
		/// scroll bar and the repaint are updated only when the value changes.
		/// </summary>
		int ScrollPos
		{
			set
			{
				int newScrollPos = value;

				if( newScrollPos + ClientRectangle.Width > rightMostColumnPos )
					newScrollPos = rightMostColumnPos - ClientRectangle.Width;
				if( newScrollPos < 0 )
					newScrollPos = 0;

				if( scrollPos != newScrollPos )
				{
					scrollPos = newScrollPos;
					HorizontalScroll.e( scrollPos );
					Invalidate();
				}
			}
			get
			{
				return scrollPos;
			}
		}

		object selectedObject;
		/// <summary>
		/// A new value recomputes the highlight, repaints and raises SelectedColumnChanged;
		/// assigning the current value does nothing.
		/// </summary>
		internal object SelectedObject
		{
			get 
			{ 
				return selectedObject;
			}
			set
			{
				if( selectedObject != value )
				{
					selectedObject = value;

					RecalcPreviewSelection();

					Invalidate();
					
					OnSelectedColumnChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// Kept in unscrolled coordinates; OnPaint passes it through TransformHeaderRectangle with
		/// scrolling applied.
		/// </summary>
		Rectangle previewSelectionRect;

		public event EventHandler SelectedColumnChanged;
		internal event EventHandler SelectionChanged;

		protected virtual void OnSelectedColumnChanged( EventArgs e )
		{
			if( SelectedColumnChanged != null )
				SelectedColumnChanged( this, e );
		}

		private void RecalcPreviewSelection()
		{
			previewSelectionRect = Rectangle.Empty;

			if( formattingInfo == null )
				return;

			// A column set highlights the union of every entry whose t is the set or whose adi
			// belongs to it; a column highlights only the first entry whose adi is that column.
			if( selectedObject is GridEXColumnSet )
			{
				foreach( Januso column in formattingInfo.acv )
				{
					if( column.t == selectedObject || ( column.adi != null && column.adi.ColumnSet == selectedObject ) )
					{
						// The first match seeds the rectangle, because a union with
						// Rectangle.Empty would stretch the highlight out to (0,0).
						if( previewSelectionRect.IsEmpty )
							previewSelectionRect = column.q();
						else
							previewSelectionRect = Rectangle.Union( previewSelectionRect, column.q() );
					}
				}
			}
			else if( selectedObject is GridEXColumn )
			{
				foreach( Januso column in formattingInfo.acv )
				{
					if( column.adi == selectedObject )
					{
						previewSelectionRect = column.q();
						break;
					}
				}
			}
			else
				previewSelectionRect = Rectangle.Empty;
		}

		/// <summary>
		/// Only these two scroll types move the view, and the scroll bar's value goes through
		/// ScrollPos so it stays clamped.
		/// </summary>
		protected internal override void OnScrollBarScroll( int type )
		{
			switch( type )
			{
				case 2:
				case 3:
					ScrollPos = HorizontalScroll.k();
					break;
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			if( formattingInfo == null )
				return;

			object selection = null;

			// A hit on a resize strip takes precedence over selecting the header under the point.
			Januso column = HitTest( e.X, e.Y );

			if( column != null )
			{
				Rectangle columnRect;

				columnRect = TransformHeaderRectangle( column.q(), column.adf );

				resizeColumn = column;
				
				dragInsertMarkerPos.d = -1;

				columnDragging = true;

				// The limit is the header's right edge minus the current Width plus 8. With a
				// right edge of 200 and Width 80 it is 128, so FinishColumnResize can shrink the
				// width no further than 80 + (128 - 200 + 1) = 9.
				if( column.adp == Janusab.e )
					dragInsertMarkerPos.b = columnRect.Right - column.adi.Width + 8;
				else
					dragInsertMarkerPos.b = columnRect.Right - column.t.Width + 8;

				// DoDragDrop runs a modal drag loop; OnQueryContinueDrag is called over and over
				// during it, and that is where the resize is tracked and finished.
				DoDragDrop( this, DragDropEffects.None );
			}
			else
			{
				// The containing header selects its adi for Janusab.e entries and its t for
				// Janusab.q entries; other kinds select nothing. A click on empty space sets
				// SelectedObject to null and clears the selection.
				foreach( Januso c in formattingInfo.acv )
				{
					Rectangle rc = TransformHeaderRectangle( c.q(), c.adf );
					if( rc.Contains( e.X, e.Y ) )
					{
						if( c.adp == Janusab.e )
							selection = c.adi;
						else if( c.adp == Janusab.q )
							selection = c.t;
						column = c;
						break;
					}
				}

				SelectedObject = selection;

				if( column != null && selection != null )
				{
					DoMouseDownDragDrop( e, column );
				}
			}
		}

		protected override void a(GiveFeedbackEventArgs e)
		{
			base.OnGiveFeedback (e);

			// During a resize the VSplit cursor is shown with the previous cursor held; during the
			// other drags only the default drag cursors are turned off.
			if( columnDragging )
			{
				e.UseDefaultCursors = false;
				SetCursor( Cursors.VSplit, true );
			}
			if( headerDragging || dropTargetDragging )
			{
				e.UseDefaultCursors = false;
			}
		}

		/// <summary>
		/// Returns the band height that HitTestHeader uses, or 0 before the first RecalcSize.
		/// </summary>
		internal int ITYPE_Height
		{
			get
			{
				if( formattingInfo != null )
					return formattingInfo.acx;
				else
					return 0;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if( grid == null )
			{
				base.OnPaint (e);
				return;
			}

			Rectangle renderRect;

			GridEXFormatStyle pFormatStyle;

			pFormatStyle = grid.o( table );

			grid.b0();

			foreach( Januso column in formattingInfo.acv )
			{
				renderRect = TransformHeaderRectangle( column.q(), column.adf );

				// Janusab.w entries get the flat indicator; the grid draws every other entry.
				if( column.adp == Janusab.w )
					DrawInheritIndicator( e.Graphics, renderRect );
				else
					grid.e( e.Graphics, column, pFormatStyle, renderRect );
			}
			
			grid.bv();

			// The highlight is a semi-transparent (alpha 125) wash of the system highlight colour
			// over the scrolled rectangle.
			if( !previewSelectionRect.IsEmpty )
			{
				Brush hl = new SolidBrush( Color.FromArgb( 125, SystemColors.Highlight ) );
				e.Graphics.FillRectangle( hl, TransformHeaderRectangle( previewSelectionRect, true ) );
				hl.Dispose();
			}

			if( table.ColumnSets.Count == 0 )
			{
				StringFormat format = new StringFormat();
				format.Alignment = StringAlignment.Center;
				e.Graphics.DrawString( 	"There are no columnsets in this table" ,
					Font, SystemBrushes.ControlDark, ClientRectangle, format );
				format.Dispose();
			}

			base.a( e.Graphics, (Janusv)null );
		}

		/// <summary>
		/// Matches on y alone, inside [i.Y, i.Y + acx), so any x inside that band counts.
		/// </summary>
		Janusad HitTestHeader( Point pos )
		{
			if( formattingInfo != null
				&& pos.Y >= formattingInfo.i.Y
				&& pos.Y < formattingInfo.i.Y + formattingInfo.acx )
			{
				return formattingInfo;
			}
			return null;
		}

		/// <summary>
		/// Each drag tick clamps the cursor x to the minimum and returns if the line would not
		/// move. Otherwise it redraws the old line to erase it, because a reversible line undoes
		/// itself when drawn twice, then draws the new one. DrawReversibleLine works in screen
		/// coordinates, so both ends are converted.
		/// </summary>
		void RecalcColumnResizeDragPos()
		{
			Point cursorPos = PointToClient( Cursor.Position );
			int linePos = cursorPos.X;

			if( linePos < dragInsertMarkerPos.b )
				linePos = dragInsertMarkerPos.b;

			if( linePos == dragInsertMarkerPos.d )
				return;

			Rectangle columnRect = TransformHeaderRectangle( resizeColumn.q(), resizeColumn.adf );
			Point lineStart;
			Point lineEnd;

			if( dragInsertMarkerPos.d != -1 )
			{
				lineStart = PointToScreen( new Point( dragInsertMarkerPos.d, columnRect.Top ) );
				lineEnd = PointToScreen( new Point( dragInsertMarkerPos.d, ClientRectangle.Bottom ) );
				ControlPaint.DrawReversibleLine( lineStart, lineEnd, Color.Black );
			}

			dragInsertMarkerPos.d = linePos;

			lineStart = PointToScreen( new Point( dragInsertMarkerPos.d, columnRect.Top ) );
			lineEnd = PointToScreen( new Point( dragInsertMarkerPos.d, ClientRectangle.Bottom ) );
			ControlPaint.DrawReversibleLine( lineStart, lineEnd, Color.Black );
		}

		/// <summary>
		/// Erases the last drawn line in every case. Only a completed drop changes the width, by
		/// the distance from the header's right edge to the clamped cursor plus 1: a right edge of
		/// 200 released at 230 adds 31. The layout is then rebuilt.
		/// </summary>
		void FinishColumnResize( bool cancel )
		{
			columnDragging = false;

			Point cursorPos = PointToClient( Cursor.Position );
			int linePos = cursorPos.X;

			if( linePos < dragInsertMarkerPos.b )
				linePos = dragInsertMarkerPos.b;

			Rectangle columnRect = TransformHeaderRectangle( resizeColumn.q(), resizeColumn.adf );

			if( dragInsertMarkerPos.d != -1 )
			{
				Point lineStart = PointToScreen( new Point( dragInsertMarkerPos.d, columnRect.Top ) );
				Point lineEnd = PointToScreen( new Point( dragInsertMarkerPos.d, ClientRectangle.Bottom ) );
				ControlPaint.DrawReversibleLine( lineStart, lineEnd, Color.Black );
			}

			if( !cancel )
			{
				if( resizeColumn.adp == Janusab.e )
					resizeColumn.adi.Width += linePos - columnRect.Right + 1;
				else if( resizeColumn.adp == Janusab.q )
					resizeColumn.t.Width += linePos - columnRect.Right + 1;

				RecalcSize();
			}
		}

		protected override void OnQueryContinueDrag(QueryContinueDragEventArgs e)
		{
			// Resize tracking runs first; the other drag modes below are checked independently of
			// it.
			if( columnDragging )
			{
				if( e.Action == DragAction.Continue )
				{
					RecalcColumnResizeDragPos();
				}
				else
				{
					FinishColumnResize( e.Action == DragAction.Cancel );
				}
			}
			if( dropTargetDragging )
			{
				Point pt;
				// Cursor.Position is in screen coordinates, so bounds is compared in screen space.
				pt = Cursor.Position;
				if( !bounds.Contains( pt ) )
				{
					e.Action = DragAction.Cancel;
					autoHide = true;
				}
				return;
			}
			if( headerDragging )
			{
				ColumnHeaderDrag_OnDragDrop( e );
				return;
			}
      
			base.OnQueryContinueDrag( e );
		}

		/// <summary>
		/// If the unmanaged-code demand passes, the Janusw manager is used; a SecurityException
		/// falls back to a plain Janusm. Other exceptions propagate.
		/// </summary>
		Janusm CreateColumnDragManager( Graphics graphicsContext, Januso c, int i, int columnTopPos )
		{
			SecurityPermission securityPermission = new SecurityPermission( SecurityPermissionFlag.UnmanagedCode );

			try
			{
				securityPermission.Demand();
				return CreateNativeManager( graphicsContext, c, i, columnTopPos );
			}
			catch( SecurityException )
			{
				return new Janusm( graphicsContext, c, i, columnTopPos );
			}
		}

		Janusm CreateNativeManager( Graphics graphicsContext, Januso c, int i, int columnTopPos )
		{
			return new Janusw(
				graphicsContext, c, i, columnTopPos );
		}

		/// <summary>
		/// Runs on each tick of a header drag. It stores the band under the cursor in zx, scrolls
		/// the view when the cursor nears an edge, and finds the drop spot. It then shows either an
		/// insertion marker or a highlighted drop target.
		/// </summary>
		void ColumnHeaderDragQueryContinueDrag( QueryContinueDragEventArgs e )
		{
			Point renderPt;

			renderPt = MousePosition;
			columnDragManager.a();

			renderPt = PointToClient( renderPt );

			Janusad pTableFormattingInfo =  HitTestHeader( renderPt );
			columnDragManager.zx = pTableFormattingInfo;
			if( pTableFormattingInfo != null )
			{
				Rectangle currRect;
				bool toMove;

				Janusy headerOwnerType = pTableFormattingInfo.h;
				if( headerOwnerType == Janusy.b )
				{
					if( columnDragManager.zy.adp == Janusab.e )
					{
						columnDragManager.a( pTableFormattingInfo.acw == columnDragManager.zy.adi.Table );
					}
					else
					{
						columnDragManager.a( pTableFormattingInfo.acw == columnDragManager.zy.t.Table );
					}

					if( columnDragManager.f() )
					{
						// Within 8 pixels of either edge the view scrolls by 80. On the right the
						// new position is clamped so the content's end meets the client's right:
						// width 600, right 300 and position 250 give 330, clamped to 300.
						if( renderPt.X > 0 && renderPt.X < 8 )
						{
							if( ScrollPos > 0 )
							{
								columnDragManager.c();
								columnDragManager.e();
								ScrollPos -= 80;

								base.Update();

								columnDragManager.a();
							}
						}
						else if( renderPt.X > ( ClientRectangle.Right - 8 ) )
						{
							int calculatedWidth;
							calculatedWidth = pTableFormattingInfo.acw.a1();

							if( calculatedWidth - ScrollPos > ClientRectangle.Right )
							{
								columnDragManager.c();
								columnDragManager.e();

								int newScrollPos;
								newScrollPos = ScrollPos + 80;

								if( calculatedWidth - newScrollPos < ClientRectangle.Right )
									newScrollPos = calculatedWidth - ClientRectangle.Right;

								ScrollPos = newScrollPos;

								base.Update();

								columnDragManager.a();
							}
						}
									
						// zw stays -1 for Janusab.e drags, so those drags show a highlighted
						// target entry rather than an insertion marker.
						currRect = Rectangle.Empty;
						columnDragManager.zw = -1;
						toMove = false;
						foreach( Januso c1 in pTableFormattingInfo.acv )
						{
							currRect = TransformHeaderRectangle( c1.q(), c1.adf );

							if( columnDragManager.zy.adp == Janusab.e )
							{
								if( c1.adp != Janusab.w )
									continue;

								if( !currRect.Contains( renderPt ) )
									continue;

								if( c1 == columnDragManager.zy )
									break;

								if( c1 != previewColumn )
								{
									previewColumn = c1;
									previewSelectionRect = c1.q();
									columnDragManager.e();
									Invalidate();
									base.Update();
									columnDragManager.a();
								}

								toMove = true;
								break;
							}
							else if( columnDragManager.zy.adp == Janusab.q )
							{
								if( c1.adp != Janusab.q )
									continue;

								if( !currRect.Contains( renderPt ) )
									continue;

								if( c1 == columnDragManager.zy )
									break;

								// The nearer edge picks the insertion side. For a header spanning
								// 100..200, a cursor at 160 is 60 from the left and 40 from the
								// right, so it inserts after, at Position + 1.
								if( ( renderPt.X - currRect.X ) > ( currRect.Right - renderPt.X ) )
								{
									currRect = new Rectangle( currRect.Right, currRect.Top, 0, currRect.Height );
									columnDragManager.zw = c1.t.Position + 1;
								}
								else
								{
									currRect = new Rectangle( currRect.Left, currRect.Top, 0, currRect.Height );
									columnDragManager.zw = c1.t.Position;
								}
								break;
							}
						}

						if( columnDragManager.zw != -1 )
						{
							Rectangle oldRect;

							oldRect = TransformHeaderRectangle( columnDragManager.zy.q(), columnDragManager.zy.adf );
							// A marker on the dragged header's own left or right edge in the same
							// row would not move it, so no marker is shown.
							if( ( currRect.X == oldRect.X || currRect.X == oldRect.Right ) && ( currRect.Y == oldRect.Y ) )
							{
								columnDragManager.c();
							}
							else
							{
								// The marker x is kept inside the client area before it is
								// converted to screen coordinates.
								if( currRect.X < 0 )
								{
									currRect.X = 0;
								}
								if( currRect.X > ClientRectangle.Right )
								{
									currRect.X = ClientRectangle.Right;
								}

								currRect.Location = PointToScreen( currRect.Location );
								columnDragManager.a( currRect );
							}
						}
						else
						{
							columnDragManager.c();
						}

						// When the cursor has left every target, the old highlight is cleared and
						// the control repainted.
						if( !toMove )
						{
							if( previewColumn != null )
							{
								previewColumn = null;
								previewSelectionRect = Rectangle.Empty;
								columnDragManager.e();
								Invalidate();
								base.Update();
								columnDragManager.a();
								return;
							}
						}
					}
				}
				else
				{
					columnDragManager.a(false);
				}
			}
			else
			{
				columnDragManager.a(false);
			}
		}

		/// <summary>
		/// Continue keeps tracking. Any other action ends the drag: the manager is cleaned up and,
		/// on a valid drop, the change is applied. The layout is then rebuilt and SelectionChanged
		/// raised, also after a cancel.
		/// </summary>
		void ColumnHeaderDrag_OnDragDrop( QueryContinueDragEventArgs e )
		{
			if( e.Action == DragAction.Continue )
			{
				if( columnDragManager != null )
					ColumnHeaderDragQueryContinueDrag( e );
			}
			else
			{
				PointToClient( Cursor.Position );
				if( columnDragManager != null )
				{
					columnDragManager.c();
					columnDragManager.e();
					if( e.Action == DragAction.Drop && columnDragManager.f() && columnDragManager.zx != null )
					{
						if( columnDragManager.zw != -1 || previewColumn != null )
						{
							if( columnDragManager.zx.h == Janusy.b )
							{
								if( columnDragManager.zy.adp == Janusab.q )
								{
									// zw counts the dragged column in its old place, so a move to
									// the right is one less. With the column at 2 and zw 5, the
									// new Position is 4.
									if( columnDragManager.zw <= columnDragManager.zy.t.Position )
									{
										columnDragManager.zy.t.Position = columnDragManager.zw;
									}
									else
									{
										columnDragManager.zy.t.Position = columnDragManager.zw - 1;
									}

									columnDragManager.zy.t.Visible = true;
								}
								else if( previewColumn != null )
								{
									// The dragged column's adi is added to the target entry's t
									// with the target's adl and adk, and then selected.
									previewColumn.t.Add(columnDragManager.zy.adi, previewColumn.adl, previewColumn.adk);
									SelectedObject = columnDragManager.zy.adi;
								}
							}
						}
					}

					columnDragManager.b();
					columnDragManager = null;
            
					RecalcSize();

					OnSelectionChanged(EventArgs.Empty);
				}
			}
		}

		protected virtual void OnSelectionChanged( EventArgs e )
		{
			if( SelectionChanged != null )
				SelectionChanged( this, e );
		}

		/// <summary>
		/// In left-to-right mode the flag only subtracts scrollPos from x. In right-to-left mode x
		/// is mirrored inside the larger of content width and client width, offset by the client's
		/// left and base.m. With a client width of 300, content 200, a header at 0..50 and m of 0,
		/// x becomes 250. Width and height never change.
		/// </summary>
		Rectangle TransformHeaderRectangle( Rectangle pColumnRect, bool bSubtractSubItemIndent )
		{
            if (RightToLeft == RightToLeft.No)
            {
                if (bSubtractSubItemIndent)
                {
                    pColumnRect.Offset(-scrollPos, 0);
                }
                return pColumnRect;
            }

            int totalWidth;

            if (rightMostColumnPos < ClientRectangle.Width)
            {
                totalWidth = ClientRectangle.Width;
            }
            else
            {
                totalWidth = rightMostColumnPos;
            }
            totalWidth += ClientRectangle.Left;

            int xPos = totalWidth - pColumnRect.Right;

            xPos += base.m;
			if( bSubtractSubItemIndent )
				xPos -= scrollPos;

			pColumnRect.X = xPos;

			return pColumnRect;
		}

		/// <summary>
		/// Frame lines are drawn along the bottom and right edges. The fill is shrunk by one pixel
		/// so it leaves those lines visible.
		/// </summary>
		void DrawInheritIndicator( Graphics e, Rectangle renderRect )
		{
			e.DrawLine( SystemPens.WindowFrame, renderRect.Left, renderRect.Bottom - 1, renderRect.Right - 1, renderRect.Bottom - 1 );
			e.DrawLine( SystemPens.WindowFrame, renderRect.Right - 1, renderRect.Top, renderRect.Right - 1, renderRect.Bottom - 1 );

			renderRect.Width = renderRect.Width - 1;
			renderRect.Height = renderRect.Height - 1;

			Brush br = new SolidBrush( Janusp.a( Color.White, SystemColors.Control, 0.75f ) );
	
			e.FillRectangle( br, renderRect );
	
			br.Dispose();
			br = null;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
            Januso c;
            
			// The cursor shows VSplit only over a resize strip and goes back to the held or
			// default cursor elsewhere.
			c = HitTest( e.X, e.Y );
			if( c != null )
			{
				SetCursor( Cursors.VSplit, true );
			}
			else
			{
				SetCursor( null, false );
			}
		}

		/// <summary>
		/// The resize strip runs 5 pixels wide, from 3 left of the header's right edge: right 200
		/// covers 197..201. Only Janusab.e and Janusab.q entries count, and the first match in acv
		/// wins.
		/// </summary>
		Januso HitTest( int x, int y )
		{
			Point point;

			if( formattingInfo == null )
				return null;

			point = new Point( x, y );

			foreach( Januso c in formattingInfo.acv )
			{
				Rectangle renderRect;

				renderRect = TransformHeaderRectangle( c.q(), c.adf );
			
				if( c.adp == Janusab.e || c.adp == Janusab.q )
				{
                    Rectangle headerRectangle;

					headerRectangle = new Rectangle( renderRect.Right - 3, renderRect.Top, 5, renderRect.Height );

					if( headerRectangle.Contains( point ) )
					{
						if( c.adp == Janusab.e || c.adp == Janusab.q )
						{
							return c;
						}
					}
				}
			}
			return null;
		}

		void SetCursor( Cursor newCursor, bool hold )
		{
			// Because this returns early when the cursor is already newCursor, repeated mouse
			// moves over a strip do not overwrite heldCursor with VSplit.
			if( Cursor != newCursor )
			{
				if( newCursor == null )
				{
					if( heldCursor == null )
						Cursor = Cursors.Default;
					else
					{
						Cursor = heldCursor;
						heldCursor = null;
					}
				}
				else
				{
					if( hold )
						heldCursor = Cursor;

					Cursor = newCursor;
				}
			}
		}
	}
}
