/*
 * Stores one tier of the TimeLine's time header: how many units of which TimeLineInterval each
 * label covers, plus a font, a custom date format and a format style that is created on first use.
 * The Count and Interval setters store the candidate value and ask the owning TimeLine to validate
 * all its tiers. On success they mark the tier for redraw through InvalidateTier; on failure they
 * roll back and throw. ResetDisplay and ApplyDisplay snapshot and restore count and interval as a
 * pair. Bounds, label size and focus are written by the control and only stored here, and XML
 * layout serialization writes only values that differ from their defaults.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Resources;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Represents a time interval used to split the visible time in units.
	/// </summary>
	[TypeConverter("System.ComponentModel.ExpandableObjectConverter")]
	public class Timescale : IJanusXmlLayoutsSupport
	{
        #region Private Members

		#region Default appearance
		/// <summary>
		/// Created on the first read of FormatStyle and null until then, which Serialize and
		/// ShouldSerialize treat as nothing to save.
		/// </summary>
		private TimeLineFormatStyle formatStyle;
		private Font defaultFont;
		/// <summary>
		/// Explicitly set font; while it is null the Font getter returns defaultFont instead.
		/// </summary>
		private Font font;
		/// <summary>
		/// The interval ResetInterval returns to, and the value Interval is compared against to
		/// decide whether it is serialized.
		/// </summary>
		private TimeLineInterval defaultInterval = TimeLineInterval.Month;
		private int count = 1;
		private string customFormat = "";
        #endregion
        #region Current appearance
		private bool updateFormatStyle;
		private Rectangle labelBounds = Rectangle.Empty;
		private int labelLength;
		private bool invalidate = true;
		/// <summary>
		/// displayCount and savedInterval are snapshot slots: ResetDisplay fills them from count
		/// and displayInterval, and ApplyDisplay copies them back.
		/// </summary>
		private int displayCount = 1;
		private TimeLineInterval displayInterval;
		private TimeLineInterval savedInterval;
		#endregion
		private TimeLine timeLine;
		private Rectangle bounds = Rectangle.Empty;
		private int height;
		private bool hasFocus;
        #endregion

		/// <summary>
		/// The tier starts at the default interval. timeLine may be null, in which case constraint
		/// checks always pass and no change notification is sent.
		/// </summary>
		internal Timescale(TimeLine timeLine, Font defaultFont, TimeLineInterval defaultInterval)
		{
			this.timeLine = timeLine;
			this.defaultFont = defaultFont; 
			this.defaultInterval = defaultInterval;
			this.displayInterval = defaultInterval;
		}

        #region Public Members
		/// <summary>
		/// Specifies the frequency of unit labels on the timescale. 
		/// </summary>
		[DefaultValue(1)]
        [Description("Specifies the frequency of unit labels on the timescale.")]
		public int Count
		{
			get{ return count; }
			set 
			{
                // Zero or negative counts are rejected before any state changes.
                if (value < 1) throw new ArgumentException();
				if (count != value)
				{
					// The new count is stored before CheckContraints because the check reads the
					// control's tiers. On failure the old count is restored, so a rejected value
					// never stays, and then ArgumentException is thrown.
					int oldCount = count;
					count = value;
					if (CheckContraints()) 
						InvalidateTier(); 
					else 
					{
						count = oldCount;
						throw new ArgumentException(Strings.InvalidTimescaleTier);
					}
				}
			}
		}

		/// <summary>
		/// Indicates the custom date-time format string for this timescale (see <see cref="System.Globalization.DateTimeFormatInfo.GetAllDateTimePatterns(char)"/>)
		/// </summary>
		[DefaultValue("")]
        [Description("Indicates the custom date-time format string for this timescale")]
        public string CustomFormat
		{
			get{ return this.customFormat; }
			set
			{
				if (customFormat!=value)
				{
					// Null is stored as an empty string, so the Length checks in Serialize and
					// ShouldSerialize never see null.
					customFormat = value ?? "";
					InvalidateTier();
				}
			}
		}

		/// <summary>
		/// Represents the TimeLineFormatStyle used to draw this Timescale in the TimeLine control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Represents the TimeLineFormatStyle used to draw this Timescale in the TimeLine control.")]
		public TimeLineFormatStyle FormatStyle
		{
			get
			{ 
                // Created against the owning control, cast to IFormatStyleOwner, with no
                // predefined style.
                if (formatStyle == null)
					formatStyle = new TimeLineFormatStyle((IFormatStyleOwner)timeLine, PredefinedStyle.None);
				return formatStyle;
			}
		}

		/// <summary>
		/// Represents the font of the text displayed by the timescale.
		/// </summary>
        [Description("Represents the font of the text displayed by the timescale.")]
		public Font Font
		{
			get
			{
				if (font == null)
					return defaultFont;
				return font; 
			}
			set
			{
				if (font != value)
				{
					font = value;
					InvalidateTier();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeFont()
		{
			// True only for an explicitly set font, so the inherited default font is not written
			// out.
			return (this.font != null);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetFont()
		{
			// Going through the setter clears the explicit font and calls InvalidateTier, after
			// which Font returns defaultFont.
			Font = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeInterval()
		{
			// Interval is serialized only when it differs from the default given at construction.
			return (this.displayInterval != this.defaultInterval);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetInterval()
		{
			Interval = defaultInterval;
		}

		/// <summary>
		/// Specifies the time interval in which the timescale is divided.
		/// </summary>
		[Localizable(true)]
        [Description("Specifies the time interval in which the timescale is divided.")]
		public TimeLineInterval Interval
		{
			get{ return displayInterval; }
			set 
			{
				// Values outside TimeLineInterval, such as a cast integer with no matching member,
				// throw InvalidEnumArgumentException before anything changes.
				if (!Enum.IsDefined(typeof(TimeLineInterval), value)) throw new InvalidEnumArgumentException();
				if (displayInterval != value)
				{
					// Follows the same store, validate and roll-back sequence as Count.
					TimeLineInterval oldInterval = displayInterval;
					displayInterval = value;
					if (CheckContraints()) 
						InvalidateTier(); 
					else 
					{
						displayInterval = oldInterval;
						throw new ArgumentException(Strings.InvalidTimescaleTier);
					}
				}
			}
		}
        #endregion

        #region Private Members
		internal bool NeedsRecalc
		{
			get { return updateFormatStyle; }
			set{ updateFormatStyle = value; }
		}

		internal Rectangle LabelBounds
		{
			get { return labelBounds; }
			set { labelBounds = value; }
		}

		internal int LabelLength
		{
			get { return labelLength; }
			set { labelLength = value; }
		}

		internal bool IsValid
		{
			get { return invalidate; }
			set { invalidate = value; }
		}

		/// <summary>
		/// Bounds of the tier's band in the control's header, set by the control's layout pass.
		/// </summary>
		internal Rectangle Bounds
		{
			get { return bounds; }
			set { bounds = value; }
		}

		/// <summary>
		/// Height of the tier's band; zero for a tier that is not shown.
		/// </summary>
		internal int Height
		{
			get { return height; }
			set { height = value; }
		}

		/// <summary>
		/// True while the tier is the focused zone of the control; the selected range is drawn on it.
		/// </summary>
		internal bool HasFocus
		{
			get { return hasFocus; }
			set { hasFocus = value; }
		}

		/// <summary>
		/// Flags the tier for recalculation and tells the owning control, if there is one, that a
		/// timescale changed.
		/// </summary>
		private void InvalidateTier()
		{
			invalidate = true;
			if (timeLine != null) timeLine.OnTimescaleChanged();
		}
		/// <summary>
		/// Without an owning control any value is accepted. Otherwise the result depends on the
		/// control's whole TimescaleTiers set, not only on this tier.
		/// </summary>
		private bool CheckContraints()
		{
			if (timeLine == null) return true;
			return timeLine.IsValidTimescaleTiers(timeLine.TimescaleTiers);
		}

        #endregion

        #region Internal methods
		/// <summary>
		/// Copies the current count and interval into the snapshot slots. Pair it with
		/// ApplyDisplay, which otherwise copies back whatever the slots last held.
		/// </summary>
		internal void ResetDisplay()
		{
			displayCount = count;
			savedInterval = displayInterval;
		}
		/// <summary>
		/// Restores both values directly into the fields and bypasses the setters, so no constraint
		/// check or invalidation happens here.
		/// </summary>
		internal void ApplyDisplay()
		{
			count = displayCount;
			displayInterval = savedInterval;
		}
		#endregion

        #region Serialization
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
        /// Each value is written only when it differs from its default, which matches
        /// ShouldSerialize.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            if (this.count != 1)
                info.AddValue("Count", this.count);
            if (this.customFormat.Length > 0)
                info.AddValue("CustomFormat", this.customFormat);
            if (this.font != null)
                info.AddValue("Font", this.font);
            if (this.displayInterval != this.defaultInterval)
                info.AddValue("Interval", this.displayInterval);
            if (this.formatStyle != null && this.formatStyle.ShouldSerialize())
                info.AddValue("FormatStyle", this.formatStyle);

        }
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            // Missing entries fall back to the same defaults that Serialize omits. Fields are
            // assigned directly, so no validation or InvalidateTier call runs.
            this.count = (int)JanusLayoutReader.GetPropertyValue(info, "Count", typeof(int), 1);
            this.customFormat = (string)JanusLayoutReader.GetPropertyValue(info, "CustomFormat", typeof(string), "");
            object o = JanusLayoutReader.GetPropertyValue(info, "Font", typeof(Font), null);
            if (o != null) this.font = (Font)o;
            else this.font = null;
            this.displayInterval = (TimeLineInterval)JanusLayoutReader.GetPropertyValue(info, "Interval", typeof(TimeLineInterval), this.defaultInterval);
            // Reading FormatStyle creates the style if needed, so the stored values have an object
            // to load into.
            info.DeserializeObject("FormatStyle", this.FormatStyle);
        }

        /// <summary>
        /// True when Serialize would write any value; the checks mirror it one for one.
        /// </summary>
        internal bool ShouldSerialize()
        {
            if (count != 1) return true;
            if (this.customFormat.Length>0) return true;
            if (font != null) return true;
            if (this.displayInterval != defaultInterval) return true;
            if (this.formatStyle != null && this.formatStyle.ShouldSerialize()) return true;
            return false;
        }
        #endregion
    }
}
