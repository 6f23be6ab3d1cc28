/*
 * A scroll bar of the designer's scrolling controls: a horizontal or vertical bar whose range,
 * steps and position the owner sets by number, and which reports scrolling and position changes.
 * dz is the owner's style object; a(bool) tells whether the bar is drawn themed.
 */
using System;
using System.Windows.Forms;

namespace Janus.Web.GridEX.Designer
{
	[System.ComponentModel.ToolboxItem(false)]
	internal class DesignerScrollBar : Control
	{
		internal ButtonVisualStyle dz;
		private ScrollBar bar;
		private bool themed;

		internal DesignerScrollBar(ScrollBarType type)
		{
			if (type == ScrollBarType.Vertical)
			{
				this.bar = new VScrollBar();
				this.Width = SystemInformation.VerticalScrollBarWidth;
			}
			else
			{
				this.bar = new HScrollBar();
				this.Height = SystemInformation.HorizontalScrollBarHeight;
			}
			this.bar.Dock = DockStyle.Fill;
			this.Controls.Add(this.bar);
		}

		internal void a(ScrollEventHandler handler)
		{
			this.bar.Scroll += handler;
		}

		internal void a(EventHandler handler)
		{
			this.bar.ValueChanged += handler;
		}

		internal void a(bool value)
		{
			this.themed = value;
		}

		/// <summary>
		/// The page size.
		/// </summary>
		internal void a(int value)
		{
			this.bar.LargeChange = value;
		}

		internal void b(int value)
		{
			this.bar.Minimum = value;
		}

		internal void c(int value)
		{
			this.bar.Maximum = value;
		}

		/// <summary>
		/// Moves the bar, kept between the minimum and the last position a whole page can start at.
		/// </summary>
		internal void d(int value)
		{
			int last = Math.Max(this.bar.Minimum, this.bar.Maximum - this.bar.LargeChange + 1);
			this.bar.Value = Math.Max(this.bar.Minimum, Math.Min(value, last));
		}

		/// <summary>
		/// The line step.
		/// </summary>
		internal void e(int value)
		{
			this.bar.SmallChange = value;
		}

		internal int f()
		{
			return this.bar.Value;
		}

		internal int g()
		{
			return this.bar.SmallChange;
		}
	}
}
