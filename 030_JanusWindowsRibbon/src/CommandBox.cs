/*
 * A command that holds child commands in its own CommandCollection and arranges them in the
 * direction given by BoxStyle, with optional centering, spacing and auto-sizing of the items. Its
 * explicit JNSA members pass child notifications (added, removed, clicked, drop-down opening and
 * closing) up to whatever _getCommandsOwner returns, and fall back to false or null when there is
 * no owner. CanBeParentTo limits which command types may be nested, and checked changes give
 * option-button behaviour among siblings. The layout setters call InvalidateArrange only when a
 * value actually changes. Serialize writes only non-default values, and Deserialize restores them
 * with the same defaults, so a default box round-trips with no entries.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Janus.Windows.Common.Layouts;
using System.Collections.Generic;
using Janus.Windows.Common;

namespace Janus.Windows.Ribbon
{
	/// <summary>
	/// Represents contains commands, allows arrange them virtically or horizontally
	/// </summary>
	[Designer(typeof(Janus.Windows.Ribbon.Design.JNSBY))]
	public class CommandBox : CommandBase, JNSA, JNSE
	{
		// Methods
		public CommandBox()
		{
		}

        /// <summary>
        /// The style is assigned to the field directly rather than through BoxStyle, so this
        /// constructor never calls InvalidateArrange.
        /// </summary>
        public CommandBox(string key, BoxStyle boxStyle)
            : base(key)
        {
            this.boxStyle = boxStyle;
		}

		/// <summary>
		/// Structural edits go straight to the Commands collection that this box owns.
		/// </summary>
		void JNSA.InsertCommand(int index, CommandBase command)
		{
			this.Commands.Insert(index, command);
		}

		void JNSA.RemoveCore(CommandBase command)
		{
			this.Commands.RemoveCore(command);
		}

		/// <summary>
		/// Child notifications are forwarded one level up to the owner; with no owner they are
		/// silently dropped.
		/// </summary>
		void JNSA.CommandAdded(CommandBase command)
		{
			if (this._getCommandsOwner() != null)
				this._getCommandsOwner().CommandAdded(command);
		}

		void JNSA.CommandRemoved(CommandBase command)
		{
			if (this._getCommandsOwner() != null)
				this._getCommandsOwner().CommandRemoved(command);
		}

		void JNSA.CommandClicked(CommandEventArgs e)
		{
			if (this._getCommandsOwner() != null)
				this._getCommandsOwner().CommandClicked(e);
		}

		/// <summary>
		/// With no owner the result is false; otherwise the owner's answer is returned unchanged.
		/// </summary>
		bool JNSA.CommandDropDownClosing(DropDownClosingEventArgs e)
		{
			return (this._getCommandsOwner() != null) ? this._getCommandsOwner().CommandDropDownClosing(e) : false;
		}

		void JNSA.CommandDropDownClosed(CommandEventArgs e)
		{
			if (this._getCommandsOwner() != null)
				this._getCommandsOwner().CommandDropDownClosed(e);
		}

		void JNSA.CommandDropDownOpened(CommandEventArgs e)
		{
			if (this._getCommandsOwner() != null)
				this._getCommandsOwner().CommandDropDownOpened(e);
		}

		bool JNSA.CommandDropDownOpening(CommandCancelEventArgs e)
		{
			return (this._getCommandsOwner() != null) ? this._getCommandsOwner().CommandDropDownOpening(e) : false;
		}

		/// <summary>
		/// Ribbon is found through the owner chain, so a box that is not yet attached to an owner
		/// reports null.
		/// </summary>
		Ribbon JNSA.Ribbon
		{
			get
			{
				return (this._getCommandsOwner() != null) ? this._getCommandsOwner().Ribbon : null;
			}
		}

		RibbonContextMenu JNSA.RibbonContextMenu
		{
            get
            {
                return (this._getCommandsOwner() != null) ? this._getCommandsOwner().RibbonContextMenu : null;
            }
		}

		CommandType JNSA.CommandType
		{
			get
			{
				// Matches the internal CommandType override further down, so both views of the
				// type agree.
				return CommandType.Box;
			}
		}

		CommandSizeStyle JNSA.DefaultSizeStyle
		{
			get
			{
				// Children that do not pick their own size fall back to Large inside a box.
				return CommandSizeStyle.Large;
			}
		}

		bool JNSA.IsEnabled
		{
			get
			{
				return this.IsEnabled;
			}
		}

		BoxStyle JNSA.LayoutDirection
		{
			get
			{
				// The layout direction seen through JNSA is simply the public BoxStyle value.
				return this.BoxStyle;
			}
		}

		// Required Commands hierarchy
		void JNSA.CommandDisposed(CommandEventArgs e)
		{
			// The Contains check makes a second notification for a command that was already
			// removed do nothing.
			if (Commands.Contains(e.Command))
				Commands.Remove(e.Command);
		}

		bool JNSA.CanBeParentTo(CommandType commandType)
		{
			// A box may nest buttons, groups, controls, galleries, separators, labels and other
			// boxes; Ribbon, RibbonGroup, GalleryItem and any type not listed are refused.
			switch (commandType)
			{
                case CommandType.LargeButton:
                case CommandType.SmallButton:
                case CommandType.DropDownButton:
                case CommandType.ButtonGroup:
                case CommandType.ContainerControl:
                case CommandType.Box:
                case CommandType.Gallery:
                case CommandType.Separator:
                case CommandType.Label:
                    return true;
                case CommandType.Ribbon:
                case CommandType.RibbonGroup:
                case CommandType.GalleryItem:
				default:
					return false;
			}
		}

        void JNSA.CommandCheckedChanged(CommandEventArgs e)
        {   // if command has changed the checked state
            // and act as option button uncheck the rest
            ButtonCommand btCmd = e.Command as ButtonCommand;
            // Only a button that became checked and acts as an option button triggers this. For
            // example, with option buttons A, B and C, checking B sets A and C to unchecked; plain
            // buttons and commands nested deeper are left alone.
            if (btCmd != null && btCmd.Checked && btCmd.ActAsOptionButton)
            {
                foreach (CommandBase cmd in this.Commands)
                {
                    if (cmd is ButtonCommand && cmd != e.Command && 
                        ((ButtonCommand)cmd).ActAsOptionButton)
                        ((ButtonCommand)cmd).Checked = false;
                }
            }
        }

		bool JNSE.HasKeyTip
		{
			get
			{
				// A box never shows a key tip of its own, whatever KeyTip returns.
				return false;
			}
		}

		string JNSE.KeyTip
		{
			get
			{
				return Localization.L_("kmD");
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && commands != null)
			{
				// Both owner links of each child are cleared before that child is disposed, so the
				// child is detached from this box while its own Dispose runs.
				for (int i = 0; i < commands.Count; i++)
				{
					CommandBase cmd = commands[i];
					// Reset parent Commands
					cmd._setCommandsOwner(null);
                    cmd.CommandsOwner = null;
					// Dispose the command
					cmd.Dispose();
				}
			}
			base.Dispose (disposing);
        }

		internal override void InitializeFields()
		{
			base.InitializeFields();

			// The collection is created with this box as its owner; every child added later is
			// tracked through it.
			this.commands = new CommandCollection(this, false);
            this.boxStyle = BoxStyle.Vertical;
			this.itemsSpace = 0;
            this.allowAutoSizeItems = true;
			// Both the MergeType property and its backing field are set to MergeItems.
			this.MergeType = this.mergeType = CommandMergeType.MergeItems;
		}

        private void initSite()
        {
        }

		internal override bool SearchShortcut(Shortcut shortcut, Control inputControl, Message msg)
		{
			// A hidden or disabled box matches no shortcut, even if a child would.
			if (!Visible || !Enabled) return false;
			foreach (CommandBase cmd in Commands)
			{
				// Children are searched in collection order, and the first one that matches ends
				// the search.
				if (cmd.SearchShortcut(shortcut, inputControl, msg)) return true;
			}
			return false;
		}
		#region Cloning

		public override object Clone()
		{
			CommandBox clone = new CommandBox();
			clone.allowAutoSizeItems = this.allowAutoSizeItems;
			clone.boxStyle = this.boxStyle;
			clone.centerItems = this.centerItems;
			// The children are cloned against the new box, so the copies belong to the clone and
			// not to this box.
			clone.commands = this.commands.Clone(clone);
			clone.Enabled = this.Enabled;
			clone.itemsSpace = this.itemsSpace;
			clone.Key = this.Key;
			clone.Tag = this.Tag;
			clone.Visible = this.Visible;
			clone.AllowAddToQuickAccessBar = this.AllowAddToQuickAccessBar;

			return clone;
		}
        #endregion

        public override ISite Site
        {
            get
            {
                return base.Site;
            }
            set
            {
                // The base site is stored first, then initSite runs.
                base.Site = value;
                this.initSite();
            }
        }

        #region Properties

        /// <summary>
        /// Specifies the orientation of the commands in a CommandBox.
        /// </summary>
        [Description("Specifies the orientation of the commands in a CommandBox.")]
        [DefaultValue(BoxStyle.Vertical)]
        public BoxStyle BoxStyle
        {
            get
            {
                return this.boxStyle;
            }
            set
            {
                // Setting the same value again does nothing, which avoids a needless rearrange.
                if (this.boxStyle != value)
                {
                    this.boxStyle = value;

                    this.InvalidateArrange(Localization.L_("ᒫᓘᓡᒼᓝᓢᓕᓎ"));
                }
            }
        }
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public CommandCollection Commands
        {
            get
            {
                return this.commands;
            }
        }


        /// <summary>
        /// Specifies whether the items will be centered in the bounds of the CommandBox.
        /// </summary>
        [DefaultValue(false)]
        [Description("Specifies whether the items will be centered in the bounds of the CommandBox.")]
        public bool CenterItems
        {
            get
            {
                return this.centerItems;
            }
            set
            {
                if (this.centerItems != value)
                {
                    this.centerItems = value;
                    this.InvalidateArrange(Localization.L_("ᒬᓎᓗᓝᓎᓛᒲᓝᓎᓖᓜ"));
                }
            }
        }
        /// <summary>
        /// Indicates the space between the items in the box
        /// </summary>
        [Description("Indicates the space between the items in the box")]
        [DefaultValue(0)]
        public int ItemsSpace
        {
            get
            {
                return this.itemsSpace;
            }
            set
            {
                if (this.itemsSpace != value)
                {
                    // Negative spacing throws before anything is stored; zero is the default and
                    // is allowed. An unchanged value returns before this check is reached.
                    if (value < 0) throw new ArgumentException(Localization.L_("ᒲᓝᓎᓖᒼᓙᓊᓌᓎᒉᓖᓞᓜᓝᒉᓋᓎᒉᓎᓚᓞᓊᓕᒉᓘᓛᒉᓋᓒᓐᓐᓎᓛᒉᓝᓑᓊᓗᒉᓣᓎᓛᓘ"));
                    this.itemsSpace = value;

                    this.InvalidateArrange(Localization.L_("ᒲᓝᓎᓖᓜᒼᓙᓊᓌᓎ"));
                }
            }
        }
        /// <summary>
        /// Specifies whether the items in the box can change its SizeStyle and display properties to fit in the area of the Ribbon.
        /// </summary>
        [Description("Specifies whether the items in the box can change its SizeStyle and display properties to fit in the area of the Ribbon.")]
        [DefaultValue(true)]
        public bool AllowAutoSizeItems
        {
            get
            {
                return this.allowAutoSizeItems;
            }
            set
            {
                if (this.allowAutoSizeItems != value)
                {
                    this.allowAutoSizeItems = value;
                    this.InvalidateArrange(Localization.L_("ᒪᓕᓕᓘᓠᒪᓞᓝᓘᒼᓒᓣᓎᒲᓝᓎᓖᓜ"));
                }
            }
        }

        internal override CommandType CommandType
        {
            get
            {
                return CommandType.Box;
            }
        }
        #endregion


        /// <summary>
        /// Only values that differ from the defaults set in InitializeFields are written.
        /// AllowAutoSizeItems is written only when it is false, BoxStyle only when it is not
        /// Vertical, CenterItems only when it is true, ItemsSpace only when it is non-zero, and
        /// Commands only when there is at least one child.
        /// </summary>
        internal override void Serialize(JanusLayoutWriter writer)
        {
            base.Serialize(writer);
            if (!this.allowAutoSizeItems)
                writer.AddValue(Localization.L_("ᒪᓕᓕᓘᓠᒪᓞᓝᓘᒼᓒᓣᓎᒲᓝᓎᓖᓜ"), this.allowAutoSizeItems);
            if (this.boxStyle != BoxStyle.Vertical)
                writer.AddValue(Localization.L_("ᒫᓘᓡᒼᓝᓢᓕᓎ"), this.boxStyle);
            if (this.centerItems)
                writer.AddValue(Localization.L_("ᒬᓎᓗᓝᓎᓛᒲᓝᓎᓖᓜ"), this.centerItems);
            if (this.commands != null && this.commands.Count > 0)
                writer.AddValue(Localization.L_("ᒬᓘᓖᓖᓊᓗᓍᓜ"), this.commands);
            if (this.itemsSpace != 0)
                writer.AddValue(Localization.L_("ᒲᓝᓎᓖᓜᒼᓙᓊᓌᓎ"), this.itemsSpace);
        }

        internal override void Deserialize(JanusLayoutReader reader)
        {
            base.Deserialize(reader);
            // Each missing entry falls back to the same default that Serialize skips, so the
            // omitted values come back unchanged.
            this.allowAutoSizeItems = (bool)JanusLayoutReader.GetPropertyValue(reader, Localization.L_("ᒪᓕᓕᓘᓠᒪᓞᓝᓘᒼᓒᓣᓎᒲᓝᓎᓖᓜ"), typeof(bool), true);
            this.boxStyle = (BoxStyle)JanusLayoutReader.GetPropertyValue(reader, Localization.L_("ᒫᓘᓡᒼᓝᓢᓕᓎ"), typeof(BoxStyle), BoxStyle.Vertical);
            this.centerItems = (bool)JanusLayoutReader.GetPropertyValue(reader, Localization.L_("ᒬᓎᓗᓝᓎᓛᒲᓝᓎᓖᓜ"), typeof(bool), false);
            this.itemsSpace = (int)JanusLayoutReader.GetPropertyValue(reader, Localization.L_("ᒲᓝᓎᓖᓜᒼᓙᓊᓌᓎ"), typeof(int), 0);
            this.deserializeCommands(reader);
        }

        /// <summary>
        /// If the layout has no commands entry, which is what Serialize produces for an empty box,
        /// the existing children are disposed. The index is stepped back after each Dispose, so the
        /// loop ends only once Count reaches zero.
        /// </summary>
        private void deserializeCommands(JanusLayoutReader p)
        {
            PropertyValue value = p[Localization.L_("ᒬᓘᓖᓖᓊᓗᓍᓜ")];
            if (value != null)
            {
                value.DeserializeObject(this.commands);
            }
            else
            {
                for (int i = 0; i < this.commands.Count; i++)
                {
                    this.commands[i].Dispose();
                    i--;
                }
            }
        }

        // Fields
        private CommandCollection commands;
        private bool centerItems;
        private int itemsSpace;
        private BoxStyle boxStyle;
        private bool allowAutoSizeItems;
    }
}
