/*
 * Provides two edit pieces for the grid: a popup list window shown under a given screen rectangle,
 * and a masked edit box whose native window styles change for single-line left-aligned text. The
 * popup's open method stores a caller object and the handle returned when reparenting, and its
 * close method later restores that handle and notifies the object, so open must come before close.
 * Close returns at once when the popup is not dropped, so repeated closes have no effect.
 */
namespace Janus.Windows.GridEX.EditControls
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Drawing.Design;
	using System.Drawing.Text;
	using System.Drawing.Drawing2D;
	using System.ComponentModel.Design;
	using System.Text.RegularExpressions;
	using System.Data;

	internal class DropDownListPopup : Janusr
	{
		private IntPtr previousParent = IntPtr.Zero;

		internal DropDownListPopup() : base()
		{
		}

		/// <summary>
		/// Opens the popup below A_0 at the width of A_0 and keeps it inside the virtual screen.
		/// Example: screen bottom 1000, A_0.Y 900, A_0.Bottom 920, popup height 300; below it would
		/// end at 1221, and the 900 pixels above exceed the 80 below, so Y becomes 600.
		/// </summary>
		internal override void a(Rectangle A_0, Janusb A_1)
		{

			try
			{
				new System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode).Assert();
			}
			catch 
			{
			}

			this.Cursor = Cursors.Arrow;
			this.Visible = false;
			this.apj = A_1;
			this.Width = A_0.Width;
			this.b(A_0.Width);

			// The returned handle is kept so the close path can put the window back under it.
			this.previousParent = Januse.SetParent(this.Handle, IntPtr.Zero);
			Point x = new Point(A_0.X, A_0.Bottom + 1);

			if (x.X + this.Width > SystemInformation.VirtualScreen.Right)
			{
				x.X = SystemInformation.VirtualScreen.Right - this.Width;
			}
			if (x.X < SystemInformation.VirtualScreen.Left)
			{
				x.X = SystemInformation.VirtualScreen.Left;
			}
			if (x.Y + this.Height > SystemInformation.VirtualScreen.Bottom)
			{
				if (A_0.Y > SystemInformation.VirtualScreen.Bottom - A_0.Bottom)
				{
					x.Y = A_0.Y - this.Height;
					if (x.Y < SystemInformation.VirtualScreen.Top)
					{
						x.Y = SystemInformation.VirtualScreen.Top;
						this.Height = A_0.Y - SystemInformation.VirtualScreen.Top;
					}
				}
				else
				{
					// There is more room below, so the popup stays below and is shortened to fit.
					this.Height = SystemInformation.VirtualScreen.Bottom - A_0.Bottom;
				}
			}

			this.Location = x;
			this.Dropped = true;
			
			Januse.SetWindowPos(this.Handle, new IntPtr(-1), 0, 0, 0, 0, 3);

			this.Visible = true;
			this.VerticalScroll.j();
			this.Update();
			this.Focus();
		}

		/// <summary>
		/// Clears Dropped before hiding so a nested call returns early, restores the stored parent,
		/// then calls a on the stored object with A_0 and releases it.
		/// </summary>
		internal override void a(bool A_0)
		{
			if (!this.Dropped)
			{
				return;
			}
			this.Dropped = false;

			this.Hide();
			Januse.SetParent(this.Handle, this.previousParent);
			this.Capture = false;
			this.previousParent = IntPtr.Zero;

			if (this.apj != null)
			{
				this.apj.a(A_0);
				this.apj = null;
			}
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams createParams = base.CreateParams;
				// Specifies a topmost toolwindow
				createParams.ExStyle |= 0x00000008 | 0x00000080;
				return createParams;
			}
		}

		/// <summary>
		/// A click in the client area but not on the scrollbar gets base handling. A scrollbar
		/// click is converted to the scrollbar's client coordinates and forwarded. Any other click,
		/// outside the popup, closes it with true.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs include)
		{
			if (this.ClientRectangle.Contains(include.X, include.Y) && this.GetChildAtPoint(new Point(include.X, include.Y)) != this.VerticalScroll)
			{
				base.OnMouseDown(include);
				return;
			}
			Point source = new Point(include.X, include.Y);
			Control childAtPoint = this.GetChildAtPoint(source);
			if (childAtPoint == this.VerticalScroll)
			{
				source = this.PointToScreen(source);
				source = childAtPoint.PointToClient(source);
				((Janusu) childAtPoint).a(include, source.X, source.Y);
			}
			else
			{
				base.OnMouseDown(include);
				this.a(true);
			}
		}

		protected override void WndProc(ref Message m)
		{
			// 0x1f is WM_CANCELMODE, so the popup closes before the default handling runs.
			if (m.Msg == 0x1f)
			{
				this.a(true);
				base.WndProc(ref m);
			}
			else
			{
				base.WndProc(ref m);
			}
		}
	}

	internal class InlineMaskEdit : MaskEdit
	{
		internal InlineMaskEdit() : base()
		{
		}

		protected internal override void SetSelection(int A_0, int A_1)
		{
			// 0xb1 is EM_SETSEL, which selects from A_0 to A_1 in the native edit control.
			Januse.SendMessage(this.Handle, 0xb1, (IntPtr) A_0, (IntPtr) A_1);
			this.ScrollToCaret();
		}

		protected override void a(EventArgs A_0)
		{
			// Recreating the handle reapplies CreateParams, whose styles depend on TextAlign.
			this.RecreateHandle();
			this.OnTextAlignChanged(A_0);
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams createParams = base.CreateParams;

				// Single-line left-aligned boxes drop 0x40 (ES_AUTOVSCROLL) and take the multiline
				// and auto-horizontal-scroll styles instead.
				if (!this.Multiline && this.TextAlign == HorizontalAlignment.Left)
				{
					if ((createParams.Style & 0x00000040) != 0)
					{
						createParams.Style ^= 0x00000040;
					}
					// Specifies multiline style with horizontal auto-scroll
					createParams.Style |= 0x00000004 | 0x00000080;
				}
				return createParams;
			}
		}

		private void PasteFromClipboard()
		{
			try
			{
				IDataObject dataObject = Clipboard.GetDataObject();
				if ((dataObject != null) && dataObject.GetDataPresent(typeof(string)))
				{
					string text1 = (string) dataObject.GetData(typeof(string));
					if (!base.Multiline)
					{
						text1 = text1.Replace("\n", " ");
					}
					string text = this.Text;
					int selectionStart = 0;
					if (base.SelectionLength > 0)
					{
						// Example: text abcdefg, selection start 2 and length 3, clipboard XY
						// gives abXYfg with the caret at 4.
						text = text.Substring(0, base.SelectionStart) + text1 + text.Substring(base.SelectionStart + base.SelectionLength);
					}
					else
					{
						text = text.Insert(base.SelectionStart, text1);
					}

					if (MaxLength > 0 && text.Length > MaxLength)
						text = text.Substring(0, MaxLength);  
					// The caret is computed from the old selection start, before Text is assigned
					// and the selection is overwritten.
					selectionStart = base.SelectionStart + text1.Length;
					this.Text = text;
					base.SelectionLength = 0;
					base.SelectionStart = selectionStart;
					base.ScrollToCaret();
				}
			}
			catch
			{
			}
		}
	}
}
