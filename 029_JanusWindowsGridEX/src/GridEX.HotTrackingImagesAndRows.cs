/*
 * Finds which layout item, row, card, column edge or expand box lies under a client
 * point, and uses those hits for hot tracking and tooltips. In normal layout it walks the top,
 * bottom and body row lists; in any other layout it walks the card list. ProcessMouseMove first
 * extends a row selection, tracks a column or card resize and moves or starts a header drag. Only
 * when no button is down does it hit-test and
 * call SetHotItem, which also picks the tooltip item. Layout properties store their backing field
 * and call Relayout(); the rest of the file expands rows and cards, selects the image list, and maps
 * positions, data records and totals to GridEXRow objects through dataSourceManager and g.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.GridEX.Data;
using Janus.Windows.GridEX.Design;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// The GridEX offers a rich feature set including support for creating nested records and associated records that can be nested infinitely deep.
	/// </summary>
	[LicenseProvider(typeof(GridEXLicenseProvider))]
	[System.Security.Permissions.UIPermission(System.Security.Permissions.SecurityAction.InheritanceDemand, Window=System.Security.Permissions.UIPermissionWindow.AllWindows)]
	[DefaultEvent("FormattingRow")]
	[DefaultProperty("DataSource")]
	[ToolboxItem(true)]
	[Designer(typeof(GridEXDesigner))]
	[System.ComponentModel.ComplexBindingProperties("DataSource", "DataMember")]
	public partial class GridEX : 
		ScrollableBase, ISupportInitialize, IFormatStyleOwner, IJanusXmlLayoutsSupport, 
		ITextBoxOwner,
		IGridEXHost, IJanusContainer, ISupportFilterEditor, IPersistComponentSettings, IDropListOwner
	{
        /// <summary>
        /// Gets the cell located at the ( clientX, clientY ) coordinates, in parent's client coordinates
        /// </summary>
        /// <param name="jncw"></param>
        /// <param name="clientX"></param>
        /// <param name="clientY"></param>
        /// <returns></returns>
        private LayoutItem GetItemAt(LayoutRowInfoCollection jncw, int clientX, int clientY)
        {
            // A row is tested on its vertical span first, from a().Y to a().Y + azz with both ends
            // included, so only the items of a row that can hold the point are tested. For
            // example, with Y = 100 and azz = 20, clientY 100 through 120 passes, and a boundary
            // pixel goes to whichever row comes first in jncw.
            int i;
            if (jncw != null)
            {
                foreach (LayoutRowInfo jnsr in jncw)
                {
                    if (clientY >= jnsr.Location.Y)
                    {
                        if (clientY <= jnsr.Location.Y + jnsr.Height)
                        {
                            for (i = 0; i < jnsr.items.Count; i++)
                            {
                                LayoutItem jnsc = (LayoutItem)jnsr.items[i];
                                // Only items whose bba flag is set are hit-tested; any other item
                                // is skipped even when its rectangle contains the point.
                                if (jnsc.Visible)
                                {
                                    Rectangle rect = AdjustCalcRectangle(jnsc.GetBounds(), jnsc.Scrollable);
                                    // A preview row's rectangle is moved so that it starts at
                                    // ClientRectangle.X. In left-to-right mode this happens when
                                    // it starts left of the client area; in right-to-left mode it
                                    // happens when it starts right of it. Setting X keeps the
                                    // width, so the rectangle is shifted, not resized.
                                    if (jnsc.ItemType == LayoutItemType.PreviewRow)
                                    {
                                        if (RightToLeft == RightToLeft.Yes)
                                        {
                                            if (rect.X > ClientRectangle.X)
                                                rect.X = ClientRectangle.X;
                                        }
                                        else
                                        {
                                            if (rect.X < ClientRectangle.X)
                                                rect.X = ClientRectangle.X;
                                        }
                                    }
                                    if (rect.Contains(clientX, clientY))
                                    {
                                        // Once the parent item is hit, its enabled children in bah
                                        // are tested, so a child that contains the point wins. If
                                        // no child contains it, the parent item itself is
                                        // returned.
                                        PrepareButtons(jnsc, null, this.Font);
                                        if (jnsc.ChildItems != null)
                                        {
                                            foreach (LayoutItem jdsn in jnsc.ChildItems)
                                            {
                                                if (jdsn.Visible)
                                                {
                                                    rect = this.AdjustCalcRectangle(jdsn.GetBounds(), jdsn.Scrollable);
                                                    if (rect.Contains(clientX, clientY))
                                                        return jdsn;
                                                }
                                            }
                                        }
                                        return jnsc;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Reached when jncw is null or when no enabled item of a row spanning clientY contains
            // the point.
            return null;
        }

		/// <summary>
		/// Gets the cell placed at (clientX, clientY).
		/// </summary>
		/// <param name="clientX">The client x.</param>
		/// <param name="clientY">The client y.</param>
		/// <returns></returns>
		private LayoutItem GetItemAt(int clientX, int clientY)
		{
			LayoutItem jnsc;
			// The lists are searched in the order top, bottom, body, and the first non-null hit is
			// returned, so where rows overlap, top and bottom rows take precedence over body rows.
			if (this.viewMode == View.TableView)
			{
				jnsc = this.GetItemAt(topLayoutRows, clientX, clientY);
				if (jnsc != null)
					return jnsc;
				jnsc = this.GetItemAt(bottomLayoutRows, clientX, clientY);
				if (jnsc != null)
					return jnsc;
				jnsc = this.GetItemAt(bodyLayoutRows, clientX, clientY);
				if (jnsc != null)
					return jnsc;
			}
			else if (cardLayouts != null)
			{
				int i;                
				Rectangle rect;
				LayoutItem jnsc2;
				foreach (CardLayoutInfo jcnc in cardLayouts)
				{
					// Card bounds from GetBounds() are converted with RectangleToParentClient before the
					// point is tested, matching the coordinate space used for item rectangles from
					// a(cnc(), baq).
					if (AdjustCalcRectangle(jcnc.GetBounds(), false).Contains(clientX, clientY))
					{
						// Card items are scanned from last to first, so where item rectangles
						// overlap, the one later in avy wins.
						for (i = jcnc.itemsValue.Count - 1; i >= 0; i--)
						{
							jnsc2 = (LayoutItem)jcnc.itemsValue[i];
							if (jnsc2.Visible)
							{
								rect = this.AdjustCalcRectangle(jnsc2.GetBounds(), jnsc2.Scrollable);
								if (rect.Contains(clientX, clientY))
								{
									PrepareButtons(jnsc2, null, this.Font);
									if (jnsc2.ChildItems != null)
									{
										foreach (LayoutItem jcnd in jnsc2.ChildItems)
										{
											if (jcnd.Visible)
											{
												rect = this.AdjustCalcRectangle(jcnd.GetBounds(), jcnd.Scrollable);
												if (rect.Contains(clientX, clientY))
													return jcnd;
											}
										}
									}
									return jnsc2;
								}
							}
						}
					}
				}
			}
			// When nothing matches in either layout, the result is LayoutItem.b() rather than the null
			// returned by the list overload.
			return LayoutItem.Empty;
		}
	
		/// <summary>
		/// Returns the first top row, then the first body row, whose span contains point.Y. Here
		/// the span is half-open, from a().Y inclusive to a().Y + azz exclusive, so a boundary
		/// pixel belongs to the lower row. Points outside ClientRectangle give null, and bottomLayoutRows
		/// is not searched.
		/// </summary>
		private LayoutRowInfo GetRowAt(Point point)
		{
			if (!ClientRectangle.Contains(point))
				return null;

			// Search in all rows.
			if (topLayoutRows != null)
			{                
				foreach (LayoutRowInfo jsnr in topLayoutRows)
				{
					if (point.Y >= jsnr.Location.Y)
					{
						if (point.Y < jsnr.Location.Y + jsnr.Height)
							return jsnr;
					}
				}
			}
			if (bodyLayoutRows != null)
			{
				foreach (LayoutRowInfo jsnr in bodyLayoutRows)
				{
					if (point.Y >= jsnr.Location.Y)
					{
						if (point.Y < jsnr.Location.Y + jsnr.Height)
							return jsnr;
					}
				}
			}
			return null;
		}

		
		/// <summary>
		/// Tests GetBounds() against the point directly, without the RectangleToParentClient conversion
		/// used in GetItemAt, and returns the first card that contains it.
		/// </summary>
		private CardLayoutInfo GetCardAt(Point point)
		{
			Rectangle r = ClientRectangle;
			if (!r.Contains(point))
				return null;

			if (cardLayouts != null)
			{
				foreach (CardLayoutInfo jcnc in cardLayouts)
				{
					if (jcnc.GetBounds().Contains(point))
						return jcnc;
				}
			}
			return null;
		}

		/// <summary>
		/// Nothing is rebuilt when the item is unchanged, so repeated mouse moves over one item
		/// leave its tooltip alone.
		/// </summary>
		private void SetToolTipItem(LayoutItem jnsr)
		{
			if (this.toolTipItem != jnsr)
			{
				this.toolTipItem = jnsr;
				// The tooltip is hidden for a null item, and for the current cell when EditMode is
				// Never.
				if (this.toolTipItem == null || (this.toolTipItem == this.GetCellItem(this.currentGridEXRow, this.currentGridEXColumn) && this.EditMode == EditMode.Never))
				{
					HideToolTip();
					return;
				}
				EnsureToolTip();
				string toolTipText = string.Empty;
				Point pointScreenCoords = Point.Empty;
				// The rendering mode, size and box are reset on every item change, so a word-wrap
				// width or a box set for the previous item does not carry over.
				this.toolTip.UseCompatibleTextRendering = false;
				this.toolTip.SetInfoSize(new Size(0, 0));
				this.toolTip.Grid = null;
				switch (this.toolTipItem.ItemType)
				{
					case LayoutItemType.Cell:
					case LayoutItemType.TotalRowCell:
					case LayoutItemType.GroupTotalCell:
					case LayoutItemType.CardCell:
						// A non-empty ToolTipText on the cell takes precedence over the column's
						// CellToolTip setting.
						if (this.toolTipItem.LayoutRow.GridEXRow.Cells[this.toolTipItem.Column].ToolTipText.Length > 0)
						{
							toolTipText = this.toolTipItem.LayoutRow.GridEXRow.Cells[this.toolTipItem.Column].ToolTipText;
						}
						else if (null != this.toolTipItem.Column)
						{
							switch (this.toolTipItem.Column.CellToolTipInternal)
							{
								case CellToolTip.FetchToolTipText:
									// FetchToolTipText sets the placeholder text "#" and points
									// toolTip.Grid at this grid. This is the only case here where
									// Grid is set; GetFetchedToolTipText is the method that raises
									// FetchCellToolTipText for the tooltip item.
									toolTipText = "#";
									toolTip.Grid = this;
									break;
								case CellToolTip.UseCellToolTipText:
									toolTipText = this.toolTipItem.Column.Table.CellToolTipTextInternal;
									break;
								case CellToolTip.UseHeaderToolTip:
									toolTipText = this.toolTipItem.Column.HeaderToolTip;
									break;
								case CellToolTip.TruncatedText:
									{
										// TruncatedText gives text only when the size needed by
										// a() exceeds the cell's text rectangle in width or
										// height. For example, text needing 120 px in a 90 px wide
										// cell gets a tooltip, while text needing 80 px gets none.
										// When it shows, the tooltip is anchored at the cell's
										// screen location.
										Rectangle rectangle = this.toolTipItem.GetTextRect(this.toolTipItem.GetBounds(), RightToLeft == RightToLeft.Yes);
										Size size = rectangle.Size;
										Size size2 = this.toolTipItem.CustomSize;
										if (size2.Width > size.Width || (this.toolTipItem.CustomSize.Height > size.Height))
										{
											pointScreenCoords = this.AdjustCalcRectangle(this.toolTipItem.GetBounds(), this.toolTipItem.Scrollable).Location;
											pointScreenCoords = PointToScreen(pointScreenCoords);
											toolTipText = this.toolTipItem.Text;
											// With word wrap, the tooltip width is fixed to the
											// cell's text width with height 0, and compatible text
											// rendering is turned on.
											if (this.toolTipItem.Column.WordWrap)
											{
												toolTip.UseCompatibleTextRendering = true;
												toolTip.SetInfoSize(new Size(size.Width, 0));
											}
										}
									}
									break;
								default:
									break;
							}
						}
						break;
					case LayoutItemType.ColumnHeader:
					case LayoutItemType.CardHeader:
						toolTipText = this.toolTipItem.Column.HeaderToolTip;
						break;
					case LayoutItemType.ColumnSetHeader:
						toolTipText = this.toolTipItem.ColumnSet.HeaderToolTip;
						break;
					// These item types never get text (a row has no tooltip of its own), so an empty
					// string is passed on below.
					case LayoutItemType.RowHeader:
					case LayoutItemType.CardCaption:
					case LayoutItemType.PreviewRow:
					case LayoutItemType.GroupByBoxInfo:
					case LayoutItemType.GroupByBoxHeader:
					case LayoutItemType.GroupHeaderRow:
						break;
					case LayoutItemType.CellColumnButton:
						if (this.toolTipItem.Column != null)
							toolTipText = this.toolTipItem.Column.ButtonToolTipText;
						break;
				}

				// The tooltip is first cleared with empty text, then given its anchor point, the
				// item's screen rectangle and the color scheme. The new text is set last, after
				// all of these.
				this.toolTip.FixedLocation = pointScreenCoords;
				this.toolTip.SetText(string.Empty);
				Rectangle r = this.AdjustCalcRectangle(toolTipItem.GetBounds(), toolTipItem.Scrollable);
				r.Location = this.PointToScreen(r.Location);
				this.toolTip.HoverBounds = r;
				this.toolTip.SetColorScheme(this.ActiveColorScheme);
				this.toolTip.SetText(toolTipText);
			}
		}

		/// <summary>
		/// Called when [cell tooltip text will be shown].
		/// </summary>
		/// <returns></returns>
		internal string GetFetchedToolTipText()
		{
            // Only cell-like item types that have both a row and a column raise
            // FetchCellToolTipText. Whatever handlers put in e.ToolTipText is returned; every
            // other case gives an empty string.
            if (toolTipItem != null
                && toolTipItem.LayoutRow != null
                && toolTipItem.LayoutRow.GridEXRow != null
                && toolTipItem.Column != null
                && (toolTipItem.ItemType == LayoutItemType.CardCell
                || toolTipItem.ItemType == LayoutItemType.Cell
                || toolTipItem.ItemType == LayoutItemType.TotalRowCell
                || toolTipItem.ItemType == LayoutItemType.GroupTotalCell))
            {
                var e = new FetchCellToolTipTextEventArgs(toolTipItem.LayoutRow.GridEXRow, toolTipItem.Column);
                OnFetchCellToolTipText(e);
                return e.ToolTipText;
            }
            return string.Empty;
		}

        /// <summary>
        /// Hides the tooltip by setting empty text; it does nothing when no tooltip has been
        /// created yet.
        /// </summary>
        private void HideToolTip()
        {
            if (this.toolTip != null)
                toolTip.SetText(string.Empty);
        }

        /// <summary>
        /// The tooltip is created on first need and kept afterwards; UseCompatibleTextRendering is
        /// read only at that moment.
        /// </summary>
        private void EnsureToolTip()
        {
            if (this.toolTip == null)
            {
                this.toolTip = new ToolTipWindow(this, UseCompatibleTextRendering);
            }
        }

		/// <summary>
		/// Moves hot tracking from the old item to the new one: the old item gets bam cleared and e
		/// called on it. Every new non-null item becomes the tooltip item, but it is marked hot
		/// only when jnsc.a(controlManager.a()) is true, so a tooltip can show for an item that is
		/// not hot.
		/// </summary>
		private void SetHotItem(LayoutItem jnsc)
		{
			// Any exception while switching items is swallowed, so mouse movement carries on even
			// if a repaint or tooltip step fails part way through.
			try
			{
				if (jnsc != this.hotItem)
				{
					if (this.hotItem != null)
					{
						this.hotItem.Hot = false;
						this.InvalidateItem(hotItem);
					}
					if (jnsc != null)
					{
                        this.SetToolTipItem(jnsc);
						if (jnsc.IsHotTrackable(this.controlStyle.Stylers))
						{
							hotItem = jnsc;
							hotItem.Hot = true;
							this.InvalidateItem(hotItem);
						}
						else
						{
							hotItem = null;
						}
					}
					else
					{                        
                        this.SetToolTipItem(null);                        
						hotItem = null;
					}
				}
			}
			catch
			{
			}
		}

        /// <summary>
        /// Processes the on move mouse.
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        /// <returns>True if no MouseMove Event should be fired</returns>
		internal bool ProcessMouseMove(MouseEventArgs e)
		{
			int clientX;
			if (e.Button != 0)
			{
				// UpdatePressedItem runs only when HotItem returns an item.
				if (HotItem != null)
					UpdatePressedItem(e);
				// While a row-selection drag is anchored (dragSelectionStartRow), X is clamped before the selection
				// is extended: any X outside the client rectangle becomes ClientRectangle.X + 1.
				// For example, with a client area of 0..500, X = 620 becomes 1.
				if (this.dragSelectionStartRow != -1)
				{
					clientX = e.X;
					if (clientX < ClientRectangle.X || clientX > ClientRectangle.Right)
						clientX = ClientRectangle.X + 1;
					ExtendMouseSelection(clientX, e.Y);
				}
				else if (!this.wp.IsEmpty)
				{
					// RowDrag is raised only once the pointer leaves wp. The
					// rectangle is then emptied, so it fires once per press.
					if (!this.wp.Contains(e.X, e.Y))
					{
						this.OnRowDrag(new RowDragEventArgs(wk));
						wp = Rectangle.Empty;
					}
				}
			}
			else
			{
                this.HotItem = null;
			}
			// Column resize, card resize and header drag are checked in that order. The first
			// one set is handled and ends processing with true, so no hot tracking happens.
			if (this.wr)
			{
				TrackColumnResize();
				return true;
			}
			if (this.wg)
			{
				TrackCardResize();
				return true;
			}
			if (this.wx)
			{
				aa();
				return true;
			}

			// Moving out of the drag area around the press point headerPressPoint (twice the system drag size, as wp)
			// starts the header drag. The drag image is made only when the pressed header may be
			// dragged (wv 1), and wv is reset in every case.
			Size dragSize = SystemInformation.DragSize;
			if (pressedLayoutItem != null && wv != 0 && e.Button == MouseButtons.Left && !new Rectangle(headerPressPoint.X - dragSize.Width, headerPressPoint.Y - dragSize.Height, dragSize.Width * 2, dragSize.Height * 2).Contains(e.X, e.Y))
			{
				int tmpRet = wv;
				wv = 0;
				if (tmpRet == 1)
				{
					StartHeaderDragImage();
				}
				return true;
			}
            // Hit testing and hot tracking happen only when no mouse button is down.
            if (e.Button == MouseButtons.None)
            {
                LayoutItem jnsc = GetItemAt(e.X, e.Y);
                SetHotItem(jnsc);
            }
            // Returning false tells the caller that the MouseMove event was raised normally.
            base.OnMouseMove(e);
			return false;
		}

		/// <summary>
		/// Raises the <see cref="System.Windows.Forms.Control.MouseMove"/> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs"></see> that contains the event data.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{            
			// The return value is not used here.
			this.ProcessMouseMove(e);
		}

		/// <summary>
		/// Acts only when HotItem.IsButton is true. Inside the item's rectangle, HotItem.Pressed is set when
		/// it was false; outside, it is cleared when it was true. For up or down buttons the editor's
		/// repeater is resumed or suspended alongside, and each change repaints with InvalidateItem(hotItemValue).
		/// </summary>
		private void UpdatePressedItem(MouseEventArgs e)
		{
			if (HotItem.IsButton)
			{
                if (this.AdjustCalcRectangle(HotItem.GetBounds(), HotItem.Scrollable).Contains(e.X, e.Y))
				{
                    if (!hotItemValue.Pressed)
					{
						HotItem.Pressed = true;
                        if (this.hotItemValue.ItemType == LayoutItemType.CellDownButton || this.hotItemValue.ItemType == LayoutItemType.CellUpButton)
						{
							if (this.editContainer != null)
								this.editContainer.ResumeUpDownRepeater();
						}
						this.InvalidateItem(hotItemValue);                        
					}
                    return;
				}
				else if (hotItemValue.Pressed)
				{
                    HotItem.Pressed = false;
                    if (this.hotItemValue.ItemType == LayoutItemType.CellDownButton || this.hotItemValue.ItemType == LayoutItemType.CellUpButton)
					{
						if (this.editContainer != null)
							this.editContainer.SuspendUpDownRepeater();
					}
					this.InvalidateItem(hotItemValue);
				}
			}
		}

        private bool IsRowSelectArea(int clientX, int clientY)
        {
            // Row headers, group indents and connectors always count as row-select areas; a Cell
            // counts only under the condition below, and every other item type does not.
            LayoutItem jnsc = GetItemAt(clientX, clientY);
            switch (jnsc.ItemType)
            {
                case LayoutItemType.RowHeader:
                case LayoutItemType.GroupIndent:
                case LayoutItemType.Connector:
                    return true;
                case LayoutItemType.Cell:
                    if (!jnsc.Table.ShouldDisplayRowHeaders && 7 - (clientX + horizontalScrollOffset) > 0 && jnsc.LayoutRow.GridEXRow != null)
                        return true;
                    return false;
                default:
                    return false;
            }
        }

		/// <summary>
		/// Raises the <see cref="System.Windows.Forms.Control.MouseLeave"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"></see> that contains the event data.</param>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
            // Clearing the hot item also hides the tooltip, through SetToolTipItem(null).
            SetHotItem(null);
		}

		/// <summary>
		/// Is cell hyperlink.
		/// </summary>
		/// <param name="clientX">The client x.</param>
		/// <param name="clientY">The client y.</param>
		/// <returns></returns>
		private LayoutItem GetLinkItemAt(int clientX, int clientY)
		{
			// Returns the hit item only when it is a Cell or CardCell whose column has
			// ColumnType.Link; otherwise null.
			LayoutItem jsnr = GetItemAt(clientX, clientY);
			if (jsnr != null)
			{
				if (jsnr.ItemType == LayoutItemType.Cell || jsnr.ItemType == LayoutItemType.CardCell)
				{
					if (jsnr.Column != null && jsnr.Column.ColumnType == ColumnType.Link)
						return jsnr;
				}
			}
			return null;
		}

		/// <summary>
		/// Hits the test column edge.
		/// </summary>
		/// <param name="clientX">The client x.</param>
		/// <param name="clientY">The client y.</param>
		/// <returns></returns>
		private LayoutItem GetColumnEdgeAt(int clientX, int clientY)
		{
			// Only a column-header row is searched. Each column or column-set header has a 5-pixel
			// grab zone starting 3 pixels before its right edge, or before its left edge in
			// right-to-left mode. With Right = 200 the zone covers X 197 to 201.
			Point point = new Point(clientX, clientY);
			LayoutRowInfo jsnr = GetRowAt(point);
			if (jsnr != null && jsnr.rowType == LayoutRowType.ColumnHeader)
			{
				bool flag;
				foreach (LayoutItem jdsn in jsnr.items)
				{
					Rectangle rect = AdjustCalcRectangle(jdsn.GetBounds(), jdsn.Scrollable);
					if (jdsn.ItemType == LayoutItemType.ColumnHeader || jdsn.ItemType == LayoutItemType.ColumnSetHeader)
					{
						Rectangle rectangle2;
						if (RightToLeft == RightToLeft.No)
							rectangle2 = new Rectangle(rect.Right - 3, rect.Top, 5, rect.Height);
						else
							rectangle2 = new Rectangle(rect.Left - 3, rect.Top, 5, rect.Height);
						if (rectangle2.Contains(point))
						{
							// The first header whose zone holds the point decides the result: it
							// is returned if AllowSize is set, otherwise null is returned without
							// checking later headers.
							if (jdsn.ItemType == LayoutItemType.ColumnHeader)
							{
								flag = jdsn.Column.AllowSize;
								if (flag)
									return jdsn;
								else
									return null;
							}
							if (jdsn.ItemType == LayoutItemType.ColumnSetHeader)
							{
								flag = jdsn.ColumnSet.AllowSize;
								if (flag)
									return jdsn;
								else
									return null;
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the position of the row whose expand box is located at the specified point.
		/// </summary>
		/// <param name="clientX">The client x.</param>
		/// <param name="clientY">The client y.</param>
		/// <returns>The row position, or -1 if there is no expand box at the point.</returns>
		private int GetExpandBoxRowAt(int clientX, int clientY)
		{
			// Row, group and self-referencing expand boxes all map to the Position of their row's
			// GridEXRow.
			if (bodyLayoutRows == null)
				return -1;
			LayoutItem node = GetItemAt(clientX, clientY);
			if (node.ItemType == LayoutItemType.ExpandBox || node.ItemType == LayoutItemType.GroupExpandBox || node.ItemType == LayoutItemType.SelfReferencingExpandBox)
				return  node.LayoutRow.GridEXRow.Position;
			return -1;
		}

		/// <summary>
		/// Gets the position of the card whose expand box is located at the specified point.
		/// </summary>
		/// <param name="clientX">The client x.</param>
		/// <param name="clientY">The client y.</param>
		/// <returns>The card position, or -1 if there is no card expand box at the point.</returns>
		private int GetCardExpandBoxAt(int clientX, int clientY)
		{
			// Checks the CardExpandBox items of every card directly, without testing the card
			// bounds first, and returns record.a() of the first box that contains the point.
			if (this.cardLayouts == null)
				return -1;
		    foreach (CardLayoutInfo record in this.cardLayouts)
		    {
                foreach (LayoutItem node in record.itemsValue)
                {
                    if (node.ItemType == LayoutItemType.CardExpandBox)
                    {
                        Rectangle rect = AdjustCalcRectangle(node.GetBounds(), node.Scrollable);
                        if (rect.Contains(clientX, clientY))
                        {
                            return record.GetRowPosition();
                        }
                    }
                }
		    }
			return -1;
		}

		/// <summary>
		/// Sets the expand state of a row.
		/// </summary>
		/// <param name="row">Row to toggle.</param>
		/// <param name="toExpand">True to expand the row, false to collapse it.</param>
		internal void ToggleRowExpand(JanusRow row, bool toExpand)
		{
			// Toggles only when the current state differs from toExpand, so asking for the state a
			// row already has does nothing. In card layout the current state comes from
			// JanusRowHelper.GetRowState(row).IsCardExpanded().
			if (viewMode == View.TableView)
			{
				if (row.Expanded != toExpand)
					ToggleRowExpand(row);
			}
			else
			{
				if (JanusRowHelper.GetRowState(row).IsCardExpanded() != toExpand)
					ToggleCardExpand(row);
			}
		}

		/// <summary>
		/// Flips Expanded only for rows of an expandable table or rows that are JanusDataRow, then
		/// calls Relayout(). No changes are accepted and no expand events are raised here.
		/// </summary>
		internal void ToggleRowExpand(JanusRow row)
		{
			GridEXTable gridEXTable = (GridEXTable)row.Table;
			if (gridEXTable.IsExpandable() || row is JanusDataRow)
			{
				row.Expanded = !row.Expanded;
				this.Relayout();
			}
		}

		/// <summary>
		/// Does nothing unless ExpandableCards is on. UpdateData must succeed first, then
		/// CollapsingRow or ExpandingRow (k or j) can veto the change. Only after that does the
		/// state flip, Relayout() run, and RowExpanded or RowCollapsed fire to match the new state.
		/// </summary>
		internal void ToggleCardExpand(JanusRow row)
		{
            if (this.ExpandableCards)
			{
				if (!UpdateData())
				{
					return;
				}
				GridRowState jwsrd = JanusRowHelper.GetRowState(row);
				if (jwsrd.IsCardExpanded())
				{
					if (!CanCollapseRow(row))
					{
						return;
					}
				}
				else if (!CanExpandRow(row))
				{
					return;
				}
				jwsrd.SetCardExpanded(!jwsrd.IsCardExpanded());
				Relayout();
				GridEXRow gridExRow = GetGridEXRow(row);
				if (jwsrd.IsCardExpanded())
				{
					OnRowExpanded(new RowActionEventArgs(gridExRow));
				}
				else
				{
					OnRowCollapsed(new RowActionEventArgs(gridExRow));
				}
			}
		}

        /// <summary>
        /// Gets or sets the text displayed under the Group By Box when the GroupByBoxVisible property is true and there are no table headers in the Group By Box.
        /// </summary>
		[Browsable(false)]
        [Obsolete("'GroupByBoxInfoText' will be removed in future versions. Use GridEX.BuiltInTexts(GridEXBuiltInText.GroupByBoxInfo) instead.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string GroupByBoxInfoText
        {
            // The text is stored only in BuiltInTexts under GroupByBoxInfo; this property just
            // forwards to it.
            get { return this.BuiltInTexts[GridEXBuiltInText.GroupByBoxInfo]; }
            set { this.BuiltInTexts[GridEXBuiltInText.GroupByBoxInfo] = value; }
        }

		/// <summary>
		/// Determines whether the 'Group By Box' should be drawn.
		/// </summary>
		[Category("Table View")]
		[DefaultValue(true)]
		[Description("Determines whether the 'Group By Box' should be drawn.")]
		public bool GroupByBoxVisible
		{
			get
			{
				return groupByBoxVisible;
			}
			set
			{
				// Like most layout setters here, this one stores the value and calls Relayout() only when
				// the value actually changes.
				if (value != groupByBoxVisible)
				{
					groupByBoxVisible = value;
					this.Relayout();
				}
			}
		}

		/// <summary>
		/// The distance, in pixels, to indent each of the child tables.
		/// </summary>
		[Category("Table View")]
		[DefaultValue(18)]
		[Description("The distance, in pixels, to indent each of the child tables.")]
		public int Indent
		{
			get
			{
				return indent;
			}
			set
			{
				// Values below 9 throw, so 8 is rejected and 9 is stored.
				if (value < 9)
					throw new ArgumentOutOfRangeException("Indent");
				if (value != indent)
				{
					indent = value;
					this.Relayout();
				}
			}
		}

		/// <summary>
		/// The distance, in pixels, to indent group levels.
		/// </summary>
		[DefaultValue(16)]
		[Category("Table View")]
		[Description("The distance, in pixels, to indent group levels.")]
		public int GroupIndent
		{
			get
			{
				return groupIndent;
			}
			set
			{
				// Same lower bound as Indent: values below 9 throw.
				if (value < 9)
				{
					throw new ArgumentOutOfRangeException();
				}
				if (value != groupIndent)
				{
					groupIndent = value;
					this.Relayout();
				}
			}
		}

		/// <summary>
		/// Determines how the user can select rows in the control.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(SelectionMode.SingleSelection)]
		[Description("Determines how the user can select rows in the control.")]
		public SelectionMode SelectionMode
		{
			get
			{
				return selectionMode;
			}
			set
			{
				// Only the field is updated; Relayout() is not called for a selection mode change.
				if (value != selectionMode)
				{
					selectionMode = value;                    
				}
			}
		}

		/// <summary>
		/// Determines how the selected cell is highlighted.
		/// </summary>
		[DefaultValue(CellSelectionMode.EntireRow)]
		[Description("Determines how the selected cell is highlighted.")]
		[Category("Behavior")]
		public CellSelectionMode CellSelectionMode
		{
			get
			{
				return cellSelectionMode;
			}
			set
			{
				// Always calls Relayout(), even when the value is unchanged.
				cellSelectionMode = value;
				Relayout();
			}
		}

		/// <summary>
		/// Indicates whether tree lines should be drawn in hierarchical mode.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(true)]
		[Description("Indicates whether tree lines should be drawn in hierarchical mode.")]
		public bool TreeLines
		{
			get
			{
				return treeLines;
			}
			set
			{
				if (value != treeLines)
				{
					treeLines = value;
					Relayout();
				}
			}
		}

        /// <summary>
        /// The color of tree lines in hierarchical mode.
        /// </summary>
		[Category("Appearance")]
		[Description("The color of tree lines in hierarchical mode.")]
		public Color TreeLineColor
		{
			get
			{
				return treeLineColor;
			}
			set
			{
				if (value != treeLineColor)
				{
					treeLineColor = value;
					Relayout();
				}
			}
		}

		/// <summary>
		/// Resets the TreeLineColor to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetTreeLineColor()
		{
            // ControlDark is the default value; ShouldSerializeTreeLineColor compares against the
            // same color.
            this.TreeLineColor = SystemColors.ControlDark;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTreeLineColor()
		{
            // The color is serialized only when it differs from ControlDark.
            return !treeLineColor.Equals(SystemColors.ControlDark);
		}

		private Pen GetTreeLinePen()
		{
			// The pen is created on first use and cached until ReleaseResources disposes it and
			// clears the field.
			if (treeLinePen == null)
			{
				treeLinePen = new Pen(treeLineColor);
			}
			return treeLinePen;
		}

		private Pen GetTreeLineDotPen()
		{
			if (treeLineDotPen == null)
			{
				// Built once through JNSCK.a from treeLineColor with Color.Empty, then cached the
				// same way as the solid pen.
				treeLineDotPen = JNSCK.GetHatchPen(treeLineColor, Color.Empty);
			}
			return treeLineDotPen;
		}


        /// <summary>
        /// Indicates whether the control should display hierarchical tables.
        /// </summary>
		[Category("Behavior")]
		[DefaultValue(false)]
		[Description("Indicates whether the control should display hierarchical tables.")]
		public bool Hierarchical
		{
			get
			{
				return this.hierarchical;
			}
			set
			{
				// A change collapses records, shows the field chooser again when one exists, and
				// then refreshes the grid rows.
				if (value != this.hierarchical)
				{
					this.hierarchical = value;
					CollapseRecords();
					if (fieldChooser != null)
						ShowFieldChooser();
                    this.au();
				}
			}
		}

		/// <summary>
		/// The ImageList that contains the images used in the control.
		/// </summary>
		[Browsable(false)]
		[Obsolete("ExternalImageList is no longer supported. Use ImageList property instead.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(null)]
		[Category("Appearance")]
		[Description("The ImageList that contains the images used in the control.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ImageList ExternalImageList
		{
			get
			{
				return imageList;
			}
			set
			{
				// Shares the imageList field with ImageList, so setting either property changes
				// both.
				if (value != imageList)
				{
					imageList = value;                    
                    Relayout();
				}
			}
		}
		/// <summary>
		/// The ImageList that contains the images used in the control.
		/// </summary>
		[DefaultValue(null)]
		[Category("Appearance")]
		[Description("The ImageList that contains the images used in the control.")]
		public ImageList ImageList
		{
			get
			{
				return imageList;
			}
			set
			{
				if (value != imageList)
				{
					imageList = value;
					Relayout();
				}
			}
		}

		/// <summary>
		/// Gets the image list.
		/// </summary>
		/// <returns></returns>
		protected override ImageList GetControlImageList()
		{
			return GetImageList();
		}

		/// <summary>
		/// Use the image lists in this order:
		/// parent drop down image list, built-in images, control image list.
		/// </summary>
		/// <returns></returns>
		internal ImageList GetImageList()
		{
			// A drop-down with a parent uses its parent grid's list, which in turn applies the
			// same rules. Otherwise the internal image source uses InternalImages, and in all other
			// cases the control's own imageList is used.
			if(this is GridEXDropDown)
			{
				GridEXDropDown dp = this as GridEXDropDown;
				if (dp.ParentGridViewDropDown != null)
					return dp.ParentGridViewDropDown.GridEX.GetImageList();
			}

			if (imageSource == ImageSource.InternalImageList)
			{
 				return InternalImages;
			}   
			return imageList; 
		}

        /// <summary>
        /// Gets the image by index.
        /// </summary>
        /// <param name="imageIndex">Index of the image.</param>
        /// <returns></returns>
        private Image GetImage(int imageIndex)
        {
            // Index -1, a missing list or an index out of range gives null instead of throwing.
            if (imageIndex != -1)
            {
                ImageList il = GetImageList();
                if (il != null && imageIndex >= 0 && imageIndex < il.Images.Count)
                    return il.Images[imageIndex];
            }
            return null;
        }


        /// <summary>
        /// Gets the image by key.
        /// </summary>
        /// <param name="imageKey">Key of the image.</param>
        /// <returns></returns>
        private Image GetImage(string imageKey)
        {
            // An empty key, a missing list or a key the list does not contain gives null.
            if (imageKey.Length > 0)
            {
                ImageList il = GetImageList();
                if (il != null && il.Images.ContainsKey(imageKey))
                    return il.Images[imageKey];
            }
            return null;
        }
        /// <summary>
        /// Determines the image size.
        /// </summary>
        /// <value>The size of the image.</value>
        /// <returns>
        /// A value indicating the size of the images that are associated with the grid.
        /// </returns>
        internal Size ImageSize
        {
            get
            {
                // Follows the same theme rule as GetImageList but reads imageList directly,
                // without going to a parent drop-down's list, and returns Size.Empty when there is
                // no list.
                if (imageSource == ImageSource.InternalImageList)
                    return InternalImages.ImageSize;
                else if (imageList != null)
                    return imageList.ImageSize;
                return Size.Empty;
            }
        }


		/// <summary>
		/// Refreshes the totals.
		/// </summary>
		internal void RefreshTotals()
		{
			// After the row manager refresh, every group footer or total row among the grid rows
			// in rowMap gets layoutDirty set, and c() then drops the marked rows so they are made again.
			dataSourceManager.RowManager.Refresh();
			foreach (GridEXRow updateTotalRow in rowMap)
			{
				if (updateTotalRow.RowType == RowType.GroupFooter || updateTotalRow.RowType == RowType.TotalRow)
					updateTotalRow.layoutDirty = true;
			}
			rowMap.c();

			// A current footer or total row is set to null and then back to the same position so
			// that it is set again. For example, Row 12 becomes ChangeCurrentRow(null) followed by
			// ChangeCurrentRow(GetRow(12)).
			if (this.currentGridEXRow != null)
			{
                if (this.currentGridEXRow.RowType == RowType.GroupFooter || this.currentGridEXRow.RowType == RowType.TotalRow)
				{
					int pos = Row;
					ChangeCurrentRow((GridEXRow)null, true);
				    ChangeCurrentRow(GetRow(pos), true);
				}
			}
			Relayout();
		}


		/// <summary>
		/// Gets the GridEXRow object for the current row specified by the <see cref="Row"/> property. 
		/// </summary>
		/// <returns></returns>
		public GridEXRow GetRow()
		{
			// activeRow is used while it still belongs to a table. Otherwise Row is looked up,
			// with Row == -3 giving null, and any exception from the lookup also gives null.
			if (activeRow != null && activeRow.Table != null)
				return activeRow;
			try
			{
				if (Row != -3)
					return GetRow(Row);
				else
					return null;
			}
			catch
			{
				return null;
			}
		}


		/// <summary>
		/// Gets the GridEXRow object for a specified row position.
		/// </summary>
		/// <param name="rowPosition">The row position.</param>
		/// <returns></returns>
		public GridEXRow GetRow(int rowPosition)
		{
			// Position -2 is the filter row. Other positions go through the row manager, and the result is
			// wrapped by GetGridEXRow; no range check is done here.
			if (rowPosition == -2)
				return GetFilterRow();
			JanusRow row = dataSourceManager.RowManager[rowPosition];
			return GetGridEXRow(row);
		}


		/// <summary>
		/// Gets the GridEXRow object for a specified DataRow.
		/// </summary>
		/// <param name="dataRow">The data row.</param>
		/// <returns></returns>
		public GridEXRow GetRow(object dataRow)
		{
			// Gives null when the data record is not found by FindDataRow.
			JanusRow row = dataSourceManager.FindDataRow(dataRow);
			if (row == null)
				return null;
			return GetGridEXRow(row);
		}

		/// <summary>
		/// Gets an array of all the GridEXRow objects the grid contains.
		/// </summary>
		/// <returns></returns>
		public GridEXRow[] GetRows()
		{
			// Returns only top-level rows of the root row that pass IsRowVisible, in their
			// original order. The result is an empty array, never null, when there is no data
			// manager or root row.
			if (dataSourceManager != null && dataSourceManager.RootRow != null)
			{
				JanusRowCollection rows = dataSourceManager.RootRow.Rows;
				List<GridEXRow> gridRows = new List<GridEXRow>();
				for (int i = 0; i < rows.Count; i++)
				{
					if (rows[i].IsRowVisible())
					{
						gridRows.Add(GetGridEXRow(rows[i]));
					}
				}
				return gridRows.ToArray();
			}
		    return new GridEXRow[0];
		}

		/// <summary>
		/// Gets the data rows.
		/// </summary>
		/// <returns></returns>
		public GridEXRow[] GetDataRows()
		{
			if (dataSourceManager != null && dataSourceManager.RootRow != null)
			{
				// Collects the root row's data rows for RootTable and wraps each one with g, with
				// no visibility filter here.
				JanusRow[] dataRows = dataSourceManager.RootRow.GetDataRows(RootTable);
				GridEXRow[] gridRows = new GridEXRow[dataRows.Length];
				for (int i = 0; i < dataRows.Length; i++)
				{
					gridRows[i] = GetGridEXRow(dataRows[i]);
				}
				return gridRows;
			}
		    return new GridEXRow[0];
		}

		/// <summary>
		/// Gets the total row.
		/// </summary>
		/// <returns></returns>
		public GridEXRow GetTotalRow()
		{
			// Gives null when there is no root row or the root row has no total row.
			JanusTableRow rootRow = dataSourceManager.RootRow;
			if (rootRow != null)
			{
				JanusRow totalRow = rootRow.TotalRow;
				if (totalRow != null)
					return GetGridEXRow(totalRow);
			}
			return null;
		}

		internal GridEXRow GetGridEXRow(JanusRow row, bool checkRowVisible)
		{		
			// When checkRowVisible is true, a(row) is called before the row is wrapped.
			if (checkRowVisible)
				a(row);				
			return GetGridEXRow(row);
		}
		internal void RefreshRowTotal(GridEXRow row)
		{
            // The grid row is looked up in rowMap by row.GetJanusRow(). Only when it is this same row
            // object is layoutDirty set, the marked rows dropped from rowMap and Relayout() called; otherwise nothing
            // happens.
            GridEXRow row2 = rowMap.a(row.GetJanusRow());

			if (row2 == row)
			{
				row.layoutDirty = true;
				rowMap.c();
				Relayout();
			}			
		}
    }
}
