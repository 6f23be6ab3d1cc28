/*
 * The layout item of a button command. It shows the command at a size style, large or small,
 * and with or without its text; a group that runs short of room turns its large buttons small
 * and then hides the text of the small ones, through SizeStyle and ShowText.
 */
using System.Drawing;

namespace Janus.Windows.Ribbon
{
	internal class JNSX : JNSW
	{
		private CommandSizeStyle sizeStyle;
		private bool showText = true;
		// Whether the command's text is a single row (holds no line break), as the group element
		// reads its group's caption; a large drop-down button then puts its arrow on a row of its
		// own below the text.
		internal bool b;

		public JNSX(CommandBase command, ICommandHost owner, JNSW layoutItemOwner)
			: base(command, owner, layoutItemOwner)
		{
			ButtonCommand button = command as ButtonCommand;
			this.b = button == null || button.Text == null || button.Text.IndexOf(System.Environment.NewLine) <= 0;
			this.sizeStyle = button != null ? button.SizeStyle : CommandSizeStyle.Default;
			// A command left at Default takes the size its container gives its commands.
			if (this.sizeStyle == CommandSizeStyle.Default && command != null && command.ParentCommand != null)
				this.sizeStyle = command.ParentCommand.DefaultSizeStyle;
			if (this.sizeStyle == CommandSizeStyle.Default)
				this.sizeStyle = CommandSizeStyle.Small;
		}

		public virtual CommandSizeStyle SizeStyle
		{
			get { return this.sizeStyle; }
			set { this.sizeStyle = value; }
		}

		public virtual bool ShowText
		{
			get { return this.showText; }
			set { this.showText = value; }
		}

		// Whether the image is drawn as a bitmap, as the ribbon says for its commands.
		public virtual bool UseBitmap
		{
			get { return this.Ribbon != null && this.Ribbon.IsCompositionEnabled; }
		}

		// The size of a small command's image.
		public virtual Size SmallItemSize
		{
			get { return this.Owner != null ? this.Owner.SmallImageSize : new Size(16, 16); }
		}

		// The width of the drop-down arrow; a plain button has none.
		public virtual int ArrowWidth
		{
			get { return 0; }
		}
	}
}
