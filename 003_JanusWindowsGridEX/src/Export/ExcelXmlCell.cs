/*
 * Holds one cell for an Excel XML spreadsheet export: its displayed text, raw value, type code,
 * style, merge span and format string. ApplyNumberFormat maps the format string and data type onto
 * the number format of the cell's own ExcelXmlStyle. Write emits a Cell element with an optional
 * Data child to an XmlTextWriter. It switches the writer's formatting off while writing and sets
 * it back to Indented afterwards.
 */
using System;
using System.Xml;
using System.Globalization;

namespace Janus.Windows.GridEX.Export
{
	internal class ExcelXmlCell
	{
		private string text;

		private object value;

		private ExcelXmlStyle style;

		private string styleID;

		private int mergeAcross;

		private TypeCode dataType;

		private bool isText;

		private string formatString;

		/// <summary>
		/// A new cell owns a fresh style, has no merge span and has an empty format string; styleID
		/// stays null, so Write leaves out StyleID until it is set.
		/// </summary>
		internal ExcelXmlCell()
		{
			this.style = new ExcelXmlStyle();
			this.mergeAcross = 0;
			this.formatString = "";
		}

		internal bool IsText
		{
			get
			{
				return this.isText;
			}
			set
			{
				this.isText = value;
			}
		}

		internal TypeCode DataType
		{
			get
			{
				return this.dataType;
			}
			set
			{
				this.dataType = value;
			}
		}

		internal int MergeAcross
		{
			get
			{
				return this.mergeAcross;
			}
			set
			{
				this.mergeAcross = value;
			}
		}

		internal ExcelXmlStyle Style
		{
			get
			{
				return this.style;
			}
		}

		internal string StyleID
		{
			get
			{
				return this.styleID;
			}
			set
			{
				this.styleID = value;
			}
		}

		public string Text
		{
			get
			{
				return this.text;
			}
			set
			{
				this.text = value;
			}
		}

		public object Value
		{
			get
			{
				return this.value;
			}
			set
			{
				this.value = value;
			}
		}

		public string FormatString
		{
			get
			{
				return this.formatString;
			}
			set
			{
				this.formatString = value;
			}
		}

		internal void ApplyNumberFormat()
		{
			// Text cells clear the number format, and a null format string leaves the style
			// unchanged.
			if (this.isText)
			{
				this.style.SetNumberFormat((string)null);
				return;
			}
			if (this.formatString != null)
			{
				// DateTime cells choose one of two patterns depending on whether the format string
				// is empty.
				if (this.dataType == TypeCode.DateTime)
				{
					if (this.formatString.Length == 0)
					{
						this.style.SetNumberFormat("dd-MMM-yyyy hh:mm:ss");
						return;
					}
					this.style.SetNumberFormat("yyyy-MM-dd hh:mm:ss");
					return;
				}
				// The prefix checks run in order, so "N2" maps to Currency, "0.00%" to Percent,
				// and any other non-empty string such as "#,##0" reaches the next branch.
				if (this.formatString.StartsWith("N") || this.formatString.StartsWith("C"))
				{
					this.style.SetNumberFormat("Currency");
					return;
				}
				if (this.formatString.StartsWith("P") || (this.formatString.StartsWith("0") && this.formatString.Contains("%")))
				{
					this.style.SetNumberFormat("Percent");
					return;
				}
				if (!string.IsNullOrEmpty(this.formatString))
				{
					this.style.SetNumberFormat("Numberic");
					return;
				}
				this.style.SetNumberFormat("");
			}
		}

		internal void Write(XmlTextWriter xtw, string ns, string xmlns, int index)
		{
			xtw.WriteStartElement("Cell");
			// An index of 0 leaves out the Index attribute, and MergeAcross is written only when
			// positive.
			if (index != 0)
			{
				xtw.WriteAttributeString(ns, "Index", xmlns, string.Concat(index));
			}
			if (this.styleID != null && this.styleID.Length > 0)
			{
				xtw.WriteAttributeString(ns, "StyleID", xmlns, this.styleID);
			}
			if (this.mergeAcross > 0)
			{
				xtw.WriteAttributeString(ns, "MergeAcross", xmlns, string.Concat(this.mergeAcross));
			}
			// Text cells always write Text as a String, whatever Value holds.
			if (this.isText)
			{
				xtw.Formatting = Formatting.None;
				xtw.WriteStartElement("Data");
				xtw.WriteAttributeString(ns, "Type", xmlns, "String");
				xtw.WriteString(this.Text);
				xtw.WriteEndElement();
			}
			else
			{
				xtw.Formatting = Formatting.None;
				object o = this.Value;
				// A null or DBNull value writes a Cell element with no Data child.
				if (o != null && o != System.DBNull.Value)
				{
					xtw.WriteStartElement("Data");
					TypeCode tp = this.dataType;
					switch (tp)
					{
					case TypeCode.Boolean:
						xtw.WriteAttributeString(ns, "Type", xmlns, "Boolean");
						// A non-bool value in a Boolean cell writes "0".
						if (o is bool)
						{
							if ((bool)o)
							{
								xtw.WriteString("1");
							}
							else
							{
								xtw.WriteString("0");
							}
						}
						else
						{
							xtw.WriteString("0");
						}
						this.style.SetNumberFormat((string)null);
						break;
					case TypeCode.DateTime:
						DateTime d = (DateTime)o;
						DateTime md = new DateTime(1900, 1, 1);
						// Dates before 1900-01-01 are written as String using Text, and later
						// dates are written in an invariant ISO-style form with milliseconds.
						if (d < md)
						{
							xtw.WriteAttributeString(ns, "Type", xmlns, "String");
							xtw.WriteString(this.Text);
						}
						else
						{
							xtw.WriteAttributeString(ns, "Type", xmlns, "DateTime");
							xtw.WriteString(((DateTime)o).ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture));
						}
						break;
					case TypeCode.SByte:
					case TypeCode.Byte:
					case TypeCode.Int16:
					case TypeCode.UInt16:
					case TypeCode.Int32:
					case TypeCode.UInt32:
					case TypeCode.Int64:
					case TypeCode.UInt64:
					case TypeCode.Single:
					case TypeCode.Double:
					case TypeCode.Decimal:
						// A NaN double or float is written as a String using Text instead of as a
						// Number.
						bool noData = false;
						if (o is double)
						{
							noData = double.IsNaN((double)o);
						}
						if (o is float)
						{
							noData = float.IsNaN((float)o);
						}
						if (o is IFormattable && !noData)
						{
							xtw.WriteAttributeString(ns, "Type", xmlns, "Number");
							// The invariant culture makes 1234.5 always write as "1234.5",
							// whatever the current culture's decimal separator.
							xtw.WriteString(((IFormattable)o).ToString("", CultureInfo.InvariantCulture));
						}
						else
						{
							xtw.WriteAttributeString(ns, "Type", xmlns, "String");
							xtw.WriteString(this.Text);
						}
						break;
					default:
						xtw.WriteAttributeString(ns, "Type", xmlns, "String");
						xtw.WriteString(this.Text);
						break;
					}
					xtw.WriteEndElement();
				}
			}
			xtw.WriteEndElement();
			// Restores indentation for the elements that follow the cell.
			xtw.Formatting = Formatting.Indented;
		}
	}
}
