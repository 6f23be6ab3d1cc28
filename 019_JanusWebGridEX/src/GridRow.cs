/*
 * Builds the table row that a grid renders for one of its rows, and decides what client-side
 * script that row carries. Each GridRow wraps a GridEXRow owner and reaches the grid, table, cells
 * and style classes only through it, so the owner passed to the constructor must be non-null
 * before any property is read. Indentation is summed recursively up the ParentRow chain, with each
 * ancestor adding its own share. The render helpers only queue attributes and inline styles on an
 * HtmlTextWriter, so they must run before the RenderBeginTag they are meant to decorate. Grid
 * settings pick the click behaviour: a server postback, an inline JavaScript call, or a numbered
 * handler call.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Janus.Web.GridEX.Internal;

namespace Janus.Web.GridEX
{
	/// <summary>
	/// Represents a GridRow control in a JanusGridEX control.
	/// </summary>
	internal partial class GridRow : WebControl , INamingContainer, IPostBackEventHandler
	{
		/// <summary>
		/// Source of every derived property below (Cells, Table, Grid, Row and the style classes);
		/// a null owner makes each of them throw.
		/// </summary>
		private GridEXRow owner;
		private bool created;
		internal GridEXRow sourceRow;
		internal bool expandedState;
		internal bool selectedState;
		/// <summary>
		/// Starts true, while the other flags start false by default.
		/// </summary>
		internal bool renderEnabled = true;
		internal bool dirty;

		/// <summary>
		/// Initialize a new instance of GridRow.
		/// </summary>
		public GridRow( GridEXRow rowOwner ) : base( HtmlTextWriterTag.Tr )
		{
			// View state tracking is switched on before anything is written, so values set after
			// construction, such as RowColumnIndex, are marked dirty and saved in view state.
			TrackViewState();
			this.owner = rowOwner;
		}

		internal int RowColumnIndex
		{
			get
			{
				// Must be set, or restored from view state, before it is read: unboxing a missing
				// entry throws instead of returning 0.
				return ( int ) ViewState[ "RowColumnIndex" ];
			}
			set
			{
				this.ViewState[ "RowColumnIndex" ] = value;
			}
		}

		private GridEXCellCollection Cells
		{
			get
			{
				return this.owner.Cells;
			}
		}

		private GridEXTable Table
		{
			get
			{
				return this.owner.Table;
			}
		}

		private GridEXTableControl GridInfo
		{
			get
			{
				// Used below as a keyed lookup for theme values such as ThemedFlatBorderColor, and
				// as the source of grid line colours.
				return this.Grid.a();
			}
		}

		private GridEX Grid
		{
			get
			{
				return this.owner.GridEX;
			}
		}

		private GridEXRow Row
		{
			get
			{
				return this.owner;
			}
		}

		private InternalStyleBase StyleClass
		{
			get
			{
				return ( ( IStyleClassOwner ) this.Row ).StyleClass;
			}
		}

		private InternalStyleBase SelectedStyleClass
		{
			get
			{
				return ( ( IStyleClassOwner ) this.Row ).SelectedStyleClass;
			}
		}

		internal bool HasChildState
		{
			get
			{
				// Exposes the protected HasChildViewState so RenderClientEvents can write 1 or 0
				// into the mouse handlers of a record row.
				return this.HasChildViewState;
			}
		}

		void IPostBackEventHandler.RaisePostBackEvent( string eventArgument )
		{
		}

		/// <summary>
		/// Sums indentation over the ancestor chain. Each ancestor contributes its own GetIndent, a
		/// record row in UseChildTables mode adds its table's Indent, and a group header adds
		/// GroupIndent, plus Indent when its parent is a record.
		/// </summary>
		internal int GetIndent()
		{
			int num = 0;
			if (this.owner.ParentRow != null)
			{
				// Recursing through the parent's GetIndent means a row three levels deep
				// accumulates the indents of all three ancestors, not only the nearest.
				num += this.owner.ParentRow.a().GetIndent();
			}
			if (this.owner.RowType == RowType.Record && this.owner.Table.HierarchicalMode == HierarchicalMode.UseChildTables)
			{
				num += GridEXHelper.GetUnitValue(this.Table.Indent);
			}
			// Example: Indent 16, GroupIndent 12, and a group header under a record whose own
			// indent is 16. The result is 16 from the parent, plus 16 because the parent is a
			// record, plus 12, giving 44.
			if (this.owner.RowType == RowType.GroupHeader)
			{
				if (this.owner.ParentRow != null && this.owner.ParentRow.RowType == RowType.Record)
				{
					num += GridEXHelper.GetUnitValue(this.Table.Indent);
				}
				num += GridEXHelper.GetUnitValue(this.Table.GroupIndent);
			}
			return num;
		}

		/// <summary>
		/// Unlike GetIndent, this adds no group terms. It adds the table Indent only when the grid
		/// is hierarchical and the table has child tables or a parent table. Ancestors still
		/// contribute through GetIndent, not GetRowIndent.
		/// </summary>
		private int GetRowIndent()
		{
			int num = 0;
			if (this.owner.ParentRow != null)
			{
				num += this.owner.ParentRow.a().GetIndent();
			}
			if (this.owner.RowType == RowType.Record && this.Grid.Hierarchical && this.Table.HierarchicalMode == HierarchicalMode.UseChildTables && (this.Table.ChildTables.Count > 0 || this.Table.ParentTable != null))
			{
				num += GridEXHelper.GetUnitValue(this.Table.Indent);
			}
			return num;
		}

		/// <summary>
		/// In hierarchical grids this property indicate the current level of indentation of rows in the table.
		/// </summary>
		internal int Indentation
		{
			get
			{
				int num = 0;
				num += this.GetRowIndent();
				// Table.c() is added on top of the row's own indent, so rows in the same table
				// share that offset.
				num += this.Table.c();
				return num;
			}
		}

		/// <summary>
		/// For RowClick and RowExpander, the result is a postback carrying the bare event name when
		/// Grid.b() is false. When interaction or Enabled is off, the postback argument becomes
		/// "RowClick$" or "RowExpander$" followed by owner.b(). Otherwise a client call is returned
		/// that loads or toggles child rows without a postback.
		/// </summary>
		internal string GetClientEventScript( string clientEvent )
		{
			if ( clientEvent == "RowClick" || clientEvent == "RowExpander" )
			{
				if ( ! this.Grid.b() )
				{
					// The "javascript:" prefix lets the returned string be used directly as a link
					// target or handler.
					return string.Format( "javascript:{0}" , this.Grid.Page.ClientScript.GetPostBackEventReference( this.Grid , clientEvent ) );
				}
				else if ( ! ( this.Grid.AllowUserInteraction && this.Grid.Enabled ) )
				{
					if ( clientEvent == "RowClick" )
					{
						return string.Format( "javascript:{0}" , this.Grid.Page.ClientScript.GetPostBackEventReference( this.Grid , string.Format( "RowClick${0}" , this.owner.b() ) ) );
					}
					else
					{
						return string.Format( "javascript:{0}" , this.Grid.Page.ClientScript.GetPostBackEventReference( this.Grid , string.Format( "RowExpander${0}" , this.owner.b() ) ) );
					}
				}
				else
				{
					if ( this.Grid.ChildLoadingMode == ChildLoadingMode.OnDemand )
					{
						if ( ! this.owner.Expanded )
						{
							if ( this.Grid.x() )
							{
								// Example: a collapsed row in OnDemand mode yields
								// loadChildRows('<owner.b()>', <Table.e()>, '<grid client ID>').
								// An expanded row yields the same call with a fourth argument,
								// false. When Grid.x() is true, the ScrollManager variant is used
								// instead.
								return string.Format( "return ScrollManager.loadChildRows('{0}', {1}, '{2}');" , this.owner.b() , this.owner.Table.e() , this.owner.GridEX.ClientID );
							}
							return string.Format( "return loadChildRows('{0}', {1}, '{2}');" , this.owner.b() , this.owner.Table.e() , this.owner.GridEX.ClientID );
						}
						else
						{
							if ( this.Grid.x() )
							{
								return string.Format( "return ScrollManager.loadChildRows('{0}', {1}, '{2}', false);" , this.owner.b() , this.owner.Table.e() , this.owner.GridEX.ClientID );
							}
							return string.Format( "return loadChildRows('{0}', {1}, '{2}', false);" , this.owner.b() , this.owner.Table.e() , this.owner.GridEX.ClientID );
						}
					}
					else
					{
						if ( ! this.owner.Expanded )
						{
							// Outside OnDemand mode, the same three-argument toggleChildRows call
							// is emitted whether or not the row is expanded.
							return string.Format( "toggleChildRows('{0}', {1}, '{2}');" , this.owner.b() , this.owner.Table.e() , this.owner.GridEX.ClientID );
						}
						else
						{
							return string.Format( "toggleChildRows('{0}', {1}, '{2}');" , this.owner.b() , this.owner.Table.e() , this.owner.GridEX.ClientID );
						}
					}
				}
			}
			else
			{
				// Every other event name becomes a postback to the grid that carries the whole
				// name as its argument, whatever Grid.b() returns.
				if ( ! this.Grid.b() )
				{
					return string.Format( "javascript:{0}" , this.Grid.Page.ClientScript.GetPostBackEventReference( this.Grid , clientEvent ) );
				}
				else
				{
					return string.Format( "javascript:{0}" , this.Grid.Page.ClientScript.GetPostBackEventReference( this.Grid , clientEvent ) );
				}
			}
		}

		private void RenderUrlAttributes( HtmlTextWriter writer )
		{
			// Needs UrlRow plus a non-empty member and format string. {0} in the format is filled
			// with that member's cell value; for example, a format go('{0}') with value 42 gives
			// the onclick go('42').
			if ( this.Table.UrlRow && ( this.Table.UrlRowMember != string.Empty && this.Table.UrlRowFormatString != string.Empty ) )
			{
				writer.AddAttribute( "onclick" , string.Format( this.Table.UrlRowFormatString , this.Cells[ this.Table.UrlRowMember ].Value ) );
				// No target attribute is written for an empty target or "_self".
				if ( this.Table.UrlRowTarget != string.Empty && this.Table.UrlRowTarget != "_self" )
				{
					writer.AddAttribute( "onclick_target" , this.Table.UrlRowTarget );
				}
			}
		}

		private void RenderDropDownAttributes( HtmlTextWriter writer )
		{
			// Only drop-down grids get these attributes; every other grid writes nothing here.
			GridEXDropDown gridEXDropDown = this.Grid as GridEXDropDown;
			if ( gridEXDropDown!= null )
			{
				// When a() is set, rendering is handed to it. Otherwise value and text attributes
				// are read from the ValueMember and DisplayMember columns, and each is skipped
				// when JNSBQ.a rejects the cell value.
				if(gridEXDropDown.a() != null)
				{
					gridEXDropDown.a().a(writer , this.Row);
				}
				else
				{
					object obj = this.Row.b(gridEXDropDown.Columns.b( gridEXDropDown.ValueMember ));
					if ( ! JNSBQ.a( obj ))
					{
						// The true argument makes HtmlTextWriter HTML-encode the value before it
						// is written.
						writer.AddAttribute( HtmlTextWriterAttribute.Value , JNSBQ.azh( obj ) , true );
					}
					obj = this.Row.b(gridEXDropDown.Columns.b( gridEXDropDown.DisplayMember ));
					if ( ! JNSBQ.a( obj ) )
					{
						writer.AddAttribute( "text" , JNSBQ.azh( obj ) , true );
					}
				}
			}
		}

		private void RenderThemedBorder( HtmlTextWriter writer , GridEXFormatStyle formatStyle , bool disabled )
		{
			// Disabled rows skip the themed border; otherwise this behaves like the two-argument
			// overload.
			if ( ! disabled )
			{
				// Only Flat appearance takes the themed border colour, and only when the grid
				// supplies one.
				if ( formatStyle.Appearance == Appearance.Flat && this.GridInfo[ "ThemedFlatBorderColor" ] != null )
				{
					writer.AddStyleAttribute( "border-Color" , this.GridInfo[ "ThemedFlatBorderColor" ].ToString() );
				}
			}
		}

		private void RenderThemedBorder( HtmlTextWriter writer , GridEXFormatStyle formatStyle )
		{
			if ( formatStyle.Appearance == Appearance.Flat && this.GridInfo[ "ThemedFlatBorderColor" ] != null )
			{
				writer.AddStyleAttribute( "border-Color" , this.GridInfo[ "ThemedFlatBorderColor" ].ToString() );
			}
		}

		private void ApplyAppearance( GridEXFormatStyle formatStyle )
		{
			// Returns without changes when formatStyle.t() is true. Otherwise it writes border
			// attributes for the four bevelled appearances, and every appearance that gets past
			// the check, including unlisted ones, reaches the formatStyle.a(true) call.
			if ( formatStyle.t() )
			{
				return;
			}
			switch ( formatStyle.Appearance )
			{
				case Appearance.Sunken :
				case Appearance.Raised :
					formatStyle.SetStyleAttribute( "border-Style" , formatStyle.o() );
					formatStyle.SetStyleAttribute( "border-BottomColor" , formatStyle.i() );
					formatStyle.SetStyleAttribute( "border-RightColor" , formatStyle.l() );
					formatStyle.SetStyleAttribute( "border-Color" , formatStyle.b() );
					formatStyle.SetStyleAttribute( "border-Width" , "1px" );
					break;
				case Appearance.SunkenLight :
					// SunkenLight sets colours and width but, unlike the other three cases, no
					// border style.
					formatStyle.SetStyleAttribute( "border-BottomColor" , formatStyle.i() );
					formatStyle.SetStyleAttribute( "border-RightColor" , formatStyle.l() );
					formatStyle.SetStyleAttribute( "border-Color" , formatStyle.b() );
					formatStyle.SetStyleAttribute( "border-Width" , "1px 1px 1px 1px" );
					break;
				case Appearance.RaisedLight :
					formatStyle.SetStyleAttribute( "border-Style" , formatStyle.o() );
					formatStyle.SetStyleAttribute( "border-BottomColor" , formatStyle.i() );
					formatStyle.SetStyleAttribute( "border-RightColor" , formatStyle.l() );
					formatStyle.SetStyleAttribute( "border-Color" , formatStyle.b() );
					formatStyle.SetStyleAttribute( "border-Width" , "1px 1px 1px 1px" );
					break;
			}
			formatStyle.a(true);
		}

		internal void ResetChildControls()
		{
			// Clearing the controls and child state and resetting ChildControlsCreated makes the
			// next EnsureChildControls rebuild the children from scratch.
			base.Controls.Clear();
			this.ClearChildState();
			this.ChildControlsCreated = false;
			return;
		}

		private void RenderAppearanceStyle( HtmlTextWriter writer , GridEXFormatStyle formatStyle )
		{
			// Custom appearance skips every border rule and goes straight to the layout rules
			// below.
			if ( formatStyle.Appearance != Appearance.Custom )
			{
				switch ( formatStyle.Appearance )
				{
					case Appearance.Raised :
						writer.AddStyleAttribute( "border-Style" , string.Format( "Solid" , System.Drawing.ColorTranslator.ToHtml( System.Drawing.SystemColors.GrayText ) ) );
						writer.AddStyleAttribute( "border-width" , string.Format( "1px" , System.Drawing.ColorTranslator.ToHtml( System.Drawing.SystemColors.GrayText ) ) );
						writer.AddStyleAttribute( HtmlTextWriterStyle.Padding , "0px 0px 0px 0px" );
						break;
					case Appearance.RaisedLight :
						writer.AddStyleAttribute( HtmlTextWriterStyle.Padding , "0px 0px 1px 1px" );
						break;
					case Appearance.Sunken :
						writer.AddStyleAttribute( "border-Style" , string.Format( "Solid" , System.Drawing.ColorTranslator.ToHtml( System.Drawing.SystemColors.Window ) ) );
						writer.AddStyleAttribute( "border-width" , string.Format( "1px" , System.Drawing.ColorTranslator.ToHtml( System.Drawing.SystemColors.Window ) ) );
						writer.AddStyleAttribute( "border-BottomColor" , string.Format( "{0}" , System.Drawing.ColorTranslator.ToHtml( System.Drawing.SystemColors.ControlDarkDark ) ) );
						writer.AddStyleAttribute( "border-RightColor" , string.Format( "{0}" , System.Drawing.ColorTranslator.ToHtml( System.Drawing.SystemColors.ControlDarkDark ) ) );
						writer.AddStyleAttribute( "border-Width" , "0px 0px 1px 1px" );
						break;
					case Appearance.SunkenLight :
						writer.AddStyleAttribute( "border-BottomColor" , string.Format( "{0}" , System.Drawing.ColorTranslator.ToHtml( System.Drawing.SystemColors.GrayText ) ) );
						writer.AddStyleAttribute( "border-width" , "0px 0px 1px 1px" );
						break;
					default:
						// The default case writes a border width only when Grid.o() is false, and
						// Outlook2003 leaves out the top border.
						if ( ! this.Grid.o() )
						{
							if ( this.Grid.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003 )
							{
								writer.AddStyleAttribute( "border-width" , "0px 0px 1px 1px" );
							}
							else
							{
								writer.AddStyleAttribute( "border-width" , "1px 0px 1px 1px" );
							}
						}
						break;
				}
			}
			if ( this.Grid.GroupRowVisualStyle != GroupRowVisualStyle.Outlook2003 )
			{
				// Fixed table layout is applied to every appearance except the Outlook2003 group
				// style.
				writer.AddStyleAttribute( "Table-Layout" , "Fixed" );
			}
			// When Grid.o() is false, the row fills its container at 100% width and hides
			// overflow. It also gets an ellipsis unless m() or k() is true.
			if ( ! this.Grid.o() )
			{
				writer.AddStyleAttribute( HtmlTextWriterStyle.Width , Unit.Percentage( 100 ).ToString() );
				writer.AddStyleAttribute( HtmlTextWriterStyle.Overflow , "Hidden" );
				if ( ! this.Grid.m() )
				{
					if ( ! this.Grid.k() )
					{
						writer.AddStyleAttribute( HtmlTextWriterStyle.TextOverflow , "ellipsis" );
					}
				}
			}
		}

		/// <summary>
		/// Three exclusive cases depend on Q() and x(). Neither set: grid click and double-click
		/// handlers plus, for record rows, mouse down and up handlers. Q() only: an active-row
		/// script, or a SelectRow postback when the grid is non-interactive but enabled. x() set:
		/// numbered handlers for record rows only.
		/// </summary>
		private void RenderClientEvents( HtmlTextWriter writer )
		{
			if ( ! this.Grid.Q() && ! this.Grid.x() )
			{
				if ( this.Grid.b() )
				{
					if ( this.Grid.AllowUserInteraction && this.Grid.Enabled )
					{
						string onClickClientHandler = string.Format( "JGfireClientEvtWithHandleArray (0, '{0}', '{1}', this);" , this.Row.e() , this.Grid.ClientID );
						writer.AddAttribute( HtmlTextWriterAttribute.Onclick , onClickClientHandler );
						// The click handler is copied into onclick_Core only when a client Click
						// handler is configured.
						if ( this.Grid.ClientEvents.Click.Length > 0 )
						{
							writer.AddAttribute( "onclick_Core" , onClickClientHandler );
						}
						if ( this.Grid.ClientEvents.DoubleClick.Length > 0 || this.Grid.O() )
						{
							string onDblClickClientHandler = string.Format( "JGfireClientEvtWithHandleArray (4, '{0}', '{1}', this);" , this.Row.e() , this.Grid.ClientID );
							writer.AddAttribute( "onDblClick_Core" , onDblClickClientHandler );
						}
						if ( this.Row.RowType == RowType.Record && this.GridInfo.o() != null )
						{
							// The third argument is 1 when the row control returned by Row.a() has
							// child view state, otherwise 0.
							writer.AddAttribute( "onmousedown" , string.Format( "JGfireClientEvtWithHandleArray (40, '{0}', '{1}', {2}, this);" , this.Row.e() , this.Grid.ClientID , this.Row.a().HasChildState ? 1 : 0 ) );
							writer.AddAttribute( "onmouseup" , string.Format( "JGfireClientEvtWithHandleArray (41, '{0}', '{1}', {2}, this);" , this.Row.e() , this.Grid.ClientID , this.Row.a().HasChildState ? 1 : 0 ) );
						}
					}
				}
			}
			else if ( this.Grid.Q() && ! this.Grid.x() && this.Grid.SelectionMode != SelectionMode.NoSelection )
			{
				if ( this.Grid.b() && this.Grid.AllowUserInteraction && this.Grid.Enabled )
				{
					string returnResult = string.Empty;
					// Adding the row to the grid's controls gives it a UniqueID before the ID is
					// used. Splitting on ':' and joining with '_' turns "a:b:c" into "a_b_c",
					// which serves as the script object name.
					if ( this.UniqueID == null )
					{
						this.Grid.Controls.Add( this );
					}
					returnResult = string.Join("_", this.UniqueID.Split(':'));

					string onClickClientHandler = string.Format( "{0}.setActiveRow(this); JGfireClientEvtWithHandleArray (0, '{1}', '{2}', this);" , returnResult , this.Row.e() , this.Grid.ClientID  );
					writer.AddAttribute( HtmlTextWriterAttribute.Onclick , onClickClientHandler );
					if ( this.Grid.ClientEvents.DoubleClick.Length > 0 || this.Grid.O() )
					{
						string onDblClickClientHandler = string.Format( "JGfireClientEvtWithHandleArray (4, '{0}', '{1}', this);" , this.Row.e() , this.Grid.ClientID );
						writer.AddAttribute( "onDblClick_Core" , onDblClickClientHandler );
					}
				}
				else if ( this.Grid.Enabled )
				{
					// Passing a whole __doPostBack snippet as the event name sends it down the
					// non-row branch of GetClientEventScript, which wraps that string as the
					// postback argument.
					writer.AddAttribute( HtmlTextWriterAttribute.Onclick , this.GetClientEventScript( string.Format( "javascript:__doPostBack('{0}','SelectRow');" , this.Row.b() ) ) );
				}
			}
			if ( this.Grid.x() && this.Row.RowType == RowType.Record )
			{
				string scrollingClientEventID = this.Grid.ClientID;
				if ( this.Grid.Q() )
				{
					// The postback targets this row control, which implements
					// IPostBackEventHandler, with the argument "RowSelection"; escaping keeps the
					// reference valid inside the quoted script literal.
					writer.AddAttribute( "onclick" ,
						string.Format( "HandleJsArray (83 , '{0}' ) ;" , GridEXHelper.EscapeScriptLiteral( this.Grid.Page.ClientScript.GetPostBackEventReference( this , "RowSelection" ) ) ) );
				}
				else if ( this.Grid.k() || this.Grid.j() )
				{
					writer.AddAttribute( HtmlTextWriterAttribute.Onclick , "Javascript:HandleJsArray ( 84 );" );
				}
				else
				{
					writer.AddAttribute( "onclick" , "HandleJsArray ( 85 ) ;" );
				}
				// Both the normal and the selected class names are passed, so the handlers can
				// switch between them on mouse down and up.
				writer.AddAttribute( "onmousedown" , string.Format( "javascript:HandleJsArray(75 , '{0}' , '{1}' ) ;" , this.StyleClass.ClassName , this.SelectedStyleClass.ClassName ) );
				writer.AddAttribute( "onmouseup" , string.Format( "javascript:HandleJsArray(76 , '{0}' , '{1}' ) ;" , this.StyleClass.ClassName , this.SelectedStyleClass.ClassName ) );
			}
		}

		private void RenderGroupRowClientEvents( HtmlTextWriter writer )
		{
			// Group rows get click handlers whenever Grid.b() is true, with no interaction or
			// Enabled check.
			if ( this.Grid.b() )
			{
				string onClickClientHandler = string.Format( "JGfireClientEvtWithHandleArray( 0, '{0}', '{1}', this);" , this.Row.e() , this.Grid.ClientID );
				writer.AddAttribute( HtmlTextWriterAttribute.Onclick , onClickClientHandler );
				if ( this.Grid.ClientEvents.Click.Length > 0 )
				{
					writer.AddAttribute( "onclick_Core" , onClickClientHandler );
				}
				if ( this.Grid.ClientEvents.DoubleClick.Length > 0 )
				{
					string onDblClickClientHandler = string.Format( "JGfireClientEvtWithHandleArray( 4, '{0}', '{1}');" , this.Row.e() , this.Grid.ClientID );
					writer.AddAttribute( "onDblClick_Core" , onDblClickClientHandler );
				}
			}
		}

		/// <summary>
		/// Render the content of the <see cref="ColumnSetCell"/> control.
		/// </summary>
		/// <param name="writer">HtmlTextWriter output object where drawing will occur.</param>
		private void RenderColumnSetCell( HtmlTextWriter writer , GridEXColumnSet columnSet , int columnIndex , int rowIndex )
		{
			// column may be null; such a cell gets no vertical-align or width and still renders as
			// an empty cell.
			GridEXColumn column = columnSet.a(columnIndex);
			writer.AddAttribute( "index" , columnIndex.ToString() );
			switch ( this.Table.a() )
			{
				case GridLines.Both :
					writer.AddStyleAttribute( "border-Color" , string.Format( "{0}" , System.Drawing.ColorTranslator.ToHtml( this.GridInfo.a() ) ) );
					writer.AddStyleAttribute( "border-RightColor" , string.Format( "{0}" , System.Drawing.ColorTranslator.ToHtml( this.GridInfo.a() ) ) );
					break;
				case GridLines.Horizontal :
					// With horizontal lines, only the last row of the column set gets the border
					// colour: with ColumnSetRowCount 3, only rowIndex 2 passes.
					if ( rowIndex + 1 == this.Table.ColumnSetRowCount )
					{
						writer.AddStyleAttribute( "border-Color" , string.Format( "{0}" , System.Drawing.ColorTranslator.ToHtml( this.GridInfo.a() ) ) );
					}
					break;
				case GridLines.Vertical :
					writer.AddStyleAttribute( "border-RightColor" , string.Format( "{0}" , System.Drawing.ColorTranslator.ToHtml( this.GridInfo.a() ) ) );
					break;
			}
			GridEXCell gridEXCell = null;
			if ( column!= null )
			{
				gridEXCell = this.Row.Cells[column];
				string returnResult = gridEXCell.StyleClass.a().GetStyleAttribute("vertical-align");
				if ( returnResult != null && returnResult != string.Empty )
				{
					writer.AddStyleAttribute( "vertical-align" , returnResult );
				}
			}
			// Attributes queued before this call land on the td. The width queued just after lands
			// on the inner span.
			writer.RenderBeginTag( HtmlTextWriterTag.Td );
			if ( column!= null )
			{
				if ( ! column.Width.IsEmpty )
				{
					writer.AddStyleAttribute( HtmlTextWriterStyle.Width , column.Width.ToString() );
				}
			}
			writer.RenderBeginTag( HtmlTextWriterTag.Span );
			// A single space keeps the span from being empty.
			writer.Write( " " );
			writer.RenderEndTag();
			writer.RenderEndTag();
		}

		/// <summary>
		/// render the dynamic styles
		/// </summary>
		private void RenderCellDynamicStyles( HtmlTextWriter writer , GridEXFormatStyle formatStyle )
		{
			GridEXCell gridEXCell = null;
			// Only visible columns are used, with each cell found by column.Index. Missing cells
			// are skipped, and each present cell writes its own dynamic styles.
			foreach ( GridEXColumn column in this.Table.Columns.a() )
			{
				if ( column.Visible )
				{
					gridEXCell = this.Row.Cells[ column.Index ];
					if ( gridEXCell!= null )
					{
						gridEXCell.f(writer , formatStyle);
					}
				}
			}
		}

		/// <summary>
		/// Clears the ID on the control and then, depth first, on every descendant.
		/// </summary>
		internal static void ClearIds( Control control )
		{
			control.ID = null;
			if ( control.Controls != null )
			{
				foreach ( Control tmpControl in control.Controls )
				{
					GridRow.ClearIds(tmpControl);
				}
			}
		}

		internal void ResetState()
		{
		}
	}
}
