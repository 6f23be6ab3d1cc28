/*
 * Holds the state of one button in an MDI tab strip, either a child-form tab or a close button,
 * and derives its layout, hit testing and accessibility from that state. Callers measure it with
 * CalcHeight or CalcSize, which also record the shadow slant width (_height) and the shadow offset
 * (shadoy), and then assign Location and Size. Each real change to either of those moves the
 * lazily created close button to the tab's right edge. Mouse and disabled flags set from outside
 * feed ActivationState and AccessibleStates. PerformDefault hands the default action back to the
 * owning UIMdiTabGroup.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.Tab;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.Dock.Internal
{
    internal partial class TabButton
    {
        #region " Fields "

        /// <summary>
        /// Tab data of the form this button belongs to. Text, close-button size, the accessible
        /// name and the active-form check all read through it, so most members need it set, close
        /// buttons included.
        /// </summary>
        UIMdiChildTab _MdiChild;
        TabButtonType _ButtonType;
        ItemOrientation _orientation;
        /// <summary>
        /// Width of the slanted shadow part at the tab's left, set by CalcHeight or CalcSize.
        /// RectangleNoShadow skips this many pixels, and zero makes it equal to DrawingRectangle.
        /// </summary>
        int _height;
        /// <summary>
        /// Close button drawn on this tab. It stays null until CalcSize first reserves room for it,
        /// and UpdateCloseButtonLocation keeps it at the right edge.
        /// </summary>
        internal TabButton closeButton;
        Point _Location;
        bool _IsTabSelected;
        /// <summary>
        /// Flags set from outside; they drive ActivationState and AccessibleStates.
        /// </summary>
        internal bool IsMouseOver;
        internal bool IsMouseDown;
        internal bool IsDisabled;
        bool _UseCompatibleTextRendering;
        /// <summary>
        /// Buttons start visible.
        /// </summary>
        bool _visible = true;
        bool _showText;
        private readonly Control _ownerControl;
        private AccessibleObject _accessibilityObject;
        private bool _closeButtonOnTab;
        private Size _size;
        /// <summary>
        /// Pixel gap added after the close button and after the text when widths are summed.
        /// </summary>
        private const int _textButtonSeparator = 4;

        private PanelVisualStyle _visualStyle;

        #endregion

        #region " Constructor "

        /// <summary>
        /// A new button starts horizontal, visible and with text measured. closeButtonOnTab decides
        /// whether CalcSize reserves room for a close button shown while hovering.
        /// </summary>
        internal TabButton(TabButtonType buttonType, UIMdiChildTab mdiChild, Control parentControl, bool useCompatibleTextRendering, bool closeButtonOnTab, PanelVisualStyle visualStyle)
        {
            _ownerControl = parentControl;
            _ButtonType = buttonType;
            _MdiChild = mdiChild;
            this._orientation = ItemOrientation.Horizontal;
            _Location = Point.Empty;
            _UseCompatibleTextRendering= useCompatibleTextRendering;
            _showText = true;
            _closeButtonOnTab = closeButtonOnTab;
            _visualStyle = visualStyle;
        }

        #endregion
        
        #region " Methods "

        /// <summary>
        /// Created on first access and cached, so accessibility clients keep getting the same
        /// object.
        /// </summary>
        internal AccessibleObject AccessibilityObject
        {
            get
            {
                if (_accessibilityObject == null)
                {
                    _accessibilityObject = new MdiTabAccessibleObject(this);
                }
                return _accessibilityObject;
            }
        }

        internal Control OwnerControl
        {
            get { return _ownerControl; }
        }

        /// <summary>
        /// The tab text with every '&amp;' removed, falling back to the form's Name when that
        /// leaves nothing, and null without a child. A close button reports its child's text too,
        /// because it shares the same MdiChild.
        /// </summary>
        public string Name
        {
            get
            {
                if (_MdiChild != null)
                {
                    string s = MdiChild.Text;
                    s = s.Replace("&", "");
                    if (s.Length == 0 && MdiChild.Form != null)
                    {
                        s = MdiChild.Form.Name;
                    }
                    return s;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the <see cref="AccessibleRole"/> property
        /// </summary>
        public AccessibleRole AccessibleRole
        {
            get
            {
                if (_ButtonType == TabButtonType.ChildForm)
                {
                    return AccessibleRole.PageTab;
                }
                return AccessibleRole.PushButton;
            }
        }

        /// <summary>
        /// Gets the accessible state of this button.
        /// </summary>
        /// <returns>
        /// One of the <see cref="T:System.Windows.Forms.AccessibleStates"/> values.
        /// </returns>
        public virtual AccessibleStates AccessibleStates
        {
            get
            {
                // Focusable is always set. Invisible, pressed and hot-tracked exclude one another
                // and are checked in that order, so a hidden button never reports Pressed. Only
                // child-form tabs add Selectable or Unavailable, plus Selected when IsActiveTab is
                // true.
                AccessibleStates state = AccessibleStates.Focusable;
                if (!Visible)
                {
                    state |= AccessibleStates.Invisible;
                }
                else if (IsMouseDown)
                {
                    state |= AccessibleStates.Pressed;
                }
                else if (this.IsMouseOver)
                {
                    state |= AccessibleStates.HotTracked;
                }
                if (_ButtonType == TabButtonType.ChildForm)
                {
                    if (!IsDisabled)
                    {
                        state |= AccessibleStates.Selectable;
                    }
                    else
                    {
                        state |= AccessibleStates.Unavailable;
                    }
                    if (this.IsActiveTab)
                    {
                        state |= AccessibleStates.Selected;
                    }
                }
                return state;
            }
        }

        /// <summary>
        /// Gets the <see cref="string"/> describing the Default Action property
        /// </summary>
        public string DefaultAction
        {
            get
            {
                if (_ButtonType == TabButtonType.ChildForm)
                {
                    return "Select";
                }
                return "Press";
            }
        }
        
        /// <summary>
        /// Performs the default action associated with this button
        /// </summary>
        public void PerformDefault()
        {
            // Nothing happens unless the owner is a UIMdiTabGroup, which then carries out the
            // action for this button.
            if (_ownerControl != null)
            {
                UIMdiTabGroup panel = _ownerControl as UIMdiTabGroup;
                if (panel != null) panel.PerformTabDefaultAction(this);
            }
        }

        #endregion

        #region " Properties "

        /// <summary>
        /// Gets/Sets whether the button is the Selected tab in its Group
        /// </summary>
        internal bool IsTabSelected
        {
            get { return _IsTabSelected; }
            set { _IsTabSelected = value; }
        }
        /// <summary>
        /// Gets whether the button is Active (On top)
        /// </summary>
        internal bool IsActiveTab
        {
            get
            {
                // When the tab is unselected, or the button is not a tab, the selection flag is
                // returned as it is. A selected child-form tab is active only when its form is its
                // MDI parent's active child, which requires Form and MdiParent to be set.
                if (!_IsTabSelected || _ButtonType != TabButtonType.ChildForm)
                {
                    return _IsTabSelected;
                }
                else
                {
                    return (_MdiChild.Form == _MdiChild.Form.MdiParent.ActiveMdiChild);
                }
            }
        }
        /// <summary>
        /// Gets the MdiChild owning this Tab Button
        /// </summary>
        internal UIMdiChildTab MdiChild
        {
            get { return _MdiChild; }
        }
        /// <summary>
        /// Gets/Sets the location of this tab button
        /// </summary>
        internal Point Location
        {
            get { return _Location; }
            set
            {
                // Only a real change moves the close button, so layout passes that repeat the same
                // point do no extra work.
                if (_Location != value)
                {
                    _Location = value;
                    UpdateCloseButtonLocation();
                }
            }
        }
        /// <summary>Text string associated with the button</summary>
        internal string Text
        {
            get
            {
                // Only child-form tabs carry text; every other button returns an empty string.
                if (_ButtonType == TabButtonType.ChildForm)
                {
                    return _MdiChild.Text;
                }
                return "";
            }
        }

        /// <summary>
        /// Gets/Sets the orientation of this tab 
        /// </summary>
        internal ItemOrientation Orientation
        {
            get { return _orientation; }
            set { _orientation = value; }
        }

        /// <summary>
        /// Gets/Sets whether this tab is Visible.
        /// </summary>
        internal bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        /// <summary>
        /// Gets/Sets whether the text of this tab is measured.
        /// </summary>
        internal bool ShowText
        {
            get { return _showText; }
            set { _showText = value; }
        }

        /// <summary>
        /// Gets the Activation State of this button
        /// </summary>
        internal ButtonState ActivationState
        {
            get
            {
                // Priority is disabled, then pressed, then active tab, then hover, and hovering
                // the active tab reports Pressed. For example, with IsMouseOver true and
                // IsMouseDown false, an active tab yields Pressed and an inactive one Hot.
                if (IsDisabled)
                {
                    return ButtonState.Disabled;
                }
                if (IsMouseDown)
                {
                    return ButtonState.Pressed;
                }
                if (IsActiveTab)
                {
                    return IsMouseOver ? ButtonState.Pressed : ButtonState.Selected;
                }
                return IsMouseOver ? ButtonState.Hot : ButtonState.Normal;
            }
        }

        /// <summary>
        /// Same ladder as ActivationState, but it tests the selection flag directly. A selected tab
        /// whose form is not the active MDI child therefore still shows as Selected.
        /// </summary>
        internal ButtonState ActivationState2
        {
            get
            {
                if (IsDisabled)
                {
                    return ButtonState.Disabled;
                }
                if (IsMouseDown)
                {
                    return ButtonState.Pressed;
                }
                if (_IsTabSelected)
                {
                    return IsMouseOver ? ButtonState.Pressed : ButtonState.Selected;
                }
                return IsMouseOver ? ButtonState.Hot : ButtonState.Normal;
            }
        }

        #region Height and Width Calculation
        /// <summary>
        /// Returns only the height; buttons that are not tabs are a fixed 16. It also stores the
        /// orientation and sets _height and shadoy. Example: a measured width of 50.3 with font
        /// height 15 gives a 51x16 text box. With a 16x16 close button, h is 16+6 = 22. With a
        /// shadow, _height becomes 22, the result is 24, and shadoy is -(22*3/4)+5 = -11.
        /// </summary>
        internal int CalcHeight(Graphics g, bool useShadow, PanelVisualStyle visualStyle, UIFormatStyle formatStyle, Font caption, int width, ItemOrientation providedOrientation)
        {
            if (_ButtonType != TabButtonType.ChildForm) return 16;
            _orientation = providedOrientation;

            Font formattedFont = formatStyle.GetRenderingFont(caption);
            Size textSize = Size.Empty;
            string txtValue = Text;
            // Empty or null text is measured as a single space, so the height still follows the
            // font.
            if (txtValue == null || txtValue.Length == 0) txtValue = " ";

            SmartTextRenderer sf = new SmartTextRenderer(!_UseCompatibleTextRendering);
            sf.Alignment = StringAlignment.Center;
            sf.StringTrimming = StringTrimming.None;
            if(providedOrientation == ItemOrientation.Vertical)
            {
                sf.Vertical = true;
            }
            SizeF szF = sf.MeasureString(g, txtValue, formattedFont, 0);
            // The width is truncated and then padded by one. The height comes from the font rather
            // than the measured text, so every tab in one font gets the same height.
            textSize = new Size((int)szF.Width + 1, formattedFont.Height + 1);
            sf.Dispose();

            Size closeSize = Size.Empty;
            if (ShowCloseButton) closeSize = CloseButtonSize;
            int w = 0;
            w += closeSize.Width + 4;
            if (closeSize.Width > 0) w += _textButtonSeparator;
            w += textSize.Width;
            if (textSize.Width > 0) w += _textButtonSeparator ;

            int h = textSize.Height;
            // The taller of text and close button decides, plus 6 pixels of padding.
            if (h < closeSize.Height) h = closeSize.Height;
            h += 6;

            if (useShadow)
            {
                _height = h;
                h += 2;
                shadoy = -((h - 2) * 3 / 4) + 5;
                w += h - 2;
            }
            else
            {
                // Without a shadow, only the VS2010 style keeps a slant width and adds 4 pixels.
                // Every other style clears _height.
                if (visualStyle == PanelVisualStyle.VS2010)
                {
                    _height = h;
                    h += 4;
                }
                else
                    _height = 0;
            }

            return h;
        }

        /// <summary>
        /// Returns the width and height; buttons that are not tabs are 16x16. A height of -1
        /// derives the height from the text as CalcHeight does; any other value is kept. Example:
        /// text 51x16 with a 16x16 close button, no hover close button and not VS2010 gives a width
        /// of 16+4+4+51 = 75 and h = 22. With a shadow and -1, the height is 24, _height is 22, and
        /// the width grows to 97, with shadoy at -11.
        /// </summary>
        internal Size CalcSize(Graphics g, bool useShadow, UIFormatStyle formatStyle, Font caption, int width, ItemOrientation providedOrientation, int height, bool mouseOverTab)
        {
            if (_ButtonType != TabButtonType.ChildForm) return new Size(16, 16);
            _orientation = providedOrientation;

            Font formattedFont = formatStyle.GetRenderingFont(caption);
            // With ShowText false the text box stays empty, so only the close button and the
            // padding size the tab.
            bool useTextBounds = _showText;
            string txtValue = Text;
            if (txtValue == null || txtValue.Length == 0) txtValue = " ";
            Size textSize = Size.Empty;
            if (useTextBounds)
            {
                SmartTextRenderer sf = new SmartTextRenderer(!_UseCompatibleTextRendering);
                sf.Alignment = StringAlignment.Center;
                sf.StringTrimming = StringTrimming.None;
                if (providedOrientation == ItemOrientation.Vertical)
                {
                    sf.Vertical = true;
                }
                SizeF szF = sf.MeasureString(g, txtValue, formattedFont, 0);
                textSize = new Size((int)szF.Width + 1, formattedFont.Height + 1);
                sf.Dispose();
                // Short captions are widened to at least 15 pixels.
                if (textSize.Width < 15)
                    textSize.Width = 15;
            }

            Size closeSize = Size.Empty;
            if (ShowCloseButton) closeSize = this.CloseButtonSize;
            Size szFinal;
            int w = 0;
            w += closeSize.Width + 4;
            if (closeSize.Width > 0) w += _textButtonSeparator;
            // A close button shown on hover, or always in VS2010 style, reserves 18 more pixels
            // and is created on first need. It receives closeButtonOnTab false, so it never asks
            // for a close button of its own.
            if ((_closeButtonOnTab && mouseOverTab) || _visualStyle == PanelVisualStyle.VS2010)
            {
                w += 18;
                if (closeButton == null)
                    closeButton = new TabButton(TabButtonType.Close, _MdiChild, this._ownerControl, this._UseCompatibleTextRendering, false, _visualStyle);
            }
            w += textSize.Width;

            int h = textSize.Height;
            if (h < closeSize.Height) h = closeSize.Height;
            h += 6;

            if (height == -1)
            {
                if (useShadow)
                    height = h + 2;
                else
                    height = h;
            }

            // The slant takes the full height minus the 2 shadow pixels and widens the tab by the
            // same amount.
            if (useShadow)
            {
                _height = height - 2;
                shadoy = -(_height * 3 / 4) + 5;
                w += _height;
            }
            else
                _height = 0;

            szFinal = new Size(w, height);
            return szFinal;
        }

        /// <summary>
        /// Text tabs show a close button unless the dock control is auto-hidden; a form that no
        /// panel holds has no dock control. MdiChild must be set.
        /// </summary>
        private bool ShowCloseButton
        {
            get
            {
                return _ButtonType == TabButtonType.ChildForm && (MdiChild.DockControl == null || !MdiChild.DockControl.IsAutoHide());
            }
        }

        /// <summary>
        /// Get Draw Size
        /// </summary>
        internal Size Size
        {
            get { return _size; }
            set
            {
                if (_size != value)
                {
                    _size = value;
                    UpdateCloseButtonLocation();
                }
            }
        }

        /// <summary>
        /// Full bounds including the shadow slant.
        /// </summary>
        internal Rectangle DrawingRectangle
        {
            get { return new Rectangle(_Location, _size); }
        }

        /// <summary>
        /// Gets the bounding-rectangle for this tab used to typical drawing
        /// </summary>
        internal Rectangle RectangleNoShadow
        {
            get
            {
                Rectangle r = new Rectangle(_Location.X + _height, _Location.Y, _size.Width - _height, _size.Height);
                return r;
            }
        }

        #endregion

        /// <summary>
        /// Gets the TabButtonType for this button
        /// </summary>
        internal TabButtonType ButtonType
        {
            get { return _ButtonType; }
        }

        internal bool IsChildRectSpecial(bool isSelected, int dx, int dy)
        {
            return IsChildRectSpecial(DrawingRectangle, isSelected, dx, dy);
        }
        /// <summary>
        /// Hit test, with (dx, dy) in the same coordinates as r; an unselected tab uses plain
        /// containment. A selected tab excludes the top 3-pixel band and the upper-left half of a
        /// square at its left edge. Example: r = (0,0,100,24) gives the square (0,3,21,21). Point
        /// (5,8) is local (5,5), whose sum 10 does not exceed 21, so false. Point (15,20) is local
        /// (15,17), sum 32, so true. Point (50,10) lies right of the square, so true.
        /// </summary>
        internal bool IsChildRectSpecial(Rectangle r, bool isSelected, int dx, int dy)
        {
            if (r.IsEmpty) return false;
            if (isSelected)
            {
                // Compares dy with r.Y + 3, the bottom of the excluded top band.
                if (!r.Contains(dx, dy)) return false;
                else if (dy < r.Y + 3) return false;
                else
                {
                    Rectangle r1 = r;
                    r1.Y += 3;
                    r1.Height -= 3;
                    // The side equals the remaining height, so the excluded diagonal runs at 45
                    // degrees from the square's top-right to its bottom-left corner.
                    r1.Width = r1.Height;
                    if (r1.Contains(dx, dy))
                    {
                        dx -= r1.X; dy -= r1.Y;
                        if ((dx + dy) > r1.Width) return true;
                        else return false;
                    }
                    else return true;
                }
            }
            else return r.Contains(dx, dy);
        }
        #endregion

        #region "Close Button"

        /// <summary>
        /// Size of the Close Button
        /// </summary>
        internal Size CloseButtonSize
        {
            // Read from the child tab, so MdiChild must be set even for close buttons.
            get { return _MdiChild.CloseButtonSize; }
        }

        /// <summary>
        /// Vertical shadow offset from the last CalcHeight or CalcSize call; -(slant*3/4)+5 turns
        /// negative once the slant reaches 8.
        /// </summary>
        private int shadoy;
        internal int ShadoY
        {
            get { return shadoy; }
        }

        /// <summary>
        /// Pins the close button 20 pixels left of the right edge, at the top. Example: location
        /// (100,5) with size 97x24 places it at (177,5). The close button has no close button of
        /// its own, so its Location setter stops there.
        /// </summary>
        private void UpdateCloseButtonLocation()
        {
            if (closeButton != null)
            {
                Rectangle br = new Rectangle(_Location, _size);
                Point p = new Point(br.Right - 20, br.Y);
                closeButton.Location = p;
            }
        }

        #endregion
    }
}
