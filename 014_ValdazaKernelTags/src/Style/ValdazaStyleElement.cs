/*
 * Defines a style element that holds appearance settings for a Valdaza element: colors, fonts,
 * text alignment, sizes, padding, margins, borders, shadows and table caption, footer and row
 * colors. A nested Factory, created once as the static FACTORY, builds one UbiValdazaProperty
 * descriptor per setting and creates new elements through CreateObject. Each element keeps its own
 * backing field per setting. Free-form settings are strings, and settings with a fixed set of
 * choices are nullable enums, where null means no choice was made. Compilation and operation
 * propagation are handed straight to the base element.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Sage.Shared.Core;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Tags.Enum;
using Ubiquis.Desktop.Design;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Domains;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Valdaza.Kernel.Tags.Style
{
	/// <summary>
	/// The only state this element adds is the style values below. Its own behaviour is limited to
	/// reporting the style resource type and editability; compile and operation calls go unchanged
	/// to ValdazaElement.
	/// </summary>
	public sealed class ValdazaStyleElement
		: ValdazaElement
	{
		/// <summary>
		/// Every instance is bound to the static FACTORY, so all style elements built this way
		/// share the same property descriptors. The parent is passed unchanged to the base
		/// constructor. C# runs static field initializers before the static field is first read, so
		/// FACTORY is already set when this base call reads it.
		/// </summary>
		public ValdazaStyleElement(object parent)
			: base(FACTORY, parent)
		{}

		/// <summary>
		/// This element is used to prescribe appearance of 
		/// a Valdaza Element.
		/// </summary>


		public static ValdazaStyleElement.Factory FACTORY
			= new ValdazaStyleElement.Factory
				("ValdazaStyleElement",
				 "styleElement",
				 "valdaza-style",
				 typeof(ValdazaStyleElement));

		/// <summary>
		/// Describes the style element type to the kernel. Its name, tag name, tag prefix and .NET
		/// type go to the base factory, and its constructor creates the descriptor for every style
		/// setting.
		/// </summary>
		[GlobalizedObject("Valdaza.Kernel.Tags.Style.ValdazaStyleStringsBase")]
		public class Factory
			: ValdazaElement.Factory
		{
			/// <summary>
			/// Each descriptor gets this factory as owner, a camel-case name that matches the
			/// element property (fontSize for FontSize), a second name and a domain. The second
			/// name is usually hyphenated (font-size), but some color settings use a lower-case
			/// form without hyphens (bgcolor). Settings backed by a nullable enum get an enum
			/// domain made from that enum type. Every other setting uses the default string domain.
			/// </summary>
			public Factory(string name, String valdazaTagName, String valdazaTagPrefix, Type tp)
				: base(name, valdazaTagName, valdazaTagPrefix, tp)
			{
				// Align and TextAlign both build their domain from ValdazaAlignEnum, so both offer
				// the same set of choices. Every enum domain in this constructor is made with the
				// same true argument.
				AlignProperty = new UbiValdazaProperty(this, "align", "align",
												   UbiCSharpEnum.Domain.MakeDomain(
													typeof(ValdazaAlignEnum), true));

				ValignProperty = new UbiValdazaProperty(this, "valign", "vAlign",
													UbiCSharpEnum.Domain.MakeDomain(
													 typeof(ValdazaVAlignEnum), true));

				// Color descriptors use the string domain rather than an enum, so a color is kept
				// as free text, matching the string Color property further down.
				ColorProperty = new UbiValdazaProperty(this, "color", "color", UbiString.DefaultDomain);

				BgColorProperty = new UbiValdazaProperty(this, "bgColor", "bgcolor", UbiString.DefaultDomain);

				FontFamilyProperty = new UbiValdazaProperty(this, "fontFamily", "font-family", UbiString.DefaultDomain);

				FontSizeProperty = new UbiValdazaProperty(this, "fontSize", "font-size", UbiString.DefaultDomain);

				// FontStyle and CaptionFontStyle share ValdazaFontStyleEnum. FontWeight,
				// FontUnderline and their caption counterparts share enums in the same way below.
				FontStyleProperty = new UbiValdazaProperty(this, "fontStyle", "font-style",
													   UbiCSharpEnum.Domain.MakeDomain(
														typeof(ValdazaFontStyleEnum), true));


				FontWeightProperty = new UbiValdazaProperty(this, "fontWeight", "font-weight",
														UbiCSharpEnum.Domain.MakeDomain(
														 typeof(ValdazaFontWeightEnum), true));


				FontUnderlineProperty = new UbiValdazaProperty(this, "fontUnderline", "font-underline",
														   UbiCSharpEnum.Domain.MakeDomain(
															typeof(ValdazaTextDecorationEnum), true));

				TextIndentProperty = new UbiValdazaProperty(this, "textIndent", "text-indent", UbiString.DefaultDomain);

				TextAlignProperty = new UbiValdazaProperty(this, "textAlign", "text-align",
													   UbiCSharpEnum.Domain.MakeDomain(
														typeof(ValdazaAlignEnum), true));

				// The camel-case name keeps the capital G of the property, backGroundImage, while
				// the second name is the plain hyphenated background-image. The same pairing is
				// used for backGroundRepeat and backGroundPosition.
				BackGroundImageProperty = new UbiValdazaProperty(this,
															 "backGroundImage", "background-image", UbiString.DefaultDomain);

				BackGroundRepeatProperty = new UbiValdazaProperty(this, "backGroundRepeat", "background-repeat",
															  UbiCSharpEnum.Domain.MakeDomain(
																typeof(ValdazaBackgroundRepeatEnum), true));

				LineHeightProperty = new UbiValdazaProperty(this, "lineHeight", "line-height", UbiString.DefaultDomain);

				WidthProperty = new UbiValdazaProperty(this, "width", "width", UbiString.DefaultDomain);

				HeightProperty = new UbiValdazaProperty(this, "height", "height", UbiString.DefaultDomain);

				// Caption, footer and row color settings use lower-case second names without
				// hyphens (captionbgcolor). The caption font settings after them are hyphenated
				// instead (caption-font-family).
				CaptionBgColorProperty = new UbiValdazaProperty(this, "captionBgColor", "captionbgcolor", UbiString.DefaultDomain);

				CaptionColorProperty = new UbiValdazaProperty(this, "captionColor", "captioncolor", UbiString.DefaultDomain);

				CaptionFontFamilyProperty = new UbiValdazaProperty(this, "captionFontFamily", "caption-font-family", UbiString.DefaultDomain);

				CaptionFontSizeProperty = new UbiValdazaProperty(this, "captionFontSize", "caption-font-size", UbiString.DefaultDomain);

				CaptionFontStyleProperty = new UbiValdazaProperty(this, "captionFontStyle", "caption-font-style",
															  UbiCSharpEnum.Domain.MakeDomain(
																typeof(ValdazaFontStyleEnum), true));

				CaptionFontWeightProperty = new UbiValdazaProperty(this, "captionFontWeight", "caption-font-weight",
															   UbiCSharpEnum.Domain.MakeDomain(
																typeof(ValdazaFontWeightEnum), true));

				CaptionFontUnderlineProperty = new UbiValdazaProperty(this, "captionFontUnderline", "caption-font-underline",
																  UbiCSharpEnum.Domain.MakeDomain(
																	typeof(ValdazaTextDecorationEnum), true));

				FooterBgColorProperty = new UbiValdazaProperty(this, "footerBgColor", "footerbgcolor", UbiString.DefaultDomain);

				FooterColorProperty = new UbiValdazaProperty(this, "footerColor", "footercolor", UbiString.DefaultDomain);

				AlternateRowBgColorProperty = new UbiValdazaProperty(this, "alternateRowBgColor", "alternaterowbgcolor", UbiString.DefaultDomain);

				AlternateRowColorProperty = new UbiValdazaProperty(this, "alternateRowColor", "alternaterowcolor", UbiString.DefaultDomain);

				StandardRowBgColorProperty = new UbiValdazaProperty(this, "standardRowBgColor", "standardrowbgcolor", UbiString.DefaultDomain);

				StandardRowColorProperty = new UbiValdazaProperty(this, "standardRowColor", "standardrowcolor", UbiString.DefaultDomain);

				// Position gets a descriptor like every other setting, even though its element
				// property is hidden from property browsers by Browsable(false).
				PositionProperty = new UbiValdazaProperty(this, "position", "position", UbiString.DefaultDomain);

				// The padding shorthand and each of its four sides are separate descriptors.
				// Nothing here derives a side from the shorthand or merges them, so all five can
				// hold independent values.
				PaddingProperty = new UbiValdazaProperty(this, "padding", "padding", UbiString.DefaultDomain);

				PaddingLeftProperty = new UbiValdazaProperty(this, "paddingLeft", "padding-left", UbiString.DefaultDomain);

				PaddingRightProperty = new UbiValdazaProperty(this, "paddingRight", "padding-right", UbiString.DefaultDomain);

				PaddingTopProperty = new UbiValdazaProperty(this, "paddingTop", "padding-top", UbiString.DefaultDomain);

				PaddingBottomProperty = new UbiValdazaProperty(this, "paddingBottom", "padding-bottom", UbiString.DefaultDomain);

				// Border and its four sides, like margin below, are registered as independent
				// string settings, with no link between shorthand and sides.
				BorderProperty = new UbiValdazaProperty(this, "border", "border", UbiString.DefaultDomain);

				MarginProperty = new UbiValdazaProperty(this, "margin", "margin", UbiString.DefaultDomain);

				MarginLeftProperty = new UbiValdazaProperty(this, "marginLeft", "margin-left", UbiString.DefaultDomain);

				MarginRightProperty = new UbiValdazaProperty(this, "marginRight", "margin-right", UbiString.DefaultDomain);

				MarginTopProperty = new UbiValdazaProperty(this, "marginTop", "margin-top", UbiString.DefaultDomain);

				MarginBottomProperty = new UbiValdazaProperty(this, "marginBottom", "margin-bottom", UbiString.DefaultDomain);

				BorderColorProperty = new UbiValdazaProperty(this, "borderColor", "border-color", UbiString.DefaultDomain);

				BorderTopProperty = new UbiValdazaProperty(this, "borderTop", "border-top", UbiString.DefaultDomain);

				BorderBottomProperty = new UbiValdazaProperty(this, "borderBottom", "border-bottom", UbiString.DefaultDomain);

				BorderLeftProperty = new UbiValdazaProperty(this, "borderLeft", "border-left", UbiString.DefaultDomain);

				BorderRightProperty = new UbiValdazaProperty(this, "borderRight", "border-right", UbiString.DefaultDomain);

				BorderRadiusProperty = new UbiValdazaProperty(this, "borderRadius", "border-radius", UbiString.DefaultDomain);

				TextShadowProperty = new UbiValdazaProperty(this, "textShadow", "text-shadow", UbiString.DefaultDomain);

				BoxShadowProperty = new UbiValdazaProperty(this, "boxShadow", "box-shadow", UbiString.DefaultDomain);

				// BackGroundPosition is assigned last, after the shadow descriptors. Apart from
				// BackGroundRepeat, it is the only background setting with an enum domain.
				BackGroundPositionProperty = new UbiValdazaProperty(this,
															 "backGroundPosition", "background-position", UbiCSharpEnum.Domain.MakeDomain(
																typeof(ValdazaBackgroundPositionEnum), true));
			}

			/// <summary>
			/// Readonly descriptors, assigned once in the constructor above. Because elements bind
			/// to the single FACTORY instance, every element created through it sees these same
			/// descriptor objects.
			/// </summary>
			public readonly UbiValdazaProperty AlignProperty;

			public readonly UbiValdazaProperty ValignProperty;

			public readonly UbiValdazaProperty ColorProperty;

			public readonly UbiValdazaProperty BgColorProperty;

			public readonly UbiValdazaProperty FontFamilyProperty;

			public readonly UbiValdazaProperty FontSizeProperty;

			public readonly UbiValdazaProperty FontStyleProperty;

			public readonly UbiValdazaProperty FontWeightProperty;

			public readonly UbiValdazaProperty FontUnderlineProperty;

			public readonly UbiValdazaProperty TextIndentProperty;

			public readonly UbiValdazaProperty TextAlignProperty;

			public readonly UbiValdazaProperty BackGroundImageProperty;

			public readonly UbiValdazaProperty BackGroundRepeatProperty;

			public readonly UbiValdazaProperty LineHeightProperty;

			public readonly UbiValdazaProperty WidthProperty;

			public readonly UbiValdazaProperty HeightProperty;

			public readonly UbiValdazaProperty CaptionBgColorProperty;

			public readonly UbiValdazaProperty CaptionColorProperty;

			public readonly UbiValdazaProperty CaptionFontFamilyProperty;

			public readonly UbiValdazaProperty CaptionFontSizeProperty;

			public readonly UbiValdazaProperty CaptionFontStyleProperty;

			public readonly UbiValdazaProperty CaptionFontWeightProperty;

			public readonly UbiValdazaProperty CaptionFontUnderlineProperty;

			public readonly UbiValdazaProperty FooterBgColorProperty;

			public readonly UbiValdazaProperty FooterColorProperty;

			public readonly UbiValdazaProperty AlternateRowBgColorProperty;

			public readonly UbiValdazaProperty AlternateRowColorProperty;

			public readonly UbiValdazaProperty StandardRowBgColorProperty;

			public readonly UbiValdazaProperty StandardRowColorProperty;

			public readonly UbiValdazaProperty PositionProperty;

			public readonly UbiValdazaProperty PaddingProperty;

			public readonly UbiValdazaProperty PaddingLeftProperty;

			public readonly UbiValdazaProperty PaddingRightProperty;

			public readonly UbiValdazaProperty PaddingTopProperty;

			public readonly UbiValdazaProperty PaddingBottomProperty;

			public readonly UbiValdazaProperty BorderProperty;

			public readonly UbiValdazaProperty MarginProperty;

			public readonly UbiValdazaProperty MarginLeftProperty;

			public readonly UbiValdazaProperty MarginRightProperty;

			public readonly UbiValdazaProperty MarginTopProperty;

			public readonly UbiValdazaProperty MarginBottomProperty;

			public readonly UbiValdazaProperty BorderColorProperty;

			public readonly UbiValdazaProperty BorderTopProperty;

			public readonly UbiValdazaProperty BorderBottomProperty;

			public readonly UbiValdazaProperty BorderLeftProperty;

			public readonly UbiValdazaProperty BorderRightProperty;

			public readonly UbiValdazaProperty BorderRadiusProperty;

			/// <summary>
			/// BoxShadow is declared before TextShadow here, the reverse of their assignment order
			/// in the constructor. Each field is assigned by name, so this order has no effect.
			/// </summary>
			public readonly UbiValdazaProperty BoxShadowProperty;

			public readonly UbiValdazaProperty TextShadowProperty;

			public readonly UbiValdazaProperty BackGroundPositionProperty;


			/// <summary>
			/// Builds a new element under the given parent. The new element's constructor binds it
			/// to the static FACTORY rather than to the factory instance this method is called on.
			/// </summary>
			public override UbiSerializableObject CreateObject(object parent)
			{
				return (new ValdazaStyleElement(parent));
			}

			/// <summary>
			/// At factory level this reports false, while each element's IsElementEditable reports
			/// true. These are two separate flags, and this value is not read by the element's
			/// property.
			/// </summary>
			public override bool IsEditEnabled
			{
				get { return false; }
			}

			/// <summary>
			/// Reports the factory as not abstract, so it is marked as producing concrete elements
			/// through CreateObject.
			/// </summary>
			public override bool IsAbstract
			{
				get { return false; }
			}
		}

		#region Main Properties

		/// <summary>
		/// String backing fields start as null, meaning the setting was never given. Setters store
		/// whatever arrives with no parsing, trimming or unit check, so values like "12px", "red",
		/// an empty string or null are all kept as is.
		/// </summary>
		private string _color;

		private string _bgColor;

		private string _fontFamily;

		private string _fontSize;

		private string _textIndent;

		private string _backGroundImage;

		private string _lineHeight;

		private string _width;

		private string _height;

		private string _captionBgColor;

		private string _captionColor;

		private string _captionFontFamily;

		private string _captionFontSize;

		private string _footerBgColor;

		private string _footerColor;

		private string _alternateRowBgColor;

		private string _alternateRowColor;

		private string _standardRowBgColor;

		private string _standardRowColor;

		private string _position;

		private string _padding;

		private string _paddingLeft;

		private string _paddingRight;

		private string _paddingTop;

		private string _paddingBottom;

		private string _border;

		private string _borderRadius;

		private string _boxShadow;

		private string _textShadow;

		private string _margin;

		private string _marginLeft;

		private string _marginRight;

		private string _marginTop;

		private string _marginBottom;

		private string _borderColor;

		private string _borderTop;

		private string _borderBottom;

		private string _borderLeft;

		private string _borderRight;

		/// <summary>
		/// Enum-backed settings are nullable so that null can stand for no choice. The explicit
		/// null initializers match the default value of a nullable field.
		/// </summary>
		private ValdazaAlignEnum? _align = null;

		private ValdazaVAlignEnum? _valign = null;

		private ValdazaFontStyleEnum? _fontStyle = null;

		private ValdazaFontWeightEnum? _fontWeight = null;

		private ValdazaTextDecorationEnum? _fontUnderline = null;

		private ValdazaAlignEnum? _textAlign = null;

		private ValdazaBackgroundRepeatEnum? _backGroundRepeat = null;

		private ValdazaFontStyleEnum? _captionFontStyle = null;

		private ValdazaFontWeightEnum? _captionFontWeight = null;

		private ValdazaTextDecorationEnum? _captionFontUnderline = null;

		private ValdazaBackgroundPositionEnum? _backGroundPosition = null;





		#endregion

		#region Format Properties

		/// <summary>
		/// Category groups these properties in a PropertyGrid; the categories used below are
		/// Position, Format, TableLook, TableSize and TableFormat. UbiNullEnumConverter is attached
		/// to every nullable enum property in this region.
		/// </summary>
		[Category("Position")]
		[TypeConverter(typeof (UbiNullEnumConverter))]
		public ValdazaAlignEnum? Align
		{
			get { return _align; }
			set { _align = value; }
		}

		[Category("Position")]
		[TypeConverter(typeof(UbiNullEnumConverter))]
		public ValdazaVAlignEnum? Valign
		{
			get { return _valign; }
			set { _valign = value; }
		}

		/// <summary>
		/// UbiColorEditor is registered as the design-time editor, but the stored value stays a
		/// plain string rather than a System.Drawing.Color.
		/// </summary>
		[Editor(typeof (UbiColorEditor), typeof (UITypeEditor))]
		[Category("Format")]
		public string Color
		{
			get { return _color; }
			set { _color = value; }
		}

		[Editor(typeof (UbiColorEditor), typeof (UITypeEditor))]
		[Category("Format")]
		public string BgColor
		{
			get { return _bgColor; }
			set { _bgColor = value; }
		}

		/// <summary>
		/// A drop-down editor is paired with an editable drop-down converter here, as for FontSize
		/// and the caption font settings. Attribute order differs between these properties, which
		/// has no effect.
		/// </summary>
		[Category("Format")]
		[Editor(typeof(UbiDropDownEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(UbiEditableDropDownConverter))]
		public string FontFamily
		{
			get { return _fontFamily; }
			set { _fontFamily = value; }
		}

		[Category("Format")]
		[TypeConverter(typeof(UbiEditableDropDownConverter))]
		[Editor(typeof(UbiDropDownEditor), typeof(UITypeEditor))]
		public string FontSize
		{
			get { return _fontSize; }
			set { _fontSize = value; }
		}

		[Category("Format")]
		[TypeConverter(typeof(UbiNullEnumConverter))]
		public ValdazaFontStyleEnum? FontStyle
		{
			get { return _fontStyle; }
			set { _fontStyle = value; }
		}

		[TypeConverter(typeof(UbiNullEnumConverter))]
		[Category("Format")]
		public ValdazaFontWeightEnum? FontWeight
		{
			get { return _fontWeight; }
			set { _fontWeight = value; }
		}

		[TypeConverter(typeof(UbiNullEnumConverter))]
		[Category("Format")]
		public ValdazaTextDecorationEnum? FontUnderline
		{
			get { return _fontUnderline; }
			set { _fontUnderline = value; }
		}

		/// <summary>
		/// TextIndent has no special editor or converter, so it is edited as free text.
		/// </summary>
		[Category("Format")]
		public string TextIndent
		{
			get { return _textIndent; }
			set { _textIndent = value; }
		}

		[Category("Format")]
		[TypeConverter(typeof(UbiNullEnumConverter))]
		public ValdazaAlignEnum? TextAlign
		{
			get { return _textAlign; }
			set { _textAlign = value; }
		}

		[Category("Format")]
		public string TextShadow
		{
			get { return _textShadow; }
			set { _textShadow = value; }
		}

		/// <summary>
		/// UbiFileEditor is only the design-time editor. The value is still stored as an unchecked
		/// string, whether or not it names an existing file.
		/// </summary>
		[Category("TableLook")]
		[Editor(typeof (UbiFileEditor), typeof (UITypeEditor))]
		public string BackGroundImage
		{
			get { return _backGroundImage; }
			set { _backGroundImage = value; }
		}

		[Category("TableLook")]
		[TypeConverter(typeof (UbiNullEnumConverter))]
		public ValdazaBackgroundRepeatEnum? BackGroundRepeat
		{
			get { return _backGroundRepeat; }
			set { _backGroundRepeat = value; }
		}

		/// <summary>
		/// Line height, width and height are kept as strings, so units such as "100%" or "20px"
		/// pass through unchanged.
		/// </summary>
		[Category("TableSize")]
		public string LineHeight
		{
			get { return _lineHeight; }
			set { _lineHeight = value; }
		}

		[Category("TableSize")]
		public string Width
		{
			get { return _width; }
			set { _width = value; }
		}

		[Category("TableSize")]
		public string Height
		{
			get { return _height; }
			set { _height = value; }
		}

		[Category("TableLook")]
		[Editor(typeof (UbiColorEditor), typeof (UITypeEditor))]
		public string CaptionBgColor
		{
			get { return _captionBgColor; }
			set { _captionBgColor = value; }
		}

		[Category("TableLook")]
		[Editor(typeof (UbiColorEditor), typeof (UITypeEditor))]
		public string CaptionColor
		{
			get { return _captionColor; }
			set { _captionColor = value; }
		}

		[TypeConverter(typeof(UbiEditableDropDownConverter))]
		[Editor(typeof(UbiDropDownEditor), typeof(UITypeEditor))]
		[Category("TableFormat")]
		public string CaptionFontFamily
		{
			get { return _captionFontFamily; }
			set { _captionFontFamily = value; }
		}

		[TypeConverter(typeof(UbiEditableDropDownConverter))]
		[Editor(typeof(UbiDropDownEditor), typeof(UITypeEditor))]
		[Category("TableFormat")]
		public string CaptionFontSize
		{
			get { return _captionFontSize; }
			set { _captionFontSize = value; }
		}

		/// <summary>
		/// Caption font style, weight and underline reuse the same enums and converter as the main
		/// font settings but keep separate backing fields, so caption and body text can differ.
		/// </summary>
		[Category("TableFormat")]
		[TypeConverter(typeof(UbiNullEnumConverter))]
		public ValdazaFontStyleEnum? CaptionFontStyle
		{
			get { return _captionFontStyle; }
			set { _captionFontStyle = value; }
		}

		[Category("TableFormat")]
		[TypeConverter(typeof(UbiNullEnumConverter))]
		public ValdazaFontWeightEnum? CaptionFontWeight
		{
			get { return _captionFontWeight; }
			set { _captionFontWeight = value; }
		}

		[Category("TableFormat")]
		[TypeConverter(typeof(UbiNullEnumConverter))]
		public ValdazaTextDecorationEnum? CaptionFontUnderline
		{
			get { return _captionFontUnderline; }
			set { _captionFontUnderline = value; }
		}

		[Category("TableLook")]
		[Editor(typeof (UbiColorEditor), typeof (UITypeEditor))]
		public string FooterBgColor
		{
			get { return _footerBgColor; }
			set { _footerBgColor = value; }
		}

		[Editor(typeof (UbiColorEditor), typeof (UITypeEditor))]
		[Category("TableLook")]
		public string FooterColor
		{
			get { return _footerColor; }
			set { _footerColor = value; }
		}

		[Editor(typeof (UbiColorEditor), typeof (UITypeEditor))]
		[Category("TableLook")]
		public string AlternateRowBgColor
		{
			get { return _alternateRowBgColor; }
			set { _alternateRowBgColor = value; }
		}

		[Editor(typeof (UbiColorEditor), typeof (UITypeEditor))]
		[Category("TableLook")]
		public string AlternateRowColor
		{
			get { return _alternateRowColor; }
			set { _alternateRowColor = value; }
		}

		[Category("TableLook")]
		[Editor(typeof (UbiColorEditor), typeof (UITypeEditor))]
		public string StandardRowBgColor
		{
			get { return _standardRowBgColor; }
			set { _standardRowBgColor = value; }
		}

		[Editor(typeof (UbiColorEditor), typeof (UITypeEditor))]
		[Category("TableLook")]
		public string StandardRowColor
		{
			get { return _standardRowColor; }
			set { _standardRowColor = value; }
		}

		/// <summary>
		/// Browsable(false) hides this property from property browsers. It can still be read and
		/// written from code, and it still has a descriptor in the factory.
		/// </summary>
		[Category("Format")]
		[Browsable(false)]
		public string Position
		{
			get { return _position; }
			set { _position = value; }
		}

		[Category("Format")]
		public string Padding
		{
			get { return _padding; }
			set { _padding = value; }
		}

		[Category("Format")]
		public string PaddingLeft
		{
			get { return _paddingLeft; }
			set { _paddingLeft = value; }
		}

		[Category("Format")]
		public string PaddingRight
		{
			get { return _paddingRight; }
			set { _paddingRight = value; }
		}

		[Category("Format")]
		public string PaddingTop
		{
			get { return _paddingTop; }
			set { _paddingTop = value; }
		}

		[Category("Format")]
		public string PaddingBottom
		{
			get { return _paddingBottom; }
			set { _paddingBottom = value; }
		}

		/// <summary>
		/// Border is grouped under TableSize, while Padding is under Format and Margin under
		/// Position. The groups only affect where each property appears in a property grid.
		/// </summary>
		[Category("TableSize")]
		public string Border
		{
			get { return _border; }
			set { _border = value; }
		}

		/// <summary>
		/// The margin shorthand and its four sides are stored independently. Setting Margin leaves
		/// MarginLeft and the other sides as they were.
		/// </summary>
		[Category("Position")]
		public string Margin
		{
			get { return _margin; }
			set { _margin = value; }
		}

		[Category("Position")]
		public string MarginLeft
		{
			get { return _marginLeft; }
			set { _marginLeft = value; }
		}

		[Category("Position")]
		public string MarginRight
		{
			get { return _marginRight; }
			set { _marginRight = value; }
		}

		[Category("Position")]
		public string MarginTop
		{
			get { return _marginTop; }
			set { _marginTop = value; }
		}

		[Category("Position")]
		public string MarginBottom
		{
			get { return _marginBottom; }
			set { _marginBottom = value; }
		}

		[Editor(typeof (UbiColorEditor), typeof (UITypeEditor))]
		[Category("TableSize")]
		public string BorderColor
		{
			get { return _borderColor; }
			set { _borderColor = value; }
		}

		[Category("TableSize")]
		public string BorderTop
		{
			get { return _borderTop; }
			set { _borderTop = value; }
		}

		[Category("TableSize")]
		public string BorderBottom
		{
			get { return _borderBottom; }
			set { _borderBottom = value; }
		}

		[Category("TableSize")]
		public string BorderLeft
		{
			get { return _borderLeft; }
			set { _borderLeft = value; }
		}

		[Category("TableSize")]
		public string BorderRight
		{
			get { return _borderRight; }
			set { _borderRight = value; }
		}

		[Category("TableSize")]
		public string BorderRadius
		{
			get { return _borderRadius; }
			set { _borderRadius = value; }
		}

		[Category("TableSize")]
		public string BoxShadow
		{
			get { return _boxShadow; }
			set { _boxShadow = value; }
		}

		/// <summary>
		/// This is the only TableLook property with an enum converter besides BackGroundRepeat. A
		/// null value means no position was chosen.
		/// </summary>
		[TypeConverter(typeof(UbiNullEnumConverter))]
		[Category("TableLook")]
		public ValdazaBackgroundPositionEnum? BackGroundPosition
		{
			get { return _backGroundPosition; }
			set { _backGroundPosition = value; }
		}


		#endregion

		#region Expression 


		/// <summary>
		/// Compile StyleElement relationships
		/// </summary>
		/// <param name="compileContext">The compile context</param>
		protected override void CompileExpression(
			ProgCompileContext compileContext)
		{
			// Only delegates to ValdazaElement, so compiling a style element is exactly the base
			// behaviour. None of the style values above are read here.
			base.CompileExpression(compileContext);
		}

		/// <summary> Perform Operation on the Expression </summary>
		/// <param name="operation">(Operation)</param>
		/// <param name="parameter">(OperationParameter)</param>
		/// <returns>(bool)</returns>
		public override bool PropagateOperationToExpression(
			UbiOperation operation,
			UbiOperationParameter parameter)
		{
			// Because result starts as true, the && always evaluates the base call, and the method
			// returns exactly the base result. If further checks were chained with &&, they would
			// be skipped once an earlier one returned false.
			bool result = true;
			result = result && base.PropagateOperationToExpression(
								  operation,
								  parameter);
			return result;
		}

		[Browsable(false),
		ReadOnly(true)]
		public override bool IsElementEditable
		{
			// Always reports true. Browsable(false) and ReadOnly(true) keep this flag out of
			// property browsers and away from edits there.
			get { return true;  }
		}

		public override string ResourceType
		{
			// Returns the shared style resource constant, so every style element reports the same
			// resource type regardless of its values.
			get { return ValdazaResourceStrings.STYLE_RESOURCE; }
		}

		#endregion
	}
}
