/*
 * Implements a hover-driven auto-scroll strip: while the mouse is over the control, a WinForms
 * timer repeatedly adds Speed to Value, and Value clamps the result to Minimum..Maximum and raises
 * Scroll only when it actually changes. Mouse enter and leave set Active, which repaints the
 * strip, and create or tear down the timer. The timer waits 150 ms before its first tick and then
 * ticks every 50 ms. OnPaint chooses among several colour paths by visualStyle and Active, then
 * draws a centred glyph whose image follows the sign of Speed and whose rotation follows
 * ResizeBarOrientationHorizontal.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel;
using Janus.Windows.UI.Internal;
using Janus.Windows.Common;

namespace Janus.Windows.UI.Dock
{
    #region JNSDL
    internal class JNSDL : Control
    {
        /// <summary>
        /// Key into the inherited Events list under which Scroll handlers are stored and looked up
        /// by OnScroll.
        /// </summary>
        private static readonly object EventScroll = new object();
        /// <summary>
        /// Non-null only while scrolling is under way; StartScrolling checks it so repeated
        /// mouse-enters never create a second timer.
        /// </summary>
        private Timer timerTree;
        private IContainer components;
        internal OfficeColorScheme officeColorScheme;
        internal Color officeCustomColor;
        internal JanusColorScheme janusColorScheme;
        /// <summary>
        /// OnPaint reads its Office2007 panel colours from this button without a null check, so it
        /// must be set before an Office2007 strip paints.
        /// </summary>
        internal JNSB targetButton;
        internal JNSCP targetPanel;
        private bool active;
        /// <summary>
        /// Step added to Value on each tick; its sign also selects the glyph, with negative values
        /// drawing the top-resize image.
        /// </summary>
        private int speed;

        private int minimum;
        private int maximum;
        private int currentPosition;

        internal PanelVisualStyle visualStyle = PanelVisualStyle.Standard;

        /// <summary>
        /// For a horizontal strip the hot gradient runs vertically; when false, the gradient runs
        /// horizontally and the glyph is rotated 90 degrees and flipped.
        /// </summary>
        internal bool ResizeBarOrientationHorizontal = true;
        internal bool RenderStyleOnlyForIE = true;

        internal JNSDL()
        {
            this.InitializeComponent();
            // Every pixel is drawn in OnPaint into a double buffer, and any resize triggers a full
            // repaint.
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.TabStop = false;
        }

        public int Speed
        {
            get
            {
                return this.speed;
            }
            set
            {
                this.speed = value;
            }
        }

        /// <summary>
        /// Repaints only when the state actually flips, so repeated hover notifications cost
        /// nothing.
        /// </summary>
        public bool Active
        {
            get
            {
                return this.active;
            }
            set
            {
                if (this.active != value)
                {
                    this.active = value;
                    this.Invalidate();
                }
            }
        }
        public int Minimum
        {
            get
            {
                return this.minimum;
            }
            set
            {
                this.minimum = value;
            }
        }
        public int Maximum
        {
            get
            {
                return this.maximum;
            }
            set
            {
                this.maximum = value;
            }
        }
        /// <summary>
        /// Clamps before comparing, so at the edge no further Scroll is raised. With Minimum 0,
        /// Maximum 100, Value 95 and Speed 10, one tick sets 100 and raises Scroll; the next tick
        /// computes 110, clamps it to 100 and raises nothing.
        /// </summary>
        public int Value
        {
            get
            {
                return this.currentPosition;
            }
            set
            {
                if (value < this.minimum)
                    value = this.minimum;
                if (value > this.maximum)
                    value = this.maximum;
                if (value != this.currentPosition)
                {
                    this.currentPosition = value;
                    this.OnScroll(EventArgs.Empty);
                }
                if (value > this.maximum ||
                    value < this.minimum)
                    this.StopScrolling();
            }

        }
        /// <summary>
        /// Stops the timer before the container is disposed, so no Tick reaches a disposed control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                this.StopScrolling();
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Paints the background first and then the direction glyph on top.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            #region Adjust colors
            // The Office2010 path hands the whole background to the scheme renderer, passing
            // Active for both of its hot flags.
            if (this.visualStyle == PanelVisualStyle.Office2010 && targetPanel!=null)
            {
                JNSCM o2007 = new JNSCM(GetType().Name, visualStyle, officeColorScheme, officeCustomColor);
                o2007.RenderPanelResizeBar(e.Graphics, ClientRectangle, Color.Empty, Active, Active, true, true);
            }
            else if (this.visualStyle == PanelVisualStyle.Standard)
            {
                if (this.active)
                {
                    JNSCB.DrawBorder(e.Graphics, JNSCB.GetColor(ColorName.Control, janusColorScheme), ClientRectangle, BorderStyle.SunkenLight3D);
                }
                else
                {
                    using (Pen p = new Pen(JNSCB.GetColor(ColorName.ControlDark, janusColorScheme)))
                    {
                        JNSCB.DrawRectangle(e.Graphics, p, ClientRectangle);
                    }
                }
            }
            else
            {
                // hottestColor stays empty except for an active Office2007 strip, and that empty
                // value is what later picks a solid brush over a gradient.
                Color controlColor, borderColor, hottestColor = Color.Empty;

                if (visualStyle == PanelVisualStyle.Office2007)
                {
                    JNSCM o2007 = new JNSCM(GetType().Name, visualStyle, officeColorScheme, officeCustomColor);
                    if (this.active)
                    {
                        controlColor = this.targetButton.GetPanelColor(PanelColors.HotElement);
                        hottestColor = this.targetButton.GetPanelColor(PanelColors.HotElementGradient);
                        borderColor = this.targetButton.GetPanelColor(PanelColors.HotElementBorder);
                    }
                    else
                    {
                        controlColor = this.targetButton.GetPanelColor(PanelColors.OutlookResizeBarGradient);
                        borderColor = this.targetButton.GetPanelColor(PanelColors.Border);
                    }
                }
                else if (this.RenderStyleOnlyForIE && Janus.Windows.UI.Internal.JNSCO.PlatformSupport)
                {
                    JNSCM o2007 = new JNSCM(GetType().Name, visualStyle, officeColorScheme, officeCustomColor);
                    if (this.active)
                    {
                        controlColor = o2007.HotControl;
                        borderColor = o2007.HotBorder;
                    }
                    else
                    {
                        controlColor = o2007._resizeBarControl;
                        borderColor = o2007._resizeBarBorder;
                    }
                }
                else
                {
                    Color baseControlColor = JNSCB.GetColor(ColorName.Control, janusColorScheme);
                    Color baseHighlightColor = JNSCB.GetColor(ColorName.Highlight, janusColorScheme);
                    if (this.active)
                    {
                        borderColor = baseHighlightColor;
                        Color window = JNSCB.GetColor(ColorName.Window, janusColorScheme);
                        // The hot colour is a 10% mix of control colour and highlight, then a 33%
                        // mix with the window colour.
                        Color baseColor = JNSCB.GetColor(baseControlColor, baseHighlightColor, 0.1f);
                        controlColor = JNSCB.GetColor(baseColor, window, 0.33f);
                        // Average brightness on a 0..1 scale; for example, R=G=B=230 gives about
                        // 0.9.
                        float intensity = (float)(controlColor.R + controlColor.G + controlColor.B) / 3 / 255;
                        if (intensity >= 0.85f)
                        {
                            // For brightness 0.9 the factor is 0.45, so the base colour is mixed
                            // with black using weight 0.55 before the window blend, which keeps
                            // very pale schemes from producing an almost white bar.
                            float intensityCorrctionFactor = intensity - 0.45f;
                            Color adjustedBaseColor = JNSCB.GetColor(
                                JNSCB.GetColor(
                                    baseColor,
                                    Color.Black,
                                    1 - intensityCorrctionFactor
                                ),
                                window,
                                0.33f
                            );
                            controlColor = adjustedBaseColor;
                        }

                    }
                    else
                    {
                        borderColor = JNSCB.GetColor(ColorName.ControlDark, janusColorScheme);
                        controlColor = baseControlColor;
                    }
                }

                Brush brush = null;
                // A gradient is built only when a second hot colour exists.
                if (hottestColor.IsEmpty)
                    brush = new SolidBrush(controlColor);
                else if (this.ResizeBarOrientationHorizontal)
                    brush = new LinearGradientBrush(
                        ClientRectangle,
                        controlColor,
                        hottestColor,
                        LinearGradientMode.Vertical);
                else
                    brush = new LinearGradientBrush(
                        ClientRectangle,
                        controlColor,
                        hottestColor,
                        LinearGradientMode.Horizontal);

                // The pen and brush are created on every paint and disposed right after use.
                Pen bColor = new Pen(borderColor);

                e.Graphics.FillRectangle(brush, ClientRectangle);

                JNSCB.DrawRectangle(e.Graphics, bColor, ClientRectangle);
                
                bColor.Dispose();
                bColor = null;

                brush.Dispose();
                brush = null;
            }
            #endregion
            Image img = null;
            // A negative speed means scrolling toward Minimum, and the top-resize glyph marks that
            // direction.
            if (this.speed < 0)
                img = JNSCB.GetImage(PanelGlyphs.ResizeTop);
            else
                img = JNSCB.GetImage(PanelGlyphs.ResizeButton);

            if (!this.ResizeBarOrientationHorizontal)
                img.RotateFlip(RotateFlipType.Rotate90FlipX);

            JNSCB.DrawImageOnCenter(e.Graphics, img, this.ClientRectangle);

            base.OnPaint(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            this.Active = true;
            // Hovering alone starts scrolling; no click is needed.
            this.StartScrolling();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.Active = false;
            // Leaving the control ends scrolling immediately and drops the timer.
            this.StopScrolling();
        }

        private void StartScrolling()
        {
            if (this.timerTree == null)
            {
                this.timerTree = new Timer();
                // The first tick comes after 150 ms; Timer_Tick then shortens the interval, giving
                // an initial delay followed by faster repeats.
                this.timerTree.Interval = 150;
                this.timerTree.Tick += new EventHandler(Timer_Tick);
                this.timerTree.Enabled = true;
            }
        }
        private void StopScrolling()
        {
            if (this.timerTree != null)
            {
                try
                {
                    Timer timer = this.timerTree;
                    // The field is cleared first so that a later StartScrolling always builds a
                    // fresh timer, even if the teardown below throws.
                    this.timerTree = null;
                    timer.Enabled = false;
                    timer.Tick -= new EventHandler(Timer_Tick);
                    if (timer != null)
                    {
                        timer.Dispose();
                        timer = null;
                    }
                }
                catch
                {
                }
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // From the second tick onward the timer repeats every 50 ms.
            this.timerTree.Interval = 50;
            // Goes through the Value setter, so clamping and the Scroll notification happen there.
            this.Value += this.Speed;
        }
        public event EventHandler Scroll
        {
            add
            {
                this.Events.AddHandler(EventScroll, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventScroll, value);
            }
        }
        /// <summary>
        /// Looks up the handler stored under EventScroll and invokes it only if one is registered.
        /// </summary>
        protected virtual void OnScroll(EventArgs e)
        {
            EventHandler handler = this.Events[EventScroll] as EventHandler;
            if (handler != null)
                handler(this, e);
        }
    }
    #endregion
}
