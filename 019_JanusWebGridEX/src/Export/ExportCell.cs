/*
 * Holds one exported grid cell (raw value, display text, column type code, style and width) and
 * writes it as an XML "td" element with an optional typed "data" child. CheckHAlign picks a
 * text-align style into the shared ExportStyle from RenderText and ColumnType. Serialize then
 * writes colspan, class and width attributes and, for null cells or non-null values, a "data"
 * element whose "type" attribute is "null", "boolean", "dateTime" or "number". Serialize switches
 * the writer to unindented output for the cell body and sets it back to Indented when done.
 */
using System;
using System.Text;
using System.Web.UI;
using System.Xml;
using System.Globalization;

namespace Janus.Web.GridEX.Export
{
	internal class ExportCell
	{
		// Fields
        internal string StyleClass;
		private object value;
		private ExportStyle scheme; // contains the styles
		private string text; //the text to render when formatted
        internal int Width;
        internal TypeCode ColumnType;
        private bool nullData;
		
        internal string RenderText;
        private int colSpan;
        private string formatString;

		// Methods
		internal ExportCell()
		{
			// The style object is created once here and is exposed only through a getter, so
			// callers change styles through it rather than replacing it.
			scheme=new ExportStyle();
            Width=0;
            RenderText=string.Empty;
		}
		
        internal bool IsNull
		{
			get
			{
				return nullData;
			}
			set
			{
				nullData=value;
			}
		}

        internal ExportStyle Scheme
        {
            get
            {
                return scheme;
            }
        }
		
        public string Text
		{
			get
			{
				return text;
			}
			set
			{
				text=value;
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
				this.value=value;
			}
		}
		// The number of further columns the cell spans.
        internal int a()
        {
            return colSpan;
        }

        internal void a(int value)
        {
            colSpan = value;
        }

		// The format string the cell's value was formatted with.
        internal void c(string value)
        {
            formatString = value;
        }

		// Cell Styles stuff
        internal void CheckHAlign()
        {
            // A null cell clears AlignStyle; a null RenderText leaves it unchanged. For DateTime
            // columns, an empty RenderText aligns left and any other text aligns right. Otherwise
            // "-3" or "(12.50)" align left, "$5" aligns right, and "abc" gets an empty style.
            if(nullData)
            {
                scheme.AlignStyle=null;
            }
            else
            {
                if(RenderText!=null)
                {
                    if(ColumnType==TypeCode.DateTime)
                    {
                        if(RenderText.Length==0)
                        {
                            // Not vaild date time
                            scheme.AlignStyle="text-align:left";
                        }
                        else
                        {
                            scheme.AlignStyle="text-align:right";
                        }
                    }
                    else if(RenderText.StartsWith("-") || RenderText.StartsWith("("))
                    {
                        scheme.AlignStyle="text-align:left";
                    }                   
                    else if(RenderText.StartsWith("$") || RenderText.StartsWith("€"))
                    {
                        scheme.AlignStyle="text-align:right";
                    }
                    else
                    {
                        scheme.AlignStyle="";
                    }
                }
            }
        }

		/// <summary>
		/// Puts "&lt;nobr&gt;" before each character, so "ab" becomes "&lt;nobr&gt;a&lt;nobr&gt;b";
		/// null or empty input returns an empty string.
		/// </summary>
		private string FormatCell(string strText)
		{
			if(string.IsNullOrEmpty(strText))
				return "";
			StringBuilder builder=new StringBuilder(strText.Length*2);
			for(int i=0;i<strText.Length;i++)
			{
				builder.Append("<nobr>");
				builder.Append(strText[i]);
			}
			return builder.ToString();
		}
		
        /// <summary>
        /// tagName and uri are passed to WriteAttributeString as the attribute prefix and
        /// namespace. The colSpan argument, not the field, decides the colspan attribute, and zero
        /// omits it.
        /// </summary>
        internal void Serialize(XmlTextWriter writer,string tagName,string uri,int colSpan)
		{
			writer.WriteStartElement("td");
			if(colSpan!=0)
				writer.WriteAttributeString(tagName,"colspan",uri,colSpan.ToString());
			if(StyleClass!=null && StyleClass.Length>0)
				writer.WriteAttributeString(tagName,"class",uri,StyleClass);
            if(Width>0)
				writer.WriteAttributeString(tagName,"colWidth",uri,Width.ToString());
            if(nullData==true)
            {
                // Unindented output keeps the data element and its text on one line, so the writer
                // adds no whitespace inside the value.
                writer.Formatting=Formatting.None;
                writer.WriteStartElement("data");
                writer.WriteAttributeString(tagName,"type",uri,"null");
                writer.WriteString(this.Text);
                writer.WriteEndElement();
            }
            else
            {
                writer.Formatting=Formatting.None;
                object v=this.Value;
                // A null or DBNull value on a cell not flagged as null produces a "td" with no
                // "data" child.
                if(v!=null && v!=DBNull.Value)
                {
                    // Keep it simple!
                    writer.WriteStartElement("data");
                    if(nullData==true)
                    {
                        writer.WriteAttributeString(tagName,"type",uri,"null");
                        writer.WriteString(this.Text);
                    }
                    else
                    {
                        TypeCode dType=this.ColumnType;
                        switch(dType)
                        {
                            case TypeCode.Boolean:
								writer.WriteAttributeString(tagName,"type",uri,"boolean");
								
								// A value that is not a bool under a Boolean column is written as
								// "0".
								if(v is bool)
                                {
                                    if((bool)v==true)
                                        writer.WriteString("1");
                                    else
										writer.WriteString("0");
								}
								else
									writer.WriteString("0");

                                // Boolean cells drop any alignment set earlier by CheckHAlign.
                                scheme.AlignStyle=null;
                                break;
                            case TypeCode.DateTime:
                                // The cast throws if the value is not a DateTime. Dates before
                                // 1900-01-01 are written as type "null" with the display text;
                                // later ones use the sortable "s" pattern, e.g.
                                // "2001-02-03T04:05:06".
                                DateTime dt=(DateTime)v;
                                if(dt < new DateTime(1900,1,1))
                                {
                                    writer.WriteAttributeString(tagName,"type",uri,"null");
									writer.WriteString(this.Text);
                                }
                                else
                                {
                                    writer.WriteAttributeString(tagName,"type",uri,"dateTime");
                                    writer.WriteString(dt.ToString("s",CultureInfo.InvariantCulture));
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
                                writer.WriteAttributeString(tagName,"type",uri,"number");
                                // An empty format with the invariant culture writes the general
                                // format with a "." decimal separator, e.g. 1234.5 becomes
                                // "1234.5" whatever the page culture is.
                                writer.WriteString(((IFormattable)v).ToString("",CultureInfo.InvariantCulture));
                                break;

							default: 
								// Strings and other unlisted types keep only their display text,
								// marked as type "null".
								writer.WriteAttributeString(tagName,"type",uri,"null");
								writer.WriteString(this.Text);
								break;
                                
                        }

                    }

                    writer.WriteEndElement();

                }

            }

			writer.WriteEndElement();
            // The writer always ends Indented, even if it was unindented before this call.
            writer.Formatting=Formatting.Indented;
        }
    }
}
