/*
 * Supplies accessibility, drop-shadow and theme-query support for popup menus.
 * PopupMenuAccessibleObject exposes a PopupMenuControl's items as accessible children.
 * MenuShadowWindow is a top-most layered popup: its shadow is drawn into an off-screen ARGB bitmap
 * and pushed to the screen when the window is created or its bounds change, and it is also painted
 * on WM_PAINT. ThemeInfo holds static checks that assert unmanaged-code permission, query system
 * theme state through BRARORA, and return false if anything throws. Its two draw methods pass a
 * pen, coloured from a value read through a theme handle, and the bounds to DrawingHelper.a.
 */
using System;
using System.Security.Permissions;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Janus.Windows.UI.Internal
{
    /// <summary>
    /// Accessibility wrapper for a PopupMenuControl. Children are looked up live from the menu's
    /// items, so they follow the menu as items are added or removed.
    /// </summary>
    internal class PopupMenuAccessibleObject : System.Windows.Forms.Control.ControlAccessibleObject
    {
        /// <summary>
        /// The menu whose items are reported as children; set once in the constructor.
        /// </summary>
        PopupMenuControl _Menu = null;

        public PopupMenuAccessibleObject(PopupMenuControl puMenu)
            : base(puMenu)
        {
            _Menu = puMenu;
        }

        public override AccessibleRole Role
        {
            get
            {
                // The role is fixed and does not depend on the menu's current state.
                return AccessibleRole.MenuPopup;
            }
        }

        public override AccessibleStates State
        {
            get
            {
                // Always reported as read-only, whatever the menu or its items are doing.
                return AccessibleStates.ReadOnly;
            }
        }

        public override int GetChildCount()
        {
            // The count comes straight from the menu's items collection, so it matches what
            // GetChild accepts as a valid index.
            return _Menu.items.Count;
        }

        public override AccessibleObject GetChild(int index)
        {
            // An out-of-range index returns the menu's own accessibility object instead of null.
            // For example, index 3 on a three-item menu gets the menu itself.
            if (index >= 0 && index < _Menu.items.Count)
            {
                // Every item in the collection is assumed to be a CommandItem; any other type
                // makes this cast throw InvalidCastException.
                return ((CommandItem)_Menu.items.a(index)).AccessibleObject;
            }
            else
            {
                return _Menu.AccessibilityObject;
            }
        }
    }

    /// <summary>
    /// A native top-most layered popup that carries only a menu's drop shadow. Its fields are read
    /// on each repaint, so a change to a flag takes effect only at the next Create, SetBounds or
    /// WM_PAINT.
    /// </summary>
    internal class MenuShadowWindow : System.Windows.Forms.NativeWindow
    {
        /// <summary>
        /// Chooses the bottom-shadow layout together with _Smooth; see PaintBottomShadow for the
        /// three combinations.
        /// </summary>
        internal bool _AllowShadowsTransparencyBottom = false;
        internal bool _ShowBottomShadow = true;
        internal bool _ShowRightShadow = true;
        bool _Selected = false;
        private VisualStyle _Style = VisualStyle.OfficeXP;
        /// <summary>
        /// When true, both bottom corner shapes are drawn and the bottom strip is inset on the
        /// left, whatever _AllowShadowsTransparencyBottom says.
        /// </summary>
        internal bool _Smooth = true;
        /// <summary>
        /// When false, the right corner shape is skipped and the right strip starts at the top edge
        /// instead of 8 pixels down.
        /// </summary>
        internal bool _ShowRightEffects = true;
        /// <summary>
        /// Given in bitmap coordinates, relative to _Bounds. This area is clipped out of the paint,
        /// so it stays fully transparent.
        /// </summary>
        internal Rectangle _ExcludeShadowRectangle = Rectangle.Empty;
        /// <summary>
        /// Screen position and size of the shadow window. The size is used for the bitmap and the
        /// position for the layered update.
        /// </summary>
        internal Rectangle _Bounds = Rectangle.Empty;

        public MenuShadowWindow()
        {
        }

        /// <summary>
        /// Stores the selection state, style and bounds before creating the handle. UpdateLayer
        /// reads all three and needs Handle to exist, so it has to run last.
        /// </summary>
        public void Create(Rectangle puBounds, bool pbSelected, VisualStyle puStyle)
        {
            CreateParams loCreateParams = new CreateParams();

            _Selected = pbSelected;
            _Style = puStyle;

            _Bounds = puBounds;

            loCreateParams.X = puBounds.X;
            loCreateParams.Y = puBounds.Y;
            loCreateParams.Height = puBounds.Height;
            loCreateParams.Width = puBounds.Width;
            // With no parent the popup is a top-level window, so it can sit above the menu
            // anywhere on the screen.
            loCreateParams.Parent = IntPtr.Zero;
            // The shadow has no caption; an empty one, since Mono cannot make a window with none.
            loCreateParams.Caption = "";
            loCreateParams.Style = unchecked((int)(0x80000000)); // WS_POPUP
            loCreateParams.ExStyle = (int)(0x00000088L); //WS_EX_TOOLWINDOW | WS_EX_TOPMOST
            loCreateParams.ExStyle |= (int)0x00080000; //WS_EX_LAYERED

            // Create must not be called twice on the same instance: NativeWindow would already
            // hold a handle.
            CreateHandle(loCreateParams);

            BRARORA.cst(Handle, (int)4);

            this.UpdateLayer();
        }

        /// <summary>
        /// Renders both shadows into a 32-bit ARGB bitmap the size of _Bounds and hands it to the
        /// layered window. Bounds must have positive width and height, because the Bitmap
        /// constructor rejects a zero size.
        /// </summary>
        private void UpdateLayer()
        {
            Bitmap loBmp = new Bitmap(_Bounds.Width, _Bounds.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            Graphics loGraphics = Graphics.FromImage(loBmp);

            // Pixels that are never painted stay fully transparent, so only the shadow strips and
            // corners show over the desktop.
            loGraphics.Clear(Color.Transparent);

            // Painting starts at the bitmap origin and not at _Bounds.X/Y, because the screen
            // offset is supplied separately through loLocation.
            Rectangle loPaintRect = new Rectangle(0, 0, _Bounds.Width, _Bounds.Height);

            if (!_ExcludeShadowRectangle.IsEmpty)
                loGraphics.ExcludeClip(_ExcludeShadowRectangle);

            if (_ShowBottomShadow)
                PaintBottomShadow(loGraphics, loPaintRect);
            if (_ShowRightShadow)
                PaintRightShadow(loGraphics, loPaintRect);

            // Here the layering occurs
            IntPtr loTopDC = BRARORA.b(IntPtr.Zero);
            IntPtr loBmpDC = BRARORA.csv(loTopDC);
            // GetHbitmap returns a GDI bitmap that the caller owns. It is swapped back out of
            // loBmpDC below and then passed to BRARORA.a on its own.
            IntPtr loBitmap = loBmp.GetHbitmap(Color.FromArgb(0));
            IntPtr loOldBitmapHandle = BRARORA.a(loBmpDC, loBitmap);

            BRARORA.SIZE loSize = new BRARORA.SIZE();
            loSize.a = this._Bounds.Width;
            loSize.b = this._Bounds.Height;

            BRARORA.POINTAPI loLocation = new BRARORA.POINTAPI();
            // Places the layer at the window's screen position, so moving the shadow only needs
            // new bounds passed to SetBounds.
            loLocation.a = this._Bounds.X;
            loLocation.b = this._Bounds.Y;

            BRARORA.POINTAPI loSource = new BRARORA.POINTAPI();
            loSource.a = 0;
            loSource.b = 0;

            //Blend-Function settings
            BRARORA.BLENDFUNCTION loBlend;
            loBlend = new BRARORA.BLENDFUNCTION();
            loBlend.a = 0x00; //AC_SRC_OVER
            loBlend.c = 0xFF;
            loBlend.b = 0; 
            loBlend.d = 0x01; // AC_SRC_ALPHA

            // The two flag comments on the blend fields match the ULW_ALPHA flag passed here: the
            // bitmap's own per-pixel alpha drives the blend, which is why it was cleared to
            // transparent.
            BRARORA.a(this.Handle, loTopDC, ref loLocation, ref loSize, loBmpDC, ref loSource, 0, ref loBlend, 0x02); //ULW_ALPHA

            // Every handle obtained above is handed to a BRARORA call once the blend is done. The
            // old bitmap is restored into loBmpDC before loBitmap and loBmpDC are passed on.
            BRARORA.a(loBmpDC, loOldBitmapHandle);
            BRARORA.b(IntPtr.Zero, loTopDC);
            BRARORA.a(loBitmap);
            BRARORA.css(loBmpDC);

            loGraphics.Dispose();
            loGraphics = null;
            loBmp.Dispose();
            loBmp = null;
        }

        /// <summary>
        /// WM_PAINT path. The paint rectangle comes from the window's own rectangle, so its width
        /// and height are differences of loRect's fields. Both shadows are drawn through loDC,
        /// which is made from the hdc.
        /// </summary>
        protected void PaintShadow(ref Message m)
        {
            BRARORA.PAINTSTRUCT loPS;
            loPS = new BRARORA.PAINTSTRUCT();
            IntPtr hdc = BRARORA.a(m.HWnd, ref loPS);

            BRARORA.RECT loRect;
            loRect = new BRARORA.RECT();
            BRARORA.csq(m.HWnd, ref loRect);
            // For example, with loRect's fields a=100, b=50, c=300 and d=150, the rectangle is 200
            // by 100 at the origin.
            Rectangle loPaintRect = new Rectangle(0, 0, loRect.c - loRect.a, loRect.d - loRect.b);

            using (Graphics loDC = DrawingHelper.a(hdc))
            {
                Bitmap bmp = new Bitmap(_Bounds.Width, _Bounds.Height);

                using (Graphics doubleBufferDC = Graphics.FromImage(bmp))
                {
                    if (_ShowBottomShadow)
                        PaintBottomShadow(loDC, loPaintRect);

                    if (_ShowRightShadow)
                        PaintRightShadow(loDC, loPaintRect);
                }

                loDC.DrawImageUnscaled(bmp, 0, 0);
                bmp.Dispose();
                bmp = null;
            }

            // Receives the same loPS that was filled by the call that produced hdc, so both calls
            // must keep using this one structure.
            BRARORA.csx(m.HWnd, ref loPS);
        }

        /// <summary>
        /// Draws a 5-pixel-wide vertical strip down the right edge that fades horizontally from
        /// loStartColor to fully transparent, plus an optional corner shape at its top.
        /// </summary>
        private void PaintRightShadow(Graphics loGraphics, Rectangle loPaintRect)
        {
            // Decrement rectangle to leave room for the shadow
            loPaintRect.Height -= 4;
            loPaintRect.Width -= 4;

            Color loStartColor;
            Color loEndColor = Color.FromArgb(0, 0, 0, 0);
            // A selected shadow in any style except Office2003 is black at alpha 113 with 24-pixel
            // corner arguments. All other cases use alpha 75 with 12-pixel arguments.
            if (_Selected && _Style != VisualStyle.Office2003)
            {
                loStartColor = Color.FromArgb(113, 0, 0, 0);
                if (_ShowRightEffects)
                    DrawingHelper.b(loGraphics, new Point(loPaintRect.Right, loPaintRect.Y + 4), 24, 24, Color.Empty);
            }
            else
            {
                Color c2 = Color.Empty;
                if (_Selected)
                {
                    c2 = System.Drawing.SystemColors.Highlight;
                }

                // Color.Empty has zero RGB, so an unselected shadow is black at alpha 75, while a
                // selected Office2003 shadow is the system highlight colour at alpha 75.
                loStartColor = Color.FromArgb(75, c2);

                if (_ShowRightEffects)
                    DrawingHelper.b(loGraphics, new Point(loPaintRect.Right, loPaintRect.Y + 4), 12, 12, c2);
            }

            int loTopSize;
            loTopSize = 8;

            if (!_ShowRightEffects)
            {
                loTopSize = 0;
            }

            Rectangle loRect = new Rectangle(loPaintRect.Right - 1, loPaintRect.Y + loTopSize, 5,
                                             loPaintRect.Height - loTopSize);

            // Paints right-side shadow
            if (loRect.Width > 0 && loRect.Height > 0)
            {
                LinearGradientBrush shadowGradientVertical =
                    new LinearGradientBrush(loRect, loStartColor, loEndColor, 0.0f);
                loGraphics.FillRectangle(shadowGradientVertical, loRect);
                shadowGradientVertical.Dispose();
                shadowGradientVertical = null;
            }
        }

        /// <summary>
        /// Replaces the bounds and rebuilds the whole layer at once, covering both a move and a
        /// resize. The current selection and style are reused.
        /// </summary>
        internal void SetBounds(Rectangle puBounds)
        {
            _Bounds = puBounds;

            this.UpdateLayer();
        }

        // The shadow lets its window go and then destroys it (Mono destroys no window through a NativeWindow
        // that is not a control's).
        public override void DestroyHandle()
        {
            // The handle is read first because ReleaseHandle sets the NativeWindow's Handle back
            // to zero.
            IntPtr handle = Handle;
            ReleaseHandle();
            BRARORA.DestroyWindow(handle);
        }

        // The popup menu creates and moves its shadow under these names.
        internal void a(Rectangle puBounds, bool pbSelected, VisualStyle puStyle)
        {
            // Same as Create; the popup menu calls it under this name.
            this.Create(puBounds, pbSelected, puStyle);
        }

        // The shadow under a floating bar's pressed drop-down button, made with the bar's colour scheme; a
        // button that drops a main menu below it casts no bottom shadow onto the menu (axk).
        internal void a(Rectangle puBounds, bool pbSelected, VisualStyle puStyle, Janus.Windows.Common.JanusColorScheme colorScheme)
        {
            // Forwards to Create with the same three arguments as the other overload.
            this.Create(puBounds, pbSelected, puStyle);
        }

        /// <summary>
        /// Inverse view of _ShowBottomShadow: setting it true hides the bottom shadow. Setting it
        /// does not repaint; it applies at the next layer update or paint.
        /// </summary>
        internal bool axk
        {
            get { return !_ShowBottomShadow; }
            set { _ShowBottomShadow = !value; }
        }

        internal void a(Rectangle puBounds)
        {
            // Same as SetBounds; used by the popup menu to move or resize the shadow.
            this.SetBounds(puBounds);
        }

        /// <summary>
        /// Draws a 5-pixel-high horizontal strip along the bottom. With _Smooth set, both corner
        /// calls run and the strip is inset 8 pixels from the left. Without _Smooth, disallowed
        /// transparency draws only the left corner with the inset strip, and allowed transparency
        /// draws only the right corner with a full-width strip.
        /// </summary>
        private void PaintBottomShadow(Graphics loGraphics, Rectangle loPaintRect)
        {
            // Decrement rectangle to leave room for the shadow
            loPaintRect.Height -= 4;
            loPaintRect.Width -= 4;

            Color loStartColor;
            Color loEndColor = Color.FromArgb(0, 0, 0, 0);
            // Colour and alpha are chosen exactly as in PaintRightShadow. The right-corner call
            // here uses a width four times the size and a negative height: 96 and -24, or 48 and
            // -12.
            if (_Selected && _Style != VisualStyle.Office2003)
            {
                loStartColor = Color.FromArgb(113, 0, 0, 0);

                if (_Smooth || !_AllowShadowsTransparencyBottom)
                    DrawingHelper.a(loGraphics, new Point(loPaintRect.X + 4, loPaintRect.Bottom), 24, 24, Color.Empty);

                if (_Smooth || _AllowShadowsTransparencyBottom)
                    DrawingHelper.b(loGraphics, new Point(loPaintRect.Right, loPaintRect.Bottom), 96, -24, Color.Empty);

            }
            else
            {
                Color c2 = Color.Empty;
                if (_Selected)
                {
                    c2 = System.Drawing.SystemColors.Highlight;
                }

                loStartColor = Color.FromArgb(75, c2);

                if (_Smooth || !_AllowShadowsTransparencyBottom)
                    DrawingHelper.a(loGraphics, new Point(loPaintRect.X + 4, loPaintRect.Bottom), 12, 12, c2);

                if (_Smooth || _AllowShadowsTransparencyBottom)
                    DrawingHelper.b(loGraphics, new Point(loPaintRect.Right, loPaintRect.Bottom), 48, -12, c2);
            }

            Rectangle loRect;
            if (_Smooth || !_AllowShadowsTransparencyBottom)
                loRect = new Rectangle(loPaintRect.X + 8, loPaintRect.Bottom - 1, loPaintRect.Width - 8, 5);
            else
                loRect = new Rectangle(loPaintRect.X, loPaintRect.Bottom - 1, loPaintRect.Width, 5);

            // Paints bottom shadow
            if (loRect.Width > 0 && loRect.Height > 0)
            {
                LinearGradientBrush shadowGradientVertical =
                    new LinearGradientBrush(loRect, loStartColor, loEndColor, 90);
                loGraphics.FillRectangle(shadowGradientVertical, loRect);
                shadowGradientVertical.Dispose();
                shadowGradientVertical = null;
            }
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            int loMsg = m.Msg;

            const Int32 WM_PAINT = 0x000F;

            // WM_PAINT is fully handled here and base.WndProc is not called for it; every other
            // message goes to the default handling.
            if (loMsg == WM_PAINT)
            {
                this.PaintShadow(ref m);
                return;
            }
            base.WndProc(ref m);
        }
    }

    /// <summary>
    /// Static queries about the current visual theme. Every public check except the two Draw
    /// methods asserts unmanaged-code permission, reverts the assert in finally, and turns any
    /// exception into false.
    /// </summary>
    internal class ThemeInfo
    {
        internal ThemeInfo()
        {
        }

        /// <summary>
        /// Returns true only when themes are present and enabled and the colour read through the
        /// theme handle exactly matches one of three fixed RGB triples, or a fourth one when
        /// pbIncludeSilver is set. Any other colour returns false.
        /// </summary>
        public static bool IsLunaColorScheme(bool pbIncludeSilver)
        {
            SecurityPermission securityPermission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
            securityPermission.Assert();

            try
            {
                if (!System.Windows.Forms.OSFeature.Feature.IsPresent(System.Windows.Forms.OSFeature.Themes))
                {
                    return false;
                }

                IntPtr loThemeKey;
                int loStartMenuColor;
                Color loStartMenuColorC;

                if (IsThemeEnabled())
                {
                    loThemeKey = BRARORA.a(IntPtr.Zero, global::b.a("ᒫᓞᓝᓝᓘᓗ"));
                    loStartMenuColor = BRARORA.b(loThemeKey, 13);
                    // The value read from the handle is in OLE colour form, so it is converted
                    // before its R, G and B are compared.
                    loStartMenuColorC = ColorTranslator.FromOle(loStartMenuColor);
                    // The handle is released before the comparisons, so every return path below
                    // already has it released.
                    BRARORA.a(ref loThemeKey);
                    loThemeKey = IntPtr.Zero;

                    if (loStartMenuColorC.R == 49 && loStartMenuColorC.G == 106 && loStartMenuColorC.B == 197) return true;
                    if (loStartMenuColorC.R == 147 && loStartMenuColorC.G == 160 && loStartMenuColorC.B == 112) return true;
                    if (loStartMenuColorC.R == 178 && loStartMenuColorC.G == 180 && loStartMenuColorC.B == 191) return true;
                    if (pbIncludeSilver && loStartMenuColorC.R == 51 && loStartMenuColorC.G == 94 && loStartMenuColorC.B == 168) return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
            finally
            {
                SecurityPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Behaves the same as IsLunaColorScheme(false): the same checks against the first three
        /// triples only.
        /// </summary>
        public static bool IsLunaColorScheme()
        {
            SecurityPermission securityPermission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
            securityPermission.Assert();

            try
            {
                if (!System.Windows.Forms.OSFeature.Feature.IsPresent(System.Windows.Forms.OSFeature.Themes))
                {
                    return false;
                }

                IntPtr loThemeKey;
                int loStartMenuColor;
                Color loStartMenuColorC;

                if (IsThemeEnabled())
                {
                    loThemeKey = BRARORA.a(IntPtr.Zero, global::b.a("ᒫᓞᓝᓝᓘᓗ"));
                    loStartMenuColor = BRARORA.b(loThemeKey, 13);
                    loStartMenuColorC = ColorTranslator.FromOle(loStartMenuColor);
                    BRARORA.a(ref loThemeKey);
                    loThemeKey = IntPtr.Zero;

                    if (loStartMenuColorC.R == 49 && loStartMenuColorC.G == 106 && loStartMenuColorC.B == 197) return true;
                    if (loStartMenuColorC.R == 147 && loStartMenuColorC.G == 160 && loStartMenuColorC.B == 112) return true;
                    if (loStartMenuColorC.R == 178 && loStartMenuColorC.G == 180 && loStartMenuColorC.B == 191) return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
            finally
            {
                SecurityPermission.RevertAssert();
            }
        }

        public static bool IsThemed(bool bIncludeSilver)
        {
            SecurityPermission securityPermission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
            securityPermission.Assert();

            try
            {
                // With bIncludeSilver set the answer depends entirely on the colour match, so a
                // themed system whose colour matches none of the triples reports false. Without
                // it, themes only need to be present and enabled.
                if (bIncludeSilver) return IsLunaColorScheme(true);

                if (!System.Windows.Forms.OSFeature.Feature.IsPresent(System.Windows.Forms.OSFeature.Themes))
                {
                    return false;
                }

                if (IsThemeEnabled())
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
            finally
            {
                SecurityPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns false when layered windows are not supported, or when the integer obtained
        /// through BRARORA.a with argument 12 is below 16. The value is read before the handle lhDC
        /// is passed back.
        /// </summary>
        public static bool CanDrawLayeredShadows()
        {
            SecurityPermission securityPermission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
            securityPermission.Assert();

            try
            {
                if (!System.Windows.Forms.OSFeature.Feature.IsPresent(System.Windows.Forms.OSFeature.LayeredWindows))
                {
                    return false;
                }

                IntPtr lhDC;
                IntPtr ldCaps;

                lhDC = BRARORA.b(IntPtr.Zero);
                ldCaps = BRARORA.a(lhDC, 12);
                int lTest = ldCaps.ToInt32();
                BRARORA.b(IntPtr.Zero, lhDC);
                if (lTest < 16)
                    return false;
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                SecurityPermission.RevertAssert();
            }
        }

        public static bool IsThemeSupported()
        {
            SecurityPermission securityPermission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
            securityPermission.Assert();

            try
            {
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                SecurityPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Both conditions must hold: bit 0 of the status from BRARORA.csm must be set, and
        /// BRARORA.c must return true. The call to BRARORA.c is skipped when the bit is clear.
        /// </summary>
        private static bool IsThemeEnabled()
        {
            int lStatus = BRARORA.csm();
            bool lEnabled = ((lStatus & 1) != 0);
            return lEnabled && BRARORA.c();
        }

        /// <summary>
        /// Returns false without drawing when no theme handle is obtained. Otherwise it reads a
        /// colour using part value 4 when unselected, 2 when selected and sunken, or 1 when
        /// selected and raised, and passes a pen of that colour with the bounds to DrawingHelper.a.
        /// </summary>
        public static bool DrawThemedBorder(Graphics poGraphics, Rectangle puBounds, bool pbSelected, bool pbSunken)
        {
            IntPtr lhTheme; lhTheme = BRARORA.a(IntPtr.Zero, global::b.a("ᒬᓘᓖᓋᓘᒫᓘᓡ"));
            if (lhTheme == IntPtr.Zero)
                return false;
            int lColor = 0;
            Color lNewColorC = Color.Empty;
            if (!pbSelected)
            {
                BRARORA.a(lhTheme, 1, 4, 3801, ref lColor);
                lNewColorC = ColorTranslator.FromOle(lColor);
            }
            else
            {
                if (pbSunken)
                {
                    BRARORA.a(lhTheme, 1, 2, 3801, ref lColor);
                    lNewColorC = ColorTranslator.FromOle(lColor);
                }
                else
                {
                    BRARORA.a(lhTheme, 1, 1, 3801, ref lColor);
                    lNewColorC = ColorTranslator.FromOle(lColor);
                }
            }

            Pen loPen = new Pen(lNewColorC);
            // The rectangle returned here replaces puBounds, so the optional second pass below
            // uses the returned rectangle and not the original one.
            puBounds = DrawingHelper.a(poGraphics, loPen, puBounds);
            loPen.Dispose();
            loPen = null;

            // The second pass with the system Window colour depends on the colour-scheme match,
            // not on pbSunken.
            if (IsLunaColorScheme())
            {
                loPen = new Pen(System.Drawing.SystemColors.Window);
                DrawingHelper.a(poGraphics, loPen, puBounds);
                loPen.Dispose();
                loPen = null;
            }

            // Reached only after a non-zero handle was obtained, so the early false return has
            // nothing to release.
            BRARORA.a(ref lhTheme);

            return true;
        }

        /// <summary>
        /// Like DrawThemedBorder, except that the colour part depends only on pbSelected (1 when
        /// selected, 4 otherwise), and the second Window-coloured pass runs whenever pbSunken is
        /// false.
        /// </summary>
        public static bool DrawThemedFrame(Graphics poGraphics, Rectangle puBounds, bool pbSelected, bool pbSunken)
        {
            IntPtr lhTheme; lhTheme = BRARORA.a(IntPtr.Zero, global::b.a("ᒬᓘᓖᓋᓘᒫᓘᓡ"));
            if (lhTheme == IntPtr.Zero)
                return false;
            int lColor = 0;
            Color lNewColorC = Color.Empty;
            if (pbSelected)
            {
                BRARORA.a(lhTheme, 1, 1, 3801, ref lColor);
                lNewColorC = ColorTranslator.FromOle(lColor);
            }
            else
            {
                BRARORA.a(lhTheme, 1, 4, 3801, ref lColor);
                lNewColorC = ColorTranslator.FromOle(lColor);
            }

            Pen loPen = new Pen(lNewColorC);
            puBounds = DrawingHelper.a(poGraphics, loPen, puBounds);
            loPen.Dispose();
            loPen = null;

            if (!pbSunken)
            {
                loPen = new Pen(System.Drawing.SystemColors.Window);
                DrawingHelper.a(poGraphics, loPen, puBounds);
                loPen.Dispose();
                loPen = null;
            }

            BRARORA.a(ref lhTheme);
            return true;
        }
    }
}
