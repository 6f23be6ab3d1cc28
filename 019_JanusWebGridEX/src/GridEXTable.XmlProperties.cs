using System;
using System.Collections;
using System.Web.UI;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI.Design.WebControls;
using Janus.Data;
using Janus.Web.Common;
using Janus.Web.GridEX.Design;
using Janus.Windows.Common.Layouts;
using System.Web;
namespace Janus.Web.GridEX
{
	public partial class GridEXTable
	{
		private void XmlProperties( JanusLayoutReader jrdr )
		{
			#region AllowAddNew
			this.AllowAddNew = (	Janus.Web.GridEX.InheritableBoolean ) JanusLayoutReader.GetPropertyValue( jrdr, "AllowAddNew", typeof( Janus.Web.GridEX.InheritableBoolean ), Janus.Web.GridEX.InheritableBoolean.Default );
			#endregion			
			#region AllowChildTableGroups
			this.AllowChildTableGroups = (	Janus.Web.GridEX.InheritableBoolean ) JanusLayoutReader.GetPropertyValue( jrdr, "AllowChildTableGroups", typeof( Janus.Web.GridEX.InheritableBoolean ), Janus.Web.GridEX.InheritableBoolean.Default );
			#endregion			
			#region AllowDelete
			this.AllowDelete = (	Janus.Web.GridEX.InheritableBoolean ) JanusLayoutReader.GetPropertyValue( jrdr, "AllowDelete", typeof( Janus.Web.GridEX.InheritableBoolean ), Janus.Web.GridEX.InheritableBoolean.Default );
			#endregion			
			#region AllowEdit
			this.AllowEdit = (	Janus.Web.GridEX.InheritableBoolean ) JanusLayoutReader.GetPropertyValue( jrdr, "AllowEdit", typeof( Janus.Web.GridEX.InheritableBoolean ), Janus.Web.GridEX.InheritableBoolean.Default );
			#endregion			
			#region ExpandablePreviewRows
			this.ExpandablePreviewRows = (	System.Boolean ) JanusLayoutReader.GetPropertyValue( jrdr, "ExpandablePreviewRows", typeof( System.Boolean ), false );
			#endregion			
			#region BrokenGroupInfo
			this.BrokenGroupInfo = (	Janus.Web.GridEX.GroupInfo ) JanusLayoutReader.GetPropertyValue( jrdr, "BrokenGroupInfo", typeof( Janus.Web.GridEX.GroupInfo ), Janus.Web.GridEX.GroupInfo.Range );
			#endregion
			#region Caption
			this.Caption = (	System.String ) JanusLayoutReader.GetPropertyValue( jrdr, "Caption", typeof( System.String ), string.Empty );
			#endregion
			#region CellLayoutMode
			this.CellLayoutMode = (	Janus.Web.GridEX.CellLayoutMode ) JanusLayoutReader.GetPropertyValue( jrdr, "CellLayoutMode", typeof( Janus.Web.GridEX.CellLayoutMode ), Janus.Web.GridEX.CellLayoutMode.UseColumns );
			#endregion
			#region CellToolTip
			this.CellToolTip = (	Janus.Web.GridEX.CellToolTip ) JanusLayoutReader.GetPropertyValue( jrdr, "CellToolTip", typeof( Janus.Web.GridEX.CellToolTip ), Janus.Web.GridEX.CellToolTip.Default );
			#endregion
			#region CellToolTipText
			this.CellToolTipText = (	System.String ) JanusLayoutReader.GetPropertyValue( jrdr, "CellToolTipText", typeof( System.String ), string.Empty );
			#endregion
			#region ChildColumn
			this.ChildColumn = (	System.String ) JanusLayoutReader.GetPropertyValue( jrdr, "ChildColumn", typeof( System.String ), string.Empty );
			#endregion
			#region ChildTables
			PropertyValue pvChildTables = jrdr[ "ChildTables" ];			
			if ( pvChildTables != null )
				pvChildTables.DeserializeObject( this.ChildTables );
			#endregion
			#region ColumnHeaders
			this.ColumnHeaders = (	Janus.Web.GridEX.InheritableBoolean ) JanusLayoutReader.GetPropertyValue( jrdr, "ColumnHeaders", typeof( Janus.Web.GridEX.InheritableBoolean ), Janus.Web.GridEX.InheritableBoolean.Default );
			#endregion			
			#region Columns
			PropertyValue pvColumns = jrdr[ "Columns" ];			
			if ( pvColumns != null )
				pvColumns.DeserializeObject( this.Columns );
			#endregion
			#region ColumnSetHeaders
			this.ColumnSetHeaders = (	Janus.Web.GridEX.InheritableBoolean ) JanusLayoutReader.GetPropertyValue( jrdr, "ColumnSetHeaders", typeof( Janus.Web.GridEX.InheritableBoolean ), Janus.Web.GridEX.InheritableBoolean.Default );
			#endregion			
			#region ColumnSetRowCount
			this.ColumnSetRowCount = (	System.Int32 ) JanusLayoutReader.GetPropertyValue( jrdr, "ColumnSetRowCount", typeof( System.Int32 ), 2 );
			#endregion
			#region ColumnSets
			PropertyValue pvColumnSets = jrdr[ "ColumnSets" ];			
			if ( pvColumnSets != null )
				pvColumnSets.DeserializeObject( this.ColumnSets );
			#endregion
			#region CompleteGroupInfo
			this.CompleteGroupInfo = (	Janus.Web.GridEX.GroupInfo ) JanusLayoutReader.GetPropertyValue( jrdr, "CompleteGroupInfo", typeof( Janus.Web.GridEX.GroupInfo ), Janus.Web.GridEX.GroupInfo.None );
			#endregion
			#region DataKeyMember
			this.DataKeyMember = (	System.String ) JanusLayoutReader.GetPropertyValue( jrdr, "DataKeyMember", typeof( System.String ), string.Empty );
			#endregion
			#region CompositeDataKeyMembers
			if ( this.DataKeyMember == String.Empty )
			{
				PropertyValue pvCompositeDataKeyMembers = jrdr[ "CompositeDataKeyMembers" ];			
				if ( pvCompositeDataKeyMembers != null )
					pvCompositeDataKeyMembers.DeserializeObject( this.CompositeDataKeyMembers );
			}
			#endregion
			#region DataMember
			this.DataMember = (	System.String ) JanusLayoutReader.GetPropertyValue( jrdr, "DataMember", typeof( System.String ), string.Empty );
			#endregion
			#region ExpandableGroups
			this.ExpandableGroups = (	Janus.Web.GridEX.InheritableBoolean ) JanusLayoutReader.GetPropertyValue( jrdr, "ExpandableGroups", typeof( Janus.Web.GridEX.InheritableBoolean ), Janus.Web.GridEX.InheritableBoolean.Default );
			#endregion
			#region PreviewRowExpandImage
			this.PreviewRowExpandImage = (	System.String ) JanusLayoutReader.GetPropertyValue( jrdr, "PreviewRowExpandImage", typeof( System.String ), JanusGridEX.Images.ExpandButton );
			#endregion
			#region PreviewRowCollapseImage
			this.PreviewRowCollapseImage = (	System.String ) JanusLayoutReader.GetPropertyValue( jrdr, "PreviewRowCollapseImage", typeof( System.String ), JanusGridEX.Images.CollapseButton );
			#endregion
			#region PreviewRowExpandableToolTip
			this.PreviewRowExpandableToolTip = (	System.String ) JanusLayoutReader.GetPropertyValue( jrdr, "PreviewRowExpandableToolTip", typeof( System.String ), string.Empty );
			#endregion
			#region FilterParentRows
			this.FilterParentRows = (	System.Boolean ) JanusLayoutReader.GetPropertyValue( jrdr, "FilterParentRows", typeof( System.Boolean ), true );
			#endregion
			#region FormatConditions
			PropertyValue pvFormatConditions = jrdr[ "FormatConditions" ];			
			if ( pvFormatConditions != null )
				pvFormatConditions.DeserializeObject( this.FormatConditions );
			#endregion
			#region GroupCondition
			PropertyValue pvGroupCondition = jrdr[ "GroupCondition" ];			
			if ( pvGroupCondition != null )
				pvGroupCondition.DeserializeObject( this.GroupCondition );
			#endregion
			#region GroupConditionCountTitle
			this.GroupConditionCountTitle = (	System.String ) JanusLayoutReader.GetPropertyValue( jrdr, "GroupConditionCountTitle", typeof( System.String ), string.Empty );
			#endregion
			#region GroupHeaderTotals
			PropertyValue pvGroupHeaderTotals = jrdr[ "GroupHeaderTotals" ];			
			if ( pvGroupHeaderTotals != null )
				pvGroupHeaderTotals.DeserializeObject( this.GroupHeaderTotals );
			#endregion
			#region GroupCountInfoText
			this.GroupCountInfoText = (	System.String ) JanusLayoutReader.GetPropertyValue( jrdr, "GroupCountInfoText", typeof( System.String ), JanusGridEX.GroupCountInfoText );
			#endregion
			#region GroupRangeInfoText
			this.GroupRangeInfoText = (	System.String ) JanusLayoutReader.GetPropertyValue( jrdr, "GroupRangeInfoText", typeof( System.String ), JanusGridEX.GroupRangeInfoText );
			#endregion
			#region GroupMode
			this.GroupMode = (	Janus.Web.GridEX.GroupMode ) JanusLayoutReader.GetPropertyValue( jrdr, "GroupMode", typeof( Janus.Web.GridEX.GroupMode ), Janus.Web.GridEX.GroupMode.Default );
			#endregion
			#region GroupsCustomGroups
			PropertyValue pvGroupsCustomGroups = jrdr[ "CustomGroups" ];			
			if ( pvGroupsCustomGroups != null )
				pvGroupsCustomGroups.DeserializeObject( this.CustomGroups );
			#endregion
			#region GroupsGroups
			PropertyValue pvGroupsGroups = jrdr[ "Groups" ];			
			if ( pvGroupsGroups != null )
				pvGroupsGroups.DeserializeObject( this.Groups );
			#endregion
			#region GroupTotals
			this.GroupTotals = (	Janus.Web.GridEX.GroupTotals ) JanusLayoutReader.GetPropertyValue( jrdr, "GroupTotals", typeof( Janus.Web.GridEX.GroupTotals ), Janus.Web.GridEX.GroupTotals.Default );
			#endregion
			#region Image
			this.Image = (	System.String ) JanusLayoutReader.GetPropertyValue( jrdr, "Image", typeof( System.String ), string.Empty );
			#endregion
			#region HideColumnsWhenGrouped
			this.HideColumnsWhenGrouped = (	Janus.Web.GridEX.InheritableBoolean ) JanusLayoutReader.GetPropertyValue( jrdr, "HideColumnsWhenGrouped", typeof( Janus.Web.GridEX.InheritableBoolean ), Janus.Web.GridEX.InheritableBoolean.Default );
			#endregion
			#region HierarchicalMode
			this.HierarchicalMode = ( Janus.Web.GridEX.HierarchicalMode ) JanusLayoutReader.GetPropertyValue( jrdr, "HierarchicalMode", typeof( Janus.Web.GridEX.HierarchicalMode ), Janus.Web.GridEX.HierarchicalMode.UseChildTables );
			#endregion
			#region Key
			this.Key = (	System.String ) JanusLayoutReader.GetPropertyValue( jrdr, "Key", typeof( System.String ), string.Empty );
			#endregion
			#region NewRowPosition
			this.NewRowPosition = ( Janus.Web.GridEX.NewRowPosition ) JanusLayoutReader.GetPropertyValue( jrdr, "NewRowPosition", typeof( Janus.Web.GridEX.NewRowPosition ), Janus.Web.GridEX.NewRowPosition.Default );
			#endregion
			#region ParentColumn
			this.ParentColumn = (	System.String ) JanusLayoutReader.GetPropertyValue( jrdr, "ParentColumn", typeof( System.String ), string.Empty );
			#endregion
			#region PreviewRow
			this.PreviewRow = (	System.Boolean ) JanusLayoutReader.GetPropertyValue( jrdr, "PreviewRow", typeof( System.Boolean ), false );
			#endregion
			#region PreviewRowMember
			this.PreviewRowMember = (	System.String ) JanusLayoutReader.GetPropertyValue( jrdr, "PreviewRowMember", typeof( System.String ), string.Empty );
			#endregion
			#region PreviewRowTemplate
			PropertyValue pvPreviewRowTemplate = jrdr[ "PreviewRowTemplate" ];
			if ( pvPreviewRowTemplate != null )
			{
				try
				{
					this.text1 = HttpUtility.UrlDecode( ( string ) pvPreviewRowTemplate.GetValue( typeof( System.String ) ) );
					_previewRowTemplate = GridEX.CreateTemplate( this.text1, TemplateType.PreviewRow );
				}
				catch ( Exception )
				{
				}
			}
			else
				this.text1 = string.Empty;
			#endregion
			#region RepeatHeaders
			this.RepeatHeaders = (	Janus.Web.GridEX.InheritableBoolean ) JanusLayoutReader.GetPropertyValue( jrdr, "RepeatHeaders", typeof( Janus.Web.GridEX.InheritableBoolean ), Janus.Web.GridEX.InheritableBoolean.Default );
			#endregion
			#region RowHeaderContent
			this.RowHeaderContent = ( Janus.Web.GridEX.RowHeaderContent ) JanusLayoutReader.GetPropertyValue( jrdr, "RowHeaderContent", typeof( Janus.Web.GridEX.RowHeaderContent ), Janus.Web.GridEX.RowHeaderContent.Default );
			#endregion
			#region RowHeaders
			this.RowHeaders = (	Janus.Web.GridEX.InheritableBoolean ) JanusLayoutReader.GetPropertyValue( jrdr, "RowHeaders", typeof( Janus.Web.GridEX.InheritableBoolean ), Janus.Web.GridEX.InheritableBoolean.Default );
			#endregion			
			#region ShowGroupConditionCount
			this.ShowGroupConditionCount = (	System.Boolean ) JanusLayoutReader.GetPropertyValue( jrdr, "ShowGroupConditionCount", typeof( System.Boolean ), false );
			#endregion
			#region SortKeys
			PropertyValue pvSortKeys = jrdr[ "SortKeys" ];			
			if ( pvSortKeys != null )
				pvSortKeys.DeserializeObject( this.SortKeys );
			#endregion
			#region SelfReferencingSettings
			PropertyValue pvSelfReferencingSettings = jrdr[ "SelfReferencingSettings" ];			
			if ( pvSelfReferencingSettings != null )
				pvSelfReferencingSettings.DeserializeObject( this.SelfReferencingSettings );
			#endregion			
			#region TableHeader
			this.TableHeader = (	Janus.Web.GridEX.InheritableBoolean ) JanusLayoutReader.GetPropertyValue( jrdr, "TableHeader", typeof( Janus.Web.GridEX.InheritableBoolean ), Janus.Web.GridEX.InheritableBoolean.Default );
			#endregion
			#region TotalImage
			this.TotalImage = (	System.String ) JanusLayoutReader.GetPropertyValue( jrdr, "TotalImage", typeof( System.String ), string.Empty );
			#endregion
			#region TotalRow
			this.TotalRow = (	Janus.Web.GridEX.InheritableBoolean ) JanusLayoutReader.GetPropertyValue( jrdr, "TotalRow", typeof( Janus.Web.GridEX.InheritableBoolean ), Janus.Web.GridEX.InheritableBoolean.Default );
			#endregion
			#region UseGroupRowSelector
			this.UseGroupRowSelector = (	Janus.Web.GridEX.InheritableBoolean ) JanusLayoutReader.GetPropertyValue( jrdr, "UseGroupRowSelector", typeof( Janus.Web.GridEX.InheritableBoolean ), Janus.Web.GridEX.InheritableBoolean.Default );
			#endregion			
			#region StoredFilters
			PropertyValue pvStoredFilters = jrdr[ "StoredFilters" ];			
			if ( pvStoredFilters != null )
				pvStoredFilters.DeserializeObject( this.StoredFilters );
			#endregion
			#region GridFilterCondition
			PropertyValue pvGridEXFilterCondition = jrdr[ "FilterCondition" ];			
			if ( pvGridEXFilterCondition != null )
			{
				GridEXFilterCondition filterCondition = new GridEXFilterCondition();
				filterCondition.Owner = this;
				pvGridEXFilterCondition.DeserializeObject( filterCondition );
				filterCondition.Owner = null;
				this.FilterCondition = filterCondition;
			}
			else
			{
				//
				// Set the stored as filter condition
				//
				if ( df != null )
				{
					foreach ( GridEXStoredFilter storedFilter in df )
					{
						if ( storedFilter.IsDefault() )
						{
							this.FilterCondition = storedFilter;
							break;
						}
					}
				}
			}
			#endregion
		}
	}
}
