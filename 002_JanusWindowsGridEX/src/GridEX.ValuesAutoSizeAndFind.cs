/*
 * Extends the grid control with appearance, keyboard and card-view settings, access to cell values
 * of the current row, column autosizing, searching and clipboard text export. Property setters
 * validate their input, store it in the control's fields, and then repaint or rebuild the view so
 * the change shows. GetValue and SetValue work only on the current row and go through the active
 * cell editor when the column being edited is involved. Column sizing measures the header and a
 * window of displayed rows, using reference-counted format styles that each method releases after
 * measuring. Find and FindAll walk the root display row collection, expand collapsed matches, and
 * then move or extend the selection.
 */
namespace Janus.Windows.GridEX
{
	using Janus.Windows.GridEX;
	using Janus.Windows.GridEX.Design;
	using Janus.Windows.GridEX.EditControls;
	using Janus.Windows.GridEX.Internal;
	using Janus.Windows.Common;
	using Janus.Windows.Common.Layouts;
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Drawing.Printing;
	using System.IO;
	using System.Reflection;
	using System.Resources;
	using System.Security.Permissions;
	using System.Text;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;

	public partial class GridEX : ScrollableBase, ISupportInitialize, IFormatStyleOwner, IJanusXmlLayoutsSupport, IJanusControl, ITextBoxOwner
	{
		#region Appearance.

		[Category("Predefined Styles"),
		DefaultValue(0f),
		Description("The default percentage used in format styles with Blend empty. Valid values are from 0 to 1")]
		public float DefaultBlend
		{
			get { return this.defaultBlend; }
			set
			{
				// Both ends are allowed, so 0 and 1 are accepted and 1.0001 throws. The control
				// repaints only when the stored value actually changes.
				if (value < 0 || value > 1f)
					throw new ArgumentOutOfRangeException();
				if (this.defaultBlend != value)
				{
					this.defaultBlend = value;
					Invalidate();
				}
			}
		}

		[Category("Appearance"),
		Description("The color that blends with the BackColor of format styles with Blend greater than 0")]
		public Color BlendColor
		{
			get { return this.blendColor; }
			set
			{
				// An empty color is rejected, so blending always has a real color to mix with.
				if (value.IsEmpty)
					throw new ArgumentException();
				if (!this.blendColor.Equals(value))
				{
					this.blendColor = value;
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Together with ShouldSerializeBlendColor, this gives the designer SystemColors.Window as
		/// the effective default, because a Color property cannot carry a DefaultValue attribute
		/// here.
		/// </summary>
		public void ResetBlendColor()
		{
			this.BlendColor = SystemColors.Window;
		}
		public bool ShouldSerializeBlendColor()
		{
			return !this.blendColor.Equals(SystemColors.Window);
		}
		[Description("Determines the style of the focus rectangle arouund the active row."),
		DefaultValue(FocusStyle.Dotted),
		Category("Appearance")]
		public FocusStyle FocusStyle
		{
			get { return this.focusStyle; }
			set
			{
				// Integer values cast to the enum that match no named member are rejected.
				if (!Enum.IsDefined(typeof(FocusStyle), value))
					throw new InvalidEnumArgumentException();
				if (value != this.focusStyle)
				{
					this.focusStyle = value;
					this.Invalidate();
				}
			}
		}
		[Description("Determines whether borders should be drawn in flat headers."),
		DefaultValue(true),
		Category("Appearance")]
		public bool FlatBorderInHeaders
		{
			get { return this.flatBorderInHeaders; }
			set
			{
				if (value != this.flatBorderInHeaders)
				{
					this.flatBorderInHeaders = value;
					Invalidate();
				}
			}
		}

		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GridEXDropDownCollection DropDowns
		{
			// Read-only; the collection object is owned by the control and is never replaced
			// through this property.
			get { return this.dropDowns; }
		}

		[DefaultValue(false),
		Category("Appearance"),
		Description("Indicates whether the EditorsControlStyle should be used to draw buttons and scroll bars in cell editors.")]
		public bool HasEditorsControlStyle
		{
			get
			{
				return this.useEditorsControlStyle;
			}

			set
			{
				// Only stores the flag; unlike the appearance setters above it triggers no
				// repaint.
				this.useEditorsControlStyle = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Category("Appearance"),
		Description("The ControlStyle object used to draw buttons and drop down in cell editors.")]
		public ControlStyle EditorsControlStyle
		{
			get
			{
				return this.editorsControlStyle;
			}
		}

		#endregion

		#region Behavior.
		
		[DefaultValue(TabKeyBehavior.ColumnNavigation), 
		Description("Determines how GridEX behaves when Tab key is pressed."),
		Category("Behavior")]
		public TabKeyBehavior TabKeyBehavior
		{
			get { return this.tabKeyBehavior; }
			set
			{
				// Rejects undefined enum values; unlike the other setters, it stores the value
				// without checking for a change, since nothing is redrawn.
				if (!Enum.IsDefined(typeof(TabKeyBehavior), value))
					throw new InvalidEnumArgumentException();
				this.tabKeyBehavior = value;
			}
		}
		[Category("Behavior"),
		DefaultValue(EnterKeyBehavior.NextRow),
		Description("Determines how GridEX acts when the enter key is pressed.")]
		public EnterKeyBehavior EnterKeyBehavior
		{
			get { return this.enterKeyBehavior;	}
			set
			{ 
				this.enterKeyBehavior = value;
			}
		}
		[DefaultValue(true),
		Category("Behavior"),
		Description("Indicates whether escape key is handled by the control to cancel edition.")]
		public bool AcceptsEscape
		{
			get { return this.acceptsEscape; }
			set { this.acceptsEscape = value; }
		}

		[DefaultValue(ImageSource.ExternalImageList),
		Category("Behavior"),
		Description("Indicates whether an external or the internal image list should be used.")]
		public ImageSource ImageSource
		{
			get { return this.imageSource; }
			set { this.imageSource = value; }
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Description("Represents the ImageList used when ImageSource is equal to InternalImageList.")]
		public ImageList InternalImageList
		{
			get 
			{
				// Created on first access, so reading this property never returns null.
				if (this.innerImageList == null)
					this.innerImageList = new ImageList();
				return this.innerImageList; 
			}
		}
		#endregion

		#region Card View.
		[DefaultValue(true),
		Description("Indicates whether cards should be centered in single card view."),
		Category("Card View")]
		public bool CenterSingleCard
		{
			get { return this.centerSingleCard; }
			set
			{
				if (value != this.centerSingleCard)
				{
					this.centerSingleCard = value;
					// The layout is rebuilt only when single-card view is showing, because the
					// flag affects no other view.
					if (this.view == View.SingleCard)
						this.OnViewChanged();
				}
			}
		}
		#endregion       

		internal Image GetSortingImage()
		{
			// Chooses between two images from the control's image store depending on whether edit
			// controls are drawn themed.
			if (this.IsThemedArea(ThemedArea.EditControls))
				return getImage(14);
			else
				return getImage(2);
		}

		/// <summary>
		/// Forwards the wheel event to the control's own override, so wheel input goes through the
		/// same editor and card-view handling.
		/// </summary>
		private void gridEX_MouseWheel(object sender, MouseEventArgs e)
		{
			this.OnMouseWheel(e);
		}
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			#region Handle when comboText is focused
			// While a cell editor has focus, it gets the wheel delta and the grid does not scroll,
			// so the base handler is skipped.
			if (this.CurEditor != null && this.CurEditor.Focused)
			{
				this.CurEditor.OnMouseWheel(e.Delta);
				return;
			}
			#endregion
			#region Handle when in Card View
			if (this.view == View.CardView)
			{
				if (this.HasVerticalScrollBar)
				{
					// Card view scrolls by one SmallChange for each wheel event, whatever the size
					// of the delta. A negative delta (wheel toward the user) moves down.
					if (e.Delta < 0)
						this.VScrollBar.Value += this.VScrollBar.SmallChange;
					else if (e.Delta > 0)
						this.VScrollBar.Value -= this.VScrollBar.SmallChange;
				}

				base.OnMouseWheel(e);
				return;
			}
			#endregion

			base.OnMouseWheel(e);
		}

		#region Filtering.
		[DefaultValue(""),
		Category("Localization"),
		Localizable(true),
		Description("The text displayed in an empty filter row.")]
		public string FilterRowInfoText
		{
			get { return this.filterInfoString; }
			set
			{
				// Changing the text rebuilds the view so an empty filter row shows the new text.
				if (this.filterInfoString != value)
				{
					this.filterInfoString = value;
					OnViewChanged();
				}
			}
		}
		#endregion

		internal PropertyDescriptor[] GetListPropertyDescriptorCollection(GridEXTable table, bool hidden)
		{
			// The table must belong to this grid; a table from another grid or null throws.
			if (table == null || table.GridEX != this)
				throw new ArgumentException();
			CheckDataAccess();
			// With no bound list there are no properties to describe, so an empty array is
			// returned rather than null.
			if (this.bindingList == null)
				return new PropertyDescriptor[0];
			return this.rootTable.CreatePDCollection(table, this.bindingList, hidden);
		}

		#region Value accessors.
		public object GetValue(int columnIndex)
		{
			// Looks the column up in the current table; the index-based and key-based overloads
			// differ only in that lookup.
			return this.GetValue(this.CurrentTable.Columns[columnIndex]);
		}
		public object GetValue(GridEXColumn column)
		{
			if (this.currentRow != null)
			{
				// When the column is the one held by the cell editor and EditMode is Inactive, the
				// editor's text is returned instead of the stored cell value. For a column that is
				// NoEdit, the stored value is read.
				if (this.editColumn == column && this.EditMode == EditMode.Inactive && column != null && column.EditType != EditType.NoEdit)
					return this.CurEditor.Text;

				object result = this.currentRow.Cells[column].Value;
				return result;
			}
			// Without a current row, there is no value to read.
			return null;
		}
		public object GetValue(string columnKey)
		{
			return this.GetValue(this.CurrentTable.Columns[columnKey]);
		}

		public void SetValue(int columnIndex, object value)
		{
			SetValue(this.CurrentTable.Columns[columnIndex], value);
		}
		public void SetValue(GridEXColumn column, object value)
		{
			// Only data rows, the new-record row and the filter row accept values. Group, total
			// and other rows fall through to the exception at the end.
			if (this.currentRow != null &&
				(this.currentRow.RowType == RowType.Record ||
				this.currentRow.RowType == RowType.NewRecord ||
				this.currentRow.RowType == RowType.FilterRow))
			{
				// When the editor holds this editable column, the value goes into the editor text
				// and the method returns. No cell value, first-change event or repaint happens
				// here.
				if (this.editColumn == column && this.EditMode == EditMode.Inactive &&
					column.EditType != EditType.NoEdit)
				{
					this.CurEditor.SetText(value);
                    return;
				}
                // A string written to a bound non-string column is converted to the column's type,
                // for example "12" to 12 for an Int32 column. If the conversion throws, the
                // original string is kept.
                if (value is string && column.Type != typeof(string) && column.Bound)
			    {
			        try
			        {
                        value = PropertyValue.ConvertValue((string)value, column.Type);
			        }
			        catch {}
			    }

				// DataChanged is read before any write, so the first-change handling below runs
				// only on the first edit since data was last unchanged.
				bool wasDataChanged = this.DataChanged;
				// The cell value itself is written only in CellUpdate mode, where the row is first
				// put into edit, or into new-record edit, if it is not editing yet. In other modes
				// only the display value below is updated.
				if (this.updateMode == UpdateMode.CellUpdate)
				{
					if(this.currentRow.editing == false)
					{
						if (this.currentRow.RowType == RowType.Record)
							this.currentRow.BeginEdit();
						else if (this.currentRow.RowType == RowType.NewRecord)
							this.currentRow.BeginNewRecordEdit();
					}

					GridEXCell cell = this.currentRow.Cells[column];

					// Bound image columns store bytes. An Image is written as a BMP byte array,
					// while null and values of other types, such as ready byte arrays, are stored
					// as given.
					if (cell.Column.ColumnType == ColumnType.BoundImage) // Image column
					{
						if (value == null)
							cell.Value = null;
						else if (value is Image)
						{
							//convert to Bitmap array
							MemoryStream imageStream = new MemoryStream();
							Image image = (Image)value;
							image = GridEXExImageHelper.DisposeMask(image, cell.Column.BoundImageMaskColor);
							image.Save(imageStream, System.Drawing.Imaging.ImageFormat.Bmp);
							image.Dispose();

							imageStream.Flush();
							// The stream is rewound before reading, because Save leaves the
							// position at the end and the read would otherwise copy nothing.
							imageStream.Position = 0;
							byte[] imageBytes = new byte[imageStream.Length];
							imageStream.Read(imageBytes, 0, (int)imageStream.Length);
							imageStream.Close();
							
							cell.Value = imageBytes;
						}
						else
							cell.Value = value;
					}
					else
						cell.Value = value;
				}

				// The display value is set in every update mode, so the grid shows the new value
				// even when the cell value was not written.
				this.currentRow.Cells[column].SetDisplayValue(value);

				if (!wasDataChanged)
				{
					// On the first change of a new row placed at the bottom, the row group gets a
					// new-row bar so that another new row can follow.
					if (this.currentRow.RowType == RowType.NewRecord && this.currentRow.Table.GetNewRowPosition() == NewRowPosition.BottomRow)
					{
						InternalRowGroup CurrentRG = this.currentRow.InternalRow.RowGroup;
						CurrentRG.InternalAddRowsNewRowBar();
					}
					// Typing in the filter row is not treated as a data change, so no first-change
					// event is raised for it.
					if (this.currentRow.RowType != RowType.FilterRow)
						this.OnFirstChange(new RowActionEventArgs(this.currentRow));
				}

				// For a non-editable column held by the editor, the editor text is refreshed from
				// the cell's formatted text.
				if (this.editColumn == column && this.EditMode == EditMode.Inactive &&
					this.editColumn.EditType == EditType.NoEdit)
					this.CurEditor.SetText(this.currentRow.Cells[column].Text);

				this.Invalidate();
				return;
			}
			// Reached when there is no current row or the current row's type does not accept
			// values.
			throw new InvalidOperationException("Cannot set value of a cell that is not current.");
		}

		public void SetValue(string columnKey, object value)
		{
			this.SetValue(this.CurrentTable.Columns[columnKey], value);
		}
		#endregion

		public override void Refresh()
		{
			// Refresh is redirected to a redisplay of the grid contents.
			this.RefreshDisplay();
		}

		public void Refetch()
		{
			// Clears the changed flag and keeps the old filter row before rebinding, because
			// rebinding to the same source and member replaces the rows.
			this.DataChanged = false;
			GridEXRow oldFilterRow = this.filterRow;
			this.setDataBinding(this.dataSource, this.dataMember, true);
			try
			{
				// With automatic filtering, a new filter row is built and each of its cells is
				// given the old row's value for the same column, so the filter criteria survive
				// the refetch. Any failure while restoring is ignored and leaves the rebound data
				// in place.
				if (oldFilterRow != null && this.filterMode == FilterMode.Automatic)
				{
					this.filterRow = this.createFilterRow();
					foreach (GridEXCell cell in this.filterRow.Cells)
					{
						cell.SetDisplayValue(oldFilterRow.Cells[cell.Column].Value);
					}
				}
			}
			catch {}
		}

		[DefaultValue(InheritableBoolean.False),
		Category("Table View"),
		Description("Indicates whether table headers should be displayed.")]
		public InheritableBoolean TableHeaders
		{
			get { return this.tableHeaders; }
			set
			{
				if (!Enum.IsDefined(typeof(InheritableBoolean), value))
					throw new InvalidEnumArgumentException();
				if (this.tableHeaders != value)
				{
					this.tableHeaders = value;
					OnViewChanged();
				}
			}
		}

		internal bool TableHeadersVisible
		{
			get
			{
				// Only an explicit True shows headers; both False and Default count as hidden.
				if (this.tableHeaders == InheritableBoolean.True)
					return true;
				return false;
			}
		}

		[Description("Determines which areas of the control should be drawn by the developer."),
		TypeConverter(typeof(FlagsEnumConverter)),
		DefaultValue(GridEXOwnerDrawnArea.None),
		Editor(typeof(FlagsEnumEditor), typeof(UITypeEditor)),
		Category("Appearance")]
		public GridEXOwnerDrawnArea OwnerDrawnAreas
		{
			get { return this.ownerDrawnAreas; }
			set
			{
				// Rebuilds the view on change, since the owner-drawn areas affect how rows are
				// laid out and painted.
				if (this.ownerDrawnAreas != value)
				{
					this.ownerDrawnAreas = value;
					OnViewChanged();
				}
			}
		}

		/// <summary>
		/// Returns the pixel width needed for an optional image plus text in a cell or header, and
		/// is also used for data cells. Example: a 16-pixel image placed before the text gives 18,
		/// a measured text of 40 gives 58, a null column adds 2 for 60, and the result is 63.
		/// </summary>
		private int getHeaderStringLength(Graphics g, string text, GridEXFormatStyle style, StringFormat format, Image image, GridEXColumn column)
		{
			int width = 0;
			if (image != null)
			{
				// An image counts toward the width when it is placed before the text or has no
				// alignment, or when it is placed after the text and is wider than 8 pixels.
				if ((image.Width > 8 && style.ImageHorizontalAlignment == ImageHorizontalAlignment.AfterText) ||
					style.ImageHorizontalAlignment == ImageHorizontalAlignment.BeforeText ||
					style.ImageHorizontalAlignment == ImageHorizontalAlignment.Empty)
					width += image.Width + 2;
			}
			if (text != null && text.Length > 0)
			{
				// Formatted text is first turned into plain text, so that only the visible
				// characters are measured.
				if (!GridEXExImageHelper.IsPlainText(text))
					text = GridEXExImageHelper.ToPlainText(text);
				int textWidth = (int)g.MeasureString(text, style.GetFont(this.Font), 0, format).Width;
				width += textWidth;
			}
			if (column != null)
				width += column.LeftMargin + column.RightMargin;
			else
				width += 2;
			// Widths under 8 are raised to 8, so an empty cell still measures 11 after the final 3
			// is added.
			if (width < 8)
				width = 8;
			return width + 3;
		}

		internal void setColumnWidth(GridEXColumn column, bool raiseEvent)
		{
			// Measuring needs a Graphics from a live window handle, so a control that is disposed
			// or being disposed is left alone.
			if (this.IsDisposed || this.Disposing)
			{
				return;
			}
			if (column == null)
				return;

			// At most 50 rows are measured, starting 10 rows above the first visible row, so
			// autosizing stays fast on large lists and still reflects what is on screen.
			int rowCountForCW = 50;
			int i = this.visibleRowOffset - 10;
			int count = 0;
			int y = 0;
			int width = 0;
			Graphics g = CreateGraphics();

			GridEXFormatStyle headerStyle = getColumnHeaderStyle(column.Table);
			GridEXFormatStyle style = headerStyle.GetMergedFormatStyle(column.HeaderStyle);

			Image caption = null;
			// A header image index takes precedence over HeaderImage. An index the image list
			// cannot resolve leaves the header measured without an image.
			if (column.HeaderImageIndex != -1)
			{
				try
				{
					caption = this.getImageList().Images[column.HeaderImageIndex];
				}
				catch{}
			}
			else
				caption = column.HeaderImage;

			// Header width is the caption measurement plus 3, plus 12 more when the column is
			// sorted, to make room for the sort glyph. For example, a 63-pixel caption in a sorted
			// column gives 78.
			y = getHeaderStringLength(g, column.Caption, style, column.GetHeaderStringFormat(style), caption, null)+3;
			if (column.SortOrder != SortOrder.None)
				y += 12;
			// The merged styles are reference counted and are released once the header is
			// measured, because they are not used again.
			style.ReleaseReference();
			style = null;
			headerStyle.ReleaseReference();
			headerStyle = null;

			if (this.rootDisplayRG != null)
			{
				// A bound image column with a fixed image size is sized from that size plus
				// margins and 2, and rows are not scanned. For example, width 32 with margins 2
				// and 2 gives 38, used only if wider than the header.
				if (column.ColumnType == ColumnType.BoundImage && !column.BoundImageSize.IsEmpty)
				{
					int size = column.BoundImageSize.Width + column.LeftMargin + column.RightMargin + 2;
					if (y < size)
						y = size;
				}
				else
				{
					InternalRowCollection CMD = this.rootDisplayRG.RowCollection;

					// The window is shifted back so that 50 rows fit before the end, then clamped
					// at 0. With offset 100 and 120 rows, start 90 becomes 70 and rows 70 to 119
					// are measured; with 30 rows, any start becomes 0.
					if (i + rowCountForCW > CMD.RowCount)
						i = CMD.RowCount - rowCountForCW;

					if (i < 0)
						i = 0;

					if (CMD != null)
						for (; i != -1 && i < CMD.RowCount; i++)
						{
							InternalRow cr = CMD.GetRow(i);
							GridEXRow currentRow = null;
							// Only record, group total and total rows of the column's own table
							// are measured and counted toward the 50-row limit. Rows of other
							// tables are passed over without counting.
							if (cr.Table == column.Table)
							{
								if (cr.RowType == InternalRowType.Record ||
									cr.RowType == InternalRowType.GroupTotalRow ||
									cr.RowType == InternalRowType.TotalRow)
								{
									currentRow = this.getCurrentRow(cr);
									this.CalcRowMinHeight(currentRow, false);
									
									GridEXFormatStyle s = null;
									switch (currentRow.RowType)
									{
										case RowType.Record:
											s = this.getCellStyle(currentRow.Table, currentRow.Position);
											width = getRecordWidth(g, currentRow, s, column);
											break;
										case RowType.GroupFooter:
											s = getGroupStyle(currentRow.Table);
											width = getGroupFooterWidth(g, currentRow, s, column);
											break;
										case RowType.TotalRow:
											s = getTotalStyle(currentRow.Table);
											width = getTotalFooterWidth(g, currentRow, s, column);
											break;
										default:
											break;
									}
									// The column gets the widest measurement among the header and
									// the sampled rows.
									if (width > y) y = width;
									count++;
								}
							}
							if (count >= rowCountForCW) break;
						}
				
					// When the column's row-header setting is not Default, a scroll-bar width is
					// added to the measurement.
					if (column.GetRowHeaders() != InheritableBoolean.Default)
						y += SystemInformation.VerticalScrollBarWidth;
					y += 2;
				}
			}
			y += 2;
			g.Dispose();
			// Handlers of the sizing event can cancel, which leaves the column width unchanged, or
			// replace the proposed width.
			if (raiseEvent)
			{
				SizingColumnEventArgs e = new SizingColumnEventArgs(column, y, false);
				this.OnSizingColumn(e);
				if (e.Cancel)
					return;
				y = e.ProposedWidth;
			}

			column.Width = y;
		}

		
		/// <summary>
		/// Measures the width one column needs for a record row, by merging styles from cell to
		/// row, row formatting, link, column and cell formatting, and then measuring the cell's
		/// image and text.
		/// </summary>
		private int getRecordWidth(Graphics g, GridEXRow gridEXRow, GridEXFormatStyle cellStyle, GridEXColumn column)
		{
			if (column.ColumnType == ColumnType.CheckBox)
			{
				// A check box column always needs 18 pixels, whatever the row holds.
				return 18;
			}
			else if (column.ColumnType == ColumnType.BoundImage)
			{
				if (!column.BoundImageSize.IsEmpty)
					return column.BoundImageSize.Width;
				try
				{
					// The cell value is read as an Image. A null value or a value that cannot be
					// cast to Image gives 0, so the row does not widen the column.
					Image bitmap = (Image)gridEXRow.Cells[column.Index].Value;
					if (bitmap != null)
						return bitmap.Width + column.LeftMargin + column.RightMargin + 2;
					
					return 0;
				}
				catch
				{
					return 0;
				}
			}
			else
			{
				GridEXFormatStyle rowStyle = cellStyle.GetMergedFormatStyle(gridEXRow.RowStyle);
				// get the merged format style.
				GridEXFormatStyle rowFormattingStyle = rowStyle.GetMergedFormatStyle(gridEXRow.GetFormattingStyle());
				GridEXFormatStyle columnStyle = null;
				GridEXFormatStyle mergedCellStyle = null;
				GridEXFormatStyle mergedCellFormatStyle = null;
				GridEXFormatStyle cellFormatStyle = null;
				if (column.ColumnType == ColumnType.Link)
					cellFormatStyle = rowFormattingStyle.GetMergedFormatStyle(this.linkFormatStyle);
				else
					cellFormatStyle = rowFormattingStyle;
				columnStyle = cellFormatStyle.GetMergedFormatStyle(column.CellStyle);
				mergedCellStyle = columnStyle.GetMergedFormatStyle(gridEXRow.Cells[column.Index].GetFormattingStyle());
				mergedCellFormatStyle = mergedCellStyle.GetMergedFormatStyle(gridEXRow.Cells[column.Index].FormatStyle);

				Image bmp = null;
				// Only image column types contribute an image, and only text, image-and-text and
				// link columns contribute text. A cell of another type measures as empty, which
				// gives the 8-pixel minimum plus margins and 3.
				if (column.ColumnType == ColumnType.Image || column.ColumnType == ColumnType.ImageAndText)
					bmp = gridEXRow.Cells[column.Index].GetImage(this.getImageList());

				string value = "";
				if (column.ColumnType == ColumnType.Text || column.ColumnType == ColumnType.ImageAndText || column.ColumnType == ColumnType.Link)
					value = gridEXRow.Cells[column.Index].Text;

				int width = getHeaderStringLength(g, value, mergedCellFormatStyle, column.GetStringFormat(mergedCellFormatStyle), bmp, column);

				// Each merge that returned a new style object is released, from the innermost
				// outward. A step that handed back its input object is not released, because that
				// object is still held by the outer step.
				if (mergedCellFormatStyle != mergedCellStyle)
					mergedCellFormatStyle.ReleaseReference();
				if (mergedCellStyle != columnStyle)
					mergedCellStyle.ReleaseReference();
				if (columnStyle != cellFormatStyle)
					columnStyle.ReleaseReference();
				if (cellFormatStyle != rowFormattingStyle)
					cellFormatStyle.ReleaseReference();
				if (rowFormattingStyle != rowStyle)
					rowFormattingStyle.ReleaseReference();
				if (rowStyle != cellStyle)
					rowStyle.ReleaseReference();
				return width;
			}
		}

		/// <summary>
		/// Merges the group column's group-row style, the row style and the cell style, then
		/// measures the footer cell's image and text. All three merged styles are released after
		/// measuring.
		/// </summary>
		private int getGroupFooterWidth(Graphics g, GridEXRow gridEXRow, GridEXFormatStyle cellStyle, GridEXColumn column)
		{
			GridEXFormatStyle groupStyle = cellStyle.GetMergedFormatStyle(gridEXRow.Group.Column.GroupRowStyle);
			GridEXFormatStyle rowStyle = groupStyle.GetMergedFormatStyle(gridEXRow.RowStyle);
			GridEXFormatStyle mergedCellStyle = rowStyle.GetMergedFormatStyle(gridEXRow.Cells[column.Index].FormatStyle);

			Image bmp = gridEXRow.Cells[column.Index].GetImage(this.getImageList());
			string value = "";
			value = gridEXRow.Cells[column.Index].Text;

			int width = getHeaderStringLength(g, value, mergedCellStyle, column.GetStringFormat(mergedCellStyle), bmp, column);

			mergedCellStyle.ReleaseReference();
			rowStyle.ReleaseReference();
			groupStyle.ReleaseReference();

			return width;
		}
		/// <summary>
		/// Same measurement as for group footers, without the group-row style layer.
		/// </summary>
		private int getTotalFooterWidth(Graphics g, GridEXRow gridEXRow, GridEXFormatStyle cellStyle, GridEXColumn column)
		{
			GridEXFormatStyle rowStyle = cellStyle.GetMergedFormatStyle(gridEXRow.RowStyle);
			GridEXFormatStyle mergedCellStyle = rowStyle.GetMergedFormatStyle(gridEXRow.Cells[column.Index].FormatStyle);

			Image bmp = gridEXRow.Cells[column.Index].GetImage(this.getImageList());
			string value = "";
			value = gridEXRow.Cells[column.Index].Text;

			int width = getHeaderStringLength(g, value, mergedCellStyle, column.GetStringFormat(mergedCellStyle), bmp, column);

			mergedCellStyle.ReleaseReference();
			rowStyle.ReleaseReference();

			return width;
		}
		protected override void OnDoubleClick(EventArgs e)
		{			
			Point mousePosition = PointToClient(Control.MousePosition);
			// A double click clears the single-click flag, so that the click handled here is not
			// also treated as a single click.
			fireSingleClick = false;

			if (this.mouseButton == MouseButtons.Left)
			{
				Point p = PointToClient(Control.MousePosition);
				ColumnResizeInfo resizeInfo = this.getColumnResizeInfo(p.X, p.Y);
				// A left double click on a column's resize edge autosizes that column, raising the
				// sizing event, and ends handling, so no row double-click event is raised.
				if (resizeInfo != null && resizeInfo.Column != null)
				{
					this.setColumnWidth(resizeInfo.Column, true);
					return;
				}
				if (this.currentRow != null)
				{
					GridArea area = HitTest();
					// A double click on a group row toggles its expansion, and a double click on a
					// card caption toggles the card when cards are collapsible.
					if (area == GridArea.GroupRow)
						this.toggleGroupExpansion(this.currentRow.InternalRow);
					else if (area == GridArea.CardCaption && this.collapsibleCards)
						this.toggleCardExpansion(this.currentRow.InternalRow);
				}
			}

			GridEXRow result = null;
			GridArea clickedArea = HitTest(mousePosition.X, mousePosition.Y);
			switch(clickedArea)
			{
				case GridArea.RowHeader:
				case GridArea.CardCaption:
				case GridArea.CardColumnHeader:
				case GridArea.Cell:
				case GridArea.GroupRow:
				case GridArea.GroupTotalRow:
				case GridArea.TotalRow:
				case GridArea.NewRowCell:
				case GridArea.FilterRow:
				case GridArea.GroupIndent:
				case GridArea.PreviewRow:
				case GridArea.CellButton:
					// For the listed areas, the row under the pointer gets a row double-click
					// event. A point with no row (emptyCurrentRow) raises none, and other areas
					// never raise one.
					int rp = RowPositionFromPoint(mousePosition.X, mousePosition.Y);
					if (rp != emptyCurrentRow)
						result = GetRow(rp);
					break;
				
				default :
					break;
			}
			
			if (result != null)
				this.OnRowDoubleClick(new RowActionEventArgs(result));
			base.OnDoubleClick (e);
		}
		#region AutoSizeColumns.
		public void AutoSizeColumns()
		{
			this.AutoSizeColumns(this.rootTable);
		}
		public void AutoSizeColumns(GridEXTable table)
		{
			if (table != null)
			{
				foreach (GridEXColumn g in table.Columns)
				{
					// Columns that do not allow sizing keep their width; a null table does
					// nothing.
					if (g.AllowSize)
						g.AutoSize();
				}
			}
		}
		#endregion

		#region Searching.
		public bool Find(GridEXColumn column, Janus.Windows.GridEX.ConditionOperator conditionOperator, object value, int start, int direction)
		{
			// Passes null as the second value for operators that need only one value.
			return this.Find(column, conditionOperator, value, null, start, direction);

		}

		public bool Find(GridEXColumn column, Janus.Windows.GridEX.ConditionOperator conditionOperator, object value1, object value2, int start, int direction)
		{
			if (column == null || column.GridEX != this)
			{
				throw new ArgumentException("Column is required and must belong to the current control.", "column");
			}
			GridEXFilterCondition filter = new GridEXFilterCondition(column, conditionOperator, value1, value2);
			return Find(filter, start, direction);
		}

		public bool Find(GridEXFilterCondition condition, int start, int direction)
		{
			// Direction 1 searches forward and -1 searches backward; any other value throws.
			if (direction != -1 && direction != 1)
			{
				throw new ArgumentOutOfRangeException("direction", direction, "Direction can be only -1 or 1.");
			}
			// Start must be -1, which begins the search with no current position, or from 0
			// through RowCount; other values throw.
			if (start > this.RowCount || start < 0)
			{
				if (start != -1)
					throw new ArgumentException("Start cannot be greater than RowCount or negative. It can have only the valid rows or -1.", "start");
			}
			if (condition.Column == null || condition.Column.GridEX != this)
			{
				throw new ArgumentException("FilterCondition.Column is required and must belong to the current control.", "filter.Column");
			}
			// With no bound list or an empty list, nothing is searched and false is returned.
			if (this.bindingList == null || this.bindingList.Count == 0)
				return false;
			
			InternalRow result = this.rootDisplayRG.RowCollection.Find(condition, start, direction);
			if (result != null)
			{
				// A match that is not expanded is expanded while saveExpansionState is off, so the
				// toggle is not stored as a user choice. The state is then turned back on and the
				// collection is told to rebuild for the changed expansion.
				if (!result.Expanded)
				{
					this.rootDisplayRG.RowCollection.saveExpansionState = false;
					result.ToggleExpansion();

					this.rootDisplayRG.RowCollection.saveExpansionState = true;

					this.rootDisplayRG.RowCollection.OnGroupExpansionChanged();
				}
				// Making the match the current row scrolls to it; the method then reports success.
				this.Row = result.Position;
				return true;
			}
			return false;
		}

		public int FindAll(GridEXColumn column, Janus.Windows.GridEX.ConditionOperator conditionOperator, object value)
		{
			return this.FindAll(column, conditionOperator, value, null);

		}

		public int FindAll(GridEXColumn column, Janus.Windows.GridEX.ConditionOperator conditionOperator, object value1, object value2)
		{
			if (column == null || column.GridEX != this)
			{
				throw new ArgumentException("Column is required and must belong to the current control.", "column");
			}
			GridEXFilterCondition filter = new GridEXFilterCondition(column, conditionOperator, value1, value2);
			return FindAll(filter);
		}

		public int FindAll(GridEXFilterCondition condition)
		{
			if (condition.Column == null || condition.Column.GridEX != this)
			{
				throw new ArgumentException("FilterCondition.Column is required and must belong to the current control.", "filter.Column");
			}
			ArrayList result = new ArrayList();
			// Searches forward from -1, then from each match's position, so every match in display
			// order is collected once, expanding each collapsed one.
			InternalRow r = this.rootDisplayRG.RowCollection.Find(condition, -1, 1);
			while (r != null)
			{
				if (!r.Expanded)
				{
					this.rootDisplayRG.RowCollection.saveExpansionState = false;
					r.ToggleExpansion();
					this.rootDisplayRG.RowCollection.saveExpansionState = true;
					this.rootDisplayRG.RowCollection.OnGroupExpansionChanged();
				}
				result.Add(r);
				r = this.rootDisplayRG.RowCollection.Find(condition, r.Position, 1);
			}
			if (result.Count == 0)
				return 0;
			// The first match becomes the current row. In multiple-selection modes the remaining
			// matches are added to the selection; for example, matches at 3, 7 and 9 set row 3 and
			// select rows 7 and 9.
			this.Row = ((InternalRow)result[0]).Position;
			if (this.selectionMode != SelectionMode.SingleSelection)
			{
				for (int i = 1; i < result.Count; i++)
				{
					InternalRow t = (InternalRow)result[i];
					this.SelectRow(t.Position);
				}
			}

			// The result is the selection count, not the number of matches, so with single
			// selection it reflects only the current row's selection.
			return this.SelectedItems.Count;
		}
		#endregion

		#region GetClipString.

		public string GetClipString()
		{
			// Defaults copy parent rows and headers, with tab between columns and carriage return
			// between rows.
			return GetClipString(true, true, '\t', '\r');
		}

		public string GetClipString(bool includeParentRows, bool includeHeaders, char columnDelimeter, char rowDelimeter)
		{
			if (this.rootDisplayRG == null)
				return "";
			ArrayList rows = new ArrayList();
			InternalRowCollection RC = this.rootDisplayRG.RowCollection;
			// Nothing is copied when toBeSelected is empty; sorting it keeps the selected
			// positions in ascending order.
			if (this.toBeSelected.Count == 0)
				return "";
			this.toBeSelected.Sort();
			foreach (GridEXSelectedItem position in SelectedItems)
			{
				InternalRow row = RC.GetRow(position.Position);
				// Filter and new-record rows are never copied.
				if (row.RowType != InternalRowType.FilterRow &&
					row.RowType != InternalRowType.NewRecord)
				{
					if (includeParentRows)
					{
						// Walks up to the root and adds each ancestor that is not selected and not
						// already listed ahead of the row, nearest parent first, so copied rows
						// keep their context without duplicates.
						for (InternalRow parent = row.Parent; parent.RowType != InternalRowType.Root; parent = parent.Parent)
							if (!parent.Selected && !rows.Contains(parent))
								rows.Add(parent);
					}

					rows.Add(row);
				}
			}
			StringBuilder result = new StringBuilder();
			GridEXTable currentTable = null;
			bool firstPassed = true;
			foreach (InternalRow row in rows)
			{
				// The row delimiter goes between rows, so the text has no delimiter before the
				// first row or after the last.
				if (firstPassed)
					firstPassed = false;
				else
					result.Append(rowDelimeter);
				// A header line is written whenever the table changes from one copied row to the
				// next, so the rows of each table follow their own captions. The extra delimiter
				// is added only when GetCaptionString reports that it wrote one.
				if (includeHeaders && row.Table != currentTable)
				{
					currentTable = row.Table;
					if (row.Table.GetCaptionString(result, columnDelimeter, rowDelimeter)) result.Append(rowDelimeter);
				}
				GridEXRow gridRow = this.getCurrentRow(row);
				// The row is materialized and its minimum height computed before its text is
				// appended.
				this.CalcRowMinHeight(gridRow, false);
				gridRow.GetRowString(result, columnDelimeter, rowDelimeter);
			}
			return result.ToString();
		}
		#endregion

		private void updateLayout()
		{
			// Table layout is updated before the scroll bars and the view, since both depend on
			// the new layout.
			updateTableLayout();
			updateScrollBars();
			updateView();
		}

		internal void updateTableLayout()
		{
			// Layout updates are skipped during initialization and when no root table exists.
			if (!this.initializing && this.rootTable != null)
				this.rootTable.UpdateLayout();
		}
	}

}
