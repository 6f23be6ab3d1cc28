/*
 * A button command that drops down a list of child commands (the base of Gallery and MdiListCommand).
 * It holds the child Commands, is their
 * ICommandContainer and hands their events on to its own parent, and asks the parent before it opens or
 * closes (a container's Opening/Closing handler returns true to cancel).
 */
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Ribbon
{
	public class DropDownCommand : ButtonCommand, ICommandContainer
	{
		internal CommandCollection commands;
		private DropDownButtonStyle dropDownStyle = DropDownButtonStyle.DropDown;
		private bool allowDropDownResize;
		private int maxDropDownItems = 8;
		private CommandSizeStyle commandsSizeStyle = CommandSizeStyle.Small;

		public DropDownCommand()
		{
		}

		public DropDownCommand(string key) : base(key)
		{
		}

		public DropDownCommand(string key, string text) : base(key, text)
		{
		}

		[Description("Represents the collection of commands shown in the drop-down.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CommandCollection Commands
		{
			get
			{
				if (this.commands == null)
					this.commands = new CommandCollection(this, false);
				return this.commands;
			}
		}

		[DefaultValue(DropDownButtonStyle.DropDown)]
		[Description("Determines whether the command shows a drop-down arrow or a split button.")]
		public DropDownButtonStyle DropDownStyle
		{
			get { return this.dropDownStyle; }
			set
			{
				if (this.dropDownStyle != value)
				{
					this.dropDownStyle = value;
					this.RefreshParent("DropDownStyle");
				}
			}
		}

		[DefaultValue(false)]
		[Description("Determines whether the user can resize the drop-down.")]
		public bool AllowDropDownResize
		{
			get { return this.allowDropDownResize; }
			set { this.allowDropDownResize = value; }
		}

		[DefaultValue(8)]
		[Description("Represents the maximum number of items shown in the drop-down at once.")]
		public int MaxDropDownItems
		{
			get { return this.maxDropDownItems; }
			set { this.maxDropDownItems = value; }
		}

		[DefaultValue(CommandSizeStyle.Small)]
		[Description("Represents the size style of the commands in the drop-down.")]
		public CommandSizeStyle CommandsSizeStyle
		{
			get { return this.commandsSizeStyle; }
			set { this.commandsSizeStyle = value; }
		}

		internal override CommandType CommandType
		{
			get { return CommandType.DropDownButton; }
		}

		/// <summary>
		/// Drops the command's list down in the ribbon or context menu that holds it.
		/// </summary>
		public void DropDown()
		{
			if (this.Ribbon != null)
				this.Ribbon.ShowDropDown(this);
			else if (this.RibbonContextMenu != null)
				this.RibbonContextMenu.DropDownCommand(this);
		}

		/// <summary>
		/// Asks the parent whether the drop-down may open; false when a handler cancelled it.
		/// </summary>
		internal bool MayOpenDropDown()
		{
			if (this.ParentCommand == null)
				return true;
			return !this.ParentCommand.CommandDropDownOpening(new CommandCancelEventArgs(this));
		}

		/// <summary>
		/// Asks the parent whether the drop-down may close; false when a handler cancelled it.
		/// </summary>
		internal bool ClosePopup(CommandCloseReason reason)
		{
			if (this.ParentCommand == null)
				return true;
			return !this.ParentCommand.CommandDropDownClosing(new DropDownClosingEventArgs(this, reason));
		}

		/// <summary>
		/// Tells the parent that the drop-down opened.
		/// </summary>
		internal void InvokeDropDownOpened()
		{
			if (this.ParentCommand != null)
				this.ParentCommand.CommandDropDownOpened(new CommandEventArgs(this));
		}

		/// <summary>
		/// Tells the parent that the drop-down closed.
		/// </summary>
		internal void InvokeDropDownClosed()
		{
			if (this.ParentCommand != null)
				this.ParentCommand.CommandDropDownClosed(new CommandEventArgs(this));
		}

		internal virtual void CommandDisposed(CommandBase cmd)
		{
			if (this.commands != null && this.commands.Contains(cmd))
				this.commands.Remove(cmd);
		}

		public override object Clone()
		{
			DropDownCommand c = new DropDownCommand();
			c.Key = this.Key;
			c.Text = this.Text;
			c.Enabled = this.Enabled;
			c.Visible = this.Visible;
			c.Image = this.Image;
			c.ImageIndex = this.ImageIndex;
			c.LargeImageIndex = this.LargeImageIndex;
			c.SizeStyle = this.SizeStyle;
			c.Style = this.Style;
			c.Tag = this.Tag;
			c.dropDownStyle = this.dropDownStyle;
			c.allowDropDownResize = this.allowDropDownResize;
			c.maxDropDownItems = this.maxDropDownItems;
			c.commandsSizeStyle = this.commandsSizeStyle;
			c.commands = this.Commands.Clone(c);
			return c;
		}

		internal override void Serialize(JanusLayoutWriter writer)
		{
			base.Serialize(writer);
			if (this.dropDownStyle != DropDownButtonStyle.DropDown)
				writer.AddValue("DropDownStyle", this.dropDownStyle);
			if (this.allowDropDownResize)
				writer.AddValue("AllowDropDownResize", this.allowDropDownResize);
			if (this.maxDropDownItems != 8)
				writer.AddValue("MaxDropDownItems", this.maxDropDownItems);
			if (this.commandsSizeStyle != CommandSizeStyle.Small)
				writer.AddValue("CommandsSizeStyle", this.commandsSizeStyle);
			if (this.commands != null && this.commands.Count > 0)
				writer.AddValue("Commands", this.commands);
		}

		internal override void Deserialize(JanusLayoutReader reader)
		{
			base.Deserialize(reader);
			this.dropDownStyle = (DropDownButtonStyle)JanusLayoutReader.GetPropertyValue(reader, "DropDownStyle", typeof(DropDownButtonStyle), DropDownButtonStyle.DropDown);
			this.allowDropDownResize = (bool)JanusLayoutReader.GetPropertyValue(reader, "AllowDropDownResize", typeof(bool), false);
			this.maxDropDownItems = (int)JanusLayoutReader.GetPropertyValue(reader, "MaxDropDownItems", typeof(int), 8);
			this.commandsSizeStyle = (CommandSizeStyle)JanusLayoutReader.GetPropertyValue(reader, "CommandsSizeStyle", typeof(CommandSizeStyle), CommandSizeStyle.Small);
			PropertyValue commandsReader = reader["Commands"];
			if (commandsReader != null)
				commandsReader.DeserializeObject(this.Commands);
		}

		#region ICommandContainer Members

		bool ICommandContainer.CanBeParentTo(CommandType commandType)
		{
			switch (commandType)
			{
				case CommandType.RibbonGroup:
				case CommandType.GalleryItem:
				case CommandType.StatusBarPanel:
					return false;
			}
			return true;
		}

		void ICommandContainer.CommandClicked(CommandEventArgs e)
		{
			if (this.ParentCommand != null)
				this.ParentCommand.CommandClicked(e);
		}

		void ICommandContainer.CommandAdded(CommandBase command)
		{
			if (this.ParentCommand != null)
				this.ParentCommand.CommandAdded(command);
		}

		void ICommandContainer.CommandRemoved(CommandBase command)
		{
			if (this.ParentCommand != null)
				this.ParentCommand.CommandRemoved(command);
		}

		bool ICommandContainer.CommandDropDownClosing(DropDownClosingEventArgs e)
		{
			return this.ParentCommand != null && this.ParentCommand.CommandDropDownClosing(e);
		}

		void ICommandContainer.CommandDropDownClosed(CommandEventArgs e)
		{
			if (this.ParentCommand != null)
				this.ParentCommand.CommandDropDownClosed(e);
		}

		bool ICommandContainer.CommandDropDownOpening(CommandCancelEventArgs e)
		{
			return this.ParentCommand != null && this.ParentCommand.CommandDropDownOpening(e);
		}

		void ICommandContainer.CommandDropDownOpened(CommandEventArgs e)
		{
			if (this.ParentCommand != null)
				this.ParentCommand.CommandDropDownOpened(e);
		}

		void ICommandContainer.CommandDisposed(CommandEventArgs e)
		{
			this.CommandDisposed(e.Command);
		}

		void ICommandContainer.CommandCheckedChanged(CommandEventArgs e)
		{
			ButtonCommand button = e.Command as ButtonCommand;
			if (button != null && button.Checked && button.ActAsOptionButton)
			{
				foreach (CommandBase command in this.Commands)
				{
					if (command is ButtonCommand && !ReferenceEquals(command, button) && ((ButtonCommand)command).ActAsOptionButton)
						((ButtonCommand)command).Checked = false;
				}
			}
		}

		void ICommandContainer.RemoveCore(CommandBase command)
		{
			this.Commands.RemoveAndCleanupInternal(command);
		}

		void ICommandContainer.InsertCommand(int index, CommandBase command)
		{
			this.Commands.Insert(index, command);
		}

		CommandCollection ICommandContainer.Commands
		{
			get { return this.Commands; }
		}

		Ribbon ICommandContainer.Ribbon
		{
			get { return this.Ribbon; }
		}

		RibbonContextMenu ICommandContainer.RibbonContextMenu
		{
			get { return this.RibbonContextMenu; }
		}

		CommandType ICommandContainer.CommandType
		{
			get { return this.CommandType; }
		}

		CommandSizeStyle ICommandContainer.DefaultSizeStyle
		{
			get { return this.commandsSizeStyle; }
		}

		bool ICommandContainer.IsEnabled
		{
			get { return this.IsEnabled; }
		}

		BoxStyle ICommandContainer.LayoutDirection
		{
			get { return BoxStyle.Vertical; }
		}

		AccessibleObject ICommandContainer.AccessibilityObject
		{
			get { return this.AccessibilityObject; }
		}

		#endregion
	}
}
