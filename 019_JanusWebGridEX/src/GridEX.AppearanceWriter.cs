/*
 * Writes the grid's appearance settings into a JanusLayoutWriter as keyed values, adding an entry
 * only when a property is set or differs from its default. A single method reads the inherited
 * control properties first (colors, border, font, height, width), then the grid-line settings,
 * then each format style field. Keys come from EncodedStrings.asl at run time, and every value is
 * boxed as object before it is passed to AddValue.
 */
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using EncodedStrings = global::a;

namespace Janus.Web.GridEX
{
	public partial class GridEX
	{
		/// <summary>
		/// Adds entries in a fixed order, one AddValue call per property that passes its test, so a
		/// grid left entirely at its defaults adds nothing to the writer.
		/// </summary>
		private void WriteAppearanceValues(JanusLayoutWriter janusLayoutWriter)
		{
			// The backColor local is reused for BorderColor and ForeColor; each value written is
			// read again from base, not taken from the local.
			Color backColor = base.BackColor;
			if (!backColor.IsEmpty)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒫᓊᓌᓔᒬᓘᓕᓘᓛ"), (object)base.BackColor);
			}
			backColor = base.BorderColor;
			if (!backColor.IsEmpty)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒫᓘᓛᓍᓎᓛᒬᓘᓕᓘᓛ"), (object)base.BorderColor);
			}
			// BorderStyle.None counts as the default and is left out.
			if (base.BorderStyle != BorderStyle.None)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒫᓘᓛᓍᓎᓛᒼᓝᓢᓕᓎ"), (object)base.BorderStyle);
			}
			Unit borderWidth = base.BorderWidth;
			if (!borderWidth.IsEmpty)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒫᓘᓛᓍᓎᓛᓀᓒᓍᓝᓑ"), (object)base.BorderWidth);
			}
			// Bold, Italic, Overline, Strikeout and Underline are written only when true, so a
			// false flag never produces an entry.
			if (base.Font.Bold)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒯᓘᓗᓝᒫᓘᓕᓍ"), (object)base.Font.Bold);
			}
			if (base.Font.Italic)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒯᓘᓗᓝᒲᓝᓊᓕᓒᓌ"), (object)base.Font.Italic);
			}
			// The name must differ from what asl returns for an empty input and also have at least
			// one character before it is written.
			if (base.Font.Name != EncodedStrings.asl("") && base.Font.Name.Length > 0)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒯᓘᓗᓝᒷᓊᓖᓎ"), (object)base.Font.Name);
			}
			// All names go into one value joined by the asl separator, so an array of three names
			// becomes one string with two separators.
			if (base.Font.Names != null && base.Font.Names.Length > 0)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒯᓘᓗᓝᒷᓊᓖᓎᓜ"), (object)string.Join(EncodedStrings.asl("ᒕ"), base.Font.Names));
			}
			if (base.Font.Overline)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒯᓘᓗᓝᒸᓟᓎᓛᓕᓒᓗᓎ"), (object)base.Font.Overline);
			}
			Unit size = base.Font.Size.Unit;
			// The whole FontUnit is written, not just its Unit.
			if (!base.Font.Size.IsEmpty)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒯᓘᓗᓝᒼᓒᓣᓎ"), (object)base.Font.Size);
			}
			if (base.Font.Strikeout)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒯᓘᓗᓝᒼᓝᓛᓒᓔᓎᓘᓞᓝ"), (object)base.Font.Strikeout);
			}
			if (base.Font.Underline)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒯᓘᓗᓝᒾᓗᓍᓎᓛᓕᓒᓗᓎ"), (object)base.Font.Underline);
			}
			backColor = base.ForeColor;
			if (!backColor.IsEmpty)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒯᓘᓛᓎᒬᓘᓕᓘᓛ"), (object)base.ForeColor);
			}
			// System.Drawing compares colors by state and name as well as ARGB value, so a color
			// built with FromArgb that matches ScrollBar's ARGB value is still written.
			if (this.GridLineColor != SystemColors.ScrollBar)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒰᓛᓒᓍᒵᓒᓗᓎᒬᓘᓕᓘᓛ"), (object)this.GridLineColor);
			}
			// Both is treated as the default here, and Solid is treated as the default for
			// GridLineStyle below.
			if (this.GridLines != GridLines.Both)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒰᓛᓒᓍᒵᓒᓗᓎᓜ"), (object)this.GridLines);
			}
			if (this.GridLineStyle != GridLineStyle.Solid)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒰᓛᓒᓍᒵᓒᓗᓎᒼᓝᓢᓕᓎ"), (object)this.GridLineStyle);
			}
			// The height local is reused for Width, and as with the colors, each written value is
			// read again from base.
			Unit height = base.Height;
			if (!height.IsEmpty)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒱᓎᓒᓐᓑᓝ"), (object)base.Height);
			}
			height = base.Width;
			if (!height.IsEmpty)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᓀᓒᓍᓝᓑ"), (object)base.Width);
			}
			// Each style is written only when its field has been created and is not empty; a null
			// field and an empty style are both skipped.
			if (this._alternatingRowStyle != null && !this._alternatingRowStyle.IsEmpty)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒪᓕᓝᓎᓛᓗᓊᓝᓒᓗᓐᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), (object)this._alternatingRowStyle);
			}
			if (this._filterRowStyle != null && !this._filterRowStyle.IsEmpty)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒯᓒᓕᓝᓎᓛᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), (object)this._filterRowStyle);
			}
			if (this._focusCellStyle != null && !this._focusCellStyle.IsEmpty)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒯᓘᓌᓞᓜᒬᓎᓕᓕᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), (object)this._focusCellStyle);
			}
			if (this._groupByBoxStyle != null && !this._groupByBoxStyle.IsEmpty)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒰᓛᓘᓞᓙᒫᓢᒫᓘᓡᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), (object)this._groupByBoxStyle);
			}
			if (this._groupByBoxInfoStyle != null && !this._groupByBoxInfoStyle.IsEmpty)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒰᓛᓘᓞᓙᒫᓢᒫᓘᓡᒲᓗᓏᓘᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), (object)this._groupByBoxInfoStyle);
			}
			if (this._groupRowStyle != null && !this._groupRowStyle.IsEmpty)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒰᓛᓘᓞᓙᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), (object)this._groupRowStyle);
			}
			if (this._groupIndentStyle != null && !this._groupIndentStyle.IsEmpty)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒰᓛᓘᓞᓙᒲᓗᓍᓎᓗᓝᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), (object)this._groupIndentStyle);
			}
			if (this._groupRowIndentJunctionStyle != null && !this._groupRowIndentJunctionStyle.IsEmpty)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒰᓛᓘᓞᓙᒻᓘᓠᒲᓗᓍᓎᓗᓝᒳᓞᓗᓌᓝᓒᓘᓗᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), (object)this._groupRowIndentJunctionStyle);
			}
			if (this._groupTotalRowStyle != null && !this._groupTotalRowStyle.IsEmpty)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒰᓛᓘᓞᓙᒽᓘᓝᓊᓕᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), (object)this._groupTotalRowStyle);
			}
			if (this._headerStyle != null && !this._headerStyle.IsEmpty)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒱᓎᓊᓍᓎᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), (object)this._headerStyle);
			}
			if (this._newRowStyle != null && !this._newRowStyle.IsEmpty)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒷᓎᓠᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), (object)this._newRowStyle);
			}
			if (this._pageNavigatorStyle != null && !this._pageNavigatorStyle.IsEmpty)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒹᓊᓐᓎᒷᓊᓟᓒᓐᓊᓝᓘᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), (object)this._pageNavigatorStyle);
			}
			if (this._previewRowStyle != null && !this._previewRowStyle.IsEmpty)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒹᓛᓎᓟᓒᓎᓠᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), (object)this._previewRowStyle);
			}
			// The test uses the _rowStyle field, but the value written comes from the
			// RowFormatStyle property; the selected, table header and total row styles below
			// follow the same pattern.
			if (this._rowStyle != null && !this._rowStyle.IsEmpty)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), (object)this.RowFormatStyle);
			}
			if (this._selectedStyle != null && !this._selectedStyle.IsEmpty)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒼᓎᓕᓎᓌᓝᓎᓍᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), (object)this.SelectedFormatStyle);
			}
			if (this._tableHeaderStyle != null && !this._tableHeaderStyle.IsEmpty)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒽᓊᓋᓕᓎᒱᓎᓊᓍᓎᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), (object)this.TableHeaderFormatStyle);
			}
			if (this._totalRowStyle != null && !this._totalRowStyle.IsEmpty)
			{
				janusLayoutWriter.AddValue(EncodedStrings.asl("ᒽᓘᓝᓊᓕᒻᓘᓠᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), (object)this.TotalRowFormatStyle);
			}
		}
	}
}
