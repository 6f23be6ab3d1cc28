/*
 * A flat button that steps through a list of values: each click selects the next of Texts (and,
 * with AllowUnselectedItem, no value after the last), shows it as its caption and raises
 * ValueChanged. ButtonStyle paints its frame and fill.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Web.GridEX.Designer.EditControls
{
	[System.ComponentModel.ToolboxItem(false)]
	internal class JanusGridEXButton : Control, IButtonVisualStyleOwner
	{
		private ButtonVisualStyle buttonStyle;
		private object[] texts;
		private int selectedIndex = -1;
		private bool allowUnselectedItem;
		private bool hot;
		private bool pressed;

		public event EventHandler ValueChanged;

		public JanusGridEXButton()
		{
			this.buttonStyle = new ButtonVisualStyle(this);
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
		}

		internal ButtonVisualStyle ButtonStyle
		{
			get { return this.buttonStyle; }
		}

		internal bool AllowUnselectedItem
		{
			get { return this.allowUnselectedItem; }
			set { this.allowUnselectedItem = value; }
		}

		internal object[] Texts
		{
			get { return this.texts; }
			set
			{
				this.texts = value;
				this.SelectedIndex = (value == null || value.Length == 0 || this.allowUnselectedItem) ? -1 : 0;
			}
		}

		internal int SelectedIndex
		{
			get { return this.selectedIndex; }
			set
			{
				if (this.texts == null || value < -1 || value >= this.texts.Length)
				{
					value = -1;
				}
				if (this.selectedIndex != value)
				{
					this.selectedIndex = value;
					this.Text = value == -1 ? "" : Convert.ToString(this.texts[value]);
					this.Invalidate();
					if (this.ValueChanged != null)
					{
						this.ValueChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		internal object SelectedItem
		{
			get { return this.selectedIndex == -1 ? null : this.texts[this.selectedIndex]; }
			set { this.SelectedIndex = this.texts == null || value == null ? -1 : Array.IndexOf(this.texts, value); }
		}

		Pen IButtonVisualStyleOwner.FlatBorderPen
		{
			get { return this.buttonStyle.FlatBorderPen; }
		}

		void IButtonVisualStyleOwner.OnControlStyleChanged()
		{
			this.Invalidate();
		}

		protected override void OnClick(EventArgs e)
		{
			if (this.texts != null && this.texts.Length > 0)
			{
				int next = this.selectedIndex + 1;
				if (next >= this.texts.Length)
				{
					next = this.allowUnselectedItem ? -1 : 0;
				}
				this.SelectedIndex = next;
			}
			base.OnClick(e);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			this.hot = true;
			this.Invalidate();
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			this.hot = false;
			this.Invalidate();
			base.OnMouseLeave(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			this.pressed = true;
			this.Focus();
			this.Invalidate();
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			this.pressed = false;
			this.Invalidate();
			base.OnMouseUp(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			this.buttonStyle.DrawBackground(e.Graphics, this.ClientRectangle, this.hot, this.pressed);
			TextRenderer.DrawText(e.Graphics, this.Text, this.Font, this.ClientRectangle, this.Enabled ? this.ForeColor : SystemColors.GrayText,
				TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
		}
	}
}
