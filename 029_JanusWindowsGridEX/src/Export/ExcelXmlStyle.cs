using System.Drawing;
using System.Globalization;
using System.Xml;

namespace Janus.Windows.GridEX.Export
{
	/// <summary>
	/// The style of an exported spreadsheet cell: colours, font, alignment and number format, with the ID
	/// the workbook's style list gives it.
	/// </summary>
	internal class ExcelXmlStyle
	{
		private string id;
		private Color foreColor = Color.Empty;
		private Color backColor = Color.Empty;
		private string fontName = "";
		private float fontSize;
		private bool bold;
		private bool italic;
		private bool underline;
		private string horizontalAlignment;
		private string numberFormat;

		internal Color ForeColor
		{
			get { return this.foreColor; }
			set { this.foreColor = value; }
		}

		internal Color BackColor
		{
			get { return this.backColor; }
			set { this.backColor = value; }
		}

		internal string FontName
		{
			get { return this.fontName; }
			set { this.fontName = value ?? ""; }
		}

		internal float FontSize
		{
			get { return this.fontSize; }
			set { this.fontSize = value; }
		}

		internal bool Bold
		{
			get { return this.bold; }
			set { this.bold = value; }
		}

		internal bool Italic
		{
			get { return this.italic; }
			set { this.italic = value; }
		}

		internal bool Underline
		{
			get { return this.underline; }
			set { this.underline = value; }
		}

		/// <summary>
		/// Gets or sets the horizontal alignment: Left, Center, Right or null for the default.
		/// </summary>
		internal string HorizontalAlignment
		{
			get { return this.horizontalAlignment; }
			set { this.horizontalAlignment = value; }
		}

		/// <summary>
		/// Sets the number format (null or empty for none).
		/// </summary>
		internal void SetNumberFormat(string numberFormat)
		{
			this.numberFormat = numberFormat;
		}

		internal Color GetForeColor()
		{
			return this.foreColor;
		}

		internal Color GetBackColor()
		{
			return this.backColor;
		}

		internal bool HasColors()
		{
			return !this.foreColor.IsEmpty || !this.backColor.IsEmpty;
		}

		/// <summary>
		/// Formats a colour as #RRGGBB; an empty colour gives an empty string.
		/// </summary>
		internal string FormatColor(Color color)
		{
			if (color.IsEmpty)
				return "";
			return "#" + color.R.ToString("X2", CultureInfo.InvariantCulture) + color.G.ToString("X2", CultureInfo.InvariantCulture) + color.B.ToString("X2", CultureInfo.InvariantCulture);
		}

		private bool HasFont
		{
			get { return this.fontName.Length > 0 || this.fontSize > 0 || this.bold || this.italic || this.underline || !this.foreColor.IsEmpty; }
		}

		/// <summary>
		/// Gets whether the style sets nothing, so the cell needs no style.
		/// </summary>
		internal bool IsEmpty()
		{
			return !this.HasFont && this.backColor.IsEmpty && string.IsNullOrEmpty(this.horizontalAlignment) && string.IsNullOrEmpty(this.numberFormat);
		}

		/// <summary>
		/// Gets whether another style sets the same.
		/// </summary>
		internal bool SetsSameAs(ExcelXmlStyle other)
		{
			return other != null && this.foreColor.ToArgb() == other.foreColor.ToArgb() && this.foreColor.IsEmpty == other.foreColor.IsEmpty
				&& this.backColor.ToArgb() == other.backColor.ToArgb() && this.backColor.IsEmpty == other.backColor.IsEmpty
				&& this.fontName == other.fontName && this.fontSize == other.fontSize && this.bold == other.bold && this.italic == other.italic
				&& this.underline == other.underline && this.horizontalAlignment == other.horizontalAlignment && this.numberFormat == other.numberFormat;
		}

		internal string b()
		{
			return this.id;
		}

		internal void b(string id)
		{
			this.id = id;
		}

		internal void WriteXml(XmlTextWriter writer, string prefix, string ns)
		{
			writer.WriteStartElement("Style");
			writer.WriteAttributeString(prefix, "ID", ns, this.id);
			if (!string.IsNullOrEmpty(this.horizontalAlignment))
			{
				writer.WriteStartElement("Alignment");
				writer.WriteAttributeString(prefix, "Horizontal", ns, this.horizontalAlignment);
				writer.WriteEndElement();
			}
			if (this.HasFont)
			{
				writer.WriteStartElement("Font");
				if (this.fontName.Length > 0)
					writer.WriteAttributeString(prefix, "FontName", ns, this.fontName);
				if (this.fontSize > 0)
					writer.WriteAttributeString(prefix, "Size", ns, this.fontSize.ToString(CultureInfo.InvariantCulture));
				if (this.bold)
					writer.WriteAttributeString(prefix, "Bold", ns, "1");
				if (this.italic)
					writer.WriteAttributeString(prefix, "Italic", ns, "1");
				if (this.underline)
					writer.WriteAttributeString(prefix, "Underline", ns, "Single");
				if (!this.foreColor.IsEmpty)
					writer.WriteAttributeString(prefix, "Color", ns, this.FormatColor(this.foreColor));
				writer.WriteEndElement();
			}
			if (!this.backColor.IsEmpty)
			{
				writer.WriteStartElement("Interior");
				writer.WriteAttributeString(prefix, "Color", ns, this.FormatColor(this.backColor));
				writer.WriteAttributeString(prefix, "Pattern", ns, "Solid");
				writer.WriteEndElement();
			}
			if (!string.IsNullOrEmpty(this.numberFormat))
			{
				writer.WriteStartElement("NumberFormat");
				writer.WriteAttributeString(prefix, "Format", ns, this.numberFormat);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
	}
}
