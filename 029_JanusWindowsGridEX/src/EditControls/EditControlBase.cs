/*
 * Implements an edit container that hosts one inner text editor, which CreateTextBox picks from
 * the edit style, the drop-down button setting and the numeric-format flag: a masked editor, a
 * numeric editor or none. Property setters keep each setting in a field and copy it onto whichever
 * inner box exists, rebuilding the box when the required kind changes. ResetSizeInternal then
 * places the image and the box and repaints. Key, mouse, focus and text events from the inner box
 * are re-raised as this control's own events. Drop-down state lives in dropDownVisible: showing
 * goes through DropListControl and the drop handlers, hiding goes through OnDropHide and the
 * DropDownHide handlers, and subclasses supply the list through the virtual hooks.
 */
using System;
using System.Security.Permissions;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.GridEX.EditControls;

namespace Janus.Windows.GridEX.EditControls
{
	/// <summary>
	/// Represents the base class for basic edit controls.
	/// </summary>
	[ToolboxItem(false)]
	internal partial class EditControlBase : ContainerControl, IDropListOwner
	{
        #region Internal Members
		/// <summary>
		/// Width that DropDownArea gives the drop-down region, independent of the control's own
		/// client width.
		/// </summary>
		internal int dropDownWidth;
		/// <summary>
		/// The hosted editor, or null when CreateTextBox built none (DropDownList or None style, or
		/// a hidden drop-down button); members test it for null or for its runtime type before
		/// using it.
		/// </summary>
		internal TextBox textBoxControl;
		#endregion

        #region Private Members

        // Properties
		private bool imageEnabled = true;
		private ImageHorizontalAlignment imageHorizontalAlignment;
		private ImageVerticalAlignment imageVerticalAlignment;
		private EditStyle editStyle = EditStyle.Combo;
		private TextFormat uiAlignmentInfo = null;
        /// <summary>
        /// Top-left corner where OnPaintText draws the image; ResetSizeInternal recomputes it and
        /// resets it to (0,0) when there is no image.
        /// </summary>
        private Point imagePoint = new Point(0, 0);
		/// <summary>
		/// Rectangle left after ResetSizeInternal ran the image alignment helpers on the client
		/// area; OnPaintText draws self-painted text into it.
		/// </summary>
		private Rectangle clientRectangle = new Rectangle(0, 0, 0, 0);

		private bool multiline = false;
		private bool dropDownVisible = false;
		/// <summary>
		/// True only while OnGotFocus hands focus to the inner box, so textBase_GotFocus does not
		/// raise GotFocus a second time for the same focus change.
		/// </summary>
		private bool internalGotFocus = false;
		private TextAlignment textAlignment;
        private CharacterCasing characterCasing = CharacterCasing.Normal;
		/// <summary>
		/// Multicast delegates maintained by the internal Add/Remove methods with Delegate.Combine
		/// and Delegate.Remove; null means no subscriber, which the On methods check before
		/// invoking.
		/// </summary>
		private EventHandler escapeKey;
		private EventHandler change;

        // Image
        /// <summary>
		/// Represents the item's image.
		/// </summary>
		protected Image imageControl;
		private bool isImageFromCache = false;
		private bool showImage = false;

		private int leftBorderImageWidth;
        private int topBorderImageWidth;
        private int rightBorderImageWidth;
        private int bottomBorderImageWidth;
		
		// TextProperties
		private TextAlignment textVerticalAlignment;
		private ImageList imageList;

		/// <summary>
		/// When true, CreateTextBox builds a NumericEdit instead of a masked editor for the Combo
		/// style; changed through InternalFormatStyle.
		/// </summary>
		private bool formatNumeric;
		private bool dropDownButtonVisible = true;
		private string mask = "";
		private char maskPromptChar = '_';
		private bool maskIncludeLiterals = true;
		private ControlStyle controlStyle;
		private EventHandler drop;
		private EditorDropDownHideEventHandler dropDownHide;
		internal GridEXFormatStyle formatStyle;

		/// <summary>
		/// '\0' means no password masking; any other value makes CreateEditControlObject build a
		/// MaskEdit(false) instead of the default editor.
		/// </summary>
		private char passwordChar;

		#endregion

        #region Constructors

        internal EditControlBase()
        {
			// The inner box is created before Initialize so that the size and color assignments
			// there reach it through OnResize and the color-changed overrides. The defaults (Combo
			// style, visible drop-down button, no numeric format) give editor kind 1, so a box
			// always exists after construction.
			this.CreateTextBox();
			this.Initialize();

            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.Selectable, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            // Lays out again after the paint styles are set, so the box position matches the final
            // size.
            this.ResetSizeInternal();
            this.CausesValidation = false;
        }
		#endregion

        #region Protected Methods
		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="EditControlBase"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
                // Closes any open drop-down first; this goes through OnDropHide(true), so
                // DropDownHide subscribers still get a cancelled notification while the control is
                // intact.
                this.DroppedDown = false;
                if (this.textBoxControl != null)
                {
                    // Forcing DropDownList makes CreateTextBox compute editor kind 0, so it
                    // unhooks every handler from the inner box, removes it from Controls, disposes
                    // it and returns without a layout pass.
                    this.editStyle = EditStyle.DropDownList;
                    this.CreateTextBox();
                }
			}

			base.Dispose (disposing);
		}

        private void Initialize()
        {
            // Assigning Size raises OnResize, which runs ResetSizeInternal with the inner box
            // already present.
            this.Size = new Size(176, 15);
            this.ForeColor = SystemColors.WindowText;
            this.BackColor = SystemColors.Window;
        }
		/// <summary>
		/// Handles the Resize event.
		/// </summary>
		/// <param name="re">An EventArgs that contains the event data.</param>
        protected override void OnResize(EventArgs re)
        {
            base.OnResize(re);
            // Each resize recomputes the image point and the inner box bounds from the new client
            // rectangle.
            this.ResetSizeInternal();
        }
		/// <summary>
		/// Gets or sets horizontal alignment for the image inside the control.
		/// </summary>
		[DefaultValue(ImageHorizontalAlignment.Near)]
		[Description("Indicates image horizontal alignment.")]
		public ImageHorizontalAlignment ImageHorizontalAlignment
		{
			get
			{
				return this.imageHorizontalAlignment;
			}
			set
			{
				// Only an actual change re-runs the layout, so assigning the same value causes no
				// repaint.
				if (this.imageHorizontalAlignment != value)
				{
					this.imageHorizontalAlignment = value;
					this.ResetSizeInternal();
				}
			}
		}
		/// <summary>
		/// Gets or sets vertical alignment for the image inside the control.
		/// </summary>
		[DefaultValue(ImageVerticalAlignment.Center)]
		[Description("Indicates image vertical alignment.")]
		public ImageVerticalAlignment ImageVerticalAlignment
		{
			get
			{
				return this.imageVerticalAlignment;
			}
			set
			{
				if (this.imageVerticalAlignment != value)
				{
					this.imageVerticalAlignment = value;
					this.ResetSizeInternal();
				}
			}
		}
		/// <summary>
		/// Alignment info passed to the image alignment helpers and used by OnPaintText to draw the
		/// text; the setter compares by reference, so a different object with equal contents still
		/// re-lays out.
		/// </summary>
		internal Janus.Windows.GridEX.Internal.TextFormat UIAlignment
		{
			get
			{
				return this.uiAlignmentInfo;
			}
			set
			{
				if (this.uiAlignmentInfo != value)
				{
					this.uiAlignmentInfo = value;
					this.ResetSizeInternal();
				}
			}
		}

        /// <summary>
        /// Recomputes the image position, the text drawing rectangle and the inner box bounds, then
        /// invalidates. It runs after almost every layout-affecting property change, on resize, and
        /// at the end of CreateTextBox.
        /// </summary>
        private void ResetSizeInternal()
        {
			// Layout needs CreateGraphics and moves child controls, so it is skipped once disposal
			// has begun.
			if (this.IsDisposed || this.Disposing)
				return;
			
			Rectangle rc = this.ClientRectangle;

			// Calcular la ubicaciñn del Texto y de la Imagen
            if (this.imageControl != null)
            {
                // rc is passed by reference to both helpers, so whatever they change in it carries
                // into clientRectangle below. The Graphics is disposed right after measuring.
                Graphics g = this.CreateGraphics();
                imagePoint.X = JNSCK.GetHorizontalAlignment(g, imageControl.Size, ref rc, this.imageHorizontalAlignment, this.Text, this.uiAlignmentInfo, this.Font, this.RightToLeft == RightToLeft.Yes);
                imagePoint.Y = JNSCK.GetVerticalAlignment(g, imageControl.Size, ref rc, this.imageVerticalAlignment, this.Text, this.uiAlignmentInfo, this.Font, this.RightToLeft == RightToLeft.Yes);
                g.Dispose();
            }
            else
            {
                imagePoint = new Point(0, 0);
            }

			// Seteamos el Cliente Total
            clientRectangle = rc;

			// Calcular anchos de cada control
            if (this.textBoxControl != null)
            {
                // The box is inset 2 pixels from the left edge; a 176-pixel client width leaves
                // 174 for the box.
                rc.X += 2;
                rc.Width -= 2;

                int controlWidth = rc.Width;
                int controlHeight = rc.Height;

                // A zero or negative width or height (for example while minimized) collapses the
                // box to width 0 instead of giving it invalid bounds.
                if (controlHeight > 0 && controlWidth > 0)
                {
					// El TextBox se dibuja directamente segun el TextAlignment
                    this.textBoxControl.WordWrap = this.multiline;
                    this.textBoxControl.Multiline = this.multiline;
                    this.textBoxControl.AutoSize = false;

                    // A single-line box is sized to one line of its font, not to the full client
                    // height: a font height of 13 gives controlHeight 14 and a box height of 16.
                    if (!multiline)
                        controlHeight = this.textBoxControl.Font.Height + 1;

                    this.textBoxControl.Size = new Size(controlWidth, controlHeight + 2);
                    // Near pins the box to the top and Far pins its bottom edge to rc.Bottom.
                    // Center uses controlHeight rather than the padded box height: with rc.Height
                    // 20 and controlHeight 14 the box starts 3 pixels below rc.Top.
                    if (this.textVerticalAlignment == TextAlignment.Near)
                    {
                        this.textBoxControl.Location = new Point(rc.Left, rc.Top);
                    }
                    else if (this.textVerticalAlignment == TextAlignment.Far)
                    {
                        this.textBoxControl.Location = new Point(rc.Left, rc.Bottom - this.textBoxControl.Height);
                    }
                    else
                    {
                        this.textBoxControl.Location = new Point(rc.Left, rc.Top + (rc.Height - controlHeight) / 2);
                    }
                    this.textBoxControl.Visible = true;
                }
                else
                {
                    this.textBoxControl.Width = 0;
                }
			}	
            this.Invalidate();
        }

		/// <summary>
		/// Whether the image is cached in GridEXImageList or not.
		/// </summary>
        internal bool ImageFromCache
        {
            get { return this.isImageFromCache; }
			set
			{
				if (this.isImageFromCache != value)
				{
					this.isImageFromCache = value;
					this.ResetSizeInternal();
				}
			}
        }
		/// <summary>
		/// Gets or sets whether the image is visible or not.
		/// </summary>
		[DefaultValue(false)]
		[Description("Indicates whether the image is visible or not.")]
		public bool ShowImage
		{
            get { return this.showImage; }
			set
			{
				if (this.showImage != value)
				{
					this.showImage = value;
					this.ResetSizeInternal();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the image is enabled.
		/// </summary>
		[DefaultValue(true)]
		[Description("Indicates whether the image is enabled.")]
		internal bool ImageEnabled
		{
			get { return this.imageEnabled; }
			set
			{
				// The enabled state affects only painting, so a repaint is enough and no layout is
				// redone.
				if (this.imageEnabled != value)
				{
					this.imageEnabled = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Paints the control.
		/// </summary>
		/// <param name="pe"></param>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
		{
            // The background is filled across the whole client area before OnPaintText draws the
            // image and text on top, because the control paints itself fully (UserPaint,
            // AllPaintingInWmPaint).
            Brush backBrush = new SolidBrush(this.BackColor);
            pe.Graphics.FillRectangle(backBrush, this.ClientRectangle);
            backBrush.Dispose();
			backBrush = null;
			this.OnPaintText(pe.Graphics);
		}

		/// <summary>
		/// Handles the OnMouseDown event.
		/// </summary>
		/// <param name="me">An EventArgs that contains the event data.</param>
		protected override void OnMouseDown(MouseEventArgs me) 
		{
			base.OnMouseDown (me);

			// If we (container) don't OnFocus (but contain a textbox childcontrol) focus ourself.
			if (!this.ContainsFocus)
			{
				// A click on the container area that does not move focus into it focuses the
				// container; OnGotFocus then passes focus on to the inner box.
				JNSCK.FocusControl(this);
			}
		}
		/// <summary>
		/// Handles the OnGotFocus event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			if (this.textBoxControl != null)
			{
				// The flag brackets the focus hand-off so that the inner box's GotFocus, arriving
				// through textBase_GotFocus, is not reported again as this control's GotFocus.
				this.internalGotFocus = true;
                JNSCK.FocusControl(this.textBoxControl);
				this.internalGotFocus = false;
			}
		}
		internal void OnScrollMouseDown_()
		{
			// Calls JNSCK.SetCapture on this control before the overridable step, which opens the
			// list through DropListControl(false).
			JNSCK.SetCapture(this, true);
			this.OnScrollMouseDown();
		}
		/// <summary>
		/// Overridable.
		/// </summary>
		protected virtual void OnScrollMouseDown()
		{
			this.DropListControl(false);
		}
		/// <summary>
		/// Overridable.
		/// </summary>
		/// <param name="setCapture"></param>
		protected virtual void DropListControl(bool setCapture)
		{
			// Drop subscribers are notified before the flag is set. From DroppedDown or
			// IsDropDownVisible the flag is already true, but from ProcessDialogKey it is still
			// false while they run. A MaskEdit box is told the list is open.
			this.OnDrop(EventArgs.Empty);
			this.dropDownVisible = true;
            if (this.textBoxControl is MaskEdit)
            {
                ((MaskEdit)this.textBoxControl).dropDown = true;
            }
		}
		/// <summary>
		/// If the drop down is visible.
		/// </summary>
        [Browsable(false)]
        [Description("Indicates whether the drop-down list portion of the control is displayed.")]
		public bool DroppedDown
		{
			get { return this.dropDownVisible; }
            set
            {
				// Refused for DropDownList and None, which have no drop-down; hiding is always
				// allowed. The flag is set before DropListControl or OnDropHide runs, and closing
				// through this property reports a cancelled hide.
				if (value && (this.editStyle == EditStyle.DropDownList || this.editStyle == EditStyle.None))
					return;
				
				if (value != this.dropDownVisible)
				{
					this.dropDownVisible = value;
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
		}
		/// <summary>
		/// If the drop down is visible.
		/// </summary>
		public bool IsDropDownVisible
		{
			get { return this.dropDownVisible; }
			set
			{
				// Unlike DroppedDown, only DropDownList is refused, and showing calls
				// DropListControl(false) instead of true.
				if (value && this.editStyle == EditStyle.DropDownList)
					return;

				if (value != this.dropDownVisible)
				{
					this.dropDownVisible = value;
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
		}

        /// <summary>
        /// The base class has no drop control and returns null.
        /// </summary>
        protected internal virtual Control GetDropControl()
        {
            return null;
        }

        /// <summary>
        /// Lets the drop list report its closing with the same cancel meaning as OnDropHide.
        /// </summary>
        void IDropListOwner.OnDropListHide(bool cancel)
        {
            this.OnDropHide(cancel);
        }

		/// <summary>
		/// Handles the OnLostFocus event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
        }

        void IDropListOwner.OnComputeRows()
        {
        }


        /// <summary>
        /// Clears the flag and raises DropDownHide with the inverted flag: cancel true (Escape,
        /// DroppedDown = false) yields an argument of false, cancel false (F4 while open, Enter)
        /// yields true.
        /// </summary>
        protected virtual void OnDropHide(bool cancel)
		{
			this.dropDownVisible = false;
            // Runs the DropDownHide handlers, then tells a MaskEdit box the list is closed.
            this.OnDropDownHide(new EditorDropDownHideEventArgs(!cancel));

            if (this.textBoxControl is MaskEdit)
            {
                ((MaskEdit)this.textBoxControl).dropDown = false;
            }
		}

		/// <summary>
		/// Gets or sets the display style of the control.
		/// </summary>
		[DefaultValue(EditStyle.Combo)]
		[LocalizableAttribute(true),
		Description("Determines the display style of the Control.")]
		public EditStyle EditStyle
		{
			get { return this.editStyle; }
			set
			{
				// Values outside the enum throw InvalidEnumArgumentException. A real change
				// rebuilds the inner box, because the editor kind depends on the style.
				if (!Enum.IsDefined(typeof(EditStyle), value))
				{
					throw new InvalidEnumArgumentException();
				}

				if (value != this.editStyle)
				{
					this.editStyle = value;
					this.CreateTextBox();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the text is multiline.
		/// </summary>
		[DefaultValue(false)]
		[Description("Indicates whether the text is multiline.")]
		public bool Multiline
		{
			get { return this.multiline; }
			set
			{
				if (value != this.multiline)
				{
					this.multiline = value;

					// With no inner box only a repaint is needed; otherwise the box gets the new
					// wrap mode and is sized again.
					if (this.textBoxControl != null)
					{
						this.textBoxControl.WordWrap = this.multiline;
						this.textBoxControl.Multiline = this.multiline;
						this.ResetSizeInternal();
					}
					else
					{
						this.Invalidate();
					}
				}
			}
		}

		/// <summary>
		/// Gets whether the control has input focus. (Overriden to determine even if the container has focus instead of the inner child.)
		/// </summary>
		public override bool Focused
		{
			get
			{
				// Reports true when the inner box has focus, because ContainsFocus also covers
				// child controls.
				return this.ContainsFocus;
			}
		}
		/// <summary>
		/// Gets or sets the alignment of the text in the control.
		/// </summary>
		/// <exception cref="System.ArgumentException">value is not a valid TextAlignment.</exception>
		[DefaultValue(TextAlignment.Near)]
		[Description("Indicates the alignment of the text in the control.")]
		public TextAlignment TextAlignment
		{
			get { return this.textAlignment; }
			set
			{
				if (!Enum.IsDefined(typeof(TextAlignment), value))
				{
					// Unlike EditStyle, an undefined value throws a plain ArgumentException.
					throw new ArgumentException();
				}

				if (value != this.textAlignment)
				{
					this.textAlignment = value;
					this.SetTextboxControlTextAlignment();
				}
			}
		}

		private void SetTextboxControlTextAlignment()
		{
			if (this.textBoxControl != null)
			{
				// Near and any other value map to Left and Far maps to Right, whatever RightToLeft
				// is set to.
				switch (this.textAlignment)
				{
					case TextAlignment.Center:
						this.textBoxControl.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
						break;
					case TextAlignment.Far:
						this.textBoxControl.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
						break;
					default:
						this.textBoxControl.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
						break;
				}
			}
		}

		private void CreateEditControlObject()
		{
            // The editor class depends only on passwordChar; CreateTextBox then treats the result
            // as a MaskEdit.
            if (this.passwordChar != '\0')
            {
				this.textBoxControl = new MaskEdit(false);
            }
			else
			{
				this.textBoxControl = new JNSAH();
			}
		}
		/// <summary>
		/// Gets or sets a value that restricts the text entered by the user to all uppercase or to all lowercase.
		/// </summary>
		[DefaultValue(CharacterCasing.Normal)]
		[Description("Indicates a value that restricts the text entered by the user to all uppercase or to all lowercase.")]
		public CharacterCasing CharacterCasing
		{
			get { return this.characterCasing; }
			set
			{
				if (this.characterCasing != value)
				{
					this.characterCasing = value;

					// The casing is kept in the field so that a box created later by CreateTextBox
					// receives it as well.
					if (this.textBoxControl != null)
					{
						this.textBoxControl.CharacterCasing = value;
					}
				}
			}
		}

		/// <summary>
		/// Editor kinds are coded as 0 = none, 1 = MaskEdit, 2 = NumericEdit. The current kind
		/// comes from the runtime type of textBoxControl and the wanted kind from the settings.
		/// Only when they differ is the old box unhooked and disposed and a new one created,
		/// configured, added and hooked.
		/// </summary>
		private void CreateTextBox()
		{
			int oldTextBoxStyle = 0;
			int newTextBoxStyle = 0;

			// get old style.
			if (this.textBoxControl is MaskEdit)
			{
                oldTextBoxStyle = 1;
			}
			else if (this.textBoxControl is NumericEdit)
			{
                oldTextBoxStyle = 2;
			}

			// No editor is built for DropDownList or None, or when the drop-down button is hidden;
			// OnPaintText then draws the text itself.
			bool hasDropDown = (this.editStyle != EditStyle.DropDownList && this.editStyle != EditStyle.None && this.dropDownButtonVisible);

			// determina el estilo del TextBox a crear
			if (hasDropDown)
			{
				// With numeric formatting the Combo style gets a NumericEdit and the other
				// drop-down styles get a masked editor; without it every drop-down style gets a
				// masked editor.
				if (this.formatNumeric)
				{
					if (this.editStyle == EditStyle.DropDownList || this.editStyle == EditStyle.Combo)
					{
                        newTextBoxStyle = 2;
					}
					else
					{
                        newTextBoxStyle = 1;
					}
				}
				else
				{
					newTextBoxStyle = 1;
				}
			}
			
			// Every handler attached below is detached first, so the disposed box holds no
			// references to this control's methods.
			if (newTextBoxStyle != oldTextBoxStyle && this.textBoxControl != null)
			{
				// Remuevo el handler TextChanged
				if (oldTextBoxStyle == 1)
				{
					((MaskEdit)this.textBoxControl).RemoveShowMaskContent(new EventHandler(this.textBase_KeyPressHandler));
					((MaskEdit) this.textBoxControl).RemoveHideMaskContent(new EventHandler(this.maskEdit_HideMaskContent));
				}
				else if (oldTextBoxStyle == 2)
				{
					((NumericEdit) this.textBoxControl).ValueChanged -= new EventHandler(this.textBase_ValueChanged);
				}

				this.textBoxControl.TextChanged -= new EventHandler(this.textBase_TextChanged);
				this.textBoxControl.KeyDown -= new KeyEventHandler(this.textBase_KeyDown);
				this.textBoxControl.KeyPress -= new KeyPressEventHandler(this.textBase_KeyPress);
				this.textBoxControl.KeyUp -= new KeyEventHandler(this.textBase_KeyUp);
				this.textBoxControl.GotFocus -= new EventHandler(this.textBase_GotFocus);
				this.textBoxControl.LostFocus -= new EventHandler(this.textBase_LostFocus);
				
				this.textBoxControl.MouseWheel -= new MouseEventHandler(this.textBoxControl_MouseWheel);
				this.textBoxControl.MouseDown -= new MouseEventHandler(this.textBoxControl_MouseDown);
				this.textBoxControl.MouseMove -= new MouseEventHandler(this.textBoxControl_MouseMove);
				this.textBoxControl.MouseUp -= new MouseEventHandler(this.textBoxControl_MouseUp);
				this.textBoxControl.MouseClick -= new MouseEventHandler(this.textBoxControl_MouseClick);
				this.textBoxControl.MouseDoubleClick -= new MouseEventHandler(this.textBoxControl_MouseDoubleClick);

				this.textBoxControl.Click -= new EventHandler(this.textBoxControl_Click);
				this.textBoxControl.DoubleClick -= new EventHandler(this.textBoxControl_DoubleClick);

				this.Controls.Remove(this.textBoxControl);
                this.textBoxControl.Dispose();
                this.textBoxControl = null;
			}

			// Crear el inner Textbox
			if (newTextBoxStyle != oldTextBoxStyle)
			{
                if (newTextBoxStyle == 1)
                {
                    this.CreateEditControlObject();
						
					((MaskEdit)this.textBoxControl).Mask = this.mask;
					((MaskEdit) this.textBoxControl).PromptChar = this.maskPromptChar;
					((MaskEdit) this.textBoxControl).IncludeLiterals = this.maskIncludeLiterals;
					((MaskEdit)this.textBoxControl).AddShowMaskContent(new EventHandler(this.textBase_KeyPressHandler));
					((MaskEdit) this.textBoxControl).AddHideMaskContent(new EventHandler(this.maskEdit_HideMaskContent));
                }
                else if (newTextBoxStyle == 2)
                {
					this.textBoxControl = new NumericEdit(false);
					this.SetNumericMaskProperties(this.mask);
					((NumericEdit)this.textBoxControl).ValueChanged += new EventHandler(this.textBase_ValueChanged);
                }
                else
                {
                    // Kind 0 ends here, so no layout pass runs after the old box is removed.
                    return;
                }
			
				// The box is borderless and takes the container's font, colors, password character
				// and casing, so it blends into the container's painted frame.
				this.textBoxControl.BorderStyle = System.Windows.Forms.BorderStyle.None;
				this.SetTextboxControlTextAlignment();

				this.textBoxControl.Font = this.Font;
				this.textBoxControl.ForeColor = this.ForeColor;
				this.textBoxControl.BackColor = this.BackColor;
                this.textBoxControl.PasswordChar = this.passwordChar;
				this.textBoxControl.CharacterCasing = this.characterCasing;

				// The box is added to Controls before its events are hooked, and the layout at the
				// end gives it its bounds.
				this.Controls.Add(this.textBoxControl);

				this.textBoxControl.TextChanged += new EventHandler(this.textBase_TextChanged);
				this.textBoxControl.KeyDown += new KeyEventHandler(this.textBase_KeyDown);
				this.textBoxControl.KeyPress += new KeyPressEventHandler(this.textBase_KeyPress);
				this.textBoxControl.KeyUp += new KeyEventHandler(this.textBase_KeyUp);
				this.textBoxControl.GotFocus += new EventHandler(this.textBase_GotFocus);
				this.textBoxControl.LostFocus += new EventHandler(this.textBase_LostFocus);
				this.textBoxControl.MouseWheel += new MouseEventHandler(this.textBoxControl_MouseWheel);
				this.textBoxControl.MouseDown += new MouseEventHandler(this.textBoxControl_MouseDown);
				this.textBoxControl.MouseMove += new MouseEventHandler(this.textBoxControl_MouseMove);
				this.textBoxControl.MouseUp += new MouseEventHandler(this.textBoxControl_MouseUp);
				this.textBoxControl.MouseClick += new MouseEventHandler(this.textBoxControl_MouseClick);
				this.textBoxControl.MouseDoubleClick += new MouseEventHandler(this.textBoxControl_MouseDoubleClick);

				this.textBoxControl.Click += new EventHandler(this.textBoxControl_Click);
				this.textBoxControl.DoubleClick += new EventHandler(this.textBoxControl_DoubleClick);
			}

			// Also reached when no rebuild was needed, so changes to DropDownButtonVisible or
			// EditStyle that keep the same editor kind still re-lay out.
			this.ResetSizeInternal();
		}

		private void textBase_ValueChanged(object sender, EventArgs e)
		{
			// A value change in the numeric editor is reported through the change handlers.
			this.OnChange(e);
		}
		private void textBase_GotFocus(object sender, EventArgs e)
		{
			// Suppressed during OnGotFocus's own hand-off; a click straight into the box still
			// raises this control's GotFocus.
			if (!this.internalGotFocus)
				base.OnGotFocus(e);
		}
		private void textBase_LostFocus(object sender, EventArgs e)
		{
			// Focus leaving the inner box is reported as this control losing focus.
			base.OnLostFocus (e);
		}

		/// <summary>
		/// Overridden. When the background color has been changed.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			// The box draws its own background, so it must follow the container's color.
			if (this.textBoxControl != null)
			{
				this.textBoxControl.BackColor = this.BackColor;
			}
		}

		/// <summary>
		/// Overridden. When the font has been changed.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			if (this.textBoxControl != null)
			{
				this.textBoxControl.Font = this.Font;
			}
			// Font changes alter the single-line box height, so the layout is redone.
			this.ResetSizeInternal();
		}

		/// <summary>
		/// Overridden. When the foreground color has been changed.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);
			if (this.textBoxControl != null)
			{
				this.textBoxControl.ForeColor = this.ForeColor;
			}
		}

		internal void AddEscapeKeyHandler(EventHandler value)
		{
			// Escape handlers are only invoked when Escape is pressed while no drop-down is open
			// (see OnEscapeKey).
			this.escapeKey = (EventHandler)Delegate.Combine(this.escapeKey, value);
		}

		internal void RemoveEscapeKeyHandler(EventHandler value)
		{
			this.escapeKey = (EventHandler)Delegate.Remove(this.escapeKey, value);
		}

		/// <summary>
		/// Overridable.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnEscapeKey(EventArgs e)
		{
			// Escape first closes an open drop-down as cancelled; only when nothing is open is it
			// passed to the escape handlers.
			if (this.dropDownVisible)
			{
				this.OnDropHide(true);
			}
			else
			{
				if (this.escapeKey != null)
					escapeKey(this, e);
			}
		}

		private void maskEdit_HideMaskContent(object sender, EventArgs e)
		{
			// The MaskEdit box's hide-mask-content notification is treated as an Escape key.
			this.OnEscapeKey(e);
		}
		private void textBase_KeyPressHandler(object sender, EventArgs e)
		{
			// The MaskEdit box's show-mask-content notification is turned into the overridable
			// OnKeyPressed hook.
			this.OnKeyPressed(e);
		}
		private void textBase_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Calls base.OnKeyPress, so the KeyPress event fires but no override of OnKeyPress in
			// this class hierarchy runs.
			base.OnKeyPress(e);
		}
		private void textBase_KeyDown(object sender, KeyEventArgs e)
		{
			// Unlike KeyPress, this goes through this class's OnKeyDown override, so F4, Escape
			// and Enter typed into the box reach the drop-down handling.
			this.OnKeyDown(e);
		}
		private void textBase_KeyUp(object sender, KeyEventArgs e)
		{
			this.OnKeyUp(e);
		}

		private void textBoxControl_MouseDown(object sender, MouseEventArgs e)
		{
			// The args go through JNSCK.ChangeEventArgs together with the box and this control
			// before the container's event fires. Calling base.OnMouseDown skips this class's
			// override and its focus step.
			base.OnMouseDown(JNSCK.ChangeEventArgs((Control)sender, this, e));
		}
		private void textBoxControl_MouseUp(object sender, MouseEventArgs e)
		{
			base.OnMouseUp(JNSCK.ChangeEventArgs((Control)sender, this, e));
		}
		private void textBoxControl_MouseClick(object sender, MouseEventArgs e)
		{
			base.OnMouseClick(JNSCK.ChangeEventArgs((Control)sender, this, e));
		}
		private void textBoxControl_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			base.OnMouseDoubleClick(JNSCK.ChangeEventArgs((Control)sender, this, e));
		}
		private void textBoxControl_MouseMove(object sender, MouseEventArgs e)
		{
			base.OnMouseMove(JNSCK.ChangeEventArgs((Control)sender, this, e));
		}
		private void textBoxControl_Click(object sender, EventArgs e)
		{
			// Click and DoubleClick carry no coordinates, so they are forwarded unchanged.
			base.OnClick(e);
		}
		private void textBoxControl_DoubleClick(object sender, EventArgs e)
		{
			base.OnDoubleClick(e);
		}

		/// <summary>
		/// Overridable, function to override by derived class to Propagate the key pressed event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnKeyPressed(EventArgs e)
		{
		}

		/// <summary>
		/// Overridden. Gets or sets the current text in the TextBox.
		/// </summary>
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				// When the box exists and holds different text, only the box is written: its
				// TextChanged then updates base.Text through textBase_TextChanged and all text is
				// selected. Otherwise the stored text is set directly and repainted for self-drawn
				// text.
				if (value != this.Text)
				{
					if (this.textBoxControl != null && this.textBoxControl.Text != value)
					{
						this.textBoxControl.Text = value;
						this.SelectText();
					}
					else
					{
						base.Text = value;
						this.Invalidate();
					}
				}
			}
		}

		/// <summary>
		/// Replays one typed character into the editor, for example the key that started editing. A
		/// NumericEdit receives it as a key. Otherwise the box is treated as a MaskEdit: with an
		/// empty mask the character replaces the whole text and the caret moves to the end; with a
		/// mask the text is cleared and the key goes through the mask.
		/// </summary>
		internal void ProcessChar(char keyChar)
		{
			if (this.textBoxControl != null)
			{
				if (this.textBoxControl is NumericEdit)
				{
					((NumericEdit)this.textBoxControl).ProcessKey(keyChar);
				}
				else
				{
					if (((MaskEdit)this.textBoxControl).Mask.Length == 0)
					{
						this.Text = keyChar.ToString(JNSCK.CultureInfo);
						this.textBoxControl.SelectionStart = this.Text.Length;
	
						this.textBoxControl.ScrollToCaret ();
						this.OnKeyPressed (EventArgs.Empty);
					}
					else
					{
						this.textBoxControl.Text = "";
						((MaskEdit)this.textBoxControl).ProcessKey(keyChar);
						this.OnKeyPressed (EventArgs.Empty);
					}
				}
			}
			else
			{
				// With no inner box the character goes to the overridable hook, which does nothing
				// in the base class.
				this.InternalProcessChar(keyChar);
			}
		}

		/// <summary>
		/// Overridable. Processes a character when there is no inner edit control.
		/// </summary>
		/// <param name="keyChar"></param>
		protected virtual void InternalProcessChar(char keyChar)
		{
		}

		/// <summary>
		/// Gets or sets the image associated with the edit control.
		/// </summary>
		[Description("Indicates the image associated with the edit control.")]
		public Image Image
		{ 
			get
			{
				return this.imageControl;
			}
			set
			{
				if (this.imageControl != value)
				{
					this.imageControl = value;

					// A non-null image switches ShowImage on; setting null leaves ShowImage as it
					// was.
					if (this.imageControl != null)
					{
						this.showImage = true;
					}
					
					this.ResetSizeInternal();
					this.Invalidate();
				}
			}
		}
		
		private void textBase_TextChanged(object sender, EventArgs e)
		{
			// For a MaskEdit box the stored Text is either the text with literals or the unmasked
			// text, depending on IncludeLiterals, so Text can differ from what the box displays.
			if (this.textBoxControl is MaskEdit)
			{
				MaskEdit maskedtxt = (MaskEdit)this.textBoxControl;
                if (maskedtxt.IncludeLiterals)
                {
                    base.Text = maskedtxt.GetTextWithLiterals();
                }
                else
				{
                    base.Text = maskedtxt.UnmaskedText;
				}
			}
			else
			{
				base.Text = this.textBoxControl.Text;
			}
		}

		internal void AddChangeHandler(EventHandler value)
		{
			this.change = (EventHandler)Delegate.Combine(this.change, value);
		}

		internal void RemoveChangeHandler(EventHandler value)
		{
			this.change = (EventHandler)Delegate.Remove(this.change, value);
		}
		/// <summary>
		/// Overridable.
		/// </summary>
		/// <param name="e"></param>
		protected internal virtual void OnChange(EventArgs e)
		{
			// Raised for NumericEdit value changes; overrides can raise it for other edits.
			if (this.change != null)
				change(this, e);
		}
		/// <summary>
		/// Overriden. Processes a dialog key.
		/// </summary>
		/// <param name="keyData"></param>
		/// <returns></returns>
        [UIPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Window = UIPermissionWindow.AllWindows)]
		protected override bool ProcessDialogKey(Keys keyData)
		{
			// F4 and Alt+Down toggle the drop-down for styles that have one, opening it with
			// capture requested and closing it as accepted. Escape closes an open list as
			// cancelled. These keys are consumed only when acted on.
			switch (keyData)
			{
				case Keys.F4:
				case Keys.Alt | Keys.Down:
					if (this.EditStyle != EditStyle.DropDownList && this.editStyle != EditStyle.None)
					{
						if (this.dropDownVisible)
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
					// Unlike F4, this checks only DropDownList, so Escape can close a list that
					// was opened in the None style through IsDropDownVisible.
					if (this.editStyle != EditStyle.DropDownList && this.dropDownVisible)
					{
						this.OnDropHide(true);
						return true;
					}
					break;
			}
			
			// Keys not handled above are offered to the enclosing Janus container found by JNSCK;
			// a true return stops all further processing.
			IJanusContainer parentContainer = JNSCK.FindJanusContainer(this);
			if (parentContainer != null)
			{
                if (parentContainer.PreProcessDialogKey(keyData))
				{
					return true;
				}
			}
				
			return base.ProcessDialogKey(keyData); 
		}

		/// <summary>
		/// Override for process text box keys.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown (e);

			// Runs only if no KeyDown subscriber marked the key handled. F4 toggles through
			// DroppedDown, so it does nothing for DropDownList or None. Escape closes as cancelled
			// and Enter closes as accepted.
			if (!e.Handled)
			{
                switch (e.KeyCode)
                {
                    case Keys.F4:
                        this.DroppedDown = !this.dropDownVisible;
                        break;
                    case Keys.Escape:
                        this.DroppedDown = false;
                        break;
                    case Keys.Enter:
						if (this.IsDropDownVisible)
                        {
                            this.OnDropHide(false);
                        }
						break;
                }
			}
		}

		/// <summary>
		/// Gets or sets whether the drop-down button is displayed in the control.
		/// </summary>
		[DefaultValue(true)]
		[Description("Indicates whether the drop-down button is displayed in the control.")]
		public bool DropDownButtonVisible
		{
			get { return this.dropDownButtonVisible; }
			set
			{
				if (value != this.dropDownButtonVisible)
				{
					this.dropDownButtonVisible = value;
					// Showing or hiding the button can switch the editor between kind 0 and a real
					// box, so the box is rebuilt before layout.
					this.CreateTextBox();
					this.ResetSizeInternal();
				}
			}
		}
		/// <summary>
		/// Gets the width of the image, or zero when there is no image.
		/// </summary>
		[Browsable(false)]
		[Description("Indicates the width of the image.")]
		public int DroppedDownControlWidth
		{
			get
			{
                // Despite its name this returns the image width, or 0 when there is no image.
                if (this.imageControl != null)
					return this.imageControl.Width;
				else
					return 0;
			}
		}

		/// <summary>
		/// Stores the four border widths together and runs one layout pass for all of them.
		/// </summary>
		internal void SetBorderImageWidth(int leftBorderImageWidth, int topBorderImageWidth, int rightBorderImageWidth, int bottomBorderImageWidth)
		{
			this.leftBorderImageWidth = leftBorderImageWidth;
			this.topBorderImageWidth = topBorderImageWidth;
			this.rightBorderImageWidth = rightBorderImageWidth;
			this.bottomBorderImageWidth = bottomBorderImageWidth;
			this.ResetSizeInternal();
		}
		/// <summary>
		/// Gets or sets the text alignment.
		/// </summary>
		[DefaultValue(TextAlignment.Near)]
		[Description("Indicates the text alignment.")]
		public TextAlignment TextVerticalAlignment
		{
			get { return this.textVerticalAlignment; }
			set
			{
				if (value != this.textVerticalAlignment)
				{
					this.textVerticalAlignment = value;
					// Controls where ResetSizeInternal places the single-line box within the
					// client height.
					this.ResetSizeInternal();
				}
			}
		}
		/// <summary>
		/// Gets or sets the image list.
		/// </summary>
        public ImageList ImageList
		{
			get { return this.imageList; }
			set
			{
                // Stored only; assigning a list triggers no layout or repaint.
                this.imageList = value;
			}
		}
		/// <summary>
		/// Overridable. Paints the image and the text.
		/// </summary>
		protected virtual void OnPaintText(System.Drawing.Graphics g)
		{
			// Dibujo la imagen
			if (this.imageControl != null)
			{
				// The image is drawn at its natural size at imagePoint, with no scaling.
				g.DrawImage(this.imageControl, new Rectangle(this.imagePoint.X, this.imagePoint.Y, this.imageControl.Width, this.imageControl.Height));
			}

            if (this.dropDownButtonVisible && this.hasText)
            {
                // Self-drawn text is only needed for the styles for which CreateTextBox builds no
                // inner box. UIAlignment must be non-null here or DrawText throws.
                if (this.EditStyle == EditStyle.DropDownList || this.EditStyle == EditStyle.None)
                {
                    Rectangle rectangle = clientRectangle;
                    this.UIAlignment.DrawText(g, this.Text, rectangle, this.Font, this.ForeColor);
                }
            }
        }
        internal bool InternalFormatStyle
        {
            get { return this.formatNumeric; }
            set
            {
                if (value != this.formatNumeric)
                {
                    this.formatNumeric = value;
                    // Numeric formatting changes the editor kind for the Combo style, so the box
                    // is rebuilt.
                    this.CreateTextBox();
                }
            }
        }
        internal void SetValueType(System.Type valueType)
        {
            if (this.textBoxControl is NumericEdit)
            {
                try
                {
                    System.Type type = valueType;
                    // Nullable types are unwrapped so that, for example, int? is handled like int
                    // and yields TypeCode.Int32. The TypeCode is cast straight to
                    // NumericEditValueType; any exception, including a null valueType, falls back
                    // to Double.
                    if (valueType.IsGenericType && valueType.GetGenericTypeDefinition() == typeof(System.Nullable<>))
                    {
						System.Type[] typeArguments = valueType.GetGenericArguments();
						if (typeArguments.Length == 1)
							type = typeArguments[0];
                    }
                    System.TypeCode typeCode = System.Type.GetTypeCode(type);
                    ((NumericEdit)this.textBoxControl).ValueType = (NumericEditValueType)typeCode;
                }
                catch
                {
                    ((NumericEdit)this.textBoxControl).ValueType = NumericEditValueType.Double;
                }
            }
        }
        /// <summary>
        /// Parses a .NET-style numeric format string into the NumericEdit settings: a leading C, P,
        /// G or N (case-insensitive) picks the format mask and any remaining text is the number of
        /// decimal digits. "c2" gives Currency with 2 digits and "N" gives Number with -1, meaning
        /// no explicit digit count.
        /// </summary>
        private void SetNumericMaskProperties(string tm)
        {
            if (!(this.textBoxControl is NumericEdit)) return;
            NumericEdit numEdit = (NumericEdit)this.textBoxControl;
			// Edit mode is set before parsing, so it stays FormattedText even when parsing gives
			// up below.
			numEdit.EditMode = NumericEditMode.FormattedText;
			NumericEditFormatMask formatMask = NumericEditFormatMask.General;
			string strCur = "C";
			string strPer = "P";
			string strGen = "G";
			string strNum = "N";

			tm = tm.ToUpper();
			// Prefixes are tried in the order C, P, G, N, and any other leading letter leaves the
			// format untouched.
			if (tm.StartsWith(strCur))
			{
				formatMask = NumericEditFormatMask.Currency;
				if (tm != strCur)
					tm = tm.Substring(strCur.Length);
				else
					tm = "";
			}
			else if (tm.StartsWith(strPer))
			{
				formatMask = NumericEditFormatMask.Percent;
				if (tm != strPer)
					tm = tm.Substring(strPer.Length);
				else
					tm = "";
			}
			else if (tm.StartsWith(strGen))
			{
				formatMask = NumericEditFormatMask.General;
				if (tm != strGen)
					tm = tm.Substring(strGen.Length);
				else
					tm = "";
			}
			else if (tm.StartsWith(strNum))
			{
				formatMask = NumericEditFormatMask.Number;
				if (tm != strNum)
					tm = tm.Substring(strNum.Length);
				else
					tm = "";
			}
			else
				return;

			int decimalDigits = -1;
			if (tm.Length > 0)
			{
				try
				{
					decimalDigits = int.Parse(tm);
				}
				catch
				{
					// A non-numeric suffix such as "C2X" abandons the call, keeping the previous
					// digits and format mask.
					return;
				}
			}

			numEdit.DecimalDigits = decimalDigits;
			numEdit.FormatMask = formatMask;
			numEdit.SetNumericProperties(true);
			numEdit.utilizarUnformatedText = false;
        }

		/// <summary>
		/// Gets or sets the mask that indicates the format with which the editor displays and stores values.
		/// </summary>
		[DefaultValue("")]
		[Description("Indicates the mask that indicates the format with which the editor displays and stores values.")]
		public string Mask
        { 
 			get { return this.mask; }
			set
			{
				this.mask = value;
				// Recomputing the numeric flag may rebuild the box through CreateTextBox first, so
				// the mask below is applied to whichever box exists afterwards.
				this.InternalFormatStyle = IsMaskedFormatStyle(this.mask);
				if (this.textBoxControl is NumericEdit)
				{
					this.SetNumericMaskProperties(this.mask);
				}
				else if (this.textBoxControl is MaskEdit)
				{
					((MaskEdit) this.textBoxControl).Mask = this.mask;
				}
            }
        }

		/// <summary>
		/// Gets or sets the String to display when no mask is defined. A single character can also be specified.
		/// </summary>
		[DefaultValue('_')]
		[Description("Indicates the String to display when no mask is defined. A single character can also be specified.")]
		public char MaskPromptChar
		{
			get { return this.maskPromptChar; }
			set
			{
				if (value != this.maskPromptChar)
				{
					this.maskPromptChar = value;
					// Applied only to a MaskEdit box; the field keeps the value for a box created
					// later.
					if (this.textBoxControl is MaskEdit)
					{
						((MaskEdit) this.textBoxControl).PromptChar = this.maskPromptChar;
					}
				}
			}
		}

		internal void SelectText()
		{
			// A MaskEdit box uses its own select-all; a plain box uses TextBox.SelectAll. With no
			// box nothing happens.
			if (this.textBoxControl is MaskEdit)
			{
				((MaskEdit) this.textBoxControl).SelectAllText();
			}
			else if (this.textBoxControl != null)
			{
				this.textBoxControl.SelectAll();
			}
		}

		internal void SetSelection(int start, int end)
		{
			if (this.textBoxControl is MaskEdit)
			{
				((MaskEdit) this.textBoxControl).SetSelection(start, end);
			}
			else if (this.textBoxControl != null)
			{
				int aux, length;
				// The plain-box path accepts the ends in either order: start 5 and end 2 become
				// Select(2, 3).
				if (start < end)
				{
					aux = start;
					length = end - start;
				}
				else
				{
					aux = end;
					length = start - end;
				}
				this.textBoxControl.Select(aux, length);
			}
		}
		/// <summary>
		/// Gets or sets whether the promptChar is included to the string or not. (Only for MaskedEditBox control.)
		/// </summary>
		[DefaultValue(true)]
		[Description("Indicates whether the promptChar is included to the string or not. (Only for MaskedEditBox control.)")]
		public bool MaskIncludeLiterals
		{
			get { return this.maskIncludeLiterals; }
			set
			{
				if (value != this.maskIncludeLiterals)
				{
					this.maskIncludeLiterals = value;
					if (this.textBoxControl is MaskEdit)
					{
						((MaskEdit) this.textBoxControl).IncludeLiterals = this.maskIncludeLiterals;
					}
				}
			}
		}
		/// <summary>
		/// Gets or sets the maximum number of characters allowed in the control.
		/// </summary>
		[DefaultValue(0)]
		[Description("Indicates the maximum number of characters allowed in the control.")]
		public int MaxLength
		{
			get 
			{
                // The limit lives only on the inner box and no field here keeps it; without a box
                // the getter returns 0 and the setter does nothing.
                if (this.textBoxControl == null)
				{
					return 0;
				}
				return this.textBoxControl.MaxLength;
			}

			set
			{
                if (this.textBoxControl != null)
				{
					this.textBoxControl.MaxLength = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the style of the control.
		/// </summary>
		[Description("Indicates the style of the control.")]
		public ControlStyle ControlStyle
		{
			get { return this.controlStyle; }
			set
			{
				if (this.controlStyle != value)
				{
					this.controlStyle = value;
					// Only a real change notifies subclasses through the hook, which is empty in
					// the base class.
					this.OnControlStyleChanged();
				}
			}
		}

		/// <summary>
		/// Overridable.
		/// </summary>
		protected virtual void OnControlStyleChanged()
		{ 
		}
		/// <summary>
		/// Adds a handler that is called when the drop-down portion is shown.
		/// </summary>
		/// <param name="value"></param>
		internal void AddDropHandler(EventHandler value)
		{
			this.drop = (EventHandler)Delegate.Combine(this.drop, value);
		}
		/// <summary>
		/// Removes a handler that is called when the drop-down portion is shown.
		/// </summary>
		/// <param name="value"></param>
		internal void RemoveDropHandler(EventHandler value)
		{
			this.drop = (EventHandler)Delegate.Remove(this.drop, value);
		}
		/// <summary>
		/// Overridable.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnDrop(EventArgs e)
		{
			if (this.drop != null)
				drop(this, e);
		}
		/// <summary>
		/// Gets the DropDown portion area.
		/// </summary>
        protected Rectangle DropDownArea
		{
			get
			{
                Rectangle rect = this.ClientRectangle;

                // In right-to-left layout the region is moved left so that its right edge lines up
                // with the control's: with a client width of 100 and dropDownWidth 150, X becomes
                // -50. Otherwise it starts one pixel left of the control.
                if (this.RightToLeft == RightToLeft.Yes)
                {
                    rect.X = rect.X - (dropDownWidth - this.ClientRectangle.Width);
                }
                else
                {
                    rect.X -= 1;
                }
                rect.Width = dropDownWidth;
				return rect;
			}
		}
		/// <summary>
		/// Adds a handler that is called when the drop-down portion is hidden.
		/// </summary>
		/// <param name="value"></param>
		internal void AddDropDownHideHandler(EditorDropDownHideEventHandler value)
		{
			this.dropDownHide = (EditorDropDownHideEventHandler)Delegate.Combine(this.dropDownHide, value);
		}
		/// <summary>
		/// Removes a handler that is called when the drop-down portion is hidden.
		/// </summary>
		/// <param name="value"></param>
		internal void RemoveDropDownHideHandler(EditorDropDownHideEventHandler value)
		{
			this.dropDownHide = (EditorDropDownHideEventHandler)Delegate.Remove(this.dropDownHide, value);
		}

		/// <summary>
		/// Triggers the DropDownHide event
		/// </summary>
		protected virtual void OnDropDownHide(EditorDropDownHideEventArgs e)
		{
			if (this.dropDownHide != null)
				dropDownHide(this, e);
		}
		internal bool DropListControlIsVisible
		{
			get
			{
				// Same value as IsDropDownVisible, exposed read-only.
				return this.IsDropDownVisible;
			}
		}
		internal bool DoMouseWheel(int delta)
		{
			// Lets outside code pass wheel input to the open list; the return value says whether
			// it was used.
			return this.OnDoMouseWheel(delta);
		}
		/// <summary>
		/// Overridable. Handles the Mouse wheel.
		/// </summary>
		/// <param name="delta"></param>
		/// <returns></returns>
		protected virtual bool OnDoMouseWheel(int delta)
		{
			// The base class has no list to scroll and reports the wheel as unused.
			return false;
		}
		private void textBoxControl_MouseWheel(object sender, MouseEventArgs e)
		{
			// While the list is open the wheel delta goes to the list hook instead of raising this
			// control's MouseWheel event.
			if (this.dropDownVisible)
			{
				this.OnDoMouseWheel(e.Delta);
			}
			else
			{
				base.OnMouseWheel(e);
			}
		}
		/// <summary>
		/// Overridden. Handles the mouse wheel.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// Same routing as the inner box's wheel handler, for wheel messages the container
			// receives directly.
			if (this.dropDownVisible)
			{
				this.OnDoMouseWheel(e.Delta);
			}
			else
			{
				base.OnMouseWheel(e);
			}
		}
		/// <summary>
		/// Gets or sets the character used to mask characters of the TextBox Text property when a PasswordEditBox control displays its contents.
		/// </summary>
		[DefaultValue('\0')]
		[Description("Indicates the character used to mask characters of the edit control when the edit control displays its contents.")]
		internal char PasswordChar
		{
			 get { return this.passwordChar; }
			 set
			 {
                if (this.passwordChar != value)
                {
                    this.passwordChar = value;
                    // Setting the style to None and then back forces two CreateTextBox passes,
                    // which dispose the box and build a new one of the right class for the new
                    // password character. If the style is already None, both assignments are
                    // no-ops and no box is built.
                    EditStyle es = this.editStyle;
                    this.EditStyle = EditStyle.None;
                    this.EditStyle = es;
                }
			 }
		}

		[UIPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Window = UIPermissionWindow.AllWindows)]
        protected override bool IsInputChar(char charCode)
	    {
	        // Letters and digits are treated as input characters for this control rather than
	        // being left to mnemonic or dialog-key handling.
	        if (Char.IsLetterOrDigit(charCode))
	            return true;
            else

            return base.IsInputChar(charCode);
	    }
		internal MaskEdit InnerMaskedEdit
		{
			get
			{
				// Returns null for a NumericEdit box or when there is no box, so callers must
				// check before using it.
				if (this.textBoxControl is MaskEdit)
					return (MaskEdit)this.textBoxControl;
				else
					return null;
			}
		}
		#endregion
	}
}
