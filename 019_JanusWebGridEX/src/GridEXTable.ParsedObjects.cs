/*
 * Feeds the child objects that the ASP.NET page parser builds from a table's markup into the
 * table's collections and settings. AddParsedSubObject dispatches each object by its runtime type:
 * columns are added and their string-held values are converted to the column's Type, groups,
 * header totals, sort keys, custom groups and stored filters are gathered into lists created on
 * first use, and format styles go to SetFormatStyle. AddDropDown attaches a drop-down to each
 * column whose useDropDown text names it.
 */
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
	public partial class GridEXTable : Janus.Data.JanusTableBase, IFilterConditionOwner, IGridEXOwner, IGridEXTableDesigner, IJanusXmlLayoutsSupport, IParserAccessor, IStateManager
	{
		#region Xml properties
		#endregion

		#region IParserAccessor Implementation
		/// <summary>
		/// Types are tested in order and only the first match is handled, so an object of none of
		/// the listed types is silently ignored.
		/// </summary>
		void IParserAccessor.AddParsedSubObject( object obj )
		{
			try
			{
				if (obj is GridEXColumn)
				{
					GridEXColumn o = ( GridEXColumn )obj;
					this.Columns.Add( o );
					if ( o.parsedValueListItems != null )
					{
						// Each parsed item whose vn is set gets it converted to the column's Type
						// before the item joins ValueList, and vn is cleared so the raw text is
						// not converted again.
						for ( int i = 0; i < o.parsedValueListItems.Count; i++ )
						{
							GridEXValueListItem item = ( GridEXValueListItem ) o.parsedValueListItems[ i ];
							if ( item.vn != null )
							{
								item.Value = PropertyValue.ConvertValue( item.vn, o.Type );
								item.vn = null;
							}
							o.ValueList.Add( item );
						}
					}
					// Convert these values into the appropiate type
					if ( o.useDefaultValue != null )
						o.DefaultValue = PropertyValue.ConvertValue( o.useDefaultValue, o.Type );
					
					if ( o.useCheckBoxTrueValue != null )
						o.CheckBoxTrueValue = PropertyValue.ConvertValue( o.useCheckBoxTrueValue, o.Type );
					
					if ( o.useCheckBoxFalseValue != null )
						o.CheckBoxFalseValue = PropertyValue.ConvertValue( o.useCheckBoxFalseValue, o.Type );							
						
					if ( o.useEmptyStringValue != null )
					{
						// The literal "(null)" marks an explicit null, as opposed to any text that
						// should be converted.
						if ( o.useEmptyStringValue == "(null)" )
							o.EmptyStringValue = null;
						else
						{
							// The empty-string value carries its own type name in
							// useTypeEmptyStringValue rather than using the column's Type. If
							// resolving that type or converting the value throws, the value falls
							// back to string.Empty.
							try
							{
								Type type = Type.GetType( o.useTypeEmptyStringValue );
								o.EmptyStringValue = PropertyValue.ConvertValue( o.useEmptyStringValue, type );
							}
							catch
							{
								o.EmptyStringValue = string.Empty;
							}
						}
						// Both markers are cleared once a value has been chosen, so a later pass
						// over the same column leaves EmptyStringValue as set here.
						o.useEmptyStringValue = null;
						o.useTypeEmptyStringValue = null;
					}
				}
				else if ( obj is GridEXCustomGroup )
				{
					// These lists start null and are created on the first object of their kind, so
					// a table with no such children keeps them null.
					if ( this.db == null )
						this.db = new ArrayList();
						
					this.db.Add( ( GridEXCustomGroup ) obj );
				}
				else if ( obj is GridEXFormatStyle )
				{
					this.SetFormatStyle( ( GridEXFormatStyle ) obj );
				}
				else if ( obj is GridEXFormatCondition )
				{
					GridEXFormatCondition formatCondition = ( GridEXFormatCondition ) obj;
					this.FormatConditions.Add( formatCondition );
				}
				else if ( obj is GridEXGroup )
				{
					if ( this.dd == null )
						this.dd = new ArrayList();
						
					this.dd.Add( ( GridEXGroup ) obj );
				}
				else if ( obj is GridEXGroupHeaderTotal )
				{
					if ( this.de == null )
						this.de = new ArrayList();
						
					this.de.Add( ( GridEXGroupHeaderTotal ) obj );
				}
				else if ( obj is GridEXSortKey  )
				{
					if ( this.dc == null )
						this.dc = new ArrayList();
						
					this.dc.Add( ( GridEXSortKey ) obj );
				}
				else if ( obj is GridEXColumnSet )
				{
					this.ColumnSets.Add( ( GridEXColumnSet ) obj );
				}
				else if ( obj is GridEXStoredFilter )
				{
					if ( this.df == null )
						this.df = new ArrayList();

					this.df.Add( ( GridEXStoredFilter ) obj );
				}
				else if ( obj is GridEXSelfReferencingSettings )
				{
					// Single-valued settings are simply assigned, so when the markup holds more
					// than one, the last one parsed wins.
					this.BaseSelfReferencingSettings = ( GridEXSelfReferencingSettings ) obj;
				}
				else if ( obj is IFilterCondition )
				{
					this._UseFilterCondition = ( IFilterCondition ) obj;
				}
				else if ( obj is GridEXTable )
				{
					GridEXTable childTable = ( GridEXTable ) obj;
					this.ChildTables.Add( childTable );
				}
				else if ( obj is GridEXDataKeyMember )
				{
					this.CompositeDataKeyMembers.Add( ( GridEXDataKeyMember ) obj );
				}
				else if ( obj is GridEXPreviewRowTemplate )
				{
					// A GridEXPreviewRowTemplate is unwrapped to the template it holds. It is
					// tested before the bare ITemplate case, and both write the same property.
					this.PreviewRowTemplate = ( ( GridEXPreviewRowTemplate ) obj ).PreviewRowTemplate;
				}
				else if ( obj is ITemplate )
				{
					this.PreviewRowTemplate = ( ITemplate ) obj;
				}
			}
			catch ( Exception exc )
			{
				throw exc;
			}
		}
		#endregion

		// Gives the drop-down to the table's columns that name it by key or ID (UseDropDown).
		internal void AddDropDown( GridEXDropDown dropDown )
		{
			foreach ( GridEXColumn column in this.Columns )
			{
				// An empty useDropDown is skipped. The match ignores case and accepts either Key
				// or ID, so "Orders" matches a drop-down keyed "orders".
				if ( column.useDropDown.Length > 0 && ( string.Compare( column.useDropDown, dropDown.Key, true ) == 0 || string.Compare( column.useDropDown, dropDown.ID, true ) == 0 ) )
					column.DropDown = dropDown;
			}
		}

		// Lays a style parsed from the table's markup over the table's style its tag names.
		private void SetFormatStyle( GridEXFormatStyle formatStyle )
		{
			// Only the listed style names have a target. Any other StyleName leaves target null,
			// and the style is dropped.
			GridEXFormatStyle target = null;
			switch ( formatStyle.StyleName )
			{
				case "AlternatingRowFormatStyle": target = this.AlternatingRowFormatStyle; break;
				case "GroupByBoxInfoFormatStyle": target = this.GroupByBoxInfoFormatStyle; break;
				case "GroupIndentFormatStyle": target = this.GroupIndentFormatStyle; break;
				case "GroupRowFormatStyle": target = this.GroupRowFormatStyle; break;
				case "GroupRowIndentJunctionFormatStyle": target = this.GroupRowIndentJunctionFormatStyle; break;
				case "GroupTotalRowFormatStyle": target = this.GroupTotalRowFormatStyle; break;
				case "HeaderFormatStyle": target = this.HeaderFormatStyle; break;
				case "NewRowFormatStyle": target = this.NewRowFormatStyle; break;
				case "PreviewRowFormatStyle": target = this.PreviewRowFormatStyle; break;
				case "RowFormatStyle": target = this.RowFormatStyle; break;
				case "RowHotFormatStyle": target = this.RowHotFormatStyle; break;
				case "RowPressedFormatStyle": target = this.RowPressedFormatStyle; break;
				case "TableHeaderFormatStyle": target = this.TableHeaderFormatStyle; break;
				case "TotalRowFormatStyle": target = this.TotalRowFormatStyle; break;
			}
			// The parsed style is merged into the table's existing style object, not put in its
			// place.
			if ( target != null )
				target.MergeWith( formatStyle );
		}
	}
}
