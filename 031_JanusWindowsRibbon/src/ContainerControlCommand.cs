using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.Ribbon.Design;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Represents a <see cref="ButtonCommand"/> containing a <see cref="Control"/> in the ribbon group.
    /// </summary>
    public class ContainerControlCommand : ButtonCommand
    {
        #region Private Members
        private int width;
        private Control control;
        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ContainerControlCommand"/> class.
        /// </summary>
        public ContainerControlCommand()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ContainerControlCommand"/> class.
        /// </summary>
        /// <param name="key">The command key value.</param>
        public ContainerControlCommand(string key)
            : base(key)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ContainerControlCommand"/> class.
        /// </summary>
        /// <param name="key">The command key value.</param>
        /// <param name="text">The command text.</param>
        public ContainerControlCommand(string key, string text)
            : this(key, text, -1)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ContainerControlCommand"/> class.
        /// </summary>
        /// <param name="key">The command key value.</param>
        /// <param name="text">The command text.</param>
        /// <param name="imageIndex">The command image index.</param>
        public ContainerControlCommand(string key, string text, int imageIndex)
            : base(key)
        {
            this.Key = key;
            this.Text = text;
            this.ImageIndex = imageIndex;
        }
        #endregion

        #region Internal Overridden Methods
        /// <see cref="CommandBase.InitializeFields"/>
        internal override void InitializeFields()
        {
            base.InitializeFields();
            this.width = 100;
        }
        #endregion

        #region Public members
        /// <summary>
        /// Represents the <see cref="Control"/> associated with this command;
        /// </summary>
        [Editor(typeof(ControlEditor), typeof(UITypeEditor))]
        [Description("Represents the System.Windows.Forms.Control associated with this command.")]
        [DefaultValue(null)]
        public virtual Control Control
        {
            get
            {
                return this.control;
            }
            set
            {
                if (control != value)
                {
                    this.control = value;
                    if (control != null)
                        control.Enabled = Enabled;
                    RefreshParent("Control");
                    
                }
            }
        }
        #endregion

        #region Internal members
        internal override CommandType CommandType
        {
            get { return CommandType.ContainerControl; }
        }
        /// <summary>
        /// Indicates how the <see cref="CommandBase">Command</see> is displayed in a Ribbon control.
        /// </summary>
        [Description("Specifies how the command is displayed in the Ribbon control.")]
        [DefaultValue(CommandSizeStyle.Small)]
        public override CommandSizeStyle SizeStyle
        {
            get { return CommandSizeStyle.Small; }
            set
            {
                if (value == CommandSizeStyle.Large)
                    throw new InvalidOperationException("The SizeStyle property is not used for ContainerControlCommands.");
            }
        }
        #endregion
        #region Serialization
        /// <summary>
        /// Gets or sets a value indicating the width of the <see cref="Control"/>.
        /// </summary>
        [DefaultValue(100)]
        [Description("Represents the width of the control associated with this command.")]
        public int ControlWidth
        {
            get { return this.width; }
            set 
            {
                if (width != value)
                {
                    this.width = value;
                    RefreshParent("ControlWidth");
                }
            }
        }
        /// <summary>
        /// Indicates whether the Command is enabled.
        /// </summary>
        [Description("Indicates whether the Command is enabled.")]
        [DefaultValue(true)]
        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
                if (Control != null)
                    Control.Enabled = Enabled;
            }
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public override object Clone()
        {
            ButtonCommand obj = (ButtonCommand)base.Clone();
            ContainerControlCommand cmd = new ContainerControlCommand();
            cmd.Description = obj.Description;
            cmd.Enabled = obj.Enabled;
            cmd.Icon = obj.Icon;
            cmd.Image = obj.Image;
            cmd.ImageIndex = obj.ImageIndex;
            cmd.Key = obj.Key;
            cmd.KeyTip = obj.KeyTip;
            cmd.LargeIcon = obj.LargeIcon;
            cmd.LargeImage = obj.LargeImage;
            cmd.LargeImageIndex = obj.LargeImageIndex;
            cmd.Shortcut = obj.Shortcut;
            cmd.SizeStyle = obj.SizeStyle;
            cmd.Style = obj.Style;
            if (obj._superTipSettings != null)
            {
                cmd._superTipSettings = obj.SuperTipSettings.Clone();
                cmd._superTipSettings.ImageListProvider = cmd;
            }
            cmd.Text = obj.Text;
            cmd.Visible = obj.Visible;
            cmd.ControlWidth = this.ControlWidth;
            return cmd;
        }
        internal override void Serialize(JanusLayoutWriter writer)
        {
            base.Serialize(writer);
            if (width != 100)
                writer.AddValue("ControlWidth", width);
        }
        internal override void Deserialize(JanusLayoutReader reader)
        {
            base.Deserialize(reader);
            this.ControlWidth = (int)JanusLayoutReader.GetPropertyValue(reader, "ControlWidth", typeof(int), 100);
        }
        #endregion

        #region Internal Methods
        internal void DoBeforePaint()
        {
            this.OnBeforePaint();            
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Occurs when the Command is getting painted.
        /// </summary>
        protected virtual void OnBeforePaint()
        {
            if (this.Control is IRibbonEditControl)
                ((IRibbonEditControl)this.Control).ActAsRibbonEditControl = true;
            if(Control!=null)
                Control.Enabled = IsEnabled;

        }
        #endregion
        /// <see cref="CommandBase.Dispose(bool)"/>.
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                if (control != null)
                    control = null;
            }
        }
    }
}
