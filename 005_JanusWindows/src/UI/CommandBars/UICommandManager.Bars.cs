using Janus.Windows.Common;

namespace Janus.Windows.UI.CommandBars
{
	// The manager's side of its bars and rebars: which bar may hot-track, which bars it takes and gives up,
	// putting a rebar on the form once it holds bars, the commands' default style and the colour scheme
	// the bars take from the visual style manager.
	public partial class UICommandManager
	{
		private string _colorScheme = "";
		private CommandStyle _commandsStyle = CommandStyle.Default;

		// Set while the manager is disposed: the rebars then keep their size as their bars go.
		internal bool disposingRebars;

		public string ColorScheme
		{
			get { return _colorScheme; }
			set
			{
				if (_colorScheme != value)
				{
					_colorScheme = value;
					InvalidateCommandBars();
				}
			}
		}

		public CommandStyle CommandsStyle
		{
			get { return _commandsStyle; }
			set
			{
				if (_commandsStyle != value)
				{
					_commandsStyle = value;
					InvalidateCommandBars();
				}
			}
		}

		// The colour scheme named by ColorScheme in the visual style manager; null without one.
		internal JanusColorScheme o()
		{
			if (_visualStyleManager != null)
				return _visualStyleManager.ColorSchemes[_colorScheme];
			return null;
		}

		// A bar hot-tracks unless another bar is in menu mode.
		internal bool e(UICommandBar bar)
		{
			return _activeBar == null || _activeBar == bar;
		}

		// A bar that belongs to another manager is not taken.
		internal bool CanAdd(UICommandBar bar)
		{
			return bar.CommandManager == null || bar.CommandManager == this;
		}

		internal bool CanRemove(UICommandBar bar)
		{
			return bar.CommandManager == this;
		}

		// A rebar that receives bars while on no form is put on the manager's form or container.
		internal void AddRebars(UIRebar rebar)
		{
			if (_containerControl != null && rebar.Parent == null)
				_containerControl.Controls.Add(rebar);
		}

		// A rebar left with no rows is taken off the container the manager put it on.
		internal void RemoveRebars(UIRebar rebar)
		{
			if (!disposingRebars && _containerControl != null && rebar.Parent == _containerControl)
				_containerControl.Controls.Remove(rebar);
		}
	}
}
