/*
 * Holds the layout state of one item that stands for a dock panel: its text, image and text
 * margins, orientation, location and size. MeasureSize computes the space the item needs from its
 * text and image, but does not store the result. Callers assign Size and Location, and Bounds then
 * combines them. IsPressed and IsHot are plain fields with no logic attached in this class.
 */
using System.Drawing;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.Dock.Internal
{
	internal class JNSBB
	{
		private UIPanelBase panel;
		private ItemOrientation orientation;
		private int textMargin;
		private int imageMargin;
		private JNSAX owner;
		private Point location;
		private string text;
		internal bool IsPressed;
		internal bool IsHot;
		private bool showImage;
		private bool showText;
		private Size size;
		/// <summary>
		/// The text is first copied from panel.Text and then replaced through the Text setter with
		/// panel.ISY(), so a null from ISY falls back to the panel's text.
		/// </summary>
		internal JNSBB(UIPanelBase panel)
		{
			this.panel = panel;
			this.text = panel.Text;
			this.Text = panel.ISY();
			this.orientation = ItemOrientation.Horizontal;
			this.location = Point.Empty;
			this.textMargin = 4;
			this.imageMargin = 4;
			this.showImage = true;
			this.showText = true;
		}
		internal UIPanelBase Panel
		{
			get
			{
				return this.panel;
			}
		}
		internal Point Location
		{
			get
			{
				return this.location;
			}
			set
			{
				this.location = value;
			}
		}
		internal string Text
		{
			get
			{
				return this.text;
			}
			set
			{
				// Null resets the text to the panel's own text instead of storing null.
				if (value == null)
				{
					this.text = this.panel.Text;
					return;
				}
				this.text = value;
			}
		}
		internal JNSAX Owner
		{
			get
			{
				return this.owner;
			}
			set
			{
				this.owner = value;
			}
		}
		internal int ImageMargin
		{
			get
			{
				return this.imageMargin;
			}
			set
			{
				this.imageMargin = value;
			}
		}
		internal int TextMargin
		{
			get
			{
				return this.textMargin;
			}
			set
			{
				this.textMargin = value;
			}
		}
		internal ItemOrientation Orientation
		{
			get
			{
				return this.orientation;
			}
			set
			{
				this.orientation = value;
			}
		}
		internal bool ShowImage
		{
			get
			{
				return this.showImage;
			}
			set
			{
				this.showImage = value;
			}
		}
		internal bool ShowText
		{
			get
			{
				return this.showText;
			}
			set
			{
				this.showText = value;
			}
		}
		/// <summary>
		/// Returns Size.Empty when there is no panel or panel manager. Otherwise it overwrites the
		/// stored orientation as a side effect, measures the text and the image, and stacks them
		/// along the orientation axis.
		/// </summary>
		internal Size MeasureSize(Graphics graphics, UIFormatStyle painterFormat, Font font, int dotSize, ItemOrientation orientation)
		{
			if (this.panel == null || this.panel.PanelManager == null)
			{
				return Size.Empty;
			}
			this.orientation = orientation;
			Font font2 = painterFormat.AW(font);
			bool flag = this.showText && this.text != null && this.text.Length != 0;
			Size size = Size.Empty;
			if (flag)
			{
				TextFormat jNSAW = new TextFormat(!this.panel.PanelManager.UseCompatibleTextRendering);
				jNSAW.CUNQ(StringAlignment.Center);
				jNSAW.LXS(false);
				if (orientation == ItemOrientation.Vertical)
				{
					jNSAW.LXS1(true);
				}
				SizeF sizeF = jNSAW.LXLI2(graphics, this.text, font2, 0);
				// Truncating and adding 1 rounds the size up, so a width of 37.2 becomes 38.
				size = new Size((int)sizeF.Width + 1, (int)sizeF.Height + 1);
				jNSAW.LXKhB();
			}
			Size size2 = Size.Empty;
			if (this.showImage && this.Panel.PanelManager != null)
			{
				// Non-container panels always get an image size from the manager, while containers
				// use the manager's Size only when there is no text to show.
				if (!this.Panel.IsContainer)
				{
					size2 = this.panel.PanelManager.QLp(this.Panel);
				}
				else if (!flag)
				{
					size2 = this.panel.PanelManager.Size;
				}
			}
			Size result;
			if (this.orientation == ItemOrientation.Horizontal)
			{
				// With a 16-pixel image, 40-pixel text and both margins at 4, the width is
				// 16+4+40+4 plus a trailing 4, giving 68. An image alone gives 16+4+4 = 24. The
				// height is the larger of the two heights plus 4.
				int num = 0;
				int num2 = 0;
				num += size2.Width;
				if (size2.Width > 0)
				{
					num += this.imageMargin;
					if (size.Width == 0)
					{
						num2 = this.imageMargin;
					}
				}
				num += size.Width;
				if (size.Width > 0)
				{
					num += this.textMargin;
					num2 = this.textMargin;
				}
				num += num2;
				int num3 = size.Height;
				if (num3 < size2.Height)
				{
					num3 = size2.Height;
				}
				num3 += 4;
				result = new Size(num, num3);
			}
			else
			{
				// Mirrors the horizontal case with width and height swapped.
				int num4 = 0;
				int num5 = 0;
				num4 += size2.Height;
				if (size2.Height > 0)
				{
					num4 += this.imageMargin;
					if (size.Height == 0)
					{
						num5 = this.imageMargin;
					}
				}
				num4 += size.Height;
				if (size.Height > 0)
				{
					num4 += this.textMargin;
					num5 = this.textMargin;
				}
				num4 += num5;
				int num6 = size.Width;
				if (num6 < size2.Width)
				{
					num6 = size2.Width;
				}
				num6 += 4;
				result = new Size(num6, num4);
			}
			return result;
		}
		internal Size Size
		{
			get
			{
				return this.size;
			}
			set
			{
				this.size = value;
			}
		}
		/// <summary>
		/// Uses the assigned Size, so it changes only when a caller stores a measured result.
		/// </summary>
		internal Rectangle Bounds
		{
			get
			{
				return new Rectangle(this.location, this.size);
			}
		}
	}
}
