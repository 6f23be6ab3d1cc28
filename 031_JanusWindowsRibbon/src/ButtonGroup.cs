using System.ComponentModel;
using Janus.Windows.Common.Layouts;
using Janus.Windows.Ribbon.Design;
using Shortcut=System.Windows.Forms.Shortcut;
using System.Windows.Forms;
using System;
using System.Drawing.Design;

namespace Janus.Windows.Ribbon
{
	/// <summary>
	/// Represents a group of buttons that will be shown in a Popup or Control mode.
	/// </summary>
	[Designer("Janus.Windows.Ribbon.Design.ButtonGroupDesigner, Janus.Windows.Ribbon.Design, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf")]
	public class ButtonGroup : CommandBase, ICommandContainer, IKeyTipProvider
	{
		private CommandCollection _commands;
		
		/// <summary>
		/// Initializes a new instance of the ButtonGroup class. 
		/// </summary>
		public ButtonGroup() { }

		/// <summary>
		/// Initializes a new instance of the ButtonGroup class, using the specified key.
		/// </summary>
		/// <param name="key">The unique key of the command.</param>
		public ButtonGroup(string key) : base(key) { }

		#region ICommandContainer Members

		void ICommandContainer.InsertCommand(int index, CommandBase command)
		{
			this.Commands.Insert(index, command);
		}

		void ICommandContainer.RemoveCore(CommandBase command)
		{
            this.Commands.RemoveAndCleanupInternal(command);
		}

		void ICommandContainer.CommandAdded(CommandBase command)
		{
			if (this.ParentCommand != null)
			{
				this.ParentCommand.CommandAdded(command);
			}
		}

		void ICommandContainer.CommandRemoved(CommandBase command)
		{
			if (this.ParentCommand != null)
			{
				this.ParentCommand.CommandRemoved(command);
			}
		}

		void ICommandContainer.CommandClicked(CommandEventArgs e)
		{
			if (this.ParentCommand != null)
			{
				this.ParentCommand.CommandClicked(e);
			}
		}

		bool ICommandContainer.CommandDropDownClosing(DropDownClosingEventArgs e)
		{
			if (this.ParentCommand != null)
			{
				return this.ParentCommand.CommandDropDownClosing(e);
			}

			return false;
		}

		void ICommandContainer.CommandDropDownClosed(CommandEventArgs e)
		{
			if (this.ParentCommand != null)
			{
				this.ParentCommand.CommandDropDownClosed(e);
			}
		}

		void ICommandContainer.CommandDropDownOpened(CommandEventArgs e)
		{
			if (this.ParentCommand != null)
			{
				this.ParentCommand.CommandDropDownOpened(e);
			}
		}

		bool ICommandContainer.CommandDropDownOpening(CommandCancelEventArgs e)
		{
			if (this.ParentCommand != null)
			{
				return this.ParentCommand.CommandDropDownOpening(e);
			}

			return false;
		}

		Ribbon ICommandContainer.Ribbon
		{
			get
			{
				if (this.ParentCommand != null)
				{
					return this.ParentCommand.Ribbon;
				}

				return null;
			}
		}


		RibbonContextMenu ICommandContainer.RibbonContextMenu
		{
			get
			{
				if (this.ParentCommand != null)
				{
					return this.ParentCommand.RibbonContextMenu;
				}

				return null;
			}
		}

		CommandType ICommandContainer.CommandType
		{
			get { return CommandType.ButtonGroup; }
		}

		CommandSizeStyle ICommandContainer.DefaultSizeStyle
		{
			get { return CommandSizeStyle.Small; }
		}

		bool ICommandContainer.IsEnabled
		{
			get { return IsEnabled; }
		}

		BoxStyle ICommandContainer.LayoutDirection
		{
			get { return BoxStyle.Horizontal; }
		}

		void ICommandContainer.CommandDisposed(CommandEventArgs e)
		{
			if (this.Commands.Contains(e.Command))
			{
				this.Commands.Remove(e.Command);
			}
		}

		bool ICommandContainer.CanBeParentTo(CommandType commandType)
		{
			switch (commandType)
			{
				case CommandType.DropDownButton:
				case CommandType.LargeButton:
				case CommandType.SmallButton:
				case CommandType.ContainerControl:
				case CommandType.Gallery:
					return true;
			}

			return false;
		}

		void ICommandContainer.CommandCheckedChanged(CommandEventArgs e)
		{
			ButtonCommand command = e.Command as ButtonCommand;
			if (command != null)
			{
				if (command.Checked && command.ActAsOptionButton)
				{
					foreach (CommandBase item in this.Commands)
					{
						if ((item is ButtonCommand) &&
							item != e.Command && 
							((ButtonCommand)item).ActAsOptionButton)
						{
							((ButtonCommand)item).Checked = false;
						}
					}
				}
			}
		}

		AccessibleObject ICommandContainer.AccessibilityObject
		{
			get { return AccessibilityObject; }
		}

		#endregion

		#region IKeyTipProvider Members

		bool IKeyTipProvider.HasKeyTip
		{
			get { return false; }
		}

		string IKeyTipProvider.KeyTip
		{
			get { return ""; }
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this._commands != null)
				{
					for (int i = 0; i < this._commands.Count; i++)
					{
						CommandBase item = this._commands[i];
						item.SetParentCommand(null);
						item.CommandsOwner = null;
						item.Dispose();
					}
				}    
			}
           
            base.Dispose(disposing);
		}

		#region Object Model

		/// <summary>
		/// Initializes object fields.
		/// </summary>
		internal override void InitializeFields()
		{
			base.InitializeFields();
			this._commands = new CommandCollection(this, false);
			this.defaultMergeType = CommandMergeType.MergeItems;
			this.MergeType = this.defaultMergeType;
		}

		/// <summary>
		/// Serializes the instance using the specified JanusLayoutWriter.
		/// </summary>
		/// <param name="writer">The JanusLayoutWriter used to write serialization information.</param>
		internal override void Serialize(JanusLayoutWriter writer)
		{
			base.Serialize(writer);
			if (this._commands.Count > 0)
			{
				writer.AddValue("Commands", this._commands);
			}
		}

		/// <summary>
		/// Deserializes the instance using the specified JanusLayoutReader.
		/// </summary>
		/// <param name="reader">The JanusLayoutReader used to read serialization information.</param>
		internal override void Deserialize(JanusLayoutReader reader)
		{
			base.Deserialize(reader);
            this.DeserializeCommands(reader);
		}

		/// <summary>
		/// Gets the type of the command.
		/// </summary>
		internal override CommandType CommandType
		{
			get { return CommandType.ButtonGroup; }
		}

		/// <summary>
		/// Gets or sets the site of the control.
		/// </summary>
		public override System.ComponentModel.ISite Site
		{
			get { return base.Site; }
			set { base.Site = value; this.ConfigureSite(); }
		}

		/// <summary>
		/// Gets the commands being hosted in the ButtonGroup.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(false)]
		public CommandCollection Commands
		{
			get { return this._commands; }
		}

		/// <summary>
		/// Searches for a registered keyboard shortcut and executes it
		/// if it was found.
		/// </summary>
		/// <param name="shortcut">The Shortcut mask to search for.</param>
		/// <param name="inputControl">The control in which the Shortcut was pressed.</param>
		/// <param name="msg">The original Message that was sent to this inputControl.</param>
		/// <returns>True if the shortcut executed its commands, False if it wasn´t found.</returns>
		internal override bool SearchShortcut(Shortcut shortcut, Control inputControl, Message msg)
		{
			if (!this.Visible || !this.Enabled)
			{
				return false;
			}
        
			foreach (CommandBase cmd in this.Commands)
			{
				if (cmd.SearchShortcut(shortcut, inputControl, msg))
				{
					return true;
				}
			}

			return false;
		}
        #endregion

		#region Implementation

		/// <summary>
		/// Configures property's site
		/// </summary>
		private void ConfigureSite()
		{
		}

		/// <summary>
		/// Returns a cloned instance of the ButtonGroup.
		/// </summary>
		/// <returns>The cloned command.</returns>
		public override object Clone()
		{
			ButtonGroup clone = new ButtonGroup();
			clone._commands = this.Commands.Clone(clone);
			clone.Enabled = this.Enabled;
			clone.Key = this.Key;
			clone.Tag = this.Tag;
			clone.Visible = this.Visible;
            clone.AllowAddToQuickAccessBar = this.AllowAddToQuickAccessBar;
			return clone;
		}

		/// <summary>
		/// Deserializes commands added to this object.
		/// </summary>
		/// <param name="reader">Reader used for deserialization.</param>
		private void DeserializeCommands(JanusLayoutReader reader)
		{
			PropertyValue commandsPV = reader["Commands"];
			if (commandsPV != null)
			{
				commandsPV.DeserializeObject(this.Commands);
			}
            else
            {
                // Without valid serialization data, the collection is cleared
                for (int i = 0; i < this.Commands.Count; i++, i--)
                {
                    this.Commands[i].Dispose();
                }
            }
		}
		#endregion
	}
}
