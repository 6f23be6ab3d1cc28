/*
 * Describes one item of a grid layout, such as a cell, header, separator or in-cell button, and
 * holds its type, rectangle, margins and border settings. From the item's type it also works out
 * its caption, value, image, string format and which borders to draw. The constructor sets default
 * border flags by type. AddButtonData then splits child button items off the right edge of a cell
 * or filter cell. GetContentRectangle uses those buttons, the margins and the ShowRightBorder and
 * ShowBottomBorder results to find where content goes. Most lookups read the row, table and grid
 * through Owner, so an item needs an owner to answer them.
 */
using System;
using System.Drawing;
using Janus.Windows.GridEX.EditControls;
using System.Windows.Forms;
using Janus.Windows.Common.Layout;
using Janus.Windows.GridEX;

namespace Janus.Windows.GridEX.Internal
{
	internal class JNSCK
	{
		internal object Value;
		private ButtonStyle buttonStyle;
		/// <summary>
		/// Child button items built by AddButtonData, filled from the last index down, so the last
		/// element is the rightmost button.
		/// </summary>
		internal JNSCK[] Items;
		/// <summary>
		/// Set only on buttons of ButtonStyle.ButtonCell; caption and image lookups then go to this
		/// parent cell.
		/// </summary>
		internal JNSCK ParentItem;
		private Size imageSize;
		internal bool Checked;
		internal bool Partial;
		internal GridEXGroup Group;
		internal JNSCG Owner;
		internal GridEXColumn Column;
		/// <summary>
		/// Layout rectangle of the item; GetVisibleRectangle maps it through Owner when it is not
		/// empty.
		/// </summary>
		internal Rectangle Rectangle;
		internal int LeftMargin;
		internal int TopMargin;
		/// <summary>
		/// The constructor sets this to -1 for Connector items, and ShowRightBorder reads -1 as
		/// "draw no right border".
		/// </summary>
		internal int RightMargin;
		internal int BottomMargin;
		internal bool AlwaysShowAsSelected;
		internal LayoutItemType Type;
		private JNSBF filterCondition;
		internal GridEXColumnSet ColumnSet;
		internal bool Marked;

		internal JNSCK(LayoutItemType type, JNSCG owner, GridEXColumn column) : this(type, owner, column, Rectangle.Empty)
		{
		}

		private bool imageSizeSet = false;
		internal int ButtonVerticalAlignmentOffset = 0;
		internal bool ButtonActsAsFilter = true;
		/// <summary>
		/// Gates the bottom and right borders of group total cells, expand boxes, group indents and
		/// space rows in ShowBottomBorder and ShowRightBorder.
		/// </summary>
		internal BorderFlags BackgroundBorderFlags = BorderFlags.None;
		internal BorderFlags BorderFlags = BorderFlags.None;
		internal bool ShowText = true;
		internal Image IndicatorImage = null;
		internal bool ShowBorder = true;
		internal bool ShowBackground = true;

		/// <summary>
		/// Sets the default BorderFlags for the given type; types not listed keep BorderFlags.None.
		/// </summary>
		internal JNSCK(LayoutItemType type, JNSCG owner, GridEXColumn column, Rectangle rect)
		{
			this.Column = column;
			this.Owner = owner;
			this.Rectangle = rect;
			Type = type;
			switch (type)
			{
				case LayoutItemType.RowHeader:
					BorderFlags = BorderFlags.Right | BorderFlags.Bottom;
					break;
				case LayoutItemType.ColumnHeader:
				case LayoutItemType.ColumnSetHeader:
				case LayoutItemType.EmptyHeader:
					BorderFlags = BorderFlags.Bottom | BorderFlags.ConnectorRight;
					break;
				case LayoutItemType.Connector:
					RightMargin = -1;
					break;
				case LayoutItemType.NewRowSeparator:
				case LayoutItemType.TotalRowSeparator:
					BorderFlags = BorderFlags.Right | BorderFlags.Bottom | BorderFlags.ConnectorTop;
					break;
				case LayoutItemType.TableHeader:
					BorderFlags = BorderFlags.Right | BorderFlags.Bottom;
					break;
			}
		}

		internal ButtonStyle ButtonStyle
		{
			get
			{
				// Column buttons follow the column's current style, so the stored field only
				// counts for other item types.
				if (Column != null && Type == LayoutItemType.CellColumnButton)
				{
					return Column.ButtonStyle;
				}
				return this.buttonStyle;
			}
			set
			{
				this.buttonStyle = value;
			}
		}

		/// <summary>
		/// Returns the first child of type CellDropDownButton, or null when there are no children
		/// or none of that type.
		/// </summary>
		internal JNSCK GetDropDownButton()
		{
			if (Items != null)
			{
				foreach (JNSCK j in Items)
				{
					if (j.Type == LayoutItemType.CellDropDownButton)
					{
						return j;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Builds the child buttons of a cell, card cell or filter-row cell from right to left:
		/// first the column or clear button, then a drop-down arrow, then an up/down spinner. Each
		/// call to GetButtonRectangle takes its width off the right of the remaining rectangle. Any
		/// other item type gets no buttons and Items stays as it was.
		/// </summary>
		internal void AddButtonData(JNSBH grid, bool flat, Graphics gx, Font gridFont)
		{
			ButtonStyle def = ButtonStyle.Ellipsis;
			Image ButtonImage = null;
			string ButtonText = "";
			bool flag = false;
			bool firstType = false;
			bool secondType = false;
			if (Type == LayoutItemType.Cell || Type == LayoutItemType.CardCell)
			{
				flag = Column.ButtonStyle != ButtonStyle.NoButton;
				ButtonImage = Column.ButtonImage;
				ButtonText = Column.ButtonText;
				def = Column.ButtonStyle;
				switch (Column.EditType)
				{
					case EditType.CalendarDropDown:
					case EditType.CalendarCombo:
					case EditType.Combo:
					case EditType.DropDownList:
					case EditType.MultiColumnCombo:
					case EditType.MultiColumnDropDown:
						firstType = true;
						break;
					case EditType.IntegerUpDown:
					case EditType.IntegerUpDownCombo:
					case EditType.ValueListUpDown:
					case EditType.ValueListUpDownCombo:
						secondType = true;
						break;
				}

				// A ButtonCell button fills the whole cell, so it takes the place of any drop-down
				// or spinner.
				if (Column.ButtonStyle == ButtonStyle.ButtonCell)//In this case the button behaves like a regular button.
				{
					firstType = false;
					secondType = false;
				}
			}
			else if (Type == LayoutItemType.FilterRowCell)
			{
				// Works out the editor of the filter cell; FilterEditType values not listed here
				// leave NoEdit, so no drop-down or spinner is added.
				FilterEditType filterEditType = Column.FilterEditType;
				EditType editType = EditType.NoEdit;
				switch (filterEditType)
				{
					case FilterEditType.SameAsEditType:
						editType = Column.EditType;
						break;
					case FilterEditType.TextBox:
						editType = EditType.TextBox;
						break;
					case FilterEditType.Combo:
						editType = EditType.Combo;
						break;
					case FilterEditType.DropDownList:
						editType = EditType.DropDownList;
						break;
				}

				// Filter cells always get a clear button, except on selector columns, which get no
				// buttons at all.
				flag = true;
				if (Column.ActAsSelector)
				{
					flag = false;
					editType = EditType.NoEdit;
				}
				def = ButtonStyle.Image;
				ButtonImage = JNSBA.LoadBitmap("buttons.png", System.Drawing.Color.Magenta);

				switch (editType)
				{
					case EditType.CalendarDropDown:
					case EditType.CalendarCombo:
					case EditType.Combo:
					case EditType.DropDownList:
					case EditType.MultiColumnCombo:
					case EditType.MultiColumnDropDown:
						firstType = true;
						break;
					case EditType.IntegerUpDown:
					case EditType.IntegerUpDownCombo:
					case EditType.ValueListUpDown:
					case EditType.ValueListUpDownCombo:
						secondType = true;
						break;
				}
			}

			// A spinner needs three items (background, up half, down half). Example: an Ellipsis
			// button on an IntegerUpDown column gives 1 + 3 = 4 items.
			int count = 0;
			if (flag)
				count++;
			if (firstType)
				count++;
			if (secondType)
				count += 3;
			if (count == 0)
				return;
			// This replaces any earlier children; when no button is wanted the method has already
			// returned and Items is left unchanged.
			Items = new JNSCK[count];
			// From here count is the next free index, used from the end of the array down, so
			// Items[count - 1] holds the rightmost button.
			count--;
			Rectangle rect = Rectangle;
			// Keeps the buttons inside the cell's right grid line.
			if (ShowRightBorder)
				rect.Width -= 1;
			JNSCK w;
			if (flag)
			{
				// The column button is placed first, so it sits at the far right of the cell.
				w = GetButtonRectangle(ref rect, grid, def, ButtonImage, ButtonText, gridFont, gx);
				if (Type == LayoutItemType.FilterRowCell)
					w.Type = LayoutItemType.FilterClearButton;
				else
					w.Type = LayoutItemType.CellColumnButton;
				Items[count] = w;
				count--;
			}
			if (firstType)
			{
				// Placed to the left of any column button.
				w = GetButtonRectangle(ref rect, grid, ButtonStyle.DownArrow, null, "", gridFont, gx);
				w.Type = LayoutItemType.CellDropDownButton;
				Items[count] = w;
				count--;
			}
			if (secondType)
			{
				//Up/Down button...
				JNSCK background = GetButtonRectangle(ref rect, grid, ButtonStyle.Ellipsis, null, "", gridFont, gx);
				// The background covers the whole spinner; the up and down halves below sit inside
				// its rectangle.
				background.Type = LayoutItemType.CellUpDownBackground;
				Items[count] = background;
				count--;

				//Up button
				Rectangle rr = background.Rectangle;
				// The up button takes the top half, rounded down; the down button takes the rest.
				// Example: a height of 17 gives up 8 and down 9.
				rr.Height /= 2;
				w = new JNSCK(LayoutItemType.CellUpButton, Owner, Column, rr);
				Items[count] = w;
				count--;

				//Down button
				rr = Rectangle.FromLTRB(background.Rectangle.X, rr.Bottom, background.Rectangle.Right, background.Rectangle.Bottom);
				w = new JNSCK(LayoutItemType.CellDownButton, Owner, Column, rr);
				Items[count] = w;
				count--;
			}
		}

		/// <summary>
		/// Works out the button width from the style, clamps it to the remaining width and places
		/// the button 1 pixel in from the right, top and bottom of rect. It then shrinks rect by
		/// that width so the next button lands to its left. Example: rect (0,0,100,20) in
		/// Office2003 style gives w = 13 and button (86,1,13,18), or height 17 with a bottom
		/// border, and rect keeps width 87.
		/// </summary>
		private JNSCK GetButtonRectangle(ref Rectangle rect, JNSBH grid, ButtonStyle def, Image ButtonImage, string ButtonText, Font gridFont, Graphics gx)
		{
			int w = SystemInformation.VerticalScrollBarWidth;

			if (def == ButtonStyle.ButtonCell)
			{
				// A ButtonCell button spans the cell less 2 pixels.
				w = rect.Width - 2;
			}
			else if (def == ButtonStyle.Image && ButtonImage != null)
			{
				w = ButtonImage.Width + 4;
			}
			else if (def == ButtonStyle.TextButton && ButtonText.Length > 0 && gx != null && gridFont != null)
			{
				StringFormat sf = new StringFormat();
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;
				sf.FormatFlags |= StringFormatFlags.NoWrap;
				// TextButton width is the measured text on one line plus 6 pixels of padding.
				w = (int)gx.MeasureString(ButtonText, gridFont, 0, sf).Width;
				sf.Dispose();
				w += 6;
			}
			else if (grid.VisualStyle == VisualStyle.Office2003)
			{
				w = 13;
			}
			int ww = rect.Width;
			if (w > ww)
				w = ww;
			Rectangle r = new Rectangle(rect.Right - w - 1, rect.Y + 1, w, rect.Height - 2);
			if (ShowBottomBorder)
				r.Height -= 1;
			rect.Width -= w;
			JNSCK button = new JNSCK(LayoutItemType.CellColumnButton, Owner, Column, r);
			button.ButtonActsAsFilter = ButtonActsAsFilter;
			// Only full-cell buttons link back to the cell, so they show the cell's caption and
			// image.
			if (def == ButtonStyle.ButtonCell)
				button.ParentItem = this;
			return button;
		}

		/// <summary>
		/// True once ImageSize has been assigned, even if the assigned value is empty.
		/// </summary>
		internal bool Transparent
		{
			get
			{
				return imageSizeSet;
			}
		}

		internal Size ImageSize
		{
			get
			{
				return imageSize;
			}
			set
			{
				imageSize = value;
				imageSizeSet = true;
			}
		}

		/// <summary>
		/// Each read creates a new EmptyItem that has no owner and no column.
		/// </summary>
		internal static JNSCK ImageItem
		{
			get
			{
				return new JNSCK(LayoutItemType.EmptyItem, null, null);
			}
		}

		internal bool SpansTitle
		{
			get
			{
				switch (Type)
				{
					case LayoutItemType.ColumnHeader:
					case LayoutItemType.GroupByBoxHeader:
					case LayoutItemType.ColumnSetHeader:
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Reads the checked or null state by comparing LogicValue with the column's true value
		/// first and its null value second. Unless DrawButton is set, it draws a 13x13 box 1 pixel
		/// from the left and centred vertically in r. The Checked and Partial fields are passed on
		/// unchanged.
		/// </summary>
		internal bool DrawCheckBox(Graphics gx, Rectangle r, bool DrawButton)
		{
			bool CheckBoxChecked = false;
			bool CheckBoxNull = false;
			if (GridHelper.IsValueEquals(Column.CheckBoxTrueValue, LogicValue))
			{
				CheckBoxChecked = true;
			}
			else if (GridHelper.IsValueEquals(Column.CheckBoxNullValue, LogicValue))
			{
				CheckBoxNull = true;
			}

			if (!DrawButton)
			{
				int w = 13;
				int h = 13;
				r = new Rectangle(r.Left + 1, r.Top + (r.Height - h) / 2, w, h);
			}

			return GraphicsHelper.DrawCheckBoxRectangle(gx, r, Checked, Partial, CheckBoxNull, CheckBoxChecked);
		}

		/// <summary>
		/// Every button type counts regardless of the grid's style; headers and expand boxes count
		/// only under Office2003 or Office 2007 styles, and card selectors only under Office 2007.
		/// </summary>
		internal bool IsOffice2003Button(JNSAZ data)
		{
			if (IsButton)
				return true;
			switch (Type)
			{
				case LayoutItemType.Cell:
				case LayoutItemType.CardCell:
					if (!data.Grid.IsOffice2007 && data.Grid.VisualStyle != VisualStyle.Office2003)
						return false;
					// Only check box and link columns draw their cells as buttons.
					if (Column != null && (Column.ColumnType == ColumnType.CheckBox || Column.ColumnType == ColumnType.Link))
						return true;
					break;
				case LayoutItemType.GroupByBoxHeader:
				case LayoutItemType.ColumnHeader:
				case LayoutItemType.ColumnSetHeader:
				case LayoutItemType.GroupExpandBox:
					return data.Grid.IsOffice2007 || data.Grid.VisualStyle == VisualStyle.Office2003;
				case LayoutItemType.CardSelector:
					return data.Grid.IsOffice2007;
				case LayoutItemType.CardExpandBox:
					return true;
			}
			return false;
		}

		public JNSBF FilterCondition
		{
			get
			{
				return filterCondition;
			}
			set
			{
				if (filterCondition != value)
					filterCondition = value;
			}
		}

		/// <summary>
		/// The four margins are used by GetContentRectangle as padding inside the item.
		/// </summary>
		internal void SetMargins(int left, int top, int right, int bottom)
		{
			LeftMargin = left;
			TopMargin = top;
			RightMargin = right;
			BottomMargin = bottom;
		}

		internal void SetMargins(GridEXColumn column)
		{
			LeftMargin = column.LeftMargin;
			TopMargin = column.TopMargin;
			RightMargin = column.RightMargin;
			BottomMargin = column.BottomMargin;
		}

		internal bool IsEditButton
		{
			get
			{
				switch (Type)
				{
					case LayoutItemType.CellDropDownButton:
					case LayoutItemType.CellUpButton:
					case LayoutItemType.CellDownButton:
						return true;
				}
				return false;
			}
		}

		internal bool IsButton
		{
			get
			{
				switch (Type)
				{
					case LayoutItemType.CellColumnButton:
					case LayoutItemType.CellDropDownButton:
					case LayoutItemType.CellUpButton:
					case LayoutItemType.CellDownButton:
					case LayoutItemType.CellUpDownBackground:
					case LayoutItemType.FilterClearButton:
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Cell-like and header items take their format from the column or column set; when that is
		/// null, the method ends by returning a copy of Appearance. Formats built here are new
		/// objects for the caller.
		/// </summary>
		internal StringFormat GetStringFormat(GridEXFormatStyle Appearance)
		{
			switch (Type)
			{
				case LayoutItemType.Cell:
				case LayoutItemType.TotalRowCell:
				case LayoutItemType.GroupTotalCell:
				case LayoutItemType.CardCell:
				case LayoutItemType.FilterRowCell:
					if (Column != null)
						return Column.GetStringFormat(Appearance);
					break;
				case LayoutItemType.GroupByBoxHeader:
				case LayoutItemType.ColumnHeader:
					if (Column != null)
						return Column.GetHeaderStringFormat(Appearance);
					break;
				case LayoutItemType.CardHeader:
					StringFormat sf = Column.GetStringFormat(Appearance, Column.HeaderAlignment);
					// Wrapped text and bound images in card headers are placed at the top unless
					// the appearance sets a line alignment.
					if (Column.WordWrap || Column.ColumnType == ColumnType.BoundImage)
					{
						if (Appearance.LineAlignment == TextAlignment.Empty)
							sf.LineAlignment = StringAlignment.Near;
					}
					return sf;
				case LayoutItemType.ColumnSetHeader:
					if (ColumnSet != null)
						return ColumnSet.GetStringFormat(Appearance);
					break;
				case LayoutItemType.GroupByBoxTableHeader:
					sf = JNSBA.CopyStringFormat(Appearance);
					// XOR here only runs when NoWrap is set, so it always clears the flag.
					if (((sf.FormatFlags & StringFormatFlags.NoWrap) == StringFormatFlags.NoWrap))
						sf.FormatFlags ^= StringFormatFlags.NoWrap;
					sf.Alignment = StringAlignment.Near;
					sf.LineAlignment = StringAlignment.Center;
					return sf;
				case LayoutItemType.PreviewRow:
					sf = JNSBA.CopyStringFormat(Appearance);
					// Preview text wraps over several lines, starts at the top and shows only
					// whole lines.
					sf.FormatFlags |= StringFormatFlags.LineLimit;
					sf.LineAlignment = StringAlignment.Near;
					if ((sf.FormatFlags & StringFormatFlags.NoWrap) == StringFormatFlags.NoWrap)
						sf.FormatFlags ^= StringFormatFlags.NoWrap;
					return sf;
				case LayoutItemType.TableHeader:
					sf = JNSBA.CopyStringFormat(Appearance);
					return sf;
			}

			return JNSBA.CopyStringFormat(Appearance);
		}

		internal Rectangle GetVisibleRectangle()
		{
			if (!Rectangle.IsEmpty && Owner != null)
			{
				return Owner.GetItemRect(Rectangle);
			}

			return Rectangle;
		}

		internal Rectangle InflateRectangle(Rectangle rect, bool rightToLeft)
		{
			return GetContentRectangle(rect, rightToLeft);
		}

		/// <summary>
		/// Takes off the one-pixel grid lines on the right and bottom; in right-to-left layout the
		/// right line is drawn on the left, so the pixel comes off that side.
		/// </summary>
		internal Rectangle GetInternalRectangle(Rectangle rect, bool rightToLeft)
		{
			if (this.ShowRightBorder)
			{
				if (rightToLeft)
				{
					rect.X += 1;
				}
				rect.Width -= 1;
			}

			if (this.ShowBottomBorder)
			{
				rect.Height -= 1;
			}

			return rect;
		}

		/// <summary>
		/// Group header rows only lose 1 pixel on each side. Cells also lose their grid lines and a
		/// 1-pixel inset, which is why each non-zero margin is cut by one, and their right margin
		/// grows by the width of their buttons. In right-to-left layout the right margin is put on
		/// the left. Example: cell (0,0,100,20) with both borders, margins of 2 and a 17-wide
		/// drop-down gives (2,2,78,15). The width and height never go below zero.
		/// </summary>
		internal Rectangle GetContentRectangle(Rectangle rect, bool rightToLeft)
		{
			Rectangle r;
			if (Type == LayoutItemType.GroupHeaderRow)
			{
				r = Rectangle.Inflate(rect, -1, -1);
			}
			else
			{
				int leftMargin = LeftMargin;
				int topMargin = TopMargin;
				int rightMargin = RightMargin;
				int bottomMargin = BottomMargin;
				if (Type == LayoutItemType.Cell || Type == LayoutItemType.CardCell || Type == LayoutItemType.FilterRowCell)
				{
					if (ShowRightBorder)
					{
						if (rightToLeft)
						{
							rect.X += 1;
						}
						rect.Width -= 1;
					}
					if (ShowBottomBorder)
					{
						rect.Height -= 1;
					}

					rect.Inflate(-1, -1);
					if (leftMargin != 0)
						leftMargin--;
					if (topMargin != 0)
						topMargin--;
					if (rightMargin != 0)
						rightMargin--;
					if (bottomMargin != 0)
						bottomMargin--;

					if (Items != null)
					{
						int bw = 0;
						foreach (JNSCK btn in Items)
						{
							// Up and down halves lie inside the spinner background, so counting
							// them would count that space twice.
							if (!btn.ShowText || btn.Type == LayoutItemType.CellUpButton || btn.Type == LayoutItemType.CellDownButton)
								continue;
							bw += btn.Rectangle.Width;
						}
						rightMargin += bw;
					}
				}
				if (rightToLeft)
				{
					r = new Rectangle(rect.X + rightMargin, rect.Y + topMargin, rect.Width - (leftMargin + rightMargin), rect.Height - (topMargin + bottomMargin));
				}
				else
				{
					r = new Rectangle(rect.X + leftMargin, rect.Y + topMargin, rect.Width - (leftMargin + rightMargin), rect.Height - (topMargin + bottomMargin));
				}
			}

			if (r.Width < 0)
				r.Width = 0;
			if (r.Height < 0)
				r.Height = 0;
			return r;
		}

		/// <summary>
		/// For cells, the value of the row cell found by the column's CellIndex. For a selector
		/// column header, it is a bool that is true when the table's root filter condition is
		/// empty, or the grid's data-source filter when there is no table. Other types give null.
		/// </summary>
		internal object LogicValue
		{
			get
			{
				switch (Type)
				{
					case LayoutItemType.Cell:
					case LayoutItemType.TotalRowCell:
					case LayoutItemType.GroupTotalCell:
					case LayoutItemType.CardCell:
					case LayoutItemType.FilterRowCell:
					case LayoutItemType.CardSelector:
						if (Owner.GridEXRow != null && Column != null)
						{
							return Owner.GridEXRow.Cells[Column.CellIndex].Value;
						}

						return null;
					case LayoutItemType.PreviewRow:
						if (Owner.GridEXRow != null)
						{
							return Owner.GridEXRow.PreviewRowText;
						}
						return null;
					case LayoutItemType.ColumnHeader:
						if (Column != null && Column.ActAsSelector && Column.UseHeaderSelector)
						{
							if (Owner != null && Owner.Table != null && Owner.Table.GridEX != null)
							{
								GridEX g = Owner.Table.GridEX;
								if (Table == null)
									return g.GetDataSourceFilter().Conditions.GetCondition(null).IsEmpty;
								else
									return Table.RootCondition.IsEmpty;
							}
							else
								return false;
						}
						return null;
				}

				return null;
			}
		}

		/// <summary>
		/// Follows ParentItem first. Headers use the column, column set or table image index; row
		/// items use the cell's index, and a record row with no DataRow gives -1.
		/// </summary>
		public int GetImageIndex()
		{
			if (ParentItem != null)
				return ParentItem.GetImageIndex();

			if (Type == LayoutItemType.ColumnHeader || Type == LayoutItemType.CardHeader || Type == LayoutItemType.GroupByBoxHeader)
				return Column.HeaderImageIndex;
			else if (Type == LayoutItemType.ColumnSetHeader)
				return ColumnSet.HeaderImageIndex;
			else if (Type == LayoutItemType.TableHeader || Type == LayoutItemType.GroupByBoxTableHeader)
				return this.Table.ImageIndex;
			else if (Owner.GridEXRow != null)
			{
				if (Owner.GridEXRow.RowType == RowType.Record && Owner.GridEXRow.DataRow == null)
				{
					return -1;
				}
				if (Column != null)
				{
					return Owner.GridEXRow.Cells[Column.CellIndex].ImageIndex;
				}
				else
					return -1;
			}
			return -1;
		}

		/// <summary>
		/// Full-cell buttons with text show that text; other linked buttons take their parent's
		/// caption. Cells in an empty layout row and image columns give no text, and any type not
		/// listed gives an empty string.
		/// </summary>
		internal string LogicCaption
		{
			get
			{
				if (Type == LayoutItemType.CellColumnButton && Column != null && Column.ButtonStyle == ButtonStyle.ButtonCell && Column.ButtonText.Length > 0)
					return this.Column.ButtonText;
				if (ParentItem != null)
					return ParentItem.LogicCaption;
				switch (Type)
				{
					case LayoutItemType.CellColumnButton:
						if (Column != null)
							return Column.ButtonText;
						return "";
					case LayoutItemType.GroupHeaderRow:
						return Owner.GridEXRow.GroupCaption;
					case LayoutItemType.TableHeader:
					case LayoutItemType.GroupByBoxTableHeader:
						return this.Table.Caption;
					case LayoutItemType.CardCaption:
						if (Owner.GridEXRow != null)
						{
							return Owner.GridEXRow.CardCaptionText;
						}
						break;
					case LayoutItemType.Cell:
					case LayoutItemType.TotalRowCell:
					case LayoutItemType.GroupTotalCell:
					case LayoutItemType.CardCell:
					case LayoutItemType.FilterRowCell:
						if (Owner is JNSCJ)
						{
							JNSCJ g = (JNSCJ)Owner;
							if (g.RowType == LayoutRowType.EmptyRow)
								return "";
						}

						if (Owner.GridEXRow != null && Column != null && Column.ColumnType != ColumnType.Image)
						{
							return Owner.GridEXRow.Cells[Column.CellIndex].Text;
						}
						break;
					case LayoutItemType.PreviewRow:
						if (Owner.GridEXRow != null)
						{
							return Owner.GridEXRow.PreviewRowText;
						}
						break;
					case LayoutItemType.GroupByBoxHeader:
						if (Group != null)
						{
							return Group.HeaderCaption;
						}
						break;
					case LayoutItemType.ColumnHeader:
					case LayoutItemType.CardHeader:
						if (Column != null)
						{
							// Selector headers show a check box instead of a caption.
							if (Column.ActAsSelector && Column.UseHeaderSelector)
							{
								return "";
							}
							return Column.Caption;
						}
						break;
					case LayoutItemType.ColumnSetHeader:
						if (ColumnSet != null)
						{
							return ColumnSet.Caption;
						}
						break;
					case LayoutItemType.GroupByBoxInfo:
						if (Owner != null)
							return Owner.Table.GridEX.BuiltInTexts[GridEXBuiltInText.GroupByBoxInfo];
						break;
				}

				return "";
			}
		}

		private Image LogicImage
		{
			get
			{
				switch (Type)
				{
					case LayoutItemType.Cell:
					case LayoutItemType.TotalRowCell:
					case LayoutItemType.GroupTotalCell:
					case LayoutItemType.CardCell:
					case LayoutItemType.FilterRowCell:
						if (Owner.GridEXRow != null && Column != null)
						{
							return Owner.GridEXRow.Cells[Column.CellIndex].Image;
						}
						break;
					case LayoutItemType.ColumnHeader:
						return Column.HeaderImage;
					case LayoutItemType.GroupByBoxHeader:
						return Group.Column.HeaderImage;
					case LayoutItemType.CardCaption:
						return IndicatorImage;
				}

				return null;
			}
		}

		/// <summary>
		/// Only items of a JNSCJ owner at Y == 0 can draw a top border, and only on the first row
		/// or when showBorder is set. Headers and the total-row separator then always draw one.
		/// Cells follow the bottom-border rule, except under RowOutline, where only a cell at the
		/// top of its row draws the line.
		/// </summary>
		internal bool ShowTopBorder(bool showBorder)
		{
			if (Owner is JNSCJ)
			{
				JNSCJ g = (JNSCJ)Owner;
				if (Rectangle.Y == 0)
				{
					if (g.FirstRow || showBorder)
					{
						switch (Type)
						{
							case LayoutItemType.GroupHeaderRow:
							case LayoutItemType.GroupTotalCell:
							case LayoutItemType.GroupExpandBox:
								return Table.GridLines == GridLines.Both || Table.GridLines == GridLines.Horizontal;
							case LayoutItemType.ExpandBox:
							case LayoutItemType.PreviewRow:
							case LayoutItemType.TotalRowCell:
							case LayoutItemType.GroupByBoxInfo:
							case LayoutItemType.GroupByBoxHeader:
							case LayoutItemType.FilterRowCell:
								break;
							case LayoutItemType.Cell:
							case LayoutItemType.EmptyCell:
								if (Table.GridLines == GridLines.RowOutline)
								{
									if (Owner is JNSCJ)
									{
										JNSCJ cj = (JNSCJ)Owner;
										if (GetVisibleRectangle().Top == cj.GetRowRect().Top)
											return true;
									}

									return false;
								}
								return ShowBottomBorder;
							case LayoutItemType.RowHeader:
							case LayoutItemType.ColumnHeader:
							case LayoutItemType.ColumnSetHeader:
							case LayoutItemType.EmptyHeader:
							case LayoutItemType.TotalRowSeparator:
							case LayoutItemType.TableHeader:
								return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Under RowOutline only items whose visible bottom meets the bottom of the row draw the
		/// line; otherwise Both or Horizontal grid lines decide. Group total cells, expand boxes,
		/// indents and space rows also need the Bottom flag in BackgroundBorderFlags.
		/// </summary>
		internal bool ShowBottomBorder
		{
			get
			{
				switch (Type)
				{
					case LayoutItemType.Cell:
					case LayoutItemType.PreviewRow:
					case LayoutItemType.TotalRowCell:
					case LayoutItemType.GroupHeaderRow:
					case LayoutItemType.EmptyCell:
					case LayoutItemType.FilterRowCell:
						if (!ShowBackground)
							return false;
						if (Table.GridLines == GridLines.RowOutline)
						{
							if (Owner is JNSCJ)
							{
								JNSCJ cj = (JNSCJ)Owner;
								if (GetVisibleRectangle().Bottom == cj.GetRowRect().Bottom)
									return true;
							}

							return false;
						}
						return Table.GridLines == GridLines.Both || Table.GridLines == GridLines.Horizontal;
					case LayoutItemType.GroupExpandBox:
						// A group expand box draws a bottom line only while its group row is
						// collapsed.
						return (!Owner.GridEXRow.Expanded && (Table.GridLines == GridLines.Both || Table.GridLines == GridLines.Horizontal || Table.GridLines == GridLines.RowOutline));
					case LayoutItemType.GroupTotalCell:
					case LayoutItemType.ExpandBox:
					case LayoutItemType.GroupIndent:
					case LayoutItemType.SpaceRow:
						if ((BackgroundBorderFlags & BorderFlags.Bottom) == 0)
							return false;
						if (Table.GridLines == GridLines.RowOutline)
						{
							if (Owner is JNSCJ)
							{
								JNSCJ cj = (JNSCJ)Owner;
								if (GetVisibleRectangle().Bottom == cj.GetRowRect().Bottom)
									return true;
							}
							return false;
						}
						return (Table.GridLines == GridLines.Both || Table.GridLines == GridLines.Horizontal);
				}

				return false;
			}
		}

		/// <summary>
		/// Same idea as ShowBottomBorder for vertical lines: under RowOutline only the item at the
		/// row's right edge draws it; otherwise Both or Vertical grid lines decide. Connectors also
		/// accept RowOutline.
		/// </summary>
		internal bool ShowRightBorder
		{
			get
			{
				switch (Type)
				{
					case LayoutItemType.GroupTotalCell:
					case LayoutItemType.GroupIndent:
						if ((BackgroundBorderFlags & BorderFlags.Right) == 0)
							return false;
						if (Table.GridLines == GridLines.RowOutline)
						{
							if (Owner is JNSCJ)
							{
								JNSCJ cj = (JNSCJ)Owner;
								if (GetVisibleRectangle().Right == cj.GetRowRect().Right)
									return true;
							}

							return false;
						}
						return (Table.GridLines == GridLines.Both || Table.GridLines == GridLines.Vertical);
					case LayoutItemType.ExpandBox:
						if (Owner is JNSCJ)
						{
							JNSCJ cj = (JNSCJ)Owner;
							if (GetVisibleRectangle().Right == cj.GetRowRect().Right)
								return true;
						}

						return false;
					case LayoutItemType.Connector:
						if (RightMargin == -1)
							return false;
						return (Table.GridLines == GridLines.Both || Table.GridLines == GridLines.Vertical || Table.GridLines == GridLines.RowOutline);
					case LayoutItemType.Cell:
					case LayoutItemType.PreviewRow:
					case LayoutItemType.TotalRowCell:
					case LayoutItemType.GroupHeaderRow:
					case LayoutItemType.EmptyCell:
					case LayoutItemType.FilterRowCell:
						if (Table.GridLines == GridLines.RowOutline)
						{
							if (Type == LayoutItemType.PreviewRow || Type == LayoutItemType.ExpandBox)
								return true;
							if (Owner is JNSCJ)
							{
								JNSCJ cj = (JNSCJ)Owner;
								if (GetVisibleRectangle().Right == cj.GetRowRect().Right)
									return true;
							}

							return false;
						}
						return (Table.GridLines == GridLines.Both || Table.GridLines == GridLines.Vertical);
				}
				return false;
			}
		}

		internal Image GetImage(ImageList ImageList)
		{
			if (ParentItem != null)
				return ParentItem.GetImage(ImageList);

			Image img1 = LogicImage;

			return img1;
		}

		/// <summary>
		/// Read through Owner, so it needs an owner to be set.
		/// </summary>
		internal GridEXTable Table
		{
			get
			{
				return Owner.Table;
			}
		}

		/// <summary>
		/// A column or group column with its own RightToLeft setting overrides the value passed in;
		/// Inherit keeps it.
		/// </summary>
		internal bool GetRightToLeft(bool rightToLeft)
		{
			switch (Type)
			{
				case LayoutItemType.Cell:
				case LayoutItemType.TotalRowCell:
				case LayoutItemType.GroupTotalCell:
				case LayoutItemType.CardCell:
				case LayoutItemType.FilterRowCell:
					if (Column != null && Column.RightToLeft != RightToLeft.Inherit)
						return Column.GetRightToLeft();
					break;
				case LayoutItemType.GroupHeaderRow:
					if (Group != null && Group.Column != null && Group.Column.RightToLeft != RightToLeft.Inherit)
						return Group.Column.GetRightToLeft();
					break;
			}

			return rightToLeft;
		}

		/// <summary>
		/// Row headers and cells in empty layout rows report false, as do group indents of another
		/// table.
		/// </summary>
		internal bool FullVisible
		{
			get
			{
				switch (Type)
				{
					case LayoutItemType.RowHeader:
						if (Owner is JNSCJ)
						{
							if (((JNSCJ)Owner).RowType == LayoutRowType.EmptyRow || ((JNSCJ)Owner).RowType == LayoutRowType.ColumnHeader)
								return false;
						}
						return true;
					case LayoutItemType.Cell:
					case LayoutItemType.EmptyCell:
						if (Owner is JNSCJ && ((JNSCJ)Owner).RowType == LayoutRowType.EmptyRow)
							return false;
						return true;
					case LayoutItemType.PreviewRow:
					case LayoutItemType.TotalRowCell:
					case LayoutItemType.GroupHeaderRow:
					case LayoutItemType.GroupTotalCell:
					case LayoutItemType.ExpandBox:
					case LayoutItemType.GroupExpandBox:
					case LayoutItemType.CardCaption:
					case LayoutItemType.CardHeader:
					case LayoutItemType.CardCell:
					case LayoutItemType.CardExpandBox:
					case LayoutItemType.FilterRowCell:
					case LayoutItemType.CellColumnButton:
					case LayoutItemType.CellDropDownButton:
					case LayoutItemType.CellUpButton:
					case LayoutItemType.CellDownButton:
						return true;
					case LayoutItemType.GroupIndent:
						if (Group != null && Group.Table == Table)
							return true;
						return false;
				}

				return false;
			}
		}

		/// <summary>
		/// True only for header and separator types.
		/// </summary>
		internal bool Actable
		{
			get
			{
				switch (Type)
				{
					case LayoutItemType.GroupByBoxHeader:
					case LayoutItemType.ColumnHeader:
					case LayoutItemType.RowHeader:
					case LayoutItemType.NewRowSeparator:
					case LayoutItemType.TotalRowSeparator:
					case LayoutItemType.ColumnSetHeader:
					case LayoutItemType.EmptyHeader:
					case LayoutItemType.TableHeader:
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// True for cell-like types, card headers and card selectors.
		/// </summary>
		internal bool CellAct
		{
			get
			{
				switch (Type)
				{
					case LayoutItemType.Cell:
					case LayoutItemType.TotalRowCell:
					case LayoutItemType.GroupTotalCell:
					case LayoutItemType.CardHeader:
					case LayoutItemType.CardCell:
					case LayoutItemType.FilterRowCell:
					case LayoutItemType.CardSelector:
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Clears the references to group, column, column set, filter condition and owner; the
		/// other fields keep their values.
		/// </summary>
		public void Dispose()
		{
			Group = null;
			Column = null;
			ColumnSet = null;
			this.FilterCondition = null;
			Owner = null;
		}
	}
}
