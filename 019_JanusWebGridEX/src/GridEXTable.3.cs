using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Diagnostics.CodeAnalysis;
using Janus.Web.GridEX.Data;
using Janus.Web.GridEX.Design;

namespace Janus.Web.GridEX
{
	/// <summary>
	/// Defines a group of records that shares the same columns.
	/// </summary>
    public partial class GridEXTable : Janus.Web.Data.JanusTableBase, IFilterConditionOwner, JNSA, IGridEXTableDesigner, Janus.Web.Common.IJanusXmlLayoutsSupport, System.Web.UI.IParserAccessor, System.Web.UI.IStateManager
	{
        #region properties

		/// <summary>
		/// Gets the GridEXFormatStyle object used to draw the joint section of the group header 
		/// rows that belong to the table. 
		/// </summary>  
		[PersistenceMode(PersistenceMode.InnerProperty), Editor(typeof(FormatStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor)), DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Description("Gets the GridEXFormatStyle object used to draw the joint section of the group header rows that belong to the table. ")]
		public GridEXFormatStyle GroupRowIndentJunctionFormatStyle
		{
			get 
			{
				if (bi == null)
				{
					bi = new GridEXFormatStyle ( (GridEXTable) this);
					if (aw) 
                    {
						((IStateManager) bi).TrackViewState();
					}
				}
				return bi;
			}
			set 
			{
				if (value == null) 
                {
					if (bi != null && bi.apj == this)
						bi.apj = null;

					bi = null;
				} 
                else if (bi != value) 
                {
					if (value.y() == true) 
                    {
						if (GridEX == null || GridEX != value.R())
							throw new System.InvalidOperationException();
					} 
                    else if (value.apj != null)
						throw new System.InvalidOperationException();
					else
						value.apj = this; 

					if (bi != null && bi.apj == this)
						bi.apj = null;
		
					bi = value;						
				}
			}
		}

		/// <summary>
		/// Gets or sets the index of the GridEXFormatStyle object used to draw the 
		/// joint section of the group header rows that belong to the table. 
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(-1)]
		public int GroupRowIndentJunctionFormatStyleIndex
		{
			get 
			{
				if (bi == null)
					return -1;

				if (bi .apj != this)
					return GridEX.FormatStyles.IndexOf(bi );
				else
					return -1;
			}
			set
			{
				this.cc = value;
			}
		}

		/// <summary>
		/// Gets or sets the index of the GridEXFormatStyle object used to draw the 
		/// group rows that belong to the table. 
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(-1)]
		public int GroupRowFormatStyleIndex
		{
			get 
			{
				if (bg == null)
					return -1;

				if (bg .apj != this)
					return GridEX.FormatStyles.IndexOf(bg );
				else
					return -1;
			}
			set
			{
				this.cd = value;
			}
		}

		/// <summary>
		/// Gets the GridEXFormatStyle used to draw group total rows that
		/// belongs to the table.
		/// </summary>
		[NotifyParentProperty(true), Editor(typeof(FormatStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor)),
        Description("Gets the GridEXFormatStyle used to draw group total rows that belongs to the table."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridEXFormatStyle GroupTotalRowFormatStyle
		{
			get 
			{
				if (bj == null)
				{
					bj = new GridEXFormatStyle ( (GridEXTable) this);
					if (aw) 
                    {
						((IStateManager) bj).TrackViewState();
					}
				}
				return bj;
			}
			set 
			{
				if (value == null) 
                {
					if (bj != null && bj.apj == this)
						bj.apj = null;

					bj = null;
				} 
                else if (bj != value) 
                {
					if (value.y() == true) 
                    {
						if (GridEX == null || GridEX != value.R())
							throw new System.InvalidOperationException();
					} 
                    else if (value.apj != null)
						throw new System.InvalidOperationException();
					else
						value.apj = this; 

					if (bj != null && bj.apj == this)
						bj.apj = null;
		
					bj = value;						

					this.a(bj);
				}
			}
		}

		/// <summary>
		/// Gets or sets the index of the GridEXFormatStyle used to draw group total rows 
		/// that belong to the table.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(-1)]
		public int GroupTotalRowFormatStyleIndex
		{
			get 
			{
				if (bj == null)
					return -1;

				if (bj .apj != this)
					return GridEX.FormatStyles.IndexOf(bj );
				else
					return -1;
			}
			set
			{
				this.ce = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that determines when group total rows should be shown.
		/// </summary>
		[DefaultValue(GroupTotals.Default), Description("Gets or sets a value that determines when group total rows should be shown.")]
		public Janus.Web.GridEX.GroupTotals GroupTotals
		{
			get 
			{
				return JNSV.a(BaseGroupTotalRows);
			}
			set 
			{
				BaseGroupTotalRows = JNSV.a(value);
				if (GroupTotals != Janus.Web.GridEX.GroupTotals.Default)
					this.a()["GROUP_TOTALS_AFFECTED_IN_CUSTOMIZE_DIALOG"] = GroupTotals;
				else
					this.a()["GROUP_TOTALS_AFFECTED_IN_CUSTOMIZE_DIALOG"] = null;
			}
		}

		/// <summary>
		/// Gets a GridEXGroupTotals member containing the total rows display mode.
		/// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Janus.Web.GridEX.GroupTotals GetInheritedGroupTotals()
		{
			Janus.Web.GridEX.GroupTotals sz = this.GroupTotals;
			if (sz == Janus.Web.GridEX.GroupTotals.Default) 
            {
				if (ParentTable != null)
					return ParentTable.GetInheritedGroupTotals();
				else
					return GridEX.GroupTotals;
			} 
            return sz;
		}

		/// <summary>
		/// Gets or sets the path of the image rendered in the table header.
		/// </summary>
		[DefaultValue(""), Editor(typeof(GridEXImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor)), Description("Gets or sets the path of the image rendered on the table header")]
		public string Image
		{
			get 
			{
				string val = (string) this.a()["ImageUrl"]; 
				// ImageUrl get accessor implementation
				return (string.IsNullOrEmpty(val)) ? string.Empty : val;
			}
			set 
			{
				// ImageUrl set accessor implementation
				if (string.IsNullOrEmpty(value))
					this.a()["ImageUrl"] = null;
				else
					this.a()["ImageUrl"]= value;
			}
		}

		/// <summary>
		/// Gets a processed URL representing the resolved client URL of the control.
		/// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal string GetResolvedImageUrl()
		{
			string s = this.Image;
			try
			{
				s = this.GridEX.ResolveClientUrl(s);
                // This try-catch block is necessary to handle the case when we have a executing page and 
                // an user runtime control(hence, both Page and TemplateControl are populated).
			}
			catch
			{
			}
			return s;
		}

		/// <summary>
		/// Gets or sets the color used to draw grid lines.
		/// </summary>
		[Description("Gets or sets the color used to draw grid lines."),DefaultValue(typeof(Color), "")]
		public Color GridLineColor
		{
			get 
			{
				Color sz = (this.a()["GridLineColor"] == null) ? Color.Empty : (Color) this.a()["GridLineColor"];
				return sz;
			}
			set 
			{
				if (value != this.GridLineColor)
				{
					if (!value.IsEmpty)
						this.a()["GridLineColor"] = value;
					else
						this.a()["GridLineColor"] = null;
				}
			}
		}

		/// <summary>
		/// Gets the color used to draw the grid lines of the table, taken from the visual style,
		/// the parent table or the control when not set.
		/// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Color GetInheritedGridLineColor()
		{
			if (GridEX.o() || GridEX.p())
			{
				if (!GridEX.n())
				{
					Color clr = Color.Empty;
					if (GridEX.VisualStyle == VisualStyle.Office2003Blue)
						clr = ColorTranslator.FromHtml("b8cce4"); // office 2003 blue skin
					else if (GridEX.VisualStyle == VisualStyle.Office2003Olive)
						clr = ColorTranslator.FromHtml("ccc1a5");// office 2003 olive skin
					else if (GridEX.VisualStyle == VisualStyle.Office2003Silver)
						clr = ColorTranslator.FromHtml("cdd0d9");// office 2003 silver skin

					if (!clr.IsEmpty)
						return clr;
				}
			}


			Color style = GridLineColor;
			if (style.IsEmpty )
			{
				if (ParentTable != null)
					return ParentTable.GetInheritedGridLineColor();
				else
					return az.GridLineColor;
			}
			else
				return style;
		}


		/// <summary>
		/// Gets or sets a value indicating the style of the grid lines.
		/// </summary>
		[Description("Gets or sets the style of the grid lines."), DefaultValue(GridLineStyle.Default)]
		public GridLineStyle GridLineStyle
		{
			get 
			{
				GridLineStyle sz = (this.a()["GridLineStyle"] == null) ? GridLineStyle.Default : (GridLineStyle) this.a()["GridLineStyle"];
				return sz;
			}
			set 
			{
				if (!Enum.IsDefined(typeof(Janus.Web.GridEX.GridLineStyle), value))
					throw new System.ComponentModel.InvalidEnumArgumentException();
				if (value != this.GridLineStyle)
				{
					if (value == GridLineStyle.Default )
						this.a()["GridLineStyle"] = null;
					else
						this.a()["GridLineStyle"] = value ;
				}
			}
		}


		/// <summary>
		/// Gets the style of the grid lines of the table, taken from the parent table or the control when not set.
		/// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal GridLineStyle GetInheritedGridLineStyle()
		{
			GridLineStyle style = this.GridLineStyle;
			if (style == GridLineStyle.Default) 
            {
				if (ParentTable == null)
					return GridEX.GridLineStyle;
				else
					return ParentTable.GetInheritedGridLineStyle();
			} 
            return style;
		}

		/// <summary>
		/// Gets or sets a value containing the mode to use when the table contains hierarchical data.
		/// </summary>
		[DefaultValue(HierarchicalMode.UseChildTables), Description("Gets or sets a value containing the mode to use when the table contains hierarchical data.")]
		public Janus.Web.GridEX.HierarchicalMode HierarchicalMode
		{
			get 
			{
				return JNSV.a(BaseHierarchicalMode);
			}
			set 
			{
				BaseHierarchicalMode = JNSV.a(value);
				if (HierarchicalMode != Janus.Web.GridEX.HierarchicalMode.UseChildTables)
					this.a()["AH_MODE"] = HierarchicalMode;
				else
					this.a()["AH_MODE"] = null;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the table can be used to group by a specified column.
		/// </summary>
		/// <param name="column">A GridEXColumn object that can be used to perform groupping.</param>
		/// <returns>Returns true if groupping is allowed by the table; otherwise, false. Returns false if the column parameter is null (Nothing in Visual Basic). </returns>
		public bool CanGroupBy(GridEXColumn column)
		{
			return CanGroupByField(column);
		}


		/// <summary>
		/// Gets the level of the table in the hierarchy.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		public int HierarchyLevel
		{
			get 
			{
				object ln = this.a()["CHK_LV"];
				if (ln != null)
					return (int) ln ;
				return 0;
			}
		}

		/// <summary>
		/// Gets the GridEXFormatStyle object used to draw column and row headers that belongs to the table.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty), NotifyParentProperty(true), Editor(typeof(FormatStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor)),
        Description("Gets the GridEXFormatStyle used to draw column and row headers that belongs to the table."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridEXFormatStyle HeaderFormatStyle
		{
			get 
			{
				if (be == null)
				{
					be = new GridEXFormatStyle ( (GridEXTable) this);
					if (aw) 
                    {
						((IStateManager) be).TrackViewState();
					}
				}
				return be ;
			}
			set 
			{
				if (value == null) 
                {
					if (be != null && be.apj == this)
						be.apj = null;

					be = null;
				} 
                else if (be != value) 
                {
					if (value.y() == true) 
                    {
						if (GridEX == null || GridEX != value.R())
							throw new System.InvalidOperationException();
					} 
                    else if (value.apj != null)
						throw new System.InvalidOperationException();
					else
						value.apj = this; 

					if (be != null && be.apj == this)
						be.apj = null;
		
					be = value;						
				}
			}
		}


		/// <summary>
		/// Gets or sets the index of the GridEXFormatStyle object used to draw column and row headers that belongs to the table.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced), DefaultValue(-1)]
		public int HeaderFormatStyleIndex
		{
			get 
			{
				if (be == null)
					return -1;

				if (be .apj != this)
					return GridEX.FormatStyles.IndexOf(be );
				else
					return -1;
			}
			set
			{
				this.cf = value;
			}
		}



		/// <summary>
		/// Gets a GridEXInheritableBoolean member used to determine if columns that belongs to the table 
		/// should be hidden when groupping by them.
		/// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal InheritableBoolean GetInheritedHideColumnsWhenGrouped()
		{
			InheritableBoolean sz = this.HideColumnsWhenGrouped;
			if (sz == InheritableBoolean.Default) 
            {
				if (ParentTable != null)
					return ParentTable.GetInheritedHideColumnsWhenGrouped();
				else
					return GridEX.HideColumnsWhenGrouped;
			} 
            return sz;
		}

		/// <summary>
		/// Gets or sets a value indicating whether columns that belongs to the table 
		/// should be hidden when groupping by them.
		/// </summary>
		[Description("Gets or sets a value indicating whether columns that belongs to the table should be hidden when groupping by them."), DefaultValue(InheritableBoolean.Default)]
		public InheritableBoolean HideColumnsWhenGrouped
		{
			get 
			{
				object ln = this.a()["HC"];
				return ln != null ? (InheritableBoolean) ln : InheritableBoolean.Default ;
			}
			set 
			{
				if (value != this.HideColumnsWhenGrouped)
				{
					if (value == InheritableBoolean.Default )
						this.a()["HC"] = null;
					else
						this.a()["HC"] = value ;
				}
			}
		}


		/// <summary>
		/// Gets or sets the path of the image rendered in the table header.
		/// </summary>
		[Browsable(false)]
		[Obsolete("UrlImage property is obsolete. Use Image property instead")]
		[EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		public string UrlImage
		{
			get 
			{
				return this.Image;
			}
			set 
			{
				this.Image = value;
			}
		}

		/// <summary>
		/// Gets or sets a value determining if the UrlRow should be shown.
		/// </summary>
		[Description("Gets or sets a value indicating whether to display URL rows."), DefaultValue(false)]
		public bool UrlRow
		{
			get 
			{
				object ln = this.a()["URLSHOW"];
				return (ln != null && (bool) ln) ? true : false;
			}

			set 
			{
				if (value != this.UrlRow)
				{
					if (value == false)
						this.a()["URLSHOW"] = null;
					else
						this.a()["URLSHOW"] = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a string that specifies the property of the data source whose
		/// contents you want to use to build an URL row
		/// </summary>
		[DefaultValue(""), Description("Gets or sets a string that specifies the property of the data source whose contents you want to use to build an URL row")]
		public string UrlRowMember
		{
			get 
			{
				string val = (string) this.a()["URLMEMBER"];
				return string.IsNullOrEmpty(val) ? string.Empty : val;
			}
			set 
			{
				this.a()["URLMEMBER"] = value;
			}
		}


		/// <summary>
		/// Gets or sets the url format to use when rendering rows.
		/// </summary>
		[DefaultValue(""), Description("Gets or sets the url format to use when rendering rows.")]
		public string UrlRowFormatString
		{
			get 
			{
				string val = (string) this.a()["URLFORMATSTR"];
				return (string.IsNullOrEmpty(val)) ? string.Empty : val;
			}
			set 
			{
				if (value != this.UrlRowFormatString)
				{
					this.a()["URLFORMATSTR"] = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a string that contains the target to use in an URL row
		/// </summary>
		[DefaultValue("self"), Description("Gets or sets a string that contains the target to use in an URL row.")]
		public string UrlRowTarget
		{
			get 
			{
				string val = (string) this.a()["URLTARGET"];
				return (!string.IsNullOrEmpty(val)) ? val : "self";
			}
			set 
			{
				if (value != this.UrlRowTarget)
				{
					if (string.Compare(value, "self", true) == 0)
						this.a()["URLTARGET"] = null;
					else
						this.a()["URLTARGET"] = value;
				}
			}
		}



        

        
		
		/// <summary>
		/// Gets the GridEXNewRowFormatStyle object used to draw cells in the new row(s) that belong
		/// to the table.
		/// </summary>
		[Description("Gets the GridEXFormatStyle object used to draw cells in the new row(s) that belong to the table."), 
		Editor(typeof(FormatStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor)), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), 
            PersistenceMode(PersistenceMode.InnerProperty), NotifyParentProperty(true)]
		public GridEXFormatStyle NewRowFormatStyle
		{
			get 
			{
				if (bk == null)
				{
					bk = new GridEXFormatStyle ( (GridEXTable) this);
					if (aw) 
                    {
						((IStateManager) bk).TrackViewState();
					}
				}
				return bk;
			}
			set 
			{
				if (value == null) 
                {
					if (bk != null && bk.apj == this)
						bk.apj = null;

					bk = null;
				} 
                else if (bk != value) 
                {
					if (value.y() == true) 
                    {
						if (GridEX == null || GridEX != value.R())
							throw new System.InvalidOperationException();
					} 
                    else if (value.apj != null)
						throw new System.InvalidOperationException();
					else
						value.apj = this; 

					if (bk != null && bk.apj == this)
						bk.apj = null;
		
					bk = value;						

					this.a(bk);
				}
			}
		}

		/// <summary>
		/// Gets or sets the index of the GridEXFormatStyle object used to draw cells in the new row(s) that belong to the table.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced), DefaultValue(-1)]
		public int NewRowFormatStyleIndex
		{
			get 
			{
				if (bk == null)
					return -1;

				if (bk .apj != this)
					return GridEX.FormatStyles.IndexOf(bk );
				else
					return -1;
			}
			set
			{
				this.cg = value;
			}
		}


		/// <summary>
		/// Gets the format style used to draw new rows of the table, merged with the ones of the parent tables.
		/// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal GridEXFormatStyle GetInheritedNewRowFormatStyle()
		{
			if (ParentTable == null) 
            {
				// I should clone the new row format style of the GridEX with the fonts of the control.
				GridEXFormatStyle formatStyle = new GridEXFormatStyle (this.GridEX, this.GridEX.NewRowFormatStyle);
				formatStyle.b(this.GridEX.ControlStyle);
				return formatStyle;
			} 
            else 
            {
				GridEXFormatStyle tableFormatStyle = new GridEXFormatStyle(this.GridEX, ParentTable.GetInheritedNewRowFormatStyle());
				tableFormatStyle.MergeWith(NewRowFormatStyle);

				return tableFormatStyle;
			}
		}



		/// <summary>
		/// Gets GridEXNewRowPosition member used to determine if the new row appears as the last row or in top rows.
		/// </summary>
		[Description("Gets or sets a value indicating whether the new row should appear as the last row or in top rows."),
            DefaultValue(NewRowPosition.Default)]
		public Janus.Web.GridEX.NewRowPosition NewRowPosition
		{
			get 
			{
				return JNSV.a(BaseNewRowPosition);
			}
			set 
			{
				BaseNewRowPosition = JNSV.a(value);
				if (NewRowPosition != Janus.Web.GridEX.NewRowPosition.Default)
					this.a()["POSNEWROW"] = NewRowPosition;
				else
					this.a()["POSNEWROW"] = null;
			}
		}

		/// <summary>
		/// Gets the position of the new row of the table, taken from the parent table or the control when not set.
		/// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Janus.Web.GridEX.NewRowPosition GetInheritedNewRowPosition()
		{
			Janus.Web.GridEX.NewRowPosition cond = this.NewRowPosition;
			if (cond == Janus.Web.GridEX.NewRowPosition.Default)
			{
				if (ParentTable != null)
					return ParentTable.GetInheritedNewRowPosition();
				else
					return az.NewRowPosition;
			} 
            return cond;
		}




		/// <summary>
		/// Gets or sets the key of the GridEXColumn in the parent table that is going to be used 
		/// as parent column.
		/// </summary>
		[Description("Gets or sets the key of the GridEXColumn in the parent table that is going to be used as parent column."), DefaultValue("")]
		public string ParentColumn
		{
			get 
			{
				string val = (string) this.a()["PARENTCOL"]; 
				return (string.IsNullOrEmpty(val)) ? string.Empty : val;
			}
			set 
			{
				if (string.IsNullOrEmpty(value))
					this.a()["PARENTCOL"] = null;
				else
					this.a()["PARENTCOL"]= value;
			}
		}


		/// <summary>
		/// Gets the GridEXTable used as the Parent of the table.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		public GridEXTable ParentTable
		{
			[SuppressMessage("Microsoft.Usage", "CA2204:Literals should be spelled correctly", MessageId="parent")]
			get 
			{
				return (GridEXTable) base.BaseParentTable;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the preview row should be dislayed or not.
		/// </summary>
		[Description("Gets or sets a value indicating whether to display preview rows."), DefaultValue(false)]
		public bool PreviewRow
		{
			get 
			{
				object ln = this.a()["PREVIEWROWSHOW"];
				return (ln != null && (bool) ln) ? true : false;
			}
			set 
			{
				if (value != this.PreviewRow)
				{
					if (value == false)
						this.a()["PREVIEWROWSHOW"] = null;
					else
						this.a()["PREVIEWROWSHOW"] = value;
				}
			}
		}


		/// <summary>
		/// Gets or sets the distance to indent the text in the preview row.
		/// </summary>
		[DefaultValue(typeof(System.Web.UI.WebControls.Unit), "17px"), Description("Gets or sets the distance to indent the text in the preview row.")]
		public Unit PreviewRowLeftMargin
		{
			get 
			{
				object ln = this.a()["PREVIEWROW_LMARGIN"];
				return ln != null ? (Unit) ln : Unit.Pixel(17);
			}
			set 
			{
				if (value != this.PreviewRowLeftMargin)
				{
					if (value.IsEmpty || ((Unit) value) == Unit.Pixel(17))
						this.a()["PREVIEWROW_LMARGIN"] = null;
					else
						this.a()["PREVIEWROW_LMARGIN"] = value;
				}
			}
		}


		/// <summary>
		/// Gets or sets the number of lines to be displayed in preview rows.
		/// </summary>
		[DefaultValue(3), Description("Gets or sets the number of lines to be displayed in preview rows.")]
		public int PreviewRowLines
		{
			set 
			{
				if (value != this.PreviewRowLines)
					this.a()["PREVIEWROW_LINES"] = value;
			}
			get 
			{
				object ln = this.a()["PREVIEWROW_LINES"];
				return (ln != null) ? (int) ln : 3;
			}
		}

		/// <summary>
		/// Gets or sets a string that specifies the property of the data source whose contents you want to display in the preview row.
		/// </summary>
		[DefaultValue(""), Description("Gets or sets a string that specifies the property of the data source whose contents you want to display in the preview row.")]	
		public string PreviewRowMember
		{
			get 
			{
				string val = (string) this.a()["PREVIEWROW_MEMBER"]; 
				return (string.IsNullOrEmpty(val)) ? string.Empty : val;
			}
			set 
			{
				if (value != this.PreviewRowMember)
					this.a()["PREVIEWROW_MEMBER"]= value;
			}
		}

		/// <summary>
		/// Gets the GridEXFormatStyle object used to draw previews rows under the rows that belongs to the table.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Editor(typeof(FormatStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor)),
        Description("Gets the GridEXFormatStyle object used to draw previews rows under the rows that belongs to the table.")]
		public GridEXFormatStyle PreviewRowFormatStyle
		{
			get 
			{
				if (bl == null)
				{
					bl = new GridEXFormatStyle ( (GridEXTable) this);
					if (aw) 
                    {
						((IStateManager) bl).TrackViewState();
					}
				}
				return bl;
			}
			set 
			{
				if (value == null) 
                {
					if (bl != null && bl.apj == this)
						bl.apj = null;

					bl = null;
				} 
                else if (bl != value) 
                {
					if (value.y() == true) 
                    {
						if (GridEX == null || GridEX != value.R())
							throw new System.InvalidOperationException();
					} 
                    else if (value.apj != null)
						throw new System.InvalidOperationException();
					else
						value.apj = this; 

					if (bl != null && bl.apj == this)
						bl.apj = null;
		
					bl = value;						

					this.a(bl);
				}
			}
		}

		/// <summary>
		/// Gets or sets the index of the GridEXFormatStyle object used to draw previews rows under the rows that belongs to the table.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(-1)]
		public int PreviewRowFormatStyleIndex
		{
			get 
			{
				if (bl == null)
					return -1;

				if (bl .apj != this)
					return GridEX.FormatStyles.IndexOf(bl );
				else
					return -1;
			}
			set
			{
				this.ch = value;
			}
		}


		/// <summary>
		/// Gets or sets the ITemplate, which is used to render previews row.
		/// </summary>
        [TemplateContainer(typeof(GridEXPreviewRowTemplate)), PersistenceMode(PersistenceMode.InnerProperty), DefaultValue(null), Browsable(false), Description("Gets or sets an ITemplate to render a preview row.")]
		public ITemplate PreviewRowTemplate
		{
			get 
			{
				return bu;
			}
			set 
            {
				bu = value;
				if (bu != null)
                    b(true);
			}
		}



		/// <summary>
		/// Gets a GridEXInheritableBoolean member indicating if captions in the group header 
		/// rows must be displayed when the table is populated.
		/// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal InheritableBoolean GetInheritedRepeatHeaders()
		{
			InheritableBoolean sz = this.RepeatHeaders;
			if (sz == InheritableBoolean.Default && ParentTable == null)
				return GridEX.RepeatHeaders;
			else if (sz == InheritableBoolean.Default && ParentTable != null)
				return ParentTable.GetInheritedRepeatHeaders();
			return sz;
		}
		#endregion properties
	}
}
