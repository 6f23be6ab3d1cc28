/*
 * Holds one named theme: fifteen colors, a theme flag, a visual style, an Office color variant and
 * an optional custom Office color. Every setter that changes a value calls OnItemChanged, which
 * passes the scheme to its parent collection unless BeginEdit has switched notification off.
 * EndEdit switches it back on and sends one notification for the whole batch. Colors start from
 * the current system colors through ResetColors, or, with the two-argument constructor, are all
 * derived from one base color by SetColors. Each color property has a ShouldSerialize and Reset
 * pair, which the designer finds by name, comparing against the matching system color.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.ComponentModel.Design.Serialization;

namespace Janus.Windows.Common
{
    /// <summary>
    /// The converter lets the designer write code that builds a scheme with its parameterless
    /// constructor and then sets its properties.
    /// </summary>
    [Serializable, TypeConverter(typeof(JanusColorSchemeConverter))]
    public class JanusColorScheme
	{
		/// <summary>
		/// Set and cleared only by the collection through SetNewCollectionParent; a non-null value
		/// marks the scheme as owned and blocks inserting it into another collection.
		/// </summary>
		private JanusColorSchemeCollection parentCollection;
		
		private string schemeName;

	    private Color controlColor;
		private Color highlightColor;
		private Color infoColor;
		private Color highlightTextColor;
		private Color windowTextColor;
		private Color controlTextColor;
		private Color controlDarkColor;
		private Color infoTextColor;
		private Color windowColor;
		private Color activeCaptionColor;
		private Color activeCaptionTextColor;
		private Color disabledColor;
		private Color menuColor;
		private Color menuTextColor;
		private Color grayTextColor;
		private bool useThemes;

        private VisualStyle visualStyle;
	    private OfficeColorScheme officeColorScheme;

		/// <summary>
		/// True between BeginEdit and EndEdit; while it is set, OnItemChanged sends nothing.
		/// </summary>
		private bool loadingData;

		/// <summary>
		/// Chains with an empty name; a collection that receives a scheme with an empty name gives
		/// it a free name on insertion.
		/// </summary>
		public JanusColorScheme()
			: this("")
		{
		}

        /// <summary>
        /// Field initializers run before any constructor body, so every scheme starts with no
        /// custom Office color whichever constructor is used.
        /// </summary>
        private Color officeCustomColor = Color.Empty;

		public JanusColorScheme(string name)
		{			
            SetFields(name);
        }

        /// <summary>
        /// Starts from the defaults of SetFields, then overwrites every color from the base color
        /// and turns themes off.
        /// </summary>
        public JanusColorScheme(string name, Color controlColor)
        {
            SetFields(name);
            SetColors(controlColor);
        }

        /// <summary>
        /// Derives the whole palette from one base: the dark shade is the base mixed toward black,
        /// and highlight, active caption and gray text reuse it, with white or black text on top.
        /// Fields are written directly, so no validation runs and no change notification is sent
        /// here; BeginEdit followed by EndEdit is one way to send one.
        /// </summary>
        public void SetColors(Color controlColor)
        {
            useThemes = false;
            
            // Set all colors
            this.controlColor = controlColor;
            // With a factor of 0.66 the result keeps 66 percent of the base, for example a base of
            // (240, 240, 240) gives (158, 158, 158).
            controlDarkColor = JanusColorScheme.MixColors(controlColor, Color.Black, 0.66f);
            controlTextColor = Color.Black;

            highlightColor = controlDarkColor;
            highlightTextColor = Color.White;
            
            infoColor = Color.White;
            infoTextColor = Color.Black;

            menuColor = Color.White;
            menuTextColor = Color.Black;

            windowColor = Color.White;
            windowTextColor = Color.Black;

            activeCaptionColor = controlDarkColor;            
            activeCaptionTextColor = Color.White;
            
            disabledColor = controlColor;

            grayTextColor = controlDarkColor;
        }

        /// <summary>
        /// Blends each channel linearly, color times mixFactor plus mix times (1 - mixFactor),
        /// truncated by the int cast. A factor between 0 and 1 keeps channels within 0 to 255; the
        /// alpha of the inputs is dropped and the result is always opaque.
        /// </summary>
        private static Color MixColors(Color color, Color mix, float mixFactor)
        {
            int red = (int)(color.R * mixFactor + mix.R * (1f - mixFactor));
            int green = (int)(color.G * mixFactor + mix.G * (1f - mixFactor));
            int blue = (int)(color.B * mixFactor + mix.B * (1f - mixFactor));

            return Color.FromArgb(red, green, blue);
        }

        /// <summary>
        /// Shared constructor setup: stores the name, turns themes on, picks the Office2003 style
        /// and loads the system colors. The scheme has no parent yet, so the notification from
        /// ResetColors goes nowhere.
        /// </summary>
        private void SetFields(string name)
        {
            schemeName = name;                        

            useThemes = true;
            visualStyle = VisualStyle.Office2003;
            ResetColors();
        }

		#region Private helper methods
		
		/// <summary>
		/// The single notification path for every setter; it stays silent while an edit is open or
		/// while the scheme belongs to no collection.
		/// </summary>
		private void OnItemChanged()
		{
			if (! this.loadingData)
			{
				if (this.parentCollection != null)
				{
					this.parentCollection.OnItemChanged(this);
				}
			}
		}

		#endregion

		internal JanusColorSchemeCollection ParentColorSchemeCollection
		{
			get { return parentCollection; }
		}

		internal void SetNewCollectionParent(JanusColorSchemeCollection collection)
		{
			this.parentCollection = collection;
		}

		/// <summary>
		/// Puts every color back to its system color by writing the fields directly, so VerifyColor
		/// is skipped, then sends one notification instead of one per color. The visual style,
		/// theme flag and Office settings are left as they are.
		/// </summary>
		public void ResetColors()
		{
			// Set values to boost performance.
			windowColor = SystemColors.Window;
		    controlColor = SystemColors.Control;
			highlightColor = SystemColors.Highlight;
			highlightTextColor = SystemColors.HighlightText;
			windowTextColor = SystemColors.WindowText;
			controlTextColor = SystemColors.ControlText;
			controlDarkColor = SystemColors.ControlDark;
			infoColor = SystemColors.Info;
			infoTextColor = SystemColors.InfoText;
			activeCaptionTextColor = SystemColors.ActiveCaptionText;
			activeCaptionColor = SystemColors.ActiveCaption;
			disabledColor = SystemColors.Control;
			grayTextColor = SystemColors.GrayText;
            menuTextColor = SystemColors.MenuText;
            menuColor = SystemColors.Menu;

			OnItemChanged();
		}
		
		[DefaultValue(VisualStyle.Office2003)]
        public VisualStyle VisualStyle
        {
            get
            {
                return this.visualStyle;
            }
            set
            {
                // Enum.IsDefined rejects values cast from integers outside the declared members,
                // for example (VisualStyle)99.
                if (! Enum.IsDefined(typeof(VisualStyle), value))
                    throw new InvalidEnumArgumentException();

                // Assigning the current value again sends no notification; every setter below
                // follows the same rule.
                if (this.visualStyle != value)
                {
                    this.visualStyle = value;
                    this.OnItemChanged();
                }
            }
        }

		/// <summary>
		/// Stores nothing itself: it converts to and from OfficeColorScheme member by member, and
		/// it is hidden from the designer and not serialized, so only the newer property is written
		/// out.
		/// </summary>
		[DefaultValue ( Office2007ColorScheme.Default )]
        [Obsolete("Office2007ColorScheme was replaced by OfficeColorScheme property"), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never),Browsable(false)]
        public Office2007ColorScheme Office2007ColorScheme
        {
            get
            {
                return CommonHelperFunctions.ConvertOffice2007ColorSchemeTo(OfficeColorScheme);
            }
            set
            {
                OfficeColorScheme = CommonHelperFunctions.ConvertOffice2007ColorSchemeFrom(value);
            }
        }

		[DefaultValue ( OfficeColorScheme.Default )]
        public OfficeColorScheme OfficeColorScheme
        {
            get
            {
                return this.officeColorScheme;
            }
            set
            {
                if (! Enum.IsDefined(typeof(OfficeColorScheme), value))
                    throw new InvalidEnumArgumentException();

                if (this.officeColorScheme != value)
                {
                    this.officeColorScheme = value;
                    this.OnItemChanged();
                }
            }
        }

		/// <summary>
		/// Forwards to OfficeCustomColor, so validation and notification are the same as there.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable (false), 
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Office2007CustomColor was replaced by OfficeCustomColor property.")]
		public Color Office2007CustomColor
		{
			get { return OfficeCustomColor; }
			set { OfficeCustomColor = value; }
		}
    
		/// <summary>
		/// Unlike the other colors, Color.Empty is accepted here and means no custom color; any
		/// other value must be fully opaque.
		/// </summary>
		public Color OfficeCustomColor
		{
			get { return officeCustomColor; }
			set 
            {
                if (! value.IsEmpty)
                    this.VerifyColor(value);
				if (officeCustomColor != value)
				{
					officeCustomColor = value;
					OnItemChanged();
				}
			}
		}
		
		/// <summary>
		/// Shared check for the color setters: it rejects Color.Empty and any alpha other than 255,
		/// for example a color with alpha 128.
		/// </summary>
		private void VerifyColor(Color color)
		{
			if (color.IsEmpty)
				throw new ArgumentException("Property color can not be set to an empty color.");
			if (color.A != 255)
				throw new ArgumentException("Property color can not be set to a transparent color.");
		}

		public Color MenuColor
		{
			get { return menuColor; }
			set 
			{ 
				VerifyColor(value);

				// Color equality also compares whether a color is a named system color, so
				// assigning an ARGB value equal to the current system color still counts as a
				// change.
				if (menuColor != value)
				{
					menuColor = value;
					OnItemChanged();
				}
			}
		}

		/// <summary>
		/// The designer calls this to decide whether to write the property; comparing with
		/// SystemColors.Menu means only colors that differ from the live system color are
		/// serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeMenuColor() 
		{ 
			return menuColor != SystemColors.Menu;  
		}

		/// <summary>
		/// Goes through the property setter, so validation and notification apply.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetMenuColor() 
		{ 
			MenuColor = SystemColors.Menu; 
		}

		public Color MenuTextColor
		{
			get { return menuTextColor; }
			set 
			{
				VerifyColor(value);

				if (menuTextColor != value)
				{
					menuTextColor = value;
					OnItemChanged();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeMenuTextColor() 
		{ 
			return menuTextColor != SystemColors.MenuText;  
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetMenuTextColor() 
		{ 
			MenuTextColor = SystemColors.MenuText; 
		}
		
		/// <summary>
		/// Defaults to the control system color, the same value ResetColors gives ControlColor.
		/// </summary>
		public Color DisabledColor
		{
			get { return disabledColor; }
			set 
			{ 
				VerifyColor(value);

				if (disabledColor != value)
				{
					disabledColor = value;
					OnItemChanged();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeDisabledColor() 
		{ 
			return disabledColor != SystemColors.Control;  
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetDisabledColor() 
		{ 
			DisabledColor = SystemColors.Control; 
		}

		public Color GrayTextColor
		{
			get { return grayTextColor; }
			set 
			{ 
				VerifyColor(value);

				if (grayTextColor != value)
				{
					grayTextColor = value;
					OnItemChanged();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeGrayTextColor() 
		{ 
			return grayTextColor != SystemColors.GrayText;  
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetGrayTextColor() 
		{ 
			GrayTextColor = SystemColors.GrayText; 
		}

		public Color ActiveCaptionColor
		{
			get { return activeCaptionColor; }
			set 
			{ 
				VerifyColor(value);

				if (activeCaptionColor != value)
				{
					activeCaptionColor = value;
					OnItemChanged();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeActiveCaptionColor() 
		{ 
			return activeCaptionColor != SystemColors.ActiveCaption;  
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetActiveCaptionColor() 
		{ 
			ActiveCaptionColor = SystemColors.ActiveCaption; 
		}

		public Color ActiveCaptionTextColor
		{
			get { return activeCaptionTextColor; }
			set 
			{ 
				VerifyColor(value);

				if (activeCaptionTextColor != value)
				{
					activeCaptionTextColor = value;
					OnItemChanged();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeActiveCaptionTextColor() 
		{ 
			return activeCaptionTextColor != SystemColors.ActiveCaptionText;  
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetActiveCaptionTextColor() 
		{ 
			ActiveCaptionTextColor = SystemColors.ActiveCaptionText; 
		}

		public Color WindowColor
		{
			get { return windowColor; }
			set 
			{ 
				VerifyColor(value);

				if (windowColor != value)
				{
					windowColor = value;
					OnItemChanged();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeWindowColor() 
		{ 
			return windowColor != SystemColors.Window;  
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetWindowColor() 
		{ 
			WindowColor = SystemColors.Window; 
		}
		
		public Color ControlColor
		{
			get { return controlColor; }
			set 
			{ 
				VerifyColor(value);

				if (controlColor != value)
				{
					controlColor = value;
					OnItemChanged();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeControlColor() 
		{ 
			return controlColor != SystemColors.Control;  
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetControlColor() 
		{ 
			ControlColor = SystemColors.Control; 
		}

		public Color HighlightTextColor
		{
			get { return highlightTextColor; }
			set 
			{ 
				VerifyColor(value);

				if (highlightTextColor != value)
				{
					highlightTextColor = value;
					OnItemChanged();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeHighlighTextColor() 
		{ 
			return highlightTextColor != SystemColors.HighlightText;  
		}

		private bool ShouldSerializeHighlightTextColor()
		{
			return ShouldSerializeHighlighTextColor();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetHighlightTextColor() 
		{ 
			HighlightTextColor = SystemColors.HighlightText; 
		}

		public Color WindowTextColor
		{
			get { return windowTextColor; }
			set 
			{ 
				VerifyColor(value);

				if (windowTextColor != value)
				{
					windowTextColor = value;
					OnItemChanged();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeWindowTextColor() 
		{ 
			return windowTextColor != SystemColors.WindowText;  
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetWindowTextColor() 
		{ 
			WindowTextColor = SystemColors.WindowText; 
		}

		public Color ControlTextColor
		{
			get { return controlTextColor; }
			set 
			{ 
				VerifyColor(value);

				if (controlTextColor != value)
				{
					controlTextColor = value;
					OnItemChanged();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeControlTextColor() 
		{ 
			return controlTextColor != SystemColors.ControlText;  
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetControlTextColor() 
		{ 
			ControlTextColor = SystemColors.ControlText; 
		}

		public Color ControlDarkColor
		{
			get { return controlDarkColor; }
			set 
			{ 
				VerifyColor(value);

				if (controlDarkColor != value)
				{
					controlDarkColor = value;
					OnItemChanged();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeControlDarkColor() 
		{ 
			return controlDarkColor != SystemColors.ControlDark;  
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetControlDarkColor() 
		{ 
			ControlDarkColor = SystemColors.ControlDark; 
		}

		public Color HighlightColor
		{
			get { return highlightColor; }
			set 
			{ 
				VerifyColor(value);

				if (highlightColor != value)
				{
					highlightColor = value;
					OnItemChanged();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeHighlightColor() 
		{ 
			return highlightColor != SystemColors.Highlight;  
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetHighlightColor() 
		{ 
			HighlightColor = SystemColors.Highlight; 
		}

		public Color InfoColor
		{
			get { return infoColor; }
			set 
			{ 
				VerifyColor(value);

				if (InfoColor != value)
				{
					infoColor = value;
					OnItemChanged();
				}
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeInfoColor()
        {
            return this.infoColor != SystemColors.Info;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetInfoColor()
        {
            this.InfoColor = SystemColors.Info;
        }

		public Color InfoTextColor
		{
			get { return infoTextColor; }
			set 
			{ 
				VerifyColor(value);

				if (infoTextColor != value)
				{
					infoTextColor = value;
					OnItemChanged();
				}
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeInfoTextColor()
        {
            return this.infoTextColor != SystemColors.InfoText;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetInfoTextColor()
        {
            this.InfoTextColor = SystemColors.InfoText;
        }
	
        /// <summary>
        /// Calls are not counted: a second BeginEdit has no extra effect, and the first EndEdit
        /// resumes notification.
        /// </summary>
        public void BeginEdit ()
        {
            this.loadingData = true;
        }

        /// <summary>
        /// Sends one notification even if nothing changed during the edit.
        /// </summary>
        public void EndEdit ()
        {
            this.loadingData = false;
            this.OnItemChanged();
        }

        /// <summary>
        /// SetColors turns this off, so a scheme built from a base color starts with themes
        /// disabled even though the default value is true.
        /// </summary>
        [DefaultValue(true)]
        public bool UseThemes
        {
            get { return this.useThemes; }
            set
            {
                if (this.useThemes != value)
                {
                    this.useThemes = value;
                    this.OnItemChanged();
                }
            }
        }
        
        /// <summary>
        /// Renaming sends no notification and is not checked against the collection; name
        /// uniqueness is enforced only when the scheme is inserted.
        /// </summary>
        public string Name
        {
            get { return this.schemeName; }
            set { this.schemeName = value; }
        }
	}
}
