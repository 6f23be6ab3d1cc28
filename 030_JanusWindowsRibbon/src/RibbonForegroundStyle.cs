/*
 * Holds optional font-style overrides and a foreground color for a ribbon tab's page header. Each
 * setter notifies the owner through Invalidate when its value changes. GetFont derives a font from
 * a default font plus any set flags and caches it until ResetFont disposes it, and GetForeColor
 * applies the custom color only for dark tabs. The layout serializer writes only values that are
 * set.
 */
using System.Drawing;
using System.ComponentModel;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Ribbon
{
	/// <summary>
	/// Represents a page header foreground style of a <see cref="RibbonTab"/>.
	/// </summary>
	[TypeConverter("System.ComponentModel.ExpandableObjectConverter")] 
	public class RibbonForegroundStyle : IJanusXmlLayoutsSupport
	{
		/// <summary>
		/// null means the style is taken from the default font; true or false overrides it.
		/// </summary>
		private bool? fontBold;
		private bool? fontItalic;
		private bool? fontStrikeout;
		private bool? fontUnderline;
		private Color foreColor;

		/// <summary>
		/// Invalidated on each effective change; when it is null, changes raise no notification.
		/// </summary>
		private IInvalidatable owner;
		/// <summary>
		/// Font built by UpdateFont and reused by GetFont; the setters do not clear it, only
		/// ResetFont does.
		/// </summary>
		private Font font;

		internal RibbonForegroundStyle(IInvalidatable owner)
		{
			// Color.Empty marks the color as not set.
			this.foreColor = Color.Empty;
			this.owner = owner;
		}

		#region public

		/// <summary>
		/// Indicate whether the <see cref="Font"/> object used is bold.
		/// </summary>
		[DefaultValue(null)]
		[Description("Indicate whether the Font object used is bold.")]
		public bool? FontBold
		{
			get { return this.fontBold; }
			set
			{
				// Assigning the current value again raises no notification.
				if (this.fontBold != value)
				{
					fontBold = value;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Indicates whether the <see cref="Font"/> object used is italic.
		/// </summary>
		[DefaultValue(null)]
		[Description("Indicates whether the Font object used is italic.")]
		public bool? FontItalic
		{
			get { return this.fontItalic; }
			set
			{
				if (this.fontItalic != value)
				{
					fontItalic = value;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Indicates whether the <see cref="Font"/> object used is underlined.
		/// </summary>
		[DefaultValue(null)]
		[Description("Indicates whether the Font object used is underlined.")]
		public bool? FontUnderline
		{
			get { return this.fontUnderline; }
			set
			{
				if (this.fontUnderline != value)
				{
					fontUnderline = value;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Indicates whether the <see cref="Font"/> specifies a horizontal line through the font.
		/// </summary>
		[DefaultValue(null)]
		[Description("Indicates whether the Font specifies a horizontal line through the font.")]
		public bool? FontStrikeout
		{
			get { return this.fontStrikeout; }
			set
			{
				if (this.fontStrikeout != value)
				{
					this.fontStrikeout = value;
					this.OnChanged();
				}
			}
		}

		/// <summary>
		/// The foreground color for this RibbonForegroundStyle.
		/// </summary>
		[Description("The foreground color for this RibbonForegroundStyle.")]
		public Color ForeColor
		{
			get { return this.foreColor; }
			set
			{
				if (this.foreColor != value)
				{
					this.foreColor = value;
					this.OnChanged();
				}
			}
		}
		
		/// <summary>
		/// Designer convention: ForeColor is serialized only once a color has been set.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeForeColor()
		{
			return !this.foreColor.IsEmpty;
		}

		public void ResetForeColor()
		{
			// Goes through the property so the owner is invalidated.
			this.ForeColor = Color.Empty;
		}
		
		#endregion
		
		private void OnChanged()
		{
			if (this.owner != null)
			{
				this.owner.Invalidate();
			}
		}

		/// <summary>
		/// Copies the settings but not the cached font, binds the copy to the new owner and raises
		/// no change notification.
		/// </summary>
		internal RibbonForegroundStyle Clone(IInvalidatable owner)
		{
			RibbonForegroundStyle newStyle = new RibbonForegroundStyle(owner);
			newStyle.fontBold = this.fontBold;
			newStyle.fontItalic = this.fontItalic;
			newStyle.fontStrikeout = this.fontStrikeout;
			newStyle.fontUnderline = this.fontUnderline;
			newStyle.foreColor = this.foreColor;
			return newStyle;
		}
		
		/// <summary>
		/// A light tab always uses defaultForeColor even when ForeColor is set; a dark tab uses
		/// ForeColor if set, else defaultDarkForeColor.
		/// </summary>
		internal Color GetForeColor(Color defaultDarkForeColor, Color defaultForeColor, bool isDarkTab)
		{
			if (! isDarkTab)
			{
				return defaultForeColor;
			}

			if (!this.foreColor.IsEmpty)
			{
				return this.foreColor;
			}

			return defaultDarkForeColor; 
		}
		
		/// <summary>
		/// Gets the <see cref="Font"/> of this page header.
		/// </summary>
		/// <param name="defaultFont">When none of the <see cref="RibbonForegroundStyle"/> property is set, this font is returned.</param>
		/// <returns></returns>
		internal Font GetFont(Font defaultFont)
		{
			// A cached font is returned as is, even if defaultFont differs from the one it was
			// built from.
			if (this.font != null)
			{
				return this.font;
			}

			// With no flag set, the default font itself is returned and nothing is cached.
			if (this.fontBold != null || this.fontItalic != null || this.fontUnderline != null || this.fontStrikeout != null)
			{
				UpdateFont(defaultFont);
				return this.font;
			}

			return defaultFont;
		}

		/// <summary>
		/// Updates the <see cref="font"/> member with changed system properties.
		/// </summary>
		/// <param name="defaultFont"></param>
		private void UpdateFont(Font defaultFont)
		{
			// A null flag copies the default font's own style, true forces the style on and false
			// forces it off; for a bold default font with FontBold false and FontItalic true, the
			// result is Italic only.
			bool fontBold = false, fontItalic = false, fontStrikeout = false, fontUnderline = false;
			if(this.fontBold == null)
			{
				fontBold = defaultFont.Bold;
			}
			else
			{
				if(this.fontBold == true)
				{
					fontBold = (bool) this.fontBold;
				}
				else
				{
					fontBold = false;
				}
			}
			if(this.fontItalic == null)
			{
				fontItalic = defaultFont.Italic;
			}
			else
			{
				if(this.fontItalic == true)
				{
					fontItalic = (bool) this.fontItalic;
				}
				else
				{
					fontItalic = false;
				}
			}
			if(this.fontStrikeout == null)
			{
				fontStrikeout = defaultFont.Strikeout;
			}
			else
			{
				if(this.fontStrikeout == true)
				{
					fontStrikeout = (bool) this.fontStrikeout;
				}
				else
				{
					fontStrikeout = false;
				}
			}
			if(this.fontUnderline == null)
			{
				fontUnderline = defaultFont.Underline;
			}
			else
			{
				if(this.fontUnderline == true)
				{
					fontUnderline = (bool) this.fontUnderline;
				}
				else
				{
					fontUnderline = false;
				}
			}

			FontStyle newStyle = FontStyle.Regular;
			if(fontBold)
			{
				newStyle = newStyle | FontStyle.Bold;
			}
			if(fontItalic)
			{
				newStyle = newStyle | FontStyle.Italic;
			}
			if(fontStrikeout)
			{
				newStyle = newStyle | FontStyle.Strikeout;
			}
			if(fontUnderline)
			{
				newStyle = newStyle | FontStyle.Underline;
			}
			// Name and size come from defaultFont; only the style differs.
			this.font = new Font(defaultFont.Name, defaultFont.Size, newStyle);
		}
		
		internal void ResetFont()
		{
			if (this.font != null)
			{
				this.font.Dispose();
				this.font = null;
			}
		}
		
		/// <summary>
		/// True when any font flag is non-null or a color is set.
		/// </summary>
		internal bool IsSet()
		{
			if(fontBold != null)
			{
				return true;
			}
			if(fontItalic != null)
			{
				return true;
			}
			if(fontStrikeout != null)
			{
				return true;
			}
			if(fontUnderline != null)
			{
				return true;
			}
			if (!this.foreColor.IsEmpty)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Clears every setting and notifies the owner once, not once per property.
		/// </summary>
		internal void Reset()
		{
			this.foreColor = Color.Empty;
			this.fontBold = null;
			this.fontItalic = null;
			this.fontStrikeout = null;
			this.fontUnderline = null;
			this.OnChanged();
		}
		#region IJanusXmlLayoutsSupport Members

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

		/// <summary>
		/// A null result from the reader clears a flag rather than keeping its old value, and
		/// ForeColor falls back to the Color.Empty passed as default; no change notification is
		/// raised.
		/// </summary>
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			object result = JanusLayoutReader.GetPropertyValue(reader, "FontBold", typeof(bool), null);
			if (result != null)
			{
				fontBold = (bool) result;
			}
			else
			{
				fontBold = null;
			}
			result = JanusLayoutReader.GetPropertyValue(reader, "FontItalic", typeof(bool), null);
			if (result != null)
			{
				fontItalic = (bool) result;
			}
			else
			{
				fontItalic = null;
			}
			result = JanusLayoutReader.GetPropertyValue(reader, "FontStrikeout", typeof(bool), null);
			if (result != null)
			{
				fontStrikeout = (bool) result;
			}
			else
			{
				fontStrikeout = null;
			}
			result = JanusLayoutReader.GetPropertyValue(reader, "FontUnderline", typeof(bool), null);
			if (result != null)
			{
				fontUnderline = (bool) result;
			}
			else
			{
				fontUnderline = null;
			}
			this.foreColor = (Color) JanusLayoutReader.GetPropertyValue(reader, "ForeColor", typeof(Color), Color.Empty);
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
		{
			// Only set values are written, so unset flags and an empty color are left out.
			if (this.foreColor != Color.Empty)
			{
				writer.AddValue("ForeColor", this.foreColor);
			}
			if (this.fontBold != null)
			{
				writer.AddValue("FontBold", (bool) this.fontBold);
			}
			if (this.fontItalic != null)
			{
				writer.AddValue("FontItalic", (bool) this.fontItalic);
			}
			if (this.fontStrikeout != null)
			{
				writer.AddValue("FontStrikeout", (bool) this.fontStrikeout);
			}
			if (this.fontUnderline != null)
			{
				writer.AddValue("FontUnderline", (bool) this.fontUnderline);
			}
		}
		#endregion
	}
}
