using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Web.UI;

namespace Janus.Web.GridEX.Internal
{
	internal class JNSAS : JNSO
	{
		private JNSAI table;

		/// <summary>
		/// Initializes a new instance of the JNSAS class.
		/// </summary>
		public JNSAS(GridEXFormatStyle formatStyle, JNSAI table)
		{
			this.fw = formatStyle;
			this.fs = StyleType.RowHeader;
			this.table = table;
		}


		/// <summary>
		/// Adds special attributes for the design mode layout.
		/// </summary>
		public override void AddDesignStyleAttributes(HtmlTextWriter output)
		{
			if (!fw.BackColor.IsEmpty)
				output.AddStyleAttribute(global::a.asl("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓌᓘᓕᓘᓛ"), System.Drawing.ColorTranslator.ToHtml(fw.BackColor));
			if (fw.BackgroundImageDrawMode != BackgroundImageDrawMode.None && fw.BackgroundImage.Length > 0)
			{
				output.AddStyleAttribute(global::a.asl("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓒᓖᓊᓐᓎ"), string.Format(global::a.asl("ᓞᓛᓕᒑᓤᒙᓦᒒ"), fw.BackgroundImage));
				switch (fw.BackgroundImageDrawMode)
				{
					case BackgroundImageDrawMode.UseBackgroundPosition:
						output.AddStyleAttribute(global::a.asl("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓙᓘᓜᓒᓝᓒᓘᓗ"), fw.BackgroundPosition);
						break;
					case BackgroundImageDrawMode.UseBackgroundRepeat:
						output.AddStyleAttribute(global::a.asl("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓛᓎᓙᓎᓊᓝ"), fw.BackgroundRepeat);
						break;
					default:
						output.AddStyleAttribute(global::a.asl("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓙᓘᓜᓒᓝᓒᓘᓗ"), fw.BackgroundPosition);
						output.AddStyleAttribute(global::a.asl("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓛᓎᓙᓎᓊᓝ"), fw.BackgroundRepeat);
						break;
				}
			}
			else if (fw.BackgroundImage.Length > 0)
				output.AddStyleAttribute(global::a.asl("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓒᓖᓊᓐᓎ"), global::a.asl("ᓗᓘᓗᓎ"));
			output.AddStyleAttribute(global::a.asl("ᓌᓞᓛᓜᓘᓛ"), global::a.asl("ᓍᓎᓏᓊᓞᓕᓝ"));
			switch (fw.Appearance)
			{
				case Appearance.Sunken:
					output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓕᓎᓏᓝ"), fw.i());
					output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝ"), fw.l());
					output.AddStyleAttribute(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐ"), global::a.asl("ᒙᓙᓡᒉᒙᓙᓡ"));
					break;
				case Appearance.SunkenLight:
					output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓕᓎᓏᓝ"), fw.i());
					output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝ"), fw.l());
					output.AddStyleAttribute(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐ"), global::a.asl("ᒙᓙᓡᒉᒙᓙᓡ"));
					break;
				case Appearance.RaisedLight:
					output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓕᓎᓏᓝ"), fw.i());
					output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝ"), fw.l());
					output.AddStyleAttribute(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐ"), global::a.asl("ᒙᓙᓡᒉᒙᓙᓡᒉᒛᓙᓡᒉᒙᓙᓡ"));
					break;
				case Appearance.Raised:
					output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓕᓎᓏᓝ"), fw.i());
					output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝ"), fw.l());
					output.AddStyleAttribute(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐ"), global::a.asl("ᒙᓙᓡᒉᒙᓙᓡ"));
					break;
				case Appearance.Empty:
				case Appearance.Flat:
					output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝ"), fw.l());
					output.AddStyleAttribute(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐ"), global::a.asl("ᒙᓙᓡᒉᒙᓙᓡ"));
					break;
			}
		}

		/// <summary>
		/// Adds special attributes to childs in the design mode layout.
		/// </summary>
		public override void AddDesignChildStyleAttributes(HtmlTextWriter output)
		{
			output.AddStyleAttribute(HtmlTextWriterStyle.Height, global::a.asl("ᒚᒙᒙᒎ"));
			output.AddStyleAttribute(global::a.asl("ᓙᓘᓜᓒᓝᓒᓘᓗ"), global::a.asl("ᓛᓎᓕᓊᓝᓒᓟᓎ"));
			switch (fw.Appearance)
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
			if (this.table.a().o() || this.table.a().p())
				return;
			StringBuilder attribute = new StringBuilder();
			attribute.Append(global::a.asl("ᓤ"));
			if (!fw.BackColor.IsEmpty && fw.a())
				attribute.AppendFormat(global::a.asl("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓌᓘᓕᓘᓛᒣᓤᒙᓦᒤ"), System.Drawing.ColorTranslator.ToHtml(fw.BackColor));
			if (this.fw.BackgroundImageDrawMode != BackgroundImageDrawMode.None && this.fw.BackgroundImage.Length > 0)
			{
				attribute.AppendFormat(global::a.asl("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓒᓖᓊᓐᓎᒣᓞᓛᓕᒑᓤᒙᓦᒒᒤ"), fw.BackgroundImage);
				switch (fw.BackgroundImageDrawMode)
				{
					case BackgroundImageDrawMode.UseBackgroundPosition:
						attribute.AppendFormat(global::a.asl("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓙᓘᓜᓒᓝᓒᓘᓗᒣᓤᒙᓦᒤ"), fw.BackgroundPosition);
						break;
					case BackgroundImageDrawMode.UseBackgroundRepeat:
						attribute.AppendFormat(global::a.asl("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓛᓎᓙᓎᓊᓝᒣᓤᒙᓦᒤ"), fw.BackgroundRepeat);
						break;
					default:
						attribute.AppendFormat(global::a.asl("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓙᓘᓜᓒᓝᓒᓘᓗᒣᓤᒙᓦᒤ"), fw.BackgroundPosition);
						attribute.AppendFormat(global::a.asl("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓛᓎᓙᓎᓊᓝᒣᓤᒙᓦᒤ"), fw.BackgroundRepeat);
						break;
				}
			}
			else if (this.fw.BackgroundImage.Length > 0)
				attribute.Append(global::a.asl("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓒᓖᓊᓐᓎᒣᓗᓘᓗᓎᒤ"));
			attribute.Append(global::a.asl("ᓌᓞᓛᓜᓘᓛᒣᓍᓎᓏᓊᓞᓕᓝᒤ"));
			switch (fw.Appearance)
			{
				case Appearance.Sunken:
					attribute.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓕᓎᓏᓝᒣᓤᒙᓦᒤ"), fw.i());
					attribute.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝᒣᓤᒙᓦᒤ"), fw.l());
					attribute.Append(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐᒣᒙᓙᓡᒉᒙᓙᓡᒤ"));
					break;
				case Appearance.SunkenLight:
					attribute.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓕᓎᓏᓝᒣᓤᒙᓦᒤ"), fw.i());
					attribute.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝᒣᓤᒙᓦᒤ"), fw.l());
					attribute.AppendFormat(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐᒣᒙᓙᓡᒉᒙᓙᓡᒤ"));
					break;
				case Appearance.RaisedLight:
					attribute.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓕᓎᓏᓝᒣᓤᒙᓦᒤ"), fw.i());
					attribute.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝᒣᓤᒙᓦᒤ"), fw.l());
					attribute.Append(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐᒣᒙᓙᓡᒉᒙᓙᓡᒉᒛᓙᓡᒉᒙᓙᓡᒤ"));
					break;
				case Appearance.Raised:
					attribute.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓕᓎᓏᓝᒣᓤᒙᓦᒤ"), fw.i());
					attribute.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝᒣᓤᒙᓦᒤ"), fw.l());
					attribute.AppendFormat(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐᒣᒙᓙᓡᒉᒙᓙᓡᒤ"));
					break;
				case Appearance.Empty:
				case Appearance.Flat:
					attribute.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝᒣᓤᒙᓦᒤ"), fw.l());
					attribute.AppendFormat(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐᒣᒙᓙᓡᒉᒙᓙᓡᒤ"));
					break;
			}
			attribute.Append(global::a.asl("ᓟᓎᓛᓝᓒᓌᓊᓕᒖᓊᓕᓒᓐᓗᒣᓖᓒᓍᓍᓕᓎᒤ"));
			attribute.Append(global::a.asl("ᓦ"));
			this.ClassName = string.Format(global::a.asl("ᓤᒙᓦᓃ"), a().e());
			if (!a().b())
				ClassName = JNSAW.b(fp);
			styledefinition.AppendFormat(global::a.asl("ᑶᑳᒗᓤᒙᓦᒉᓤᒚᓦ"), fp, attribute.ToString());
			attribute.Remove(0, attribute.Length);
			attribute.Append(global::a.asl("ᓤ"));
			attribute.Append(global::a.asl("ᓍᓒᓜᓙᓕᓊᓢᒣᓋᓕᓘᓌᓔᒤ"));
			attribute.AppendFormat(global::a.asl("ᓑᓎᓒᓐᓑᓝᒣᒚᒙᒙᒎᒤ"));
			attribute.Append(global::a.asl("ᓙᓘᓜᓒᓝᓒᓘᓗᒣᓛᓎᓕᓊᓝᓒᓟᓎᒤ"));
			attribute.Append(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐᒣᒙᓙᓡᒉᒙᓙᓡᒤ"));
			attribute.Append(global::a.asl("ᓟᓎᓛᓝᓒᓌᓊᓕᒖᓊᓕᓒᓐᓗᒣᓖᓒᓍᓍᓕᓎᒤ"));
			switch (fw.Appearance)
			{
				case Appearance.Sunken:
					attribute.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓕᓎᓏᓝᒣᒚᓙᓡᒉᓜᓘᓕᓒᓍᒉᓤᒙᓦᒤ"), System.Drawing.ColorTranslator.ToHtml(SystemColors.ControlDarkDark));
					attribute.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝᒣᒚᓙᓡᒉᓜᓘᓕᓒᓍᒉᓤᒙᓦᒤ"), System.Drawing.ColorTranslator.ToHtml(SystemColors.Window));
					break;
			}
			attribute.Append(global::a.asl("ᓦ"));
			this.ChildClassName = string.Format(global::a.asl("ᓤᒙᓦᓃᓌ"), a().e());
			if (!a().b())
				ChildClassName = JNSAW.b(fq);
			styledefinition.AppendFormat(global::a.asl("ᑶᑳᒗᓤᒙᓦᒉᓤᒚᓦ"), fq, attribute.ToString());
		}
	}
}
