/*
 * Exposes the grid's table-view options, field chooser access, cell geometry queries and the logic
 * that cancels an unsaved new record. Most option setters validate the enum, fold a Default value
 * into a concrete one, store it in a private field, then call DoRecalc, UpdateRowHeights or
 * Invalidate depending on whether layout, row heights or only painting is affected. Internal __Get
 * helpers turn the stored InheritableBoolean values into plain booleans for the rest of the
 * control. Cell queries force drawing before they read layout items. Pending edits to the record
 * held in azy are committed through UpdateData before options that could lose them are changed.
 */
namespace Janus.Windows.GridEX
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using Janus.Windows.GridEX.Design;
	using Janus.Windows.GridEX.Internal;
	using Janus.Windows.GridEX.EditControls;
	using Janus.Windows.Common;
	using Janus.Windows.Common.Layouts;

	public partial class GridEX : ScrollableBase, ISupportInitialize, IFormatStyleOwner, IJanusXmlLayoutsSupport, IJanusControl, ITextBoxOwner
	{
        #region Methods
		/// <summary>
		/// Move to the new record position of the current table.
		/// </summary>
		public void MoveToNewRecord()
		{
			// Already on the new record row of a table that is adding records, so there is nothing
			// to commit or move.
			if (azy != null && azy.Table != null &&
				azy.Table.IsAddingNewRecords && azy.RowType == RowType.NewRecord)
			{
				return;
			}

			// Pending edits must be committed first; if UpdateData fails the method leaves
			// everything as it is.
			if (UpdateData())
			{
				JNSBF position = axm.GetCalculator().GetNewRecordPosition();
				// Only a new record position in the current table leads to SetColumnLayout; a null
				// position or one in another table does nothing further.
				if (position != null && IsCurrentTablePosition(position.Table))
				{
					SetColumnLayout();
				}
			}
		}
		/// <summary>
		/// Requires table view and sets up the chooser for axo with the table list enabled. The
		/// chooser form is created once and reused by later calls until FieldChooserClosed disposes
		/// it.
		/// </summary>
		public GridEXFieldChooser ShowFieldChooser()
		{
			if (axx != View.TableView)
			{
				throw new InvalidOperationException();
			}

			CreateFieldChooser();

			bbg.SetupFieldChooser(this, axo, true);

            return bbg;
		}
		/// <summary>
		/// Same as the parameterless overload, but the owner form is assigned before setup.
		/// </summary>
		public GridEXFieldChooser ShowFieldChooser(System.Windows.Forms.Form owner)
		{
			if (axx != View.TableView)
			{
				throw new InvalidOperationException();
			}

			CreateFieldChooser();

			bbg.Owner = owner;
			bbg.SetupFieldChooser(this, axo, true);
			return bbg;
		}
		/// <summary>
		/// Shows the <see cref="Janus.Windows.GridEX.GridEXFieldChooser"/> control on the specified owner window.
		/// </summary>
		/// <param name="owner">The <see cref="System.Windows.Forms.Form"/> object owning the <see cref="Janus.Windows.GridEX.GridEXFieldChooser"/> object.</param>
		public GridEXFieldChooser ShowFieldChooser(System.Windows.Forms.Form owner, string caption)
		{
			if (axx != View.TableView)
			{
				throw new InvalidOperationException();
			}

			CreateFieldChooser();

			// Owner and caption are both assigned before SetupFieldChooser runs.
			bbg.Owner = owner;
			bbg.Text = caption;
			bbg.SetupFieldChooser(this, axo, true);
			return bbg;
		}
		/// <summary>
		/// Shows the <see cref="Janus.Windows.GridEX.GridEXFieldChooser"/> control on the specified owner window.
		/// </summary>
		/// <param name="owner">The <see cref="System.Windows.Forms.Form"/> object owning the <see cref="Janus.Windows.GridEX.GridEXFieldChooser"/> object.</param>
		public GridEXFieldChooser ShowFieldChooser(System.Windows.Forms.Form owner, string caption, GridEXTable table, bool showTableList)
		{
			// A table from another grid is rejected before the view check; a null table is allowed
			// and passed on to SetupFieldChooser as it is.
			if (table != null && table.GridEX != this)
			{
				throw new ArgumentException();
			}
			if (axx != View.TableView)
			{
				throw new InvalidOperationException();
			}

			CreateFieldChooser();

			bbg.Owner = owner;
			bbg.Text = caption;
			// Unlike the other overloads, the caller chooses the table and whether the table list
			// is offered, instead of axo and true.
			bbg.SetupFieldChooser(this, table, showTableList);
            return bbg;
		}
		/// <summary>
		/// Hides the field chooser control if it is visible.
		/// </summary>
		public void HideFieldChooser()
		{
			// Does nothing when no chooser has been created. Closing leaves bbg set here; only
			// FieldChooserClosed disposes it and sets it to null.
			if (bbg != null)
			{
				bbg.Close();
			}
		}
		/// <summary>
		/// Lazily creates the single chooser held in bbg; an existing one is kept, so repeated Show
		/// calls do not build a second form.
		/// </summary>
		private void CreateFieldChooser()
		{
			if (bbg == null)
			{
				bbg = new GridEXFieldChooser();
				// Keeps the chooser form from getting its own taskbar button.
				bbg.ShowInTaskbar = false;
			}
		}
		/// <summary>
		/// Returns false both when no chooser exists and when one exists but is hidden.
		/// </summary>
		public bool IsFieldChooserVisible()
		{
			if (bbg != null && bbg.Visible == true)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Raises the closed event before the chooser is disposed, then clears bbg so that
		/// CreateFieldChooser builds a fresh instance on the next Show call.
		/// </summary>
		internal void FieldChooserClosed()
		{
			OnFieldChooserClosed(EventArgs.Empty);
			if(bbg != null)
			{
				bbg.Dispose();
			}
			bbg = null;
		}
		/// <summary>
		/// Gets or sets a value indicating whether columns are automatically sized to fit on the client width.
		/// </summary>
		[ DefaultValue( false ), Category( "Table View" )]
		[ Description( "Indicates whether columns are automatically sized to fit on the client width." )]
		public bool ColumnAutoResize
		{
			get { 
				return this.bbh; 
			}
			set { 
				// Only a real change triggers the layout update; assigning the same value does
				// nothing.
				if (this.bbh != value)
				{
					this.bbh = value;
					this.UpdateForceHorizontalScroll();
				}
			}
		}
		/// <summary>
		/// Marks every table's column layout dirty and recalculates, but only in table view and
		/// only while auto-resize (bbh) is on; switching auto-resize off does no recalculation
		/// here.
		/// </summary>
		private void UpdateForceHorizontalScroll()
		{
			if (axx == View.TableView && bbh)
			{
				foreach (GridEXTable table in bab)
				{
					table.ColumnsLayoutDirty = true;
				}
				DoRecalc(true);
			}
		}
		/// <summary>
		/// Gives other internal code the same calculator from axm that MoveToNewRecord and
		/// RecordCount query.
		/// </summary>
		internal JNSCU __GetCalculator()
		{
			return axm.GetCalculator();
		}
		/// <summary>
		/// Hidden from the property grid, the code editor's member list and designer serialization;
		/// values pass straight through to the base control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new System.Drawing.Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor = value;
			}
		}
		/// <summary>
		/// Hidden the same way as ForeColor; the grid's Text is the base control's Text unchanged.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		public new string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}
		/// <summary>
		/// Only drop-downs raised by bae are handled. EnsureVisible runs first, then the public
		/// drop-down event is raised with bae's column unless azy is a filter row.
		/// </summary>
		private void OnDropDown(object sender, EventArgs e)
		{
			if (sender == bae)
			{
				EnsureVisible();
				if (azy.RowType != RowType.FilterRow)
				{
					OnDropDown(new ColumnActionEventArgs(bae.Column));
				}
			}
		}
		/// <summary>
		/// Indicates whether the cell at the specified position is visible.
		/// </summary>
		public bool IsCellVisible(int rowPosition, int colPosition)
		{
			// Resolves the column through axo's columns, whereas the matching GetCellBounds
			// overload resolves it through the row's own table.
			GridEXColumn column = axo.Columns.GetColumnInPosition(colPosition);
			return IsCellVisible(rowPosition, column);
		}
		/// <summary>
		/// Indicates whether the cell at the specified position is visible.
		/// </summary>
		public bool IsCellVisible(int rowPosition, GridEXColumn column)
		{
			// Draw is called repeatedly until ayb becomes true; the item lookups below depend on
			// the layout that Draw produces.
			while (!ayb)
			{
				Draw();
			}

			GridEXRow row = GetRow(rowPosition);
			JNSCK item = GetVisibleItem(row,column);
			// A row or column without a layout item counts as not visible, and so does an empty
			// layout item.
			if (item != null && item.LayoutType != LayoutItemType.EmptyItem)
			 {
				Rectangle cellRectangle = item.CellRectangle;
				cellRectangle = ConvertRectangle(cellRectangle, item.Table);
				Rectangle displayRectangle = ClientRectangle;
				// Only horizontal overlap is tested, and partial overlap counts as visible.
				// Example: with a client area from 0 to 500, a cell from 480 to 600 is visible,
				// while one starting at 501 is not.
				if (cellRectangle.Left > displayRectangle.Right ||
					cellRectangle.Right < displayRectangle.Left)
				{
					return false;
				}
				return true;
			}
			return false;
		}
		/// <summary>
		/// Gets the bounding rectangle of a celll at the specified posoition.
		/// </summary>
		public Rectangle GetCellBounds(int rowPosition, int colPosition)
		{
			GridEXRow row = GetRow(rowPosition);

			// The column is taken from the row's own table, so a row of a child table resolves the
			// position against that table's columns.
			GridEXColumn column = row.Table.Columns.GetColumnInPosition(colPosition);
			return GetCellBounds(rowPosition, column);
		}
		/// <summary>
		/// Gets the bounding rectangle of a celll at the specified posoition.
		/// </summary>
		public Rectangle GetCellBounds(int rowPosition, GridEXColumn column)
		{
			while (!ayb)
			{
				Draw();
			}

			GridEXRow row = GetRow(rowPosition);
			// A null column asks for the whole row: the first item in ayd whose Row matches is
			// used, and Rectangle.Empty is returned if the row has no item there.
			if (column == null)
			{
				JNSCJ rowItem = null;
				foreach(JNSCJ temp in ayd)
				{
					if (temp.Row == row)
					{
						rowItem = temp;
						break;
					}
				}

				if (rowItem == null)
				{
					return Rectangle.Empty;
				}

				// Row bounds are converted but not clipped against the client area, unlike in the
				// cell branch below.
				Rectangle r = rowItem.AbsoluteBounds();
				r = ConvertRectangle(r, true);
				return r;
			}
			else
			{
				JNSCK item = GetVisibleItem(row, column);
				if (item != null && item.LayoutType != LayoutItemType.EmptyItem)
				{
					Rectangle r = item.CellRectangle;
					r = ConvertRectangle(r, item.Table);
					Rectangle r1 = ClientRectangle;
					// A cell lying entirely left or right of the client area gives
					// Rectangle.Empty, the same horizontal test that IsCellVisible uses.
					if (r.Left > r1.Right || r.Right < r1.Left)
					{
						return Rectangle.Empty;
					}
					return r;
				}
				return Rectangle.Empty;
			}
		}
		private bool IsCellPartiallyVisible(int rowPosition, GridEXColumn column)
		{
			return false;
		}
		private bool IsCellFullyVisible(int rowPosition, GridEXColumn column)
		{
			// Disposed grids, null or hidden columns and undisplayable row positions give false
			// before any layout is built.
			if (this.IsDisposed || this.Disposing) return false;
			if (column == null || !column.Visible)
			{
				return false;
			}
			// row can be -1 (for table headers)
			if (rowPosition != -1)
			{
				if (!this.IsDispayableRowPosition(rowPosition))
				{
					return false;
				}
			}

			// A column owned by another grid is treated as an error rather than as a false result.
			if (column.Table.GridEX != this)
			{
				throw new InvalidOperationException();
			}

			GridEXFormatStyle style = GetStyle(column.Table);

			System.Drawing.Graphics g = CreateGraphics();
			// Builds a fresh layout for the column's table with a temporary Graphics, which is
			// only needed for measuring and is disposed right afterwards.
			JNSCJ testItem = column.Table.CalculateLayout(g, null, null, style, GetLayoutOptions());

			g.Dispose();
			g = null;

			foreach (JNSCK gridItem in testItem.Items)
			{
				if (gridItem.Column == column)
				{
					Rectangle cellBounds = this.ConvertRectangle(gridItem.CellRectangle, gridItem.Table);

					// Unlike IsCellVisible, this requires the cell to lie fully inside the client
					// area. The first item for the column decides, and if no item matches, the
					// loop falls through to true.
					if (this.ClientRectangle.Contains(cellBounds))
					{
						break;
					}
					return false;
				}
			}
			style.ReleaseResources();
			return true;
		}

		/// <summary>
		/// Indicates whether columns are hidden when grouping by them.
		/// </summary>
		[ Category( "Behavior" )]
		[ Description( "Indicates whether columns are hidden when grouping by them." )]
		[ DefaultValue( InheritableBoolean.False )]
		public InheritableBoolean HideColumnsWhenGrouped
		{
			get { 
				return this.bbi;
			}
			set
			{
				// Default is folded into False, so the getter never returns Default; every
				// assignment recalculates, even when the value is unchanged.
				if(!Enum.IsDefined(typeof(InheritableBoolean), value)) throw new InvalidEnumArgumentException();
				if(value == InheritableBoolean.Default) value = InheritableBoolean.False;

				this.bbi = value;
				this.DoRecalc(true);
			}
		}
		internal bool __GetHideColumnsWhenGrouped()
		{
			// Only an explicit True enables hiding; False gives false.
			InheritableBoolean res = this.HideColumnsWhenGrouped;
			if (res == InheritableBoolean.True)
				return true;
			return false;
		}
		/// <summary>
		/// Indicates whether columns are hidden when the user drops them outside the control.
		/// </summary>
		[ DefaultValue( InheritableBoolean.False )]
		[ Category( "Behavior" )]
		[ Description( "Indicates whether columns are hidden when the user drops them outside the control." )]
		public InheritableBoolean AllowRemoveColumns
		{
			get { 
				return this.bbj;
			}
			set 
			{
				if(!Enum.IsDefined(typeof(InheritableBoolean), value)) throw new InvalidEnumArgumentException();
				// Default becomes False; the value is only stored, with no recalculation or
				// repaint.
				if(value == InheritableBoolean.Default) value = InheritableBoolean.False;
				this.bbj = value;
			}
		}
		internal bool __GetAllowRemoveColumns()
		{
			InheritableBoolean res = this.AllowRemoveColumns;
			if (res == InheritableBoolean.True)
				return true;
			return false;
		}
		/// <summary>
		/// Indicates whether the user can add rows.
		/// </summary>
		[ DefaultValue( InheritableBoolean.False )]
		[ Category( "Edit" )]
		[ Description( "Indicates whether the user can add rows." )]
		public InheritableBoolean AllowAddNew
		{
			get { 
				return this.bbk;
			}
			set
			{
				// The new value is stored before UpdateAddNewRecord runs. If that returns false,
				// the old value is put back and InvalidOperationException is thrown, so the
				// property never keeps a value whose commit failed.
				if(!Enum.IsDefined(typeof(InheritableBoolean), value)) throw new InvalidEnumArgumentException();
				if(value == InheritableBoolean.Default) value = InheritableBoolean.False;
				if(this.bbk != value)
				{
					InheritableBoolean oldValue = this.bbk;
					this.bbk = value;
					if(!UpdateAddNewRecord(null))
					{
						this.bbk = oldValue;
						throw new InvalidOperationException();
					}

					// Row heights are refreshed only after a successful change.
					this.UpdateRowHeights();
				}
			}
		}
		/// <summary>
		/// Returns false only when azy is a new record row, CurrentTable reports no pending new
		/// record, the table argument is null or CurrentTable, and UpdateData fails. When
		/// UpdateData succeeds the grid moves to row 0; every other case returns true without doing
		/// anything.
		/// </summary>
		internal bool UpdateAddNewRecord(GridEXTable table)
		{
			if (azy != null && azy.RowType == RowType.NewRecord)
			{
				if (!CurrentTable.IsNewRecordPending())
				{
					if (table == null || table == CurrentTable)
					{
						// commit the data for this record
						if (this.UpdateData())
						{
							this.SetRow(0);
							return true;
						}
						return false;
					}
				}
			}
			return true;
		}
		internal bool __GetAllowAddNew()
		{
			InheritableBoolean res = this.AllowAddNew;
			if (res == InheritableBoolean.True)
				return true;
			return false;
		}
		/// <summary>
		/// Determines whether row headers are shown.
		/// </summary>
		[ Category( "Table View" )]
		[ Description( "Determines whether row headers are shown." )]
		[ DefaultValue( InheritableBoolean.False )]
		public InheritableBoolean RowHeaders
		{
			get { 
				return this.bbl;
			}
			set
			{
				// Unlike most options here, Default is stored as given; __GetRowHeaders then
				// treats it as false.
				if(!Enum.IsDefined(typeof(InheritableBoolean), value)) throw new InvalidEnumArgumentException();
				if (this.bbl != value)
				{
					this.bbl = value;
					// With bbh (ColumnAutoResize) on, every table's column layout is marked dirty
					// before the recalculation, as UpdateForceHorizontalScroll does.
					if (this.bbh)
					{
						if (bab != null)
						{
							foreach (GridEXTable table in bab)
							{
								table.ColumnsLayoutDirty = true;
							}
						}
					}
					this.DoRecalc(true);
				}
			}
		}
		internal bool __GetRowHeaders()
		{
			InheritableBoolean res = this.RowHeaders;
			if (res == InheritableBoolean.True)
				return true;
			return false;
		}
		/// <summary>
		/// Indicates whether the user can delete rows.
		/// </summary>
		[ DefaultValue( InheritableBoolean.False )]
		[ Category( "Edit" )]
		[ Description( "Indicates whether the user can delete rows." )]
		public InheritableBoolean AllowDelete
		{
			get { 
				return this.bbm;
			}
			set
			{
				if(!Enum.IsDefined(typeof(InheritableBoolean), value)) throw new InvalidEnumArgumentException();
				// Default becomes False; the value is only stored, with no repaint.
				if(value == InheritableBoolean.Default) value = InheritableBoolean.False;
				if (this.bbm != value)
				{
					this.bbm = value;
				}
			}
		}
		internal bool __GetAllowDelete()
		{
			InheritableBoolean res = this.AllowDelete;
			if (res == InheritableBoolean.True)
				return true;
			return false;
		}
		/// <summary>
		/// Indicates whether the user can edit rows.
		/// </summary>
		[ DefaultValue( InheritableBoolean.True )]
		[ Category( "Edit" )]
		[ Description( "Indicates whether the user can edit rows." )]
		public InheritableBoolean AllowEdit
		{
			get { 
				return this.bbn;
			}
			set
			{
				if(!Enum.IsDefined(typeof(InheritableBoolean), value)) throw new InvalidEnumArgumentException();
				// Default becomes True, matching this property's declared default.
				if(value == InheritableBoolean.Default) value = InheritableBoolean.True;
				if (this.bbn != value)
				{
					// Turning editing off first commits pending changes; if UpdateData fails, the
					// property keeps its old value and throws. Turning editing on needs no commit.
					if (value == InheritableBoolean.False && UpdateData() == false)
					{
						throw new InvalidOperationException();
					}
					this.bbn = value;
					Invalidate();
				}
			}
		}
		internal bool __GetAllowEdit()
		{
			InheritableBoolean res = this.AllowEdit;
			// Anything other than False counts as editable.
			if (res == InheritableBoolean.False)
				return false;
			return true;
		}
		[ Category( "Table View" ), DefaultValue( InheritableBoolean.True )]
		[ Description( "Indicates whether column headers are visible or hidden." )]
		public InheritableBoolean ColumnHeaders
		{
			get
			{
				return this.bbo;
			}
			set
			{
				if(!Enum.IsDefined(typeof(InheritableBoolean), value)) throw new InvalidEnumArgumentException();
				// Default becomes True; a change triggers a full recalculation.
				if(value == InheritableBoolean.Default) value = InheritableBoolean.True;
				
				if(this.bbo != value)
				{
					this.bbo = value;
					this.DoRecalc(true);
				}
			}
		}
		internal bool __GetColumnHeaders()
		{
			InheritableBoolean res = this.ColumnHeaders;
			if (res == InheritableBoolean.False)
				return false;
			return true;
		}
		[ Category( "Table View" ), DefaultValue( InheritableBoolean.True )]
		[ Description( "Indicates whether column set headers are visible or hiddden." )]
		public InheritableBoolean ColumnSetHeaders
		{
			get
			{
				return this.bbp;
			}
			set
			{
				if(!Enum.IsDefined(typeof(InheritableBoolean), value)) throw new InvalidEnumArgumentException();

				if(value == InheritableBoolean.Default) value = InheritableBoolean.True;
				if(this.bbp != value)
				{
					this.bbp = value;
					this.DoRecalc(true);
				}
			}
		}
		internal bool __GetCSH()
		{
			// Column set headers are shown unless the stored value is explicitly False.
			InheritableBoolean res = this.ColumnSetHeaders;
			if (res == InheritableBoolean.False)
				return false;
			return true;
		}
		[ Category( "Table View" ), DefaultValue( ColumnSetNavigation.Row ) ]
		[Description( "Determines the navigation mode in tables using column sets." )]
		public ColumnSetNavigation ColumnSetNavigation
		{
			get
			{
				return this.bbq;
			}
			set
			{
				if (!Enum.IsDefined(typeof(ColumnSetNavigation), value))
				{
					throw new System.ComponentModel.InvalidEnumArgumentException();
				}

				// A change resets the column set state of every table in bab through XReset; no
				// recalculation or repaint is requested here.
				if (value != this.bbq)
				{
					this.bbq = value;

					foreach (GridEXTable table in this.bab)
					{
						table.ColumnSets.XReset();
					}
				}
			}
		}
		internal System.Drawing.Color __GetGridLineColor()
		{
			// A themed visual style scheme supplies its own grid line color and overrides bbr; the
			// GridLineColor getter still returns bbr in that case.
			if (visualStyles.GetManager().GetScheme().IsThemed)
			{
				return visualStyles.GetManager().GetScheme().GetColorTable().GetColor(GridColors.Gridline);
			}
			return bbr;
		}
		/// <summary>
		/// Gets or sets the color used to draw grid lines.
		/// </summary>
		/// <exception cref="System.ArgumentException">The supplied color structure has an alpha value other than 255 (full).</exception>
		[
		 Category( "Appearance" ),
		 Description( "The color used to draw grid lines.")
		]
		public System.Drawing.Color GridLineColor
		{
			get
			{
				return bbr;
			}
			set
			{
				// Only fully opaque colors are accepted; for example, Color.FromArgb(128, 255, 0,
				// 0) throws.
				if (value.A != 255)
				{
					throw new ArgumentException();
				}
				if (!this.bbr.Equals(value))
				{
					bbr = value;
					Invalidate();
				}
			}
		}
		/// <summary>
		/// ResetGridLineColor and ShouldSerializeGridLineColor follow the Windows Forms designer
		/// convention: the color is serialized only when it differs from SystemColors.ControlDark,
		/// and a reset restores that color.
		/// </summary>
		public void ResetGridLineColor()
		{
			this.GridLineColor = SystemColors.ControlDark;
		}
		public bool ShouldSerializeGridLineColor()
		{
			return !this.bbr.Equals(SystemColors.ControlDark);
		}
		/// <summary>
		/// Gets or sets the visual style of grid lnes.
		/// </summary>
		/// <value>Specifies the new visual style for the grid lines.</value>
		/// <remarks>These lines are drawn between cells and between columns</remarks>
		[ 
		 Category( "Appearance" ),
		 Description( "Indicates how lines lines between cells are drawn."), 
		 DefaultValue( GridLines.Both ) 
		]
		public GridLines GridLines
		{
			get
			{
				return bbs;
			}
			set
			{
				// Default is stored unchanged and resolved to Both by __GetGridLines. A change
				// recalculates layout, whereas a GridLineStyle change only repaints.
				if (!Enum.IsDefined(typeof(GridLines), value)) throw new InvalidEnumArgumentException();
				if (bbs != value)
				{
					bbs = value;
					DoRecalc(true);
				}
			}
		}
		internal GridLines __GetGridLines()
		{
			if (this.bbs == GridLines.Default)
				return GridLines.Both;
			return this.bbs;
		}
		[ Category( "Appearance" ), DefaultValue( Janus.Windows.GridEX.GridLineStyle.SmallDots )]
		[ Description( "Determines how grid lines are drawn." )]
		public GridLineStyle GridLineStyle
		{
			get
			{
				return this.bbt;
			}
			set
			{
				if (!Enum.IsDefined(typeof(GridLineStyle), value)) throw new InvalidEnumArgumentException();
				// Default becomes SmallDots; a change only repaints.
				if (value == GridLineStyle.Default) value = GridLineStyle.SmallDots;
				if (this.bbt != value)
				{
					this.bbt = value;
					Invalidate();
				}
			}
		}
		[ Category( "Table View" ), DefaultValue( Janus.Windows.GridEX.GroupTotals.Never )]
		[ Description( "Determines when group total rows should be shown." )]
		public GroupTotals GroupTotals
		{
			get
			{
				return this.bbu;
			}
			set
			{
				// Default is kept as given here; a change rebuilds totals through
				// UpdateGroupTotals.
				if (!Enum.IsDefined(typeof(GroupTotals), value)) throw new InvalidEnumArgumentException();
				if (this.bbu != value)
				{
					this.bbu = value;
					this.UpdateGroupTotals();
				}
			}
		}
		internal GroupTotals __GetGroupTotals()
		{
			if (this.bbu == GroupTotals.Default)
				return GroupTotals.Default;
			return this.bbu;
		}
		[ Category( "Appearance" ), DefaultValue( Janus.Windows.GridEX.NewRowPosition.TopRow )]
		[ Description( "Indicates whether the new row should appear as the last row or in top of rows." )]
		public NewRowPosition NewRowPosition
		{
			get
			{
				return this.bbv;
			}
			set
			{
				if (!Enum.IsDefined(typeof(NewRowPosition), value)) throw new InvalidEnumArgumentException();
				// Default becomes TopRow; a change refreshes row heights and then recalculates
				// layout.
				if (value == NewRowPosition.Default) value = NewRowPosition.TopRow;
				if (this.bbv != value)
				{
					this.bbv = value;
					this.UpdateRowHeights();
					this.DoRecalc(true);
				}
			}
		}
		internal NewRowPosition __GetNewRowPosition()
		{
			if (this.bbv == NewRowPosition.Default)
				return NewRowPosition.TopRow;
			return this.bbv;
		}
		/// <summary>
		/// Indicates whether column headers should be drawn again in a table when the previous record is from another table.
		/// </summary>
		[ Category( "Table View" ), DefaultValue( InheritableBoolean.True )]
		[ Description( "Indicates whether column headers should be drawn again in a table when the previous record is from another table." )]
		public InheritableBoolean RepeatHeaders
		{
			get
			{
				return this.bbw;
			}
			set
			{
				if(!Enum.IsDefined(typeof(InheritableBoolean), value)) throw new InvalidEnumArgumentException();
				// Default becomes True; __GetRH likewise treats anything but False as true.
				if(value == InheritableBoolean.Default) value = InheritableBoolean.True;
				if(this.bbw != value)
				{
					this.bbw = value;
					this.DoRecalc(true);
				}
			}
		}
		internal bool __GetRH()
		{
			if (this.bbw == InheritableBoolean.False)
				return false;
			return true;
		}
		[ Category( "Table View" ), DefaultValue( InheritableBoolean.False )]
		[ Description( "Indicates whether a total row should be displayed at the end of the list." )]
		public InheritableBoolean TotalRow
		{
			get
			{
				return this.bbx;
			}
			set
			{
				if(!Enum.IsDefined(typeof(InheritableBoolean), value)) throw new InvalidEnumArgumentException();
				// Default is stored as given and __GetTR counts only True; a change refreshes row
				// heights without calling DoRecalc here.
				if(this.bbx != value)
				{
					this.bbx = value;
					this.UpdateRowHeights();
				}
			}
		}
		internal bool __GetTR()
		{
			if (this.bbx == InheritableBoolean.True)
				return true;
			return false;
		}

		internal void ResetVisibleFormatStyle(GridEXTable table)
		{
			// A null table resets every row in azw; otherwise only that table's rows are reset.
			// ApplyStyles is cleared on each reset row, and the grid is recalculated even when no
			// row matched.
			foreach (GridEXRow row in this.azw)
			{
				if (table == null || row.Table == table)
				{
					row.ResetVisibleFormatStyle();
					row.ApplyStyles = false;
				}
			}
			this.DoRecalc(true);
		}
		internal void ClearGroupTotals()
		{
			bool needDraw = false;
			// azw is copied into an array first, because RemoveRowPosition removes rows from azw
			// while the loop runs; iterating the copy keeps the enumeration unaffected.
			GridEXRow[] list = new GridEXRow[this.azw.Count];
			int i = 0;
			foreach (GridEXRow row in this.azw)
			{
				list[i] = row;
				i++;
			}
			foreach (GridEXRow row in list)
			{
				// Group footer and total rows are removed outright, while group header rows stay
				// and are only flagged with GroupTotalChanged.
				if (row.RowType == RowType.GroupFooter || row.RowType == RowType.TotalRow)
				{
					row.SetGroupTotalRow();
					this.RemoveRowPosition(row, true);
					needDraw = true;
				}
				if (row.RowType == RowType.GroupHeader)
				{
					row.GroupTotalChanged = true;
					needDraw = true;
				}
			}
			// Refresh always runs; DoRecalc runs only when a row was removed or flagged.
			this.azw.Refresh();

			if (needDraw)
				DoRecalc(true);
		}
		/// <summary>
		///  Gets or sets a value indicating whether the data of the current record has changed.
		/// </summary>
		/// <value>Indicates if the record has changed.</value>
		[ Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool DataChanged 
		{
			get 
			{ 
				// Filter rows never report changed data, and a null azy reports false.
				if (azy != null && azy.RowType != RowType.FilterRow)
				{
						return this.azy.DataChanged;
				}
				return false;
			}
			set
			{
				// Only a real change on an existing azy does anything; bae's drop-down is closed
				// first.
				if (azy != null && value != azy.DataChanged)
				{
					if (bae != null)
					{
						bae.DropDown(false);
					}
					
					// OnDataChanging can veto only a reset to false; its result is ignored when
					// value is true.
					if (!OnDataChanging(value) && value == false)
					{
						return;
					}

					azy.DataChanged = value;

					if (value == false)
					{
						// bam is forced to false during the cancel and restored afterwards,
						// whatever it was.
						bool oldFlag = this.bam;
						this.bam = false;

						// Cancelling a new record removes it entirely. bak stays true while the
						// removal runs. The edit is cancelled on the data row if it implements
						// IEditableObject, and axg moves to position 0 when it has items. The
						// current row index is remembered so that SetRow can return to it once the
						// new record is gone and azy is null.
						if (azy.RowType == RowType.NewRecord)
						{
							if (azy.Table.GetNewRowPosition() == NewRowPosition.BottomRow)
							{
								this.bak = true;

								azy.DataChanged = false;

								if (azy.DataRow is IEditableObject) ((IEditableObject)azy.DataRow).CancelEdit();
								if (axg.Count > 0) axg.Position = 0;

								int oldRow = this.Row;
								this.azy.GetRowPosition().GetOwnerList().RemoveNewRecord();

								azy = null;

								this.SetRow(oldRow);
								this.DoRecalc(true);
								
								this.bak = false;
							}
							else
							{
								// The top-row branch does the same, but also calls azy.CancelEdit
								// and detaches the data item from the row position before the new
								// record is removed.
								this.bak = true;

								azy.DataChanged = false;
								azy.CancelEdit();
								if (azy.DataRow is IEditableObject) ((IEditableObject) azy.DataRow).CancelEdit();
								if (axg.Count > 0) axg.Position = 0;
								azy.GetRowPosition().SetDataItem(null);
								int oldRow = this.Row;
								this.azy.GetRowPosition().GetOwnerList().RemoveNewRecord();

								azy = null;

								this.SetRow(oldRow);
								this.DoRecalc(true);
								
								this.bak = false;
							}
						}
						
						// restore the old flag value
						this.bam = oldFlag;
					}

					// SetData receives azy, which is null after a new record was cancelled; group
					// totals are cleared after every change.
					this.SetData(azy);
					this.ClearGroupTotals();
				}
			}
		}
		/// <autogen category="Behavior" />
		[ Obsolete( "'CalendarNoneText' will be removed in future versions. Use GridEX.BuiltInTexts(GridEXBuiltInText.CalendarNoneButton) instead." ), Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public string CalendarNoneText
		{
			get
			{
				// Obsolete shortcut that reads and writes the BuiltInTexts entry for the
				// calendar's None button; CalendarTodayText does the same for the Today button.
				return this.BuiltInTexts[GridEXBuiltInText.CalendarNoneButton];
			}
			set
			{
				this.BuiltInTexts[GridEXBuiltInText.CalendarNoneButton] = value;
			}
		}
		/// <autogen category="Behavior" />
		[ Obsolete( "'CalendarTodayText' will be removed in future versions. Use GridEX.BuiltInTexts(GridEXBuiltInText.CalendarTodayButton) instead." ), Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public string CalendarTodayText
		{
			get
			{
				return this.BuiltInTexts[GridEXBuiltInText.CalendarTodayButton];
			}
			set
			{
				this.BuiltInTexts[GridEXBuiltInText.CalendarTodayButton] = value;
			}
		}

		[ DefaultValue( GroupMode.Expanded )]
		[ Category( "Table View" ), Description( "Determines whether groups are collapsed or expanded by default." )]
		public GroupMode GroupMode
		{
			get
			{
				return this.bby;
			}
			set
			{
				// Stored with no validation, recalculation or repaint; __GetGroupMode treats every
				// value except Collapsed as expanded.
				this.bby = value;
			}
		}
		internal bool __GetGroupMode()
		{
			if (this.bby == GroupMode.Collapsed)
				return false;
			return true;
		}

		[Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public int RecordCount
		{
			get
			{
				// Counts records through axm's calculator and gives 0 when axm is null; RowCount
				// instead returns axk.
				if (axm != null)
					return axm.GetCalculator().GetRowCount();
				return 0;
			}
		}
		[Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public int RowCount
		{
			get
			{
				return axk;
			}
		}
		/// <autogen category="Appearance" />
		[ Obsolete( "'RecordNavigatorText' will be removed in future versions. Use GridEX.BuiltInTexts(GridEXBuiltInText.RecordNavigator) instead." ), Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public string RecordNavigatorText
		{
			get
			{
				// The getter and setter both treat the navigator caption and separator as one
				// space-joined string.
				return this.GetRecordNavigatorText();
			}
			set
			{
				this.SetRecordNavigatorText(value);
			}
		}
		private string GetRecordNavigatorText()
		{
			if (this.recordNavigator != null)
			{
				// Joins caption and separator with one space, so caption "Record" and separator
				// "of" give "Record of"; without a navigator the text is empty.
				return this.recordNavigator.RecordCaption + ' ' + this.recordNavigator.RecordSeparator;
			}
			return string.Empty;
		}
		private void SetRecordNavigatorText(string value)
		{
			if(value == null) throw new ArgumentNullException();
            // Splits at the first space only, so "Record of total" gives caption "Record" and
            // separator "of total". With no space, the whole value is the caption and the
            // separator is empty; an empty value gives two empty strings.
            int index = value.IndexOf(' ');
			if (index == -1)
				index = value.Length;

			string recordCaption = value.Substring(0, index), tableRecordSeparator = String.Empty;
			if (index < value.Length)
				tableRecordSeparator = value.Substring(index + 1);
			// The value is checked and split even when there is no navigator, but then nothing is
			// stored.
			if (this.recordNavigator != null)
			{
				this.recordNavigator.RecordCaption = recordCaption;
				this.recordNavigator.RecordSeparator = tableRecordSeparator;
			}
		}
		internal void ResetExtraTexts()
		{
			// Reapplies the navigator text from bgs when bgs exists; the recalculation runs either
			// way.
			if (this.bgs != null)
			{
				this.SetRecordNavigatorText(this.bgs[GridEXBuiltInText.RecordNavigator]);

			}
			DoRecalc(true);
		}
		[Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public EditMode EditMode
		{
			get
			{
				// Edit mode is not stored; it is derived from whether bae exists.
				if (this.bae != null)
				{
					return EditMode.EditOn;
				}
				return EditMode.EditOff;
			}
			set
			{
				if (!Enum.IsDefined(typeof(EditMode), value))
				{
					throw new System.ComponentModel.InvalidEnumArgumentException();
				}

				// Assigning the current mode does nothing. EditOff ends editing through
				// FinishEditing, and EditOn starts it through StartEditing.
				if (this.EditMode != value)
				{
					if (value == EditMode.EditOff)
					{
						this.FinishEditing(false, '\0', false);
					}
					else
					{
						this.StartEditing();
					}
				}
			}
		}

		[ Category( "Behavior"), DefaultValue( true ), Description( "Determines whether the control should scroll its contents while the user drags the scroll thumb along the vertical scroll bar." )]
		public bool ContinuousScroll
		{
			get
			{
				return this.bbz;
			}
			set
			{
				// Only stored; nothing is recalculated or redrawn, and AllowColumnDrag behaves the
				// same way.
				this.bbz = value;
			}
		}
		[ DefaultValue( false ), Category( "Appearance" ), Description( "Indicates whether the control displays empty rows below the last row." )]
		public bool EmptyRows
		{
			get
			{
				return bca;
			}
			set
			{
				// A change recalculates layout so that the empty rows below the last row are added
				// or removed.
				if (bca != value)
				{
					bca = value;
					DoRecalc(true);
				}
			}
		}
		[ Category( "Behavior"), DefaultValue( true ), Description( "Indicates whether the user can drag columns." )]
		public bool AllowColumnDrag
		{
			get
			{
				return this.bcb;
			}
			set
			{
				this.bcb = value;
			}
		}
		[ DefaultValue( InheritableBoolean.True ), Category( "Table View" ), Description( "Indicates whether groups can be expanded and collapsed." )]
		public InheritableBoolean ExpandableGroups
		{
			get
			{
				return this.bcc;
			}
			set
			{
				// Default is stored as given; __GetExpandableGroups treats everything but False as
				// true.
				if(!Enum.IsDefined(typeof(InheritableBoolean), value)) throw new InvalidEnumArgumentException();

				if (this.bcc != value)
				{
					this.bcc = value;
					this.DoRecalc(true);
				}
			}
		}
		internal bool __GetExpandableGroups()
		{
			if (bcc == InheritableBoolean.False)
				return false;
			return true;
		}
		#endregion
	}
}
