/*
 * Provides an edit context menu of Undo, Cut, Copy, Paste and Select All commands for text boxes,
 * and lets controls be linked to it through a designer extender property. The constructor builds
 * the five commands once. Before the menu is shown, InitCommands must set Parent, because
 * FocusedTextBoxControl resolves the text box from Parent. InitCommands then enables each command
 * from that text box and swaps in the manager's built-in texts. SetUseJanusEditMenu keeps
 * _extendedControls in step with the controls it has hooked up, and a Disposed handler removes
 * each control again.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Windows.Forms;

using Janus.Windows.Common;
using Janus.Windows.UI.Design;


namespace Janus.Windows.UI.CommandBars
{
    /// <summary>
    /// Component that represents an Edit Context Menu for text editing functions.
    /// </summary>
    /// <remarks>
    /// The UIEditContextMenu class is a component that represents Edit Context Menu for text editing functions. <br/>
    /// It can be provided to TextBoxBase based controls and to controls implementing ITextBoxOwner
    /// with the <see cref="SetUseJanusEditMenu"/> method.
    /// </remarks>
    [ProvideProperty("UseJanusEditMenu", typeof(System.Windows.Forms.Control))]
    [DesignerSerializer(typeof(EditContextMenuSerializer), typeof(CodeDomSerializer))]
    [TypeConverter("System.ComponentModel.ExpandableObjectConverter")]
    public class UIEditContextMenu : UIContextMenu, IExtenderProvider
    {
        /// <summary>
        /// Empty ContextMenu, created lazily by DefaultContextMenu and given to extended
        /// TextBoxBase controls. Detaching clears a control's menu only when it is still this
        /// instance, so a menu set elsewhere is left alone.
        /// </summary>
        private System.Windows.Forms.ContextMenu defaultMenu;
        /// <summary>
        /// Each default text also serves as a marker: while a field still equals its default,
        /// InitCommands replaces the command's caption with the manager's built-in text.
        /// </summary>
        private string cutText = "Cu&t";
        private UICommandManager manager = null;
        private string copyText = "&Copy";
        private string undoText = "&Undo";
        private string pasteText = "&Paste";

        private string selAllText = "Select A&ll";

        /// <summary>
        /// Controls currently extended by this menu. It stays null until SetUseJanusEditMenu first
        /// gets a non-null control, so readers must allow for null.
        /// </summary>
        internal System.Collections.ArrayList _extendedControls = null;

        /// <summary>
        /// CreateCommands runs before manager is assigned; it reads only the text fields, so this
        /// order is harmless. Any step that needed the manager would have to move after the
        /// assignment.
        /// </summary>
        internal UIEditContextMenu(UICommandManager manager)
        {
            this.CreateCommands();
            this.manager = manager;
        }
        /// <summary>
        /// Gets or sets the cut text displayed in the Cut command.
        /// Useful for translating to other languages.
        /// </summary>
        [DefaultValue("Cu&t")]
        public string CutText
        {
            get { return this.cutText; }
            // The setter does nothing when the value is unchanged. Otherwise it also updates the
            // live command, if one exists. Assigning the default "Cu&t" again still lets
            // InitCommands replace it with the built-in text.
            set
            {
                if (this.cutText != value)
                {
                    this.cutText = value;
                    UICommand cutCommand = this.Commands.GetCommandByKey("cmdCut");
                    if (cutCommand != null)
                    {
                        cutCommand.Text = value;
                    }
                }
            }
        }
        internal UICommandManager CommandManager
        {
            get { return this.manager; }
        }


        /// <summary>
        /// Gets or sets the copy text displayed in the Copy command.
        /// Useful for translating to other languages.
        /// </summary>
        [DefaultValue("&Copy")]
        public string CopyText
        {
            get { return this.copyText; }
            set
            {
                if (this.copyText != value)
                {
                    this.copyText = value;
                    UICommand copyCommand = this.Commands.GetCommandByKey("cmdCopy");
                    if (copyCommand != null)
                    {
                        copyCommand.Text = value;
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the Undo text displayed in the Undo command.
        /// Useful for translating to other languages.
        /// </summary>
        [DefaultValue("&Undo")]
        public string UndoText
        {
            get { return this.undoText; }
            set
            {
                if (this.undoText != value)
                {
                    this.undoText = value;
                    UICommand undoCommand= this.Commands.GetCommandByKey("cmdUndo");
                    if (undoCommand != null)
                    {
                        undoCommand.Text = value;
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the Paste text displayed in the Paste command.
        /// Useful for translating to other languages.
        /// </summary>
        [DefaultValue("&Paste")]
        public string PasteText
        {
            get { return this.pasteText; }
            set
            {
                if (this.pasteText != value)
                {
                    this.pasteText = value;
                    UICommand pasteCommand = this.Commands.GetCommandByKey("cmdPaste");
                    if (pasteCommand != null)
                    {
                        pasteCommand.Text = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the select all text displayed in the Select All command.
        /// Useful for translating to other languages.
        /// </summary>
        [DefaultValue("Select A&ll")]
        public string SelectAllText
        {
            get { return this.selAllText; }
            set
            {
                if (this.selAllText != value)
                {
                    this.selAllText = value;
                    UICommand selAllCommand = this.Commands.GetCommandByKey("cmdSelectAll");
                    if (selAllCommand != null)
                    {
                        selAllCommand.Text = value;
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the collection of <see cref="UICommand" />.
        /// </summary>
        /// <value>The collection of commands bound with the menu.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public new UICommandCollection Commands
        {
            get { return base.Commands; }
        }

        /// <summary>
        /// Builds the commands in display order: Undo, separator, Cut, Copy, Paste, separator,
        /// Select All. The IDs "cmdUndo" through "cmdSelectAll" are the keys that the text setters
        /// and InitCommands look up, so renaming one here breaks those lookups silently.
        /// </summary>
        private void CreateCommands()
        {
            UICommand undoCommand = new UICommand("cmdUndo", this.UndoText);
            System.Drawing.Image img = DrawingHelper.LoadImage("Undo.png");
            undoCommand.Image = img;
            this.Commands.Add(undoCommand);
            this.Commands.AddSeparator();

            UICommand cutCommand = new UICommand("cmdCut", this.CutText);
            img = DrawingHelper.LoadImage("Cut.png");
            cutCommand.Image = img;
            this.Commands.Add(cutCommand);

            UICommand copyCommand = new UICommand("cmdCopy", this.CopyText);
            img = DrawingHelper.LoadImage("Copy.png");
            copyCommand.Image = img;
            this.Commands.Add(copyCommand);

            UICommand pasteCommand = new UICommand("cmdPaste", this.PasteText);
            img = DrawingHelper.LoadImage("Paste.png");
            pasteCommand.Image = img;
            this.Commands.Add(pasteCommand);

            this.Commands.AddSeparator();

            UICommand selectAllCommand = new UICommand("cmdSelectAll", this.SelectAllText);
            this.Commands.Add(selectAllCommand);
        }

        /// <summary>
        /// Parent must be assigned first, since FocusedTextBoxControl reads it. Visual style and
        /// theme use are copied from the manager on every call. When no text box can be resolved,
        /// the method returns early, so commands keep the enabled states and texts from the
        /// previous call.
        /// </summary>
        internal void InitCommands(System.Windows.Forms.Control parent)
        {
            base.Parent = parent;
            this.VisualStyle = this.manager.VisualStyle;
            if (manager.UseThemes)
            {
                this.UseThemes = InheritableBoolean.True;
            }
            else
            {
                this.UseThemes = InheritableBoolean.False;
            }
            if (this.FocusedTextBoxControl == null)
            {
                return;
            }
            UICommand undoCommand = this.Commands.GetCommandByKey("cmdUndo");
            if (undoCommand!=null)
            {
                // Undo needs both an undo buffer and an editable box. A read-only box with CanUndo
                // true still gets a disabled Undo.
                undoCommand.IsEnabled = this.FocusedTextBoxControl.CanUndo && !this.FocusedTextBoxControl.ReadOnly;
                if (this.undoText == "&Undo")
                {
                    undoCommand.Text = this.manager.BuiltInTexts[CommandsBuiltInText.UndoText];
                }
            }
            UICommand pasteCommand = this.Commands.GetCommandByKey("cmdPaste");
            if (pasteCommand != null)
            {
                // Paste is enabled only when the box is editable and the clipboard holds data in
                // text format. Other clipboard formats leave it disabled.
                if (this.FocusedTextBoxControl.ReadOnly)
                {
                    pasteCommand.IsEnabled = false;
                }
                else if (Clipboard.ContainsText(TextDataFormat.Text))
                {
                    pasteCommand.IsEnabled = true;
                }
                else
                {
                    pasteCommand.IsEnabled = false;
                }
                if (this.pasteText == "&Paste")
                {
                    pasteCommand.Text = this.manager.BuiltInTexts[CommandsBuiltInText.PasteText];
                }
            }
            UICommand copyCommand= this.Commands.GetCommandByKey("cmdCopy");
            if (copyCommand != null)
            {
                // Copy needs only a non-empty selection, so it stays available in read-only boxes.
                // Cut, below, also requires the box to be writable.
                if (this.FocusedTextBoxControl.SelectionLength > 0)
                {
                    copyCommand.IsEnabled = true;
                }
                else
                {
                    copyCommand.IsEnabled = false;
                }
                if (this.copyText == "&Copy")
                {
                    copyCommand.Text = this.manager.BuiltInTexts[CommandsBuiltInText.CopyText];
                }
            }

            UICommand cutCommand = this.Commands.GetCommandByKey("cmdCut");
            if (cutCommand != null)
            {
                if (this.FocusedTextBoxControl.SelectionLength > 0 && !this.FocusedTextBoxControl.ReadOnly)
                {
                    cutCommand.IsEnabled = true;
                }
                else
                {
                    cutCommand.IsEnabled = false;
                }
                if (this.cutText == "Cu&t")
                {
                    cutCommand.Text = this.manager.BuiltInTexts[CommandsBuiltInText.CutText];
                }
            }
            UICommand selAllCommand = this.Commands.GetCommandByKey("cmdSelectAll");
            if (selAllCommand != null)
            {
                // Select All is enabled only while part of the text is unselected. For text "abc"
                // with all 3 characters selected, 3 < 3 is false, so it is disabled. Empty text
                // gives 0 < 0, which is also disabled.
                if (this.FocusedTextBoxControl.SelectionLength < this.FocusedTextBoxControl.Text.Length)
                {
                    selAllCommand.IsEnabled = true;
                }
                else
                {
                    selAllCommand.IsEnabled = false;
                }
                if (this.selAllText == "Select A&ll")
                {
                    selAllCommand.Text = this.manager.BuiltInTexts[CommandsBuiltInText.SelectAllText];
                }
            }
        }
        /// <summary>
        /// Resolves the text box that the menu acts on. A TextBoxBase parent is used directly, and
        /// an ITextBoxOwner parent supplies its inner TextBoxControl. Any other parent, or none,
        /// yields null.
        /// </summary>
        internal TextBoxBase FocusedTextBoxControl
        {
            get
            {
                if (this.Parent != null)
                {
                    if (this.Parent is TextBoxBase)
                    {
                        return (TextBoxBase)this.Parent;
                    }
                    else if (this.Parent is ITextBoxOwner)
                    {
                        return ((ITextBoxOwner)this.Parent).TextBoxControl;
                    }
                }
                return null;
            }
        }
        #region IExtenderProvider Members

        /// <summary>
        /// The extender property appears only on TextBoxBase controls and ITextBoxOwner
        /// implementers, the same two kinds that FocusedTextBoxControl can resolve.
        /// </summary>
        bool IExtenderProvider.CanExtend(object target)
        {
            if (target is TextBoxBase)
            {
                return true;
            }
            else if ( target is ITextBoxOwner)
            {
                //the target control implements a ITextBoxOwner and can therefore be extended
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Gets the value of the <see cref="SetUseJanusEditMenu"/> property for a particular control.
        /// </summary>
        /// <param name="control">control whose <see cref="SetUseJanusEditMenu">UseJanusEditMenu</see> property should be returned</param>
        /// <returns>True if the control has been extended with this <see cref="UIEditContextMenu"/>; otherwise, false.</returns>
        [DefaultValue(false)]
        public bool GetUseJanusEditMenu(System.Windows.Forms.Control control)
        {
            // Membership in _extendedControls is the only state behind this value, and a null list
            // means no control is extended.
            if (this._extendedControls != null)
            {
                if (this._extendedControls.Contains(control))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Creates the shared empty menu on first use. Every extended TextBoxBase gets this same
        /// instance, which is what the reference comparison in SetUseJanusEditMenu depends on.
        /// </summary>
        internal ContextMenu DefaultContextMenu
        {
            get
            {
                if (this.defaultMenu == null)
                {
                    this.defaultMenu = new ContextMenu();
                    this.defaultMenu.Popup += new EventHandler(DefaultContextMenu_Popup);
                }
                return defaultMenu;
            }
        }

        /// <summary>
        /// A null control is ignored. If the control is already listed, it is detached first: its
        /// menu is cleared when it is ours, the Disposed handler is removed, and the control leaves
        /// the list. The recursive call with false then skips detaching, adds nothing and restores
        /// UseDefaultMenu for an ITextBoxOwner. After that, the requested value is applied, so
        /// calling with true twice leaves exactly one list entry and one handler.
        /// </summary>
        public void SetUseJanusEditMenu(System.Windows.Forms.Control control, bool value)
        {
            if (control != null)
            {
                if (this._extendedControls == null)
                {
                    this._extendedControls = new ArrayList();
                }
                if (this._extendedControls.Contains(control))
                {
                    if (control.ContextMenu == this.DefaultContextMenu)
                    {
                        //Remove the default context menu
                        control.ContextMenu = null;
                    }
                    control.Disposed -= new EventHandler(Control_Disposed);
                    this._extendedControls.Remove(control);

                    this.SetUseJanusEditMenu(control, false);
                }
                try
                {
                    if (value)
                    {
                        // Only TextBoxBase controls get the empty DefaultContextMenu.
                        // ITextBoxOwner controls are switched through UseDefaultMenu instead,
                        // which is set to the inverse of value in both the attach and detach
                        // cases.
                        if (control is TextBoxBase)
                        {
                            control.ContextMenu = this.DefaultContextMenu;
                        }
                        control.Disposed += new EventHandler(Control_Disposed);
                        this._extendedControls.Add(control);
                    }
                    if (control is ITextBoxOwner)
                    {
                        ((ITextBoxOwner)control).UseDefaultMenu = !value;
                    }
                }
                catch
                {
                    //ignore the exception
                }
            }
        }

        /// <summary>
        /// A right click on an extended text box pops up its empty default menu; this menu opens in its
        /// place at the pointer, with the commands set for that box.
        /// </summary>
        private void DefaultContextMenu_Popup(object sender, EventArgs e)
        {
            System.Windows.Forms.Control control = ((ContextMenu)sender).SourceControl;
            if (control == null)
            {
                return;
            }
            this.InitCommands(control);
            this.Show(control, control.PointToClient(System.Windows.Forms.Control.MousePosition));
        }

        /// <summary>
        /// Carries out the clicked edit command on the text box the menu was opened for.
        /// </summary>
        protected override void OnCommandClick(CommandEventArgs e)
        {
            TextBoxBase box = this.FocusedTextBoxControl;
            if (box != null)
            {
                switch (e.Command.Key)
                {
                    case "cmdUndo":
                        box.Undo();
                        break;
                    case "cmdCut":
                        box.Cut();
                        break;
                    case "cmdCopy":
                        box.Copy();
                        break;
                    case "cmdPaste":
                        box.Paste();
                        break;
                    case "cmdSelectAll":
                        box.SelectAll();
                        break;
                }
            }
            base.OnCommandClick(e);
        }

        /// <summary>
        /// Unlinks a control once it is disposed, so _extendedControls holds no disposed controls.
        /// A sender that is not a Control becomes null, which SetUseJanusEditMenu ignores.
        /// </summary>
        private void Control_Disposed(object sender, EventArgs e)
        {
            System.Windows.Forms.Control control = sender as System.Windows.Forms.Control;
            this.SetUseJanusEditMenu(control, false);
        }
    }
}
