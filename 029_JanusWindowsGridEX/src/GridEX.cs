/*
 * Saves the grid's appearance settings to a layout writer and reads them back from a layout
 * reader, together with the cell values of filterRow. The save method writes most values only when they
 * differ from a default. The load method asks for each key with that same default, so a key that
 * was never written restores the default. Format styles and other style objects are reset before
 * being read into, so nothing stale survives a load. The two cell methods store each non-empty
 * cell value under a key built from "Cells" plus a number, and convert those values back when
 * reading. WriteXmlLayout and ReadXmlLayout write and read the parts of the grid a layout holds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;

namespace Janus.Windows.GridEX
{
    public partial class GridEX
    {
        /// <summary>
        /// Writes appearance values under fixed key names. The key names and default values must
        /// stay in step with InternalLoadLayoutFromStreamInternal, which reads the same keys and
        /// falls back to the same defaults when a key is missing.
        /// </summary>
        private void InternalSaveLayoutToStreamInternal(JanusLayoutWriter detailsWriter)
        {
            // TopCenter is also the load default, so leaving it out of the layout still restores
            // TopCenter.
            if (imageAlignment != ContentAlignment.TopCenter)
                detailsWriter.AddValue("ImageAlignment", this.imageAlignment);

            // Each format style is written only when its b() returns false. The load side resets
            // every style before reading it, so a style that was skipped comes back in its reset
            // state.
            if (!this.tableHeaderFormatStyle.IsEmpty())
                detailsWriter.AddValue("SelectedFormatStyle", this.tableHeaderFormatStyle);
            if (!this.rowWithErrorsFormatStyle.IsEmpty())
                detailsWriter.AddValue("NormalStyle", this.rowWithErrorsFormatStyle);
            if (!this.linkFormatStyle.IsEmpty())
                detailsWriter.AddValue("HeaderFormatStyle", this.linkFormatStyle);
            if (!this.alternatingRowFormatStyle.IsEmpty())
                detailsWriter.AddValue("PreviewRowFormatStyle", this.alternatingRowFormatStyle);
            if (!this.cardCaptionFormatStyle.IsEmpty())
                detailsWriter.AddValue("RowSubtotalBarFormatStyle", this.cardCaptionFormatStyle);
            if (!this.cardColumnHeaderFormatStyle.IsEmpty())
                detailsWriter.AddValue("RowSubtotalLineFormatStyle", this.cardColumnHeaderFormatStyle);
            if (!this.filterRowFormatStyle.IsEmpty())
                detailsWriter.AddValue("RowSubtotalBarLineFormatStyle", this.filterRowFormatStyle);
            if (!this.groupByBoxFormatStyle.IsEmpty())
                detailsWriter.AddValue("CardCaptionFormatStyle", this.groupByBoxFormatStyle);
            if (!this.groupByBoxInfoFormatStyle.IsEmpty())
                detailsWriter.AddValue("CardFieldCaptionFormatStyle", this.groupByBoxInfoFormatStyle);
            if (!this.groupRowFormatStyle.IsEmpty())
                detailsWriter.AddValue("CardFieldValueFormatStyle", this.groupRowFormatStyle);
            if (!this.groupTotalRowFormatStyle.IsEmpty())
                detailsWriter.AddValue("HeaderFieldsFormatStyle", this.groupTotalRowFormatStyle);
            if (!this.headerFormatStyleValue.IsEmpty())
                detailsWriter.AddValue("AlternatingColorFormatStyle", this.headerFormatStyleValue);
            if (!this.rowHeaderFormatStyle.IsEmpty())
                detailsWriter.AddValue("TotalRowFormatStyle", this.rowHeaderFormatStyle);
            if (!this.previewRowFormatStyle.IsEmpty())
                detailsWriter.AddValue("FilterRowButtonStyle", this.previewRowFormatStyle);
            if (!this.rowFormatStyleValue.IsEmpty())
                detailsWriter.AddValue("FilterRowFormatStyle", this.rowFormatStyleValue);
            if (!this.selectedFormatStyleValue.IsEmpty())
                detailsWriter.AddValue("FilterRowInfoButtonStyle", this.selectedFormatStyleValue);
            if (!this.selectedInactiveFormatStyle.IsEmpty())
                detailsWriter.AddValue("NewRecordFormatStyle", this.selectedInactiveFormatStyle);
            if (!this.totalRowFormatStyle.IsEmpty())
                detailsWriter.AddValue("GroupCaptionFormatStyle", this.totalRowFormatStyle);
            if (!this.focusCellFormatStyle.IsEmpty())
                detailsWriter.AddValue("GroupTotalsFormatStyle", this.focusCellFormatStyle);
            if (this.groupRowVisualStyle != GroupRowVisualStyle.Standard)
                detailsWriter.AddValue("GroupRowVisualStyle", this.groupRowVisualStyle);

            // Written with no condition; the load side reads it by deserializing into the existing
            // ve object rather than replacing it.
            detailsWriter.AddValue("ImageAlpha", watermarkImage);
            // Only true is written; on load a missing key yields false, so both values round-trip.
            if (alternatingColors)
                detailsWriter.AddValue("ImageTransparentColorKey", this.alternatingColors);
            if (this.BackgroundImage != null)
                detailsWriter.AddValue("BackgroundImage", this.BackgroundImage);
            if (this.backgroundImageDrawMode != BackgroundImageDrawMode.Center)
                detailsWriter.AddValue("BackgroundImageDrawMode", this.backgroundImageDrawMode);
            // -1 marks the unset value and is the load default too, so an unset value is never
            // written.
            if (this.defaultAlphaLevel != -1)
                detailsWriter.AddValue("ColorTransparent", this.defaultAlphaLevel);
            if (this.defaultAlphaMode != AlphaMode.Opaque)
                detailsWriter.AddValue("TransparentAlphaMode", this.defaultAlphaMode);
            if (this.defaultBackColorAlphaMode != AlphaMode.Empty)
                detailsWriter.AddValue("BackgroundImageCenterAlphaMode", this.defaultBackColorAlphaMode);
            if (this.defaultForeColorAlphaMode != AlphaMode.Empty)
                detailsWriter.AddValue("BackgroundImageAlternateAlphaMode", this.defaultForeColorAlphaMode);
            // Example: 0.5f is written, 0f is left out and read back as 0f.
            if (this.defaultBlend != 0f)
                detailsWriter.AddValue("BackgroundImageAlpha", this.defaultBlend);
            // Written only when false, because the load default is true.
            if (!this.flatBorderInHeaders)
                detailsWriter.AddValue("DrawFlatBorders", this.flatBorderInHeaders);

            // Color inequality also compares the colour's name and known-colour state, so an ARGB
            // colour with the same shade as ControlDark still counts as different and is written.
            if (this.gridLineColorValue != SystemColors.ControlDark)
                detailsWriter.AddValue("HeaderStyleColor", this.gridLineColorValue);
            if (this.GridLineStyle != GridLineStyle.SmallDots)
                detailsWriter.AddValue("GridLineStyle", this.gridLineStyleValue);
            if (this.groupByBoxStyleColor != SystemColors.ControlDark)
                detailsWriter.AddValue("GroupByBoxStyleColor", this.groupByBoxStyleColor);

            // Two background keys exist: "BackColor" holds blendColor and "Background" holds the
            // BackColor property, and each is loaded back into the member it came from.
            if (this.blendColor != SystemColors.Window)
                detailsWriter.AddValue("BackColor", this.blendColor);
            if (this.BorderStyle != BorderStyle.SunkenLight3D)
                detailsWriter.AddValue("BorderStyle", this.BorderStyle);
            if (this.ThemedAreas != ThemedArea.All)
                detailsWriter.AddValue("ThemedAreas", this.ThemedAreas);
            if (this.ShouldSerializeFlatBorderColor())
                detailsWriter.AddValue("FlatBorderColor", this.FlatBorderColor);
            if (!this.BackColor.Equals(SystemColors.Window))
                detailsWriter.AddValue("Background", this.BackColor);
            // Font has no == overload, so != compares references; a separate but equal Font object
            // is also written.
            if (JNSCK.GetParent(this) != null && this.Font != JNSCK.GetParent(this).Font)
                detailsWriter.AddValue("Font", this.Font);

            if (this.ShouldSerializeScrollBarWidth())
                detailsWriter.AddValue("ScrollBarWidth", this.ScrollBarWidth);

            // The value under "ControlStyle" comes from controlStyle. The load method resets controlStyle and
            // deserializes into it whether or not the key was written.
            if (this.ControlStyle.ShouldSerialize())
                detailsWriter.AddValue("ControlStyle", controlStyle);
            // GridControlStyle is only saved while the override flag is set; on load editorsControlStyle is always
            // reset first, so with the flag off it comes back reset.
            if (hasEditorsControlStyle)
            {
                detailsWriter.AddValue("OverrideControlStyleWithGridStyle", this.hasEditorsControlStyle);
                if (editorsControlStyle.ShouldSerialize())
                    detailsWriter.AddValue("GridControlStyle", editorsControlStyle);
            }
            // Always written, unlike most values here; the load side only applies it when the key
            // is present.
            detailsWriter.AddValue("VisualStyle", this.VisualStyle);
            if (ShouldSerializeOffice2007ColorScheme())
                detailsWriter.AddValue("Office2007ColorScheme", this.Office2007ColorScheme);
            if (ShouldSerializeOffice2007CustomColor())
                detailsWriter.AddValue("Office2007CustomColor", this.Office2007CustomColor);
        }

        /// <summary>
        /// Calls Reset first so that properties absent from the layout end up at their reset values
        /// instead of keeping what was on the grid before the load.
        /// </summary>
        private static void DeserializeFiledFormatStyle(JanusLayoutReader detailsReader, string propertyName, GridEXFormatStyle formatStyle)
        {
            formatStyle.Reset();
            detailsReader.DeserializeObject(propertyName, formatStyle);
        }

        /// <summary>
        /// Reads the keys written by InternalSaveLayoutToStreamInternal, passing each
        /// GetPropertyValue call the same default the save side compares against. A layout that
        /// omits a key therefore restores that default rather than leaving the current value.
        /// </summary>
        private void InternalLoadLayoutFromStreamInternal(JanusLayoutReader detailsReader)
        {
            #region Layout Properties.

            DeserializeFiledFormatStyle(detailsReader, "SelectedFormatStyle", this.tableHeaderFormatStyle);
            DeserializeFiledFormatStyle(detailsReader, "NormalStyle", this.rowWithErrorsFormatStyle);
            DeserializeFiledFormatStyle(detailsReader, "HeaderFormatStyle", this.linkFormatStyle);
            DeserializeFiledFormatStyle(detailsReader, "PreviewRowFormatStyle", this.alternatingRowFormatStyle);
            DeserializeFiledFormatStyle(detailsReader, "RowSubtotalBarFormatStyle", this.cardCaptionFormatStyle);
            DeserializeFiledFormatStyle(detailsReader, "RowSubtotalLineFormatStyle", this.cardColumnHeaderFormatStyle);
            DeserializeFiledFormatStyle(detailsReader, "RowSubtotalBarLineFormatStyle", this.filterRowFormatStyle);
            DeserializeFiledFormatStyle(detailsReader, "CardCaptionFormatStyle", this.groupByBoxFormatStyle);
            DeserializeFiledFormatStyle(detailsReader, "CardFieldCaptionFormatStyle", this.groupByBoxInfoFormatStyle);
            DeserializeFiledFormatStyle(detailsReader, "CardFieldValueFormatStyle", this.groupRowFormatStyle);
            DeserializeFiledFormatStyle(detailsReader, "HeaderFieldsFormatStyle", this.groupTotalRowFormatStyle);
            DeserializeFiledFormatStyle(detailsReader, "AlternatingColorFormatStyle", this.headerFormatStyleValue);
            DeserializeFiledFormatStyle(detailsReader, "TotalRowFormatStyle", this.rowHeaderFormatStyle);
            DeserializeFiledFormatStyle(detailsReader, "FilterRowButtonStyle", this.previewRowFormatStyle);
            DeserializeFiledFormatStyle(detailsReader, "FilterRowFormatStyle", this.rowFormatStyleValue);
            DeserializeFiledFormatStyle(detailsReader, "FilterRowInfoButtonStyle", this.selectedFormatStyleValue);
            DeserializeFiledFormatStyle(detailsReader, "NewRecordFormatStyle", this.selectedInactiveFormatStyle);
            DeserializeFiledFormatStyle(detailsReader, "GroupCaptionFormatStyle", this.totalRowFormatStyle);
            DeserializeFiledFormatStyle(detailsReader, "GroupTotalsFormatStyle", this.focusCellFormatStyle);

            this.imageAlignment = (ContentAlignment)JanusLayoutReader.GetPropertyValue(detailsReader, "ImageAlignment", typeof(ContentAlignment), ContentAlignment.TopCenter);
            this.groupRowVisualStyle = (GroupRowVisualStyle)JanusLayoutReader.GetPropertyValue(detailsReader, "GroupRowVisualStyle", typeof(GroupRowVisualStyle), GroupRowVisualStyle.Standard);

            // Runs before ImageAlpha is deserialized into ve, keeping that order.
            initWatermarkObject();
            detailsReader.DeserializeObject("ImageAlpha", this.watermarkImage);

            this.alternatingColors = (bool)JanusLayoutReader.GetPropertyValue(detailsReader, "ImageTransparentColorKey", typeof(bool), false);

            // The default is null, so loading a layout saved without a background image clears any
            // image currently set.
            this.BackgroundImage = (Image)JanusLayoutReader.GetPropertyValue(detailsReader, "BackgroundImage", typeof(Image), null);
            this.backgroundImageDrawMode = (BackgroundImageDrawMode)JanusLayoutReader.GetPropertyValue(detailsReader, "BackgroundImageDrawMode", typeof(BackgroundImageDrawMode), BackgroundImageDrawMode.Center);
            this.defaultAlphaLevel = (int)JanusLayoutReader.GetPropertyValue(detailsReader, "ColorTransparent", typeof(int), -1);
            this.defaultAlphaMode = (AlphaMode)JanusLayoutReader.GetPropertyValue(detailsReader, "TransparentAlphaMode", typeof(AlphaMode), AlphaMode.Opaque);
            this.defaultBackColorAlphaMode = (AlphaMode)JanusLayoutReader.GetPropertyValue(detailsReader, "BackgroundImageCenterAlphaMode", typeof(AlphaMode), AlphaMode.Empty);
            this.defaultForeColorAlphaMode = (AlphaMode)JanusLayoutReader.GetPropertyValue(detailsReader, "BackgroundImageAlternateAlphaMode", typeof(AlphaMode), AlphaMode.Empty);
            this.defaultBlend = (float)JanusLayoutReader.GetPropertyValue(detailsReader, "BackgroundImageAlpha", typeof(float), 0f);

            this.flatBorderInHeaders = (bool)JanusLayoutReader.GetPropertyValue(detailsReader, "DrawFlatBorders", typeof(bool), true);

            this.gridLineColorValue = (Color)JanusLayoutReader.GetPropertyValue(detailsReader, "HeaderStyleColor", typeof(Color), SystemColors.ControlDark);
            this.gridLineStyleValue = (GridLineStyle)JanusLayoutReader.GetPropertyValue(detailsReader, "GridLineStyle", typeof(GridLineStyle), GridLineStyle.SmallDots);
            this.groupByBoxStyleColor = (Color)JanusLayoutReader.GetPropertyValue(detailsReader, "GroupByBoxStyleColor", typeof(Color), SystemColors.ControlDark);
            this.blendColor = (Color)JanusLayoutReader.GetPropertyValue(detailsReader, "BackColor", typeof(Color), SystemColors.Window);

            this.BorderStyle = (BorderStyle)JanusLayoutReader.GetPropertyValue(detailsReader, "BorderStyle", typeof(BorderStyle), BorderStyle.SunkenLight3D);

            this.ThemedAreas = (ThemedArea)JanusLayoutReader.GetPropertyValue(detailsReader, "ThemedAreas", typeof(ThemedArea), ThemedArea.All);

            this.FlatBorderColor = (Color)JanusLayoutReader.GetPropertyValue(detailsReader, "FlatBorderColor", typeof(Color), SystemColors.WindowFrame);
            this.BackColor = (Color)JanusLayoutReader.GetPropertyValue(detailsReader, "Background", typeof(Color), SystemColors.Window);

            // -1 means the key was absent; the current width is then kept instead of being
            // overwritten.
            int iScrollBarWidth = (int)JanusLayoutReader.GetPropertyValue(detailsReader, "ScrollBarWidth", typeof(int), -1);
            if (iScrollBarWidth != -1)
                this.ScrollBarWidth = iScrollBarWidth;


            // The default is null, which in Windows Forms makes the control go back to its ambient
            // font. This matches the save side, which only writes a Font that differs.
            this.Font = (Font)JanusLayoutReader.GetPropertyValue(detailsReader, "Font", typeof(Font), null);


            #endregion

            controlStyle.Reset();
            detailsReader.DeserializeObject("ControlStyle", controlStyle);

            this.hasEditorsControlStyle = (bool)JanusLayoutReader.GetPropertyValue(detailsReader, "OverrideControlStyleWithGridStyle", typeof(bool), false);

            editorsControlStyle.Reset();
            detailsReader.DeserializeObject("GridControlStyle", editorsControlStyle);

            // Applied only when the key exists, so a layout lacking it keeps the current style
            // instead of switching to Standard; the same variable is reused for the keys that
            // follow.
            PropertyValue pvVisualStyle = detailsReader["VisualStyle"];
            if (pvVisualStyle != null)
                this.VisualStyle = (VisualStyle)JanusLayoutReader.GetPropertyValue(detailsReader, "VisualStyle", typeof(VisualStyle), VisualStyle.Standard);

            pvVisualStyle = detailsReader["Office2007ColorScheme"];
            if (pvVisualStyle != null)
                this.Office2007ColorScheme = (Office2007ColorScheme)JanusLayoutReader.GetPropertyValue(detailsReader, "Office2007ColorScheme", typeof(Office2007ColorScheme), Office2007ColorScheme.Default);

            pvVisualStyle = detailsReader["Office2007CustomColor"];
            if (pvVisualStyle != null)
                this.Office2007CustomColor = (Color)JanusLayoutReader.GetPropertyValue(detailsReader, "Office2007CustomColor", typeof(Color), Color.Empty);

        }

        /// <summary>
        /// Reads one value per cell of filterRow, keyed "Cells" plus the cell's position in the Cells
        /// collection. A missing key leaves that cell untouched.
        /// </summary>
        private void InternalLoadCellFormats(JanusLayoutReader dataReader)
        {
            // Without RootTable or filterRow nothing is read, mirroring the guard in
            // InternalSaveCellFormats.
            if (this.RootTable != null && this.filterRow != null)
                for (int i = 0; i < this.filterRow.Cells.Count; i++)
                {
                    // Values are requested as strings and converted afterwards, because the column
                    // type is only known here.
                    Object value = JanusLayoutReader.GetPropertyValue(dataReader, "Cells" + i.ToString(), typeof(string), null);
                    if (value != null)
                    {
                        // Conversion happens only when the column has a Type and compares by value.
                        // Example: a column of type int with stored "42" gets 42. In any other
                        // case the raw string is passed on.
                        if (this.filterRow.Cells[i].Column.Type != null && this.filterRow.Cells[i].Column.CompareTarget == ColumnCompareTarget.Value)
                            value = PropertyValue.ConvertValue((string)value, this.filterRow.Cells[i].Column.Type);
                        // zg is cleared each time a value is applied, and stays as it was when no
                        // key matched.
                        this.filterRow.Cells[i].SetValue(value, true);
                        this.zg = false;
                    }
                }
        }

        /// <summary>
        /// Writes each cell's Value under "Cells" plus its column's Index, which the load side
        /// reads back by cell position.
        /// </summary>
        private void InternalSaveCellFormats(JanusLayoutWriter dataWriter)
        {
            if (this.RootTable != null && this.filterRow != null)
                foreach (GridEXCell cell in this.filterRow.Cells)
                {
                    // Cells with a null Value or empty Text are skipped, so on load they keep
                    // whatever they hold.
                    if (cell.Value != null && cell.Text.Length > 0)
                        dataWriter.AddValue("Cells" + cell.Column.Index, cell.Value);
                }
        }

        /// <summary>
        /// Writes the parts of the grid that the mode names: the root table with its columns, groups and
        /// child tables, the appearance settings and the other settings. All is written by SaveLayoutFile
        /// and GetLayout for a layout of every part.
        /// </summary>
        internal void WriteXmlLayout(JanusLayoutWriter writer, PersistenceMode mode)
        {
            if ((mode & PersistenceMode.TableStructure) != 0 && this.RootTable != null)
                writer.AddValue("RootTable", this.RootTable);
            if ((mode & PersistenceMode.AppearanceProperties) != 0)
                this.InternalSaveLayoutToStreamInternal(writer);
            if ((mode & PersistenceMode.OtherProperties) != 0)
                this.SerializeCodeGridEXProperties(writer);
        }

        /// <summary>
        /// Reads the parts that the mode names, as WriteXmlLayout writes them; no mode (0) reads every part,
        /// so Reset with an empty reader brings every setting back to its default. A root table in the
        /// layout is read into the grid's root table, or becomes the root table when the grid has none.
        /// </summary>
        internal void ReadXmlLayout(JanusLayoutReader reader, PersistenceMode mode)
        {
            if (mode == 0)
                mode = PersistenceMode.All;
            if ((mode & PersistenceMode.TableStructure) != 0)
            {
                PropertyValue pv = reader["RootTable"];
                if (pv != null)
                {
                    if (this.RootTable == null)
                    {
                        GridEXTable table = new GridEXTable();
                        pv.DeserializeObject(table);
                        this.setRootTable(table, true);
                    }
                    else
                    {
                        pv.DeserializeObject(this.RootTable);
                    }
                }
            }
            if ((mode & PersistenceMode.AppearanceProperties) != 0)
                this.InternalLoadLayoutFromStreamInternal(reader);
            if ((mode & PersistenceMode.OtherProperties) != 0)
                this.DeserializeCodeGridEXProperties(reader);
            this.Relayout();
        }

        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return null; }
        }

        // The whole grid as a layout file holds it: every part, the layouts of its Layouts collection and the
        // values of the filter row's cells.
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
        {
            this.WriteXmlLayout(writer, PersistenceMode.All);
            if (this.Layouts.Count > 0)
                writer.AddValue("HilightedRows", this.Layouts);
            this.InternalSaveCellFormats(writer);
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            this.ReadXmlLayout(reader, PersistenceMode.All);
            this.InternalLoadCellFormats(reader);
        }
    }
}
