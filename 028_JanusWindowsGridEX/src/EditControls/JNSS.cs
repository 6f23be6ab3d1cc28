/*
 * Implements a drop-down style edit control that hosts a child TextBox editor (a MaskEdit or
 * NumericEdit) beside a painted button area. UpdateEditor picks, builds and tears down that editor
 * from editStyle, textVisible and numericMode. The editor's key, mouse, focus and text events are
 * routed back through this control, so its Text mirrors the editor's text and focus requests pass
 * on to the editor. Opening and closing the list is tracked by the droppedDown flag and raised as
 * drop and drop-down-hide events; F4, Alt+Down, Escape, Enter and left clicks on the button area
 * drive it. In the DropDownList and None styles no editor exists, and OnPaintText draws the text
 * itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;
namespace Janus.Windows.GridEX.EditControls
{
    [ToolboxItem(false)]
    internal partial class JNSS
        : Control, JNSR
    {
        private ImageHorizontalAlignment imageHorizontalAlignment = ImageHorizontalAlignment.Empty;
        private ImageVerticalAlignment imageVerticalAlignment = ImageVerticalAlignment.Empty;
        /// <summary>
        /// The hosted editor, or null when the current style needs none; UpdateEditor is the only
        /// place in this class that replaces it, and every use checks for null or tests its type
        /// first.
        /// </summary>
        internal TextBox mg;
        private JNSBC buttonInfo;
        private StringFormat stringFormat;
        private Point imagePosition;
        private Rectangle textBounds;
        /// <summary>
        /// Set by a left press inside the button area and cleared on mouse up or leave; while set,
        /// mouse moves update the pressed look as the pointer enters or leaves the button.
        /// </summary>
        private bool buttonCaptured;
        /// <summary>
        /// Guards OnGotFocus while it moves focus into the editor, so Editor_GotFocus does not
        /// raise GotFocus a second time for the same focus change.
        /// </summary>
        private bool focusingEditor;
        /// <summary>
        /// True between DropListControl and OnDropHide; while set, Escape and Return close the list
        /// instead of reaching their handlers, and mouse wheel deltas go to OnDoMouseWheel.
        /// </summary>
        private bool droppedDown;
        private EventHandler managedDropHandler;
        private bool multiline;
        private TextAlignment textAlignment;
        private EventHandler escapeKeyHandler;
        private EventHandler returnKeyHandler;
        protected Image my;
        private EventHandler changeHandler;
        private bool showImage;
        private int leftMargin;
        private int rightMargin;
        private int topMargin;
        private int bottomMargin;
        private TextAlignment imageAlignment;
        private ImageList imageList;
        private ControlStyle controlStyle;
        private EventHandler dropHandler;
        private JNSAL dropDownHideHandler;
        private char passwordChar;
        internal GridEXFormatStyle nq;
        /// <summary>
        /// Defaults are chosen so that the first UpdateEditor call in the constructor sees Combo,
        /// visible text and non-numeric mode, and so builds a MaskEdit editor.
        /// </summary>
        private bool includeLiterals = true;
        private bool numericMode = false;
        private string formatMask = "";
        private char promptChar = '_';
        private bool textVisible = true;
        private CharacterCasing characterCasing = CharacterCasing.Normal;
        private bool visualStyles = true;
        private EditStyle editStyle = EditStyle.Combo;
        /// <summary>
        /// With the field defaults (Combo, textVisible true, numericMode false), UpdateEditor
        /// computes required kind 1 and creates the mask editor before the size and colours are
        /// set.
        /// </summary>
        internal JNSS()
        {
            this.UpdateEditor();
            this.InitializeDefaults();
            // ResizeRedraw, double buffering, AllPaintingInWmPaint and UserPaint together make
            // OnPaint the only painting path and repaint the whole control on every resize.
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.Selectable, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.e();
            // Validation is turned off on this container.
            this.CausesValidation = false;
        }
        protected override void Dispose(bool disposing)
        {
            // Switching to DropDownList makes UpdateEditor compute required kind 0, so it unhooks
            // every editor handler, removes the editor from Controls and disposes it before the
            // base class disposes the control.
            if (disposing && this.mg != null)
            {
                this.editStyle = EditStyle.DropDownList;
                this.UpdateEditor();
            }
            
            base.Dispose(disposing);
        }
        
        private void InitializeDefaults()
        {
            // The initial size is 176 by 15 pixels, with the system window text and background
            // colours.
            this.Size = new Size(176, 15);
            this.ForeColor = SystemColors.WindowText;
            this.BackColor = SystemColors.Window;
        }
        
        protected override void OnResize(EventArgs re)
        {
            base.OnResize(re);
            this.e();
        }
        
        public ImageHorizontalAlignment b()
        {
            return this.imageHorizontalAlignment;
        }
        
        /// <summary>
        /// Re-runs e() only when the value really changes, so assigning the same alignment again
        /// costs nothing.
        /// </summary>
        public void a(ImageHorizontalAlignment value)
        {
            if (this.imageHorizontalAlignment != value)
            {
                this.imageHorizontalAlignment = value;
                this.e();
            }
        }

        public ImageVerticalAlignment c()
        {
            return this.imageVerticalAlignment;
        }
        
        public void a(ImageVerticalAlignment value)
        {
            if (this.imageVerticalAlignment != value)
            {
                this.imageVerticalAlignment = value;
                this.e();
            }
        }

        public StringFormat d()
        {
            return this.stringFormat;
        }
        
        /// <summary>
        /// The comparison is by reference, so passing a different StringFormat object with the same
        /// settings still counts as a change.
        /// </summary>
        public void a(StringFormat value)
        {
            if (this.stringFormat != value)
            {
                this.stringFormat = value;
                this.e();
            }
        }

        internal bool f()
        {
            return this.visualStyles;
        }
        
        /// <summary>
        /// Only invalidates, because the flag is read at paint time by OnPaint and SetButtonHot.
        /// </summary>
        internal void a(bool value)
        {
            if (this.visualStyles != value)
            {
                this.visualStyles = value;
                this.Invalidate();
            }
        }
        
        /// <summary>
        /// Painting order: the background fills the whole client area, the button is drawn if
        /// buttonInfo.c is set, then the text area is clipped to exclude the button width before
        /// OnPaintText runs.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            Brush backBrush = new SolidBrush(this.BackColor);
            pe.Graphics.FillRectangle(backBrush, this.ClientRectangle);
            backBrush.Dispose();
            backBrush = null;
            if (this.buttonInfo.c)
            {
                // With visual styles requested and JNSCF.a() true, JNSCF.a is tried first with the
                // button state; only if it returns false are the same two controlStyle calls used
                // as in the plain branch.
                if (this.visualStyles && JNSCF.a())
                {
                    if (!JNSCF.a(pe.Graphics, this.buttonInfo.adz, this.buttonInfo.b, this.buttonInfo.aea, true))
                    {
                        this.controlStyle.a(pe.Graphics, this.buttonInfo.adz, this.buttonInfo.b, this.buttonInfo.aea);
                        this.controlStyle.a(pe.Graphics, this.buttonInfo.adz, 1, this.buttonInfo.aea, this.buttonInfo.b, this.buttonInfo.d);
                    }
                }
                else
                {
                    this.controlStyle.a(pe.Graphics, this.buttonInfo.adz, this.buttonInfo.b, this.buttonInfo.aea);
                    this.controlStyle.a(pe.Graphics, this.buttonInfo.adz, 1, this.buttonInfo.aea, this.buttonInfo.b, this.buttonInfo.d);
                }
            }
            Rectangle textArea = this.ClientRectangle;
            // The button is taken off the right-hand side by width alone; for example a 176-pixel
            // client area with a 17-pixel button leaves 159 pixels for text and image.
            textArea.Width -= this.buttonInfo.adz.Width;
            // A zero or negative width, as when the control is narrower than the button, skips
            // text painting entirely, which also avoids building a Region from an empty rectangle.
            if (textArea.Width > 0)
            {
                Region clip = new Region(textArea);
                Region oldClip = pe.Graphics.Clip;
                pe.Graphics.Clip = clip;
                this.OnPaintText(pe.Graphics);
                // The old clip is put back before the new Region is disposed, so any later drawing
                // on this Graphics is not clipped to the text area.
                pe.Graphics.Clip = oldClip;
                clip.Dispose();
            }
        }
        
        private bool GetButtonPressed()
        {
            return this.buttonInfo.aea;
        }
        
        /// <summary>
        /// Invalidates only the button area and calls Update so the pressed look appears at once,
        /// even while the mouse handler is still running.
        /// </summary>
        private void SetButtonPressed(bool value)
        {
            if (value != this.buttonInfo.aea)
            {
                this.buttonInfo.aea = value;
                this.Invalidate(this.buttonInfo.adz);
                this.Update();
            }
        }
        
        private bool GetButtonHot()
        {
            return this.buttonInfo.b;
        }
        
        /// <summary>
        /// The state is always stored, but the button is only repainted when controlStyle.a, given
        /// whether visual styles are active, returns true.
        /// </summary>
        private void SetButtonHot(bool value)
        {
            if (value != this.buttonInfo.b)
            {
                this.buttonInfo.b = value;
                if (this.controlStyle.a(this.visualStyles && JNSCF.a()))
                {
                    this.Invalidate(this.buttonInfo.adz);
                }
            }
        }
        
        /// <summary>
        /// Same arithmetic as the text clip in OnPaint: the client rectangle minus the button
        /// width.
        /// </summary>
        protected Rectangle i()
        {
            Rectangle textArea = this.ClientRectangle;
            textArea.Width = textArea.Width - this.buttonInfo.adz.Width;
            return textArea;
        }
        
        /// <summary>
        /// The hot look is cleared on any press; focus is moved to the editor (or the control) only
        /// when it is not already inside; only a left press inside the button area, with the button
        /// shown, captures the button and opens the list.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs me)
        {
            base.OnMouseDown(me);
            this.SetButtonHot(false);
            if (!this.ContainsFocus)
            {
                this.t();
            }
            
            if (this.buttonInfo.c && this.buttonInfo.adz.Contains(me.X, me.Y) && me.Button == MouseButtons.Left)
            {
                this.buttonCaptured = true;
                this.SetButtonPressed(true);
                this.OnScrollMouseDown();
            }
        }
        
        /// <summary>
        /// Focus arriving on the container is forwarded to the editor; the focusingEditor flag
        /// stays set only for the duration of the Focus call.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (this.mg != null)
            {
                this.focusingEditor = true;
                this.mg.Focus();
                this.focusingEditor = false;
            }
        }
        
        /// <summary>
        /// While captured with the left button held, the pressed state follows whether the pointer
        /// is inside the button; with no button held, only the hot state is tracked.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs me)
        {
            base.OnMouseMove(me);
            if (this.buttonCaptured && me.Button == MouseButtons.Left)
            {
                this.SetButtonPressed(this.buttonInfo.adz.Contains(me.X, me.Y));
            }

            if (me.Button == MouseButtons.None)
            {
                this.SetButtonHot(this.buttonInfo.adz.Contains(me.X, me.Y));
            }
        }
        
        /// <summary>
        /// Mouse up and mouse leave both reset pressed, captured and hot, so a drag that ends
        /// outside the control still leaves the button in its normal look.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs me)
        {
            base.OnMouseUp(me);
            this.SetButtonPressed(false);
            this.buttonCaptured = false;
            this.SetButtonHot(false);
        }
        
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.SetButtonPressed(false);
            this.buttonCaptured = false;
            this.SetButtonHot(false);
        }
        
        protected virtual void OnScrollMouseDown()
        {
            this.DropListControl(false);
        }
        
        /// <summary>
        /// Raises the drop event first, then sets droppedDown, then notifies the editor through its
        /// own members, so drop handlers run while droppedDown is still false. The setCapture
        /// argument is not read here.
        /// </summary>
        protected virtual void DropListControl(bool setCapture)
        {
            this.OnDrop(EventArgs.Empty);
            this.droppedDown = true;
            if (this.mg is MaskEdit)
            {
                ((MaskEdit) this.mg).c(true);
                ((MaskEdit) this.mg).ye = true;
            }
            else if (this.mg is NumericEdit)
            {
                ((NumericEdit) this.mg).b(true);
            }
        }
        
        public bool j()
        {
            return this.droppedDown;
        }
        
        /// <summary>
        /// Opening is refused for Combo and None; closing is always allowed. A real change opens
        /// through DropListControl(true) or closes through OnDropHide(true), which reports the
        /// close as cancelled.
        /// </summary>
        public void d(bool value)
        {
            if (value)
            {
                if (this.editStyle == EditStyle.Combo || this.editStyle == EditStyle.None)
                {
                    return;
                }
            }
            
            if (value != this.droppedDown)
            {
                this.droppedDown = value;
                if (value)
                {
                    this.DropListControl(true);
                }
                else
                {
                    this.OnDropHide(true);
                }
            }
        }
        
        public bool k()
        {
            return this.droppedDown;
        }
        
        /// <summary>
        /// Unlike d(bool), this only refuses to open in Combo style, so None can still open, and it
        /// opens with setCapture false.
        /// </summary>
        public void e(bool value)
        {
            if (value && this.editStyle == EditStyle.Combo)
            {
                return;
            }
            
            if (value != this.droppedDown)
            {
                this.droppedDown = value;
                if (value)
                {
                    this.DropListControl(false);
                }
                else
                {
                    this.OnDropHide(true);
                }
            }
        }
        
        protected internal virtual Control GetDropControl()
        {
            return null;
        }
        
        /// <summary>
        /// The interface's list-hide callback goes through the same OnDropHide path as keyboard
        /// closes, keeping droppedDown and the hide event consistent.
        /// </summary>
        void JNSR.OnDropListHide(bool cancel)
        {
            this.OnDropHide(cancel);
        }
        
        void JNSR.OnComputeRows()
        {
        }
        
        internal void a(EventHandler handler)
        {
            this.managedDropHandler += handler;
        }
        
        internal void b(EventHandler handler)
        {
            this.managedDropHandler -= handler;
        }
        
        protected virtual void OnManagedDrop(EventArgs e)
        {
            if (this.managedDropHandler != null)
            {
                this.managedDropHandler(this, e);
            }
        }
        
        /// <summary>
        /// droppedDown is cleared before the hide event is raised, so handlers already see the list
        /// as closed; the event argument is the negation of cancel, so Escape's OnDropHide(true)
        /// passes false and Return's OnDropHide(false) passes true.
        /// </summary>
        protected virtual void OnDropHide(bool cancel)
        {
            this.droppedDown = false;
            this.OnDropDownHide(new JNSAK(!cancel));
            if (this.mg is MaskEdit)
            {
                ((MaskEdit) this.mg).c(false);
                ((MaskEdit) this.mg).ye = false;
            }
            else if (this.mg is NumericEdit)
            {
                ((NumericEdit) this.mg).b(true);
            }
        }
        
        public EditStyle l()
        {
            return this.editStyle;
        }
        
        /// <summary>
        /// Undefined enum values throw InvalidEnumArgumentException; a real change rebuilds the
        /// editor, since the style decides which editor kind is needed.
        /// </summary>
        public void a(EditStyle value)
        {
            if (!Enum.IsDefined(typeof(EditStyle), value))
            {
                throw new InvalidEnumArgumentException();
            }
            
            if (value != this.editStyle)
            {
                this.editStyle = value;
                this.UpdateEditor();
            }
        }
        
        public bool m()
        {
            return this.multiline;
        }
        
        /// <summary>
        /// The flag is always stored; with an editor, both WordWrap and Multiline follow it and e()
        /// runs, otherwise only a repaint is requested.
        /// </summary>
        public void f(bool value)
        {
            if (value != this.multiline)
            {
                this.multiline = value;
                if (this.mg != null)
                {
                    this.mg.WordWrap = this.multiline;
                    this.mg.Multiline = this.multiline;
                    this.e();
                }
                else
                {
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Reports focus whenever this control or its child editor holds it, so callers see the
        /// control as focused while the user types in the editor.
        /// </summary>
        public override bool Focused
        {
            get
            {
                return this.ContainsFocus;
            }
        }
        
        public TextAlignment n()
        {
            return this.textAlignment;
        }
        
        /// <summary>
        /// Undefined values throw ArgumentException rather than InvalidEnumArgumentException.
        /// </summary>
        public void a(TextAlignment value)
        {
            if (!Enum.IsDefined(typeof(TextAlignment), value))
            {
                throw new ArgumentException();
            }
            
            if (this.textAlignment != value)
            {
                this.textAlignment = value;
                this.ApplyTextAlignment();
            }
        }
        
        /// <summary>
        /// Center maps to Center and Far to Right; every other value, including Near, maps to Left.
        /// With no editor the value is only kept in the field.
        /// </summary>
        private void ApplyTextAlignment()
        {
            if (this.mg != null)
            {
                switch (this.textAlignment)
                {
                    case TextAlignment.Center:
                        this.mg.TextAlign = HorizontalAlignment.Center;
                        break;
                    
                    case TextAlignment.Far:
                        this.mg.TextAlign = HorizontalAlignment.Right;
                        break;
                    
                    default:
                        this.mg.TextAlign = HorizontalAlignment.Left;
                        break;
                }
            }
        }
        
        private void CreateTextEditor()
        {
            this.mg = new JNSAV();
        }
        
        /// <summary>
        /// A non-zero passwordChar always gets a MaskEdit; otherwise UnmanagedCode permission is
        /// asserted and CreateTextEditor runs, and a SecurityException from either step falls back
        /// to a MaskEdit.
        /// </summary>
        private void CreateEditor()
        {
            if (this.passwordChar != '\0')
            {
                this.mg = new MaskEdit(false);
            }
            else
            {
                SecurityPermission permission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
                try
                {
                    permission.Assert();
                    this.CreateTextEditor();
                }
                catch (SecurityException)
                {
                    this.mg = new MaskEdit(false);
                }
            }
        }
        
        public CharacterCasing r()
        {
            return this.characterCasing;
        }
        
        /// <summary>
        /// Stored even without an editor, and copied into each newly built editor by UpdateEditor.
        /// </summary>
        public void a(CharacterCasing value)
        {
            if (this.characterCasing != value)
            {
                this.characterCasing = value;
                if (this.mg != null)
                {
                    this.mg.CharacterCasing = value;
                }
            }
        }
        
        /// <summary>
        /// Kinds are 0 for no editor or any other TextBox, 1 for MaskEdit and 2 for NumericEdit.
        /// Required kind is 0 for DropDownList, None or hidden text; otherwise 2 for Combo in
        /// numeric mode and 1 in every other case. For example, DropDown with numeric mode on needs
        /// kind 1.
        /// </summary>
        private void UpdateEditor()
        {
            int currentKind = 0;
            int requiredKind = 0;
            if (this.mg is MaskEdit)
            {
                currentKind = 1;
            }
            else if (this.mg is NumericEdit)
            {
                currentKind = 2;
            }
            
            if (this.editStyle != EditStyle.DropDownList && this.editStyle != EditStyle.None && this.textVisible)
            {
                if (this.numericMode && this.editStyle == EditStyle.Combo)
                {
                    requiredKind = 2;
                }
                else
                {
                    requiredKind = 1;
                }
            }
            
            // An editor of the wrong kind is fully unhooked before it is removed and disposed, so
            // the disposed editor cannot call back into this control and holds no references to
            // its handlers.
            if (requiredKind != currentKind && this.mg != null)
            {
                if (currentKind == 1)
                {
                    ((MaskEdit) this.mg).b(new EventHandler(this.Editor_KeyPressed));
                    ((MaskEdit) this.mg).d(new EventHandler(this.Editor_ReturnKey));
                    ((MaskEdit) this.mg).f(new EventHandler(this.Editor_EscapeKey));
                }
                
                this.mg.TextChanged -= new EventHandler(this.Editor_TextChanged);
                this.mg.KeyDown -= new KeyEventHandler(this.Editor_KeyDown);
                this.mg.KeyPress -= new KeyPressEventHandler(this.Editor_KeyPress);
                this.mg.KeyUp -= new KeyEventHandler(this.Editor_KeyUp);
                this.mg.GotFocus -= new EventHandler(this.Editor_GotFocus);
                this.mg.LostFocus -= new EventHandler(this.Editor_LostFocus);
                this.mg.MouseWheel -= new MouseEventHandler(this.Editor_MouseWheel);
                this.mg.MouseDown -= new MouseEventHandler(this.Editor_MouseDown);
                this.mg.MouseMove -= new MouseEventHandler(this.Editor_MouseMove);
                this.mg.MouseUp -= new MouseEventHandler(this.Editor_MouseUp);
                this.mg.Click -= new EventHandler(this.Editor_Click);
                this.mg.DoubleClick -= new EventHandler(this.Editor_DoubleClick);
                this.Controls.Remove(this.mg);
                this.mg.Dispose();
                this.mg = null;
            }
            
            // When kind 0 is required, the method returns at the else branch after teardown, so
            // the closing e() call runs only when an editor is built or the kind is unchanged.
            if (requiredKind != currentKind)
            {
                if (requiredKind == 1)
                {
                    this.CreateEditor();
                    // The text and mask settings are copied before TextChanged is hooked, so this
                    // initial copy does not run Editor_TextChanged back into base.Text. The code
                    // after CreateEditor treats the new editor as a MaskEdit.
                    this.mg.Text = this.Text;
                    ((MaskEdit) this.mg).Mask = this.formatMask;
                    ((MaskEdit) this.mg).PromptChar = this.promptChar;
                    ((MaskEdit) this.mg).IncludeLiterals = this.includeLiterals;
                    ((MaskEdit) this.mg).a(new EventHandler(this.Editor_KeyPressed));
                    ((MaskEdit) this.mg).c(new EventHandler(this.Editor_ReturnKey));
                    ((MaskEdit) this.mg).e(new EventHandler(this.Editor_EscapeKey));
                }
                else if (requiredKind == 2)
                {
                    this.mg = new NumericEdit(false);
                    this.ApplyNumericFormat(this.formatMask);
                }
                else
                {
                    return;
                }
                
                // Appearance is copied from this control before the editor joins Controls; the
                // Font is a new copy built from this control's Font and style.
                this.mg.BorderStyle = BorderStyle.None;
                this.ApplyTextAlignment();
                this.mg.Font = new Font(this.Font, this.Font.Style);
                this.mg.ForeColor = this.ForeColor;
                this.mg.BackColor = this.BackColor;
                this.mg.PasswordChar = this.passwordChar;
                this.mg.CharacterCasing = this.characterCasing;
                this.Controls.Add(this.mg);
                this.mg.TextChanged += new EventHandler(this.Editor_TextChanged);
                this.mg.KeyDown += new KeyEventHandler(this.Editor_KeyDown);
                this.mg.KeyPress += new KeyPressEventHandler(this.Editor_KeyPress);
                this.mg.KeyUp += new KeyEventHandler(this.Editor_KeyUp);
                this.mg.GotFocus += new EventHandler(this.Editor_GotFocus);
                this.mg.LostFocus += new EventHandler(this.Editor_LostFocus);
                this.mg.MouseWheel += new MouseEventHandler(this.Editor_MouseWheel);
                this.mg.MouseDown += new MouseEventHandler(this.Editor_MouseDown);
                this.mg.MouseMove += new MouseEventHandler(this.Editor_MouseMove);
                this.mg.MouseUp += new MouseEventHandler(this.Editor_MouseUp);
                this.mg.Click += new EventHandler(this.Editor_Click);
                this.mg.DoubleClick += new EventHandler(this.Editor_DoubleClick);
            }
            
            this.e();
        }
        
        /// <summary>
        /// Raises GotFocus on this control through the base method, skipping this class's override
        /// so focus is not bounced back into the editor.
        /// </summary>
        private void Editor_GotFocus(object sender, EventArgs e)
        {
            if (!this.focusingEditor)
            {
                base.OnGotFocus(e);
            }
        }
        
        /// <summary>
        /// Focuses the editor when one exists, otherwise this control; any exception from Focus is
        /// swallowed and reported as false.
        /// </summary>
        public bool t()
        {
            try
            {
                if (this.mg != null)
                {
                    return this.mg.Focus();
                }

                return this.Focus();
            }
            catch
            {
                return false;
            }
        }
        
        private void Editor_LostFocus(object sender, EventArgs e)
        {
            base.OnLostFocus(e);
        }
        
        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            if (this.mg != null)
            {
                this.mg.BackColor = this.BackColor;
            }
        }
        
        /// <summary>
        /// The editor takes this control's Font object directly here, unlike UpdateEditor, which
        /// gives it a copy; e() runs afterwards.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            if (this.mg != null)
            {
                this.mg.Font = this.Font;
            }

            this.e();
        }
        
        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            if (this.mg != null)
            {
                this.mg.ForeColor = this.ForeColor;
            }
        }
        
        internal void c(EventHandler handler)
        {
            this.escapeKeyHandler += handler;
        }
        
        internal void d(EventHandler handler)
        {
            this.escapeKeyHandler -= handler;
        }
        
        /// <summary>
        /// An open list is closed as cancelled instead of raising the escape handlers.
        /// </summary>
        protected virtual void OnEscapeKey(EventArgs e)
        {
            if (this.droppedDown)
            {
                this.OnDropHide(true);
            }
            else if (this.escapeKeyHandler != null)
            {
                this.escapeKeyHandler(this, e);
            }
        }
        
        internal void e(EventHandler handler)
        {
            this.returnKeyHandler += handler;
        }
        
        internal void f(EventHandler handler)
        {
            this.returnKeyHandler -= handler;
        }
        
        /// <summary>
        /// An open list is closed as committed, passing false for cancel, instead of raising the
        /// return handlers.
        /// </summary>
        protected virtual void OnReturnKey(EventArgs e)
        {
            if (this.droppedDown)
            {
                this.OnDropHide(false);
            }
            else if (this.returnKeyHandler != null)
            {
                this.returnKeyHandler(this, e);
            }
        }
        
        private void Editor_ReturnKey(object sender, EventArgs e)
        {
            this.OnReturnKey(e);
        }
        
        private void Editor_EscapeKey(object sender, EventArgs e)
        {
            this.OnEscapeKey(e);
        }
        
        private void Editor_KeyPressed(object sender, EventArgs e)
        {
            this.OnKeyPressed(e);
        }
        
        /// <summary>
        /// Key presses go to the base method, while key down and key up go through the overrides,
        /// so OnKeyDown's F4, Escape and Enter handling also applies to keys typed in the editor.
        /// </summary>
        private void Editor_KeyPress(object sender, KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
        }
        
        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            this.OnKeyDown(e);
        }
        
        private void Editor_KeyUp(object sender, KeyEventArgs e)
        {
            this.OnKeyUp(e);
        }
        
        /// <summary>
        /// Editor mouse events are raised on this control through the base methods with the
        /// arguments JNSBB.a returns for the editor and this control; the overrides are bypassed,
        /// so clicks in the editor never press the button.
        /// </summary>
        private void Editor_MouseDown(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(JNSBB.a((Control) sender, this, e));
        }
        
        private void Editor_MouseUp(object sender, MouseEventArgs e)
        {
            base.OnMouseUp(JNSBB.a((Control) sender, this, e));
        }
        
        private void Editor_MouseMove(object sender, MouseEventArgs e)
        {
            base.OnMouseMove(JNSBB.a((Control) sender, this, e));
        }
        
        private void Editor_Click(object sender, EventArgs e)
        {
            base.OnClick(e);
        }
        
        private void Editor_DoubleClick(object sender, EventArgs e)
        {
            base.OnDoubleClick(e);
        }
        
        protected virtual void OnKeyPressed(EventArgs e)
        {
        }

        /// <summary>
        /// The setter updates base.Text first and then the editor only if its text differs, so an
        /// editor-driven change that already set base.Text is not written back.
        /// </summary>
        public override string Text
        {
            get
            {
                return base.Text;
            }

            set
            {
                if (value != this.Text)
                {
                    base.Text = value;
                    if (this.mg != null && this.mg.Text != value)
                    {
                        if (this.mg is MaskEdit)
                        {
                            ((MaskEdit) this.mg).Text = this.Text;
                        }
                        else
                        {
                            this.mg.Text = this.Text;
                        }

                        try
                        {
                            // Selects the new text; for a plain TextBox, anchor equal to the
                            // length and caret 0 become Select(0, length), so setting "abc"
                            // selects all three characters. If this throws SecurityException,
                            // SelectAll is used instead.
                            this.a(value.Length, 0);
                        }
                        catch (SecurityException)
                        {
                            this.mg.SelectAll();
                        }
                    }
                    else
                    {
                        // Without an editor, or when the editor already shows the value, only a
                        // repaint is requested, which OnPaintText uses in the editor-less styles.
                        this.Invalidate();
                    }
                }
            }
        }
        
        /// <summary>
        /// Starts editing from a typed character. Numeric mode hands it to the NumericEdit; with an
        /// empty mask the text becomes that one character with the caret at the end; with a mask,
        /// the text is cleared and the character passed to MaskEdit.a. With no editor it goes to
        /// InternalProcessChar.
        /// </summary>
        internal void a(char keyChar)
        {
            if (this.mg != null)
            {
                if (this.numericMode)
                {
                    ((NumericEdit) this.mg).a(keyChar);
                }
                else if (((MaskEdit) this.mg).Mask.Length == 0)
                {
                    this.Text = keyChar.ToString(JNSBB.a());
                    this.mg.SelectionStart = this.Text.Length;
                    this.mg.ScrollToCaret();
                    this.OnKeyPressed(EventArgs.Empty);
                }
                else
                {
                    this.mg.Text = "";
                    ((MaskEdit) this.mg).a(keyChar);
                    this.OnKeyPressed(EventArgs.Empty);
                }
            }
            else
            {
                this.InternalProcessChar(keyChar);
            }
        }
        protected virtual void InternalProcessChar(char keyChar)
        {
        }

        public Image u()
        {
            return this.my;
        }
        
        /// <summary>
        /// Assigning an image turns showImage on; assigning null leaves showImage as it was.
        /// </summary>
        public void a(Image value)
        {
            if (this.my != value)
            {
                this.my = value;
                if (this.my != null)
                {
                    this.showImage = true;
                }
                
                this.e();
                this.Invalidate();
            }
        }
        
        /// <summary>
        /// Copies the editor's text into base.Text, not this.Text, so the setter's write-back to
        /// the editor is skipped; a MaskEdit without IncludeLiterals supplies UnmaskedText, so
        /// literals are left out of Text.
        /// </summary>
        private void Editor_TextChanged(object sender, EventArgs e)
        {
            if (this.mg is MaskEdit)
            {
                MaskEdit maskEdit = (MaskEdit) this.mg;
                if (maskEdit.IncludeLiterals)
                {
                    base.Text = maskEdit.Text;
                }
                else
                {
                    base.Text = maskEdit.UnmaskedText;
                }
            }
            else
            {
                base.Text = this.mg.Text;
            }
        }

        internal void g(EventHandler handler)
        {
            this.changeHandler += handler;
        }
        
        internal void h(EventHandler handler)
        {
            this.changeHandler -= handler;
        }
        
        protected internal virtual void OnChange(EventArgs e)
        {
            if (this.changeHandler != null)
            {
                this.changeHandler(this, e);
            }
        }
        
        /// <summary>
        /// F4 and Alt+Down toggle the list in every style except Combo and None and are consumed by
        /// returning true; Escape closes an open list in non-Combo styles and is consumed. All
        /// other keys, and refused cases, go to the base class.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.F4:
                case Keys.Down | Keys.Alt:
                    if (this.l() != EditStyle.Combo && this.editStyle != EditStyle.None)
                    {
                        if (this.droppedDown)
                        {
                            this.OnDropHide(false);
                        }
                        else
                        {
                            this.DropListControl(true);    
                        }
                        
                        return true;
                    }
                    
                    break;

                case Keys.Escape:
                    if (this.editStyle != EditStyle.Combo && this.droppedDown)
                    {
                        this.OnDropHide(false);
                        return true;
                    }

                    break;
            }
            
            return base.ProcessDialogKey(keyData);
        }
        
        /// <summary>
        /// Runs only for keys that earlier handlers did not mark handled. F4 toggles through
        /// d(bool), which ignores an open request in Combo and None; Escape closes as cancelled;
        /// Enter closes as committed only while the list is open.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled)
            {
                switch (e.KeyCode)
                {
                    case Keys.F4:
                        this.d(!this.droppedDown);
                        break;

                    case Keys.Escape:
                        this.d(false);
                        break;
                        
                    case Keys.Enter:
                        if (this.j())
                        {
                            this.OnDropHide(false);
                        }
                        
                        break;
                }
            }
        }

        public bool v()
        {
            return this.showImage;
        }
        
        public void g(bool value)
        {
            if (value != this.showImage)
            {
                this.showImage = value;
                this.e();
            }
        }
        
        public bool w()
        {
            return this.textVisible;
        }
        
        /// <summary>
        /// Hiding the text makes UpdateEditor require no editor, so the editor is disposed; showing
        /// it again builds a new one.
        /// </summary>
        public void h(bool value)
        {
            if (value != this.textVisible)
            {
                this.textVisible = value;
                this.UpdateEditor();
                this.e();
            }
        }
        
        /// <summary>
        /// Zero when there is no image, otherwise its pixel width.
        /// </summary>
        public int x()
        {
            if (this.my != null)
            {
                return this.my.Width;
            }
            else
            {
                return 0;
            }
        }
        
        /// <summary>
        /// Parameter order is left, top, right, bottom; all four are stored before e() runs once.
        /// </summary>
        internal void a(int left, int top, int right, int bottom)
        {
            this.leftMargin = left;
            this.topMargin = top;
            this.rightMargin = right;
            this.bottomMargin = bottom;
            this.e();
        }
        
        public TextAlignment y()
        {
            return this.imageAlignment;
        }
        
        public void b(TextAlignment value)
        {
            if (value != this.imageAlignment)
            {
                this.imageAlignment = value;
                this.e();
            }
        }
        
        public ImageList z()
        {
            return this.imageList;
        }
        
        /// <summary>
        /// Only stores the list; no repaint or layout is triggered.
        /// </summary>
        public void a(ImageList value)
        {
            this.imageList = value;
        }
        
        /// <summary>
        /// The image is drawn at imagePosition whenever one is set; the text is drawn here only for
        /// DropDownList and None, using textBounds and stringFormat, since in the other styles the
        /// hosted editor shows it.
        /// </summary>
        protected virtual void OnPaintText(Graphics g)
        {
            if (this.my != null)
            {
                g.DrawImage(this.my, this.imagePosition.X, this.imagePosition.Y);
            }

            if (this.textVisible)
            {
                if (this.l() == EditStyle.DropDownList || this.l() == EditStyle.None)
                {
                    Rectangle textArea = this.textBounds;
                    Brush textBrush = new SolidBrush(this.ForeColor);
                    g.DrawString(this.Text, this.Font, textBrush, textArea, this.stringFormat);
                    textBrush.Dispose();
                }
            }
        }
        
        internal bool A()
        {
            return this.numericMode;
        }
        
        /// <summary>
        /// Changing numeric mode rebuilds the editor, because Combo in numeric mode needs a
        /// NumericEdit and other cases need a MaskEdit.
        /// </summary>
        internal void i(bool value)
        {
            if (value != this.numericMode)
            {
                this.numericMode = value;
                this.UpdateEditor();
            }
        }
        
        /// <summary>
        /// Only a NumericEdit editor is affected. The TypeCode is cast straight to
        /// NumericEditValueType; if anything throws, such as a null type, the value type falls back
        /// to Double.
        /// </summary>
        internal void a(System.Type valueType)
        {
            if (this.mg is NumericEdit)
            {
                try
                {
                    TypeCode typeCode = Type.GetTypeCode(valueType);
                    ((NumericEdit) this.mg).ValueType = (NumericEditValueType) typeCode;
                }
                catch
                {
                    ((NumericEdit) this.mg).ValueType = NumericEditValueType.Double;
                }
            }
        }

        /// <summary>
        /// Reads a leading c, p, g or n (case-insensitive) as currency, percent, general or number,
        /// and an optional trailing integer as decimal digits. For example, "C2" gives Currency
        /// with 2 digits and "n" gives Number with -1. EditMode is set to FormattedText before the
        /// prefix test, so it stays set even when the format is rejected.
        /// </summary>
        private void ApplyNumericFormat(string format)
        {
            if (this.mg is NumericEdit)
            {
                NumericEdit numericEdit = (NumericEdit) this.mg;
                numericEdit.EditMode = NumericEditMode.FormattedText;
                NumericEditFormatMask mask = NumericEditFormatMask.General;
                string currencyPrefix = "c";
                string percentPrefix = "p";
                string generalPrefix = "g";
                string numberPrefix = "n";
                format = format.ToLower();
                if (format.StartsWith(currencyPrefix))
                {
                    mask = NumericEditFormatMask.Currency;
                    if (format != currencyPrefix)
                    {
                        format = format.Substring(currencyPrefix.Length);
                    }
                    else
                    {
                        format = "";
                    }
                }
                else if (format.StartsWith(percentPrefix))
                {
                    mask = NumericEditFormatMask.Percent;
                    if (format != percentPrefix)
                    {
                        format = format.Substring(percentPrefix.Length);
                    }
                    else
                    {
                        format = "";
                    }
                }
                else if (format.StartsWith(generalPrefix))
                {
                    mask = NumericEditFormatMask.General;
                    if (format != generalPrefix)
                    {
                        format = format.Substring(generalPrefix.Length);
                    }
                    else
                    {
                        format = "";
                    }
                }
                else if (format.StartsWith(numberPrefix))
                {
                    mask = NumericEditFormatMask.Number;
                    if (format != numberPrefix)
                    {
                        format = format.Substring(numberPrefix.Length);
                    }
                    else
                    {
                        format = "";
                    }
                }
                else
                {
                    // A format with none of the four prefixes, including an empty string, leaves
                    // the mask and digits unchanged.
                    return;
                }

                int decimalDigits = -1;
                if (format.Length > 0)
                {
                    try
                    {
                        decimalDigits = int.Parse(format);
                    }
                    catch
                    {
                        // A non-numeric remainder, as in "cx", also leaves mask and digits
                        // unchanged.
                        return;
                    }
                }

                numericEdit.DecimalDigits = decimalDigits;
                numericEdit.FormatMask = mask;
                numericEdit.a(true);
                numericEdit.zq = false;
            }
        }

        public string B()
        {
            return this.formatMask;
        }
        
        /// <summary>
        /// The mask is stored, then numeric mode is set from JNSBB.a's result, which may rebuild
        /// the editor through i(bool); the mask is then applied to whichever editor now exists.
        /// </summary>
        public void b(string value)
        {
            this.formatMask = value;
            this.i(JNSBB.a(this.formatMask));
            if (this.mg is NumericEdit)
            {
                this.ApplyNumericFormat(this.formatMask);
            }
            else if (this.mg is MaskEdit)
            {
                ((MaskEdit) this.mg).Mask = this.formatMask;
            }
        }
        
        public char C()
        {
            return this.promptChar;
        }
        
        /// <summary>
        /// Stored even when the editor is not a MaskEdit, and copied into the next MaskEdit that
        /// UpdateEditor builds.
        /// </summary>
        public void b(char value)
        {
            if (this.promptChar != value)
            {
                this.promptChar = value;
                if (this.mg is MaskEdit)
                {
                    ((MaskEdit) this.mg).PromptChar = this.promptChar;
                }
            }
        }
        
        /// <summary>
        /// A MaskEdit takes anchor and caret as given; a plain TextBox gets the smaller value as
        /// start and their difference as length, so anchor 5 and caret 2 become Select(2, 3). With
        /// no editor nothing happens.
        /// </summary>
        internal void a(int anchor, int caret)
        {
            if (this.mg is MaskEdit)
            {
                ((MaskEdit) this.mg).SetSelection(anchor, caret);
            }
            else if (this.mg != null)
            {
                int start;
                int length;
                if (anchor < caret)
                {
                    start = anchor;
                    length = caret - anchor;
                }
                else
                {
                    start = caret;
                    length = anchor - caret;
                }
                
                this.mg.Select(start, length);
            }
        }

        public bool D()
        {
            return this.includeLiterals;
        }
        
        /// <summary>
        /// Stored always and pushed into a current MaskEdit; Editor_TextChanged reads the editor's
        /// own IncludeLiterals to decide what Text holds.
        /// </summary>
        public void j(bool value)
        {
            if (this.includeLiterals != value)
            {
                this.includeLiterals = value;
                if (this.mg is MaskEdit)
                {
                    ((MaskEdit) this.mg).IncludeLiterals = this.includeLiterals;
                }
            }
        }
        
        /// <summary>
        /// The maximum length is kept only on the current editor, so this reports 0 with no editor
        /// and the setter has no effect until one exists.
        /// </summary>
        public int E()
        {
            if (this.mg == null)
            {
                return 0;
            }
            
            return this.mg.MaxLength;
        }

        public void a(int value)
        {
            if (this.mg != null)
            {
                this.mg.MaxLength = value;
            }
        }

        public ControlStyle F()
        {
            return this.controlStyle;
        }
        
        /// <summary>
        /// A real change calls the virtual OnControlStyleChanged, which does nothing here.
        /// </summary>
        public void a(ControlStyle value)
        {
            if (this.controlStyle != value)
            {
                this.controlStyle = value;
                this.OnControlStyleChanged();
            }
        }
        
        protected virtual void OnControlStyleChanged()
        {
        }

        internal void i(EventHandler handler)
        {
            this.dropHandler += handler;
        }
        
        internal void j(EventHandler handler)
        {
            this.dropHandler -= handler;
        }
        
        protected virtual void OnDrop(EventArgs e)
        {
            if (this.dropHandler != null)
            {
                this.dropHandler(this, e);
            }
        }

        internal void a(JNSAL handler)
        {
            this.dropDownHideHandler += handler;
        }
        
        internal void b(JNSAL handler)
        {
            this.dropDownHideHandler -= handler;
        }
        
        protected virtual void OnDropDownHide(JNSAK e)
        {
            if (this.dropDownHideHandler != null)
            {
                this.dropDownHideHandler(this, e);
            }
        }
        
        /// <summary>
        /// Entry point for wheel deltas from outside; it goes straight to OnDoMouseWheel whatever
        /// the drop state.
        /// </summary>
        internal void b(int delta)
        {
            this.OnDoMouseWheel(delta);
        }
        
        protected virtual void OnDoMouseWheel(int delta)
        {
        }

        /// <summary>
        /// While the list is open, wheel movement over the editor or the control goes to
        /// OnDoMouseWheel; otherwise it is raised as a normal MouseWheel event on this control.
        /// </summary>
        private void Editor_MouseWheel(object sender, MouseEventArgs e)
        {
            if (this.droppedDown)
            {
                this.OnDoMouseWheel(e.Delta);
            }
            else
            {
                base.OnMouseWheel(e);
            }
        }
        
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (this.droppedDown)
            {
                this.OnDoMouseWheel(e.Delta);
            }
            else
            {
                base.OnMouseWheel(e);
            }
        }

        internal char G()
        {
            return this.passwordChar;
        }
        
        /// <summary>
        /// Changing the password character rebuilds the editor by switching to None and back, since
        /// CreateEditor reads passwordChar. If the style is already None or DropDownList, no editor
        /// is built, because both switches leave the required kind at 0.
        /// </summary>
        internal void c(char value)
        {
            if (this.passwordChar != value)
            {
                this.passwordChar = value;
                EditStyle currentStyle = this.editStyle;
                this.a(EditStyle.None);
                this.a(currentStyle);
            }
        }

        /// <summary>
        /// Letters and digits count as input characters, so they reach the key handlers instead of
        /// being treated as mnemonics or dialog keys.
        /// </summary>
        protected override bool IsInputChar(char charCode)
        {
            if (char.IsLetterOrDigit(charCode))
            {
                return true;
            }
            
            return base.IsInputChar(charCode);
        }
        
        /// <summary>
        /// Returns the editor only when it is a MaskEdit, and null for a NumericEdit, any other
        /// editor, or no editor.
        /// </summary>
        internal MaskEdit H()
        {
            if (this.mg is MaskEdit)
            {
                return (MaskEdit) this.mg;
            }
            
            return null;
        }
    }
}
