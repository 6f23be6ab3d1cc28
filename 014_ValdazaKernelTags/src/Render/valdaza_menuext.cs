/*
 * Defines a menu render element and its factory, which maps each menu setting to a tag attribute
 * and gives the element editable properties. Each setting arrives as text through a string
 * property, is stored in an object field via Parse, and is turned back into text via Format.
 * CompileExpression then replaces each stored value with its compiled form, and the Get methods
 * evaluate that form against a ProgEvalContext, with a fixed default for some settings when
 * nothing was set. XSpace and YSpace are the exception: they are held and returned as plain
 * strings. GetMenuTree builds the menu Tree from the element's resource, or from its data source
 * when there is no resource.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;

using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreEnums;

using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Resource;

using Ubiquis.Kernel.Meta;
using Ubiquis.Desktop.Design;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;


using Sage.Shared.Core;

using Valdaza.Kernel.Tags.Menu;
using Valdaza.Kernel.Tags.Menu.Helpers;
using Valdaza.Kernel.Tools.Collection;

namespace Valdaza.Kernel.Tags.Render
{
    #region valdaza_menuext
    /// <summary>
	///  Menu Element
	/// </summary>
	public sealed class valdaza_menuext : ValdazaRenderChainedElement					// AJAX
	{

        /// <summary>
        /// Names the kind of sub-resource this element works with; it always returns the menu
        /// resource constant and does not depend on any attribute.
        /// </summary>
        public override string SubResourceType
        {
            get
            {
                return ValdazaResourceStrings.MENU_RESOURCE;
            }
        }

		#region Property Members
		/// <summary>
		/// Setting storage. Each field starts null, is filled by Parse when its string property is
		/// set, and is overwritten with the result of Compile in CompileExpression. A null field
		/// therefore means the attribute was never given, and several Get methods test for exactly
		/// that to pick a default.
		/// </summary>
		private object _menuType;
		private object _mode;
		private object _fontFamily;
		private object _fontSize;
		private object _fontStyle;
		private object _fontWeight; 
		private object _fontUnderline;

        /// <summary>
        /// Unlike the object fields, these two keep the raw string as assigned. They are never
        /// parsed, compiled or passed to PropagateOperationToExpression, so an expression written
        /// here comes back verbatim.
        /// </summary>
        private string _xSpace;
        private string _ySpace;

		/// <summary>
		/// Text colours for top-level items and sub-items, each with normal, hover and
		/// hover-background variants; all are edited with the colour editor and evaluated as
		/// strings.
		/// </summary>
		private object _menuTextColor;
		private object _menuTextHoverColor;
		private object _menuTextHoverBgColor;
		private object _subMenuTextColor;
		private object _subMenuTextHoverColor;
		private object _subMenuTextHoverBgColor;
		
		/// <summary>
		/// Colours for the bar, its background, the left and right sides and the two border shades;
		/// they follow the same parse, compile and evaluate path as the text colours.
		/// </summary>
		private object _menuBarColor;
		private object _menuBarBgColor;
		private object _leftMenuColor;
		private object _rightMenuColor;
		private object _menuBorderDarkColor;
		private object _menuBorderLightColor;

		/// <summary>
		/// Behaviour and limit settings. Most are read back as strings, but the Get methods of the
		/// boolean settings return bool and those of the length and depth limits return int, each
		/// with its own default when unset.
		/// </summary>
		private object _menuIndent;
		private object _isMultiOpen;
		private object _imageSubKey;
		private object _imageKey;
		private object _subPage;
		private object _maxChildByLevel;
		private object _maxLength;
		private object _size;
		private object _maxNodeByDepth;
		private object _nowrap;
		private object _newCss;
		#endregion
        
        #region Factory
        /// <summary>
		/// Element Factory
		/// </summary>
		public static Factory FACTORY = new Factory("valdaza_menuext", "menuext", "valdaza-render", typeof(valdaza_menuext));

		/// <summary>
		/// Factory for this element. FACTORY registers it under the name "valdaza_menuext", the tag
		/// "menuext" and the prefix "valdaza-render". Each UbiValdazaProperty field links a
		/// property name on valdaza_menuext to the attribute name used in markup.
		/// </summary>
		[GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
		public class Factory : ValdazaRenderChainedElement.Factory
		{
			/// <summary>
			/// One descriptor per setting. They are readonly and assigned only in the constructor,
			/// so the set of attributes is fixed once the factory exists.
			/// </summary>
			public readonly UbiValdazaProperty MenuTypeProperty;
			public readonly UbiValdazaProperty ModeProperty;
			public readonly UbiValdazaProperty FontFamilyProperty;
			public readonly UbiValdazaProperty FontSizeProperty;
			public readonly UbiValdazaProperty FontStyleProperty;
			public readonly UbiValdazaProperty FontWeightProperty;
			public readonly UbiValdazaProperty FontUnderlineProperty;

			public readonly UbiValdazaProperty XSpaceProperty;
			public readonly UbiValdazaProperty YSpaceProperty;

			public readonly UbiValdazaProperty MenuTextColorProperty;
			public readonly UbiValdazaProperty MenuTextHoverColorProperty;
			public readonly UbiValdazaProperty MenuTextHoverBgColorProperty;
			public readonly UbiValdazaProperty SubMenuTextColorProperty;
			public readonly UbiValdazaProperty SubMenuTextHoverColorProperty;
			public readonly UbiValdazaProperty SubMenuTextHoverBgColorProperty;

			public readonly UbiValdazaProperty MenuBarColorProperty;
			public readonly UbiValdazaProperty MenuBarBgColorProperty;
			public readonly UbiValdazaProperty LeftMenuColorProperty;
			public readonly UbiValdazaProperty RightMenuColorProperty;
			public readonly UbiValdazaProperty MenuBorderDarkColorProperty;
			public readonly UbiValdazaProperty MenuBorderLightColorProperty;

			public readonly UbiValdazaProperty MenuIndentProperty;
			public readonly UbiValdazaProperty IsMultiOpenProperty;
			public readonly UbiValdazaProperty ImageSubKeyProperty;
			public readonly UbiValdazaProperty ImageKeyProperty;
			public readonly UbiValdazaProperty SubPageProperty;
			public readonly UbiValdazaProperty MaxChildByLevelProperty;
			public readonly UbiValdazaProperty MaxLengthProperty;
			public readonly UbiValdazaProperty SizeProperty;
			public readonly UbiValdazaProperty MaxNodeByDepthProperty;
			public readonly UbiValdazaProperty NowrapProperty;
			public readonly UbiValdazaProperty NewCssProperty;
			

			/// <summary>
			/// ctor
			/// </summary>
			/// <param name="name">element name</param>
			/// <param name="valdazaTagName">VALDAZA element name</param>
			/// <param name="valdazaTagPrefix">VALDAZA tag prefix</param>
			/// <param name="tp">TargetType of the associated AbstractXmlSerializable object</param>
			public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : 
				base(name, valdazaTagName, valdazaTagPrefix, tp)
			{
				// Arguments are the owning factory, the property name, the markup attribute name,
				// the string domain and the expression mode. For example, MenuType is written as
				// the attribute "type", and ValdazaExpressionModeEnum.Compile marks the value for
				// compilation, which matches the Compile call for _menuType in CompileExpression.
				MenuTypeProperty       = new UbiValdazaProperty(this, "menuType", "type", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Compile);
				ModeProperty           = new UbiValdazaProperty(this, "mode", "mode", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Compile);
				FontFamilyProperty     = new UbiValdazaProperty(this, "fontFamily", "font-family", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Compile);
				FontSizeProperty       = new UbiValdazaProperty(this, "fontSize", "font-size", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Compile);
				FontStyleProperty      = new UbiValdazaProperty(this, "fontStyle", "font-style", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Compile);
				FontWeightProperty     = new UbiValdazaProperty(this, "fontWeight", "font-weight", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Compile);
				FontUnderlineProperty  = new UbiValdazaProperty(this, "fontUnderline", "font-underline", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Compile);
				
				// These two descriptors omit the expression-mode argument, which agrees with
				// XSpace and YSpace being stored as plain strings and skipped by
				// CompileExpression.
				XSpaceProperty         = new UbiValdazaProperty(this, "xSpace", "xSpace", UbiString.DefaultDomain);
				YSpaceProperty         = new UbiValdazaProperty(this, "ySpace", "ySpace", UbiString.DefaultDomain);

				// Several attribute names differ from the property names. MenuTextColor is read
				// from "textColor" and SubMenuTextHoverBgColor from "subHoverBgColor", so changing
				// a string here changes what markup is recognised.
				MenuTextColorProperty           = new UbiValdazaProperty(this, "menuTextColor", "textColor", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Compile);
				MenuTextHoverColorProperty      = new UbiValdazaProperty(this, "menuTextHoverColor", "hoverColor", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Compile);
				MenuTextHoverBgColorProperty    = new UbiValdazaProperty(this, "menuTextHoverBgColor", "hoverBgColor", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Compile);
				SubMenuTextColorProperty        = new UbiValdazaProperty(this, "subMenuTextColor", "subTextColor", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Compile);
				SubMenuTextHoverColorProperty   = new UbiValdazaProperty(this, "subMenuTextHoverColor", "subHoverColor", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Compile);
				SubMenuTextHoverBgColorProperty = new UbiValdazaProperty(this, "subMenuTextHoverBgColor", "subHoverBgColor", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Compile);

				MenuBarColorProperty            = new UbiValdazaProperty(this, "menuBarColor", "menuBarColor", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Compile);
				MenuBarBgColorProperty          = new UbiValdazaProperty(this, "menuBarBgColor", "menuBarBgColor", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Compile);
				LeftMenuColorProperty           = new UbiValdazaProperty(this, "leftMenuColor", "leftColor", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Compile);
				RightMenuColorProperty          = new UbiValdazaProperty(this, "rightMenuColor", "rightColor", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Compile);
				MenuBorderDarkColorProperty     = new UbiValdazaProperty(this, "menuBorderDarkColor", "menuBorderDarkColor", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Compile);
				MenuBorderLightColorProperty    = new UbiValdazaProperty(this, "menuBorderLightColor", "menuBorderLightColor", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Compile);

				// Attributes in this group use hyphenated or shortened names: MenuIndent is
				// "menu-indent", IsMultiOpen is "multiOpen" and SubPage is "subpage".
				MenuIndentProperty              = new UbiValdazaProperty(this, "menuIndent", "menu-indent", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Compile);
				IsMultiOpenProperty             = new UbiValdazaProperty(this, "isMultiOpen", "multiOpen", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Compile);
				ImageSubKeyProperty             = new UbiValdazaProperty(this, "imageSubKey", "image-sub-key", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Compile);
				ImageKeyProperty                = new UbiValdazaProperty(this, "imageKey", "image-key", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Compile);
				SubPageProperty                 = new UbiValdazaProperty(this, "subPage", "subpage", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Compile);
				MaxChildByLevelProperty         = new UbiValdazaProperty(this, "maxChildByLevel", "maxChildByLevel", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Compile);
				// MaxLength is exposed in markup as "length", not "maxLength".
				MaxLengthProperty               = new UbiValdazaProperty(this, "maxLength", "length", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Compile);
				SizeProperty                    = new UbiValdazaProperty(this, "size", "size", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Compile);
				MaxNodeByDepthProperty          = new UbiValdazaProperty(this, "maxNodeByDepth", "maxNodeByDepth", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Compile);
				NowrapProperty                  = new UbiValdazaProperty(this, "nowrap", "nowrap", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Compile);
				NewCssProperty                  = new UbiValdazaProperty(this, "newCss", "newCss", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Compile);
			}

			/// <summary>
			/// Create AbstractXmlSerializable
			/// </summary>
			/// <param name="parent">element parent</param>
			/// <returns>an AbstractXmlSerializable</returns>
			public override UbiSerializableObject CreateObject(object parent)
			{
				// Builds a new element attached to the given parent; the element's constructor
				// supplies FACTORY to the base, so the instance and this factory stay linked.
				return new valdaza_menuext(parent);
			}
				
			/// <summary>
			/// Allow edit in  tree UI
			/// </summary>
			public override bool IsEditEnabled
			{
				get
				{
					// Returning true lets the element be edited in the tree UI.
					return true;
				}
			}

			/// <summary>
			/// Allow dynamic registration?
			/// </summary>
			public override bool IsAbstract
			{
				get
				{
					// Returning false marks this factory as concrete, so it creates real elements
					// and is not a placeholder type.
					return false;
				}
			}
			
		}
		#endregion

		#region ctor
		/// <summary>
		/// Passes the shared static FACTORY so that the base class can find the property
		/// descriptors declared above.
		/// </summary>
		public valdaza_menuext(object parent) : base(FACTORY, parent)
		{
		}
		#endregion

		#region MenuType 
		/// <summary>
		/// Property pattern used by all parsed settings: the getter returns Format of the stored
		/// value and the setter stores Parse of the text. The Category value groups the property in
		/// a property grid.
		/// </summary>
		[Category("BaseParameter")]
		public string MenuType
		{
			get
			{
				return Format(_menuType);
			}
			set
			{

				// Parse is done on every assignment, so the field never holds the raw text;
				// reading MenuType back goes through Format and may not match the assigned string
				// character for character.
				_menuType = ValdazaRenderChainedElement.Parse(value);
			}
		}

		/// <summary>
		/// Evaluates the stored value, compiled or not, in the caller's context; no default is
		/// applied here, so an unset type is handled entirely by GetStringValue.
		/// </summary>
		public string GetMenuType(ProgEvalContext evalCtx)
		{
			return ValdazaRenderChainedElement.GetStringValue(_menuType, evalCtx);
		}
		#endregion

		#region Mode
		[Category("BaseParameter")]
		public string Mode
		{
			get
			{
                // Same Format-on-read behaviour as MenuType; GetMode and its alias GetMenuMode
                // both read the same field.
                return Format(_mode);
			}
			set
			{
				_mode = ValdazaRenderChainedElement.Parse(value);
			}
		}

		public string GetMode(ProgEvalContext evalCtx)
		{
			return  ValdazaRenderChainedElement.GetStringValue(_mode, evalCtx);
		}
		#endregion

		#region FontFamily
        /// <summary>
        /// The drop-down editor with an editable converter lets the designer pick a listed value or
        /// type a different one; the value is still stored through Parse like every other setting.
        /// </summary>
        [Category("Format")]
        [Editor(typeof(UbiDropDownEditor), typeof(UITypeEditor))] 
        [TypeConverter(typeof(UbiEditableDropDownConverter))]
		public string FontFamily
		{
			get
			{
				return Format(_fontFamily);
			}
			set
			{
				_fontFamily = ValdazaRenderChainedElement.Parse(value);
			}
		}

		public string GetFontFamily(ProgEvalContext evalCtx)
		{
			return ValdazaRenderChainedElement.GetStringValue(_fontFamily, evalCtx);
		}
		#endregion

		#region FontSize
		/// <summary>
		/// Font size uses the same editable drop-down as font family and is returned as a string,
		/// so units stay in the text.
		/// </summary>
		[Category("Format")]
        [Editor(typeof(UbiDropDownEditor), typeof(UITypeEditor))] 
        [TypeConverter(typeof(UbiEditableDropDownConverter))]
		public string FontSize
		{
			get
			{
				return Format(_fontSize);
			}
			set
			{
				_fontSize = ValdazaRenderChainedElement.Parse(value);
			}
		}

		public string GetFontSize(ProgEvalContext evalCtx)
		{
			return ValdazaRenderChainedElement.GetStringValue(_fontSize, evalCtx);
		}
		#endregion

		#region FontStyle
		/// <summary>
		/// The three font switches below use UbiNullEnumConverter instead of a free-text editor;
		/// whatever is chosen is still stored as parsed text and returned by GetStringValue.
		/// </summary>
		[Category("Format")]
		[TypeConverter(typeof(UbiNullEnumConverter))]
		public string FontStyle
		{
			get
			{
				return Format(_fontStyle);
			}
			set
			{
				_fontStyle = ValdazaRenderChainedElement.Parse(value);
			}
		}

		public string GetFontStyle(ProgEvalContext evalCtx)
		{
			return ValdazaRenderChainedElement.GetStringValue(_fontStyle, evalCtx);
		}
		#endregion

		#region FontWeight
		[Category("Format")]
		[TypeConverter(typeof(UbiNullEnumConverter))]
		public string FontWeight
		{
			get
			{
				return Format(_fontWeight);
			}
			set
			{
				_fontWeight = ValdazaRenderChainedElement.Parse(value);
			}
		}

		public string GetFontWeight(ProgEvalContext evalCtx)
		{
			return ValdazaRenderChainedElement.GetStringValue(_fontWeight, evalCtx);
		}
		#endregion

		#region FontUnderline
		[Category("Format")]
		[TypeConverter(typeof(UbiNullEnumConverter))]
		public string FontUnderline
		{
			get
			{
				return Format(_fontUnderline);
			}
			set
			{
				_fontUnderline = ValdazaRenderChainedElement.Parse(value);
			}
		}
		
		public string GetFontUnderline(ProgEvalContext evalCtx)
		{
			return ValdazaRenderChainedElement.GetStringValue(_fontUnderline, evalCtx);
		}
		#endregion

        #region XSpace
        /// <summary>
        /// Plain string property: the setter keeps the value as given and the getter returns it
        /// unchanged, with no Format step.
        /// </summary>
        [Category("Format")]
        public string XSpace
        {
            get
            {
                return _xSpace;
            }
            set
            {
                _xSpace = value;
            }
        }

        /// <summary>
        /// Unlike the other Get methods this takes no evaluation context, because _xSpace is never
        /// compiled and there is nothing to evaluate.
        /// </summary>
        public string GetXSpace()
        {
            return _xSpace;
        }
        #endregion

        #region YSpace
        [Category("Format")]
        public string YSpace
        {
            get
            {
                return _ySpace;
            }
            set
            {
                _ySpace = value;
            }
        }

        /// <summary>
        /// Mirror of GetXSpace for the vertical spacing; it returns null when YSpace was never set.
        /// </summary>
        public string GetYSpace()
        {
            return _ySpace;
        }
        #endregion

        #region MenuTextColor
        /// <summary>
        /// Each colour property uses UbiColorEditor for design-time picking, but the stored form is
        /// the same parsed text as any other setting, so an expression is accepted here too.
        /// </summary>
        [Category("Format")]
		[Editor(typeof(UbiColorEditor), typeof(UITypeEditor))] 
		public string MenuTextColor
		{
			get
			{
				return Format(_menuTextColor);
			}
			set
			{
				_menuTextColor = ValdazaRenderChainedElement.Parse(value);
			}
		}

		public string GetMenuTextColor(ProgEvalContext evalCtx)
		{
			return  ValdazaRenderChainedElement.GetStringValue(_menuTextColor, evalCtx);
		}
		#endregion

		#region MenuTextHoverColor
		[Category("Format")]
		[Editor(typeof(UbiColorEditor), typeof(UITypeEditor))] 
		public string MenuTextHoverColor
		{
			get
			{
				return Format(_menuTextHoverColor);
			}
			set
			{
				_menuTextHoverColor = ValdazaRenderChainedElement.Parse(value);
			}
		}

		public string GetMenuTextHoverColor(ProgEvalContext evalCtx)
		{
			return  ValdazaRenderChainedElement.GetStringValue(_menuTextHoverColor, evalCtx);
		}
		#endregion

		#region MenuTextHoverBgColor
		[Category("Format")]
		[Editor(typeof(UbiColorEditor), typeof(UITypeEditor))] 
		public string MenuTextHoverBgColor
		{
			get
			{
				return Format(_menuTextHoverBgColor);
			}
			set
			{
				_menuTextHoverBgColor = ValdazaRenderChainedElement.Parse(value);
			}
		}

		public string GetMenuTextHoverBgColor(ProgEvalContext evalCtx)
		{
			return  ValdazaRenderChainedElement.GetStringValue(_menuTextHoverBgColor, evalCtx);
		}
		#endregion

		#region SubMenuTextColor
		[Category("Format")]
		[Editor(typeof(UbiColorEditor), typeof(UITypeEditor))] 
		public string SubMenuTextColor
		{
			get
			{
				return Format(_subMenuTextColor);
			}
			set
			{
				_subMenuTextColor = ValdazaRenderChainedElement.Parse(value);
			}
		}

		public string GetSubMenuTextColor(ProgEvalContext evalCtx)
		{
			return  ValdazaRenderChainedElement.GetStringValue(_subMenuTextColor, evalCtx);
		}
		#endregion

		#region SubMenuTextHoverColor
		[Category("Format")]
		[Editor(typeof(UbiColorEditor), typeof(UITypeEditor))] 
		public string SubMenuTextHoverColor
		{
			get
			{
				return Format(_subMenuTextHoverColor);
			}
			set
			{
				_subMenuTextHoverColor = ValdazaRenderChainedElement.Parse(value);
			}
		}

		public string GetSubMenuTextHoverColor(ProgEvalContext evalCtx)
		{
			return  ValdazaRenderChainedElement.GetStringValue(_subMenuTextHoverColor, evalCtx);
		}
		#endregion

		#region SubMenuTextHoverBgColor
		[Category("Format")]
		[Editor(typeof(UbiColorEditor), typeof(UITypeEditor))] 
		public string SubMenuTextHoverBgColor
		{
			get
			{
				return Format(_subMenuTextHoverBgColor);
			}
			set
			{
				_subMenuTextHoverBgColor = ValdazaRenderChainedElement.Parse(value);
			}
		}

		public string GetSubMenuTextHoverBgColor(ProgEvalContext evalCtx)
		{
			return ValdazaRenderChainedElement.GetStringValue(_subMenuTextHoverBgColor, evalCtx);
		}
		#endregion

		#region MenuBarColor
		[Category("Format")]
		[Editor(typeof(UbiColorEditor), typeof(UITypeEditor))] 
		public string MenuBarColor
		{
			get
			{
				return Format(_menuBarColor);
			}
			set
			{
				_menuBarColor = ValdazaRenderChainedElement.Parse(value);
			}
		}

		public string GetMenuBarColor(ProgEvalContext evalCtx)
		{
			return ValdazaRenderChainedElement.GetStringValue(_menuBarColor, evalCtx);
		}
		#endregion

		#region MenuBarBgColor
		[Category("Format")]
		[Editor(typeof(UbiColorEditor), typeof(UITypeEditor))] 
		public string MenuBarBgColor
		{
			get
			{
				return Format(_menuBarBgColor);
			}
			set
			{
				_menuBarBgColor = ValdazaRenderChainedElement.Parse(value);
			}
		}

		public string GetMenuBarBgColor(ProgEvalContext evalCtx)
		{
			return  ValdazaRenderChainedElement.GetStringValue(_menuBarBgColor, evalCtx);
		}
		#endregion

		#region LeftMenuColor
		[Category("Format")]
		[Editor(typeof(UbiColorEditor), typeof(UITypeEditor))] 
		public string LeftMenuColor
		{
			get
			{
				return Format(_leftMenuColor);
			}
			set
			{
				_leftMenuColor = ValdazaRenderChainedElement.Parse(value);
			}
		}
		/// <summary>
		/// Like the other colour getters, this applies no default; an unset colour is left to
		/// GetStringValue.
		/// </summary>
		public string GetLeftMenuColor(ProgEvalContext evalCtx)
		{
			return  ValdazaRenderChainedElement.GetStringValue(_leftMenuColor, evalCtx);
		}
		#endregion
        
		#region RightMenuColor
		[Category("Format")]
		[Editor(typeof(UbiColorEditor), typeof(UITypeEditor))] 
		public string RightMenuColor
		{
			get
			{
				return Format(_rightMenuColor);
			}
			set
			{
				_rightMenuColor = ValdazaRenderChainedElement.Parse(value);
			}
		}

		public string GetRightMenuColor(ProgEvalContext evalCtx)
		{
			return  ValdazaRenderChainedElement.GetStringValue(_rightMenuColor, evalCtx);
		}
		#endregion

		#region MenuBorderDarkColor
		[Category("Format")]
		[Editor(typeof(UbiColorEditor), typeof(UITypeEditor))] 
		public string MenuBorderDarkColor
		{
			get
			{
				return Format(_menuBorderDarkColor);
			}
			set
			{
				_menuBorderDarkColor = ValdazaRenderChainedElement.Parse(value);
			}
		}

		/// <summary>
		/// GetBorderDarkColor further down is an alias for this method.
		/// </summary>
		public string GetMenuBorderDarkColor(ProgEvalContext evalCtx)
		{
			return  ValdazaRenderChainedElement.GetStringValue(_menuBorderDarkColor, evalCtx);
		}
		#endregion

		#region MenuBorderLightColor
		[Category("Format")]
		[Editor(typeof(UbiColorEditor), typeof(UITypeEditor))] 
		public string MenuBorderLightColor
		{
			get
			{
				return Format(_menuBorderLightColor);
			}
			set
			{
				_menuBorderLightColor = ValdazaRenderChainedElement.Parse(value);
			}
		}

		public string GetMenuBorderLightColor(ProgEvalContext evalCtx)
		{
			return  ValdazaRenderChainedElement.GetStringValue(_menuBorderLightColor, evalCtx);
		}
		#endregion

		#region MenuIndent
		[Category("BaseParameter")]
		public string MenuIndent
		{
			get
			{
				return Format(_menuIndent);
			}
			set
			{
				_menuIndent = ValdazaRenderChainedElement.Parse(value);
			}
		}

		public string GetMenuIndent(ProgEvalContext evalCtx)
		{
			return  ValdazaRenderChainedElement.GetStringValue(_menuIndent, evalCtx);
		}
		#endregion

		#region IsMultiOpen
		/// <summary>
		/// The boolean converter affects only design-time editing; the value is still stored as
		/// parsed text and converted to bool only when GetIsMultiOpen evaluates it.
		/// </summary>
		[TypeConverter(typeof(UbiBooleanConverter))] 
		[Category("BaseParameter")]
		public string IsMultiOpen
		{
			get
			{
				return Format(_isMultiOpen);
			}
			set
			{
				_isMultiOpen = ValdazaRenderChainedElement.Parse(value);
			}
		}
		
		/// <summary>
		/// Defaults to false when the attribute was never set, so GetBooleanValue is only reached
		/// for a value that exists.
		/// </summary>
		public bool GetIsMultiOpen(ProgEvalContext evalCtx)
		{
			if (_isMultiOpen == null) {
				return false;
			}
			return ValdazaRenderChainedElement.GetBooleanValue(_isMultiOpen, evalCtx);
		}
		#endregion

		#region NewCss
		[TypeConverter(typeof(UbiBooleanConverter))]
		[Category("BaseParameter")]
		public string NewCss
		{
			get
			{
				return Format(_newCss);
			}
			set
			{
				_newCss = ValdazaRenderChainedElement.Parse(value);
			}
		}

		/// <summary>
		/// Same rule as GetIsMultiOpen: an unset NewCss counts as false.
		/// </summary>
		public bool GetNewCss(ProgEvalContext evalCtx)
		{
			if (_newCss == null) {
				return false;
			}
			return ValdazaRenderChainedElement.GetBooleanValue(_newCss, evalCtx);
		}
		#endregion

		#region ImageSubKey
		[Category("BaseParameter")]
		public string ImageSubKey
		{
			get
			{
				return Format(_imageSubKey);
			}
			set
			{
				_imageSubKey = ValdazaRenderChainedElement.Parse(value);
			}
		}

		public string GetImageSubKey(ProgEvalContext evalCtx)
		{
			return  ValdazaRenderChainedElement.GetStringValue(_imageSubKey, evalCtx);
		}
		#endregion

		#region ImageKey
		[Category("BaseParameter")]
		public string ImageKey
		{
			get
			{
				return Format(_imageKey);
			}
			set
			{
				_imageKey = ValdazaRenderChainedElement.Parse(value);
			}
		}

		public string GetImageKey(ProgEvalContext evalCtx)
		{
			return ValdazaRenderChainedElement.GetStringValue(_imageKey, evalCtx);
		}
		#endregion

		#region SubPage
		[Category("BaseParameter")]
		public string SubPage
		{
			get
			{
				return Format(_subPage);
			}
			set
			{
				_subPage = ValdazaRenderChainedElement.Parse(value);
			}
		}

		public string GetSubPage(ProgEvalContext evalCtx)
		{
			return ValdazaRenderChainedElement.GetStringValue(_subPage, evalCtx);
		}
		#endregion

		#region MaxChildByLevel
		[Category("BaseParameter")]
		public string MaxChildByLevel
		{
			get
			{
				return Format(_maxChildByLevel);
			}
			set
			{
				_maxChildByLevel = ValdazaRenderChainedElement.Parse(value);
			}
		}

		/// <summary>
		/// Returns the text "-1", not a number, when unset; callers that parse the result receive
		/// -1 as the no-limit case.
		/// </summary>
		public string GetMaxChildByLevel(ProgEvalContext evalCtx)
		{
			if (_maxChildByLevel == null) {
				return "-1";
			}
			return  ValdazaRenderChainedElement.GetStringValue(_maxChildByLevel, evalCtx);
		}
		#endregion

		#region MaxLength
		[Category("BaseParameter")]
		public string MaxLength
		{
			get
			{
				return Format(_maxLength);
			}
			set
			{
				_maxLength = ValdazaRenderChainedElement.Parse(value);
			}
		}

		/// <summary>
		/// An unset maximum length evaluates to 0, and a set one is converted with GetIntValue;
		/// callers have to treat 0 as the unset case, because -1 is not used here.
		/// </summary>
		public int GetMaxLength(ProgEvalContext evalCtx)
		{
			if (_maxLength == null) {
				return 0;
			}
			return  ValdazaRenderChainedElement.GetIntValue(_maxLength, evalCtx);
		}
		#endregion

		#region Size
		[Category("BaseParameter")]
		public string Size
		{
			get
			{
				return Format(_size);
			}
			set
			{
				_size = ValdazaRenderChainedElement.Parse(value);
			}
		}

		public string GetSize(ProgEvalContext evalCtx)
		{
			return ValdazaRenderChainedElement.GetStringValue(_size, evalCtx);
		}
		#endregion

		#region MaxNodeByDepth
		[Category("BaseParameter")]
		public string MaxNodeByDepth
		{
			get
			{
				return Format(_maxNodeByDepth);
			}
			set
			{
				_maxNodeByDepth = ValdazaRenderChainedElement.Parse(value);
			}
		}

		/// <summary>
		/// Unlike MaxLength, an unset value gives -1, so this limit and MaxLength use different
		/// markers for "not set".
		/// </summary>
		public int GetMaxNodeByDepth(ProgEvalContext evalCtx)
		{
			if (_maxNodeByDepth == null) {
				return -1;
			}
			return  ValdazaRenderChainedElement.GetIntValue(_maxNodeByDepth, evalCtx);
		}
		#endregion

		#region Nowrap
		[TypeConverter(typeof(UbiBooleanConverter))] 
		[Category("BaseParameter")]
		public string Nowrap
		{
			get
			{
				return Format(_nowrap);
			}
			set
			{
				_nowrap = ValdazaRenderChainedElement.Parse(value);
			}
		}

		/// <summary>
		/// This boolean is the only one that defaults to true: with no nowrap attribute, GetNowrap
		/// returns true, while an unset multiOpen or newCss returns false.
		/// </summary>
		public bool GetNowrap(ProgEvalContext evalCtx)
		{
			if (_nowrap == null) {
				return true;
			}
			return  ValdazaRenderChainedElement.GetBooleanValue(_nowrap, evalCtx);
		}
		#endregion

		#region CompileChild

		/// <summary>
		/// Compiles every parsed setting in place, so the Get methods evaluate compiled forms from
		/// then on. The base call comes first so that inherited settings are compiled before this
		/// element's own.
		/// </summary>
		protected override void CompileExpression(ProgCompileContext compileContext)
		{
            base.CompileExpression(compileContext);

			// Each key is "valdaza_menuext@" followed by the property name, for example
			// "valdaza_menuext@menuType", which ties a compiled expression to its element type and
			// attribute. Compile receives the current field value and its result replaces that
			// field.
			_menuType              = ValdazaRenderChainedElement.Compile("valdaza_menuext@menuType",                _menuType,             compileContext);
			_mode                  = ValdazaRenderChainedElement.Compile("valdaza_menuext@mode",                    _mode,                 compileContext);
			_fontFamily            = ValdazaRenderChainedElement.Compile("valdaza_menuext@fontFamily",              _fontFamily,           compileContext);
			_fontSize              = ValdazaRenderChainedElement.Compile("valdaza_menuext@fontSize",                _fontSize,             compileContext);
			_fontStyle             = ValdazaRenderChainedElement.Compile("valdaza_menuext@fontStyle",               _fontStyle,            compileContext);
			_fontWeight            = ValdazaRenderChainedElement.Compile("valdaza_menuext@fontWeight",              _fontWeight,           compileContext);
			_fontUnderline         = ValdazaRenderChainedElement.Compile("valdaza_menuext@fontUnderline",           _fontUnderline,        compileContext);
			_menuTextColor         = ValdazaRenderChainedElement.Compile("valdaza_menuext@menuTextColor",           _menuTextColor,        compileContext);
			_menuTextHoverColor    = ValdazaRenderChainedElement.Compile("valdaza_menuext@menuTextHoverColor",      _menuTextHoverColor,   compileContext);
			_menuTextHoverBgColor  = ValdazaRenderChainedElement.Compile("valdaza_menuext@menuTextHoverBgColor",    _menuTextHoverBgColor, compileContext);
			_subMenuTextColor      = ValdazaRenderChainedElement.Compile("valdaza_menuext@subMenuTextColor",        _subMenuTextColor,     compileContext);
			_subMenuTextHoverColor = ValdazaRenderChainedElement.Compile("valdaza_menuext@subMenuTextHoverColor",   _subMenuTextHoverColor,compileContext);
			_subMenuTextHoverBgColor = ValdazaRenderChainedElement.Compile("valdaza_menuext@subMenuTextHoverBgColor",_subMenuTextHoverBgColor,compileContext);
			_menuBarColor          = ValdazaRenderChainedElement.Compile("valdaza_menuext@menuBarColor",            _menuBarColor,         compileContext);
			_menuBarBgColor        = ValdazaRenderChainedElement.Compile("valdaza_menuext@menuBarBgColor",          _menuBarBgColor,       compileContext);
			_leftMenuColor         = ValdazaRenderChainedElement.Compile("valdaza_menuext@leftMenuColor",           _leftMenuColor,        compileContext);
			_rightMenuColor        = ValdazaRenderChainedElement.Compile("valdaza_menuext@rightMenuColor",          _rightMenuColor,       compileContext);
			_menuBorderDarkColor   = ValdazaRenderChainedElement.Compile("valdaza_menuext@menuBorderDarkColor",     _menuBorderDarkColor,  compileContext);
			_menuBorderLightColor  = ValdazaRenderChainedElement.Compile("valdaza_menuext@menuBorderLightColor",    _menuBorderLightColor, compileContext);

			// The behaviour and limit settings are compiled in the same way; _xSpace and _ySpace
			// are absent because they are kept as strings.
			_menuIndent            = ValdazaRenderChainedElement.Compile("valdaza_menuext@menuIndent",              _menuIndent,           compileContext);
			_isMultiOpen           = ValdazaRenderChainedElement.Compile("valdaza_menuext@isMultiOpen",             _isMultiOpen,          compileContext);
			_imageSubKey           = ValdazaRenderChainedElement.Compile("valdaza_menuext@imageSubKey",             _imageSubKey,          compileContext);
			_imageKey              = ValdazaRenderChainedElement.Compile("valdaza_menuext@imageKey",                _imageKey,             compileContext);
			_subPage               = ValdazaRenderChainedElement.Compile("valdaza_menuext@subPage",                 _subPage,              compileContext);
			_maxChildByLevel       = ValdazaRenderChainedElement.Compile("valdaza_menuext@maxChildByLevel",         _maxChildByLevel,      compileContext);
			_maxLength             = ValdazaRenderChainedElement.Compile("valdaza_menuext@maxLength",               _maxLength,            compileContext);
			_size                  = ValdazaRenderChainedElement.Compile("valdaza_menuext@size",                    _size,                 compileContext);
			_maxNodeByDepth        = ValdazaRenderChainedElement.Compile("valdaza_menuext@maxNodeByDepth",          _maxNodeByDepth,       compileContext);
			_nowrap                = ValdazaRenderChainedElement.Compile("valdaza_menuext@nowrap",                  _nowrap,               compileContext);
			_newCss                = ValdazaRenderChainedElement.Compile("valdaza_menuext@newCss",                  _newCss,               compileContext);
		}

		#endregion

		#region PropagateOperationToExpression
		/// <summary>
		/// Applies an operation to the base element and then to the expression of each parsed
		/// setting, in declaration order. The result is true only if every step returns true.
		/// </summary>
		public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
		{
			// Starts at true so that the first && evaluates the base call.
			bool res = true;

			// Because && short-circuits, the first false result skips every later ApplyTo. For
			// example, if the call for _fontSize returns false, none of the settings after it
			// receive the operation.
			res = res && base.PropagateOperationToExpression(operation, parameter);
			res = res && operation.ApplyTo(ValdazaElement.GetExpression(_menuType), parameter);
			res = res && operation.ApplyTo(ValdazaElement.GetExpression(_mode), parameter);
			res = res && operation.ApplyTo(ValdazaElement.GetExpression(_fontFamily), parameter);
			res = res && operation.ApplyTo(ValdazaElement.GetExpression(_fontSize), parameter);
			res = res && operation.ApplyTo(ValdazaElement.GetExpression(_fontStyle), parameter);
			res = res && operation.ApplyTo(ValdazaElement.GetExpression(_fontWeight), parameter);
			res = res && operation.ApplyTo(ValdazaElement.GetExpression(_fontUnderline), parameter);
			res = res && operation.ApplyTo(ValdazaElement.GetExpression(_menuTextColor), parameter);
			res = res && operation.ApplyTo(ValdazaElement.GetExpression(_menuTextHoverColor), parameter);
			res = res && operation.ApplyTo(ValdazaElement.GetExpression(_menuTextHoverBgColor), parameter);
			res = res && operation.ApplyTo(ValdazaElement.GetExpression(_subMenuTextColor), parameter);
			res = res && operation.ApplyTo(ValdazaElement.GetExpression(_subMenuTextHoverColor), parameter);
			res = res && operation.ApplyTo(ValdazaElement.GetExpression(_subMenuTextHoverBgColor), parameter);
			res = res && operation.ApplyTo(ValdazaElement.GetExpression(_menuBarColor), parameter);
			res = res && operation.ApplyTo(ValdazaElement.GetExpression(_menuBarBgColor), parameter);
			res = res && operation.ApplyTo(ValdazaElement.GetExpression(_leftMenuColor), parameter);
			res = res && operation.ApplyTo(ValdazaElement.GetExpression(_rightMenuColor), parameter);
			res = res && operation.ApplyTo(ValdazaElement.GetExpression(_menuBorderDarkColor), parameter);
			res = res && operation.ApplyTo(ValdazaElement.GetExpression(_menuBorderLightColor), parameter);

			// The behaviour and limit expressions are visited after the colours; the plain-string
			// spacing fields are not visited.
			res = res && operation.ApplyTo(ValdazaElement.GetExpression(_menuIndent), parameter);
			res = res && operation.ApplyTo(ValdazaElement.GetExpression(_isMultiOpen), parameter);
			res = res && operation.ApplyTo(ValdazaElement.GetExpression(_imageSubKey), parameter);
			res = res && operation.ApplyTo(ValdazaElement.GetExpression(_imageKey), parameter);
			res = res && operation.ApplyTo(ValdazaElement.GetExpression(_subPage), parameter);
			res = res && operation.ApplyTo(ValdazaElement.GetExpression(_maxChildByLevel), parameter);
			res = res && operation.ApplyTo(ValdazaElement.GetExpression(_maxLength), parameter);
			res = res && operation.ApplyTo(ValdazaElement.GetExpression(_size), parameter);
			res = res && operation.ApplyTo(ValdazaElement.GetExpression(_maxNodeByDepth), parameter);
			res = res && operation.ApplyTo(ValdazaElement.GetExpression(_nowrap), parameter);
			res = res && operation.ApplyTo(ValdazaElement.GetExpression(_newCss), parameter);

			return res;
		}
		#endregion

		#region Build Menu
		/// <summary>
		/// Builds the tree for a menu. Returns null when neither a resource nor a data source is
		/// set, or when the value found is not one of the three handled types.
		/// </summary>
		public Tree GetMenuTree(RenderingContext ctx, Node node)
		{
			Tree tree = null;
            // The data source is fetched even when a resource exists, so the lookup always runs.
            object datasource = this.GetDataSource(ctx);
			object resource = GetResource(ctx);

			// The resource takes priority: the data source is used only when GetResource returns
			// null.
			object actualResource = resource ?? datasource;

            if (actualResource == null)
                return null;
            
            // A ValdazaMenu is compiled with the rendering context's compile context and false
            // before InitTree builds the tree from it, so its expressions are in compiled form
            // when the tree is built.
            if (actualResource is ValdazaMenu)
            {
                ((ValdazaMenu)actualResource).Compile(ctx.CompileContext, false);
                tree = MenuTreeBuilder.InitTree(ctx, (ValdazaMenu)actualResource, node);
            }
            else if (actualResource is UbiDatasource)
            {
                // A data source is passed straight to the builder together with the node, with no
                // compile step.
                tree = MenuTreeBuilder.InitTree(ctx, (UbiDatasource)actualResource, node);
            }
            else if (actualResource is Tree)
            {
                // A ready Tree is returned as it is; the node argument is ignored in this case.
                tree = (Tree)actualResource;
            }
			// Still null if the value was none of ValdazaMenu, UbiDatasource or Tree.
			return tree;
		}
		#endregion

		
		/// <summary>
		/// Alias of GetIsMultiOpen, with the same default of false when unset.
		/// </summary>
		public bool GetMultiOpen( ProgEvalContext ctx )
		{
			return GetIsMultiOpen(ctx);
		}

		/// <summary>
		/// Alias of GetMode; it returns the evaluated mode string.
		/// </summary>
		public string GetMenuMode(ProgEvalContext ctx )
		{
			return GetMode(ctx);
		}

		/// <summary>
		/// Alias of GetMenuBorderDarkColor.
		/// </summary>
		public string GetBorderDarkColor(ProgEvalContext ctx)
		{
			return GetMenuBorderDarkColor(ctx);
		}

		/// <summary>
		/// Alias of GetMenuBorderLightColor.
		/// </summary>
		public string GetBorderLightColor(ProgEvalContext ctx)
		{
			return GetMenuBorderLightColor(ctx);
		}

		// AJAX

        #region GetDefaultAjaxTarget

        /// <summary>
        /// Return section as DefaultAjaxTarget
        /// target = section.
        /// </summary>
        /// <param name="evalCtx"></param>
        /// <returns>section as target</returns>
        public override string GetDefaultAjaxTarget(ProgEvalContext evalCtx)
        {
            // The default AJAX target is the fixed text "section" whatever the context holds;
            // evalCtx is not read.
            return "section";
        }

        #endregion
    }
    #endregion

}
