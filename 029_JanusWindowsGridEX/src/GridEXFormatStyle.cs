// A format style of the grid: the colors, font, alignment and appearance of an area. A style merged onto another
// takes the other's values where they are set and keeps its own elsewhere.
using System.Drawing;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
	public class GridEXFormatStyle
	{
		private IFormatStyleOwner owner;
		private PredefinedStyle predefinedStyle;
		private Font cachedFont;
		private Font cachedBaseFont;
		// Set on a copy of a style (a merged or printed style): its changes tell no owner.
		private bool copy;

		public GridEXFormatStyle()
		{
		}

		public GridEXFormatStyle(GridEXFormatStyle style)
		{
			this.copy = true;
			if (style != null)
			{
				this.owner = style.owner;
				this.predefinedStyle = style.predefinedStyle;
				this.CopyFrom(style, false);
			}
		}

		internal GridEXFormatStyle(IFormatStyleOwner owner, PredefinedStyle predefinedStyle)
		{
			this.owner = owner;
			this.predefinedStyle = predefinedStyle;
		}

		internal IFormatStyleOwner Owner
		{
			get { return this.owner; }
			set { this.owner = value; }
		}

		public PredefinedStyle PredefinedStyle
		{
			get { return this.predefinedStyle; }
		}

		public string Key { get; set; } = "";
		public GridEX GridEX { get; set; }
		public GridEXTable GridEXTable { get; set; }

		public Color BackColor { get; set { field = value; this.OnChanged(); } } = Color.Empty;
		public Color BackColorGradient { get; set { field = value; this.OnChanged(); } } = Color.Empty;
		public Color ForeColor { get; set { field = value; this.OnChanged(); } } = Color.Empty;
		public Color GridLineColor { get; set { field = value; this.OnChanged(); } } = Color.Empty;
		public AlphaMode BackColorAlphaMode { get; set { field = value; this.OnChanged(); } }
		public AlphaMode ForeColorAlphaMode { get; set { field = value; this.OnChanged(); } }
		public int Alpha { get; set { field = value; this.OnChanged(); } } = 255;
		public Image BackgroundImage { get; set { field = value; this.OnChanged(); } }
		public BackgroundImageDrawMode BackgroundImageDrawMode { get; set { field = value; this.OnChanged(); } }
		public Appearance Appearance { get; set { field = value; this.OnChanged(); } }

		public Font Font { get; set { field = value; this.OnChanged(); } }
		public string FontName { get; set { field = value; this.OnChanged(); } } = "";
		public float FontSize { get; set { field = value; this.OnChanged(); } }
		public TriState FontBold { get; set { field = value; this.OnChanged(); } }
		public TriState FontItalic { get; set { field = value; this.OnChanged(); } }
		public TriState FontUnderline { get; set { field = value; this.OnChanged(); } }
		public TriState FontStrikeout { get; set { field = value; this.OnChanged(); } }

		public TextAlignment TextAlignment { get; set { field = value; this.OnChanged(); } }
		public TextAlignment LineAlignment { get; set { field = value; this.OnChanged(); } }
		public ImageHorizontalAlignment ImageHorizontalAlignment { get; set { field = value; this.OnChanged(); } }
		public ImageVerticalAlignment ImageVerticalAlignment { get; set { field = value; this.OnChanged(); } }

		// A setting changed on a style that a grid, table or column holds lays the grid out again and repaints it.
		private void OnChanged()
		{
			if (this.owner != null && !this.copy)
				this.owner.InvalidateFormatStyleLayout();
		}

		internal bool IsPredefinedFormatStyle()
		{
			return this.predefinedStyle != PredefinedStyle.None;
		}

		internal object GetOwner()
		{
			return this.owner;
		}

		// The colours drawn: the style's own, else, for a grid's predefined style, the grid's default colour of that
		// style in its visual style (back colour, its gradient and text colour).
		internal Color GetBackColor()
		{
			GridEX grid = this.GetDefaultsGrid(this.BackColor);
			return grid == null ? this.BackColor : grid.GetPredefinedBackColor(this.predefinedStyle);
		}

		internal Color GetBackColorGradient()
		{
			GridEX grid = this.GetDefaultsGrid(this.BackColorGradient);
			return grid == null ? this.BackColorGradient : grid.GetPredefinedGradientColor(this.predefinedStyle);
		}

		internal Color GetForeColor()
		{
			GridEX grid = this.GetDefaultsGrid(this.ForeColor);
			return grid == null ? this.ForeColor : grid.GetPredefinedForeColor(this.predefinedStyle);
		}

		private GridEX GetDefaultsGrid(Color own)
		{
			if (!own.IsEmpty || this.predefinedStyle == PredefinedStyle.None || this.owner == null)
				return null;
			return this.owner.GridEX;
		}

		// A format condition's style laid on the style an earlier condition gave: merged over it when the condition
		// allows merging, else in its place.
		internal static GridEXFormatStyle Combine(GridEXFormatStyle current, GridEXFormatStyle style, bool allowMerge)
		{
			if (style == null)
			{
				return current;
			}
			return allowMerge && current != null ? current.Merge(style) : style;
		}

		// This style with the format conditions' style of the grid row over the given data row laid on top.
		internal GridEXFormatStyle WithConditionStyle(Janus.Data.JanusRow row)
		{
			Janus.Windows.GridEX.Data.GridEXDataSourceManager manager = row == null ? null : row.DataSourceManager as Janus.Windows.GridEX.Data.GridEXDataSourceManager;
			GridEXRow gridRow = manager == null ? null : manager.Grid.GetGridEXRow(row, false);
			return this.Merge(gridRow == null ? null : gridRow.ApplyRowFormatStyle());
		}

		// Makes the style a plain one that no grid or table holds (no predefined style, no owner), so that it can be
		// set to a table's, column's or cell's style.
		internal void MakeStandalone(bool standalone)
		{
			if (standalone)
			{
				this.predefinedStyle = PredefinedStyle.None;
				this.owner = null;
				this.GridEX = null;
				this.GridEXTable = null;
			}
		}

		// Whether the style draws a background image, which a drawn item keeps within the rows' area.
		internal bool HasBackgroundImage()
		{
			return this.BackgroundImage != null;
		}

		// Puts every value of the style back to its default.
		public void Reset()
		{
			this.CopyFrom(new GridEXFormatStyle(), false);
			this.ClearCache();
		}

		// A new style with this style's values, overridden by the values the given style sets. A colour a grid's
		// predefined style leaves empty is the grid's colour for that kind of area (its visual style's, GridEX.a/b/c),
		// on either side.
		internal GridEXFormatStyle Merge(GridEXFormatStyle style)
		{
			GridEXFormatStyle merged = new GridEXFormatStyle(this);
			merged.FillPredefinedColors(this);
			if (style != null)
			{
				if (style.IsGridPredefinedStyle())
				{
					GridEXFormatStyle filled = new GridEXFormatStyle(style);
					filled.FillPredefinedColors(style);
					merged.CopyFrom(filled, true);
				}
				else
				{
					merged.CopyFrom(style, true);
				}
			}
			return merged;
		}

		// Whether the style is one of a grid's own predefined styles (a table's predefined styles lay only what
		// they set over the grid's).
		private bool IsGridPredefinedStyle()
		{
			return this.predefinedStyle != PredefinedStyle.None && this.owner is GridEX;
		}

		// The back, gradient and text colours left empty take the grid's colours for the predefined style of source.
		private void FillPredefinedColors(GridEXFormatStyle source)
		{
			if (!source.IsGridPredefinedStyle())
			{
				return;
			}
			GridEX grid = (GridEX)source.owner;
			if (this.BackColor.IsEmpty)
				this.BackColor = grid.GetPredefinedBackColor(source.predefinedStyle);
			if (this.BackColorGradient.IsEmpty)
				this.BackColorGradient = grid.GetPredefinedGradientColor(source.predefinedStyle);
			if (this.ForeColor.IsEmpty)
				this.ForeColor = grid.GetPredefinedForeColor(source.predefinedStyle);
		}

		// A copy of the style for printing on the document: while the document translates system colours, the
		// system back colours print as white and the system text and line colours as black.
		internal GridEXFormatStyle Merge(GridEXPrintDocument doc)
		{
			GridEXFormatStyle printed = new GridEXFormatStyle(this);
			if (doc != null && doc.TranslateSystemColors)
			{
				if (printed.BackColor.IsSystemColor) printed.BackColor = Color.White;
				if (printed.BackColorGradient.IsSystemColor) printed.BackColorGradient = Color.White;
				if (printed.ForeColor.IsSystemColor) printed.ForeColor = Color.Black;
				if (printed.GridLineColor.IsSystemColor) printed.GridLineColor = Color.Black;
			}
			return printed;
		}

		private void CopyFrom(GridEXFormatStyle style, bool onlySet)
		{
			if (!onlySet || !style.BackColor.IsEmpty) this.BackColor = style.BackColor;
			if (!onlySet || !style.BackColorGradient.IsEmpty) this.BackColorGradient = style.BackColorGradient;
			if (!onlySet || !style.ForeColor.IsEmpty) this.ForeColor = style.ForeColor;
			if (!onlySet || !style.GridLineColor.IsEmpty) this.GridLineColor = style.GridLineColor;
			if (!onlySet || style.BackColorAlphaMode != AlphaMode.Empty) this.BackColorAlphaMode = style.BackColorAlphaMode;
			if (!onlySet || style.ForeColorAlphaMode != AlphaMode.Empty) this.ForeColorAlphaMode = style.ForeColorAlphaMode;
			if (!onlySet || style.Alpha != 255) this.Alpha = style.Alpha;
			if (!onlySet || style.BackgroundImage != null) this.BackgroundImage = style.BackgroundImage;
			if (!onlySet || style.BackgroundImageDrawMode != BackgroundImageDrawMode.Empty) this.BackgroundImageDrawMode = style.BackgroundImageDrawMode;
			if (!onlySet || style.Appearance != Appearance.Empty) this.Appearance = style.Appearance;
			if (!onlySet || style.Font != null) this.Font = style.Font;
			if (!onlySet || style.FontName.Length > 0) this.FontName = style.FontName;
			if (!onlySet || style.FontSize > 0) this.FontSize = style.FontSize;
			if (!onlySet || style.FontBold != TriState.Empty) this.FontBold = style.FontBold;
			if (!onlySet || style.FontItalic != TriState.Empty) this.FontItalic = style.FontItalic;
			if (!onlySet || style.FontUnderline != TriState.Empty) this.FontUnderline = style.FontUnderline;
			if (!onlySet || style.FontStrikeout != TriState.Empty) this.FontStrikeout = style.FontStrikeout;
			if (!onlySet || style.TextAlignment != TextAlignment.Empty) this.TextAlignment = style.TextAlignment;
			if (!onlySet || style.LineAlignment != TextAlignment.Empty) this.LineAlignment = style.LineAlignment;
			if (!onlySet || style.ImageHorizontalAlignment != ImageHorizontalAlignment.Empty) this.ImageHorizontalAlignment = style.ImageHorizontalAlignment;
			if (!onlySet || style.ImageVerticalAlignment != ImageVerticalAlignment.Empty) this.ImageVerticalAlignment = style.ImageVerticalAlignment;
		}

		// The font of the style: the given font with the style's font settings applied (kept until Dispose).
		internal Font GetFont(Font baseFont)
		{
			Font font = this.Font ?? baseFont;
			if (font == null)
			{
				return null;
			}
			if (this.FontName.Length == 0 && this.FontSize <= 0 && this.FontBold == TriState.Empty && this.FontItalic == TriState.Empty
				&& this.FontUnderline == TriState.Empty && this.FontStrikeout == TriState.Empty)
			{
				return font;
			}
			if (this.cachedFont != null && this.cachedBaseFont == font)
			{
				return this.cachedFont;
			}
			FontStyle fontStyle = font.Style;
			fontStyle = ApplyTriState(fontStyle, FontStyle.Bold, this.FontBold);
			fontStyle = ApplyTriState(fontStyle, FontStyle.Italic, this.FontItalic);
			fontStyle = ApplyTriState(fontStyle, FontStyle.Underline, this.FontUnderline);
			fontStyle = ApplyTriState(fontStyle, FontStyle.Strikeout, this.FontStrikeout);
			this.ClearCache();
			this.cachedBaseFont = font;
			this.cachedFont = new Font(this.FontName.Length > 0 ? this.FontName : font.Name, this.FontSize > 0 ? this.FontSize : font.Size, fontStyle);
			return this.cachedFont;
		}

		private static FontStyle ApplyTriState(FontStyle fontStyle, FontStyle flag, TriState value)
		{
			if (value == TriState.True)
			{
				return fontStyle | flag;
			}
			if (value == TriState.False)
			{
				return fontStyle & ~flag;
			}
			return fontStyle;
		}

		// Whether the style sets nothing, so that it is not saved in a layout.
		internal bool IsEmpty()
		{
			return this.BackColor.IsEmpty && this.BackColorGradient.IsEmpty && this.ForeColor.IsEmpty && this.GridLineColor.IsEmpty
				&& this.BackColorAlphaMode == AlphaMode.Empty && this.ForeColorAlphaMode == AlphaMode.Empty && this.Alpha == 255
				&& this.BackgroundImage == null && this.Appearance == Appearance.Empty && this.Font == null && this.FontName.Length == 0
				&& this.FontSize <= 0 && this.FontBold == TriState.Empty && this.FontItalic == TriState.Empty
				&& this.FontUnderline == TriState.Empty && this.FontStrikeout == TriState.Empty
				&& this.TextAlignment == TextAlignment.Empty && this.LineAlignment == TextAlignment.Empty
				&& this.ImageHorizontalAlignment == ImageHorizontalAlignment.Empty && this.ImageVerticalAlignment == ImageVerticalAlignment.Empty;
		}

		// The brush that fills a rectangle with the style's back color, or its gradient; null with no back color.
		internal Brush GetBackBrush(Rectangle rect)
		{
			Color backColor = this.GetBackColor();
			if (backColor.IsEmpty)
			{
				return null;
			}
			Color back = this.Alpha < 255 ? Color.FromArgb(this.Alpha, backColor) : backColor;
			Color backGradient = this.GetBackColorGradient();
			if (!backGradient.IsEmpty && rect.Width > 0 && rect.Height > 0)
			{
				Color gradient = this.Alpha < 255 ? Color.FromArgb(this.Alpha, backGradient) : backGradient;
				return new System.Drawing.Drawing2D.LinearGradientBrush(rect, back, gradient, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
			}
			return new SolidBrush(back);
		}

		internal void ClearCache()
		{
			if (this.cachedFont != null)
			{
				this.cachedFont.Dispose();
				this.cachedFont = null;
				this.cachedBaseFont = null;
			}
		}

		public void Dispose()
		{
			this.ClearCache();
		}
	}
}
