/*
 * Holds the look of one grid element (colours, per-side borders, fonts with three-state flags,
 * alignment, padding, cursor and background image) in the inherited ViewState, with any other CSS
 * attribute kept in a separate dictionary. Constructors that take a PredefinedStyle seed every
 * property from GetDefault* methods keyed by that kind. The same defaults decide what IsEmpty
 * treats as unset, what Write leaves out of a layout and what Read restores when an entry is
 * missing. CopyFrom overwrites values, while MergeWith overlays only the values the source has
 * set. Rendering either adds attributes to an HtmlTextWriter or builds CSS text. SetStyleAttribute
 * routes a named attribute to a typed property, to the bag or to the dictionary, and page state
 * carries the dictionary as a Pair array under "AttributesList".
 */
namespace Janus.Web.GridEX
{
	using System;
	using System.Security.Permissions;
	using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Drawing.Design;
	using System.Collections;
    using System.Globalization;
    using System.Text;
	using System.Web;
	using System.Web.UI;
    using System.Web.UI.Design;
	using System.Web.UI.WebControls;
    using Janus.Web.GridEX.Design;
    using Janus.Web.Common;
    using Janus.Web.GridEX.Internal;
    using System.Xml.Serialization;
    using Janus.Windows.Common.Layouts;

    /// <summary>
    /// Allows determining the way a Grid EX component is going to automatically format cells in the user interface.
    /// </summary>
    /// <example>
    /// <para>Visual Basic:</para>
    /// <code>
    /// GridEX1.FormatStyle.BackColor = System.Drawing.Color.AliceBlue
    /// Me.GridEX1.HeaderFormatStyle.FontBold = True ' The same as me.GridEX1.HeaderFormatStyle.FontBold = TriState.True
    /// </code>
    /// <para>C#:</para>
    /// <code>
    /// GridEX1.FormatStyle.BackColor = System.Drawing.Color.AliceBlue;
    /// this.GridEX1.HeaderFormatStyle.FontBold = true; // The same as this.GridEX1.HeaderFormatStyle.FontBold = TriState.True
    /// </code>
    /// </example>
	[ParseChildren(false),PersistChildren(false)]
	public partial class GridEXFormatStyle : System.Web.UI.WebControls.Style, IGridEXFormatStyleDesigner, IJanusXmlLayoutsSupport, IStateManager
    {
		string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
        #region Campos privados

        /// <summary>
        /// GetFloattingBackColor branches on this flag. It is a separate field from
        /// internalManaged, which is the one that SetInternalManaged writes and isInternalManaged2
        /// reads.
        /// </summary>
        internal bool isInternalManaged = false;

        // Diccionario donde se almacena en tiempo de ejecución los atributeos del estilo
        internal JanusDictionary _AttributesList = null;

        /// <summary>
        /// Backing store for Key. It lives in a plain field rather than in ViewState, so
        /// SaveViewState does not carry it across postbacks; only the layout Write and Read persist
        /// it, under the "Key" entry.
        /// </summary>
        String strKey = String.Empty;

        // Indica si el estilo actual es administrado internamente.
        bool internalManaged = false;

        // Owner of this current GEXFormatStyle
        internal IGridEXOwner _owner = null;

        // Indica el nombre de la propiedad que tiene el objeto
        internal String _NamingProperty = String.Empty;

        /// <summary>
        /// Indica si el estilo mantiene o no el estilo usado por defecto.
        /// </summary>
        internal bool UseDefaultStyle = true;
        
        #endregion

        #region Constructores

        /// <summary>
        /// Class constructor.
        /// </summary>
        public GridEXFormatStyle() { }

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="predefinedStyle"></param>
        internal GridEXFormatStyle(PredefinedStyle predefinedStyle) : this()
        {
            // Records only the kind. Unlike the constructor that takes an owner and a predefined
            // style, this one applies none of the GetDefault* values, so every property stays
            // unset until it is assigned or merged.
            SetPredefinedStyle(predefinedStyle);
        }

		internal GridEXFormatStyle(System.Web.UI.WebControls.Style formatStyle) : this()
        {
            // CopyFrom ignores a null style and swallows any exception, so this constructor never
            // fails on bad input; it may leave the new instance only partly filled.
            CopyFrom(formatStyle);
        }

        internal GridEXFormatStyle(IGridEXOwner owner, System.Web.UI.WebControls.Style formatStyle) : this(formatStyle)
        {
            _owner = owner;
        }
        
        internal GridEXFormatStyle(IGridEXOwner owner) : this() { _owner = owner; }

        internal GridEXFormatStyle(IGridEXOwner owner, Appearance Appearance) : this()
        {
            _owner = owner;
            // Goes through the validating setter, so an undefined Appearance value throws
            // InvalidEnumArgumentException from this constructor, and Empty leaves the ViewState
            // entry absent.
            this.Appearance = Appearance;
        }

        internal GridEXFormatStyle(IGridEXOwner owner, DefinedEditControlsFormatStyle definedStyle) : this(owner)
        {
            // The owner is set before the edit-control values are written. Those values go partly
            // into typed properties and partly into the attributes dictionary, depending on how
            // SetStyleAttribute routes each key.
            SetEditControlStyle(definedStyle);
        }

        /// <summary>
        /// Seeds every common property from the defaults of the given kind. Example for
        /// RowFormatStyle: Appearance Empty, BorderWidth 1px, BorderColor Empty, BorderStyle Solid,
        /// BackColor Window, ForeColor WindowText, Height 20px, TextAlign "left", VerticalAlign
        /// "top", Width empty, no cursor entry and no padding.
        /// </summary>
        internal GridEXFormatStyle(IGridEXOwner owner, PredefinedStyle predefinedStyle)
            : this(owner)
        {

            // The kind must be stored before the assignments below, because every GetDefault*
            // method switches on PredefinedStyle; storing it afterwards would seed every property
            // with the no-kind fallbacks. Writing the bag directly also stores None as a value
            // instead of removing the entry, unlike SetPredefinedStyle.
            this.ViewState["PredefinedStyle"] = predefinedStyle;
            
            // Appearance
            this.Appearance = GetDefaultAppearance();

            // BorderWidth
            BorderWidth = GetDefaultBorderWidth();

            // BorderColor
            BorderColor = GetDefaultBorderColor();

            // BorderStyle
            BorderStyle = GetDefaultBorderStyle();

            // BackColor
            BackColor = GetDefaultBackColor();

            // ForeColor
            ForeColor = GetDefaultForeColor();

            // Height
            Height = GetDefaultHeight();

            // TextAlign
            TextAlign = GetDefaultTextAlign();

            // VerticalAlign
            VerticalAlign = GetDefaultVerticalAlign();

            // Width
            Width = GetDefaultWidth();

            // Cursor
            Cursor = GetDefaultCursor();

            // GetDefaultPadding returns null for every kind except the two group-by-box styles.
            // The Padding setter treats null as a request to remove the entry, so most kinds end
            // up with no padding stored.
            Padding = GetDefaultPadding();
        }

        #endregion

        #region Propiedades

        /// <summary>
        /// Gets or sets the 3D style used to draw a grid area.
        /// </summary>
        /// <remarks>
        /// <para>
        /// To use a border 3D framing mode, you must set this property to a value different than None.
        /// </para>
        /// <para>
        /// Whether setting a non-flat mode for a grid object, its border will be automatically removed.
        /// </para>
        /// </remarks>
        [Description("Gets or sets the 3D style used to draw a grid area.")]
        [DefaultValue(Janus.Web.GridEX.Appearance.Empty)]
		public Janus.Web.GridEX.Appearance Appearance 
        {
			get 
            {
				// Empty is never kept in the bag: the setter removes the entry for Empty and the
				// getter maps a missing entry back to Empty. This keeps the key count that
				// IsEqualTo compares free of default appearances.
				object appearance = ViewState["Appearance"];
                if (appearance != null)
                {
                    return (Janus.Web.GridEX.Appearance)appearance;
                }
                return Janus.Web.GridEX.Appearance.Empty;
			}
			set 
            {
                // A cast integer that is not a defined member is rejected before anything is
                // stored.
                if (!Enum.IsDefined(typeof(Janus.Web.GridEX.Appearance), value))
                {
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                }
                // Only a real change calls UpdateCachedCssStyle; assigning the current value again
                // skips that call.
                bool updateCachedCssStyleFlag = true;
                if (this.Appearance == value)
                {
                    updateCachedCssStyleFlag = false;
                }
                if (value == Janus.Web.GridEX.Appearance.Empty)
                {
                    this.ViewState["Appearance"] = null;
                }
                else
                {
                    this.ViewState["Appearance"] = value;
                }
                if (updateCachedCssStyleFlag)
                {
                    this.UpdateCachedCssStyle();
                }
			}
		}

        /// <summary>
        /// Gets or sets the key used to identify an object in a colletion.
        /// </summary>
        [DefaultValue("")]
        [Description("Gets or sets the key used to identify an object in a colletion.")]
        public String Key 
        {
            get
            {
                return this.strKey;
            }
            set
            {                 
                this.strKey = value;
            }
        }

        /// <summary>
        /// Gets or sets a string with the cursor style attribute
        /// </summary>
        /// <remarks>
        /// For valid values for this property see : http://www.w3schools.com/css/pr_class_cursor.asp
        /// </remarks>
        [DefaultValue("default")]
        [Description("Gets or sets a string with the cursor style attribute")]
        public String Cursor
        {
            get 
            {
                // The cast expects a string entry. A missing or empty entry reports "default",
                // which is also the value the setter turns into a removed entry, so the default
                // never occupies the bag.
                string st = (string) this.ViewState["Cursor"];
                if (string.IsNullOrEmpty(st))
                {
                    return "default";
                }

                // A stored value equal to "default" in any case is reported as "pointer" when the
                // owning grid allows row selection. The null checks on _owner and its grid let a
                // detached style skip this rule.
                if (string.Compare(st, "default", true) == 0 && this._owner != null && this._owner.GridEX != null && this._owner.GridEX.SelectionMode != SelectionMode.NoSelection)
                {
                    return "pointer";
                }

                return st;
            }

            set
            {
                // The comparison ignores case, so "Default" also clears the entry. MergeWith,
                // IsEmpty and Write all compare Cursor with "default" to detect an unset cursor,
                // and they rely on this rule.
                if (string.Compare(value,"default",true) == 0)
                {
                    this.ViewState["Cursor"] = null;
                }
                else
                {
                    this.ViewState["Cursor"] = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value with the image to use as background
        /// </summary>
        [DefaultValue("")]
        [Description("Gets or sets a value with the image to use as background")]
        [Editor(typeof(GridEXImageUrlEditor),typeof(UITypeEditor))]
        public String BackgroundImage
        {
            get 
            {
                // The image lives only in the attributes dictionary under the CSS key
                // "background-image", so it travels with that dictionary: through
                // SetStyleAttribute, the "AttributesDictionary" layout entry and the Pair list
                // stored in page state. GetAttributesListValue returns empty when the dictionary
                // was never created.
                String attr = (string) this.GetAttributesListValue("background-image");
                if (!String.IsNullOrEmpty(attr))
                {
                    return attr;
                }
                return String.Empty;
            }
            set 
            {
                // Null is replaced by an empty string because SetStyleAttribute ignores null
                // values; passing empty makes the call overwrite a previous image instead of
                // leaving it. The empty entry still counts in IsEmpty, which treats any non-null
                // dictionary value as set.
                if (String.IsNullOrEmpty(value))
                {
                    SetStyleAttribute("background-image",String.Empty);
                }
                else
                {
                    SetStyleAttribute("background-image",value);
                }
            }
        }
		
        /// <summary>
        /// True unless an image is set and the draw mode is something other than None. Example:
        /// image "a.png" with draw mode Empty gives false, and the same image with None gives true.
        /// GetCssText writes the back colour only while this returns true.
        /// </summary>
        internal bool IsDefaultBackgroundImage()
        {
            if ((this.BackgroundImageDrawMode != BackgroundImageDrawMode.None) && (this.BackgroundImage.Length > 0))
            {
                return false;
            }
            return true;        
		}

        /// <summary>
        /// Gets or sets a value that determines the way a background image is drawn.
        /// </summary>
        [Description("Gets or sets a value that determines the way a background image is drawn.")]
        [DefaultValue(Janus.Web.GridEX.BackgroundImageDrawMode.Empty)]
        public Janus.Web.GridEX.BackgroundImageDrawMode BackgroundImageDrawMode  
        {
            get
            {
                // Empty is the unset state and is never stored, as the setter below shows.
                object value = this.ViewState["BackgroundImageDrawMode"];
                if (value != null)
                {
                    return (Janus.Web.GridEX.BackgroundImageDrawMode)value;
                }
                return Janus.Web.GridEX.BackgroundImageDrawMode.Empty;
            }
            set
            {
                // Rejects cast values outside the enum before storing anything.
                if (!Enum.IsDefined(typeof(Janus.Web.GridEX.BackgroundImageDrawMode), value))
                {
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                }
                if (value == Janus.Web.GridEX.BackgroundImageDrawMode.Empty)
                {
                    this.ViewState["BackgroundImageDrawMode"] = null;
                }
                else
                {
                    this.ViewState["BackgroundImageDrawMode"] = value;
                }
            }        
        }

        /// <summary>
        /// Gets or sets the position of the background image in the object.
        /// </summary>
        /// <remarks>
        /// To use this property the BackgroundImageDrawMode should be set to UseBackgroundPosition or to UseBotbackgroundPositionAndBackgroundRepeat
        /// </remarks>
        [Description("Gets or sets the position of the background image in the object.")]
        [DefaultValue("top left")]
        public string BackgroundPosition 
        {
            get
            {
                // Stored in ViewState under its CSS name "background-position". GetStyleAttribute
                // with that key therefore reads it directly, and SetStyleAttribute routes the same
                // key back to this property.
                string value = (string)this.ViewState["background-position"];
                if (!String.IsNullOrEmpty(value))
                {
                    return value;
                }
                return "top left";
            }
            set
            {
                // "top left" in any case removes the entry. MergeWith, IsEmpty and Write use the
                // same case-insensitive comparison to decide whether a position was chosen.
                if (String.Compare(value,"top left",true) == 0)
                {
                    this.ViewState["background-position"] = null;
                }
                else
                {
                    this.ViewState["background-position"] = value;
                }
            }        
        }

        /// <summary>
        /// Gets or sets a value indicating how the BackgroundImage property of the object is tiled
        /// </summary>
        [DefaultValue("repeat")]
        [Description("Gets or sets a value indicating how the BackgroundImage property of the object is tiled")]
        public String BackgroundRepeat
        {
            get 
            {
                // Stored under the CSS name "background-repeat"; "repeat" is the value that a
                // missing or empty entry stands for.
                string str = (string)this.ViewState["background-repeat"];
                if (!String.IsNullOrEmpty(str))
                {
                    return str;
                }
                return "repeat";
            }

            set 
            {
                // "repeat" in any case removes the entry, which keeps the default out of the bag
                // and out of IsEqualTo's key count.
                if (String.Compare("repeat", value, true) == 0)
                {
                    this.ViewState["background-repeat"] = null;
                }
                else
                {
                    this.ViewState["background-repeat"] = value;
                }
            }
        }
		
		/// <summary>
		/// Builds a whole "background-color:...;" declaration from GetDefaultBorderBottomColor,
		/// which is BorderBottomColor if set and otherwise a system colour chosen by Appearance.
		/// The text is the same whichever value isInternalManaged holds. The appearance render
		/// paths and ApplyAppearanceStyleAttributes use it for the bottom side.
		/// </summary>
		internal String GetFloattingBackColor()
        {            
            if (isInternalManaged)
            {
                return string.Format("background-color:{0};",ColorTranslator.ToHtml(GetDefaultBorderBottomColor()));                
            }
            return string.Format("background-color:{0};", ColorTranslator.ToHtml(GetDefaultBorderBottomColor()));	
		}

        /// <summary>
        /// Returns true only when both the unit and the colour are set; if either one is empty the
        /// result is false.
        /// </summary>
        internal bool ItemIsEmpty(Unit itemUnit, Color itemColor)
        {
            if (!itemUnit.IsEmpty && !itemColor.IsEmpty)
            {
                return true;
            }
            return false;
        }

		/// <summary>
		/// An explicit "border-left" string decides the answer alone: it counts as default only
		/// when "none" appears after its first character. For example, "0px none" gives true and
		/// "1px solid red" gives false. GetStyleAttribute never returns null, so the length test is
		/// enough.
		/// </summary>
		internal bool IsDefaultBorderLeft()
        {
            String str = (string)GetStyleAttribute("border-left");
            if (str.Length > 0)
            {
                if (str.IndexOf("none") > 0)
                {
                    return true;
                }
                return false;
            }

            // With no explicit string, BorderStyle None makes the side default whatever widths are
            // set.
            if (this.BorderStyle == System.Web.UI.WebControls.BorderStyle.None)
            {
                return true;
            }
            
            // Otherwise any width, shared or side-specific, makes the side non-default. Colours
            // are not consulted at any step.
            Unit unit = this.BorderWidth;
            if (!unit.IsEmpty)
            {
                return false;
            }
            
            if (!BorderLeftWidth.IsEmpty)
            {
                return false;
            }
            
            return true;
        }


        /// <summary>
        /// Same three-step test as IsDefaultBorderLeft, applied to the right side: the explicit
        /// string first, then BorderStyle None, then the shared width and the side width.
        /// </summary>
        internal bool IsDefaultBorderRight()
        {
            String str = (string)GetStyleAttribute("border-right");
            if (str.Length > 0)
            {
                if (str.IndexOf("none") > 0)
                {
                    return true;
                }
                return false;
            }

            if (this.BorderStyle == System.Web.UI.WebControls.BorderStyle.None)
            {
                return true;
            }

            Unit unit = this.BorderWidth;
            if (!unit.IsEmpty)
            {
                return false;
            }

            if (!BorderRightWidth.IsEmpty)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Same three-step test, applied to the bottom side and its BorderBottomWidth.
        /// </summary>
        internal bool IsDefaultBorderBottom()
        {
            String str = (string)GetStyleAttribute("border-bottom");
            if (str.Length > 0)
            {
                if (str.IndexOf("none") > 0)
                {
                    return true;
                }
                return false;
            }

            if (this.BorderStyle == System.Web.UI.WebControls.BorderStyle.None)
            {
                return true;
            }

            Unit unit = this.BorderWidth;
            if (!unit.IsEmpty)
            {
                return false;
            }

            if (!BorderBottomWidth.IsEmpty)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Same three-step test, applied to the top side and its BorderTopWidth.
        /// </summary>
        internal bool IsDefaultBorderTop()
        {
            String str = (string)GetStyleAttribute("border-top");
            if (str.Length > 0)
            {
                if (str.IndexOf("none") > 0)
                {
                    return true;
                }
                return false;
            }

            if (this.BorderStyle == System.Web.UI.WebControls.BorderStyle.None)
            {
                return true;
            }

            Unit unit = this.BorderWidth;
            if (!unit.IsEmpty)
            {
                return false;
            }

            if (!BorderTopWidth.IsEmpty)
            {
                return false;
            }

            return true;
        }
		
        /// <summary>
        /// Gets or sets a value with the border-bottom style attribute.
        /// </summary>
        /// <remarks>
        /// If this property is set to void value, valid border bottom style attribute would be calculated through the next rules:
        /// <list type="number">
        /// <item>The value of the <see cref="BorderStyle"/> cannot be set to <b>NONE</b>.</item>
        /// <item>The value of the <see cref="BorderBottomColor"/> cannot be not set, otherwise this property will use the value of <see cref="BorderColor"/> property.</item>
        /// <item>If the value of the <see cref="BorderBottomWidth"/> is not set, the value of the <see cref="BorderWidth"/> property will be used.</item>
        /// </list>
        /// </remarks>
        /// <seealso cref="BorderBottomColor"/>
        /// <seealso cref="BorderBottomWidth"/>
        [Description("Gets or sets a value with the border-bottom style attribute.")]
        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public String BorderBottom 
        {
            get
            {
                // An explicit string, from ViewState or the dictionary, wins. Otherwise the value
                // is composed from the side width (falling back to BorderWidth), BorderStyle and
                // the side colour (falling back to BorderColor). Example: BorderWidth 1px,
                // BorderStyle Solid, BorderColor Color.FromArgb(255,0,0) and nothing side-specific
                // give "1px Solid #FF0000".
                String str = (string)this.GetStyleAttribute("border-bottom");

                if (String.IsNullOrEmpty(str))
                {
                    Unit bw = this.GetDefaultBorderBottomWidth();
                    // All three parts must be usable. An empty width, an empty colour chain or
                    // BorderStyle None yields an empty string, and every caller skips empty sides.
                    if (!bw.IsEmpty && !this.GetDefaultBorderBottomMinorColor().IsEmpty && this.BorderStyle != System.Web.UI.WebControls.BorderStyle.None)
                    {
                       return String.Format("{0} {1} {2}",this.GetDefaultBorderBottomWidth().ToString(), this.BorderStyle.ToString(),ColorTranslator.ToHtml(this.GetDefaultBorderBottomMinorColor()));
                    }
                    return String.Empty;
                }
                else
                {
                    return str;
                }
            }
            set
            {
                // Writes the same ViewState key that GetStyleAttribute reads first. Null or empty
                // removes it, so the getter composes a value again.
                if ((value == null) || (value.Length == 0))
                {
                    this.ViewState["border-bottom"] = null;
                }
                else
                {
                    this.ViewState["border-bottom"] = value;
                }
            }
        }

        /// <summary>
        /// The side colour comes first, then the shared BorderColor; the result is Empty only when
        /// neither is set.
        /// </summary>
        internal Color GetDefaultBorderBottomMinorColor()
        {
            Color color = this.BorderBottomColor;
            if (!color.IsEmpty)
            {
                return color;
            }
            return this.BorderColor;
        }
		
		/// <summary>
		/// Get or sets a value for the border-color of the bottom border using an absolute value in an HTML royal color table format (i.e #FFFFFF for white).
		/// </summary>
		/// <remarks>
		/// <para>
		/// If this value is not set, the default border color will take the value of the <see cref="BorderLightColor"/> and the minor border color will take the value assigned to the <see cref="BorderDarkColor"/>
		/// </para>
		/// <para>
		/// If this value is set, the "Web" designer version users should take in account that this property will be serialized to the "style" attribute of the HTML DIV object that implements the resultset as a part of the border value.
		/// </para>
		/// </remarks>
        [DefaultValue(typeof(Color),""),Description("Gets or sets a value for the border-bottom-color style attribute."),NotifyParentProperty(true)]
        public Color BorderBottomColor 
        {
            get 
            {
                Object value = this.ViewState["border-bottom-color"];
                if (value != null)
                {
                    return (Color)value;
                }
                return Color.Empty;
            }
            set 
            {
                // Writes only when the value changes. Empty removes the entry, so IsEmpty,
                // MergeWith and Write can test the returned colour's IsEmpty to know whether the
                // side was set.
                if (value != this.BorderBottomColor)
                {   
                    if (value.IsEmpty) 
                    {
                        this.ViewState["border-bottom-color"] = null;
                    } 
                    else
                    {
                        this.ViewState["border-bottom-color"] = value;
                    }
                }
            }
        }

        /// <summary>
        /// The side width comes first, then the shared BorderWidth.
        /// </summary>
        internal Unit GetDefaultBorderBottomWidth()
        {
            Unit value = this.BorderBottomWidth;
            if (!value.IsEmpty)
            {
                return value;
            }
            return this.BorderWidth;
        }

		/// <summary>
		/// Gets or sets the bottom border width in pixels.
		/// </summary>
		/// <remarks>
		/// <para>
		/// If this value is not set, the runtime will calculate at run time a default border width value
		/// </para>
		/// <para>
		/// If this value is set, the <b>"Web"</b> designer version users should take in account however that this property will be serialized to the <b>"style"</b> attribute of the  object as a part of the border style attribute.
		/// </para>
		/// </remarks>
	    [Description("Gets or sets the value for the border-bottom-width style attribute."), DefaultValue(typeof(Unit), "")]
	    public Unit BorderBottomWidth {
		    get {
                // Kept under "border-bottom-min-width" rather than the CSS name. As a result,
                // GetStyleAttribute("border-bottom-width") does not see this value, and
                // SetStyleAttribute with that CSS name stores a dictionary entry instead of
                // reaching this property.
                Object value = this.ViewState["border-bottom-min-width"];
			    if (value != null)
			    {
                    return (System.Web.UI.WebControls.Unit)value;
			    }
			    return System.Web.UI.WebControls.Unit.Empty;
		    }
		    set {
                // Empty removes the entry; any other unit, including 0px, is stored and counts as
                // set.
                if (value.IsEmpty) 
                {
                    this.ViewState["border-bottom-min-width"] = null;
                } 
                else
                {
                    this.ViewState["border-bottom-min-width"] = value;
                }
		    }
	    }
		
		/// <summary>
		/// Builds a "background-color:...;" declaration from the left-side colour chain
		/// (GetDefaultBorderLeftLightLightColorLight), whatever the word Bottom in its name
		/// suggests. The appearance render paths place it on the left side.
		/// </summary>
		internal String GetDefaultBorderBottomBaseColor() 
        {
            return string.Format("background-color:{0};", ColorTranslator.ToHtml(this.GetDefaultBorderLeftLightLightColorLight()));
		}

        /// <summary>
        /// Overrides the BackColor of the System.Web.UI.WebControls.WebControl base class.
        /// </summary>
        [Editor(typeof(ColorEditor),typeof(UITypeEditor))]
        public new Color BackColor {
            // Redeclared only to attach ColorEditor; storage and behaviour stay with the base
            // Style. Because it is declared with new rather than override, code holding a plain
            // Style reference reaches the base property directly, with the same result.
            get 
            {
                return base.BackColor;
            }
            set 
            {
                base.BackColor = value;
            }
        }        

        /// <summary>
        /// Overrides the BorderColor of the System.Web.UI.WebControls.WebControl base class.
        /// </summary>
        [Editor(typeof(ColorEditor),typeof(UITypeEditor))]
        public new Color BorderColor {
            // Like BackColor, redeclared only to attach ColorEditor; the value is the base Style's
            // border colour, which the BorderX getters use as their colour fallback.
            get 
            {
                return base.BorderColor;
            }
            set 
            {
                base.BorderColor = value;
            }        
        }

        /// <summary>
        /// Gets or sets a value for the border-left style attribute.
        /// </summary>
        /// <remarks>
        /// If this property is set to void value, valid border bottom style attribute would be calculated through the next rules:
        /// <list type="number">
        /// <item>The value of the <see cref="BorderStyle"/> cannot be set to <b>NONE</b>.</item>
        /// <item>The value of the <see cref="BorderLeftColor"/> cannot be not set, otherwise this property will use the value of <see cref="BorderColor"/> property.</item>
        /// <item>If the value of the <see cref="BorderLeftWidth"/> is not set, the value of the <see cref="BorderWidth"/> property will be used.</item>
        /// </list>
        /// </remarks>
        /// <seealso cref="BorderLeftColor"/>
        /// <seealso cref="BorderLeftWidth"/>
        [Description("Gets or sets a value for the border-left style attribute.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [DefaultValue("")]
        public String BorderLeft 
        {
            get 
            {
                // There is no setter. An explicit left border reaches the bag only through
                // SetStyleAttribute, which CopyFrom, MergeWith and ApplyAppearanceStyleAttributes
                // all use, and which writes the "border-left" key directly.
                String str = (string)this.GetStyleAttribute("border-left");
                if ((str == null) || (str.Length == 0))
                {
                    // Composition checks the colour chain first, then the width and BorderStyle
                    // None. For example, BorderLeftWidth 2px, a set BorderColor and BorderStyle
                    // Dashed give "2px Dashed " followed by the colour in HTML form.
                    if (!this.GetDefaultBorderLeftLightColor().IsEmpty)
                    {
                        Unit minWidth = this.GetDefaultBorderLeftMinWidth();
                        if (!minWidth.IsEmpty && this.BorderStyle != System.Web.UI.WebControls.BorderStyle.None)
                        {
                            return String.Format("{0} {1} {2}", this.GetDefaultBorderLeftMinWidth().ToString(), this.BorderStyle.ToString(), ColorTranslator.ToHtml(this.GetDefaultBorderLeftLightColor()));
                        }
                    }
                    return String.Empty;
                }
                else
                {
                    return str;
                }
            }
        }

        /// <summary>
        /// The explicit left colour comes first, then the shared BorderColor.
        /// </summary>
        internal Color GetDefaultBorderLeftLightColor()
        {            
            Color color = this.BorderLeftColor;
            if (!color.IsEmpty)
            {
                return color;
            }

            color = this.BorderColor;
            return color;
        }

        /// <summary>
        /// Gets or sets a value for the border-left-color style attribute.
        /// </summary>
        /// <remarks>
        /// <para>
        /// If this value is not set, the default border color will take the value of the <see cref="BorderLightColor"/> and the minor border color will take the value assigned to the <see cref="BorderDarkColor"/>
        /// </para>
        /// <para>
        /// If this value is set, the <b>"Web"</b> designer version users should take in account that this property will be serialized to the <b>"style"</b> attribute of the HTML DIV object that implements the resultset as a part of the border value.
        /// </para>
        /// </remarks>
        [DefaultValue(typeof(Color),""),Description("Gets or sets a value for the border-left-color style attribute.")]
        public Color BorderLeftColor 
        {
            get 
            {
                Object value = this.ViewState["border-left-color"];
                if (value != null)
                {
                    return (Color)value;
                }
                return Color.Empty;
            }
            set 
            {
                // Writes only on a change; Empty removes the entry so the side falls back to
                // BorderColor.
                if (value != this.BorderLeftColor) 
                {
                    if (value.IsEmpty) 
                    {
                        this.ViewState["border-left-color"] = null;
                    } 
                    else
                    {
                        this.ViewState["border-left-color"] = value;
                    }                    
                }
            }
        }

        /// <summary>
        /// The side width comes first, then the shared BorderWidth; used by BorderLeft when it
        /// composes a value.
        /// </summary>
        internal Unit GetDefaultBorderLeftMinWidth() 
        {
            Unit minBorderLeftWidth = this.BorderLeftWidth;
            if (!minBorderLeftWidth.IsEmpty)
            {
                return minBorderLeftWidth;
            }
            return this.BorderWidth;
        }
        
        /// <summary>
        /// Gets or sets a value for the border-left-width style attribute.
        /// </summary>
        /// <remarks>
        /// <para>
        /// If this value is not set, the runtime will calculate at run time a default border width value
        /// </para>
        /// <para>
        /// If this value is set, the <b>"Web"</b> designer version users should take in account however that this property will be serialized to the <b>"style"</b> attribute of the  object as a part of the border style attribute.
        /// </para>
        /// </remarks>
        [DefaultValue(typeof(Unit),""),Description("Gets or sets a value for the border-left-width style attribute.")]
        public Unit BorderLeftWidth 
        {
            get 
            {
                // Kept under "border-left-min-width", not the CSS name, like the other side
                // widths.
                Object value = this.ViewState["border-left-min-width"];
                if (value != null)
                {
                    return (System.Web.UI.WebControls.Unit)value;
                }
                return System.Web.UI.WebControls.Unit.Empty;
            }
            set 
            {
                // Empty removes the entry; a stored unit, even 0px, makes IsDefaultBorderLeft
                // report a non-default side.
                if (value.IsEmpty) 
                {
                    this.ViewState["border-left-min-width"] = null;
                } 
                else
                {
                    this.ViewState["border-left-min-width"] = value;
                }
            }
        }
		
		/// <summary>
		/// Builds the declaration from the right-side colour chain (GetDefaultBorderRightColor),
		/// and the appearance paths put it on the right side; the value depends on what it reads,
		/// not on the word Left in its name.
		/// </summary>
		internal String GetDefaultBorderLeftColorString()
		{
            return string.Format("background-color:{0};", ColorTranslator.ToHtml(this.GetDefaultBorderRightColor()));
		}
		
		/// <summary>
		/// Gets or sets a value for the border-right style attribute.
		/// </summary>
		/// <remarks>
		/// If this property is set to void value, valid border bottom style attribute would be calculated through the next rules:
		/// <list type="number">
		/// <item>The value of the <see cref="BorderStyle"/> cannot be set to <b>NONE</b>.</item>
		/// <item>The value of the <see cref="BorderRightColor"/> cannot be not set, otherwise this property will use the value of <see cref="BorderColor"/> property.</item>
		/// <item>If the value of the <see cref="BorderRightWidth"/> is not set, the value of the <see cref="BorderWidth"/> property will be used.</item>
		/// </list>
		/// </remarks>
		/// <seealso cref="BorderRightColor"/>
		/// <seealso cref="BorderRightWidth"/>
		[Description("Gets or sets a value with the border-right style attribute."),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),Browsable(false)]	    
		[DefaultValue("")]
		public String BorderRight 
        {
			get 
            {
                // An explicit string wins. Otherwise the width, the colour chain and BorderStyle
                // must all be usable, checked in that order, before the three parts are joined as
                // for BorderBottom.
                string str = (string)this.GetStyleAttribute("border-right");
                if ((str == null) || (str.Length == 0))
                {
                    if (!GetDefaultBorderRightMinWidth().IsEmpty)
                    {
                        if (!this.GetDefaultBorderRightFirstRadialColor().IsEmpty)
                        {
                            if (this.BorderStyle != System.Web.UI.WebControls.BorderStyle.None)
                            {
                                return String.Format("{0} {1} {2}", GetDefaultBorderRightMinWidth().ToString(), this.BorderStyle.ToString(), ColorTranslator.ToHtml(this.GetDefaultBorderRightFirstRadialColor()));
                            }
                        }
                    }
                    return String.Empty;
                }
                else
                {
                    return str;
                }
			}
		}
		
        /// <summary>
        /// The side width comes first, then the shared BorderWidth.
        /// </summary>
        internal Unit GetDefaultBorderRightMinWidth() 
        {
            Unit minBorderRightWidth = this.BorderRightWidth;
            if (!minBorderRightWidth.IsEmpty)
            {
                return minBorderRightWidth;
            }
            return this.BorderWidth;
        }

        /// <summary>
        /// Gets or sets a value with the border-right-width style attribute.
        /// </summary>
        /// <remarks>
        /// <para>
        /// If this value is not set, the runtime will calculate at run time a default border width value
        /// </para>
        /// <para>
        /// If this value is set, the <b>"Web"</b> designer version users should take in account however that this property will be serialized to the <b>"style"</b> attribute of the  object as a part of the border style attribute.
        /// </para>
        /// </remarks>
        [Description("Gets or sets a value with the border-right-width style attribute."), DefaultValue(typeof(Unit), "")]
        public Unit BorderRightWidth 
        {
		    get 
            {
                // Kept under "border-right-min-width", a key distinct from the CSS attribute name.
                Object value = this.ViewState["border-right-min-width"];
                if (value != null)
                {
                    return (System.Web.UI.WebControls.Unit)value;
                }
                return System.Web.UI.WebControls.Unit.Empty;
            }
		    set 
            {
                if (value.IsEmpty) 
                {
                    this.ViewState["border-right-min-width"] = null;
                } 
                else
                {
                    this.ViewState["border-right-min-width"] = value;
                }
		    }
	    }
		
        /// <summary>
        /// The explicit right colour comes first, then the shared BorderColor.
        /// </summary>
        private Color GetDefaultBorderRightFirstRadialColor() 
        {
            Color color = this.BorderRightColor;
            if (!color.IsEmpty)
            {
                return color;
            }
            return BorderColor;
        }

        /// <summary>
        /// Gets or sets a value with the border-right-color style attribute.
        /// </summary>
        /// <remarks>
        /// If this value is not set, the default border color will take the value of the <see cref="BorderLightColor"/> and the minor border color will take the value assigned to the <see cref="BorderDarkColor"/>
        /// </remarks>
        [ DefaultValue(typeof(Color),""),Description("Gets or sets a value with the border-right-color style attribute.")]
        public Color BorderRightColor 
        {
            get 
            {
                Object value = this.ViewState["border-right-color"];
                if (value != null)
                {
                    return (Color)value;
                }
                return Color.Empty;
            }
            set 
            {
                // Writes only on a change; Empty removes the entry.
                if (value != this.BorderRightColor) 
                {
                    if (value.IsEmpty) 
                    {
                        this.ViewState["border-right-color"] = null;
                    } 
                    else
                    {
                        this.ViewState["border-right-color"] = value;
                    }
                }
            }
        }
		
		/// <summary>
		/// Builds the declaration from the top-side colour chain, and the appearance paths put it
		/// on the top side.
		/// </summary>
		internal String GetDefaultBorderRightColorString()
		{
            return string.Format("background-color:{0};", ColorTranslator.ToHtml(this.GetDefaultBorderTopColor()));
		}
		
		/// <summary>
		/// Gets or sets a value with the border-top style attribute.
		/// </summary>
		/// <remarks>
		/// <para>
		/// If this property is set to void value, valid border bottom style attribute would be calculated through the next rules:
		/// </para>
		/// <list type="number">
		/// <item>The value of the <see cref="BorderStyle"/> cannot be set to <b>NONE</b>.</item>
		/// <item>The value of the <see cref="BorderTopColor"/> cannot be not set, otherwise this property will use the value of <see cref="BorderColor"/> property.</item>
		/// <item>If the value of the <see cref="BorderTopWidth"/> is not set, the value of the <see cref="BorderWidth"/> property will be used.</item>
		/// </list>
		/// <para>
		/// If this value is set, the <b>"Web"</b> designer version users should take in account however that this property will be serialized to the <b>"style"</b> attribute of the  object as a part of the border style attribute.
		/// </para>
		/// </remarks>
		/// <seealso cref="BorderTopColor"/>
		/// <seealso cref="BorderTopWidth"/>
		[DefaultValue(""),Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public String BorderTop 
        {
			get 
            {
                // An explicit string wins. Otherwise the colour chain is checked first, then the
                // width and BorderStyle None, and the three parts are joined as for the other
                // sides.
                string str = (string)this.GetStyleAttribute("border-top");
                if ((str == null) || (str.Length == 0))
                {
                    if (!this.GetDefaultBorderTopFirstRadialColor().IsEmpty)
                    {
                        Unit minWidth = this.GetDefaultBorderTopMinWidth();
                        if (!minWidth.IsEmpty && this.BorderStyle != System.Web.UI.WebControls.BorderStyle.None)
                        {
                            return String.Format("{0} {1} {2}", this.GetDefaultBorderTopMinWidth().ToString(), this.BorderStyle.ToString(), ColorTranslator.ToHtml(this.GetDefaultBorderTopFirstRadialColor()));
                        }
                    }
                    return String.Empty;
                }
                else
                {
                    return str;
                }
            }
		}
		
		/// <summary>
		/// The explicit top colour comes first, then the shared BorderColor.
		/// </summary>
		internal Color GetDefaultBorderTopFirstRadialColor() 
        {
            Color color = this.BorderTopColor;
            if (!color.IsEmpty)
            {
                return color;
            }
            return this.BorderColor;
		}
		
		/// <summary>
		/// Gets or sets the top border width in pixels.
		/// </summary>
		/// <remarks>
		/// <para>
		/// If this value is not set, the runtime will calculate at run time a default border width value
		/// </para>
		/// <para>
		/// If this value is set, the <b>"Web"</b> designer version users should take in account however that this property will be serialized to the <b>"STYLE"</b> attribute of the object as a part of the border style attribute.
		/// </para>
		/// </remarks>
	    [DefaultValue(typeof(Unit),""),Description("Gets or sets a value for the border-top-width style attribute.")]
        public Unit BorderTopWidth 
        {
		    get 
            {
                // Kept under "border-top-min-width", not the CSS name.
                Object value = this.ViewState["border-top-min-width"];
                if (value != null)
                {
                    return (System.Web.UI.WebControls.Unit)value;
                }
                return System.Web.UI.WebControls.Unit.Empty;
            }
		    set 
            {
                if (value.IsEmpty) 
                {
                    this.ViewState["border-top-min-width"] = null;
                } 
                else
                {
                    this.ViewState["border-top-min-width"] = value;
                }
		    }
	    }
		
        /// <summary>
        /// The side width comes first, then the shared BorderWidth.
        /// </summary>
        internal Unit GetDefaultBorderTopMinWidth() 
        {
            Unit minBorderTopWidth = this.BorderTopWidth;
            if (!minBorderTopWidth.IsEmpty)
            {
                return minBorderTopWidth;
            }
            return this.BorderWidth;
        }

		/// <summary>
		/// Gets or sets value for the border-top-color style attribute.
		/// </summary>
		/// <remarks>
		/// <para>
		/// If this value is not set, the default border color will take the value of the <see cref="BorderLightColor"/> and the minor border color will take the value assigned to the <see cref="BorderDarkColor"/>
		/// </para>
		/// <para>
		/// If this value is set, the <b>"Web"</b> designer version users should take in account that this property will be serialized to the <b>"style"</b> attribute of the object as a part of the border value.
		/// </para>
		/// </remarks>
		[DefaultValue(typeof(Color),""),Description("Gets or sets value for the border-top-color style attribute.")]
        public Color BorderTopColor 
        {
            get 
            {
                Object value = this.ViewState["border-top-color"];
                if (value != null)
                {
                    return (Color)value;
                }
                return Color.Empty;
            }
            set 
            {
                // Writes only on a change; Empty removes the entry.
                if (value != this.BorderTopColor) 
                {
                    if (value.IsEmpty) 
                    {
                        this.ViewState["border-top-color"] = null;
                    } 
                    else
                    {
                        this.ViewState["border-top-color"] = value;
                    }
                }
            }
		}
				
		////////////////////////////////////////CODIGO PARA EL SOPORTE DEL FORMAT STYLE EN  CODIGO HTML
	
		/// <summary>
		/// Indicates whether the Font object used is bold.
		/// </summary>
		/// <remarks>
		/// You can apply bold to an object, string or section of a string using the <strong>FontBold</strong> property. 
		/// To remove bold from text that was previously specified as bold, set this property to False.
		/// </remarks>
        [Description("Gets a value that indicates whether the Font object used is bold."),NotifyParentProperty(true),DefaultValue(TriState.Empty)]
        public TriState FontBold 
        {
            get 
            {
                // Kept apart from the base Font.Bold so that a style can say True, False or
                // nothing. Empty means not set, and MergeWith, IsEmpty and Write skip Empty.
                Object value = this.ViewState["font-bold"];
                if (value != null)
                {
                    return (TriState)value;
                }
                return TriState.Empty;
            }
            set 
            {
                if (!Enum.IsDefined(typeof(TriState), value)) 
                {
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                }

                // Empty removes the entry, so an unset style carries no key for this flag.
                if (value == TriState.Empty) 
                {
                    this.ViewState["font-bold"] = null;
                } 
                else
                {
                    this.ViewState["font-bold"] = value;
                }
            }            
        }
		
		/// <summary>
		/// Indicates whether the Font object used has a horizontal line through the font.
		/// </summary>
		/// <remarks>
		/// To remove the formatting specified by the <strong>FontStrikeout</strong> property, restore the strikeout formatting to normal by 
		/// setting <strong>FontStrikeout</strong> to <see cref="TriState.False"/> if the <strong>Font.Stikeout</strong> property is set to <b>True</b>.
		/// </remarks>
		[Description("Gets a value that indicates whether the Font object used has a horizontal line through the font."),DefaultValue(TriState.Empty),NotifyParentProperty(true)]
        public TriState FontStrikeout 
        {
            get 
            {
                // Read like FontBold. The render and CSS paths also honour False here, to suppress
                // the strikeout that the base Font.Strikeout would otherwise add.
                Object value = this.ViewState["font-strikeout"];
                if (value != null)
                {
                    return (TriState)value;
                }
                return TriState.Empty;
            }
            set 
            {                 
                // An undefined TriState value throws before anything is stored.
                if (!Enum.IsDefined(typeof(TriState), value)) 
                {
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                }

                if (value == TriState.Empty)
                {
                    this.ViewState["font-strikeout"] = null;
                }
                else
                {
                    this.ViewState["font-strikeout"] = value;
                }
            }
        }
		
		/// <summary>
		/// Indicates whether the Font object used is italic.
		/// </summary>
		/// <remarks>
		/// You can apply italic to text in an object during either design time or run time using the <strong>FontItalic</strong> property. 
		/// Read the <strong>FontItalic</strong> property to find out whether the text is italicized.
		/// </remarks>
        [Description("Gets a value that indicates whether the Font object used is italic."),DefaultValue(TriState.Empty),NotifyParentProperty(true)]
        public TriState FontItalic 
        {
		    get 
            {
                // Empty means not set. Only an explicit True turns on italic in FontStyle and in
                // AddAttributesToRender.
                Object value = this.ViewState["font-italic"];
                if (value != null)
                {
                    return (TriState)value;
                }
                return TriState.Empty;
            }
		    set 
            {
                if (!Enum.IsDefined(typeof(TriState), value)) 
                {
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                }
                // Empty removes the entry, like FontBold.
                if (value == TriState.Empty)
                {
                    this.ViewState["font-italic"] = null;
                }
                else 
                {
                    this.ViewState["font-italic"] = value;
                }
            }
        }

        /// <summary>
        /// Gets a string representation of the font-family style attribute.
        /// </summary>
        /// <remarks>
        /// This property provides support for the font family styleattribute that is used to the HTML DIV that implements the GridEX resultsets.        
        /// This property is like <b>DEPRECATED</b> because show-hide this property from the Visual Web Designer IDE gives us more controll over the <b>Font</b> property.
        /// </remarks>
        [DefaultValue(""), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public String FontFamily 
        {
            get
            {
                 // Joins all base font names with commas. For example, names {"Arial", "Tahoma"}
                 // give "Arial,Tahoma"; no quoting is added, so names with spaces pass through as
                 // written.
                 if (this.Font.Names != null)
                 {
                     return string.Join(",",this.Font.Names);
                 }
                 return String.Empty;
            }
        }

        /// <summary>
        /// Gets a string representation of the font-style style attribute.
        /// </summary>
        /// <remarks>
        /// This property provides support for the FONT-STYLE style attribute that is used in the HTML DIV that implements the GridEX resultsets.        
        /// This property is like <b>DEPRECATED</b> because show-hide this property from the Visual Web Designer IDE gives us more controll over the <b>Font</b> property.
        /// </remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public String FontStyle 
        {
            get 
            {
                // Only an explicit TriState True gives "italic". A base Font.Italic alone still
                // reports "normal", which is why AddFontStyleAttributesToRender checks Font.Italic
                // separately.
                if (this.FontItalic == TriState.True)
                {
                    return "italic";
                }
                return "normal";
            }
        }

        /// <summary>
        /// Gets a string representation of the font-weight style attribute.
        /// </summary>
        /// <remarks>
        /// This property provides support for the font weight style attribute that is used to the HTML DIV that implements the GridEX resultsets.        
        /// This property is like <b>DEPRECATED</b> because show-hide this property from the Visual Web Designer IDE gives us more controll over the <b>Font</b> property.
        /// </remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public String FontWeight 
        {
            get 
            {
                // Only an explicit TriState True gives "bold"; a base Font.Bold alone reports
                // "normal".
                if (this.FontBold == TriState.True)
                {
                    return "bold";
                }
                return "normal";
            }
        }

        /// <summary>
        /// Gets a string representation of the font-size style attribute.
        /// </summary>
        /// <remarks>
        /// This property provides support for the font size style attribute that is used to the HTML DIV that implements the GridEX resultsets.        
        /// This property is like <b>DEPRECATED</b> because show-hide this property from the Visual Web Designer IDE gives us more controll over the <b>Font</b> property.
        /// </remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public String FontSize 
        {
            get 
            {
                // Uses FontUnit's own text form, so a 10-point size gives "10pt"; the result is
                // empty when no size is set.
                FontUnit size = this.Font.Size;
                if (!size.IsEmpty)
                {
                    return this.Font.Size.ToString();
                }
                return String.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the color of the component used to display a text in the user interface.
        /// </summary>
        /// <remarks>
        /// To change the color of an object's text, set the <strong>ForeColor</strong> property of an object to the new color.
        /// </remarks>
        /// <seealso cref="Appearance"/>
        [Editor(typeof(ColorEditor),typeof(UITypeEditor))]        
        public new Color ForeColor 
        {
			// Redeclared to attach ColorEditor; storage is the base Style's, and the CSS builders
			// emit it through ColorTranslator.ToHtml.
			get 
            {
				return base.ForeColor;
			}
            set 
            {
                base.ForeColor = value;
            }             
        }

        /// <summary>
        /// Gets or sets a value containing the text-align style attribute.
        /// </summary>
        [DefaultValue("")]
        [Description("Gets or sets a value containing the text-align style attribute.")]
        public String TextAlign
        {
            get 
            {
                // Free text with no validation. Whatever is stored is written verbatim as the
                // text-align value by the render and CSS paths.
                string str = (string)this.ViewState["text-align"];
                if (!String.IsNullOrEmpty(str))
                {
                    return str;
                }
                return String.Empty;
              }
            set 
            {
                // Null or empty removes the entry, which is what every reader treats as no
                // alignment.
                if (String.IsNullOrEmpty(value))
                {
                    this.ViewState["text-align"] = null;
                }
                else
                {
                    this.ViewState["text-align"] = value;
                }
            }
		}

        [DefaultValue("")]
        public string TextOverflow
        {
            get
            {
                // Same storage rule as TextAlign, under "text-overflow". MergeWith, IsEmpty, the
                // render paths and Write all treat empty as unset.
                string str = (string)this.ViewState["text-overflow"];
                if (!String.IsNullOrEmpty(str))
                {
                    return str;
                }
                return String.Empty;
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    this.ViewState["text-overflow"] = null;
                }
                else
                {
                    this.ViewState["text-overflow"] = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value containing the vertical-align style attribute.
        /// </summary>                
        [DefaultValue("")]
        [Description("Gets or sets a value containing the vertical-align style attribute.")]
        public String VerticalAlign
        {
            get 
            {
                // Free text under "vertical-align"; a missing entry reads as empty, meaning no
                // alignment is written.
                string str = (string)this.ViewState["vertical-align"];
                if (!String.IsNullOrEmpty(str))
                {
                    return str;
                }
                return String.Empty;
            }
            set 
            {
                if (String.IsNullOrEmpty(value))
                {
                    this.ViewState["vertical-align"] = null;
                }
                else
                {
                    this.ViewState["vertical-align"] = value;
                }
            }
		}

        [DefaultValue("")]
        public string Overflow
        {
            get
            {
                // Free text under "overflow", with the same empty-means-unset rule.
                string str = (string)this.ViewState["overflow"];
                if (!String.IsNullOrEmpty(str))
                {
                    return str;
                }
                return String.Empty;
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    this.ViewState["overflow"] = null;
                }
                else
                {
                    this.ViewState["overflow"] = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value containing the Padding style attribute.
        /// </summary>
        /// <remarks>
        /// The padding html CSS attribute format should follow the (css): <b>x y</b> which refers to: <b>y x y x</b>
        /// </remarks>
        [Description("Gets or sets a value containing the padding style attribute.")]
        [DefaultValue("")]
        public String Padding 
        {
            get 
            {
                // Free CSS shorthand, for example the group-by-box default "2px 2px 0 0". Empty or
                // null removes the entry. AddBoxAttributesToRender writes this value even when it
                // is empty.
                string str = (string) this.ViewState["padding"];
                if (!String.IsNullOrEmpty(str))
                {
                    return str;
                }
                return String.Empty;
            }
            set 
            {
                if (String.IsNullOrEmpty(value))
                {
                    this.ViewState["padding"] = null;
                }
                else
                {
                    this.ViewState["padding"] = value;
                }
            }
        }

        /// <summary>
        /// Gets a value that determines the pre-defined apperance of a forma tstyle object.
        /// </summary>
        [DefaultValue(PredefinedStyle.None),Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PredefinedStyle PredefinedStyle 
        {
            get 
            {
                // Read-only for callers. The seeding constructor writes the bag directly, while
                // CopyFrom and MergeWith go through SetPredefinedStyle. A missing entry means
                // None.
                Object value = this.ViewState["PredefinedStyle"];
                if (value != null)
                {
                    return (PredefinedStyle)value;
                }
                return Janus.Web.GridEX.PredefinedStyle.None;
            }
        }
		
		internal void AddStyleAttributesToRenderIfDefined()
		{			
			// Hands the whole bag to GridEXHelper.SetBagDirty only when it holds at least one key, so an untouched
			// style causes no call.
			if (this.ViewState.Keys.Count > 0)
			{
                GridEXHelper.SetBagDirty(this.ViewState);
            }
		}

        private void SetPredefinedStyle(PredefinedStyle predefinedStyle) 
        {
            // Does nothing when the kind is unchanged. None removes the entry, so it is not
            // counted by IsEqualTo.
            if (this.PredefinedStyle == predefinedStyle)
            {
                return;
            }

            if (predefinedStyle == Janus.Web.GridEX.PredefinedStyle.None)
            {
                this.ViewState["PredefinedStyle"] = null;
            }
            else
            {
                this.ViewState["PredefinedStyle"] = predefinedStyle;
            }
        }
		
		#endregion
				
		#region Metodos privados	
		
		private JanusDictionary GetAttributesList() 
        {
            // Created on first write. Readers that must not allocate test _AttributesList for null
            // themselves instead of calling this.
            if (this._AttributesList == null) 
            {
                this._AttributesList = new JanusDictionary();
            }
            return this._AttributesList;
		}	
		
        internal void SetInternalManaged(bool value) 
        {
            this.internalManaged = value;
        }

        internal bool isInternalManaged2() 
        {
            return this.internalManaged;
        }
		
		internal bool IsDefaultFont() 
        {
            // Any set font part (name, names, size, or one of the base bold, italic, overline,
            // strikeout and underline flags) makes the font non-default. The three-state FontBold,
            // FontItalic and FontStrikeout are not checked here; IsEmpty tests them separately.
            try 
            {
                if (this.Font.Name != String.Empty)
                {
                    return false;
                }
                if ((this.Font.Names != null) && (this.Font.Names.Length > 0))
                {
                    return false;
                }
                if (!this.Font.Size.IsEmpty)
                {
                    return false;
                }
                if (this.Font.Bold)
                {
                    return false;
                }
                if (this.Font.Italic)
                {
                    return false;
                }
                if (this.Font.Overline)
                {
                    return false;
                }
                if (this.Font.Strikeout)
                {
                    return false;
                }
                if (this.Font.Underline)
                {
                    return false;
                }

            } 
            catch 
            {
            }
            // If any Font read throws, the exception is swallowed and the font is treated as
            // default.
            return true;
		}
	
        private bool IsValidAttribute(String w) 
        {
            // Only the four font keys count, compared without case. isStyleAttributesSetted and
            // getStyleAttributes use this to find font entries in the dictionary, while
            // GetAttributesListCss and GetCssText use it to leave those entries out of their CSS
            // text.
            if (String.Compare(w,"font-size",true) == 0) 
            {
                return true;
            }

            if (String.Compare(w,"font-family",true) == 0) 
            {
                return true;
            }

            if (String.Compare(w,"font-weight",true) == 0) 
            {
                return true;
            }

            if (String.Compare(w,"font-style",true) == 0) 
            {
                return true;
            }

            return false;
		}
		
        internal bool isStyleAttributesSetted() 
        {
            // No dictionary means no font attributes; otherwise the scan stops at the first of the
            // four font keys.
            if (this._AttributesList == null) 
            {
                return false;
            }

            bool r = false;

            foreach (String s in this._AttributesList.Keys) 
            {
                if (IsValidAttribute(s)) 
                {
                    r = true;
                    break;
                }
            }

            return r;
		}
	
        internal String[] getStyleAttributes() 
        {
            // Returns null when the dictionary was never created, but an empty array when it
            // exists without font keys; callers must handle both.
            if (this._AttributesList == null) 
            {
                return null;
            }

            ArrayList lst = new ArrayList();

            foreach (String s in this._AttributesList.Keys) 
            {
                if (IsValidAttribute(s)) 
                {
                    lst.Add(s);
                }
            }

            return (String[]) lst.ToArray(typeof(String));
		}
	
        internal bool NeedStyleAttribute() 
        {
            // True only when both BackColor and ForeColor are empty; either colour being set makes
            // the result false.
            if (!((BackColor.IsEmpty)))
            {
                return false;
            }
            if (!((ForeColor.IsEmpty))) 
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue("")]
        public string NamingProperty
        {
            get
            {
                return String.Empty;
            }
            set
            {
                this._NamingProperty = value;
            }
        }

        // Takes the grid control's own font and text colour where this style sets none; the control's size,
        // borders and background belong to the grid's frame, not to its rows.
        internal void MergeControlStyle(System.Web.UI.WebControls.Style controlStyle)
        {
            if (controlStyle == null)
                return;
            this.Font.MergeWith(controlStyle.Font);
            if (this.ForeColor.IsEmpty)
                this.ForeColor = controlStyle.ForeColor;
        }

        // The name of the owner's style this style sets, given by the tag it was parsed from.
        internal string StyleName
        {
            get { return this._NamingProperty; }
        }

        internal bool IsOwnedByCollection()
        {
            // True only when the owner is an instance of GridEXFormatStyleCollection; a null owner
            // gives false.
            if (this._owner != null && ((object)this._owner) is GridEXFormatStyleCollection)
            {
                return true;
            }
            return false;
        }

        internal IGridEXOwner GetInternalOwner()
        {
            return this._owner;
        }
		
		#endregion

        #region IGridEXFormatDesigner Implementation

        /// <summary>
        /// Gets the owner object of the current GridEXFormatStyle.
        /// </summary>
        /// <returns>An instance of the owner object.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        object IGridEXFormatStyleDesigner.GetOwner()
        {
            return _owner;
        }

        /// <summary>
        /// Sets the owner object of the current GridEXFormatStyle.
        /// </summary>
        /// <param name="owner">The owner of the GridEXFormatStyle.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void IGridEXFormatStyleDesigner.SetOwner(object owner)
        {
            // Null detaches the style. Any object that is not an IGridEXOwner throws InvalidCastException,
            // and the current owner is left unchanged in that case.
            if (owner == null) 
            {
                _owner = null;
            }
            else 
            {
                if (!(owner is IGridEXOwner)) 
                {
                    throw new InvalidCastException();
                }
                _owner = (IGridEXOwner)owner;
            }
        }

        #endregion

        #region Métodos privados para los valores por defecto

        private Janus.Web.GridEX.Appearance GetDefaultAppearance()
        {

            // Header and page-navigator styles default to RaisedLight; every other kind, including
            // None, defaults to Empty. IsEmpty, Write and Read all compare against this value.
            PredefinedStyle predefinedStyle = this.PredefinedStyle;

            if (predefinedStyle == Janus.Web.GridEX.PredefinedStyle.HeaderFormatStyle || predefinedStyle == Janus.Web.GridEX.PredefinedStyle.PageNavigatorFormatStyle)
            {
                return Janus.Web.GridEX.Appearance.RaisedLight;
            }
            return Janus.Web.GridEX.Appearance.Empty;            
        }

        internal Color GetDefaultBackColor()
        {

            // Default back colour per kind. The seeding constructor, IsEmpty, Write, Read,
            // GetColorsCss and GetRowStyleCss all compare against it, so changing a case here
            // changes what each of them treats as unset.
            switch (this.PredefinedStyle)
            {
                case Janus.Web.GridEX.PredefinedStyle.GroupByBoxFormatStyle:
                    return SystemColors.ControlDark;

                case Janus.Web.GridEX.PredefinedStyle.AlternatingRowFormatStyle:
                case Janus.Web.GridEX.PredefinedStyle.HeaderFormatStyle:
                case Janus.Web.GridEX.PredefinedStyle.GroupByBoxInfoFormatStyle:
                case Janus.Web.GridEX.PredefinedStyle.GroupTotalRowFormatStyle:
                case Janus.Web.GridEX.PredefinedStyle.PageNavigatorFormatStyle:
                case Janus.Web.GridEX.PredefinedStyle.EditorsFormatStyle:
                    return SystemColors.Control;

                case Janus.Web.GridEX.PredefinedStyle.GroupRowFormatStyle:
                case Janus.Web.GridEX.PredefinedStyle.GroupRowIndentJunctionFormatStyle:
                    // Group rows and their indent junctions use the Standard visual style here,
                    // which resolves to SystemColors.Control.
                    return GetDefaultGroupRowFormatStyleBackColor(GroupRowVisualStyle.Standard);
                    
                case Janus.Web.GridEX.PredefinedStyle.GroupIndentFormatStyle:
                    // Group indents also use the Standard visual style, which resolves to
                    // SystemColors.Control.
                    return GetDefaultGroupIndentFormatStyleBackColor(GroupRowVisualStyle.Standard);

                case Janus.Web.GridEX.PredefinedStyle.SelectedFormatStyle:
                    // For the selected style the answer can depend on the owning grid. At design
                    // time, when the grid takes a visual style, the colour is read from the theme's
                    // SelectedRow entry through a temporary style; otherwise it is Empty. A detached
                    // style, or a grid at run time, gets SystemColors.Highlight.
                    if (_owner != null)
                    {
                        if (_owner.GridEX.IsDesignMode())
                        {
                            if (_owner.GridEX.HasVisualStyleVersion || _owner.GridEX.HasDownLevelVisualStyle)
                            {
                                Janus.Web.GridEX.GridEXFormatStyle style = new Janus.Web.GridEX.GridEXFormatStyle();
                                _owner.GridEX.ResourceManager().a(style, Janus.Web.GridEX.Internal.GridEXSchemeElement.SelectedRow);
                                return style.BackColor;
                            }
                            else
                            {
                                return Color.Empty;
                            }
                        }
                    }
                    return SystemColors.Highlight;

                case Janus.Web.GridEX.PredefinedStyle.RowFormatStyle:
                case Janus.Web.GridEX.PredefinedStyle.NewRowFormatStyle:
                case Janus.Web.GridEX.PredefinedStyle.TotalRowFormatStyle:
                case Janus.Web.GridEX.PredefinedStyle.FilterRowFormatStyle:
                    return SystemColors.Window;

                default:
                    return Color.Empty;
            }
        }

        internal Color GetDefaultGroupRowFormatStyleBackColor(GroupRowVisualStyle style) 
        {
            // One visual style gets a fixed ARGB colour; every other value, Standard included,
            // gets SystemColors.Control.
            if (style == GroupRowVisualStyle.Outlook2003) 
            {
                return Color.FromArgb(250, 249, 245);
            }
            return SystemColors.Control;
        }

        internal Color GetDefaultGroupIndentFormatStyleBackColor(GroupRowVisualStyle style) 
        {
            // One visual style gets ControlLightLight; every other value gets
            // SystemColors.Control.
            if (style == GroupRowVisualStyle.Outlook2003) 
            {
                return SystemColors.ControlLightLight;
            }
            return SystemColors.Control;
        }

        private Color GetDefaultBorderColor()
        {
            // Only header styles (GrayText) and focus-cell styles (Highlight) have a default
            // border colour. MergeWith uses this to skip a source border colour that merely equals
            // this style's default.
            switch (this.PredefinedStyle)
            {
                case Janus.Web.GridEX.PredefinedStyle.HeaderFormatStyle:
                    return SystemColors.GrayText;

                case Janus.Web.GridEX.PredefinedStyle.FocusCellFormatStyle:
                    return SystemColors.Highlight;
                default:
                    return Color.Empty;
            }
        }

        private System.Web.UI.WebControls.BorderStyle GetDefaultBorderStyle()
        {
            // Row, alternating-row, header and focus-cell styles get Solid; all others get NotSet.
            // GetDefaultBorderWidth gives 1px to exactly the same four kinds.
            PredefinedStyle predefinedStyle = this.PredefinedStyle;
            if ((predefinedStyle != Janus.Web.GridEX.PredefinedStyle.RowFormatStyle) && (predefinedStyle != Janus.Web.GridEX.PredefinedStyle.AlternatingRowFormatStyle))
            {
                if ((predefinedStyle != Janus.Web.GridEX.PredefinedStyle.HeaderFormatStyle) && (predefinedStyle != Janus.Web.GridEX.PredefinedStyle.FocusCellFormatStyle))
                {
                    return System.Web.UI.WebControls.BorderStyle.NotSet;
                }
            }
            return System.Web.UI.WebControls.BorderStyle.Solid;
        }

        private Unit GetDefaultBorderWidth()
        {
            // 1px for the same four kinds that get a Solid default border; Empty for every other
            // kind.
            PredefinedStyle predefinedStyle = this.PredefinedStyle;
            if ((predefinedStyle != Janus.Web.GridEX.PredefinedStyle.RowFormatStyle) && (predefinedStyle != Janus.Web.GridEX.PredefinedStyle.AlternatingRowFormatStyle) && (predefinedStyle != Janus.Web.GridEX.PredefinedStyle.HeaderFormatStyle) && (predefinedStyle != Janus.Web.GridEX.PredefinedStyle.FocusCellFormatStyle))
            {
                return System.Web.UI.WebControls.Unit.Empty;
            }
            return System.Web.UI.WebControls.Unit.Pixel(1);
        }

        private Color GetDefaultBorderLeftLightLightColorLight()
        {
            // The explicit left colour wins. Otherwise Flat, Sunken and SunkenLight give GrayText,
            // Raised and RaisedLight give the colour looked up by the name "menuhighlight", and
            // Empty or Custom give Empty.
            if (!this.BorderLeftColor.IsEmpty)
            {
                return this.BorderLeftColor;
            }            
            switch (this.Appearance)
            {
                case Janus.Web.GridEX.Appearance.Flat:
                case Janus.Web.GridEX.Appearance.Sunken:
                case Janus.Web.GridEX.Appearance.SunkenLight:
                    return SystemColors.GrayText;

                case Janus.Web.GridEX.Appearance.Raised:
                case Janus.Web.GridEX.Appearance.RaisedLight:
                    return Color.FromName("menuhighlight");
            }
            return Color.Empty;
        }

        private Color GetDefaultBorderRightColor()
        {
            // Right-side chain: the explicit colour wins. Otherwise Empty, Flat and RaisedLight
            // give GrayText, Raised gives ControlText, Sunken and SunkenLight give Window, and
            // Custom gives Empty.
            if (!this.BorderRightColor.IsEmpty)
            {
                return this.BorderRightColor;
            }            
            switch (this.Appearance)
            {
                case Janus.Web.GridEX.Appearance.Empty:
                case Janus.Web.GridEX.Appearance.Flat:
                case Janus.Web.GridEX.Appearance.RaisedLight:
                    return SystemColors.GrayText;

                case Janus.Web.GridEX.Appearance.Raised:
                    return SystemColors.ControlText;

                case Janus.Web.GridEX.Appearance.Sunken:
                case Janus.Web.GridEX.Appearance.SunkenLight:
                    return SystemColors.Window;
            }
            return Color.Empty;
        }

        private Color GetDefaultBorderBottomColor()
        {
            // Same table as the right side, so the bottom and right sides render alike unless one
            // has an explicit colour.
            if (!this.BorderBottomColor.IsEmpty)
            {
                return this.BorderBottomColor;
            }            
            switch (this.Appearance)
            {
                case Janus.Web.GridEX.Appearance.Empty:
                case Janus.Web.GridEX.Appearance.Flat:
                case Janus.Web.GridEX.Appearance.RaisedLight:
                    return SystemColors.GrayText;

                case Janus.Web.GridEX.Appearance.Sunken:
                case Janus.Web.GridEX.Appearance.SunkenLight:
                    return SystemColors.Window;

                case Janus.Web.GridEX.Appearance.Raised:
                    return SystemColors.ControlText;
            }
            return Color.Empty;
        }        

        private Color GetDefaultBorderTopColor()
        {
            // The top side mirrors the left side for Raised and Sunken kinds. Unlike the left
            // side, it gives Empty for Flat as well as for Empty and Custom.
            if (!this.BorderTopColor.IsEmpty)
            {
                return this.BorderTopColor;
            }            
            switch (this.Appearance)
            {
                case Janus.Web.GridEX.Appearance.Raised:
                case Janus.Web.GridEX.Appearance.RaisedLight:
                    return Color.FromName("menuhighlight");

                case Janus.Web.GridEX.Appearance.Sunken:
                case Janus.Web.GridEX.Appearance.SunkenLight:
                    return SystemColors.GrayText;
            }
			return Color.Empty;
        }

        private Color GetDefaultForeColor()
        {
            // Default text colour per kind; preview rows get a fixed blue, and kinds not listed
            // get Empty.
            switch (this.PredefinedStyle)
            {
                case Janus.Web.GridEX.PredefinedStyle.GroupByBoxInfoFormatStyle:
                    return SystemColors.ControlDark;

                case Janus.Web.GridEX.PredefinedStyle.HeaderFormatStyle:
                    return SystemColors.ControlText;

                case Janus.Web.GridEX.PredefinedStyle.GroupRowFormatStyle:
                    return GetDefaultGroupRowFormatStyleForeColor(GroupRowVisualStyle.Standard);

                case Janus.Web.GridEX.PredefinedStyle.RowFormatStyle:
                case Janus.Web.GridEX.PredefinedStyle.NewRowFormatStyle:
                case Janus.Web.GridEX.PredefinedStyle.FilterRowFormatStyle:
                    return SystemColors.WindowText;

                case Janus.Web.GridEX.PredefinedStyle.SelectedFormatStyle:
                    return SystemColors.HighlightText;
                
                case Janus.Web.GridEX.PredefinedStyle.PreviewRowFormatStyle:
                    return Color.Blue;
            }
            return Color.Empty;
        }

        internal Color GetDefaultGroupRowFormatStyleForeColor(GroupRowVisualStyle style)
        {
            // One visual style gets a fixed HTML colour; all others, Standard included, get
            // SystemColors.ControlText.
            if (style == GroupRowVisualStyle.Outlook2003)
            {
                return ColorTranslator.FromHtml("#000040");
            }
            return SystemColors.ControlText;
        }

        private Unit GetDefaultHeight()
        {
            // Row-like kinds get 20px, and the selected and group-row styles reach 20px through
            // their helpers (the group row with the Standard visual style). Group-by-box info and
            // preview rows fill 100%, and all others are Empty. Write omits Height when it equals
            // this value.
            switch (this.PredefinedStyle)
            {
                case Janus.Web.GridEX.PredefinedStyle.RowFormatStyle:
                case Janus.Web.GridEX.PredefinedStyle.AlternatingRowFormatStyle:
                case Janus.Web.GridEX.PredefinedStyle.NewRowFormatStyle:
                case Janus.Web.GridEX.PredefinedStyle.HeaderFormatStyle:
                case Janus.Web.GridEX.PredefinedStyle.GroupTotalRowFormatStyle:
                case Janus.Web.GridEX.PredefinedStyle.TotalRowFormatStyle:
                    return System.Web.UI.WebControls.Unit.Pixel(20);

                case Janus.Web.GridEX.PredefinedStyle.SelectedFormatStyle:
                    return this.GetDefaultSelectedFormatStyleHeight();

                case Janus.Web.GridEX.PredefinedStyle.GroupRowFormatStyle:
                    return GetDefaultGroupRowFormatStyleHeight(GroupRowVisualStyle.Standard);

                case Janus.Web.GridEX.PredefinedStyle.GroupByBoxInfoFormatStyle:
                case Janus.Web.GridEX.PredefinedStyle.PreviewRowFormatStyle:
                    return System.Web.UI.WebControls.Unit.Percentage(100.0);
            }
            return System.Web.UI.WebControls.Unit.Empty;
        }

        internal Unit GetDefaultSelectedFormatStyleHeight()
        {
            return System.Web.UI.WebControls.Unit.Pixel(20);
        }

        internal Unit GetDefaultGroupRowFormatStyleHeight(GroupRowVisualStyle style)
        {
            // Standard gives 20px; any other visual style gives 30px.
            if (style == GroupRowVisualStyle.Standard)
            {
                return System.Web.UI.WebControls.Unit.Pixel(20);
            }
            return System.Web.UI.WebControls.Unit.Pixel(30);
        }

        /// <summary>
        /// Always Unit.Empty whatever the kind, so any set Width counts as non-default for IsEmpty
        /// and Write.
        /// </summary>
        private Unit GetDefaultWidth()
        {
            PredefinedStyle predefinedStyle = this.PredefinedStyle;
            return System.Web.UI.WebControls.Unit.Empty;
        }

        private string GetDefaultPadding()
        {
            // Only the two group-by-box kinds get padding; null for the rest means no padding
            // entry.
            switch (this.PredefinedStyle)
            {
                case Janus.Web.GridEX.PredefinedStyle.GroupByBoxFormatStyle:
                    return "2px 2px 0 0";

                case Janus.Web.GridEX.PredefinedStyle.GroupByBoxInfoFormatStyle:
                    return "2px 0 2px 0";
            }
            return null;
        }

        private string GetDefaultTextAlign()
        {
            // Row and group-row styles default to "left"; every other kind defaults to empty,
            // meaning no alignment.
            PredefinedStyle predefinedStyle = this.PredefinedStyle;
            if ((predefinedStyle == Janus.Web.GridEX.PredefinedStyle.RowFormatStyle) || (predefinedStyle == Janus.Web.GridEX.PredefinedStyle.GroupRowFormatStyle))
            {
                return "left";
            }
            return String.Empty;
        }

        private string GetDefaultVerticalAlign()
        {
            // Group-by-box info gives "middle", and row and selected styles give "top". Group rows
            // ask the owning grid's GroupRowVisualStyle when there is an owner, and the helper
            // returns "middle" for every value. All other kinds give empty.
            switch (this.PredefinedStyle)
            {
                case Janus.Web.GridEX.PredefinedStyle.GroupByBoxInfoFormatStyle:
                    return "middle";

                case Janus.Web.GridEX.PredefinedStyle.RowFormatStyle:
                case Janus.Web.GridEX.PredefinedStyle.SelectedFormatStyle:
                    return "top";

                case Janus.Web.GridEX.PredefinedStyle.GroupRowFormatStyle:
                    if (_owner != null)
                    {
                        return GetDefaultGroupRowFormatStyleVerticalAlign(GetGridEX().GroupRowVisualStyle);
                    }
                    return GetDefaultGroupRowFormatStyleVerticalAlign(GroupRowVisualStyle.Standard);
            }
            return String.Empty;
        }

        internal string GetDefaultGroupRowFormatStyleVerticalAlign(GroupRowVisualStyle style)
        {
            if (style == GroupRowVisualStyle.Standard)
            {
                return "middle";
            }
            return "middle";
        }

        internal GridEX GetGridEX()
        {
            if (_owner != null)
            {
                return _owner.GridEX;
            }
            return null;
        }

        private string GetDefaultCursor() 
        {            
            return "default";
        }
        
        #endregion
        
        #region Métodos Públicos
        
        internal GridEXFormatStyle MergeEventsFormatStyle(GridEXFormatStyle formatStyle) 
        {
            // Merges into this instance and returns it, so the caller receives the same object it
            // called on, not a copy.
            this.MergeWith(formatStyle);
            return this;
		}
		
		internal void CopyFromMe()
		{
            // Called right after LoadViewState. For each base-style key found in the bag, the
            // stored value is re-applied through the matching setter when the property does not
            // already report it; absent keys are left alone.
            if ((ViewState["BackColor"] != null)&&(BackColor != ((Color)ViewState["BackColor"])))
            {
                BackColor = ((Color)ViewState["BackColor"]);
            }

            if ((ViewState["BorderColor"] != null)&&(BorderColor != ((Color)ViewState["BorderColor"])))
			{
                BorderColor = ((Color)ViewState["BorderColor"]);
			}
            if ((ViewState["BorderStyle"] != null)&&(BorderStyle != ((System.Web.UI.WebControls.BorderStyle)ViewState["BorderStyle"])))
			{
                BorderStyle = ((System.Web.UI.WebControls.BorderStyle)ViewState["BorderStyle"]);
			}
            if ((ViewState["BorderWidth"] != null)&&(BorderWidth != ((Unit)ViewState["BorderWidth"])))
			{
                BorderWidth = ((Unit)ViewState["BorderWidth"]);
			}
            if ((ViewState["CssClass"] != null)&&(CssClass != ((String)ViewState["CssClass"])))
			{
                CssClass = ((String)ViewState["CssClass"]);
			}
            if ((ViewState["ForeColor"] != null)&&(ForeColor != ((Color)ViewState["ForeColor"])))
			{
                ForeColor = ((Color)ViewState["ForeColor"]);
			}
            if ((ViewState["fontbold"] != null)&&(Font.Bold != ((bool)ViewState["fontbold"])))
			{
                Font.Bold = (bool)ViewState["fontbold"];
			}
            if ((ViewState["fontitalic"] != null)&&(Font.Italic != ((bool)ViewState["fontitalic"])))
			{
                Font.Italic = ((bool)ViewState["fontitalic"]);
			}
            if ((ViewState["fontname"] != null) && (Font.Name != ((String)ViewState["fontname"])))
			{
                Font.Name = (String)ViewState["fontname"];
			}
            // The != test compares array references, so any stored array that is not the very same
            // instance is re-applied.
            if ((ViewState["fontnames"] != null) && (Font.Names != ((String[])ViewState["fontnames"])))
			{
                Font.Names = ((string[])ViewState["fontnames"]);
			}
            if ((ViewState["fontoverline"] != null)&& (Font.Overline != ((bool)ViewState["fontoverline"])))
			{
                Font.Overline = ((bool)ViewState["fontoverline"]);
			}
            if ((ViewState["fontsize"] != null)&&(Font.Size != ((FontUnit)ViewState["fontsize"])))
			{
                Font.Size = ((FontUnit)ViewState["fontsize"]);
			}
            if ((ViewState["fontstrikeout"] != null)&&(Font.Strikeout != ((bool)ViewState["fontstrikeout"])))
			{
                Font.Strikeout = (bool)ViewState["fontstrikeout"];
			}
            if ((ViewState["fontunderline"] != null) && (Font.Underline != ((bool)ViewState["fontunderline"])))
			{
                Font.Underline = (bool)ViewState["fontunderline"];
			}
            if ((ViewState["height"] != null)&&(Height != ((Unit)ViewState["height"])))
			{
                Height = (Unit)ViewState["height"];
			}
            if ((ViewState["width"] != null)&&(Width != ((Unit)ViewState["width"])))
			{
                Width = (Unit)ViewState["width"];
			}
		}
		
		internal void LookKeysTest()
		{
            // Only casts each key to String; a non-string key would throw InvalidCastException,
            // and otherwise nothing changes.
            foreach (object k in this.ViewState.Keys)
			{                
                String ii = (String)k;                
			}
		}

        /// <summary>
        /// Copies the properties of the specified <see cref="System.Web.UI.WebControls.Style"/> to this style.
        /// </summary>
        /// <param name="s">The <see cref="System.Web.UI.WebControls.Style"/> to copy into this style.</param>
        /// <remarks>
        /// This method only overwrites properties that have values that are defined in <b>s</b>, so
        /// to merge two styles instead of just overwriting, use <see cref="MergeWith"/>.
        /// </remarks>
        public override void CopyFrom(System.Web.UI.WebControls.Style s) 
        {
            // The whole copy runs inside a catch-all, so a failing setter stops the copy part-way
            // without raising an exception.
            try
            {
                if (s != null)
                {
                    // The base copy transfers only the base properties that are set on the source.
                    base.CopyFrom(s);
                    // Extended properties come only from a GridEXFormatStyle; a plain Style
                    // contributes just its base values. Unlike the base copy, these assignments
                    // also carry unset values, so an Empty on the source clears the same property
                    // here. For example, a source with no BorderLeftColor wipes this style's left
                    // colour.
                    if (s is GridEXFormatStyle) 
                    {
                        GridEXFormatStyle hfs = (GridEXFormatStyle) s;
                        this.Appearance = hfs.Appearance;
                        this.BorderLeftColor = hfs.BorderLeftColor;
                        this.BorderLeftWidth = hfs.BorderLeftWidth;
                        this.BorderBottomColor = hfs.BorderBottomColor;
                        this.BorderBottomWidth = hfs.BorderBottomWidth;
                        this.BorderRightColor = hfs.BorderRightColor;
                        this.BorderRightWidth = hfs.BorderRightWidth;
                        this.BorderTopColor = hfs.BorderTopColor;
                        this.BorderTopWidth = hfs.BorderTopWidth;
                        this.BorderStyle = hfs.BorderStyle;
                        // The source getter may report "pointer" when its owner grid allows row
                        // selection, and that reported value is then stored here as an explicit
                        // cursor.
                        this.Cursor = hfs.Cursor;
                        this.BackgroundPosition = hfs.BackgroundPosition;
                        this.BackgroundRepeat = hfs.BackgroundRepeat;  
                        this.BackgroundImageDrawMode = hfs.BackgroundImageDrawMode; 
                        this.FontBold = hfs.FontBold;
                        this.FontItalic = hfs.FontItalic;
                        this.FontStrikeout = hfs.FontStrikeout;
                        this.Overflow = hfs.Overflow;
                        this.TextOverflow = hfs.TextOverflow;
                        this.Padding = hfs.Padding;
                        // Copies the kind without running the defaults that the seeding
                        // constructor applies.
                        this.SetPredefinedStyle(hfs.PredefinedStyle);
                        this.TextAlign = hfs.TextAlign;
                        this.VerticalAlign = hfs.VerticalAlign;

                      
                       // Explicit side strings are copied only when the source has one, so an
                       // existing side string here survives a copy from a source without it.
                       String authAttr = hfs.GetStyleAttribute("border-bottom");                       
                       if (authAttr != null && authAttr.Length > 0) 
                       {
                           SetStyleAttribute("border-bottom", authAttr);
                       }
                       
                       authAttr = hfs.GetStyleAttribute("border-right");
                       if (authAttr!=null && authAttr.Length > 0) 
                       {
                           SetStyleAttribute("border-right", authAttr);
                       }
                       
                       authAttr = hfs.GetStyleAttribute("border-left");
                       if (authAttr!=null && authAttr.Length > 0) 
                       {
                           SetStyleAttribute("border-left", authAttr);
                       }	
                       authAttr = hfs.GetStyleAttribute("border-top");
                       if ((authAttr!=null) && (authAttr.Length > 0)) 
                       {
                           SetStyleAttribute("border-top", authAttr);
                       }
                       
                       // Dictionary entries are replayed through SetStyleAttribute, skipping null,
                       // non-string and empty values. Keys such as "background-image" go back into
                       // the dictionary, while keys that name a typed property are routed to it.
                       if (hfs._AttributesList != null) {
                           Object o = null;
                           foreach (String id in hfs._AttributesList.Keys) {
                               o = hfs._AttributesList[id];
                               if ((o != null) && (o is String) && (((string) o).Length > 0)) {
                                   SetStyleAttribute(id,(string)o);
                               }
                           }
                       }
                    }
                }
            }
            catch
            {                
            }
        }	
		
		internal void AssingBasicWindowsPropertiesFormatStyle(System.Web.UI.WebControls.Style s)
        {   
                        
            // Fills only what this style lacks. A flag is turned on when the source has it and is
            // never turned off, and the name, names and size are copied only into empty slots. The
            // source must not be null.
            if (!this.Font.Bold && s.Font.Bold)
            {
                this.Font.Bold = s.Font.Bold;
            }

            if (!this.Font.Italic && s.Font.Italic)
            {
                this.Font.Italic = s.Font.Italic;
            }

            if (this.Font.Name.Length == 0 && s.Font.Name.Length > 0)
            {
                this.Font.Name = s.Font.Name;
            }

            if ((this.Font.Names.Length == 0) && (s.Font.Names.Length > 0))
            {
                this.Font.Names = s.Font.Names;
            }

            if (!this.Font.Overline && s.Font.Overline)
            {
                this.Font.Overline = s.Font.Overline;
            }

            // The size is copied only when this style has none and the source has one.
            FontUnit thisFontSize = this.Font.Size;
            if (thisFontSize.IsEmpty)
            {
                if (!s.Font.Size.IsEmpty)
                {
                    this.Font.Size = s.Font.Size;
                }
            }

            if (!this.Font.Strikeout && s.Font.Strikeout)
            {
                this.Font.Strikeout = s.Font.Strikeout;
            }

            if (!this.Font.Underline && s.Font.Underline)
            {
                this.Font.Underline = s.Font.Underline;
            }            
		}
		
        internal void AssignBasicFormatStyleProps(System.Web.UI.WebControls.Style s)
        {
            // Copies the font size only, and only when this style has none.
            FontUnit thisFontSize = this.Font.Size;
            if (thisFontSize.IsEmpty)
            {
                if (!s.Font.Size.IsEmpty)
                {
                    this.Font.Size = s.Font.Size;
                }
            }
        }

        internal void MergeFormatStyleBorderColor(GridEXFormatStyle s)
        {   
            // Fills each empty side colour from s and keeps a colour already set here. This is the
            // reverse of MergeWith, where the source wins.
            Color thisColor = this.BorderBottomColor;
            Color sColor;
            if (thisColor.IsEmpty)
            {
                sColor = s.BorderBottomColor;
                if (!sColor.IsEmpty)
                {
                    this.BorderBottomColor = s.BorderBottomColor;
                }
            }

            thisColor = this.BorderLeftColor;
            if (thisColor.IsEmpty)
            {
                sColor = s.BorderLeftColor;
                if (!sColor.IsEmpty)
                {
                    this.BorderLeftColor = s.BorderLeftColor;
                }
            }

            thisColor = this.BorderTopColor;
            if (thisColor.IsEmpty)
            {
                sColor = s.BorderTopColor;
                if (!sColor.IsEmpty)
                {
                    this.BorderTopColor = s.BorderTopColor;
                }
            }

            thisColor = this.BorderRightColor;
            if (thisColor.IsEmpty)
            {
                if (!s.BorderRightColor.IsEmpty)
                {
                    this.BorderRightColor = s.BorderRightColor;
                }
            }



        }

        internal void MergeFormatStyle(GridEXFormatStyle s)
        {            
            // The source wins for each value it sets: the three tri-states, ForeColor, Font.Name
            // and Font.Size. Unset source values leave this style alone.
            if (s.FontBold != TriState.Empty)
            {
                this.FontBold = s.FontBold;
            }

            if (s.FontItalic != TriState.Empty)
            {
                this.FontItalic = s.FontItalic;
            }

            if (s.FontStrikeout != TriState.Empty)
            {
                this.FontStrikeout = s.FontStrikeout;
            }

            if (s.ForeColor != Color.Empty)
            {
                this.ForeColor = s.ForeColor;
            }

            if (s.Font.Name != String.Empty)
            {
                this.Font.Name = s.Font.Name;
            }

            if (!s.Font.Size.IsEmpty)
            {
                this.Font.Size = s.Font.Size;
            }
        }

        internal void MergeWithEx(System.Web.UI.WebControls.Style s,bool enclosingTable)
        {
            // Only a GridEXFormatStyle source does anything; other styles and null are ignored.
            if ((s != null)&&(s is GridEXFormatStyle)) 
            {
                GridEXFormatStyle filterStyle = (GridEXFormatStyle) s;
                Appearance apperance = Janus.Web.GridEX.Appearance.Empty;
                string cssClass = String.Empty;

                // Outside an enclosing table, and when the source is not a cached-CSS style, the
                // source's Appearance and CssClass are captured now and forced onto this style
                // after the merge, even when they are Empty or blank. Example: this style Raised
                // and the source Empty gives Empty afterwards, whereas plain MergeWith would keep
                // Raised.
                if (!(enclosingTable) && !filterStyle.IsCachedCssStyle())
                {
                    apperance = filterStyle.Appearance;
                    cssClass = filterStyle.CssClass;
                }

                this.MergeWith(s);

                if (!(enclosingTable) && !(filterStyle.IsCachedCssStyle()))
                {
                    this.Appearance = apperance;
                    this.CssClass = cssClass;
                }
            }
        }
        
        internal void SetEditControlStyle(DefinedEditControlsFormatStyle definedStyle)
        {
            // Attributes go through SetStyleAttribute, so "cursor", "padding", "text-align" and
            // "vertical-align" land on their typed properties. The "border" shorthand is not one
            // of the four side keys and is stored in the attributes dictionary.
            if (definedStyle == DefinedEditControlsFormatStyle.DropDownButton)
            {
                this.BackColor = SystemColors.Control;
                this.Height = Unit.Percentage(100);
                this.SetStyleAttribute("cursor","pointer");
                this.SetStyleAttribute("padding","1px 1px 1px 1px");
                this.SetStyleAttribute("text-align","center");
                this.SetStyleAttribute("vertical-align","middle");
                this.SetStyleAttribute("border",String.Format("1px solid {0}",ColorTranslator.ToHtml(SystemColors.ControlDark)));                
            }
            else if (definedStyle == DefinedEditControlsFormatStyle.UpDownButtons)
            {
                this.BackColor = SystemColors.Control;
                this.SetStyleAttribute("text-align","center");
                this.SetStyleAttribute("border",String.Format("1px solid {0}",ColorTranslator.ToHtml(SystemColors.ControlDark)));
            }
            else if ((definedStyle == DefinedEditControlsFormatStyle.UpDownButtonUp) || (definedStyle == DefinedEditControlsFormatStyle.UpDownButtonDown))            
            {
                this.BackColor = SystemColors.Control;
                // Of the two halves, only the up button gets a bottom separator, stored as an
                // explicit border-bottom string; the down button keeps just the back colour.
                if (definedStyle == DefinedEditControlsFormatStyle.UpDownButtonUp)
                {
                    this.SetStyleAttribute("border-bottom",String.Format("1px solid {0}",ColorTranslator.ToHtml(SystemColors.ControlDark)));
                }
            }
            else if (definedStyle == DefinedEditControlsFormatStyle.NumericEditBoxContainer)
            {
                this.SetStyleAttribute("border",String.Format("1px solid {0}",ColorTranslator.ToHtml(SystemColors.ControlDark)));
            }
            else if (definedStyle == DefinedEditControlsFormatStyle.ComboBoxEditor)
            {
                this.Padding = "1px 1px 0 1px";
                this.SetStyleAttribute("border",String.Format("1px solid {0}",ColorTranslator.ToHtml(SystemColors.ControlDark)));
                // Assigning "default" removes any cursor entry rather than storing it.
                this.Cursor = "default";
            }
        }

        /// <summary>
        /// Copies non-blank elements from the specified Style, overwriting existing styles if necessary.
        /// </summary>
        /// <remarks>
        /// MergeWith is primarily used after the style is created with the default constructor to supply
        /// the new style with properties other than those in the default Style constructor. To copy all of
        /// the element styles from one Style to another, use the CopyFrom method instead.
        /// <para>
        /// A common design pattern is to create a basic style in the constructor and then merge the style into
        /// the current instance. To do this, create a new Style using the new constructor (one that takes a
        /// Style as its single argument), create the style elements to be merged, then call the MergeWith
        /// method of that style, passing in the style that it should be merged with. When the method is
        /// complete the current style will contain the new style elements.
        /// </para>
        /// </remarks>
        /// <param name="s">A Style to be copied into the current Style.</param>
        public override void MergeWith(System.Web.UI.WebControls.Style s)
        {         
            try 
            {
                // When this style counts as empty (its kind's defaults do not count as set), the
                // source is copied with CopyFrom instead. That path also carries the source's
                // unset extended values.
                if ((s != null) && (this.IsEmpty)) 
                {
                    this.CopyFrom(s);
                    return;
                }
                // The base merge fills only base properties that are still unset here. The block
                // below then lets the source override ForeColor, BackColor, Font.Name, Font.Size,
                // Height and CssClass whenever the source has a value.
                base.MergeWith(s);
                if (s is GridEXFormatStyle) {
                    GridEXFormatStyle hfs = (GridEXFormatStyle) s;					
                    // From here on, each extended value is taken from the source only when the
                    // source has it set; each test mirrors the unset rule of the matching
                    // property.
                    if (hfs.Appearance != Janus.Web.GridEX.Appearance.Empty) 
                    {
                        this.Appearance = hfs.Appearance;
                    }

                    if (hfs.BorderLeftColor != Color.Empty) 
                    {
                        this.BorderLeftColor = hfs.BorderLeftColor;
                    }

                    if (!hfs.BorderLeftWidth.IsEmpty) 
                    {
                        this.BorderLeftWidth = hfs.BorderLeftWidth;
                    }

                    if (hfs.BorderBottomColor != Color.Empty) 
                    {
                        this.BorderBottomColor = hfs.BorderBottomColor;
                    }

                    if (!hfs.BorderBottomWidth.IsEmpty) 
                    {
                        this.BorderBottomWidth = hfs.BorderBottomWidth;
                    }

                    if (hfs.BorderRightColor != Color.Empty) 
                    {
                        this.BorderRightColor = hfs.BorderRightColor;
                    }

                    if (!hfs.BorderRightWidth.IsEmpty) 
                    {
                        this.BorderRightWidth = hfs.BorderRightWidth;
                    }

                    if (hfs.BorderTopColor != Color.Empty) 
                    {
                        this.BorderTopColor = hfs.BorderTopColor;
                    }

                    if (!hfs.BorderTopWidth.IsEmpty) 
                    {
                        this.BorderTopWidth = hfs.BorderTopWidth;
                    }

                    if (hfs.BorderStyle != System.Web.UI.WebControls.BorderStyle.NotSet) 
                    {
                        this.BorderStyle = hfs.BorderStyle;
                    }

                    // A source cursor of "default" counts as unset, but a source whose owner grid
                    // reports "pointer" passes that value on as an explicit cursor.
                    if (String.Compare(hfs.Cursor, "default", true) != 0) 
                    {
                        this.Cursor = hfs.Cursor;
                    }

                    if (String.Compare(hfs.BackgroundPosition, "top left", true) != 0) 
                    {
                        this.BackgroundPosition = hfs.BackgroundPosition;
                    }     

                    if (String.Compare(hfs.BackgroundRepeat, "repeat", true) != 0)
                    {
                        this.BackgroundRepeat = hfs.BackgroundRepeat;
                    }

                    // The draw mode is the exception to the source-wins rule. This style's mode is
                    // replaced only while it is Empty; otherwise only a source None forces None.
                    // Example: this style UseBackgroundRepeat with a source UseBackgroundPosition
                    // stays UseBackgroundRepeat.
                    if (this.BackgroundImageDrawMode == Janus.Web.GridEX.BackgroundImageDrawMode.Empty) 
                    {
                        this.BackgroundImageDrawMode = hfs.BackgroundImageDrawMode;
                    } 
                    else if (hfs.BackgroundImageDrawMode == Janus.Web.GridEX.BackgroundImageDrawMode.None) 
                    {
                        this.BackgroundImageDrawMode = Janus.Web.GridEX.BackgroundImageDrawMode.None;
                    }

                    if (hfs.FontBold != TriState.Empty) 
                    {
                        this.FontBold = hfs.FontBold;
                    }

                    if (hfs.FontItalic != TriState.Empty) 
                    {
                        this.FontItalic = hfs.FontItalic;
                    }

                    if (hfs.FontStrikeout != TriState.Empty) 
                    {
                        this.FontStrikeout = hfs.FontStrikeout;
                    }

                    if (hfs.ForeColor != Color.Empty) 
                    {
                        this.ForeColor = hfs.ForeColor;
                    }

                    if (hfs.Font.Name != String.Empty)
                    {
                        this.Font.Name = hfs.Font.Name;
                    }

                    if (!hfs.Font.Size.IsEmpty) 
                    {
                        this.Font.Size = hfs.Font.Size;
                    }

                    if (hfs.BackColor != Color.Empty) 
                    {
                        this.BackColor = hfs.BackColor;
                    }

                    // A source border colour is taken only when it differs from this style's own
                    // default. For example, merging a GrayText source into a header style leaves
                    // BorderColor alone.
                    if (!hfs.BorderColor.IsEmpty) 
                    {
                        if (hfs.BorderColor.Equals(this.GetDefaultBorderColor()) == false) 
                        {
                            this.BorderColor = hfs.BorderColor;
                        }
                    }

                    if (hfs.PredefinedStyle != Janus.Web.GridEX.PredefinedStyle.None) 
                    {
                        this.SetPredefinedStyle(hfs.PredefinedStyle);
                    }

                    if (hfs.Overflow.Length > 0) 
                    {
                        this.Overflow = hfs.Overflow;
                    }

                    if (hfs.Padding.Length > 0) 
                    {
                        this.Padding = hfs.Padding;
                    }

                    if (!String.IsNullOrEmpty(hfs.TextOverflow))
                    {
                        this.TextOverflow = hfs.TextOverflow;
                    }

                    if (hfs.TextAlign.Length > 0) 
                    {
                        this.TextAlign = hfs.TextAlign;
                    }

                    if (hfs.VerticalAlign.Length > 0) 
                    {
                        this.VerticalAlign = hfs.VerticalAlign;
                    }

                    // Height is taken whenever the source's height is not Unit.Empty, including a
                    // source still holding its kind default.
                    if (hfs.Height != Unit.Empty) 
                    {
                        this.Height = hfs.Height;
                    }

                    if (hfs.CssClass.Length > 0) 
                    {
                        this.CssClass = hfs.CssClass;
                    }

                    // Explicit side strings and dictionary entries are copied last, so they sit on
                    // top of the typed values. Empty strings are skipped and never clear an
                    // existing entry.
                    String att = hfs.GetStyleAttribute("border-bottom");
                    if (att != null && att.Length > 0) 
                    {
                        this.SetStyleAttribute("border-bottom",att);
                    }

                    att = hfs.GetStyleAttribute("border-right");
                    if (att != null && att.Length > 0) {
                        this.SetStyleAttribute("border-right",att);
                    }

                    att = hfs.GetStyleAttribute("border-left");
                    if (att != null && att.Length > 0) 
                    {
                        this.SetStyleAttribute("border-left",att);
                    }

                    att = hfs.GetStyleAttribute("border-top");
                    if (att != null && att.Length > 0) 
                    {
                        this.SetStyleAttribute("border-top",att);
                    }

                    if (hfs._AttributesList != null) 
                    {
                        Object o = null;
                        foreach (String key in hfs._AttributesList.Keys) 
                        {
                            o = hfs._AttributesList[key];
                            if (o != null && o is String) 
                            {
                                if (((string) o).Length > 0) 
                                {
                                    this.SetStyleAttribute(key,(string) o);
                                }                                
                            }
                        }
                    }
                }
            } 
            catch (Exception e)  
            {
                throw e;
            }
        }

        internal bool IsEqualTo(GridEXFormatStyle formatStyle)
        {
            // Quick reject when the bags hold different numbers of keys. Because the setters
            // remove keys for unset values, equal styles built through the setters usually have
            // equal counts.
            if (this.ViewState.Keys.Count != formatStyle.ViewState.Keys.Count)
            {
                return false;
            }

            foreach (string key in this.ViewState.Keys)
            {
                // This key holds the packed dictionary only between SaveViewState and the next
                // LoadViewState; the dictionaries' contents are compared further down.
                if (key == "AttributesList")
                {
                    continue;
                }

                object thisValue = this.ViewState[key];
                object otherValue = formatStyle.ViewState[key];

                if (thisValue == null && otherValue == null)
                {
                    continue;
                }

                if (thisValue == null || otherValue == null)
                {
                    return false;
                }

                // Values of different runtime types never match, even if they would print alike.
                if (thisValue.GetType() != otherValue.GetType())
                {
                    return false;
                }

                // Strings compare without case, so "Left" equals "left". Arrays, such as font
                // names, compare element by element, and everything else uses Equals.
                if (thisValue is string && otherValue is string)
                {
                    if (String.Compare((string)thisValue, (string)otherValue, true) != 0)
                    {
                        return false;
                    }
                }
                else if (thisValue is Array && otherValue is Array)
                {
                    Array thisArray = (Array)thisValue;
                    Array otherArray = (Array)otherValue;
                    if (thisArray.Length != otherArray.Length)
                    {
                        return false;
                    }
                    for (int i = 0; i < thisArray.Length; i++)
                    {
                        if (!thisArray.GetValue(i).Equals(otherArray.GetValue(i)))
                        {
                            return false;
                        }
                    }
                }
                else if (!thisValue.Equals(otherValue))
                {
                    return false;
                }
            }

            // A missing dictionary and an existing one differ, even when the existing one is
            // empty.
            if ((this._AttributesList != null && formatStyle._AttributesList == null) || (this._AttributesList == null && formatStyle._AttributesList != null))
            {
                return false;
            }

            if (this._AttributesList != null && formatStyle._AttributesList != null)
            {
                if (this._AttributesList.Keys.Count != formatStyle._AttributesList.Keys.Count)
                {
                    return false;
                }

                foreach (string key in this._AttributesList.Keys)
                {
                    // Each key's value is looked up in the other dictionary, and the two are
                    // compared as strings without case.
                    if (String.Compare((string)this._AttributesList[key], (string)formatStyle._AttributesList[key], true) != 0)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        internal bool IsCachedCssStyle()
        {
            // True only for Custom appearance with a class name. AddAttributesToRender and
            // MergeWithEx then rely on the class instead of inline values.
            if (this.Appearance == Janus.Web.GridEX.Appearance.Custom && this.CssClass.Length > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets a value indicating whether any style element has been defined.
        /// </summary>
        protected internal new bool IsEmpty
        {
            get
            {
                // Base colours, height and width count as set only when they differ from this
                // style's kind defaults, so a freshly seeded style is not made non-empty by its
                // own defaults. Border style and width, however, are compared with NotSet and
                // Empty, so the kinds whose defaults set them (row, alternating row, header, focus
                // cell) are never empty once seeded.
                try
                {
                    Color color = base.BackColor;
                    if (!color.IsEmpty && base.BackColor != GetDefaultBackColor())
                    {
                        return false;
                    }

                    color = base.BorderColor;
                    if (!color.IsEmpty && base.BorderColor != GetDefaultBorderColor())
                    {
                        return false;
                    }

                    if (this.BorderStyle != System.Web.UI.WebControls.BorderStyle.NotSet)
                    {
                        return false;
                    }

                    Unit unit = this.BorderWidth;
                    if (!unit.IsEmpty)
                    {
                        return false;
                    }

                    if (this.CssClass.Length > 0)
                    {
                        return false;
                    }

                    if (!this.IsDefaultFont())
                    {
                        return false;
                    }

                    color = base.ForeColor;
                    if (!color.IsEmpty && base.ForeColor != GetDefaultForeColor())
                    {
                        return false;
                    }

                    unit = this.Height;
                    if (!unit.IsEmpty && this.Height != GetDefaultHeight())
                    {
                        return false;
                    }

                    unit = this.Width;
                    if (!unit.IsEmpty && this.Width != GetDefaultWidth())
                    {
                        return false;
                    }
                }
                catch
                {
                }

                // Any exception in the base checks above is swallowed, and the checks from here on
                // still run. Appearance is compared with its kind default, so a header style
                // seeded with RaisedLight passes.
                if (this.Appearance != GetDefaultAppearance())
                {
                    return false;
                }
                if (!this.BorderLeftColor.IsEmpty)
                {
                    return false;
                }
                if (!this.BorderTopColor.IsEmpty)
                {
                    return false;
                }
                if (!this.BorderBottomColor.IsEmpty)
                {
                    return false;
                }
                if (!this.BorderRightColor.IsEmpty)
                {
                    return false;
                }
                if (!this.BorderBottomWidth.IsEmpty)
                {
                    return false;
                }
                if (!this.BorderLeftWidth.IsEmpty)
                {
                    return false;
                }
                if (!this.BorderTopWidth.IsEmpty)
                {
                    return false;
                }
                if (!this.BorderRightWidth.IsEmpty)
                {
                    return false;
                }
                // Cursor, background position and repeat count as set only when they differ,
                // without case, from "default", "top left" and "repeat".
                if (String.Compare(this.Cursor, "default", true) != 0)
                {
                    return false;
                }
                if (String.Compare(this.BackgroundPosition, "top left", true) != 0)
                {
                    return false;
                }
                if (String.Compare(this.BackgroundRepeat, "repeat", true) != 0)
                {
                    return false;
                }
                if (this.BackgroundImageDrawMode != Janus.Web.GridEX.BackgroundImageDrawMode.Empty)
                {
                    return false;
                }
                if (this.FontBold != TriState.Empty)
                {
                    return false;
                }
                if (this.FontItalic != TriState.Empty)
                {
                    return false;
                }
                if (this.FontStrikeout != TriState.Empty)
                {
                    return false;
                }
                if (!String.IsNullOrEmpty(this.Overflow))
                {
                    return false;
                }
                if (this.Padding.Length > 0)
                {
                    return false;
                }
                if (this.TextAlign.Length > 0)
                {
                    return false;
                }
                if (!String.IsNullOrEmpty(this.TextOverflow))
                {
                    return false;
                }
                if (this.VerticalAlign.Length > 0)
                {
                    return false;
                }

                // Any non-null dictionary value, even an empty string, makes the style non-empty;
                // setting BackgroundImage to empty leaves exactly such an entry.
                if (this._AttributesList != null)
                {
                    foreach (string key in this._AttributesList.Keys)
                    {
                        if (this._AttributesList[key] != null)
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Adds the style attributes of the current GridEXFormatStyle to the specified writer.
        /// </summary>
        /// <param name="output">The writer that receives the attributes.</param>
        public new void AddAttributesToRender(HtmlTextWriter output)
        {
            // Declared with new, not override, so calls through a plain Style reference use the
            // base method and never see the extended attributes.
            this.AddAttributesToRender(output, true);
        }

        internal void AddAttributesToRender(HtmlTextWriter writer, bool useCssClassOnly)
        {
            // A cached-CSS style writes only its class when the caller allows it, skipping every
            // inline attribute.
            if (this.IsCachedCssStyle() && useCssClassOnly)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, this.CssClass);
                return;
            }

            base.AddAttributesToRender(writer);

            // The BorderX getters return either the explicit string or one composed from width,
            // style and colour, so a side is written whenever either source gives a value.
            if (this.BorderBottom.Length > 0)
            {
                writer.AddStyleAttribute("border-bottom", this.BorderBottom);
            }
            if (this.BorderTop.Length > 0)
            {
                writer.AddStyleAttribute("border-top", this.BorderTop);
            }
            if (this.BorderLeft.Length > 0)
            {
                writer.AddStyleAttribute("border-left", this.BorderLeft);
            }
            if (this.BorderRight.Length > 0)
            {
                writer.AddStyleAttribute("border-right", this.BorderRight);
            }
            if (this.FontBold == TriState.True)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.FontWeight, "bold");
            }
            // Strikeout is written for an explicit True, or when the base Font.Strikeout is on and
            // FontStrikeout is not explicitly False.
            if (this.FontStrikeout == TriState.True || (this.FontStrikeout != TriState.False && this.Font.Strikeout))
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.TextDecoration, "");
            }
            if (this.FontItalic == TriState.True)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.FontStyle, "italic");
            }
            if (!String.IsNullOrEmpty(this.Overflow))
            {
                writer.AddStyleAttribute("overflow", this.Overflow);
            }
            if (this.Padding.Length > 0)
            {
                writer.AddStyleAttribute("padding", this.Padding);
            }
            if (this.TextAlign.Length > 0)
            {
                writer.AddStyleAttribute("text-align", this.TextAlign);
            }
            if (!String.IsNullOrEmpty(this.TextOverflow))
            {
                writer.AddStyleAttribute("text-overflow", this.TextOverflow);
            }
            if (this.VerticalAlign.Length > 0)
            {
                writer.AddStyleAttribute("vertical-align", this.VerticalAlign);
            }
            // The cursor is always added: the explicit entry when one exists, otherwise the
            // getter's fallback "default".
            if (this.Cursor.Length > 0)
            {
                writer.AddStyleAttribute("cursor", this.Cursor);
            }
            // Background settings come before the dictionary, so the "background-image" entry from
            // the dictionary follows its position and repeat.
            this.AddBackgroundAttributesToRender(writer);
            this.AddAttributesListToRender(writer);
        }

        internal void AddBackgroundAttributesToRender(HtmlTextWriter writer)
        {
            // Draw mode None adds a background-image entry and stops; AddAttributesListToRender
            // also withholds the image itself in this mode.
            if (this.BackgroundImageDrawMode == Janus.Web.GridEX.BackgroundImageDrawMode.None)
            {
                writer.AddStyleAttribute("background-image", "");
                return;
            }

            // With no image, neither position nor repeat is written.
            if (this.BackgroundImage.Length <= 0)
            {
                return;
            }

            // Empty falls into the default branch together with the combined mode, and both write
            // position and repeat.
            switch (this.BackgroundImageDrawMode)
            {
                case Janus.Web.GridEX.BackgroundImageDrawMode.UseBackgroundPosition:
                    writer.AddStyleAttribute("background-position", this.BackgroundPosition);
                    break;

                case Janus.Web.GridEX.BackgroundImageDrawMode.UseBackgroundRepeat:
                    writer.AddStyleAttribute("background-repeat", this.BackgroundRepeat);
                    break;

                default:
                    writer.AddStyleAttribute("background-position", this.BackgroundPosition);
                    writer.AddStyleAttribute("background-repeat", this.BackgroundRepeat);
                    break;
            }
        }

        internal void AddBoxAttributesToRender(HtmlTextWriter writer, bool includeBorders)
        {
            // Only explicit side strings are written, read with GetStyleAttribute rather than the
            // composed BorderX values; the flag lets callers leave borders out entirely.
            if (includeBorders)
            {
                string value = this.GetStyleAttribute("border-top");
                if (value.Length > 0)
                {
                    writer.AddStyleAttribute("border-top", value);
                }
                value = this.GetStyleAttribute("border-left");
                if (value.Length > 0)
                {
                    writer.AddStyleAttribute("border-left", value);
                }
                value = this.GetStyleAttribute("border-right");
                if (value.Length > 0)
                {
                    writer.AddStyleAttribute("border-right", value);
                }
                value = this.GetStyleAttribute("border-bottom");
                if (value.Length > 0)
                {
                    writer.AddStyleAttribute("border-bottom", value);
                }
            }

            // Padding is written even when it is empty.
            writer.AddStyleAttribute("padding", this.Padding);

            Unit height = this.Height;
            if (!height.IsEmpty)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, this.Height.ToString());
            }

            Unit width = this.Width;
            if (!width.IsEmpty)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.Width, this.Width.ToString());
            }
        }

        internal void AddBoxAttributesToRender(HtmlTextWriter writer)
        {
            this.AddBoxAttributesToRender(writer, false);
        }

        internal static void AddFontAttributesToRender(System.Web.UI.WebControls.Style style, HtmlTextWriter writer)
        {
            // Reads only the base Font, so the tri-state FontBold, FontItalic and FontStrikeout
            // are ignored here. Only Font.Name, the first name, is used rather than the whole
            // list.
            if (style.Font.Name != String.Empty)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.FontFamily, style.Font.Name);
            }
            if (style.Font.Bold)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.FontWeight, "bold");
            }
            if (style.Font.Italic)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.FontStyle, "italic");
            }
            if (style.Font.Overline)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.TextDecoration, "");
            }
            FontUnit size = style.Font.Size;
            if (!size.IsEmpty)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, style.Font.Size.ToString());
            }
            if (style.Font.Strikeout)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.TextDecoration, "");
            }
            if (style.Font.Underline)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.TextDecoration, "");
            }
        }

        internal void AddFontStyleAttributesToRender(HtmlTextWriter writer)
        {
            // FontWeight and FontStyle are never empty ("bold" or "normal", "italic" or "normal"),
            // so both are always written. Example: FontBold Empty with Font.Bold true first writes
            // "normal", and then adds "bold" a few lines later.
            if (this.FontFamily != String.Empty)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.FontFamily, this.FontFamily);
            }
            if (this.FontWeight.ToUpper() != "")
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.FontWeight, this.FontWeight);
            }
            if (this.FontStyle.ToUpper() != "")
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.FontStyle, this.FontStyle);
            }
            if (this.FontSize != String.Empty)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, this.FontSize);
            }
            if (this.FontStrikeout == TriState.True)
            {
                writer.AddStyleAttribute("", "");
            }
            if (this.FontBold != TriState.True && this.Font.Bold)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.FontWeight, "bold");
            }
            if (this.FontItalic != TriState.True && this.Font.Italic)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.FontStyle, "italic");
            }
            if (this.FontStrikeout != TriState.True && this.Font.Strikeout)
            {
                writer.AddStyleAttribute("", "");
            }
            if (this.Font.Underline)
            {
                writer.AddStyleAttribute("", "");
            }
        }

        internal void AddAttributesListToRender(HtmlTextWriter writer)
        {
            if (this._AttributesList == null)
            {
                return;
            }

            string value = null;
            // Empty and null entries are skipped. "background-image" is written as url(value) by the
            // writer, so "img/a.png" becomes "url(img/a.png)", and it is left out when the draw mode is None.
            // All other keys are written verbatim. A writer exception for one entry is swallowed
            // and the loop continues.
            foreach (string key in this._AttributesList.Keys)
            {
                value = (string)this._AttributesList[key];
                if (String.IsNullOrEmpty(value))
                {
                    continue;
                }

                try
                {
                    if (String.Compare(key, "background-image", true) == 0)
                    {
                        if (this.BackgroundImageDrawMode != Janus.Web.GridEX.BackgroundImageDrawMode.None)
                        {
                            writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundImage, GridEXHelper.BackgroundImageAddress(value));
                        }
                    }
                    else
                    {
                        writer.AddStyleAttribute(key, value);
                    }
                }
                catch
                {
                }
            }
        }

        internal void AddAppearanceBordersToRender(HtmlTextWriter writer, string[] excludedAttributes)
        {
            // Custom appearance writes no borders here.
            if (this.Appearance == Janus.Web.GridEX.Appearance.Custom)
            {
                return;
            }

            // In every branch the bottom side takes the bottom colour chain, the left side the
            // left chain, the right side the right chain and the top side the top chain. Sunken
            // and Raised write all four sides, SunkenLight leaves out the top, RaisedLight writes
            // all four, and any other appearance (Empty, Flat) writes only bottom and right. A
            // null exclusion list writes every side listed.
            switch (this.Appearance)
            {
                case Janus.Web.GridEX.Appearance.Sunken:
                case Janus.Web.GridEX.Appearance.Raised:
                    if (excludedAttributes == null || Array.IndexOf<string>(excludedAttributes, "border-bottom") < 0)
                    {
                        writer.AddStyleAttribute("border-bottom", this.GetFloattingBackColor());
                    }
                    if (excludedAttributes == null || Array.IndexOf<string>(excludedAttributes, "border-left") < 0)
                    {
                        writer.AddStyleAttribute("border-left", this.GetDefaultBorderBottomBaseColor());
                    }
                    if (excludedAttributes == null || Array.IndexOf<string>(excludedAttributes, "border-right") < 0)
                    {
                        writer.AddStyleAttribute("border-right", this.GetDefaultBorderLeftColorString());
                    }
                    if (excludedAttributes == null || Array.IndexOf<string>(excludedAttributes, "border-top") < 0)
                    {
                        writer.AddStyleAttribute("border-top", this.GetDefaultBorderRightColorString());
                    }
                    return;

                case Janus.Web.GridEX.Appearance.SunkenLight:
                    if (excludedAttributes == null || Array.IndexOf<string>(excludedAttributes, "border-bottom") < 0)
                    {
                        writer.AddStyleAttribute("border-bottom", this.GetFloattingBackColor());
                    }
                    if (excludedAttributes == null || Array.IndexOf<string>(excludedAttributes, "border-left") < 0)
                    {
                        writer.AddStyleAttribute("border-left", this.GetDefaultBorderBottomBaseColor());
                    }
                    if (excludedAttributes == null || Array.IndexOf<string>(excludedAttributes, "border-right") < 0)
                    {
                        writer.AddStyleAttribute("border-right", this.GetDefaultBorderLeftColorString());
                    }
                    return;

                case Janus.Web.GridEX.Appearance.RaisedLight:
                    if (excludedAttributes == null || Array.IndexOf<string>(excludedAttributes, "border-top") < 0)
                    {
                        writer.AddStyleAttribute("border-top", this.GetDefaultBorderRightColorString());
                    }
                    if (excludedAttributes == null || Array.IndexOf<string>(excludedAttributes, "border-left") < 0)
                    {
                        writer.AddStyleAttribute("border-left", this.GetDefaultBorderBottomBaseColor());
                    }
                    if (excludedAttributes == null || Array.IndexOf<string>(excludedAttributes, "border-bottom") < 0)
                    {
                        writer.AddStyleAttribute("border-bottom", this.GetFloattingBackColor());
                    }
                    if (excludedAttributes == null || Array.IndexOf<string>(excludedAttributes, "border-right") < 0)
                    {
                        writer.AddStyleAttribute("border-right", this.GetDefaultBorderLeftColorString());
                    }
                    return;
            }

            if (excludedAttributes == null || Array.IndexOf<string>(excludedAttributes, "border-bottom") < 0)
            {
                writer.AddStyleAttribute("border-bottom", this.GetFloattingBackColor());
            }
            if (excludedAttributes == null || Array.IndexOf<string>(excludedAttributes, "border-right") < 0)
            {
                writer.AddStyleAttribute("border-right", this.GetDefaultBorderLeftColorString());
            }
        }

        internal void AddAppearanceToRender(HtmlTextWriter writer, string[] excludedAttributes)
        {
            // Borders come first, then padding. Sunken, Raised and RaisedLight get "1px 1px 0
            // 1px"; SunkenLight and all others get an empty padding entry.
            if (this.Appearance == Janus.Web.GridEX.Appearance.Custom)
            {
                return;
            }

            this.AddAppearanceBordersToRender(writer, excludedAttributes);

            switch (this.Appearance)
            {
                case Janus.Web.GridEX.Appearance.Sunken:
                case Janus.Web.GridEX.Appearance.Raised:
                case Janus.Web.GridEX.Appearance.RaisedLight:
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "1px 1px 0 1px");
                    break;

                case Janus.Web.GridEX.Appearance.SunkenLight:
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "");
                    break;

                default:
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "");
                    break;
            }
        }

        internal void AddAppearanceToRender(HtmlTextWriter writer)
        {
            this.AddAppearanceToRender(writer, (string[])null);
        }

        internal void AddCellAppearanceBordersToRender(HtmlTextWriter writer, string[] excludedAttributes)
        {
            // Cell borders use fixed system colours and ignore this style's own colours. Sunken
            // draws Window on bottom and right and ControlDarkDark on top and left, SunkenLight
            // draws a GrayText top, and Raised a GrayText bottom; other appearances write nothing.
            if (this.Appearance == Janus.Web.GridEX.Appearance.Custom)
            {
                return;
            }

            switch (this.Appearance)
            {
                case Janus.Web.GridEX.Appearance.Sunken:
                    if (excludedAttributes == null || Array.IndexOf<string>(excludedAttributes, "border-bottom") < 0)
                    {
                        writer.AddStyleAttribute("border-bottom", String.Format("background-color:{0};", ColorTranslator.ToHtml(SystemColors.Window)));
                    }
                    if (excludedAttributes == null || Array.IndexOf<string>(excludedAttributes, "border-right") < 0)
                    {
                        writer.AddStyleAttribute("border-right", String.Format("background-color:{0};", ColorTranslator.ToHtml(SystemColors.Window)));
                    }
                    if (excludedAttributes == null || Array.IndexOf<string>(excludedAttributes, "border-top") < 0)
                    {
                        writer.AddStyleAttribute("border-top", String.Format("background-color:{0};", ColorTranslator.ToHtml(SystemColors.ControlDarkDark)));
                    }
                    if (excludedAttributes == null || Array.IndexOf<string>(excludedAttributes, "border-left") < 0)
                    {
                        writer.AddStyleAttribute("border-left", String.Format("background-color:{0};", ColorTranslator.ToHtml(SystemColors.ControlDarkDark)));
                    }
                    break;

                case Janus.Web.GridEX.Appearance.SunkenLight:
                    if (excludedAttributes == null || Array.IndexOf<string>(excludedAttributes, "border-top") < 0)
                    {
                        writer.AddStyleAttribute("border-top", String.Format("background-color:{0};", ColorTranslator.ToHtml(SystemColors.GrayText)));
                    }
                    break;

                case Janus.Web.GridEX.Appearance.Raised:
                    if (excludedAttributes == null || Array.IndexOf<string>(excludedAttributes, "border-bottom") < 0)
                    {
                        writer.AddStyleAttribute("border-bottom", String.Format("background-color:{0};", ColorTranslator.ToHtml(SystemColors.GrayText)));
                    }
                    break;
            }
        }

        internal void AddCellAppearanceToRender(HtmlTextWriter writer, bool fullHeight, string[] excludedAttributes)
        {
            if (this.Appearance == Janus.Web.GridEX.Appearance.Custom)
            {
                return;
            }

            // fullHeight adds a height entry before the appearance-specific parts.
            if (fullHeight)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "");
            }

            // Sunken, SunkenLight and Raised get the cell borders plus "2px 2px 0px 2px" padding.
            // RaisedLight gets that padding without borders, and all others get an empty padding.
            switch (this.Appearance)
            {
                case Janus.Web.GridEX.Appearance.Sunken:
                case Janus.Web.GridEX.Appearance.SunkenLight:
                case Janus.Web.GridEX.Appearance.Raised:
                    this.AddCellAppearanceBordersToRender(writer, excludedAttributes);
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "2px 2px 0px 2px");
                    break;

                case Janus.Web.GridEX.Appearance.RaisedLight:
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "2px 2px 0px 2px");
                    break;

                default:
                    writer.AddStyleAttribute("padding", "");
                    break;
            }
        }

        internal void AddCellAppearanceToRender(HtmlTextWriter writer, string[] excludedAttributes)
        {
            // The convenience overloads default fullHeight to true and the exclusion list to null.
            this.AddCellAppearanceToRender(writer, true, excludedAttributes);
        }

        internal void AddCellAppearanceToRender(HtmlTextWriter writer, bool fullHeight)
        {
            this.AddCellAppearanceToRender(writer, fullHeight, (string[])null);
        }

        internal void AddCellAppearanceToRender(HtmlTextWriter writer)
        {
            this.AddCellAppearanceToRender(writer, true, (string[])null);
        }

        internal void ApplyAppearanceStyleAttributes()
        {
            // Unlike the render methods, this stores the appearance borders in the style itself.
            // Side keys go straight into ViewState through SetStyleAttribute, so they become
            // explicit strings that later override the composed BorderX values, and Padding is
            // overwritten too.
            if (this.Appearance == Janus.Web.GridEX.Appearance.Custom)
            {
                return;
            }

            switch (this.Appearance)
            {
                case Janus.Web.GridEX.Appearance.Sunken:
                case Janus.Web.GridEX.Appearance.Raised:
                    this.SetStyleAttribute("border-bottom", this.GetFloattingBackColor());
                    this.SetStyleAttribute("border-left", this.GetDefaultBorderBottomBaseColor());
                    this.SetStyleAttribute("border-right", this.GetDefaultBorderLeftColorString());
                    this.SetStyleAttribute("border-top", this.GetDefaultBorderRightColorString());
                    this.Padding = "1px 1px 0 1px";
                    break;

                case Janus.Web.GridEX.Appearance.SunkenLight:
                    this.SetStyleAttribute("border-bottom", this.GetFloattingBackColor());
                    this.SetStyleAttribute("border-left", this.GetDefaultBorderBottomBaseColor());
                    this.SetStyleAttribute("border-right", this.GetDefaultBorderLeftColorString());
                    this.Padding = "";
                    break;

                case Janus.Web.GridEX.Appearance.RaisedLight:
                    this.SetStyleAttribute("border-top", this.GetDefaultBorderRightColorString());
                    this.SetStyleAttribute("border-left", this.GetDefaultBorderBottomBaseColor());
                    this.SetStyleAttribute("border-bottom", this.GetFloattingBackColor());
                    this.SetStyleAttribute("border-right", this.GetDefaultBorderLeftColorString());
                    this.Padding = "1px 1px 0 1px";
                    break;

                default:
                    this.SetStyleAttribute("border-bottom", this.GetFloattingBackColor());
                    this.SetStyleAttribute("border-right", this.GetDefaultBorderLeftColorString());
                    this.Padding = "";
                    break;
            }
        }

        internal string GetColorsCss()
        {
            return this.GetColorsCss(false, Color.Empty);
        }

        internal string GetColorsCss(bool compareWithDefault, Color backColor)
        {
            StringBuilder builder = new StringBuilder();
            Color thisBackColor = this.BackColor;
            // Back colour is considered when it is set and not compared with the default, when it
            // is compared and differs from the kind default, or whenever an override colour is
            // passed. It is then emitted only if UseDefaultStyle is on, with the override taking
            // precedence. Example: compareWithDefault true on a row style still holding Window,
            // with no override, emits no back colour.
            if ((!thisBackColor.IsEmpty && !compareWithDefault) || (compareWithDefault && this.BackColor != GetDefaultBackColor()) || !backColor.IsEmpty)
            {
                if (this.UseDefaultStyle)
                {
                    if (!backColor.IsEmpty)
                    {
                        builder.AppendFormat("", ColorTranslator.ToHtml(backColor));
                    }
                    else
                    {
                        builder.AppendFormat("", ColorTranslator.ToHtml(this.BackColor));
                    }
                }
            }
            // Fore colour is emitted whenever it is set, with no comparison against the default.
            if (!this.ForeColor.IsEmpty)
            {
                builder.AppendFormat("", ColorTranslator.ToHtml(this.ForeColor));
            }
            return "" + builder.ToString() + "";
        }

        internal string GetStyleAttributeCss(string key)
        {
            // Emits text only for a non-empty attribute, found in ViewState first and then in the
            // dictionary.
            string value = this.GetStyleAttribute(key);
            if (value != null && value.Length > 0)
            {
                return "" + value + "";
            }
            return "";
        }

        internal string GetCss(bool excludeBorders)
        {
            return "" + this.GetCssText(excludeBorders) + "";
        }

        internal string GetCss()
        {
            return this.GetCss(false);
        }

        internal string GetRowCss()
        {
            // Combines the row-specific colour and font parts with the non-font dictionary
            // entries.
            string rowCss = this.GetRowStyleCss();
            string attributesCss = this.GetAttributesListCss();
            return "" + String.Format("", rowCss, attributesCss) + "";
        }

        internal string GetFontCss()
        {
            StringBuilder builder = new StringBuilder();
            // Each part is emitted when either the three-state flag is True or the base Font flag
            // is on; names are joined with commas.
            if (this.Font.Names != null && this.Font.Names.Length > 0)
            {
                builder.AppendFormat("", String.Join(",", this.Font.Names));
            }
            if (this.FontBold == TriState.True || this.Font.Bold)
            {
                builder.Append("");
            }
            if (this.FontItalic == TriState.True || this.Font.Italic)
            {
                builder.Append("");
            }
            FontUnit size = this.Font.Size;
            if (!size.IsEmpty)
            {
                builder.AppendFormat("", this.Font.Size.ToString());
            }
            if (this.FontStrikeout == TriState.True || (this.FontStrikeout != TriState.False && this.Font.Strikeout))
            {
                builder.Append("");
            }
            return "" + builder.ToString() + "";
        }

        internal string GetAttributesListCss()
        {
            StringBuilder builder = new StringBuilder();
            if (this._AttributesList != null)
            {
                object value = null;
                foreach (string key in this._AttributesList.Keys)
                {
                    // Font keys are skipped because the font is emitted from the typed font
                    // properties. Null values are skipped, but empty strings are not.
                    if (this.IsValidAttribute(key))
                    {
                        continue;
                    }
                    value = this._AttributesList[key];
                    if (value == null)
                    {
                        continue;
                    }
                    // The image is emitted only when the draw mode is not None, as in the render
                    // path.
                    if (String.Compare(key, "background-image", true) == 0)
                    {
                        if (this.BackgroundImageDrawMode != Janus.Web.GridEX.BackgroundImageDrawMode.None)
                        {
                            builder.AppendFormat("", (string)value);
                        }
                    }
                    else
                    {
                        builder.AppendFormat("", key, (string)value);
                    }
                }
            }
            // Returns String.Empty when nothing was appended.
            if (builder.Length > 0)
            {
                return builder.ToString();
            }
            return String.Empty;
        }

        internal string GetRowStyleCss()
        {
            StringBuilder builder = new StringBuilder();
            PredefinedStyle predefinedStyle = this.PredefinedStyle;
            // Row-like kinds (alternating, filter, new, row, selected, total) suppress a back
            // colour equal to their kind default, and the back colour also needs UseDefaultStyle.
            if (predefinedStyle == Janus.Web.GridEX.PredefinedStyle.AlternatingRowFormatStyle || predefinedStyle == Janus.Web.GridEX.PredefinedStyle.FilterRowFormatStyle || predefinedStyle == Janus.Web.GridEX.PredefinedStyle.NewRowFormatStyle || predefinedStyle == Janus.Web.GridEX.PredefinedStyle.RowFormatStyle || predefinedStyle == Janus.Web.GridEX.PredefinedStyle.SelectedFormatStyle || predefinedStyle == Janus.Web.GridEX.PredefinedStyle.TotalRowFormatStyle)
            {
                if (this.BackColor != GetDefaultBackColor())
                {
                    Color backColor = this.BackColor;
                    if (!backColor.IsEmpty && this.UseDefaultStyle)
                    {
                        builder.AppendFormat("", ColorTranslator.ToHtml(this.BackColor));
                    }
                }

                // Filter, new, row and selected rows also suppress a fore colour equal to the
                // default. Alternating and total rows emit any set fore colour, and non-row kinds
                // emit the fore colour but never the back colour.
                if (predefinedStyle == Janus.Web.GridEX.PredefinedStyle.FilterRowFormatStyle || predefinedStyle == Janus.Web.GridEX.PredefinedStyle.NewRowFormatStyle || predefinedStyle == Janus.Web.GridEX.PredefinedStyle.RowFormatStyle || predefinedStyle == Janus.Web.GridEX.PredefinedStyle.SelectedFormatStyle)
                {
                    if (this.ForeColor != GetDefaultForeColor() && !this.ForeColor.IsEmpty)
                    {
                        builder.AppendFormat("", ColorTranslator.ToHtml(this.ForeColor));
                    }
                }
                else if (!this.ForeColor.IsEmpty)
                {
                    builder.AppendFormat("", ColorTranslator.ToHtml(this.ForeColor));
                }
            }
            else if (!this.ForeColor.IsEmpty)
            {
                builder.AppendFormat("", ColorTranslator.ToHtml(this.ForeColor));
            }

            // The font and box parts that follow are emitted for every kind, with the same
            // three-state-or-base-flag rule as GetFontCss.
            if (this.Font.Names != null && this.Font.Names.Length > 0)
            {
                builder.AppendFormat("", String.Join(",", this.Font.Names));
            }
            if (this.FontBold == TriState.True || this.Font.Bold)
            {
                builder.Append("");
            }
            if (this.FontItalic == TriState.True || this.Font.Italic)
            {
                builder.Append("");
            }
            FontUnit size = this.Font.Size;
            if (!size.IsEmpty)
            {
                builder.AppendFormat("", this.Font.Size.ToString());
            }
            if (this.FontStrikeout == TriState.True || (this.FontStrikeout != TriState.False && this.Font.Strikeout))
            {
                builder.Append("");
            }
            Unit height = this.Height;
            if (!height.IsEmpty)
            {
                builder.AppendFormat("", this.Height.ToString());
            }
            if (this.TextAlign.Length > 0)
            {
                builder.AppendFormat("", this.TextAlign);
            }
            if (this.VerticalAlign.Length > 0)
            {
                builder.AppendFormat("", this.VerticalAlign);
            }
            Unit width = this.Width;
            if (!width.IsEmpty)
            {
                builder.AppendFormat("", this.Width.ToString());
            }
            return builder.ToString();
        }

        internal string GetCssText(bool excludeBorders)
        {
            StringBuilder builder = new StringBuilder();

            Color backColor = this.BackColor;
            // Back colour is emitted only when it is set and IsDefaultBackgroundImage holds, that
            // is, when there is no image or the draw mode is None.
            if (!backColor.IsEmpty && this.IsDefaultBackgroundImage())
            {
                builder.AppendFormat("", ColorTranslator.ToHtml(this.BackColor));
            }

            // Borders use the composed getters and are left out entirely when excludeBorders is
            // true.
            if (!excludeBorders)
            {
                if (this.BorderBottom.Length > 0)
                {
                    builder.AppendFormat("", this.BorderBottom);
                }
                if (this.BorderLeft.Length > 0)
                {
                    builder.AppendFormat("", this.BorderLeft);
                }
                if (this.BorderRight.Length > 0)
                {
                    builder.AppendFormat("", this.BorderRight);
                }
                if (this.BorderTop.Length > 0)
                {
                    builder.AppendFormat("", this.BorderTop);
                }
            }

            // Cursor never returns empty, so this part is always added.
            if (this.Cursor.Length > 0)
            {
                builder.AppendFormat("", this.Cursor);
            }
            if (this.Font.Names != null && this.Font.Names.Length > 0)
            {
                builder.AppendFormat("", String.Join(",", this.Font.Names));
            }
            if (this.FontBold == TriState.True || this.Font.Bold)
            {
                builder.Append("");
            }
            if (this.FontItalic == TriState.True || this.Font.Italic)
            {
                builder.Append("");
            }
            FontUnit size = this.Font.Size;
            if (!size.IsEmpty)
            {
                builder.AppendFormat("", this.Font.Size.ToString());
            }
            if (!this.ForeColor.IsEmpty)
            {
                builder.AppendFormat("", ColorTranslator.ToHtml(this.ForeColor));
            }
            if (this.FontStrikeout == TriState.True || (this.FontStrikeout != TriState.False && this.Font.Strikeout))
            {
                builder.Append("");
            }
            Unit height = this.Height;
            if (!height.IsEmpty)
            {
                builder.AppendFormat("", this.Height.ToString());
            }
            if (!String.IsNullOrEmpty(this.Overflow))
            {
                builder.AppendFormat("", this.Overflow);
            }
            if (this.Padding.Length > 0)
            {
                builder.AppendFormat("", this.Padding);
            }
            if (this.TextAlign.Length > 0)
            {
                builder.AppendFormat("", this.TextAlign);
            }
            if (!String.IsNullOrEmpty(this.TextOverflow))
            {
                builder.AppendFormat("", this.TextOverflow);
            }
            if (this.VerticalAlign.Length > 0)
            {
                builder.AppendFormat("", this.VerticalAlign);
            }
            Unit width = this.Width;
            if (!width.IsEmpty)
            {
                builder.AppendFormat("", this.Width.ToString());
            }

            // With an image and a mode other than None, position and repeat follow the mode, and
            // Empty writes both. The else branch is reached only when an image exists and the mode
            // is None.
            if (this.BackgroundImageDrawMode != Janus.Web.GridEX.BackgroundImageDrawMode.None && this.BackgroundImage.Length > 0)
            {
                switch (this.BackgroundImageDrawMode)
                {
                    case Janus.Web.GridEX.BackgroundImageDrawMode.UseBackgroundPosition:
                        builder.AppendFormat("", this.BackgroundPosition);
                        break;

                    case Janus.Web.GridEX.BackgroundImageDrawMode.UseBackgroundRepeat:
                        builder.AppendFormat("", this.BackgroundRepeat);
                        break;

                    default:
                        builder.AppendFormat("", this.BackgroundPosition);
                        builder.AppendFormat("", this.BackgroundRepeat);
                        break;
                }
            }
            else if (this.BackgroundImage.Length > 0)
            {
                builder.Append("");
            }

            // Dictionary entries close the text, skipping font keys and null values as
            // GetAttributesListCss does.
            if (this._AttributesList != null)
            {
                object value = null;
                foreach (string key in this._AttributesList.Keys)
                {
                    if (this.IsValidAttribute(key))
                    {
                        continue;
                    }
                    value = this._AttributesList[key];
                    if (value == null)
                    {
                        continue;
                    }
                    if (String.Compare(key, "background-image", true) == 0)
                    {
                        if (this.BackgroundImageDrawMode != Janus.Web.GridEX.BackgroundImageDrawMode.None)
                        {
                            builder.AppendFormat("", (string)value);
                        }
                    }
                    else
                    {
                        builder.AppendFormat("", key, (string)value);
                    }
                }
            }
            return builder.ToString();
        }

        private bool IsBorderAttribute(string key)
        {
            // Only the four side keys match, compared without case; the "border" shorthand is not
            // among them and ends up in the dictionary.
            if (String.Compare("border-left", key, true) == 0)
            {
                return true;
            }
            if (String.Compare("border-top", key, true) == 0)
            {
                return true;
            }
            if (String.Compare("border-right", key, true) == 0)
            {
                return true;
            }
            if (String.Compare("border-bottom", key, true) == 0)
            {
                return true;
            }
            return false;
        }

        internal void SetStyleAttribute(HtmlTextWriterStyle key, string value)
        {
            // Passes the enum name: HtmlTextWriterStyle.BackgroundColor becomes "BackgroundColor",
            // which matches none of the hyphenated keys below and so goes to the bag or the
            // dictionary.
            this.SetStyleAttribute(key.ToString(), value);
        }

        /// <summary>
        /// Sets the value of a style attribute.
        /// </summary>
        /// <param name="key">The name of the style attribute.</param>
        /// <param name="value">The value of the style attribute.</param>
        public void SetStyleAttribute(string key, string value)
        {
            if (value == null)
            {
                // Null is ignored, so a value can be cleared only by passing an empty string.
                return;
            }

            if (this.IsBorderAttribute(key))
            {
                // Side strings are written to ViewState directly, bypassing the BorderBottom
                // setter, so an empty string is stored rather than removed. GetStyleAttribute then
                // returns empty and the BorderX getters compose a value again.
                this.ViewState[key] = value;
                return;
            }

            if (String.Compare(key, "", true) == 0)
            {
                try
                {
                    this.BackColor = ColorTranslator.FromHtml(value);
                }
                catch
                {
                }
            }
            else if (String.Compare(key, "background-position", true) == 0)
            {
                // Keys with a typed property go through its setter, so defaults are cleared as
                // usual; for example, "top left" removes the position entry.
                this.BackgroundPosition = value;
            }
            else if (String.Compare(key, "background-repeat", true) == 0)
            {
                this.BackgroundRepeat = value;
            }
            else if (String.Compare(key, "border-bottom", true) == 0)
            {
                this.BorderBottom = value;
            }
            else if (String.Compare(key, "border-bottom-color", true) == 0)
            {
                try
                {
                    // A colour that ColorTranslator cannot parse is ignored, and the previous
                    // colour stays.
                    this.BorderBottomColor = ColorTranslator.FromHtml(value);
                }
                catch
                {
                }
            }
            else if (String.Compare(key, "", true) == 0)
            {
                try
                {
                    base.BorderColor = ColorTranslator.FromHtml(value);
                }
                catch
                {
                }
            }
            else if (String.Compare(key, "border-left-color", true) == 0)
            {
                try
                {
                    this.BorderLeftColor = ColorTranslator.FromHtml(value);
                }
                catch
                {
                }
            }
            else if (String.Compare(key, "border-right-color", true) == 0)
            {
                try
                {
                    this.BorderRightColor = ColorTranslator.FromHtml(value);
                }
                catch
                {
                }
            }
            else if (String.Compare(key, "border-top-color", true) == 0)
            {
                try
                {
                    this.BorderTopColor = ColorTranslator.FromHtml(value);
                }
                catch
                {
                }
            }
            else if (String.Compare(key, "", true) == 0)
            {
                try
                {
                    this.BorderWidth = Unit.Parse(value);
                }
                catch
                {
                }
            }
            else if (String.Compare(key, "", true) == 0)
            {
                try
                {
                    this.ForeColor = ColorTranslator.FromHtml(value);
                }
                catch
                {
                }
            }
            else if (String.Compare(key, "cursor", true) == 0)
            {
                // "default" removes the entry, as the Cursor setter does.
                this.Cursor = value;
            }
            else if (String.Compare(key, "", true) == 0)
            {
                try
                {
                    // Font size parsing uses the invariant culture, so "10.5pt" is read the same
                    // way regardless of the server culture.
                    this.Font.Size = FontUnit.Parse(value, CultureInfo.InvariantCulture);
                }
                catch
                {
                }
            }
            else if (String.Compare(key, "", true) == 0)
            {
                try
                {
                    this.Height = Unit.Parse(value, CultureInfo.InvariantCulture);
                }
                catch
                {
                }
            }
            else if (String.Compare(key, "", true) == 0)
            {
                try
                {
                    this.Width = Unit.Parse(value, CultureInfo.InvariantCulture);
                }
                catch
                {
                }
            }
            else if (String.Compare(key, "overflow", true) == 0)
            {
                // Overflow, padding, alignment and text-overflow keys land on their typed
                // properties, where empty removes the entry.
                this.Overflow = value;
            }
            else if (String.Compare(key, "padding", true) == 0)
            {
                this.Padding = value;
            }
            else if (String.Compare(key, "text-align", true) == 0)
            {
                this.TextAlign = value;
            }
            else if (String.Compare(key, "text-overflow", true) == 0)
            {
                this.TextOverflow = value;
            }
            else if (String.Compare(key, "vertical-align", true) == 0)
            {
                this.VerticalAlign = value;
            }
            else if (this.ViewState[key] != null)
            {
                // An unrecognised key that already exists in ViewState is updated in place, so the
                // key never moves between the bag and the dictionary.
                this.ViewState[key] = value;
            }
            else
            {
                // Every other key goes to the attributes dictionary, created on demand;
                // "background-image" and a key such as "z-index" both end up here.
                this.GetAttributesList()[key] = value;
            }
        }

        /// <summary>
        /// Gets the value of a style attribute.
        /// </summary>
        /// <param name="key">The name of the style attribute.</param>
        /// <returns>The value of the attribute or an empty string when it is not set.</returns>
        public string GetStyleAttribute(string key)
        {
            // The bag is searched first and its value cast to string, so asking for a key that
            // holds a non-string value, such as "PredefinedStyle", throws InvalidCastException.
            // The dictionary is searched next; the method never returns null.
            string value = (string)this.ViewState[key];
            if (value != null)
            {
                return value;
            }

            value = (string)this.GetAttributesListValue(key);
            if (value != null)
            {
                return value;
            }
            return String.Empty;
        }

        internal object GetAttributesListValue(string key)
        {
            // Without a dictionary this returns empty; otherwise it returns whatever the
            // dictionary holds for the key.
            if (this._AttributesList == null)
            {
                return String.Empty;
            }
            return (string)this.GetAttributesList()[key];
        }

        internal static void AppendFontCss(StringBuilder builder, ArrayList attributes, FontInfo font)
        {
            // Font.Name takes priority over the full names list. Each emitted part also adds one
            // entry to attributes when a list is given, so callers can see what was written.
            if (font.Name != String.Empty)
            {
                builder.AppendFormat("", font.Name);
                if (attributes != null)
                {
                    attributes.Add("");
                }
            }
            else if (font.Names != null && font.Names.Length > 0)
            {
                builder.AppendFormat("", String.Join(",", font.Names));
                if (attributes != null)
                {
                    attributes.Add("");
                }
            }

            if (font.Bold)
            {
                builder.Append("");
                if (attributes != null)
                {
                    attributes.Add("");
                }
            }

            if (font.Italic)
            {
                builder.Append("");
                if (attributes != null)
                {
                    attributes.Add("");
                }
            }

            FontUnit size = font.Size;
            if (!size.IsEmpty)
            {
                builder.AppendFormat("", font.Size.ToString());
                if (attributes != null)
                {
                    attributes.Add("");
                }
            }
        }

        private void UpdateCachedCssStyle()
        {
        }

        #endregion

        #region IJanusXmlLayoutsSupport Members

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            // A single style, not a collection, and it supplies no identifier to the layout.
            get { return false; }
        }

        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
        {
            // Typed properties are written first, then the dictionary under
            // "AttributesDictionary".
            Write(writer);
            SerializeAttributesList(writer);
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            // Init must run first: it empties the font names and the dictionary, so values absent
            // from the layout do not survive from the previous state. Read then assigns every
            // typed property, and DeserializeAttributesList refills the dictionary, which also
            // restores BackgroundImage because the image lives there.
            Init();
            Read(info);
            DeserializeAttributesList(info);
        }

        private void Init()
        {
            // Read sets Font.Names only when the layout has them, so the names are reset here
            // beforehand.
            Font.Names = new string[0];
            if (_AttributesList != null)
            {
                _AttributesList.Clear();
            }
        }

        private void Read(JanusLayoutReader info)
        {
            #region Propiedades

            // Every property is assigned, falling back to the same defaults that Write omits, so a
            // missing entry restores the kind default. PredefinedStyle is not read; it must
            // already be set so the GetDefault* calls resolve for the right kind. Example: a
            // header style whose BorderColor was GrayText wrote nothing and gets GrayText back
            // here.
            this.Appearance = (Janus.Web.GridEX.Appearance)JanusLayoutReader.GetPropertyValue(info, "Appearance", typeof(Appearance), this.GetDefaultAppearance());
            this.BorderColor = (Color)JanusLayoutReader.GetPropertyValue(info, "BorderColor", typeof(Color), this.GetDefaultBorderColor());
            this.BorderStyle = (System.Web.UI.WebControls.BorderStyle)JanusLayoutReader.GetPropertyValue(info, "BorderStyle", typeof(System.Web.UI.WebControls.BorderStyle), this.GetDefaultBorderStyle());
            this.BorderWidth = (System.Web.UI.WebControls.Unit)JanusLayoutReader.GetPropertyValue(info, "BorderWidth", typeof(Unit), this.GetDefaultBorderWidth());
            this.BackColor = (Color)JanusLayoutReader.GetPropertyValue(info, "BackColor", typeof(Color), this.GetDefaultBackColor());
            this.ForeColor = (Color)JanusLayoutReader.GetPropertyValue(info, "ForeColor", typeof(Color), this.GetDefaultForeColor());
            this.BorderBottomColor = (Color)JanusLayoutReader.GetPropertyValue(info, "BorderBottomColor", typeof(Color), Color.Empty);
            this.BorderLeftColor = (Color)JanusLayoutReader.GetPropertyValue(info, "BorderLeftColor", typeof(Color), Color.Empty);
            this.BorderRightColor = (Color)JanusLayoutReader.GetPropertyValue(info, "BorderRightColor", typeof(Color), Color.Empty);
            this.BorderTopColor = (Color)JanusLayoutReader.GetPropertyValue(info, "BorderTopColor", typeof(Color), Color.Empty);
            this.BorderBottomWidth = (System.Web.UI.WebControls.Unit)JanusLayoutReader.GetPropertyValue(info, "BorderBottomWidth", typeof(System.Web.UI.WebControls.Unit), System.Web.UI.WebControls.Unit.Empty);
            this.BorderLeftWidth = (System.Web.UI.WebControls.Unit)JanusLayoutReader.GetPropertyValue(info, "BorderLeftWidth", typeof(System.Web.UI.WebControls.Unit), System.Web.UI.WebControls.Unit.Empty);
            this.BorderRightWidth = (System.Web.UI.WebControls.Unit)JanusLayoutReader.GetPropertyValue(info, "BorderRightWidth", typeof(System.Web.UI.WebControls.Unit), System.Web.UI.WebControls.Unit.Empty);
            this.BorderTopWidth = (System.Web.UI.WebControls.Unit)JanusLayoutReader.GetPropertyValue(info, "BorderTopWidth", typeof(System.Web.UI.WebControls.Unit), System.Web.UI.WebControls.Unit.Empty);
            this.BackgroundPosition = (String)JanusLayoutReader.GetPropertyValue(info, "BackgroundPosition", typeof(string), "top left");
            this.BackgroundRepeat = (String)JanusLayoutReader.GetPropertyValue(info, "BackgroundRepeat", typeof(string), "repeat");
            this.BackgroundImageDrawMode = (Janus.Web.GridEX.BackgroundImageDrawMode)JanusLayoutReader.GetPropertyValue(info, "BackgroundImageDrawMode", typeof(Janus.Web.GridEX.BackgroundImageDrawMode), Janus.Web.GridEX.BackgroundImageDrawMode.Empty);
            this.CssClass = (string)JanusLayoutReader.GetPropertyValue(info, "CssClass", typeof(string), string.Empty);
            this.Cursor = (String)JanusLayoutReader.GetPropertyValue(info, "Cursor", typeof(string), "default");
            this.Font.Bold = (bool)JanusLayoutReader.GetPropertyValue(info, "Font.Bold", typeof(bool), false);
            this.Font.Italic = (bool)JanusLayoutReader.GetPropertyValue(info, "Font.Italic", typeof(bool), false);
            this.Font.Name = (String)JanusLayoutReader.GetPropertyValue(info, "Font.Name", typeof(string), string.Empty);

            PropertyValue propName = info["Font.Names"];            
            // Names are split on commas with no trimming, the inverse of Write's comma join; for
            // example, "Arial,Tahoma" gives two names.
            if (propName != null) this.Font.Names = ((string)propName.GetValue(typeof(String))).Split(',');
            
            this.Font.Overline = (bool)JanusLayoutReader.GetPropertyValue(info, "Font.Overline", typeof(bool), false);
            this.Font.Size = (System.Web.UI.WebControls.FontUnit)JanusLayoutReader.GetPropertyValue(info, "Font.Size", typeof(System.Web.UI.WebControls.FontUnit), System.Web.UI.WebControls.FontUnit.Empty);
            this.Font.Strikeout = (bool)JanusLayoutReader.GetPropertyValue(info, "Font.Strikeout", typeof(bool), false);
            this.Font.Underline = (bool)JanusLayoutReader.GetPropertyValue(info, "Font.Underline", typeof(bool), false);
            this.FontBold = (TriState)JanusLayoutReader.GetPropertyValue(info, "FontBold", typeof(TriState), TriState.Empty);
            this.FontItalic = (TriState)JanusLayoutReader.GetPropertyValue(info, "FontItalic", typeof(TriState), TriState.Empty);
            this.FontStrikeout = (TriState)JanusLayoutReader.GetPropertyValue(info, "FontStrikeout", typeof(TriState), TriState.Empty);
            this.Key = (String)JanusLayoutReader.GetPropertyValue(info, "Key", typeof(string), String.Empty);                        
            // A missing Height falls back to the kind default, for example 20px for row styles.
            Unit height = (System.Web.UI.WebControls.Unit)JanusLayoutReader.GetPropertyValue(info, "Height", typeof(System.Web.UI.WebControls.Unit), this.GetDefaultHeight());
            this.Height = height;
            this.Overflow = (String)JanusLayoutReader.GetPropertyValue(info, "Overflow", typeof(string), String.Empty);
            this.Padding = (String)JanusLayoutReader.GetPropertyValue(info, "Padding", typeof(string), String.Empty);
            this.TextAlign = (String)JanusLayoutReader.GetPropertyValue(info, "TextAlign", typeof(string), this.GetDefaultTextAlign());
            this.TextOverflow = (String)JanusLayoutReader.GetPropertyValue(info, "TextOverflow", typeof(string), String.Empty);
            this.VerticalAlign = (String)JanusLayoutReader.GetPropertyValue(info, "VerticalAlign", typeof(string), this.GetDefaultVerticalAlign());
            this.Width = (System.Web.UI.WebControls.Unit)JanusLayoutReader.GetPropertyValue(info, "Width", typeof(System.Web.UI.WebControls.Unit), this.GetDefaultWidth());			
            #endregion
        }

        private void DeserializeAttributesList(JanusLayoutReader info)
        {
            // Entries are added into the existing dictionary, which is created if needed; Init has
            // already cleared it.
            PropertyValue propAttList = info["AttributesDictionary"];
            if (propAttList != null)
            {
                propAttList.DeserializeObject(this.GetAttributesList());
            }
        }

        private void Write(JanusLayoutWriter info)
        {
            #region Propiedades
            // Only values that differ from their defaults are written, which keeps layouts small.
            // Read supplies the same defaults, so omitting them loses nothing.
            if (this.Appearance != GetDefaultAppearance())
            {
                info.AddValue("Appearance", this.Appearance);
            }
            if (ForeColor != GetDefaultForeColor())
            {
                info.AddValue("ForeColor", ForeColor);
            }            
            
            // Border colour, style, width, back colour and fore colour compare with the kind
            // defaults, so a header style's GrayText border is not written.
            if (BorderColor != GetDefaultBorderColor())
            {
                info.AddValue("BorderColor", BorderColor);
            }
            if (BorderStyle != GetDefaultBorderStyle())
            {
                info.AddValue("BorderStyle", BorderStyle);
            }
            if (BorderWidth != GetDefaultBorderWidth())
            {
                info.AddValue("BorderWidth", BorderWidth);
            }
            if (BackColor != GetDefaultBackColor())
            {
                info.AddValue("BackColor", BackColor);
            }

            if (this.BackgroundImageDrawMode != Janus.Web.GridEX.BackgroundImageDrawMode.Empty)
            {
                info.AddValue("BackgroundImageDrawMode", this.BackgroundImageDrawMode);
            }

            if (String.Compare(this.BackgroundPosition, "top left", true) != 0)
            {
                info.AddValue("BackgroundPosition", this.BackgroundPosition);
            }

            if (String.Compare(this.BackgroundRepeat, "repeat", true) != 0)
            {
                info.AddValue("BackgroundRepeat", this.BackgroundRepeat);
            }

            Color color = this.BorderBottomColor;
            if (!color.IsEmpty)
            {
                info.AddValue("BorderBottomColor", BorderBottomColor);
            }

            color = this.BorderLeftColor;
            if (!color.IsEmpty)
            {
                info.AddValue("BorderLeftColor", BorderLeftColor);
            }

            color = this.BorderRightColor;
            if (!color.IsEmpty)
            {
                info.AddValue("BorderRightColor", this.BorderRightColor);
            }

            color = this.BorderTopColor;

            if (!color.IsEmpty)
            {
                info.AddValue("BorderTopColor", this.BorderTopColor);
            }

            Unit unit = this.BorderBottomWidth;

            if (!unit.IsEmpty)
            {
                info.AddValue("BorderBottomWidth", this.BorderBottomWidth);
            }

            unit = this.BorderLeftWidth;

            if (!unit.IsEmpty)
            {
                info.AddValue("BorderLeftWidth", this.BorderLeftWidth);
            }

            unit = this.BorderRightWidth;

            if (!unit.IsEmpty)
            {
                info.AddValue("BorderRightWidth", this.BorderRightWidth);
            }

            if (!this.BorderTopWidth.IsEmpty)
            {
                info.AddValue("BorderTopWidth", BorderTopWidth);
            }

            // The image is also saved under "BackgroundImage", while Read restores it from the
            // dictionary entry.
            if (BackgroundImage.Length > 0)
            {
                info.AddValue("BackgroundImage", this.BackgroundImage);
            }

            if (String.Compare(this.BackgroundPosition, "top left", true) != 0)
            {
                info.AddValue("BackgroundPosition", this.BackgroundPosition);
            }

            if (String.Compare(this.BackgroundRepeat, "repeat", true) != 0)
            {
                info.AddValue("BackgroundRepeat", this.BackgroundRepeat);
            }

            if (this.BackgroundImageDrawMode != Janus.Web.GridEX.BackgroundImageDrawMode.Empty)
            {
                info.AddValue("BackgroundImageDrawMode", this.BackgroundImageDrawMode);
            }

            if (CssClass.Length > 0)
            {
                info.AddValue("CssClass", this.CssClass);
            }

            // A cursor equal to "default" in any case is left out, matching Read's fallback.
            if (String.Compare(this.Cursor, "default", true) != 0)
            {
                info.AddValue("Cursor", this.Cursor);
            }

            if (this.Font.Bold)
            {
                info.AddValue("Font.Bold", Font.Bold);
            }

            if (this.Font.Italic)
            {
                info.AddValue("Font.Italic", Font.Italic);
            }

            if (Font.Name != "")
            {
                info.AddValue("Font.Name", this.Font.Name);
            }

            if (this.Font.Names != null && this.Font.Names.Length > 0)
            {
                info.AddValue("Font.Names", string.Join(",",this.Font.Names));
            }

            if (Font.Overline)
            {
                info.AddValue("Font.Overline", this.Font.Overline);
            }

            if (!Font.Size.IsEmpty)
            {
                info.AddValue("Font.Size", Font.Size);
            }

            try 
            {
                if (Font.Strikeout) 
                {
                    info.AddValue("Font.Strikeout", this.Font.Strikeout);
                }
            }
            catch
            {                
            }
            
            if (Font.Underline)
            {
                info.AddValue("Font.Underline", this.Font.Underline);
            }

            if (this.FontBold != TriState.Empty)
            {
                info.AddValue("FontBold", this.FontBold);
            }

            if (this.FontItalic != TriState.Empty)
            {
                info.AddValue("FontItalic", this.FontItalic);
            }

            if (this.FontStrikeout != TriState.Empty)
            {
                info.AddValue("FontStrikeout", this.FontStrikeout);
            }

            // Key is saved only when non-empty; this is the only way it is persisted, since it is
            // not kept in ViewState.
            if (Key != "")
            {
                info.AddValue("Key", Key);
            }
          
            // Height is written only when it differs from the kind default, so a row style at 20px
            // writes nothing.
            if (this.Height != GetDefaultHeight())
            {
                info.AddValue("Height", Height);
            }

            if (!String.IsNullOrEmpty(this.Overflow))
            {
                info.AddValue("Overflow", Overflow);
            }

            if (Padding.Length > 0)
            {
                info.AddValue("Padding", this.Padding);
            }

            // Alignment is compared case-insensitively with the kind default, so "LEFT" on a row
            // style is not written.
            if (String.Compare(this.TextAlign, GetDefaultTextAlign(), true) != 0)
            {
                info.AddValue("TextAlign", this.TextAlign);
            }

            if (!String.IsNullOrEmpty(TextOverflow))
            {
                info.AddValue("TextOverflow", this.TextOverflow);
            }

            if (String.Compare(this.VerticalAlign, GetDefaultVerticalAlign(), true) != 0)
            {
                info.AddValue("VerticalAlign", this.VerticalAlign);
            }

            if (this.Width != GetDefaultWidth())
            {
                info.AddValue("Width", this.Width);
            }                        
            #endregion
        }

        private bool IsDefaultAttributeList(JanusDictionary dico)
        {
            // An empty dictionary, or one whose values are all null or empty, counts as default
            // and is not written.
            if (dico.Keys.Count == 0)
            {
                return true;
            }

            String dataValue = null;
            foreach (string key in dico.Keys)
            {
                dataValue = (string)(dico[key]);
                if (dataValue != null && dataValue.Length > 0)
                {
                    return false;
                }
            }
            return true;
        }

        private void SerializeAttributesList(JanusLayoutWriter info)
        {
            // A missing or all-empty dictionary writes nothing, and DeserializeAttributesList then
            // leaves the cleared dictionary empty.
            if (this._AttributesList != null && !IsDefaultAttributeList(this._AttributesList))
            {
                info.AddValue("AttributesDictionary", this._AttributesList);
            }
        }

        #endregion

        #region IStateManager Members

        bool IStateManager.IsTrackingViewState
        {
            // Forwards to the base Style's tracking flag.
            get { return IsTrackingViewState; }
        }

        void IStateManager.LoadViewState(object savedState)
        {
            // Base state is loaded first, then CopyFromMe re-applies base values through their
            // setters. Finally the packed dictionary saved by SaveViewState is replayed through
            // SetStyleAttribute and the key is cleared.
            LoadViewState(savedState);
            CopyFromMe();

            object attributes = ViewState["AttributesList"];
            if (attributes != null && attributes is object[]) 
            {
                foreach (Pair attribute in (object[]) attributes) 
                {
                    // Each Pair holds the key and value as strings; null values are ignored by
                    // SetStyleAttribute.
                    SetStyleAttribute((string) attribute.First,(string) attribute.Second);
                }
                ViewState["AttributesList"] = null;
            }
        }

        object IStateManager.SaveViewState()
        {
            // The dictionary is not part of ViewState, so it is packed as an array of Pairs under
            // "AttributesList" just before the base save. An empty dictionary stores nothing.
            if (this._AttributesList != null) 
            {
                int i = 0;
                Object[] values = new Object[this._AttributesList.Keys.Count];
                foreach (Object key in this._AttributesList.Keys) 
                {
                   values[i] = new Pair(key, this._AttributesList[key]);
                   i++;
                }

                if (values.Length > 0) 
                {
                    ViewState["AttributesList"] = values;
                }
            }


            // The base save then includes the packed array along with every typed property entry.
            return base.SaveViewState();
        }

        void IStateManager.TrackViewState()
        {
            TrackViewState();
        }

        #endregion       

        internal static void AddStyleAttributesToRender(HtmlTextWriter writer,GridEXFormatStyle formatStyle)
        {
            // Writes only padding: the four framed appearances get "2px 2px 0px 2px", and every
            // other appearance gets "3px 3px 1px 3px".
            switch (formatStyle.Appearance)
            {
                case Appearance.Sunken:
                case Appearance.SunkenLight:
                case Appearance.Raised:
                case Appearance.RaisedLight:
                    writer.AddStyleAttribute("padding", "2px 2px 0px 2px");
                    break;

                default:
                    writer.AddStyleAttribute("padding", "3px 3px 1px 3px");
                    break;
            }
        }

        /// <summary>
        /// Gets a value determining the border size allowed to be added to the border calculation
        /// </summary>
        /// <param name="formatStyle">The current GridEXFormatStyle</param>
        /// <returns>An Integer value counting the allowed border size</returns>
        internal static int GetAppearanceHeaderAmount(GridEXFormatStyle formatStyle) 
        {
            // 1 for the four framed appearances and 0 otherwise; GetAppearanceFooterAmount uses
            // the same rule.
            switch (formatStyle.Appearance)
            {
                case Appearance.Sunken:
                case Appearance.SunkenLight:
                case Appearance.Raised:
                case Appearance.RaisedLight:
                    return 1;					
            }
            return 0;
        }

        internal static int GetAppearanceFooterAmount(GridEXFormatStyle formatStyle)
        {
            switch (formatStyle.Appearance)
            {                
                case Appearance.Sunken:
                case Appearance.SunkenLight:
                case Appearance.Raised:
                case Appearance.RaisedLight:
                    return 1;
            }
            return 0;
        }

    }
}
