/*
 * The control's events and their raisers. OnDrawExplorerBarArea is protected internal because the container control raises it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Janus.Windows.Common;

namespace Janus.Windows.ExplorerBar
{
	public partial class ExplorerBar
	{
		#region Events
		/// <summary>
		/// Each object is a unique key into the Events list, so handlers are stored only for events
		/// that have subscribers.
		/// </summary>
		private static readonly object GroupExpandingEvent = new object();
		private static readonly object GroupClosingEvent = new object();
		private static readonly object GroupClosedEvent = new object();
		private static readonly object GroupCollapsingEvent = new object();
		private static readonly object GroupExpandedEvent = new object();
		private static readonly object GroupCollapsedEvent = new object();
		private static readonly object LayoutLoadEvent = new object();
		private static readonly object CurrentLayoutChangedEvent = new object();
		private static readonly object CurrentLayoutChangingEvent = new object();
		private static readonly object ItemClickEvent = new object();
		private static readonly object DrawExplorerBarAreaEvent = new object();
		private static readonly object GroupClickEvent = new object();

		/// <summary>
		/// Event fired when an ExplorerBarGroup is about to be expanded by either a programmatic modification or user interaction.
		/// </summary>
		[Description("Event fired when an ExplorerBarGroup is about to be expanded by either a programmatic modification or user interaction.")]
		public event GroupCancelEventHandler GroupExpanding
		{
			// Handlers can set Cancel on the arguments; ToggleGroupExpanded checks it before
			// changing the group.
			add { Events.AddHandler(GroupExpandingEvent, value); }
			remove { Events.RemoveHandler(GroupExpandingEvent, value); }
		}
		/// <summary>
		/// Method OnGroupExpanding 
		/// </summary>
		protected virtual void OnGroupExpanding(GroupCancelEventArgs e)
		{
			// The delegate is read from the Events list at raise time, and nothing happens when no
			// handler is attached.
			GroupCancelEventHandler handler = (GroupCancelEventHandler) Events[GroupExpandingEvent];
			if (handler != null) handler(this, e);
		}
		/// <summary>
		/// Event fired when an ExplorerBarGroup is about to be closed by user interaction.
		/// </summary>
		[Description("Event fired when an ExplorerBarGroup is about to be closed by user interaction.")]
		public event GroupCancelEventHandler GroupClosing
		{
			add { Events.AddHandler(GroupClosingEvent, value); }
			remove { Events.RemoveHandler(GroupClosingEvent, value); }
		}
		/// <summary>
		/// Method OnGroupClosing 
		/// </summary>
		protected virtual void OnGroupClosing(GroupCancelEventArgs e)
		{
			// A handler that sets Cancel keeps the group visible; OnMouseUp raises GroupClosed
			// only when Cancel stays false.
			GroupCancelEventHandler handler = (GroupCancelEventHandler) Events[GroupClosingEvent];
			if (handler != null) handler(this, e);
		}

		/// <summary>
		/// Event fired when an ExplorerBarGroup is closed by user interaction.
		/// </summary>
		[Description("Event fired when an ExplorerBarGroup is closed by user interaction.")]
		public event GroupEventHandler GroupClosed
		{
			add { Events.AddHandler(GroupClosedEvent, value); }
			remove { Events.RemoveHandler(GroupClosedEvent, value); }
		}
		/// <summary>
		/// Method OnGroupClosed 
		/// </summary>
		protected virtual void OnGroupClosed(GroupEventArgs e)
		{
			GroupEventHandler handler = (GroupEventHandler) Events[GroupClosedEvent];
			if (handler != null) handler(this, e);
		}

		/// <summary>
		/// Event fired when an ExplorerBarGroup is about to be collapsed by either a programmatic modification or user interaction.
		/// </summary>
		[Description("Event fired when an ExplorerBarGroup is about to be collapsed by either a programmatic modification or user interaction.")]
		public event GroupCancelEventHandler GroupCollapsing
		{
			add { Events.AddHandler(GroupCollapsingEvent, value); }
			remove { Events.RemoveHandler(GroupCollapsingEvent, value); }
		}
		/// <summary>
		/// Method OnGroupCollapsing 
		/// </summary>
		protected virtual void OnGroupCollapsing(GroupCancelEventArgs e)
		{
			GroupCancelEventHandler handler = (GroupCancelEventHandler) Events[GroupCollapsingEvent];
			if (handler != null) handler(this, e);
		}

		/// <summary>
		/// Event fired when an ExplorerBarGroup was expanded by either a programmatic modification or user interaction.
		/// </summary>
		[Description("Event fired when an ExplorerBarGroup was expanded by either a programmatic modification or user interaction.")]
		public event GroupEventHandler GroupExpanded
		{
			add { Events.AddHandler(GroupExpandedEvent, value); }
			remove { Events.RemoveHandler(GroupExpandedEvent, value); }
		}
		/// <summary>
		/// Method OnGroupExpanded 
		/// </summary>
		protected virtual void OnGroupExpanded(GroupEventArgs e)
		{
			GroupEventHandler handler = (GroupEventHandler) Events[GroupExpandedEvent];
			if (handler != null) handler(this, e);
		}

		/// <summary>
		/// Event fired when an ExplorerBarGroup was collapsed by either a programmatic modification or user interaction.
		/// </summary>
		[Description("Event fired when an ExplorerBarGroup was collapsed by either a programmatic modification or user interaction.")]
		public event GroupEventHandler GroupCollapsed
		{
			add { Events.AddHandler(GroupCollapsedEvent, value); }
			remove { Events.RemoveHandler(GroupCollapsedEvent, value); }
		}
		/// <summary>
		/// Method OnGroupCollapsed 
		/// </summary>
		protected virtual void OnGroupCollapsed(GroupEventArgs e)
		{
			GroupEventHandler handler = (GroupEventHandler) Events[GroupCollapsedEvent];
			if (handler != null) handler(this, e);
		}

		/// <summary>
		/// Occurs after a layout is loaded.
		/// </summary>
		[Description("Occurs after a layout is loaded.")]
		public event EventHandler LayoutLoad
		{
			add { Events.AddHandler(LayoutLoadEvent, value); }
			remove { Events.RemoveHandler(LayoutLoadEvent, value); }
		}
		/// <summary>
		/// Raises the LayoutLoad event.
		/// </summary>
		/// <param name="e">An System.EventArgs that contains the event data.</param>
		protected virtual void OnLayoutLoad(EventArgs e)
		{
			EventHandler handler = (EventHandler) Events[LayoutLoadEvent];
			if (handler != null) handler(this, e);
		}

		/// <summary>
		/// Occurs after the CurrentLayout property has changed.
		/// </summary>
		[Description("Occurs after the CurrentLayout property has changed.")]
		public event EventHandler CurrentLayoutChanged
		{
			add { Events.AddHandler(CurrentLayoutChangedEvent, value); }
			remove { Events.RemoveHandler(CurrentLayoutChangedEvent, value); }
		}
		/// <summary>
		/// Raises the CurrentLayoutChanged event.
		/// </summary>
		/// <param name="e">An System.EventArgs that contains the event data.</param>
		protected virtual void OnCurrentLayoutChanged(EventArgs e)
		{
			EventHandler handler = (EventHandler) Events[CurrentLayoutChangedEvent];
			if (handler != null) handler(this, e);
		}

		/// <summary>
		/// Occurs before the CurrentLayout property changes.
		/// </summary>
		[Description("Occurs before the CurrentLayout property changes")]
		public event CancelEventHandler CurrentLayoutChanging
		{
			add { Events.AddHandler(CurrentLayoutChangingEvent, value); }
			remove { Events.RemoveHandler(CurrentLayoutChangingEvent, value); }
		}
		/// <summary>
		/// Raises the CurrentLayoutChanging event.
		/// </summary>
		/// <param name="e">An System.ComponentModel.CancelEventArgs that contains the event data.</param>
		protected virtual void OnCurrentLayoutChanging(CancelEventArgs e)
		{
			// The caller must check Cancel on the arguments after this returns to honour a
			// handler's veto.
			CancelEventHandler handler = (CancelEventHandler) Events[CurrentLayoutChangingEvent];
			if (handler != null) handler(this, e);
		}

		
		/// <summary>
		/// Event fired when the user clicks on an ExplorerBarItem.
		/// </summary>
		[Description("Event fired when the user clicks on an ExplorerBarItem.")]
		public event ItemEventHandler ItemClick
		{
			add { Events.AddHandler(ItemClickEvent, value); }
			remove { Events.RemoveHandler(ItemClickEvent, value); }
		}
		/// <summary>
		/// Method OnItemClick 
		/// </summary>
		protected virtual void OnItemClick(ItemEventArgs e)
		{
			ItemEventHandler handler = (ItemEventHandler) Events[ItemClickEvent];
			if (handler != null) handler(this, e);
		}

		/// <summary>
		/// Occurs when all or some parts of the ExplorerBar control needs to be immediately drawn.
		/// </summary>
		public event DrawExplorerBarAreaEventHandler DrawExplorerBarArea
		{
			add { Events.AddHandler(DrawExplorerBarAreaEvent, value); }
			remove { Events.RemoveHandler(DrawExplorerBarAreaEvent, value); }
		}


		/// <summary>
		/// Raises the <see cref="ExplorerBar.DrawExplorerBarArea"/> event.
		/// </summary>
		/// <param name="e">An DrawExplorerBarAreaEventArgs that contains the event data.</param>
		protected internal virtual void OnDrawExplorerBarArea(DrawExplorerBarAreaEventArgs e)
		{
			// Raised by OnPaint for the background when owner drawing is requested; a handler sets
			// Handled to suppress the built-in drawing.
			DrawExplorerBarAreaEventHandler handler = (DrawExplorerBarAreaEventHandler) Events[DrawExplorerBarAreaEvent];
			if (handler != null) handler(this, e);
		}

		/// <summary>
		/// Event fired when the user clicks on a ExplorerBarGroup.
		/// </summary>
		[Description("Event fired when the user clicks on a ExplorerBarGroup.")]
		public event GroupEventHandler GroupClick
		{
			add { Events.AddHandler(GroupClickEvent, value); }
			remove { Events.RemoveHandler(GroupClickEvent, value); }
		}
		/// <summary>
		/// Method OnGroupClick 
		/// </summary>
		protected virtual void OnGroupClick(GroupEventArgs e)
		{
			GroupEventHandler handler = (GroupEventHandler) Events[GroupClickEvent];
			if (handler != null) handler(this, e);
		}
		#endregion

		#region Group backgrounds and watermark serialization
		/// <summary>
		/// Fills the part of a group's bounds that lies inside the clip, then draws the group's own
		/// BackgroundImage using its BackgroundImageDrawMode.
		/// </summary>
		internal void DrawGroupBackground(Graphics e, ExplorerBarGroup group, System.Drawing.Rectangle bounds, System.Drawing.Brush backBrush, System.Drawing.Rectangle clipRectangle)
		{
			Rectangle intersectRect = System.Drawing.Rectangle.Intersect(clipRectangle, bounds);
			if (intersectRect.Width <= 0 || intersectRect.Height <= 0)
				return;

			// The caller supplies backBrush and keeps ownership of it. This method never disposes
			// it, and a null brush skips the fill.
			if (backBrush != null)
				e.FillRectangle(backBrush, intersectRect);

			if (group.BackgroundImage != null)
			{
				switch (group.BackgroundImageDrawMode)
				{
					case ImageDrawMode.Centered:
						this.DrawCenteredBackground(e, group.BackgroundImage, bounds, intersectRect);
						break;
					case ImageDrawMode.Stretched:
						this.DrawStretchedBackground(e, group.BackgroundImage, bounds, intersectRect);
						break;
					case ImageDrawMode.Tiled:
						DrawTiledBackground(e, group.BackgroundImage, bounds, intersectRect);
						break;
				}
			}
		}
		/// <summary>
		/// Tiles the image row by row from the top-left of bounds. The last column and row can run
		/// past the right and bottom edges. For example, bounds 100×50 with a 40×30 image draws
		/// columns at x offsets 0, 40 and 80 and rows at 0 and 30, which is six draws.
		/// </summary>
		private void DrawTiledBackground(Graphics e, System.Drawing.Image image, System.Drawing.Rectangle bounds, System.Drawing.Rectangle clipRectangle)
		{
			int x = bounds.X;
			int y = bounds.Y;
			while (y < bounds.Bottom)
			{
				while (x < bounds.Right)
				{
					Rectangle rc = new Rectangle(x, y, image.Width, image.Height);
					e.DrawImage(image, rc, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
					x += image.Width;
				}
				// x goes back to the left edge before each new row, so every row starts aligned
				// with bounds.X.
				x = bounds.X;
				y += image.Height;
			}
		}
		/// <summary>
		/// Centers the image at its natural size, with no scaling. For example, bounds
		/// (0,0,200,100) and a 50×40 image give x = 75 and y = 30. An image larger than bounds gets
		/// a negative offset and extends past the edges.
		/// </summary>
		private void DrawCenteredBackground(Graphics e, System.Drawing.Image image, System.Drawing.Rectangle bounds, System.Drawing.Rectangle clipRectangle)
		{
			int x = bounds.X + (bounds.Width - image.Width) / 2;
			int y = bounds.Y + (bounds.Height - image.Height) / 2;
			e.DrawImage(image, new Rectangle(x, y, image.Width, image.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
		}
		/// <summary>
		/// Scales the whole image to fill bounds, whatever its aspect ratio.
		/// </summary>
		private void DrawStretchedBackground(Graphics e, System.Drawing.Image image, System.Drawing.Rectangle bounds, System.Drawing.Rectangle clipRectangle)
		{
			e.DrawImage(image, bounds, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeWatermarkImage()
		{
			if (this.watermarkImage == null)
				return false;

			return this.watermarkImage.ShouldSerialize();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetWatermarkImage()
		{
			if (this.watermarkImage != null)
				this.watermarkImage.Reset();
		}
		#endregion

	}
}
