using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;

namespace Janus.Windows.Schedule
{
	/// <summary>
	/// The scroll bar of the schedule and of its all-day area: a horizontal or vertical bar whose
	/// value stays between Minimum and the last page; it hosts a standard scroll bar for the drawing and the input.
	/// </summary>
	internal class ScheduleScrollBar : Control
	{
		private ScrollBar bar;
		private ScrollBarStyle barStyle;
		private VisualStyle visualStyle;
		private Office2007ColorScheme office2007ColorScheme;
		private Color office2007CustomColor;

		internal ScheduleScrollBar(ScrollBarType type)
		{
			if (type == ScrollBarType.Vertical)
				this.bar = new VScrollBar();
			else
				this.bar = new HScrollBar();
			this.bar.Dock = DockStyle.Fill;
			this.bar.Minimum = 0;
			this.bar.Maximum = 0;
			this.bar.LargeChange = 1;
			this.bar.Scroll += new ScrollEventHandler(this.OnBarScroll);
			this.bar.ValueChanged += new EventHandler(this.OnBarValueChanged);
			this.Controls.Add(this.bar);
			this.Size = this.bar.Size;
		}

		/// <summary>
		/// Raised when the user scrolls; Scrolling is raised first and can cancel the move.
		/// </summary>
		internal event ScrollEventHandler InternalScroll;
		internal event CancelEventHandler InternalScrolling;
		internal event EventHandler ValueChanged;

		internal ScrollBarStyle BarStyle
		{
			get { return this.barStyle; }
			set { this.barStyle = value; }
		}

		internal VisualStyle VisualStyle
		{
			get { return this.visualStyle; }
			set { this.visualStyle = value; }
		}

		internal Office2007ColorScheme Office2007ColorScheme
		{
			get { return this.office2007ColorScheme; }
			set { this.office2007ColorScheme = value; }
		}

		internal Color Office2007CustomColor
		{
			get { return this.office2007CustomColor; }
			set { this.office2007CustomColor = value; }
		}

		public int Minimum
		{
			get { return this.bar.Minimum; }
			set { this.bar.Minimum = value; }
		}

		public int Maximum
		{
			get { return this.bar.Maximum; }
			set { this.bar.Maximum = value; }
		}

		public int SmallChange
		{
			get { return this.bar.SmallChange; }
			set { this.bar.SmallChange = value; }
		}

		/// <summary>
		/// The size of a page, at least 1.
		/// </summary>
		public int LargeChange
		{
			get { return this.bar.LargeChange; }
			set { this.bar.LargeChange = Math.Max(1, value); }
		}

		/// <summary>
		/// The position; a value past either end is set to that end (the last page at the bottom).
		/// </summary>
		public int Value
		{
			get { return this.bar.Value; }
			set
			{
				int last = Math.Max(this.bar.Minimum, this.bar.Maximum - this.bar.LargeChange + 1);
				this.bar.Value = Math.Min(Math.Max(value, this.bar.Minimum), last);
			}
		}

		private void OnBarScroll(object sender, ScrollEventArgs e)
		{
			if (this.InternalScrolling != null)
			{
				CancelEventArgs cancel = new CancelEventArgs();
				this.InternalScrolling(this, cancel);
				if (cancel.Cancel)
				{
					e.NewValue = e.OldValue;
					return;
				}
			}
			if (this.InternalScroll != null)
				this.InternalScroll(this, e);
		}

		private void OnBarValueChanged(object sender, EventArgs e)
		{
			if (this.ValueChanged != null)
				this.ValueChanged(this, e);
		}

		// The names the all-day area calls the same members by.
		internal int GetValue() { return this.Value; }
		internal void SetValue(int value) { this.Value = value; }
		internal int GetLargeChange() { return this.LargeChange; }
		internal void SetLargeChange(int largeChange) { this.LargeChange = largeChange; }
		internal void SetMinimum(int minimum) { this.Minimum = minimum; }
		internal void SetMaximum(int maximum) { this.Maximum = maximum; }
		internal int GetMinimum() { return this.Minimum; }
		internal int GetMaximum() { return this.Maximum; }
		internal void AddValueChanged(EventHandler valueChanged) { this.ValueChanged += valueChanged; }
		internal void SetVisualStyle(VisualStyle visualStyle) { this.VisualStyle = visualStyle; }
		internal void SetOffice2007ColorScheme(Office2007ColorScheme scheme) { this.Office2007ColorScheme = scheme; }
		internal void SetOffice2007CustomColor(Color customColor) { this.Office2007CustomColor = customColor; }
	}
}
