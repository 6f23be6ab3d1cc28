/*
 * Runs a record navigator strip made of five owner-drawn buttons, a text box that shows the
 * position one-based, and a painted caption, "of" text and count. Position is stored zero-based
 * and mirrored into the box. Each change to Count, Position, ReadOnly or Enabled reruns
 * UpdateButtonStates. Per-button enabled, pressed and hot flags live in the buttons array and are
 * set through SetButtonEnabled, SetButtonPressed and SetButtonHot. Painting uses a Janush theme
 * painter that exists only for one OnPaint call, or falls back to classic drawing by the
 * ControlStyle.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls
{
	internal partial class NavigatorControl : Control
	{
		/// <summary>
		/// Cleared text resets position to -1 and then reassigns the old value, so the setter sees
		/// a change and writes the number back into the box. Otherwise the text is read as
		/// one-based: "5" gives Position 4, and any parse failure selects position 0.
		/// </summary>
		private void PositionBox_TextChanged(Object sender, EventArgs e)
		{
			if (positionBox.Text == "")
			{
				int temp = position;
				position = -1;
				Position = temp;
			}
			else
			{
				try
				{
					Position = int.Parse(positionBox.Text) - 1;
				}
				catch
				{
					Position = 0;
				}
			}
			// Raised on every text change, after Position has been updated from the box.
			OnInputChanged(EventArgs.Empty);
		}
		private EventHandler inputChanged;

		internal event EventHandler InputChanged
		{
			add
			{
				inputChanged += value;
			}
			remove
			{
				inputChanged -= value;
			}
		}

		internal virtual void OnInputChanged(EventArgs e)
		{
			if ((inputChanged != null))
			{
				inputChanged(this, e);
			}
		}
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			if ((positionBox.Font != null))
			{
				// The box gets a fresh pixel-sized font built from the new family.
				this.positionBox.Font = this.CreateFont();
			}
			m();
		}
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
		private bool loop;
		public bool Loop
		{
			get
			{
				return loop;
			}
			set
			{
				if (value != loop)
				{
					loop = value;
					m();
				}
			}
		}
		/// <summary>
		/// Count feeds the button rules: buttons 0 and 3 need a non-zero count, and button 2
		/// compares position with the last index, Count - 1.
		/// </summary>
		private int count;
		public int Count
		{
			get
			{
				return count;
			}
			set
			{
				if (value != count)
				{
					count = value;
					UpdateButtonStates();
					m();
					Invalidate();
				}
			}
		}
		private int position;
		/// <summary>
		/// Zero-based and not checked against Count. Non-negative values show one-based, so 0 shows
		/// "1", and negative values empty the box. The equality guard stops a repeated assignment
		/// from rewriting the box.
		/// </summary>
		public int Position
		{
			get
			{
				return position;
			}
			set
			{
				if (position != value)
				{
					position = value;
					if (position >= 0)
					{
						positionBox.Text = (value + 1).ToString(Application.CurrentCulture);
					}
					else
					{
						positionBox.Text = "";
					}
					UpdateButtonStates();
				}
			}
		}
		/// <summary>
		/// Only the left button acts. The hot highlight is dropped first. When a finds a button
		/// under the point (not -1), that button is shown pressed, ButtonClick fires at once and
		/// the repeat timer starts.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button == MouseButtons.Left)
			{
				SetButtonHot(hotButton, false);
				hotButton = -1;
				pressedButton = a(e.X, e.Y);
				if (pressedButton != -1)
				{
					SetButtonPressed(pressedButton, true);
					OnButtonClick(new NavigatorButtonClickEventArgs(pressedButton));
					repeatTimer.Enabled = true;
				}
			}
		}
		/// <summary>
		/// Hot tracking runs only when style.a accepts the current theme state. A reset clears the
		/// highlight. Otherwise the highlight moves only when the button under the cursor changes,
		/// and the old button is unlit first.
		/// </summary>
		private void UpdateHotButton(bool reset, int x, int y)
		{
			if (!style.a(useThemes && Janusc.b()))
			{
				return;
			}
			if (reset)
			{
				SetButtonHot(hotButton, false);
				hotButton = -1;
				return;
			}
			int temp = a(x, y);
			if (temp != hotButton)
			{
				SetButtonHot(hotButton, false);
				hotButton = temp;
				SetButtonHot(hotButton, true);
			}
		}
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			// Leaving the control cancels any press and stops its repeat timer, so no button stays
			// pressed after the mouse leaves.
			if (pressedButton != -1)
			{
				SetButtonPressed(pressedButton, false);
				pressedButton = -1;
				StopRepeatTimer();
			}
			UpdateHotButton(true, 0, 0);
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (pressedButton != -1)
			{
				StopRepeatTimer();
				SetButtonPressed(pressedButton, false);
				pressedButton = -1;
			}
		}
		/// <summary>
		/// In pressedButton and hotButton, -1 means no button.
		/// </summary>
		private int pressedButton;
		private int hotButton = -1;
		public bool ReadOnly
		{
			get
			{
				return readOnly;
			}
			set
			{
				if (value != readOnly)
				{
					readOnly = value;
					UpdateButtonStates();
				}
			}
		}
		internal bool UseThemes
		{
			get
			{
				return useThemes;
			}
			set
			{
				if (value != useThemes)
				{
					useThemes = value;
					Invalidate();
				}
			}
		}

		private bool IsThemed()
		{
			return (useThemes && Janusc.b());
		}
		/// <summary>
		/// With the control enabled, the rules below set all five buttons: 0 and 3 need count &gt;
		/// 0; 1 needs position &gt; 0 when read-only but only position != 0 otherwise, so position
		/// -1 still enables it; 2 needs position != count - 1; 4 needs readOnly false. For example,
		/// count 10 with position 9 disables button 2 only.
		/// </summary>
		private void UpdateButtonStates()
		{
			if (Enabled)
			{
				if ((this.style != null) && IsThemed())
				{
					int i = 0;
					for (; i < 5; i++)
					{
						SetButtonEnabled(i, true);
					}
				}
				{
					SetButtonEnabled(0, (count > 0));
					if (readOnly)
					{
						SetButtonEnabled(1, ((position > 0) && (count > 0)));
					}
					else
					{
						SetButtonEnabled(1, ((position != 0) && (count > 0)));
					}
					SetButtonEnabled(2, ((position != (count - 1)) && (count > 0)));
					SetButtonEnabled(3, (count > 0));
					SetButtonEnabled(4, !readOnly);
				}
			}
			else
			{
				int i = 0;
				for (; i < 5; i++)
				{
					SetButtonEnabled(i, false);
				}
			}
		}
		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			UpdateButtonStates();
		}
		private string caption = "";
		public string Caption
		{
			get
			{
				return caption;
			}
			set
			{
				if (caption != value)
				{
					caption = value;
					m();
				}
			}
		}
		private string ofText = "";
		public string _of
		{
			get
			{
				return ofText;
			}
			set
			{
				if (value != ofText)
				{
					ofText = value;
					m();
				}
			}
		}

		private StringFormat CreateStringFormat()
		{
			StringFormat temp = new StringFormat();
			temp.Alignment = StringAlignment.Near;
			temp.LineAlignment = StringAlignment.Center;
			temp.FormatFlags = StringFormatFlags.NoWrap;
			return temp;
		}
		/// <summary>
		/// Size is the system horizontal scroll bar height minus 5, with a floor of 4, so a height
		/// of 17 gives 12 pixels. If construction throws, the control's font is cloned instead.
		/// Each call returns a new font that the caller disposes.
		/// </summary>
		private Font CreateFont()
		{
			try
			{
				float size = SystemInformation.HorizontalScrollBarHeight - 5;
				if (size < 4)
				{
					size = 4;
				}
				return new Font(this.Font.FontFamily, size, GraphicsUnit.Pixel);
			}
			catch
			{
				return (Font)this.Font.Clone();
			}
		}
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			m();
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			// The painter is created before PaintControl and finished and cleared after it.
			// PaintControl chooses its background by the painter's presence, and DrawThemedButton
			// relies on it being set whenever IsThemed is true.
			if (IsThemed())
			{
				this.themePainter = new Janush((GridEX)this.style.hd);
			}
			PaintControl(e.Graphics);
			if ((themePainter != null))
			{
				this.themePainter.a();
				this.themePainter = null;
			}
		}

		private void PaintControl(Graphics g)
		{
			if ((themePainter != null))
			{
				this.themePainter.a(g, this.ClientRectangle);
			}
			else
			{
				g.FillRectangle(this.style.ControlBrush, ClientRectangle);
			}
			StringFormat temp = CreateStringFormat();
			Font font = CreateFont();

			// An empty caption or "of" text is skipped; the count is always drawn.
			if (caption.Length > 0)
			{
				g.DrawString(caption, font, this.style.ControlTextBrush, this.captionBounds,
					temp);
			}

			if (ofText.Length > 0)
			{
				g.DrawString(ofText, font, this.style.ControlTextBrush, ofBounds, temp);
			}
			
			string num = this.Count.ToString(Application.CurrentCulture);
			g.DrawString(num, font, this.style.ControlTextBrush, countBounds, temp);
			int temp2;
			for (temp2 = 0; temp2 < 5; temp2++)
			{
				DrawButton(g, temp2);
			}
			font.Dispose();
			temp.Dispose();
		}
		/// <summary>
		/// On a change, pressed and hot state are cleared before e is updated. SetButtonHot and
		/// SetButtonPressed only touch enabled buttons, so disabling first would leave those flags
		/// set.
		/// </summary>
		private void SetButtonEnabled(int index, bool enabled)
		{
			if (this.buttons[index].e != enabled)
			{
				if (index == pressedButton)
				{
					pressedButton = -1;
				}
				if (index == hotButton)
				{
					hotButton = -1;
				}
				SetButtonHot(index, false);
				SetButtonPressed(index, false);
				this.buttons[index].e = enabled;
				a(index);
			}
		}

		private void SetButtonPressed(int index, bool pressed)
		{
			// A negative index means no button and is ignored; a disabled button keeps its flag.
			if (index < 0)
			{
				return;
			}
			if (this.buttons[index].b != pressed)
			{
				if (this.buttons[index].e)
				{
					this.buttons[index].b = pressed;
					a(index);
				}
			}
		}

		private void SetButtonHot(int index, bool hot)
		{
			if (index < 0)
			{
				return;
			}
			if (this.buttons[index].c != hot)
			{
				if (this.buttons[index].e)
				{
					this.buttons[index].c = hot;
					a(index);
				}
			}
		}
		
		private void DrawButton(Graphics g, int index)
		{
			// Buttons whose d flag is false are not drawn at all.
			if (!buttons[index].d)
			{
				return;
			}
			if (IsThemed())
			{
				DrawThemedButton(g, index);
			}
			else
			{
				Rectangle rectangle = buttons[index].aaj;
				style.a(g, rectangle, buttons[index].c, buttons[index].b);
				DrawButtonGlyph(g, index);
			}
		}

		private void DrawThemedButton(Graphics g, int index)
		{
			// Each button index maps to a fixed part code for the theme painter. The last argument
			// passed is the inverse of the enabled flag.
			Rectangle bounds = buttons[index].aaj;
			int num = -1;
			int num2 = index;
			switch (num2)
			{
				case 0:
					num = 7;
					break;
				case 1:
					num = 5;
					break;
				case 2:
					num = 6;
					break;
				case 3:
					num = 8;
					break;
				case 4:
					num = 9;
					break;
			}
			this.themePainter.a(g, bounds, num, buttons[index].c, buttons[index].b, !buttons[index].e);
		}

		private void DrawButtonGlyph(Graphics g, int index)
		{
			Rectangle temp = buttons[index].aaj;
			// Buttons 0 and 3 share style.b and buttons 1 and 2 share style.c, told apart by the
			// -1 or 1 argument; button 4 uses style.a.
			switch (index)
			{
				case 0:
					style.b(g, temp, -1, buttons[index].b, buttons[index].c, buttons[index].e);
					break;
				case 1:
					style.c(g, temp, -1, buttons[index].b, buttons[index].c, buttons[index].e);
					break;
				case 2:
					style.c(g, temp, 1, buttons[index].b, buttons[index].c, buttons[index].e);
					break;
				case 3:
					style.b(g, temp, 1, buttons[index].b, buttons[index].c, buttons[index].e);
					break;
				case 4:
					style.a(g, temp, buttons[index].b, buttons[index].c, buttons[index].e);
					break;
			}
		}

		internal event Janusn ButtonClick
		{
			add
			{
				buttonClick += value;
			}
			remove
			{
				buttonClick -= value;
			}
		}

		private void OnButtonClick(NavigatorButtonClickEventArgs e)
		{
			if ((buttonClick != null))
			{
				buttonClick(this, e);
			}
		}
		private System.Windows.Forms.Timer repeatTimer;
		private MaskEdit positionBox = new MaskEdit();
		private bool readOnly;
		private bool useThemes;
		private Janush themePainter;
		private Rectangle captionBounds;
		private Rectangle ofBounds = Rectangle.Empty;
		private Rectangle countBounds = Rectangle.Empty;
		private Janusb[] buttons = new Janusb[5];
		private Janusn buttonClick;
		private ControlStyle style;

		/// <summary>
		/// Restores the 300 ms interval for the next time the timer is enabled.
		/// </summary>
		private void StopRepeatTimer()
		{
			repeatTimer.Enabled = false;
			repeatTimer.Interval = 300;
		}

		internal ControlStyle Style
		{
			get
			{
				return style;
			}
			// Also copies the style's window colors to the position box. Painting dereferences
			// style, so it must be set before the control paints.
			set
			{
				style = value;
				if((style != null) && (positionBox != null)) {
					positionBox.BackColor = style.WindowColor;
					positionBox.ForeColor = style.WindowTextColor;
				}
			}
		}
	}
}
