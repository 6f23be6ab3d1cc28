/*
 * Holds one cell or column export style (link, colors and font) and writes it as XML for a grid
 * export. A style is filled from a grid format style through Initialize or from a font through
 * SetFont, and the include-format flag decides whether colors and font count at all. ISEMPTY,
 * CompareTo and WriteXml all use that same flag, so when it is off only the link matters. WriteXml
 * calls ISEMPTY first and writes nothing for an empty style, and it uses Format and FormatInt to
 * turn colors into hex text.
 */
namespace Janus.Web.GridEX.Export
{
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Web.UI.WebControls;
    using System.Xml;

    internal class ExportStyle
    {
        // Fields
        private bool includeFormat;
        private string fontName;
        /// <summary>
        /// Default means the flag is unset; SetFont only ever stores True or Default here, never
        /// False.
        /// </summary>
        private InheritableBoolean fontBold;
        private InheritableBoolean fontItalic;
        private InheritableBoolean fontUnderline;
        private InheritableBoolean fontStrikeout;
        /// <summary>
        /// Zero means no size was given; ISEMPTY and WriteXml treat only values above zero as set.
        /// </summary>
        private decimal fontSize;
        private string url;
        private string name;
        /// <summary>
        /// Color.Empty marks an unset color, and ISEMPTY and Format test IsEmpty to detect that.
        /// </summary>
        private Color backColor;
        private Color foreColor;
        internal string AlignStyle;

        // Methods
        internal ExportStyle() : this(null)
        {
        }

        /// <summary>
        /// Both colors start as Empty and SetFont(null) resets every font field, so a new style
        /// holds no formatting of its own.
        /// </summary>
        internal ExportStyle(string name)
        {
            this.name = name;
            backColor = Color.Empty;
            foreColor = Color.Empty;
            SetFont(null);
        }

        internal bool GetIncludeFormat()
        {
            return includeFormat;
        }

        internal void SetIncludeFormat(bool value)
        {
            includeFormat = value;
        }

        /// <summary>
        /// A null font clears all font fields. Otherwise a flag that is off becomes Default rather
        /// than False, so a non-bold font and no font give the same bold value.
        /// </summary>
        internal void SetFont(FontInfo info)
        {
            if (info == null)
            {
                fontBold = InheritableBoolean.Default;
                fontItalic = InheritableBoolean.Default;
                fontStrikeout = InheritableBoolean.Default;
                fontUnderline = InheritableBoolean.Default;
                fontSize = 0;
                fontName = null;
            }
            else
            {
                fontName = info.Name;
                // Only the numeric value of the font unit is kept and its unit type is dropped, so
                // a 10pt font stores 10.
                fontSize = (decimal)info.Size.Unit.Value;
                if (info.Bold)
                {
                    fontBold = InheritableBoolean.True;
                }
                else
                {
                    fontBold = InheritableBoolean.Default;
                }
                if (info.Italic)
                {
                    fontItalic = InheritableBoolean.True;
                }
                else
                {
                    fontItalic = InheritableBoolean.Default;
                }
                if (info.Underline)
                {
                    fontUnderline = InheritableBoolean.True;
                }
                else
                {
                    fontUnderline = InheritableBoolean.Default;
                }
                if (info.Strikeout)
                {
                    fontStrikeout = InheritableBoolean.True;
                }
                else
                {
                    fontStrikeout = InheritableBoolean.Default;
                }
            }
        }

        /// <summary>
        /// Maps an unset name to an empty string so callers never get null.
        /// </summary>
        internal string GetFontName()
        {
            return fontName == null ? string.Empty : fontName;
        }

        public string GetUrl()
        {
            return url;
        }

        public void SetUrl(string value)
        {
            url = value;
        }

        public string GetName()
        {
            return name;
        }

        public void SetName(string value)
        {
            name = value;
        }

        public Color GetBackColor()
        {
            return backColor;
        }

        public void SetBackColor(Color value)
        {
            backColor = value;
        }

        public Color GetForeColor()
        {
            return foreColor;
        }

        public void SetForeColor(Color value)
        {
            foreColor = value;
        }

        /// <summary>
        /// Tests equality only and does not order the two styles; styleInfo must not be null. The
        /// name field is not compared. Links must always match, while colors and font are compared
        /// only if either style includes formatting.
        /// </summary>
        public bool CompareTo(ExportStyle styleInfo)
        {
            if (url != styleInfo.url)
            {
                return false;
            }
            if (includeFormat || styleInfo.includeFormat)
            {
                if (backColor != styleInfo.backColor)
                {
                    return false;
                }
                if (foreColor != styleInfo.foreColor)
                {
                    return false;
                }
                if (fontBold != styleInfo.fontBold)
                {
                    return false;
                }
                if (fontItalic != styleInfo.fontItalic)
                {
                    return false;
                }
                if (fontName != styleInfo.fontName)
                {
                    return false;
                }
                if (fontSize != styleInfo.fontSize)
                {
                    return false;
                }
                if (fontStrikeout != styleInfo.fontStrikeout)
                {
                    return false;
                }
                if (fontUnderline != styleInfo.fontUnderline)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A style counts as empty when it has no link and either formatting is off or every color,
        /// font flag, name and size is still unset.
        /// </summary>
        internal bool ISEMPTY()
        {
            if ((url != null) && (url.Length > 0))
            {
                return false;
            }
            if (includeFormat)
            {
                if (!backColor.IsEmpty)
                {
                    return false;
                }
                if (!foreColor.IsEmpty)
                {
                    return false;
                }
                if (fontBold != InheritableBoolean.Default)
                {
                    return false;
                }
                if (fontItalic != InheritableBoolean.Default)
                {
                    return false;
                }
                if ((fontName != null) && (fontName.Length > 0))
                {
                    return false;
                }
                // A size of zero or below counts as unset.
                if (fontSize > 0)
                {
                    return false;
                }
                if (fontStrikeout != InheritableBoolean.Default)
                {
                    return false;
                }
                if (fontUnderline != InheritableBoolean.Default)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Writes nothing for an empty style. Otherwise it opens an outer element carrying the
        /// style name, adds a link child if a link is set, and adds format children when formatting
        /// is on before closing the outer element.
        /// </summary>
        internal void WriteXml(XmlWriter writer, string prefix, string ns)
        {
            if (!ISEMPTY())
            {
                writer.WriteStartElement("");
                writer.WriteStartAttribute(prefix, "", ns);
                writer.WriteString(name);
                writer.WriteEndAttribute();
                if ((url != null) && (url.Length > 0))
                {
                    writer.WriteStartElement(prefix, "", ns);
                    writer.WriteAttributeString(prefix, "", ns, url);
                    writer.WriteEndElement();
                }
                if (includeFormat)
                {
                    // A back color that formats as "#000000" is not written, so it behaves like an
                    // unset back color.
                    if (!backColor.IsEmpty && (Format(backColor) != "#000000"))
                    {
                        writer.WriteStartElement(prefix, "", ns);
                        writer.WriteAttributeString(prefix, "", ns, Format(backColor));
                        writer.WriteAttributeString(prefix, "", ns, "0");
                        writer.WriteEndElement();
                    }
                    // This font element is written whenever formatting is on, even when none of
                    // its attributes are set.
                    writer.WriteStartElement(prefix, "", ns);
                    if (fontName != null)
                    {
                        writer.WriteAttributeString(prefix, "", ns, fontName);
                    }
                    if (fontSize > 0)
                    {
                        writer.WriteAttributeString(prefix, "", ns, fontSize.ToString(CultureInfo.InvariantCulture));
                    }
                    // Any non-Default flag is written as "True"; since SetFont never stores False,
                    // this matches a font that has the flag turned on.
                    if (fontBold != InheritableBoolean.Default)
                    {
                        writer.WriteAttributeString(prefix, "", ns, "True");
                    }
                    if (fontItalic != InheritableBoolean.Default)
                    {
                        writer.WriteAttributeString(prefix, "", ns, "True");
                    }
                    if (fontUnderline != InheritableBoolean.Default)
                    {
                        writer.WriteAttributeString(prefix, "", ns, "True");
                    }
                    if (fontStrikeout != InheritableBoolean.Default)
                    {
                        writer.WriteAttributeString(prefix, "", ns, "True");
                    }
                    // The fore color goes on the font element and not into a separate color
                    // element.
                    if (!foreColor.IsEmpty)
                    {
                        writer.WriteAttributeString(prefix, "", ns, Format(foreColor));
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Returns an empty string for an unset color. Otherwise it gives "#RRGGBB" with alpha
        /// dropped, so pure red (255, 0, 0) becomes "#FF0000".
        /// </summary>
        internal string Format(Color c)
        {
            if (c.IsEmpty)
            {
                return string.Empty;
            }
            // Rebuilds the color from its numeric ARGB value, so a named color such as Red is
            // treated the same as its plain numeric equivalent.
            c = Color.FromArgb(c.ToArgb());
            return ("#" + FormatInt(c.R) + FormatInt(c.G) + FormatInt(c.B));
        }

        /// <summary>
        /// Pads a color component to two uppercase hex digits, so 10 gives "A" and then "0A", and
        /// 255 gives "FF".
        /// </summary>
        private string FormatInt(int nr)
        {
            string str = nr.ToString("X");
            if (str.Length == 0)
            {
                return "00";
            }
            if (str.Length == 1)
            {
                return ("0" + str);
            }
            // Any text longer than two digits is rejected; byte-sized components from Format never
            // reach this.
            if (str.Length != 2)
            {
                throw new ArgumentException();
            }
            return str;
        }

        /// <summary>
        /// Copies font and colors from the grid style while leaving the include-format flag, link
        /// and name as they were.
        /// </summary>
        internal void Initialize(GridEXFormatStyle style, GridEX grid)
        {
            SetFont(style.Font);
            backColor = style.BackColor;
            foreColor = style.ForeColor;
        }
    }
}
