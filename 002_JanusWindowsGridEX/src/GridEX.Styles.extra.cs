/*
 * Builds the grid's predefined display styles and holds the control-wide transparency defaults
 * that format styles fall back on when their own alpha settings are empty. InitializeStyles
 * creates one format style per predefined kind, each owned by this control, and the read-only
 * properties hand out those same instances so callers change them in place. The alpha properties
 * validate their input, store it and repaint only when the value actually changes. The two
 * internal getters resolve a back-color or fore-color mode that is left empty to the general
 * default mode, which its setter never lets become empty itself.
 */
using System;
using System.ComponentModel;
using Janus.Windows.GridEX.Internal;
namespace Janus.Windows.GridEX
{
    public partial class GridEX
    {
        /// <summary>
        /// Pairs each field with its own PredefinedStyle value and passes this as the owner. It
        /// must run before any style property below is read, because those getters return the
        /// fields directly and would return null otherwise. Calling it again replaces every
        /// instance, so references held by callers would no longer be the grid's styles.
        /// </summary>
        private void InitializeStyles()
        {
            this._rowFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.RowFormatStyle);
            this._headerFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.HeaderFormatStyle);
            this._alternateRowFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.AlternatingRowFormatStyle);
            this._groupByBoxFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.GroupByBoxFormatStyle);
            this._groupByBoxInfoFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.GroupByBoxInfoFormatStyle);
            this._groupRowFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.GroupRowFormatStyle);
            this._groupTotalRowFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.GroupTotalRowFormatStyle);
            this._totalRowFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.TotalRowFormatStyle);
            this._newRowFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.NewRowFormatStyle);
            this._previewRowFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.PreviewRowFormatStyle);
            this._selectedFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.SelectedFormatStyle);
            this._selectedInactiveFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.SelectedInactiveFormatStyle);
            this._cardCaptionFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.CardCaptionFormatStyle);
            this._cardColumnHeaderFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.CardColumnHeaderFormatStyle);
            this._filterRowFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.FilterRowFormatStyle);
            this._linkFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.LinkFormatStyle);
            this._rowWithErrorsFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.RowWithErrorsFormatStyle);
            this._tableHeaderFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.TableHeaderFormatStyle);

            // Created in the same way as the others; its getter below is the only one written on a
            // single line.
            this._focusCellFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.FocusCellFormatStyle);
        }

        /// <summary>
        /// Accepted range is -1 to 255 inclusive; -1 is also the designer default. Example: 128 is
        /// stored and repaints the control, while 256 or -2 throws before anything is stored.
        /// </summary>
        [DefaultValue(-1)]
        [Category("Predefined Styles")]
        [Description("Determines the default alpha level used in format styles with Alpha property empty.")]
        public int DefaultAlphaLevel
        {
            get { return this.defaultAlphaLevel; }
            set
            {
                // Checked before the equality test, so an out-of-range value throws even when
                // nothing would change.
                if (value < -1 || value > 255)
                    throw new ArgumentOutOfRangeException();

                // Setting the current value again is a no-op and causes no Invalidate, so
                // assigning repeatedly in a loop does not trigger repeated repaints.
                if (value != this.defaultAlphaLevel)
                {
                    this.defaultAlphaLevel = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// General fallback mode for format styles. It is also the value the back-color and
        /// fore-color getters below return when their own defaults are Empty, which is why Empty is
        /// refused here.
        /// </summary>
        [DefaultValue(AlphaMode.Opaque)]
        [Description("Determines the default AlphaMode used in format styles with AlphaMode empty.")]
        [Category("Predefined Styles")]
        public AlphaMode DefaultAlphaMode
        {
            get { return this.defaultAlphaMode; }
            set
            {
                // Enum.IsDefined rejects integers cast to AlphaMode that match no named member,
                // for example (AlphaMode)99, and throws before the Empty check runs.
                if (!Enum.IsDefined(typeof(AlphaMode), value))
                    throw new InvalidEnumArgumentException();

                // Empty is a defined member, so it gets past the first check and is refused
                // separately with InvalidOperationException rather than an argument exception.
                if (value == AlphaMode.Empty)
                    throw new InvalidOperationException(global::b.a("ᒭᓎᓏᓊᓞᓕᓝᒪᓕᓙᓑᓊᒶᓘᓍᓎᒉᓙᓛᓘᓙᓎᓛᓝᓢᒉᓌᓊᓗᒉᓗᓘᓝᒉᓋᓎᒉᓎᓖᓙᓝᓢ"));

                // As with DefaultAlphaLevel, only a real change stores the value and repaints.
                if (value != this.defaultAlphaMode)
                {
                    this.defaultAlphaMode = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Unlike DefaultAlphaMode, Empty is allowed here and is the designer default; it means
        /// GetDefaultBackColorAlphaMode defers to DefaultAlphaMode.
        /// </summary>
        [Category("Predefined Styles")]
        [DefaultValue(AlphaMode.Empty)]
        [Description("Determines the default BackColorAlphaMode used in format styles with BackColorAlphaMode empty.")]
        public AlphaMode DefaultBackColorAlphaMode
        {
            get { return this.defaultBackColorAlphaMode; }
            set
            {
                // Only undefined values are rejected; Empty passes because it is a defined member.
                if (!Enum.IsDefined(typeof(AlphaMode), value))
                    throw new InvalidEnumArgumentException();

                if (value != this.defaultBackColorAlphaMode)
                {
                    this.defaultBackColorAlphaMode = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Mirrors DefaultBackColorAlphaMode for text color: Empty is allowed and defers to
        /// DefaultAlphaMode through GetDefaultForeColorAlphaMode.
        /// </summary>
        [Category("Predefined Styles")]
        [Description("Determines the default ForeColorAlphaMode used in format styles with ForeColorAlphaMode empty.")]
        [DefaultValue(AlphaMode.Empty)]
        public AlphaMode DefaultForeColorAlphaMode
        {
            get { return this.defaultForeColorAlphaMode; }
            set
            {
                if (!Enum.IsDefined(typeof(AlphaMode), value))
                    throw new InvalidEnumArgumentException();

                if (value != this.defaultForeColorAlphaMode)
                {
                    this.defaultForeColorAlphaMode = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Resolves the back-color mode in two steps. Example: with DefaultBackColorAlphaMode Empty
        /// and DefaultAlphaMode Opaque the result is Opaque; once DefaultBackColorAlphaMode is set
        /// to any other member, that member wins whatever DefaultAlphaMode is.
        /// </summary>
        internal AlphaMode GetDefaultBackColorAlphaMode()
        {
            return this.defaultBackColorAlphaMode == AlphaMode.Empty
                ? this.defaultAlphaMode
                : this.defaultBackColorAlphaMode;
        }

        /// <summary>
        /// Same two-step resolution as the back-color getter, using the fore-color default instead.
        /// Because the setter of DefaultAlphaMode refuses Empty, an Empty result can come only from
        /// the field's starting value.
        /// </summary>
        internal AlphaMode GetDefaultForeColorAlphaMode()
        {
            return this.defaultForeColorAlphaMode == AlphaMode.Empty
                ? this.defaultAlphaMode
                : this.defaultForeColorAlphaMode;
        }

        /// <summary>
        /// Read-only: the property always hands back the instance made in InitializeStyles. Content
        /// serialization makes the designer write out the style's own settings instead of assigning
        /// a new object, which the missing setter would not allow anyway.
        /// </summary>
        [Description("Format settings used to draw rows with errors.")]
        [Category("Predefined Styles")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridEXFormatStyle RowWithErrorsFormatStyle
        {
            get
            {
                return this._rowWithErrorsFormatStyle;
            }
        }

        /// <summary>
        /// Returns the instance created for PredefinedStyle.LinkFormatStyle; changes made through
        /// it affect every link column drawn with this default.
        /// </summary>
        [Description("Format setting used to draw link columns.")]
        [Category("Predefined Styles")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridEXFormatStyle LinkFormatStyle
        {
            get
            {
                return this._linkFormatStyle;
            }
        }

        /// <summary>
        /// Kept apart from the row and selection styles; the getter returns the focus-cell instance
        /// without any extra logic.
        /// </summary>
        [Category("Predefined Styles")]
        [Description("Format settings used to draw the selected cell in a GridEX control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridEXFormatStyle FocusCellFormatStyle
        {
            get { return this._focusCellFormatStyle; }
        }

        /// <summary>
        /// Base style for ordinary row cells. Like every style here it is owned by this control,
        /// since InitializeStyles passed this to its constructor.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("Predefined Styles")]
        [Description("Format settings used to draw cells in grid rows.")]
        public GridEXFormatStyle RowFormatStyle
        {
            get
            {
                return this._rowFormatStyle;
            }
        }

        [Description("Format settings used to draw column and row headers.")]
        [Category("Predefined Styles")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridEXFormatStyle HeaderFormatStyle
        {
            get
            {
                return this._headerFormatStyle;
            }
        }

        /// <summary>
        /// Returns the table-header instance; callers change it in place because there is no
        /// setter.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("Predefined Styles")]
        [Description("Format settings used to draw table headers.")]
        public GridEXFormatStyle TableHeaderFormatStyle
        {
            get
            {
                return this._tableHeaderFormatStyle;
            }
        }

        /// <summary>
        /// The field is named _alternateRowFormatStyle while the property and its PredefinedStyle
        /// value use the word Alternating; both refer to the same object.
        /// </summary>
        [Category("Predefined Styles")]
        [Description("Format settings used to draw every other row when AlternatingRows property is true.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridEXFormatStyle AlternatingRowFormatStyle
        {
            get
            {
                return this._alternateRowFormatStyle;
            }
        }

        [Description("Format settings used to draw every the 'Group By Box'.")]
        [Category("Predefined Styles")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridEXFormatStyle GroupByBoxFormatStyle
        {
            get
            {
                return this._groupByBoxFormatStyle;
            }
        }

        /// <summary>
        /// Separate from GroupByBoxFormatStyle, so the info text box can be styled independently of
        /// the box around it.
        /// </summary>
        [Category("Predefined Styles")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Format settings used to draw the box with the info text in the 'Group By Box'.")]
        public GridEXFormatStyle GroupByBoxInfoFormatStyle
        {
            get
            {
                return this._groupByBoxInfoFormatStyle;
            }
        }

        [Category("Predefined Styles")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Format setting used to draw group header rows.")]
        public GridEXFormatStyle GroupRowFormatStyle
        {
            get
            {
                return this._groupRowFormatStyle;
            }
        }

        /// <summary>
        /// Group total rows have their own instance, distinct from TotalRowFormatStyle below.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Format settings used to draw group total rows.")]
        [Category("Predefined Styles")]
        public GridEXFormatStyle GroupTotalRowFormatStyle
        {
            get
            {
                return this._groupTotalRowFormatStyle;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Format settings used to draw cells in total rows.")]
        [Category("Predefined Styles")]
        public GridEXFormatStyle TotalRowFormatStyle
        {
            get
            {
                return this._totalRowFormatStyle;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Format settings used to draw cells in the new row at the top of the control.")]
        [Category("Predefined Styles")]
        public GridEXFormatStyle NewRowFormatStyle
        {
            get
            {
                return this._newRowFormatStyle;
            }
        }

        [Category("Predefined Styles")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("format settings used to draw preview rows.")]
        public GridEXFormatStyle PreviewRowFormatStyle
        {
            get
            {
                return this._previewRowFormatStyle;
            }
        }

        /// <summary>
        /// The selected and inactive-selected styles are two separate instances, so changing one
        /// has no effect on the other.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("Predefined Styles")]
        [Description("Format settings used to draw selected rows.")]
        public GridEXFormatStyle SelectedFormatStyle
        {
            get
            {
                return this._selectedFormatStyle;
            }
        }

        [Category("Predefined Styles")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Format settings used to draw selected rows when GridEX control is not focused.")]
        public GridEXFormatStyle SelectedInactiveFormatStyle
        {
            get
            {
                return this._selectedInactiveFormatStyle;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("Predefined Styles")]
        [Description("Format settings used to draw captions in cards.")]
        public GridEXFormatStyle CardCaptionFormatStyle
        {
            get
            {
                return this._cardCaptionFormatStyle;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Format settings used to draw column headers in cards.")]
        [Category("Predefined Styles")]
        public GridEXFormatStyle CardColumnHeaderFormatStyle
        {
            get
            {
                return this._cardColumnHeaderFormatStyle;
            }
        }

        /// <summary>
        /// The last of the predefined style getters; like the others it cannot return a different
        /// object than the one created at initialization.
        /// </summary>
        [Category("Predefined Styles")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Format settings used to draw cells in the filter row.")]
        public GridEXFormatStyle FilterRowFormatStyle
        {
            get
            {
                return this._filterRowFormatStyle;
            }
        }

    }
}
