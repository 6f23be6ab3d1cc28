/*
 * Loads and saves the grid's layout settings through the Janus layout reader and writer.
 * ReadLayoutElements reads format styles, background, alpha, grid line, border, font, default
 * style, column header images and visual style settings, and uses a fixed fallback for each key
 * the layout lacks. WriteLayoutElements writes behaviour settings, but only those that differ from
 * a fixed default, so a missing key means the setting held that default when saved.
 * ReadCellPropertyValues and SaveCellPropertyValues store and restore action-row cell values under
 * keys made of "_col" plus a number, and turn stored text back into the column's type where the
 * column compares by value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// Represents an Windows Forms control to bind and show data in a grid format.
	/// </summary>
	public partial class GridEX : ScrollableBase, ISupportInitialize, IFormatStyleOwner, IJanusXmlLayoutsSupport, IJanusControl, ITextBoxOwner
	{
        #region Methods

        /// <summary>
        /// Reads the settings of the control from a layout.
        /// </summary>
        /// <param name="reader">The object that manages the layout reading.</param>
        private void ReadLayoutElements(JanusLayoutReader reader)
        {
            // Each call reads the named layout entry into the matching format style object, so
            // these objects must already exist when reading begins.
            ReadJanusFormatStyle(reader, "DefaultTotalRowFormatStyle", bdc);
            ReadJanusFormatStyle(reader, "GroupByBoxFormatStyle", bcx);
            ReadJanusFormatStyle(reader, "SelectedGroupStyle", bcy);
            ReadJanusFormatStyle(reader, "SelectedInactiveStyle", bdd);
            ReadJanusFormatStyle(reader, "InactiveStyle", bdn);
            ReadJanusFormatStyle(reader, "DefaultGroupRowFormatStyle", bdo);
            ReadJanusFormatStyle(reader, "RecordNavigatorStyle", bdp);
            ReadJanusFormatStyle(reader, "NewRecordStyle", bde);
            ReadJanusFormatStyle(reader, "FilterBarStyle", bdf);
            ReadJanusFormatStyle(reader, "DefaultNewRecordFormatStyle", bdg);
            ReadJanusFormatStyle(reader, "AlternateStyleA", bdh);
            ReadJanusFormatStyle(reader, "AlternateStyleB", bdb);
            ReadJanusFormatStyle(reader, "ActiveStyle", bdk);
            ReadJanusFormatStyle(reader, "BoundFieldStyle", bda);
            ReadJanusFormatStyle(reader, "FilterEditorStyle", bdl);
            ReadJanusFormatStyle(reader, "SelectedFormatStyle", bdm);
            ReadJanusFormatStyle(reader, "DisabledStyle", bdi);
            ReadJanusFormatStyle(reader, "FieldChooserFormatStyle", bcz);
            bgr = (GroupRowVisualStyle)JanusLayoutReader.GetPropertyValue(reader, "DefaultGroupRowFormatStyleGroupRowVisualStyle", typeof(GroupRowVisualStyle), Janus.Windows.GridEX.GroupRowVisualStyle.Standard);
            UpdateGroupRowFormatStyle();
            reader.DeserializeObject("Watermark", axw);
            bba = (bool)JanusLayoutReader.GetPropertyValue(reader, "BackgroundImageFromContainer", typeof(bool), false);
            BackgroundImage = (Image)JanusLayoutReader.GetPropertyValue(reader, "BackgroundImage", typeof(Image), null);
            baz = (BackgroundImageDrawMode)JanusLayoutReader.GetPropertyValue(reader, "BackgroundImageDrawMode", typeof(BackgroundImageDrawMode), Janus.Windows.GridEX.BackgroundImageDrawMode.Center);
            // When the layout has no "Alpha" entry, the field falls back to alphaEmpty, not to a
            // numeric alpha.
            bct = (int)JanusLayoutReader.GetPropertyValue(reader, "Alpha", typeof(int), alphaEmpty);
            bcu = (AlphaMode)JanusLayoutReader.GetPropertyValue(reader, "AlphaMode", typeof(AlphaMode), AlphaMode.Opaque);
            bcv = (AlphaMode)JanusLayoutReader.GetPropertyValue(reader, "BackgroundAlphaMode", typeof(AlphaMode), AlphaMode.Empty);
            bcw = (AlphaMode)JanusLayoutReader.GetPropertyValue(reader, "DisabledAlphaMode", typeof(AlphaMode), AlphaMode.Empty);
            bcd = (float)JanusLayoutReader.GetPropertyValue(reader, "FormatStylesIndent", typeof(float), 0f);
            bcg = (bool)JanusLayoutReader.GetPropertyValue(reader, "ShowMessageWhenAllFieldsAreEmpty", typeof(bool), true);
            // Colours missing from the layout fall back to system colours, so a layout saved
            // without them follows the current Windows colour scheme.
            bbr = (Color)JanusLayoutReader.GetPropertyValue(reader, "GridLineColor", typeof(Color), SystemColors.ControlDark);
            bbt = (GridLineStyle)JanusLayoutReader.GetPropertyValue(reader, "GridLineStyle", typeof(GridLineStyle), Janus.Windows.GridEX.GridLineStyle.SmallDots);
            azr = (Color)JanusLayoutReader.GetPropertyValue(reader, "FrozenColumnSplitLineColor", typeof(Color), SystemColors.ControlDark);
            bce = (Color)JanusLayoutReader.GetPropertyValue(reader, "TableHeaderSeparator", typeof(Color), SystemColors.Window);
            BorderStyle = (BorderStyle)JanusLayoutReader.GetPropertyValue(reader, "BorderStyle", typeof(BorderStyle), Janus.Windows.GridEX.BorderStyle.SunkenLight3D);
            ThemedAreas = (ThemedArea)JanusLayoutReader.GetPropertyValue(reader, "ThemedAreas", typeof(ThemedArea), ThemedArea.All);
            FlatBorderColor = (Color)JanusLayoutReader.GetPropertyValue(reader, "FlatBorderColor", typeof(Color), SystemColors.WindowFrame);
            BackColor = (Color)JanusLayoutReader.GetPropertyValue(reader, "BackColor", typeof(Color), SystemColors.Window);
            // A missing font leaves the current Font unchanged, unlike BackColor above, which is
            // reset to SystemColors.Window when its key is absent.
            Font fnFont = (Font)JanusLayoutReader.GetPropertyValue(reader, "Font", typeof(Font), null);
            if (fnFont != null)
                Font = fnFont;
            // Resetting first means the loaded default style starts from its default values, not
            // from settings applied earlier to the same object.
            _defaultFormatStyle.Reset();
            reader.DeserializeObject("DefaultFormatStyle", _defaultFormatStyle);
            bci = (bool)JanusLayoutReader.GetPropertyValue(reader, "ShowIBColumnHeaderShadow", typeof(bool), false);
            // Same reset-then-load order as the default style, applied to the column header
            // images.
            bcj.Reset();
            reader.DeserializeObject("ColumnHeaderImages", bcj);
            // VisualStyle is read from the "ColumnHeaders" key, and only when that key exists;
            // otherwise VisualStyle keeps its current value.
            PropertyValue columnHeaderPV = reader["ColumnHeaders"];
            if (columnHeaderPV != null)
            {
                VisualStyle = (VisualStyle) JanusLayoutReader.GetPropertyValue(reader, "ColumnHeaders", typeof (VisualStyle),
                                                                          Janus.Windows.GridEX.VisualStyle.Standard);
            }
            // A stored areas entry is deserialized into the existing VisualStyleAreas object;
            // without one, the areas are reset so values from an earlier layout do not remain.
            PropertyValue vsap = reader["VisualStyleAreasProperty"];
            if (vsap != null)
            {
                vsap.DeserializeObject(VisualStyleAreas);
            }
            else
            {
                VisualStyleAreas.ResetVisualStyleAreasProperty();
            }
        }

        /// <summary>
        /// Loads the values of the cells in the action row from a JanusLayoutReader.
        /// </summary>
        /// <param name="reader">The JanusLayoutReader that manages the reading.</param>
        private void ReadCellPropertyValues(JanusLayoutReader reader)
        {
            // Both axo and azx must be non-null, otherwise no action-row values are loaded and the
            // cells are left as they are.
            if (axo != null && azx != null)
            {
                for (int fieldIdx = 0; fieldIdx < azx.Cells.Count; fieldIdx++)
                {
                    // Keys are looked up by the cell's position in Cells, for example "_col2" for
                    // the third cell; a missing key yields null and the cell is skipped.
                    object propertyValue = JanusLayoutReader.GetPropertyValue(reader, "_col" + fieldIdx, typeof(string), null);
                    if (propertyValue != null)
                    {
                        // The stored text is converted only when the column has a Type and
                        // compares by value; for example "5" becomes an int for an int column,
                        // while other columns receive the raw string.
                        if (azx.Cells[fieldIdx].Column.Type != null && azx.Cells[fieldIdx].Column.CompareTarget == CompareTarget.Value)
                            propertyValue = PropertyValue.ConvertValue((string)propertyValue, azx.Cells[fieldIdx].Column.Type);

                        // bbe is cleared whenever at least one stored value is applied; if no
                        // "_col" key matches, it keeps its previous value.
                        azx.Cells[fieldIdx].SetValueInternal(propertyValue);
                        bbe = false;
                    }
                }
            }
        }

        /// <summary>
        /// Saves the values of the cells in the action row.
        /// </summary>
        /// <param name="writer">The JanusLayoutWriter that manages the saving.</param>
        private void SaveCellPropertyValues(JanusLayoutWriter writer)
        {
            // Cells with a null value or empty text write no entry, so on reload they stay as they
            // are. Keys use cell.Column.Index, while ReadCellPropertyValues looks them up by the
            // cell's position in Cells.
            if (axo != null && azx != null)
                foreach (GridEXCell cell in azx.Cells)
                    if (cell.Value != null && cell.Text.Length > 0)
                        writer.AddValue("_col" + cell.Column.Index, cell.Value);
        }

        /// <summary>
        /// Each setting is written only when it differs from the default in its condition; for
        /// example a row height of 12 writes nothing, while 20 writes "RowHeight" with value 20.
        /// Omitted keys keep the layout small.
        /// </summary>
        private void WriteLayoutElements(JanusLayoutWriter writer)
        {
            if (bgo != Janus.Windows.GridEX.InvalidValueAction.DiscardChanges) writer.AddValue("InvalidValueAction", bgo);
            // Flags whose default is true are written only when false, and flags whose default is
            // false only when true, as for ShowTotals below.
            if (!bgm) writer.AddValue("AutoUpdate", bgm);
            if (bgl != UpdateMode.Cell) writer.AddValue("UpdateMode", bgl);
            if (bgh != IncrementalSearchMode.None) writer.AddValue("IncrementalSearchMode", bgh);
            if (bbk != InheritableBoolean.False) writer.AddValue("AutoRemoveEmptyGroups", bbk);
            if (!AllowCardSizing) writer.AddValue("AllowCardResizing", bau);
            if (!bcb) writer.AddValue("UseGroupRowSelection", bcb);
            if (bbm != InheritableBoolean.False) writer.AddValue("AllowRemoveColumns", bbm);
            if (bbn != InheritableBoolean.True) writer.AddValue("AllowHeaderContextMenu", bbn);
            if (bbj != InheritableBoolean.False) writer.AddValue("AllowDelete", bbj);
            if (bam) writer.AddValue("ShowTotals", bam);
            if (!bat) writer.AddValue("DisplayHeaders", bat);
            // The comparison with string.Empty is by value, so an empty message is never stored.
            if (bap != string.Empty) writer.AddValue("EmptyRowMessage", bap);
            if (!bar) writer.AddValue("FocusCell", bar);
            if (!bax) writer.AddValue("ColumnHeaderShadow", bax);
            // Numeric defaults are fixed here: 12 for row height and 250 for card spacing.
            if (baq != 12) writer.AddValue("RowHeight", baq);
            if (bao != 250) writer.AddValue("CardSpacing", bao);
            if (bgg != Janus.Windows.GridEX.CellToolTip.UseCellToolTipText) writer.AddValue("CellToolTip", bgg);
            if (bgf != "") writer.AddValue("CellToolTipText", bgf);
            if (bbh) writer.AddValue("HideEmptyColumns", bbh);
            if (bbo != InheritableBoolean.True) writer.AddValue("ShowFilterApplied", bbo);
            if (bbp != InheritableBoolean.True) writer.AddValue("ShowDropDown", bbp);
            if (!bbz) writer.AddValue("MultipleGroupDragDrop", bbz);
            if (bca) writer.AddValue("ShowRowFocus", bca);
            if (!bai) writer.AddValue("ShowTableHeaders", bai);
            if (!baw) writer.AddValue("ShowSortbars", baw);
            if (bcc != InheritableBoolean.True) writer.AddValue("ShowGroupExpandButtons", bcc);
            if (bbf != FilterMode.None) writer.AddValue("FilterType", bbf);
            if (bcq != "") writer.AddValue("FilterValueText", bcq);
            if (bcf != FocusStyle.Dotted) writer.AddValue("FocusStyle", bcf);
            // Enum settings compared with 0 are written whenever they differ from their zero
            // value.
            if (bgp != 0) writer.AddValue("FrozenColumnElements", bgp);
            if (bbs != Janus.Windows.GridEX.GridLines.Both) writer.AddValue("GridLines", bbs);
            if (!azk) writer.AddValue("AllowAddNew", azk);
            // MaxSelectedRows is stored only when it differs from 16.
            if (azm != 16) writer.AddValue("MaxSelectedRows", azm);
            if (bby != Janus.Windows.GridEX.GroupMode.Expanded) writer.AddValue("GroupMode", bby);
            if (bbu != Janus.Windows.GridEX.GroupTotals.Never) writer.AddValue("GroupTotals", bbu);
            if (bbi != InheritableBoolean.False) writer.AddValue("AllowResortWhenValueChanged", bbi);
            if (bay != 0) writer.AddValue("HideSelection", bay);
            if (azu) writer.AddValue("SelectOnExpand", azu);
            // RowHeaders is stored only when it differs from 18.
            if (azl != 18) writer.AddValue("RowHeaders", azl);
            if (bbv != Janus.Windows.GridEX.NewRowPosition.TopRow) writer.AddValue("NewRowPosition", bbv);
            if (bbw != InheritableBoolean.True) writer.AddValue("AllowEdit", bbw);
            if (bbl != InheritableBoolean.False) writer.AddValue("DragAndDropMode", bbl);
            if (azo != 0) writer.AddValue("SelectionMode", azo);
            if (!bas) writer.AddValue("ShowFieldsWithEditType", bas);
            // TotalRow is stored only when it differs from 4.
            if (bbb != 4) writer.AddValue("TotalRow", bbb);
            if (bbx != InheritableBoolean.False) writer.AddValue("AllowColumnDrag", bbx);
            if (!azq) writer.AddValue("ColumnDrag", azq);
            if (axx != 0) writer.AddValue("View", axx);
            // RecordNavigator and ScrollBars are read through their properties rather than backing
            // fields.
            if (RecordNavigator) writer.AddValue("RecordNavigator", RecordNavigator);
            if (ScrollBars != ScrollBars.Automatic) writer.AddValue("ScrollBars", ScrollBars);
            if (bck != TabKeyBehavior.Control) writer.AddValue("TabKeyBehavior", bck);
            if (bcl != EnterKeyBehavior.MoveToNewRecordControl) writer.AddValue("EnterKeyBehavior", bcl);
            if (!bcm) writer.AddValue("SelectRowWhenRightClick", bcm);
            if (bcn != Janus.Windows.GridEX.ImageSource.ExternalImageList) writer.AddValue("ImageSource", bcn);
            if (bcr != InheritableBoolean.False) writer.AddValue("TrackColumnsWidthResizing", bcr);
            if (!bgd) writer.AddValue("Api20", bgd);
            if (bge) writer.AddValue("Trace", bge);
            if (azp != 0) writer.AddValue("CellSelectionMode", azp);
            // BuiltInTextsData is written only when IsSet reports that some data has been set.
            if (bgs.IsSet()) writer.AddValue("BuiltInTextsData", bgs);
            if (bgt) writer.AddValue("InheritBuiltInTextsData", bgt);
        }

        #endregion
	}
}
