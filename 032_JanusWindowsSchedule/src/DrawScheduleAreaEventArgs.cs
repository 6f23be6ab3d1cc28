// Event data and delegate of Schedule.DrawScheduleArea (owner drawing of an area).
using System;
using System.Drawing;

namespace Janus.Windows.Schedule
{
	public delegate void DrawScheduleEventHandler(object sender, DrawScheduleAreaEventArgs e);

	/// <summary>
	/// The area about to be painted; a handler that paints it sets Handled so the default painting is skipped.
	/// </summary>
	public class DrawScheduleAreaEventArgs : EventArgs
	{
		private Graphics graphics;
		private Schedule schedule;
		private OwnerDrawnArea ownerDrawnArea;
		private Rectangle bounds;
		private object item;
		private bool handled;

		public DrawScheduleAreaEventArgs(Graphics graphics, Schedule schedule, OwnerDrawnArea ownerDrawnArea, Rectangle bounds, object item)
		{
			this.graphics = graphics;
			this.schedule = schedule;
			this.ownerDrawnArea = ownerDrawnArea;
			this.bounds = bounds;
			this.item = item;
		}

		public Graphics Graphics
		{
			get { return this.graphics; }
		}

		public Schedule Schedule
		{
			get { return this.schedule; }
		}

		public OwnerDrawnArea OwnerDrawnArea
		{
			get { return this.ownerDrawnArea; }
		}

		public Rectangle Bounds
		{
			get { return this.bounds; }
		}

		/// <summary>
		/// The day, header, owner or appointment painted in the area, or null.
		/// </summary>
		public object Item
		{
			get { return this.item; }
		}

		public bool Handled
		{
			get { return this.handled; }
			set { this.handled = value; }
		}
	}
}
