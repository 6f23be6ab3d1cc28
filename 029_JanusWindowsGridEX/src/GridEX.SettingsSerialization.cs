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
            if (this.aew != InvalidValueAction.DiscardChanges)
                writer.AddValue("InvalidValueAction", this.aew);
            if (!this.aes)
                writer.AddValue(global::a.ciu("ᒼᓑᓘᓠᒮᓛᓛᓘᓛᓜ"), this.aes);
            if (this.aer != default(UpdateMode))
                writer.AddValue("UpdateMode", this.aer);
            if (this.aen != default(IncrementalSearchMode))
                writer.AddValue("IncrementalSearchMode", this.aen);
            // InheritableBoolean defaults differ per setting: AllowAddNew and zo default to False,
            // while zp defaults to True. Each check therefore names its own member instead of a
            // shared default.
            if (this.AllowAddNew != InheritableBoolean.False)
                writer.AddValue("AllowAddNew", this.AllowAddNew);
            if (!this.AllowCardSizing)
                writer.AddValue("AllowCardSizing", this.yw);
            if (!this.zz)
                writer.AddValue("AllowColumnDrag", this.zz);
            if (this.zo != InheritableBoolean.False)
                writer.AddValue("AllowDelete", this.zo);
            if (this.zp != InheritableBoolean.True)
                writer.AddValue("AllowEdit", this.zp);
            if (this.zm != InheritableBoolean.False)
                writer.AddValue(global::a.ciu("ᒪᓕᓕᓘᓠᒻᓎᓖᓘᓟᓎᒬᓘᓕᓞᓖᓗᓜ"), this.zm);
            if (this.ym)
                writer.AddValue("AutoEdit", this.ym);
            if (!this.yv)
                writer.AddValue(global::a.ciu("ᒪᓞᓝᓘᓖᓊᓝᓒᓌᒼᓘᓛᓝ"), this.yv);
            // String inequality in C# compares contents, so yp is written whenever it holds text.
            // It is also written when it is null, because null differs from String.Empty.
            if (this.yp != String.Empty)
                writer.AddValue(global::a.ciu("ᒬᓊᓛᓍᒬᓊᓙᓝᓒᓘᓗᒹᓛᓎᓏᓒᓡ"), this.yp);
            if (!this.ys)
                writer.AddValue(global::a.ciu("ᒬᓊᓛᓍᒫᓘᓛᓍᓎᓛᓜ"), this.ys);
            if (!this.yz)
                writer.AddValue(global::a.ciu("ᒬᓊᓛᓍᒱᓎᓊᓍᓎᓛᓜ"), this.yz);
            // Numeric settings use literal defaults. yq is skipped only at exactly 12, so a value
            // of 11 or 13 is written; yr is skipped only at 0.
            if (this.yq != 12)
                writer.AddValue(global::a.ciu("ᒬᓊᓛᓍᒼᓙᓊᓌᓒᓗᓐ"), this.yq);
            if (this.yr != 0)
                writer.AddValue(global::a.ciu("ᒬᓊᓛᓍᒲᓗᓗᓎᓛᒼᓙᓊᓌᓒᓗᓐ"), this.yr);
            if (this.yt != default(CardViewGridlines))
                writer.AddValue(global::a.ciu("ᒬᓊᓛᓍᒿᓒᓎᓠᒰᓛᓒᓍᓕᓒᓗᓎᓜ"), this.yt);
            // With a default of 250, a card width of 300 is written as CardWidth with value 300,
            // while 250 leaves no entry at all.
            if (this.yo != 250)
                writer.AddValue("CardWidth", this.yo);
            if (this.aem != CellToolTip.UseCellToolTipText)
                writer.AddValue(global::a.ciu("ᒬᓎᓕᓕᒽᓘᓘᓕᒽᓒᓙ"), this.aem);
            if (this.ael != global::a.ciu(""))
                writer.AddValue(global::a.ciu("ᒬᓎᓕᓕᒽᓘᓘᓕᒽᓒᓙᒽᓎᓡᓝ"), this.ael);
            if (this.zk)
                writer.AddValue(global::a.ciu("ᒬᓘᓕᓞᓖᓗᒪᓞᓝᓘᒻᓎᓜᓒᓣᓎ"), this.zk);
            if (this.zq != InheritableBoolean.True)
                writer.AddValue(global::a.ciu("ᒬᓘᓕᓞᓖᓗᒱᓎᓊᓍᓎᓛᓜ"), this.zq);
            if (this.zr != InheritableBoolean.True)
                writer.AddValue(global::a.ciu("ᒬᓘᓕᓞᓖᓗᒼᓎᓝᒱᓎᓊᓍᓎᓛᓜ"), this.zr);
            if (!this.zx)
                writer.AddValue(global::a.ciu("ᒬᓘᓗᓝᓒᓗᓞᓘᓞᓜᒼᓌᓛᓘᓕᓕ"), this.zx);
            if (this.zy)
                writer.AddValue(global::a.ciu("ᒮᓖᓙᓝᓢᒻᓘᓠᓜ"), this.zy);
            if (!this.yi)
                writer.AddValue(global::a.ciu("ᒮᓟᓎᓗᓝᒮᓛᓛᓘᓛᒱᓊᓗᓍᓕᓒᓗᓐ"), this.yi);
            if (!this.yy)
                writer.AddValue(global::a.ciu("ᒮᓡᓙᓊᓗᓍᓊᓋᓕᓎᒬᓊᓛᓍᓜ"), this.yy);
            if (this.aaa != InheritableBoolean.True)
                writer.AddValue(global::a.ciu("ᒮᓡᓙᓊᓗᓍᓊᓋᓕᓎᒰᓛᓘᓞᓙᓜ"), this.aaa);
            if (this.zi != default(FilterMode))
                writer.AddValue(global::a.ciu("ᒯᓒᓕᓝᓎᓛᒶᓘᓍᓎ"), this.zi);
            if (this.aad != default(FocusStyle))
                writer.AddValue(global::a.ciu("ᒯᓘᓌᓞᓜᒼᓝᓢᓕᓎ"), this.aad);
            // Any non-zero aex is written, negative values included, since the only test is
            // inequality with 0.
            if (this.aex != 0)
                writer.AddValue(global::a.ciu("ᒯᓛᓘᓣᓎᓗᒬᓘᓕᓞᓖᓗᓜ"), this.aex);
            // GridLines defaults to Both rather than the zero value, so Both is never written
            // here.
            if (this.zu != GridLines.Both)
                writer.AddValue("GridLines", this.zu);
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
            if (this.zl != InheritableBoolean.False)
                writer.AddValue(global::a.ciu("ᒱᓒᓍᓎᒬᓘᓕᓞᓖᓗᓜᓀᓑᓎᓗᒰᓛᓘᓞᓙᓎᓍ"), this.zl);
            if (this.za != default(HideSelection))
                writer.AddValue("HideSelection", this.za);
            if (this.xm)
                writer.AddValue(global::a.ciu("ᒱᓒᓎᓛᓊᓛᓌᓑᓒᓌᓊᓕ"), this.xm);
            if (this.xe != 18)
                writer.AddValue(global::a.ciu("ᒲᓗᓍᓎᓗᓝ"), this.xe);
            // The default here is TopRow, so only another position produces an entry.
            if (this.NewRowPosition != NewRowPosition.TopRow)
                writer.AddValue("NewRowPosition", this.NewRowPosition);
            if (this.zw != InheritableBoolean.True)
                writer.AddValue(global::a.ciu("ᒻᓎᓙᓎᓊᓝᒱᓎᓊᓍᓎᓛᓜ"), this.zw);
            if (this.zn != InheritableBoolean.False)
                writer.AddValue(global::a.ciu("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᓜ"), this.zn);
            if (this.xg != default(SelectionMode))
                writer.AddValue("SelectionMode", this.xg);
            if (!this.yu)
                writer.AddValue(global::a.ciu("ᒼᓑᓘᓠᒮᓖᓙᓝᓢᒯᓒᓎᓕᓍᓜ"), this.yu);
            if (this.zd != 4)
                writer.AddValue(global::a.ciu("ᒽᓊᓋᓕᓎᒼᓙᓊᓌᓒᓗᓐ"), this.zd);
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
            if (this.aai != default(TabKeyBehavior))
                writer.AddValue("TabKeyBehavior", this.aai);
            if (this.aaj != default(EnterKeyBehavior))
                writer.AddValue("EnterKeyBehavior", this.aaj);
            if (this.afw != default(NewRowEnterKeyBehavior))
                writer.AddValue(global::a.ciu("ᒷᓎᓠᒻᓘᓠᒮᓗᓝᓎᓛᒴᓎᓢᒫᓎᓑᓊᓟᓒᓘᓛ"), this.afw);
            if (!this.aak)
                writer.AddValue(global::a.ciu("ᒪᓌᓌᓎᓙᓝᓜᒮᓜᓌᓊᓙᓎ"), this.aak);
            if (this.aao != InheritableBoolean.False)
                writer.AddValue(global::a.ciu("ᒽᓊᓋᓕᓎᒱᓎᓊᓍᓎᓛᓜ"), this.aao);
            if (!this.aej)
                writer.AddValue(global::a.ciu("ᒾᓙᓍᓊᓝᓎᒸᓗᒵᓎᓊᓟᓎ"), this.aej);
            if (this.aek)
                writer.AddValue(global::a.ciu("ᒭᓎᓕᓊᓢᒮᓍᓒᓝᓒᓘᓗᒸᓗᒬᓕᓒᓌᓔ"), this.aek);
            if (this.xh != default(CellSelectionMode))
                writer.AddValue("CellSelectionMode", this.xh);
            // Unlike the other checks, this one calls cpk() on builtInTextList to decide whether to write. The
            // object builtInTextList itself is then passed to the writer, not the result of that call.
            if (this.builtInTextList.cpk())
                writer.AddValue(global::a.ciu("ᒫᓞᓒᓕᓝᒲᓗᒽᓎᓡᓝᓜ"), this.builtInTextList);
            if (this.AllowChildTableGroups)
                writer.AddValue(global::a.ciu("ᒪᓕᓕᓘᓠᒬᓑᓒᓕᓍᒽᓊᓋᓕᓎᒰᓛᓘᓞᓙᓜ"), this.AllowChildTableGroups);
            if (this.DynamicFiltering)
                writer.AddValue(global::a.ciu("ᒭᓢᓗᓊᓖᓒᓌᒯᓒᓕᓝᓎᓛᓒᓗᓐ"), this.DynamicFiltering);
            if (this.afj != default(TotalRowPosition))
                writer.AddValue(global::a.ciu("ᒽᓘᓝᓊᓕᒻᓘᓠᒹᓘᓜᓒᓝᓒᓘᓗ"), this.afj);
            if (this.afk != RowHeaderContent.RowHeaderText)
                writer.AddValue(global::a.ciu("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒬᓘᓗᓝᓎᓗᓝ"), this.afk);
            if (this.RowCheckStateBehavior != default(RowCheckStateBehavior))
                writer.AddValue(global::a.ciu("ᒻᓘᓠᒬᓑᓎᓌᓔᒼᓝᓊᓝᓎᒫᓎᓑᓊᓟᓒᓘᓛ"), this.RowCheckStateBehavior);
            if (this.afn)
                writer.AddValue(global::a.ciu("ᒾᓜᓎᒰᓛᓘᓞᓙᒻᓘᓠᒼᓎᓕᓎᓌᓝᓘᓛ"), this.afn);
            if (!this.afo)
                writer.AddValue(global::a.ciu("ᒼᓎᓕᓎᓌᓝᒸᓗᒮᓡᓙᓊᓗᓍ"), this.afo);
            if (this.afp != default(ColumnAutoSizeMode))
                writer.AddValue(global::a.ciu("ᒬᓘᓕᓞᓖᓗᒪᓞᓝᓘᒼᓒᓣᓎᒶᓘᓍᓎ"), this.afp);
            if (this.afz != FilterRowButtonStyle.ClearButton)
                writer.AddValue("FilterRowButtonStyle", this.afz);
            if (this.afy != default(FilterConditionOperator))
                writer.AddValue(global::a.ciu("ᒭᓎᓏᓊᓞᓕᓝᒯᓒᓕᓝᓎᓛᒻᓘᓠᒬᓘᓖᓙᓊᓛᓒᓜᓘᓗ"), this.afy);
            // This is the last setting written. A setting added to this method needs its default
            // stated the same way, so that unchanged values stay out of the layout.
            if (this.afx != default(FilterRowUpdateMode))
                writer.AddValue(global::a.ciu("ᒯᓒᓕᓝᓎᓛᒻᓘᓠᒾᓙᓍᓊᓝᓎᒶᓘᓍᓎ"), this.afx);
        }

        /// <summary>
        /// Reads back what SerializeCodeGridEXProperties writes, key for key, with the defaults it compares
        /// against, so a setting that was not written comes back at its default.
        /// </summary>
        private void DeserializeCodeGridEXProperties(JanusLayoutReader reader)
        {
            this.BoundMode = (BoundMode)JanusLayoutReader.GetPropertyValue(reader, "BoundMode", typeof(BoundMode), default(BoundMode));
            this.aew = (InvalidValueAction)JanusLayoutReader.GetPropertyValue(reader, "InvalidValueAction", typeof(InvalidValueAction), InvalidValueAction.DiscardChanges);
            this.aes = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒼᓑᓘᓠᒮᓛᓛᓘᓛᓜ"), typeof(bool), true);
            this.aer = (UpdateMode)JanusLayoutReader.GetPropertyValue(reader, "UpdateMode", typeof(UpdateMode), default(UpdateMode));
            this.aen = (IncrementalSearchMode)JanusLayoutReader.GetPropertyValue(reader, "IncrementalSearchMode", typeof(IncrementalSearchMode), default(IncrementalSearchMode));
            this.AllowAddNew = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "AllowAddNew", typeof(InheritableBoolean), InheritableBoolean.False);
            this.yw = (bool)JanusLayoutReader.GetPropertyValue(reader, "AllowCardSizing", typeof(bool), true);
            this.zz = (bool)JanusLayoutReader.GetPropertyValue(reader, "AllowColumnDrag", typeof(bool), true);
            this.zo = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "AllowDelete", typeof(InheritableBoolean), InheritableBoolean.False);
            this.zp = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "AllowEdit", typeof(InheritableBoolean), InheritableBoolean.True);
            this.zm = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒪᓕᓕᓘᓠᒻᓎᓖᓘᓟᓎᒬᓘᓕᓞᓖᓗᓜ"), typeof(InheritableBoolean), InheritableBoolean.False);
            this.ym = (bool)JanusLayoutReader.GetPropertyValue(reader, "AutoEdit", typeof(bool), false);
            this.yv = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒪᓞᓝᓘᓖᓊᓝᓒᓌᒼᓘᓛᓝ"), typeof(bool), true);
            this.yp = (string)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒬᓊᓛᓍᒬᓊᓙᓝᓒᓘᓗᒹᓛᓎᓏᓒᓡ"), typeof(string), String.Empty);
            this.ys = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒬᓊᓛᓍᒫᓘᓛᓍᓎᓛᓜ"), typeof(bool), true);
            this.yz = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒬᓊᓛᓍᒱᓎᓊᓍᓎᓛᓜ"), typeof(bool), true);
            this.yq = (int)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒬᓊᓛᓍᒼᓙᓊᓌᓒᓗᓐ"), typeof(int), 12);
            this.yr = (int)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒬᓊᓛᓍᒲᓗᓗᓎᓛᒼᓙᓊᓌᓒᓗᓐ"), typeof(int), 0);
            this.yt = (CardViewGridlines)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒬᓊᓛᓍᒿᓒᓎᓠᒰᓛᓒᓍᓕᓒᓗᓎᓜ"), typeof(CardViewGridlines), default(CardViewGridlines));
            this.yo = (int)JanusLayoutReader.GetPropertyValue(reader, "CardWidth", typeof(int), 250);
            this.aem = (CellToolTip)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒬᓎᓕᓕᒽᓘᓘᓕᒽᓒᓙ"), typeof(CellToolTip), CellToolTip.UseCellToolTipText);
            this.ael = (string)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒬᓎᓕᓕᒽᓘᓘᓕᒽᓒᓙᒽᓎᓡᓝ"), typeof(string), global::a.ciu(""));
            this.zk = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒬᓘᓕᓞᓖᓗᒪᓞᓝᓘᒻᓎᓜᓒᓣᓎ"), typeof(bool), false);
            this.zq = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒬᓘᓕᓞᓖᓗᒱᓎᓊᓍᓎᓛᓜ"), typeof(InheritableBoolean), InheritableBoolean.True);
            this.zr = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒬᓘᓕᓞᓖᓗᒼᓎᓝᒱᓎᓊᓍᓎᓛᓜ"), typeof(InheritableBoolean), InheritableBoolean.True);
            this.zx = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒬᓘᓗᓝᓒᓗᓞᓘᓞᓜᒼᓌᓛᓘᓕᓕ"), typeof(bool), true);
            this.zy = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒮᓖᓙᓝᓢᒻᓘᓠᓜ"), typeof(bool), false);
            this.yi = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒮᓟᓎᓗᓝᒮᓛᓛᓘᓛᒱᓊᓗᓍᓕᓒᓗᓐ"), typeof(bool), true);
            this.yy = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒮᓡᓙᓊᓗᓍᓊᓋᓕᓎᒬᓊᓛᓍᓜ"), typeof(bool), true);
            this.aaa = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒮᓡᓙᓊᓗᓍᓊᓋᓕᓎᒰᓛᓘᓞᓙᓜ"), typeof(InheritableBoolean), InheritableBoolean.True);
            this.zi = (FilterMode)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒯᓒᓕᓝᓎᓛᒶᓘᓍᓎ"), typeof(FilterMode), default(FilterMode));
            this.aad = (FocusStyle)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒯᓘᓌᓞᓜᒼᓝᓢᓕᓎ"), typeof(FocusStyle), default(FocusStyle));
            this.aex = (int)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒯᓛᓘᓣᓎᓗᒬᓘᓕᓞᓖᓗᓜ"), typeof(int), 0);
            this.zu = (GridLines)JanusLayoutReader.GetPropertyValue(reader, "GridLines", typeof(GridLines), GridLines.Both);
            this.xd = (bool)JanusLayoutReader.GetPropertyValue(reader, "GroupByBoxVisible", typeof(bool), true);
            this.xf = (int)JanusLayoutReader.GetPropertyValue(reader, "GroupIndent", typeof(int), 16);
            this.GroupMode = (GroupMode)JanusLayoutReader.GetPropertyValue(reader, "GroupMode", typeof(GroupMode), GroupMode.Expanded);
            this.GroupTotals = (GroupTotals)JanusLayoutReader.GetPropertyValue(reader, "GroupTotals", typeof(GroupTotals), GroupTotals.Never);
            this.zl = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒱᓒᓍᓎᒬᓘᓕᓞᓖᓗᓜᓀᓑᓎᓗᒰᓛᓘᓞᓙᓎᓍ"), typeof(InheritableBoolean), InheritableBoolean.False);
            this.za = (HideSelection)JanusLayoutReader.GetPropertyValue(reader, "HideSelection", typeof(HideSelection), default(HideSelection));
            this.xm = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒱᓒᓎᓛᓊᓛᓌᓑᓒᓌᓊᓕ"), typeof(bool), false);
            this.xe = (int)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒲᓗᓍᓎᓗᓝ"), typeof(int), 18);
            this.NewRowPosition = (NewRowPosition)JanusLayoutReader.GetPropertyValue(reader, "NewRowPosition", typeof(NewRowPosition), NewRowPosition.TopRow);
            this.zw = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒻᓎᓙᓎᓊᓝᒱᓎᓊᓍᓎᓛᓜ"), typeof(InheritableBoolean), InheritableBoolean.True);
            this.zn = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᓜ"), typeof(InheritableBoolean), InheritableBoolean.False);
            this.xg = (SelectionMode)JanusLayoutReader.GetPropertyValue(reader, "SelectionMode", typeof(SelectionMode), default(SelectionMode));
            this.yu = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒼᓑᓘᓠᒮᓖᓙᓝᓢᒯᓒᓎᓕᓍᓜ"), typeof(bool), true);
            this.zd = (int)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒽᓊᓋᓕᓎᒼᓙᓊᓌᓒᓗᓐ"), typeof(int), 4);
            this.TotalRow = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "TotalRow", typeof(InheritableBoolean), InheritableBoolean.False);
            this.xi = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒽᓛᓎᓎᒵᓒᓗᓎᓜ"), typeof(bool), true);
            this.viewMode = (View)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒿᓒᓎᓠ"), typeof(View), default(View));
            this.RecordNavigator = (bool)JanusLayoutReader.GetPropertyValue(reader, "RecordNavigator", typeof(bool), false);
            this.ScrollBars = (ScrollBars)JanusLayoutReader.GetPropertyValue(reader, "ScrollBars", typeof(ScrollBars), Janus.Windows.GridEX.ScrollBars.Automatic);
            this.aai = (TabKeyBehavior)JanusLayoutReader.GetPropertyValue(reader, "TabKeyBehavior", typeof(TabKeyBehavior), default(TabKeyBehavior));
            this.aaj = (EnterKeyBehavior)JanusLayoutReader.GetPropertyValue(reader, "EnterKeyBehavior", typeof(EnterKeyBehavior), default(EnterKeyBehavior));
            this.afw = (NewRowEnterKeyBehavior)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒷᓎᓠᒻᓘᓠᒮᓗᓝᓎᓛᒴᓎᓢᒫᓎᓑᓊᓟᓒᓘᓛ"), typeof(NewRowEnterKeyBehavior), default(NewRowEnterKeyBehavior));
            this.aak = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒪᓌᓌᓎᓙᓝᓜᒮᓜᓌᓊᓙᓎ"), typeof(bool), true);
            this.aao = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒽᓊᓋᓕᓎᒱᓎᓊᓍᓎᓛᓜ"), typeof(InheritableBoolean), InheritableBoolean.False);
            this.aej = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒾᓙᓍᓊᓝᓎᒸᓗᒵᓎᓊᓟᓎ"), typeof(bool), true);
            this.aek = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒭᓎᓕᓊᓢᒮᓍᓒᓝᓒᓘᓗᒸᓗᒬᓕᓒᓌᓔ"), typeof(bool), false);
            this.xh = (CellSelectionMode)JanusLayoutReader.GetPropertyValue(reader, "CellSelectionMode", typeof(CellSelectionMode), default(CellSelectionMode));
            PropertyValue builtInTexts = reader[global::a.ciu("ᒫᓞᓒᓕᓝᒲᓗᒽᓎᓡᓝᓜ")];
            if (builtInTexts != null)
                builtInTexts.DeserializeObject(this.builtInTextList);
            else
                this.builtInTextList.Reset();
            this.AllowChildTableGroups = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒪᓕᓕᓘᓠᒬᓑᓒᓕᓍᒽᓊᓋᓕᓎᒰᓛᓘᓞᓙᓜ"), typeof(bool), false);
            this.DynamicFiltering = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒭᓢᓗᓊᓖᓒᓌᒯᓒᓕᓝᓎᓛᓒᓗᓐ"), typeof(bool), false);
            this.afj = (TotalRowPosition)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒽᓘᓝᓊᓕᒻᓘᓠᒹᓘᓜᓒᓝᓒᓘᓗ"), typeof(TotalRowPosition), default(TotalRowPosition));
            this.afk = (RowHeaderContent)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒬᓘᓗᓝᓎᓗᓝ"), typeof(RowHeaderContent), RowHeaderContent.RowHeaderText);
            this.RowCheckStateBehavior = (RowCheckStateBehavior)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒻᓘᓠᒬᓑᓎᓌᓔᒼᓝᓊᓝᓎᒫᓎᓑᓊᓟᓒᓘᓛ"), typeof(RowCheckStateBehavior), default(RowCheckStateBehavior));
            this.afn = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒾᓜᓎᒰᓛᓘᓞᓙᒻᓘᓠᒼᓎᓕᓎᓌᓝᓘᓛ"), typeof(bool), false);
            this.afo = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒼᓎᓕᓎᓌᓝᒸᓗᒮᓡᓙᓊᓗᓍ"), typeof(bool), true);
            this.ColumnAutoSizeMode = (ColumnAutoSizeMode)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒬᓘᓕᓞᓖᓗᒪᓞᓝᓘᒼᓒᓣᓎᒶᓘᓍᓎ"), typeof(ColumnAutoSizeMode), default(ColumnAutoSizeMode));
            this.afz = (FilterRowButtonStyle)JanusLayoutReader.GetPropertyValue(reader, "FilterRowButtonStyle", typeof(FilterRowButtonStyle), FilterRowButtonStyle.ClearButton);
            this.afy = (FilterConditionOperator)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒭᓎᓏᓊᓞᓕᓝᒯᓒᓕᓝᓎᓛᒻᓘᓠᒬᓘᓖᓙᓊᓛᓒᓜᓘᓗ"), typeof(FilterConditionOperator), default(FilterConditionOperator));
            this.afx = (FilterRowUpdateMode)JanusLayoutReader.GetPropertyValue(reader, global::a.ciu("ᒯᓒᓕᓝᓎᓛᒻᓘᓠᒾᓙᓍᓊᓝᓎᒶᓘᓍᓎ"), typeof(FilterRowUpdateMode), default(FilterRowUpdateMode));
        }

        #endregion
    }
}
