// The style-sheet side of a format style that the style classes (InternalStyleBase) read while they write their CSS rules: the
// style's own CSS text and name, the colour scheme of the grid that owns it, and the look options of its rules.
using System.Drawing;
using System.Web.UI.WebControls;
using Janus.Web.GridEX.Internal;

namespace Janus.Web.GridEX
{
	public partial class GridEXFormatStyle
	{
		/// <summary>
		/// The style stands for a CSS class of the page: its rules are not generated.
		/// </summary>
		internal bool IsCssClass
		{
			get { return this.IsCachedCssStyle(); }
		}

		private GridEXFormatStyle linkedFormatStyle;

		/// <summary>
		/// The style whose look options the rules follow: the style itself unless another one is linked.
		/// </summary>
		internal GridEXFormatStyle FormatStyle
		{
			get { return this.linkedFormatStyle != null ? this.linkedFormatStyle : this; }
			set { this.linkedFormatStyle = value; }
		}

		internal void SetStyleAttribute(string key, Color value)
		{
			this.SetStyleAttribute(key, ColorTranslator.ToHtml(value));
		}

		/// <summary>
		/// A name part made from the style's CSS text, so that equal styles share one generated class.
		/// </summary>
		internal string UniqueID
		{
			get { return ((uint)this.GetCssText(false).GetHashCode()).ToString("x8"); }
		}

		internal string CsStyleSheet
		{
			get { return this.GetCss(); }
		}

		internal string GetCsStyleSheet(bool excludeBorders)
		{
			return this.GetCss(excludeBorders);
		}

		internal string CssStyleSheetDefinition
		{
			get { return this.GetCss(); }
		}

		/// <summary>
		/// The owning grid draws with one of its built-in colour schemes, whose classes the rules nest under.
		/// </summary>
		internal bool StyleSheetOn
		{
			get
			{
				GridEX grid = this.GetGridEX();
				return grid != null && (grid.VisualStyle == VisualStyle.Office2003Blue || grid.VisualStyle == VisualStyle.Office2003Olive || grid.VisualStyle == VisualStyle.Office2003Silver);
			}
		}

		/// <summary>
		/// The owning grid draws with the classes that its scheme items name.
		/// </summary>
		internal bool DesignStyleSheetOn
		{
			get
			{
				GridEX grid = this.GetGridEX();
				return grid != null && grid.VisualStyle == VisualStyle.Custom;
			}
		}

		internal GridEXScheme Scheme
		{
			get { return this.GetGridEX().ResourceManager(); }
		}

		internal GridEXSchemeItemsList SchemeItems
		{
			get { return this.GetGridEX().SchemeItems; }
		}

		internal string ClientID
		{
			get { return this.GetGridEX().ClientID; }
		}

		internal GroupRowVisualStyle GroupRowVisualStyle
		{
			get { return this.GetGridEX().GroupRowVisualStyle; }
		}

		/// <summary>
		/// The table the style belongs to; a style owned by the grid itself belongs to the root table.
		/// </summary>
		private GridEXTable OwnerTable
		{
			get
			{
				GridEXTable table = this._owner as GridEXTable;
				return table != null ? table : this.GetGridEX().RootTable;
			}
		}

		internal GridEXColumnCollection Columns
		{
			get { return this.OwnerTable.Columns; }
		}

		internal bool PreviewRow
		{
			get { return this.OwnerTable.PreviewRow; }
		}

		internal string PreviewRowClassName
		{
			get { return this.Scheme.GetClassName(GridEXSchemeElement.RowPreview); }
		}

		internal bool HasPreviewBackColor
		{
			get { return !this.GetGridEX().PreviewRowFormatStyle.BackColor.IsEmpty; }
		}

		internal bool HasBorderStyle
		{
			get { return this.BorderStyle != System.Web.UI.WebControls.BorderStyle.NotSet; }
		}

		internal bool ShouldSerializeBackColor()
		{
			return !this.BackColor.IsEmpty;
		}

		internal bool ShouldSerializeForeColor()
		{
			return !this.ForeColor.IsEmpty;
		}

		internal bool ShouldSerializeBorderColor()
		{
			return !this.BorderColor.IsEmpty;
		}

		/// <summary>
		/// The back colour lightened, for the lit edges of a raised or sunken look.
		/// </summary>
		internal string LightenColor
		{
			get { return ColorTranslator.ToHtml(System.Windows.Forms.ControlPaint.Light(this.BackColor)); }
		}

		/// <summary>
		/// The back colour darkened, for the shaded edges of a raised or sunken look.
		/// </summary>
		internal string DarkenColor
		{
			get { return ColorTranslator.ToHtml(System.Windows.Forms.ControlPaint.Dark(this.BackColor)); }
		}

		private bool GetFlag(string key)
		{
			object value = this.ViewState[key];
			return value != null && (bool)value;
		}

		private Unit GetUnit(string key)
		{
			object value = this.ViewState[key];
			return value == null ? Unit.Empty : (Unit)value;
		}

		internal bool ApplyGradientColor
		{
			get { return this.GetFlag("ApplyGradientColor"); }
			set { this.ViewState["ApplyGradientColor"] = value; }
		}

		internal bool BinverseColor
		{
			get { return this.GetFlag("BinverseColor"); }
			set { this.ViewState["BinverseColor"] = value; }
		}

		internal bool HasInternalBorder
		{
			get { return this.GetFlag("HasInternalBorder"); }
			set { this.ViewState["HasInternalBorder"] = value; }
		}

		internal bool HasGroupBorder
		{
			get { return this.GetFlag("HasGroupBorder"); }
			set { this.ViewState["HasGroupBorder"] = value; }
		}

		internal Unit CornerStyle
		{
			get { return this.GetUnit("CornerStyle"); }
			set { this.ViewState["CornerStyle"] = value; }
		}

		internal Unit RoundedCornerBottomLeft
		{
			get { return this.GetUnit("RoundedCornerBottomLeft"); }
			set { this.ViewState["RoundedCornerBottomLeft"] = value; }
		}

		internal Unit RoundedCornerBottomRight
		{
			get { return this.GetUnit("RoundedCornerBottomRight"); }
			set { this.ViewState["RoundedCornerBottomRight"] = value; }
		}

		/// <summary>
		/// The style names a CSS class of the page (custom appearance with a class name): the class stands for it.
		/// </summary>
		internal bool Z()
		{
			return this.IsCachedCssStyle();
		}

		/// <summary>
		/// The style is a CSS class of the page, so neither its rules nor its view state are written.
		/// </summary>
		internal bool isRegisteredStyleClass()
		{
			return this.IsCachedCssStyle();
		}

		private bool isDynamic;

		/// <summary>
		/// The style is made while rendering (a cell's look worked out from its row and column) rather than set by
		/// the page.
		/// </summary>
		internal bool IsDynamic
		{
			get { return this.isDynamic; }
			set { this.isDynamic = value; }
		}

		/// <summary>
		/// The style as the body of a CSS rule.
		/// </summary>
		internal string ToStyleString()
		{
			return "{" + this.GetCss() + "}";
		}

		/// <summary>
		/// The colours of the style as the body of a CSS rule, for the selected state of a class.
		/// </summary>
		internal string ToSelectedStyleString()
		{
			return "{" + this.GetColorsCss() + "}";
		}

		private string SideColor(Color side)
		{
			return ColorTranslator.ToHtml(side.IsEmpty ? this.BorderColor : side);
		}

		private string SideWidth(Unit side)
		{
			return (side.IsEmpty ? this.BorderWidth : side).ToString();
		}

		/// <summary>
		/// The colour of one border side in HTML form, falling back to the border colour.
		/// </summary>
		internal string BorderLeftColorString
		{
			get { return this.SideColor(this.BorderLeftColor); }
		}

		internal string BorderTopColorString
		{
			get { return this.SideColor(this.BorderTopColor); }
		}

		internal string BorderRightColorString
		{
			get { return this.SideColor(this.BorderRightColor); }
		}

		/// <summary>
		/// The back colour of a group row in the Outlook 2003 look, in HTML form: the style's own (the grid sets the
		/// look's colours on its group row style).
		/// </summary>
		internal string OutlookBackColorString
		{
			get { return ColorTranslator.ToHtml(this.BackColor); }
		}

		/// <summary>
		/// The four border colours (top, right, bottom, left), each side falling back to the border colour.
		/// </summary>
		internal string BorderColors
		{
			get { return string.Join(" ", new string[] { this.SideColor(this.BorderTopColor), this.SideColor(this.BorderRightColor), this.SideColor(this.BorderBottomColor), this.SideColor(this.BorderLeftColor) }); }
		}

		/// <summary>
		/// The four border widths (top, right, bottom, left), each side falling back to the border width.
		/// </summary>
		internal string BorderWidths
		{
			get { return string.Join(" ", new string[] { this.SideWidth(this.BorderTopWidth), this.SideWidth(this.BorderRightWidth), this.SideWidth(Unit.Empty), this.SideWidth(this.BorderLeftWidth) }); }
		}

		/// <summary>
		/// The border style in CSS form; an unset style draws solid borders.
		/// </summary>
		internal string BorderStyles
		{
			get { return this.BorderStyle == System.Web.UI.WebControls.BorderStyle.NotSet ? "solid" : this.BorderStyle.ToString().ToLowerInvariant(); }
		}

		internal string BorderBottoms
		{
			get { return this.BorderStyles; }
		}

		/// <summary>
		/// The grid that owns the style.
		/// </summary>
		internal GridEX R()
		{
			return this.GetGridEX();
		}

		internal bool y()
		{
			return this.IsOwnedByCollection();
		}

		internal string i()
		{
			return this.BorderLeft;
		}

		internal string l()
		{
			return this.BorderRight;
		}

		internal Color B()
		{
			return this.GetDefaultBackColor();
		}

		internal string ac()
		{
			return this.GetCss();
		}

		/// <summary>
		/// The style's CSS text, without its borders when asked.
		/// </summary>
		internal string b(bool excludeBorders)
		{
			return this.GetCss(excludeBorders);
		}

		/// <summary>
		/// The style's CSS text under a down-level visual style: its colours, font and listed attributes.
		/// </summary>
		internal string GetDownLevelCssText()
		{
			return this.GetRowCss();
		}

		/// <summary>
		/// The colours of the style as CSS text, with the default back colour of its kind.
		/// </summary>
		internal string GetColorsCssText()
		{
			return this.GetColorsCss(false, this.GetDefaultBackColor());
		}

		/// <summary>
		/// The style sets a back colour of its own.
		/// </summary>
		internal bool HasOwnBackColor()
		{
			return !this.BackColor.IsEmpty;
		}

		/// <summary>
		/// Whether the style's back colour goes into its CSS text.
		/// </summary>
		internal bool BackColorInCssText
		{
			get { return this.UseDefaultStyle; }
			set { this.UseDefaultStyle = value; }
		}

		/// <summary>
		/// The group row draws the group border of its visual style (Outlook 2003).
		/// </summary>
		internal bool DrawsGroupBorder
		{
			get { return this.HasGroupBorder; }
			set { this.HasGroupBorder = value; }
		}

		/// <summary>
		/// The style has a border on the top (HasTopBorder), bottom (HasBottomBorder), left (HasLeftBorder) or right (HasRightBorder) side.
		/// </summary>
		internal bool HasTopBorder()
		{
			return this.BorderTop.Length > 0 || !this.BorderTopWidth.IsEmpty;
		}

		internal bool HasBottomBorder()
		{
			return this.BorderBottom.Length > 0;
		}

		internal bool HasLeftBorder()
		{
			return this.BorderLeft.Length > 0 || !this.BorderLeftWidth.IsEmpty;
		}

		internal bool HasRightBorder()
		{
			return this.BorderRight.Length > 0 || !this.BorderRightWidth.IsEmpty;
		}

		/// <summary>
		/// The width of the top (GetTopBorderWidth), bottom (GetBottomBorderWidth) and right (GetRightBorderWidth) border, falling back to the border width.
		/// </summary>
		internal string GetTopBorderWidth()
		{
			return this.SideWidth(this.BorderTopWidth);
		}

		internal string GetBottomBorderWidth()
		{
			return this.SideWidth(Unit.Empty);
		}

		internal string GetRightBorderWidth()
		{
			return this.SideWidth(this.BorderRightWidth);
		}

		internal static void a(System.Web.UI.HtmlTextWriter writer, GridEXFormatStyle style)
		{
			AddStyleAttributesToRender(writer, style);
		}

		internal void c(System.Web.UI.HtmlTextWriter writer)
		{
			this.AddAttributesToRender(writer);
		}

		internal void c(System.Web.UI.HtmlTextWriter writer, bool useCssClassOnly)
		{
			this.AddAttributesToRender(writer, useCssClassOnly);
		}
	}
}
