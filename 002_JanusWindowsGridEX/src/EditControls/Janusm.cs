/*
 * Lays out, paints and drives a row of five image buttons (first, previous, next, last and new
 * record, by the images they draw), with a numeric editor that shows the current record as a
 * 1-based number, the record count and two captions. The 0-based _recordPosition and _recordCount
 * are the shared state; every change to them goes through SetRecordPosition or ButtonsStateUpdate,
 * which keeps each button's enabled flag in step with them. The mouse handlers track at most one
 * hovered and one pressed button by index (-1 for none) and raise OnLeftButtonClick with a Janusq
 * carrying the pressed index. Painting picks one of three renderings from the effective visual
 * style.
 */
using System;
using System.Threading;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.GridEX;

namespace Janus.Windows.GridEX.EditControls
{
	#region NumericLabel

	internal partial class Janusm : Control
	{
		#region Fields

		/// <summary>
		/// Switched on by a left-button press over a button and switched off by StopRepeatTimer on
		/// mouse up or leave.
		/// </summary>
		private System.Windows.Forms.Timer _repeatTimer;
		private NumericEdit _numericEdit;
		private EventHandler NumericLabelEditValueChanged;
		
		/// <summary>
		/// Backs Focusable; ShowButtons also reads it.
		/// </summary>
		private bool _display;
		
		private int _recordCount;
		private int _recordPosition;

		/// <summary>
		/// Button indices are 0 to 4 into _buttons, or -1 when no button is pressed or hovered.
		/// </summary>
		private int _pressedButton;
		private int _hoveredButton;

		private bool _showAddNewButton;
		/// <summary>
		/// Backs NavigationMode; it changes the rules for buttons 1 and 4 in ButtonsStateUpdate.
		/// </summary>
		private bool _newRecord;

		private string _leftCaption;
		private string _rightCaption;

		private Rectangle _leftCaptionRectangle;
		private Rectangle _rightCaptionRectangle;
		private Rectangle _editRectangle;

		private Janusb[] _buttons;
		private Janust OnButtonMouseDown;
		private ControlStyle _style;
		#endregion

		/// <summary>
		/// Enter commits the typed number; returning true marks the key as handled, so the base
		/// dialog-key processing does not see it.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (keyData == Keys.Return)
			{
				this.OnValueChange();

				return true;
			}

			return base.ProcessDialogKey(keyData);
		}

		private void OnValueChange()
		{
			// An empty editor does not clear the position; it puts the current one back on
			// display.
			if (this._numericEdit.Text == "")
			{
				// Setting the field to -1 first makes SetRecordPosition see a change and rewrite
				// the text, e.g. position 4 with the text erased shows "5" again. If the position
				// was already -1 nothing changes.
				var n = this._recordPosition;
				this._recordPosition = -1;
				this.SetRecordPosition(n);
			}
			else
			{
				// Decrement by one made to obtain the 0 based value.
				// Decrement is made only because the displayed value is by default treated as 1 based value. RecordPosition is always a 0 based value.
				try
				{
					this.SetRecordPosition(((int)this._numericEdit.Value) - 1);
				}
				catch
				{
					// If reading or applying the typed value throws, the position falls back to
					// the first record.
					this.SetRecordPosition(0);
				}
			}

			// Raised after every commit, even when the position did not change.
			this.OnValueChanged(EventArgs.Empty);
		}

		internal event EventHandler ValueChanged
		{
			add
			{
				NumericLabelEditValueChanged = (EventHandler) Delegate.Combine(NumericLabelEditValueChanged, value);
			}
			remove
			{
				NumericLabelEditValueChanged = (EventHandler) Delegate.Remove(NumericLabelEditValueChanged, value);
			}
		}


		/// <summary>
		/// Raised only from OnValueChange, that is, when the user commits a value with Enter.
		/// Setting RecordPosition in code does not raise it.
		/// </summary>
		internal virtual void OnValueChanged(EventArgs e)
		{
			if (this.NumericLabelEditValueChanged != null)
			{
				this.NumericLabelEditValueChanged(this, e);
			}
		}


		/// <summary>
		/// The editor gets a font of its own size from GetFont, not the control's font, so it keeps
		/// a height tied to the scroll bar height.
		/// </summary>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);

			if (this._numericEdit.Font != null)
				this._numericEdit.Font = this.GetFont();

			this.Layout();
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		public bool ShowAddNewButton 
		{
			get
			{
				return this._showAddNewButton;
			}
			set 
			{
				if (value != this._showAddNewButton)
				{
					this._showAddNewButton = value;
					this.Layout();
				}
			}
		}

		public int RecordCount 
		{
			get
			{
				return this._recordCount;
			}
			set 
			{
				// Recounting can disable the editor and, through ButtonsStateUpdate, reset the
				// position to -1 when the count drops to 0.
				if (value != this._recordCount)
				{
					this._recordCount = value;
					this.ButtonsStateUpdate();
					this.Layout();
					this.Invalidate();
				}
			}
		}

		public int RecordPosition
		{
			get
			{
				return this._recordPosition;
			}
			set 
			{
				this.SetRecordPosition(value);
			}
		}
		/// <summary>
		/// Does nothing when n equals the current position, so re-entry from ButtonsStateUpdate
		/// with -1 stops after one level.
		/// </summary>
		private void SetRecordPosition(int n)
		{
			if (this._recordPosition != n)
			{
				this._recordPosition = n;
				if (this._recordPosition >= 0)
				{
					// Shown 1-based in the current culture, e.g. position 0 shows "1".
					this._numericEdit.Text = (n + 1).ToString(Application.CurrentCulture);
				}
				else
				{
					this._numericEdit.Value = null;
				}
				
				// Runs after the field is set, because the button rules read _recordPosition.
				this.ButtonsStateUpdate();
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			// Only the left button presses: hover is dropped, the click is raised at once and the
			// repeat timer is started.
			if (e.Button == MouseButtons.Left)
			{
				this.SetHoveredButton(this._hoveredButton, false);
				
				_hoveredButton = -1;

				this._pressedButton = this.GetButtonNrFromPos(e.X, e.Y);
					
				if (this._pressedButton != -1)
				{
					this.SetPressedButton(this._pressedButton, true);
					this.OnLeftButtonClickDispatch(new Janusq(this._pressedButton));
					this._repeatTimer.Enabled = true;
				}
			}
		}

		/// <summary>
		/// Hit-tests the point and moves the hover only when the button under the pointer changes,
		/// so moving within one button does not repaint it.
		/// </summary>
		private void SetHoveredButton(bool reset, int x, int y)
		{
			if (reset)
			{
				this.SetHoveredButton(this._hoveredButton, false);
				this._hoveredButton = -1;
			}
			else
			{
				var n = this.GetButtonNrFromPos(x, y);

				if (n != _hoveredButton)
				{
					this.SetHoveredButton(this._hoveredButton, false);
					this._hoveredButton = n;
					this.SetHoveredButton(this._hoveredButton, true);
				}
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);

			// Leaving the control releases a held button and stops repeating, so no button stays
			// down once the pointer is outside.
			if (this._pressedButton != -1)
			{
				this.SetPressedButton(this._pressedButton, false);
				this._pressedButton = -1;
				this.StopRepeatTimer();
			}

			this.SetHoveredButton(true, 0, 0);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			// Hover is cleared as well as the press, so the button loses both highlights until the
			// pointer moves again.
			if (this._pressedButton != -1)
			{
				this.StopRepeatTimer();
				this.SetHoveredButton(this._pressedButton, false);
				this.SetPressedButton(_pressedButton, false);
				_pressedButton = -1;
			}
		}

		public bool NavigationMode
		{
			get
			{
				return this._newRecord;
			}
			set 
			{
				if (value != this._newRecord)
				{
					this._newRecord = value;
					this.ButtonsStateUpdate();
				}
			}
		}

		internal bool Focusable
		{
			get
			{
				return this._display;
			}
			set 
			{
				if (value != this._display)
				{
					this._display = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Requires both the Focusable flag and Janusa2.b().
		/// </summary>
		private bool ShowButtons()
		{
			return this._display && Janusa2.b();
		}

		/// <summary>
		/// Button rules: 0 and 3 need at least one record; 2 needs the position not to be the last,
		/// e.g. count 10 and position 9 disables it, while position -1 leaves it enabled.
		/// </summary>
		private void ButtonsStateUpdate()
		{
			if (Enabled)
			{
				this.SetButtonState(0, this._recordCount > 0);

				// In NavigationMode "previous" needs a position above 0. Otherwise any position
				// but 0 enables it, including -1.
				if (this._newRecord)
					this.SetButtonState(1, this._recordPosition > 0 && this._recordCount > 0);
				else
					this.SetButtonState(1, this._recordPosition != 0 && this._recordCount > 0);

				this.SetButtonState(2, this._recordPosition != (this._recordCount - 1) && this._recordCount > 0);
				this.SetButtonState(3, this._recordCount > 0);
				// The new-record button is enabled only outside NavigationMode.
				this.SetButtonState(4, !this._newRecord);
				// With no records the editor is disabled and the position drops to -1. That
				// re-enters through SetRecordPosition, which stops once the position already
				// equals -1.
				this._numericEdit.Enabled = (this._recordCount != 0);
				if (!this._numericEdit.Enabled) SetRecordPosition(-1);
			}
			else
			{
				// A disabled control disables all five buttons whatever the record state.
				for (int i = 0; i < 5; i++)
				{
					this.SetButtonState(i, false);
				}
			}
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			ButtonsStateUpdate();
		}

		public string LeftCaption
		{
			get
			{
				return this._leftCaption;
			}
			set 
			{
				if (this._leftCaption != value)
				{
					this._leftCaption = value;
					this.Layout();
				}
			}
		}

		public string RightCaption
		{
			get
			{
				return this._rightCaption;
			}
			set 
			{
				if (value != this._rightCaption)
				{
					this._rightCaption = value;
					this.Layout();
				}
			}
		}

		private StringFormat CreateCaptionStringFormat()
		{
			StringFormat stringFormat = new StringFormat();
			stringFormat.Alignment = StringAlignment.Near;
			stringFormat.LineAlignment = StringAlignment.Center;
			stringFormat.FormatFlags = StringFormatFlags.NoWrap;
			return stringFormat;
		}

		/// <summary>
		/// Returns a new Font each call, so the caller must dispose it. Its pixel height is the
		/// horizontal scroll bar height minus 6, at least 4, e.g. 17 gives 11 pixels.
		/// </summary>
		private Font GetFont()
		{
			try
			{
				float height = SystemInformation.HorizontalScrollBarHeight - 6;
				if (height < 4)
					height = 4;

				return new Font(this.Font.FontFamily, height, GraphicsUnit.Pixel);
			}
			catch
			{
				// If the font cannot be built, a copy of the control font is returned so that
				// disposing it leaves the control font intact.
				return (Font)this.Font.Clone();
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			this.Layout();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			this.PaintNumericLabel(e.Graphics);
		}

		/// <summary>
		/// Office2003 fills with a colour from the style; otherwise the style's b flag chooses
		/// between the themed scroll bar background and the plain control brush.
		/// </summary>
		internal static void FillLabelBackground(Graphics graphics,
			Rectangle rectangle, ControlStyle style)
		{
			Janusae salEffectiveStyle = style.PainterProvider.x();

            if (salEffectiveStyle.adw == VisualStyle.Office2003)
			{
				Color color = salEffectiveStyle.a().a(Janusc.ag);
				Brush toolbar2k3ControlInnerBrush = new SolidBrush(color);
				graphics.FillRectangle(toolbar2k3ControlInnerBrush, rectangle);
				toolbar2k3ControlInnerBrush.Dispose();

                return;
            }

            if (salEffectiveStyle.b)
            {
                FillScrollBarBackground(graphics, rectangle);
            }
            else
            {
                graphics.FillRectangle(style.ControlBrush, rectangle);
            }
		}

		/// <summary>
		/// The HDC is released before the theme is closed. While the HDC is held, the Graphics
		/// object cannot be used for other drawing.
		/// </summary>
		private static void FillScrollBarBackground(Graphics graphics, Rectangle rectangle)
		{
            var scrollBarTheme = Janusj.OpenThemeData(IntPtr.Zero, "SCROLLBAR");
            var deviceContextHandle = graphics.GetHdc();
            var rectangleArgument = Janusj.b.a(rectangle);

            Janusj.DrawThemeBackground(scrollBarTheme, deviceContextHandle,
                4, 1, rectangleArgument, rectangleArgument);

            graphics.ReleaseHdc(deviceContextHandle);
		    Janusj.CloseThemeData(ref scrollBarTheme);
		}

		/// <summary>
		/// The order is background, captions, count, buttons, then the border around the editor.
		/// The font and StringFormat are created for each paint and disposed at the end.
		/// </summary>
		private void PaintNumericLabel(Graphics graphics)
		{
			FillLabelBackground(graphics, this.ClientRectangle, this._style);
			StringFormat stringFormat = this.CreateCaptionStringFormat();
			Font font = this.GetFont();

			if (this._leftCaption.Length > 0)           
				graphics.DrawString(this._leftCaption, font, _style.ControlTextBrush, this._leftCaptionRectangle, stringFormat);

			if (this._rightCaption.Length > 0)
				graphics.DrawString(this._rightCaption, font, _style.ControlTextBrush, this._rightCaptionRectangle, stringFormat);

			// The record count is drawn as text into _editRectangle.
			string stringCount = this.RecordCount.ToString(Application.CurrentCulture);
			graphics.DrawString(stringCount, font, _style.ControlTextBrush, this._editRectangle, stringFormat);

			var totalStyle = this._style.PainterProvider.x();

			for (int i = 0; i < 5; i++)
				PaintButton(graphics, i, totalStyle);

			if (this._numericEdit != null)
			{
				// The border is drawn one pixel outside the editor's bounds.
				var comRectangle = this._numericEdit.Bounds;
				comRectangle.Inflate(1, 1);

				// Standard style without the b flag takes the border kind from ButtonAppearance:
				// Flat gives Flat, FlatBorderless gives None, anything else gives SunkenLight3D.
				if (totalStyle.adw == VisualStyle.Standard && !totalStyle.b)
				{
				    BorderStyle boundsStyle;
				    switch (_style.ButtonAppearance)
				    {
				        case ButtonAppearance.Flat:
				            boundsStyle = BorderStyle.Flat;
				            break;
				        case ButtonAppearance.FlatBorderless:
				            boundsStyle = BorderStyle.None;
				            break;
				        default:
				            boundsStyle = BorderStyle.SunkenLight3D;
				            break;
				    }

				    Janusu.a(graphics, _style, comRectangle,
				        boundsStyle);
				}
				else
				{
					Pen focusBoundsPen = new Pen(totalStyle.a().a(Janusc.af));
					Janusu.a(graphics,
						focusBoundsPen, comRectangle);
					focusBoundsPen.Dispose();
				}
			}

			font.Dispose();
			stringFormat.Dispose();
		}

		/// <summary>
		/// Only acts on a change. It forgets the button as hovered or pressed before setting the
		/// flag, so a disabled button is not tracked.
		/// </summary>
		private void SetButtonState(int buttonNr, bool enabled)
		{
			if (this._buttons[buttonNr].e != enabled)
			{
				if (buttonNr == this._hoveredButton) this._hoveredButton = -1;
				if (buttonNr == this._pressedButton) this._pressedButton = -1;

				// Called before the flag is written because both setters act only while the
				// button's e flag is set. When a button is disabled its highlights are cleared
				// while it still counts as enabled.
				this.SetHoveredButton(buttonNr, false);
				this.SetPressedButton(buttonNr, false);
				this._buttons[buttonNr].e = enabled;
				this.RepaintButton(buttonNr);
			}
		}

		/// <summary>
		/// A negative index means no button and is ignored, as in SetHoveredButton.
		/// </summary>
		private void SetPressedButton(int buttonNr, bool pressed)
		{
			if (buttonNr < 0) return;
			if (this._buttons[buttonNr].b != pressed && _buttons[buttonNr].e)
			{
				this._buttons[buttonNr].b = pressed;
				this.RepaintButton(buttonNr);
			}
		}

		private void SetHoveredButton(int buttonNr, bool hovered)
		{
			if (buttonNr < 0) return;
			if (this._buttons[buttonNr].c != hovered && _buttons[buttonNr].e)
			{
				this._buttons[buttonNr].c = hovered;
				this.RepaintButton(buttonNr);
			}
		}

		private void PaintButton(Graphics graphics, int buttonNr, Janusae salEffectiveStyle)
		{
			// Buttons whose d flag is clear are not painted at all.
			if (!_buttons[buttonNr].d)
                return;
			if (salEffectiveStyle.adw == VisualStyle.Office2003)
			{
				if (this._buttons[buttonNr].e)
				{
					// In Office2003 a background is painted only under a hovered or pressed
					// button; the image is always drawn.
					if (this._buttons[buttonNr].c || this._buttons[buttonNr].b)
					{ 
						var arsPartProps = new Janusac(Janusax.aj, (Janusaw) null, (GridEXColumn) null);
						arsPartProps.agh = this._buttons[buttonNr].c;
						arsPartProps.agi = this._buttons[buttonNr].b;
						Janusi arsPainter = this._style.PainterProvider.b(arsPartProps);
						arsPainter.b(graphics, arsPartProps, null, _buttons[buttonNr].ada, false, false);
						arsPainter.a(graphics, arsPartProps, (GridEXFormatStyle) null, _buttons[buttonNr].ada);
					}
				}
				this.PaintButtonImage(graphics, _buttons[buttonNr].ada, buttonNr, salEffectiveStyle, _buttons[buttonNr].e);
            }
            else
            {
                Rectangle boundRectangle = this._buttons[buttonNr].ada;
                if (salEffectiveStyle.b)
                {
                    // Trims one pixel at the top and bottom and one at the right before
                    // PaintButtonXP inflates by one on every side. For example 20x16 at (0,0)
                    // becomes (0,1,19,14) and then (-1,0,21,16).
                    boundRectangle.Y += 1;
                    boundRectangle.Height -= 2;
                    boundRectangle.Width -= 1;
                    this.PaintButtonXP(graphics, boundRectangle,
                        this._buttons[buttonNr].c,
                        this._buttons[buttonNr].b, this._buttons[buttonNr].e);
                    this.PaintButtonImage(graphics, boundRectangle,
                        buttonNr, salEffectiveStyle, this._buttons[buttonNr].e);
                }
                else
                {
                    this._style.b(graphics, boundRectangle,
                        this._buttons[buttonNr].c,
                        this._buttons[buttonNr].b);
                    this.PaintButtonImageStandard(graphics, buttonNr);
                }
            }
		}

		private void PaintButtonXP(Graphics graphics, Rectangle outBounds, bool hover, bool pressed, bool enabled)
		{
            outBounds.Inflate(1, 1);

            var scrollBarTheme = Janusj.OpenThemeData(IntPtr.Zero, "BUTTON");
            var deviceContextHandle = graphics.GetHdc();
            var rectangleArgument = Janusj.b.a(outBounds);
            // Disabled wins over pressed, which wins over hover: 4, 3, 2, else 1.
            int state = 1;
            if (!enabled)
                state = 4;
            else if (pressed)
                state = 3;
            else if (hover)
                state = 2;

            Janusj.DrawThemeBackground(scrollBarTheme, deviceContextHandle,
                1, state, rectangleArgument, rectangleArgument);

            graphics.ReleaseHdc(deviceContextHandle);
		    Janusj.CloseThemeData(ref scrollBarTheme);
		}

		/// <summary>
		/// Builds the image name from the button index plus a colour suffix, e.g. button 2 with
		/// style string "OLIVE" gives "ImageNextGreen.bmp"; Standard style always uses the Blue
		/// set.
		/// </summary>
		private void PaintButtonImage(Graphics graphics, Rectangle rectangle, int buttonNr, Janusae salEffectiveStyle, bool enabled)
		{
			string imageCode = "";

			switch (buttonNr)
			{		
				case 0:
					imageCode = "ImageFirst";			
					break;			
				case 1:
					imageCode = "ImagePrevious";
					break;			
				case 2:
					imageCode = "ImageNext";
					break;			
				case 3:
					imageCode = "ImageLast";
					break;			
				case 4:
					imageCode = "ImageNewRecord";
					break;
			}

            if (salEffectiveStyle.adw == VisualStyle.Standard)
			{
				imageCode += "Blue.bmp";
			}
			else
			{
				switch (salEffectiveStyle.a().g())
				{
					case "DEFAULT":						
						imageCode += "Blue.bmp";
						break;
					case "OLIVE":						
						imageCode += "Green.bmp";
						break;
					default:						
						imageCode += "Black.bmp";
						break;
				}
			}

			var image = Janusu.a(imageCode, Color.Magenta);

			// Leaves a 2-pixel margin inside the button.
			rectangle.Inflate(-2, -2);

		    Rectangle rlcBounds;
			Bitmap rlcBitmap;
            
			// A too-tall image is scaled to the button height, rounded down to an even number, and
			// drawn top-aligned, e.g. 11 pixels available for a 16-pixel image gives 10. Otherwise
			// it is centred both ways.
			if (rectangle.Height < image.Height)
			{                
                int height = rectangle.Height;
                if ((height & 1) != 0)
                    height--;
                rlcBounds = new Rectangle(rectangle.X + (rectangle.Width - image.Width) / 2, rectangle.Y, image.Width, height);
                rlcBitmap = new Bitmap(image, image.Width, height);
                // The unscaled bitmap is disposed as soon as the scaled copy replaces it, and the
                // copy is disposed at the end.
                image.Dispose();
                image = rlcBitmap;
            }
            else
            {
                rlcBounds = new Rectangle(
                    rectangle.X + (rectangle.Width - image.Width) / 2,
                    rectangle.Y + (rectangle.Height - image.Height) / 2,
                    image.Width, image.Height);
            }

			// The disabled form is drawn at the image's own size from the computed top-left
			// corner.
			if (enabled)
				graphics.DrawImage(image, rlcBounds, new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
            else
				ControlPaint.DrawImageDisabled(graphics, image, rlcBounds.X, rlcBounds.Y, Color.White);
				
			image.Dispose();
		}

		/// <summary>
		/// Buttons 0 and 3 share one style member and buttons 1 and 2 share another; each pair
		/// differs only in the -1 or 1 argument.
		/// </summary>
		private void PaintButtonImageStandard(Graphics graphics, int buttonNr)
		{
			Rectangle rectangle = this._buttons[buttonNr].ada;
			
			switch (buttonNr)
			{
				case 0:
					_style.b(graphics, rectangle, -1, this._buttons[buttonNr].b,
					                  this._buttons[buttonNr].c, this._buttons[buttonNr].e);
					break;
				case 1:
					_style.c(graphics, rectangle, -1, this._buttons[buttonNr].b,
					                  this._buttons[buttonNr].c, this._buttons[buttonNr].e);
					break;
				case 2:
                    _style.c(graphics, rectangle, 1, this._buttons[buttonNr].b,
					                  this._buttons[buttonNr].c, this._buttons[buttonNr].e);
					break;
				case 3:
                    _style.b(graphics, rectangle, 1, this._buttons[buttonNr].b,
					                  this._buttons[buttonNr].c, this._buttons[buttonNr].e);
					break;
				case 4:
                    _style.a(graphics, rectangle, this._buttons[buttonNr].b,
					                 this._buttons[buttonNr].c, this._buttons[buttonNr].e);
					break;
			}		
		}

		internal event Janust OnLeftButtonClick
		{
			add
			{
				OnButtonMouseDown = (Janust) Delegate.Combine(OnButtonMouseDown, value);
			}
			remove
			{
				OnButtonMouseDown = (Janust) Delegate.Remove(OnButtonMouseDown, value);
			}
		}

		private void OnLeftButtonClickDispatch(Janusq args)
		{
			if (this.OnButtonMouseDown != null)
				this.OnButtonMouseDown(this, args);
		}

		/// <summary>
		/// Also restores the interval to 300 ms, so each new press starts from that interval.
		/// </summary>
		private void StopRepeatTimer()
		{
			this._repeatTimer.Enabled = false;
			this._repeatTimer.Interval = 300;
		}

		/// <summary>
		/// Copies the window colours to the editor when both the style and the editor exist. It
		/// does not repaint the control.
		/// </summary>
		internal ControlStyle Style
		{
			get
			{
				return this._style;
			}
			set 
			{
				this._style = value;

				if (this._style != null && this._numericEdit != null)
				{
					this._numericEdit.BackColor = this._style.WindowColor;
					this._numericEdit.ForeColor = this._style.WindowTextColor;
				}

			}
		}
	}


	internal partial class Janusq : EventArgs
	{
		#region Fields

		/// <summary>
		/// Readonly, so the clicked index cannot change after the arguments are built.
		/// </summary>
		private readonly Janusk _clicedButtonNr;

		#endregion

		#region Properties

		public Janusk ClickedButtonNr
		{
			get
			{
				return _clicedButtonNr;
			}
		}
		#endregion

	}

	#endregion
}
