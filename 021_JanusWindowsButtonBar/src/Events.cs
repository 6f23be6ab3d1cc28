using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Janus.Windows.ButtonBar
{
	// ==========================================================
	// ItemCancelEventArgs
	// ==========================================================

	/// <summary>
	/// An ItemCancelEventArgs is passed in events raised by the <see cref="ButtonBarItem"/>.
	/// </summary>
	public class ItemCancelEventArgs: EventArgs
	{
		ButtonBarItem buttonBarItem;
		bool cancel;

		internal ItemCancelEventArgs(ButtonBarItem item)
		{
			buttonBarItem = item;
		}

		/// <summary>
		/// The item that raised the event.
		/// </summary>
		public ButtonBarItem Item
		{
			get
			{
				return buttonBarItem;
			}
		}

		/// <summary>
		/// Set this to <c>true</c> to cancel raised operation;
		/// otherwise set set this to <c>false</c>.
		/// </summary>
		public bool Cancel
		{
			get
			{
				return cancel;
			}
			set
			{
				if (cancel != value)
				{
					cancel = value;
				}
			}
		}
	}

	// ==========================================================
	// GroupCancelEventArgs
	// ==========================================================

	/// <summary>
	/// A GroupCancelEventArgs is passed in events raised by the <see cref="ButtonBarGroup"/>.
	/// </summary>
	public class GroupCancelEventArgs: EventArgs
	{
		ButtonBarGroup group;
		bool cancel;

		internal GroupCancelEventArgs(ButtonBarGroup group)
		{
			this.group = group;
		}

		/// <summary>
		/// The group that raised the event.
		/// </summary>
		public ButtonBarGroup Group
		{
			get
			{
				return group;
			}
		}

		/// <summary>
		/// Set this to <c>true</c> to cancel raised operation;
		/// otherwise set set this to <c>false</c>.
		/// </summary>
		public bool Cancel
		{
			get
			{
				return cancel;
			}
			set
			{
				cancel=value;
			}
		}
	}

	// ==========================================================
	// DrawButtonBarAreaEventArgs
	// ==========================================================

	/// <summary>
	/// A DrawButtonBarAreaEventArgs is passed in the event <see cref="Janus.Windows.ButtonBar.ButtonBar.DrawButtonBarArea"/> raised by the <see cref="ButtonBar"/>.
	/// </summary>
	public class DrawButtonBarAreaEventArgs: EventArgs
	{
		object itemDrawn;
		Graphics graphics;
		Rectangle bounds=Rectangle.Empty;
		Brush backBrush;
		Brush foreBrush;
		ButtonBarArea buttonBarElement;
		Color backColor= Color.Empty;
		Color foreColor= Color.Empty;
		bool handled;
		ButtonBar buttonBar;

		internal DrawButtonBarAreaEventArgs(Graphics g ,ButtonBar buttonBar, ButtonBarArea area, Rectangle rect, object itemDrawn)
		{
			graphics=g;
			buttonBarElement=area;
			bounds=rect;
			this.itemDrawn=itemDrawn;
			this.buttonBar = buttonBar;
		}

		/// <summary>
		/// The <see cref="System.Drawing.Graphics"/> used to draw the element.
		/// </summary>
		public Graphics Graphics
		{
			get 
			{
				return graphics;
			}
		}

		/// <summary>
		/// The bounds of the element.
		/// </summary>
		public Rectangle Bounds
		{
			get
			{
				return bounds;
			}
		}

		/// <summary>
		/// The <see cref="ButtonBarGroup"/> whose it belongs.
		/// </summary>
		public ButtonBarGroup Group
		{
			get
			{
				switch (buttonBarElement)
				{
					case ButtonBarArea.ButtonBar:
						return null;
					case ButtonBarArea.Item:
						return ((this.Item != null) ? Item.Group : null);
					default:
						return itemDrawn as ButtonBarGroup;
				}
			}
		}

		/// <summary>
		/// The <see cref="ButtonBarItem"/> it belongs.
		/// </summary>
		public ButtonBarItem Item
		{
			get
			{				
				if (buttonBarElement == ButtonBarArea.Item)
					return itemDrawn as ButtonBarItem;
				else
					return null;
			}
		}

		/// <summary>
		/// Use this methos to paint the background of the element.
		/// </summary>
		public void PaintBackground()
		{
			buttonBar.DrawBackground(Graphics,buttonBarElement, itemDrawn);
		}

		/// <summary>
		/// The <see cref="System.Drawing.Brush"/> used to paint the background of the element.
		/// </summary>
		public Brush BackBrush
		{
			get
			{
				if (backBrush == null)
					backBrush = buttonBar.GetBackBrush(buttonBarElement, itemDrawn);
				return backBrush;
			}
		}

		/// <summary>
		/// The <see cref="System.Drawing.Brush"/> used to paint the text of the element.
		/// </summary>
		public Brush ForeBrush
		{
			get
			{
				if (buttonBarElement == ButtonBarArea.ButtonBar ||
					buttonBarElement == ButtonBarArea.GroupBackground)
					return null;					
				if (foreBrush == null)
					foreBrush = buttonBar.GetForeBrush(buttonBarElement, itemDrawn);
				return foreBrush;
			}
		}

		/// <summary>
		/// The user defined <see cref="System.Drawing.Color"/> used to paint the background of the element. 
		/// </summary>
		/// <remarks>It can be <see cref="Color.Empty"/> if no user defined colors had been specified.</remarks>
		public Color BackColor
		{
			get
			{
				if (backColor == Color.Empty)
					backColor = buttonBar.GetBackColor(buttonBarElement, itemDrawn);
				return backColor;
			}
		}

		/// <summary>
		/// The user defined <see cref="System.Drawing.Color"/> used to paint the text of the element.
		/// </summary>
		/// <remarks>It can be <see cref="Color.Empty"/> if no user defined colors had been specified.</remarks>
		public Color ForeColor
		{
			get
			{
				if (foreColor == Color.Empty)
					foreColor = buttonBar.GetForeColor(buttonBarElement, itemDrawn);
				return foreColor;
			}
		}

		/// <summary>
		/// The <see cref="ButtonBarArea"/> element.
		/// </summary>
		public ButtonBarArea ButtonBarArea
		{
			get
			{
				return buttonBarElement;
			}
		}

		/// <summary>
		/// Used to cancel the drawing. Set it to <c>true</c> to cancel drawing;
		/// <c>false</c> otherwise.
		/// </summary>
		public bool Handled
		{
			get
			{
				return handled;
			}
			set
			{
				handled = value;
			}
		}
	}

	// ==========================================================
	// GroupEventArgs
	// ==========================================================

	public class GroupEventArgs: EventArgs
	{
		private ButtonBarGroup buttonBarGroup;

		public GroupEventArgs(ButtonBarGroup group)
		{
			this.buttonBarGroup = group;
		}

		public ButtonBarGroup Group
		{
			get
			{
				return buttonBarGroup;
			}
		}
	}

	// ==========================================================
	// ItemEventArgs
	// ==========================================================

	public class ItemEventArgs: EventArgs
	{
		ButtonBarItem buttonBarItem;

		public ItemEventArgs(ButtonBarItem item)
		{
			this.buttonBarItem = item;
		}

		public ButtonBarItem Item
		{
			get
			{
				return buttonBarItem;
			}
		}
	}
}
