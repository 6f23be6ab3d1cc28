/*
 * A ribbon command that reports CommandType.Separator, so menu code can treat it as a divider
 * rather than a selectable item. It holds an optional Title and a RibbonForegroundStyle. Both are
 * copied by Clone, written by Serialize only when not at their defaults, and restored by
 * Deserialize. Its explicit interface members report no key tip and forward invalidation to
 * InvalidateCommand.
 */
namespace Janus.Windows.Ribbon
{
    using System;
    using System.ComponentModel;
    using Janus.Windows.Common.Layouts;

    /// <summary>
    /// Represents a separator to <see cref="RibbonCommand"/>s.
    /// </summary>
    public class SeparatorCommand : CommandBase , JNSE, JNSG
    {
        
        /// <summary>
        /// Set to an empty string in InitializeFields, and the setter rejects null, so the title is
        /// never null.
        /// </summary>
        string title;
        RibbonForegroundStyle foreStyle;

        /// <summary>
        /// Initializes a new instance of the <see cref="SeparatorCommand"/> class.
        /// </summary>
        public SeparatorCommand()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SeparatorCommand"/> class.
        /// </summary>
        /// <param name="key">A <see cref="System.String"/> containing the key of the separator.</param>
        public SeparatorCommand(string key)
            : base(key)
        {
        }

        

        #region Protected Methods
        internal override void InitializeFields()
        {
            base.InitializeFields();
            this.title = "";
            // The style is created with this command as its owner.
            this.foreStyle = new Janus.Windows.Ribbon.RibbonForegroundStyle(this);

        }
        #endregion


        #region Public Properties
        /// <summary>
        /// Gets or sets the <see cref="SeparatorCommand"/> title.
        /// </summary>
        [Description("The text to be displayed (rather than a horizontal line).")]
        [DefaultValue("")]
        [Localizable(true)]
        public string Title
        {
            get { return title; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Title");
                }

                // PropertyChanged is raised only for a real change, so assigning the same string
                // does nothing.
                if (title != value)
                {
                    title = value;
                    OnPropertyChanged("Title");
                }
            }
        }
        /// <summary>
        /// Represents the object that holds the the color and FontStyle used to draw the command´s text.
        /// </summary>
        [Description("Represents the object that holds the the color and FontStyle used to draw the command´s text.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RibbonForegroundStyle ForegroundStyle
        {
            get { return foreStyle; }
        }
        #endregion


        #region Internal Properties
        internal override CommandType CommandType
        {
            get { return CommandType.Separator; }
        }
        #endregion

        #region Explicit interface implementation
        /// <summary>
        /// Always false, so key-tip collection never adds a tip for a separator.
        /// </summary>
        bool JNSE.HasKeyTip
        {
            get
            {
                return false;
            }
        }
        string JNSE.KeyTip
        {
            get
            {
                return "";
            }
        }
        void JNSG.Invalidate()
        {
            this.InvalidateCommand();  
         }
        #endregion
        public override object Clone()
        {
            SeparatorCommand cmd = new SeparatorCommand();
            cmd.Enabled = this.Enabled;
            cmd.Key = this.Key;
            cmd.Tag = this.Tag;
            cmd.title = this.title;
            cmd.Visible = this.Visible;
            // The clone's style comes from foreStyle.a with the new command passed in, not from a
            // shared reference assignment.
            cmd.foreStyle = foreStyle.a(cmd);
            cmd.AllowAddToQuickAccessBar = AllowAddToQuickAccessBar; 
            return cmd;
        }

        internal override void Serialize(JanusLayoutWriter writer)
        {
            base.Serialize(writer);
            // The style is written only when t() is true, and the title only when not empty, so
            // default values are left out of the layout.
            if (this.foreStyle.t())
                writer.AddValue("ForegroundStyle", this.foreStyle);
            if (this.title.Length > 0)
                writer.AddValue("Title", this.title);
        }
        internal override void Deserialize(JanusLayoutReader reader)
        {
            base.Deserialize(reader);
            // A layout without ForegroundStyle keeps the existing style and calls
            // OnWindowColorChanged on it. A missing Title falls back to an empty string.
            PropertyValue pv = reader["ForegroundStyle"];
            if (pv != null)
                pv.DeserializeObject(this.foreStyle);
            else
                this.foreStyle.OnWindowColorChanged(); 
            this.title = (string)JanusLayoutReader.GetPropertyValue(reader, "Title", typeof(string), "");
         }
  
    }
}
