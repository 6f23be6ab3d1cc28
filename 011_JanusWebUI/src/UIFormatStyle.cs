/*
 * Holds the extra look of a web control on top of the standard ASP.NET Style: background image
 * settings, per-side borders, TriState font overrides, cursor, padding, position, alignment and a
 * free-form table of other CSS attributes. Every value lives in the inherited ViewState, so it
 * survives postbacks, and a default value is stored as no entry at all. Preset methods
 * (SetTabStyle, SetCaptionStyle, SetDockWindowsStyle, SetPanelVisualStyle) fill the style from a
 * panel theme, taking background images from the owner's UIPanelManager. AddAttributesToRender
 * writes the result as inline CSS. The GetCommandString methods build UIStyle tag text, and the
 * IJanusXmlLayoutsSupport members save and load the same values through layout writers and
 * readers.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using System.Text;
using System.Drawing.Imaging;
using Janus.Web.UI.Dock;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Web.UI.CommandBars;
using Janus.Web.UI.Design;
using Janus.Web.UI.Internal;

namespace Janus.Web.UI
{
    public class UIFormatStyle : Style, IJanusXmlLayoutsSupport
    {
		/// <summary>
		/// Background image file names kept as constants beside the style; the caption-dark and
		/// Outlook caption-dark names hold the same file name.
		/// </summary>
		protected internal const string defaultBackgroundOutlookCaptionDark = "oncaptiondark.gif";
		protected internal const string defaultBackgroundOutlookHot = "onitemhot.gif";
		protected internal const string defaultBackgroundOutlookPressed = "onitempressed.gif";
		protected internal const string defaultBackgroundOutlookSelected = "onitemselected.gif";
		protected internal const string defaultBackgroundOutlookStandard = "onitemback.gif";
		protected internal const string defaultCaptionLight = "oncaptionlight.gif";
		protected internal const string defaultCaptionDark = "oncaptiondark.gif";

		protected internal const string defaultBackgroundOutlookDark = "outlookDark.gif";
		protected internal const string defaultBackgroundOutlookLight = "outlookLight.gif";
		protected internal const string defaultBackgroundOutlookTab = "outlookTabBk.gif";

        /// <summary>
        /// Shared RGB colour presets. They are static and not read-only, so an assignment anywhere
        /// changes the value for every instance that reads it afterwards.
        /// </summary>
        internal static Color UIControlCaptionDark = Color.FromArgb(0, 45, 150);
        internal static Color UIControlCaptionLight = Color.FromArgb(90, 128, 88);
        internal static Color UIControlCaptionStandard = Color.FromArgb(124, 124, 148);

		internal static Color UIControlTabPressed = Color.FromArgb(141, 178, 227);
        internal static Color UIControlTabHot = Color.FromArgb(101, 147, 207);

        internal static string StyleName = "Janus.Web.UI.UIFormatStyle";

        /// <summary>
        /// Theme read by SetTabStyle and SetDockWindowsStyle. Only the constructors assign it. Its
        /// default, Office2003Blue, counts as themed in Changed, so a style built without a theme
        /// takes the themed branches of those methods.
        /// </summary>
        private PanelVisualStyle panelVisualStyle = PanelVisualStyle.Office2003Blue;

        /// <summary>
        /// Owner whose Control is checked for a UIPanelManager that supplies theme images. It stays
        /// null for styles made with the parameterless or copy constructors, because CopyFrom does
        /// not carry it over.
        /// </summary>
        internal IWebControlOwner mOwner;
        /// <summary>
        /// Receives whatever is written to NamingProperty; nothing in this class reads it back.
        /// </summary>
        internal string namedName;

        #region Constructors

        public UIFormatStyle()
        {
        }

        /// <summary>
        /// Keeps the owner. When the owner is a UICommandManager, CreateStyle seeds the command-bar
        /// defaults.
        /// </summary>
        internal UIFormatStyle(IWebControlOwner owner) : this()
        {
            mOwner = owner;

            if (mOwner is UICommandManager)
                CreateStyle((UICommandManager)mOwner);
        }

        /// <summary>
        /// Copies every value through CopyFrom. The new style gets no owner and keeps the default
        /// panel theme rather than the source's.
        /// </summary>
        internal UIFormatStyle(UIFormatStyle style) : this()
        {
            CopyFrom(style);
        }

        /// <summary>
        /// Applies a theme with no owner. Because mOwner is still null here, SetPanelVisualStyle
        /// can only set the text and back colours and never a caption background image.
        /// </summary>
        private UIFormatStyle(PanelVisualStyle panelVisualStyle) : this()
        {
            this.panelVisualStyle = panelVisualStyle;
            SetPanelVisualStyle(this.panelVisualStyle);
        }

        /// <summary>
        /// mOwner has to be assigned before SetPanelVisualStyle runs, because that method looks
        /// through it for the panel manager that supplies the caption images.
        /// </summary>
        internal UIFormatStyle(PanelVisualStyle panelVisualStyle, IWebControlOwner owner)
        {
            mOwner = owner;
            this.panelVisualStyle = panelVisualStyle;
            SetPanelVisualStyle(this.panelVisualStyle);
        }
        #endregion

        #region Background properties
        /// <summary>
		/// Gets or sets a value with the image to use as background
		/// </summary>
		[Description("Gets or sets a value with the image to use as background")]
        [DefaultValue("")]
		[Editor(typeof(UIImageUrlEditor), typeof(UITypeEditor))]	
		public string BackgroundImage
		{
			// A missing entry reads as an empty string, so callers can test Length without
			// checking for null.
			get
			{
				string str = (string) ViewState["BackgroundImage"];
				if (str != null)
					return str;
					
				return string.Empty;
			}
			set
			{
                // Null and empty both remove the entry. This keeps view state small, and the
                // property then reads back as its default.
                if (value == null || value.Length == 0)
                {
					ViewState["BackgroundImage"] = null;
					return;
				}

				ViewState["BackgroundImage"] = value;
			}
		}

        /// <summary>
        /// True when no image will be drawn: either the draw mode is None or no image path is set.
        /// The Empty draw mode counts as drawing. GetCommandString uses this to decide whether the
        /// back colour is written.
        /// </summary>
        private bool IsEmptyBackgroundImage()
        {
            if (BackgroundImageDrawMode != BackgroundImageDrawMode.None && BackgroundImage.Length > 0)
                return false;

            return true;
        }

        /// <summary>
        /// Gets or sets a value that determines the way a background image is rendered.
        /// </summary>
        [DefaultValue(BackgroundImageDrawMode.Empty)]
        [Description("Gets or sets a value that determines the way a background image is rendered.")]
        public BackgroundImageDrawMode BackgroundImageDrawMode
        {
            get
            {
                object obj = ViewState["BackgroundImageDrawMode"];
                if (obj != null)
                    return (BackgroundImageDrawMode)obj;

                return BackgroundImageDrawMode.Empty;
            }
            set
            {
                // Numbers outside the enum are rejected before they are stored, so a cast integer
                // can never reach the rendering switch.
                if (!Enum.IsDefined(typeof(BackgroundImageDrawMode), value))
                    throw new InvalidEnumArgumentException();

                // Empty is the default and is kept as no entry. IsEmpty and Serialize detect an
                // unset mode that way.
                if (value == BackgroundImageDrawMode.Empty)
                {
                    ViewState["BackgroundImageDrawMode"] = null;
                    return;
                }
                ViewState["BackgroundImageDrawMode"] = value;
            }
        }

		/// <summary>
		/// Gets or sets the position of the background image in the object.
		/// </summary>
		[Description("Gets or sets the position of the background image in the object.")]
        [DefaultValue("top left")]
		public string BackgroundPosition
		{
			get
			{
				string str = (string)ViewState["BackgroundPosition"];
				if (str != null)
					return str;
					
				return "top left";
			}
			set
			{
				// Clearing compares without regard to case, so "TOP LEFT" also removes the entry
				// and reads back as the lowercase default "top left".
				if (value == null || value.Length == 0 || String.Compare(value, "top left", true) == 0)
				{
					ViewState["BackgroundPosition"] = null;
					return;
				}

				ViewState["BackgroundPosition"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating how the BackgroundImage property of the object is tiled. 
		/// </summary>
		[DefaultValue("repeat")]
		[Description("Gets or sets a value indicating how the BackgroundImage property of the object is tiled.")]
		public string BackgroundRepeat
		{
			get
			{
				string str = (string)ViewState["BackgroundRepeat"];
				if (str != null)
					return str;
					
				return "repeat";
			}
			set
			{
				// Same clearing rule as BackgroundPosition: null, empty or any casing of "repeat"
				// removes the entry.
				if (value == null || value.Length == 0 || String.Compare(value, "repeat", true) == 0)
				{
					ViewState["BackgroundRepeat"] = null;
					return;
				}

				ViewState["BackgroundRepeat"] = value;
			}
		}
		#endregion

		#region Border properties

        /// <summary>
        /// Gets or sets a value containing the border-left style attribute.
        /// </summary>
        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string BorderLeft
        {
            get
            {
                // An explicit border-left value wins over anything computed from the side
                // properties. It can be stored directly in view state or in the free-form
                // attribute table, because GetStyleAttribute reads both.
                string style = GetStyleAttribute("border-left");
                if (style == null || style.Length == 0)
                {
                    // Otherwise builds the CSS shorthand from the effective width, the shared
                    // BorderStyle and the effective colour. Example: BorderWidth 1px, BorderStyle
                    // Solid and BorderColor FromArgb(255,0,0) give "1px Solid #FF0000". If a part
                    // is missing, or the style is None, the result is an empty string and nothing
                    // is rendered for this side.
                    Unit thickness = LeftBorderW;
                    if (thickness.IsEmpty || LeftBCX.IsEmpty || BorderStyle == BorderStyle.None)
                        return string.Empty;

                    return string.Format("{0} {1} {2}", LeftBorderW.ToString(), BorderStyle.ToString(), ColorTranslator.ToHtml(LeftBCX));
                }

                return style;
            }
        }

		/// <summary>
		/// Gets or sets a value for the border-left-color style attribute. 
		/// </summary>
		[DefaultValue(typeof(Color), "")]
		[Description("Gets or sets a value for the border-left-color style attribute.")]
		public Color BorderLeftColor
		{
			get
			{
				object obj = ViewState["BorderLeftColor"];
				if (obj != null)
					return (Color) obj;
					
				return Color.Empty;
			}

			set
			{
                // An empty colour clears the entry instead of storing Color.Empty.
                if (value.IsEmpty)
				{
					ViewState["BorderLeftColor"] = null;
					return;
				}
				ViewState["BorderLeftColor"] = value;
			}
		}

        /// <summary>
        /// Effective left colour: the side colour if one is set, otherwise the shared BorderColor.
        /// BorderLeft uses this value, while BorderLeftColor itself stays empty, so Serialize and
        /// IsEmpty see only what was set on this side.
        /// </summary>
        private Color LeftBCX
        {
            get
            {
                Color color = BorderLeftColor;
                if (color.IsEmpty)
                    color = BorderColor;

                return color;
            }
        }
		
		/// <summary>
		/// Gets or sets a value for the border-left-width style attribute.
		/// </summary>
		[Description("Gets or sets a value for the border-left-width style attribute.")]
		[DefaultValue(typeof(Unit), "")]
		public Unit BorderLeftWidth
		{
			get
			{
				object  obj = ViewState["BorderLeftWidth"];
				if (obj != null)
					return (Unit)obj;
						
				return Unit.Empty;
			}

			set
			{
                // An empty unit clears the entry, so an unset side width reads back as Unit.Empty
                // and LeftBorderW falls through to BorderWidth.
                if (value.IsEmpty)
				{
					ViewState["BorderLeftWidth"] = null;
					return;
				}

				ViewState["BorderLeftWidth"] = value;
			}
        }


        /// <summary>
        /// Effective left width: the side width, falling back to the shared BorderWidth. Example:
        /// BorderWidth 2px with no BorderLeftWidth gives 2px.
        /// </summary>
        private Unit LeftBorderW
        {
            get
            {
                Unit width = BorderLeftWidth;
                if (width.IsEmpty)
                    width = BorderWidth;

                return width;
            }
        }


        /// <summary>
        /// Gets or sets a value containing the border-top style attribute.
        /// </summary>
        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string BorderTop
        {
            get
            {
                // Same precedence as BorderLeft: an explicit border-top value wins, otherwise the
                // shorthand is built from TopBW, BorderStyle and TopBC.
                string style = GetStyleAttribute("border-top");
                if (style == null || style.Length == 0)
                {
                    if (TopBC.IsEmpty || TopBW.IsEmpty || BorderStyle == BorderStyle.None)
                        return string.Empty;

                    return string.Format("{0} {1} {2}", TopBW.ToString(), BorderStyle.ToString(), ColorTranslator.ToHtml(TopBC));
                }

                return style;
            }
        }
		
		/// <summary>
		/// Gets or sets value for the border-top-color style attribute.
		/// </summary>
		[DefaultValue(typeof(Color), "")]
		[Description("Gets or sets value for the border-top-color style attribute.")]
		public Color BorderTopColor
		{
			get
			{
				object obj = ViewState["BorderTopColor"];
				if (obj != null)
					return (Color)obj;
					
				return Color.Empty;
			}
			set
			{
				// An unchanged value leaves view state untouched. A change to an empty colour
				// removes the entry.
				if (value != BorderTopColor)
				{
                    if (value.IsEmpty)
					{
						ViewState["BorderTopColor"] = null;
						return;
					}

					ViewState["BorderTopColor"] = value;
				}
			}
		}

        /// <summary>
        /// Effective top colour: the side colour, falling back to BorderColor.
        /// </summary>
        private Color TopBC
        {
            get
            {
                Color color = BorderTopColor;
                if (color.IsEmpty)
                    color = BorderColor;

                return color;
            }
        }
		
		/// <summary>
		/// Gets or sets a value for the border-top-width style attribute.
		/// </summary>
		[Description("Gets or sets a value for the border-top-width style attribute.")]
		[DefaultValue(typeof(Unit), "")]
		public Unit BorderTopWidth
		{
			get
			{
				object  obj =ViewState["BorderTopWidth"];
				if (obj != null)
					return (Unit)obj;
						
				return Unit.Empty;
			}

			set
			{
                if (value.IsEmpty)
				{
					ViewState["BorderTopWidth"] = null;
					return;
				}

				ViewState["BorderTopWidth"] = value;
			}
        }

        /// <summary>
        /// Effective top width: the side width, falling back to BorderWidth.
        /// </summary>
        private Unit TopBW
        {
            get
            {
                Unit width = BorderTopWidth;
                if (width.IsEmpty)
                    width = BorderWidth;

                return width;
            }
        }
 
        /// <summary>
        /// Gets or sets a value containing the border-bottom style attribute.
        /// </summary>
        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string BorderBottom
        {
            get
            {
                // Same precedence as the other sides. BorderStyle is formatted through the format
                // string, which gives the enum name, the same text as the explicit ToString used
                // for the left and top sides.
                string style = GetStyleAttribute("border-bottom");
                if (style == null || style.Length == 0)
                {
                    if (BottomBC.IsEmpty || BottomBW.IsEmpty || BorderStyle == BorderStyle.None)
                        return string.Empty;

                    return string.Format("{0} {1} {2}", BottomBW.ToString(), BorderStyle, ColorTranslator.ToHtml(BottomBC));
                }

                return style;
            }
        }

		/// <summary>
		/// Gets or sets a value for the border-bottom-color style attribute.
		/// </summary>
		[DefaultValue(typeof(Color), "")]
		[Description("Gets or sets a value for the border-bottom-color style attribute.")]
		public Color BorderBottomColor
		{
			get
			{
				object obj = ViewState["BorderBottomColor"];
				if (obj != null)
					return (Color)obj;
					
				return Color.Empty;
			}
			set
			{
                // Same rule as BorderTopColor: no write when the value is unchanged, and an empty
                // colour removes the entry.
                if (value != BorderBottomColor)
                {
                    if (value.IsEmpty)
                    {
                        ViewState["BorderBottomColor"] = null;
                        return;
                    }

                    ViewState["BorderBottomColor"] = value;
                }
			}
		}

        /// <summary>
        /// Effective bottom colour, falling back to BorderColor.
        /// </summary>
        private Color BottomBC
        {
            get
            {
                Color color = BorderBottomColor;
                if (color.IsEmpty)
                    color = BorderColor;

                return color;
            }
        }
		
		/// <summary>
		/// Gets or sets the value for the border-bottom-width style attribute.
		/// </summary>
		[DefaultValue(typeof(Unit), "")]
		[Description("Gets or sets the value for the border-bottom-width style attribute.")]
		public Unit BorderBottomWidth
		{
			get
			{
				object  obj =ViewState["BorderBottomWidth"];
				if (obj != null)
					return (Unit)obj;
						
				return Unit.Empty;
			}

			set
			{
                if (value.IsEmpty)
				{
					ViewState["BorderBottomWidth"] = null;
					return;
				}

				ViewState["BorderBottomWidth"] = value;
			}
        }

        /// <summary>
        /// Effective bottom width, falling back to BorderWidth.
        /// </summary>
        private Unit BottomBW
        {
            get
            {
                Unit width = BorderBottomWidth;
                if (width.IsEmpty)
                    width = BorderWidth;

                return width;
            }
        }

        /// <summary>
        /// Gets or sets a value containing the border-right style attribute.
        /// </summary>
        [DefaultValue("")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string BorderRight
        {
            get
            {
                // Same precedence as BorderLeft, built from RightBW, BorderStyle and RightBC when
                // no explicit border-right value exists.
                string style = GetStyleAttribute("border-right");
                if (style == null || style.Length == 0)
                {
                    Unit thickness = RightBW;
                    if (thickness.IsEmpty || RightBC.IsEmpty || BorderStyle == BorderStyle.None)
                        return string.Empty;

                    return string.Format("{0} {1} {2}", RightBW.ToString(), BorderStyle, ColorTranslator.ToHtml(RightBC));
                }

                return style;
            }
        }

		/// <summary>
		/// Gets or sets a value with the border-right-color style attribute.
		/// </summary>
		[DefaultValue(typeof(Color), "")]
		[Description("Gets or sets a value with the border-right-color style attribute.")]
		public Color BorderRightColor
		{
			get
			{
				object obj = ViewState["BorderRightColor"];
				if (obj != null)
					return (Color)obj;
					
				return Color.Empty;
			}
			set
			{
                // Same rule as the other side colours: no write when unchanged, and removal on
                // empty.
                if (value != BorderRightColor)
                {
                    if (value.IsEmpty)
                    {
                        ViewState["BorderRightColor"] = null;
                        return;
                    }

                    ViewState["BorderRightColor"] = value;
                }
			}
		}

        /// <summary>
        /// Effective right colour, falling back to BorderColor.
        /// </summary>
        private Color RightBC
        {
            get
            {
                Color color = BorderRightColor;
                if (color.IsEmpty)
                    color = BorderColor;

                return color;
            }
        }

		/// <summary>
		/// Gets or sets a value with the border-right-width style attribute.
		/// </summary>
		[DefaultValue(typeof(Unit), "")]
		[Description("Gets or sets a value with the border-right-width style attribute.")]
		public Unit BorderRightWidth
		{
			get
			{
				object  obj =ViewState["BorderRightWidth"];
				if (obj != null)
					return (Unit)obj;
						
				return Unit.Empty;
			}

			set
			{
                if (value.IsEmpty)
				{
					ViewState["BorderRightWidth"] = null;
					return;
				}

				ViewState["BorderRightWidth"] = value;
			}
        }

        /// <summary>
        /// Effective right width, falling back to BorderWidth.
        /// </summary>
        private Unit RightBW
        {
            get
            {
                Unit width = BorderRightWidth;
                if (width.IsEmpty)
                    width = BorderWidth;

                return width;
            }
        }

        #endregion

        /// <summary>
        /// True whenever any CssClass is set; the class name itself is not examined.
        /// </summary>
        internal bool IsCssClassImported
        {
            get { return CssClass.Length > 0; }
        }

		/// <summary>
		/// Gets or sets a value for cursor style attribute
		/// </summary>
		[DefaultValue("default")]
		[Description("Gets or sets a value for cursor style attribute")]
		public string Cursor
		{
			get
			{
				string str = (string) ViewState["Cursor"];
				if (str != null)
					return str;
					
				// Reads as "default" when nothing is stored, so Cursor.Length is normally above
				// zero and a cursor declaration is rendered.
				return "default";
			}
			set
			{
				// Null or any casing of "default" removes the entry. An empty string, unlike
				// Padding and the other CSS string properties, is stored as given and then reads
				// back as empty.
				if (value == null || String.Compare(value, "default", true) == 0)
				{
					ViewState["Cursor"] = null; 
					return;
				}

				ViewState["Cursor"] = value;
			}
        }

		//General Properties
		[DefaultValue("")]
        [Description("")]
		public string FillAreaImagePath
		{
			get
			{
				string str = (string) ViewState["FillAreaImagePath"];
				if (str != null)
					return str;
					
				return string.Empty;
			}
			set
			{
				// Only null clears the entry. An empty string is stored, yet it reads back the
				// same as no entry.
				if (value == null)
				{
					ViewState["FillAreaImagePath"] = null;
					return;
				}

				ViewState["FillAreaImagePath"] = value;
			}
		}



		[DefaultValue("")]
        [Description("")]
		public string FillAreaCss
		{
			get
			{
				string str = (string) ViewState["FillAreaCss"];
				if (str != null)
					return str;
					
				return string.Empty;
			}
			set
			{
				// Same rule as FillAreaImagePath: only null removes the entry.
				if (value == null)
				{
					ViewState["FillAreaCss"] = null;
					return;
				}
				ViewState["FillAreaCss"] = value;
			}
		}

		//Font
        /// <summary>
        /// Gets a value that indicates whether the Font object used is bold. 
        /// </summary>
        [NotifyParentProperty(true)]
        [Description("Gets a value that indicates whether the Font object used is bold.")]
        [DefaultValue(TriState.Empty)]
        public TriState FontBold
		{
			get
			{
				object obj = ViewState["FontBold"];
				if (obj != null)
					return (TriState)obj;
					
				return TriState.Empty;
			}
			set
			{
				// Values outside TriState throw. Empty removes the entry, so the flag reads back
				// as unset and rendering adds nothing for it.
				if (!Enum.IsDefined(typeof(TriState), value))
					throw new InvalidEnumArgumentException();
					
				if ( value == TriState.Empty)
				{
					ViewState["FontBold"] = null;
					return;
				}
				
				ViewState["FontBold"] = value;
			}
		}

        [NotifyParentProperty(true)]
        [DefaultValue(TriState.Empty)]
        [Description("Gets a value that indicates whether the Font object used is italic.")]
        public TriState FontItalic
		{
			get
			{
				object obj = ViewState["FontItalic"];
				if (obj != null)
					return (TriState)obj;
					
				return TriState.Empty;
			}
			set
			{
				// Same validation and clearing as FontBold.
				if (!Enum.IsDefined(typeof(TriState), value))
					throw new InvalidEnumArgumentException();
					
				if ( value == TriState.Empty)
				{
					ViewState["FontItalic"] = null;
					return;
				}

				ViewState["FontItalic"] = value;
			}
		}

        /// <summary>
        /// Gets a value that indicates whether the Font object used has a horizontal line through the font.
        /// </summary>
        [NotifyParentProperty(true)]
        [Description("Gets a value that indicates whether the Font object used has a horizontal line through the font.")]
        [DefaultValue(TriState.Empty)]
        public TriState FontStrikeout
		{
			get
			{
				object obj = ViewState["FontStrikeout"];
				if (obj != null)
					return (TriState)obj;
					
				return TriState.Empty;
			}
			set
			{
				// Same validation and clearing as FontBold.
				if (!Enum.IsDefined(typeof(TriState), value))
					throw new InvalidEnumArgumentException();
					
				if ( value == TriState.Empty)
				{
					ViewState["FontStrikeout"] = null;
					return;
				}

				ViewState["FontStrikeout"] = value;
			}
		}

        /// <summary>
        /// Gets a value that indicates whether the Font object used is underlined.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue(TriState.Empty)]
        [Description("Gets a value that indicates whether the Font object used is underlined.")]
        public TriState FontUnderline
		{
			get
			{
				object obj = ViewState["FontUnderline"];
				if (obj != null)
					return (TriState)obj;
					
				return TriState.Empty;
			}
			set
			{
				// Same validation and clearing as FontBold.
				if (!Enum.IsDefined(typeof(TriState), value))
					throw new InvalidEnumArgumentException();
					
				if ( value == TriState.Empty)
				{
					ViewState["FontUnderline"] = null;
					return;
				}

				ViewState["FontUnderline"] = value;
			}
        }

        /// <summary>
        /// Compares only font settings: the inherited Font flags, name and size, and the four
        /// TriState overrides. Colours, borders, background and spacing are not looked at, so two
        /// styles that differ only in BackColor compare equal. style must not be null, because its
        /// Font is read at once.
        /// </summary>
        internal bool Equals(UIFormatStyle style)
        {
            if (Font.Bold != style.Font.Bold) return false;

            if (Font.Italic != style.Font.Italic) return false;

            if (Font.Name != style.Font.Name) return false;

            if (Font.Overline != style.Font.Overline) return false;

            if (Font.Size != style.Font.Size) return false;

            if (Font.Strikeout != style.Font.Strikeout) return false;

            if (Font.Underline != style.Font.Underline) return false;

            if (FontBold != style.FontBold) return false;

            if (FontItalic != style.FontItalic) return false;

            if (FontStrikeout != style.FontStrikeout) return false;

            if (FontUnderline != style.FontUnderline) return false;

            return true;
        }

        /// <summary>
        /// Hides the inherited IsEmpty. It starts from the base check of the standard Style values
        /// and then requires every added property to be at its default. Each string test matches
        /// the getter's default. Example: BackgroundPosition set to "center" makes it false, while
        /// "TOP LEFT" was cleared by the setter and keeps it true.
        /// </summary>
        internal bool IsEmpty
        {
            get
            {
                if (!base.IsEmpty)
                    return false;

                if (BackgroundImage.Length > 0)
                    return false;

                if (BackgroundImageDrawMode != BackgroundImageDrawMode.Empty)
                    return false;

                if (BackgroundPosition != "top left")
                    return false;

                if (BackgroundRepeat != "repeat")
                    return false;

                Color color1 = BorderBottomColor;
                if (!color1.IsEmpty)
                    return false;

                Unit length1 = BorderBottomWidth;
                if (!length1.IsEmpty)
                    return false;

                Color color2 = BorderLeftColor;
                if (!color2.IsEmpty)
                    return false;

                Unit length2 = BorderLeftWidth;
                if (!length2.IsEmpty)
                    return false;

                Color color3 = BorderTopColor;
                if (!color3.IsEmpty)
                    return false;

                Unit length3 = BorderTopWidth;
                if (!length3.IsEmpty)
                    return false;

                if (!BorderRightColor.IsEmpty)
                    return false;

                if (!BorderRightWidth.IsEmpty)
                    return false;

				// Compared with the exact text "default". The setter turned other casings into no
				// entry, so they read back as "default" too. A Cursor stored as an empty string
				// makes the style count as not empty.
				if (this.Cursor != "default") 
					return false; 
                if (FillAreaCss != "") return false;

                if (FillAreaImagePath != "") return false;

                if (FontBold != TriState.Empty) return false;

                if (FontItalic != TriState.Empty) return false;

                if (FontStrikeout != TriState.Empty) return false;

                if (FontUnderline != TriState.Empty) return false;

                // These image path and CSS properties store an empty string when set to one, but
                // they read back as empty either way, so the check is the same.
                if (LeftBorderCss != "") return false;

                if (LeftBorderImagePath != "") return false;

                if (RightBorderCss != "") return false;

                if (RigthBorderImagePath != "") return false;

                if (Padding != "") return false;

                if (TextAlign != "") return false;

                if (Top != "") return false;

                if (VerticalAlign != "") return false;

                return true;
            }
        }

		[DefaultValue("")]
        [Description("")]
		public string LeftBorderImagePath
		{
			get
			{
				string str = (string) ViewState["LeftBorderImagePath"];
				if (str != null)
					return str;
					
				return string.Empty;
			}
			set
			{
				// Only null clears the entry, the same rule as the other image path properties.
				if (value == null)
				{
					ViewState["LeftBorderImagePath"] = null;
					return;
				}

				ViewState["LeftBorderImagePath"] = value;
			}
		}

		[Description("")]
		[DefaultValue("")]
		public string LeftBorderCss
		{
			get
			{
				string str = (string) ViewState["LeftBorderCss"];
				if (str != null)
					return str;
					
				return string.Empty;
			}
			set
			{
				// Only null clears the entry; an empty string is stored but reads back as empty.
				if (value == null)
				{
					ViewState["LeftBorderCss"] = null;
					return;
				}

				ViewState["LeftBorderCss"] = value;
			}
		}

		[Browsable(false)]
		[DefaultValue("")]
        [EditorBrowsable(EditorBrowsableState.Never)]
		public string NamingProperty
		{
			// Always reads as an empty string, which matches DefaultValue, so the value is never
			// written back out. Assigned values go to namedName.
			get
			{
				return string.Empty;
			}
			set
			{
                namedName = value;
			}
		}

		/// <summary>
		/// Gets or sets a value containing the padding style attribute.
		/// </summary>
		[DefaultValue("")]
		[Description("Gets or sets a value containing the padding style attribute.")]
		public string Padding
		{
			get
			{
				string str = (string) ViewState["Padding"];
				if (str != null)
					return str;
					
				return string.Empty;
			}
			set
			{
				// Null or empty removes the entry. Any other text is kept as raw CSS with no
				// checking, for example "2px 2px 6px 2px", and is written out unchanged as the
				// padding declaration.
				if (value == null || value.Length == 0)
				{
					ViewState["Padding"] = null;
					return;
				}

				ViewState["Padding"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value containing the position style attribute.
		/// </summary>
		[DefaultValue("")]
		[Description("Gets or sets a value containing the position style attribute.")]
		public string Position
		{
			get
			{
				string str = (string) ViewState["Position"];
				if (str != null)
					return str;
					
				return string.Empty;
			}
			set
			{
				// Null or empty removes the entry. The text is rendered as the CSS position value,
				// for example "relative" as set by SetTabStyle for headers.
				if (value == null || value.Length == 0)
				{
					ViewState["Position"] = null;
					return;
				}

				ViewState["Position"] = value;
			}
		}


		[DefaultValue("")]
		[Description("")]
		public string RigthBorderImagePath
		{
			get
			{
				string str = (string) ViewState["RigthBorderImagePath"];
				if (str != null)
					return str;
					
				return string.Empty;
			}
			set
			{
				// Only null clears the entry, the same rule as LeftBorderImagePath.
				if (value == null)
				{
					ViewState["RigthBorderImagePath"] = null;
					return;
				}
				ViewState["RigthBorderImagePath"] = value;
			}
		}

		[DefaultValue("")]
		[Description("")]
		public string RightBorderCss
		{
			get
			{
				string str = (string) ViewState["RightBorderCss"];
				if (str != null)
					return str;
					
				return string.Empty;
			}
			set
			{
				// Only null clears the entry, the same rule as LeftBorderCss.
				if (value == null)
				{
					ViewState["RightBorderCss"] = null;
					return;
				}
				ViewState["RightBorderCss"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value containing the text-align style attribute.
		/// </summary>
		[Description("Gets or sets a value containing the text-align style attribute.")]
		[DefaultValue("")]
		public string TextAlign
		{
			get
			{
				string str = (string) ViewState["TextAlign"];
				if (str != null)
					return str;
					
				return string.Empty;
			}
			set
			{
				// Null or empty removes the entry. SetStyleAttribute also routes the "text-align"
				// key here, so both paths share one stored value.
				if (value == null || value.Length == 0)
				{
					ViewState["TextAlign"] = null;
					return;
				}

				ViewState["TextAlign"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value containing the top style attribute.
		/// </summary>
		[DefaultValue("")]
		[Description("Gets or sets a value containing the top style attribute.")]
		public string Top
		{
			get
			{
				string str = (string) ViewState["Top"];
				if (str != null)
					return str;
					
				return string.Empty;
			}
			set
			{
				// Null or empty removes the entry. Reached directly or through SetStyleAttribute
				// with the "top" key.
				if (value == null || value.Length == 0)
				{
					ViewState["Top"] = null;
					return;
				}

				ViewState["Top"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value containing the vertical-align style attribute.
		/// </summary>
		[Description("Gets or sets a value containing the vertical-align style attribute.")]
		[DefaultValue("")]
		public string VerticalAlign
		{
			get
			{
				string str = (string) ViewState["VerticalAlign"];
				if (str != null)
					return str;
					
				return string.Empty;
			}
			set
			{
				// Null or empty removes the entry. Reached directly or through SetStyleAttribute
				// with the "vertical-align" key.
				if (value == null || value.Length == 0)
				{
					ViewState["VerticalAlign"] = null;
					return;
				}

				ViewState["VerticalAlign"] = value;
			}
		}

        /// <summary>
        /// True for every theme except Standard and UseDefault. The preset methods use it to choose
        /// between theme images from the panel manager and plain system colours. Example:
        /// Office2003Blue gives true and Standard gives false.
        /// </summary>
        private bool Changed(PanelVisualStyle style)
        {
            if (style != PanelVisualStyle.Standard)
            {
                if (style != PanelVisualStyle.UseDefault)
                    return true;
            }

            return false;
        }

        private void CreateStyle(UICommandManager commandBars)
        {
            // Only the Standard visual style gets seeded values: a light control back colour, 25px
            // height, 2px padding on every side and middle vertical alignment. Any other visual
            // style leaves the style as it is.
            if (commandBars.VisualStyle == VisualStyle.Standard)
            {
                BackColor = SystemColors.ControlLight;
                Height = Unit.Pixel(25);
                Padding = "2px 2px 2px 2px";
                VerticalAlign = "middle";
            }
        }

        private void SetPanelVisualStyle(PanelVisualStyle style)
        {
            // Themed: sets control text colour and, when the owner is a DefaultPanelSettings whose
            // control is a UIPanelManager, takes the caption background image that matches the
            // owner's CaptionStyle. Dark gives the dark caption image and every other caption
            // style the light one. Standard or UseDefault only set the system control colours.
            if (Changed(style))
            {
                ForeColor = SystemColors.ControlText;
                if (mOwner is DefaultPanelSettings)
                {
                    DefaultPanelSettings settings = (DefaultPanelSettings)mOwner;
                    WebControl ctrl;
                    if (settings.CaptionStyle == PanelCaptionStyle.Dark)
                    {
                        ctrl = this.mOwner.Control;
                        if (ctrl is UIPanelManager)
                            BackgroundImage = ((UIPanelManager)ctrl).GetThemeFormatStyleElement(style, "Janus.Web.UI.PanelManager.PaneCaptionDark.BackgroundImage");
                    }
                    else
                    {
                        ctrl = this.mOwner.Control;
                        if (ctrl is UIPanelManager)
                            BackgroundImage = ((UIPanelManager)ctrl).GetThemeFormatStyleElement(style, "Janus.Web.UI.PanelManager.PaneCaptionLight.BackgroundImage");
                    }
                }
            }
            else
            {
                BackColor = SystemColors.Control;
                ForeColor = SystemColors.ControlText;
            }
        }

        /// <summary>
        /// Fills a docking tab style for one state. isHeaderStyle false prepares the tab body and
        /// true the tab header. Values are laid over whatever is already set, and most cases return
        /// early, so the order of assignments decides what each state ends with.
        /// </summary>
        internal void SetTabStyle(TabStateStyle state, bool isHeaderStyle)
        {
			bool alignText;
			WebControl ctrl;
			bool alignHeaderText;
			if (isHeaderStyle == false)
			{
				alignText = true;
				// Right alignment is skipped when the owner's panel manager shows win tabs or
				// placeholder commands. Without a panel-manager owner the text is right aligned.
				if (((this.mOwner != null) && (this.mOwner.Control is UIPanelManager)) && ((this.mOwner.Control as UIPanelManager).ShowWinTabs || (this.mOwner.Control as UIPanelManager).ShowPlaceholderCommands))
				{
					alignText = false;
				}
				if (alignText)
				{
					// Goes through SetStyleAttribute, which stores text-align in the TextAlign
					// property rather than in the attribute table.
					this.SetStyleAttribute("text-align", "right");
				}
				// Also routed to the VerticalAlign property, so the assignment two lines below
				// restates the same value.
				this.SetStyleAttribute("vertical-align", "middle");
				this.Padding = "2px 2px 6px 2px";
				this.VerticalAlign = "middle";
				// The Standard theme uses fixed colours per state; any other theme takes a
				// background image from the panel manager for that state.
				switch (this.panelVisualStyle)
				{
					case PanelVisualStyle.Standard:
						{
							switch (state)
							{
								case TabStateStyle.FormatStyle:
									{
										this.BackColor = SystemColors.Control;
										return;
									}
								case TabStateStyle.HotFormatStyle:
									{
										this.BackColor = Color.FromArgb(193, 210, 237);
										return;
									}
								case TabStateStyle.SelectedFormatStyle:
									{
										this.BackColor = Color.FromArgb(225, 230, 232);
										return;
									}
								// The pressed state is the only Standard body state that also
								// changes the text colour, to white.
								case TabStateStyle.PressedFormatStyle:
									{
										this.BackColor = Color.FromArgb(152, 180, 226);
										this.ForeColor = Color.White;
										return;
									}
							}
							return;
						}
					// The image mapping per state: normal and selected both take the pressed tab
					// image, hot takes the light image, and pressed takes the normal image. Only
					// the normal state also forces black text.
					default:
						{
							switch (state)
							{
								case TabStateStyle.FormatStyle:
									{
										ctrl = (this.mOwner != null) ? this.mOwner.Control : null;
										if (ctrl is UIPanelManager)
										{
											this.BackgroundImage = (ctrl as UIPanelManager).GetThemeFormatStyleElement(this.panelVisualStyle, "Janus.Web.UI.PanelManager.TabPressed.BackgroundImage");
										}
										this.ForeColor = Color.Black;
										return;
									}
								case TabStateStyle.HotFormatStyle:
									{
										ctrl = (this.mOwner != null) ? this.mOwner.Control : null;
										if (ctrl is UIPanelManager)
										{
											this.BackgroundImage = (ctrl as UIPanelManager).GetThemeFormatStyleElement(this.panelVisualStyle, "Janus.Web.UI.PanelManager.TabLight.BackgroundImage");
										}
										return;
									}
								case TabStateStyle.SelectedFormatStyle:
									{
										ctrl = (this.mOwner != null) ? this.mOwner.Control : null;
										if (ctrl is UIPanelManager)
										{
											this.BackgroundImage = (ctrl as UIPanelManager).GetThemeFormatStyleElement(this.panelVisualStyle, "Janus.Web.UI.PanelManager.TabPressed.BackgroundImage");
										}
										return;
									}
								case TabStateStyle.PressedFormatStyle:
									{
										ctrl = (this.mOwner != null) ? this.mOwner.Control : null;
										if (ctrl is UIPanelManager)
										{
											this.BackgroundImage = (ctrl as UIPanelManager).GetThemeFormatStyleElement(this.panelVisualStyle, "Janus.Web.UI.PanelManager.TabNormal.BackgroundImage");
										}
										return;
									}
							}
							return;
						}
				}
			}
			// Header path: relative positioning moved down 2px, 2px padding, and right-aligned
			// text unless the panel manager shows win tabs.
			alignHeaderText = true;
			this.Cursor = "default";
			this.Padding = "2px 2px";
			this.Position = "relative";
			this.SetStyleAttribute("vertical-align", "middle");
			if (((this.mOwner != null) && (this.mOwner.Control is UIPanelManager)) && (this.mOwner.Control as UIPanelManager).ShowWinTabs)
			{
				alignHeaderText = false;
			}
			if (alignHeaderText)
			{
				this.SetStyleAttribute("text-align", "right");
			}
			this.Top = "2px";
			// Only the Standard theme gets solid 1px borders and fixed heights; other themes keep
			// just the shared header settings above.
			if (this.panelVisualStyle == PanelVisualStyle.Standard)
			{
				this.BorderWidth = Unit.Pixel(1);
				this.BorderStyle = BorderStyle.Solid;
				switch (state)
				{
					// The normal state breaks out of the switch to the three assignments after it:
					// 22px height, control back colour and ScrollBar border colour. Hot is also
					// 22px tall. Selected and pressed are 25px tall with ControlDark borders, so
					// those tabs stand 3px taller than the others.
					case TabStateStyle.FormatStyle:
						break;
					case TabStateStyle.HotFormatStyle:
						{
							this.Height = Unit.Pixel(22);
							this.BorderColor = SystemColors.ScrollBar;
							return;
						}
					case TabStateStyle.SelectedFormatStyle:
						{
							this.Height = Unit.Pixel(25);
							this.BackColor = SystemColors.Control;
							this.BorderColor = SystemColors.ControlDark;
							return;
						}
					case TabStateStyle.PressedFormatStyle:
						{
							this.Height = Unit.Pixel(25);
							this.BorderColor = SystemColors.ControlDark;
							return;
						}
					default:
						return;
				}
				this.Height = Unit.Pixel(22);
				this.BackColor = SystemColors.Control;
				this.BorderColor = SystemColors.ScrollBar;
			}
		}

        internal void SetDockWindowsStyle()
        {
            // Themed: the auto-hide window image from the panel manager with bold black text.
            // Standard or UseDefault: the back colour is cleared, so no background colour is
            // rendered for it.
            if (Changed(panelVisualStyle))
            {
                WebControl ctrl = mOwner.Control;
				if (ctrl is UIPanelManager)
				{
                    BackgroundImage = ((UIPanelManager)ctrl).GetThemeFormatStyleElement(panelVisualStyle, "Janus.Web.UI.PanelManager.AutoHideWindow.BackgroundImage");
                }
                ForeColor = Color.Black;
                FontBold = TriState.True;
            }
            else
            {
                BackColor = Color.Empty;
            }
        }

        /// <summary>
        /// Takes the theme from the owner's panel manager, not from the panelVisualStyle field.
        /// When the owner's control is not a UIPanelManager, Office2003Blue is assumed, and it
        /// counts as themed.
        /// </summary>
        internal void SetCaptionStyle(PanelCaptionStyle captionStyle)
        {
            PanelVisualStyle panelVisualStyle = PanelVisualStyle.Office2003Blue;
            if (mOwner != null)
            {
                if (mOwner.Control is UIPanelManager)
                    panelVisualStyle = ((UIPanelManager)mOwner.Control).VisualStyle;
            }

            // Dark: dark caption image with bold white text, or the ControlDark back colour.
            // Light: light caption image with black text, or ControlLight. Any other caption
            // style: light tab image with black text, or the Control colour.
            switch (captionStyle)
            {
                case PanelCaptionStyle.Dark:
                    {
                        if (Changed(panelVisualStyle))
                        {
                            WebControl ctrl = (mOwner != null) ? mOwner.Control : null;
                            if (ctrl is UIPanelManager)
                                BackgroundImage = ((UIPanelManager)ctrl).GetThemeFormatStyleElement(panelVisualStyle, "Janus.Web.UI.PanelManager.PaneCaptionDark.BackgroundImage");

                            ForeColor = Color.White;
                            FontBold = TriState.True;
                        }
                        else
                        {
                            BackColor = SystemColors.ControlDark;
                            ForeColor = SystemColors.ControlText;
                        }
                        // Only the Dark caption clears the font size, so no font-size is rendered
                        // for it; the other cases keep any size already set.
                        this.Font.Size = FontUnit.Empty;
                        break;
                    }
                case PanelCaptionStyle.Light:
                    {
                        if (Changed(panelVisualStyle))
                        {
                            WebControl ctrl = (mOwner != null) ? mOwner.Control : null;
                            if (ctrl is UIPanelManager)
                                BackgroundImage = ((UIPanelManager)ctrl).GetThemeFormatStyleElement(panelVisualStyle, "Janus.Web.UI.PanelManager.PaneCaptionLight.BackgroundImage");

                            ForeColor = Color.Black;
                        }
                        else
                        {
                            BackColor = SystemColors.ControlLight;
                            ForeColor = SystemColors.ControlText;
                        }
                        break;
                    }
                default:
                    {
                        if (Changed(panelVisualStyle))
                        {
                            WebControl ctrl = (mOwner != null) ? mOwner.Control : null;
                            if (ctrl is UIPanelManager)
                                BackgroundImage = ((UIPanelManager)ctrl).GetThemeFormatStyleElement(panelVisualStyle, "Janus.Web.UI.PanelManager.TabLight.BackgroundImage");

                            ForeColor = Color.Black;
                        }
                        else
                        {
                            BackColor = SystemColors.Control;
                            ForeColor = SystemColors.ControlText;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Writes the inline style in four passes: the inherited Style attributes; the TriState
        /// font overrides without family or size, because the base pass already writes those; the
        /// background group; and finally cursor, borders, spacing and the free-form attribute
        /// table. The method has the same signature as the non-virtual base method, so it runs only
        /// when called through a UIFormatStyle reference.
        /// </summary>
        public void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            AddAttributesToRender(writer, false);
			AddBackgroundAttributesToRender(writer);
			RenderAdditionalAttributes(writer);
        }

        internal void AddBackgroundAttributesToRender(HtmlTextWriter writer)
        {
            // Nothing about the background is written unless an image is set and the draw mode is
            // not None. UseBackgroundPosition writes only the position and UseBackgroundRepeat
            // only the repeat. Every other mode, Empty included, writes both. Example: image
            // "a.gif" with mode Empty gives background-repeat:repeat, background-position:top left
            // and the image.
            if (BackgroundImageDrawMode != BackgroundImageDrawMode.None && BackgroundImage.Length > 0)
            { 
                switch (BackgroundImageDrawMode)
                {
                    case BackgroundImageDrawMode.UseBackgroundPosition:
                        writer.AddStyleAttribute("background-position", BackgroundPosition);
						break;
					case BackgroundImageDrawMode.UseBackgroundRepeat:
                        writer.AddStyleAttribute("background-repeat", BackgroundRepeat);
						break;
					default:
                        writer.AddStyleAttribute("background-repeat", BackgroundRepeat);
                        writer.AddStyleAttribute("background-position", BackgroundPosition);
						break;
				}
                // The image path is inserted as given, in double quotes inside url().
                writer.AddStyleAttribute("BACKGROUND-IMAGE", string.Format("url(\"{0}\")", BackgroundImage));
            }
        }

		private void RenderAdditionalAttributes(HtmlTextWriter writer)
		{
			// Unless Cursor was set to an empty string, this always writes a cursor declaration,
			// "default" when nothing was set.
			if (Cursor.Length > 0)
				writer.AddStyleAttribute("cursor",Cursor);
			// Each border side comes from its getter, which already prefers an explicit attribute
			// value and otherwise builds the shorthand from the side and shared values.
			if (BorderBottom.Length > 0)
				writer.AddStyleAttribute("border-bottom", BorderBottom);    
			if (BorderLeft.Length > 0)
				writer.AddStyleAttribute("border-left", BorderLeft);
			if (BorderRight.Length > 0)
				writer.AddStyleAttribute("border-right", BorderRight);
			if (BorderTop.Length > 0)
				writer.AddStyleAttribute("border-top", BorderTop);
			if (Padding.Length > 0)
				writer.AddStyleAttribute("padding", Padding);
			if (Position.Length > 0)
				writer.AddStyleAttribute("position", Position);
			if (TextAlign.Length > 0)
				writer.AddStyleAttribute("text-align", TextAlign);
			if (Top.Length > 0)
				writer.AddStyleAttribute("top", Top);
			if (VerticalAlign.Length > 0)
				writer.AddStyleAttribute("vertical-align", VerticalAlign);
			// Free-form attributes come last. Border sides are skipped because the getters above
			// already read them from this table, and writing them here would repeat the
			// declaration. Any exception while walking the table is swallowed, and declarations
			// added before it stay on the writer.
			JanusDictionary jd = (JanusDictionary)ViewState["styleAttributes"];
			if (jd != null)
			{
				try
				{
					foreach (string styleAttributeKey in jd.Keys)
					{
						if (IsSpecialStyleAttribute(styleAttributeKey) == false)
						{
							object obj = jd[styleAttributeKey];
							if (obj != null)
								writer.AddStyleAttribute(styleAttributeKey, obj.ToString());
						}
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// The writeName=true pass, which also writes font family and size, for callers that do not
		/// run the inherited Style attributes.
		/// </summary>
		private void RenderAdditionalStyleAttributes(HtmlTextWriter writer)
		{
			AddAttributesToRender(writer, true);
		}

		/// <summary>
		/// writeName decides whether font family and size are written. The TriState overrides add
		/// CSS only when True, and False writes nothing, except that a strikeout of False still
		/// writes line-through when Font.Strikeout is set and writeName is true.
		/// </summary>
		private void AddAttributesToRender(HtmlTextWriter writer, bool writeName)
		{
			if (writeName && Font.Name.Length > 0)
				writer.AddStyleAttribute(HtmlTextWriterStyle.FontFamily, Font.Name);
			if (writeName && (Font.Size.IsEmpty == false))
				writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, Font.Size.ToString());
			if (FontBold == TriState.True)
				writer.AddStyleAttribute(HtmlTextWriterStyle.FontWeight, "bold");
			bool strikeout = (FontStrikeout == TriState.True) || ((FontStrikeout == TriState.False) && (Font.Strikeout) && writeName);
			if (strikeout && (FontUnderline == TriState.True))
				writer.AddStyleAttribute(HtmlTextWriterStyle.TextDecoration, "line-through underline");
			else if (strikeout)
				writer.AddStyleAttribute(HtmlTextWriterStyle.TextDecoration, "line-through");
			else if (FontUnderline == TriState.True)
				writer.AddStyleAttribute(HtmlTextWriterStyle.TextDecoration, "underline");
			if (FontItalic == TriState.True)
				writer.AddStyleAttribute(HtmlTextWriterStyle.FontStyle, "italic");
		}

        /// <summary>
        /// Writes only font-size, and only when a size is set, using FontUnit's text form such as
        /// "10pt".
        /// </summary>
        internal void AddFontSizeAttributeToRender(HtmlTextWriter writer)
        {
            FontUnit fs = Font.Size; ;
            if (!fs.IsEmpty)
                writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, Font.Size.ToString());
        }

        /// <summary>
        /// Writes font family, size and the TriState font overrides, but none of the colours,
        /// borders or background.
        /// </summary>
        internal void AddStandardAttributesToRender(HtmlTextWriter writer)
        {
            RenderAdditionalStyleAttributes(writer);
        }

        /// <summary>
        /// Fills only the font values this style lacks. Name, names list and size each come from
        /// the source only when they are empty here and set there. Bold, italic and the other flags
        /// are not touched. Example: this size 8pt and source size 10pt keep 8pt.
        /// </summary>
        internal void CopyFontFrom(Style style)
        {
            if (Font.Name.Length == 0 && style.Font.Name.Length > 0)
                Font.Name = style.Font.Name;

            if (Font.Names == null || Font.Names.Length == 0)
            {
                if (style.Font.Names != null && style.Font.Names.Length > 0)
                    Font.Names = style.Font.Names;
            }

            FontUnit sfu = Font.Size;
            if (sfu.IsEmpty)
            {
                if (!style.Font.Size.IsEmpty)
                    Font.Size = style.Font.Size;
            }
        }

        /// <summary>
        /// True when no font name, names list or size is set. The font flags and TriState overrides
        /// do not count.
        /// </summary>
        internal bool HasStandardFont()
        {
            if (Font.Name.Length > 0)
                return false;

            if (Font.Names != null && Font.Names.Length > 0)
                return false;

            if (!Font.Size.IsEmpty)
                return false;

            return true;
        }

        /// <summary>
        /// Each key goes through SetStyleAttribute, so keys such as padding or cursor land on their
        /// properties and the rest are added to this style's table. Values are cast to string; an
        /// exception stops the loop, is swallowed, and keeps the keys copied so far.
        /// </summary>
        private void CopyStyleAttributesFrom(UIFormatStyle style)
        {
            JanusDictionary jd = (JanusDictionary)style.ViewState["styleAttributes"];
            if (jd != null)
            {
                try
                {
                    foreach (string styleKey in jd.Keys)
                        SetStyleAttribute(styleKey, (string)jd[styleKey]);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// After the inherited copy, assigns every added property from the source, empty values
        /// included, so a default in the source clears the value here. The free-form attribute
        /// table is added to rather than replaced, so keys that exist only in this style survive. A
        /// source that is not a UIFormatStyle contributes only the inherited values.
        /// </summary>
        public override void CopyFrom(Style style)
        {
            base.CopyFrom(style);
            if (style is UIFormatStyle)
            {
                UIFormatStyle toCopy = (UIFormatStyle)style;
                BorderBottomColor = toCopy.BorderBottomColor;
                BorderBottomWidth = toCopy.BorderBottomWidth;
                BorderLeftColor = toCopy.BorderLeftColor;
                BorderLeftWidth = toCopy.BorderLeftWidth;
                BorderRightColor = toCopy.BorderRightColor;
                BorderRightWidth = toCopy.BorderRightWidth;
                BorderTopColor = toCopy.BorderTopColor;
                BorderTopWidth = toCopy.BorderTopWidth;
                FontBold = toCopy.FontBold;
                FontItalic = toCopy.FontItalic;
                FontStrikeout = toCopy.FontStrikeout;
                FontUnderline = toCopy.FontUnderline;
                BackgroundImage = toCopy.BackgroundImage;
                BackgroundImageDrawMode = toCopy.BackgroundImageDrawMode;
                BackgroundPosition = toCopy.BackgroundPosition;
                BackgroundRepeat = toCopy.BackgroundRepeat;
                this.Cursor = toCopy.Cursor;
                FillAreaCss = toCopy.FillAreaCss;
                FillAreaImagePath = toCopy.FillAreaImagePath;
                LeftBorderCss = toCopy.LeftBorderCss;
                LeftBorderImagePath = toCopy.LeftBorderImagePath;
                RightBorderCss = toCopy.RightBorderCss;
                RigthBorderImagePath = toCopy.RigthBorderImagePath;
                Padding = toCopy.Padding;
                Position = toCopy.Position;
                TextAlign = toCopy.TextAlign;
                Top = toCopy.Top;
                VerticalAlign = toCopy.VerticalAlign;

                this.CopyStyleAttributesFrom(toCopy);
            }
        }

        /// <summary>
        /// The four border-side shorthands, compared without regard to case. These are rendered
        /// from the BorderX getters, so they are kept out of the generic attribute loops.
        /// </summary>
        private bool IsSpecialStyleAttribute(string styleKey)
        {
            if (String.Compare(styleKey, "border-left", true) == 0) return true;

            if (String.Compare(styleKey, "border-right", true) == 0) return true;

            if (String.Compare(styleKey, "border-top", true) == 0) return true;

            if (String.Compare(styleKey, "border-bottom", true) == 0) return true;

            return false;
        }

        /// <summary>
        /// Builds a UIStyle tag with the font size and the TriState font flags only, with no family
        /// and no colours. Each attribute is followed by a space. Example: size 10pt and FontBold
        /// True give "&lt;UIStyle X=10pt Y=True &gt;", where X and Y are the StyleMetaAttributes
        /// names.
        /// </summary>
        internal string GetCommandStringNP()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("<UIStyle ");
            FontUnit size1 = Font.Size;
            if (!size1.IsEmpty)
                builder.AppendFormat("{0}={1} ", StyleMetaAttributes.FontSize, Font.Size.ToString());

            if (FontBold == TriState.True)
                builder.Append(StyleMetaAttributes.FontBold + "=True ");

            // Strikeout is written for True, and also for False when the inherited Font.Strikeout
            // is set.
            if (FontStrikeout == TriState.True || (FontStrikeout == TriState.False && Font.Strikeout))
                builder.Append(StyleMetaAttributes.FontStrikeout + "=True ");

            if (FontUnderline == TriState.True)
                builder.Append(StyleMetaAttributes.FontUnderline + "=True ");

            if (FontItalic == TriState.True)
                builder.Append(StyleMetaAttributes.FontItalic + "=True ");

            builder.Append(">");
            return builder.ToString();
        }

        /// <summary>
        /// Adds the font family list and fore colour, and falls back to the inherited Font flags:
        /// bold or italic is written when either the TriState override is True or the Font flag is
        /// on. Names are joined with commas inside quotes, for example "Arial,Verdana".
        /// </summary>
        internal string GetCommandStringFN()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("<UIStyle ");
            if (Font.Names != null && Font.Names.Length > 0)
                builder.AppendFormat("{0}=\"{1}\" ", StyleMetaAttributes.Font, string.Join(",", Font.Names));

            if (FontBold == TriState.True || Font.Bold)
                builder.Append(StyleMetaAttributes.FontBold + "=True ");

            if (FontItalic == TriState.True || Font.Italic)
                builder.Append(StyleMetaAttributes.FontItalic + "=True ");

            FontUnit size = Font.Size;
            if (!size.IsEmpty)
                builder.AppendFormat("{0}={1} ", StyleMetaAttributes.FontSize, Font.Size.ToString());

            if (!ForeColor.IsEmpty)
                builder.AppendFormat("{0}={1} ", StyleMetaAttributes.ForeColor, ColorTranslator.ToHtml(ForeColor));

            // Written for True, or when the TriState is not False and Font.Strikeout is set, so an
            // explicit False suppresses the inherited flag here.
            if (FontStrikeout == TriState.True || (FontStrikeout != TriState.False && Font.Strikeout))
                builder.Append(StyleMetaAttributes.FontStrikeout + "=True ");

            builder.Append(">");
            return builder.ToString();
        }

        /// <summary>
        /// Full descriptor text: back colour, font, fore colour, cursor, spacing, size, borders,
        /// background and the free-form table, in that order, each as name=value followed by a
        /// space inside one UIStyle tag.
        /// </summary>
        internal string GetCommandString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<UIStyle ");
            JanusDictionary jd;
            object obj;

            // The back colour is written only when no background image will be drawn, so a drawn
            // image and a colour never both appear.
            Color color = this.BackColor;
            if (!color.IsEmpty && this.IsEmptyBackgroundImage())
                sb.AppendFormat("{0}={1} ", StyleMetaAttributes.BackgroundColor, ColorTranslator.ToHtml(this.BackColor));

            if (Font.Names != null && Font.Names.Length > 0)
                sb.AppendFormat("{0}=\"{1}\" ", StyleMetaAttributes.Font, string.Join(",", Font.Names));

            if (FontBold == TriState.True)
                sb.Append(StyleMetaAttributes.FontBold + "=True ");

            if (FontItalic == TriState.True)
                sb.Append(StyleMetaAttributes.FontItalic + "=True ");

            FontUnit size = Font.Size;
            if (!size.IsEmpty)
                sb.AppendFormat("{0}={1} ", StyleMetaAttributes.FontSize, Font.Size.ToString());

            if (FontStrikeout == TriState.True || (FontStrikeout != TriState.False && Font.Strikeout))
                sb.Append(StyleMetaAttributes.FontStrikeout + "=True ");

            if (!ForeColor.IsEmpty)
                sb.AppendFormat("{0}={1} ", StyleMetaAttributes.ForeColor, ColorTranslator.ToHtml(ForeColor));

            // Cursor normally reads "default", so this entry appears unless Cursor was set to an
            // empty string.
            if (Cursor.Length > 0)
                sb.AppendFormat("{0}={1} ", StyleMetaAttributes.Cursor, Cursor);

            if (Padding.Length > 0)
                sb.AppendFormat("{0}={1} ", StyleMetaAttributes.Padding, Padding);

            if (Position.Length > 0)
                sb.AppendFormat("{0}={1} ", StyleMetaAttributes.Position, Position);

            if (TextAlign.Length > 0)
                sb.AppendFormat("{0}={1} ", StyleMetaAttributes.TextAlign, TextAlign);

            if (Top.Length > 0)
                sb.AppendFormat("{0}={1} ", StyleMetaAttributes.Top, Top);

            if (VerticalAlign.Length > 0)
                sb.AppendFormat("{0}={1} ", StyleMetaAttributes.VerticalAlign, VerticalAlign);

            {
                Unit unit2 = this.Height;
				if (unit2.IsEmpty == false)
                    sb.AppendFormat("{0}={1} ", StyleMetaAttributes.Height, this.Height.ToString());
                Unit unit3 = this.Width;
				if (unit3.IsEmpty == false)
                    sb.AppendFormat("{0}={1} ",StyleMetaAttributes.Width, this.Width.ToString());
				// The border values come from the side getters, so an explicit attribute value is
				// preferred and the computed shorthand is used otherwise.
				if (BorderLeft.Length > 0)
					sb.AppendFormat("{0}={1} ", StyleMetaAttributes.BorderLeft,BorderLeft);
				if (BorderTop.Length > 0)
					sb.AppendFormat("{0}={1} ", StyleMetaAttributes.BorderTop, BorderTop);
				if (BorderBottom.Length > 0)
					sb.AppendFormat("{0}={1} ", StyleMetaAttributes.BorderBottom,BorderBottom);
				if (BorderRight.Length > 0)
					sb.AppendFormat("{0}={1} ", StyleMetaAttributes.BorderRight,BorderRight);

                // The same draw-mode choice as AddBackgroundAttributesToRender decides between
                // position, repeat or both. An image whose draw mode is None is recorded with the
                // value Empty instead of its path.
                if ((this.BackgroundImageDrawMode != BackgroundImageDrawMode.None) && (this.BackgroundImage.Length > 0))
                {
                    switch (BackgroundImageDrawMode)
                    {
                        case BackgroundImageDrawMode.UseBackgroundPosition:
                            sb.AppendFormat("{0}={1} ", StyleMetaAttributes.BackgroundPosition, this.BackgroundPosition);
                            break;
                        case BackgroundImageDrawMode.UseBackgroundRepeat:
                            sb.AppendFormat("{0}={1} ", StyleMetaAttributes.BackgroundRepeat, this.BackgroundRepeat);
                            break;
                        default:
                            sb.AppendFormat("{0}={1} ", StyleMetaAttributes.BackgroundPosition, this.BackgroundPosition);
                            sb.AppendFormat("{0}={1} ", StyleMetaAttributes.BackgroundRepeat, this.BackgroundRepeat);
                            break;
                    }
                    sb.AppendFormat("{0}={1}\"{2}\") ", StyleMetaAttributes.BackgroundImage, "url(", this.BackgroundImage);
                }
                else if (this.BackgroundImage.Length > 0)
                    sb.Append(StyleMetaAttributes.BackgroundImage + "=Empty ");


                // Same filter as rendering: border sides are skipped because the getters above
                // already cover them.
                jd = (JanusDictionary)ViewState["styleAttributes"];
                if (jd != null)
                {
                    foreach (string key in jd.Keys)
                    {
                        if (this.IsSpecialStyleAttribute(key) == false)
                        {
                            obj = jd[key];
                            if (obj != null)
                                sb.AppendFormat("{0}={1} ", key, obj.ToString());
                        }
                    }
                }


                sb.Append(">");

                return sb.ToString();
            }
        }

        /// <summary>
        /// Null is ignored. The inherited MergeWith only fills standard values that are not set
        /// here. After it, the added properties, and several standard ones such as BackColor,
        /// ForeColor and CssClass, take the incoming value whenever it is set, so for those the
        /// argument wins. Example: this Padding "1px" merged with Padding "4px" ends as "4px",
        /// while an empty incoming Padding leaves "1px".
        /// </summary>
        public override void MergeWith(Style style)
        {
            if (style == null)
                return;

            base.MergeWith(style);
            if (style is UIFormatStyle)
            {
                UIFormatStyle toMerge = (UIFormatStyle)style;
                if (toMerge.FontBold != TriState.Empty)
                    FontBold = toMerge.FontBold;

                if (toMerge.FontItalic != TriState.Empty)
                    FontItalic = toMerge.FontItalic;

                if (toMerge.FontStrikeout != TriState.Empty)
                    FontStrikeout = toMerge.FontStrikeout;

                if (toMerge.FontUnderline != TriState.Empty)
                    FontUnderline = toMerge.FontUnderline;

                if (toMerge.Font.Name.Length > 0)
                    Font.Name = toMerge.Font.Name;

                if (!toMerge.Font.Size.IsEmpty)
                    Font.Size = toMerge.Font.Size;

                Color color1 = toMerge.BackColor;
                if (!color1.IsEmpty)
                    BackColor = toMerge.BackColor;

                if (toMerge.BackgroundImage.Length > 0)
                    BackgroundImage = toMerge.BackgroundImage;

                // A position or repeat is taken only when it differs from the default in any
                // casing, so the incoming default never overwrites a custom value here.
                if (String.Compare(toMerge.BackgroundPosition, "top left", true) != 0)
                    BackgroundPosition = toMerge.BackgroundPosition;

                if (String.Compare(toMerge.BackgroundRepeat, "repeat", true) != 0)
                    BackgroundRepeat = toMerge.BackgroundRepeat;

                // Draw mode is the exception to the argument-wins rule: it is taken only while
                // this style's mode is still Empty, so a mode already set here is kept.
                if (BackgroundImageDrawMode == BackgroundImageDrawMode.Empty)
                    BackgroundImageDrawMode = toMerge.BackgroundImageDrawMode;

                Color color2 = toMerge.BorderBottomColor;
                if (!color2.IsEmpty)
                    this.BorderBottomColor = toMerge.BorderBottomColor;

                Unit unit1 = toMerge.BorderBottomWidth;
                if (!unit1.IsEmpty)
                    this.BorderBottomWidth = toMerge.BorderBottomWidth;

                Color color3 = toMerge.BorderColor;
                if (!color3.IsEmpty)
                    this.BorderColor = toMerge.BorderColor;

                Color color4 = toMerge.BorderLeftColor;
                if (!color4.IsEmpty)
                    this.BorderLeftColor = toMerge.BorderLeftColor;

                Unit unit2 = toMerge.BorderLeftWidth;
                if (!unit2.IsEmpty)
                    this.BorderLeftWidth = toMerge.BorderLeftWidth;

                Color color5 = toMerge.BorderRightColor;
                if (!color5.IsEmpty)
                    this.BorderRightColor = toMerge.BorderRightColor;

                Unit unit3 = toMerge.BorderRightWidth;
                if (!unit3.IsEmpty)
                    this.BorderRightWidth = toMerge.BorderRightWidth;

                Color color6 = toMerge.BorderTopColor;
                if (!color6.IsEmpty)
                    this.BorderTopColor = toMerge.BorderTopColor;

                if (!toMerge.BorderTopWidth.IsEmpty)
                    this.BorderTopWidth = toMerge.BorderTopWidth;

                if (toMerge.CssClass.Length > 0)
                    CssClass = toMerge.CssClass;

                if (String.Compare(toMerge.Cursor, "default", true) != 0)
                    this.Cursor = toMerge.Cursor;

                if (toMerge.FillAreaCss.Length > 0)
                    this.FillAreaCss = toMerge.FillAreaCss;

                if (toMerge.FillAreaImagePath.Length > 0)
                    this.FillAreaImagePath = toMerge.FillAreaImagePath;

                if (!toMerge.ForeColor.IsEmpty)
                    this.ForeColor = toMerge.ForeColor;

                if (toMerge.LeftBorderCss.Length > 0)
                    this.LeftBorderCss = toMerge.LeftBorderCss;

                if (toMerge.LeftBorderImagePath.Length > 0)
                    this.LeftBorderImagePath = toMerge.LeftBorderImagePath;

                if (toMerge.Padding.Length > 0)
                    this.Padding = toMerge.Padding;

                if (toMerge.Position.Length > 0)
                    this.Position = toMerge.Position;

                if (toMerge.RightBorderCss.Length > 0)
                    this.RightBorderCss = toMerge.RightBorderCss;

                if (toMerge.RigthBorderImagePath.Length > 0)
                    this.RigthBorderImagePath = toMerge.RigthBorderImagePath;

                if (toMerge.Top.Length > 0)
                    this.Top = toMerge.Top;

                if (toMerge.TextAlign.Length > 0)
                    this.TextAlign = toMerge.TextAlign;

                if (toMerge.VerticalAlign.Length > 0)
                    this.VerticalAlign = toMerge.VerticalAlign;

                // The attribute table is merged key by key in the same way as in CopyFrom, so
                // incoming keys replace matching ones and the others stay.
                CopyStyleAttributesFrom(toMerge);
            }
        }

        #region Css helpers

        // Named by the panels and the command bars: a style with a class of its own keeps that class; otherwise its settings
        // are written as CSS text, either into a generated rule or inline.

        /// <summary>
        /// Marks every value of the style dirty, so the whole style is saved again (as
        /// UIPanelBase.SetDirtyViewStateCore does for the panels).
        /// </summary>
        internal void SetDirtyViewStateCore()
        {
            Utility.MarkDirty(ViewState);
        }

        internal bool HasCssClass()
        {
            return CssClass.Length > 0;
        }

        internal bool IsDefined()
        {
            return HasCssClass();
        }

        internal bool IsDynamic()
        {
            return HasCssClass();
        }

        internal bool HasStyle()
        {
            return !IsEmpty;
        }

        /// <summary>
        /// The style's CSS declarations, for example "color:Red;font-weight:bold;".
        /// </summary>
        internal string DefineCssStyle()
        {
            System.Web.UI.IUrlResolutionService resolver = mOwner == null ? null : mOwner.Control;
            CssStyleCollection attributes = GetStyleAttributes(resolver);
            StringBuilder sb = new StringBuilder();
            foreach (string key in attributes.Keys)
                sb.AppendFormat("{0}:{1};", key, attributes[key]);
            return sb.ToString();
        }

        internal string ToStyleString()
        {
            return DefineCssStyle();
        }

        internal void AddCssStyleAttributesToRender(HtmlTextWriter writer)
        {
            System.Web.UI.IUrlResolutionService resolver = mOwner == null ? null : mOwner.Control;
            CssStyleCollection attributes = GetStyleAttributes(resolver);
            foreach (string key in attributes.Keys)
                writer.AddStyleAttribute(key, attributes[key]);
        }

        internal void AddStyleToAttributeCollection(HtmlTextWriter writer)
        {
            AddAttributesToRender(writer);
        }

        /// <summary>
        /// Seeds the command-bar defaults again when the owner is a UICommandManager, as the
        /// constructor does.
        /// </summary>
        internal void ReloadOwner()
        {
            if (mOwner is UICommandManager)
                CreateStyle((UICommandManager)mOwner);
        }

        #endregion

        #region StyleAttribute methods

        /// <summary>
        /// Returns the value of the style key
        /// </summary>
        public string GetStyleAttribute(string key)
        {
            // Looks first for a view state entry under the key itself and then in the free-form
            // attribute table. A key found in neither gives an empty string, never null.
            string style = (string)ViewState[key];
            if (style != null)
                return style;


            JanusDictionary jd = (JanusDictionary)ViewState["styleAttributes"];
            if (jd != null)
            {
                style = (string)jd[key];
                if (style == null)
                    return string.Empty;
                return style;
            }
            return string.Empty;
        }

        /// <summary>
        /// Adds a style key and its value to the hashtable storing the new information
        /// </summary>
        public void SetStyleAttribute(string key, string value)
        {
            // An existing view state entry under the same key is overwritten in place and the
            // routing below is skipped.
            if (ViewState[key] != null)
			{
				ViewState[key] = value;
				return;
			}
			// cursor, padding, position, text-align, top and vertical-align are matched
			// case-insensitively with the invariant culture and go to their properties, so
			// rendering, IsEmpty and the property setters' clearing rules apply to them.
			if (String.Compare(key, "cursor", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
			{
				this.Cursor = value;
				return;
			}
			if (String.Compare(key, "padding", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
			{
				this.Padding = value;
				return;
			}
			if (String.Compare(key, "position", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
			{
				this.Position = value;
				return;
			}
			if (String.Compare(key, "text-align", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
			{
				this.TextAlign = value;
				return;
			}
			if (String.Compare(key, "top", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
			{
				this.Top = value;
				return;
			}
			if (String.Compare(key, "vertical-align", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
			{
				this.VerticalAlign = value;
				return;
			}
			// Everything else goes into the attribute table, which is created and stored in view
			// state on first use. A repeated key replaces the earlier value.
			JanusDictionary jd = (JanusDictionary)ViewState["styleAttributes"];
			if (jd == null)
			{
				jd = new JanusDictionary();
				ViewState["styleAttributes"] = jd;
			}
			jd[key] = value;
        }
        #endregion

        internal void SaveItemsState()
        {
            Utility.MarkDirty(this.ViewState);
        }

        #region IJanusXmlLayoutsSupport Members

        /// <summary>
        /// A style has no identifier of its own in a layout and is written as a single object, not
        /// a collection.
        /// </summary>
        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        // Written through the Windows layout classes: no element name is set for collections.
        string IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }

        /// <summary>
        /// Writes only values that differ from their defaults, under fixed names that Deserialize
        /// reads back. The added string properties are compared with their exact default text, for
        /// example BackgroundPosition "top left" and Cursor "default".
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(Janus.Windows.Common.Layouts.JanusLayoutWriter writer)
        {
            Color color1 = this.BackColor;
            if (!color1.IsEmpty)
                writer.AddValue("BackColor", this.BackColor);

            Color color2 = BorderColor;
            if (!color2.IsEmpty)
                writer.AddValue("BorderColor", BorderColor);

            if (BorderStyle != BorderStyle.NotSet)
                writer.AddValue("BorderStyle", BorderStyle);

            Unit unit1 = BorderWidth;
            if (!unit1.IsEmpty)
                writer.AddValue("BorderWidth", BorderWidth);

            if (CssClass.Length > 0)
                writer.AddValue("CssClass", CssClass);

            if (Font.Bold)
                writer.AddValue("Font_Bold", Font.Bold);

            if (Font.Italic)
                writer.AddValue("Font_Italic", Font.Italic);

            if (Font.Name.Length > 0)
                writer.AddValue("Font_Name", Font.Name);

            // Font.Names is read without a null check here, unlike in HasStandardFont and the
            // GetCommandString methods.
            if (Font.Names.Length > 0)
                writer.AddValue("Font_Names", Font.Names);

            if (Font.Overline)
                writer.AddValue("Font_Overline", Font.Overline);

            if (!Font.Size.IsEmpty)
                writer.AddValue("Font_Size", Font.Size);

            if (Font.Strikeout)
                writer.AddValue("Font_Strikeout", Font.Strikeout);

            if (Font.Underline)
                writer.AddValue("Font_Underline", Font.Underline);

            Color color3 = this.ForeColor;
            if (!color3.IsEmpty)
                writer.AddValue("ForeColor", this.ForeColor);

            Unit unit2 = Height;
            if (!unit2.IsEmpty)
                writer.AddValue("Height", Height);

            Unit unit3 = Width;
            if (!unit3.IsEmpty)
                writer.AddValue("Width", Width);

            if (BackgroundImage.Length > 0)
                writer.AddValue("BackgroundImage", BackgroundImage);

            if (BackgroundImageDrawMode != BackgroundImageDrawMode.Empty)
                writer.AddValue("BackgroundImageDrawMode", BackgroundImageDrawMode);

            if (BackgroundPosition != "top left")
                writer.AddValue("BackgroundPosition", BackgroundPosition);

            if (BackgroundRepeat != "repeat")
                writer.AddValue("BackgroundRepeat", BackgroundRepeat);

            Color color4 = BorderBottomColor;
            if (!color4.IsEmpty)
                writer.AddValue("BorderBottomColor", BorderBottomColor);

            Color color5 = BorderLeftColor;
            if (!color5.IsEmpty)
                writer.AddValue("BorderLeftColor", BorderLeftColor);

            Color color6 = BorderTopColor;
            if (!color6.IsEmpty)
                writer.AddValue("BorderTopColor", BorderTopColor);

            Unit unit5 = BorderTopWidth;
            if (!unit5.IsEmpty)
                writer.AddValue("BorderTopWidth", BorderTopWidth);

            if (!BorderRightColor.IsEmpty)
                writer.AddValue("BorderRightColor", BorderRightColor);

            if (!BorderRightWidth.IsEmpty)
                writer.AddValue("BorderRightWidth", BorderRightWidth);

            // Compares against Unit.Empty with the inequality operator, the same result as the
            // IsEmpty tests used for the other sides.
            if (BorderBottomWidth != Unit.Empty)
                writer.AddValue("BorderBottomWidth", BorderBottomWidth);

            if (BorderLeftWidth != Unit.Empty)
                writer.AddValue("BorderLeftWidth", BorderLeftWidth);

            if (this.Cursor != "default")
                writer.AddValue("Cursor", this.Cursor);

            if (FontBold != TriState.Empty)
                writer.AddValue("FontBold", FontBold);

            if (FontItalic != TriState.Empty)
                writer.AddValue("FontItalic", FontItalic);

            if (FontStrikeout != TriState.Empty)
                writer.AddValue("FontStrikeout", FontStrikeout);

            if (FontUnderline != TriState.Empty)
                writer.AddValue("FontUnderline", FontUnderline);

            if (Padding != "")
                writer.AddValue("Padding", Padding);

            if (TextAlign != "")
                writer.AddValue("TextAlign", TextAlign);

            if (Top != "")
                writer.AddValue("Top", Top);

            if (VerticalAlign != "")
                writer.AddValue("VerticalAlign", VerticalAlign);
        }

        /// <summary>
        /// Assigns every property and uses the default for any name missing from the layout, so
        /// loading also resets values that were set before. The defaults pass through the setters
        /// and so remove their view state entries.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(Janus.Windows.Common.Layouts.JanusLayoutReader reader)
        {
            BackColor = (Color)JanusLayoutReader.GetPropertyValue(reader, "BackColor", typeof(Color), Color.Empty);
            BorderColor = (Color)JanusLayoutReader.GetPropertyValue(reader, "BorderColor", typeof(Color), Color.Empty);
            BorderStyle = (BorderStyle)JanusLayoutReader.GetPropertyValue(reader, "BorderStyle", typeof(BorderStyle), BorderStyle.NotSet);
            BorderWidth = (Unit)JanusLayoutReader.GetPropertyValue(reader, "BorderWidth", typeof(Unit), Unit.Empty);
            CssClass = (string)JanusLayoutReader.GetPropertyValue(reader, "CssClass", typeof(string), string.Empty);
            Font.Bold = (bool)JanusLayoutReader.GetPropertyValue(reader, "Font_Bold", typeof(bool), false);
            Font.Italic = (bool)JanusLayoutReader.GetPropertyValue(reader, "Font_Italic", typeof(bool), false);
            Font.Name = (string)JanusLayoutReader.GetPropertyValue(reader, "Font_Name", typeof(string), string.Empty);
            Font.Names = (string[])JanusLayoutReader.GetPropertyValue(reader, "Font_Names", typeof(string[]), null);
            Font.Overline = (bool)JanusLayoutReader.GetPropertyValue(reader, "Font_Overline", typeof(bool), false);
            Font.Size = (FontUnit)JanusLayoutReader.GetPropertyValue(reader, "Font_Size", typeof(FontUnit), FontUnit.Empty);
            Font.Strikeout = (bool)JanusLayoutReader.GetPropertyValue(reader, "Font_Strikeout", typeof(bool), false);
            Font.Underline = (bool)JanusLayoutReader.GetPropertyValue(reader, "Font_Underline", typeof(bool), false);
            ForeColor = (Color)JanusLayoutReader.GetPropertyValue(reader, "ForeColor", typeof(Color), Color.Empty);
            Height = (Unit)JanusLayoutReader.GetPropertyValue(reader, "Height", typeof(Unit), Unit.Empty);
            Width = (Unit)JanusLayoutReader.GetPropertyValue(reader, "Width", typeof(Unit), Unit.Empty);

            BackgroundImage = (string)JanusLayoutReader.GetPropertyValue(reader, "BackgroundImage", typeof(string), string.Empty);
            // The setter's enum check still applies, so a draw mode value outside
            // BackgroundImageDrawMode throws here.
            BackgroundImageDrawMode = (BackgroundImageDrawMode)JanusLayoutReader.GetPropertyValue(reader, "BackgroundImageDrawMode", typeof(BackgroundImageDrawMode), BackgroundImageDrawMode.Empty);
            BackgroundPosition = (string)JanusLayoutReader.GetPropertyValue(reader, "BackgroundPosition", typeof(string), "top left");
            BackgroundRepeat = (string)JanusLayoutReader.GetPropertyValue(reader, "BackgroundRepeat", typeof(string), "repeat");
            BorderBottomColor = (Color)JanusLayoutReader.GetPropertyValue(reader, "BorderBottomColor", typeof(Color), Color.Empty);
            BorderLeftColor = (Color)JanusLayoutReader.GetPropertyValue(reader, "BorderLeftColor", typeof(Color), Color.Empty);
            BorderTopColor = (Color)JanusLayoutReader.GetPropertyValue(reader, "BorderTopColor", typeof(Color), Color.Empty);
            BorderRightColor = (Color)JanusLayoutReader.GetPropertyValue(reader, "BorderRightColor", typeof(Color), Color.Empty);
            BorderBottomWidth = (Unit)JanusLayoutReader.GetPropertyValue(reader, "BorderBottomWidth", typeof(Unit), Unit.Empty);
            BorderTopWidth = (Unit)JanusLayoutReader.GetPropertyValue(reader, "BorderTopWidth", typeof(Unit), Unit.Empty);
            BorderRightWidth = (Unit)JanusLayoutReader.GetPropertyValue(reader, "BorderRightWidth", typeof(Unit), Unit.Empty);
            BorderLeftWidth = (Unit)JanusLayoutReader.GetPropertyValue(reader, "BorderLeftWidth", typeof(Unit), Unit.Empty);
            // A missing cursor comes back as "default", which the setter stores as no entry.
            Cursor = (string)JanusLayoutReader.GetPropertyValue(reader, "Cursor", typeof(string), "default");

            FontBold = (TriState)JanusLayoutReader.GetPropertyValue(reader, "FontBold", typeof(TriState), TriState.Empty);
            FontItalic = (TriState)JanusLayoutReader.GetPropertyValue(reader, "FontItalic", typeof(TriState), TriState.Empty);
            FontStrikeout = (TriState)JanusLayoutReader.GetPropertyValue(reader, "FontStrikeout", typeof(TriState), TriState.Empty);
            FontUnderline = (TriState)JanusLayoutReader.GetPropertyValue(reader, "FontUnderline", typeof(TriState), TriState.Empty);
            Padding = (string)JanusLayoutReader.GetPropertyValue(reader, "Padding", typeof(string), string.Empty);
            TextAlign = (string)JanusLayoutReader.GetPropertyValue(reader, "TextAlign", typeof(string), string.Empty);
            Top = (string)JanusLayoutReader.GetPropertyValue(reader, "Top", typeof(string), string.Empty);
            VerticalAlign = (string)JanusLayoutReader.GetPropertyValue(reader, "VerticalAlign", typeof(string), string.Empty);
        }

        #endregion
    
        #region Members the panels call

        // The Office 2003 theme colours are the three caption colours above.
        internal static Color Office2003BorderBlue = UIControlCaptionDark;
        internal static Color Office2003BorderOlive = UIControlCaptionLight;
        internal static Color Office2003BorderSilver = UIControlCaptionStandard;
        internal static Color Office2003BlueCaptionColor = UIControlCaptionDark;
        internal static Color Office2003OliveCaptionColor = UIControlCaptionLight;
        internal static Color Office2003SilverCaptionColor = UIControlCaptionStandard;
        internal static Color Office2007BlueCaptionColor = UIControlTabHot;
        internal static Color Office2007OutlookBlueColor = UIControlTabPressed;

        // The element name the parser gave this style (NamingProperty).
        internal string FormatStyleName
        {
            get { return namedName; }
        }

        internal string _element
        {
            get { return namedName; }
        }

        #endregion
}
}
