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
    public partial class GridEXTable : Janus.Data.JanusTableBase, IFilterConditionOwner, IGridEXOwner, IGridEXTableDesigner, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport, System.Web.UI.IParserAccessor, System.Web.UI.IStateManager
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
				if (this.formatStyle7 == null)
				{
					this.formatStyle7 = new GridEXFormatStyle ( (GridEXTable) this);
					if (this._IsTrackingViewStateTable) 
                    {
						((IStateManager) this.formatStyle7).TrackViewState();
					}
				}
				return this.formatStyle7;
			}
			set 
			{
				if (value == null) 
                {
					if (this.formatStyle7 != null && this.formatStyle7._owner == this)
						this.formatStyle7._owner = null;

					this.formatStyle7 = null;
				} 
                else if (this.formatStyle7 != value) 
                {
					if (value.y() == true) 
                    {
						if (GridEX == null || GridEX != value.R())
							throw new System.InvalidOperationException();
					} 
                    else if (value._owner != null)
						throw new System.InvalidOperationException();
					else
						value._owner = this; 

					if (this.formatStyle7 != null && this.formatStyle7._owner == this)
						this.formatStyle7._owner = null;
		
					this.formatStyle7 = value;						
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
				if (this.formatStyle7 == null)
					return -1;

				if (this.formatStyle7 ._owner != this)
					return GridEX.FormatStyles.IndexOf(this.formatStyle7 );
				else
					return -1;
			}
			set
			{
				this.index3 = value;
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
				if (this.formatStyle5 == null)
					return -1;

				if (this.formatStyle5 ._owner != this)
					return GridEX.FormatStyles.IndexOf(this.formatStyle5 );
				else
					return -1;
			}
			set
			{
				this.index4 = value;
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
				if (this.formatStyle8 == null)
				{
					this.formatStyle8 = new GridEXFormatStyle ( (GridEXTable) this);
					if (this._IsTrackingViewStateTable) 
                    {
						((IStateManager) this.formatStyle8).TrackViewState();
					}
				}
				return this.formatStyle8;
			}
			set 
			{
				if (value == null) 
                {
					if (this.formatStyle8 != null && this.formatStyle8._owner == this)
						this.formatStyle8._owner = null;

					this.formatStyle8 = null;
				} 
                else if (this.formatStyle8 != value) 
                {
					if (value.y() == true) 
                    {
						if (GridEX == null || GridEX != value.R())
							throw new System.InvalidOperationException();
					} 
                    else if (value._owner != null)
						throw new System.InvalidOperationException();
					else
						value._owner = this; 

					if (this.formatStyle8 != null && this.formatStyle8._owner == this)
						this.formatStyle8._owner = null;
		
					this.formatStyle8 = value;						

					this.TrackFormatStyle(this.formatStyle8);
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
				if (this.formatStyle8 == null)
					return -1;

				if (this.formatStyle8 ._owner != this)
					return GridEX.FormatStyles.IndexOf(this.formatStyle8 );
				else
					return -1;
			}
			set
			{
				this.index5 = value;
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
				return DataEnumConverter.ConvertOut(BaseGroupTotalRows);
			}
			set 
			{
				BaseGroupTotalRows = DataEnumConverter.ConvertIn(value);
				if (GroupTotals != Janus.Web.GridEX.GroupTotals.Default)
					this.GetStateBag()["GROUP_TOTALS_AFFECTED_IN_CUSTOMIZE_DIALOG"] = GroupTotals;
				else
					this.GetStateBag()["GROUP_TOTALS_AFFECTED_IN_CUSTOMIZE_DIALOG"] = null;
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
				string val = (string) this.GetStateBag()["ImageUrl"]; 
				// ImageUrl get accessor implementation
				return (string.IsNullOrEmpty(val)) ? string.Empty : val;
			}
			set 
			{
				// ImageUrl set accessor implementation
				if (string.IsNullOrEmpty(value))
					this.GetStateBag()["ImageUrl"] = null;
				else
					this.GetStateBag()["ImageUrl"]= value;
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
				Color sz = (this.GetStateBag()["GridLineColor"] == null) ? Color.Empty : (Color) this.GetStateBag()["GridLineColor"];
				return sz;
			}
			set 
			{
				if (value != this.GridLineColor)
				{
					if (!value.IsEmpty)
						this.GetStateBag()["GridLineColor"] = value;
					else
						this.GetStateBag()["GridLineColor"] = null;
				}
			}
		}



		/// <summary>
		/// Gets or sets a value indicating the style of the grid lines.
		/// </summary>
		[Description("Gets or sets the style of the grid lines."), DefaultValue(GridLineStyle.Default)]
		public GridLineStyle GridLineStyle
		{
			get 
			{
				GridLineStyle sz = (this.GetStateBag()["GridLineStyle"] == null) ? GridLineStyle.Default : (GridLineStyle) this.GetStateBag()["GridLineStyle"];
				return sz;
			}
			set 
			{
				if (!Enum.IsDefined(typeof(Janus.Web.GridEX.GridLineStyle), value))
					throw new System.ComponentModel.InvalidEnumArgumentException();
				if (value != this.GridLineStyle)
				{
					if (value == GridLineStyle.Default )
						this.GetStateBag()["GridLineStyle"] = null;
					else
						this.GetStateBag()["GridLineStyle"] = value ;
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
				return DataEnumConverter.ConvertOut(BaseHierarchicalMode);
			}
			set 
			{
				BaseHierarchicalMode = DataEnumConverter.ConvertIn(value);
				if (HierarchicalMode != Janus.Web.GridEX.HierarchicalMode.UseChildTables)
					this.GetStateBag()["AH_MODE"] = HierarchicalMode;
				else
					this.GetStateBag()["AH_MODE"] = null;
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
				object ln = this.GetStateBag()["CHK_LV"];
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
				if (this.formatStyle3 == null)
				{
					this.formatStyle3 = new GridEXFormatStyle ( (GridEXTable) this);
					if (this._IsTrackingViewStateTable) 
                    {
						((IStateManager) this.formatStyle3).TrackViewState();
					}
				}
				return this.formatStyle3 ;
			}
			set 
			{
				if (value == null) 
                {
					if (this.formatStyle3 != null && this.formatStyle3._owner == this)
						this.formatStyle3._owner = null;

					this.formatStyle3 = null;
				} 
                else if (this.formatStyle3 != value) 
                {
					if (value.y() == true) 
                    {
						if (GridEX == null || GridEX != value.R())
							throw new System.InvalidOperationException();
					} 
                    else if (value._owner != null)
						throw new System.InvalidOperationException();
					else
						value._owner = this; 

					if (this.formatStyle3 != null && this.formatStyle3._owner == this)
						this.formatStyle3._owner = null;
		
					this.formatStyle3 = value;						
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
				if (this.formatStyle3 == null)
					return -1;

				if (this.formatStyle3 ._owner != this)
					return GridEX.FormatStyles.IndexOf(this.formatStyle3 );
				else
					return -1;
			}
			set
			{
				this.index6 = value;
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
				object ln = this.GetStateBag()["HC"];
				return ln != null ? (InheritableBoolean) ln : InheritableBoolean.Default ;
			}
			set 
			{
				if (value != this.HideColumnsWhenGrouped)
				{
					if (value == InheritableBoolean.Default )
						this.GetStateBag()["HC"] = null;
					else
						this.GetStateBag()["HC"] = value ;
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
				object ln = this.GetStateBag()["URLSHOW"];
				return (ln != null && (bool) ln) ? true : false;
			}

			set 
			{
				if (value != this.UrlRow)
				{
					if (value == false)
						this.GetStateBag()["URLSHOW"] = null;
					else
						this.GetStateBag()["URLSHOW"] = value;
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
				string val = (string) this.GetStateBag()["URLMEMBER"];
				return string.IsNullOrEmpty(val) ? string.Empty : val;
			}
			set 
			{
				this.GetStateBag()["URLMEMBER"] = value;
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
				string val = (string) this.GetStateBag()["URLFORMATSTR"];
				return (string.IsNullOrEmpty(val)) ? string.Empty : val;
			}
			set 
			{
				if (value != this.UrlRowFormatString)
				{
					this.GetStateBag()["URLFORMATSTR"] = value;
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
				string val = (string) this.GetStateBag()["URLTARGET"];
				return (!string.IsNullOrEmpty(val)) ? val : "self";
			}
			set 
			{
				if (value != this.UrlRowTarget)
				{
					if (string.Compare(value, "self", true) == 0)
						this.GetStateBag()["URLTARGET"] = null;
					else
						this.GetStateBag()["URLTARGET"] = value;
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
				if (this.formatStyle9 == null)
				{
					this.formatStyle9 = new GridEXFormatStyle ( (GridEXTable) this);
					if (this._IsTrackingViewStateTable) 
                    {
						((IStateManager) this.formatStyle9).TrackViewState();
					}
				}
				return this.formatStyle9;
			}
			set 
			{
				if (value == null) 
                {
					if (this.formatStyle9 != null && this.formatStyle9._owner == this)
						this.formatStyle9._owner = null;

					this.formatStyle9 = null;
				} 
                else if (this.formatStyle9 != value) 
                {
					if (value.y() == true) 
                    {
						if (GridEX == null || GridEX != value.R())
							throw new System.InvalidOperationException();
					} 
                    else if (value._owner != null)
						throw new System.InvalidOperationException();
					else
						value._owner = this; 

					if (this.formatStyle9 != null && this.formatStyle9._owner == this)
						this.formatStyle9._owner = null;
		
					this.formatStyle9 = value;						

					this.TrackFormatStyle(this.formatStyle9);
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
				if (this.formatStyle9 == null)
					return -1;

				if (this.formatStyle9 ._owner != this)
					return GridEX.FormatStyles.IndexOf(this.formatStyle9 );
				else
					return -1;
			}
			set
			{
				this.index7 = value;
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
				return DataEnumConverter.ConvertOut(BaseNewRowPosition);
			}
			set 
			{
				BaseNewRowPosition = DataEnumConverter.ConvertIn(value);
				if (NewRowPosition != Janus.Web.GridEX.NewRowPosition.Default)
					this.GetStateBag()["POSNEWROW"] = NewRowPosition;
				else
					this.GetStateBag()["POSNEWROW"] = null;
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
					return GridEX.NewRowPosition;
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
				string val = (string) this.GetStateBag()["PARENTCOL"]; 
				return (string.IsNullOrEmpty(val)) ? string.Empty : val;
			}
			set 
			{
				if (string.IsNullOrEmpty(value))
					this.GetStateBag()["PARENTCOL"] = null;
				else
					this.GetStateBag()["PARENTCOL"]= value;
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
				object ln = this.GetStateBag()["PREVIEWROWSHOW"];
				return (ln != null && (bool) ln) ? true : false;
			}
			set 
			{
				if (value != this.PreviewRow)
				{
					if (value == false)
						this.GetStateBag()["PREVIEWROWSHOW"] = null;
					else
						this.GetStateBag()["PREVIEWROWSHOW"] = value;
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
				object ln = this.GetStateBag()["PREVIEWROW_LMARGIN"];
				return ln != null ? (Unit) ln : Unit.Pixel(17);
			}
			set 
			{
				if (value != this.PreviewRowLeftMargin)
				{
					if (value.IsEmpty || ((Unit) value) == Unit.Pixel(17))
						this.GetStateBag()["PREVIEWROW_LMARGIN"] = null;
					else
						this.GetStateBag()["PREVIEWROW_LMARGIN"] = value;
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
					this.GetStateBag()["PREVIEWROW_LINES"] = value;
			}
			get 
			{
				object ln = this.GetStateBag()["PREVIEWROW_LINES"];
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
				string val = (string) this.GetStateBag()["PREVIEWROW_MEMBER"]; 
				return (string.IsNullOrEmpty(val)) ? string.Empty : val;
			}
			set 
			{
				if (value != this.PreviewRowMember)
					this.GetStateBag()["PREVIEWROW_MEMBER"]= value;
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
				if (this.formatStyle10 == null)
				{
					this.formatStyle10 = new GridEXFormatStyle ( (GridEXTable) this);
					if (this._IsTrackingViewStateTable) 
                    {
						((IStateManager) this.formatStyle10).TrackViewState();
					}
				}
				return this.formatStyle10;
			}
			set 
			{
				if (value == null) 
                {
					if (this.formatStyle10 != null && this.formatStyle10._owner == this)
						this.formatStyle10._owner = null;

					this.formatStyle10 = null;
				} 
                else if (this.formatStyle10 != value) 
                {
					if (value.y() == true) 
                    {
						if (GridEX == null || GridEX != value.R())
							throw new System.InvalidOperationException();
					} 
                    else if (value._owner != null)
						throw new System.InvalidOperationException();
					else
						value._owner = this; 

					if (this.formatStyle10 != null && this.formatStyle10._owner == this)
						this.formatStyle10._owner = null;
		
					this.formatStyle10 = value;						

					this.TrackFormatStyle(this.formatStyle10);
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
				if (this.formatStyle10 == null)
					return -1;

				if (this.formatStyle10 ._owner != this)
					return GridEX.FormatStyles.IndexOf(this.formatStyle10 );
				else
					return -1;
			}
			set
			{
				this.index8 = value;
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
				return _previewRowTemplate;
			}
			set 
            {
				_previewRowTemplate = value;
				if (_previewRowTemplate != null)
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
				formatStyle.MergeControlStyle(this.GridEX.ControlStyle);
				return formatStyle;
			} 
            else 
            {
				GridEXFormatStyle tableFormatStyle = new GridEXFormatStyle(this.GridEX, ParentTable.GetInheritedNewRowFormatStyle());
				tableFormatStyle.MergeWith(NewRowFormatStyle);

				return tableFormatStyle;
			}
		}
	}
}
