/*
 * Paints grid layout items, keeps the current row and selection across a data refresh, and exposes
 * style, text and binding properties. Painting enters through the b overload, which hands off to
 * the clipping a overload. That overload refreshes cell-button flags through
 * UpdateButtonsVisibility and IsButtonVisible, picks a clip, raises OnDrawGridArea, and paints the
 * item. It then measures truncated text for tooltips and passes the children on in reverse order.
 * SaveCurrentRowKind and RestoreCurrentRowKind are a pair that must run in that order: SaveCurrentRowKind saves the kind of current row into savedNoCurrentRow,
 * savedJanusRow, savedRowPosition and savedCellBoundsShown, and RestoreCurrentRowKind reads them back to restore the row. Row and cell styles come from
 * GetRowStyle and are flattened by ApplyFont.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.Common.Layouts;
using Janus.Windows.GridEX.Data;
using Janus.Windows.Common;
using Janus.Data;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// GridEX is a table-based user interface for presenting and editing structured information.&nbsp;
	/// </summary>
	public partial class GridEX : Janus.Windows.GridEX.ScrollableBase, ISupportInitialize, IFormatStyleOwner, IJanusXmlLayoutsSupport, ITextBoxOwner, IGridEXHost, IJanusContainer, Janus.Data.ISupportFilterEditor, global::System.Configuration.IPersistComponentSettings, IDropListOwner
	{
		/// <summary>
		/// Sets Visible on each child of item so the paint pass knows which buttons to draw. When item
		/// itself is a RowSelector, every child is skipped and keeps its old Visible. Inside a
		/// FilterRowCell, the drop-down also shows outside the current cell when that cell has a
		/// Value or the column compares with IsEmpty or NotIsEmpty. Other filter buttons show only
		/// in the current cell. Column buttons follow ButtonDisplayMode, and children whose d() is
		/// true follow EditButtonDisplayMode.
		/// </summary>
		void UpdateButtonsVisibility(Janus.Windows.GridEX.Internal.LayoutItem item)
		{
			if (item.ChildItems != null)
			{
				bool visible;
				Janus.Windows.GridEX.GridEXCell cell;
				foreach (Janus.Windows.GridEX.Internal.LayoutItem child in item.ChildItems)
				{
					if (item.ItemType == Janus.Windows.GridEX.Internal.LayoutItemType.RowSelector)
					{
						continue;
					}
					else if (item.ItemType == Janus.Windows.GridEX.Internal.LayoutItemType.FilterRowCell)
					{
						if (child.ItemType == Janus.Windows.GridEX.Internal.LayoutItemType.FilterRowDropDown)
						{
							if (item.LayoutRow != null && item.LayoutRow.GridEXRow != null)
							{
								visible = IsButtonVisible(child, CellButtonDisplayMode.CurrentCell);
								if (!visible)
								{
									// A null Value with no emptiness comparison leaves the
									// drop-down hidden; a filter cell using IsEmpty shows it even
									// though its Value is null.
									cell = item.LayoutRow.GridEXRow.Cells[item.Column];
									if (cell.Value != null)
									{
										visible = true;
									}
									else if (cell.Column.FilterRowComparison == ConditionOperator.IsEmpty || cell.Column.FilterRowComparison == ConditionOperator.NotIsEmpty)
									{
										visible = true;
									}
								}
								child.Visible = visible;
							}
							else
							{
								// With no bound filter row there is no cell to inspect, so the
								// drop-down is hidden.
								child.Visible = false;
							}
						}
						else
						{
							child.Visible = IsButtonVisible(child, CellButtonDisplayMode.CurrentCell);
						}
					}
					else if (child.ItemType == Janus.Windows.GridEX.Internal.LayoutItemType.CellColumnButton)
					{
						child.Visible = IsButtonVisible(child, child.Column.ButtonDisplayMode);
					}
					else if (child.IsEditButton == true)
					{
						child.Visible = IsButtonVisible(child, child.Column.EditButtonDisplayMode);
					}
				}
			}
		}

		// Makes an item's buttons (drop-down, up-down, row selector, tree expand box) the first time it is painted or
		// hit, and sets which of them show.
		void PrepareButtons(Janus.Windows.GridEX.Internal.LayoutItem item, Graphics graphics, Font font)
		{
			item.CreateButtons(controlStyle.GetStyle(GridStyleArea.EditControls), false, graphics, font, this.RightToLeft == RightToLeft.Yes);
			UpdateButtonsVisibility(item);
		}

		/// <summary>
		/// Decides visibility for one button by comparing its row and column with currentGridEXRow and currentGridEXColumn.
		/// </summary>
		bool IsButtonVisible(Janus.Windows.GridEX.Internal.LayoutItem item, Janus.Windows.GridEX.CellButtonDisplayMode displayMode)
		{
			Janus.Windows.GridEX.CellButtonDisplayMode mode = displayMode;
			switch (mode)
			{
				case CellButtonDisplayMode.CurrentRow:
					// Compares the a() results rather than the row objects, so two GridEXRow
					// instances whose a() match count as the same row.
					return currentGridEXRow != null && item.LayoutRow.GridEXRow.GetJanusRow() == currentGridEXRow.GetJanusRow();
				case CellButtonDisplayMode.Always:
					// Always still hides buttons on new-record and filter rows unless that row is
					// currentGridEXRow. It also hides them on any row whose a() is a JNSO.
					if (item.LayoutRow.GridEXRow.RowType == RowType.NewRecord)
						return item.LayoutRow.GridEXRow == currentGridEXRow;
					else if (item.LayoutRow.GridEXRow.RowType == RowType.FilterRow)
						return item.LayoutRow.GridEXRow == currentGridEXRow;
					else if (item.LayoutRow.GridEXRow.GetJanusRow() is JNSO)
						return false;
					else
						return true;
				case CellButtonDisplayMode.EditingCell:
					// When editContainer is set and ya is null, the button shows in the cell matching currentGridEXRow and
					// currentGridEXColumn. Otherwise it shows there only when currentGridEXColumn has EditType NoEdit.
					if (editContainer != null && ya == null)
						return currentGridEXRow != null && item.LayoutRow.GridEXRow.GetJanusRow() == currentGridEXRow.GetJanusRow() && item.Column == currentGridEXColumn;
					else
						return currentGridEXColumn != null && currentGridEXColumn.EditType == EditType.NoEdit && (item.LayoutRow.GridEXRow == currentGridEXRow && item.Column == currentGridEXColumn);
				// Any other mode, CurrentCell included, shows the button only where the row is currentGridEXRow
				// and the column is currentGridEXColumn.
				default:
					return item.LayoutRow.GridEXRow == currentGridEXRow && item.Column == currentGridEXColumn;
			}
		}

		/// <summary>
		/// Returns a copy of bounds grown one pixel upward when the item has a top border and one pixel leftward
		/// when it has a left border. The height or width grows by the same pixel, so the bottom and right
		/// edges stay put. Example: {10,20,50,18} with both true becomes {9,19,51,19}.
		/// </summary>
		Rectangle InflateForGridlines(Janus.Windows.GridEX.Internal.LayoutItem item, Rectangle bounds)
		{
			if (item.HasTopBorder)
			{
				bounds.Y -= 1;
				bounds.Height += 1;
			}

			if (item.HasLeftBorder)
			{
				bounds.X -= 1;
				bounds.Width += 1;
			}

			return bounds;
		}

		/// <summary>
		/// Calls a(bounds) first, then paints with bounds serving as both the item area and the
		/// clip area.
		/// </summary>
		internal void b(Graphics graphics, Janus.Windows.GridEX.Internal.LayoutItem item, GridEXFormatStyle style, Rectangle bounds)
		{
			this.a(bounds);
			a(graphics, item, style, bounds, bounds);
		}

		/// <summary>
		/// Paints one item, then hands its children on, and always returns true. An item whose Visible
		/// is false is skipped together with its children. A clip is applied when aez is set, when
		/// the item is owner drawn, or when the inflated item sticks out of clipBounds. It is also applied
		/// when style.HasBackgroundImage() is true, when the item is a group header, or when the renderer is isolated
		/// (PainterIsolated, as the check box painters are). Otherwise drawing runs unclipped.
		/// </summary>
		internal bool a(Graphics graphics, Janus.Windows.GridEX.Internal.LayoutItem item, GridEXFormatStyle style, Rectangle bounds, Rectangle clipBounds)
		{
			if (!item.Visible)
			{
				return true;
			}

			// Button flags are refreshed before painting, so the Visible values the children carry
			// match the current currentGridEXRow and currentGridEXColumn.
			PrepareButtons(item, graphics, style.GetFont(this.Font));
			Painter renderer = controlStyle.Stylers.VisualStyler(item);
			bool useClip = aez;
			// A preview row ignores the caller's horizontal clip and uses the full client width.
			// In left-to-right layout its left edge is raised to the client left. In right-to-left
			// layout an edge lying right of the client X is moved back to it.
			if (item.ItemType == Janus.Windows.GridEX.Internal.LayoutItemType.PreviewRow)
			{
				if (this.RightToLeft == RightToLeft.Yes)
				{
					if (bounds.X > this.ClientRectangle.X)
					{
						bounds.X = this.ClientRectangle.X;
					}
				}
				else
				{
					if (bounds.X < this.ClientRectangle.X)
					{
						bounds.X = this.ClientRectangle.X;
					}
				}
				clipBounds.X = this.ClientRectangle.X;
				clipBounds.Width = this.ClientRectangle.Width;
			}

			if (IsOwnerDrawn(item))
			{
				useClip = true;
			}
			else
			{
				// Example: an inflated item {9,19,51,19} against clip {0,0,40,100} intersects to
				// {9,19,31,19}; that differs from the item, so it is clipped.
				Rectangle itemBounds = this.InflateForGridlines(item, bounds);
				Rectangle visibleBounds = Rectangle.Intersect(clipBounds, itemBounds);
				if (visibleBounds != itemBounds)
				{
					useClip = true;
				}
			}

			if (!useClip)
			{
				if (style.HasBackgroundImage() || item.ItemType == Janus.Windows.GridEX.Internal.LayoutItemType.GroupHeaderCell || item.ItemType == Janus.Windows.GridEX.Internal.LayoutItemType.GroupHeaderRow)
				{
					useClip = true;
				}
			}

			if (renderer != null)
			{
				if (renderer.PainterIsolated)
				{
					useClip = true;
				}

				Region clipRegion = null, oldClip = null;
				if (useClip)
				{
					// The clip is the visible part of the inflated item; for HasBackgroundImage() styles and
					// group headers it is further limited to o(). An empty result returns before
					// graphics.Clip is touched, and the children are not painted either.
					Rectangle clipRect = Rectangle.Intersect(clipBounds, this.InflateForGridlines(item, bounds));
					if (style.HasBackgroundImage() || item.ItemType == Janus.Windows.GridEX.Internal.LayoutItemType.GroupHeaderCell || item.ItemType == Janus.Windows.GridEX.Internal.LayoutItemType.GroupHeaderRow)
					{
						clipRect = Rectangle.Intersect(clipRect, this.ClientRectangle);
					}

					if (clipRect.IsEmpty)
					{
						return true;
					}

					clipRegion = new Region(clipRect);
					// The previous clip is kept so it can be restored once painting ends, and the
					// new region is disposed there.
					oldClip = graphics.Clip;
					graphics.Clip = clipRegion;
				}

				// Row headers, separators and group indents replace the caller's style with one
				// derived from the item; connectors keep the style they were given.
				bool highlighted = IsItemOfSelectedRow(item);
				bool active = aey;
				switch (item.ItemType)
				{
					case LayoutItemType.RowHeader:
						style = GetRowHeaderFormatStyle(item.Table);
						break;
					case LayoutItemType.NewRowSeparator:
					case LayoutItemType.TotalRowSeparator:
						style = GetRowHeaderFormatStyle(item.Table);
						break;
					case LayoutItemType.GroupIndent:
						style = GetGroupIndentStyle(item, highlighted);
						break;
					case LayoutItemType.Connector:
						break;
					case LayoutItemType.GroupByBoxConnector:
						break;
				}

				bool handled = false;
				TextFormat textRenderer = renderer.GetTextRenderer(item, style);
				if (IsOwnerDrawn(item))
				{
					// The font is cloned for the event and disposed right after it. If a handler
					// sets Handled, both the renderer's background and foreground painting are
					// skipped, but adornments and gridlines are still drawn.
					Font font = (Font)renderer.GetFont(style).Clone();
					DrawGridAreaEventArgs args = new DrawGridAreaEventArgs(graphics, bounds, font, style, textRenderer.StringFormat, item, this);
					args.a = renderer;
					args.b = active;
					args.bvx = highlighted;
					this.OnDrawGridArea(args);

					if (font != null)
					{
						font.Dispose();
					}
					if (args.Handled)
					{
						handled = true;
					}
				}
				if (!handled)
				{
					renderer.PaintBackground(graphics, item, style, bounds, highlighted, active);
				}

				Rectangle foregroundBounds = renderer.GetForegroundRect(bounds, item, style);
				// New-record cells on a row other than currentGridEXRow get no foreground, so their values are
				// not drawn until that row becomes current.
				if (item.ItemType == LayoutItemType.Cell || item.ItemType == LayoutItemType.CardCell)
				{
					if (item.LayoutRow.GridEXRow != null && item.LayoutRow.GridEXRow.RowType == RowType.NewRecord && item.LayoutRow.GridEXRow != currentGridEXRow)
					{
						handled = true;
					}
				}
				if (!handled)
				{
					renderer.PaintForeground(graphics, item, style, foregroundBounds, highlighted, active);
				}

				renderer.PaintAddornments(graphics, item, style, bounds);
				renderer.rowBorders = controlStyle.Stylers.GridLinesPen;
				renderer.PaintGridlines(graphics, item, bounds);

				// When the item has no custom size yet, a text size is stored in CustomSize for
				// truncated-text tooltips. Preview rows and text cells store a size only in
				// TruncatedText mode, and other item types store an empty size.
				if (item.HasCustomSize == false)
				{
					switch (item.ItemType)
					{
						case LayoutItemType.PreviewRow:
							{
								textRenderer.WordWrap = true;
								if (item.Table.CellToolTipInternal == Janus.Windows.GridEX.CellToolTip.TruncatedText)
								{
									item.CustomSize = (JNSCK.ImageMeasureString(graphics, null, item.Text, null, foregroundBounds, style.ImageHorizontalAlignment, style.ImageVerticalAlignment, textRenderer, style.GetFont(this.Font), this.RightToLeft == RightToLeft.Yes));
								}
							}
							break;
						case LayoutItemType.Cell:
						case LayoutItemType.GroupTotalCell:
						case LayoutItemType.TotalRowCell:
						case LayoutItemType.CardCell:
						case LayoutItemType.FilterRowCell:
							{
								// Only Text, ImageAndText and Link columns in TruncatedText mode
								// are measured. The image is looked up in order: item.b(null),
								// then a(item.GetImageKey()), then i(item.GetImageIndex()). The measurement includes
								// whichever image is found first.
								if (item.Column.CellToolTipInternal == Janus.Windows.GridEX.CellToolTip.TruncatedText &&
									(item.Column.ColumnType == ColumnType.Text || item.Column.ColumnType == ColumnType.ImageAndText ||
										item.Column.ColumnType == ColumnType.Link))
								{
									if (item.ItemType == LayoutItemType.GroupTotalCell || item.ItemType == LayoutItemType.TotalRowCell)
									{
										textRenderer.WordWrap = false;
									}
									Image image = item.GetImage((ImageList)null);
									if (image == null)
									{
										image = GetImage(item.GetImageKey());
									}

									if (image == null)
									{
										image = this.GetImage(item.GetImageIndex());
									}
									Size textSize = JNSCK.ImageMeasureString(graphics, item.Column, item.Text, image, foregroundBounds, style.ImageHorizontalAlignment,
													style.ImageVerticalAlignment, textRenderer, style.GetFont(this.Font), this.RightToLeft == RightToLeft.Yes);
									// The size is reduced by 2 in height and 3 in width, floored
									// at zero. For example, 40x15 is stored as 37x13 and 2x1
									// becomes 0x0.
									textSize.Height = Math.Max(0, textSize.Height - 2);
									textSize.Width = Math.Max(0, textSize.Width - 3);
									item.CustomSize = textSize;
								}
								break;
							}
						case LayoutItemType.GroupHeaderRow:
						default:
							item.CustomSize = new Size(0, 0);
							break;
					}
				}

				// clipRegion is only created when useClip is set, which this restore relies on.
				if (useClip)
				{
					graphics.Clip = oldClip;
					oldClip.Dispose();
					clipRegion.Dispose();
					clipRegion = null;
				}
			}

			if (item.ChildItems != null)
			{
				// Children get the possibly replaced style and the clipBounds as adjusted above,
				// in reverse array order.
				for (int i = item.ChildItems.Length - 1; i >= 0; i--)
				{
					DrawRow(graphics, item.ChildItems[i], style, clipBounds);
				}
			}

			return true;
		}

		/// <summary>
		/// When groupRowVisualStyle is not UseRowStyle and controlStyle.Stylers.GroupRows.UseThemes is true, g(table) is returned as is.
		/// Otherwise the base comes from the row style (UseRowStyle) or from g(table) passed
		/// through a(item.bap.clt()). Then a(row.RowStyle) and a(row.a()) are applied when there is
		/// a row. A highlighted, selected GroupExpandBox finally gets a(A()).
		/// </summary>
		GridEXFormatStyle GetGroupIndentStyle(Janus.Windows.GridEX.Internal.LayoutItem item, bool highlighted)
		{
			if (groupRowVisualStyle != GroupRowVisualStyle.UseRowStyle && controlStyle.Stylers.GroupRows.UseThemes == true)
			{
				return GetGroupRowFormatStyle(item.Group.Table);
			}

			GridEXRow row = this.GetGridEXRow(item.BoundRow);
			GridEXFormatStyle baseStyle, groupStyle;

			if (groupRowVisualStyle == GroupRowVisualStyle.UseRowStyle)
			{
				baseStyle = this.GetRowFormatStyle(row.Table, row.GetJanusRow());
			}
			else
			{
				groupStyle = GetGroupRowFormatStyle(item.Group.Table);
				baseStyle = groupStyle.Merge(item.Group.GroupFormatStyle);
			}

			GridEXFormatStyle rowStyle, formattedStyle;
			if (row != null)
			{
				rowStyle = baseStyle.Merge(row.RowStyle);
				formattedStyle = rowStyle.WithConditionStyle(row.GetJanusRow());
			}
			else
			{
				rowStyle = baseStyle;
				formattedStyle = baseStyle;
			}

			GridEXFormatStyle result;
			if (highlighted && (item.ItemType == Janus.Windows.GridEX.Internal.LayoutItemType.GroupExpandBox) && item.LayoutRow.GridEXRow.Selected == true)
			{
				result = formattedStyle.Merge(this.GetSelectedFormatStyle());
			}
			else
			{
				result = formattedStyle;
			}
			return result;
		}


		/// <summary>
		/// Gets the text box used in the in-place editing functionality of GridEX.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TextBox EditTextBox
		{
			get
			{
				// Only in OnProgrammaticEdit mode with editContainer set does this return editContainer.EditTextBox; in every
				// other case it returns null.
				if (EditMode == EditMode.OnProgrammaticEdit && editContainer != null)
				{
					return editContainer.EditTextBox;
				}

				return null;
			}
		}

		TextBox ITextBoxOwner.TextBoxControl
		{
			get
			{
				return EditTextBox;
			}
		}

		bool ITextBoxOwner.UseDefaultMenu
		{
			get
			{
				return afa;
			}
			// Only a real change does anything. An empty ContextMenu replaces the edit box's
			// default menu, and null restores it. The edit box is touched only if one exists now,
			// while afa is stored either way.
			set
			{
				if (afa != value)
				{
					afa = value;

					if (EditTextBox != null)
					{
						if (afa == false)
						{
							EditTextBox.ContextMenu = new ContextMenu();
						}
						else
						{
							EditTextBox.ContextMenu = null;
						}
					}
				}
			}
		}

		/// <summary>
		/// The style to use when drawing group rows.
		/// </summary>
		[DefaultValue(GroupRowVisualStyle.Standard)]
		[Description("The style to use when drawing group rows.")]
		public GroupRowVisualStyle GroupRowVisualStyle
		{
			get
			{
				return groupRowVisualStyle;
			}
			set
			{
				// Undefined enum values throw InvalidEnumArgumentException. A real change calls
				// OnVisualStyleAreaChanged and then Relayout().
				if (!Enum.IsDefined(typeof(GroupRowVisualStyle), value))
				{
					throw new InvalidEnumArgumentException();
				}
				if (groupRowVisualStyle != value)
				{
					groupRowVisualStyle = value;
					OnVisualStyleAreaChanged();
					Relayout();
				}
			}
		}

		/// <summary>
		/// Gets the texts of a GridEX control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Localizable(true)]
		public Janus.Windows.GridEX.GridEXBuiltInTextList BuiltInTexts
		{
			get
			{
				return builtInTextList;
			}
		}

		/// <summary>
		/// Exposes all built-in texts as one string through b() and a(value), so they can be
		/// serialized and localized as a single property.
		/// </summary>
		[Browsable(false)]
		[Localizable(true)]
		public string BuiltInTextsData
		{
			get
			{
				return BuiltInTexts.GetData();
			}
			set
			{
				BuiltInTexts.SetData(value);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBuiltInTextsData()
		{
			// Never serialized while a current layout holds them; otherwise the decision follows BuiltInTexts.HasChangedTexts().
			return currentLayout == null && BuiltInTexts.HasChangedTexts();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetBuiltInTextsData()
		{
			BuiltInTexts.Reset();
		}

		/// <summary>
		/// Defines the needs of recompute the <see cref="GridEXTable.FilterCondition"/> every time a row is updated.
		/// </summary>
		[DefaultValue(false)]
		[Description("Determines whether the FilterCondition of a table is evaludated only when it is set or dinamically (every time a row is updated)")]
		public bool DynamicFiltering
		{
			get
			{
				return dataSourceManager.DynamicFiltering;
			}
			// The value lives only on dataSourceManager, so the control keeps no copy of it.
			set
			{
				dataSourceManager.DynamicFiltering = value;
			}
		}

		/// <summary>
		/// Picks the visible row with the lowest RowManagerPosition among those dataSourceManager reports for
		/// dataItem and converts it with g. Returns null when dataSourceManager returns null or no row is visible.
		/// Example: visible rows at 12 and 5 and a hidden one at 2 give the row at 5. On a tie the
		/// first one seen is kept.
		/// </summary>
		GridEXRow GetFirstVisibleRow(object dataItem)
		{
			Janus.Data.JanusDataRow[] rows = dataSourceManager.GetRowsOfDataRow(dataItem);

			if (rows != null)
			{
				Janus.Data.JanusDataRow firstRow = null;

				foreach (Janus.Data.JanusDataRow row in rows)
				{
					if (row.IsRowVisible())
					{
						if (firstRow == null)
						{
							firstRow = row;
						}
						else if (firstRow.RowManagerPosition > row.RowManagerPosition)
						{
							firstRow = row;
						}
					}
				}

				if (firstRow != null)
				{
					return GetGridEXRow(firstRow);
				}
			}
			return null;
		}

		/// <summary>
		/// Saves the current row's kind for RestoreCurrentRowKind and must run before it. savedNoCurrentRow records whether Row was
		/// -3. savedRowPosition is 0 by default, -1 for a new-record row and -2 for a filter row. savedJanusRow keeps
		/// currentGridEXRow.GetJanusRow() for other non-record kinds, and savedCellBoundsShown records whether the row's cell bounds were
		/// non-empty. A Record row saves nothing beyond savedCellBoundsShown, so RestoreCurrentRowKind later falls back to lastCurrentDataRow.
		/// </summary>
		internal void SaveCurrentRowKind()
		{
			savedNoCurrentRow = (Row == -3);
			savedJanusRow = null;
			savedRowPosition = 0;

			if (currentGridEXRow != null)
			{
				Rectangle bounds = GetCellBounds(Row, null);
				savedCellBoundsShown = !bounds.IsEmpty;

				if (currentGridEXRow.RowType == RowType.NewRecord)
				{
					savedRowPosition = -1;
				}
				else if (currentGridEXRow.RowType == RowType.Record)
				{
					return;
				}
				else if (currentGridEXRow.RowType == RowType.FilterRow)
				{
					savedRowPosition = -2;
				}
				else if (currentGridEXRow != null)
				{
					savedJanusRow = currentGridEXRow.GetJanusRow();
				}
			}
		}

		/// <summary>
		/// After rowMap.b(), fallbacks are tried in order. A Row of -3 is set back directly. Next comes
		/// a saved savedJanusRow still owned by dataSourceManager and visible. Then the row for lastCurrentDataRow, keeping column currentGridEXColumn and
		/// the selection. Then the first visible row of lastCurrentDataRow. Last come the saved new-record or other
		/// kind.
		/// </summary>
		internal void RestoreCurrentRowKind()
		{
			rowMap.b();

			if (savedNoCurrentRow)
			{
				Row = -3;
			}
			else
			{
				currentGridEXRow = null;

				if (savedJanusRow != null)
				{
					if (savedJanusRow.DataSourceManager == dataSourceManager && savedJanusRow.IsRowVisible())
					{
						GridEXRow row = GetGridEXRow(savedJanusRow);

						if (row != null)
						{
							row.GetJanusRow().EnsureVisible();
						}
						if (row != null && row.GetJanusRow().IsRowVisible())
						{
							MoveTo(row);
						}
						else if (RowCount > 0)
						{
							Row = 0;
						}
						return;
					}
				}
				else if (lastCurrentDataRow != null)
				{
					GridEXRow currentRow = GetRow(lastCurrentDataRow);
					bool wasSelected = false;

					if (currentRow != null && currentRow.GetJanusRow().IsRowVisible())
					{
						wasSelected = currentRow.Selected;
						// Other selected rows are collected before selectedItems.Clear() so they can be
						// re-added by position. Entries with a negative RowManagerPosition or
						// another DataSourceManager than aS() are dropped.
						List<Janus.Data.JanusRow> selectedRows = new List<Janus.Data.JanusRow>();
						foreach (GridEXSelectedItem item in SelectedItems)
						{
							if (item.row != currentRow.GetJanusRow() && item.row.RowManagerPosition >= 0 && item.row.DataSourceManager == aS())
							{
								selectedRows.Add(item.row);
							}
						}
						suppressCurrentCellEvents = true;
						suppressSelectionChanged = true;
						currentGridEXRow = null;
						selectedItems.Clear();
						suppressSelectionChanged = false;
						xy = false;
						// suspendEnsureVisible is true during the moveCurrentCell(position, currentGridEXColumn, false) call only when the old
						// current row had empty cell bounds, and it is reset right after.
						suspendEnsureVisible = !savedCellBoundsShown;
						moveCurrentCell(currentRow.Position, currentGridEXColumn, false);
						suspendEnsureVisible = false;
						// Every selection mode allows selection: SelectCurrentRowOnly() runs only if the row was
						// selected before, and the other rows that are still visible are re-added by
						// RowManagerPosition.
						{
							if (wasSelected == true)
							{
								SelectCurrentRowOnly();
							}
							suppressSelectionChanged = true;
							foreach (Janus.Data.JanusRow selectedRow in selectedRows)
							{
								if (selectedRow.Visible == true && selectedRow.RowManagerPosition >= 0)
								{
									SelectedItems.Add(selectedRow.RowManagerPosition);
								}
							}
							suppressSelectionChanged = false;
						}

						suppressCurrentCellEvents = false;
						xy = true;
						return;
					}
					else if (RowCount > 0)
					{
						Row = 0;
						return;
					}
				}

				// savedRowPosition 0 means a record row or no saved kind, so the first visible row showing lastCurrentDataRow
				// is tried before the saved-kind branches.
				if (savedRowPosition == 0 && lastCurrentDataRow != null)
				{
					GridEXRow row = this.GetFirstVisibleRow(lastCurrentDataRow);
					if (row != null)
					{
						MoveTo(row);
						EnsureVisible();
						return;
					}
				}

				if (savedRowPosition == -1)
				{
					// A TopRow new row uses position -1. Otherwise the position comes from dataSourceManager.NewRow,
					// and if none is found the method returns without calling Relayout() or
					// EnsureVisible(). autoEdit is switched off around SetCurrentRow(position) and then put back.
					if (RootTable != null && RootTable.GetDefaultOrGridEXAllowAddNew())
					{
						int position = -1;
						if (RootTable.GetDefaultOrGridEXNewRowPosition() == NewRowPosition.TopRow)
						{
							position = -1;
						}
						else
						{
							if (dataSourceManager.NewRow != null)
							{
								position = dataSourceManager.NewRow.RowManagerPosition;
							}
							if (position == -1)
							{
								return;
							}
						}
						bool oldValue = autoEdit;
						autoEdit = false;
						if (SetCurrentRow(position))
						{
							SelectCurrentRowOnly();
						}
						autoEdit = oldValue;
					}
				}
				else
				{
					// Any other saved kind is passed to n, for example -2 for a filter row.
					SetRowAndSelect(savedRowPosition);
				}

				Relayout();
				EnsureVisible();
			}
		}

		internal void bB()
		{
		}

		internal void bC()
		{
			aQ();
		}

		void IGridEXHost.AddListener(Janus.Windows.GridEX.Internal.IGridEXListener listener)
		{
			// null is rejected and listenerList is created on first use. Duplicates are allowed, since
			// List.Add does not check for them.
			if (listener == null)
			{
				throw new ArgumentNullException();
			}

			if (listenerList == null)
			{
				listenerList = new List<Janus.Windows.GridEX.Internal.IGridEXListener>();
			}

			listenerList.Add(listener);
		}

		void IGridEXHost.RemoveListener(Janus.Windows.GridEX.Internal.IGridEXListener listener)
		{
			if (listenerList != null)
			{
				// List.Remove takes out only the first match, so a listener added twice needs two
				// removals; removing before any add does nothing.
				listenerList.Remove(listener);
			}
		}

		void IGridEXHost.StartDrag(Internal.LayoutItem item, int offsetX, int offsetY)
		{
			BeginDragItem(item, offsetX, offsetY);
		}

		/// <summary>
		/// Suspends binding of a GridEX control to a list.
		/// </summary>
		public void SuspendBinding()
		{
			dataSourceManager.RowManager.SuspendIndex();
		}

		/// <summary>
		/// Resumes the binding of a GridEX control to a list.
		/// </summary>
		public void ResumeBinding()
		{
			dataSourceManager.RowManager.ResumeIndex();

			// m(true) runs only once IsIndexSuspend reads false, so a resume that leaves the index
			// suspended does no further work.
			if (dataSourceManager.RowManager.IsIndexSuspend == false)
			{
				m(true);
			}
		}

		/// <summary>
		/// Determines the position of the total row in GridEX control.
		/// </summary>
		[DefaultValue(Janus.Windows.GridEX.TotalRowPosition.BottomScrollable)]
		[Description("Determines the position of the total row in GridEX control")]
		public Janus.Windows.GridEX.TotalRowPosition TotalRowPosition
		{
			get
			{
				return totalRowPosition;
			}
			set
			{
				// Undefined values throw. A change refreshes aR() only while dataSourceManager exists, then calls
				// Relayout().
				if (!Enum.IsDefined(typeof(TotalRowPosition), value))
				{
					throw new InvalidEnumArgumentException();
				}
				if (totalRowPosition != value)
				{
					totalRowPosition = value;

					if (dataSourceManager != null)
					{
						aR().Refresh();
					}
					Relayout();
				}
			}
		}

		/// <summary>
		/// Determines what is rendered in row headers.
		/// </summary>
		[DefaultValue(Janus.Windows.GridEX.RowHeaderContent.RowHeaderText)]
		[Description("Determines what is rendered in row headers.")]
		public Janus.Windows.GridEX.RowHeaderContent RowHeaderContent
		{
			get
			{
				return rowHeaderContent;
			}
			set
			{
				if (!Enum.IsDefined(typeof(RowHeaderContent), value))
				{
					throw new InvalidEnumArgumentException();
				}

				// Default is stored as RowHeaderText, so the getter never returns Default. Setting
				// Default while RowHeaderText is already stored changes nothing and skips Relayout().
				if (value == Janus.Windows.GridEX.RowHeaderContent.Default)
				{
					value = Janus.Windows.GridEX.RowHeaderContent.RowHeaderText;
				}

				if (rowHeaderContent != value)
				{
					rowHeaderContent = value;
					Relayout();
				}
			}
		}

		/// <summary>
		/// Picks a base style by row type, then applies a(row.RowStyle) and a(row.a()) last. Group
		/// headers and footers add their group column's GroupRowStyle when one is set. A top
		/// new-record row starts from i(table). Other new-record rows start from the record style,
		/// then add newRowFormatStyle and the table's NewRowFormatStyle.
		/// </summary>
		GridEXFormatStyle GetRowStyle(GridEXRow row)
		{
			GridEXFormatStyle style = null;

			switch (row.RowType)
			{
				case RowType.FilterRow:
					style = this.GetFilterRowFormatStyle(row.Table);
					break;
				case RowType.GroupFooter:
					style = GetGroupTotalRowFormatStyle(row.Table);
					if (row.Group != null && row.Group.Column != null)
					{
						style = style.Merge(row.Group.GroupFormatStyle);
					}
					break;
				case RowType.Record:
					style = this.GetRowFormatStyle(row.Table, row.GetJanusRow());
					break;
				case RowType.NewRecord:
					if (row.Table.GetDefaultOrGridEXNewRowPosition() == NewRowPosition.TopRow)
					{
						style = this.GetNewRowFormatStyle(row.Table);
					}
					else
					{
						style = this.GetRowFormatStyle(row.Table, row.GetJanusRow());
						style = style.Merge(newRowFormatStyle);
						if (row.Table != null && row.Table.NewRowFormatStyle != null)
						{
							style = style.Merge(row.Table.NewRowFormatStyle);
						}
					}
					break;
				case RowType.GroupHeader:
					style = this.GetGroupRowFormatStyle(row.Table);
					if (row.Group != null)
					{
						if (row.Group.Column != null)
						{
							style = style.Merge(row.Group.GroupFormatStyle);
						}
					}
					break;
				case RowType.TotalRow:
					style = this.GetTotalRowFormatStyle(row.Table);
					break;
			}
			style = style.Merge(row.RowStyle);
			style = style.WithConditionStyle(row.GetJanusRow());
			return style;
		}

		/// <summary>
		/// Clears Font and writes each flag as an explicit True or False along with name and size,
		/// so the style carries the font only through its separate properties.
		/// </summary>
		static void ApplyFont(GridEXFormatStyle style, Font font)
		{
			style.Font = null;
			if (font.Bold)
			{
				style.FontBold = TriState.True;
			}
			else
			{
				style.FontBold = TriState.False;
			}

			if (font.Italic)
			{
				style.FontItalic = TriState.True;
			}
			else
			{
				style.FontItalic = TriState.False;
			}
			style.FontName = font.Name;
			style.FontSize = font.Size;

			if (font.Strikeout)
			{
				style.FontStrikeout = TriState.True;
			}
			else
			{
				style.FontStrikeout = TriState.False;
			}

			if (font.Underline)
			{
				style.FontUnderline = TriState.True;
			}
			else
			{
				style.FontUnderline = TriState.False;
			}
		}

		/// <summary>
		/// Returns a new GridEXFormatStyle based on the current GridEXRow format style.
		/// </summary>
		/// <param name="row">The row</param>
		/// <returns>A GridEXFormatStyle containing the current format style for the row.</returns>
		/// <remarks>
		/// <para>The returned object can be set to <b>GridEXRow.FormatStyle</b> or <see cref="GridEXTable.RowFormatStyle"/> to give it the current format style. 
		/// This method is useful when a call to <see cref="GridEXFormatStyle.ResetStyle"/> is performed.</para>
		/// </remarks>
		public GridEXFormatStyle GetRowFormatStyle(GridEXRow row)
		{
			GridEXFormatStyle fs = GetRowStyle(row);
			// The font is resolved with cjo(Font), using the control's Font, before it is spread
			// into the style; a(true) then makes the result a plain style that can be set elsewhere.
			ApplyFont(fs, fs.GetFont(Font));
			fs.MakeStandalone(true);
			return fs;
		}

		/// <summary>
		/// Returns a new GridEXFormatStyle based on the current GridEXCell format style.
		/// </summary>
		/// <param name="cell">The cell</param>
		/// <returns>A GridEXFormatStyle containing the current format style for the cell.</returns>
		/// <remarks>
		/// <para>The returned object can be set to <b>GridEXCell.FormatStyle</b> or <see cref="GridEXColumn.CellStyle"/> to give it the current format style. 
		/// This method is useful when a call to <see cref="GridEXFormatStyle.ResetStyle"/> is performed.</para>
		/// </remarks>
		public GridEXFormatStyle GetCellFormatStyle(GridEXCell cell)
		{
			GridEXFormatStyle fs = GetRowStyle(cell.Row);
			// Group footer rows skip the column CellStyle, and only Record rows apply the cell's
			// own a().
			if (cell.Row.RowType != RowType.GroupFooter)
			{
				fs = fs.Merge(cell.Column.CellStyle);
			}
			if (cell.Row.RowType == RowType.Record)
			{
				fs = fs.Merge(cell.GetCellStyle());
			}
			ApplyFont(fs, fs.GetFont(Font));
			fs.MakeStandalone(true);
			return fs;
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool AutoSize
		{
			// Always reports false and ignores assignments, just as AutoSizeChanged accepts no
			// handlers.
			get
			{
				return false;
			}
			set
			{
			}
		}

		/// <exclude/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler AutoSizeChanged
		{
			add
			{
			}
			remove
			{
			}
		}

		/// <summary>
		/// Gets the current row in the GridEX control.
		/// </summary>
		/// <remarks>This property is equivalent to GetRow() method.</remarks>
		[Browsable(false)]
		public GridEXRow CurrentRow
		{
			get
			{
				return GetRow();
			}
		}

		bool IJanusContainer.PreProcessDialogKey(Keys keyData)
		{
			return HandleSpecialKey(keyData);
		}
	}
}
