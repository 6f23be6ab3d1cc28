using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.CommandBars
{
	// The command as the command bar lays it out and handles its input: how its image and text share its cell
	// (L, M, N) and a size it keeps instead of the measured one; whether it is held down by the mouse (cgm),
	// may be pressed, stays selected, takes part in keyboard navigation and shortcuts; whether its popup may
	// close; its hosted control under the bar's names.
	public partial class UICommand
	{
		private TextImageRelation _textImageRelation = TextImageRelation.Default;
		private ContentAlignment _textAlignment = ContentAlignment.Default;
		private ContentAlignment _imageAlignment = ContentAlignment.Default;
		private Size _size = Size.Empty;
		private InheritableBoolean _allowCustomizeCommands = InheritableBoolean.Default;
		// Set while the mouse holds the command's button down.
		internal bool cgm;

		/// <summary>
		/// Specifies where the image of the command is placed in relation to its text; Default follows the bar's TextAlign.
		/// </summary>
		[DefaultValue(TextImageRelation.Default)]
		public TextImageRelation TextImageRelation
		{
			get { return _textImageRelation == TextImageRelation.Default && _currentBoundCommand != null ? _currentBoundCommand.TextImageRelation : _textImageRelation; }
			set { _textImageRelation = value; InvalidateCommand(); }
		}

		/// <summary>
		/// Specifies the alignment of the text of the command in its area.
		/// </summary>
		[DefaultValue(ContentAlignment.Default)]
		public ContentAlignment TextAlignment
		{
			get { return _textAlignment == ContentAlignment.Default && _currentBoundCommand != null ? _currentBoundCommand.TextAlignment : _textAlignment; }
			set { _textAlignment = value; InvalidateCommand(); }
		}

		/// <summary>
		/// Specifies the alignment of the image of the command in its area; Default centres it.
		/// </summary>
		[DefaultValue(ContentAlignment.Default)]
		public ContentAlignment ImageAlignment
		{
			get { return _imageAlignment == ContentAlignment.Default && _currentBoundCommand != null ? _currentBoundCommand.ImageAlignment : _imageAlignment; }
			set { _imageAlignment = value; InvalidateCommand(); }
		}

		/// <summary>
		/// The size the command takes on a command bar; an empty size lets the bar measure its image and text.
		/// </summary>
		public Size Size
		{
			get { return _size.IsEmpty && _currentBoundCommand != null ? _currentBoundCommand.Size : _size; }
			set { _size = value; InvalidateCommand(); }
		}

		public bool ShouldSerializeSize() { return !_size.IsEmpty; }

		public void ResetSize() { Size = Size.Empty; }

		/// <summary>
		/// Specifies whether the sub-commands of the command can be customized in customize mode.
		/// </summary>
		[DefaultValue(InheritableBoolean.Default)]
		public InheritableBoolean AllowCustomizeCommands
		{
			get { return _allowCustomizeCommands == InheritableBoolean.Default && _currentBoundCommand != null ? _currentBoundCommand.AllowCustomizeCommands : _allowCustomizeCommands; }
			set { _allowCustomizeCommands = value; }
		}

		internal TextImageRelation L() { return this.TextImageRelation; }
		internal ContentAlignment M() { return this.TextAlignment; }
		internal ContentAlignment N() { return this.ImageAlignment == ContentAlignment.Default ? ContentAlignment.MiddleCenter : this.ImageAlignment; }

		// The container that holds the command: two items of one command in the same container are one.
		internal ICommandOwner Q() { return _owner; }
		// A disabled command is highlighted only in a vertical bar, as in a menu.
		internal bool X() { return this.IsEnabled; }
		internal bool IsAvailable() { return this.IsVisible; }
		// Separators and labels are passed over by the arrow keys and cannot be pressed.
		internal bool IsExcludedFromNavigation() { return this.IsSeparator || this.CommandType == CommandType.Label; }
		internal bool CanBePressed() { return this.IsEnabled && !this.IsExcludedFromNavigation(); }
		// A parent stays selected after the mouse is released, since its popup stays open.
		internal bool CanActivate() { return this.IsParent; }
		// A menu that goes leaves none of its commands held down.
		internal void ResetVisited() { cgm = false; }
		internal void OnUnPressed()
		{
			cgm = false;
			InvalidateCommand();
		}
		// Commands the bars and menus make for themselves (internal keys) are left out of the customize lists.
		internal bool ToBeDisplayedOnForm() { return this.IsInternal(); }

		// Whether the popup of the command may close for this reason: its owner's closing event may cancel it.
		internal bool a(CommandCloseReason reason)
		{
			CommandClosingEventArgs e = new CommandClosingEventArgs(this, reason);
			((ICommandOwner)this).OnCommandClosing(e);
			return !e.Cancel;
		}

		internal Control ToolStripItem { get { return this.Control; } }
		internal bool FocusControl() { return UIHelper.FocusControl(this.Control); }
		// A disposed bar's command lets go of the base command it is bound to.
		internal void ReleaseResources() { this.Perform(); }
	}
}
