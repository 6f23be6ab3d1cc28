/*
 * Saves and restores a grid table's layout through a layout reader and writer, sets up the table's
 * column set, format condition and group condition collections, and supplies grid-specific
 * collection types to the base table through factory overrides. Serialize writes a property only
 * when it differs from the fallback that Deserialize uses, so every key and default in the two
 * methods must stay paired. A format style is written inline when this table owns it, or as an
 * index into the owning grid's shared FormatStyles collection, which Deserialize maps back to a
 * style. Setters and Deserialize end by marking layout dirty or calling RefreshGrid, which reaches
 * the grid through the parent chain, a stored reference or the data source manager.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.Data;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.GridEX.Design;

namespace Janus.Windows.GridEX
{
	///<exclude/>
	public partial class GridEXTable : JanusTableBase, IFormatStyleOwner, IJanusXmlLayoutsSupport
	{
		#region Serialization

		/// <summary>
		/// The root table reports a null identifier; every other table is identified by its Key, so
		/// two sibling tables with the same Key cannot be told apart by identifier.
		/// </summary>
		string IJanusXmlLayoutsSupport.Identifier
		{
			get { return _IsRoot() ? null : Key; }
		}

		/// <summary>
		/// The table is written as a single object with its own nested values, never as a repeated
		/// collection element.
		/// </summary>
		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return false; }
		}

		/// <summary>
		/// No element name is needed because IsCollection is false.
		/// </summary>
		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get { return null; }
		}

		/// <summary>
		/// Each value is read with a fallback that matches the test Serialize uses to omit it, so a
		/// missing key restores the default. Some values go through public setters with their side
		/// effects, such as Caption refreshing the grid. Others are written straight into backing
		/// fields, which skips setter validation and refreshes until the single relayout at the
		/// end.
		/// </summary>
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			// Going through the AllowAddNew, Key, GroupMode and similar setters means any checks
			// and refresh logic in those setters run during loading.
			AllowAddNew = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒪᓕᓕᓘᓠᒪᓍᓍᒷᓎᓠ"), typeof(InheritableBoolean), InheritableBoolean.Default);
			AllowChildTableGroups = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒪᓕᓕᓘᓠᒬᓑᓒᓕᓍᒽᓊᓋᓕᓎᒰᓛᓘᓞᓙᓜ"), typeof(InheritableBoolean), InheritableBoolean.Default);
			DataMember = (string)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒭᓊᓝᓊᒶᓎᓖᓋᓎᓛ"), typeof(string), string.Empty);
			DynamicFiltering = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒭᓢᓗᓊᓖᓒᓌᒯᓒᓕᓝᓎᓛᓒᓗᓐ"), typeof(InheritableBoolean), InheritableBoolean.Default);
			FilterParentRows = (bool)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒯᓒᓕᓝᓎᓛᒹᓊᓛᓎᓗᓝᒻᓘᓠᓜ"), typeof(bool), true);
			GroupTotals = (GroupTotals)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒰᓛᓘᓞᓙᒽᓘᓝᓊᓕᓜ"), typeof(GroupTotals), GroupTotals.Default);
			Key = (string)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒴᓎᓢ"), typeof(string), string.Empty);
			NewRowPosition = (NewRowPosition)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒷᓎᓠᒻᓘᓠᒹᓘᓜᓒᓝᓒᓘᓗ"), typeof(NewRowPosition), NewRowPosition.Default);
			Caption = (string)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒬᓊᓙᓝᓒᓘᓗ"), typeof(string), string.Empty);
			// Columns and SortKeys are filled in place rather than replaced, so the collection
			// instances created for this table stay the ones the table owns.
			info.DeserializeObject(global::a.ciu("ᒬᓘᓕᓞᓖᓗᓜ"), Columns);
			info.DeserializeObject(global::a.ciu("ᒼᓘᓛᓝᒴᓎᓢᓜ"), SortKeys);
			allowDeleteValue = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒪᓕᓕᓘᓠᒭᓎᓕᓎᓝᓎ"), typeof(InheritableBoolean), InheritableBoolean.Default);
			allowEditValue = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒪᓕᓕᓘᓠᒮᓍᓒᓝ"), typeof(InheritableBoolean), InheritableBoolean.Default);
			allowGroup = (bool)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒪᓕᓕᓘᓠᒰᓛᓘᓞᓙ"), typeof(bool), true);
			allowRemoveColumnsValue = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒪᓕᓕᓘᓠᒻᓎᓖᓘᓟᓎᒬᓘᓕᓞᓖᓗᓜ"), typeof(InheritableBoolean), InheritableBoolean.Default);
			// Assigning the field directly bypasses the CellLayoutMode setter, so there is no enum
			// check and no NumberNavigation or NumberPositions call here.
			cellLayoutMode = (CellLayoutMode)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒬᓎᓕᓕᒵᓊᓢᓘᓞᓝᒶᓘᓍᓎ"), typeof(CellLayoutMode), CellLayoutMode.UseColumns);
			cellToolTipValue = (CellToolTip)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒬᓎᓕᓕᒽᓘᓘᓕᒽᓒᓙ"), typeof(CellToolTip), CellToolTip.Default);
			cellToolTipTextValue = (string)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒬᓎᓕᓕᒽᓘᓘᓕᒽᓒᓙᒽᓎᓡᓝ"), typeof(string), null);
			info.DeserializeObject(global::a.ciu("ᒬᓑᓒᓕᓍᒽᓊᓋᓕᓎᓜ"), ChildTables);
			columnHeadersValue = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒬᓘᓕᓞᓖᓗᒱᓎᓊᓍᓎᓛᓜ"), typeof(InheritableBoolean), InheritableBoolean.Default);
			info.DeserializeObject(global::a.ciu("ᒬᓘᓕᓞᓖᓗᒼᓎᓝᓜ"), ColumnSets);
			// The fallbacks 1 and 2 equal the field initializers and the values Serialize skips,
			// so a saved layout that omitted these keys reloads the same numbers.
			columnSetHeaderLines = (int)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒬᓘᓕᓞᓖᓗᒼᓎᓝᒱᓎᓊᓍᓎᓛᒵᓒᓗᓎᓜ"), typeof(int), 1);
			columnSetHeadersValue = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒬᓘᓕᓞᓖᓗᒼᓎᓝᒱᓎᓊᓍᓎᓛᓜ"), typeof(InheritableBoolean), InheritableBoolean.Default);
			columnSetRowCount = (int)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒬᓘᓕᓞᓖᓗᒼᓎᓝᒻᓘᓠᒬᓘᓞᓗᓝ"), typeof(int), 2);
			info.DeserializeObject(global::a.ciu("ᒯᓘᓛᓖᓊᓝᒬᓘᓗᓍᓒᓝᓒᓘᓗᓜ"), FormatConditions);
			gridLineColor = (Color)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒰᓛᓒᓍᒵᓒᓗᓎᒬᓘᓕᓘᓛ"), typeof(Color), Color.Empty);
			gridLinesValue = (GridLines)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒰᓛᓒᓍᒵᓒᓗᓎᓜ"), typeof(GridLines), GridLines.Default);
			gridLineStyleValue = (GridLineStyle)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒰᓛᓒᓍᒵᓒᓗᓎᒼᓝᓢᓕᓎ"), typeof(GridLineStyle), GridLineStyle.Default);
			info.DeserializeObject(global::a.ciu("ᒰᓛᓘᓞᓙᒬᓘᓗᓍᓒᓝᓒᓘᓗ"), groupCondition);
			groupConditionCountTitle = (string)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒰᓛᓘᓞᓙᒬᓘᓗᓍᓒᓝᓒᓘᓗᒬᓘᓞᓗᓝᒽᓒᓝᓕᓎ"), typeof(string), string.Empty);
			GroupMode = (GroupMode)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒰᓛᓘᓞᓙᒶᓘᓍᓎ"), typeof(GroupMode), GroupMode.Default);
			info.DeserializeObject(global::a.ciu("ᒰᓛᓘᓞᓙᓜ"), Groups);
			info.DeserializeObject(global::a.ciu("ᒰᓛᓘᓞᓙᒱᓎᓊᓍᓎᓛᒽᓘᓝᓊᓕᓜ"), GroupHeaderTotals);
			headerLines = (int)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒱᓎᓊᓍᓎᓛᒵᓒᓗᓎᓜ"), typeof(int), 1);
			newRowInfoText = (string)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒷᓎᓠᒻᓘᓠᒲᓗᓏᓘᒽᓎᓡᓝ"), typeof(string), string.Empty);
			previewRow = (bool)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒹᓛᓎᓟᓒᓎᓠᒻᓘᓠ"), typeof(bool), false);
			previewRowLeftMargin = (int)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒹᓛᓎᓟᓒᓎᓠᒻᓘᓠᒵᓎᓏᓝᒶᓊᓛᓐᓒᓗ"), typeof(int), 16);
			previewRowLines = (int)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒹᓛᓎᓟᓒᓎᓠᒻᓘᓠᒵᓒᓗᓎᓜ"), typeof(int), 3);
			previewRowMember = (string)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒹᓛᓎᓟᓒᓎᓠᒻᓘᓠᒶᓎᓖᓋᓎᓛ"), typeof(string), string.Empty);
			repeatHeadersValue = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒻᓎᓙᓎᓊᓝᒱᓎᓊᓍᓎᓛᓜ"), typeof(InheritableBoolean), InheritableBoolean.Default);
			rowHeadersValue = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᓜ"), typeof(InheritableBoolean), InheritableBoolean.Default);
			rowHeaderContentValue = (RowHeaderContent)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒬᓘᓗᓝᓎᓗᓝ"), typeof(RowHeaderContent), RowHeaderContent.Default);
			// A value of -1 is the unset marker for both row header width and row height, matching
			// the field initializers.
			rowHeaderWidth = (int)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᓀᓒᓍᓝᓑ"), typeof(int), -1);
			rowHeight = (int)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒻᓘᓠᒱᓎᓒᓐᓑᓝ"), typeof(int), -1);
			showGroupConditionCount = (bool)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒼᓑᓘᓠᒰᓛᓘᓞᓙᒬᓘᓗᓍᓒᓝᓒᓘᓗᒬᓘᓞᓗᓝ"), typeof(bool), false);
			TotalRow = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒽᓘᓝᓊᓕᒻᓘᓠ"), typeof(InheritableBoolean), InheritableBoolean.Default);
			akw = (bool)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒾᓜᓎᒰᓛᓘᓞᓙᒬᓘᓗᓍᓒᓝᓒᓘᓗ"), typeof(bool), false);
			tableHeaderValue = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒽᓊᓋᓕᓎᒱᓎᓊᓍᓎᓛ"), typeof(InheritableBoolean), InheritableBoolean.Default);
			imageIndex = (int)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒲᓖᓊᓐᓎᒲᓗᓍᓎᓡ"), typeof(int), -1);
			imageKey = (string)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒲᓖᓊᓐᓎᒴᓎᓢ"), typeof(string), string.Empty);
			HierarchicalMode = (HierarchicalMode)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒱᓒᓎᓛᓊᓛᓌᓑᓒᓌᓊᓕᒶᓘᓍᓎ"), typeof(HierarchicalMode), HierarchicalMode.UseChildTables);
			useGroupRowSelector = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒾᓜᓎᒰᓛᓘᓞᓙᒻᓘᓠᒼᓎᓕᓎᓌᓝᓘᓛ"), typeof(InheritableBoolean), InheritableBoolean.Default);
			info.DeserializeObject(global::a.ciu("ᒼᓝᓘᓛᓎᓍᒯᓒᓕᓝᓎᓛᓜ"), StoredFilters);
			info.DeserializeObject(global::a.ciu("ᒬᓞᓜᓝᓘᓖᒰᓛᓘᓞᓙᓜ"), CustomGroups);
			// The filter condition is replaced only when its key is present in the layout;
			// otherwise the current condition is kept. A new GridEXFilterCondition is filled first
			// and then assigned through the property.
			if (info[global::a.ciu("ᒯᓒᓕᓝᓎᓛᒬᓘᓗᓍᓒᓝᓒᓘᓗ")] != null)
			{
				GridEXFilterCondition condition = new GridEXFilterCondition();
				info.DeserializeObject(global::a.ciu("ᒯᓒᓕᓝᓎᓛᒬᓘᓗᓍᓒᓝᓒᓘᓗ"), condition);
				FilterCondition = condition;
			}
			// Each format style is read twice: first its inline content is loaded into the current
			// style object, then an index is read. When the index is in range and a grid exists,
			// the property is replaced by the shared grid style. For example, index 3 with five
			// grid styles selects FormatStyles[3], while -1 or 7 keeps the inline-loaded style.
			info.DeserializeObject(global::a.ciu("ᒽᓊᓋᓕᓎᒱᓎᓊᓍᓎᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), TableHeaderFormatStyle);
			int alsIndex = (int)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒽᓊᓋᓕᓎᒱᓎᓊᓍᓎᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᒲᓗᓍᓎᓡ"), typeof(int), -1);
			if (alsIndex >= 0 && GridEX != null && alsIndex < GridEX.FormatStyles.Count) TableHeaderFormatStyle = GridEX.FormatStyles[alsIndex];
			info.DeserializeObject(global::a.ciu("ᒪᓕᓝᓎᓛᓗᓊᓝᓒᓗᓐᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), AlternatingRowFormatStyle);
			int altIndex = (int)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒪᓕᓝᓎᓛᓗᓊᓝᓒᓗᓐᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᒲᓗᓍᓎᓡ"), typeof(int), -1);
			if (altIndex >= 0 && GridEX != null && altIndex < GridEX.FormatStyles.Count) AlternatingRowFormatStyle = GridEX.FormatStyles[altIndex];
			info.DeserializeObject(global::a.ciu("ᒰᓛᓘᓞᓙᒫᓢᒫᓘᓡᒲᓗᓏᓘᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), GroupByBoxInfoFormatStyle);
			int aloIndex = (int)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒰᓛᓘᓞᓙᒫᓢᒫᓘᓡᒲᓗᓏᓘᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᒲᓗᓍᓎᓡ"), typeof(int), -1);
			if (aloIndex >= 0 && GridEX != null && aloIndex < GridEX.FormatStyles.Count) GroupByBoxInfoFormatStyle = GridEX.FormatStyles[aloIndex];
			info.DeserializeObject(global::a.ciu("ᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), RowFormatStyle);
			int alpIndex = (int)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᒲᓗᓍᓎᓡ"), typeof(int), -1);
			if (alpIndex >= 0 && GridEX != null && alpIndex < GridEX.FormatStyles.Count) RowFormatStyle = GridEX.FormatStyles[alpIndex];
			info.DeserializeObject(global::a.ciu("ᒱᓎᓊᓍᓎᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), HeaderFormatStyle);
			int alrIndex = (int)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒱᓎᓊᓍᓎᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᒲᓗᓍᓎᓡ"), typeof(int), -1);
			if (alrIndex >= 0 && GridEX != null && alrIndex < GridEX.FormatStyles.Count) HeaderFormatStyle = GridEX.FormatStyles[alrIndex];
			info.DeserializeObject(global::a.ciu("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), RowHeaderFormatStyle);
			int alqIndex = (int)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᒲᓗᓍᓎᓡ"), typeof(int), -1);
			if (alqIndex >= 0 && GridEX != null && alqIndex < GridEX.FormatStyles.Count) RowHeaderFormatStyle = GridEX.FormatStyles[alqIndex];
			info.DeserializeObject(global::a.ciu("ᒰᓛᓘᓞᓙᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), GroupRowFormatStyle);
			int aluIndex = (int)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒰᓛᓘᓞᓙᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᒲᓗᓍᓎᓡ"), typeof(int), -1);
			if (aluIndex >= 0 && GridEX != null && aluIndex < GridEX.FormatStyles.Count) GroupRowFormatStyle = GridEX.FormatStyles[aluIndex];
			info.DeserializeObject(global::a.ciu("ᒽᓘᓝᓊᓕᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), TotalRowFormatStyle);
			int alwIndex = (int)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒽᓘᓝᓊᓕᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᒲᓗᓍᓎᓡ"), typeof(int), -1);
			if (alwIndex >= 0 && GridEX != null && alwIndex < GridEX.FormatStyles.Count) TotalRowFormatStyle = GridEX.FormatStyles[alwIndex];
			info.DeserializeObject(global::a.ciu("ᒰᓛᓘᓞᓙᒽᓘᓝᓊᓕᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), GroupTotalRowFormatStyle);
			int alvIndex = (int)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒰᓛᓘᓞᓙᒽᓘᓝᓊᓕᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᒲᓗᓍᓎᓡ"), typeof(int), -1);
			if (alvIndex >= 0 && GridEX != null && alvIndex < GridEX.FormatStyles.Count) GroupTotalRowFormatStyle = GridEX.FormatStyles[alvIndex];
			info.DeserializeObject(global::a.ciu("ᒷᓎᓠᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), NewRowFormatStyle);
			int alxIndex = (int)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒷᓎᓠᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᒲᓗᓍᓎᓡ"), typeof(int), -1);
			if (alxIndex >= 0 && GridEX != null && alxIndex < GridEX.FormatStyles.Count) NewRowFormatStyle = GridEX.FormatStyles[alxIndex];
			info.DeserializeObject(global::a.ciu("ᒹᓛᓎᓟᓒᓎᓠᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), PreviewRowFormatStyle);
			int alyIndex = (int)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒹᓛᓎᓟᓒᓎᓠᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᒲᓗᓍᓎᓡ"), typeof(int), -1);
			if (alyIndex >= 0 && GridEX != null && alyIndex < GridEX.FormatStyles.Count) PreviewRowFormatStyle = GridEX.FormatStyles[alyIndex];
			// Self-referencing settings are filled in place, like the collections above.
			info.DeserializeObject(global::a.ciu("ᒼᓎᓕᓏᒻᓎᓏᓎᓛᓎᓗᓌᓒᓗᓐᒼᓎᓝᓝᓒᓗᓐᓜ"), SelfReferencingSettings);
			tagValue = (string)JanusLayoutReader.GetPropertyValue(info, global::a.ciu("ᒽᓊᓐ"), typeof(string), null);
			// needsLayout is set only after every field has been loaded, so layout is rebuilt once
			// from the complete state; RefreshGrid does nothing when no grid can be found.
			needsLayout = true;
			RefreshGrid();
		}

		/// <summary>
		/// Each property is written only when it differs from the fallback Deserialize uses, which
		/// keeps saved layouts small. Changing a default in one method without the other would make
		/// an omitted value reload differently.
		/// </summary>
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			// Enum properties are compared against their Default member, the same value
			// Deserialize falls back to.
			if (AllowAddNew != InheritableBoolean.Default) info.AddValue(global::a.ciu("ᒪᓕᓕᓘᓠᒪᓍᓍᒷᓎᓠ"), AllowAddNew);
			if (AllowChildTableGroups != InheritableBoolean.Default)
				info.AddValue(global::a.ciu("ᒪᓕᓕᓘᓠᒬᓑᓒᓕᓍᒽᓊᓋᓕᓎᒰᓛᓘᓞᓙᓜ"), AllowChildTableGroups);
			if (DataMember != string.Empty) info.AddValue(global::a.ciu("ᒭᓊᓝᓊᒶᓎᓖᓋᓎᓛ"), DataMember);
			if (DynamicFiltering != InheritableBoolean.Default)
				info.AddValue(global::a.ciu("ᒭᓢᓗᓊᓖᓒᓌᒯᓒᓕᓝᓎᓛᓒᓗᓐ"), DynamicFiltering);
			// Boolean options that default to true are written only when false, and options that
			// default to false only when true.
			if (!FilterParentRows) info.AddValue(global::a.ciu("ᒯᓒᓕᓝᓎᓛᒹᓊᓛᓎᓗᓝᒻᓘᓠᓜ"), FilterParentRows);
			if (GroupTotals != GroupTotals.Default) info.AddValue(global::a.ciu("ᒰᓛᓘᓞᓙᒽᓘᓝᓊᓕᓜ"), GroupTotals);
			if (Key != string.Empty) info.AddValue(global::a.ciu("ᒴᓎᓢ"), Key);
			if (NewRowPosition != NewRowPosition.Default)
				info.AddValue(global::a.ciu("ᒷᓎᓠᒻᓘᓠᒹᓘᓜᓒᓝᓒᓘᓗ"), NewRowPosition);
			if (Caption != string.Empty) info.AddValue(global::a.ciu("ᒬᓊᓙᓝᓒᓘᓗ"), Caption);
			// Empty or null collections are skipped; on load, Deserialize then leaves the
			// corresponding collection as it is.
			if (Columns != null && Columns.Count > 0) info.AddValue(global::a.ciu("ᒬᓘᓕᓞᓖᓗᓜ"), Columns);
			if (SortKeys != null && SortKeys.Count > 0) info.AddValue(global::a.ciu("ᒼᓘᓛᓝᒴᓎᓢᓜ"), SortKeys);
			if (allowDeleteValue != InheritableBoolean.Default) info.AddValue(global::a.ciu("ᒪᓕᓕᓘᓠᒭᓎᓕᓎᓝᓎ"), allowDeleteValue);
			if (allowEditValue != InheritableBoolean.Default) info.AddValue(global::a.ciu("ᒪᓕᓕᓘᓠᒮᓍᓒᓝ"), allowEditValue);
			if (!allowGroup) info.AddValue(global::a.ciu("ᒪᓕᓕᓘᓠᒰᓛᓘᓞᓙ"), allowGroup);
			if (allowRemoveColumnsValue != InheritableBoolean.Default) info.AddValue(global::a.ciu("ᒪᓕᓕᓘᓠᒻᓎᓖᓘᓟᓎᒬᓘᓕᓞᓖᓗᓜ"), allowRemoveColumnsValue);
			if (cellLayoutMode != CellLayoutMode.UseColumns) info.AddValue(global::a.ciu("ᒬᓎᓕᓕᒵᓊᓢᓘᓞᓝᒶᓘᓍᓎ"), cellLayoutMode);
			if (cellToolTipValue != CellToolTip.Default) info.AddValue(global::a.ciu("ᒬᓎᓕᓕᒽᓘᓘᓕᒽᓒᓙ"), cellToolTipValue);
			if (cellToolTipTextValue != null) info.AddValue(global::a.ciu("ᒬᓎᓕᓕᒽᓘᓘᓕᒽᓒᓙᒽᓎᓡᓝ"), cellToolTipTextValue);
			if (ChildTables != null && ChildTables.Count > 0)
				info.AddValue(global::a.ciu("ᒬᓑᓒᓕᓍᒽᓊᓋᓕᓎᓜ"), ChildTables);
			if (columnHeadersValue != InheritableBoolean.Default) info.AddValue(global::a.ciu("ᒬᓘᓕᓞᓖᓗᒱᓎᓊᓍᓎᓛᓜ"), columnHeadersValue);
			// The backing fields are read here directly, which avoids any logic in the ColumnSets
			// and FormatConditions getters.
			if (columnSetsValue != null && columnSetsValue.Count > 0) info.AddValue(global::a.ciu("ᒬᓘᓕᓞᓖᓗᒼᓎᓝᓜ"), columnSetsValue);
			if (columnSetHeaderLines != 1) info.AddValue(global::a.ciu("ᒬᓘᓕᓞᓖᓗᒼᓎᓝᒱᓎᓊᓍᓎᓛᒵᓒᓗᓎᓜ"), columnSetHeaderLines);
			if (columnSetHeadersValue != InheritableBoolean.Default) info.AddValue(global::a.ciu("ᒬᓘᓕᓞᓖᓗᒼᓎᓝᒱᓎᓊᓍᓎᓛᓜ"), columnSetHeadersValue);
			if (columnSetRowCount != 2) info.AddValue(global::a.ciu("ᒬᓘᓕᓞᓖᓗᒼᓎᓝᒻᓘᓠᒬᓘᓞᓗᓝ"), columnSetRowCount);
			if (formatConditions != null && formatConditions.Count > 0) info.AddValue(global::a.ciu("ᒯᓘᓛᓖᓊᓝᒬᓘᓗᓍᓒᓝᓒᓘᓗᓜ"), formatConditions);
			// Color.Empty means no grid line color has been set, and it is also the Deserialize
			// fallback.
			if (!gridLineColor.Equals(Color.Empty)) info.AddValue(global::a.ciu("ᒰᓛᓒᓍᒵᓒᓗᓎᒬᓘᓕᓘᓛ"), gridLineColor);
			if (gridLinesValue != GridLines.Default) info.AddValue(global::a.ciu("ᒰᓛᓒᓍᒵᓒᓗᓎᓜ"), gridLinesValue);
			if (gridLineStyleValue != GridLineStyle.Default) info.AddValue(global::a.ciu("ᒰᓛᓒᓍᒵᓒᓗᓎᒼᓝᓢᓕᓎ"), gridLineStyleValue);
			if (groupCondition != null) info.AddValue(global::a.ciu("ᒰᓛᓘᓞᓙᒬᓘᓗᓍᓒᓝᓒᓘᓗ"), groupCondition);
			if (groupConditionCountTitle != string.Empty)
				info.AddValue(global::a.ciu("ᒰᓛᓘᓞᓙᒬᓘᓗᓍᓒᓝᓒᓘᓗᒬᓘᓞᓗᓝᒽᓒᓝᓕᓎ"), groupConditionCountTitle);
			if (GroupMode != GroupMode.Default) info.AddValue(global::a.ciu("ᒰᓛᓘᓞᓙᒶᓘᓍᓎ"), GroupMode);
			if (Groups != null && Groups.Count > 0) info.AddValue(global::a.ciu("ᒰᓛᓘᓞᓙᓜ"), Groups);
			if (GroupHeaderTotals != null && GroupHeaderTotals.Count > 0)
				info.AddValue(global::a.ciu("ᒰᓛᓘᓞᓙᒱᓎᓊᓍᓎᓛᒽᓘᓝᓊᓕᓜ"), GroupHeaderTotals);
			if (headerLines != 1) info.AddValue(global::a.ciu("ᒱᓎᓊᓍᓎᓛᒵᓒᓗᓎᓜ"), headerLines);
			if (newRowInfoText != string.Empty) info.AddValue(global::a.ciu("ᒷᓎᓠᒻᓘᓠᒲᓗᓏᓘᒽᓎᓡᓝ"), newRowInfoText);
			if (previewRow) info.AddValue(global::a.ciu("ᒹᓛᓎᓟᓒᓎᓠᒻᓘᓠ"), previewRow);
			if (previewRowLeftMargin != 16) info.AddValue(global::a.ciu("ᒹᓛᓎᓟᓒᓎᓠᒻᓘᓠᒵᓎᓏᓝᒶᓊᓛᓐᓒᓗ"), previewRowLeftMargin);
			if (previewRowLines != 3) info.AddValue(global::a.ciu("ᒹᓛᓎᓟᓒᓎᓠᒻᓘᓠᒵᓒᓗᓎᓜ"), previewRowLines);
			if (previewRowMember != string.Empty) info.AddValue(global::a.ciu("ᒹᓛᓎᓟᓒᓎᓠᒻᓘᓠᒶᓎᓖᓋᓎᓛ"), previewRowMember);
			if (repeatHeadersValue != InheritableBoolean.Default) info.AddValue(global::a.ciu("ᒻᓎᓙᓎᓊᓝᒱᓎᓊᓍᓎᓛᓜ"), repeatHeadersValue);
			if (rowHeadersValue != InheritableBoolean.Default) info.AddValue(global::a.ciu("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᓜ"), rowHeadersValue);
			if (rowHeaderContentValue != RowHeaderContent.Default) info.AddValue(global::a.ciu("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒬᓘᓗᓝᓎᓗᓝ"), rowHeaderContentValue);
			// Whether the row header width is written is decided by ShouldSerializeRowHeaderWidth
			// rather than by a plain comparison with -1.
			if (ShouldSerializeRowHeaderWidth()) info.AddValue(global::a.ciu("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᓀᓒᓍᓝᓑ"), rowHeaderWidth);
			if (rowHeight != -1) info.AddValue(global::a.ciu("ᒻᓘᓠᒱᓎᓒᓐᓑᓝ"), rowHeight);
			if (showGroupConditionCount) info.AddValue(global::a.ciu("ᒼᓑᓘᓠᒰᓛᓘᓞᓙᒬᓘᓗᓍᓒᓝᓒᓘᓗᒬᓘᓞᓗᓝ"), showGroupConditionCount);
			if (TotalRow != InheritableBoolean.Default) info.AddValue(global::a.ciu("ᒽᓘᓝᓊᓕᒻᓘᓠ"), TotalRow);
			if (akw) info.AddValue(global::a.ciu("ᒾᓜᓎᒰᓛᓘᓞᓙᒬᓘᓗᓍᓒᓝᓒᓘᓗ"), akw);
			if (tableHeaderValue != InheritableBoolean.Default) info.AddValue(global::a.ciu("ᒽᓊᓋᓕᓎᒱᓎᓊᓍᓎᓛ"), tableHeaderValue);
			if (imageIndex != -1) info.AddValue(global::a.ciu("ᒲᓖᓊᓐᓎᒲᓗᓍᓎᓡ"), imageIndex);
			// imageKey is compared by Length, so an empty key is omitted, matching the
			// empty-string fallback on load.
			if (imageKey.Length > 0) info.AddValue(global::a.ciu("ᒲᓖᓊᓐᓎᒴᓎᓢ"), imageKey);
			if (HierarchicalMode != HierarchicalMode.UseChildTables)
				info.AddValue(global::a.ciu("ᒱᓒᓎᓛᓊᓛᓌᓑᓒᓌᓊᓕᒶᓘᓍᓎ"), HierarchicalMode);
			if (useGroupRowSelector != InheritableBoolean.Default) info.AddValue(global::a.ciu("ᒾᓜᓎᒰᓛᓘᓞᓙᒻᓘᓠᒼᓎᓕᓎᓌᓝᓘᓛ"), useGroupRowSelector);
			if (StoredFilters.Count > 0) info.AddValue(global::a.ciu("ᒼᓝᓘᓛᓎᓍᒯᓒᓕᓝᓎᓛᓜ"), StoredFilters);
			if (CustomGroups.Count > 0) info.AddValue(global::a.ciu("ᒬᓞᓜᓝᓘᓖᒰᓛᓘᓞᓙᓜ"), CustomGroups);
			// The is test also excludes null and condition objects of any other type.
			if (FilterCondition is GridEXFilterCondition) info.AddValue(global::a.ciu("ᒯᓒᓕᓝᓎᓛᒬᓘᓗᓍᓒᓝᓒᓘᓗ"), FilterCondition);
			// A style whose GridEXTable is this table belongs to it and is written inline, but
			// only if it is not empty. A style taken from the grid's shared FormatStyles is
			// written as its position in that collection. For the table header style the index is
			// written only when IndexOf finds the style.
			if (tableHeaderFormatStyleValue != null)
			{
				if (tableHeaderFormatStyleValue.GridEXTable == this)
				{
					if (!tableHeaderFormatStyleValue.IsEmpty()) info.AddValue(global::a.ciu("ᒽᓊᓋᓕᓎᒱᓎᓊᓍᓎᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), tableHeaderFormatStyleValue);
				}
				else
				{
					if (GridEX != null)
					{
						int i = GridEX.FormatStyles.IndexOf(tableHeaderFormatStyleValue);
						if (i != -1) info.AddValue(global::a.ciu("ᒽᓊᓋᓕᓎᒱᓎᓊᓍᓎᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᒲᓗᓍᓎᓡ"), i);
					}
				}
			}
			// Same owned-or-shared pattern as the table header style. Here the index is written
			// exactly as IndexOf returns it, and Deserialize ignores any negative index.
			if (alternatingRowFormatStyleValue != null)
			{
				if (alternatingRowFormatStyleValue.GridEXTable == this)
				{
					if (!alternatingRowFormatStyleValue.IsEmpty()) info.AddValue(global::a.ciu("ᒪᓕᓝᓎᓛᓗᓊᓝᓒᓗᓐᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), alternatingRowFormatStyleValue);
				}
				else
				{
					if (GridEX != null)
					{
						int i = GridEX.FormatStyles.IndexOf(alternatingRowFormatStyleValue);
						info.AddValue(global::a.ciu("ᒪᓕᓝᓎᓛᓗᓊᓝᓒᓗᓐᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᒲᓗᓍᓎᓡ"), i);
					}
				}
			}
			// Group-by box info style follows the same inline-or-index rule.
			if (groupByBoxInfoFormatStyleValue != null)
			{
				if (groupByBoxInfoFormatStyleValue.GridEXTable == this)
				{
					if (!groupByBoxInfoFormatStyleValue.IsEmpty()) info.AddValue(global::a.ciu("ᒰᓛᓘᓞᓙᒫᓢᒫᓘᓡᒲᓗᓏᓘᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), groupByBoxInfoFormatStyleValue);
				}
				else
				{
					if (GridEX != null)
					{
						int i = GridEX.FormatStyles.IndexOf(groupByBoxInfoFormatStyleValue);
						info.AddValue(global::a.ciu("ᒰᓛᓘᓞᓙᒫᓢᒫᓘᓡᒲᓗᓏᓘᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᒲᓗᓍᓎᓡ"), i);
					}
				}
			}
			// Row style follows the same inline-or-index rule.
			if (rowFormatStyleValue != null)
			{
				if (rowFormatStyleValue.GridEXTable == this)
				{
					if (!rowFormatStyleValue.IsEmpty()) info.AddValue(global::a.ciu("ᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), rowFormatStyleValue);
				}
				else
				{
					if (GridEX != null)
					{
						int i = GridEX.FormatStyles.IndexOf(rowFormatStyleValue);
						info.AddValue(global::a.ciu("ᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᒲᓗᓍᓎᓡ"), i);
					}
				}
			}
			// Header style follows the same inline-or-index rule.
			if (headerFormatStyleValue != null)
			{
				if (headerFormatStyleValue.GridEXTable == this)
				{
					if (!headerFormatStyleValue.IsEmpty()) info.AddValue(global::a.ciu("ᒱᓎᓊᓍᓎᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), headerFormatStyleValue);
				}
				else
				{
					if (GridEX != null)
					{
						int i = GridEX.FormatStyles.IndexOf(headerFormatStyleValue);
						info.AddValue(global::a.ciu("ᒱᓎᓊᓍᓎᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᒲᓗᓍᓎᓡ"), i);
					}
				}
			}
			// Row header style follows the same inline-or-index rule.
			if (rowHeaderFormatStyleValue != null)
			{
				if (rowHeaderFormatStyleValue.GridEXTable == this)
				{
					if (!rowHeaderFormatStyleValue.IsEmpty()) info.AddValue(global::a.ciu("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), rowHeaderFormatStyleValue);
				}
				else
				{
					if (GridEX != null)
					{
						int i = GridEX.FormatStyles.IndexOf(rowHeaderFormatStyleValue);
						info.AddValue(global::a.ciu("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᒲᓗᓍᓎᓡ"), i);
					}
				}
			}
			// The group row style is held in groupFormatStyle rather than a field with a Value
			// suffix, but it is written by the same inline-or-index rule.
			if (groupFormatStyle != null)
			{
				if (groupFormatStyle.GridEXTable == this)
				{
					if (!groupFormatStyle.IsEmpty()) info.AddValue(global::a.ciu("ᒰᓛᓘᓞᓙᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), groupFormatStyle);
				}
				else
				{
					if (GridEX != null)
					{
						int i = GridEX.FormatStyles.IndexOf(groupFormatStyle);
						info.AddValue(global::a.ciu("ᒰᓛᓘᓞᓙᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᒲᓗᓍᓎᓡ"), i);
					}
				}
			}
			// Total row style follows the same inline-or-index rule.
			if (totalRowFormatStyleValue != null)
			{
				if (totalRowFormatStyleValue.GridEXTable == this)
				{
					if (!totalRowFormatStyleValue.IsEmpty()) info.AddValue(global::a.ciu("ᒽᓘᓝᓊᓕᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), totalRowFormatStyleValue);
				}
				else
				{
					if (GridEX != null)
					{
						int i = GridEX.FormatStyles.IndexOf(totalRowFormatStyleValue);
						info.AddValue(global::a.ciu("ᒽᓘᓝᓊᓕᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᒲᓗᓍᓎᓡ"), i);
					}
				}
			}
			// Group total row style follows the same inline-or-index rule.
			if (groupTotalRowFormatStyleValue != null)
			{
				if (groupTotalRowFormatStyleValue.GridEXTable == this)
				{
					if (!groupTotalRowFormatStyleValue.IsEmpty())
						info.AddValue(global::a.ciu("ᒰᓛᓘᓞᓙᒽᓘᓝᓊᓕᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), groupTotalRowFormatStyleValue);
				}
				else
				{
					if (GridEX != null)
					{
						int i = GridEX.FormatStyles.IndexOf(groupTotalRowFormatStyleValue);
						info.AddValue(global::a.ciu("ᒰᓛᓘᓞᓙᒽᓘᓝᓊᓕᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᒲᓗᓍᓎᓡ"), i);
					}
				}
			}
			// New row style follows the same inline-or-index rule.
			if (newRowFormatStyleValue != null)
			{
				if (newRowFormatStyleValue.GridEXTable == this)
				{
					if (!newRowFormatStyleValue.IsEmpty()) info.AddValue(global::a.ciu("ᒷᓎᓠᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), newRowFormatStyleValue);
				}
				else
				{
					if (GridEX != null)
					{
						int i = GridEX.FormatStyles.IndexOf(newRowFormatStyleValue);
						info.AddValue(global::a.ciu("ᒷᓎᓠᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᒲᓗᓍᓎᓡ"), i);
					}
				}
			}
			// Preview row style follows the same inline-or-index rule.
			if (previewRowFormatStyleValue != null)
			{
				if (previewRowFormatStyleValue.GridEXTable == this)
				{
					if (!previewRowFormatStyleValue.IsEmpty()) info.AddValue(global::a.ciu("ᒹᓛᓎᓟᓒᓎᓠᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), previewRowFormatStyleValue);
				}
				else
				{
					if (GridEX != null)
					{
						int i = GridEX.FormatStyles.IndexOf(previewRowFormatStyleValue);
						info.AddValue(global::a.ciu("ᒹᓛᓎᓟᓒᓎᓠᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎᒲᓗᓍᓎᓡ"), i);
					}
				}
			}
			// Self-referencing settings are written only when HasChanges reports a change, so
			// untouched settings add nothing to the layout.
			if (SelfReferencingSettings.HasChanges())
				info.AddValue(global::a.ciu("ᒼᓎᓕᓏᒻᓎᓏᓎᓛᓎᓗᓌᓒᓗᓐᒼᓎᓝᓝᓒᓗᓐᓜ"), SelfReferencingSettings);
			// The tag is written only when it is a string; the is test excludes null, matching the
			// null fallback on load.
			if (tagValue is string) info.AddValue(global::a.ciu("ᒽᓊᓐ"), tagValue);
		}

		#endregion Serialization

		#region Layout Options members

		/// <summary>
		/// These initial values are the defaults that Serialize skips and Deserialize falls back
		/// to; all three places must agree.
		/// </summary>
		private int columnSetRowCount = 2;
		private int previewRowLeftMargin = 16;
		private string previewRowMember = string.Empty;
		private int previewRowLines = 3;
		private int headerLines = 1;
		private int columnSetHeaderLines = 1;
		/// <summary>
		/// -1 marks the row header width as unset; Serialize decides whether to write it through
		/// ShouldSerializeRowHeaderWidth.
		/// </summary>
		private int rowHeaderWidth = -1;
		private Color gridLineColor = Color.Empty;
		private int rowHeight = -1;
		private string groupConditionCountTitle = string.Empty;
		private string newRowInfoText = string.Empty;
		private int imageIndex = -1;
		private string imageKey = string.Empty;
		/// <summary>
		/// Grouping is allowed by default, so only false is written to a layout.
		/// </summary>
		private bool allowGroup = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="GridEXTable"/> class.
		/// </summary>
		public GridEXTable()
		{
		}

		#endregion Layout Options members

		#region Members

		/// <exclude />
		protected override void SetDefaultFieldValues()
		{
			// The base defaults are applied first, and then the grid-specific collections are
			// rebuilt on top of them.
			base.SetDefaultFieldValues();
			InitializeCollections();
		}

		/// <exclude />
		internal string _GetLongDataMemberName()
		{
			// Builds a path of data member names from the root down. For example, a root with
			// DataMember "Orders" and a child with "Details" gives "Orders", then the separator
			// string, then "Details". Each level recurses through ParentTable until it reaches the
			// root.
			if (_IsRoot())
				return DataMember;
			else
				return ParentTable._GetLongDataMemberName() + global::a.ciu("ᒗ") + DataMember;
		}

		/// <summary>
		/// Replaces the column sets, format conditions and group condition with new objects owned
		/// by this table, after detaching any previous ones.
		/// </summary>
		private void InitializeCollections()
		{
			BaseResetCollections();
			if (columnSetsValue != null)
			{
				// The old collection's table link is cleared before Clear runs, so clearing
				// happens on a collection no longer tied to this table.
				columnSetsValue.table = null;
				columnSetsValue.Clear();
			}
			columnSetsValue = new GridEXColumnSetCollection(this);
			if (formatConditions != null)
			{
				formatConditions.table = null;
				formatConditions.Clear();
			}
			formatConditions = new GridEXFormatConditionCollection(this);
			// The previous group condition is unlinked from this table before the new one takes
			// its place.
			if (groupCondition != null) groupCondition.ownerTable = null;
			groupCondition = new GridEXFormatCondition();
			// The new group condition is linked back to this table as its owner.
			groupCondition.ownerTable = this;
			groupCondition.bpz = true;
		}

		#endregion Members

		#region Data Source Properties

		/// <summary>
		/// Gets or sets the text displayed in the table header.
		/// </summary>
		[Description(@"The text displayed in the table header.")]
		[DefaultValue("")]
		public string Caption
		{
			// The caption is stored in the base table; the grid refreshes only when the text
			// actually changes, so setting the same caption costs nothing.
			get { return BaseTableCaption; }
			set
			{
				if (BaseTableCaption != value)
				{
					BaseTableCaption = value;
					RefreshGrid();
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of a list in the data source for which the table displays its data.
		/// </summary>
		[Editor(typeof(DataMemberEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Description(@"The name of a list in the data source for which the table displays its data.")]
		[DefaultValue("")]
		public string DataMember
		{
			// DataMember is forwarded to base storage; unlike Caption, this setter does not
			// refresh the grid.
			get { return BaseDataMember; }
			set { BaseDataMember = value; }
		}

		/// <summary>
		/// Gets or sets a value that determines whether the FilterCondition for rows is evaluated only when it is set or every time they are updated.
		/// </summary>
		[DefaultValue(InheritableBoolean.Default)]
		[Description(@"Determines whether FilterCondition is evaluated in rows only when it is set or every time a row is updated.")]
		public InheritableBoolean DynamicFiltering
		{
			// The value is converted between the grid's InheritableBoolean and the base data-layer
			// enum through DataEnumConverter in both directions.
			get { return Janus.Windows.GridEX.Data.DataEnumConverter.Convert(BaseDynamicFiltering); }
			set { BaseDynamicFiltering = Janus.Windows.GridEX.Data.DataEnumConverter.Convert(value); }
		}

		/// <summary>
		/// Gets the parent table.
		/// </summary>
		[Browsable(false)]
		public GridEXTable ParentTable
		{
			// The base parent is cast to GridEXTable, which holds because child tables come from
			// the GridEXChildTableCollection created below.
			get { return (GridEXTable) BaseParentTable; }
		}

		/// <summary>
		/// Gets the collection of columns.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localizable(true)]
		[Browsable(false)]
		public GridEXColumnCollection Columns
		{
			// The cast relies on CreateFieldCollection returning a GridEXColumnCollection; the
			// same pairing holds for the other collection getters and their factory overrides.
			get { return (GridEXColumnCollection) BaseFields; }
		}

		/// <summary>
		/// Gets the collection of custom groups.
		/// </summary>
		[Browsable(false)]
		public GridEXCustomGroupCollection CustomGroups
		{
			get { return (GridEXCustomGroupCollection) BaseCustomGroups; }
		}

		/// <exclude />
		protected override JanusFieldCollectionBase CreateFieldCollection()
		{
			// The base table calls these factory overrides to build its collections, so each one
			// decides the concrete type behind a public getter.
			return new GridEXColumnCollection(this);
		}

		/// <exclude />
		protected override JanusConditionBase CreateCondition()
		{
			return new GridEXFilterCondition();
		}

		/// <exclude />
		protected override JanusSelfReferencingSettingsBase CreateSelfReferencingSettings()
		{
			return new GridEXSelfReferencingSettings(this);
		}

		/// <exclude />
		protected override JanusSortFieldCollectionBase CreateSortFieldCollection()
		{
			return new GridEXSortKeyCollection(this);
		}

		/// <exclude />
		protected override JanusGroupCollectionBase CreateGroupsCollection()
		{
			return new GridEXGroupCollection(this);
		}

		/// <exclude />
		protected override JanusGroupTotalCollectionBase CreateGroupTotalCollection()
		{
			return new GridEXGroupHeaderTotalCollection(this);
		}

		/// <exclude />
		protected override JanusChildTableCollectionBase CreateChildTableCollection()
		{
			return new GridEXChildTableCollection(this);
		}

		/// <exclude />
		protected override JanusCustomGroupCollectionBase CreateCustomGroupCollection()
		{
			return new GridEXCustomGroupCollection(this);
		}

		/// <exclude />
		protected override JanusStoredFilterCollectionBase CreateStoredFiltersCollection()
		{
			return new GridEXStoredFilterCollection(this);
		}

		/// <exclude />
		[Browsable(false)]
		public GridEX GridEX
		{
			// A child table always asks its parent, so the lookup climbs to the root. The root
			// returns its stored grid or, when none is stored, the Grid of its data source manager
			// if that manager is a GridEXDataSourceManager. Otherwise the result is null.
			get
			{
				GridEXTable parentTable = ParentTable;
				if (parentTable != null) return parentTable.GridEX;
				if (gridEXValue == null)
				{
					Janus.Windows.GridEX.Data.GridEXDataSourceManager dataSourceManager = ((IJanusTable) this).DataSourceManager as Janus.Windows.GridEX.Data.GridEXDataSourceManager;
					if (dataSourceManager != null) return dataSourceManager.Grid;
				}
				return gridEXValue;
			}
		}

		/// <exclude />
		internal GridEX _GetGridEX()
		{
			return GridEX;
		}

		/// <exclude />
		internal void _SetGridEX(GridEX grid)
		{
			// The stored reference is only used by the root; for child tables, GridEX answers
			// through the parent, and _IsRoot compares against the stored grid.
			if (grid != gridEXValue) gridEXValue = grid;
		}

		/// <exclude />
		internal void ResetNoFieldColumns()
		{
			// Clears the DropDown of each column whose drop-down has a null age, then repeats the
			// same pass for every child table, down the whole hierarchy.
			foreach (GridEXColumn column in Columns)
				if (column.DropDown != null && column.DropDown.age == null)
					column.DropDown = null;
			foreach (GridEXTable childTable in ChildTables) childTable.ResetNoFieldColumns();
		}

		/// <exclude />
		internal bool _IsRoot()
		{
			// With a grid attached, root status means being that grid's RootTable. Without one, a
			// table with no parent counts as the root.
			if (gridEXValue != null)
				return gridEXValue.RootTable == this;
			else
				return ParentTable == null;
		}

		/// <summary>
		/// Gets the collection of child tables.
		/// </summary>
		[Browsable(false)]
		[Localizable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridEXChildTableCollection ChildTables
		{
			get { return (GridEXChildTableCollection) BaseChildTables; }
		}

		/// <summary>
		/// Gets the collection of sort keys.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(false)]
		public GridEXSortKeyCollection SortKeys
		{
			get { return (GridEXSortKeyCollection) BaseSortFields; }
		}

		/// <summary>
		/// Gets the collection of grouping fields.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localizable(true)]
		[Browsable(false)]
		public GridEXGroupCollection Groups
		{
			get { return (GridEXGroupCollection) BaseGroups; }
		}

		/// <summary>
		/// Gets the column sets for the given table.
		/// </summary>
		[Localizable(true)]
		[Browsable(false)]
		public GridEXColumnSetCollection ColumnSets
		{
			get { return columnSetsValue; }
		}

		/// <summary>
		/// Does nothing when no grid can be reached, for example while a table is being built
		/// before it is attached. Otherwise the grid is relaid out and then W is called.
		/// </summary>
		internal void RefreshGrid()
		{
			GridEX grid = GridEX;
			if (grid != null)
			{
				grid.Relayout();
				grid.W();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating how columns will be rendered.
		/// </summary>
		[Description(@"Indicates how coluwns will be rendered.")]
		[DefaultValue(CellLayoutMode.UseColumns)]
		public CellLayoutMode CellLayoutMode
		{
			get { return cellLayoutMode; }
			set
			{
				// Undefined enum values are rejected before comparison, so an out-of-range cast
				// integer throws InvalidEnumArgumentException instead of being stored.
				if (!Enum.IsDefined(typeof (CellLayoutMode), value)) throw new InvalidEnumArgumentException();
				if (value != cellLayoutMode)
				{
					cellLayoutMode = value;
					// Switching into column set mode renumbers navigation and positions in the
					// column sets before the layout is rebuilt.
					if (cellLayoutMode == CellLayoutMode.UseColumnSets)
					{
						columnSetsValue.NumberNavigation();
						ColumnSets.NumberPositions();
					}
					needsLayout = true;
					RefreshGrid();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the Column Set Headers will be displayed.
		/// </summary>
		[Description(@"Indicates whether column set headers will be displayed.")]
		[DefaultValue(InheritableBoolean.Default)]
		public InheritableBoolean ColumnSetHeaders
		{
			get { return columnSetHeadersValue; }
			set
			{
				if (!Enum.IsDefined(typeof (InheritableBoolean), value)) throw new InvalidEnumArgumentException();
				if (value != columnSetHeadersValue)
				{
					columnSetHeadersValue = value;
					// The refresh happens only in column set mode, because outside that mode the
					// headers are not drawn and the change has no visible effect.
					if (cellLayoutMode == CellLayoutMode.UseColumnSets)
						RefreshGrid();
				}
			}
		}

		/// <exclude />
		internal bool _ShowColumnSetHeaders()
		{
			// Default defers to the grid's setting, and falls through to true when no grid can be
			// found. False returns false, and True also reaches the final true.
			if (columnSetHeadersValue == InheritableBoolean.Default)
			{
				if (GridEX != null) return GridEX.ShowsColumnSetHeaders();
			}
			else if (columnSetHeadersValue == InheritableBoolean.False) return false;
			return true;
		}

		/// <summary>
		/// Gets or sets the number of columns' rows in Column Set mode.
		/// </summary>
		[Description(@"Specifies how many row levels will the table have in a column set layout.")]
		[DefaultValue(2)]
		public int ColumnSetRowCount
		{
			get { return columnSetRowCount; }
			set
			{
				// Values below 1 throw, so 0 or a negative row count is refused.
				if (value < 1) throw new ArgumentOutOfRangeException();
				if (value != columnSetRowCount)
				{
					columnSetRowCount = value;
					// Every column set is refitted to the new row count even outside column set
					// mode, so the sets are already consistent when that mode is turned on; the
					// grid refreshes only in that mode.
					foreach (GridEXColumnSet columnSet in columnSetsValue)
						columnSet.FitToRowCount();
					if (cellLayoutMode == CellLayoutMode.UseColumnSets)
						RefreshGrid();
				}
			}
		}

		/// <summary>
		/// Gets or sets left margin of the label in the PreviewRow.
		/// </summary>
		[DefaultValue(16)]
		[Description(@"Indicates the distance to indent the text in the preview row.")]
		public int PreviewRowLeftMargin
		{
			get { return previewRowLeftMargin; }
			set
			{
				// Any integer is accepted without a range check, and the grid refreshes only when
				// the margin changes.
				if (previewRowLeftMargin != value)
				{
					previewRowLeftMargin = value;
					RefreshGrid();
				}
			}
		}

		#endregion Data Source Properties
	}
}
