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

		internal void AddScrollHandler(ScrollEventHandler handler)
		{
			this.bar.Scroll += handler;
		}

		internal void AddValueChangedHandler(EventHandler handler)
		{
			this.bar.ValueChanged += handler;
		}

		internal void SetThemed(bool value)
		{
			this.themed = value;
		}

		/// <summary>
		/// The page size.
		/// </summary>
		internal void SetLargeChange(int value)
		{
			this.bar.LargeChange = value;
		}

		internal void SetMinimum(int value)
		{
			this.bar.Minimum = value;
		}

		internal void SetMaximum(int value)
		{
			this.bar.Maximum = value;
		}

		/// <summary>
		/// Moves the bar, kept between the minimum and the last position a whole page can start at.
		/// </summary>
		internal void SetValue(int value)
		{
			int last = Math.Max(this.bar.Minimum, this.bar.Maximum - this.bar.LargeChange + 1);
			this.bar.Value = Math.Max(this.bar.Minimum, Math.Min(value, last));
		}

		/// <summary>
		/// The line step.
		/// </summary>
		internal void SetSmallChange(int value)
		{
			this.bar.SmallChange = value;
		}

		internal int GetValue()
		{
			return this.bar.Value;
		}

		internal int GetSmallChange()
		{
			return this.bar.SmallChange;
		}
	}
}
