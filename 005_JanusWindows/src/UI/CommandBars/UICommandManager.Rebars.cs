using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.CommandBars
{
	// What the rebars, rows, bars and popup menus ask of the manager under their own names: whether the bars
	// hold their layout back (f), the drop target of a dragged command (A), the bars laid out again after a
	// merged command is hidden (r), the open menus closed (HideCommands), the menu focus (b), the next bar taking the keyboard
	// (F), the predefined styles the rebars and toolbars start from, the context menu a component holds, and
	// the customize dialog's Modify Selection menu.
	public partial class UICommandManager
	{
		// The last place a command dragged over a bar was shown to go to, and along which side; empty when
		// no feedback shows.
		private Point _dropPoint = Point.Empty;
		private int _dropSide;

		internal bool f() { return this.SuspendUpdates; }
		internal ICommandDropTarget A() { return this.DropTarget; }
		internal void r() { this.InvalidateCommandBars(); }

		internal void a(Point dropPoint, int dropSide)
		{
			_dropPoint = dropPoint;
			_dropSide = dropSide;
		}

		// A click on a rebar closes the menus open on every bar; unless keepFocus is set, no bar keeps the
		// menu focus.
		internal void HideCommands(bool keepFocus)
		{
			foreach (UICommandBar bar in this.CommandBars)
				bar.CloseActiveMenus(CommandCloseReason.AppClicked);
			if (!keepFocus)
				this.SetFocus(false);
		}

		// A bar that opens a popup takes the menu focus from the bar that had it (b(false), then d(bar)).
		internal void b(bool focus) { this.SetFocus(focus); }

		// Ctrl+Tab in a menu: the next visible bar after the active one selects its first item.
		internal void F()
		{
			int count = this.CommandBars.Count;
			if (count == 0)
				return;
			int start = this.ActiveBar != null ? this.CommandBars.IndexOf(this.ActiveBar) : -1;
			for (int i = 1; i <= count; i++)
			{
				UICommandBar bar = this.CommandBars[(start + i + count) % count];
				if (bar.Visible && bar != this.ActiveBar)
				{
					this.HideCommands(false);
					bar.SelectNextElement();
					return;
				}
			}
		}

		// The style a rebar (PredefinedStyle.Rebar) or a toolbar (PredefinedStyle.CommandBar) starts from in
		// the manager's visual style and the colours of its colour scheme (under Office 2007, of its Office scheme): the
		// light and dark ends of its background.
		internal UIFormatStyle GetFormatStyle(PredefinedStyle style)
		{
			UIFormatStyle result = new UIFormatStyle();
			if (style == PredefinedStyle.None)
				return result;
			CommandBarPalette colors = new CommandBarPalette();
			colors.UpdateColors(this.VisualStyle, this.o());
			Color light = colors.SelectedBackColor.IsEmpty ? SystemColors.Control : colors.SelectedBackColor;
			Color dark = colors.ControlLightColor.IsEmpty ? SystemColors.Control : colors.ControlLightColor;
			if (this.VisualStyle == VisualStyle.Office2007)
			{
				// The Office 2007 scheme's band (rebar) and toolbar strip colours.
				Internal.Office2007Renderer office = new Internal.Office2007Renderer(string.Empty, VisualStyle.Office2007, this.Office2007ColorScheme, this.Office2007CustomColor);
				light = style == PredefinedStyle.Rebar ? office.r : office.s;
				dark = style == PredefinedStyle.Rebar ? office.q : office.t;
			}
			result.BackColor = light;
			result.BackColorGradient = dark;
			return result;
		}

		internal UIFormatStyle a(PredefinedStyle style) { return this.GetFormatStyle(style); }

		// The context menu of the manager that a property of the component holds; null when none does.
		internal UIContextMenu GetContextMenu(Component owner)
		{
			if (owner == null)
				return null;
			foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(owner))
			{
				if (property.PropertyType != typeof(UIContextMenu))
					continue;
				UIContextMenu menu = property.GetValue(owner) as UIContextMenu;
				if (menu != null && this.ContextMenus.Contains(menu))
					return menu;
			}
			return null;
		}

		// The customize dialog's Modify Selection menu, dropped under its button (screen point and height):
		// the selected command is reset, deleted from its bar, shown in a style or made to begin a group.
		internal void ShowCommandProperties(Point screen, int height)
		{
			UICommand command = this.SelectedCommand;
			if (command == null)
				return;
			UICommandCollection holder = null;
			foreach (UICommandBar bar in this.CommandBars)
			{
				if (bar.Commands.Contains(command))
					holder = bar.Commands;
			}
			int index = holder != null ? holder.IndexOf(command) : -1;
			bool beginsGroup = index > 0 && holder[index - 1].IsSeparator;

			UIContextMenu menu = new UIContextMenu();
			UICommand reset = new UICommand("Reset", _builtInTexts[CommandsBuiltInText.Reset]);
			UICommand delete = new UICommand("Delete", _builtInTexts[CommandsBuiltInText.Delete]);
			UICommand defaultStyle = new UICommand("DefaultStyle", _builtInTexts[CommandsBuiltInText.DefaultStyle]);
			UICommand textAlways = new UICommand("TextAlways", _builtInTexts[CommandsBuiltInText.TextAlways]);
			UICommand imageAndText = new UICommand("ImageAndText", _builtInTexts[CommandsBuiltInText.ImageAndText]);
			UICommand beginGroup = new UICommand("BeginGroup", _builtInTexts[CommandsBuiltInText.BeginGroup]);
			defaultStyle.IsChecked = command.CommandStyle == CommandStyle.Default;
			textAlways.IsChecked = command.CommandStyle == CommandStyle.Text;
			imageAndText.IsChecked = command.CommandStyle == CommandStyle.TextImage;
			beginGroup.IsChecked = beginsGroup;
			delete.Enabled = holder != null ? InheritableBoolean.True : InheritableBoolean.False;
			beginGroup.Enabled = index > 0 ? InheritableBoolean.True : InheritableBoolean.False;
			menu.Commands.Add(reset);
			menu.Commands.Add(delete);
			menu.Commands.AddSeparator();
			menu.Commands.Add(defaultStyle);
			menu.Commands.Add(textAlways);
			menu.Commands.Add(imageAndText);
			menu.Commands.AddSeparator();
			menu.Commands.Add(beginGroup);
			menu.CommandClick += delegate(object sender, CommandEventArgs e)
			{
				if (e.Command == reset)
					command.Reset();
				else if (e.Command == delete)
					holder.Remove(command);
				else if (e.Command == defaultStyle)
					command.CommandStyle = CommandStyle.Default;
				else if (e.Command == textAlways)
					command.CommandStyle = CommandStyle.Text;
				else if (e.Command == imageAndText)
					command.CommandStyle = CommandStyle.TextImage;
				else if (e.Command == beginGroup)
				{
					if (beginsGroup)
						holder.RemoveAt(index - 1);
					else
					{
						UICommand separator = new UICommand();
						separator.CommandType = CommandType.Separator;
						holder.Insert(index, separator);
					}
				}
				this.InvalidateCommandBars();
			};
			menu.Show(new Point(screen.X, screen.Y + height));
		}
	}
}
