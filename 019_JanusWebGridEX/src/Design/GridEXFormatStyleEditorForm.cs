/*
 * Lets a designer choose a format style for a grid element in one of two modes: editing a
 * standalone style in a property grid, or referencing a style that belongs to a collection picked
 * from a list. The two radio buttons switch modes, and their handlers swap which of the two
 * overlapping panes is visible. Callers fill the list with SetFormatStyleCollection, then load the
 * initial choice with SetCurrentStyle. After the dialog closes, they read the outcome with
 * GetCurrentStyle. SetCurrentStyle has to run before the user toggles a radio button, because the
 * default-mode handler reads the local style it sets.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Web.GridEX.Design
{
    /// <summary>
    /// Summary description for GridEXFormatStyleEditorForm.
    /// </summary>
    internal class GridEXFormatStyleEditorForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Both radio buttons sit directly on the form, so Windows Forms treats them as one group:
        /// checking one unchecks the other, and both raise CheckedChanged.
        /// </summary>
        private RadioButton _DefaultStyleRadioButton;
        private RadioButton _ReferencedStyleRadioButton;
        /// <summary>
        /// The list and the property grid share the location (176, 4) and nearly the same size, so
        /// only one of them is visible at a time.
        /// </summary>
        private ListBox _StylesList;
        private System.Windows.Forms.PropertyGrid _StylePropertyGrid;
        private System.Windows.Forms.Button _OKButton;
        private System.Windows.Forms.Button _CancelButton;
        /// <summary>
        /// Entry i of the list box shows entry i of this collection, which is how GetCurrentStyle
        /// maps the selected index back to a style.
        /// </summary>
        private GridEXFormatStyleCollection _Collection = null;
        /// <summary>
        /// Holds the style shown in default mode. It can briefly hold a collection-owned style
        /// passed to SetCurrentStyle, until default mode replaces it with a fresh style.
        /// </summary>
        private GridEXFormatStyle _LocalFormatStyle;

        public GridEXFormatStyleEditorForm()
        {
            this._CancelButton = new System.Windows.Forms.Button();
            this._StylesList = new ListBox();
            this._OKButton = new System.Windows.Forms.Button();
            this._StylePropertyGrid = new System.Windows.Forms.PropertyGrid();
            this._ReferencedStyleRadioButton = new RadioButton();
            this._DefaultStyleRadioButton = new RadioButton();
            SuspendLayout();
            // 
            // cancelButton
            // 
            this._CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            // Because this button's DialogResult is set, clicking it closes a modal dialog with
            // Cancel. The OK button below does the same with OK.
            this._CancelButton.Location = new System.Drawing.Point(336, 292);
            this._CancelButton.Name = "_CancelButton";
            this._CancelButton.Size = new System.Drawing.Size(80, 24);
            this._CancelButton.TabIndex = 5;
            this._CancelButton.Text = "Cancel";
            // 
            // stylesList
            // 
            this._StylesList.Location = new System.Drawing.Point(176, 4);
            this._StylesList.Name = "_StylesList";
            this._StylesList.Size = new System.Drawing.Size(244, 277);
            this._StylesList.TabIndex = 2;
            // Starts hidden because default mode is checked first, which shows the property grid
            // instead.
            this._StylesList.Visible = false;
            // 
            // okButton
            // 
            this._OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._OKButton.Location = new System.Drawing.Point(252, 292);
            this._OKButton.Name = "_OKButton";
            this._OKButton.Size = new System.Drawing.Size(80, 24);
            this._OKButton.TabIndex = 4;
            this._OKButton.Text = "OK";
            // 
            // stylePropertyGrid
            // 
            this._StylePropertyGrid.CommandsVisibleIfAvailable = true;
            this._StylePropertyGrid.LargeButtons = false;
            this._StylePropertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
            this._StylePropertyGrid.Location = new System.Drawing.Point(176, 4);
            this._StylePropertyGrid.Name = "_StylePropertyGrid";
            this._StylePropertyGrid.Size = new System.Drawing.Size(244, 276);
            this._StylePropertyGrid.TabIndex = 3;
            this._StylePropertyGrid.Text = "Style Properties";
            this._StylePropertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
            this._StylePropertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
            // 
            // referencedStyleradioButton
            // 
            this._ReferencedStyleRadioButton.Location = new System.Drawing.Point(16, 48);
            this._ReferencedStyleRadioButton.Name = "_ReferencedStyleRadioButton";
            this._ReferencedStyleRadioButton.Size = new System.Drawing.Size(152, 20);
            this._ReferencedStyleRadioButton.TabIndex = 1;
            this._ReferencedStyleRadioButton.Text = "Use referenced style:";
            this._ReferencedStyleRadioButton.CheckedChanged += new EventHandler(this._ReferencedStyleRadioButton_CheckedChanged);
            // 
            // defaultStyleRadioButton
            // 
            this._DefaultStyleRadioButton.Checked = true;
            this._DefaultStyleRadioButton.Location = new System.Drawing.Point(16, 8);
            this._DefaultStyleRadioButton.Name = "_DefaultStyleRadioButton";
            this._DefaultStyleRadioButton.Size = new System.Drawing.Size(152, 24);
            this._DefaultStyleRadioButton.TabIndex = 0;
            this._DefaultStyleRadioButton.TabStop = true;
            this._DefaultStyleRadioButton.Text = "Use the following default properties:";
            // Checked is set to true before this handler is attached, so construction raises no
            // event and never reads the still-null local style.
            this._DefaultStyleRadioButton.CheckedChanged += new EventHandler(this._DefaultStyleRadioButton_CheckedChanged);
            // 
            // GridEXFormatStyleEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(5F, 13F);
            this.ClientSize = new System.Drawing.Size(424, 321);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this._CancelButton,
                                                                          this._OKButton,
                                                                          this._StylesList,
                                                                          this._ReferencedStyleRadioButton,
                                                                          this._DefaultStyleRadioButton,
                                                                          this._StylePropertyGrid});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "GridEXFormatStyleEditorForm";
            this.Text = "GridEXFormatStyleEditorForm";
            // Passing false applies the suspended settings without forcing an immediate layout
            // pass.
            ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        internal GridEXFormatStyleCollection GetFormatStyleCollection()
        {
            return this._Collection;
        }

        /// <summary>
        /// Rebuilds the list from the collection in index order, so each item's position equals its
        /// collection index. A null collection leaves the existing list items untouched.
        /// </summary>
        internal void SetFormatStyleCollection(GridEXFormatStyleCollection value)
        {
            this._Collection = value;
            if (this._Collection != null)
            {
                this._StylesList.Items.Clear();

                for (int i = 0; i < this._Collection.Count; i++)
                {
                    GridEXFormatStyle f = this._Collection[i];
                    // For example, a style with key "Header" at index 2 is listed as
                    // "GridEXFormatStyle(2)=Header".
                    this._StylesList.Items.Add("GridEXFormatStyle(" + i + ")=" + f.Key);
                }
            }
        }

        /// <summary>
        /// Returns the local style in default mode. In referenced mode it returns the selected
        /// collection entry, or null when nothing is selected or no collection is set.
        /// </summary>
        internal GridEXFormatStyle GetCurrentStyle()
        {
            if (this._DefaultStyleRadioButton.Checked)
            {
                return this._LocalFormatStyle;
            }

            if (this._Collection != null && this._StylesList.SelectedIndex != -1)
            {
                return this._Collection[this._StylesList.SelectedIndex];
            }

            return null;
        }

        /// <summary>
        /// Chooses the starting mode from the style itself: null or standalone styles open in
        /// default mode, and styles owned by a collection open in referenced mode.
        /// </summary>
        internal void SetCurrentStyle(GridEXFormatStyle value)
        {
            if (value == null)
            {
                this._LocalFormatStyle = new GridEXFormatStyle();
                // Sets the grid's object directly, because checking an already-checked button
                // raises no CheckedChanged and the handler would not run.
                this._StylePropertyGrid.SelectedObject = this._LocalFormatStyle;
                this._DefaultStyleRadioButton.Checked = true;
            }
            else
            {
                this._LocalFormatStyle = value;
                if (this._LocalFormatStyle.IsOwnedByCollection())
                {
                    // Checking this button runs its handler, which shows the list. The other
                    // button becomes unchecked, and its handler does nothing when Checked is
                    // false.
                    this._ReferencedStyleRadioButton.Checked = true;
                    if (this._Collection != null)
                    {
                        for (int i = 0; i < this._Collection.Count; i++)
                        {
                            // Matches by reference, so an equal but distinct style selects nothing
                            // and GetCurrentStyle then returns null in this mode.
                            if (this._Collection[i] == this._LocalFormatStyle)
                            {
                                this._StylesList.SelectedIndex = i;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    this._DefaultStyleRadioButton.Checked = true;
                    // Repeats the handler's work for the case where default mode was already
                    // checked and no event fired.
                    this._StylePropertyGrid.SelectedObject = this._LocalFormatStyle;
                }
            }
        }

        private void _ReferencedStyleRadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this._ReferencedStyleRadioButton.Checked)
            {
                // Only the checked transition acts. The unchecked event is left to the other
                // button's handler.
                this._StylePropertyGrid.Visible = false;
                this._StylesList.Visible = true;
            }
        }

        private void _DefaultStyleRadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this._DefaultStyleRadioButton.Checked)
            {
                this._StylesList.Visible = false;
                // A collection-owned style is swapped for a new empty one, so the property grid
                // never edits a shared collection entry as if it were local.
                if (this._LocalFormatStyle.IsOwnedByCollection())
                {
                    this._LocalFormatStyle = new GridEXFormatStyle();
                }
                this._StylePropertyGrid.SelectedObject = this._LocalFormatStyle;
                this._StylePropertyGrid.Visible = true;
            }
        }
    }
}
