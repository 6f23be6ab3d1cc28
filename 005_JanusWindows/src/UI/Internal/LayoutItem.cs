/*
 * Holds the base state of one item laid out in a control: its bounds, text and image rectangles,
 * and its selected, hot, focused and pressed flags. Setting Hot, Focused or Pressed to a new value
 * repaints the item through the owning LayoutItemCollection. When the item is in no collection,
 * Focused and Pressed repaint through OwnerControl instead; Hot then repaints nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Tab;

namespace Janus.Windows.UI.Internal
{
	internal class LayoutItem
	{
		private bool selected;

		private bool hot;

		private UIFormatStyle formatStyle;

		private bool focused;

		/// <summary>
		/// LayoutItemCollection sets this on Add and Insert and clears it on Remove.
		/// </summary>
		public LayoutItemCollection Owner;

		public bool Marked;

		public int Index;

		private bool pressed;

		public Image Image;

		public Rectangle ImageBounds;

		public Rectangle TextBounds;

		public string Text;

		public Rectangle Bounds;

		public Control OwnerControl;

		public bool Clipped;

		public bool Selected
		{
			get
			{
				return this.selected;
			}
			set
			{
				this.selected = value;
			}
		}

		public bool Hot
		{
			get
			{
				return this.hot;
			}
			set
			{
				if (this.hot != value)
				{
					this.hot = value;
					if (this.Owner != null)
					{
						this.Owner.Invalidate(this.Bounds);
					}
				}
			}
		}

		public UIFormatStyle FormatStyle
		{
			get
			{
				return this.formatStyle;
			}
		}

		public bool Focused
		{
			get
			{
				return this.focused;
			}
			set
			{
				if (this.focused != value)
				{
					this.focused = value;
					if (this.Owner != null)
					{
						Rectangle bounds = this.Bounds;
						// The repaint area grows by 2 pixels on each side. An item at
						// (10,10,40,20) invalidates (8,8,44,24).
						bounds.Inflate(2, 2);
						this.Owner.Invalidate(bounds);
					}
					else if (this.OwnerControl != null)
					{
						Rectangle bounds = this.Bounds;
						bounds.Inflate(2, 2);
						this.OwnerControl.Invalidate(bounds);
					}
				}
			}
		}

		public bool Pressed
		{
			get
			{
				return this.pressed;
			}
			set
			{
				if (this.pressed != value)
				{
					this.pressed = value;
					if (this.Owner != null)
					{
						this.Owner.Invalidate(this.Bounds);
					}
					else if (this.OwnerControl != null)
					{
						this.OwnerControl.Invalidate(this.Bounds);
					}
				}
			}
		}
	}
}
