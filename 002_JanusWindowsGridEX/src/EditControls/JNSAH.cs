using System;
using System.Security.Permissions;
using System.Windows.Forms;
using Janus.Windows.GridEX.EditControls;

namespace Janus.Windows.GridEX.EditControls
{
	internal class JNSAH : MaskEdit
	{
		private const int ES_MULTILINE = 0x0004;
		private const int ES_AUTOVSCROLL = 0x0040;
		private const int ES_AUTOHSCROLL = 0x0080;
		private const int WM_CHAR = 0x0102;

		// Set once the box is made: the base TextBox asks for its parameters while it is being made (under Mono
		// before it can tell whether it is multiline), and the single-line style bits are added from then on.
		private readonly bool made;

		internal JNSAH() : base(false)
		{
			this.made = true;
		}

		protected override void OnResize(EventArgs e)
		{
			if (!Visible)
			{
                int start = SelectionStart;
				int length = this.SelectionLength;
				if (start >= 0 && length >= 0)
				{
					SelectAll();
					Select(start, length);
				}
			}
			base.OnResize(e);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			if (Parent == null || !(Parent is CellEditorContainer))
				switch (keyData)
				{
					case Keys.Up:
					case Keys.Down:
					case Keys.Enter:
						return false;
				}

            return base.IsInputKey(keyData);
        }

		protected override CreateParams CreateParams
		{
			get	
			{
				CreateParams cp = base.CreateParams;
				if (this.made && !Multiline && TextAlign == HorizontalAlignment.Left)
				{
					if ((cp.Style & ES_AUTOVSCROLL) != 0)
						cp.Style ^= ES_AUTOVSCROLL;
					cp.Style |= ES_MULTILINE | ES_AUTOHSCROLL;
				}

                return cp;
            }
        }

		protected override void WndProc(ref Message m)
		{
			if (m.Msg == WM_CHAR)
			{
				try
				{
					base.WndProc(ref m);
				}
				catch
				{
					RecreateHandle();
				}
				return;
			}

			base.WndProc(ref m);
		}
	}
}
