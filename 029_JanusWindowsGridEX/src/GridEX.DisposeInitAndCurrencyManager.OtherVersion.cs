using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Data;
using Janus.Windows.Common.Layouts;
using Janus.Windows.GridEX.Data;

namespace Janus.Windows.GridEX
{
	public partial class GridEX
	{
		/// <summary>
		/// Each value is looked up by its string key, so the keys must stay as written for existing
		/// layouts to load; several differ from the member they fill (FilterEditType,
		/// GridLineStyle, ShowRecordNavigator, GridEXScrollBars, NewRowEnterMode, and the
		/// lower-case columnAutoSizeMode). A key missing from the layout yields the default given
		/// as the last argument. Most values are written straight to backing fields, skipping their
		/// property setters. A few (BoundMode, RowCheckStateBehavior, AllowAddNew, GroupMode,
		/// TotalRow, ScrollBars and others) go through properties and run their setters. The single
		/// RefreshAfterLayoutLoad at the end then applies everything at once.
		/// </summary>
		void LoadLayoutProperties(JanusLayoutReader reader)
		{
			// Load properties
			BoundMode = (BoundMode)JanusLayoutReader.GetPropertyValue(reader, "BoundMode", typeof(BoundMode), BoundMode.Bound);
			showColumnHeaderContextMenus = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "ShowColumnHeaderContextMenus", typeof(System.Boolean), false);
			RowCheckStateBehavior = (RowCheckStateBehavior)JanusLayoutReader.GetPropertyValue(reader, "RowCheckStateBehavior", typeof(RowCheckStateBehavior), RowCheckStateBehavior.CheckIndividualRows);
			rowHeaderContent = (RowHeaderContent)JanusLayoutReader.GetPropertyValue(reader, "RowHeaderContent", typeof(RowHeaderContent), RowHeaderContent.RowHeaderText);
			DynamicFiltering = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "DynamicFiltering", typeof(System.Boolean), false);
			invalidValueAction = (InvalidValueAction)JanusLayoutReader.GetPropertyValue(reader, "InvalidValueAction", typeof(InvalidValueAction), InvalidValueAction.DiscardChanges);
			intelliMouse = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "IntelliMouse", typeof(System.Boolean), true);
			updateMode = (UpdateMode)JanusLayoutReader.GetPropertyValue(reader, "UpdateMode", typeof(UpdateMode), UpdateMode.RowUpdate);
			incrementalSearchMode = (IncrementalSearchMode)JanusLayoutReader.GetPropertyValue(reader, "IncrementalSearchMode", typeof(IncrementalSearchMode), IncrementalSearchMode.None);
			AllowAddNew = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "AllowAddNew", typeof(InheritableBoolean), InheritableBoolean.False);
			AllowCardSizing = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "AllowCardSizing", typeof(System.Boolean), true);
			alternatingColors = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "AlternatingColors", typeof(System.Boolean), true);
			alternatingResetAlternateColors = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "AlternatingResetAlternateColors", typeof(InheritableBoolean), InheritableBoolean.False);
			alternatingUseGradient = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "AlternatingUseGradient", typeof(InheritableBoolean), InheritableBoolean.True);
			totalsPositionInCardCaption = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "TotalsPositionInCardCaption", typeof(InheritableBoolean), InheritableBoolean.False);
			useCustomCardViewLayout = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "UseCustomCardViewLayout", typeof(System.Boolean), false);
			alwaysGroupByColumnHeader = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "AlwaysGroupByColumnHeader", typeof(System.Boolean), true);
			alwaysGroupByColumnHeaderText = (System.String)JanusLayoutReader.GetPropertyValue(reader, "AlwaysGroupByColumnHeaderText", typeof(System.String), String.Empty);
			alwaysVisibleUpdateIcon = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "AlwaysVisibleUpdateIcon", typeof(System.Boolean), true);
			scrollByPixel = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "ScrollByPixel", typeof(System.Boolean), true);
			cardMargin = (System.Int32)JanusLayoutReader.GetPropertyValue(reader, "CardMargin", typeof(System.Int32), 12);
			cardInnerSpacing = (System.Int32)JanusLayoutReader.GetPropertyValue(reader, "CardInnerSpacing", typeof(System.Int32), 0);
			cardWidthValue = (System.Int32)JanusLayoutReader.GetPropertyValue(reader, "CardWidth", typeof(System.Int32), 250);
			cardViewGridlines = (CardViewGridlines)JanusLayoutReader.GetPropertyValue(reader, "CardViewGridlines", typeof(CardViewGridlines), Janus.Windows.GridEX.CardViewGridlines.None);
			cellToolTip = (CellToolTip)JanusLayoutReader.GetPropertyValue(reader, "CellToolTip", typeof(CellToolTip), Janus.Windows.GridEX.CellToolTip.UseCellToolTipText);
			currentCellEditValueVisualStyle = (System.String)JanusLayoutReader.GetPropertyValue(reader, "CurrentCellEditValueVisualStyle", typeof(System.String), "");
			applyFontSettings = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "ApplyFontSettings", typeof(System.Boolean), false);
			totalsPositionInGroupHeader = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "TotalsPositionInGroupHeader", typeof(InheritableBoolean), InheritableBoolean.True);
			currentCellRendered = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "CurrentCellRendered", typeof(InheritableBoolean), InheritableBoolean.True);
			currentCellDropDown = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "CurrentCellDropDown", typeof(System.Boolean), true);
			continueInCell = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "ContinueInCell", typeof(System.Boolean), false);
			currentCellOnLoad = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "CurrentCellOnLoad", typeof(System.Boolean), true);
			currentCellDropDownOnMouseDown = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "CurrentCellDropDownOnMouseDown", typeof(System.Boolean), true);
			currentRowRendered = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "CurrentRowRendered", typeof(InheritableBoolean), InheritableBoolean.True);
			filterModeValue = (FilterMode)JanusLayoutReader.GetPropertyValue(reader, "FilterEditType", typeof(FilterMode), Janus.Windows.GridEX.FilterMode.None);
			// The filter edit style key and the navigator text are passed to setter methods rather
			// than stored in a field.
			ApplyFilterEditStyleKey((System.String)JanusLayoutReader.GetPropertyValue(reader, "FilterEditStyleKey", typeof(System.String), ""));
			focusStyle = (FocusStyle)JanusLayoutReader.GetPropertyValue(reader, "FocusStyle", typeof(FocusStyle), Janus.Windows.GridEX.FocusStyle.Dotted);
			groupRowIndent = (Int32)JanusLayoutReader.GetPropertyValue(reader, "GroupRowIndent", typeof(Int32), 0);
			gridLinesValue = (GridLines)JanusLayoutReader.GetPropertyValue(reader, "GridLineStyle", typeof(GridLines), Janus.Windows.GridEX.GridLines.Both);
			defaultGroupSortOrder = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "DefaultGroupSortOrder", typeof(System.Boolean), true);
			defaultGroupInterval = (System.Int32)JanusLayoutReader.GetPropertyValue(reader, "DefaultGroupInterval", typeof(System.Int32), 16);
			GroupMode = (GroupMode)JanusLayoutReader.GetPropertyValue(reader, "GroupMode", typeof(GroupMode), GroupMode.Expanded);
			GroupTotals = (GroupTotals)JanusLayoutReader.GetPropertyValue(reader, "GroupTotals", typeof(GroupTotals), Janus.Windows.GridEX.GroupTotals.Never);
			allowAggregateEditor = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "AllowAggregateEditor", typeof(InheritableBoolean), InheritableBoolean.False);
			hideSelection = (HideSelection)JanusLayoutReader.GetPropertyValue(reader, "HideSelection", typeof(HideSelection), Janus.Windows.GridEX.HideSelection.HideSelection);
			highlightContrast = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "HighlightContrast", typeof(System.Boolean), false);
			columnHeaderRowHeight = (System.Int32)JanusLayoutReader.GetPropertyValue(reader, "ColumnHeaderRowHeight", typeof(System.Int32), 18);
			NewRowPosition = (NewRowPosition)JanusLayoutReader.GetPropertyValue(reader, "NewRowPosition", typeof(NewRowPosition), Janus.Windows.GridEX.NewRowPosition.TopRow);
			totalRowPosition = (TotalRowPosition)JanusLayoutReader.GetPropertyValue(reader, "TotalRowPosition", typeof(TotalRowPosition), Janus.Windows.GridEX.TotalRowPosition.BottomScrollable);
			SetRecordNavigatorText((System.String)JanusLayoutReader.GetPropertyValue(reader, "RecordNavigatorText", typeof(System.String), "Record:"));
			rowHeaders = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "RowHeaders", typeof(InheritableBoolean), InheritableBoolean.True);
			rowHeadersPerLatestLayout = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "RowHeadersPerLatestLayout", typeof(InheritableBoolean), InheritableBoolean.False);
			selectionMode = (SelectionMode)JanusLayoutReader.GetPropertyValue(reader, "SelectionMode", typeof(SelectionMode), Janus.Windows.GridEX.SelectionMode.SingleSelection);
			selectedBackColorOnLostFocus = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "SelectedBackColorOnLostFocus", typeof(System.Boolean), true);
			groupHeaderHeight = (System.Int32)JanusLayoutReader.GetPropertyValue(reader, "GroupHeaderHeight", typeof(System.Int32), 4);
			TotalRow = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "TotalRow", typeof(InheritableBoolean), InheritableBoolean.False);
			totalRowSelectorsVisible = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "TotalRowSelectorsVisible", typeof(System.Boolean), true);
			viewMode = (View)JanusLayoutReader.GetPropertyValue(reader, "View", typeof(View), Janus.Windows.GridEX.View.TableView);
			RecordNavigator = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "ShowRecordNavigator", typeof(System.Boolean), false);
			ScrollBars = (ScrollBars)JanusLayoutReader.GetPropertyValue(reader, "GridEXScrollBars", typeof(ScrollBars), Janus.Windows.GridEX.ScrollBars.Automatic);
			tabKeyBehavior = (TabKeyBehavior)JanusLayoutReader.GetPropertyValue(reader, "TabKeyBehavior", typeof(TabKeyBehavior), Janus.Windows.GridEX.TabKeyBehavior.ColumnNavigation);
			enterKeyBehavior = (EnterKeyBehavior)JanusLayoutReader.GetPropertyValue(reader, "EnterKeyBehavior", typeof(EnterKeyBehavior), Janus.Windows.GridEX.EnterKeyBehavior.NextRow);
			newRowEnterKeyBehavior = (NewRowEnterKeyBehavior)JanusLayoutReader.GetPropertyValue(reader, "NewRowEnterMode", typeof(NewRowEnterKeyBehavior), Janus.Windows.GridEX.NewRowEnterKeyBehavior.Default);
			useAlwaysCurrentTotalSelection = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "UseAlwaysCurrentTotalSelection", typeof(System.Boolean), true);
			imageSource = (ImageSource)JanusLayoutReader.GetPropertyValue(reader, "ImageSource", typeof(ImageSource), Janus.Windows.GridEX.ImageSource.ExternalImageList);
			showFilterRow = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "ShowFilterRow", typeof(InheritableBoolean), InheritableBoolean.False);
			groupByBoxVisible = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "GroupByBoxVisible", typeof(System.Boolean), true);
			showTextEditorsInCard = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "ShowTextEditorsInCard", typeof(System.Boolean), false);
			cellSelectionMode = (CellSelectionMode)JanusLayoutReader.GetPropertyValue(reader, "CellSelectionMode", typeof(CellSelectionMode), Janus.Windows.GridEX.CellSelectionMode.EntireRow);
			AllowChildTableGroups = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "AllowChildTableGroups", typeof(System.Boolean), false);
			automaticSort = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "AutomaticSort", typeof(System.Boolean), true);
			ColumnAutoSizeMode = (ColumnAutoSizeMode)JanusLayoutReader.GetPropertyValue(reader, "columnAutoSizeMode", typeof(ColumnAutoSizeMode), Janus.Windows.GridEX.ColumnAutoSizeMode.AllCellsAndHeader);
			filterRowUpdateMode = (FilterRowUpdateMode)JanusLayoutReader.GetPropertyValue(reader, "FilterRowUpdateMode", typeof(FilterRowUpdateMode), Janus.Windows.GridEX.FilterRowUpdateMode.Default);
			filterRowButtonStyle = (FilterRowButtonStyle)JanusLayoutReader.GetPropertyValue(reader, "FilterRowButtonStyle", typeof(FilterRowButtonStyle), Janus.Windows.GridEX.FilterRowButtonStyle.ClearButton);
			_filterConditionOperator = (FilterConditionOperator)JanusLayoutReader.GetPropertyValue(reader, "FilterConditionOperator", typeof(FilterConditionOperator), FilterConditionOperator.Default);

			// The indexer returns null when the layout has no BuiltInTexts entry. In that case
			// builtInTexts is reset instead of being deserialized.
			PropertyValue pv = reader["BuiltInTexts"];
			if (pv != null)
				pv.DeserializeObject(BuiltInTexts);
			else
				builtInTexts.Reset();
			// Runs only after every value has been read, so the refresh sees the whole restored
			// layout rather than a partly loaded one.
			RefreshAfterLayoutLoad();
		}
	}
}
