/*
 * Restores a grid column's settings from a saved layout and takes in the child objects that the
 * ASP.NET page parser finds inside the column's markup. LoadLayout reads each property from a
 * JanusLayoutReader, passing a default value for each one. It also parses the cell template,
 * rebuilds the value list and resolves the drop-down by index against the owning GridEX.
 * AddParsedSubObject sorts parsed children into value list items, format styles and cell
 * templates, and hands styles to AddFormatStyle, which merges them into the column's cell, header
 * or image style. The js flag decides whether newly created styles begin tracking view state, and
 * IsTrackingViewState reports that same flag.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Janus.Web;
using Janus.Web.Common;
using Janus.Data;
using Janus.Windows.Common.Layouts;
using Janus.Web.GridEX.Design;

namespace Janus.Web.GridEX
{
	#region GridEXColumn
	public partial class GridEXColumn : JanusFieldBase, IJanusXmlLayoutsSupport, IGridEXColumnDesigner,
		IGridEXOwner, IStateManager, IParserAccessor
	{
		#region Methods

		/// <summary>
		/// Assigns most properties unconditionally, so a value missing from the layout falls back
		/// to the default given in the call. The exceptions are Bound, the data type and
		/// FilterRowComparison, which change only when their entries are present. When columnSet is
		/// null, the designer's col span, row span, column set column and column set row are all
		/// reset to -1 at the end.
		/// </summary>
		private void LoadLayout( Janus.Windows.Common.Layouts.JanusLayoutReader reader )
		{
			ActAsSelector = (bool)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.ActAsSelector, typeof(bool), false );
			
			AggregateFunction =
				(AggregateFunction)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.AggregateFunction,
								typeof(AggregateFunction), Janus.Web.GridEX.AggregateFunction.None );
        
			AllowDrag = (bool)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.AllowDrag, typeof(bool), true );
			AllowGroup = (bool)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.AllowGroup, typeof(bool), true );
			AllowSize = (bool)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.AllowSize, typeof(bool), true );
			AllowSort = (bool)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.AllowSort, typeof(bool), true );

			// The entry is checked first, so a layout without Bound keeps the column's current
			// value instead of forcing it to true.
			if ( reader[LayoutsHelper.Bound] != null )
			{
				Bound = (bool)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.Bound, typeof(bool), true );
			}

			BoundMode = (ColumnBoundMode)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.BoundMode, typeof(ColumnBoundMode), ColumnBoundMode.Bound );
			ButtonText = (string)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.ButtonText, typeof(string), string.Empty );
			Caption = (string)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.Caption, typeof(string), string.Empty );
			
			// This stays empty unless CreateTemplate succeeds, so view state only ever receives a
			// template string that parsed.
			string cellTemplateHtml = string.Empty;
			string cellTemplateStr = (string)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.CellTemplate, typeof(string), string.Empty);
			if ( cellTemplateStr != null && cellTemplateStr.Length > 0 )
			{
				// The stored layout text is HTML-decoded before it is parsed, because
				// CreateTemplate needs the markup itself.
				try
				{					
          //Parse the Template string from layout and convert into object
          ke = this.GridEX.CreateTemplate( HttpUtility.HtmlDecode( cellTemplateStr ), TemplateType.Cell );
          // The still-encoded layout text is kept for view state, not the decoded markup that was
          // parsed.
          cellTemplateHtml = cellTemplateStr;
					
				}
				catch
				{
					// A template that fails to parse leaves ke null and cellTemplateHtml empty, so
					// the branch below writes null to view state.
					ke = null;
				}
			}

      // Writing null for an empty or failed template also clears any template left in view state
      // by an earlier layout.
      if ( cellTemplateHtml.Length > 0 )
      {
        //set template string in GridEXColumn ViewState 
        this.ViewState["CellTemplate"] = cellTemplateHtml;
      }
      else
      {
        //set template string in GridEXColumn ViewState 
        this.ViewState["CellTemplate"] = null;
      }


			CellToolTip = (CellToolTip)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.CellToolTip, typeof(CellToolTip), Janus.Web.GridEX.CellToolTip.Default );
			CellToolTipText = (string)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.CellToolTipText, typeof(string), string.Empty );
			CharacterCasing = (CharacterCasing)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.CharacterCasing, typeof(CharacterCasing), Janus.Web.GridEX.CharacterCasing.Normal );
			ColumnType = (ColumnType)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.ColumnType, typeof(ColumnType), Janus.Web.GridEX.ColumnType.Text );
			CompareIgnoreCase = (bool)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.CompareIgnoreCase, typeof(bool), true );
			CompareTarget = (ColumnCompareTarget)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.CompareTarget, typeof(ColumnCompareTarget), ColumnCompareTarget.Value );

			DataMember = (string)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.DataMember, typeof(string), string.Empty );
			// UseType is assigned only when the layout names a data type, so otherwise the current
			// value stands.
			if ( reader[LayoutsHelper.DataType] != null )
			{
				this.UseType = (string)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.DataType, typeof(string), string.Empty );
			}
			DataTypeCode = (System.TypeCode)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.DataTypeCodeName, typeof(TypeCode), TypeCode.String );

            DefaultFilterRowComparison = (FilterConditionOperator)JanusLayoutReader.GetPropertyValue(reader, LayoutsHelper.DefaultFilterRowComparison, typeof(FilterConditionOperator), FilterConditionOperator.Default);
			DefaultGroupFormatMode = (FormatMode)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.DefaultGroupFormatMode, typeof(FormatMode), Janus.Web.GridEX.FormatMode.UseIFormattable );
			DefaultGroupFormatString = (string)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.DefaultGroupFormatString, typeof(string), string.Empty );
			DefaultGroupInterval =
				(GroupInterval)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.DefaultGroupInterval, typeof(GroupInterval), Janus.Web.GridEX.GroupInterval.Value );
			
			DefaultGroupPrefix = (string)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.DefaultGroupPrefix, typeof(string), string.Empty );
			// Written straight to view state with a null default. ki is then set only when
			// DefaultValue turns out non-null, and nothing here sets it back to false.
			this.ViewState["DefaultValue"] = (string)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.DefaultValue, typeof(string), null );
			if ( DefaultValue != null)
				ki = true;
			
			EditTarget = (EditTarget)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.EditTarget, typeof(EditTarget), Janus.Web.GridEX.EditTarget.Text );
			EditType = (EditType)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.EditType, typeof(EditType), Janus.Web.GridEX.EditType.TextBox );
            // Reset first, so a layout without an EmptyStringValue entry leaves DBNull.Value.
            EmptyStringValue = System.DBNull.Value;
			PropertyValue emptyStringValuePV = reader[ LayoutsHelper.EmptyStringValue ];
			if ( emptyStringValuePV != null )
			{
				string tempType = JanusWebCommon.Null;
                // The stored type name decides how the value is read. A name equal to
                // JanusWebCommon.Null means an explicit null, and any other name is resolved to a
                // Type so the value can be read in that type.
                tempType = (string)JanusLayoutReader.GetPropertyValue(reader, LayoutsHelper.EmptyStringValueType, typeof(string), JanusWebCommon.Null);
                if (tempType == JanusWebCommon.Null)
                    EmptyStringValue = null;
                else
                {
                    // If resolving the type or converting the value throws, EmptyStringValue keeps
                    // the DBNull.Value set above.
                    try
                    {
                        Type vt = System.Type.GetType(tempType);
                        EmptyStringValue = JanusLayoutReader.GetPropertyValue(reader, LayoutsHelper.EmptyStringValue, vt, "");
                    }
                    catch
                    {
                    }
                }
			}
            
			FilterEditType = (FilterEditType)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.FilterEditType, typeof(FilterEditType), Janus.Web.GridEX.FilterEditType.SameAsEditType );
			FilterRowButtonStyle = (FilterRowButtonStyle)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.FilterRowButtonStyle, typeof(FilterRowButtonStyle), Janus.Web.GridEX.FilterRowButtonStyle.Default );

			// Stored in view state only when the layout has the entry. An absent entry or a
			// conversion that throws leaves the existing view state value in place.
			PropertyValue pv2 = reader[ LayoutsHelper.FilterRowComparison ];
			if ( pv2 != null )
			{
				try
				{
                    this.ViewState["FilterRowComparison"] = JanusLayoutReader.GetPropertyValue(reader, LayoutsHelper.FilterRowComparison, typeof(ConditionOperator), null);
				}
				catch
				{
				}
			}
			FormatMode = (FormatMode)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.FormatMode, typeof(FormatMode), Janus.Web.GridEX.FormatMode.UseIFormattable );
			FormatString = (string)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.FormatString, typeof(string), string.Empty );
			GroupEmptyString = (string)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.GroupEmptyString, typeof(string), JanusWebCommon.Empty );
			HasValueList = (bool)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.HasValueList, typeof(bool), false );
			HeaderAlignment = (string)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.HeaderAlignment, typeof(string), JanusText.JNSB_ );
			
			HeaderImage = (string)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.HeaderImage, typeof(string), string.Empty );
			HeaderImageAlignment = (string)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.HeaderImageAlignment, typeof(string), JanusText.JNSB_ );
			HeaderToolTip = (string)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.HeaderToolTip, typeof(string), string.Empty );
			Image = (string)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.Image, typeof(string), string.Empty );
			ImageDataMember = (string)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.ImageDataMember, typeof(string), String.Empty );
			ImageFormatString = (string)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.ImageFormatString, typeof(string), string.Empty );
			InputMask = (string)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.InputMask, typeof(string), string.Empty );
			InvalidValueAction = (InvalidValueAction)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.InvalidValueAction, typeof(InvalidValueAction), InvalidValueAction.Default );
			InvalidValueMessage = (string)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.InvalidValueMessage, typeof(string), string.Empty );
			Key = (string)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.Key, typeof(string), String.Empty );
			LimitToList = (bool)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.LimitToList, typeof(bool), true );
			
			Link = (string)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.Link, typeof(string), string.Empty );
			LinkDataMember = (string)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.LinkDataMember, typeof(string), string.Empty );
			LinkFormatString = (string)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.LinkFormatString, typeof(string), string.Empty );
			LinkTarget = (string)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.LinkTarget, typeof(string), string.Empty );
			
			MaxHeight = (Unit)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.MaxHeight, typeof(Unit), Unit.Empty );
			MaxLength = (int)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.MaxLength, typeof(int), 0 );
			MultipleValues = (bool)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.MultipleValues, typeof(bool), false );
			MultipleValueDataMember = (string)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.MultipleValueDataMember, typeof(string), string.Empty );

			NullText = (string)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.NullText, typeof(string), "" );
			PasswordChar = (char)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.PasswordChar, typeof(char), '\0' );
			// A missing Width gives -1 to SetWidthInPixels rather than assigning a Unit.
			this.SetWidthInPixels( (int)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.Width, typeof(int), -1 ) );
			ScrollBars = (ScrollBars)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.ScrollBars, typeof(ScrollBars), Janus.Web.GridEX.ScrollBars.None );
			
			Selectable = (bool)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.Selectable, typeof(bool), true );
			ShowRowSelector = (bool)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.ShowRowSelector, typeof(bool), false );
			SortIndicator = (SortIndicator)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.SortIndicator, typeof(SortIndicator), Janus.Web.GridEX.SortIndicator.Automatic );
			
			TemplateCells = (TemplateCells)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.TemplateCells, typeof(TemplateCells), Janus.Web.GridEX.TemplateCells.RowCells );
			TotalFormatMode = (FormatMode)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.TotalFormatMode, typeof(FormatMode), Janus.Web.GridEX.FormatMode.UseIFormattable );
			TotalFormatString = (string)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.TotalFormatString, typeof(string), string.Empty);
			Trimming = (Trimming)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.Trimming, typeof(Trimming), Janus.Web.GridEX.Trimming.Ellipsis );
			
			Visible = (bool)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.Visible, typeof(bool), true );
			WordWrap = (bool)JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.WordWrap, typeof(bool), false );

			//default value of false 
            this.ViewState["CheckBoxFalseValue"] = null;
			// The view state entry was cleared just above, so an absent or unconvertible false
			// value ends as null, not as the earlier one. The value is read as this.Type rather
			// than a fixed type.
			PropertyValue checkBoxFalseValuePV = reader[ LayoutsHelper.CheckBoxFalseValue ];
			if ( checkBoxFalseValuePV != null )
			{
				try
				{
					CheckBoxFalseValue = Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.CheckBoxFalseValue, this.Type, false );
				}
				catch
				{
				}
			}

			//default value of true 
            this.ViewState["CheckBoxTrueValue"] = null;
			// The same as the false value: cleared first, and then read as this.Type only when the
			// layout contains it.
			PropertyValue checkBoxTrueValuePV = reader[ LayoutsHelper.CheckBoxTrueValue ];
			if ( checkBoxTrueValuePV != null )
			{
				try
				{
					CheckBoxTrueValue = Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue( reader, LayoutsHelper.CheckBoxTrueValue, this.Type, true );
				}
				catch
				{
				}
            }

      // The list is cleared before deserializing, so it always ends up holding only the layout's
      // items, or none when the layout has no ValueList entry.
      if ( ValueList != null )
			{
				ValueList.Clear();

				PropertyValue Col;
				Col = reader[ LayoutsHelper.ValueList ];
				if ( Col != null )
				{
					try
					{
						// Items are deserialized into the existing ValueList object rather than a
						// new one, so other holders of this list see the result.
						Col.DeserializeObject( this.ValueList );

						// try to convert ValueList items value to new DataTypeCode
						for ( int i = 0; i < ValueList.Count; i++ )
						{
							GridEXValueListItem valueListItem = ValueList[ i ];
							// Only items carrying a vn value are converted to this.Type. Clearing
							// vn afterwards means each item is converted once, and items without
							// vn keep their Value as deserialized.
							if ( valueListItem.vn != null )
							{
								valueListItem.Value = PropertyValue.ConvertValue( valueListItem.vn, this.Type );
								valueListItem.vn = null;
							}
						}
					}
					catch
					{
					}
				}
            }

            // The drop-down is stored as an index into GridEX.DropDowns, so it can only be
            // resolved when the column already has a GridEX.
            if (this.GridEX != null)
            {
                int dropDownIndex = (int)Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, LayoutsHelper.DropDownIndex, typeof(int), -1);
                // Only indexes inside the collection are used. For example, -1 (no entry) or 2
                // with two drop-downs leaves _dropDown unchanged.
                if (dropDownIndex >= 0 && dropDownIndex < this.GridEX.DropDowns.Count)
                    _dropDown = this.GridEX.DropDowns[dropDownIndex];
            }

			// if the column set is null reset DesignerReference properties to their default values
			if ( columnSet == null )
			{
				((IGridEXColumnDesigner)this).SetColSpan( -1 );
				((IGridEXColumnDesigner)this).SetRowSpan( -1 );
				((IGridEXColumnDesigner)this).SetColumnSetColumn( -1 );
				((IGridEXColumnDesigner)this).SetColumnSetRow( -1 );
			}
		}

		/// <summary>
		/// Matches the style by StyleName and merges it into the cell, header or image style,
		/// creating that style on first use with this column as its owner. Several styles with the
		/// same name add up in one object. A name that matches none of the three is ignored.
		/// </summary>
		private void AddFormatStyle( GridEXFormatStyle s )
		{
			switch ( s.StyleName )
			{
				case "CellStyle":
				if ( _cellStyle == null )
				{
					_cellStyle = new GridEXFormatStyle( this );
				}

				_cellStyle.MergeWith( s );

				// A newly created style would otherwise miss changes made after the column started
				// tracking, so it joins tracking whenever js is true.
				if ( js )
					((IStateManager)_cellStyle).TrackViewState();
				break;

				case "HeaderStyle":
				if ( _headerStyle == null )
				{
					_headerStyle = new GridEXFormatStyle( this );
				}

				_headerStyle.MergeWith( s );

				if ( js )
					((IStateManager)_headerStyle).TrackViewState();
				break;

				case "ImageStyle":
				if ( _imageStyle == null )
				{
					_imageStyle = new GridEXFormatStyle( this );
				}

				_imageStyle.MergeWith( s );

				if ( js )
					((IStateManager)_imageStyle).TrackViewState();
				break;
			}
		}

		#endregion

		#region IParserAccessor Members

		/// <summary>
		/// Called by the page parser for each child element in the column's markup. Value list
		/// items, format styles, GridEXCellTemplate wrappers and bare ITemplate objects are each
		/// handled. Any other object is ignored.
		/// </summary>
		void IParserAccessor.AddParsedSubObject( Object obj )
    {
			if ( obj is GridEXValueListItem )
			{
				// The list is created on the first parsed item, so it remains null for markup
				// without value list items.
				if( parsedValueListItems == null )
				{
					parsedValueListItems = new ArrayList();
				}

				GridEXValueListItem item = (GridEXValueListItem)obj;
				// Parsed items are collected in parsedValueListItems, not added to ValueList here.
				parsedValueListItems.Add( item );
				return;
			}

			if ( obj is GridEXFormatStyle )
			{
				AddFormatStyle( (GridEXFormatStyle)obj );
				return;
			}

			// A GridEXCellTemplate is checked before the general ITemplate case, so its inner
			// CellTemplate is unwrapped rather than the wrapper being used as the template.
			if ( obj is GridEXCellTemplate )
			{
				CellTemplate = ((GridEXCellTemplate)obj ).CellTemplate;
				return;
			}

			//just to support Grid<Template> structure too
			if ( obj is ITemplate  )
			{
				CellTemplate = (ITemplate)obj;
			}
		}

		#endregion

		#region IStateManager Members

		/// <summary>
		/// Reports js, the same flag AddFormatStyle checks before starting tracking on new styles.
		/// </summary>
		bool IStateManager.IsTrackingViewState
		{
			get	{ return js; }
		}
		#endregion

	}
	#endregion
}
