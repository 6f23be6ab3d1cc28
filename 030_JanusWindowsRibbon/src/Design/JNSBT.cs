/*
 * Outlines a ribbon tab with a dotted rectangle on the designer's adorner layer, using a JNSDK
 * behavior built from the tab and designer. Tab bounds come from the ribbon in its own coordinates
 * and are cached; bmm() refreshes them after layout changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms.Design.Behavior;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon.Design
{
	internal class JNSBT:Glyph
	{
		private Ribbon ribbon;
		private BehaviorService behaviorService;
		private RibbonTab tab;
		private RibbonDesigner designer;
		private Rectangle tabBounds;
		private bool handleMouseEvents;
		public
			JNSBT(BehaviorService behaviorSvc, RibbonDesigner designer, Ribbon ribbon, RibbonTab tab, bool handleMouseEvents):base(new JNSDK(tab, designer))
		{
			behaviorService = behaviorSvc;
			this.ribbon = ribbon;
			this.tab = tab;
			this.designer = designer;
			// The cached bounds are in ribbon coordinates; Bounds shifts them by the ribbon's
			// adorner-window origin on every read.
			tabBounds = ribbon.a(tab);
			this.handleMouseEvents = handleMouseEvents;
		}

		internal RibbonTab a()
		{
			return tab;
		}

		public override Rectangle Bounds
		{
			get
			{
				Point origin = behaviorService.ControlToAdornerWindow(ribbon);
				return new Rectangle(origin.X + tabBounds.X, origin.Y + tabBounds.Y, tabBounds.Width, tabBounds.Height);
			}
		}
		internal void bmm()
		{
			tabBounds= ribbon.a(tab);
		}

		public override void Paint(PaintEventArgs pe)
		{
			Pen pen = new Pen(Color.Black);

			Rectangle rectangle = this.Bounds;
			// Example: a 100x24 tab shrinks to 94x20 after Inflate, then to 93x21 after the width
			// and height tweaks.
			rectangle.Inflate(-3, -2);
			rectangle.Width--;
			rectangle.Height++;

			pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
			pe.Graphics.DrawRectangle(pen, rectangle);

			pen.Dispose();
		}

		public override Cursor GetHitTest(Point p)
		{
			// Returning null tells the behavior service the point is not on this glyph, so tabs
			// built with handleMouseEvents false never claim mouse input.
			if (handleMouseEvents)
			{
				if (this.Bounds.Contains(p))
				{
					return Cursors.Default;
				}
			}
			return null;
		}

	}
}
