/*
 * Produces the styling for a grid table's row-header cell and an inner child element from the
 * GridEXFormatStyle given at construction. In design mode the two Add…StyleAttributes methods push
 * values straight onto an HtmlTextWriter as inline attributes. At run time
 * RegisterStyleSheetDefinition appends two class rules, one for the header and one for its child,
 * and records their names in ClassName and ChildClassName. All three methods apply the same rules:
 * background only when set, and extra edge and padding attributes chosen by
 * formatStyle.Appearance.
 */
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Web.UI;

namespace Janus.Web.GridEX.Internal
{
	internal class RowHeaderStyle : InternalStyleBase
	{
		/// <summary>
		/// Used only at stylesheet time, to read the owning grid's flags and the table's client key
		/// for the class names.
		/// </summary>
		private GridEXTableControl table;

		/// <summary>
		/// Initializes a new instance of the RowHeaderStyle class.
		/// </summary>
		public RowHeaderStyle(GridEXFormatStyle formatStyle, GridEXTableControl table)
		{
			// Populates the base-class fields that the overrides read.
			this.formatStyle = formatStyle;
			this.styletype = StyleType.RowHeader;
			this.table = table;
		}


		/// <summary>
		/// Adds special attributes for the design mode layout.
		/// </summary>
		public override void AddDesignStyleAttributes(HtmlTextWriter output)
		{
			// Skipped when BackColor is empty, so no attribute is written for an unset colour.
			if (!formatStyle.BackColor.IsEmpty)
				output.AddStyleAttribute(global::a.asl("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓌᓘᓕᓘᓛ"), System.Drawing.ColorTranslator.ToHtml(formatStyle.BackColor));
			// The image and its placement are written only when a draw mode is chosen.
			// UseBackgroundPosition writes only the position, UseBackgroundRepeat only the repeat,
			// and any other mode writes both.
			if (formatStyle.BackgroundImageDrawMode != BackgroundImageDrawMode.None && formatStyle.BackgroundImage.Length > 0)
			{
				output.AddStyleAttribute(global::a.asl("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓒᓖᓊᓐᓎ"), string.Format(global::a.asl("ᓞᓛᓕᒑᓤᒙᓦᒒ"), formatStyle.BackgroundImage));
				switch (formatStyle.BackgroundImageDrawMode)
				{
					case BackgroundImageDrawMode.UseBackgroundPosition:
						output.AddStyleAttribute(global::a.asl("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓙᓘᓜᓒᓝᓒᓘᓗ"), formatStyle.BackgroundPosition);
						break;
					case BackgroundImageDrawMode.UseBackgroundRepeat:
						output.AddStyleAttribute(global::a.asl("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓛᓎᓙᓎᓊᓝ"), formatStyle.BackgroundRepeat);
						break;
					default:
						output.AddStyleAttribute(global::a.asl("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓙᓘᓜᓒᓝᓒᓘᓗ"), formatStyle.BackgroundPosition);
						output.AddStyleAttribute(global::a.asl("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓛᓎᓙᓎᓊᓝ"), formatStyle.BackgroundRepeat);
						break;
				}
			}
			else if (formatStyle.BackgroundImage.Length > 0)
				output.AddStyleAttribute(global::a.asl("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓒᓖᓊᓐᓎ"), global::a.asl("ᓗᓘᓗᓎ"));
			// Written on every call, whatever the format style holds.
			output.AddStyleAttribute(global::a.asl("ᓌᓞᓛᓜᓘᓛ"), global::a.asl("ᓍᓎᓏᓊᓞᓕᓝ"));
			// Sunken, SunkenLight and Raised write the same three attributes, and RaisedLight
			// differs only in its padding value. Appearance values without a case add nothing
			// here.
			switch (formatStyle.Appearance)
			{
				case Appearance.Sunken:
					output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓕᓎᓏᓝ"), formatStyle.i());
					output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝ"), formatStyle.l());
					output.AddStyleAttribute(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐ"), global::a.asl("ᒙᓙᓡᒉᒙᓙᓡ"));
					break;
				case Appearance.SunkenLight:
					output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓕᓎᓏᓝ"), formatStyle.i());
					output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝ"), formatStyle.l());
					output.AddStyleAttribute(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐ"), global::a.asl("ᒙᓙᓡᒉᒙᓙᓡ"));
					break;
				case Appearance.RaisedLight:
					output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓕᓎᓏᓝ"), formatStyle.i());
					output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝ"), formatStyle.l());
					output.AddStyleAttribute(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐ"), global::a.asl("ᒙᓙᓡᒉᒙᓙᓡᒉᒛᓙᓡᒉᒙᓙᓡ"));
					break;
				case Appearance.Raised:
					output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓕᓎᓏᓝ"), formatStyle.i());
					output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝ"), formatStyle.l());
					output.AddStyleAttribute(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐ"), global::a.asl("ᒙᓙᓡᒉᒙᓙᓡ"));
					break;
				// Flat and Empty omit the attribute built from formatStyle.i() and keep only the
				// one from formatStyle.l() plus padding.
				case Appearance.Empty:
				case Appearance.Flat:
					output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝ"), formatStyle.l());
					output.AddStyleAttribute(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐ"), global::a.asl("ᒙᓙᓡᒉᒙᓙᓡ"));
					break;
			}
		}

		/// <summary>
		/// Adds special attributes to childs in the design mode layout.
		/// </summary>
		public override void AddDesignChildStyleAttributes(HtmlTextWriter output)
		{
			// Height and positioning are written on every call. Only Sunken adds more, using
			// SystemColors.ControlDarkDark and SystemColors.Window.
			output.AddStyleAttribute(HtmlTextWriterStyle.Height, global::a.asl("ᒚᒙᒙᒎ"));
			output.AddStyleAttribute(global::a.asl("ᓙᓘᓜᓒᓝᓒᓘᓗ"), global::a.asl("ᓛᓎᓕᓊᓝᓒᓟᓎ"));
			switch (formatStyle.Appearance)
			{
				case Appearance.Sunken:
					output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓕᓎᓏᓝ"), string.Format(global::a.asl("ᒚᓙᓡᒉᓜᓘᓕᓒᓍᒉᓤᒙᓦ"), System.Drawing.ColorTranslator.ToHtml(SystemColors.ControlDarkDark)));
					output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝ"), string.Format(global::a.asl("ᒚᓙᓡᒉᓜᓘᓕᓒᓍᒉᓤᒙᓦ"), System.Drawing.ColorTranslator.ToHtml(SystemColors.Window)));
					break;
			}
		}


		/// <summary>
		/// Registers a CSS class that represents the current style definition.
		/// </summary>
		public override void RegisterStyleSheetDefinition(StringBuilder styledefinition)
		{
			// With a visual style active, no rules are appended and ClassName and ChildClassName
			// keep their previous values.
			if (this.table.GetTable().GridEX.HasVisualStyleVersion || this.table.GetTable().GridEX.HasDownLevelVisualStyle)
				return;
			StringBuilder attribute = new StringBuilder();
			attribute.Append(global::a.asl("ᓤ"));
			// Unlike the design path, this also requires ShouldSerializeBackColor, so a colour
			// left at its default is not emitted.
			if (!formatStyle.BackColor.IsEmpty && formatStyle.ShouldSerializeBackColor())
				attribute.AppendFormat(global::a.asl("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓌᓘᓕᓘᓛᒣᓤᒙᓦᒤ"), System.Drawing.ColorTranslator.ToHtml(formatStyle.BackColor));
			if (this.formatStyle.BackgroundImageDrawMode != BackgroundImageDrawMode.None && this.formatStyle.BackgroundImage.Length > 0)
			{
				attribute.AppendFormat(global::a.asl("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓒᓖᓊᓐᓎᒣᓞᓛᓕᒑᓤᒙᓦᒒᒤ"), formatStyle.BackgroundImage);
				switch (formatStyle.BackgroundImageDrawMode)
				{
					case BackgroundImageDrawMode.UseBackgroundPosition:
						attribute.AppendFormat(global::a.asl("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓙᓘᓜᓒᓝᓒᓘᓗᒣᓤᒙᓦᒤ"), formatStyle.BackgroundPosition);
						break;
					case BackgroundImageDrawMode.UseBackgroundRepeat:
						attribute.AppendFormat(global::a.asl("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓛᓎᓙᓎᓊᓝᒣᓤᒙᓦᒤ"), formatStyle.BackgroundRepeat);
						break;
					default:
						attribute.AppendFormat(global::a.asl("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓙᓘᓜᓒᓝᓒᓘᓗᒣᓤᒙᓦᒤ"), formatStyle.BackgroundPosition);
						attribute.AppendFormat(global::a.asl("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓛᓎᓙᓎᓊᓝᒣᓤᒙᓦᒤ"), formatStyle.BackgroundRepeat);
						break;
				}
			}
			else if (this.formatStyle.BackgroundImage.Length > 0)
				attribute.Append(global::a.asl("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓒᓖᓊᓐᓎᒣᓗᓘᓗᓎᒤ"));
			// From here on, the header rule mirrors AddDesignStyleAttributes attribute for
			// attribute, so a change in one usually needs the same change in the other.
			attribute.Append(global::a.asl("ᓌᓞᓛᓜᓘᓛᒣᓍᓎᓏᓊᓞᓕᓝᒤ"));
			switch (formatStyle.Appearance)
			{
				case Appearance.Sunken:
					attribute.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓕᓎᓏᓝᒣᓤᒙᓦᒤ"), formatStyle.i());
					attribute.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝᒣᓤᒙᓦᒤ"), formatStyle.l());
					attribute.Append(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐᒣᒙᓙᓡᒉᒙᓙᓡᒤ"));
					break;
				case Appearance.SunkenLight:
					attribute.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓕᓎᓏᓝᒣᓤᒙᓦᒤ"), formatStyle.i());
					attribute.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝᒣᓤᒙᓦᒤ"), formatStyle.l());
					attribute.AppendFormat(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐᒣᒙᓙᓡᒉᒙᓙᓡᒤ"));
					break;
				case Appearance.RaisedLight:
					attribute.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓕᓎᓏᓝᒣᓤᒙᓦᒤ"), formatStyle.i());
					attribute.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝᒣᓤᒙᓦᒤ"), formatStyle.l());
					attribute.Append(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐᒣᒙᓙᓡᒉᒙᓙᓡᒉᒛᓙᓡᒉᒙᓙᓡᒤ"));
					break;
				case Appearance.Raised:
					attribute.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓕᓎᓏᓝᒣᓤᒙᓦᒤ"), formatStyle.i());
					attribute.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝᒣᓤᒙᓦᒤ"), formatStyle.l());
					attribute.AppendFormat(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐᒣᒙᓙᓡᒉᒙᓙᓡᒤ"));
					break;
				case Appearance.Empty:
				case Appearance.Flat:
					attribute.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝᒣᓤᒙᓦᒤ"), formatStyle.l());
					attribute.AppendFormat(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐᒣᒙᓙᓡᒉᒙᓙᓡᒤ"));
					break;
			}
			attribute.Append(global::a.asl("ᓟᓎᓛᓝᓒᓌᓊᓕᒖᓊᓕᓒᓐᓗᒣᓖᓒᓍᓍᓕᓎᒤ"));
			attribute.Append(global::a.asl("ᓦ"));
			// The class name is derived from the table's client key, so each table gets its own
			// rule. When the grid does not want standard appearance, the name is replaced with
			// GridEXHelper.ToClientName of styleClassName.
			this.ClassName = string.Format(global::a.asl("ᓤᒙᓦᓃ"), this.table.GetTable().GetClientKey());
			if (!this.table.Grid.WantsStandardAppearance())
				ClassName = GridEXHelper.ToClientName(styleClassName);
			styledefinition.AppendFormat(global::a.asl("ᑶᑳᒗᓤᒙᓦᒉᓤᒚᓦ"), styleClassName, attribute.ToString());
			// The builder is cleared and reused for the child rule. Without the clear, the child
			// rule would carry the header's attributes.
			attribute.Remove(0, attribute.Length);
			attribute.Append(global::a.asl("ᓤ"));
			attribute.Append(global::a.asl("ᓍᓒᓜᓙᓕᓊᓢᒣᓋᓕᓘᓌᓔᒤ"));
			attribute.AppendFormat(global::a.asl("ᓑᓎᓒᓐᓑᓝᒣᒚᒙᒙᒎᒤ"));
			attribute.Append(global::a.asl("ᓙᓘᓜᓒᓝᓒᓘᓗᒣᓛᓎᓕᓊᓝᓒᓟᓎᒤ"));
			attribute.Append(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐᒣᒙᓙᓡᒉᒙᓙᓡᒤ"));
			attribute.Append(global::a.asl("ᓟᓎᓛᓝᓒᓌᓊᓕᒖᓊᓕᓒᓐᓗᒣᓖᓒᓍᓍᓕᓎᒤ"));
			// Only Sunken gives the child extra attributes, matching
			// AddDesignChildStyleAttributes.
			switch (formatStyle.Appearance)
			{
				case Appearance.Sunken:
					attribute.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓕᓎᓏᓝᒣᒚᓙᓡᒉᓜᓘᓕᓒᓍᒉᓤᒙᓦᒤ"), System.Drawing.ColorTranslator.ToHtml(SystemColors.ControlDarkDark));
					attribute.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝᒣᒚᓙᓡᒉᓜᓘᓕᓒᓍᒉᓤᒙᓦᒤ"), System.Drawing.ColorTranslator.ToHtml(SystemColors.Window));
					break;
			}
			attribute.Append(global::a.asl("ᓦ"));
			// Built like ClassName but with an extra suffix, so the child rule's name differs from
			// the header's for the same table.
			this.ChildClassName = string.Format(global::a.asl("ᓤᒙᓦᓃᓌ"), this.table.GetTable().GetClientKey());
			if (!this.table.Grid.WantsStandardAppearance())
				ChildClassName = GridEXHelper.ToClientName(childclassName);
			styledefinition.AppendFormat(global::a.asl("ᑶᑳᒗᓤᒙᓦᒉᓤᒚᓦ"), childclassName, attribute.ToString());
		}
	}
}
