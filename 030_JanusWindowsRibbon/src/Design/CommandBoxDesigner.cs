/*
 * Builds the designer verbs for a command container: the inherited verbs are kept and ten "Add
 * ..." verbs are appended, one for each command type. Each add handler follows the same path. It
 * announces a change to the Commands property through RefreshNode, constructs the new command and
 * hands it to InsertCommand, which appends it to the Commands collection of the designed
 * RibbonGroup or CommandBox. Button and drop-down commands then take their Text from their site
 * name.
 */
using System.ComponentModel.Design;
using System;
using System.ComponentModel;

namespace Janus.Windows.Ribbon.Design
{
    /// <summary>
    /// Design-time interface for Janus Commands.
    /// </summary>
    internal class CommandBoxDesigner : CommandDesigner
    {
        #region Ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandBoxDesigner"/> class.
        /// </summary>
        public CommandBoxDesigner()
        {
        }
        #endregion
        #region Menu Commands

        /// <summary>
        /// Gets the designer verbs for the command.
        /// </summary>
        /// <value></value>
        public override DesignerVerbCollection Verbs
        {
            get
            {
                DesignerVerbCollection myVerbs = new DesignerVerbCollection();
                // The inherited verbs come first, so the "<parent> Command" selection verb from
                // CommandDesigner, when present, sits above the add verbs.
                myVerbs.AddRange(base.Verbs);

                myVerbs.Add(new DesignerVerb("Add Button", new System.EventHandler(this.OnInsertButton)));
                myVerbs.Add(new DesignerVerb("Add ButtonGroup", new System.EventHandler(this.OnInsertButtonGroup)));
                myVerbs.Add(new DesignerVerb("Add CheckBox", new System.EventHandler(this.OnInsertCheckBox)));
                myVerbs.Add(new DesignerVerb("Add ComboBox", new System.EventHandler(this.OnInsertComboBox)));
                myVerbs.Add(new DesignerVerb("Add TextBox", new System.EventHandler(this.OnInsertTextBox)));
                myVerbs.Add(new DesignerVerb("Add ContainerControl", new System.EventHandler(this.OnInsertContainerControl)));
                myVerbs.Add(new DesignerVerb("Add DropDown", new System.EventHandler(this.OnInsertDropDown)));
                myVerbs.Add(new DesignerVerb("Add Gallery", new System.EventHandler(this.OnInsertGallery)));
                myVerbs.Add(new DesignerVerb("Add Separator", new System.EventHandler(this.OnInsertSeparator)));
                myVerbs.Add(new DesignerVerb("Add CommandBox", new System.EventHandler(this.OnInsertCommandBox)));
                
                return myVerbs;
            }
        }

        /// <summary>
        /// Inititalizes the designer with the specified component.
        /// </summary>
        /// <param name="component"></param>
        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);

        }
        /// <summary>
        /// The add handlers differ only in the command type they construct. Each calls RefreshNode
        /// before inserting, and InsertCommand calls it again.
        /// </summary>
        private void OnInsertSeparator(object sender, EventArgs e)
        {
            RefreshNode();

            CommandBase c = new SeparatorCommand();
            InsertCommand(c);
        }
        private void OnInsertTextBox(object sender, EventArgs e)
        {
            RefreshNode();

            CommandBase c = new TextBoxCommand();
           
            InsertCommand(c);
        }
        private void OnInsertButton(object sender, System.EventArgs e)
        {
            RefreshNode();
            CommandBase c = new ButtonCommand();

            InsertCommand(c);

            // Site is read only after InsertCommand; if the command has no site by then, Text
            // keeps its constructed value.
            if (c.Site != null)
            {
                ((ButtonCommand)c).Text = c.Site.Name;
            }


        }

        private void OnInsertButtonGroup(object sender, System.EventArgs e)
        {
            RefreshNode();
            CommandBase c = new ButtonGroup();

            InsertCommand(c);
        }
        private void OnInsertCheckBox(object sender, System.EventArgs e)
        {
            RefreshNode();
            CommandBase c = new CheckBoxCommand();

            InsertCommand(c);
        }
        private void OnInsertComboBox(object sender, System.EventArgs e)
        {
            RefreshNode();
            CommandBase c = new ComboBoxCommand();

            InsertCommand(c);
        }
        private void OnInsertContainerControl(object sender, System.EventArgs e)
        {
            RefreshNode();
            CommandBase c = new ContainerControlCommand();

            InsertCommand(c);
        }
        private void OnInsertDropDown(object sender, System.EventArgs e)
        {
            RefreshNode();
            CommandBase c = new DropDownCommand();

            InsertCommand(c);

            if (c.Site != null)
            {
                ((DropDownCommand)c).Text = c.Site.Name;
            }


        }
        private void OnInsertGallery(object sender, System.EventArgs e)
        {
            RefreshNode();
            CommandBase c = new Gallery();

            InsertCommand(c);
        }
        private void OnInsertCommandBox(object sender, System.EventArgs e)
        {
            RefreshNode();
            CommandBase c = new CommandBox();

            InsertCommand(c);
        }
        /// <summary>
        /// Only RibbonGroup and CommandBox components receive the command. For any other component
        /// nothing is added, and the new command is simply dropped.
        /// </summary>
        private void InsertCommand(CommandBase c)
        {
            RefreshNode();

            if (Component is RibbonGroup)
            {
                RibbonGroup g = (RibbonGroup)Component;
                g.Commands.Add(c);
            }
            else if (Component is CommandBox)
            {
                CommandBox h = (CommandBox)Component;
                h.Commands.Add(c);
            }
        }
        /// <summary>
        /// Raises a changing/changed pair for the Commands property, with null old and new values,
        /// so the design environment treats that collection as modified. If IComponentChangeService
        /// is unavailable, no notification is sent.
        /// </summary>
        internal void RefreshNode()
        {
            IComponentChangeService svcChange = (IComponentChangeService)GetService(typeof(IComponentChangeService));
            if (svcChange != null)
            {
                svcChange.OnComponentChanging(Component, TypeDescriptor.GetProperties(Component)["Commands"]);

                svcChange.OnComponentChanged(Component, TypeDescriptor.GetProperties(Component)["Commands"], null, null);
                
                
            }
        }

        #endregion
    }
}
