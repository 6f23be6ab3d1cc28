using System.ComponentModel;
using System.Drawing.Design;
using Janus.Windows.Ribbon.Design;
using Janus.Windows.Common.Layouts;
using System.Drawing;
using System.Windows.Forms;
using System;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Represents a command that hosts a <see cref="System.Windows.Forms.Control"/>.
    /// </summary>
    public class ContainerControlCommand : ButtonCommand
    {

        private int controlWidth;
        private Control control;
        /// <summary>
        /// Initializes a new instance of the <see cref="ContainerControlCommand"/>.
        /// </summary>
        public ContainerControlCommand()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContainerControlCommand"/>.
        /// </summary>
        /// <param name="key">The command.key of the instance.</param>
        public ContainerControlCommand(string key)
            : base(key)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContainerControlCommand"/>.
        /// </summary>
        /// <param name="key">The command.key of the instance.</param>
        /// <param name="text">The <see cref="Command.Text"/> of the instance.</param>
        public ContainerControlCommand(string key, string text)
            : this(key, text, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContainerControlCommand"/>.
        /// </summary>
        /// <param name="key">The command.key of the instance.</param>
        /// <param name="text">The <see cref="Command.Text"/> of the instance.</param>
        /// <param name="imageIndex">The <see cref="CommandBase.ImageIndex"/> of the instance.</param>
        public ContainerControlCommand(string key, string text, int imageIndex)
            : base(key)
        {
            this.Key = key;
            this.Text = text;
            this.ImageIndex = imageIndex;
        }

        internal override void InitializeFields()
        {
            base.InitializeFields();
            this.controlWidth = 100;
        }

        /// <summary>
        /// Indicates the control associated with this command.
        /// </summary>
        [DefaultValue((string)null), Editor(typeof(ControlEditor), typeof(UITypeEditor)), Description("Represents the System.Windows.Forms.Control associated with this command.")]
        public virtual Control Control
        {
            get
            {
                return this.control;
            }
            set
            {
                if (this.control != value)
                {
                    this.control = value;
                    if (this.control != null)
                    {
                        this.control.Enabled = Enabled;
                    }
                    this.a("Control");
                }
            }
        }

        /// <summary>
        /// Gets the command type.
        /// </summary>
        internal override CommandType CommandType
        {
            get { return CommandType.ContainerControl; }
        }

        #region Public properties
        /// <summary>
        /// Gets or sets the command size style.
        /// </summary>
        [DefaultValue(CommandSizeStyle.Small), Description("Specifies how the command is displayed in the Ribbon control.")]
        public override CommandSizeStyle SizeStyle
        {
            get { return CommandSizeStyle.Small; }
            set
            {
                if (value == CommandSizeStyle.Large)
                    throw new InvalidOperationException("TextBox command does not support Large command style");
            }
        }

        /// <summary>
        /// Represents the width of the control associated with this command.
        /// </summary>
        [Description("Represents the width of the control associated with this command."), DefaultValue(100)]
        public int ControlWidth
        {
            get
            {
                return this.controlWidth;
            }
            set
            {
                if (this.controlWidth != value)
                {
                    this.controlWidth = value;
                    this.a("ControlWidth");
                }
            }
        }

        /// <summary>
        /// Overrides <see cref="CommandBase.Enabled"/>
        /// </summary>
        [Description("Indicates whether the Command is enabled."), DefaultValue(true)]
        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
                if (this.Control != null)
                {
                    this.Control.Enabled = this.Enabled;
                }
            }
        }
        #endregion

        public override object Clone()
        {
            ButtonCommand newCommand = base.Clone() as ButtonCommand;
            ContainerControlCommand newContainerCommand = new ContainerControlCommand();

            newContainerCommand.Description = newCommand.Description;
            newContainerCommand.Enabled = newCommand.Enabled;
            newContainerCommand.Icon = newCommand.Icon;
            newContainerCommand.Image = newCommand.Image;
            newContainerCommand.ImageIndex = newCommand.ImageIndex;
            newContainerCommand.Key = newCommand.Key;
            newContainerCommand.KeyTip = newCommand.KeyTip;
            newContainerCommand.LargeIcon = newCommand.LargeIcon;
            newContainerCommand.LargeImage = newCommand.LargeImage;
            newContainerCommand.LargeImageIndex = newCommand.LargeImageIndex;
            newContainerCommand.Shortcut = newCommand.Shortcut;
            newContainerCommand.SizeStyle = newCommand.SizeStyle;
            newContainerCommand.Style = newCommand.Style;
            if (newCommand.lq != null)
            {
                newContainerCommand.lq = newCommand.SuperTipSettings.Clone();
                newContainerCommand.lq.ImageListProvider = newContainerCommand;
            }
            newContainerCommand.Text = newCommand.Text;
            newContainerCommand.Visible = newCommand.Visible;
            newContainerCommand.ControlWidth = this.ControlWidth;

            return newContainerCommand;
        }

        /// <summary>
        /// Serializes the command to the given <see cref="JanusLayoutWriter"/>.
        /// </summary>
        /// <param name="writer">The writer used to serialize the command.</param>
        internal override void Serialize(JanusLayoutWriter writer)
        {
            base.Serialize(writer);

            if (this.controlWidth != 100)
                writer.AddValue("ControlWidth", this.controlWidth);
        }

        /// <summary>
        /// Deserializes the command from the given <see cref="JanusLayoutReader"/>.
        /// </summary>
        /// <param name="reader">The reader used to deserialize the command.</param>
        internal override void Deserialize(JanusLayoutReader reader)
        {
            base.Deserialize(reader);

            this.controlWidth = (int)JanusLayoutReader.GetPropertyValue(reader, "ControlWidth", typeof(int), 100);
        }

        internal void a()
        {
            this.OnBeforePaint();
        }

        protected virtual void OnBeforePaint()
        {
            if (this.Control is Janus.Windows.Common.IRibbonEditControl)
            {
                ((Janus.Windows.Common.IRibbonEditControl)this.Control).ActAsRibbonEditControl = true;
            }
            if (this.Control != null) this.Control.Enabled = this.IsEnabled;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                this.control = null;
            }
        }
    }
}
