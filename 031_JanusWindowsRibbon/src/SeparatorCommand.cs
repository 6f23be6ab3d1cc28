/*
 * Defines a command that draws as a separator and can carry a title and a foreground style. Its
 * fields are set in InitializeFields, not in the constructors, so every instance starts with an
 * empty title and its own style. Clone, Serialize and Deserialize keep the title and style in
 * step, and an empty title and unstyled foreground round-trip as defaults.
 */
namespace Janus.Windows.Ribbon
{
    using System;
    using System.ComponentModel;
    using Janus.Windows.Common.Layouts;

    /// <summary>
    /// Represents a Separator Command.
    /// </summary>
    public class SeparatorCommand : CommandBase, IKeyTipProvider, IInvalidatable
    {
        /// <summary>
        /// Never null: InitializeFields sets it to "", and both the setter and Deserialize supply
        /// strings.
        /// </summary>
        private string _title;
        private RibbonForegroundStyle _foregroundStyle;

        /// <summary>
        /// Initializes a new instance of the <see cref="SeparatorCommand"/>.
        /// </summary>
        public SeparatorCommand()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="SeparatorCommand"/> with the specified key.
        /// </summary>
        public SeparatorCommand(string key)
            : base(key)
        {
        }

        internal override void InitializeFields()
        {
            base.InitializeFields();
            _title = "";
            _foregroundStyle = new RibbonForegroundStyle(this);
        }

        /// <summary>
        /// Gets or sets the Title of a Command.
        /// </summary>
        [DefaultValue(""), Localizable(true)]
        [Description("The text to be displayed (rather than a horizontal line).")]
        public string Title
        {
            get { return _title; }
            set
            {
                // Rejecting null keeps the _title.Length check in Serialize from failing.
                if (value == null) throw new ArgumentNullException("value");
                // The parent hears of the change only when the text differs, so setting the same
                // title twice raises no notification.
                if (_title != value)
                {
                    _title = value;
                    RefreshParent("Title");
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="RibbonForegroundStyle"/> object.
        /// </summary>
        [Description("Represents the object that holds the the color and FontStyle used to draw the command´s text."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RibbonForegroundStyle ForegroundStyle
        {
            get { return _foregroundStyle; }
        }


        internal override CommandType CommandType
        {
            get
            {
                return CommandType.Separator;
            }
        }
        #region IChildCommmand Members

        /// <summary>
        /// A separator never takes a key tip, so it reports none and an empty key tip.
        /// </summary>
        bool IKeyTipProvider.HasKeyTip
        {
            get { return false; }
        }

        string IKeyTipProvider.KeyTip
        {
            get { return ""; }
        }

        void IInvalidatable.Invalidate()
        {
            UpdateParent();
        }
        
        public override object Clone()
        {
            // The title goes straight to the field, so the copy raises no Changed; the style is
            // cloned against the new command, so the two never share one style object.
            SeparatorCommand command = new SeparatorCommand();
            command.Enabled = Enabled;
            command.Key = Key;
            command.Tag = Tag;
            command._title = _title;
            command.Visible = Visible;
            command._foregroundStyle = _foregroundStyle.Clone(command);
            command.AllowAddToQuickAccessBar = AllowAddToQuickAccessBar;
            return command;
        }

        internal override void Serialize(JanusLayoutWriter writer)
        {
            base.Serialize(writer);
            // Only non-default values are written: an unstyled foreground and an empty title
            // produce no entries.
            if (_foregroundStyle.IsSet())
            { 
                writer.AddValue("ForegroundStyle", _foregroundStyle);
            }
            if (_title.Length > 0)
                writer.AddValue("Title", _title);
        }

        internal override void Deserialize(JanusLayoutReader reader)
        {
            base.Deserialize(reader);
            PropertyValue pv = reader["ForegroundStyle"];
            // A missing ForegroundStyle resets the style rather than keeping the previous one; a
            // missing Title becomes "".
            if (pv != null)
                pv.DeserializeObject(_foregroundStyle);
            else
                _foregroundStyle.Reset();
            _title = (string)JanusLayoutReader.GetPropertyValue(reader, "Title", typeof(string), "");
        }


        #endregion
    }
}
