/*
 * Edits one ScheduleFilterCondition in a WinForms user control. For a composite condition it also
 * builds a nested tree of editors of the same type. Setting Schedule or FieldCaptionMember refills
 * the field combos, and setting FilterCondition calls LoadCondition, which copies the condition
 * into the controls, rebuilds child editors, then lays out and enables them. User edits flow the
 * other way: control event handlers write straight into the condition and raise FilterChanged,
 * which each parent editor relays upward after rearranging. Selection is a per-editor flag, but
 * setting IsSelected first clears every editor under the root, so selection moves through the tree
 * rather than piling up.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Schedule.EditControls
{
    /// <summary>
    /// An editor is either a leaf row (negation, field, operator, one or two values) or a
    /// composite: an optional condition row followed by child editors separated by logical operator
    /// buttons. Children are ordinary entries in this.Controls, so every tree walk below iterates
    /// Controls and tests the type.
    /// </summary>
    internal class FilterConditionEditor : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Label lblField;
        private System.Windows.Forms.ComboBox cboField;
        private System.Windows.Forms.ComboBox cboOperator;
        private System.Windows.Forms.TextBox txtValue1;
        private System.Windows.Forms.Label lblAnd;
        private System.Windows.Forms.TextBox txtValue2;
        private System.Windows.Forms.ComboBox cboFieldValue1;
        private System.Windows.Forms.ComboBox cboFieldValue2;
        /// <summary>
        /// Index 0 shows txtValue1 for a typed value; index 1 shows cboFieldValue1 to compare
        /// against another field instead.
        /// </summary>
        private DropDownMenuButton btnValue1Mode;
        private DropDownMenuButton btnValue2Mode;
        /// <summary>
        /// Index 1 sets condition.Negation and index 0 clears it.
        /// </summary>
        private DropDownMenuButton btnNot;
        private System.ComponentModel.Container components;
        private Schedule schedule;
        private System.ComponentModel.PropertyDescriptor captionProperty;
        private string captionMember;
        private ScheduleFilterCondition condition;
        /// <summary>
        /// Computed by ArrangeControls and applied as the control size; OnPaint also uses it for
        /// the selection border and the brace height.
        /// </summary>
        private System.Drawing.Size editorSize;
        /// <summary>
        /// Only IsSelected sets this to true, and it clears every editor under the root before
        /// doing so.
        /// </summary>
        private bool selected;
        /// <summary>
        /// False while LoadCondition pushes condition values into the controls. The control
        /// handlers still run during that time, but NotifyFilterChanged raises nothing until this
        /// is set again.
        /// </summary>
        private bool raiseFilterChanged = true;
        /// <summary>
        /// False only for a composite condition whose IsEmptyCondition is true. Then the field,
        /// operator and value controls are hidden and children start 24 pixels higher.
        /// </summary>
        private bool showConditionRow = true;

        /// <summary>
        /// Raised after the condition is edited here or in any nested editor; each parent relays it
        /// after rearranging.
        /// </summary>
        public event EventHandler FilterChanged;
        /// <summary>
        /// Raised when this editor becomes selected or a nested editor reports the same event.
        /// </summary>
        public event EventHandler SelectedFilterConditionChanged;
        /// <summary>
        /// Raised when this editor, one of its controls, a logical operator button or a nested
        /// editor gets focus.
        /// </summary>
        public event EventHandler ActiveControlChanged;

        /// <summary>
        /// InitializeComponent leaves the three buttons' Items null, so they are filled here.
        /// FillOperators must run before LoadCondition so the operator combo has a data source.
        /// With no schedule and no condition yet, LoadCondition resets the controls and
        /// UpdateEnabledState disables them.
        /// </summary>
        internal FilterConditionEditor()
        {
            InitializeComponent();
            btnValue1Mode.Items = new object[] { global::a.bck("ᒿᓊᓕᓞᓎ"), global::a.bck("ᒯᓒᓎᓕᓍ") };
            btnNot.Items = new object[] { global::a.bck(""), global::a.bck("ᒷᓘᓝ") };
            btnValue2Mode.Items = new object[] { global::a.bck("ᒿᓊᓕᓞᓎ"), global::a.bck("ᒯᓒᓎᓕᓍ") };
            FillOperators();
            LoadCondition();
            // OnPaint draws the text box borders, brace and selection border itself, so painting
            // is owner-drawn and double-buffered.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, false);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            // One point below the control font, e.g. 8.25 becomes 7.25, for the compact buttons.
            System.Drawing.Font smallFont = new System.Drawing.Font(this.Font.Name, this.Font.Size - 1f);
            btnValue1Mode.Font = smallFont;
            btnValue2Mode.Font = smallFont;
            btnNot.Font = smallFont;
            // Covers only the controls created so far. Logical operator buttons hook GotFocus when
            // created, and nested editors report through their own ActiveControlChanged.
            foreach (System.Windows.Forms.Control control in this.Controls)
            {
                control.GotFocus += new System.EventHandler(Control_GotFocus);
            }
            this.GotFocus += new System.EventHandler(Control_GotFocus);
        }

        protected override void Dispose(System.Boolean disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Clicking the blank area focuses the editor so OnEnter can select it.
        /// </summary>
        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseDown(e);
            this.Focus();
        }

        /// <summary>
        /// The text boxes have no border, so a border is drawn 3 pixels wider and 2 taller than
        /// each visible one, and filled with the control color when disabled. This matches the
        /// shrink in ArrangeControls. The brace sits 8 pixels right of the negation button and
        /// spans editorSize.Height minus 4. The selection highlight outlines the editorSize area.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            System.Drawing.Rectangle bounds;
            if (txtValue1.Visible)
            {
                bounds = txtValue1.Bounds;
                bounds.Inflate(3, 2);
                if (!txtValue1.Enabled)
                {
                    e.Graphics.FillRectangle(System.Drawing.SystemBrushes.Control, bounds);
                }
                ScheduleUtility.DrawBorder(e.Graphics, System.Drawing.SystemPens.ControlDark, bounds);
            }
            if (txtValue2.Visible)
            {
                bounds = txtValue2.Bounds;
                bounds.Inflate(3, 2);
                if (!txtValue2.Enabled)
                {
                    e.Graphics.FillRectangle(System.Drawing.SystemBrushes.Control, bounds);
                }
                ScheduleUtility.DrawBorder(e.Graphics, System.Drawing.SystemPens.ControlDark, bounds);
            }
            DrawBrace(e.Graphics, btnNot.Bounds.Right + 8, this.ClientRectangle.Top + 1, editorSize.Height - 4, System.Drawing.SystemPens.ControlDark);
            if (selected)
            {
                System.Drawing.Rectangle selectionBounds = this.ClientRectangle;
                selectionBounds.Size = editorSize;
                ScheduleUtility.DrawBorder(e.Graphics, System.Drawing.SystemPens.Highlight, selectionBounds);
            }
        }

        /// <summary>
        /// Refills the field combos only when the reference changes; that refill reloads the
        /// condition as well.
        /// </summary>
        public Schedule Schedule
        {
            get { return schedule; }
            set
            {
                if (schedule != value)
                {
                    schedule = value;
                    FillFieldLists();
                }
            }
        }

        /// <summary>
        /// Clearing DataSource first leaves the combos empty when schedule is null. Replacing the
        /// lists loses the previous selections, so LoadCondition then reselects them from the
        /// condition.
        /// </summary>
        private void FillFieldLists()
        {
            cboField.DataSource = null;
            cboFieldValue1.DataSource = null;
            cboFieldValue2.DataSource = null;
            if (schedule != null)
            {
                FillFieldCombo(cboField, schedule.Fields);
                FillFieldCombo(cboFieldValue1, schedule.Fields);
                FillFieldCombo(cboFieldValue2, schedule.Fields);
            }
            LoadCondition();
        }

        /// <summary>
        /// Controls stay disabled until both a schedule and a condition exist. SetEnabled recurses
        /// into child controls, so nested editors and their controls get the same state.
        /// </summary>
        private void UpdateEnabledState()
        {
            System.Boolean enabled = schedule != null && condition != null;
            SetEnabled(this.Controls, enabled);
            this.Invalidate();
        }

        private void SetEnabled(System.Windows.Forms.Control.ControlCollection controls, System.Boolean enabled)
        {
            foreach (System.Windows.Forms.Control control in controls)
            {
                control.Enabled = enabled;
                SetEnabled(control.Controls, enabled);
            }
        }

        public System.String FieldCaptionMember
        {
            get { return captionMember; }
            set
            {
                if (captionMember != value)
                {
                    captionMember = value;
                    // Null or empty means captions come from ScheduleUtility.GetObjectName.
                    if (captionMember == null || captionMember == "")
                    {
                        captionProperty = null;
                    }
                    else
                    {
                        // The true argument makes the lookup ignore case. An unknown name leaves
                        // captionProperty null, and captions then come from GetObjectName.
                        captionProperty = System.ComponentModel.TypeDescriptor.GetProperties(typeof(ScheduleField)).Find(captionMember, true);
                    }
                    FillFieldLists();
                }
            }
        }

        /// <summary>
        /// The value-changed handler is detached while the data source is replaced, then
        /// reattached, so rebinding does not write a selection into the condition.
        /// </summary>
        private void FillFieldCombo(System.Windows.Forms.ComboBox combo, ScheduleFieldCollection fields)
        {
            combo.SelectedValueChanged -= new System.EventHandler(FieldCombo_SelectedValueChanged);
            if (combo != null && fields != null)
            {
                System.Collections.ArrayList items = new System.Collections.ArrayList();
                // The first entry wraps null, so index 0 means no field. LoadCondition selects it
                // for a null field, and choosing it writes null back into the condition.
                items.Add(new NamedObject(null, global::a.bck("ᒑᓗᓘᓗᓎᒒ")));
                foreach (ScheduleField field in fields)
                {
                    // Without a caption member, captions come from ScheduleUtility.GetObjectName for the schedule. With
                    // one, they come from the named ScheduleField property.
                    if (captionProperty == null)
                    {
                        items.Add(new NamedObject(field, ScheduleUtility.GetObjectName(schedule, field)));
                    }
                    else
                    {
                        items.Add(new NamedObject(field, captionProperty.GetChildProperties(field).ToString()));
                    }
                }
                // SelectedValue then yields the ScheduleField wrapped in the chosen NamedObject,
                // which FieldCombo_SelectedValueChanged casts directly.
                combo.DataSource = items;
                combo.ValueMember = global::a.bck("ᒸᓋᓓᓎᓌᓝ");
                combo.DisplayMember = global::a.bck("ᒷᓊᓖᓎ");
            }
            combo.SelectedValueChanged += new System.EventHandler(FieldCombo_SelectedValueChanged);
        }

        /// <summary>
        /// Binds every ConditionOperator the editor offers, each with its display text, in
        /// drop-down order. The handler is detached during binding so setting DataSource does not
        /// push an operator into the condition.
        /// </summary>
        private void FillOperators()
        {
            cboOperator.SelectedValueChanged -= new System.EventHandler(cboOperator_SelectedValueChanged);
            System.Collections.ArrayList items = new System.Collections.ArrayList();
            items.Add(new NamedObject(ConditionOperator.Equal, global::a.bck("ᒦ")));
            items.Add(new NamedObject(ConditionOperator.NotEqual, global::a.bck("ᒥᒧ")));
            items.Add(new NamedObject(ConditionOperator.GreaterThan, global::a.bck("ᒧ")));
            items.Add(new NamedObject(ConditionOperator.LessThan, global::a.bck("ᒥ")));
            items.Add(new NamedObject(ConditionOperator.GreaterThanOrEqualTo, global::a.bck("ᒧᒦ")));
            items.Add(new NamedObject(ConditionOperator.LessThanOrEqualTo, global::a.bck("ᒥᒦ")));
            items.Add(new NamedObject(ConditionOperator.Between, global::a.bck("ᒫᓎᓝᓠᓎᓎᓗ")));
            items.Add(new NamedObject(ConditionOperator.NotBetween, global::a.bck("ᒷᓘᓝᒉᒫᓎᓝᓠᓎᓎᓗ")));
            items.Add(new NamedObject(ConditionOperator.Contains, global::a.bck("ᒬᓘᓗᓝᓊᓒᓗᓜ")));
            items.Add(new NamedObject(ConditionOperator.NotContains, global::a.bck("ᒭᓘᓎᓜᓗᒐᓝᒉᓌᓘᓗᓝᓊᓒᓗ")));
            items.Add(new NamedObject(ConditionOperator.BeginsWith, global::a.bck("ᒫᓎᓐᓒᓗᓜᒉᓠᓒᓝᓑ")));
            items.Add(new NamedObject(ConditionOperator.EndsWith, global::a.bck("ᒮᓗᓍᓜᒉᓀᓒᓝᓑ")));
            items.Add(new NamedObject(ConditionOperator.IsNull, global::a.bck("ᒲᓜᒉᒷᓞᓕᓕ")));
            items.Add(new NamedObject(ConditionOperator.NotIsNull, global::a.bck("ᒲᓜᓗᒐᓝᒉᒷᓞᓕᓕ")));
            items.Add(new NamedObject(ConditionOperator.IsEmpty, global::a.bck("ᒲᓜᒉᓎᓖᓙᓝᓢ")));
            items.Add(new NamedObject(ConditionOperator.NotIsEmpty, global::a.bck("ᒲᓜᓗᒐᓝᒉᓎᓖᓙᓝᓢ")));
            items.Add(new NamedObject(ConditionOperator.In, global::a.bck("ᒲᓜᒉᒲᓗ")));
            items.Add(new NamedObject(ConditionOperator.NotIn, global::a.bck("ᒲᓜᒉᒷᓘᓝᒉᒲᓗ")));
            cboOperator.DataSource = items;
            cboOperator.ValueMember = global::a.bck("ᒸᓋᓓᓎᓌᓝ");
            cboOperator.DisplayMember = global::a.bck("ᒷᓊᓖᓎ");
            cboOperator.SelectedValueChanged += new System.EventHandler(cboOperator_SelectedValueChanged);
        }

        /// <summary>
        /// Reloads every control from the new condition. It raises FilterChanged directly, right
        /// after LoadCondition has raised it once, so listeners may see two events per assignment.
        /// </summary>
        public ScheduleFilterCondition FilterCondition
        {
            get { return condition; }
            set
            {
                condition = value;
                LoadCondition();
                if (value != null)
                {
                    // Only a condition with no parent collection is selected automatically on assignment.
                    if (value.parentCollection == null)
                    {
                        IsSelected = true;
                    }
                }
                else
                {
                    // Clears only this editor's flag, not the rest of the tree, and raises no
                    // selection event.
                    selected = false;
                }
                OnFilterChanged(System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Copies the condition into the controls with raiseFilterChanged off. The assignments
        /// still run the control handlers, which store the controls' current values into the
        /// condition; only the event is held back. It then rebuilds children, lays out, updates
        /// enabled state and raises FilterChanged once.
        /// </summary>
        private void LoadCondition()
        {
            raiseFilterChanged = false;
            if (condition != null)
            {
                // A null field selects the leading null entry at index 0. The -1 branch covers
                // combos with no items, which happens while no schedule is set.
                if (condition.Field == null)
                {
                    if (cboField.Items.Count > 0)
                    {
                        cboField.SelectedIndex = 0;
                    }
                    else
                    {
                        cboField.SelectedIndex = -1;
                    }
                }
                else
                {
                    cboField.SelectedValue = condition.Field;
                }
                cboOperator.SelectedValue = condition.ConditionOperator;
                if (condition.ValueField1 == null)
                {
                    if (cboFieldValue1.Items.Count > 0)
                    {
                        cboFieldValue1.SelectedIndex = 0;
                    }
                    else
                    {
                        cboFieldValue1.SelectedIndex = -1;
                    }
                }
                else
                {
                    cboFieldValue1.SelectedValue = condition.ValueField1;
                }
                if (condition.ValueField2 == null)
                {
                    if (cboFieldValue2.Items.Count > 0)
                    {
                        cboFieldValue2.SelectedIndex = 0;
                    }
                    else
                    {
                        cboFieldValue2.SelectedIndex = -1;
                    }
                }
                else
                {
                    cboFieldValue2.SelectedValue = condition.ValueField2;
                }
                // Concatenating with an empty string shows a null value as an empty text box.
                txtValue1.Text = "" + condition.Value1;
                txtValue2.Text = "" + condition.Value2;
                if (condition.Negation)
                {
                    btnNot.SelectedIndex = 1;
                }
                else
                {
                    btnNot.SelectedIndex = 0;
                }
            }
            else
            {
                // With no condition, every control is reset. Any exception while doing so is shown
                // in a message box and does not propagate.
                try
                {
                    btnValue1Mode.SelectedIndex = 0;
                    if (cboField.Items.Count > 0)
                    {
                        cboField.SelectedIndex = 0;
                    }
                    else
                    {
                        cboField.SelectedIndex = -1;
                    }
                    if (cboFieldValue1.Items.Count > 0)
                    {
                        cboFieldValue1.SelectedIndex = 0;
                    }
                    else
                    {
                        cboFieldValue1.SelectedIndex = -1;
                    }
                    if (cboFieldValue2.Items.Count > 0)
                    {
                        cboFieldValue2.SelectedIndex = 0;
                    }
                    else
                    {
                        cboFieldValue2.SelectedIndex = -1;
                    }
                    txtValue1.Text = global::a.bck("");
                    txtValue2.Text = global::a.bck("");
                    // With no operator selected, ArrangeControls sizes the row as a single-value
                    // condition.
                    cboOperator.SelectedIndex = -1;
                    btnNot.SelectedIndex = 0;
                }
                catch (System.Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.ToString());
                }
            }
            // Order matters: child editors must exist before ArrangeControls measures them.
            // UpdateEnabledState must come after both so the new children get the same enabled
            // state.
            CreateChildEditors();
            ArrangeControls();
            UpdateEnabledState();
            raiseFilterChanged = true;
            NotifyFilterChanged();
        }

        /// <summary>
        /// Depth-first search by reference, this editor first, through nested editors. It returns
        /// null when no editor in the subtree holds the condition.
        /// </summary>
        internal FilterConditionEditor FindEditor(ScheduleFilterCondition filterCondition)
        {
            if (filterCondition == condition)
            {
                return this;
            }
            foreach (System.Windows.Forms.Control control in this.Controls)
            {
                if (control is FilterConditionEditor)
                {
                    FilterConditionEditor editor = ((FilterConditionEditor)control).FindEditor(filterCondition);
                    if (editor != null)
                    {
                        return editor;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Only composite conditions get child editors; any other condition gets the condition row
        /// back. Children are stacked top to bottom, and each one except possibly the first is
        /// preceded by its logical operator button.
        /// </summary>
        private void CreateChildEditors()
        {
            RemoveChildEditors();
            if (condition != null && condition.IsComposite)
            {
                // When condition.IsEmptyCondition() is true, the condition row is hidden and the first child gets
                // no logical operator button. Every later child still gets one.
                ShowConditionRow = !condition.IsEmptyCondition();
                // Example with the row visible and two leaf children 24 pixels tall. The row ends
                // at 26. Child one's button is at 28 and its editor at 50. Child two's button is
                // at 76 and its editor at 98, so top ends at 122.
                System.Int32 top = 2;
                if (showConditionRow)
                {
                    top += 24;
                }
                foreach (ScheduleFilterCondition child in condition.Conditions)
                {
                    if (!condition.IsEmptyCondition() || condition.Conditions.IndexOf(child) > 0)
                    {
                        top += 2;
                        DropDownMenuButton button = CreateLogicalOperatorButton(child);
                        button.Location = new System.Drawing.Point(cboField.Left + 8, top);
                        this.Controls.Add(button);
                        top += 22;
                    }
                    // Schedule is set before FilterCondition so the child's combos are filled when
                    // its condition loads. The child then builds its own children recursively.
                    FilterConditionEditor editor = new FilterConditionEditor();
                    editor.BackColor = this.BackColor;
                    editor.Schedule = schedule;
                    editor.FilterCondition = child;
                    editor.FilterChanged += new System.EventHandler(Child_FilterChanged);
                    editor.SelectedFilterConditionChanged += new System.EventHandler(Child_SelectedFilterConditionChanged);
                    editor.ActiveControlChanged += new System.EventHandler(Child_ActiveControlChanged);
                    editor.Location = new System.Drawing.Point(lblField.Left, top);
                    this.Controls.Add(editor);
                    top += editor.Height;
                }
            }
            else
            {
                ShowConditionRow = true;
            }
        }

        private void Child_SelectedFilterConditionChanged(System.Object sender, System.EventArgs e)
        {
            OnSelectedFilterConditionChanged(e);
        }

        private void Control_GotFocus(System.Object sender, System.EventArgs e)
        {
            OnActiveControlChanged(e);
        }

        /// <summary>
        /// Returns this editor's active control when it has one. Otherwise it returns the active
        /// control of the focused nested editor, or this editor when the focus is in no nested
        /// editor.
        /// </summary>
        public System.Windows.Forms.Control GetActiveControl()
        {
            if (this.ActiveControl == null)
            {
                FilterConditionEditor editor = (FilterConditionEditor)GetFocusedEditor();
                if (editor == null)
                {
                    return this;
                }
                return editor.ActiveControl;
            }
            return this.ActiveControl;
        }

        /// <summary>
        /// Matches are collected first and removed in a second pass. Logical operator buttons are
        /// recognised by a non-null Tag, which CreateLogicalOperatorButton sets to the child
        /// condition; this class gives the row's own buttons no Tag.
        /// </summary>
        private void RemoveChildEditors()
        {
            System.Collections.ArrayList toRemove = new System.Collections.ArrayList();
            foreach (System.Windows.Forms.Control control in this.Controls)
            {
                if (control is FilterConditionEditor)
                {
                    toRemove.Add(control);
                }
                if (control is DropDownMenuButton && ((DropDownMenuButton)control).Tag != null)
                {
                    toRemove.Add(control);
                }
            }
            foreach (System.Windows.Forms.Control control in toRemove)
            {
                if (control is FilterConditionEditor)
                {
                    FilterConditionEditor editor = (FilterConditionEditor)control;
                    editor.FilterChanged -= new System.EventHandler(Child_FilterChanged);
                    this.Controls.Remove(editor);
                }
                else if (control is DropDownMenuButton)
                {
                    DropDownMenuButton button = (DropDownMenuButton)control;
                    button.SelectedIndexChanged -= new System.EventHandler(LogicalOperatorButton_ValueChanged);
                    this.Controls.Remove(button);
                }
            }
        }

        /// <summary>
        /// Builds the condition row at fixed pixel positions in a 760 by 24 control. Every input
        /// except btnNot starts disabled until UpdateEnabledState runs. The second-value controls,
        /// cboFieldValue1 and lblAnd start hidden. ArrangeControls later moves the text boxes
        /// inside the bounds of the matching field combos.
        /// </summary>
        private void InitializeComponent()
        {
            lblField = new System.Windows.Forms.Label();
            cboField = new System.Windows.Forms.ComboBox();
            cboOperator = new System.Windows.Forms.ComboBox();
            cboFieldValue1 = new System.Windows.Forms.ComboBox();
            cboFieldValue2 = new System.Windows.Forms.ComboBox();
            txtValue1 = new System.Windows.Forms.TextBox();
            lblAnd = new System.Windows.Forms.Label();
            txtValue2 = new System.Windows.Forms.TextBox();
            btnValue1Mode = new DropDownMenuButton();
            btnValue2Mode = new DropDownMenuButton();
            btnNot = new DropDownMenuButton();
            this.SuspendLayout();
            lblField.AutoSize = true;
            lblField.Enabled = false;
            lblField.Location = new System.Drawing.Point(48, 5);
            lblField.Name = global::a.bck("ᓕᓋᓕᒬᓘᓕᓞᓖᓗ");
            lblField.Size = new System.Drawing.Size(46, 14);
            lblField.TabIndex = 0;
            lblField.Text = global::a.bck("ᒬᓘᓕᓞᓖᓗᒣ");
            lblField.MouseDown += new System.Windows.Forms.MouseEventHandler(Label_MouseDown);
            cboField.BackColor = System.Drawing.SystemColors.Window;
            cboField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboField.DisplayMember = global::a.bck("ᒷᓊᓖᓎ");
            cboField.Enabled = false;
            cboField.ForeColor = System.Drawing.SystemColors.WindowText;
            cboField.Location = new System.Drawing.Point(96, 2);
            cboField.Name = global::a.bck("ᓓᓌᓋᓘᒬᓘᓕᓞᓖᓗ");
            cboField.Size = new System.Drawing.Size(120, 20);
            cboField.TabIndex = 1;
            cboField.SelectedValue = null;
            cboField.ValueMember = global::a.bck("ᒸᓋᓓᓎᓌᓝ");
            cboField.SelectedValueChanged += new System.EventHandler(FieldCombo_SelectedValueChanged);
            cboOperator.BackColor = System.Drawing.SystemColors.Window;
            cboOperator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboOperator.DisplayMember = global::a.bck("ᒷᓊᓖᓎ");
            cboOperator.Enabled = false;
            cboOperator.ForeColor = System.Drawing.SystemColors.WindowText;
            cboOperator.Location = new System.Drawing.Point(218, 2);
            cboOperator.Name = global::a.bck("ᓓᓌᓋᓘᒸᓙᓎᓛᓊᓝᓘᓛ");
            cboOperator.Size = new System.Drawing.Size(104, 20);
            cboOperator.TabIndex = 2;
            cboOperator.SelectedValue = null;
            cboOperator.ValueMember = global::a.bck("ᒸᓋᓓᓎᓌᓝ");
            cboOperator.SelectedValueChanged += new System.EventHandler(cboOperator_SelectedValueChanged);
            cboFieldValue1.BackColor = System.Drawing.SystemColors.Window;
            cboFieldValue1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboFieldValue1.DisplayMember = global::a.bck("ᒷᓊᓖᓎ");
            cboFieldValue1.Enabled = false;
            cboFieldValue1.ForeColor = System.Drawing.SystemColors.WindowText;
            cboFieldValue1.Location = new System.Drawing.Point(376, 2);
            cboFieldValue1.Name = global::a.bck("ᓓᓌᓋᓘᒬᓘᓕᓞᓖᓗᒿᓊᓕᓞᓎᒚ");
            cboFieldValue1.Size = new System.Drawing.Size(120, 20);
            cboFieldValue1.TabIndex = 16;
            cboFieldValue1.SelectedValue = null;
            cboFieldValue1.ValueMember = global::a.bck("ᒸᓋᓓᓎᓌᓝ");
            cboFieldValue1.Visible = false;
            cboFieldValue1.SelectedValueChanged += new System.EventHandler(FieldCombo_SelectedValueChanged);
            cboFieldValue2.BackColor = System.Drawing.SystemColors.Window;
            cboFieldValue2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboFieldValue2.DisplayMember = global::a.bck("ᒷᓊᓖᓎ");
            cboFieldValue2.Enabled = false;
            cboFieldValue2.ForeColor = System.Drawing.SystemColors.WindowText;
            cboFieldValue2.Location = new System.Drawing.Point(570, 2);
            cboFieldValue2.Name = global::a.bck("ᓓᓌᓋᓘᒬᓘᓕᓞᓖᓗᒿᓊᓕᓞᓎᒛ");
            cboFieldValue2.Size = new System.Drawing.Size(120, 20);
            cboFieldValue2.TabIndex = 17;
            cboFieldValue2.SelectedValue = null;
            cboFieldValue2.ValueMember = global::a.bck("ᒸᓋᓓᓎᓌᓝ");
            cboFieldValue2.Visible = false;
            cboFieldValue2.SelectedValueChanged += new System.EventHandler(FieldCombo_SelectedValueChanged);
            txtValue1.AutoSize = false;
            txtValue1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtValue1.Enabled = false;
            txtValue1.Location = new System.Drawing.Point(416, 2);
            txtValue1.Name = global::a.bck("ᓝᓡᓝᒿᓊᓕᓞᓎᒚ");
            txtValue1.Size = new System.Drawing.Size(108, 20);
            txtValue1.TabIndex = 5;
            txtValue1.Text = global::a.bck("");
            txtValue1.TextChanged += new System.EventHandler(ValueText_TextChanged);
            lblAnd.AutoSize = true;
            lblAnd.Enabled = false;
            lblAnd.Location = new System.Drawing.Point(496, 5);
            lblAnd.Name = global::a.bck("ᓕᓋᓕᒪᓗᓍ");
            lblAnd.Size = new System.Drawing.Size(24, 14);
            lblAnd.TabIndex = 11;
            lblAnd.Text = global::a.bck("ᒪᓗᓍ");
            lblAnd.Visible = false;
            lblAnd.MouseDown += new System.Windows.Forms.MouseEventHandler(Label_MouseDown);
            txtValue2.AutoSize = false;
            txtValue2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            txtValue2.Enabled = false;
            txtValue2.Location = new System.Drawing.Point(636, 2);
            txtValue2.Name = global::a.bck("ᓝᓡᓝᒿᓊᓕᓞᓎᒛ");
            txtValue2.Size = new System.Drawing.Size(112, 20);
            txtValue2.TabIndex = 14;
            txtValue2.Text = global::a.bck("");
            txtValue2.Visible = false;
            txtValue2.TextChanged += new System.EventHandler(ValueText_TextChanged);
            btnValue1Mode.ScrollBarStyle.ButtonAppearance = Appearance.Flat;
            btnValue1Mode.Enabled = false;
            btnValue1Mode.Font = new System.Drawing.Font(global::a.bck("ᒽᓊᓑᓘᓖᓊ"), 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            btnValue1Mode.Location = new System.Drawing.Point(324, 2);
            btnValue1Mode.Name = global::a.bck("ᓖᓘᓙᓝᒿᓊᓕᓞᓎᒚ");
            btnValue1Mode.SelectedIndex = -1;
            btnValue1Mode.SelectedItem = (object)null;
            btnValue1Mode.Size = new System.Drawing.Size(50, 20);
            btnValue1Mode.TabIndex = 25;
            btnValue1Mode.Text = global::a.bck("ᓖᓞᓕᓝᓒᒸᓙᓝᓒᓘᓗᒫᓞᓝᓝᓘᓗᒚ");
            btnValue1Mode.Pressed = false;
            btnValue1Mode.Items = (object[])null;
            btnValue1Mode.SelectedIndexChanged += new System.EventHandler(btnValue1Mode_ValueChanged);
            btnValue2Mode.ScrollBarStyle.ButtonAppearance = Appearance.Flat;
            btnValue2Mode.Enabled = false;
            btnValue2Mode.Font = new System.Drawing.Font(global::a.bck("ᒽᓊᓑᓘᓖᓊ"), 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            btnValue2Mode.Location = new System.Drawing.Point(520, 2);
            btnValue2Mode.Name = global::a.bck("ᓖᓘᓙᓝᒿᓊᓕᓞᓎᒛ");
            btnValue2Mode.SelectedIndex = -1;
            btnValue2Mode.SelectedItem = (object)null;
            btnValue2Mode.Size = new System.Drawing.Size(50, 20);
            btnValue2Mode.TabIndex = 26;
            btnValue2Mode.Text = global::a.bck("ᓖᓞᓕᓝᓒᒸᓙᓝᓒᓘᓗᒫᓞᓝᓝᓘᓗᒚ");
            btnValue2Mode.Pressed = false;
            btnValue2Mode.Items = (object[])null;
            btnValue2Mode.Visible = false;
            btnValue2Mode.SelectedIndexChanged += new System.EventHandler(btnValue2Mode_ValueChanged);
            btnNot.ScrollBarStyle.ButtonAppearance = Appearance.Flat;
            btnNot.Location = new System.Drawing.Point(4, 2);
            btnNot.Name = global::a.bck("ᓖᓘᓙᓝᒷᓘᓝ");
            btnNot.SelectedIndex = -1;
            btnNot.SelectedItem = (object)null;
            btnNot.Size = new System.Drawing.Size(34, 20);
            btnNot.TabIndex = 27;
            btnNot.Text = global::a.bck("ᓖᓞᓕᓝᓒᒸᓙᓝᓒᓘᓗᒫᓞᓝᓝᓘᓗᒚ");
            btnNot.Pressed = false;
            btnNot.Items = (object[])null;
            btnNot.SelectedIndexChanged += new System.EventHandler(btnNot_ValueChanged);
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.AddRange(new System.Windows.Forms.Control[] { btnNot, btnValue2Mode, btnValue1Mode, lblAnd, cboOperator, cboField, lblField, txtValue1, cboFieldValue1, txtValue2, cboFieldValue2 });
            this.Font = new System.Drawing.Font(global::a.bck("ᒽᓊᓑᓘᓖᓊ"), 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = global::a.bck("ᒼᓒᓖᓙᓕᓎᒯᓒᓕᓝᓎᓛ");
            this.Size = new System.Drawing.Size(760, 24);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Stores the operator in the condition. The second value, with lblAnd and its mode button,
        /// is shown only for Between and NotBetween, as a text box or field combo depending on
        /// btnValue2Mode. Layout is redone because the editor width depends on whether the second
        /// value is shown.
        /// </summary>
        private void cboOperator_SelectedValueChanged(System.Object sender, System.EventArgs e)
        {
            if (condition != null)
            {
                condition.ConditionOperator = (ConditionOperator)cboOperator.SelectedValue;
            }
            System.Boolean isRange = false;
            if (cboOperator.SelectedValue != null)
            {
                if ((ConditionOperator)cboOperator.SelectedValue == ConditionOperator.Between || (ConditionOperator)cboOperator.SelectedValue == ConditionOperator.NotBetween)
                {
                    isRange = true;
                }
            }
            lblAnd.Visible = isRange;
            btnValue2Mode.Visible = isRange;
            txtValue2.Visible = isRange && btnValue2Mode.SelectedIndex == 0;
            cboFieldValue2.Visible = isRange && btnValue2Mode.SelectedIndex == 1;
            ArrangeControls();
            NotifyFilterChanged();
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            ArrangeControls();
        }

        /// <summary>
        /// Layout depends on the parent: an editor not nested in another editor gets an extra
        /// bottom margin, so it is recomputed here.
        /// </summary>
        protected override void OnParentChanged(System.EventArgs e)
        {
            base.OnParentChanged(e);
            ArrangeControls();
        }

        /// <summary>
        /// Computes editorSize and applies it as the control size. Width reaches 2 pixels past
        /// cboFieldValue2 for range operators and past cboFieldValue1 otherwise. With the designer
        /// positions that is 570 + 120 + 2 = 692, or 376 + 120 + 2 = 498. Composite editors then
        /// grow to cover their children.
        /// </summary>
        private void ArrangeControls()
        {
            System.Boolean isSimple = condition != null && !condition.IsComposite;
            System.Int32 top = 0;
            if (showConditionRow)
            {
                top = 2;
                // Centres the label vertically in the 20-pixel row; a 14-pixel label gets top 2 +
                // 3 = 5.
                lblField.Top = top + (20 - lblField.Height) / 2;
                lblAnd.Top = lblField.Top;
                cboField.Top = top;
                cboOperator.Top = top;
                btnValue1Mode.Top = top;
                cboFieldValue1.Top = top;
                cboFieldValue2.Top = top;
                btnValue2Mode.Top = top;
            }
            // Each text box takes its field combo's bounds shrunk by 3 horizontally and 2
            // vertically, so the border OnPaint draws after inflating by the same amounts lines up
            // with the combo.
            System.Drawing.Rectangle bounds = cboFieldValue1.Bounds;
            bounds.Inflate(-3, -2);
            txtValue1.Bounds = bounds;
            bounds = cboFieldValue2.Bounds;
            bounds.Inflate(-3, -2);
            txtValue2.Bounds = bounds;
            System.Int32 width;
            ConditionOperator conditionOperator = ConditionOperator.Equal;
            if (cboOperator.SelectedValue != null)
            {
                conditionOperator = (ConditionOperator)cboOperator.SelectedValue;
            }
            if (cboOperator.SelectedValue != null && (conditionOperator == ConditionOperator.Between || conditionOperator == ConditionOperator.NotBetween))
            {
                width = cboFieldValue2.Bounds.Right + 2;
            }
            else
            {
                width = cboFieldValue1.Bounds.Right + 2;
            }
            System.Int32 height = 24;
            editorSize = new System.Drawing.Size(width, height);
            System.Int32 bottomMargin = 2;
            // Runs for composite conditions and for a null condition; with a null condition there
            // are no child editors, so only the outer margin below applies.
            if (!isSimple)
            {
                System.Int32 right = 0;
                System.Int32 bottom = 0;
                foreach (System.Windows.Forms.Control control in this.Controls)
                {
                    if (control is FilterConditionEditor)
                    {
                        if (control.Bounds.Right > right)
                        {
                            right = control.Bounds.Right;
                        }
                        if (control.Bounds.Bottom > bottom)
                        {
                            bottom = control.Bounds.Bottom;
                        }
                    }
                }
                if (editorSize.Width < right + 4)
                {
                    editorSize.Width = right + 4;
                }
                if (editorSize.Height < bottom + 4)
                {
                    editorSize.Height = bottom + 2;
                }
                // Only an editor not nested in another editor gets the 4-pixel bottom margin and 2
                // extra pixels of height.
                if (!(this.Parent is FilterConditionEditor))
                {
                    bottomMargin = 4;
                    editorSize.Height += 2;
                }
            }
            this.Size = editorSize;
            top = 2;
            // For composite conditions the negation button is centred beside the brace between top
            // 2 and the bottom margin. Example: height 100, button 20, margin 4 gives 2 + (100 -
            // 20 - 2 - 4) / 2 = 39.
            if (condition != null && condition.IsComposite)
            {
                btnNot.Top = top + (editorSize.Height - btnNot.Height - top - bottomMargin) / 2;
            }
            else
            {
                btnNot.Top = top;
            }
            this.Invalidate();
        }

        /// <summary>
        /// Every user edit notifies through here, so LoadCondition can hold back the event while it
        /// fills the controls.
        /// </summary>
        private void NotifyFilterChanged()
        {
            if (raiseFilterChanged)
            {
                OnFilterChanged(System.EventArgs.Empty);
            }
        }

        protected virtual void OnFilterChanged(System.EventArgs e)
        {
            if (FilterChanged != null)
            {
                FilterChanged(this, e);
            }
        }

        /// <summary>
        /// One handler for all three field combos, dispatched by sender. Choosing the leading null
        /// entry stores null.
        /// </summary>
        private void FieldCombo_SelectedValueChanged(System.Object sender, System.EventArgs e)
        {
            if (condition != null)
            {
                if (sender == cboField)
                {
                    condition.Field = (ScheduleField)cboField.SelectedValue;
                }
                else if (sender == cboFieldValue1)
                {
                    condition.ValueField1 = (ScheduleField)cboFieldValue1.SelectedValue;
                }
                else if (sender == cboFieldValue2)
                {
                    condition.ValueField2 = (ScheduleField)cboFieldValue2.SelectedValue;
                }
            }
            NotifyFilterChanged();
        }

        /// <summary>
        /// Empty text stores null, and exactly two double quotes store an empty string, so both can
        /// be entered. Any other text is stored as typed, without parsing. Example: typing abc
        /// stores "abc".
        /// </summary>
        private void ValueText_TextChanged(System.Object sender, System.EventArgs e)
        {
            if (condition != null)
            {
                System.String text = ((System.Windows.Forms.TextBox)sender).Text;
                System.Object value = null;
                if (text != "")
                {
                    if (text == "\"\"")
                    {
                        value = "";
                    }
                    else
                    {
                        value = text;
                    }
                }
                // Any text box other than txtValue1 is taken to be txtValue2.
                if (sender == txtValue1)
                {
                    condition.Value1 = value;
                }
                else
                {
                    condition.Value2 = value;
                }
            }
            NotifyFilterChanged();
        }

        /// <summary>
        /// Draws a left brace as six segments: x is the vertical stroke and the tip points 3 pixels
        /// left at mid-height. Example with y 1 and height 20: the curl runs from 1 to 4, a
        /// straight run to 8, the tip reaches x - 3 at 11, a straight run from 14 to 18, and the
        /// bottom curl ends at 21.
        /// </summary>
        private void DrawBrace(System.Drawing.Graphics graphics, System.Int32 x, System.Int32 y, System.Int32 height, System.Drawing.Pen pen)
        {
            graphics.DrawLine(pen, x + 3, y, x, y + 3);
            graphics.DrawLine(pen, x, y + 3, x, y + 3 + (height - 12) / 2);
            graphics.DrawLine(pen, x, y + (height - 12) / 2 + 3, x - 3, y + (height - 12) / 2 + 6);
            graphics.DrawLine(pen, x - 3, y + (height - 12) / 2 + 6, x, y + (height - 12) / 2 + 9);
            graphics.DrawLine(pen, x, y + (height - 12) / 2 + 9, x, y + height - 3);
            graphics.DrawLine(pen, x, y + height - 3, x + 3, y + height);
        }

        /// <summary>
        /// Acts only on a change. The first-value controls follow btnValue1Mode. lblAnd is not
        /// touched, but the second-value mode button, text box and field combo are all shown only
        /// for range operators while the row is visible.
        /// </summary>
        internal System.Boolean ShowConditionRow
        {
            get { return showConditionRow; }
            set
            {
                if (showConditionRow != value)
                {
                    showConditionRow = value;
                    lblField.Visible = showConditionRow;
                    cboField.Visible = showConditionRow;
                    cboOperator.Visible = showConditionRow;
                    txtValue1.Visible = showConditionRow && btnValue1Mode.SelectedIndex == 0;
                    cboFieldValue1.Visible = showConditionRow && btnValue1Mode.SelectedIndex == 1;
                    btnValue1Mode.Visible = showConditionRow;
                    // No selected operator counts as Equal, which is not a range.
                    ConditionOperator conditionOperator = ConditionOperator.Equal;
                    if (cboOperator.SelectedValue != null)
                    {
                        conditionOperator = (ConditionOperator)cboOperator.SelectedValue;
                    }
                    System.Boolean isRange = conditionOperator == ConditionOperator.Between || conditionOperator == ConditionOperator.NotBetween;
                    isRange &= showConditionRow;
                    btnValue2Mode.Visible = isRange;
                    txtValue2.Visible = isRange;
                    cboFieldValue2.Visible = isRange;
                }
            }
        }

        /// <summary>
        /// A child's size can change with its condition, so layout is redone before the event is
        /// relayed.
        /// </summary>
        private void Child_FilterChanged(System.Object sender, System.EventArgs e)
        {
            ArrangeControls();
            OnFilterChanged(e);
        }

        /// <summary>
        /// Recursively resets the whole subtree; IsSelected calls it on the root before flagging
        /// one editor.
        /// </summary>
        private void ClearSelection()
        {
            selected = false;
            foreach (System.Windows.Forms.Control control in this.Controls)
            {
                if (control is FilterConditionEditor)
                {
                    ((FilterConditionEditor)control).ClearSelection();
                }
            }
            this.Invalidate();
        }

        /// <summary>
        /// Climbs through FilterConditionEditor parents and returns the topmost one, or this editor
        /// if its parent is not an editor.
        /// </summary>
        private FilterConditionEditor GetRootEditor()
        {
            if (this.Parent is FilterConditionEditor)
            {
                return ((FilterConditionEditor)this.Parent).GetRootEditor();
            }
            return this;
        }

        /// <summary>
        /// Setting either value first clears the entire tree from the root, so setting false also
        /// deselects every other editor. Only becoming selected raises
        /// SelectedFilterConditionChanged. Invalidate(true) repaints children as well.
        /// </summary>
        internal System.Boolean IsSelected
        {
            get { return selected; }
            set
            {
                if (selected != value)
                {
                    GetRootEditor().ClearSelection();
                    selected = value;
                    if (selected)
                    {
                        OnSelectedFilterConditionChanged(System.EventArgs.Empty);
                    }
                    this.Invalidate(true);
                }
            }
        }

        /// <summary>
        /// Selects this editor only when the focus is in it directly and not inside a nested
        /// editor, so the innermost focused editor is selected. The SelectedEditor setter used here
        /// just sets IsSelected on the editor passed in.
        /// </summary>
        protected override void OnEnter(System.EventArgs e)
        {
            base.OnEnter(e);
            if (GetFocusedEditor() == this)
            {
                IsSelected = true;
                System.Windows.Forms.Control parent = this.Parent;
                if (parent is FilterConditionEditor)
                {
                    ((FilterConditionEditor)parent).SelectedEditor = this;
                }
                else
                {
                    this.SelectedEditor = this;
                }
                this.Invalidate();
            }
        }

        /// <summary>
        /// When a selected nested editor loses focus but the nearest containing editor still holds
        /// it, that editor reruns OnEnter. It then takes the selection if the focus now sits
        /// directly in it.
        /// </summary>
        protected override void OnLeave(System.EventArgs e)
        {
            base.OnLeave(e);
            if (IsSelected)
            {
                for (System.Windows.Forms.Control parent = this.Parent; parent is FilterConditionEditor; parent = parent.Parent)
                {
                    if (parent.ContainsFocus)
                    {
                        ((FilterConditionEditor)parent).OnEnter(System.EventArgs.Empty);
                        break;
                    }
                }
            }
            this.Invalidate();
        }

        /// <summary>
        /// Descends into the nested editor that contains the focus. It returns this editor when the
        /// focus is in one of its own controls, and null when the focus is outside.
        /// </summary>
        private System.Windows.Forms.Control GetFocusedEditor()
        {
            foreach (System.Windows.Forms.Control control in this.Controls)
            {
                if (control.ContainsFocus && control is FilterConditionEditor)
                {
                    return ((FilterConditionEditor)control).GetFocusedEditor();
                }
            }
            if (this.ContainsFocus)
            {
                return this;
            }
            return null;
        }

        /// <summary>
        /// The getter returns the first selected editor found depth-first, this editor first, or
        /// null. The setter ignores null and only selects; deselection happens through IsSelected's
        /// root-wide clear.
        /// </summary>
        internal FilterConditionEditor SelectedEditor
        {
            get
            {
                if (IsSelected)
                {
                    return this;
                }
                foreach (System.Windows.Forms.Control control in this.Controls)
                {
                    if (control is FilterConditionEditor)
                    {
                        FilterConditionEditor editor = ((FilterConditionEditor)control).SelectedEditor;
                        if (editor != null)
                        {
                            return editor;
                        }
                    }
                }
                return null;
            }
            set
            {
                if (value != null)
                {
                    value.IsSelected = true;
                }
            }
        }

        protected virtual void OnSelectedFilterConditionChanged(System.EventArgs e)
        {
            if (SelectedFilterConditionChanged != null)
            {
                SelectedFilterConditionChanged(this, e);
            }
        }

        /// <summary>
        /// The button's Tag holds the child condition it sits above; its items are the
        /// LogicalOperator values set in CreateLogicalOperatorButton.
        /// </summary>
        private void LogicalOperatorButton_ValueChanged(System.Object sender, System.EventArgs e)
        {
            if (condition != null)
            {
                DropDownMenuButton button = (DropDownMenuButton)sender;
                ScheduleFilterCondition child = (ScheduleFilterCondition)button.Tag;
                child.LogicalOperator = (LogicalOperator)button.SelectedItem;
                NotifyFilterChanged();
            }
        }

        /// <summary>
        /// Offers And, Or and Xor and starts on the child's current operator. The Tag links the
        /// button to its child and marks it for RemoveChildEditors.
        /// </summary>
        private DropDownMenuButton CreateLogicalOperatorButton(ScheduleFilterCondition child)
        {
            DropDownMenuButton button = new DropDownMenuButton();
            button.Pressed = true;
            button.Items = new object[] { LogicalOperator.And, LogicalOperator.Or, LogicalOperator.Xor };
            button.SelectedItem = (object)child.LogicalOperator;
            button.Tag = child;
            button.ScrollBarStyle.ButtonAppearance = Appearance.Flat;
            button.Font = btnValue1Mode.Font;
            button.Size = new System.Drawing.Size(36, 20);
            button.GotFocus += new System.EventHandler(Control_GotFocus);
            button.SelectedIndexChanged += new System.EventHandler(LogicalOperatorButton_ValueChanged);
            return button;
        }

        /// <summary>
        /// Switching to text (index 0) resets the field combo to -1, and its handler stores null in
        /// ValueField1. Switching to field (index 1) assigns new text to txtValue1, which the text
        /// handler writes into Value1.
        /// </summary>
        private void btnValue1Mode_ValueChanged(System.Object sender, System.EventArgs e)
        {
            txtValue1.Visible = btnValue1Mode.SelectedIndex == 0;
            cboFieldValue1.Visible = btnValue1Mode.SelectedIndex == 1;
            if (!cboFieldValue1.Visible)
            {
                cboFieldValue1.SelectedIndex = -1;
            }
            else
            {
                txtValue1.Text = global::a.bck("");
            }
        }

        private void btnNot_ValueChanged(System.Object sender, System.EventArgs e)
        {
            if (condition != null)
            {
                condition.Negation = btnNot.SelectedIndex == 1;
                NotifyFilterChanged();
            }
        }

        private void btnValue2Mode_ValueChanged(System.Object sender, System.EventArgs e)
        {
            txtValue2.Visible = btnValue2Mode.SelectedIndex == 0;
            cboFieldValue2.Visible = btnValue2Mode.SelectedIndex == 1;
            if (!cboFieldValue2.Visible)
            {
                cboFieldValue2.SelectedIndex = -1;
            }
            else
            {
                txtValue2.Text = global::a.bck("");
            }
        }

        /// <summary>
        /// Clicking a label focuses the editor so OnEnter selects it.
        /// </summary>
        private void Label_MouseDown(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.Focus();
        }

        private void Child_ActiveControlChanged(System.Object sender, System.EventArgs e)
        {
            OnActiveControlChanged(e);
        }

        protected virtual void OnActiveControlChanged(System.EventArgs e)
        {
            if (ActiveControlChanged != null)
            {
                ActiveControlChanged(this, e);
            }
        }

        /// <summary>
        /// The getter falls back to this editor's own condition when nothing in its subtree is
        /// selected. The setter selects this editor if it owns the condition, or else offers it to
        /// each direct child in turn. It stops once a child reports itself selected, and a
        /// condition found nowhere changes nothing.
        /// </summary>
        internal ScheduleFilterCondition SelectedFilterCondition
        {
            get
            {
                if (SelectedEditor == null)
                {
                    return condition;
                }
                return SelectedEditor.FilterCondition;
            }
            set
            {
                if (condition == value)
                {
                    IsSelected = true;
                    return;
                }
                foreach (System.Windows.Forms.Control control in this.Controls)
                {
                    if (control is FilterConditionEditor)
                    {
                        FilterConditionEditor editor = (FilterConditionEditor)control;
                        editor.SelectedFilterCondition = value;
                        if (editor.IsSelected)
                        {
                            break;
                        }
                    }
                }
            }
        }
    }
}
