using System;
using System.Drawing;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Resources;

using Janus.Windows.GridEX.Internal;
using Janus.Windows.GridEX.Design;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using MouseButtons=System.Windows.Forms.MouseButtons;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// Represents a control that displays data from a data source in a powerful and flexible grid format.
	/// </summary>
	public partial class GridEX : ScrollableBase, ISupportInitialize, IFormatStyleOwner, IJanusXmlLayoutsSupport, Janus.Windows.Common.IJanusControl
	{
		#region Hit Test

        /// <summary>
        /// Gets which area of the <see cref="GridEX"/> is located at a specific location.
        /// </summary>
        /// <param name="x">The horizontal position, in pixels.</param>
        /// <param name="y">The vertical position, in pixels.</param>
        /// <returns>One of the <see cref="GridArea"/> values.</returns>
		public GridArea HitTest(int x, int y)
		{
			if (!ClientRectangle.Contains(x, y))
				return GridArea.None;

			JNSBR layoutItem = this.GetLayoutItemAt(x, y);

			if (layoutItem == null || layoutItem.ahp == LayoutItemType.EmptyItem)
			{
				if (this.x().Contains(x, y))
					return GridArea.GroupByBox;
				else
					return GridArea.BackGround;
			}

			if (this.aro == View.Table)
			{
				switch (layoutItem.ahp)
				{
					case LayoutItemType.Cell:
					case LayoutItemType.EmptyCell:
						try
						{
							if (layoutItem.ahh.GridEXRow.RowType == RowType.NewRecord)
								return GridArea.NewRowCell;
						}
						catch { }
						return GridArea.Cell;
					case LayoutItemType.ColumnHeader:
					case LayoutItemType.EmptyHeader:
						return GridArea.ColumnHeader;
					case LayoutItemType.ColumnSetHeader:
						return GridArea.ColumnSetHeader;
					case LayoutItemType.ExpandBox:
					case LayoutItemType.GroupExpandBox:
						return GridArea.ExpandBox;
					case LayoutItemType.FilterRowCell:
						return GridArea.FilterRow;
					case LayoutItemType.GroupByBoxConnector:
						return GridArea.GroupByBox;
					case LayoutItemType.GroupByBoxInfo:
						return GridArea.GroupByBoxInfoText;
					case LayoutItemType.GroupByBoxHeader:
						return GridArea.GroupByBoxHeader;
					case LayoutItemType.GroupHeaderRow:
						return GridArea.GroupRow;
					case LayoutItemType.GroupIndent:
						return GridArea.GroupIndent;
					case LayoutItemType.GroupTotalCell:
						return GridArea.GroupTotalRow;
					case LayoutItemType.PreviewRow:
						return GridArea.PreviewRow;
					case LayoutItemType.RowHeader:
						return GridArea.RowHeader;
					case LayoutItemType.TotalRowCell:
						return GridArea.TotalRow;
					case LayoutItemType.EmptyItem:
						return GridArea.BackGround;
					default:
						return ((JNSBQ)layoutItem.ahh).agw == LayoutRowType.GroupByBox ? GridArea.GroupByBox : GridArea.BackGround;
				}
			}
			else
			{
				// View.Card
				switch (layoutItem.ahp)
				{
					case LayoutItemType.CardCaption:
						return GridArea.CardCaption;
					case LayoutItemType.CardHeader:
						return GridArea.CardColumnHeader;
					case LayoutItemType.CardCell:
						return GridArea.Cell;
					case LayoutItemType.ExpandBox:
						return GridArea.ExpandBox;
					default:
						return GridArea.BackGround;
				}
			}
		}

		private JNSBR GetLayoutItemAt(int x, int y)
		{
			if (this.aro == View.Table)
			{
				if (this.arv != null)
				{
					foreach (JNSBQ row in this.arv)
					{
						if (y >= row.agx.Y && y <= row.agx.Y + row.agu)
						{
							foreach (JNSBR item in row.ags)
							{
								Rectangle r = this.a(item.bsi(), item.ahf);
								if (r.Contains(x, y))
									return item;
							}
						}
					}
				}
				if (this.aru != null)
				{
					foreach (JNSBQ row in this.aru)
					{
						if (y >= row.agx.Y && y <= row.agx.Y + row.agu)
						{
							foreach (JNSBR item in row.ags)
							{
								Rectangle r = this.a(item.bsi(), item.ahf);
								if (r.Contains(x, y))
									return item;
							}
						}
					}
				}
			}
			else
			{
				if (this.art != null)
				{
					foreach (JNSBO row in this.art)
					{
						if (this.a(row.bsc(), false).Contains(x, y))
						{
							for (int i = row.agf.Count - 1; i >= 0; i--)
							{
								JNSBR item = (JNSBR)row.agf[i];
								Rectangle r = this.a(item.bsi(), item.ahf);
								if (r.Contains(x, y))
									return item;
							}
						}
					}
				}
			}
			return JNSBR.a();
		}

		private JNSBQ GetTableRowAt(Point point)
		{
			Rectangle r = this.ClientRectangle;
			if (!r.Contains(point))
				return null;

			if (this.arv != null)
			{
				foreach (JNSBQ gridEXRow in this.arv)
				{
					if (point.Y >= gridEXRow.agx.Y && point.Y < gridEXRow.agx.Y + gridEXRow.agu)
						return gridEXRow;
				}
			}
			if (this.aru != null)
			{
				foreach (JNSBQ gridEXRow in this.aru)
				{
					if (point.Y >= gridEXRow.agx.Y && point.Y < gridEXRow.agx.Y + gridEXRow.agu)
						return gridEXRow;
				}
			}
			return null;
		}
		
		private JNSBO GetCardAt(Point point)
		{
			Rectangle r = ClientRectangle;
			if (!r.Contains(point))
				return null;

			if (this.art != null)
			{
				foreach (JNSBO gridEXRow in art)
				{
					if (gridEXRow.bsc().Contains(point))
						return gridEXRow;
				}
			}
			return null;
		}
		#endregion

		#region Tooltips management methods
		private void ShowToolTip(JNSBR item)
		{
			if (this.asy != item)
			{
				this.asy = item;
				if (this.asy == null)
				{
					//Removes a tooltip
					this.HideToolTip();
					return;
				}
				
				this.EnsureToolTip();
				string text = "";
				Point textRectangleLocation = Point.Empty;
				this.asz.a(false);
				this.asz.a(new Size(0, 0));
				switch (item.ahp)
				{
					case LayoutItemType.Cell:
					case LayoutItemType.TotalRowCell:
					case LayoutItemType.GroupTotalCell:
					case LayoutItemType.CardCell:
						if (item.ahh.GridEXRow.Cells[item.ahi].b().Length > 0)
							text = item.ahh.GridEXRow.Cells[item.ahi].b();
						else
						{
							if (item.ahi != null)
							{
								switch (item.ahi.a())
								{
									case CellToolTip.UseCellToolTipText:
										text = item.ahh.GridEXRow.Cells[item.ahi].a();
										break;
									case CellToolTip.UseHeaderToolTip:
										text = item.ahi.HeaderToolTip;
										break;
									case CellToolTip.TruncatedText:
										Size preferedSize = item.bsi().Size;
										if (!(item.Bounds.Width > preferedSize.Width || item.Bounds.Height > preferedSize.Height))
											break;
										
										textRectangleLocation = this.a(item.bsi(), item.ahf).Location;
										textRectangleLocation = PointToScreen(textRectangleLocation);
										
										text = item.ToolTipText;

										if (item.ahi.WordWrap)
										{
											asz.a(true);
											asz.a(new Size(preferedSize.Width, 0));
										}
										break;
								}
							}
						}
						break;
					case LayoutItemType.ColumnHeader:
					case LayoutItemType.CardHeader:
						text = item.ahi.HeaderToolTip;
						break;

					case LayoutItemType.ColumnSetHeader:
						text = item.ahs.HeaderToolTip;
						break;

					case LayoutItemType.RowHeader:
					case LayoutItemType.CardCaption:
						// row header and card caption both use the 
						// GridEXRow tooltip text.
						if (item.ahh.GridEXRow != null)
							text = item.ahh.GridEXRow.b();
						break;

					case LayoutItemType.PreviewRow:
						break;

					case LayoutItemType.GroupByBoxInfo:
						break;

					case LayoutItemType.GroupByBoxHeader:
						break;

					case LayoutItemType.GroupHeaderRow:
						break;
				}
				
				asz.afu = textRectangleLocation;
                asz.a("");
				Rectangle r = this.a(asy.bsi(), asy.ahf);
				r.Location = PointToScreen(r.Location);
			    asz.afc = r;
			    asz.a(text);
			}
		}
		
		private void HideToolTip()
		{
			if (this.asz != null)
				this.asz.a("");
		}

		private void EnsureToolTip()
		{
			if (this.asz == null)
				this.asz = new JNSBJ(this);
		}
		#endregion

		private void SetHotItem(JNSBR item)
		{
			try
			{
				if (this.ata != item)
				{
					if (this.ata != null)
					{
						this.ata.ahb = false;
						this.d(this.ata);
					}
					if (item != null)
					{
						this.ShowToolTip(item);
						if (base.a(ThemedArea.EditControls | ThemedArea.Headers | ThemedArea.TreeGliphs))
						{
							if (item.d())
							{
								this.ata = item;
								this.ata.ahb = true;
								this.d(this.ata);
							}
							else
							{
								this.ata = null;
							}
						}
						else if (item.c())
						{
							this.ata = item;
							this.ata.ahb = true;
							this.d(this.ata);
						}
						else
						{
							this.ata = null;
						}
					}
					else
					{
						this.ShowToolTip(null);
						this.ata = null;
					}
				}
			}
			catch{}
		}

		#region OnMouse*
		/// <summary>
		/// Raises the MouseMove event.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseMove(MouseEventArgs e)		
		{
			base.OnMouseMove(e);

			if (!this.ars)
				return;
			
			if (e.Button != MouseButtons.None && this.aso != - 1)
			{
				int x = e.X;
				
				if (x < ClientRectangle.X || x > ClientRectangle.Right)
					x = ClientRectangle.X + 1;
					
				this.b(x, e.Y);
			}

			if (this.ass)
				this.G();

			if (this.asj)
				this.F();

			if (this.asx)
				this.H();

			if (this.asa && !this.asb.Contains(e.X, e.Y))	
			{
				this.asa = false;
					
				int action = this.asw;
					
				switch (action)
				{
					case 1:
						this.a(new Point(e.X, e.Y));
						break;
                }
                this.asb = Rectangle.Empty;
                this.asw = 0;
				return;	
			}

			if (e.Button == MouseButtons.None)
			{
				JNSBR item = this.GetLayoutItemAt(e.X, e.Y);
				this.SetHotItem(item);
			}
		}

		private bool IsRowSelectionArea(int x, int y)
		{
			this.HitTest(x, y);

			JNSBR item = this.GetLayoutItemAt(x, y);

			switch (item.ahp)
			{
				case LayoutItemType.RowHeader:
				case LayoutItemType.GroupIndent:
				case LayoutItemType.Connector:
					return true;
				case LayoutItemType.Cell:
					if (7 - (x + this.arp) <= 0)
						return false;
					bool hitTest = (item.ahh.GridEXRow != null);
					if (hitTest) 
						return true;
					return false;
				case LayoutItemType.ExpandBox:
				case LayoutItemType.GroupExpandBox:
					return false;
				default:
					return false;
			}
		}

		/// <summary>
		/// Raises the MouseLeave event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		override protected void OnMouseLeave(EventArgs e)	
		{
			base.OnMouseLeave(e);
			this.SetHotItem(null);
		}
		#endregion

		private JNSBR GetLinkItemAt(int x, int y)
		{
			JNSBR item = this.GetLayoutItemAt(x, y);
			if (item != null)
			{
				if (item.ahp == LayoutItemType.Cell ||
				    item.ahp == LayoutItemType.CardCell)
				{
					if (item.ahi != null && item.ahi.ColumnType == ColumnType.Link)
						return item;	
				}
			}
			return null;
		}


		private JNSBR GetResizableHeaderAt(int x, int y)
		{
			Point p = new Point(x, y);

			JNSBQ row = this.GetTableRowAt(p);

			if (row != null &&
				row.agw == LayoutRowType.ColumnHeader)
			{
				bool allowSize = false;
				foreach (JNSBR item in row.ags)
				{
					Rectangle relativeCell = this.a(item.bsi(), item.ahf);

					if (item.ahp == LayoutItemType.ColumnHeader || item.ahp == LayoutItemType.ColumnSetHeader)
					{
						Rectangle relativeCellDrag;
						if (this.RightToLeft == RightToLeft.No)
							relativeCellDrag = new Rectangle(relativeCell.Right - 3, relativeCell.Top, 5, relativeCell.Height);
						else
							relativeCellDrag = new Rectangle(relativeCell.Left - 3, relativeCell.Top, 5, relativeCell.Height);

						if (relativeCellDrag.Contains(p))
						{
							if (item.ahp == LayoutItemType.ColumnHeader)
							{
								allowSize = item.ahi.AllowSize;
								if (allowSize)
									return item;
								else
									return null;
							}
							else
								if (item.ahp == LayoutItemType.ColumnSetHeader)
							{
								allowSize = item.ahs.AllowSize;
								if (allowSize)
									return item;
								else
									return null;
							}
						}
					}
				}
			}

			return null;
		}

		private int GetAreaIndexAt(int x, int y)
		{			
			if (this.aul != null)
			{
				for (int i = 0; i < aul.Length; i++)
				{
					Rectangle r = this.a(this.aul[i], false);
					
					if (r.Contains(x, y))
						return i;
				}
			}
			
			return -1;
		}

		private int GetExpandBoxRowPositionAt(int x, int y)
		{
			if (this.aru == null)
				return -1;

			foreach (JNSBQ row in this.aru)
			{
				foreach (JNSBR item in row.ags)
				{
					if (item.ahp == LayoutItemType.ExpandBox ||
						item.ahp == LayoutItemType.GroupExpandBox)
					{
						Rectangle itemRect = this.a(item.bsi(), item.ahf);
						if (itemRect.Contains(x, y))
						{
							return row.e;
						}
					}
				}
			}
			return -1;
		}

		private int GetCardExpandBoxPositionAt(int x, int y)
		{
			if (this.art == null)
				return -1;

			foreach (JNSBO card in art)
			{
				foreach (JNSBR item in card.agf)
				{
					if (item.ahp == LayoutItemType.ExpandBox)
					{
						Rectangle itemRect = this.a(item.bsi(), item.ahf);
						if (itemRect.Contains(x, y))
						{
							return card.a();
						}
					}
				}
			}
			return -1;
		}

		#region Collapse and Expand row regions
        /// <summary>
        /// Sets the expanded state of a row, toggling it when it differs.
        /// </summary>
        /// <param name="row">The row to change.</param>
        /// <param name="expanded">The expanded state wanted.</param>
        /// <param name="force">Whether the state is changed regardless of the row type.</param>
		internal void SetRowExpanded(JNSBG row, bool expanded, bool force)
		{
			if (this.aro == View.Table)
			{
				if (row.c() != expanded)
				{
					this.ToggleRowExpanded(row, force);
				}
			}
			else
			{
				if (row.d() != expanded)
				{
					this.ToggleCardExpanded(row, force);
				}
			}
		}

		internal void ToggleRowExpanded(JNSBG row, bool force)
		{
			if (force || row.a().q() || row.a() == InternalRowType.Record)
			{
				row.a(!row.c());
				this.n();
			}
		}

		internal void ToggleCardExpanded(JNSBG row, bool force)
		{
			if (force || this.aum)
			{
				row.b(!row.d());
				this.n();
			}
		}

		#endregion

		#region TableLayout and Localize properties

		/// <summary>
		/// Gets or sets the text displayed on the 'Group By Box' when it is empty. 
		/// </summary>
		[Description("The text displayed in the 'Group By Box' when it is empty.")]
		[Localizable(true)]
		[DefaultValue("Drag a column header here to group by that column.")]
		[Category("Localization")]
		public string GroupByBoxInfoText
		{
			get
			{
				return this.atb;
			}
			set
			{
				if (atb != value)
				{
					atb = value;
					n();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the 'Group By Box' is visible.
		/// </summary>
		[Description("Determines whether the 'Group By Box' should be drawn.")]
		[Category("Table View")]
		[DefaultValue(true)]
		public bool GroupByBoxVisible
		{
			get
			{
				return this.atc;
			}
			set
			{
				if (value != atc)
				{
					atc = value;
					n();
				}
			}
		}

		/// <summary>
		/// Gets or sets the distance, in pixels, to indent each of the child tables.
		/// </summary>
		[Category("Table View")]
		[Description("The distance, in pixels, to indent each of the child tables.")]
		[DefaultValue(18)]
		public int Indent
		{
			get 
			{
				return this.atd;
			}
			set
			{
				if (value < 9)
					throw new ArgumentOutOfRangeException();

				if (value != this.atd)
				{
					this.atd = value;
					this.n();
				}
			}
		}

		/// <summary>
		/// Gets or sets the distance, in pixels, to indent group levels.
		/// </summary>
		/// <remarks>
		/// Use this property to set the distance that each group level is indented.
		/// </remarks>
		[Category("Table View")]
		[Description("The distance, in pixels, to indent group levels.")]
		[DefaultValue(16)]
		public int GroupIndent
		{
			get
			{
				return this.ate;
			}
			set
			{
				if (value < 9)
					throw new ArgumentOutOfRangeException();

				if (value != this.ate)
				{
					this.ate = value;
					this.n();
				}
			}
		}
		#endregion

		#region Reset methods for some collections

		internal void RefreshTable(GridEXTable table)
		{
			ah();

			if (this.atq != null && this.atq.a())
				this.UpdateData();

			this.are.a().a(table);
			table.bwy();
			EnsureVisible(this.Row);
            n();
		}

		internal void RebuildTable(GridEXTable table)
		{
			try
			{
				GridEXColumn column = this.atr;

				JNSBG row = null;
				if (this.atq != null)
					row = this.atq.a();
					

				Cursor cursor = Cursor.Current;
				Cursor.Current = Cursors.WaitCursor;

				ah();
				if (this.atq != null && this.atq.a())
					UpdateData();

				atf = true;

				d((GridEXRow)null);

				atr = null;

				atv = true;
				SelectedItems.Clear();
				atv = false;

				if (are != null && are.a() != null)
					are.a().b(table);

				table.bwy();

				atf = false;

				this.atr = column;

				if (this.arc > 0)
				{
					if (row != null && row.m())
					{
						t(row.aet);
						ad();
					}
					else
						this.Row = 0;
				}	
				else
					this.k(-1);

				Cursor.Current = cursor;
			}
			catch{}
			finally 
			{
				this.n();
				ato.c();
				at();
			}
		}
		#endregion

		#region SelectionMode
		/// <summary>
		/// Gets or sets a value that determines how the user can select rows in the <see cref="GridEX"/> control.
		/// </summary>
		/// <remarks>
		/// Use the <see cref="SelectionMode"/> property to specify the type of row selections
		/// the user can perform within the grid.
		/// </remarks>
		[Description("Determines how the user can select rows in the control.")]
		[Category("Behavior")]
		[DefaultValue(SelectionMode.SingleSelection)]
		public SelectionMode SelectionMode
		{
			get
			{
				return this.atg;
			}
			set
			{
				if (value != atg)
				{
					this.atg = value;
				}
			}
		}
		#endregion SelectionMode

		#region CellHighlightMode
		/// <summary>
		/// Gets or sets the cell highlight mode of a <see cref="GridEX"/> control.
		/// </summary>
		[Category("Behavior")]
		[Description("Determines how the selected cell is highlighted.")]
		[DefaultValue(CellSelectionMode.EntireRow)]
		public CellSelectionMode CellSelectionMode
		{
			get
			{
				return this.ath;
			}
			set
			{
				this.ath = value;
				n();
			}
		}
		#endregion CellHighlightMode

		#region Grafic Properties

		/// <summary>
		/// Gets or sets a value indicating wethever tree lines should be drawn in hierarquical mode.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(true)]
		[Description("Indicates whether tree lines should be drawn in hierarchical mode.")]
		public bool TreeLines
		{
			get
			{
				return this.ati;
			}
			set
			{
				if (value != ati)
				{
					ati = value;
					n();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the tree lines color in hierarchical mode.
		/// </summary>
		/// <value>Color for tree lines in hierarchical mode.</value>
		[Description("The color of tree lines in hierarchical mode.")]
		[Category("Appearance")]
		public Color TreeLineColor
		{
			get
			{
				return this.atj;
			}
			set
			{
				if (value != this.atj)
				{
					this.atj = value;
					this.n();
				}
			}
		}
		
		public void ResetTreeLineColor()
		{
			this.TreeLineColor = SystemColors.ControlDark;
		}
		
		public bool ShouldSerializeTreeLineColor()
		{
			return !this.atj.Equals(SystemColors.ControlDark);
		}

		private Pen GetTreeLinePen()
		{
			if (this.atk == null)
				this.atk = new Pen(atj);
			return this.atk;
		}

		private Pen GetDottedTreeLinePen()
		{
			if (this.atl == null)
				this.atl = JNSBB.a(atj, Color.Empty);
			return this.atl;
		}

		private void ResetTreeLinePens()
		{
			if (this.atk != null)
			{
				this.atk.Dispose();
				this.atk = null;
			}
			if (atl != null)
			{
				atl.Dispose();
				atl = null;
			}

			if (arg != null)
				arg.bws();
		}

		/// <summary>
		/// Gets or sets a value indicating whether the control should displays hierarchical tables.
		/// </summary>
		[Description("Indicates whether the control should display hierarchical tables.")]
		[Category("Behavior")]
		[DefaultValue(false)]
		public bool Hierarchical
		{
			get
			{
				return this.atm;
			}
			set
			{
				if (value != atm)
				{
					atm = value;
					if (are != null)
					{
						this.are.a().btn();
						n();
					}
					if (auw != null)
						ShowFieldChooser();
					at();
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="ImageList"/> that contains the images used in the control. 
		/// </summary>
		/// <remarks>
		/// You can use this property to specify which images to display
		/// in the control.
		/// </remarks>
		[Description("The ImageList that contains the images used in the control.")]
		[DefaultValue(null)]
		[Category("Appearance")]
		public ImageList ExternalImageList
		{
			get
			{
				return this.atn;
			}
			set
			{
				if (value != atn)
				{
					atn = value;
					n();
				}
			}
		}

		internal ImageList GetImageList()
		{
			if (this is GridEXDropDown)
			{
				GridEXDropDown dropDown = (GridEXDropDown) this;
				if (dropDown.bfe != null)
				{
					return dropDown.bfe.GridEX.GetImageList();
				}
			}
			if (this.awf == ImageSource.InternalImageList)
				return this.InternalImageList;
			else
				return this.atn;
		}

		private Image GetImage(int index)
		{
			try
			{
				if (this.awf == ImageSource.InternalImageList)
					return InternalImageList.Images[index];
				else
				{
					if (this.atn != null)
					{
						if (index >= 0 && index < this.atn.Images.Count)
							return atn.Images[index];
						else
							return null;
					}
					else
						return null;
				}
			}
			catch
			{
				return null;
			}
		}

        internal Size GetImageSize()
        {
            if (this.awf == ImageSource.InternalImageList)
                return this.InternalImageList.ImageSize;
            else if (this.atn != null)
                return atn.ImageSize;
            return new Size(0, 0);
        }
		#endregion
		
		#region UpdateOR
		/// <summary>
		/// Updates the layout of the control after a table changed.
		/// </summary>
		/// <param name="table">The table that changed.</param>
		internal void UpdateTable(GridEXTable table)
		{
			ao();
			n();
		}
		#endregion

		#region Aggregate updating methods

		internal void RefreshTotals()
		{
			if (are == null)
				return;

			are.a().btn();
			foreach (GridEXRow gridEXRow in ato)
			{
				if (gridEXRow.RowType == RowType.GroupFooter || gridEXRow.RowType == RowType.TotalRow)
					gridEXRow.blg = true;
			}
			ato.d();
			if (atq != null)
			{
				if (atq.RowType == RowType.GroupFooter || atq.RowType == RowType.TotalRow)
				{
					int r = this.Row;
					this.d((GridEXRow)null);
					this.d(GetRow(r));
				}
			}
 
			this.n();
		}
		#endregion

		#region Get rows

        /// <summary>
        /// Returns the GridEXRow object at the current position of the GridEX control.
        /// </summary>
        /// <returns>A valid, non null reference to a GridEXRow object if succeded, or null (Nothing in VB.NET) if the operation fails.</returns>
        public GridEXRow GetRow()
        {
            try
            {
                if (this.Row != emptyCurrentRow)
			        return GetRow(this.Row);
                else
                    return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the GridEXRow at the rowPosition zero based index relative to the collection of GridEXRows of the
        ///     GridEX control. 
        /// </summary>
        /// <param name="rowPosition">Zero based index of the row to return.</param>
        /// <returns>The GridEXRow at the given position.</returns>
        public GridEXRow GetRow(int rowPosition)
        {
            JNSBG internalRow = are.a().a(rowPosition);
            return GetGridEXRow(internalRow);
        }

        /// <summary>
        /// Returns the GridEXRow that is associated to a particular data item (DataRow, object, etc.)
        /// </summary>
        /// <param name="dataRow">The data item.</param>
        /// <returns>The GridEXRow associated to the data item, or null if none is found.</returns>
		public GridEXRow GetRow(object dataRow)
		{
			JNSBG row = are.a().a(dataRow);
			if (row == null)
				return null;
			else
				return GetGridEXRow(row);
		}

		/// <summary>
		/// Returns a collection containing the GridEXRows of this control. The collection is returned top down.
		/// </summary>
		/// <returns>An array of GridEXRow.</returns>
		public GridEXRow[] GetRows()
		{
			JNSBZ internalRows = this.are.a().btl();
			GridEXRow[] rows = new GridEXRow[(int)internalRows.Count];

			for (int i = 0; i < internalRows.Count; i++)
				rows[i] = GetGridEXRow(internalRows.a(i));

			return rows;
		}

		/// <summary>
		/// Returns the total row for this GridEX.
		/// </summary>
		/// <returns>The total row, or null if there is none.</returns>
		public GridEXRow GetTotalRow()
		{
            if (this.arg != null && arg.m())
            {
                JNSBG totalRow = this.are.a().d();
                return this.GetGridEXRow(totalRow);
            }
            return null;
		}

		internal GridEXRow GetGridEXRow(JNSBG row, bool prepare)
		{
			if (prepare)
				this.a(row);

			return GetGridEXRow(row);
		}

		internal void InvalidateRow(GridEXRow row)
		{
			GridEXRow cachedRow = ato.a(row.a());
			if (cachedRow == row)
			{
				row.blg = true;
				ato.d();
				n();
			}
		}

		internal GridEXRow GetGridEXRow(JNSBG internalRow)
		{
			if (atq != null && internalRow == atq.a())
			{
				return atq;
			}

			if (internalRow == null)
				return null;

			GridEXRow row = ato.a(internalRow);
			if (row == null)
			{
				if (internalRow.a() == InternalRowType.FilterRow)
					row = this.GetFilterRow();
				else if (atq != null && internalRow == atq.a())
					row = atq;
				else
				{
					row = new GridEXRow(internalRow, this);

					if (internalRow.a() != InternalRowType.NewRecord)
						OnLoadingRow(new RowLoadEventArgs(row));

					ato.a(row);
				}
			}

			return row;
		}

		internal GridEXRow GetFilterRow()
		{
			if (this.atp == null && this.are.a().c() != null)
				this.atp = new GridEXRow(this.are.a().c(), this);
			return this.atp;
		}

        /// <summary>
        /// Gets the filter row of the control.
        /// </summary>
		[Browsable(false)]
		public GridEXRow FilterRow
		{
			get
			{
				return this.atp;
			}
		}
		#endregion

		private int GetLayoutCount()
		{
			if (base.i().c() <= 0)
				return 1;
			return base.i().c();
		}

		/// <summary>
		/// Determines whether the specified key is a regular input key or a special key that requires
		/// preprocessing.
		/// </summary>
		/// <param name="keyData">One of the <see cref="Keys"/> values.</param>
		/// <returns>
		/// True if the specified key is a regular input key; otherwise, false.
		/// </returns>
		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Down:
				case Keys.Up:
				case Keys.Left:
				case Keys.Right:
				case Keys.Home:
				case Keys.End:
				case Keys.F2:
					return true;
			}
			return base.IsInputKey(keyData);
		}
				
	}
}
