/*
 * Part of the ButtonBar control that paints a single item and holds the appearance settings that
 * painting reads: the blend color, the per-state format styles and the alpha settings. drawItem
 * first works out an image rectangle and a text rectangle from the item's alignments. It then sets
 * selected and focus flags from the item's state, draws the background by either an unthemed or a
 * themed path, and finally draws the icon and then the text. The two per-layer alpha modes fall
 * back to AlphaMode when they are Empty, and L() builds a default format style from Alpha, those
 * effective modes and the colors from N() and M(). Most setters here invalidate the control only
 * when the stored value actually changes.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Configuration;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Reflection;
using System.Security.Permissions;
using Janus.Windows.Common;
using Janus.Windows.ButtonBar.Design;
using Janus.Windows.ButtonBar.Internal;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.ButtonBar
{
    public partial class ButtonBar : Control, IFormatStyleOwner, ISupportInitialize, IJanusXmlLayoutsSupport, ISupportVisualStyles, IPersistComponentSettings, IVisualStyleManagerListener
    {
        /// <summary>
        /// Explicit interface member that hands the owning control back to any format style reached
        /// through IFormatStyleOwner, with no extra state.
        /// </summary>
        ButtonBar IFormatStyleOwner.ButtonBar
        {
            get
            {
                return this;
            }
        }

        #region drawing methods

        /// <summary>
        /// Lays out and paints one item inside r. buttonBounds is the text area and innerRect is
        /// the image area. For example, with ImageAlignment Near, r = (10,20,100,30) and a 16-wide
        /// image, innerRect starts at X 15. With Near text, buttonBounds then starts at 31+4 = 35
        /// and is 98-25 = 73 wide. Passing drawText as false paints the background and icon but
        /// skips the text.
        /// </summary>
        void drawItem(Graphics g, ButtonBarItem item, Rectangle r, ButtonBarFormatStyle f, bool drawText)
        {
            Rectangle buttonBounds;
            Rectangle innerRect = Rectangle.Empty;
            ButtonBarTextFormat textFormat = new ButtonBarTextFormat(!UseCompatibleTextRendering);
            textFormat.c(ed);
            // In horizontal orientation, trims the item so its right edge stops at dd.Right. Every
            // rectangle below is derived from this clipped r.
            if (fi == ButtonBarOrientation.Horizontal && r.Right > dd.Right)
            {
                r.Width = dd.Right - r.X;
            }
            // The text area starts as r moved 2 pixels in from the left, so a centered image
            // leaves it at full width.
            buttonBounds = r;
            buttonBounds.X += 2;
            buttonBounds.Width -= 2;
            int itemHeight;
            int itemWidth;
            Image icon = d(item);
            GroupAppearance approach = GroupAppearance.Flat;
            bool focus = false;
            bool selected = false;
            bool themed = a(ThemedArea.Items);
            bool enabled = item.Enabled && Enabled && fc.Enabled;
            Size st = a(item);
            itemHeight = st.Height;
            itemWidth = st.Width;
            VisualStyle currentStyle = c(ThemedArea.Items);
            int itemCenter;
            // The image is 5 pixels in from the chosen edge and 2 pixels below the top. The text
            // area only gives up the image's width plus 9 pixels when the text shares the image's
            // side.
            if (item.ImageAlignment == Alignment.Near)
            {
                innerRect = new Rectangle(r.Left + 5, r.Top + 2, itemWidth, itemHeight);
                if (item.TextAlignment == Alignment.Near)
                {
                    buttonBounds.X = innerRect.Right + 4;
                    buttonBounds.Width -= innerRect.Width + 9;
                }
            }
            else if (item.ImageAlignment == Alignment.Far)
            {
                // For Far alignment the text keeps its start X and loses only width. With a
                // 16-wide image it gets 25 pixels narrower.
                innerRect = new Rectangle(r.Right - itemWidth - 5, r.Top + 2, itemWidth, itemHeight);
                if (item.TextAlignment == Alignment.Far)
                {
                    buttonBounds.Width -= innerRect.Width + 9;
                }
            }
            else
            {
                // Centered image: with r.Left 10, r.Width 100 and width 16, itemCenter is 10 +
                // 84/2 = 52.
                itemCenter = r.Left + (r.Width - itemWidth) / 2;
                innerRect = new Rectangle(itemCenter, r.Top + 2, itemWidth, itemHeight);
            }
            // With the ImageOnly selection area, the background rectangle shrinks to the image
            // grown by 2 pixels on each side plus 2 extra pixels of height. A 16x16 image gives a
            // 20x22 area.
            if (gc == SelectionArea.ImageOnly)
            {
                r = innerRect;
                r.Inflate(2, 2);
                r.Height += 2;
            }
            // Maps item.jv to the two flags. Any state other than these three leaves both flags
            // false.
            if (item.jv == ItemState.Selected)
            {
                selected = true;
            }
            else if (item.jv == ItemState.Focus)
            {
                focus = true;
            }
            else if (item.jv == ItemState.SelectedFocus)
            {
                focus = true;
                selected = true;
            }
            if (focus || selected)
            {
                // A Flat item that is focused or selected is drawn with the PopUp look. Every
                // other case keeps Flat.
                if (gk == ItemAppearance.Flat)
                {
                    approach = GroupAppearance.PopUp;
                }
            }
            // Unthemed path: colors are pushed into fl before fl.a paints r. An empty format back
            // color takes the groups background color with FlatBorderColor. A set back color is
            // paired with SystemColors.Highlight.
            if (!themed)
            {
                Color bk = f.BackColor;
                if (bk.IsEmpty)
                {
                    fl.a(GroupsBackgroundFormatStyle.BackColor);
                    fl.g(FlatBorderColor);
                }
                else
                {
                    fl.a(f.BackColor);
                    fl.g(SystemColors.Highlight);
                }
                // If the color is still empty, the control's effective back color from N() is used
                // instead.
                if (fl.a().IsEmpty)
                {
                    fl.a(N());
                    fl.g(FlatBorderColor);
                }
                fl.a(g, r, focus, selected, approach, f);
            }
            else
            {
                // fm is built once, on first themed paint, from the items visual style and the
                // Office 2007 settings current at that moment. Later paints reuse it unchanged.
                if (fm == null)
                {
                    fm = new Janus.Windows.ButtonBar.Internal.JNSG(c(ThemedArea.Items), Office2007ColorScheme, Office2007CustomColor);
                }
                // When HelperFunctions.a accepts the current style, nothing is drawn here for
                // items that are neither focused nor selected. The other branch calls fm.a for
                // every item, passing enabled and gl.
                if (HelperFunctions.a(currentStyle))
                {
                    if (focus || selected)
                    {
                        fm.a(g, currentStyle, r, focus, selected);
                    }
                }
                else
                {
                    fm.a(g, r, focus, selected, enabled, gl);
                }
            }
            // A selected item in flat or themed appearance has its image moved one pixel right and
            // down. The text moves with it only when the selection area is the full item.
            if (selected)
            {
                if (ItemAppearance == ItemAppearance.Flat || themed)
                {
                    innerRect.Offset(1, 1);
                    if (gc == SelectionArea.FullItem)
                        buttonBounds.Offset(1, 1);
                }
            }
            // An enabled, focused item with fn set shifts the image one more pixel. A selected and
            // focused item can therefore be offset by two pixels in total.
            if (enabled && focus != false && fn)
            {
                innerRect.Offset(1, 1);
                HelperFunctions.a(g, item.Icon, icon, innerRect);
            }
            else if (cf)
            {
                int animationFrame = b(item);
                if (animationFrame == -1)
                    animationFrame = c(item);
                HelperFunctions.a(g, item.Icon, icon, animationFrame, cy, enabled, innerRect, f.BackColor);
            }
            else
            {
                // Default path: draws with frame -1 and a null second argument, passing the
                // enabled flag and the format back color.
                HelperFunctions.a(g, item.Icon, icon, -1, null, enabled, innerRect, f.BackColor);
            }
            // Horizontal alignment follows the item's text alignment. Vertical alignment is always
            // centered, and text that overflows is cut with an ellipsis.
            if (item.TextAlignment == Alignment.Near)
                textFormat.a(StringAlignment.Near);
            else if (item.TextAlignment == Alignment.Far)
                textFormat.a(StringAlignment.Far);
            else
                textFormat.a(StringAlignment.Center);
            textFormat.b(StringAlignment.Center);
            Font f1 = f.a(Font);
            textFormat.a(StringTrimming.EllipsisCharacter);
            // Enabled text uses the format's color resolved against M(). Disabled text is shifted
            // one pixel and drawn through a(...), with forceOpaque set for flat items or when
            // HelperFunctions.a accepts the current style.
            if (drawText)
            {
                if (enabled)
                {
                    textFormat.a(g, item.Text, buttonBounds, f1, f.ux(M()));
                }
                else
                {
                    buttonBounds.Offset(1, 1);

                    bool forceOpaque = false;
                    if (gk == ItemAppearance.Flat || HelperFunctions.a(currentStyle))
                    {
                        forceOpaque = true;
                    }

                    a(g, f, item.Text, f1, textFormat, buttonBounds, forceOpaque, f.ForeColorAlphaMode);
                }
            }
            // Runs once after the text step whether or not text was drawn. An exception earlier in
            // the method would skip it.
            textFormat.ut();
        }

        [Category("Appearance")]
        [Description("The color that blends with the BackColor and BackColorGradient properties of the ButtonBarFormatStyle when its Blend or BlendGradient properties are not zero.")]
        public Color BlendColor
        {
            // When no color is stored, the getter returns I().WindowColor, or SystemColors.Window
            // if I() is null, so it never returns Color.Empty.
            get
            {
                if (gm.IsEmpty)
                    return I() != null ? I().WindowColor : SystemColors.Window;
                return gm;
            }
            set
            {
                // Setting an equal color is a no-op, so repeated assignments cause no repaint.
                if (!gm.Equals(value))
                {
                    gm = value;
                    Invalidate();
                }
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBlendColor()
        {
            // Storing Color.Empty restores the computed fallback color the getter returns.
            BlendColor = Color.Empty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBlendColor()
        {
            // Tests the stored field rather than the getter, so the computed fallback is not
            // written out by the designer.
            return !gm.IsEmpty;
        }
        #endregion

        #region Style properties
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Represents the object that holds the format styles used to draw the groups' header in their different states.")]
        public ButtonBarStateStyles GroupsStateStyles
        {
            get { return gn; }
        }

        [Browsable(false)]
        [Description("The ButtonBarFormatStyle object used to draw the groups' header in the ButtonBar control.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("'GroupFormatStyle' is obsolete: This property has been deprecated. Use the GroupsStateStyle.FormatStyle property instead.")]
        public ButtonBarFormatStyle GroupsFormatStyle
        {
            get { return go; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeGroupsFormatStyle()
        {
            // Defers to the style object, so only styles with changed values are serialized.
            return go.ShouldSerialize();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetGroupsFormatStyle()
        {
            // Resets only when the style holds something to reset. Each Reset method then
            // refreshes differently: here a(false), elsewhere y(), Invalidate() or
            // Invalidate(true).
            if (go.ShouldSerialize())
            {
                go.Reset();
                a(false);
            }
        }
        [Description("The ButtonBarFormatStyle object used to draw the groups' background in the ButtonBar control.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ButtonBarFormatStyle GroupsBackgroundFormatStyle
        {
            get { return gp; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeGroupsBackgroundFormatStyle()
        {
            return gp.ShouldSerialize();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetGroupsBackgroundFormatStyle()
        {
            if (gp.ShouldSerialize())
            {
                gp.Reset();
                Invalidate();
            }
        }

        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Represents the object that holds the format styles used to draw the items in their different states.")]
        public ButtonBarStateStyles ItemsStateStyles
        {
            get { return gq; }
        }

        [Browsable(false)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Description("The ButtonBarFormatStyle object used to draw the items in the ButtonBar control.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("'ItemsFormatStyle' is obsolete: This property has been deprecated. Use the ItemsStateStyles.FormatStyle property instead.")]
        public ButtonBarFormatStyle ItemsFormatStyle
        {
            get { return gr; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeItemsFormatStyle()
        {
            return gr.ShouldSerialize();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetItemsFormatStyle()
        {
            if (gr.ShouldSerialize())
            {
                gr.Reset();
                y();
            }
        }

        [Browsable(false)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Description("The ButtonBarFormatStyle object used to draw the selected item in the ButtonBar.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("'SelectedItemFormatStyle' is obsolete: This property has been deprecated. Use the ItemsStateStyles.SelectedFormatStyle property instead.")]
        public ButtonBarFormatStyle SelectedItemFormatStyle
        {
            get { return gs; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeSelectedItemFormatStyle()
        {
            return gs.ShouldSerialize();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetSelectedItemFormatStyle()
        {
            if (gs.ShouldSerialize())
            {
                gs.Reset();
                Invalidate();
            }
        }
        [Browsable(false)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Description("The ButtonBarFormatStyle object used to draw the items in the ButtonBar control when the mouse is over them.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("'HoverItemFormatStyle' is obsolete: This property has been deprecated. Use the ItemsStateStyles.HotFormatStyle property instead.")]
        public ButtonBarFormatStyle HoverItemFormatStyle
        {
            get { return gt; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeHoverItemFormatStyle()
        {
            return gt.ShouldSerialize();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetHoverItemFormatStyle()
        {
            if (gt.ShouldSerialize())
            {
                gt.Reset();
                y();
            }
        }

        [Browsable(false)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Description("The ButtonBarFormatStyle object used to draw the groups' header in the ButtonBar control when the mouse is over them.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("'HoverGroupFormatStyle' is obsolete: This property has been deprecated. Use the GroupsStateStyles.HotFormatStyle property instead.")]
        public ButtonBarFormatStyle HoverGroupFormatStyle
        {
            get
            {
                return gu;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeHoverGroupFormatStyle()
        {
            return gu.ShouldSerialize();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetHoverGroupFormatStyle()
        {
            if (gu.ShouldSerialize())
            {
                gu.Reset();
                Invalidate(true);
            }
        }
        /// <summary>
        /// Builds a new style on each call, so changes to the result do not touch the control.
        /// Example: Alpha -1, AlphaMode Opaque and both layer modes Empty give a style with opaque
        /// back and fore modes, N() as BackColor and M() as ForeColor.
        /// </summary>
        internal ButtonBarFormatStyle L()
        {
            ButtonBarFormatStyle f = new ButtonBarFormatStyle();
            f.a(gv, EffectiveBackColorAlphaMode(), EffectiveForeColorAlphaMode());
            f.BackColor = N();
            f.ForeColor = M();
            return f;
        }

        /// <summary>
        /// Only the default ControlText color is swapped for I().ControlTextColor, and only when
        /// I() is not null. Any other color is returned as set.
        /// </summary>
        internal Color M()
        {
            if (ForeColor == SystemColors.ControlText && I() != null)
                return I().ControlTextColor;
            return base.ForeColor;
        }

        internal Color N()
        {
            // Same rule for the back color: only SystemColors.Control is replaced by
            // I().ControlColor.
            if (BackColor == SystemColors.Control && I() != null)
                return I().ControlColor;
            return BackColor;
        }

        [Category("Appearance")]
        [DefaultValue(-1)]
        [Description("Specifies the level of alpha (transparency) used to draw the objects in the ButtonBar control.")]
        public int Alpha
        {
            get
            {
                return gv;
            }
            set
            {
                // Accepts -1, the default, through 255. Anything outside that range throws before
                // the field changes.
                if (value < -1 || value > 255)
                    throw new ArgumentOutOfRangeException();
                else if (value != gv)
                {
                    gv = value;
                    Invalidate();
                }
            }
        }

        [Category("Appearance")]
        [Description("Specifies the level of alpha to use in the ButtonBar control.")]
        [DefaultValue(AlphaMode.Opaque)]
        public AlphaMode AlphaMode
        {
            get
            {
                return gw;
            }
            set
            {
                // Empty is rejected here because it means inherit for the two layer modes. The
                // control-wide mode must therefore always hold a concrete value for them to fall
                // back on.
                if (!Enum.IsDefined(typeof(AlphaMode), value))
                    throw new InvalidEnumArgumentException();
                else if (value == AlphaMode.Empty)
                    throw new System.ArgumentException();
                else if (gw != value)
                {
                    gw = value;
                    Invalidate();
                }
            }
        }

        [DefaultValue(AlphaMode.Empty)]
        [Category("Appearance")]
        [Description("Specifies the level of alpha (transparency) to use in the background.")]
        public AlphaMode BackColorAlphaMode
        {
            get { return gx; }
            set
            {
                // Unlike AlphaMode, Empty is accepted here and defers to AlphaMode through
                // EffectiveBackColorAlphaMode.
                if (!Enum.IsDefined(typeof(AlphaMode), value))
                    throw new InvalidEnumArgumentException();
                else if (value != gx)
                {
                    gx = value;
                    Invalidate();
                }
            }
        }

        [Category("Appearance")]
        [DefaultValue(AlphaMode.Empty)]
        [Description("Specifyies the level of alpha (transparency) to use in the foreground.")]
        public AlphaMode ForeColorAlphaMode
        {
            get { return gy; }
            set
            {
                if (!Enum.IsDefined(typeof(AlphaMode), value))
                    throw new InvalidEnumArgumentException();
                else if (gy != value)
                {
                    gy = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Example: BackColorAlphaMode Empty and AlphaMode Opaque give Opaque. A non-Empty layer
        /// value wins over AlphaMode.
        /// </summary>
        private AlphaMode EffectiveBackColorAlphaMode()
        {
            if (gx != AlphaMode.Empty)
                return gx;
            return gw;
        }

        private AlphaMode EffectiveForeColorAlphaMode()
        {
            if (gy != AlphaMode.Empty)
                return gy;
            return gw;
        }

        #endregion

        #region IVisualStyleManagerListener Members

        /// <summary>
        /// Runs H() first, then repaints the control together with its child controls.
        /// </summary>
        void IVisualStyleManagerListener.OnDefaultSettingsChanged()
        {
            H();
            Invalidate(true);
        }

        #endregion

        #region Events

        /// <summary>
        /// Thirteen distinct static object instances. Only their reference identity matters, so
        /// each can act as a unique lookup key shared by every ButtonBar instance.
        /// </summary>
        private static readonly object cm = new object();
        private static readonly object fo = new object();
        private static readonly object fp = new object();
        private static readonly object fq = new object();
        private static readonly object fr = new object();
        private static readonly object fs = new object();
        private static readonly object ft = new object();
        private static readonly object fu = new object();
        private static readonly object fv = new object();
        private static readonly object fw = new object();
        private static readonly object fx = new object();
        private static readonly object fy = new object();
        private static readonly object fz = new object();

        #endregion
    }
}
