using Janus.Windows.Common;

namespace Janus.Windows.UI.CommandBars
{
	// The manager's side of its bars and rebars: which bar may hot-track, which bars it takes and gives up,
	// putting a rebar on the form once it holds bars, the settings the bars inherit (commands' style, text
	// alignment, popup view, merging) and the colour scheme the bars take from the visual style manager.
	public partial class UICommandManager
	{
		private string _colorScheme = "";
		private CommandStyle _commandsStyle = CommandStyle.Default;
		private TextAlign _textAlign = TextAlign.Right;
		private View _popupView = View.SmallIcons;
		private bool _allowMerge = true;

		private ICommandDropTarget _dropTarget;

		// The bar or menu that a dragged command is over. When another one takes its place, the one
		// before ends its drop feedback.
		internal void a(ICommandDropTarget target)
		{
			if (_dropTarget != null && _dropTarget != target)
				_dropTarget.f(System.Windows.Forms.Cursor.Position);
			_dropTarget = target;
		}

		internal ICommandDropTarget DropTarget
		{
			get { return _dropTarget; }
		}

		// A bar may take a key that no other bar of the manager has (keys compare ignoring case).
		internal bool IsKeyAvailable(UICommandBar bar, string key)
		{
			UICommandBar other = this.CommandBars.GetCommandBarByKey(key);
			return other == null || other == bar;
		}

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
					ApplyColorScheme();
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

		// Where the bars place a command's text beside its image, when a bar leaves it Default.
		public TextAlign TextAlign
		{
			get { return _textAlign; }
			set
			{
				if (_textAlign != value)
				{
					_textAlign = value;
					InvalidateCommandBars();
				}
			}
		}

		// The view of the popup menus, when a bar leaves its PopupView Default.
		public View PopupView
		{
			get { return _popupView; }
			set { _popupView = value; }
		}

		// Whether an MDI child's bars merge into this manager's, when a bar leaves its AllowMerge Default.
		public bool AllowMerge
		{
			get { return _allowMerge; }
			set { _allowMerge = value; }
		}

		// The colour scheme named by ColorScheme in the visual style manager; null without one.
		internal JanusColorScheme o()
		{
			if (_visualStyleManager != null)
				return _visualStyleManager.ColorSchemes[_colorScheme];
			return null;
		}

		// The manager, and the bars and rebars that inherit from it, take the style and the Office colours of the
		// colour scheme, and are painted again.
		private void ApplyColorScheme()
		{
			JanusColorScheme scheme = o();
			if (scheme != null)
			{
				_visualStyle = (VisualStyle)System.Enum.Parse(typeof(VisualStyle), scheme.VisualStyle.ToString());
				_officeColorScheme = scheme.OfficeColorScheme;
				_officeCustomColor = scheme.OfficeCustomColor;
				_office2007ColorScheme = JNSCB.a(scheme.Office2007ColorScheme);
			}
			InvalidateCommandBars();
			foreach (UIRebar rebar in new UIRebar[] { _topRebar, _bottomRebar, _leftRebar, _rightRebar })
			{
				if (rebar != null)
					rebar.Invalidate();
			}
		}

		private void VisualStyleManager_ColorSchemeChanged(object sender, ColorSchemeChangedEventArgs e)
		{
			if (e.ColorScheme == null || object.ReferenceEquals(e.ColorScheme, o()))
				ApplyColorScheme();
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
	
		// A click elsewhere in the application closes the menus open on every bar.
		internal void BroadcastCommandClicking(CommandCloseReason reason)
		{
			foreach (UICommandBar bar in _commandBars)
				bar.CloseActiveMenus(reason);
		}
}
}
