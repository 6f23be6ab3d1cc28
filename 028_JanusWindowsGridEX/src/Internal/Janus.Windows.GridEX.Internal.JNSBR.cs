using System;
using System.Drawing;
using Janus.Windows.GridEX.EditControls;
using System.Drawing.Design;
using Janus.Windows.UI;

namespace Janus.Windows.GridEX.Internal
{
	///<exclude/>
	/// <summary>
	/// Represents a cell region that can be clicked in the <see cref="GridEX"/> control.
	/// </summary>
	internal class LayoutItem
	{
		private bool hasCustomSize = false;
		
		#region " Class Members "
		/// <summary>The size assigned to the region.</summary>
		private Size customSize = new Size(0, 0);

		internal bool hot;
		internal bool pressed;
		internal int order = 0;
		/// <summary>The group represented by the region.</summary>
		internal GridEXGroup group;
		internal bool visible = true;
		/// <summary>Specifies the borders drawn for the region.</summary>
		internal BorderFlags borders = BorderFlags.None;
		/// <summary>The rowset object for the row to which belongs the region.</summary>
		internal JNSBN owner;
		/// <summary>The column represented by the region.</summary>
		internal GridEXColumn column;
		/// <summary>The rectangle that represents the boundaries of the region.</summary>
		internal Rectangle bounds;
		/// <summary>The left column margin for the cell.</summary>
		internal int leftMargin;
		/// <summary>The top column margin for the cell.</summary>
		internal int topMargin;
		/// <summary>The right column margin for the cell.</summary>
		internal int rightMargin;
		/// <summary>The bottom column margin for the cell.</summary>
		internal int bottomMargin;
		internal Image cardCaptionImage = null;
		/// <summary>The type of layout item the region represents.</summary>
		internal LayoutItemType itemType;
		private JNSBG rowData;
		internal bool enabled = true;
		/// <summary>The column set object, for the Layout item the region represents.</summary>
		internal GridEXColumnSet columnSet;
		#endregion


		#region " Constructors "
		internal LayoutItem(LayoutItemType type, JNSBN owner, GridEXColumn column) : this(type, owner, column, Rectangle.Empty)
		{}

		internal LayoutItem(LayoutItemType type, JNSBN owner, GridEXColumn column, Rectangle rect)
		{
			this.column = column;
			this.owner = owner;
			bounds = rect;
			itemType = type;
		}
		#endregion
		
		internal bool HasCustomSize
		{
			get
			{
				return hasCustomSize;
			}
		}

		internal Size CustomSize
		{
			get
			{
				return customSize;
			}
			set
			{
				customSize = value;
				hasCustomSize = true;
			}
		}

		#region " Class Methods "
	 
		/// <summary>
		/// Get an empty region object.
		/// </summary>
		internal static LayoutItem Empty
		{
			get
			{
				return new LayoutItem(LayoutItemType.EmptyItem, null, null);
			}
        }
	 
	
		/// <summary>
		/// True if the region represents a header.
		/// </summary>
		internal bool IsHeader
		{
			get
			{
				switch (itemType)
				{
					case LayoutItemType.ColumnHeader:
					case LayoutItemType.ColumnSetHeader:
					case LayoutItemType.GroupByBoxHeader:
						return true;
					default:
						return false;
				}
			}
		}

		internal bool DrawCheckBox(Graphics graphics, Rectangle checkBounds, bool fullBounds)
		{
			bool isChecked = false;
			bool isNull = false;
			if (JNSAE.a(column.CheckBoxTrueValue, Value))
			{
				isChecked =true;
			}else if(JNSAE.a(column.CheckBoxNullValue, Value))
			{
				isNull =true;
			}
			if (!fullBounds)
			{
				int width = 13;
				int height = 13;
				checkBounds = new Rectangle(checkBounds.Left+1, checkBounds.Top + (checkBounds.Height - height) / 2, width, height);
			}
			return JNSCF.a(graphics, checkBounds, hot, pressed, isNull, isChecked);
		}

		/// <summary>
		/// True if the region represents an expand box.
		/// </summary>
		internal bool IsExpandBox
		{
			get
			{
				if (itemType == LayoutItemType.ExpandBox)
				{
					return (owner is JNSBO);
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// True if the region can be clicked.
		/// </summary>
		internal bool IsClickable
		{
			get
			{
				switch (itemType)
				{
					case LayoutItemType.ColumnHeader:
					case LayoutItemType.RowHeader:
					case LayoutItemType.ExpandBox:
					case LayoutItemType.GroupExpandBox:
					case LayoutItemType.ColumnSetHeader:
					case LayoutItemType.CardSelector:
					case LayoutItemType.GroupByBoxHeader:
						return true;
					
	                case LayoutItemType.Cell:
					case LayoutItemType.CardCell:
						if (column != null && ( column.ColumnType == ColumnType.CheckBox || 
							column.ColumnType == ColumnType.Link))
						{
							return true;
						}
						return false;
					
	                default:
						return false;
				}
			}
		}

		public JNSBG RowData
		{
			get
			{
				return rowData;
			}
			set
			{
				if (rowData != value)
				{
					rowData = value;
				}
			}
		}
		
        #endregion


		#region " Class Methods "

		/// <summary>
		/// Sets the column margins for the cell
		/// </summary>
		/// <param name="left">The left column margin</param>
		/// <param name="top">The top column margin</param>
		/// <param name="right">The right column margin</param>
		/// <param name="bottom">The bottom column margin</param>
		internal void SetMargins(int left, int top, int right, int bottom)
		{
			leftMargin = left;
			topMargin = top;
			rightMargin = right;
			bottomMargin = bottom;
		}

		/// <summary>
		/// Sets the column margins for the cell
		/// </summary>
		/// <param name="marginColumn">The column to take the column margins from</param>
		internal void SetMargins(GridEXColumn marginColumn)
		{
			leftMargin = marginColumn.LeftMargin;
			topMargin = marginColumn.TopMargin;
			rightMargin = marginColumn.RightMargin;
			bottomMargin = marginColumn.BottomMargin;
		}

		/// <summary>
		/// Returns the drawing format for the region.
		/// </summary>
		internal StringFormat GetStringFormat(GridEXFormatStyle formatStyle)
		{
			StringFormat format = null;
			switch (itemType)
			{
				case LayoutItemType.Cell:
				case LayoutItemType.TotalRowCell:
				case LayoutItemType.GroupTotalCell:
				case LayoutItemType.CardCell:
					if (column != null)
						return column.a(formatStyle);
					break;
				
                case LayoutItemType.ColumnHeader:
				case LayoutItemType.GroupByBoxHeader:
					if (column != null)
						return column.b(formatStyle);
					break;
				
                case LayoutItemType.CardHeader:
					format = column.a(formatStyle, column.HeaderAlignment);
					if (column.WordWrap || column.ColumnType == ColumnType.BoundImage)
						format.LineAlignment = StringAlignment.Near;
					return format;
				
                case LayoutItemType.ColumnSetHeader:
					if (columnSet != null)
						return columnSet.a(formatStyle);
					break;
				
                case LayoutItemType.GroupByBoxTableHeader:
					format = JNSBB.a(formatStyle);
					if ((format.FormatFlags & StringFormatFlags.NoWrap) == StringFormatFlags.NoWrap)
						format.FormatFlags = format.FormatFlags ^ StringFormatFlags.NoWrap;
					format.Alignment = System.Drawing.StringAlignment.Near;
					format.LineAlignment = StringAlignment.Center;
					return format;
				
                case LayoutItemType.PreviewRow:
					format = JNSBB.a(formatStyle);
					format.FormatFlags = format.FormatFlags | StringFormatFlags.MeasureTrailingSpaces;
					format.LineAlignment = StringAlignment.Near;
					if ((format.FormatFlags & StringFormatFlags.NoWrap) != 0)
						format.FormatFlags = format.FormatFlags ^ StringFormatFlags.NoWrap;
					return format;
				
                case LayoutItemType.TableHeader:
					format = JNSBB.a(formatStyle);
					return format;
				
				default:
					return JNSBB.a(formatStyle);
			}
			return JNSBB.a(formatStyle);
		}

		/// <summary>
		/// Gets the rectangle that represents the location of the region.
		/// </summary>
		internal Rectangle GetBounds()
		{
			if (!(bounds.IsEmpty) && owner != null)
			{
				return owner.GetItemRect(bounds);
			}
			else
			{
				return bounds;
			}
		}

		/// <summary>
		/// Returns a buffer rectangle based on the column margins for the cell
		/// passed in
		/// </summary>
		/// <param name="cellBounds">The bounds rectangle of the cell to buffer</param>
		internal Rectangle GetContentRectangle(Rectangle cellBounds)
		{
			Rectangle content;
			
            if (itemType == LayoutItemType.GroupHeaderRow)
			{
				content = Rectangle.Inflate(cellBounds, -1, -1);
			}
			else
			{
				content = new Rectangle(cellBounds.X + leftMargin, cellBounds.Y + topMargin, 
					cellBounds.Width - (leftMargin + rightMargin),
					cellBounds.Height - (topMargin + bottomMargin));
			}

			if (content.Width < 0 || content.Height < 0)
			{
				return Rectangle.Empty;
			}
			else
			{
				return content;
			}
		}

		internal object Value
		{
			get
			{
				switch (itemType)
				{
					case LayoutItemType.Cell:
					case LayoutItemType.CardCell:
					case LayoutItemType.TotalRowCell:
					case LayoutItemType.CardSelector:
					case LayoutItemType.FilterRowCell:
					case LayoutItemType.GroupTotalCell:
						if (owner.GridEXRow != null && column != null)
							return this.owner.GridEXRow.Cells[column.baw].Value;
						break; 
				
	                case LayoutItemType.PreviewRow:
						if (owner.GridEXRow != null)
							return owner.GridEXRow.PreviewRowText;
						break;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the image index to be used for the region.
		/// </summary>
		public int GetImageIndex()
		{
			if (itemType == LayoutItemType.ColumnHeader || itemType == LayoutItemType.CardHeader || itemType == LayoutItemType.GroupByBoxHeader)
				return column.HeaderImageIndex;
			else if (itemType == LayoutItemType.ColumnSetHeader)
				return columnSet.HeaderImageIndex;
			else if (itemType == LayoutItemType.TableHeader || itemType == LayoutItemType.GroupByBoxTableHeader)
				return Table.ImageIndex;
			else if (owner.GridEXRow != null)
			{
				if (owner.GridEXRow.RowType == RowType.TableHeader && owner.GridEXRow.DataRow == null)
					return -1;
				else if (column != null)
					return owner.GridEXRow.Cells[column.baw].ImageIndex;
			}
			return -1;			
		}

		/// <summary>
		/// Gets the text to be displayed by the region.
		/// </summary>
		internal string Text
		{
			get
			{
				switch (itemType)
				{
					case LayoutItemType.TableHeader:
					case LayoutItemType.GroupByBoxTableHeader:
						return Table.Caption;
					
	                case LayoutItemType.CardCaption:
						if (owner.GridEXRow != null)
							return this.owner.GridEXRow.CardCaptionText;
						break;
				
					case LayoutItemType.Cell:
					case LayoutItemType.TotalRowCell:
					case LayoutItemType.GroupTotalCell:
					case LayoutItemType.CardCell:
					case LayoutItemType.FilterRowCell:
						if (owner is JNSBQ)
						{
							JNSBQ row = (JNSBQ) owner;
	                        if (row.agw == LayoutRowType.EmptyRow)
							{
								return "";
							}
						}
						if (this.owner.GridEXRow != null && column != null)
							return owner.GridEXRow.Cells[column.baw].Text;
						break;
				
	                case LayoutItemType.PreviewRow:
						if (owner.GridEXRow != null)
							return owner.GridEXRow.PreviewRowText;
						break;
				
	                case LayoutItemType.GroupByBoxHeader:
						if (group != null)
							return group.HeaderCaption;
						break;
				
	                case LayoutItemType.ColumnHeader:
					case LayoutItemType.CardHeader:
						if (column != null)
						{
							if (column.ActAsSelector 
								&& column.UseHeaderSelector)
							{
								return "";
							}
							return column.Caption;
						}
						break;
				
	                case LayoutItemType.ColumnSetHeader:
						if (columnSet != null)
							return columnSet.Caption;
						break;
				
					case LayoutItemType.GroupByBoxInfo:
						if (owner != null)
							return owner.Table.GridEX.GroupByBoxInfoText;
						break;
				}
				return "";
			}
		}

		private Image Image
		{
			get
			{
				switch (itemType)
				{
					case LayoutItemType.Cell:
					case LayoutItemType.CardCell:
					case LayoutItemType.TotalRowCell:
					case LayoutItemType.FilterRowCell:
					case LayoutItemType.GroupTotalCell:
						if (owner.GridEXRow != null && column != null)
							return this.owner.GridEXRow.Cells[column.baw].Image;
						break;
				
	                case LayoutItemType.ColumnHeader:
						return column.HeaderImage;
				
	                case LayoutItemType.CardCaption:
						return cardCaptionImage;
				
	            }
				return null;
			}
		}

		/// <summary>
		/// Returns the image to be used for drawing the region
		/// </summary>
		/// <param name="imageList">ImageList to be used, if a value is not set by the user</param>
		internal Image GetImage(System.Windows.Forms.ImageList imageList)
		{
			Image image = Image;
			if (image == null && imageList != null)
			{
				int index = GetImageIndex();
				if (index >= 0 && index < imageList.Images.Count)
				{
					try
					{
						image = imageList.Images[index];
					}catch{}
				}
			}
			return image;
		}

		internal GridEXTable Table
		{
			get
			{
				return owner.Table;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the region is a cell.
		/// </summary>
		/// <value><c>true</c> if the region represents a cell.</value>
		internal bool IsCell
		{
			get
			{
				switch (itemType)
				{
					case LayoutItemType.RowHeader:
						if (owner is JNSBQ && (((JNSBQ)owner).agw == LayoutRowType.EmptyRow || ((JNSBQ)owner).agw == LayoutRowType.ColumnHeader))
						{
							return false;
						}
						else
						{
							return true;
						}

					case LayoutItemType.Cell:
					case LayoutItemType.EmptyCell:
				        if (owner is JNSBQ && ((JNSBQ)owner).agw == LayoutRowType.EmptyRow)
						{
							return false;
						}
						else
						{
							return true;
						}
					
					case LayoutItemType.PreviewRow:
					case LayoutItemType.TotalRowCell:
					case LayoutItemType.GroupHeaderRow:
					case LayoutItemType.GroupTotalCell:
					case LayoutItemType.ExpandBox:
					case LayoutItemType.GroupExpandBox:
					case LayoutItemType.CardCaption:
					case LayoutItemType.CardHeader:
					case LayoutItemType.CardCell:
					case LayoutItemType.FilterRowCell:
						return true;
					
				    case LayoutItemType.GroupIndent:
						if (group != null && group.Table == Table)
						{
							return true;
						}else
						{
							return false;
						}
					
				    default:
						return false;
				}
			}
		}

		internal bool IsHeaderArea
		{
			get
			{
				switch (itemType)
				{
					case LayoutItemType.RowHeader:
					case LayoutItemType.ColumnHeader:
					case LayoutItemType.GroupByBoxHeader:
					case LayoutItemType.TotalRowSeparator:
					case LayoutItemType.NewRowSeparator:
					case LayoutItemType.ColumnSetHeader:
					case LayoutItemType.TableHeader:
					case LayoutItemType.EmptyHeader:
						return true;
					
				    default:
						return false;
				}
			}
		}

		internal bool IsRowItem
		{
			get
			{
				switch (itemType)
				{
					case LayoutItemType.Cell:
					case LayoutItemType.TotalRowCell:
					case LayoutItemType.GroupTotalCell:
					case LayoutItemType.CardHeader:
					case LayoutItemType.CardCell:
					case LayoutItemType.FilterRowCell:
					case LayoutItemType.CardSelector:
						return true;
				
					default:
						return false;
				}
			}
		}

		public void Release()
		{
			group = null;
			column = null;
			columnSet = null;
			RowData = null;
			owner = null;
		}
		#endregion
	}
}
