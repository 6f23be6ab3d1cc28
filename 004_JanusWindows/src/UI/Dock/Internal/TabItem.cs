/*
 * Holds the per-tab state for one panel in a docked group's tab strip: text, icon, spacings,
 * orientation, the Selected and HotTracking flags, and the location and size a layout assigns.
 * GetSize only measures and returns a size; it does not store it, so Size and Location must be set
 * separately before Bounds means anything. The accessibility members take their name from the
 * panel and their state from the two flags. DoDefaultAction selects the panel when the container
 * passed in is a UIPanelGroup.
 */
using System.Drawing;
using System.Windows.Forms;

using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.Dock.Internal
{
	internal class TabItem
	{
		private UIPanelBase panel;
		private ItemOrientation orientation;
		private int wrapSpacing;
		private int spacing;
		private PanelIcon image;
		private Point location;
		private string text;

		internal bool HotTracking;
		internal bool Selected;

		private Control container;
		private AccessibleObject accessibilityObject;
		private bool showImage;
		private bool showText;
		private Size size;

		/// <summary>
		/// Defaults are the panel's text and small icon, horizontal orientation, 4 pixels for both
		/// spacings, and both image and text shown; parentControl is the container that
		/// DoDefaultAction later tests as a UIPanelGroup.
		/// </summary>
		internal TabItem(UIPanelBase panel, Control parentControl)
		{
			this.panel = panel;
			text = panel.Text;
			Image = panel.GetSmallIcon();
			orientation = ItemOrientation.Horizontal;
			location = Point.Empty;
			wrapSpacing = 4;
			spacing = 4;
			showImage = true;
			showText = true;
			container = parentControl;
		}

		internal Control Container
		{
			get
			{
				return container;
			}
		}

		internal UIPanelBase Panel
		{
			get
			{
				return panel;
			}
		}

		public string AccessibleName
		{
			get
			{
				if (panel != null)
				{
					// Use the Panel's AccessibleName/Text/Name
					string name = panel.AccessibleName;
					// Falls back from AccessibleName to Text to Name, treating null and empty
					// alike; the result can still be null or empty if all three are.
					if (name == null || name.Length == 0)
						name = panel.Text;
					if (name == null || name.Length == 0)
						name = panel.Name;
					return name;
				}
				return "";
			}
		}

		public AccessibleStates AccessibleState
		{
			get
			{
				// Always Focusable; Checked marks the selected tab and HotTracked the one under
				// the mouse.
				AccessibleStates state = AccessibleStates.Focusable;
				if (Selected)
					state |= AccessibleStates.Checked;

				if (HotTracking)
					state |= AccessibleStates.HotTracked;

				return state;
			}
		}

		internal AccessibleObject AccessibilityObject
		{
			get
			{
				// Created on first request and cached, so repeated calls return the same object.
				if (accessibilityObject == null)
					accessibilityObject = new Janus.Windows.UI.Tab.TabItemAccessibleObject(this);

				return accessibilityObject;
			}
		}

		public string AccessibleDefaultAction
		{
			get
			{
				// The returned action string depends only on whether a container was supplied.
				if (Container != null)
					return StringDecoder.Decode("ᒼᓠᓒᓝᓌᓑ");
				return StringDecoder.Decode("ᒹᓛᓎᓜᓜ");
			}
		}

		public void DoDefaultAction()
		{
			if (container != null)
			{
				// Does nothing when the container is not a UIPanelGroup.
				UIPanelGroup parentGroup = container as UIPanelGroup;
				if (parentGroup != null)
					parentGroup.SelectedPanel = Panel;
			}
		}

		internal Point Location
		{
			get
			{
				return location;
			}
			set
			{
				location = value;
			}
		}

		internal string Text
		{
			get
			{
				return text;
			}
			set
			{
				// Assigning null restores the panel's current text instead of storing null.
				if (value == null)
				{
					text = panel.Text;
					return;
				}
				text = value;
			}
		}

		internal PanelIcon Image
		{
			get
			{
				return image;
			}
			set
			{
				image = value;
			}
		}

		internal int Spacing
		{
			get
			{
				return spacing;
			}
			set
			{
				spacing = value;
			}
		}

		internal int WrapSpacing
		{
			get
			{
				return wrapSpacing;
			}
			set
			{
				wrapSpacing = value;
			}
		}

		internal ItemOrientation Orientation
		{
			get
			{
				return orientation;
			}
			set
			{
				orientation = value;
			}
		}

		internal bool ShowImage
		{
			get
			{
				return showImage;
			}
			set
			{
				showImage = value;
			}
		}

		internal bool ShowText
		{
			get
			{
				return showText;
			}
			set
			{
				showText = value;
			}
		}

		internal Size GetSize(Graphics graphics, UIFormatStyle style, Font font, int height, ItemOrientation tabsOrientation)
		{
			// Returns Size.Empty without measuring when there is no panel or panel manager.
			if (panel == null || panel.PanelManager == null)
				return Size.Empty;

			// Side effect: the item's own orientation is replaced by the orientation being
			// measured.
			orientation = tabsOrientation;
			Font tabFont = style.GetFont(font);
			bool textVisible = showText && text != null && text.Length != 0;

			Size tabSize = Size.Empty;
			if (textVisible)
			{
				SmartTextRenderer textAlign = new SmartTextRenderer(!panel.PanelManager.UseCompatibleTextRendering);
				textAlign.Alignment = StringAlignment.Center;
				textAlign.SingleLine = false;
				if (tabsOrientation == ItemOrientation.Vertical)
					textAlign.Vertical = true;

				SizeF textSize = textAlign.GetSize(graphics, text, tabFont, 0);

				// Adds one pixel to each truncated dimension of the measured text.
				tabSize = new Size((int)textSize.Width + 1, (int)textSize.Height + 1);
				textAlign.Dispose();
			}
			Size imageTotalSize = Size.Empty;
			if (showImage && Panel.PanelManager != null)
			{
				// A tab with an icon reserves the manager's space for that icon; a tab without one
				// reserves the default image area only if it also shows no text, so an image-only
				// tab still gets room.
				if (!Image.Empty)
					imageTotalSize = panel.PanelManager.GetImageSpace(Image);
				else if (!textVisible)
					imageTotalSize = panel.PanelManager.ImageTotalSize;
			}

			Size result;
			if (orientation == ItemOrientation.Horizontal)
			{
				// Along the strip, the image and text are each followed by their spacing, and one
				// more trailing gap is added. With spacing 4, wrapSpacing 4, a 16-wide image and
				// 40-wide text: 16+4+40+4+4 = 68. Image only gives 16+4+4 = 24, and text only
				// gives 40+4+4 = 48. The height is the larger of text and image plus 4.
				int tabWidth = 0;
				int tabSpacing = 0;
				tabWidth += imageTotalSize.Width;
				if (imageTotalSize.Width > 0)
				{
					tabWidth += spacing;
					if (tabSize.Width == 0)
						tabSpacing = spacing;
				}
				tabWidth += tabSize.Width;
				if (tabSize.Width > 0)
				{
					tabWidth += wrapSpacing;
					tabSpacing = wrapSpacing;
				}
				tabWidth += tabSpacing;
				int tabHeight = tabSize.Height;
				if (tabHeight < imageTotalSize.Height)
					tabHeight = imageTotalSize.Height;
				tabHeight += 4;

				result = new Size(tabWidth, tabHeight);
			}
			else
			{
				// Same rule turned on its side: heights and spacings are summed, and the width is
				// the larger of the text and image widths plus 4.
				int tabHeight = 0;
				int tabSpacing = 0;
				tabHeight += imageTotalSize.Height;
				if (imageTotalSize.Height > 0)
				{
					tabHeight += spacing;
					if (tabSize.Height == 0)
						tabSpacing = spacing;
				}
				tabHeight += tabSize.Height;
				if (tabSize.Height > 0)
				{
					tabHeight += wrapSpacing;
					tabSpacing = wrapSpacing;
				}
				tabHeight += tabSpacing;
				int tabWidth = tabSize.Width;
				if (tabWidth < imageTotalSize.Width)
					tabWidth = imageTotalSize.Width;
				tabWidth += 4;

				result = new Size(tabWidth, tabHeight);
			}
			return result;
		}

		internal Size Size
		{
			get
			{
				return size;
			}
			set
			{
				size = value;
			}
		}

		/// <summary>
		/// Relative to the tab strip, not the group; callers offset it by the strip's location.
		/// </summary>
		internal Rectangle Bounds
		{
			get
			{
				return new Rectangle(location, size);
			}
		}
	}
}
