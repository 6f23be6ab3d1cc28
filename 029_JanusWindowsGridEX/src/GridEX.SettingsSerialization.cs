/*
 * Writes the grid's own settings into a layout through a JanusLayoutWriter, with one AddValue call
 * per setting, and skips each setting that is still at its default, so the layout holds only
 * changes. Each check compares a property or field with a fixed default: the enum's zero value via
 * default(T), a literal number, a named InheritableBoolean member or a boolean. Any code that
 * restores such a layout has to assume these same defaults for keys that are absent, or omitted
 * settings come back wrong; DeserializeCodeGridEXProperties reads them back so.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Windows.Forms;
using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.GridEX.EditControls;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// Control para presentación y edición de tablas de datos.
	/// </summary>
    public partial class GridEX : ScrollableBase, System.ComponentModel.ISupportInitialize, IFormatStyleOwner, IJanusXmlLayoutsSupport, ITextBoxOwner, IGridEXHost, IJanusContainer, ISupportFilterEditor, System.Configuration.IPersistComponentSettings, IDropListOwner
	{
        #region Serialization

        /// <summary>
        /// Expects a writer that is ready to accept values. It writes nothing when every setting is
        /// at its default, and otherwise adds one entry per changed setting, in the order of the
        /// checks below.
        /// </summary>
        private void SerializeCodeGridEXProperties(JanusLayoutWriter writer)
        {
            // default(BoundMode) is the enum member with value zero, so only a non-zero mode is
            // written. Every default(...) check below follows the same pattern.
            if (this.BoundMode != default(BoundMode))
                writer.AddValue("BoundMode", this.BoundMode);
            // The default here is the named member DiscardChanges rather than the zero value, so
            // any other action is recorded.
            if (this.invalidValueAction != InvalidValueAction.DiscardChanges)
                writer.AddValue("InvalidValueAction", this.invalidValueAction);
            if (!this.showErrors)
                writer.AddValue(global::a.ciu("ᒼᓑᓘᓠᒮᓛᓛᓘᓛᓜ"), this.showErrors);
            if (this.updateMode != default(UpdateMode))
                writer.AddValue("UpdateMode", this.updateMode);
            if (this.incrementalSearchMode != default(IncrementalSearchMode))
                writer.AddValue("IncrementalSearchMode", this.incrementalSearchMode);
            // InheritableBoolean defaults differ per setting: AllowAddNew and allowDelete default to False,
            // while allowEdit defaults to True. Each check therefore names its own member instead of a
            // shared default.
            if (this.AllowAddNew != InheritableBoolean.False)
                writer.AddValue("AllowAddNew", this.AllowAddNew);
            if (!this.AllowCardSizing)
                writer.AddValue("AllowCardSizing", this.allowCardSizing);
            if (!this.allowColumnDrag)
                writer.AddValue("AllowColumnDrag", this.allowColumnDrag);
            if (this.allowDelete != InheritableBoolean.False)
                writer.AddValue("AllowDelete", this.allowDelete);
            if (this.allowEdit != InheritableBoolean.True)
                writer.AddValue("AllowEdit", this.allowEdit);
            if (this.allowRemoveColumns != InheritableBoolean.False)
                writer.AddValue(global::a.ciu("ᒪᓕᓕᓘᓠᒻᓎᓖᓘᓟᓎᒬᓘᓕᓞᓖᓗᓜ"), this.allowRemoveColumns);
            if (this.autoEdit)
                writer.AddValue("AutoEdit", this.autoEdit);
            if (!this.yv)
                writer.AddValue(global::a.ciu("ᒪᓞᓝᓘᓖᓊᓝᓒᓌᒼᓘᓛᓝ"), this.yv);
            // String inequality in C# compares contents, so cardCaptionPrefix is written whenever it holds text.
            // It is also written when it is null, because null differs from String.Empty.
            if (this.cardCaptionPrefix != String.Empty)
                writer.AddValue(global::a.ciu("ᒬᓊᓛᓍᒬᓊᓙᓝᓒᓘᓗᒹᓛᓎᓏᓒᓡ"), this.cardCaptionPrefix);
            if (!this.cardBorders)
                writer.AddValue(global::a.ciu("ᒬᓊᓛᓍᒫᓘᓛᓍᓎᓛᓜ"), this.cardBorders);
            if (!this.cardHeaders)
                writer.AddValue(global::a.ciu("ᒬᓊᓛᓍᒱᓎᓊᓍᓎᓛᓜ"), this.cardHeaders);
            // Numeric settings use literal defaults. cardSpacingValue is skipped only at exactly 12, so a value
            // of 11 or 13 is written; cardInnerSpacing is skipped only at 0.
            if (this.cardSpacingValue != 12)
                writer.AddValue(global::a.ciu("ᒬᓊᓛᓍᒼᓙᓊᓌᓒᓗᓐ"), this.cardSpacingValue);
            if (this.cardInnerSpacing != 0)
                writer.AddValue(global::a.ciu("ᒬᓊᓛᓍᒲᓗᓗᓎᓛᒼᓙᓊᓌᓒᓗᓐ"), this.cardInnerSpacing);
            if (this.cardViewGridlines != default(CardViewGridlines))
                writer.AddValue(global::a.ciu("ᒬᓊᓛᓍᒿᓒᓎᓠᒰᓛᓒᓍᓕᓒᓗᓎᓜ"), this.cardViewGridlines);
            // With a default of 250, a card width of 300 is written as CardWidth with value 300,
            // while 250 leaves no entry at all.
            if (this.cardWidthValue != 250)
                writer.AddValue("CardWidth", this.cardWidthValue);
            if (this.cellToolTip != CellToolTip.UseCellToolTipText)
                writer.AddValue(global::a.ciu("ᒬᓎᓕᓕᒽᓘᓘᓕᒽᓒᓙ"), this.cellToolTip);
            if (this.cellToolTipText != global::a.ciu(""))
                writer.AddValue(global::a.ciu("ᒬᓎᓕᓕᒽᓘᓘᓕᒽᓒᓙᒽᓎᓡᓝ"), this.cellToolTipText);
            if (this.columnAutoResize)
                writer.AddValue(global::a.ciu("ᒬᓘᓕᓞᓖᓗᒪᓞᓝᓘᒻᓎᓜᓒᓣᓎ"), this.columnAutoResize);
            if (this.columnHeaders != InheritableBoolean.True)
                writer.AddValue(global::a.ciu("ᒬᓘᓕᓞᓖᓗᒱᓎᓊᓍᓎᓛᓜ"), this.columnHeaders);
            if (this.columnSetHeaders != InheritableBoolean.True)
                writer.AddValue(global::a.ciu("ᒬᓘᓕᓞᓖᓗᒼᓎᓝᒱᓎᓊᓍᓎᓛᓜ"), this.columnSetHeaders);
            if (!this.continuousScroll)
                writer.AddValue(global::a.ciu("ᒬᓘᓗᓝᓒᓗᓞᓘᓞᓜᒼᓌᓛᓘᓕᓕ"), this.continuousScroll);
            if (this.emptyRows)
                writer.AddValue(global::a.ciu("ᒮᓖᓙᓝᓢᒻᓘᓠᓜ"), this.emptyRows);
            if (!this.eventErrorHandling)
                writer.AddValue(global::a.ciu("ᒮᓟᓎᓗᓝᒮᓛᓛᓘᓛᒱᓊᓗᓍᓕᓒᓗᓐ"), this.eventErrorHandling);
            if (!this.expandableCards)
                writer.AddValue(global::a.ciu("ᒮᓡᓙᓊᓗᓍᓊᓋᓕᓎᒬᓊᓛᓍᓜ"), this.expandableCards);
            if (this.expandableGroups != InheritableBoolean.True)
                writer.AddValue(global::a.ciu("ᒮᓡᓙᓊᓗᓍᓊᓋᓕᓎᒰᓛᓘᓞᓙᓜ"), this.expandableGroups);
            if (this.filterModeValue != default(FilterMode))
                writer.AddValue(global::a.ciu("ᒯᓒᓕᓝᓎᓛᒶᓘᓍᓎ"), this.filterModeValue);
            if (this.focusStyle != default(FocusStyle))
                writer.AddValue(global::a.ciu("ᒯᓘᓌᓞᓜᒼᓝᓢᓕᓎ"), this.focusStyle);
            // Any non-zero frozenColumns is written, negative values included, since the only test is
            // inequality with 0.
            if (this.frozenColumns != 0)
                writer.AddValue(global::a.ciu("ᒯᓛᓘᓣᓎᓗᒬᓘᓕᓞᓖᓗᓜ"), this.frozenColumns);
            // GridLines defaults to Both rather than the zero value, so Both is never written
            // here.
            if (this.gridLinesValue != GridLines.Both)
                writer.AddValue("GridLines", this.gridLinesValue);
            if (!this.xd)
                writer.AddValue("GroupByBoxVisible", this.xd);
            if (this.xf != 16)
                writer.AddValue("GroupIndent", this.xf);
            // GroupMode and GroupTotals are read through their properties rather than fields, so
            // whatever those getters return is both compared and written.
            if (this.GroupMode != GroupMode.Expanded)
                writer.AddValue("GroupMode", this.GroupMode);
            if (this.GroupTotals != GroupTotals.Never)
                writer.AddValue("GroupTotals", this.GroupTotals);
            if (this.hideColumnsWhenGrouped != InheritableBoolean.False)
                writer.AddValue(global::a.ciu("ᒱᓒᓍᓎᒬᓘᓕᓞᓖᓗᓜᓀᓑᓎᓗᒰᓛᓘᓞᓙᓎᓍ"), this.hideColumnsWhenGrouped);
            if (this.hideSelection != default(HideSelection))
                writer.AddValue("HideSelection", this.hideSelection);
            if (this.xm)
                writer.AddValue(global::a.ciu("ᒱᓒᓎᓛᓊᓛᓌᓑᓒᓌᓊᓕ"), this.xm);
            if (this.xe != 18)
                writer.AddValue(global::a.ciu("ᒲᓗᓍᓎᓗᓝ"), this.xe);
            // The default here is TopRow, so only another position produces an entry.
            if (this.NewRowPosition != NewRowPosition.TopRow)
                writer.AddValue("NewRowPosition", this.NewRowPosition);
            if (this.repeatHeadersValue != InheritableBoolean.True)
                writer.AddValue(global::a.ciu("ᒻᓎᓙᓎᓊᓝᒱᓎᓊᓍᓎᓛᓜ"), this.repeatHeadersValue);
            if (this.rowHeaders != InheritableBoolean.False)
                writer.AddValue(global::a.ciu("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᓜ"), this.rowHeaders);
            if (this.selectionMode != default(SelectionMode))
                writer.AddValue("SelectionMode", this.selectionMode);
            if (!this.showEmptyFields)
                writer.AddValue(global::a.ciu("ᒼᓑᓘᓠᒮᓖᓙᓝᓢᒯᓒᓎᓕᓍᓜ"), this.showEmptyFields);
            if (this.tableSpacing != 4)
                writer.AddValue(global::a.ciu("ᒽᓊᓋᓕᓎᒼᓙᓊᓌᓒᓗᓐ"), this.tableSpacing);
            if (this.TotalRow != InheritableBoolean.False)
                writer.AddValue("TotalRow", this.TotalRow);
            if (!this.xi)
                writer.AddValue(global::a.ciu("ᒽᓛᓎᓎᒵᓒᓗᓎᓜ"), this.xi);
            if (this.viewMode != default(View))
                writer.AddValue(global::a.ciu("ᒿᓒᓎᓠ"), this.viewMode);
            // RecordNavigator is stored only when true.
            if (this.RecordNavigator)
                writer.AddValue("RecordNavigator", this.RecordNavigator);
            // The full name makes clear that the grid's own ScrollBars enum is meant, since
            // System.Windows.Forms, imported above, also defines a ScrollBars type. Automatic is
            // the default.
            if (this.ScrollBars != Janus.Windows.GridEX.ScrollBars.Automatic)
                writer.AddValue("ScrollBars", this.ScrollBars);
            if (this.tabKeyBehavior != default(TabKeyBehavior))
                writer.AddValue("TabKeyBehavior", this.tabKeyBehavior);
            if (this.enterKeyBehavior != default(EnterKeyBehavior))
                writer.AddValue("EnterKeyBehavior", this.enterKeyBehavior);
            if (this.newRowEnterKeyBehavior != default(NewRowEnterKeyBehavior))
                writer.AddValue(global::a.ciu("ᒷᓎᓠᒻᓘᓠᒮᓗᓝᓎᓛᒴᓎᓢᒫᓎᓑᓊᓟᓒᓘᓛ"), this.newRowEnterKeyBehavior);
            if (!this.acceptsEscape)
                writer.AddValue(global::a.ciu("ᒪᓌᓌᓎᓙᓝᓜᒮᓜᓌᓊᓙᓎ"), this.acceptsEscape);
            if (this.tableHeaders != InheritableBoolean.False)
                writer.AddValue(global::a.ciu("ᒽᓊᓋᓕᓎᒱᓎᓊᓍᓎᓛᓜ"), this.tableHeaders);
            if (!this.updateOnLeave)
                writer.AddValue(global::a.ciu("ᒾᓙᓍᓊᓝᓎᒸᓗᒵᓎᓊᓟᓎ"), this.updateOnLeave);
            if (this.delayEditionOnClick)
                writer.AddValue(global::a.ciu("ᒭᓎᓕᓊᓢᒮᓍᓒᓝᓒᓘᓗᒸᓗᒬᓕᓒᓌᓔ"), this.delayEditionOnClick);
            if (this.cellSelectionMode != default(CellSelectionMode))
                writer.AddValue("CellSelectionMode", this.cellSelectionMode);
            // Unlike the other checks, this one calls HasChangedTexts() on builtInTextList to decide whether to write. The
            // object builtInTextList itself is then passed to the writer, not the result of that call.
            if (this.builtInTextList.HasChangedTexts())
                writer.AddValue(global::a.ciu("ᒫᓞᓒᓕᓝᒲᓗᒽᓎᓡᓝᓜ"), this.builtInTextList);
            if (this.AllowChildTableGroups)
                writer.AddValue(global::a.ciu("ᒪᓕᓕᓘᓠᒬᓑᓒᓕᓍᒽᓊᓋᓕᓎᒰᓛᓘᓞᓙᓜ"), this.AllowChildTableGroups);
            if (this.DynamicFiltering)
                writer.AddValue(global::a.ciu("ᒭᓢᓗᓊᓖᓒᓌᒯᓒᓕᓝᓎᓛᓒᓗᓐ"), this.DynamicFiltering);
            if (this.totalRowPosition != default(TotalRowPosition))
                writer.AddValue(global::a.ciu("ᒽᓘᓝᓊᓕᒻᓘᓠᒹᓘᓜᓒᓝᓒᓘᓗ"), this.totalRowPosition);
            if (this.rowHeaderContent != RowHeaderContent.RowHeaderText)
                writer.AddValue(global::a.ciu("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒬᓘᓗᓝᓎᓗᓝ"), this.rowHeaderContent);
            if (this.RowCheckStateBehavior != default(RowCheckStateBehavior))
                writer.AddValue(global::a.ciu("ᒻᓘᓠᒬᓑᓎᓌᓔᒼᓝᓊᓝᓎᒫᓎᓑᓊᓟᓒᓘᓛ"), this.RowCheckStateBehavior);
            if (this.afn)
                writer.AddValue(global::a.ciu("ᒾᓜᓎᒰᓛᓘᓞᓙᒻᓘᓠᒼᓎᓕᓎᓌᓝᓘᓛ"), this.afn);
            if (!this.selectOnExpand)
                writer.AddValue(global::a.ciu("ᒼᓎᓕᓎᓌᓝᒸᓗᒮᓡᓙᓊᓗᓍ"), this.selectOnExpand);
            if (this.columnAutoSizeMode != default(ColumnAutoSizeMode))
                writer.AddValue(global::a.ciu("ᒬᓘᓕᓞᓖᓗᒪᓞᓝᓘᒼᓒᓣᓎᒶᓘᓍᓎ"), this.columnAutoSizeMode);
            if (this.filterRowButtonStyle != FilterRowButtonStyle.ClearButton)
                writer.AddValue("FilterRowButtonStyle", this.filterRowButtonStyle);
            if (this.defaultFilterRowComparison != default(FilterConditionOperator))
                writer.AddValue(global::a.ciu("ᒭᓎᓏᓊᓞᓕᓝᒯᓒᓕᓝᓎᓛᒻᓘᓠᒬᓘᓖᓙᓊᓛᓒᓜᓘᓗ"), this.defaultFilterRowComparison);
            // This is the last setting written. A setting added to this method needs its default
            // stated the same way, so that unchanged values stay out of the layout.
            if (this.filterRowUpdateMode != default(FilterRowUpdateMode))
                writer.AddValue(global::a.ciu("ᒯᓒᓕᓝᓎᓛᒻᓘᓠᒾᓙᓍᓊᓝᓎᒶᓘᓍᓎ"), this.filterRowUpdateMode);
        }

        /// <summary>
        /// Reads back what SerializeCodeGridEXProperties writes, key for key, with the defaults it compares
        /// against, so a setting that was not written comes back at its default.
        /// </summary>
        private void DeserializeCodeGridEXProperties(JanusLayoutReader reader)
        {
            this.BoundMode = (BoundMode)JanusLayoutReader.GetPropertyValue(reader, "BoundMode", typeof(BoundMode), default(BoundMode));
            this.invalidValueAction = (InvalidValueAction)JanusLayoutReader.GetPropertyValue(reader, "InvalidValueAction", typeof(InvalidValueAction), InvalidValueAction.DiscardChanges);
            this.showErrors = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒼᓑᓘᓠᒮᓛᓛᓘᓛᓜ"), typeof(bool), true);
            this.updateMode = (UpdateMode)JanusLayoutReader.GetPropertyValue(reader, "UpdateMode", typeof(UpdateMode), default(UpdateMode));
            this.incrementalSearchMode = (IncrementalSearchMode)JanusLayoutReader.GetPropertyValue(reader, "IncrementalSearchMode", typeof(IncrementalSearchMode), default(IncrementalSearchMode));
            this.AllowAddNew = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "AllowAddNew", typeof(InheritableBoolean), InheritableBoolean.False);
            this.allowCardSizing = (bool)JanusLayoutReader.GetPropertyValue(reader, "AllowCardSizing", typeof(bool), true);
            this.allowColumnDrag = (bool)JanusLayoutReader.GetPropertyValue(reader, "AllowColumnDrag", typeof(bool), true);
            this.allowDelete = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "AllowDelete", typeof(InheritableBoolean), InheritableBoolean.False);
            this.allowEdit = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "AllowEdit", typeof(InheritableBoolean), InheritableBoolean.True);
            this.allowRemoveColumns = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒪᓕᓕᓘᓠᒻᓎᓖᓘᓟᓎᒬᓘᓕᓞᓖᓗᓜ"), typeof(InheritableBoolean), InheritableBoolean.False);
            this.autoEdit = (bool)JanusLayoutReader.GetPropertyValue(reader, "AutoEdit", typeof(bool), false);
            this.yv = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒪᓞᓝᓘᓖᓊᓝᓒᓌᒼᓘᓛᓝ"), typeof(bool), true);
            this.cardCaptionPrefix = (string)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒬᓊᓛᓍᒬᓊᓙᓝᓒᓘᓗᒹᓛᓎᓏᓒᓡ"), typeof(string), String.Empty);
            this.cardBorders = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒬᓊᓛᓍᒫᓘᓛᓍᓎᓛᓜ"), typeof(bool), true);
            this.cardHeaders = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒬᓊᓛᓍᒱᓎᓊᓍᓎᓛᓜ"), typeof(bool), true);
            this.cardSpacingValue = (int)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒬᓊᓛᓍᒼᓙᓊᓌᓒᓗᓐ"), typeof(int), 12);
            this.cardInnerSpacing = (int)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒬᓊᓛᓍᒲᓗᓗᓎᓛᒼᓙᓊᓌᓒᓗᓐ"), typeof(int), 0);
            this.cardViewGridlines = (CardViewGridlines)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒬᓊᓛᓍᒿᓒᓎᓠᒰᓛᓒᓍᓕᓒᓗᓎᓜ"), typeof(CardViewGridlines), default(CardViewGridlines));
            this.cardWidthValue = (int)JanusLayoutReader.GetPropertyValue(reader, "CardWidth", typeof(int), 250);
            this.cellToolTip = (CellToolTip)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒬᓎᓕᓕᒽᓘᓘᓕᒽᓒᓙ"), typeof(CellToolTip), CellToolTip.UseCellToolTipText);
            this.cellToolTipText = (string)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒬᓎᓕᓕᒽᓘᓘᓕᒽᓒᓙᒽᓎᓡᓝ"), typeof(string), global::a.ciu(""));
            this.columnAutoResize = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒬᓘᓕᓞᓖᓗᒪᓞᓝᓘᒻᓎᓜᓒᓣᓎ"), typeof(bool), false);
            this.columnHeaders = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒬᓘᓕᓞᓖᓗᒱᓎᓊᓍᓎᓛᓜ"), typeof(InheritableBoolean), InheritableBoolean.True);
            this.columnSetHeaders = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒬᓘᓕᓞᓖᓗᒼᓎᓝᒱᓎᓊᓍᓎᓛᓜ"), typeof(InheritableBoolean), InheritableBoolean.True);
            this.continuousScroll = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒬᓘᓗᓝᓒᓗᓞᓘᓞᓜᒼᓌᓛᓘᓕᓕ"), typeof(bool), true);
            this.emptyRows = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒮᓖᓙᓝᓢᒻᓘᓠᓜ"), typeof(bool), false);
            this.eventErrorHandling = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒮᓟᓎᓗᓝᒮᓛᓛᓘᓛᒱᓊᓗᓍᓕᓒᓗᓐ"), typeof(bool), true);
            this.expandableCards = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒮᓡᓙᓊᓗᓍᓊᓋᓕᓎᒬᓊᓛᓍᓜ"), typeof(bool), true);
            this.expandableGroups = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒮᓡᓙᓊᓗᓍᓊᓋᓕᓎᒰᓛᓘᓞᓙᓜ"), typeof(InheritableBoolean), InheritableBoolean.True);
            this.filterModeValue = (FilterMode)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒯᓒᓕᓝᓎᓛᒶᓘᓍᓎ"), typeof(FilterMode), default(FilterMode));
            this.focusStyle = (FocusStyle)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒯᓘᓌᓞᓜᒼᓝᓢᓕᓎ"), typeof(FocusStyle), default(FocusStyle));
            this.frozenColumns = (int)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒯᓛᓘᓣᓎᓗᒬᓘᓕᓞᓖᓗᓜ"), typeof(int), 0);
            this.gridLinesValue = (GridLines)JanusLayoutReader.GetPropertyValue(reader, "GridLines", typeof(GridLines), GridLines.Both);
            this.xd = (bool)JanusLayoutReader.GetPropertyValue(reader, "GroupByBoxVisible", typeof(bool), true);
            this.xf = (int)JanusLayoutReader.GetPropertyValue(reader, "GroupIndent", typeof(int), 16);
            this.GroupMode = (GroupMode)JanusLayoutReader.GetPropertyValue(reader, "GroupMode", typeof(GroupMode), GroupMode.Expanded);
            this.GroupTotals = (GroupTotals)JanusLayoutReader.GetPropertyValue(reader, "GroupTotals", typeof(GroupTotals), GroupTotals.Never);
            this.hideColumnsWhenGrouped = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒱᓒᓍᓎᒬᓘᓕᓞᓖᓗᓜᓀᓑᓎᓗᒰᓛᓘᓞᓙᓎᓍ"), typeof(InheritableBoolean), InheritableBoolean.False);
            this.hideSelection = (HideSelection)JanusLayoutReader.GetPropertyValue(reader, "HideSelection", typeof(HideSelection), default(HideSelection));
            this.xm = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒱᓒᓎᓛᓊᓛᓌᓑᓒᓌᓊᓕ"), typeof(bool), false);
            this.xe = (int)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒲᓗᓍᓎᓗᓝ"), typeof(int), 18);
            this.NewRowPosition = (NewRowPosition)JanusLayoutReader.GetPropertyValue(reader, "NewRowPosition", typeof(NewRowPosition), NewRowPosition.TopRow);
            this.repeatHeadersValue = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒻᓎᓙᓎᓊᓝᒱᓎᓊᓍᓎᓛᓜ"), typeof(InheritableBoolean), InheritableBoolean.True);
            this.rowHeaders = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᓜ"), typeof(InheritableBoolean), InheritableBoolean.False);
            this.selectionMode = (SelectionMode)JanusLayoutReader.GetPropertyValue(reader, "SelectionMode", typeof(SelectionMode), default(SelectionMode));
            this.showEmptyFields = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒼᓑᓘᓠᒮᓖᓙᓝᓢᒯᓒᓎᓕᓍᓜ"), typeof(bool), true);
            this.tableSpacing = (int)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒽᓊᓋᓕᓎᒼᓙᓊᓌᓒᓗᓐ"), typeof(int), 4);
            this.TotalRow = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "TotalRow", typeof(InheritableBoolean), InheritableBoolean.False);
            this.xi = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒽᓛᓎᓎᒵᓒᓗᓎᓜ"), typeof(bool), true);
            this.viewMode = (View)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒿᓒᓎᓠ"), typeof(View), default(View));
            this.RecordNavigator = (bool)JanusLayoutReader.GetPropertyValue(reader, "RecordNavigator", typeof(bool), false);
            this.ScrollBars = (ScrollBars)JanusLayoutReader.GetPropertyValue(reader, "ScrollBars", typeof(ScrollBars), Janus.Windows.GridEX.ScrollBars.Automatic);
            this.tabKeyBehavior = (TabKeyBehavior)JanusLayoutReader.GetPropertyValue(reader, "TabKeyBehavior", typeof(TabKeyBehavior), default(TabKeyBehavior));
            this.enterKeyBehavior = (EnterKeyBehavior)JanusLayoutReader.GetPropertyValue(reader, "EnterKeyBehavior", typeof(EnterKeyBehavior), default(EnterKeyBehavior));
            this.newRowEnterKeyBehavior = (NewRowEnterKeyBehavior)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒷᓎᓠᒻᓘᓠᒮᓗᓝᓎᓛᒴᓎᓢᒫᓎᓑᓊᓟᓒᓘᓛ"), typeof(NewRowEnterKeyBehavior), default(NewRowEnterKeyBehavior));
            this.acceptsEscape = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒪᓌᓌᓎᓙᓝᓜᒮᓜᓌᓊᓙᓎ"), typeof(bool), true);
            this.tableHeaders = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒽᓊᓋᓕᓎᒱᓎᓊᓍᓎᓛᓜ"), typeof(InheritableBoolean), InheritableBoolean.False);
            this.updateOnLeave = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒾᓙᓍᓊᓝᓎᒸᓗᒵᓎᓊᓟᓎ"), typeof(bool), true);
            this.delayEditionOnClick = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒭᓎᓕᓊᓢᒮᓍᓒᓝᓒᓘᓗᒸᓗᒬᓕᓒᓌᓔ"), typeof(bool), false);
            this.cellSelectionMode = (CellSelectionMode)JanusLayoutReader.GetPropertyValue(reader, "CellSelectionMode", typeof(CellSelectionMode), default(CellSelectionMode));
            PropertyValue builtInTexts = reader[global::a.ciu("ᒫᓞᓒᓕᓝᒲᓗᒽᓎᓡᓝᓜ")];
            if (builtInTexts != null)
                builtInTexts.DeserializeObject(this.builtInTextList);
            else
                this.builtInTextList.Reset();
            this.AllowChildTableGroups = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒪᓕᓕᓘᓠᒬᓑᓒᓕᓍᒽᓊᓋᓕᓎᒰᓛᓘᓞᓙᓜ"), typeof(bool), false);
            this.DynamicFiltering = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒭᓢᓗᓊᓖᓒᓌᒯᓒᓕᓝᓎᓛᓒᓗᓐ"), typeof(bool), false);
            this.totalRowPosition = (TotalRowPosition)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒽᓘᓝᓊᓕᒻᓘᓠᒹᓘᓜᓒᓝᓒᓘᓗ"), typeof(TotalRowPosition), default(TotalRowPosition));
            this.rowHeaderContent = (RowHeaderContent)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒬᓘᓗᓝᓎᓗᓝ"), typeof(RowHeaderContent), RowHeaderContent.RowHeaderText);
            this.RowCheckStateBehavior = (RowCheckStateBehavior)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒻᓘᓠᒬᓑᓎᓌᓔᒼᓝᓊᓝᓎᒫᓎᓑᓊᓟᓒᓘᓛ"), typeof(RowCheckStateBehavior), default(RowCheckStateBehavior));
            this.afn = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒾᓜᓎᒰᓛᓘᓞᓙᒻᓘᓠᒼᓎᓕᓎᓌᓝᓘᓛ"), typeof(bool), false);
            this.selectOnExpand = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒼᓎᓕᓎᓌᓝᒸᓗᒮᓡᓙᓊᓗᓍ"), typeof(bool), true);
            this.ColumnAutoSizeMode = (ColumnAutoSizeMode)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒬᓘᓕᓞᓖᓗᒪᓞᓝᓘᒼᓒᓣᓎᒶᓘᓍᓎ"), typeof(ColumnAutoSizeMode), default(ColumnAutoSizeMode));
            this.filterRowButtonStyle = (FilterRowButtonStyle)JanusLayoutReader.GetPropertyValue(reader, "FilterRowButtonStyle", typeof(FilterRowButtonStyle), FilterRowButtonStyle.ClearButton);
            this.defaultFilterRowComparison = (FilterConditionOperator)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒭᓎᓏᓊᓞᓕᓝᒯᓒᓕᓝᓎᓛᒻᓘᓠᒬᓘᓖᓙᓊᓛᓒᓜᓘᓗ"), typeof(FilterConditionOperator), default(FilterConditionOperator));
            this.filterRowUpdateMode = (FilterRowUpdateMode)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒯᓒᓕᓝᓎᓛᒻᓘᓠᒾᓙᓍᓊᓝᓎᒶᓘᓍᓎ"), typeof(FilterRowUpdateMode), default(FilterRowUpdateMode));
        }

        #endregion
    }
}
