/*
 * Implements a composite edit control that hosts a child text box (a MaskEdit or NumericEdit) for
 * typing, or paints the text itself when no box is needed, and keeps a drop-down open/closed state
 * on top of it. UpdateEditBox picks the kind of child from the edit style, showText and
 * numericEditing. When the kind changes it disposes and recreates the child, and wires the child's
 * key, mouse, focus and text events back so they appear to come from this control. Text flows from
 * the child into base.Text in EditBox_TextChanged and back out through the Text setter. Opening
 * goes through DropListControl and closing through OnDropHide, which keep droppedDown in step and
 * raise the Drop and DropDownHide handler lists. Hooks such as OnDoMouseWheel, InternalProcessChar
 * and GetDropControl are left empty here for subclasses.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;
using System.Drawing;
using System.Security.Permissions;
using System.ComponentModel;
using Janus.Windows.GridEX;
using System.Security;
using TypeConverter = System.ComponentModel.TypeConverter;
using System.Reflection;

namespace Janus.Windows.GridEX.EditControls
{
	[ToolboxItem(false)]
	internal partial class JNSV : Control, JNSU
	{
		/// <summary>
		/// Intercepted in WndProc, so wheel input is rebuilt from the cursor position and routed
		/// through OnMouseWheel.
		/// </summary>
		private const int WM_MOUSEWHEEL = 0x020A;

		protected Image image;

		/// <summary>
		/// Width used by GetDropDownBounds; at its default of 0 the returned bounds have zero
		/// width.
		/// </summary>
		internal int dropDownWidth = 0;

		/// <summary>
		/// The child editor. It is null whenever UpdateEditBox decides no typing surface is needed
		/// (DropDownList or None style, or showText false), and then OnPaintText draws the text.
		/// </summary>
		internal TextBox editBox;

		private ImageHorizontalAlignment imageHorizontalAlignment = ImageHorizontalAlignment.Empty;

		private ImageVerticalAlignment imageVerticalAlignment = ImageVerticalAlignment.Empty;

		private StringFormat stringFormat;

		private Point imageLocation;

		private Rectangle textBounds;

		private bool layoutFlag = false;

		private bool displayFlag = true;

		/// <summary>
		/// True only while OnGotFocus runs JNSBA.caq with the child, so EditBox_GotFocus does not
		/// forward a second GotFocus during that call.
		/// </summary>
		private bool focusingEditBox;

		/// <summary>
		/// Shared drop-down state: set by DropListControl and the two setters, cleared by
		/// OnDropHide, and read by key and wheel handling.
		/// </summary>
		private bool droppedDown;

		private EditStyle editStyle = EditStyle.Combo;

		private bool multiline;

		private TextAlignment textAlignment;

		private CharacterCasing characterCasing = CharacterCasing.Normal;

		private EventHandler escapeKeyHandlers;

		private EventHandler changeHandlers;

		private bool showImage;

		private bool showText = true;

		private int leftMargin;

		private int rightMargin;

		private int topMargin;

		private int bottomMargin;

		private TextAlignment contentAlignment;

		private bool numericEditing = false;

		private string formatMask = "";

		private char promptChar = '_';

		private bool includeLiterals = true;

		private ImageList imageList;

		private ControlStyle controlStyle;

		private EventHandler dropHandlers;

		private JNSAN dropDownHideHandlers;

		internal GridEXFormatStyle formatStyle;

		/// <summary>
		/// '\0' means no password masking; any other value makes CreateMaskEdit build a
		/// MaskEdit(false) instead of a JNSAH.
		/// </summary>
		private char passwordChar = '\0';

		internal JNSV()
		{
			// With the field defaults (Combo style, showText true, numericEditing false) this
			// creates a mask edit box at once, before defaults and styles are applied.
			this.UpdateEditBox();

			this.InitializeDefaults();

			this.SetStyle(ControlStyles.ResizeRedraw, true);

			this.SetStyle(ControlStyles.DoubleBuffer, true);

			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			this.SetStyle(ControlStyles.UserPaint, true);

			this.e();

			this.CausesValidation = false;
		}

		protected override void Dispose(bool disposing)
		{
			// Forcing DropDownList makes UpdateEditBox compute that no box is needed. It then
			// unhooks every handler, removes the child and disposes it before the base disposal
			// runs.
			if (disposing && editBox != null)
			{
				editStyle = EditStyle.DropDownList;
				UpdateEditBox();
			}

			base.Dispose(disposing);
		}

		private void InitializeDefaults()
		{
			Size = new Size(176, 15);
			ForeColor = SystemColors.WindowText;
			BackColor = SystemColors.Window;
		}

		protected override void OnResize(EventArgs re)
		{
			base.OnResize(re);
			e();
		}

		public ImageHorizontalAlignment GetImageHorizontalAlignment()
		{
			return imageHorizontalAlignment;
		}

		public void SetImageHorizontalAlignment(ImageHorizontalAlignment value)
		{
			if (imageHorizontalAlignment != value)
			{
				imageHorizontalAlignment = value;

				e();
			}
		}

		public ImageVerticalAlignment GetImageVerticalAlignment()
		{
			return imageVerticalAlignment;
		}

		public void SetImageVerticalAlignment(ImageVerticalAlignment value)
		{
			if (imageVerticalAlignment != value)
			{
				imageVerticalAlignment = value;

				e();
			}
		}

		/// <summary>
		/// SetStringFormat compares by reference, and OnPaintText changes the flags of the stored
		/// object in place.
		/// </summary>
		public StringFormat GetStringFormat()
		{
			return stringFormat;
		}

		public void SetStringFormat(StringFormat value)
		{
			if (stringFormat != value)
			{
				stringFormat = value;

				e();
			}
		}

		internal bool GetLayoutFlag()
		{
			return layoutFlag;
		}

		internal void SetLayoutFlag(bool value)
		{
			if (layoutFlag != value)
			{
				layoutFlag = value;

				e();
			}
		}

		internal bool GetDisplayFlag()
		{
			return displayFlag;
		}

		internal void SetDisplayFlag(bool value)
		{
			if (displayFlag != value)
			{
				displayFlag = value;

				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			// Fills the background and then leaves all drawing to OnPaintText, which subclasses
			// may override.
			Brush backBrush = new SolidBrush(BackColor);

			pe.Graphics.FillRectangle(backBrush, ClientRectangle);
			backBrush.Dispose();
			backBrush = null;

			this.OnPaintText(pe.Graphics);
		}

		protected override void OnMouseDown(MouseEventArgs me)
		{
			base.OnMouseDown(me);
			// Clicks on the painted area outside the child move focus into the editor when focus
			// is not already inside.
			if (!ContainsFocus)
				this.FocusEditor();
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			if (editBox != null)
			{
				focusingEditBox = true;

				JNSBA.caq(editBox);

				focusingEditBox = false;
			}
		}

		internal void PerformScrollMouseDown()
		{
			JNSBA.a(this, true);

			OnScrollMouseDown();
		}

		protected virtual void OnScrollMouseDown()
		{
			this.DropListControl(false);
		}

		/// <summary>
		/// Raises the Drop handlers first and then marks the list open. SetDroppedDown and
		/// SetListVisible have already set droppedDown before calling this; ProcessDialogKey and
		/// OnScrollMouseDown have not.
		/// </summary>
		protected virtual void DropListControl(bool setCapture)
		{
			OnDrop(EventArgs.Empty);
			droppedDown = true;

			// The same two MaskEdit members are set back to false in OnDropHide.
			if (editBox is MaskEdit)
			{
				((MaskEdit)editBox).c(true);
				((MaskEdit)editBox).zh = true;
			}
		}

		public bool GetDroppedDown()
		{
			return droppedDown;
		}

		public void SetDroppedDown(bool value)
		{
			// Opening is refused for Combo and None styles; closing is always allowed.
			// SetListVisible refuses only Combo and passes setCapture false instead of true.
			if (value)
			{
				if (editStyle == EditStyle.Combo || editStyle == EditStyle.None)
					return;
			}

			if (value != droppedDown)
			{
				droppedDown = value;

				if (value)
				{
					DropListControl(true);
				}
				else
				{
					OnDropHide(true);
				}
			}
		}

		public bool GetListVisible()
		{
			return droppedDown;
		}

		public void SetListVisible(bool value)
		{
			if (value && editStyle == EditStyle.Combo)
			{
				return;
			}

			if (value != droppedDown)
			{
				droppedDown = value;

				if (value)
				{
					DropListControl(false);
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

		void JNSU.OnDropListHide(bool cancel)
		{
			OnDropHide(cancel);
		}

		void JNSU.OnComputeRows()
		{
		}

		protected virtual void OnDropHide(bool cancel)
		{
			// Cleared before the event so handlers see the list as closed. JNSAM receives the
			// inverse of cancel, so Escape paths give false while Enter and F4 give true.
			droppedDown = false;

			// Fire on drop down hide
			OnDropDownHide(new JNSAM(!cancel));

			if (editBox is MaskEdit)
			{
				((MaskEdit)editBox).c(false);
				((MaskEdit)editBox).zh = false;
			}
		}

		public EditStyle GetEditStyle()
		{
			return editStyle;
		}

		public void SetEditStyle(EditStyle value)
		{
			// An undefined value such as (EditStyle)99 throws before anything changes; a changed
			// style rebuilds the child box.
			if (!Enum.IsDefined(typeof(EditStyle), value))
			{
				throw new InvalidEnumArgumentException();
			}

			if (value != editStyle)
			{
				editStyle = value;

				this.UpdateEditBox();
			}
		}

		public bool GetMultiline()
		{
			return multiline;
		}

		public void SetMultiline(bool value)
		{
			if (value != multiline)
			{
				multiline = value;

				if (editBox != null)
				{
					editBox.WordWrap = multiline;
					editBox.Multiline = multiline;
					this.e();
				}
				else
				{
					// Without a child only a repaint is needed, because OnPaintText draws the
					// text.
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Reports true when focus is inside the child edit box too, since ContainsFocus covers
		/// child controls.
		/// </summary>
		public override bool Focused
		{
			get
			{
				return ContainsFocus;
			}
		}

		public TextAlignment GetTextAlignment()
		{
			return textAlignment;
		}

		public void SetTextAlignment(TextAlignment value)
		{
			if (!Enum.IsDefined(typeof(TextAlignment), value))
			{
				throw new ArgumentException();
			}

			if (value != textAlignment)
			{
				textAlignment = value;

				this.ApplyTextAlignment();
			}
		}

		/// <summary>
		/// Maps Center to Center, Far to Right and any other value to Left; it does nothing while
		/// there is no child.
		/// </summary>
		private void ApplyTextAlignment()
		{
			if (editBox != null)
			{
				switch (textAlignment)
				{
				    case TextAlignment.Center:
					    editBox.TextAlign = HorizontalAlignment.Center;
                        break;
				    case TextAlignment.Far:
				    	editBox.TextAlign = HorizontalAlignment.Right;
					    break;
				    default:
				    	editBox.TextAlign = HorizontalAlignment.Left;
					    break;
				}
			}
		}

		/// <summary>
		/// The newType 1 branch of UpdateEditBox casts the result to MaskEdit, so both kinds
		/// created here must be MaskEdit instances.
		/// </summary>
		private void CreateMaskEdit()
		{
			if (passwordChar != '\0')
			{
				editBox = new MaskEdit(false);
			}
			else
			{
				editBox = new JNSAH();
			}
		}

		public CharacterCasing GetCharacterCasing()
		{
			return characterCasing;
		}

		public void SetCharacterCasing(CharacterCasing value)
		{
			if (characterCasing != value)
			{
				characterCasing = value;

				if (editBox != null)
				{
					editBox.CharacterCasing = value;
				}
			}
		}

		private void UpdateEditBox()
		{
			// Kind codes: 0 no box, 1 MaskEdit, 2 NumericEdit. The MaskEdit test comes first, so a
			// box that is both counts as 1.
			int oldType = 0; // old edit type
			int newType = 0; // new edit type
			if (editBox is MaskEdit)
			{
				oldType = 1;
			}
			else if (editBox is NumericEdit)
			{
				oldType = 2;
			}

			// A typing box exists only for styles other than DropDownList and None with showText
			// on, and a numeric box only for Combo with numericEditing set. For example, DropDown
			// style with numericEditing true gives 1, a plain mask box.
			if (editStyle != EditStyle.DropDownList && editStyle != EditStyle.None && showText)
			{
                if (numericEditing && editStyle == EditStyle.Combo)
				{
					newType = 2;
				}
				else
				{
					newType = 1;
				}
			}

			// Handlers are detached before disposal so the old box cannot call back into this
			// control.
			if (newType != oldType && editBox != null)
			{
				if (oldType == 1)
				{
					((MaskEdit)editBox).b(new EventHandler(EditBox_KeyPressed));

					((MaskEdit)editBox).f(new EventHandler(EditBox_EscapeKey));
				}
				editBox.TextChanged -= EditBox_TextChanged;
				editBox.KeyDown -= EditBox_KeyDown;
				editBox.KeyPress -= EditBox_KeyPress;
				editBox.KeyUp -= EditBox_KeyUp;
				editBox.GotFocus -= EditBox_GotFocus;
				editBox.LostFocus -= EditBox_LostFocus;
				editBox.MouseWheel -= EditBox_MouseWheel;

				editBox.MouseDown -= EditBox_MouseDown;
				editBox.MouseMove -= EditBox_MouseMove;
				editBox.MouseUp -= EditBox_MouseUp;

				editBox.Click -= EditBox_Click;
				editBox.DoubleClick -= EditBox_DoubleClick;

				Controls.Remove(editBox);
				editBox.Dispose();
				editBox = null;
			}

			if (newType != oldType)
			{
				if (newType == 1)
				{
					CreateMaskEdit();

					((MaskEdit)editBox).Mask = formatMask;
					((MaskEdit)editBox).PromptChar = promptChar;
					((MaskEdit)editBox).IncludeLiterals = includeLiterals;
					((MaskEdit)editBox).a(new EventHandler(EditBox_KeyPressed));
					((MaskEdit)editBox).e(new EventHandler(EditBox_EscapeKey));
				}
				else if (newType == 2)
				{
					editBox = new NumericEdit(false);
                    ApplyNumericFormat(formatMask);
				}
				else
				{
					// When the new kind is 0 the method returns here, after any disposal, and
					// skips the trailing e() call.
					return;
				}

				// Copies this control's look and settings onto the new box, which starts from its
				// own defaults.
				editBox.BorderStyle = BorderStyle.None;
				ApplyTextAlignment();
				editBox.Font = Font;
				editBox.ForeColor = ForeColor;
				editBox.BackColor = BackColor;
				editBox.PasswordChar = passwordChar;
				editBox.CharacterCasing = characterCasing;
				Controls.Add(editBox);

				if (editBox is MaskEdit)
				{
					((MaskEdit)editBox).a();
				}
				editBox.TextChanged += EditBox_TextChanged;
				editBox.KeyDown += EditBox_KeyDown;
				editBox.KeyPress += EditBox_KeyPress;
				editBox.KeyUp += EditBox_KeyUp;
				editBox.GotFocus += EditBox_GotFocus;
				editBox.LostFocus += EditBox_LostFocus;
				editBox.MouseWheel += EditBox_MouseWheel;

				editBox.MouseDown += EditBox_MouseDown;
				editBox.MouseMove += EditBox_MouseMove;
				editBox.MouseUp += EditBox_MouseUp;

				editBox.Click += EditBox_Click;
				editBox.DoubleClick += EditBox_DoubleClick;
			}

			e();
		}

		/// <summary>
		/// Forwards the child's focus as this control's GotFocus, except during OnGotFocus's own
		/// call.
		/// </summary>
		private void EditBox_GotFocus(object sender, EventArgs args)
		{
			if (!focusingEditBox)
				base.OnGotFocus(args);
		}

		public bool FocusEditor()
		{
			// Asserts window permission around the focus call and reverts it in finally. Any
			// exception from Focus yields false.
			UIPermission permission = new UIPermission(UIPermissionWindow.AllWindows);
			permission.Assert();
			try
			{
				if (editBox != null)
				{
					return editBox.Focus();
				}
				else
				{
					return base.Focus();
				}
			}
			catch
			{
				return false;
			}
			finally
			{
				UIPermission.RevertAssert();
			}
		}

		private void EditBox_LostFocus(object sender, EventArgs args)
		{
			base.OnLostFocus(args);
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			if (editBox != null)
				editBox.BackColor = BackColor;
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			if (editBox != null)
				editBox.Font = Font;
			this.e();
		}

		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);
			if (editBox != null)
				editBox.ForeColor = ForeColor;
		}

		internal void AddEscapeKey(EventHandler handler)
		{
			escapeKeyHandlers += handler;
		}

		internal void RemoveEscapeKey(EventHandler handler)
		{
			escapeKeyHandlers -= handler;
		}

		/// <summary>
		/// While the list is open, Escape closes it as a cancel and the escape handlers are not
		/// told; otherwise they are raised.
		/// </summary>
		protected virtual void OnEscapeKey(EventArgs e)
		{
			if (droppedDown)
			{
				OnDropHide(true);
			}
			else if (escapeKeyHandlers != null)
			{
				escapeKeyHandlers(this, e);
			}
		}

		private void EditBox_EscapeKey(object sender, EventArgs args)
		{
			OnEscapeKey(args);
		}

		/// <summary>
		/// Reached through the MaskEdit callback registered in UpdateEditBox, and forwards to the
		/// OnKeyPressed hook.
		/// </summary>
		private void EditBox_KeyPressed(object sender, EventArgs args)
		{
			OnKeyPressed(args);
		}

		private void EditBox_KeyPress(object sender, KeyPressEventArgs args)
		{
			base.OnKeyPress(args);
		}

		private void EditBox_KeyDown(object sender, KeyEventArgs args)
		{
			OnKeyDown(args);
		}

		private void EditBox_KeyUp(object sender, KeyEventArgs args)
		{
			OnKeyUp(args);
		}

		private void EditBox_MouseDown(object sender, MouseEventArgs args)
		{
			// The child's mouse args go through JNSBA.a with the child and this control before
			// this control's mouse events are raised.
			base.OnMouseDown(JNSBA.a((Control)sender, this, args));
		}

		private void EditBox_MouseUp(object sender, MouseEventArgs args)
		{
			base.OnMouseUp(JNSBA.a((Control)sender, this, args));
		}

		private void EditBox_MouseMove(object sender, MouseEventArgs args)
		{
			base.OnMouseMove(JNSBA.a((Control)sender, this, args));
		}

		private void EditBox_Click(object sender, EventArgs args)
		{
			base.OnClick(args);
		}

		private void EditBox_DoubleClick(object sender, EventArgs args)
		{
			base.OnDoubleClick(args);
		}

		protected virtual void OnKeyPressed(EventArgs e)
		{
		}

		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;

				// The new text is pushed into the child only when it differs. SelectRange(len, 0)
				// on a non-MaskEdit box becomes Select(0, len), so "abcde" selects all five
				// characters. A SecurityException falls back to SelectAll.
				if (editBox != null && editBox.Text != value)
				{
					editBox.Text = base.Text;

					try
					{
						this.SelectRange(value.Length, 0);
					}
					catch (SecurityException)
					{
						editBox.SelectAll();
					}
				}
				else
				{
					// With no child, or when the child already holds the value, only the painted
					// text needs refreshing.
					Invalidate();
				}
			}
		}

		internal void ProcessChar(char keyChar)
		{
			// With an empty mask the character replaces the whole text, the caret moves to the
			// end, and KeyPressed and TextChanged are raised by hand. With a mask, the box is
			// cleared and the character is passed to MaskEdit.a. Without a box, the subclass hook
			// receives it.
			if (editBox != null)
			{
				if (editBox is NumericEdit)
				{
					((NumericEdit)editBox).a(keyChar);
				}
				else
				{
					// Any child that is not a NumericEdit is cast to MaskEdit here.
					if (((MaskEdit)editBox).Mask.Length == 0)
					{
						Text = keyChar.ToString(JNSBA.a());
						editBox.SelectionStart = Text.Length;
						editBox.ScrollToCaret();
						this.OnKeyPressed(EventArgs.Empty);
						OnTextChanged(EventArgs.Empty);

					}
					else
					{
						editBox.Text = "";
						((MaskEdit)editBox).a(keyChar);
					}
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

		public Image GetImage()
		{
			return image;
		}

		public void SetImage(Image value)
		{
			if (image != value)
			{
				image = value;

				// A non-null image turns showImage on; setting null leaves showImage as it was.
				if (image != null)
				{
					showImage = true;
				}

				this.e();

				Invalidate();
			}
		}

		private void EditBox_TextChanged(object sender, EventArgs args)
		{
			// Writes base.Text directly, bypassing the Text override so the value is not pushed
			// back into the box. With IncludeLiterals the MaskEdit's e() result is used, otherwise
			// UnmaskedText; other boxes copy their Text.
			if (editBox is MaskEdit)
			{
				MaskEdit maskEdit = (MaskEdit)editBox;
				if (maskEdit.IncludeLiterals)
				{
                    base.Text = maskEdit.e();
				}
				else
				{
					base.Text = maskEdit.UnmaskedText;
				}
			}
			else
			{
				base.Text = editBox.Text;
			}
		}

		internal void AddChange(EventHandler handler)
    	{
    		changeHandlers += handler;
    	}

    	internal void RemoveChange(EventHandler handler)
    	{
    		changeHandlers -= handler;
    	}

		protected internal virtual void OnChange(EventArgs e)
		{
			if (changeHandlers != null)
			{
				changeHandlers(this, e);
			}
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			Keys key = keyData;
			bool toggleDrop = false;

			// F4 and Alt+Down ask for a toggle, and Escape closes an open list in any non-Combo
			// style and is consumed. All other keys go to the base.
			switch (key)
			{
				case Keys.F4:
					toggleDrop = true;
					break;

				case Keys.Escape:
					if (editStyle != EditStyle.Combo && droppedDown)
					{
						OnDropHide(true);
						return true;
					}
					break;

				case Keys.Alt | Keys.Down:
					toggleDrop = true;
					break;
			}

			// A toggle is honoured only outside Combo and None. Closing here passes cancel false,
			// so it counts as an accepted close, and returning true stops further key processing.
			if (toggleDrop && GetEditStyle() != EditStyle.Combo && GetEditStyle() != EditStyle.None)
			{
				if (droppedDown)
				{
					OnDropHide(false);
				}
				else
				{
					DropListControl(true);
				}

				return true;
			}

			return base.ProcessDialogKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			// Also runs for keys the child forwards through EditBox_KeyDown. Escape closes through
			// SetDroppedDown, which does nothing when already closed; Enter closes an open list as
			// accepted.
			if (!e.Handled)
			{
				switch (e.KeyCode)
				{
					case Keys.Escape:
						this.SetDroppedDown(false);
						break;

					case Keys.Enter:
						if (GetDroppedDown())
						{
							this.OnDropHide(false);
						}
						break;
				}
			}
		}

		public bool GetShowImage()
		{
			return showImage;
		}

		public void SetShowImage(bool value)
		{
			if (value != showImage)
			{
				showImage = value;

				this.e();
			}
		}

		public bool GetShowText()
		{
			return showText;
		}

		public void SetShowText(bool value)
		{
			if (value != showText)
			{
				showText = value;

				// Toggling text visibility can create or remove the child box.
				this.UpdateEditBox();

				this.e();
			}
		}

		public int GetImageWidth()
		{
			if (image != null)
			{
				return image.Width;
			}
			return 0;
		}

		/// <summary>
		/// Stores all four margins at once, with no range checks, and then calls e() as the other
		/// layout setters do.
		/// </summary>
		internal void SetMargins(int left, int top, int right, int bottom)
		{
			leftMargin = left;

			topMargin = top;

			rightMargin = right;

			bottomMargin = bottom;

			this.e();
		}

		public TextAlignment GetContentAlignment()
		{
			return contentAlignment;
		}

		public void SetContentAlignment(TextAlignment value)
		{
			if (value != contentAlignment)
			{
				contentAlignment = value;

				this.e();
			}
		}

		public ImageList GetImageList()
		{
			return imageList;
		}

		public void SetImageList(ImageList value)
		{
			// Stored only; unlike the other setters this neither calls e() nor repaints.
			imageList = value;
		}

		protected virtual void OnPaintText(Graphics g)
		{
			if (image != null)
			{
				g.DrawImage(image, imageLocation.X, imageLocation.Y);
			}

			if (showText)
			{
				// Only styles without a child box paint their text here; otherwise the child shows
				// it.
				if (GetEditStyle() == EditStyle.DropDownList || GetEditStyle() == EditStyle.None)
				{
					Rectangle bounds = textBounds;

					// The DirectionRightToLeft flag on the shared stringFormat is matched to
					// RightToLeft on every paint; the XOR clears it only after the check shows it
					// set.
					if (RightToLeft == RightToLeft.Yes)
					{
						if ((stringFormat.FormatFlags & StringFormatFlags.DirectionRightToLeft) == 0)
						{
							stringFormat.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
						}
					}
					else
					{
						if ((stringFormat.FormatFlags & StringFormatFlags.DirectionRightToLeft) != 0)
						{
							stringFormat.FormatFlags ^= StringFormatFlags.DirectionRightToLeft;
						}
					}

					Brush textBrush = new SolidBrush(ForeColor);
					g.DrawString(Text, Font, textBrush, bounds, stringFormat);
					textBrush.Dispose();
				}
			}
		}

		internal bool GetNumericEditing()
		{
			return numericEditing;
		}

		internal void SetNumericEditing(bool value)
		{
			if (value != numericEditing)
			{
				numericEditing = value;

				// Rebuilding can swap a Combo control's child between MaskEdit and NumericEdit.
				this.UpdateEditBox();
			}
		}

		internal void SetValueType(Type valueType)
		{
			// Value is reset to 0 first, then the TypeCode is cast by its number to
			// NumericEditValueType. If either assignment throws, Double is used instead.
			// Non-numeric children ignore the call.
			if (editBox is NumericEdit)
			{
				try
				{
                    ((NumericEdit) editBox).Value = 0;

                    TypeCode code = Type.GetTypeCode(valueType);
					((NumericEdit)editBox).ValueType = (NumericEditValueType)code;
				}
				catch
				{
					((NumericEdit)editBox).ValueType = NumericEditValueType.Double;
				}
			}
		}

        /// <summary>
        /// Reads a numeric format string: after upper-casing, the first letter picks the mask and
        /// the rest is the decimal digit count. "c2" gives Currency with 2 digits, and "N" gives
        /// Number with -1. An unknown letter, an empty string or a non-integer rest such as "P1x"
        /// returns early, with EditMode already set to FormattedText but mask and digits unchanged.
        /// </summary>
        private void ApplyNumericFormat(string format)
		{
			if (!(editBox is NumericEdit))
			{
				return;
			}

			NumericEdit numericEdit = (NumericEdit)editBox;
			numericEdit.EditMode = NumericEditMode.FormattedText;

			NumericEditFormatMask mask = NumericEditFormatMask.General;

			string currencyPrefix = "C";
			string percentPrefix = "P";
			string generalPrefix = "G";
			string numberPrefix = "N";

			format = format.ToUpper();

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
				return;
			}

            // -1 is kept when no digits follow the letter.
            int decimalDigits = -1;

			if (format.Length > 0)
			{
				try
				{
					decimalDigits = int.Parse(format);
				}
				catch
				{
					return;
				}
			}

			numericEdit.DecimalDigits = decimalDigits;
			numericEdit.FormatMask = mask;
			numericEdit.a(true);
			numericEdit.acw = false;
		}

		public string GetFormatMask()
		{
			return formatMask;
		}

		public void SetFormatMask(string value)
		{
			formatMask = value;

			// JNSBA.a on the mask decides numeric editing. If that changes, UpdateEditBox rebuilds
			// the box and already applies the mask, and the branch below applies it again to
			// whichever box now exists.
			SetNumericEditing(JNSBA.a(formatMask));

            if (editBox is NumericEdit)
            {
                ApplyNumericFormat(formatMask);
            }
            else if (editBox is MaskEdit)
            {
                ((MaskEdit)editBox).Mask = formatMask;
            }
        }

		public char GetPromptChar()
		{
			return promptChar;
		}

		public void SetPromptChar(char value)
		{
			if (promptChar != value)
			{
				promptChar = value;

				if (editBox is MaskEdit)
				{
					((MaskEdit)editBox).PromptChar = promptChar;
				}
			}
		}

		/// <summary>
		/// For non-MaskEdit boxes the order of the two positions does not matter: (2, 7) and (7, 2)
		/// both select 5 characters starting at 2.
		/// </summary>
		internal void SelectRange(int start, int end)
		{
			if (editBox is MaskEdit)
			{
				((MaskEdit)editBox).b(start, end);
			}
			else if (editBox != null)
			{
                int selectionStart, selectionLength;
                if (start < end)
                {
                    selectionStart = start;
                    selectionLength = end - start;
                }
                else
                {
                    selectionStart = end;
                    selectionLength = start - end;
                }

				editBox.Select(selectionStart, selectionLength);
			}
		}

		public bool GetIncludeLiterals()
		{
			return includeLiterals;
		}

		public void SetIncludeLiterals(bool value)
		{
			if (includeLiterals != value)
			{
				includeLiterals = value;

				if (editBox is MaskEdit)
				{
					((MaskEdit)editBox).IncludeLiterals = includeLiterals;
				}
			}
		}

		public int GetMaxLength()
		{
			// No field keeps the maximum length; it lives only on the current child, so a box
			// rebuilt by UpdateEditBox starts from its own default.
			if (editBox == null)
				return 0;
			return editBox.MaxLength;
		}

		public void SetMaxLength(int value)
		{
			if (editBox != null)
			{
				editBox.MaxLength = value;
			}
		}

		public ControlStyle GetControlStyle()
		{
			return controlStyle;
		}

		public void SetControlStyle(ControlStyle value)
		{
			if (controlStyle != value)
			{
				controlStyle = value;

				OnControlStyleChanged();
			}
		}

		protected virtual void OnControlStyleChanged()
		{
		}

		internal void AddDrop(EventHandler handler)
		{
			dropHandlers += handler;
		}

		internal void RemoveDrop(EventHandler handler)
		{
			dropHandlers -= handler;
		}

		protected virtual void OnDrop(EventArgs e)
		{
			if (dropHandlers != null)
			{
				dropHandlers(this, e);
			}
		}

		protected Rectangle GetDropDownBounds()
		{
			Rectangle bounds = ClientRectangle;

			// Right-to-left shifts the bounds left by the extra width so the right edges line up.
			// A 176-wide control with dropDownWidth 250 gives X = -74, spanning to 176.
			// Left-to-right starts one pixel left of the control.
			if (RightToLeft == RightToLeft.Yes)
			{
				bounds.X -= (dropDownWidth - ClientRectangle.Width);
			}
			else
			{
				bounds.X -= 1;
			}

			bounds.Width = dropDownWidth;

			return bounds;
		}

		internal void AddDropDownHide(JNSAN handler)
    	{
    		dropDownHideHandlers += handler;
    	}

    	internal void RemoveDropDownHide(JNSAN handler)
    	{
    		dropDownHideHandlers -= handler;
    	}

		protected virtual void OnDropDownHide(JNSAM e)
		{
			if (dropDownHideHandlers != null)
			{
				dropDownHideHandlers(this, e);
			}
		}

		internal void DoMouseWheel(int delta)
		{
			OnDoMouseWheel(delta);
		}

		protected virtual void OnDoMouseWheel(int delta)
		{
		}

		private void EditBox_MouseWheel(object sender, MouseEventArgs args)
		{
			// While the list is open, wheel turns on the child go to OnDoMouseWheel instead of
			// this control's MouseWheel.
			if (droppedDown)
			{
				OnDoMouseWheel(args.Delta);
			}
			else
			{
				base.OnMouseWheel(args);
			}
		}

		protected override void WndProc(ref Message msg)
		{
			if (msg.Msg == WM_MOUSEWHEEL)
			{
				// Takes the signed high word of wParam: 0x00780000 gives 120 and 0xFF880000 gives
				// -120. The message is not passed on to the base procedure.
				int delta = (short)((long)msg.WParam >> 16);

				RaiseMouseWheel(delta);
			}
			else
			{
				base.WndProc(ref msg);
			}
		}

		private void RaiseMouseWheel(int delta)
		{
			// The position is the current cursor converted to client coordinates, with no buttons
			// and zero clicks.
			Point position = Cursor.Position;
			position = this.PointToClient(position);

			MouseEventArgs args = new MouseEventArgs(MouseButtons.None, 0, position.X, position.Y, delta);

			this.OnMouseWheel(args);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			if (droppedDown)
			{
				OnDoMouseWheel(e.Delta);
			}
			else
			{
				base.OnMouseWheel(e);
			}
		}

		internal char GetPasswordChar()
		{
			return passwordChar;
		}

		internal void SetPasswordChar(char value)
		{
			if (passwordChar != value)
			{
				passwordChar = value;

				// Passing through None drops the child box, and restoring the style recreates it
				// so CreateMaskEdit picks the box kind for the new password char. When the style
				// is already None or DropDownList, no box is built.
				EditStyle currentStyle = editStyle;
				SetEditStyle(EditStyle.None);
				SetEditStyle(currentStyle);
			}
		}

		protected override bool IsInputChar(char charCode)
		{
			// Letters and digits are always treated as input characters.
			if (Char.IsLetterOrDigit(charCode))
			{
				return true;
			}

			return base.IsInputChar(charCode);
		}

		internal MaskEdit GetMaskEdit()
		{
			// Returns null for a NumericEdit child or when there is no child.
			if (editBox is MaskEdit)
			{
				return ((MaskEdit)editBox);
			}

			return null;
		}
	}
}
