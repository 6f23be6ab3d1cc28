/*
 * Holds one named set of fifteen rendering colors, plus theme and visual-style choices, and
 * reports each real change to an owning JanusColorSchemeCollection. The colors start as Windows
 * system colors through ResetColors, or SetColors derives them from a single control color, mixing
 * it toward black for the darker shades. Every public color setter rejects empty or non-opaque
 * colors, skips equal values, and then calls OnChanged. OnChanged stays silent while no parent is
 * attached, or after BeginEdit until EndEdit is called. The ShouldSerialize and Reset pairs treat
 * the system colors as defaults, and JanusColorSchemeConverter lets the designer recreate a scheme
 * through its parameterless constructor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;
using Janus.Windows.Common.Design;

namespace Janus.Windows.Common
{
    /// <summary>
    /// Specifies the color scheme of a <see cref="JanusColorScheme"/>.
    /// </summary>
    public enum Office2007ColorScheme
    {
        /// <summary>
        /// Default is the zero value, so a new scheme's Office2007ColorScheme starts here without
        /// any assignment, which is what its DefaultValue attribute declares.
        /// </summary>
        Default,
        Blue,
        Silver,
        Black,
        Custom,
    }

    /// <summary>
    /// Defines a color scheme as used by controls using schemed visual styles.
    /// </summary>
    [Serializable]
    [System.ComponentModel.TypeConverter(typeof(JanusColorSchemeConverter))]
    public class JanusColorScheme
    {
        #region Colors

        /// <summary>
        /// Owning collection. It is null until something in this assembly assigns Parent, and while
        /// it is null OnChanged reports nothing.
        /// </summary>
        private JanusColorSchemeCollection _parent;

        private string _name;
        private bool _useThemes;
        private VisualStyle _visualStyle;
        private Office2007ColorScheme _visualStyleOffice2007ColorScheme;
        /// <summary>
        /// True from BeginEdit until EndEdit, and it suppresses OnChanged. It is a plain flag, not
        /// a counter, so after nested BeginEdit calls the first EndEdit already turns reporting
        /// back on.
        /// </summary>
        private bool _deferFixColors;
        /// <summary>
        /// Starts as Color.Empty, the only non-opaque value the Office2007CustomColor setter
        /// accepts.
        /// </summary>
        private Color _office2007CustomColor = Color.Empty;
        /// <summary>
        /// Backing fields for the fifteen scheme colors. ResetColors and SetColors write them
        /// directly, while the public setters store only opaque values.
        /// </summary>
        private Color _menuColor;
        private Color _controlColor;
        private Color _windowColor;
        private Color _windowTextColor;
        private Color _controlDarkColor;
        private Color _controlTextColor;
        private Color _highlightColor;
        private Color _highlightTextColor;
        private Color _infoColorColor;
        private Color _infoTextColor;
        private Color _activeCaptionTextColor;
        private Color _activeCaptionColor;
        private Color _disabledColor;
        private Color _grayTextColor;
        private Color _menuTextColor;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="JanusColorScheme"/> class.
        /// </summary>
        public JanusColorScheme()
            : this("")
        {
        }

        /// <summary>
        /// Initializes a new instance of the ColorScheme class.
        /// </summary>
        /// <param name="name"></param>
        public JanusColorScheme(string name)
        {
            // Init loads the defaults and system colors. No parent is attached yet, so its change
            // report goes nowhere.
            this.Init(name);
        }

        /// <summary>
        /// Initializes a new instance of the ColorScheme class.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="controlColor"></param>
        public JanusColorScheme(string name, Color controlColor)
        {
            // Init must run first: it loads the system colors and turns themes on, and SetColors
            // then overwrites every color and turns themes off. In the reverse order, ResetColors
            // would wipe out the derived colors and themes would stay on.
            this.Init(name);
            this.SetColors(controlColor);
        }

        /// <summary>
        /// Sets the colors of the scheme derived from the specified control color.
        /// </summary>
        /// <param name="controlColor"></param>
        public void SetColors(Color controlColor)
        {
            // Assigns the field rather than the UseThemes property, and the whole method writes
            // fields directly, so no value is validated and no change is reported from here.
            this._useThemes = false;
            this._controlColor = controlColor;
            // Keeps 66 percent of the control color and mixes in 34 percent black. A control color
            // of (240, 240, 240) gives 240 × 0.66 = 158.4, truncated to (158, 158, 158). That
            // shade also becomes the highlight, active caption and gray text color below.
            this._controlDarkColor = MixColors(controlColor, Color.Black, 0.66F);
            this._controlTextColor = Color.Black;
            this._highlightColor = this._controlDarkColor;
            this._highlightTextColor = Color.White;
            this._infoColorColor = Color.White;
            this._infoTextColor = Color.Black;
            this._windowColor = Color.White;
            this._windowTextColor = Color.Black;
            this._activeCaptionColor = this._controlDarkColor;
            this._activeCaptionTextColor = Color.White;
            // The disabled color is the base control color itself, not the darker shade.
            this._disabledColor = this._controlColor;
            this._grayTextColor = this._controlDarkColor;
            this._menuColor = Color.White;
            this._menuTextColor = Color.Black;
        }

        /// <summary>
        /// Blends each RGB channel linearly, weighting c1 by strength1 and c2 by the remainder, and
        /// the int cast truncates toward zero. The alpha of both inputs is ignored, and the result
        /// is always fully opaque. A strength1 outside 0 to 1 can push a channel past 0 to 255, and
        /// Color.FromArgb then throws ArgumentException.
        /// </summary>
        private static Color MixColors(Color c1, Color c2, float strength1)
        {
            int red = (int)(c1.R * strength1 + c2.R * (1f - strength1));
            int green = (int)(c1.G * strength1 + c2.G * (1f - strength1));
            int blue = (int)(c1.B * strength1 + c2.B * (1f - strength1));
            return Color.FromArgb(red, green, blue);
        }

        /// <summary>
        /// Every constructor path ends here, so a new scheme always starts with themes on, the
        /// Office2003 style and system colors.
        /// </summary>
        private void Init(string name)
        {
            this._name = name;
            //	Using themes by default
            this._useThemes = true;

            // Matches the DefaultValue attribute on VisualStyle, so a designer treats a new
            // scheme's style as unchanged.
            this._visualStyle = VisualStyle.Office2003;
            // ResetColors also calls OnChanged, but during construction _parent is still null, so
            // that call does nothing.
            this.ResetColors();
        }

        /// <summary>
        /// Called when the colors of the control have been updated.
        /// </summary>
        private void OnChanged()
        {
            // Both conditions must hold: a scheme that is inside a BeginEdit/EndEdit bracket, or
            // is not yet attached to a collection, produces no report. The scheme passes itself so
            // the collection receives the member that changed.
            if (!this._deferFixColors && this._parent != null)
                this._parent.OnChanged(this);
        }

        #region Internal Members

        /// <summary>
        /// Parent that is handling events for this control.
        /// </summary>
        internal JanusColorSchemeCollection Parent
        {
            get { return this._parent; }
            // Plain assignment: attaching a parent does not report the scheme's current colors.
            set { this._parent = value; }
        }

        #endregion

        #region Color Property Serialization/Resetting

        /// <summary>
        /// Resets the colors to the system colors
        /// </summary>
        public void ResetColors()
        {
            // Writes the fields directly, skipping each property's Validate and equality check, so
            // all fifteen colors change with a single OnChanged call at the end. UseThemes,
            // VisualStyle, the Office 2007 settings and Name are left as they are.
            this._windowColor = SystemColors.Window;
            this._controlColor = SystemColors.Control;
            this._highlightColor = SystemColors.Highlight;
            this._highlightTextColor = SystemColors.HighlightText;
            this._windowTextColor = SystemColors.WindowText;
            this._controlTextColor = SystemColors.ControlText;
            this._controlDarkColor = SystemColors.ControlDark;
            this._infoColorColor = SystemColors.Info;
            this._infoTextColor = SystemColors.InfoText;
            this._activeCaptionTextColor = SystemColors.ActiveCaptionText;
            this._activeCaptionColor = SystemColors.ActiveCaption;
            // SystemColors.Control, the same value that ShouldSerializeDisabledColor and
            // ResetDisabledColor treat as the disabled color's default.
            this._disabledColor = SystemColors.Control;
            this._grayTextColor = SystemColors.GrayText;
            this._menuTextColor = SystemColors.MenuText;
            this._menuColor = SystemColors.Menu;
            // Reports once, even when every color already matched the system colors.
            this.OnChanged();
        }

        #endregion Color Property Serialization/Resetting

        #region Rendering Properties

        /// <summary>
        /// Gets or sets the name of this color scheme. The name of two schemes within the same collection must be unique.
        /// </summary>
        public string Name
        {
            get { return this._name; }
            // Stores any value, including null, without checking uniqueness and without calling
            // OnChanged.
            set { this._name = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to render using themes.
        /// </summary>
        /// <returns>True if using themes to render, false otherwise.</returns>
        [DefaultValue(true)]
        public bool UseThemes
        {
            // DefaultValue(true) matches Init, so the designer writes this property only for a
            // scheme with themes turned off, as SetColors leaves it.
            get { return this._useThemes; }
            set
            {
                // The equality guard keeps repeated assignments of the same value from producing
                // extra change reports.
                if (this._useThemes != value)
                {
                    this._useThemes = value;
                    this.OnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the global visual style to use when the UseThemes property is false.
        /// </summary>
        [DefaultValue(VisualStyle.Office2003)]
        public VisualStyle VisualStyle
        {
            get { return this._visualStyle; }
            set
            {
                // Checked before the equality test, so an undefined value such as (VisualStyle)7
                // throws InvalidEnumArgumentException and is never stored.
                if (!Enum.IsDefined(typeof(VisualStyle), value))
                    throw new InvalidEnumArgumentException();
                if (this._visualStyle != value)
                {
                    this._visualStyle = value;
                    this.OnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the global visual style to use when the UseThemes property is false and VisualStyle is Office2007.
        /// </summary>
        [DefaultValue(Office2007ColorScheme.Default)]
        public Office2007ColorScheme Office2007ColorScheme
        {
            get { return _visualStyleOffice2007ColorScheme; }
            set
            {
                // Same order as VisualStyle: an undefined value throws before anything is stored
                // or reported.
                if (!Enum.IsDefined(typeof(Office2007ColorScheme), value))
                    throw new InvalidEnumArgumentException();
                if (this._visualStyleOffice2007ColorScheme != value)
                {
                    this._visualStyleOffice2007ColorScheme = value;
                    this.OnChanged();
                }
            }
        }

        /// <summary>
        /// Unlike the other colors, this one accepts Color.Empty, which returns it to its initial
        /// value. Any other value must pass Validate, so a color with alpha 128 throws
        /// ArgumentException before anything is stored.
        /// </summary>
        public Color Office2007CustomColor
        {
            get { return _office2007CustomColor; }
            set
            {
                if (!value.IsEmpty)
                {
                    Validate(value);
                }

                // System.Drawing color equality also compares whether a color is named. A named
                // color and an unnamed color with identical ARGB therefore count as different and
                // still raise OnChanged.
                if (_office2007CustomColor != value)
                {
                    _office2007CustomColor = value;
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Rejects Color.Empty first so that it gets its own message, since Empty's alpha of 0
        /// would otherwise fail the opacity test. Every color setter calls this before its equality
        /// check, so a bad value throws and leaves both the stored color and the parent untouched.
        /// </summary>
        private void Validate(Color value)
        {
            if (value.IsEmpty)
            {
                throw new ArgumentException("The color is empty");
            }

            if (value.A != 255)
            {
                throw new ArgumentException("Opaque colors only are supported");
            }
        }

        /// <summary>
        /// Every color property follows the same steps: validate, compare with the stored value,
        /// then store and report only on a real change.
        /// </summary>
        public Color MenuColor
        {
            get { return this._menuColor; }
            set
            {
                Validate(value);

                if (this._menuColor != value)
                {
                    this._menuColor = value;
                    this.OnChanged();
                }
            }
        }

        /// <summary>
        /// Windows Forms designers find ShouldSerializeX and ResetX methods by name for property X.
        /// This pair makes SystemColors.Menu the default, which is neither written to code nor
        /// shown in bold, and EditorBrowsable Never hides the method from IntelliSense.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeMenuColor()
        {
            // Because color equality includes the named state, a color built with Color.FromArgb
            // that has the same ARGB as SystemColors.Menu still counts as changed and is
            // serialized.
            return this._menuColor != SystemColors.Menu;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetMenuColor()
        {
            // Goes through the property setter, so the reset is validated and reported like any
            // other assignment, and nothing is reported if the color is already SystemColors.Menu.
            this.MenuColor = SystemColors.Menu;
        }

        public Color MenuTextColor
        {
            get { return this._menuTextColor; }
            set
            {
                Validate(value);

                if (this._menuTextColor != value)
                {
                    this._menuTextColor = value;
                    this.OnChanged();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeMenuTextColor()
        {
            return this._menuTextColor != SystemColors.MenuText;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetMenuTextColor()
        {
            this.MenuTextColor = SystemColors.MenuText;
        }

        /// <summary>
        /// SetColors makes this the undarkened base control color, so that color serializes here
        /// unless it is SystemColors.Control.
        /// </summary>
        public Color DisabledColor
        {
            get { return this._disabledColor; }
            set
            {
                Validate(value);

                if (this._disabledColor != value)
                {
                    this._disabledColor = value;
                    this.OnChanged();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDisabledColor()
        {
            return this._disabledColor != SystemColors.Control;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetDisabledColor()
        {
            this.DisabledColor = SystemColors.Control;
        }

        /// <summary>
        /// SetColors gives this the same mixed shade as ControlDarkColor. They are separate fields
        /// afterwards, so changing one leaves the other as it was.
        /// </summary>
        public Color GrayTextColor
        {
            get { return this._grayTextColor; }
            set
            {
                Validate(value);

                if (this._grayTextColor != value)
                {
                    this._grayTextColor = value;
                    this.OnChanged();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeGrayTextColor()
        {
            return this._grayTextColor != SystemColors.GrayText;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetGrayTextColor()
        {
            this.GrayTextColor = SystemColors.GrayText;
        }

        public Color ActiveCaptionColor
        {
            get { return this._activeCaptionColor; }
            set
            {
                Validate(value);

                if (this._activeCaptionColor != value)
                {
                    this._activeCaptionColor = value;
                    this.OnChanged();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeActiveCaptionColor()
        {
            return this._activeCaptionColor != SystemColors.ActiveCaption;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetActiveCaptionColor()
        {
            this.ActiveCaptionColor = SystemColors.ActiveCaption;
        }

        public Color ActiveCaptionTextColor
        {
            get { return this._activeCaptionTextColor; }
            set
            {
                Validate(value);

                if (this._activeCaptionTextColor != value)
                {
                    this._activeCaptionTextColor = value;
                    this.OnChanged();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeActiveCaptionTextColor()
        {
            return this._activeCaptionTextColor != SystemColors.ActiveCaptionText;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetActiveCaptionTextColor()
        {
            this.ActiveCaptionTextColor = SystemColors.ActiveCaptionText;
        }

        public Color WindowColor
        {
            get { return this._windowColor; }
            set
            {
                Validate(value);

                if (this._windowColor != value)
                {
                    this._windowColor = value;
                    this.OnChanged();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeWindowColor()
        {
            return this._windowColor != SystemColors.Window;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetWindowColor()
        {
            this.WindowColor = SystemColors.Window;
        }

        /// <summary>
        /// Changing this alone does not re-derive the darker shades. Only SetColors does that, and
        /// it also overwrites every other color.
        /// </summary>
        public Color ControlColor
        {
            get { return this._controlColor; }
            set
            {
                Validate(value);

                if (this._controlColor != value)
                {
                    this._controlColor = value;
                    this.OnChanged();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeControlColor()
        {
            return this._controlColor != SystemColors.Control;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetControlColor()
        {
            this.ControlColor = SystemColors.Control;
        }

        public Color HighlightTextColor
        {
            get { return this._highlightTextColor; }
            set
            {
                Validate(value);

                if (this._highlightTextColor != value)
                {
                    this._highlightTextColor = value;
                    this.OnChanged();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeHighlighTextColor()
        {
            return this._highlightTextColor != SystemColors.HighlightText;
        }

        private bool ShouldSerializeHighlightTextColor()
        {
            return this.ShouldSerializeHighlighTextColor();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetHighlightTextColor()
        {
            this.HighlightTextColor = SystemColors.HighlightText;
        }

        public Color WindowTextColor
        {
            get { return this._windowTextColor; }
            set
            {
                Validate(value);

                if (this._windowTextColor != value)
                {
                    this._windowTextColor = value;
                    this.OnChanged();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeWindowTextColor()
        {
            return this._windowTextColor != SystemColors.WindowText;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetWindowTextColor()
        {
            this.WindowTextColor = SystemColors.WindowText;
        }

        public Color ControlTextColor
        {
            get { return this._controlTextColor; }
            set
            {
                Validate(value);

                if (this._controlTextColor != value)
                {
                    this._controlTextColor = value;
                    this.OnChanged();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeControlTextColor()
        {
            return this._controlTextColor != SystemColors.ControlText;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetControlTextColor()
        {
            this.ControlTextColor = SystemColors.ControlText;
        }

        /// <summary>
        /// Setting this does not update HighlightColor, ActiveCaptionColor or GrayTextColor, even
        /// though SetColors starts all four from the same mixed value.
        /// </summary>
        public Color ControlDarkColor
        {
            get { return this._controlDarkColor; }
            set
            {
                Validate(value);

                if (this._controlDarkColor != value)
                {
                    this._controlDarkColor = value;
                    this.OnChanged();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeControlDarkColor()
        {
            return this._controlDarkColor != SystemColors.ControlDark;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetControlDarkColor()
        {
            this.ControlDarkColor = SystemColors.ControlDark;
        }

        public Color HighlightColor
        {
            get { return this._highlightColor; }
            set
            {
                Validate(value);

                if (this._highlightColor != value)
                {
                    this._highlightColor = value;
                    this.OnChanged();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeHighlightColor()
        {
            return this._highlightColor != SystemColors.Highlight;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetHighlightColor()
        {
            this.HighlightColor = SystemColors.Highlight;
        }

        public Color InfoColor
        {
            get { return this._infoColorColor; }
            set
            {
                Validate(value);

                if (this.InfoColor != value)
                {
                    this._infoColorColor = value;
                    this.OnChanged();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeInfoColor()
        {
            return this._infoColorColor != SystemColors.Info;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetInfoColor()
        {
            this.InfoColor = SystemColors.Info;
        }

        public Color InfoTextColor
        {
            get { return this._infoTextColor; }
            set
            {
                Validate(value);

                if (this._infoTextColor != value)
                {
                    this._infoTextColor = value;
                    this.OnChanged();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeInfoTextColor()
        {
            return this._infoTextColor != SystemColors.InfoText;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetInfoTextColor()
        {
            this.InfoTextColor = SystemColors.InfoText;
        }

        #endregion Rendering Properties

        /// <summary>
        /// Stops the color scheme from notifying its parents of changes
        /// </summary>
        public void BeginEdit()
        {
            // Changes made while the flag is set are still stored, but none of them is reported on
            // its own.
            this._deferFixColors = true;
        }

        /// <summary>
        /// Restarts notifying of changes
        /// </summary>
        public void EndEdit()
        {
            // The flag is cleared before the report because OnChanged returns early while it is
            // set. One report follows whether or not anything changed, and only if a parent is
            // attached.
            this._deferFixColors = false;
            this.OnChanged();
        }
    }

    /// <summary>
    /// Lets the Windows Forms designer write a scheme into generated code as a call to the
    /// parameterless constructor.
    /// </summary>
    public class JanusColorSchemeConverter : TypeConverter
    {
        public JanusColorSchemeConverter()
        {
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Adds only InstanceDescriptor; every other target falls back to the base
            // TypeConverter rules.
            if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
            {
                // The value itself is not read: every scheme maps to the same empty constructor
                // call, so its name and colors can only come back through property assignments.
                System.Reflection.ConstructorInfo c = typeof(JanusColorScheme).GetConstructor(new Type[] { });
                // isComplete false tells the designer serializer that the constructor alone does
                // not rebuild the object. The serializer then also writes the properties that
                // their ShouldSerialize methods or DefaultValue attributes mark as changed.
                System.ComponentModel.Design.Serialization.InstanceDescriptor d = new System.ComponentModel.Design.Serialization.InstanceDescriptor(c, new object[] { }, false);
                return d;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

}
