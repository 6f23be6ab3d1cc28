using System.ComponentModel;

namespace Janus.Windows.UI.CommandBars
{
	// The keys of the command's images in the image lists, for owners that look images up by key; a key left
	// empty is taken from the base command. Whether a parent command on a bar is a split button or a drop-down
	// button, and at which end of a bar the command stands. The internal key marks the commands that a bar
	// builds for its own customise menu; the keyboard form names a command by AssignedToInfo.
	public partial class UICommand
	{
		private string _imageKey = "";
		private string _hotImageKey = "";
		private string _selectedImageKey = "";
		private string _disabledImageKey = "";
		private string _largeImageKey = "";
		private string _largeHotImageKey = "";
		private string _largeSelectedImageKey = "";
		private string _internalKey = "";

		/// <summary>
		/// The key in the image list of the command's image; an index set in ImageIndex comes first.
		/// </summary>
		[DefaultValue("")]
		public string ImageKey
		{
			get { return _imageKey.Length == 0 && _currentBoundCommand != null ? _currentBoundCommand.ImageKey : _imageKey; }
			set { _imageKey = value == null ? "" : value; InvalidateCommand(); }
		}

		/// <summary>
		/// The key of the image shown while the pointer is over the command.
		/// </summary>
		[DefaultValue("")]
		public string HotImageKey
		{
			get { return _hotImageKey.Length == 0 && _currentBoundCommand != null ? _currentBoundCommand.HotImageKey : _hotImageKey; }
			set { _hotImageKey = value == null ? "" : value; InvalidateCommand(); }
		}

		/// <summary>
		/// The key of the image shown while the command is checked.
		/// </summary>
		[DefaultValue("")]
		public string SelectedImageKey
		{
			get { return _selectedImageKey.Length == 0 && _currentBoundCommand != null ? _currentBoundCommand.SelectedImageKey : _selectedImageKey; }
			set { _selectedImageKey = value == null ? "" : value; InvalidateCommand(); }
		}

		/// <summary>
		/// The key of the image shown while the command is disabled.
		/// </summary>
		[DefaultValue("")]
		public string DisabledImageKey
		{
			get { return _disabledImageKey.Length == 0 && _currentBoundCommand != null ? _currentBoundCommand.DisabledImageKey : _disabledImageKey; }
			set { _disabledImageKey = value == null ? "" : value; InvalidateCommand(); }
		}

		/// <summary>
		/// The key in the large image list of the command's image.
		/// </summary>
		[DefaultValue("")]
		public string LargeImageKey
		{
			get { return _largeImageKey.Length == 0 && _currentBoundCommand != null ? _currentBoundCommand.LargeImageKey : _largeImageKey; }
			set { _largeImageKey = value == null ? "" : value; InvalidateCommand(); }
		}

		/// <summary>
		/// The key in the large image list of the image shown while the pointer is over the command.
		/// </summary>
		[DefaultValue("")]
		public string LargeHotImageKey
		{
			get { return _largeHotImageKey.Length == 0 && _currentBoundCommand != null ? _currentBoundCommand.LargeHotImageKey : _largeHotImageKey; }
			set { _largeHotImageKey = value == null ? "" : value; InvalidateCommand(); }
		}

		/// <summary>
		/// The key in the large image list of the image shown while the command is checked.
		/// </summary>
		[DefaultValue("")]
		public string LargeSelectedImageKey
		{
			get { return _largeSelectedImageKey.Length == 0 && _currentBoundCommand != null ? _currentBoundCommand.LargeSelectedImageKey : _largeSelectedImageKey; }
			set { _largeSelectedImageKey = value == null ? "" : value; InvalidateCommand(); }
		}

		internal void SetInternalKey(string key) { _internalKey = key == null ? "" : key; }

		internal string GetInternalKey() { return _internalKey; }

		internal bool IsInternal() { return _internalKey.Length > 0; }
	
		private DropDownButtonStyle _dropDownButtonStyle = DropDownButtonStyle.Default;

		/// <summary>
		/// Whether the command, as a parent on a bar, is a split button (its click runs it, its arrow opens
		/// the sub-commands) or a drop-down button; Default takes the base command's.
		/// </summary>
		[DefaultValue(DropDownButtonStyle.Default)]
		public DropDownButtonStyle DropDownButtonStyle
		{
			get { return _dropDownButtonStyle; }
			set
			{
				if (_dropDownButtonStyle != value)
				{
					_dropDownButtonStyle = value;
					InvalidateCommand();
				}
			}
		}

		// The style in effect: the command's own, else its base command's, else a drop-down button.
		internal DropDownButtonStyle GetDropDownButtonStyle()
		{
			if (_dropDownButtonStyle != DropDownButtonStyle.Default)
				return _dropDownButtonStyle;
			if (_currentBoundCommand != null)
				return _currentBoundCommand.GetDropDownButtonStyle();
			return DropDownButtonStyle.DropDown;
		}

		private CommandAlignment _commandAlignment = CommandAlignment.Default;

		/// <summary>
		/// The end of a bar the command stands at: Near, or Far for commands gathered at the bar's far end;
		/// Default takes the base command's.
		/// </summary>
		[DefaultValue(CommandAlignment.Default)]
		public CommandAlignment CommandAlignment
		{
			get { return _commandAlignment; }
			set
			{
				if (_commandAlignment != value)
				{
					_commandAlignment = value;
					InvalidateCommand();
				}
			}
		}

		// The alignment in effect: the command's own, else its base command's, else Near.
		internal CommandAlignment GetCommandAlignment()
		{
			if (_commandAlignment != CommandAlignment.Default)
				return _commandAlignment;
			if (_currentBoundCommand != null)
				return _currentBoundCommand.GetCommandAlignment();
			return CommandAlignment.Near;
		}

		// How the keyboard form names the command a shortcut is assigned to: its text without mnemonic
		// markers, or its key when that leaves nothing.
		internal string AssignedToInfo
		{
			get
			{
				string text = Text.Replace("&", "");
				return text.Length > 0 ? text : Key;
			}
		}
}
}
