/*
 * A borderless popup form that hosts one UICommandBar while it floats. It paints its own caption,
 * close button and optional drop-down button, and it handles mouse input for pressing those
 * buttons, dragging by the caption and resizing from the edges. Assigning CommandBar adds the bar
 * as a child control, and assigning null disposes the form. OnMouseDown arms a drag by recording
 * dragStartPoint and resizeMode, OnMouseMove creates the Janusd helper from them and feeds it
 * cursor positions, and OnMouseUp tears everything down. OnPaint uses the bar's RealStyle and
 * CanUseThemes to choose between a themed caption, the Office2003 look and the other styles.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Janus.Windows.UI.CommandBars
{
	#region FloatingBarForm
	/// <summary>
	/// Represents a Floating CommandBar.
	/// </summary>
	internal partial class FloatingBarForm : System.Windows.Forms.Form
	{
		#region Fields

		/// <summary>
		/// The caption close button element. Hit testing and the caption text layout check it for
		/// null before reading its bounds.
		/// </summary>
		private Janus.Windows.UI.Internal.Januso closeButton;

		/// <summary>
		/// Set by OnMouseDown according to where the press landed. It is passed to the Janusd
		/// constructor when OnMouseMove starts the drag.
		/// </summary>
		internal Janusl resizeMode;

		private System.ComponentModel.Container components;

		/// <summary>
		/// The caption strip element. Its agp bounds drive drag arming, double-click handling and
		/// caption painting, and its agn bounds hold the caption text.
		/// </summary>
		internal Janus.Windows.UI.Internal.Januso captionElement;

		private Janus.Windows.UI.Internal.Janusl dropDownButton;

		/// <summary>
		/// Created by PaintDropDownBorder while the drop-down button is drawn pressed. It is
		/// destroyed when PressedElement changes away from a non-null element.
		/// </summary>
		private Janus.Windows.UI.Internal.Janusv shadowWindow;

		/// <summary>
		/// Set at the start of Dispose, so the detach steps run only once even if Dispose is called
		/// again.
		/// </summary>
		internal bool isDisposed;

		private UICommandBar commandBar;

		private string barName;

		private System.Windows.Forms.Form ownerForm;

		/// <summary>
		/// Non-null only from the first mouse move after an armed press until the next mouse up.
		/// </summary>
		internal Janusd dragHelper;

		/// <summary>
		/// Screen position of the press that armed a drag or resize. Point.Empty means nothing is
		/// armed, so OnMouseMove then falls back to hover tracking.
		/// </summary>
		internal System.Drawing.Point dragStartPoint = Point.Empty;

		private Janus.Windows.UI.Internal.Januso hotElement;

		private Janus.Windows.UI.Internal.Januso pressedElement;

		/// <summary>
		/// Set by RefreshLayout. OnPaint then calls b with the paint graphics before drawing
		/// anything.
		/// </summary>
		private bool needsLayout;

		#endregion

		#region Privates

		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// On a repeat call this returns before touching the controls or the manager's
			// collection.
			if (this.isDisposed)
			{
				return;
			}
			this.isDisposed = true;
			if (this.commandBar != null)
			{
				// Any error while detaching is swallowed, so components and base.Dispose are still
				// released.
				try
				{
					if (base.Controls.Contains(this.commandBar))
					{
						base.Controls.Remove(this.commandBar);
					}
					// Unregisters this form, so lookups by name in FloatingBarCollection no longer
					// return it.
					this.commandBar.CommandManager.FloatingBars.Remove(this);
				}
				catch
				{
				}
			}
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void ApplyBorderStyle()
		{
			base.FormBorderStyle = FormBorderStyle.None;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the CommandBar
		/// </summary>
		public UICommandBar CommandBar
		{
			get
			{
				return this.commandBar;
			}
			set
			{
				// Nothing happens unless the value changes. A new bar is added as a child control
				// only if it is not already one. Setting null disposes the whole form.
				if (this.commandBar != value)
				{
					this.commandBar = value;
					if (this.commandBar != null)
					{
						if (!base.Controls.Contains(this.commandBar))
						{
							base.Controls.Add(this.commandBar);
							return;
						}
					}
					else
					{
						base.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the name used to find the floating bar in its collection.
		/// </summary>
		public string BarName
		{
			get
			{
				return this.barName;
			}
			set
			{
				this.barName = value;
			}
		}

		#endregion

		#region Operations

		internal void ShowAt(System.Drawing.Point location)
		{
			// Places the window at location through SetWindowPos, with flag value 17 and zero size
			// arguments. It then shows the window through ShowWindow with command 4.
			Janus.Windows.UI.BRARORA.SetWindowPos(base.Handle, new System.IntPtr(0), location.X, location.Y, 0, 0, 17u);
			UICommandManager commandManager = this.CommandBar.CommandManager;
			Janus.Windows.UI.BRARORA.ShowWindow(base.Handle, 4);
			// Only the first command bar that has a ChildMenu is handled, because of the break.
			// Each menu in that bar's ChildMenu chain gets SetWindowPos with flag value 19 and a
			// zero insert-after handle.
			foreach (UICommandBar uICommandBar in commandManager.CommandBars)
			{
				if (uICommandBar.ChildMenu != null)
				{
					Janus.Windows.UI.Internal.Janusb childMenu = uICommandBar.ChildMenu;
					Janus.Windows.UI.BRARORA.SetWindowPos(childMenu.Handle, new System.IntPtr(0), 0, 0, 0, 0, 19u);
					while (childMenu.ChildMenu != null)
					{
						childMenu = childMenu.ChildMenu;
						Janus.Windows.UI.BRARORA.SetWindowPos(childMenu.Handle, new System.IntPtr(0), 0, 0, 0, 0, 19u);
					}
					break;
				}
			}
			// Reassigning Bounds to itself runs the form's current bounds through the WinForms
			// Bounds setter again after the native calls.
			base.Bounds = base.Bounds;
		}

		#endregion

		#region Events

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams createParams = base.CreateParams;
				// This assignment discards every style bit the base class computed, so the window
				// style ends up as exactly these three values. The extended style keeps its base
				// bits and gains two more.
				createParams.Style = -2147483648;
				createParams.Style = (int)((uint)createParams.Style | 67108864u);
				createParams.Style = (int)((uint)createParams.Style | 33554432u);
				createParams.ExStyle += 128;
				createParams.ExStyle += 134217728;
				return createParams;
			}
		}

		protected override void WndProc(ref Message m)
		{
			Message message = m;
			switch (message.Msg)
			{
				// Message 6 is consumed here and never reaches the base handler.
				case 6:
					{
						return;
					}
				case 28:
					{
						// On message 28 the form hides when the application has no active form and
						// shows otherwise. When it is visible it is brought to the top and ShowAt
						// runs again at its current location. The base handler still runs
						// afterwards.
						if (Form.ActiveForm == null)
						{
							base.Visible = false;
						}
						else
						{
							base.Visible = true;
						}
						if (base.Visible)
						{
							Janus.Windows.UI.BRARORA.BringWindowToTop(base.Handle);
							this.ShowAt(base.Location);
						}
						base.WndProc(ref m);
						return;
					}
				default:
					{
						// Message 33 is answered with the result 3 and is not passed on.
						if (message.Msg == 33)
						{
							m.Result = new System.IntPtr(3);
							return;
						}
						base.WndProc(ref m);
						return;
					}
			}
		}

		/// <summary>
		/// Gets the Form that owns this floating bar.
		/// </summary>
		internal System.Windows.Forms.Form OwnerForm
		{
			get
			{
				return this.ownerForm;
			}
		}

		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// A close counts only if the press and the release both hit the close button: the
			// pressed element must be that button, and the release point must still lie inside its
			// bounds. Only then is the bar marked Closed.
			if (this.pressedElement != null && this.pressedElement.agp.Contains(e.X, e.Y) && this.pressedElement == this.closeButton)
			{
				this.CommandBar.Closed = true;
			}
			// Wherever the button is released, this clears the pressed element, the armed drag and
			// the drag helper.
			this.PressedElement = null;
			this.dragStartPoint = Point.Empty;
			if (this.dragHelper != null)
			{
				this.dragHelper.c();
				this.dragHelper = null;
			}
		}

		private bool IsCustomizing
		{
			get
			{
				// Reads the manager's att flag. While it is set, presses and hovers skip the
				// caption buttons.
				return this.CommandBar.CommandManager.att;
			}
		}

		protected override void OnDoubleClick(System.EventArgs e)
		{
			base.OnDoubleClick(e);
			// The cursor position is read here because EventArgs carries no point. Double-clicking
			// the caption outside both buttons calls the bar's ap.
			if (this.captionElement != null)
			{
				System.Drawing.Point point = base.PointToClient(System.Windows.Forms.Cursor.Position);
				if (this.captionElement.agp.Contains(point))
				{
					Janus.Windows.UI.Internal.Januso button = this.HitTestButton(point.X, point.Y);
					if (button == null)
					{
						this.CommandBar.ap();
					}
				}
			}
		}

		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				// Each left press repeats SetWindowPos with flag value 17 at the current location
				// before any hit testing.
				Janus.Windows.UI.BRARORA.SetWindowPos(base.Handle, new System.IntPtr(0), base.Location.X, base.Location.Y, 0, 0, 17u);
				Janus.Windows.UI.Internal.Januso button = null;
				// While customizing, no button is hit tested, so every left press goes to drag and
				// resize handling.
				if (!this.IsCustomizing)
				{
					button = this.HitTestButton(e.X, e.Y);
				}
				if (button != null)
				{
					this.PressedElement = button;
					// Pressing the drop-down button calls the bar's a with that button and the
					// screen position of its top-left corner.
					if (button == this.dropDownButton)
					{
						System.Drawing.Point point = base.PointToScreen(this.dropDownButton.agp.Location);
						this.CommandBar.a(this.dropDownButton, point);
					}
				}
				else
				{
					// A press anywhere other than a button clears the manager's
					// SelectedDesignerObject.
					this.CommandBar.CommandManager.SelectedDesignerObject = null;
					// A caption hit arms a drag with mode e. The edge checks run afterwards and
					// override it, so with a client X of 0 a caption press at X=2 ends up with
					// mode b.
					if (this.captionElement.agp.Contains(e.X, e.Y))
					{
						this.dragStartPoint = System.Windows.Forms.Cursor.Position;
						this.resizeMode = Janusl.e;
					}
					// The edge bands lie within 3 pixels of each side. They are checked in the
					// order left, right, top, bottom, and the first match wins.
					if (e.X <= base.ClientRectangle.X + 3)
					{
						this.dragStartPoint = System.Windows.Forms.Cursor.Position;
						this.resizeMode = Janusl.b;
						return;
					}
					if (e.X >= base.ClientRectangle.Right - 3)
					{
						this.dragStartPoint = System.Windows.Forms.Cursor.Position;
						this.resizeMode = Janusl.c;
						return;
					}
					if (e.Y <= base.ClientRectangle.Top + 3)
					{
						this.dragStartPoint = System.Windows.Forms.Cursor.Position;
						this.resizeMode = Janusl.a;
						return;
					}
					if (e.Y >= base.ClientRectangle.Bottom - 3)
					{
						this.dragStartPoint = System.Windows.Forms.Cursor.Position;
						this.resizeMode = Janusl.d;
						return;
					}
				}
			}
			else
			{
				// A right press calls the manager's b with this form, but only when not
				// customizing and when ShowQuickCustomizeMenu is on.
				if (e.Button == System.Windows.Forms.MouseButtons.Right && !this.IsCustomizing && this.CommandBar.CommandManager.ShowQuickCustomizeMenu)
				{
					this.CommandBar.CommandManager.b(this);
				}
			}
		}

		internal Janus.Windows.UI.Internal.Januso HotElement
		{
			get
			{
				return this.hotElement;
			}
			set
			{
				// This acts only on a change. The old element gets e(false) and the new one
				// e(true), so at most one element is flagged hot.
				if (this.hotElement != value)
				{
					if (this.hotElement != null)
					{
						this.hotElement.e(false);
					}
					this.hotElement = value;
					if (this.hotElement != null)
					{
						this.hotElement.e(true);
					}
				}
			}
		}

		internal Janus.Windows.UI.Internal.Januso PressedElement
		{
			get
			{
				return this.pressedElement;
			}
			set
			{
				// The same swap as HotElement, using f. Releasing a pressed element also destroys
				// any shadow window that PaintDropDownBorder made for it.
				if (this.pressedElement != value)
				{
					if (this.pressedElement != null)
					{
						this.pressedElement.f(false);
						if (this.shadowWindow != null)
						{
							this.shadowWindow.DestroyHandle();
							this.shadowWindow = null;
						}
					}
					this.pressedElement = value;
					if (this.pressedElement != null)
					{
						this.pressedElement.f(true);
					}
				}
			}
		}

		private Janus.Windows.UI.Internal.Januso HitTestButton(int x, int y)
		{
			// The close button is tested first, so it wins where the two bounds overlap. Points
			// outside both buttons return null.
			if (this.closeButton != null && this.closeButton.agp.Contains(x, y))
			{
				return this.closeButton;
			}
			if (this.dropDownButton != null && this.dropDownButton.agp.Contains(x, y))
			{
				return this.dropDownButton;
			}
			return null;
		}

		protected override void OnMouseLeave(System.EventArgs e)
		{
			base.OnMouseLeave(e);
			// Clearing the hot element leaves no button flagged hot once the pointer leaves the
			// form.
			this.HotElement = null;
		}

		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// While a drag is armed, the first move creates Janusd from the bar, the resize mode
			// and the start point in both screen and client coordinates. Each move then hands it
			// the cursor position, and hover tracking is skipped.
			if (!this.dragStartPoint.IsEmpty)
			{
				if (this.dragHelper == null)
				{
					this.dragHelper = new Janusd(this.CommandBar, this.resizeMode, this.dragStartPoint, base.PointToClient(this.dragStartPoint));
				}
				this.dragHelper.c(System.Windows.Forms.Cursor.Position);
				return;
			}
			if (!this.IsCustomizing)
			{
				Janus.Windows.UI.Internal.Januso button = this.HitTestButton(e.X, e.Y);
				this.HotElement = button;
			}
		}

		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize(e);
			if (this.CommandBar != null)
			{
				// The bar's FloatingSize is the form size minus 6 in each dimension. For example,
				// a 206×106 form gives 200×100.
				Size size = base.Size;
				size.Height -= 6;
				size.Width -= 6;
				this.CommandBar.FloatingSize = size;
			}
			this.RefreshLayout();
		}

		internal void RefreshLayout()
		{
			if (this.CommandBar != null)
			{
				// Calls the bar's cc, flags layout so the next OnPaint runs b, and invalidates the
				// form together with its children.
				this.CommandBar.cc();
			}
			this.needsLayout = true;
			base.Invalidate(true);
		}

		public override Cursor Cursor
		{
			get
			{
				// Resize cursors apply only with no mouse button down, a bar assigned, its aqm off
				// and no hot button. The edge bands match the 3-pixel tests in OnMouseDown, so the
				// cursor shows the resize a press there would start.
				if (System.Windows.Forms.Control.MouseButtons == System.Windows.Forms.MouseButtons.None && this.CommandBar != null && !this.CommandBar.aqm)
				{
					System.Drawing.Point point = base.PointToClient(System.Windows.Forms.Cursor.Position);
					if (this.HotElement != null)
					{
						return base.Cursor;
					}
					if (point.X <= base.ClientRectangle.X + 3)
					{
						return System.Windows.Forms.Cursors.SizeWE;
					}
					if (point.X >= base.ClientRectangle.Right - 3)
					{
						return System.Windows.Forms.Cursors.SizeWE;
					}
					if (point.Y <= base.ClientRectangle.Top + 3)
					{
						return System.Windows.Forms.Cursors.SizeNS;
					}
					if (point.Y >= base.ClientRectangle.Bottom - 3)
					{
						return System.Windows.Forms.Cursors.SizeNS;
					}
				}
				return base.Cursor;
			}
			set
			{
				base.Cursor = value;
			}
		}

		private void PaintThemed(System.Drawing.Graphics graphics)
		{
			// The caption bounds grow by 3 on every side and then lose 3 in height. For example,
			// 0,0,100,20 becomes -3,-3,106,23, which covers the border above and beside the
			// caption.
			System.Drawing.Rectangle captionBounds = this.captionElement.agp;
			captionBounds.Inflate(3, 3);
			captionBounds.Height -= 3;
			Janus.Windows.UI.Internal.Janust.a(graphics, base.ClientRectangle, captionBounds, this.closeButton);
			if (this.dropDownButton != null)
			{
				// Here the arrow is drawn from a width 2 pixels narrower than the one
				// PaintDropDownButton uses.
				this.DrawArrow(graphics, this.dropDownButton.agp.Width - 2, SystemColors.ActiveCaptionText);
				// When l() is true, the left, top and right sides of the button are outlined,
				// inset by 2 horizontally and by 2 from the top. Otherwise, when m() is true, a
				// rectangle inset by 2 goes to Janusf.a.
				if (this.dropDownButton.l())
				{
					System.Drawing.Rectangle pressedBounds = this.dropDownButton.agp;
					pressedBounds.Inflate(-2, 0);
					pressedBounds.Y += 2;
					pressedBounds.Height -= 2;
					graphics.DrawLine(SystemPens.ActiveCaptionText, pressedBounds.X, pressedBounds.Y, pressedBounds.X, pressedBounds.Bottom - 1);
					graphics.DrawLine(SystemPens.ActiveCaptionText, pressedBounds.X, pressedBounds.Y, pressedBounds.Right - 1, pressedBounds.Y);
					graphics.DrawLine(SystemPens.ActiveCaptionText, pressedBounds.Right - 1, pressedBounds.Y, pressedBounds.Right - 1, pressedBounds.Bottom - 1);
				}
				else
				{
					if (this.dropDownButton.m())
					{
						System.Drawing.Rectangle rectangle = this.dropDownButton.agp;
						rectangle.Inflate(-2, -2);
						Janus.Windows.UI.Janusf.a(graphics, SystemPens.ActiveCaptionText, rectangle);
					}
				}
			}
			System.Drawing.StringFormat stringFormat = new System.Drawing.StringFormat();
			stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
			stringFormat.LineAlignment = StringAlignment.Center;
			System.Drawing.Rectangle textBounds = this.captionElement.agn;
			// The text width is set to the left x of the drop-down button, or of the close button
			// when there is no drop-down.
			if (this.dropDownButton != null)
			{
				textBounds.Width = this.dropDownButton.agp.Left;
			}
			else
			{
				if (this.closeButton != null)
				{
					textBounds.Width = this.closeButton.agp.Left;
				}
			}
			graphics.DrawString(this.CommandBar.Text, this.CommandBar.Font, SystemBrushes.ActiveCaptionText, textBounds, stringFormat);
			stringFormat.Dispose();
			// The client area below the caption, inset by 3, is drawn with a Rebar theme part. Its
			// e is called immediately afterwards.
			Janus.Windows.UI.Internal.Janust janust = new Janus.Windows.UI.Internal.Janust("Rebar", false);
			System.Drawing.Rectangle clientRectangle = base.ClientRectangle;
			clientRectangle.Y += this.captionElement.agp.Height;
			clientRectangle.Height -= this.captionElement.agp.Height;
			clientRectangle.Inflate(-3, -3);
			janust.a(graphics, clientRectangle, clientRectangle, true, DockStyle.Top);
			janust.e();
			janust = null;
		}

		private void PaintCaption(System.Drawing.Graphics graphics, UIFormatStyle formatStyle, System.Drawing.Color backColor)
		{
			System.Drawing.StringFormat stringFormat = new System.Drawing.StringFormat();
			stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
			stringFormat.LineAlignment = StringAlignment.Center;
			// The caption is filled with backColor first. The title is drawn only when the style
			// has a ForeBrush, using the font that formatStyle.b derives from the bar's font.
			System.Drawing.Brush brush = new System.Drawing.SolidBrush(backColor);
			graphics.FillRectangle(brush, this.captionElement.agp);
			brush.Dispose();
			brush = null;
			if (formatStyle.ForeBrush != null)
			{
				graphics.DrawString(this.CommandBar.Text, formatStyle.b(this.CommandBar.Font), formatStyle.ForeBrush, this.captionElement.agn, stringFormat);
			}
			stringFormat.Dispose();
			stringFormat = null;
		}

		private void PaintCloseButton(System.Drawing.Graphics graphics, UIStateStyles stateStyles)
		{
			// flag is true when either m() or l() is true, and flag2 only when both are.
			bool flag = this.closeButton.m() || this.closeButton.l();
			bool flag2 = this.closeButton.m() && this.closeButton.l();
			UIFormatStyle uIFormatStyle = null;
			// In Standard style the button is always drawn with flag set, on a copy of the state
			// style recoloured to Control and WindowText. Other styles get their format from the
			// bar's a.
			if (this.CommandBar.RealStyle == VisualStyle.Standard)
			{
				System.Drawing.Rectangle buttonBounds = this.closeButton.agp;
				flag = true;
				uIFormatStyle = new UIFormatStyle(stateStyles.FormatStyle);
				uIFormatStyle.BackColor = SystemColors.Control;
				uIFormatStyle.ForeColor = SystemColors.WindowText;
				System.Drawing.Brush brush = uIFormatStyle.a(buttonBounds);
				if (brush != null)
				{
					graphics.FillRectangle(brush, buttonBounds);
				}
			}
			else
			{
				uIFormatStyle = this.CommandBar.a(stateStyles, flag, flag2, true, false);
			}
			System.Drawing.Image image = Janus.Windows.UI.Janusf.a("Close.bmp");
			Janus.Windows.UI.Janusf.a(graphics, this.closeButton, image, this.CommandBar.RealStyle, uIFormatStyle, flag, this.closeButton.l());
			// ab is called on whichever format style the branch produced.
			uIFormatStyle.ab();
		}

		private void PaintDropDownButton(System.Drawing.Graphics graphics, UIStateStyles stateStyles)
		{
			bool flag = this.dropDownButton.m();
			bool flag2 = this.dropDownButton.l();
			// In Standard style, or whenever l() is true, both flags are cleared. Outside
			// Standard, a true l() instead fills the button with Control before the arrow is
			// drawn.
			if (this.CommandBar.RealStyle == VisualStyle.Standard || flag2)
			{
				flag = false;
				flag2 = false;
			}
			UIFormatStyle uIFormatStyle = this.CommandBar.a(stateStyles, flag, flag2, true, false);
			if (this.dropDownButton.l() && this.CommandBar.RealStyle != VisualStyle.Standard)
			{
				graphics.FillRectangle(SystemBrushes.Control, this.dropDownButton.agp);
			}
			Janus.Windows.UI.Janusf.a(graphics, this.dropDownButton, (System.Drawing.Image)null, this.CommandBar.RealStyle, uIFormatStyle, flag, flag2);
			this.DrawArrow(graphics, this.dropDownButton.agp.Width, uIFormatStyle.ForeColor);
			uIFormatStyle.ab();
		}

		private void DrawArrow(System.Drawing.Graphics graphics, int width, System.Drawing.Color color)
		{
			// Draws a downward triangle centred in the drop-down button. The top row is half the
			// width rounded up and forced odd. For width 12: 6 becomes 5, num2 is 3, and the rows
			// are 5 and 3 pixels long.
			int num = (width + 1) / 2;
			if (num % 2 == 0)
			{
				num--;
			}
			int num2 = num / 2 + 1;
			System.Drawing.Rectangle buttonBounds = this.dropDownButton.agp;
			System.Drawing.Pen pen = new System.Drawing.Pen(color);
			int num3 = buttonBounds.Top + (buttonBounds.Height - num2) / 2;
			int num4 = buttonBounds.Left + (buttonBounds.Width - num) / 2;
			while (num >= 0)
			{
				// When the length reaches 1, the tip is drawn as a 2-pixel vertical segment that
				// reaches into the row above.
				if (num == 1)
				{
					graphics.DrawLine(pen, num4, num3 - 1, num4, num3);
				}
				else
				{
					graphics.DrawLine(pen, num4, num3, num4 + num - 1, num3);
				}
				num4++;
				num -= 2;
				num3++;
			}
			pen.Dispose();
			pen = null;
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			VisualStyle realStyle = this.CommandBar.RealStyle;
			// The pending layout from RefreshLayout runs before any drawing.
			if (this.needsLayout)
			{
				this.b(e.Graphics);
			}
			UIStateStyles uIStateStyles = this.CommandBar.b9();
			System.Drawing.Color color = SystemColors.ControlDark;
			System.Drawing.Color color2 = color;
			// The caption is forced bold and white before any style branch. Standard style later
			// overrides the colour with ActiveCaptionText.
			uIStateStyles.FormatStyle.FontBold = TriState.True;
			uIStateStyles.FormatStyle.ForeColor = System.Drawing.Color.White;
			// Office2003 with themes paints a Rebar background and takes both border and caption
			// colours from Janust.a(). Without themes, the border blends ControlDark and
			// ControlDarkDark at 0.85 while the caption keeps ControlDark.
			if (realStyle == VisualStyle.Office2003)
			{
				if (this.CommandBar.CanUseThemes)
				{
					Janus.Windows.UI.Internal.Janust janust = new Janus.Windows.UI.Internal.Janust("Rebar", true);
					janust.a(e.Graphics, base.ClientRectangle, base.ClientRectangle, true, DockStyle.Top);
					color = Janus.Windows.UI.Internal.Janust.a();
					color2 = color;
					janust.e();
					janust = null;
				}
				else
				{
					color = Janus.Windows.UI.Janusf.a(SystemColors.ControlDark, SystemColors.ControlDarkDark, 0.85f);
				}
			}
			else
			{
				// Themed styles other than Office2003 are painted entirely by PaintThemed.
				if (this.CommandBar.CanUseThemes)
				{
					this.PaintThemed(e.Graphics);
					return;
				}
			}
			// Non-Standard styles draw the border twice through Janusf.a, each call returning the
			// rectangle for the next, and then add four diagonal corner strokes. Standard style
			// draws a raised border and a Highlight caption instead.
			if (realStyle != VisualStyle.Standard)
			{
				System.Drawing.Pen pen = new System.Drawing.Pen(color);
				System.Drawing.Rectangle rectangle = base.ClientRectangle;
				rectangle = Janus.Windows.UI.Janusf.a(e.Graphics, pen, rectangle);
				rectangle = Janus.Windows.UI.Janusf.a(e.Graphics, pen, rectangle);
				if (this.CommandBar.RealStyle != VisualStyle.Standard)
				{
					e.Graphics.DrawLine(pen, rectangle.Left, rectangle.Top, rectangle.Left + 1, rectangle.Top + 1);
					e.Graphics.DrawLine(pen, rectangle.Left, rectangle.Bottom - 1, rectangle.Left + 1, rectangle.Bottom);
					e.Graphics.DrawLine(pen, rectangle.Right - 1, rectangle.Top, rectangle.Right, rectangle.Top + 1);
					e.Graphics.DrawLine(pen, rectangle.Right - 1, rectangle.Bottom - 1, rectangle.Right, rectangle.Bottom);
				}
			}
			else
			{
				color2 = System.Drawing.SystemColors.Highlight;
				uIStateStyles.FormatStyle.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
				Janus.Windows.UI.Janusf.a(e.Graphics, System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlDark, this.ClientRectangle, BorderStyle.Raised);
			}
			this.PaintCaption(e.Graphics, uIStateStyles.FormatStyle, color2);
			if (this.closeButton != null)
			{
				this.PaintCloseButton(e.Graphics, uIStateStyles);
			}
			if (this.dropDownButton != null)
			{
				this.PaintDropDownButton(e.Graphics, uIStateStyles);
			}
			// The extra border is drawn only unthemed, in OfficeXP, while the drop-down button is
			// the pressed element. It uses state styles merged with that button's RealStateStyles.
			if (!this.CommandBar.CanUseThemes && this.pressedElement != null && this.CommandBar.RealStyle == VisualStyle.OfficeXP && this.pressedElement == this.dropDownButton)
			{
				UIStateStyles uIStateStyles2 = uIStateStyles.a(this.dropDownButton.b.RealStateStyles);
				UIFormatStyle uIFormatStyle = this.CommandBar.a(uIStateStyles2, false, false, true, false);
				this.PaintDropDownBorder(e.Graphics, this.pressedElement.agp, uIFormatStyle);
				uIFormatStyle.ab();
			}
			uIStateStyles.FormatStyle.ab();
		}

		private void PaintDropDownBorder(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, UIFormatStyle formatStyle)
		{
			Janus.Windows.UI.Internal.Janusb childMenu = this.CommandBar.ChildMenu;
			// Without a ChildMenu on the bar nothing is drawn, and no shadow window is created or
			// updated.
			if (childMenu != null)
			{
				System.Drawing.Color backColor = formatStyle.BackColor;
				if (backColor.IsEmpty)
				{
					backColor = SystemColors.Control;
				}
				// The border colour is the style's back colour darkened by 0.4, falling back to
				// Control when the style has none.
				System.Drawing.Pen pen = new System.Drawing.Pen(System.Windows.Forms.ControlPaint.Dark(backColor, 0.4f));
				// With ahf set, ahs off draws four sides with the bottom at bounds.Bottom, and ahs
				// on leaves out the top. With ahf clear, ahs off draws four sides with the right
				// side at bounds.Right, and ahs on leaves out the left.
				if (childMenu.ahf)
				{
					if (!childMenu.ahs)
					{
						graphics.DrawLine(pen, bounds.X, bounds.Y, bounds.Right - 1, bounds.Y);
						graphics.DrawLine(pen, bounds.X, bounds.Y, bounds.X, bounds.Bottom - 1);
						graphics.DrawLine(pen, bounds.Right - 1, bounds.Y, bounds.Right - 1, bounds.Bottom - 1);
						graphics.DrawLine(pen, bounds.X, bounds.Bottom, bounds.Right - 1, bounds.Bottom);
					}
					else
					{
						graphics.DrawLine(pen, bounds.X, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
						graphics.DrawLine(pen, bounds.X, bounds.Y, bounds.X, bounds.Bottom - 1);
						graphics.DrawLine(pen, bounds.Right - 1, bounds.Y, bounds.Right - 1, bounds.Bottom - 1);
					}
				}
				else
				{
					if (!childMenu.ahs)
					{
						graphics.DrawLine(pen, bounds.X, bounds.Y, bounds.X, bounds.Bottom - 1);
						graphics.DrawLine(pen, bounds.X, bounds.Y, bounds.Right - 1, bounds.Y);
						graphics.DrawLine(pen, bounds.X, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
						graphics.DrawLine(pen, bounds.Right, bounds.Y, bounds.Right, bounds.Bottom - 1);
					}
					else
					{
						graphics.DrawLine(pen, bounds.Right - 1, bounds.Y, bounds.Right - 1, bounds.Bottom - 1);
						graphics.DrawLine(pen, bounds.X, bounds.Y, bounds.Right - 1, bounds.Y);
						graphics.DrawLine(pen, bounds.X, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
					}
				}
				// The shadow bounds are the border moved to screen coordinates and grown by 4 in
				// width and height. A new shadow window is made only when ThemeSupport.c() is
				// true. An existing one is just given the new bounds.
				bounds.Location = base.PointToScreen(bounds.Location);
				bounds.Width += 4;
				bounds.Height += 4;
				if (this.shadowWindow == null && Janus.Windows.UI.Internal.ThemeSupport.c())
				{
					this.shadowWindow = new Janus.Windows.UI.Internal.Janusv();
					this.shadowWindow.ain = childMenu.ahs;
					this.shadowWindow.a(bounds, this.CommandBar.CanUseThemes, this.CommandBar.RealStyle);
				}
				else if (this.shadowWindow != null)
				{
					this.shadowWindow.a(bounds);
				}
				pen.Dispose();
				pen = null;
			}
		}

		#endregion
	}
	#endregion
}
