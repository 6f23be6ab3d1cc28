/*
 * Layout entry for one command on a command bar. To the base item's text, image and bounds it adds
 * the bar, the command, grouping and overflow flags, an expanded state, and the arrow and check
 * rectangles measured for it.
 */
using System.Drawing;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.UI.Internal
{
	internal class CommandLayoutItem : LayoutItem
	{
		public UICommandBar CommandBar = null;

		public UICommand Command = null;

		public bool BeginGroup = false;

		private string secondaryText = "";

		private bool expanded = false;

		public bool IsOverflow = false;

		public bool ShowArrow = false;

		public Rectangle ArrowBounds = Rectangle.Empty;

		public bool ArrowHot = false;

		public Rectangle CheckBounds = Rectangle.Empty;

		public CommandLayoutItem()
		{
		}

		public CommandLayoutItem(UICommand command, string text)
		{
			this.Text = text;
			this.Command = command;
		}

		public string SecondaryText
		{
			get
			{
				return this.secondaryText;
			}
			set
			{
				this.secondaryText = value;
			}
		}

		public bool Expanded
		{
			get
			{
				return this.expanded;
			}
			set
			{
				this.expanded = value;
			}
		}

		/// <summary>
		/// True when the item has its own image, or its command is checked or has an icon. It reads
		/// Command, so Command must be set before this is called.
		/// </summary>
		public bool HasImage
		{
			get
			{
				if (base.Image != null)
				{
					return true;
				}
				if (this.Command.IsChecked)
				{
					return true;
				}
				if (this.Command.Icon != null)
				{
					return true;
				}
				return false;
			}
		}
	}
}
