using System;
using System.ComponentModel;
using System.Drawing.Design;
using Janus.Windows.Ribbon.Design;
using Janus.Windows.Common.Layouts;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Represents a command that hosts a <see cref="System.Windows.Forms.TextBox"/>.
    /// </summary>
    public class TextBoxCommand : ContainerControlCommand
    {
        private TextBox textBox;

        /// <summary>
        /// Initializes a new instance of the <see cref="TextBoxCommand"/>.
        /// </summary>
        public TextBoxCommand()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextBoxCommand"/>.
        /// </summary>
        /// <param name="key">The command.key of the instance.</param>
        public TextBoxCommand(string key)
            : base(key)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextBoxCommand"/>.
        /// </summary>
        /// <param name="key">The command.key of the instance.</param>
        /// <param name="text">The <see cref="Command.Text"/> of the instance.</param>
        public TextBoxCommand(string key, string text)
            : this(key, text, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextBoxCommand"/>.
        /// </summary>
        /// <param name="key">The command.key of the instance.</param>
        /// <param name="text">The <see cref="Command.Text"/> of the instance.</param>
        /// <param name="imageIndex">The <see cref="CommandBase.ImageIndex"/> of the instance.</param>
        public TextBoxCommand(string key, string text, int imageIndex)
            : base(key)
        {
            this.Key = key;
            this.Text = text;
            this.ImageIndex = imageIndex;
        }

        /// <summary>
        /// Represents the System.Windows.Forms.TextBox control associated with the command.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Description("Represents the System.Windows.Forms.TextBox control associated with the command.")]
        public TextBox TextBox
        {
            get
            {
                if (this.textBox == null)
                {
                    this.textBox = new TextBox();
                    this.textBox.Enabled = Enabled;
                }
                return this.textBox;
            }
        }


        /// <summary>
        /// Gets or sets the system.windows.Forms.Control associated with this command.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public override Control Control
        {
            get
            {
                return this.TextBox;
            }
            set
            {
                throw new InvalidOperationException("You cannot set the TextBox control to a different instance.");
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing && this.textBox != null)
            {
                this.textBox.Dispose();
                this.textBox = null;
            }
        }
    }
}
