/*
 * Replaces a form's system-drawn frame with its own caption, borders and caption buttons by
 * handling window messages in WndProc. WM_NCCALCSIZE goes through AdjustNonClient and
 * CalcNonClientArea, which fix the border width and caption height, and SetCaptionBounds then uses
 * those sizes to place the close, maximize, minimize and help button rectangles plus either a
 * caption host or the icon and title text areas that DrawHeader paints. HitTest, OnNCMouseMove and
 * OnNCLButtonDown read the same rectangles, and DoCaptionClick runs a private mouse loop that
 * turns a completed button click into a WM_SYSCOMMAND. Because this frame differs in size from the
 * system frame, the constructor, OnFormClientSizeChanged and AdjustFormSize resize the form by the
 * difference, so the client area stays as large as the system frame would leave it. The fields
 * userRequest, changingState, isPainting and isEmpty carry state between messages, so the order in
 * which messages arrive matters.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Non client area helper for windows forms.
    /// </summary>
    internal class JNSAC : JNSAB
    {
        #region constants

        /// <summary>
        /// Window message identifiers that WndProc switches on or sends. The values are the
        /// standard Win32 ones.
        /// </summary>
        private const int WM_SIZE = 0x0005;
        private const int WM_ACTIVATE = 0x0006;
        private const int WM_SETREDRAW = 0x000B;
        private const int WM_SETTEXT = 0x000C;
        private const int WM_SETCURSOR = 0x0020;
        private const int WM_WINDOWPOSCHANGING = 0x0046;
        private const int WM_STYLECHANGED = 0x007D;
        private const int WM_SETICON = 0x0080;
        private const int WM_NCCALCSIZE = 0x0083;
        private const int WM_NCHITTEST = 0x0084;
        private const int WM_NCPAINT = 0x0085;
        private const int WM_NCACTIVATE = 0x0086;
        private const int WM_NCMOUSEMOVE = 0x00A0;
        private const int WM_NCLBUTTONDOWN = 0x00A1;
        private const int WM_NCLBUTTONUP = 0x00A2;
        private const int WM_NCUAHDRAWCAPTION = 0x00AE;
        private const int WM_SYSCOMMAND = 0x0112;
        private const int WM_MOUSEMOVE = 0x0200;
        private const int WM_LBUTTONUP = 0x0202;
        private const int WM_XBUTTONDBLCLK = 0x020D;
        private const int WM_MDIACTIVATE = 0x0222;
        private const int WM_NCMOUSELEAVE = 0x02A2;
        /// <summary>
        /// This value lies in the application-defined WM_USER range. It is sent to this form and to
        /// MDI children to ask for a frame repaint.
        /// </summary>
        private const int WM_NCREFRESH = 0x0401;

        /// <summary>
        /// System command codes. WndProc compares them against WParam after masking off its low
        /// four bits, and OnNCLButtonDown passes them to DoCaptionClick.
        /// </summary>
        private const int SC_MOVE = 0xF010;
        private const int SC_MINIMIZE = 0xF020;
        private const int SC_MAXIMIZE = 0xF030;
        private const int SC_CLOSE = 0xF060;
        private const int SC_RESTORE = 0xF120;
        private const int SC_CONTEXTHELP = 0xF180;

        /// <summary>
        /// Hit-test codes that HitTest returns to Windows to say which part of the window lies
        /// under the pointer.
        /// </summary>
        private const int HTCLIENT = 1;
        private const int HTCAPTION = 2;
        private const int HTSYSMENU = 3;
        private const int HTMINBUTTON = 8;
        private const int HTMAXBUTTON = 9;
        private const int HTLEFT = 10;
        private const int HTRIGHT = 11;
        private const int HTTOP = 12;
        private const int HTTOPLEFT = 13;
        private const int HTTOPRIGHT = 14;
        private const int HTBOTTOM = 15;
        private const int HTBOTTOMLEFT = 16;
        private const int HTBOTTOMRIGHT = 17;
        private const int HTBORDER = 18;
        private const int HTOBJECT = 19;
        private const int HTCLOSE = 20;
        private const int HTHELP = 21;

        /// <summary>
        /// Length in pixels of the corner zones along each edge where HitTest reports a diagonal
        /// resize instead of a straight edge resize.
        /// </summary>
        private const int GripMinWidth = 16;

        #endregion

        #region fields

        /// <summary>
        /// The form icon bounds.
        /// </summary>
        private Rectangle headerIconRect;
        /// <summary>
        /// The OfficeFormAdorned object.
        /// </summary>
        private OfficeFormAdorner adorner;
        /// <summary>
        /// The app bounds.
        /// </summary>
        private Rectangle appRect;
        /// <summary>
        /// The document bounds.
        /// </summary>
        private Rectangle documentRect;
        /// <summary>
        /// The bounds available for the caption text.
        /// </summary>
        private Rectangle rect;
        /// <summary>
        /// True when the appRect and documentRect need to be recalculated.
        /// </summary>
        private bool isEmpty;
        /// <summary>
        /// True while the non client area is being painted.
        /// </summary>
        private bool isPainting;
        /// <summary>
        /// True while the form size is adjusted after a client size change.
        /// </summary>
        private bool ignoreFormClientSizeChanged;
        /// <summary>
        /// The previous Window state.
        /// </summary>
        private FormWindowState lastWindowState;
        /// <summary>
        /// true while a system command changes the Window state.
        /// </summary>
        private bool changingState;
        /// <summary>
        /// True while a non client left button press is processed.
        /// </summary>
        private bool addOffsetFlag;

        #endregion

        /// <summary>
        /// Constructs the helper.
        /// </summary>
        /// <param name="form">The Form</param>
        /// <param name="formAdorner">An instance of FormAdorner class</param>
        /// <param name="addOffset">True to add offset</param>
        public JNSAC(Form form, OfficeFormAdorner formAdorner, bool addOffset)
            : base(form, null)
        {
            // The button objects must exist before SetCaptionBounds runs, because it writes their
            // rectangles, Clicked flags and Enabled flags.
            this.closeButton = new JNSH();
            this.minimizeButton = new JNSH();
            this.maximizeButton = new JNSH();
            this.helpButton = new JNSH();

            // A form with no control box and no text gets a caption height of zero. The button y
            // position and the text rectangles in SetCaptionBounds then collapse to the top
            // border.
            if (!form.ControlBox && form.Text.Length == 0)
                this.captionHeight = 0;

            // The adorner is assigned early because ColorScheme, DocumentName, ApplicationName and
            // the size checks all read it.
            this.adorner = formAdorner;
            base.Initialize();

            // Initial layout from the current client rectangle. Every WM_NCCALCSIZE lays it out
            // again through AdjustNonClient.
            SetCaptionBounds(form.ClientRectangle);
            form.Resize += new EventHandler(OnResize);

            if (addOffset)
            {
                // With addOffset set, the resize handler runs once right away, and Init subscribes
                // to ClientSizeChanged so later client size changes trigger
                // OnFormClientSizeChanged.
                OnResize(null, EventArgs.Empty);
                Init();
            }

            // Computes how much the form must grow or shrink so that the client area under this
            // frame matches the client area under the system frame.
            if (addOffset)
            {
                // Calculate the offset size.
                int captionHeight = SystemInformation.CaptionHeight;
                // Tool window styles use the smaller tool window caption height when the system
                // frame is measured.
                if (form.FormBorderStyle == FormBorderStyle.FixedToolWindow || form.FormBorderStyle == FormBorderStyle.SizableToolWindow)
                    captionHeight = SystemInformation.ToolWindowCaptionHeight;
                // With no control box and no text, the system frame is treated as having no
                // caption either.
                if (!form.ControlBox && form.Text.Length == 0)
                    captionHeight = 0;
                // Sizable styles measure with FrameBorderSize and fixed styles with
                // FixedFrameBorderSize. Fixed3D adds 2 pixels per axis for its extra edge.
                Size borderSize = SystemInformation.FrameBorderSize;
                if (form.FormBorderStyle == FormBorderStyle.FixedDialog || form.FormBorderStyle == FormBorderStyle.FixedToolWindow || form.FormBorderStyle == FormBorderStyle.FixedSingle || form.FormBorderStyle == FormBorderStyle.Fixed3D)
                {
                    borderSize = SystemInformation.FixedFrameBorderSize;
                    if (form.FormBorderStyle == FormBorderStyle.Fixed3D)
                        borderSize = new Size(borderSize.Width + 2, borderSize.Height + 2);
                }

                // Client height left by the system frame. Example: with Height 500, a caption of
                // 23 and a border height of 8, this gives 500 - 23 - 16 = 461.
                int actualHeaderHeight = form.Height - captionHeight - borderSize.Height * 2;

                // Client height left by this helper's frame. With a caption of 26 and top plus
                // bottom borders of 8, this gives 500 - 26 - 8 = 466, so the diff is -5 and the
                // form height becomes 495, which keeps a 461 pixel client height.
                int expectedHeaderHeight = form.Height - this.captionHeight - BottomBorderHeight - TopBorderHeight;
                int heightOffset = form.Height, widthOffset = form.Width;
                if (actualHeaderHeight != expectedHeaderHeight)
                {
                    int diff = actualHeaderHeight - expectedHeaderHeight;
                    heightOffset = form.Height + diff;
                }

                // Width uses the same scheme: the system border is subtracted on both sides on one
                // line and this helper's borderWidth on both sides on the next.
                int actualFormWidth = form.Width - borderSize.Width * 2;
                int expectedFormWidth = form.Width - this.borderWidth * 2;
                if (actualFormWidth != expectedFormWidth)
                {
                    int diff = actualFormWidth - expectedFormWidth;
                    widthOffset = form.Width + diff;
                }

                // Both adjusted dimensions are applied in a single Size assignment.
                this.form.Size = new Size(widthOffset, heightOffset);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has status bar.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance has status bar; otherwise, <c>false</c>.
        /// </value>
        override internal bool HasStatusBar
        {
            // Acts only when the value actually changes. Only turning the status bar on changes
            // the form height, shrinking it by the current BottomBorderHeight.
            set
            {
                if (HasStatusBar != value)
                {
                    base.HasStatusBar = value;
                    if (HasStatusBar)
                    {
                        // offset the size.
                        form.Height -= BottomBorderHeight;
                    }
                }
            }
            get
            {
                return base.HasStatusBar;
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        internal void Init()
        {
            // Adds the ClientSizeChanged subscription. OnFormClientSizeChanged removes it again
            // after one adjustment, so Init has to run again to repeat the adjustment.
            if (form != null)
                this.form.ClientSizeChanged += new EventHandler(OnFormClientSizeChanged);
        }

        #region Resizing

        /// <summary>
        /// Resizes the form once after a client size change, so that this frame's caption and
        /// borders fit around the client area the system frame would have left.
        /// </summary>
        private void OnFormClientSizeChanged(object sender, EventArgs e)
        {
            // Setting form.Size below raises ClientSizeChanged again, and this flag stops that
            // nested call from adjusting a second time.
            if (!this.ignoreFormClientSizeChanged)
            {
                // A boolean property is looked up on the form by name through TypeDescriptor. When
                // it exists and is true, no adjustment is made and the subscription stays in
                // place.
                PropertyDescriptor descriptor = TypeDescriptor.GetProperties(this.form).Find(global::a.bjq("ᒵᓘᓌᓊᓕᓒᓣᓊᓋᓕᓎ"), true);
                if (descriptor != null)
                {
                    object value = descriptor.GetValue(this.form);
                    if (value != null && (bool)value == true)
                    {
                        return;
                    }
                }

                // The border and caption measurement here mirrors the constructor's, except that
                // this caption height is later raised to at least 26.
                this.ignoreFormClientSizeChanged = true;
                int captionHeight = SystemInformation.CaptionHeight;
                if (this.form.FormBorderStyle == FormBorderStyle.FixedToolWindow || this.form.FormBorderStyle == FormBorderStyle.SizableToolWindow)
                    captionHeight = SystemInformation.ToolWindowCaptionHeight;
                Size borderSize = SystemInformation.FrameBorderSize;
                if (this.form.FormBorderStyle == FormBorderStyle.FixedDialog || this.form.FormBorderStyle == FormBorderStyle.FixedToolWindow || this.form.FormBorderStyle == FormBorderStyle.FixedSingle || this.form.FormBorderStyle == FormBorderStyle.Fixed3D)
                {
                    borderSize = SystemInformation.FixedFrameBorderSize;
                    if (this.form.FormBorderStyle == FormBorderStyle.Fixed3D)
                        borderSize = new Size(borderSize.Width + 2, borderSize.Height + 2);
                }
                // Keeps the unclamped system caption height, which is needed to compute the client
                // height under the system frame.
                int old = captionHeight;

                // The handler unsubscribes itself, so each subscription yields a single
                // adjustment.
                this.form.ClientSizeChanged -= new EventHandler(OnFormClientSizeChanged);

                // The form size changes only while the adorner reports valid.
                if (this.adorner.IsValid)
                {
                    // The 26 pixel minimum matches the caption height CalcNonClientArea uses for
                    // this frame.
                    if (captionHeight < 26)
                        captionHeight = 26;

                    int actualFormWidth = this.form.Width - borderSize.Width * 2;
                    int expectedFormWidth = this.form.Width - this.borderWidth * 2;

                    // The system-frame client height uses old, the unclamped caption height, and
                    // the frame-based expectation on the next line uses the clamped one.
                    int actualHeaderHeight = this.form.Height - old - borderSize.Height * 2;
                    int expectedHeaderHeight = this.form.Height - captionHeight - TopBorderHeight - BottomBorderHeight;

                    int heightOffset = this.form.Height, widthOffset = this.form.Width;

                    //adjust form height
                    if (actualHeaderHeight != expectedHeaderHeight)
                    {
                        int diff = actualHeaderHeight - expectedHeaderHeight;
                        heightOffset = this.form.Height + diff;
                    }

                    //adjust form width
                    if (actualFormWidth != expectedFormWidth)
                    {
                        int diff = actualFormWidth - expectedFormWidth;
                        widthOffset = this.form.Width + diff;
                    }

                    // Both adjusted dimensions are applied together.
                    form.Size = new Size(widthOffset, heightOffset);
                }
                // Re-enables handling only after the resize has finished raising its own events.
                this.ignoreFormClientSizeChanged = false;
            }
        }

        /// <summary>
        /// Adjusts the form size to the non client area of a visible form.
        /// </summary>
        internal void AdjustFormSize(object sender, EventArgs e)
        {
            // Runs only for a visible form whose adorner exists and is valid.
            if (this.form.Visible && this.adorner != null && this.adorner.IsValid)
            {
                int captionHeight = SystemInformation.CaptionHeight;

                if (this.form.FormBorderStyle == FormBorderStyle.FixedToolWindow || this.form.FormBorderStyle == FormBorderStyle.SizableToolWindow)
                    captionHeight = SystemInformation.ToolWindowCaptionHeight;

                Size borderSize = SystemInformation.FrameBorderSize;

                if (this.form.FormBorderStyle == FormBorderStyle.FixedDialog || this.form.FormBorderStyle == FormBorderStyle.FixedSingle || this.form.FormBorderStyle == FormBorderStyle.FixedToolWindow || this.form.FormBorderStyle == FormBorderStyle.Fixed3D)
                {
                    borderSize = SystemInformation.FixedFrameBorderSize;
                    if (this.form.FormBorderStyle == FormBorderStyle.Fixed3D)
                        borderSize = new Size(borderSize.Width + 2, borderSize.Height + 2);
                }

                // No control box and no text means no caption at all in the system frame
                // measurement.
                if (!this.form.ControlBox && this.form.Text.Length == 0)
                    captionHeight = 0;

                // The system caption height before clamping, used for the system-frame client
                // height.
                int old = captionHeight;

                // Removes itself from VisibleChanged, so a subscription made elsewhere produces
                // only one adjustment.
                this.form.VisibleChanged -= new EventHandler(AdjustFormSize);

                if (this.adorner.IsValid)
                {
                    int actualFormWidth = this.form.Width - borderSize.Width * 2;
                    int expectedFormWidth = this.form.Width - this.borderWidth * 2;
                    // This frame's caption is at least 26 pixels, the same minimum
                    // CalcNonClientArea applies.
                    if (captionHeight < 26)
                        captionHeight = 26;
                    if (!this.form.ControlBox)
                    {
                        // Without a control box the expected caption is reworked. With no text it
                        // becomes negative: with a border height of 8 and borderWidth 4, the
                        // result is -(8 - 4) * 2 = -8. With text and a system border thicker than
                        // borderWidth it reduces to old + border - borderWidth, for example 23 + 8
                        // - 4 = 27.
                        if (this.form.Text.Length == 0)
                            captionHeight = -(borderSize.Height - this.borderWidth) * 2;
                        else
                            if (borderSize.Height > this.borderWidth)
                                captionHeight = captionHeight + old + borderSize.Height - (captionHeight + this.borderWidth);
                            else
                                captionHeight = captionHeight - (old + borderSize.Height - (captionHeight + this.borderWidth));

                        // Without a control box the expected width also grows by the border
                        // difference on both sides, for example (8 - 4) * 2 = 8 pixels.
                        expectedFormWidth = expectedFormWidth + (borderSize.Height - this.borderWidth) * 2;
                    }
                    // Client height under the system frame, computed from the unclamped caption
                    // height.
                    int actualHeaderHeight = this.form.Height - old - borderSize.Height * 2;
                    // Client height under this frame, using the reworked captionHeight and the
                    // helper's own top and bottom borders.
                    int expectedHeaderHeight = this.form.Height - captionHeight - BottomBorderHeight - TopBorderHeight;

                    if (actualHeaderHeight != expectedHeaderHeight)
                    {
                        int diff = actualHeaderHeight - expectedHeaderHeight;
                        // Height and width are set in separate assignments, so the form can raise
                        // a resize for each one.
                        this.form.Height = this.form.Height + diff;

                    }
                    if (actualFormWidth != expectedFormWidth)
                    {
                        int diffWidth = actualFormWidth - expectedFormWidth;
                        this.form.Width = this.form.Width + diffWidth;
                    }
                }
                else if (captionHeight < 26)
                {
                    this.form.Height = this.form.Height + (26 - captionHeight);
                }
            }
        }

        #endregion

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        override internal void Dispose()
        {
            // Base cleanup runs first, and then the event subscriptions made by this helper are
            // removed. Removing a handler that is not subscribed has no effect.
            base.Dispose();
            this.form.VisibleChanged -= new EventHandler(AdjustFormSize);
            this.form.Resize -= new EventHandler(base.OnResize);
            this.form.ClientSizeChanged -= new EventHandler(OnFormClientSizeChanged);
        }

        /// <summary>
        /// Gets the Color scheme.
        /// </summary>
        override public JNSAT ColorScheme
        {
            // Without an adorner there is no color scheme and the result is null.
            get
            {
                if (this.adorner != null)
                    return this.adorner.Visual2007ColorScheme;
                else
                    return null;
            }
        }

        /// <summary>
        /// Gets the document name.
        /// </summary>
        public string DocumentName
        {
            get
            {
                // Starts empty and stays empty when there is no adorner or the adorner has no
                // form.
                string text = global::a.bjq("");
                if (this.adorner != null && this.adorner.Form != null)
                {
                    // A separator string is appended only when both the document name and the
                    // application name are non-empty, so a single name is shown on its own.
                    text = this.adorner.DocumentName;
                    if (text.Length > 0 && this.adorner.ApplicationName.Length > 0)
                        text += global::a.bjq("ᒉᒖᒉ");
                }
                return text;
            }
        }

        /// <summary>
        /// Gets the application name.
        /// </summary>
        public string ApplicationName
        {
            get
            {
                // Empty unless an adorner with a form supplies the application name.
                string text = global::a.bjq("");
                if (this.adorner != null && this.adorner.Form != null)
                    text = this.adorner.ApplicationName;
                return text;
            }
        }

        /// <summary>
        /// Gets the font for texts.
        /// </summary>
        public Font TextFont
        {
            get
            {
                // Once a font has been built it is cached and returned on every later call.
                if (this.font != null)
                    return this.font;

                // The ribbon's title bar font family and style come first, always at the system
                // caption font size.
                if (base.ribbon != null && base.ribbon.TitleBarFont != null)
                {
                    this.font = new Font(base.ribbon.TitleBarFont.FontFamily, SystemFonts.CaptionFont.Size, base.ribbon.TitleBarFont.Style);
                    return this.font;
                }

                // The adorner's title bar font is the fallback, again at the system caption font
                // size.
                if (this.adorner != null && this.adorner.TitleBarFont != null)
                {
                    this.font = new Font(this.adorner.TitleBarFont.FontFamily, SystemFonts.CaptionFont.Size, this.adorner.TitleBarFont.Style);
                    return this.font;
                }

                // This default is not cached, so later calls check the ribbon and the adorner
                // again.
                return SystemFonts.CaptionFont;
            }
        }

        /// <summary>
        /// Processes the WM_NCACTIVATE message.
        /// </summary>
        internal void ActivateForm(ref Message message)
        {
            // Minimized forms are skipped. Otherwise each MDI child that has a handle is asked to
            // repaint its frame before this form repaints its own.
            if (this.form != null && this.form.WindowState != FormWindowState.Minimized)
            {
                // Trigger activation on MDI inner forms
                foreach (Form child in this.form.MdiChildren)
                {
                    if (child.IsHandleCreated)
                        NativeMethods.SendMessage(child.Handle, IntPtr.Zero, IntPtr.Zero, WM_NCREFRESH);
                }

                // Pending paint requests are cleared first so the repaint that follows covers the
                // whole frame.
                InvalidatePaintRequestsOut();

                // Repaint all non client region
                RepaintNonClientArea();
            }
        }

        /// <summary>
        /// Repaints the non client area unless the form is minimized.
        /// </summary>
        private void PaintNonClientArea()
        {
            // Minimized forms have no frame to paint here.
            if (this.form != null && this.form.WindowState != FormWindowState.Minimized)
            {
                RepaintNonClientArea();
            }
        }

        /// <summary>
        /// Processes the WM_NCLBUTTONUP.
        /// </summary>
        private void OnNCLButtonUp(ref Message message)
        {
            // LParam packs screen coordinates, x in the low word and y in the high word, and the
            // Point(int) constructor splits them. They are then converted with PointToClient.
            Point p = new Point(message.LParam.ToInt32());
            Point pt = PointToClient(p);

            // When the caption host consumes the release the message is finished with result 0.
            // Otherwise default processing handles it.
            if (this.CaptionHost != null && this.CaptionHost.PerformMouseUp(pt, MouseButtons.Left))
            {
                message.Result = IntPtr.Zero;
                return;
            }

            base.WndProc(ref message);
        }

        /// <summary>
        /// Processes the WM_NCLBUTTONDOWN.
        /// </summary>
        /// <param name="message">The message to process.</param>
        private void OnNCLButtonDown(ref Message message)
        {
            // While the adorner is valid, no caption button is pressed here and the message goes
            // to default processing.
            if (this.adorner != null && this.adorner.IsValid)
            {
                base.SetPushed(null);
                base.WndProc(ref message);
                return;
            }

            // Screen coordinates from LParam are converted to the frame coordinates that the
            // button rectangles use.
            Point pt = new Point(message.LParam.ToInt32());
            Point pt1 = PointToClient(pt);

            // Buttons are checked in the order minimize, maximize, close, help. Minimize and
            // maximize also require Enabled, while close and help need only their Clicked flag and
            // rectangle.
            if (this.minimizeButton.Clicked && this.minimizeButton.Enabled &&
                this.minimizeButton.buttonRect.Contains(pt1))
            {
                SetPushed(this.minimizeButton);
                DoCaptionClick(this.minimizeButton, message.HWnd, (IntPtr)SC_MINIMIZE);
                message.Result = IntPtr.Zero;
                return;
            }

            if (this.maximizeButton.Clicked && this.maximizeButton.Enabled &&
                this.maximizeButton.buttonRect.Contains(pt1))
            {
                // The maximize button toggles: it sends SC_RESTORE when the form is maximized and
                // SC_MAXIMIZE otherwise.
                SetPushed(this.maximizeButton);
                if (this.form.WindowState == FormWindowState.Maximized)
                {
                    DoCaptionClick(this.maximizeButton, message.HWnd, (IntPtr)SC_RESTORE);
                }
                else
                {
                    DoCaptionClick(this.maximizeButton, message.HWnd, (IntPtr)SC_MAXIMIZE);
                }
                message.Result = IntPtr.Zero;
                return;
            }

            if (this.closeButton.Clicked &&
                this.closeButton.buttonRect.Contains(pt1))
            {
                SetPushed(this.closeButton);
                DoCaptionClick(this.closeButton, message.HWnd, (IntPtr)SC_CLOSE);
                message.Result = IntPtr.Zero;
                return;
            }

            if (this.helpButton.Clicked &&
                this.helpButton.buttonRect.Contains(pt1))
            {
                SetPushed(this.helpButton);
                DoCaptionClick(this.helpButton, message.HWnd, (IntPtr)SC_CONTEXTHELP);
                message.Result = IntPtr.Zero;
                return;
            }

            // A press outside every button clears the pushed state and goes to default processing,
            // which handles caption dragging and border resizing.
            SetPushed(null);
            base.WndProc(ref message);
        }

        /// <summary>
        /// Invalidates the entire non-client area.
        /// </summary>
        override internal void InvalidateNonClientArea()
        {
            // Does nothing for a missing, disposed or disposing form. Exceptions thrown while
            // clearing requests or sending the repaint message are swallowed.
            if (this.form != null && !this.form.IsDisposed && !this.form.Disposing)
            {
                try
                {
                    InvalidatePaintRequestsOut();
                    NativeMethods.SendMessage(this.form.Handle, IntPtr.Zero, IntPtr.Zero, WM_NCREFRESH);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Forces the entire form, including the non-client area, to repaint.
        /// </summary>
        override internal void Refresh()
        {
            // Same steps as InvalidateNonClientArea: clear pending paint requests, then send the
            // repaint message, swallowing any exception.
            if (this.form != null && !this.form.IsDisposed && !this.form.Disposing)
            {
                try
                {
                    InvalidatePaintRequestsOut();
                    NativeMethods.SendMessage(this.form.Handle, IntPtr.Zero, IntPtr.Zero, WM_NCREFRESH);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Calculates the non-client area.
        /// </summary>
        /// <param name="rectangle">The rectangle to process and offset.</param>
        /// <returns>The offset for rectangle which makes the GUI generated from this function sitting
        /// well between border.</returns>
        private NativeMethods.RECT CalcNonClientArea(NativeMethods.RECT rectangle)
        {
            // Whatever the system frame border size is, borderWidth ends up as 4 after these
            // lines.
            this.borderWidth = SystemInformation.FrameBorderSize.Width;
            if (this.borderWidth != 4)
            {
                this.borderWidth = 4;
            }
            // The ribbon receives the border width in both dimensions.
            if (this.ribbon != null)
                this.ribbon.SetSize(new Size(this.borderWidth, this.borderWidth));

            int x = this.borderWidth;

            // Caption height: the tool window height for tool window styles, raised to at least
            // 26, and forced to 0 when there is no control box and no text.
            int ch = SystemInformation.CaptionHeight;
            if (this.form.FormBorderStyle == FormBorderStyle.FixedToolWindow || this.form.FormBorderStyle == FormBorderStyle.SizableToolWindow)
                ch = SystemInformation.ToolWindowCaptionHeight;
            if (ch < 26)
                ch = 26;
            if (!this.form.ControlBox && this.form.Text.Length == 0)
                ch = 0;
            // For a maximized MDI child, or one the user asked to maximize, whose proposed top
            // lies above its parent, the frame is shifted up and left so that this frame's caption
            // and border sit outside the visible area. Right and bottom are pulled in by the
            // difference between the system border and borderWidth.
            if (this.userRequest || (this.form.WindowState == FormWindowState.Maximized))
            {
                if (this.form.IsMdiChild && rectangle.top < 0)
                {
                    Size size = SystemInformation.FrameBorderSize;
                    rectangle.top = -(ch + this.borderWidth);
                    rectangle.left = -this.borderWidth;
                    rectangle.right = rectangle.right - (size.Width - this.borderWidth);
                    rectangle.bottom = rectangle.bottom - (size.Height - this.borderWidth);
                }
            }

            // Preserve the height of the caption
            this.captionHeight = ch;
            // The client rectangle is the proposed window rectangle inset by borderWidth on the
            // left and right, by caption plus borderWidth on the top, and by BottomBorderHeight on
            // the bottom.
            NativeMethods.RECT result = new NativeMethods.RECT();

            // Example: a window rectangle of (100, 100, 900, 700) with a caption of 26 gives a
            // client rectangle of left 104, top 130, right 896 and bottom 700 minus
            // BottomBorderHeight.
            result.left = rectangle.left + x;

            result.top = rectangle.top + ch + x;
            result.right = rectangle.right - x;
            
            result.bottom = rectangle.bottom - BottomBorderHeight;

            // 'fitting form on screen when maximized problem
            if ((this.userRequest || (this.form.WindowState == FormWindowState.Maximized)))
            {
                // For top-level maximized windows, the client bottom, left and right are clamped
                // inside the virtual screen bounds.
                if (!this.form.IsMdiChild)
                {
                    //Check lower boundary   
                    if (result.bottom >= SystemInformation.VirtualScreen.Bottom)
                        result.bottom = SystemInformation.VirtualScreen.Y +
                            SystemInformation.VirtualScreen.Height - 1;

                    //Check left boundary
                    if (result.left < SystemInformation.VirtualScreen.Left)
                        result.left = SystemInformation.VirtualScreen.Left;

                    //Check right boundary
                    if (result.right > SystemInformation.VirtualScreen.Right)
                        result.right = SystemInformation.VirtualScreen.Right;
                }
            }

            // This value is written back into the WM_NCCALCSIZE parameters by AdjustNonClient.
            return result;
        }

        /// <summary>
        /// Processes the WM_NCMOUSEMOVE.
        /// </summary>
        /// <param name="message">The message to process.</param>
        private void OnNCMouseMove(ref Message message)
        {
            // Uses the same point conversion as the button handlers, so button hit areas are
            // compared in frame coordinates.
            Point p = new Point(message.LParam.ToInt32());
            Point pt = PointToClient(p);

            // Button order here is close, maximize, minimize, help. Over any visible button, leave
            // tracking is requested so WM_NCMOUSELEAVE later clears the hover state.
            if (this.closeButton.Clicked && this.closeButton.buttonRect.Contains(pt))
            {
                TrackNonClientMouseLeave();
                message.Result = IntPtr.Zero;
                return;
            }

            if (this.maximizeButton.Clicked && this.maximizeButton.Enabled && this.maximizeButton.buttonRect.Contains(pt))
            {
                TrackNonClientMouseLeave();
                message.Result = IntPtr.Zero;
                return;
            }

            if (this.minimizeButton.Clicked && this.minimizeButton.Enabled && this.minimizeButton.buttonRect.Contains(pt))
            {
                TrackNonClientMouseLeave();
                message.Result = IntPtr.Zero;
                return;
            }

            if (this.helpButton.Clicked && this.helpButton.buttonRect.Contains(pt))
            {
                TrackNonClientMouseLeave();
                message.Result = IntPtr.Zero;
                return;
            }

            // Outside the buttons, the caption host gets the move. Leave tracking is requested
            // only when the host reports that it handled it.
            if (this.CaptionHost != null && this.CaptionHost.PerformMouseMove(pt))
            {
                TrackNonClientMouseLeave();
                message.Result = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Processes the WM_NCCALCSIZE.
        /// </summary>
        /// <param name="message">The message to process.</param>
        private void AdjustNonClient(ref Message message)
        {
            // Borderless forms return without writing anything back.
            if (this.form != null && (this.form.FormBorderStyle == FormBorderStyle.None))
                return;

            // On the transition back to Normal, the base AddOffsetHeight runs once.
            // lastWindowState is updated before that call and again afterwards, so it only fires
            // on a change.
            if (this.lastWindowState != this.form.WindowState && this.form.WindowState == FormWindowState.Normal)
            {
                this.lastWindowState = this.form.WindowState;
                AddOffsetHeight();
            }

            this.lastWindowState = this.form.WindowState;

            Rectangle newclient;

            // A WParam of zero means LParam points to a single RECT. Otherwise it points to
            // NCCALCSIZE_PARAMS, whose first rectangle is replaced with the computed client area.
            if (message.WParam == IntPtr.Zero)
            {
                NativeMethods.RECT rect = (NativeMethods.RECT)message.GetLParam(typeof(NativeMethods.RECT));
                NativeMethods.RECT result = CalcNonClientArea(rect);

                // The new client size is taken from the computed rectangle and used to lay out the
                // caption.
                newclient = new Rectangle(0, 0, result.right - result.left, result.bottom - result.top);

                // The computed rectangle is copied back into the caller's memory, and a result of
                // 0 keeps the client area's origin.
                Marshal.StructureToPtr(result, message.LParam, false);
                message.Result = IntPtr.Zero;
            }
            else
            {
                NativeMethods.NCCALCSIZE_PARAMS param = (NativeMethods.NCCALCSIZE_PARAMS)message.GetLParam(typeof(NativeMethods.NCCALCSIZE_PARAMS));

                NativeMethods.RECT rect = param.rgrc0;
                NativeMethods.RECT result = CalcNonClientArea(rect);

                newclient = new Rectangle(0, 0, result.right - result.left, result.bottom - result.top);

                param.rgrc0 = result;
                Marshal.StructureToPtr(param, message.LParam, false);
                message.Result = IntPtr.Zero;
            }

            // Button and text rectangles are recomputed for the new client width every time the
            // frame is recalculated.
            SetCaptionBounds(newclient);
        }

        /// <summary>
        /// Processes the Hit Test message(WM_NCHITTEST).
        /// </summary>
        /// <param name="message">The message to process.</param>
        private void HitTest(ref Message message)
        {
            // While the adorner is valid the whole window reports as caption, so every point acts
            // as a drag area and nothing else is tested.
            if (this.adorner != null && this.adorner.IsValid)
            {
                message.Result = (IntPtr)HTCAPTION;
                return;
            }

            // Screen coordinates from LParam are converted to the frame coordinates used by the
            // button and icon rectangles.
            Point p = new Point(message.LParam.ToInt32());
            Point pt = PointToClient(p);

            // Check if we're in the buttons
            if (this.closeButton.Clicked && this.closeButton.buttonRect.Contains(pt))
            {
                // Button order is close, maximize, minimize, help. MouseEntered records the
                // hovered button so it can be drawn highlighted.
                MouseEntered(this.closeButton);
                message.Result = (IntPtr)HTCLOSE;
                return;
            }

            if (this.maximizeButton.Clicked && this.maximizeButton.Enabled && this.maximizeButton.buttonRect.Contains(pt))
            {
                MouseEntered(this.maximizeButton);
                message.Result = (IntPtr)HTMAXBUTTON;
                return;
            }

            if (this.minimizeButton.Clicked && this.minimizeButton.Enabled && this.minimizeButton.buttonRect.Contains(pt))
            {
                MouseEntered(this.minimizeButton);
                message.Result = (IntPtr)HTMINBUTTON;
                return;
            }

            if (this.helpButton.Clicked && this.helpButton.buttonRect.Contains(pt))
            {
                MouseEntered(this.helpButton);
                message.Result = (IntPtr)HTHELP;
                return;
            }

            // The pointer is over no button, so the hover state is cleared.
            MouseEntered(null);

            // Points claimed by the caption host report as HTOBJECT.
            if (this.CaptionHost != null && this.CaptionHost.PerformMouseMove(pt))
            {
                message.Result = (IntPtr)HTOBJECT;
                return;
            }

            // The icon area opens the system menu.
            if (this.headerIconRect.Contains(pt))
            {
                message.Result = (IntPtr)HTSYSMENU;
                return;
            }

            // height and width mark the bottom and right frame edges in the same coordinates as
            // pt. The client size is extended by the caption, the top border and borderWidth.
            Rectangle clientRect = this.form.ClientRectangle;
            int height = clientRect.Height + captionHeight + TopBorderHeight;
            int width = this.form.ClientRectangle.Width + this.borderWidth;

            // Resize zones exist only for sizable styles. Fixed styles fall through to the caption
            // and border checks.
            if (this.form.FormBorderStyle == FormBorderStyle.Sizable || this.form.FormBorderStyle == FormBorderStyle.SizableToolWindow)
            {
                if (pt.Y <= TopBorderHeight)
                {
                    // Along the top edge the first and last 16 pixels are corners. With width 804,
                    // an X of 16 or less is top-left, an X of 788 or more is top-right, and
                    // anything between is top.
                    if (pt.X <= GripMinWidth)
                    {
                        message.Result = (IntPtr)HTTOPLEFT;
                        return;
                    }
                    else if (pt.X >= width - GripMinWidth)
                    {
                        message.Result = (IntPtr)HTTOPRIGHT;
                        return;
                    }
                    else
                    {
                        message.Result = (IntPtr)HTTOP;
                        return;
                    }
                }
                else if (pt.X <= this.borderWidth)
                {
                    // Left edge: the first 16 pixels from the top and the last 16 above height are
                    // diagonal corners.
                    if (pt.Y <= GripMinWidth)
                    {
                        message.Result = (IntPtr)HTTOPLEFT;
                        return;
                    }
                    else if (pt.Y >= height - GripMinWidth)
                    {
                        message.Result = (IntPtr)HTBOTTOMLEFT;
                        return;
                    }
                    else
                    {
                        message.Result = (IntPtr)HTLEFT;
                        return;
                    }
                }
                else if (pt.X >= width)
                {
                    // Right edge: the same corner split applies against the top and against
                    // height.
                    if (pt.Y <= GripMinWidth)
                    {
                        message.Result = (IntPtr)HTTOPRIGHT;
                        return;
                    }
                    else if (pt.Y >= height - GripMinWidth)
                    {
                        message.Result = (IntPtr)HTBOTTOMRIGHT;
                        return;
                    }
                    else
                    {
                        message.Result = (IntPtr)HTRIGHT;
                        return;
                    }
                }
                else if (pt.Y >= height)
                {
                    // Bottom edge: the corner split runs along X, mirroring the top edge.
                    if (pt.X <= GripMinWidth)
                    {
                        message.Result = (IntPtr)HTBOTTOMLEFT;
                        return;
                    }
                    else if (pt.X >= width - GripMinWidth)
                    {
                        message.Result = (IntPtr)HTBOTTOMRIGHT;
                        return;
                    }
                    else
                    {
                        message.Result = (IntPtr)HTBOTTOM;
                        return;
                    }
                }
            }

            // Anything else within the caption height counts as caption, so Windows handles
            // dragging and double-click maximizing.
            if (pt.Y <= this.captionHeight)
            {
                message.Result = (IntPtr)HTCAPTION;
                return;
            }

            // Frame points that are not resize zones, for example on fixed-border forms, report as
            // plain border.
            if (pt.X <= this.borderWidth || pt.X >= width || pt.Y >= height)
            {
                message.Result = (IntPtr)HTBORDER;
                return;
            }

            // Everything left over is client area.
            message.Result = (IntPtr)HTCLIENT;
        }

        /// <summary>
        /// Calculates the bounds of the application name and document name.
        /// </summary>
        private void DrawText(Graphics g, JNST strFormat)
        {
            // With an empty text area no rectangles are recalculated, but isEmpty is still cleared
            // at the end so the layout is not retried on every paint.
            if (!this.rect.IsEmpty)
            {
                int newW1, newW2, sw;

                // The document name measured here already includes the separator when both names
                // are present.
                SizeF szDoc = strFormat.MeasureString(g, DocumentName, TextFont, 0, 0);
                newW1 = (int)szDoc.Width;
                newW2 = 0;
                // An empty application name gets a width of zero.
                if (ApplicationName.Length > 0)
                {
                    // Measure the length of application name
                    SizeF szApp = strFormat.MeasureString(g, ApplicationName, TextFont, 0, 0);
                    newW2 = (int)szApp.Width;
                }

                // When the two names together exceed the text area, the width of a single
                // character is measured as the minimum share for the application name.
                if (newW1 + newW2 > rect.Width)
                {
                    // text exceed area => calculate maximum space for each string part
                    sw = (int)strFormat.MeasureString(g, global::a.bjq("ᓀ"), TextFont, 0, 0).Width;
                    // at least app name must take 1 char
                    newW2 = sw;

                    // Example with a text area width of 300 and a character width sw of 8. A
                    // document width of 280 leaves 20, which is more than 8, so the application
                    // gets 20. A document width of 295 leaves 5, so the document is cut to 292 and
                    // the application gets 8.
                    if (rect.Width - newW1 <= sw)
                    {
                        // document name takes all the free space
                        // so, we calculate new text width
                        newW2 = sw; newW1 = rect.Width - newW2;
                    }
                    else
                    {
                        // application name takes the remaining space
                        newW2 = rect.Width - newW1;
                    }

                    // we have new application and document name bounds
                    this.documentRect = new Rectangle(rect.X, rect.Y, newW1, rect.Height);
                    // The application name rectangle starts where the document name rectangle
                    // ends, so the two read as one line.
                    this.appRect = new Rectangle(documentRect.Right, rect.Y, newW2, rect.Height);
                }
                else
                {
                    // test fits, no change
                    this.documentRect = new Rectangle(rect.X, rect.Y, newW1, rect.Height);
                    // When everything fits, both rectangles keep their measured widths.
                    this.appRect = new Rectangle(documentRect.Right, rect.Y, newW2, rect.Height);
                }
            }
            // Marks the layout as current, so DrawHeader skips measuring until SetCaptionBounds
            // marks it stale again.
            isEmpty = false;
        }

        /// <summary>
        /// Sets the caption.
        /// </summary>
        /// <param name="clientRect">The client area bound.</param>
        override internal void SetCaptionBounds(Rectangle clientRect)
        {
            // Nothing is laid out when there is no form.
            if (this.form != null)
            {
                // Fetch the size of the buttons and icons
                Size sz = SystemInformation.CaptionButtonSize;
                // Caption button size comes from the system metrics, using tool window metrics for
                // tool window styles.
                Size size = new Size(sz.Width, SystemInformation.CaptionButtonSize.Height);
                if ((this.form.FormBorderStyle == FormBorderStyle.FixedToolWindow || this.form.FormBorderStyle == FormBorderStyle.SizableToolWindow))
                {
                    Size wz = SystemInformation.ToolWindowCaptionButtonSize;
                    size = new Size(wz.Width, SystemInformation.ToolWindowCaptionButtonSize.Height);
                }

                // Buttons are at least 25 by 25 pixels. If either dimension is smaller, both are
                // raised to 25.
                if (size.Width < 25 || size.Height < 25)
                    size = new Size(25, 25);

                // Calculate the base coordinates of the buttons
                int x = clientRect.Right - size.Width + 4;
                // x starts at the client right edge minus one button plus 4, and y puts the button
                // bottom 3 pixels below the caption height. With a right edge of 800, a size of 25
                // and a caption of 26, this gives x = 779 and y = 4.
                int y = captionHeight - size.Height + 3;

                // Buttons are laid out right to left. Each visible button moves x one button width
                // to the left, and the Clicked flag marks whether a button is present.
                if (this.HasCloseButton)
                {
                    this.closeButton.Clicked = true;
                    this.closeButton.buttonRect = new Rectangle(x, y, size.Width, size.Height);
                    x -= size.Width;
                }
                else
                {
                    this.closeButton.Clicked = false;
                    this.closeButton.buttonRect = Rectangle.Empty;
                }

                // Maximize and minimize are shown or hidden together. In the example, maximize
                // sits at 754, minimize at 729, and x then ends at 704.
                if (this.HasMinMaxButton)
                {
                    this.maximizeButton.Clicked = true;
                    this.minimizeButton.Clicked = true;
                    this.maximizeButton.buttonRect = new Rectangle(x, y, size.Width, size.Height);
                    x -= size.Width;
                    this.minimizeButton.buttonRect = new Rectangle(x, y, size.Width, size.Height);
                    x -= size.Width;
                }
                else
                {
                    this.maximizeButton.Clicked = false;
                    this.maximizeButton.buttonRect = Rectangle.Empty;
                    this.minimizeButton.Clicked = false;
                    this.minimizeButton.buttonRect = Rectangle.Empty;
                }

                // Enabled follows MinimizeBox and MaximizeBox on its own terms. A shown but
                // disabled button is ignored by the hit test and click handling.
                this.minimizeButton.Enabled = form.MinimizeBox;
                this.maximizeButton.Enabled = form.MaximizeBox;

                // The help button takes the next slot to the left, but x is not moved past it.
                if (this.HasHelpButton)
                {
                    this.helpButton.Clicked = true;
                    this.helpButton.buttonRect = new Rectangle(x, y, size.Width, size.Height);
                }
                else
                {
                    this.helpButton.Clicked = false;
                    this.helpButton.buttonRect = Rectangle.Empty;
                }

                // The ribbon receives the left edge of the button group, 704 in the example.
                if (this.ribbon != null)
                {
                    this.ribbon.SetCaptionBounds(x);
                }

                // After this x is 729 in the example, the left edge of the minimize button, and it
                // bounds the caption host or text area on the right.
                x += size.Width;

                // With a caption host, the host covers the caption from the left edge to x -
                // borderWidth. The icon rectangle is cleared, so HitTest and DrawHeader ignore the
                // icon.
                if (this.CaptionHost != null)
                {
                    this.CaptionHost.SetSize(new Size(this.borderWidth, this.borderWidth));
                    this.CaptionHost.SetCaptionBounds(new Rectangle(0, 0, x - borderWidth, this.captionHeight + TopBorderHeight));

                    this.headerIconRect = Rectangle.Empty;
                }
                else
                {
                    // Get the bounds of icon, application name and document name
                    this.isEmpty = true;
                    // isEmpty is set so the next DrawHeader measures the names again. An icon is
                    // shown only with both ControlBox and ShowIcon set.
                    if (this.form.ControlBox && this.form.ShowIcon)
                    {
                        // The icon is a square 8 pixels smaller than the caption, so a caption of
                        // 26 gives an 18 by 18 icon.
                        Size iconSize = new Size(this.captionHeight - 8, this.captionHeight - 8);

                        switch (this.form.FormBorderStyle)
                        {
                            // Tool window styles never show an icon, and the text starts at the
                            // left border.
                            case FormBorderStyle.FixedToolWindow:
                            case FormBorderStyle.SizableToolWindow:
                                // No icon is available
                                this.headerIconRect = Rectangle.Empty;
                                this.rect = new Rectangle(clientRect.X + borderWidth, clientRect.Y + TopBorderHeight - 2, x - borderWidth - clientRect.X, this.captionHeight);
                                break;
                            case FormBorderStyle.FixedSingle:
                            case FormBorderStyle.Fixed3D:
                            case FormBorderStyle.FixedDialog:
                                // Fixed styles show an icon only when the form has one. Otherwise
                                // the text starts at the left border.
                                if (this.form.Icon == null)
                                {
                                    headerIconRect = Rectangle.Empty;
                                    rect = new Rectangle(clientRect.X + borderWidth, clientRect.Y + TopBorderHeight - 2, x - borderWidth - clientRect.X, this.captionHeight);
                                }
                                else
                                {
                                    // The icon is centered vertically in the caption: (26 - 18) /
                                    // 2 adds 4 pixels below the top border.
                                    this.headerIconRect = new Rectangle(clientRect.X + borderWidth, clientRect.Y + TopBorderHeight + (this.captionHeight - iconSize.Height) / 2, iconSize.Width, iconSize.Height);
                                    // The text area starts 4 pixels right of the icon and ends
                                    // borderWidth before the buttons' left edge.
                                    this.rect = new Rectangle(this.headerIconRect.Right + 4, clientRect.Y + TopBorderHeight - 2, x - borderWidth - this.headerIconRect.Right - 4, this.captionHeight);
                                }
                                break;
                            default:
                                // Sizable styles always reserve the icon slot, whether or not an
                                // icon is set.
                                this.headerIconRect = new Rectangle(clientRect.X + borderWidth, clientRect.Y + TopBorderHeight + (this.captionHeight - iconSize.Height) / 2, iconSize.Width, iconSize.Height);

                                this.rect = new Rectangle(this.headerIconRect.Right + 4, clientRect.Y + TopBorderHeight - 2, x - borderWidth - this.headerIconRect.Right - 4, this.captionHeight);
                                break;
                        }
                    }
                    else
                    {
                        // No icon is available
                        this.headerIconRect = Rectangle.Empty;
                        // Without a control box or icon, the text spans from the left border to
                        // the buttons.
                        this.rect = new Rectangle(clientRect.X + borderWidth, clientRect.Y + TopBorderHeight - 2, x - borderWidth - clientRect.X, this.captionHeight);
                    }
                }
            }
        }

        /// <summary>
        /// Processes Windows messages.
        /// </summary>
        /// <param name="m">
        /// The Windows <see cref="T:System.Windows.Forms.Message"/> to process. 
        /// </param>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, UnmanagedCode = true)]
        override protected void WndProc(ref Message m)
        {
            // When there is no ribbon and a window property, looked up by a name string, equals 1
            // on the form, every message goes straight to default processing.
            if (this.ribbon == null)
            {
                IntPtr val = NativeMethods.GetPropInt(form.Handle, global::a.bjq("ᒳᓊᓗᓞᓜᓈᒻᓒᓋᓋᓘᓗ"));
                if (val == new IntPtr(1))
                {
                    base.WndProc(ref m);
                    return;
                }
            }

            // MDI children likewise pass everything through when the parent carries a similar
            // property set to 1, or while the child is minimized.
            if (form != null && form.IsMdiChild)
            {
                if (form.Parent != null)
                {
                    IntPtr val = NativeMethods.GetPropInt(form.Parent.Handle, global::a.bjq("ᒳᓊᓗᓞᓜᓈᒹᓊᓗᓎᓕᒶᓊᓗᓊᓐᓎᓛ"));
                    if (val == new IntPtr(1))
                    {
                        base.WndProc(ref m);
                        return;
                    }
                }

                if (form.WindowState == FormWindowState.Minimized)
                {
                    base.WndProc(ref m);
                    return;
                }
            }

            switch (m.Msg)
            {
                // Size and activation changes are processed normally first, then the frame is
                // invalidated so it repaints in the new state.
                case WM_SIZE:
                case WM_ACTIVATE:
                case WM_MDIACTIVATE:
                    base.WndProc(ref m);
                    InvalidateNonClientArea();
                    break;
                // Text and icon changes go only to UpdateCaption, which refreshes the caption this
                // helper draws.
                case WM_SETTEXT:
                case WM_SETICON:
                    base.UpdateCaption(ref m);
                    break;
                // The frame is repainted after a cursor change only when themed non-client drawing
                // is not in effect, meaning the user or OS has disabled visual styles or the
                // application excludes the non-client area.
                case WM_SETCURSOR:
                    base.WndProc(ref m);
                    bool nonClientThemed = Application.VisualStyleState == VisualStyleState.NonClientAreaEnabled || Application.VisualStyleState == VisualStyleState.ClientAndNonClientAreasEnabled;
                    if (VisualStyleInformation.IsEnabledByUser && VisualStyleInformation.IsSupportedByOS && nonClientThemed)
                        break;
                    this.InvalidateNonClientArea();
                    break;
                // For MDI children, userRequest is cleared when it is still true but the form is
                // no longer maximized. Every other case leaves it unchanged.
                case WM_WINDOWPOSCHANGING:
                    base.WndProc(ref m);
                    if (!form.IsMdiChild)
                        break;
                    bool maximized = (form.WindowState == FormWindowState.Maximized);
                    if (!userRequest || userRequest == maximized)
                        break;
                    userRequest = maximized;
                    break;
                // Pending paint requests are dropped before a style change is processed.
                case WM_STYLECHANGED:
                    InvalidatePaintRequestsOut();
                    base.WndProc(ref m);
                    break;
                case WM_NCCALCSIZE:
                    AdjustNonClient(ref m);
                    break;
                case WM_NCHITTEST:
                    HitTest(ref m);
                    break;
                // Minimized and borderless forms are painted by default processing.
                case WM_NCPAINT:
                    if (form.WindowState == FormWindowState.Minimized || form.FormBorderStyle == FormBorderStyle.None)
                    {
                        base.WndProc(ref m);
                        return;
                    }
                    // Outside a system command, userRequest mirrors the maximized state. During
                    // one, changingState keeps the value the command set.
                    if (!changingState)
                        userRequest = form.WindowState == FormWindowState.Maximized;

                    // isPainting stops a WM_NCPAINT raised while painting from starting a nested
                    // paint.
                    if (isPainting)
                        break;

                    isPainting = true;
                    this.PaintNonClientArea();
                    isPainting = false;
                    break;
                // Minimized forms get default activation handling.
                case WM_NCACTIVATE:
                    if (form.WindowState == FormWindowState.Minimized)
                    {
                        base.WndProc(ref m);
                        return;
                    }
                    // For top-level forms default processing is skipped, so Windows does not paint
                    // its own frame over this one. A WParam of zero means deactivation, and a
                    // result of 1 lets it proceed.
                    if (!form.IsMdiChild)
                    {
                        if (m.WParam == IntPtr.Zero)
                            m.Result = (IntPtr)1;
                        this.ActivateForm(ref m);
                        break;
                    }
                    // MDI children run default processing with redrawing suspended through
                    // WM_SETREDRAW. Afterwards the form and its children are invalidated and the
                    // frame repainted, and any pending paint is dropped.
                    if (m.WParam == IntPtr.Zero)
                        m.Result = (IntPtr)1;
                    NativeMethods.SendMessage(form.Handle, WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);
                    base.WndProc(ref m);
                    NativeMethods.SendMessage(form.Handle, WM_SETREDRAW, (IntPtr)1, IntPtr.Zero);
                    form.Invalidate(true);
                    this.ActivateForm(ref m);
                    InvalidateNonClientArea();
                    this.paintPending = false;
                    break;
                case WM_NCMOUSEMOVE:
                    this.OnNCMouseMove(ref m);
                    break;
                // addOffsetFlag is true only while OnNCLButtonDown runs.
                case WM_NCLBUTTONDOWN:
                    this.addOffsetFlag = true;
                    this.OnNCLButtonDown(ref m);
                    this.addOffsetFlag = false;
                    break;
                case WM_NCLBUTTONUP:
                    this.OnNCLButtonUp(ref m);
                    break;
                // This message is swallowed so the system does not draw its own caption.
                case WM_NCUAHDRAWCAPTION:
                    break;
                // When the pointer leaves the frame, the base RefreshBoundedBox runs and the hover
                // state is cleared.
                case WM_NCMOUSELEAVE:
                    RefreshBoundedBox();
                    base.MouseEntered(null);
                    break;
                // The low four bits of the command are reserved by Windows, so they are masked off
                // before comparing. Minimize, restore and move clear userRequest, and maximize
                // sets it.
                case WM_SYSCOMMAND:
                    switch ((int)m.WParam & 0xFFF0)
                    {
                        case SC_MINIMIZE:
                            userRequest = false;
                            break;
                        case SC_RESTORE:
                            userRequest = false;
                            break;
                        case SC_MAXIMIZE:
                            userRequest = true;
                            break;
                        // Move commands go straight to default processing and skip the resize and
                        // repaint steps below.
                        case SC_MOVE:
                            userRequest = false;
                            base.WndProc(ref m);
                            return;
                    }

                    // Other commands trigger a base resize first. changingState stays true during
                    // default processing so WM_NCPAINT leaves userRequest alone, and afterwards
                    // the form is invalidated and userRequest cleared.
                    base.OnResize(form, EventArgs.Empty);
                    changingState = true;
                    base.WndProc(ref m);
                    changingState = false;
                    form.Invalidate();
                    userRequest = false;
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        /// <summary>
        /// Draws the non client area.
        /// </summary>
        /// <param name="g">The <see cref="Graphics"/> object to draw.</param>
        override internal void DrawHeader(Graphics g)
        {
            // The icon is drawn 1 pixel inside its hit rectangle.
            if (!this.headerIconRect.IsEmpty)
            {
                Rectangle iconRect = this.headerIconRect;
                iconRect.Inflate(-1, -1);

                JNSBH.DrawIcon(g, this.form.Icon, iconRect, true, SystemColors.Window, false);

            }

            // Names are drawn on a single line, left aligned, vertically centered, and trimmed
            // with an ellipsis when too long.
            JNST drawStrFormat = new JNST(false);

            // Near alignment, vertically centered.
            drawStrFormat.SetAlignment(StringAlignment.Near);
            drawStrFormat.SetLineAlignment(StringAlignment.Center);
            drawStrFormat.SetTrimming(StringTrimming.EllipsisCharacter);
            drawStrFormat.SetWordWrap(false);

            // The text rectangles are recomputed only after SetCaptionBounds has marked them
            // stale.
            if (this.isEmpty)
            {
                DrawText(g, drawStrFormat);
            }

            // The document name uses the default title color and the application name the accent
            // color. Each is drawn only when its text is non-empty and its rectangle has positive
            // width, and each brush is disposed after use.
            if (DocumentName.Length > 0 && this.documentRect.Width > 0)
            {
                using (Brush brush = new SolidBrush(ColorScheme.TitleBarTextDefault))
                {
                    drawStrFormat.DrawString(g, DocumentName, this.documentRect, this.TextFont, brush);
                }
            }

            if (ApplicationName.Length > 0 && this.appRect.Width > 0)
            {
                using (Brush brush = new SolidBrush(ColorScheme.TitleBarTextAccent))
                {
                    drawStrFormat.DrawString(g, ApplicationName, this.appRect, this.TextFont, brush);
                }
            }
        }

        /// <summary>
        /// Tracks the mouse after a caption button was pressed and sends the system command on release.
        /// </summary>
        private void DoCaptionClick(JNSH button, IntPtr hWnd, IntPtr wParam)
        {
            // Captures the mouse and runs a private message loop until the left button is
            // released, so the pressed look follows the pointer during the press.
            JNSBH.SetMouseCapture(this.form, true);

            button.Pushed = true;
            NativeMethods.MSG msg = new NativeMethods.MSG();
            Point p, pt;
            bool retval = false;

            while (!retval)
            {
                // GetMessage takes only mouse messages for this window, from WM_MOUSEMOVE through
                // WM_XBUTTONDBLCLK, so other messages wait in the queue until the loop ends.
                NativeMethods.GetMessage(ref msg, hWnd, (uint)WM_MOUSEMOVE, (uint)WM_XBUTTONDBLCLK);

                switch (msg.message)
                {
                    // On release the capture and pushed state are cleared and the buttons
                    // repainted. The system command is sent only when the release happens inside
                    // the same button.
                    case WM_LBUTTONUP:
                        JNSBH.SetMouseCapture(this.form, false);

                        SetPushed(null);
                        this.PaintButtons();
                        retval = true;

                        // Mouse message coordinates are client coordinates, so they go to screen
                        // coordinates first and then into the frame coordinates the button
                        // rectangles use.
                        p = form.PointToScreen(new Point(msg.lParam.ToInt32()));
                        pt = PointToClient(p);

                        if (button.buttonRect.Contains(pt))
                        {
                            NativeMethods.SendMessage(hWnd, WM_SYSCOMMAND, wParam, IntPtr.Zero);
                        }

                        break;

                    // Moving off the button draws it released, and moving back draws it pushed
                    // again.
                    case WM_MOUSEMOVE:
                        p = form.PointToScreen(new Point(msg.lParam.ToInt32()));
                        pt = PointToClient(p);


                        if (button.buttonRect.Contains(pt))
                        {
                            SetPushed(button);
                        }
                        else
                        {
                            if (button.Pushed)
                            {
                                SetPushed(null);
                            }
                        }
                        break;
                }
            }
        }

    }
}
