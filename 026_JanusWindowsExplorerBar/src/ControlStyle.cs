/*
 * Holds the colors, blend weights and button appearance used to paint a scroll bar's buttons and
 * arrows, and lazily builds and caches the GDI+ brushes and pens drawn from them. Public color
 * properties keep Color.Empty to mean unset and then fall back to the attached color scheme or to
 * system colors, while four shading colors are derived from ControlColor whenever it changes. A
 * setter that changes a value disposes the affected cached brushes and pens and asks the owner to
 * repaint, and the getters recreate them on next use. The draw methods pick borders, fills and
 * arrow pens from this state, and the layout methods save only non-default values and restore them
 * with the same defaults.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using br = Janus.Windows.Common.Layouts;
using cm = Janus.Windows.Common;
using rr = Janus.Windows.Common.Layouts.JanusLayoutReader;
using wf = System.Windows.Forms;

namespace Janus.Windows.ExplorerBar
{
    /// <summary>
    /// Represents the style of a control using ExplorerBar.
    /// </summary>
    [TypeConverter("System.ComponentModel.ExpandableObjectConverter")]
    public class ControlStyle : br.IJanusXmlLayoutsSupport
    {
        #region IJanusXmlLayoutsSupport Members

        /// <summary>
        /// Layout support reports this style as a single object, not a collection, with no
        /// identifier and no collection element name.
        /// </summary>
        string br.IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        bool br.IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }

        string br.IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return null; }
        }

        /// <summary>
        /// Reads each stored setting and falls back to the same defaults as the field initializers
        /// when an entry is absent. Values go straight into the fields, so the enum check and the 0
        /// to 1 range checks in the public setters do not apply to what is read here.
        /// </summary>
        void br.IJanusXmlLayoutsSupport.Deserialize(br.JanusLayoutReader info)
        {
            buttonAppearance = (ScrollBarAppearance) rr.GetPropertyValue(info, "ButtonAppearance", typeof (ScrollBarAppearance),
                                                           ScrollBarAppearance.Light3D);
            controlColor = (Color) rr.GetPropertyValue(info, "ControlColor", typeof (Color), Color.Empty);
            controlTextColor = (Color) rr.GetPropertyValue(info, "ControlTextColor", typeof (Color), Color.Empty);
            hoverBaseColor = (Color) rr.GetPropertyValue(info, "HoverBaseColor", typeof (Color), Color.Empty);
            hoverBlendColor = (Color) rr.GetPropertyValue(info, "HoverBlendColor", typeof (Color), Color.Empty);
            scrollBarColor = (Color) rr.GetPropertyValue(info, "ScrollBarColor", typeof (Color), Color.Empty);
            hoverBlend = (float) rr.GetPropertyValue(info, "HoverBlend", typeof (float), .667f);
            hoverSelectedBlend = (float) rr.GetPropertyValue(info, "HoverSelectedBlend", typeof (float), .5f);
            
            // Rebuilding happens once, after all fields are loaded. OnControlColorChanged also
            // re-derives the four shading colors and resets the scroll bar brush, which covers the
            // loaded scrollBarColor. The hover handler drops the blended brushes so they pick up
            // the loaded blends.
            OnControlColorChanged();
            OnControlTextColorChanged();
            OnHoverColorsChanged();
        }

        /// <summary>
        /// Writes only values that differ from their defaults, matching ShouldSerialize; an empty
        /// color means use the fallback and is left out. The literals .667f and .5f must stay equal
        /// to those in the field initializers, Deserialize, ShouldSerialize, Reset and the
        /// DefaultValue attributes.
        /// </summary>
        void br.IJanusXmlLayoutsSupport.Serialize(br.JanusLayoutWriter info)
        {
            if (buttonAppearance != ScrollBarAppearance.Light3D) info.AddValue("ButtonAppearance", buttonAppearance);
            if (!controlColor.IsEmpty) info.AddValue("ControlColor", controlColor);
            if (!controlTextColor.IsEmpty) info.AddValue("ControlTextColor", controlTextColor);
            if (!hoverBaseColor.IsEmpty) info.AddValue("HoverBaseColor", hoverBaseColor);
            if (!hoverBlendColor.IsEmpty) info.AddValue("HoverBlendColor", hoverBlendColor);
            if (!scrollBarColor.IsEmpty) info.AddValue("ScrollBarColor", scrollBarColor);
            if (hoverBlend != .667f) info.AddValue("HoverBlend", hoverBlend);
            if (hoverSelectedBlend != .5f) info.AddValue("HoverSelectedBlend", hoverSelectedBlend);
        }

        #endregion

        /// <summary>
        /// Color.Empty in the public color fields means unset; the property getters then substitute
        /// a scheme or system color.
        /// </summary>
        private ScrollBarAppearance buttonAppearance = ScrollBarAppearance.Light3D;
        private Color controlColor = Color.Empty;
        private Color controlTextColor = Color.Empty;
        /// <summary>
        /// The shading colors below start as system colors and are recomputed by
        /// OnControlColorChanged; they have no public setters and are not saved in layouts.
        /// </summary>
        private Color windowFrameColor = SystemColors.WindowFrame;
        private Color scrollBarColor = Color.Empty;
        private Color controlLightColor = SystemColors.ControlLight;
        private Color controlLightLightColor = SystemColors.ControlLightLight;
        private Color controlDarkColor = SystemColors.ControlDark;
        private Color controlDarkDarkColor = SystemColors.ControlDarkDark;
        private Color hoverBaseColor = Color.Empty;
        private Color hoverBlendColor = Color.Empty;
        /// <summary>
        /// Weights passed to HelperFunctions.BlendColors for the hover and pressed-hover fills; the
        /// public setters keep them within 0 to 1.
        /// </summary>
        private float hoverBlend = .667f;
        private float hoverSelectedBlend = .5f;
        /// <summary>
        /// Cached GDI+ objects. Each is null until its getter first creates it and is set back to
        /// null after being disposed, so a null field means rebuild on next use.
        /// </summary>
        private Brush controlBrush, controlTextBrush, scrollBarBrush, controlLightLightBrush, controlDarkBrush, hoverBrush, hoverSelectedBrush;
        private Pen controlTextPen, windowFramePen, controlLightPen, controlLightLightPen, controlDarkPen, controlDarkDarkPen, hoverPen;
        private bool useVisualStyles = true;
        /// <summary>
        /// Receives Invalidate calls after changes; DisposeResources clears it, and the flat and
        /// pop-up button drawing checks it to choose a border pen.
        /// </summary>
        internal IControlStyleOwner owner;

        /// <summary>
        /// When non-null, supplies the fallback for every public color left empty; it is set
        /// through SetColorScheme so that cached resources are rebuilt.
        /// </summary>
        internal cm.JanusColorScheme colorScheme;

        internal ControlStyle(IControlStyleOwner owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Disposes every cached brush and pen and clears the owner. Each field is nulled after
        /// disposal, so a later property read creates a fresh object instead of handing out a
        /// disposed one, and later changes no longer invalidate anything.
        /// </summary>
        internal void DisposeResources()
        {
            if (controlBrush != null)
            {
                controlBrush.Dispose();
                controlBrush = null;
            }

            if (controlDarkBrush != null)
            {
                controlDarkBrush.Dispose();
                controlDarkBrush = null;
            }

            if (controlDarkDarkPen != null)
            {
                controlDarkDarkPen.Dispose();
                controlDarkDarkPen = null;
            }

            if (controlDarkPen != null)
            {
                controlDarkPen.Dispose();
                controlDarkPen = null;
            }

            if (controlLightLightBrush != null)
            {
                controlLightLightBrush.Dispose();
                controlLightLightBrush = null;
            }

            if (controlLightLightPen != null)
            {
                controlLightLightPen.Dispose();
                controlLightLightPen = null;
            }

            if (controlLightPen != null)
            {
                controlLightPen.Dispose();
                controlLightPen = null;
            }

            if (controlTextBrush != null)
            {
                controlTextBrush.Dispose();
                controlTextBrush = null;
            }

            if (controlTextPen != null)
            {
                controlTextPen.Dispose();
                controlTextPen = null;
            }

            if (hoverBrush != null)
            {
                hoverBrush.Dispose();
                hoverBrush = null;
            }

            if (hoverPen != null)
            {
                hoverPen.Dispose();
                hoverPen = null;
            }

            if (hoverSelectedBrush != null)
            {
                hoverSelectedBrush.Dispose();
                hoverSelectedBrush = null;
            }

            if (scrollBarBrush != null)
            {
                scrollBarBrush.Dispose();
                scrollBarBrush = null;
            }

            if (windowFramePen != null)
            {
                windowFramePen.Dispose();
                windowFramePen = null;
            }

            owner = null;
        }

        /// <summary>
        /// Null-checked because DisposeResources clears owner and the constructor may receive null.
        /// </summary>
        private void InvalidateOwner()
        {
            if (owner != null) owner.Invalidate();
        }

        /// <summary>
        /// True when any setting differs from its default, checking the same fields that Serialize
        /// writes.
        /// </summary>
        internal bool ShouldSerialize()
        {
            // Blend values are compared exactly against the same float literals that initialize
            // them, so only an actual change counts.
            if (buttonAppearance != ScrollBarAppearance.Light3D) return true;
            if (hoverBlend != .667f) return true;
            if (hoverSelectedBlend != .5f) return true;

            return ShouldSerializeControlColor() ||
                   ShouldSerializeControlTextColor() ||
                   ShouldSerializeHoverBaseColor() ||
                   ShouldSerializeScrollBarColor() ||
                   ShouldSerializeHoverBlendColor();
        }

        ///<exclude/>
        ///<summary>
        ///Resets the style to the default values.
        ///</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Reset()
        {
            // The appearance and blend fields are assigned directly. The Reset calls below go
            // through the property setters, which rebuild cached resources and invalidate only
            // when a stored color actually changes to empty.
            buttonAppearance = ScrollBarAppearance.Light3D;

            hoverBlend = .667f;
            hoverSelectedBlend = .5f;

            ResetControlColor();
            ResetControlTextColor();
            ResetHoverBaseColor();
            ResetScrollBarColor();
            ResetHoverBlendColor();
        }

        #region Public Properties

        ///<summary>
        ///Determines the appearance of the buttons of the scroll bar.
        ///</summary>
        [Description("Determines the appearance of the buttons of the scroll bar.")]
        [DefaultValue(ScrollBarAppearance.Light3D)]
        public ScrollBarAppearance ButtonAppearance
        {
            get { return buttonAppearance; }
            set
            {
                // Rejects integers cast to the enum that name no member, for example
                // (ScrollBarAppearance)99, with InvalidEnumArgumentException before anything
                // changes.
                if (!Enum.IsDefined(typeof (ScrollBarAppearance), value)) throw new InvalidEnumArgumentException();

                // Only a real change triggers a repaint, so assigning the current value does
                // nothing.
                if (value != buttonAppearance)
                {
                    buttonAppearance = value;
                    InvalidateOwner();
                }
            }
        }

        ///<summary>
        ///Specifies the background color of the buttons of the scroll bar.
        ///</summary>
        [Description("Specifies the background color of the buttons of the scroll bar.")]
        public Color ControlColor
        {
            // An empty stored color falls back to the scheme's ControlColor, or to
            // SystemColors.Control when no scheme is attached.
            get { return controlColor.IsEmpty ? (colorScheme != null ? colorScheme.ControlColor : SystemColors.Control) : controlColor; }
            set
            {
                // Compares against the stored field, not the resolved color, so setting
                // Color.Empty after a color was set reverts to the fallback and still runs the
                // change handler.
                if (value != controlColor)
                {
                    controlColor = value;
                    OnControlColorChanged();
                }
            }
        }

        ///<summary>
        ///Resets the ControlColor property to its default value.
        ///</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetControlColor()
        {
            ControlColor = Color.Empty;
        }

        ///<summary>
        ///Determines if the ControlColor property changed form its default value.
        ///</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeControlColor()
        {
            return !controlColor.IsEmpty;
        }

        /// <summary>
        /// Drops the cached control brush, derives the four shading colors from the resolved
        /// ControlColor, resets the scroll bar brush and repaints. Setting each shading property
        /// runs that property's own handler, which disposes its matching pens and brushes.
        /// </summary>
        private void OnControlColorChanged()
        {
            if (controlBrush != null)
            {
                controlBrush.Dispose();
                controlBrush = null;
            }

            // For the plain system backgrounds the stock system shading colors are used; any other
            // color gets shades computed by ControlPaint from ControlColor. For example, with no
            // scheme and ControlColor unset, the getter returns SystemColors.Control and this
            // branch is taken.
            if (ControlColor == SystemColors.Control ||
                ControlColor == SystemColors.Window)
            {
                ControlDarkColor = SystemColors.ControlDark;
                ControlDarkDarkColor = SystemColors.ControlDarkDark;
                ControlLightColor = SystemColors.ControlLight;
                ControlLightLightColor = SystemColors.ControlLightLight;
            }
            else
            {
                ControlDarkColor = wf.ControlPaint.Dark(ControlColor, 0.0F);
                ControlDarkDarkColor = wf.ControlPaint.DarkDark(ControlColor);
                ControlLightColor = wf.ControlPaint.Light(ControlColor, 0.0F);
                ControlLightLightColor = wf.ControlPaint.LightLight(ControlColor);
            }
            // The scroll bar brush may be a checker pattern built from ControlColor, so it is
            // rebuilt even when ScrollBarColor itself is unchanged.
            OnScrollBarColorChanged();

            InvalidateOwner();
        }

        /// <summary>
        /// Created from the resolved ControlColor on first read and reused until
        /// OnControlColorChanged disposes it.
        /// </summary>
        internal Brush ControlBrush
        {
            get
            {
                if (controlBrush == null)
                {
                    controlBrush = new SolidBrush(ControlColor);
                }

                return controlBrush;
            }
        }

        ///<summary>
        ///Specifies the foreground color of the buttons of the scroll bar.
        ///</summary>
        [Description("Specifies the foreground color of the buttons of the scroll bar.")]
        public Color ControlTextColor
        {
            // Falls back to the scheme's ControlTextColor, or to SystemColors.ControlText without
            // a scheme.
            get { return controlTextColor.IsEmpty ? (colorScheme != null ? colorScheme.ControlTextColor : SystemColors.ControlText) : controlTextColor; }
            set
            {
                if (controlTextColor != value)
                {
                    controlTextColor = value;
                    OnControlTextColorChanged();
                }
            }
        }

        ///<summary>
        ///Resets the ControlTextColor property to its default value.
        ///</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetControlTextColor()
        {
            ControlTextColor = Color.Empty;
        }

        ///<summary>
        ///Determines if the ControlTextColor property changed form its default value.
        ///</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeControlTextColor()
        {
            return !controlTextColor.IsEmpty;
        }

        /// <summary>
        /// Disposes both text resources so the next ControlTextBrush or ControlTextPen read uses
        /// the new color.
        /// </summary>
        private void OnControlTextColorChanged()
        {
            if (controlTextBrush != null)
            {
                controlTextBrush.Dispose();
                controlTextBrush = null;
            }

            if (controlTextPen != null)
            {
                controlTextPen.Dispose();
                controlTextPen = null;
            }

            InvalidateOwner();
        }

        internal Brush ControlTextBrush
        {
            get
            {
                if (controlTextBrush == null)
                {
                    controlTextBrush = new SolidBrush(ControlTextColor);
                }

                return controlTextBrush;
            }
        }

        internal Pen ControlTextPen
        {
            get
            {
                if (controlTextPen == null)
                {
                    controlTextPen = new Pen(ControlTextColor);
                }

                return controlTextPen;
            }
        }

        /// <summary>
        /// Not derived from ControlColor and not saved; changing it only replaces the frame pen and
        /// repaints.
        /// </summary>
        internal Color WindowFrameColor
        {
            get { return windowFrameColor; }
            set
            {
                if (windowFrameColor != value)
                {
                    windowFrameColor = value;
                    if (windowFramePen != null)
                    {
                        windowFramePen.Dispose();
                        windowFramePen = null;
                    }

                    InvalidateOwner();
                }
            }
        }

        internal Pen WindowFramePen
        {
            get
            {
                if (windowFramePen == null)
                {
                    windowFramePen = new Pen(windowFrameColor);
                }

                return windowFramePen;
            }
        }

        ///<summary>
        ///Represents the background color of the scroll bar.
        ///</summary>
        [Description("Represents the background color of the scroll bar.")]
        public Color ScrollBarColor
        {
            // When unset, falls back to the scheme's ControlColor rather than a separate scroll
            // bar color, or to SystemColors.ScrollBar without a scheme.
            get { return scrollBarColor.IsEmpty ? (colorScheme != null ? colorScheme.ControlColor : SystemColors.ScrollBar) : scrollBarColor; }
            set
            {
                if (scrollBarColor != value)
                {
                    scrollBarColor = value;
                    OnScrollBarColorChanged();
                }
            }
        }

        ///<summary>
        ///Resets the ScrollBarColor property to its default value.
        ///</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetScrollBarColor()
        {
            ScrollBarColor = Color.Empty;
        }

        ///<summary>
        ///Determines if the ScrollBarColor property changed form its default value.
        ///</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeScrollBarColor()
        {
            return !scrollBarColor.IsEmpty;
        }

        /// <summary>
        /// Built on first read and cached until ResetScrollBarBrush disposes it.
        /// </summary>
        internal Brush ScrollBarBrush
        {
            get
            {
                if (scrollBarBrush == null)
                {
                    // A checker pattern is used when the scroll bar color has the same ARGB value
                    // as ControlColor or equals SystemColors.ScrollBar. ToArgb compares channel
                    // values only, so a named and an unnamed color with equal channels match. With
                    // a scheme attached and both colors unset, both resolve to the scheme's
                    // ControlColor and this branch is taken.
                    if (ScrollBarColor.ToArgb() == ControlColor.ToArgb() || ScrollBarColor.Equals(SystemColors.ScrollBar))
                    {
                        // Fills an 8 by 8 bitmap in two passes. Even columns get ControlColor on
                        // even rows and the light-light color on odd rows, odd columns the
                        // reverse, so neighbours alternate: (0,0) is ControlColor, (1,0) and (0,1)
                        // are light-light, and (1,1) is ControlColor.
                        var img = new Bitmap(8, 8);
                        for (int i = 0; i < img.Width; i += 2)
                        {
                            for (int j = 0; j < img.Height; j++)
                            {
                                // An exception from SetPixel is swallowed and that pixel keeps its
                                // previous value.
                                try
                                {
                                    if (j % 2 == 0)
                                    {
                                        img.SetPixel(i, j, ControlColor);
                                    }
                                    else
                                    {
                                        img.SetPixel(i, j, controlLightLightColor);
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }

                        for (int i = 1; i < img.Width; i += 2)
                        {
                            for (int j = 0; j < img.Height; j++)
                            {
                                try
                                {
                                    if (j % 2 == 0)
                                    {
                                        img.SetPixel(i, j, controlLightLightColor);
                                    }
                                    else
                                    {
                                        img.SetPixel(i, j, ControlColor);
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }

                        // The bitmap is disposed right after the texture brush is made from it;
                        // only the brush is kept in the cache.
                        scrollBarBrush = new TextureBrush(img);

                        img.Dispose();
                        img = null;
                    }
                    else
                    {
                        // Any other color gives a plain solid fill of the resolved ScrollBarColor.
                        scrollBarBrush = new SolidBrush(ScrollBarColor);
                    }
                }

                return scrollBarBrush;
            }
        }

        /// <summary>
        /// Called when ScrollBarColor, ControlColor, the light-light color or the dark-dark color
        /// changes; the next ScrollBarBrush read rebuilds the brush.
        /// </summary>
        private void OnScrollBarColorChanged()
        {
            ResetScrollBarBrush();
            InvalidateOwner();
        }

        /// <summary>
        /// Internal so other code can force the brush to be rebuilt on its next read.
        /// </summary>
        internal void ResetScrollBarBrush()
        {
            if (scrollBarBrush != null)
            {
                scrollBarBrush.Dispose();
                scrollBarBrush = null;
            }
        }

        /// <summary>
        /// Written by OnControlColorChanged; its handler drops only the light pen, since no brush
        /// or checker pattern here uses this color.
        /// </summary>
        internal Color ControlLightColor
        {
            get { return controlLightColor; }
            set
            {
                if (controlLightColor != value)
                {
                    controlLightColor = value;
                    OnControlLightColorChanged();
                }
            }
        }

        internal Pen ControlLightPen
        {
            get
            {
                if (controlLightPen == null)
                {
                    controlLightPen = new Pen(controlLightColor);
                }

                return controlLightPen;
            }
        }

        private void OnControlLightColorChanged()
        {
            if (controlLightPen != null)
            {
                controlLightPen.Dispose();
                controlLightPen = null;
            }

            InvalidateOwner();
        }

        /// <summary>
        /// Light-light is the second color of the checker pattern, so its handler also resets the
        /// scroll bar brush after dropping its own pen and brush.
        /// </summary>
        internal Color ControlLightLightColor
        {
            get { return controlLightLightColor; }
            set
            {
                if (controlLightLightColor != value)
                {
                    controlLightLightColor = value;
                    OnControlLightLightColorChanged();
                }
            }
        }

        internal Pen ControlLightLightPen
        {
            get
            {
                if (controlLightLightPen == null)
                {
                    controlLightLightPen = new Pen(controlLightLightColor);
                }

                return controlLightLightPen;
            }
        }

        internal Brush ControlLightLightBrush
        {
            get
            {
                if (controlLightLightBrush == null)
                {
                    controlLightLightBrush = new SolidBrush(controlLightLightColor);
                }

                return controlLightLightBrush;
            }
        }

        private void OnControlLightLightColorChanged()
        {
            if (controlLightLightPen != null)
            {
                controlLightLightPen.Dispose();
                controlLightLightPen = null;
            }

            if (controlLightLightBrush != null)
            {
                controlLightLightBrush.Dispose();
                controlLightLightBrush = null;
            }

            OnScrollBarColorChanged();

            InvalidateOwner();
        }

        /// <summary>
        /// Used for pressed Regular borders, for Flat and PopUp borders when no owner is attached,
        /// and for disabled arrows.
        /// </summary>
        internal Color ControlDarkColor
        {
            get { return controlDarkColor; }
            set
            {
                if (controlDarkColor != value)
                {
                    controlDarkColor = value;
                    OnControlDarkColorChanged();
                }
            }
        }

        internal Pen ControlDarkPen
        {
            get
            {
                if (controlDarkPen == null)
                {
                    controlDarkPen = new Pen(controlDarkColor);
                }

                return controlDarkPen;
            }
        }

        internal Brush ControlDarkBrush
        {
            get
            {
                if (controlDarkBrush == null)
                {
                    controlDarkBrush = new SolidBrush(controlDarkColor);
                }

                return controlDarkBrush;
            }
        }

        private void OnControlDarkColorChanged()
        {
            if (controlDarkPen != null)
            {
                controlDarkPen.Dispose();
                controlDarkPen = null;
            }

            if (controlDarkBrush != null)
            {
                controlDarkBrush.Dispose();
                controlDarkBrush = null;
            }

            InvalidateOwner();
        }

        /// <summary>
        /// Its handler disposes the dark-dark pen and also resets the scroll bar brush.
        /// </summary>
        internal Color ControlDarkDarkColor
        {
            get { return controlDarkDarkColor; }
            set
            {
                if (controlDarkDarkColor != value)
                {
                    controlDarkDarkColor = value;
                    OnControlDarkDarkColorChanged();
                }
            }
        }

        internal Pen ControlDarkDarkPen
        {
            get
            {
                if (controlDarkDarkPen == null)
                {
                    controlDarkDarkPen = new Pen(controlDarkDarkColor);
                }

                return controlDarkDarkPen;
            }
        }

        private void OnControlDarkDarkColorChanged()
        {
            if (controlDarkDarkPen != null)
            {
                controlDarkDarkPen.Dispose();
                controlDarkDarkPen = null;
            }

            OnScrollBarColorChanged();

            InvalidateOwner();
        }

        ///<summary>
        ///Represents the color that will be blended with the HoverBlendColor when a flat apperance is used.
        ///</summary>
        [Description(
            "Represents the color that will be blended with the HoverBlendColor when a flat apperance is used."),
        ]
        public Color HoverBaseColor
        {
            // Falls back to the scheme's HighlightColor, or to SystemColors.Highlight without a
            // scheme. HoverPen draws it unblended, and it is one input of both hover fills.
            get { return hoverBaseColor.IsEmpty ? (colorScheme != null ? colorScheme.HighlightColor : SystemColors.Highlight) : hoverBaseColor; }
            set
            {
                if (hoverBaseColor != value)
                {
                    hoverBaseColor = value;
                    OnHoverColorsChanged();
                }
            }
        }

        ///<summary>
        ///Resets the HoverBaseColor property to its default value.
        ///</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetHoverBaseColor()
        {
            HoverBaseColor = Color.Empty;
        }

        ///<summary>
        ///Determines if the HoverBaseColor property changed form its default value.
        ///</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeHoverBaseColor()
        {
            return !hoverBaseColor.IsEmpty;
        }

        ///<summary>
        ///Represents the color that will be blended with the HoverBaseColor when a flat appearance is used.
        ///</summary>
        [Description("Represents the color that will be blended with the HoverBaseColor when a flat appearance is used."
            ),
        ]
        public Color HoverBlendColor
        {
            // Falls back to the scheme's WindowColor, or to SystemColors.Window without a scheme.
            get { return hoverBlendColor.IsEmpty ? (colorScheme != null ? colorScheme.WindowColor : SystemColors.Window) : hoverBlendColor; }
            set
            {
                if (hoverBlendColor != value)
                {
                    hoverBlendColor = value;
                    OnHoverColorsChanged();
                }
            }
        }

        ///<summary>
        ///Resets the HoverBlendColor property to its default value.
        ///</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetHoverBlendColor()
        {
            HoverBlendColor = Color.Empty;
        }

        ///<summary>
        ///Determines if the HoverBlendColor property changed form its default value.
        ///</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeHoverBlendColor()
        {
            return !hoverBlendColor.IsEmpty;
        }

        ///<summary>
        ///Represents the percentage of the HoverBlendColor to blend whit the HoverBaseColor.
        ///</summary>
        [Description("Represents the percentage of the HoverBlendColor to blend whit the HoverBaseColor.")]
        [DefaultValue(.667f)]
        public float HoverBlend
        {
            get { return hoverBlend; }
            set
            {
                // Accepts 0 to 1 inclusive; a value such as 1.5 or -0.1 throws before the field
                // changes.
                if (value < 0 || value > 1)
                {
                    throw new ArgumentOutOfRangeException("value",
                                                          "HoverBlend property values must be between 0 and 1.");
                }

                if (hoverBlend != value)
                {
                    hoverBlend = value;
                    OnHoverColorsChanged();
                }
            }
        }

        ///<summary>
        ///Represents the percentage of the HoverBlendColor to blend with the HoverBaseColor when the mouse is captured by the button.
        ///</summary>
        [Description(
            "Represents the percentage of the HoverBlendColor to blend with the HoverBaseColor when the mouse is captured by the button."
            ), DefaultValue(.5f)]
        public float HoverSelectedBlend
        {
            get { return hoverSelectedBlend; }
            set
            {
                // Same 0 to 1 rule as HoverBlend, with the same message text.
                if (value < 0 || value > 1)
                {
                    throw new ArgumentOutOfRangeException("value",
                                                          "HoverBlend property values must be between 0 and 1.");
                }

                if (hoverSelectedBlend != value)
                {
                    hoverSelectedBlend = value;
                    OnHoverColorsChanged();
                }
            }
        }

        /// <summary>
        /// Fill for a hot flat button. HoverBlendColor and HoverBaseColor are passed to
        /// HelperFunctions.BlendColors with hoverBlend, .667 by default, as the weight; the result
        /// is cached until OnHoverColorsChanged.
        /// </summary>
        internal Brush HoverBrush
        {
            get
            {
                if (hoverBrush == null)
                {
                    hoverBrush = new SolidBrush(HelperFunctions.BlendColors(HoverBlendColor, HoverBaseColor, hoverBlend));
                }

                return hoverBrush;
            }
        }

        /// <summary>
        /// Fill for a pressed flat button, built the same way as HoverBrush but with
        /// hoverSelectedBlend, .5 by default, so the hot and pressed states get different mixes.
        /// </summary>
        internal Brush HoverSelectedBrush
        {
            get
            {
                if (hoverSelectedBrush == null)
                {
                    hoverSelectedBrush = new SolidBrush(HelperFunctions.BlendColors(HoverBlendColor, HoverBaseColor, (float) hoverSelectedBlend));
                }

                return hoverSelectedBrush;
            }
        }

        /// <summary>
        /// Border pen for hot and pressed flat buttons, drawn in the unblended HoverBaseColor.
        /// </summary>
        internal Pen HoverPen
        {
            get
            {
                if (hoverPen == null)
                {
                    hoverPen = new Pen(HoverBaseColor);
                }

                return hoverPen;
            }
        }

        /// <summary>
        /// Called from all four hover setters, from Deserialize and from SetColorScheme. All three
        /// objects are disposed together so the fills and the border follow the same colors.
        /// </summary>
        private void OnHoverColorsChanged()
        {
            if (hoverBrush != null)
            {
                hoverBrush.Dispose();
                hoverBrush = null;
            }
            if (hoverSelectedBrush != null)
            {
                hoverSelectedBrush.Dispose();
                hoverSelectedBrush = null;
            }

            if (hoverPen != null)
            {
                hoverPen.Dispose();
                hoverPen = null;
            }

            InvalidateOwner();
        }
        #endregion

        /// <summary>
        /// Attaching or removing a scheme changes what every unset color resolves to, so all
        /// color-dependent caches are rebuilt; passing null returns the fallbacks to system colors.
        /// </summary>
        internal void SetColorScheme(cm.JanusColorScheme scheme)
        {
            colorScheme = scheme;
            OnControlColorChanged();
            OnControlTextColorChanged();
            OnHoverColorsChanged();
        }

        /// <summary>
        /// Paints a button's border for the current appearance and state, then fills what the
        /// border call returns. The brush starts as ControlBrush and is swapped for a hover brush
        /// only in the flat styles.
        /// </summary>
        internal void DrawVerticalButton(Graphics graphics, Rectangle bounds, bool hot, bool pressed)
        {
            Brush brush = ControlBrush;
            Pen pen = ControlTextPen;
            // Pressed takes priority over hot. Regular gets a single dark border, Light3D and
            // PopUp a sunken 3D border, and both flat styles the pressed hover fill with a
            // hover-colored border.
            if (pressed)
            {
                switch (buttonAppearance)
                {
                    case ScrollBarAppearance.Regular:
                        bounds = HelperFunctions.DrawBorder(graphics, ControlDarkPen, bounds);
                        break;
                    case ScrollBarAppearance.Light3D:
                    case ScrollBarAppearance.PopUp:
                        bounds = HelperFunctions.DrawBorder(graphics, this, bounds, BorderStyle.SunkenLight3D);
                        break;
                    case ScrollBarAppearance.Flat:
                    case ScrollBarAppearance.FlatBorderless:
                        brush = HoverSelectedBrush;
                        bounds = HelperFunctions.DrawBorder(graphics, HoverPen, bounds);
                        break;
                }
            }
            else
            {
                // When not pressed, FlatBorderless draws only the fill unless hot. Flat and PopUp
                // use the window frame pen while an owner is attached, or the dark pen once the
                // owner is gone.
                switch (buttonAppearance)
                {
                    case ScrollBarAppearance.Regular:
                        bounds = HelperFunctions.DrawBorder(graphics, this, bounds, BorderStyle.Raised);
                        break;
                    case ScrollBarAppearance.Light3D:
                        bounds = HelperFunctions.DrawBorder(graphics, this, bounds, BorderStyle.RaisedLight3D);
                        break;
                    case ScrollBarAppearance.Flat:
                        if (hot)
                        {
                            bounds = HelperFunctions.DrawBorder(graphics, HoverPen, bounds);
                            brush = HoverBrush;
                        }
                        else if (owner != null)
                            bounds = HelperFunctions.DrawBorder(graphics, WindowFramePen, bounds);
                        else
                            bounds = HelperFunctions.DrawBorder(graphics, ControlDarkPen, bounds);
                        break;
                    case ScrollBarAppearance.FlatBorderless:
                        if (hot)
                        {
                            bounds = HelperFunctions.DrawBorder(graphics, HoverPen, bounds);
                            brush = HoverBrush;
                        }
                        break;
                    case ScrollBarAppearance.PopUp:
                        // A hot PopUp button gets the same raised 3D border as Light3D.
                        if (hot)
                            bounds = HelperFunctions.DrawBorder(graphics, this, bounds, BorderStyle.RaisedLight3D);
                        else if (owner != null)
                            bounds = HelperFunctions.DrawBorder(graphics, WindowFramePen, bounds);
                        else
                            bounds = HelperFunctions.DrawBorder(graphics, ControlDarkPen, bounds);
                        break;
                }
            }
            // The fill covers the rectangle returned by DrawBorder rather than the original
            // bounds.
            if (brush != null)
                graphics.FillRectangle(brush, bounds);
        }

        /// <summary>
        /// Uses the same rules as DrawVerticalButton for every appearance and state.
        /// </summary>
        internal void DrawHorizontalButton(Graphics graphics, Rectangle bounds, bool hot, bool pressed)
        {
            Brush brush = ControlBrush;
            Pen pen = ControlTextPen;
            if (pressed)
            {
                switch (buttonAppearance)
                {
                    case ScrollBarAppearance.Regular:
                        bounds = HelperFunctions.DrawBorder(graphics, ControlDarkPen, bounds);
                        break;
                    case ScrollBarAppearance.Light3D:
                    case ScrollBarAppearance.PopUp:
                        bounds = HelperFunctions.DrawBorder(graphics, this, bounds, BorderStyle.SunkenLight3D);
                        break;
                    case ScrollBarAppearance.Flat:
                    case ScrollBarAppearance.FlatBorderless:
                        brush = HoverSelectedBrush;
                        bounds = HelperFunctions.DrawBorder(graphics, HoverPen, bounds);
                        break;
                }
            }
            else
            {
                switch (buttonAppearance)
                {
                    case ScrollBarAppearance.Regular:
                        bounds = HelperFunctions.DrawBorder(graphics, this, bounds, BorderStyle.Raised);
                        break;
                    case ScrollBarAppearance.Light3D:
                        bounds = HelperFunctions.DrawBorder(graphics, this, bounds, BorderStyle.RaisedLight3D);
                        break;
                    case ScrollBarAppearance.Flat:
                        if (hot)
                        {
                            bounds = HelperFunctions.DrawBorder(graphics, HoverPen, bounds);
                            brush = HoverBrush;
                        }
                        else if (owner != null)
                            bounds = HelperFunctions.DrawBorder(graphics, WindowFramePen, bounds);
                        else
                            bounds = HelperFunctions.DrawBorder(graphics, ControlDarkPen, bounds);
                        break;
                    case ScrollBarAppearance.FlatBorderless:
                        if (hot)
                        {
                            bounds = HelperFunctions.DrawBorder(graphics, HoverPen, bounds);
                            brush = HoverBrush;
                        }
                        break;
                    case ScrollBarAppearance.PopUp:
                        if (hot)
                            bounds = HelperFunctions.DrawBorder(graphics, this, bounds, BorderStyle.RaisedLight3D);
                        else if (owner != null)
                            bounds = HelperFunctions.DrawBorder(graphics, WindowFramePen, bounds);
                        else
                            bounds = HelperFunctions.DrawBorder(graphics, ControlDarkPen, bounds);
                        break;
                }
            }
            if (brush != null)
                graphics.FillRectangle(brush, bounds);
        }

        /// <summary>
        /// Draws an up or down arrow sized from the bounds width; a pressed button that is not flat
        /// shifts the arrow one pixel right and down.
        /// </summary>
        internal void DrawVerticalArrow(Graphics graphics, Rectangle bounds, int direction, bool pressed, bool hot, bool enabled)
        {
            if (pressed && !IsFlat)
                bounds.Offset(1, 1);
            // Disabled arrows on non-flat styles are drawn twice, light-light offset by one pixel
            // and then dark on top at the original spot, giving an etched look. Flat styles use a
            // single dark arrow.
            if (!enabled)
            {
                if (IsFlat)
                    DrawUpDownArrow(graphics, bounds.Width, bounds, direction, ControlDarkPen);
                else
                {
                    bounds.Offset(1, 1);
                    DrawUpDownArrow(graphics, bounds.Width, bounds, direction, ControlLightLightPen);
                    bounds.Offset(-1, -1);
                    DrawUpDownArrow(graphics, bounds.Width, bounds, direction, ControlDarkPen);
                }
            }
            else
                DrawUpDownArrow(graphics, bounds.Width, bounds, direction, ControlTextPen);
        }

        /// <summary>
        /// Overload that sizes the arrow from the bounds height and always uses the text pen, with
        /// no state handling.
        /// </summary>
        internal void DrawVerticalArrow(Graphics graphics, Rectangle bounds, int direction)
        {
            DrawUpDownArrow(graphics, bounds.Height, bounds, direction, ControlTextPen);
        }

        /// <summary>
        /// Same rules as the vertical version for left and right arrows, sizing from the bounds
        /// height.
        /// </summary>
        internal void DrawHorizontalArrow(Graphics graphics, Rectangle bounds, int direction, bool pressed, bool hot, bool enabled)
        {
            if (pressed && !IsFlat)
                bounds.Offset(1, 1);
            if (!enabled)
            {
                if (IsFlat)
                    DrawLeftRightArrow(graphics, bounds.Height, bounds, direction, ControlDarkPen);
                else
                {
                    bounds.Offset(1, 1);
                    DrawLeftRightArrow(graphics, bounds.Height, bounds, direction, ControlLightLightPen);
                    bounds.Offset(-1, -1);
                    DrawLeftRightArrow(graphics, bounds.Height, bounds, direction, ControlDarkPen);
                }
            }
            else
                DrawLeftRightArrow(graphics, bounds.Height, bounds, direction, ControlTextPen);
        }

        // The scroll bar's button painter reads the border pen through this method.
        internal Pen GetControlDarkPen()
        {
            return ControlDarkPen;
        }

        /// <summary>
        /// True only for Flat and FlatBorderless; PopUp is not flat here, so a pressed PopUp arrow
        /// is still offset.
        /// </summary>
        internal bool IsFlat
        {
            get
            {
                return !(buttonAppearance == ScrollBarAppearance.Flat || buttonAppearance == ScrollBarAppearance.FlatBorderless)
                           ? false
                           : true;
            }
        }

        /// <summary>
        /// Defaults to true; changing it repaints the owner.
        /// </summary>
        internal bool UseVisualStyles
        {
            get { return useVisualStyles; }
            set
            {
                if (useVisualStyles != value)
                {
                    useVisualStyles = value;
                    InvalidateOwner();
                }
            }
        }

        /// <summary>
        /// Counts Flat, FlatBorderless and PopUp, unlike IsFlat, which leaves out PopUp. It can
        /// also return true for other appearances when UseVisualStyles is set, depending on the
        /// call in the first condition.
        /// </summary>
        internal bool IsFlatOrThemed
        {
            get
            {
                if (UseVisualStyles && JNSQ.a(false))
                    return true;
                else if (buttonAppearance == ScrollBarAppearance.Flat || buttonAppearance == ScrollBarAppearance.FlatBorderless ||
                         buttonAppearance == ScrollBarAppearance.PopUp)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Draws count adjacent one-pixel vertical lines starting at x, each covering rows y
        /// through y + height - 1; with count 3 and x 10 the lines fall at x 10, 11 and 12.
        /// </summary>
        private void DrawVerticalLines(Graphics graphics, int x, int y, int height, int count, Pen pen)
        {
            for (int index = 0; index < count; index++)
            {
                graphics.DrawLine(pen, x + index, y, x + index, y + height - 1);
            }
        }

        /// <summary>
        /// Draws a filled triangle as stacked horizontal lines, each two pixels shorter and one
        /// pixel further in. With size 16 the width is 8, made odd to 7, so rows of 7, 5, 3 and 1
        /// pixels are drawn and height 7 / 2 + 1 = 4 is used for centering.
        /// </summary>
        private void DrawUpDownArrow(Graphics graphics, int size, Rectangle bounds, int direction, Pen pen)
        {
            int width = size / 2;
            if (width % 2 == 0)
                width--;
            int height = width / 2 + 1;
            int y;
            // A positive direction starts at the top row and moves down, putting the wide edge on
            // top so the arrow points down. A negative direction starts at the bottom row and
            // moves up, pointing up.
            if (direction > 0)
                y = bounds.Top + (bounds.Height - height) / 2;
            else
                y = bounds.Top + (bounds.Height - height) / 2 + (height - 1);
            // Centers the widest row; each later row starts one pixel further right, keeping the
            // triangle symmetric.
            int x = bounds.Left + (bounds.Width - width) / 2;
            // Width stays odd, so the loop ends after the one-pixel row when width reaches -1.
            // Size 0 or 1 gives width -1 and draws nothing, and size 2 or 3 draws only the tip.
            while (width >= 0)
            {
                // The one-pixel tip is drawn as a two-pixel line reaching back to the previous row
                // rather than as a zero-length line from a point to itself.
                if (width == 1)
                    graphics.DrawLine(pen, x, y - direction, x, y); 
                else
                    graphics.DrawLine(pen, x, y, x + width - 1, y);
                x++;
                width -= 2;
                y += direction;
            }
        }

        /// <summary>
        /// Column version of DrawUpDownArrow: vertical lines shrink by two and start one row lower
        /// at each step while x moves by direction, so a positive direction points right and a
        /// negative one points left. With size 10 the length is 5, giving columns of 5, 3 and 1
        /// pixels and a depth of 3.
        /// </summary>
        private void DrawLeftRightArrow(Graphics graphics, int size, Rectangle bounds, int direction, Pen pen)
        {
            int length = size / 2;
            if (length % 2 == 0)
                length--;
            int depth = length / 2 + 1;
            int y;
            int x;
            if (direction > 0)
                x = bounds.Left + (bounds.Width - depth) / 2;
            else
                x = bounds.Left + (bounds.Width - depth) / 2 + (depth - 1);
            // The first and longest column is centered vertically, and each shorter column starts
            // one row lower.
            y = bounds.Top + (bounds.Height - length) / 2;
            while (length >= 0)
            {
                // As in the up-down arrow, the tip column is a two-pixel horizontal line back
                // toward the previous column.
                if (length == 1)
                    graphics.DrawLine(pen, x - direction, y, x, y); 
                else
                    graphics.DrawLine(pen, x, y, x, y + length - 1);
                x += direction;
                length -= 2;
                y++;
            }
        }
    }
}
