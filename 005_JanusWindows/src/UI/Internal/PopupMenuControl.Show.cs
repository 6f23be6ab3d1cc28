using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.UI.Internal
{
	// Opening the menu: the look is taken from the owner, the items are laid out in one column (image
	// column, text, shortcut), the menu is placed against the item it drops from and shown; the first
	// menu of a chain then runs the message loop until it closes (outside customize mode).
	internal partial class PopupMenuControl
	{
		/// <summary>
		/// Opens the menu at a screen point: the top left of the item it drops from, or the point of
		/// a context menu.
		/// </summary>
		internal void b(Point screenPoint)
		{
			visualStyle = owner.RealStyle;
			useThemes = owner.CanUseThemes;
			animation = owner.RealAnimation;
			isStandardStyle = visualStyle == VisualStyle.Standard;
			Font = owner.Font;
			borderSize = visualStyle == VisualStyle.Standard ? new Size(3, 3) : new Size(2, 2);
			bzw = new Rectangle(screenPoint, parentItem != null && ownerSize.IsEmpty ? parentItem.Bounds.Size : ownerSize);

			// The window is made hidden, so that showing it below maps it: a window made with the popup styles
			// (which leave out WS_VISIBLE) while the control counts as visible is never shown under Mono.
			Visible = false;
			using (Graphics graphics = CreateGraphics())
			{
				a(graphics);
			}

			Point location = a(bye);
			byf = location;
			Bounds = new Rectangle(location, bye);

			if (popupIndex >= 0 && popupIndex < items.Count)
				this.b(items.GetElement(popupIndex));
			else if (byc)
			{
				foreach (CommandItem item in items)
				{
					if (((ControlItem) item).b() && !item.Command.S())
					{
						this.b(item);
						break;
					}
				}
			}

			Visible = true;
			// The menu is fully shown: from now on a release of the left button on an item clicks it.
			bzc = true;
			if (u() != null && !u().AssociatedPopupForms.Contains(this))
				u().AssociatedPopupForms.Add(this);
			// In customize mode the menu stays open as a place to drop commands; the drag drives it.
			if (!(owner is PopupMenuControl) && (u() == null || !u().IsCustomizing))
				k();
		}

		/// <summary>
		/// Lays the visible commands out one under the other and sets the menu's size (bye): a
		/// shared image column (bza), the text and, right-aligned, the shortcut. Infrequent commands
		/// stay out until the owner shows them, and an expand button (expandButton) stands in for them.
		/// </summary>
		private void a(Graphics graphics, StringFormat format)
		{
			byd = false;
			items = new ControlItemCollection(this);
			expandButton = null;

			// A menu dropped from a colour-picker or control-popup command holds that command's control alone,
			// at the control's own size (a colour picker lays its cells out first).
			UICommand popupCommand = parentItem != null ? parentItem.Command : null;
			if (popupCommand != null && popupCommand.Control != null && (popupCommand.CommandType == CommandType.ColorPickerCommand || popupCommand.CommandType == CommandType.ControlPopup))
			{
				Control control = popupCommand.Control;
				if (control is Janus.Windows.EditControls.UIColorPicker)
					((Janus.Windows.EditControls.UIColorPicker) control).UpdateLayout();
				if (!Controls.Contains(control))
					Controls.Add(control);
				control.Location = new Point(borderSize.Width, borderSize.Height);
				bye = new Size(control.Width + borderSize.Width * 2, control.Height + borderSize.Height * 2);
				bzd = new Rectangle(Point.Empty, bye);
				return;
			}

			UIFormatStyle style = new UIFormatStyle(popupSettings.StateStyles.FormatStyle);
			int imageColumnWidth = 0;
			int textWidth = 0;
			int shortcutWidth = 0;
			bool hiddenInfrequent = false;
			System.Collections.ArrayList sizes = new System.Collections.ArrayList();

			foreach (UICommand command in commands)
			{
				if (!command.RuntimeVisible)
					continue;
				if (command.IsInfrequent && !owner.ShowInfrequentItems && !byx)
				{
					hiddenInfrequent = true;
					continue;
				}

				CommandItem item = new CommandItem(command, command.RuntimeText, this);
				item.b(command.IsEnabled);
				item.theShortcut = JanusShortcutHandler.GetShortcutString(command.Shortcut);

				Size size = a(graphics, item, item.bok, command, format, style, ref imageColumnWidth);
				if (item.theShortcut.Length > 0)
				{
					int width = (int) graphics.MeasureString(item.theShortcut, Font, 0, format).Width + 16;
					if (width > shortcutWidth)
						shortcutWidth = width;
				}
				if (size.Width > textWidth)
					textWidth = size.Width;
				sizes.Add(size);
				items.a(item);
			}

			int arrowWidth = 17;
			int width2 = textWidth + shortcutWidth + arrowWidth;
			int left = borderSize.Width;
			int y = borderSize.Height;

			for (int i = 0; i < items.Count; i++)
			{
				CommandItem item = (CommandItem) items.a(i);
				Size size = (Size) sizes[i];
				item.Bounds = new Rectangle(left, y, width2, size.Height);
				item.boi = new Rectangle(left, y, imageColumnWidth, size.Height);
				item.boj = new Rectangle(left + imageColumnWidth + 4, y, width2 - imageColumnWidth - 4 - arrowWidth, size.Height);
				y += size.Height;
			}

			if (hiddenInfrequent)
			{
				expandButton = new ControlItem(this);
				expandButton.Bounds = new Rectangle(left, y, width2, 16);
				y += 16;
			}

			bza = new Rectangle(left, borderSize.Height, imageColumnWidth, y - borderSize.Height);
			bye = new Size(width2 + borderSize.Width * 2, y + borderSize.Height);
			bzd = new Rectangle(Point.Empty, bye);
			style.DisposeInternal();
		}
	}
}
