/*
 * Edits one filter condition in a single row, and for a composite condition builds nested rows of
 * the same class, linked by logical-operator buttons. Editor changes are written straight back
 * into the bound GridEXFilterCondition. Loading a condition into the editors goes the other way,
 * through UpdateFromFilterCondition, with notifications muted. Child rows pass FilterChanged,
 * SelectedFilterConditionChanged and ActiveControlChanged up to their parent, so the outermost row
 * hears events from any depth. Selection is kept to at most one row in the tree by always clearing
 * from the root before marking a row.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls
{
    internal partial class JNSAU : UserControl
    {
        #region Designer declarer

        private Label columnLabel;
        private MultiColumnCombo columnCombo;
        private MultiColumnCombo operatorCombo;
        private TextBox value1TextBox;
        private Label andLabel;
        private TextBox value2TextBox;
        private MultiColumnCombo valueColumn1Combo;
        private MultiColumnCombo valueColumn2Combo;
        /// <summary>
        /// Switches value 1 between the text box and a column combo: c() of 0 shows value1TextBox
        /// and 1 shows valueColumn1Combo.
        /// </summary>
        private JNSAP value1ModeButton;
        private JNSAP value2ModeButton;
        /// <summary>
        /// Holds the "" and "Not" items; c() of 1 means the condition is negated, both when read
        /// and when loaded.
        /// </summary>
        private JNSAP negationButton;
        private System.ComponentModel.Container components = null;
        #endregion

        /// <summary>
        /// Source of the column lists in all three column combos; null leaves them empty and keeps
        /// every editor disabled.
        /// </summary>
        private GridEXTable table;
        /// <summary>
        /// Property of GridEXColumn used for column captions; null means FillColumns uses the
        /// default caption from JNSBA.a instead.
        /// </summary>
        private PropertyDescriptor dataMemberProperty = null;
        private string dataMember = null;
        private GridEXFilterCondition filterCondition;
        /// <summary>
        /// Set false only while UpdateFromFilterCondition pushes values into the editors, so each
        /// edited field does not raise its own FilterChanged.
        /// </summary>
        private bool raiseEvents = true;
        /// <summary>
        /// False hides this row's own column, operator and value editors, leaving only the nested
        /// child rows.
        /// </summary>
        private bool showConditionName = true;
        /// <summary>
        /// Draws the highlight frame in OnPaint; the IsSelected setter keeps it true on at most one
        /// row per tree.
        /// </summary>
        private bool isSelected = false;

        /// <summary>
        /// Read by OnPaint for the brace height and the selection frame, so both cover only this
        /// row's own condition area and not the nested rows under it.
        /// </summary>
        private Size conditionSize;

        /// <summary>
        /// The order matters here. InitializeComponent must create the children before they are
        /// filled, and FillOperators must run before UpdateFromFilterCondition so the operator
        /// combo has items to match. The GotFocus loop only reaches children that exist now, so
        /// operator buttons created later hook the handler themselves and child rows report focus
        /// through ActiveControlChanged.
        /// </summary>
        public JNSAU()
        {
            this.InitializeComponent();
            this.value1ModeButton.a(new object[] { "Key", "Column" });
            this.negationButton.a(new object[] { "", "Not" });
            this.value2ModeButton.a(new object[] { "Key", "Column" });
            this.FillOperators();
            this.UpdateFromFilterCondition();
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, false);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            // One point smaller than the row font, which overrides the designer size; with the
            // 8.25 pt row font this gives 7.25 pt.
            Font font = new Font(this.Font.Name, this.Font.Size-1);
            this.value1ModeButton.Font = font;
            this.value2ModeButton.Font = font;
            this.negationButton.Font = font;
            foreach (Control control in this.Controls)
            {
                control.GotFocus += new EventHandler(this.Control_GotFocus);
            }
            this.GotFocus += new EventHandler(this.Control_GotFocus);
        }
        protected override void Dispose( bool disposing )
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Passes this row to JNSBA.caq after the base handling, the same call a mouse press on a
        /// label makes.
        /// </summary>
        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseDown (e);
            JNSBA.caq(this);
        }

        /// <summary>
        /// The value text boxes have no border of their own, so the row paints one around each
        /// visible box. For example, bounds of 416,2 with size 108x20 become 412,0 with size
        /// 116x24. A disabled box also gets the Control colour behind it.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            if (this.value1TextBox.Visible)
            {
                Rectangle bounds = this.value1TextBox.Bounds;
                bounds.Inflate(3, 2);
                if (!this.value1TextBox.Enabled)
                    e.Graphics.FillRectangle(SystemBrushes.Control, bounds);
                JNSBA.a(e.Graphics, SystemPens.ControlDark, bounds);
            }
            if (this.value2TextBox.Visible)
            {
                Rectangle bounds = this.value2TextBox.Bounds;
                bounds.Inflate(3, 2);
                if (!this.value2TextBox.Enabled)
                    e.Graphics.FillRectangle(SystemBrushes.Control, bounds);
                JNSBA.a(e.Graphics, SystemPens.ControlDark, bounds);
            }
            // The brace sits 8 px right of the negation button; at x 4 with width 34, that
            // button's right edge is 38, so the brace is drawn at x 46.
            this.DrawBrace(e.Graphics, this.negationButton.Bounds.Right + 8, base.ClientRectangle.Top + 1, this.conditionSize.Height - 4, SystemPens.ControlDark);
            if (this.isSelected)
            {
                Rectangle selectionBounds = base.ClientRectangle;
                // The frame is cut to conditionSize so it does not enclose nested child rows.
                selectionBounds.Size = this.conditionSize;
                JNSBA.a(e.Graphics, SystemPens.Highlight, selectionBounds);
            }
        }

        #region Code generated by designer

        /// <summary>
        /// Every editor starts disabled until UpdateEnabledState sees both a table and a condition,
        /// and every second-value control starts hidden until a Between operator is chosen.
        /// </summary>
        private void InitializeComponent()
        {
            GridEXLayout gridEXLayout1 = new GridEXLayout();
            GridEXLayout gridEXLayout2 = new GridEXLayout();
            GridEXLayout gridEXLayout3 = new GridEXLayout();
            GridEXLayout gridEXLayout4 = new GridEXLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JNSAU));
            this.columnLabel = new System.Windows.Forms.Label();
            this.columnCombo = new Janus.Windows.GridEX.EditControls.MultiColumnCombo();
            this.operatorCombo = new Janus.Windows.GridEX.EditControls.MultiColumnCombo();
            this.valueColumn1Combo = new Janus.Windows.GridEX.EditControls.MultiColumnCombo();
            this.valueColumn2Combo = new Janus.Windows.GridEX.EditControls.MultiColumnCombo();
            this.value1TextBox = new System.Windows.Forms.TextBox();
            this.andLabel = new System.Windows.Forms.Label();
            this.value2TextBox = new System.Windows.Forms.TextBox();
            this.value1ModeButton = new JNSAP();
            this.value2ModeButton = new JNSAP();
            this.negationButton = new JNSAP();
            this.SuspendLayout();
            // 
            // columnLabel
            // 
            this.columnLabel.AutoSize = true;
            this.columnLabel.Enabled = false;
            this.columnLabel.Location = new System.Drawing.Point(48, 5);
            this.columnLabel.Name = "CaptionLabel";
            this.columnLabel.Size = new System.Drawing.Size(46, 14);
            this.columnLabel.TabIndex = 0;
            this.columnLabel.Text = "Column";
            this.columnLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Label_MouseDown);
            // 
            // columnCombo
            // 
            this.columnCombo.AutoSize = false;
            this.columnCombo.BackColor = System.Drawing.SystemColors.Window;
            this.columnCombo.BorderStyle = Janus.Windows.GridEX.BorderStyle.Flat;
            this.columnCombo.ComboStyle = ComboStyle.DropDownList;
            this.columnCombo.ControlStyle.ButtonAppearance = ButtonAppearance.Flat;
            resources.ApplyResources(gridEXLayout1, "gridEXLayout1");
            this.columnCombo.DesignTimeLayout = gridEXLayout1;
            this.columnCombo.DisplayMember = "Caption";
            this.columnCombo.Enabled = false;
            this.columnCombo.FlatBorderColor = System.Drawing.SystemColors.ControlDark;
            this.columnCombo.ForeColor = System.Drawing.SystemColors.WindowText;
            this.columnCombo.ImageVerticalAlignment = ImageVerticalAlignment.Center;
            this.columnCombo.Location = new System.Drawing.Point(96, 2);
            this.columnCombo.Name = "ColumnsMultiColumnCombo";
            this.columnCombo.Size = new System.Drawing.Size(120, 20);
            this.columnCombo.TabIndex = 1;
            this.columnCombo.ControlThemedAreas = ControlThemedAreas.None;
            this.columnCombo.ValueMember = "Key";
            this.columnCombo.DropDown += new System.EventHandler(this.Combo_DropDown);
            this.columnCombo.ValueChanged += new System.EventHandler(this.ColumnCombo_ValueChanged);
            // 
            // operatorCombo
            // 
            this.operatorCombo.AutoSize = false;
            this.operatorCombo.BackColor = System.Drawing.SystemColors.Window;
            this.operatorCombo.BorderStyle = Janus.Windows.GridEX.BorderStyle.Flat;
            this.operatorCombo.ComboStyle = ComboStyle.DropDownList;
            this.operatorCombo.ControlStyle.ButtonAppearance = ButtonAppearance.Flat;
            resources.ApplyResources(gridEXLayout2, "gridEXLayout2");
            this.operatorCombo.DesignTimeLayout = gridEXLayout2;
            this.operatorCombo.DisplayMember = "Caption";
            this.operatorCombo.Enabled = false;
            this.operatorCombo.FlatBorderColor = System.Drawing.SystemColors.ControlDark;
            this.operatorCombo.ForeColor = System.Drawing.SystemColors.WindowText;
            this.operatorCombo.ImageVerticalAlignment = ImageVerticalAlignment.Center;
            this.operatorCombo.Location = new System.Drawing.Point(218, 2);
            this.operatorCombo.Name = "OperatorMultiColumnCombo";
            this.operatorCombo.Size = new System.Drawing.Size(104, 20);
            this.operatorCombo.TabIndex = 2;
            this.operatorCombo.ControlThemedAreas = ControlThemedAreas.None;
            this.operatorCombo.ValueMember = "Key";
            this.operatorCombo.DropDown += new System.EventHandler(this.Combo_DropDown);
            this.operatorCombo.ValueChanged += new System.EventHandler(this.OperatorCombo_ValueChanged);
            // 
            // valueColumn1Combo
            // 
            this.valueColumn1Combo.AutoSize = false;
            this.valueColumn1Combo.BackColor = System.Drawing.SystemColors.Window;
            this.valueColumn1Combo.BorderStyle = Janus.Windows.GridEX.BorderStyle.Flat;
            this.valueColumn1Combo.ComboStyle = ComboStyle.DropDownList;
            this.valueColumn1Combo.ControlStyle.ButtonAppearance = ButtonAppearance.Flat;
            resources.ApplyResources(gridEXLayout3, "gridEXLayout3");
            this.valueColumn1Combo.DesignTimeLayout = gridEXLayout3;
            this.valueColumn1Combo.DisplayMember = "Caption";
            this.valueColumn1Combo.Enabled = false;
            this.valueColumn1Combo.FlatBorderColor = System.Drawing.SystemColors.ControlDark;
            this.valueColumn1Combo.ForeColor = System.Drawing.SystemColors.WindowText;
            this.valueColumn1Combo.ImageVerticalAlignment = ImageVerticalAlignment.Center;
            this.valueColumn1Combo.Location = new System.Drawing.Point(376, 2);
            this.valueColumn1Combo.Name = "Column1MultiColumnCombo";
            this.valueColumn1Combo.Size = new System.Drawing.Size(120, 20);
            this.valueColumn1Combo.TabIndex = 16;
            this.valueColumn1Combo.ControlThemedAreas = ControlThemedAreas.None;
            this.valueColumn1Combo.ValueMember = "Key";
            this.valueColumn1Combo.Visible = false;
            this.valueColumn1Combo.DropDown += new System.EventHandler(this.Combo_DropDown);
            this.valueColumn1Combo.ValueChanged += new System.EventHandler(this.ColumnCombo_ValueChanged);
            // 
            // valueColumn2Combo
            // 
            this.valueColumn2Combo.AutoSize = false;
            this.valueColumn2Combo.BackColor = System.Drawing.SystemColors.Window;
            this.valueColumn2Combo.BorderStyle = Janus.Windows.GridEX.BorderStyle.Flat;
            this.valueColumn2Combo.ComboStyle = ComboStyle.DropDownList;
            this.valueColumn2Combo.ControlStyle.ButtonAppearance = ButtonAppearance.Flat;
            resources.ApplyResources(gridEXLayout4, "gridEXLayout4");
            this.valueColumn2Combo.DesignTimeLayout = gridEXLayout4;
            this.valueColumn2Combo.DisplayMember = "Caption";
            this.valueColumn2Combo.Enabled = false;
            this.valueColumn2Combo.FlatBorderColor = System.Drawing.SystemColors.ControlDark;
            this.valueColumn2Combo.ForeColor = System.Drawing.SystemColors.WindowText;
            this.valueColumn2Combo.ImageVerticalAlignment = ImageVerticalAlignment.Center;
            this.valueColumn2Combo.Location = new System.Drawing.Point(570, 2);
            this.valueColumn2Combo.Name = "Column2MultiColumnCombo";
            this.valueColumn2Combo.Size = new System.Drawing.Size(120, 20);
            this.valueColumn2Combo.TabIndex = 17;
            this.valueColumn2Combo.ControlThemedAreas = ControlThemedAreas.None;
            this.valueColumn2Combo.ValueMember = "Key";
            this.valueColumn2Combo.Visible = false;
            this.valueColumn2Combo.DropDown += new System.EventHandler(this.Combo_DropDown);
            this.valueColumn2Combo.ValueChanged += new System.EventHandler(this.ColumnCombo_ValueChanged);
            // 
            // value1TextBox
            // 
            this.value1TextBox.AutoSize = false;
            this.value1TextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.value1TextBox.Enabled = false;
            this.value1TextBox.Location = new System.Drawing.Point(416, 2);
            this.value1TextBox.Name = "Value1TextBox";
            this.value1TextBox.Size = new System.Drawing.Size(108, 20);
            this.value1TextBox.TabIndex = 5;
            this.value1TextBox.Text = "";
            this.value1TextBox.TextChanged += new System.EventHandler(this.ValueTextBox_TextChanged);
            // 
            // andLabel
            // 
            this.andLabel.AutoSize = true;
            this.andLabel.Enabled = false;
            this.andLabel.Location = new System.Drawing.Point(496, 5);
            this.andLabel.Name = "AndLabel";
            this.andLabel.Size = new System.Drawing.Size(24, 14);
            this.andLabel.TabIndex = 11;
            this.andLabel.Text = "And";
            this.andLabel.Visible = false;
            this.andLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Label_MouseDown);
            // 
            // value2TextBox
            // 
            this.value2TextBox.AutoSize = false;
            this.value2TextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.value2TextBox.Enabled = false;
            this.value2TextBox.Location = new System.Drawing.Point(636, 2);
            this.value2TextBox.Name = "Value2TextBox";
            this.value2TextBox.Size = new System.Drawing.Size(112, 20);
            this.value2TextBox.TabIndex = 14;
            this.value2TextBox.Text = "";
            this.value2TextBox.Visible = false;
            this.value2TextBox.TextChanged += new System.EventHandler(this.ValueTextBox_TextChanged);
            // 
            // value1ModeButton
            // 
            this.value1ModeButton.a().ButtonAppearance = ButtonAppearance.Flat;
            this.value1ModeButton.Enabled = false;
            this.value1ModeButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.value1ModeButton.Location = new System.Drawing.Point(324, 2);
            this.value1ModeButton.Name = "Value1MultiColumnCombo";
            this.value1ModeButton.a(-1);
            this.value1ModeButton.a((object)null);
            this.value1ModeButton.Size = new System.Drawing.Size(50, 20);
            this.value1ModeButton.TabIndex = 25;
            this.value1ModeButton.Text = "<Enter>";
            this.value1ModeButton.a(false);
            this.value1ModeButton.a((object[])null);
            this.value1ModeButton.a(new EventHandler(this.Value1ModeButton_ValueChanged));
            // 
            // value2ModeButton
            // 
            this.value2ModeButton.a().ButtonAppearance = ButtonAppearance.Flat;
            this.value2ModeButton.Enabled = false;
            this.value2ModeButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.value2ModeButton.Location = new System.Drawing.Point(520, 2);
            this.value2ModeButton.Name = "Value2MultiColumnCombo";
            this.value2ModeButton.a(-1);
            this.value2ModeButton.a((object)null);
            this.value2ModeButton.Size = new System.Drawing.Size(50, 20);
            this.value2ModeButton.TabIndex = 26;
            this.value2ModeButton.Text = "<Enter>";
            this.value2ModeButton.a(false);
            this.value2ModeButton.a((object[])null);
            this.value2ModeButton.Visible = false;
            this.value2ModeButton.a(new EventHandler(this.Value2ModeButton_ValueChanged));
            // 
            // negationButton
            // 
            this.negationButton.a().ButtonAppearance = ButtonAppearance.Flat;
            this.negationButton.Location = new System.Drawing.Point(4, 2);
            this.negationButton.Name = "NegationMultiColumnCombo";
            this.negationButton.a(-1);
            this.negationButton.a((object)null);
            this.negationButton.Size = new System.Drawing.Size(34, 20);
            this.negationButton.TabIndex = 27;
            this.negationButton.Text = "<Enter>";
            this.negationButton.a(false);
            this.negationButton.a((object[])null);
            this.negationButton.a(new EventHandler(this.NegationButton_ValueChanged));
            // 
            // JNSAU
            // 
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.negationButton,
                                                                          this.value2ModeButton,
                                                                          this.value1ModeButton,
                                                                          this.andLabel,
                                                                          this.operatorCombo,
                                                                          this.columnCombo,
                                                                          this.columnLabel,
                                                                          this.value1TextBox,
                                                                          this.valueColumn1Combo,
                                                                          this.value2TextBox,
                                                                          this.valueColumn2Combo});
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "FilterConditionControl";
            this.Size = new System.Drawing.Size(760, 24);
            this.ResumeLayout(false);
        }
        #endregion

        #region Events
        /// <summary>
        /// Writes the chosen operator into the condition, then shows the second-value controls only
        /// for Between and NotBetween. value2ModeButton decides whether the text box or the column
        /// combo is the one shown.
        /// </summary>
        private void OperatorCombo_ValueChanged(object sender, System.EventArgs e)
        {
            if (this.filterCondition != null)
            {
                this.filterCondition.ConditionOperator = (ConditionOperator)this.operatorCombo.Value;
            }

            bool showSecondValue = false;
            if (this.operatorCombo.Value != null)
            {
                if (((ConditionOperator)this.operatorCombo.Value == ConditionOperator.Between) ||
                    ((ConditionOperator)this.operatorCombo.Value == ConditionOperator.NotBetween))
                {
                    showSecondValue = true;
                }
            }
            this.andLabel.Visible = showSecondValue;
            this.value2ModeButton.Visible = showSecondValue;
            // Of the two second-value editors, the text box shows when c() is 0 and the column
            // combo when c() is 1, so they are never both shown here.
            this.value2TextBox.Visible = showSecondValue && value2ModeButton.c() == 0;
            this.valueColumn2Combo.Visible = showSecondValue && value2ModeButton.c() == 1;
            this.m();
            this.RaiseFilterChanged();
        }
        /// <summary>
        /// Both resize and reparenting call m(), as OperatorCombo_ValueChanged and
        /// UpdateFromFilterCondition also do.
        /// </summary>
        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize (e);
            this.m();
        }
        protected override void OnParentChanged(System.EventArgs e)
        {
            base.OnParentChanged (e);
            this.m();
        }

        #region FilterChanged

        private EventHandler filterChanged;
        
        /// <summary>
        /// Every editor change handler reports through here, so a change is silent while
        /// UpdateFromFilterCondition has raiseEvents cleared.
        /// </summary>
        private void RaiseFilterChanged()
        {
            if (this.raiseEvents)
                this.OnFilterChanged(EventArgs.Empty);
        }
        /// <summary>
        /// The handlers are stored in a private delegate field that OnFilterChanged invokes.
        /// </summary>
        public event EventHandler FilterChanged
        {
            add
            {
                this.filterChanged = (EventHandler) Delegate.Combine(this.filterChanged, value);
            }
            remove
            {
                this.filterChanged = (EventHandler) Delegate.Remove(this.filterChanged, value);
            }
        }
        /// <summary>
        /// Unlike RaiseFilterChanged, this does not check raiseEvents, so callers that go straight
        /// here always notify.
        /// </summary>
        protected virtual void OnFilterChanged(EventArgs e)
        {
            if (this.filterChanged != null)
                this.filterChanged(this, e);
        }
        #endregion

        private void ColumnCombo_ValueChanged(object sender, EventArgs e)
        {
            if (this.filterCondition != null)
            {
                if (sender == this.columnCombo)
                {
                    this.filterCondition.Column = (GridEXColumn)this.columnCombo.Value;
                }
                else if (sender == this.valueColumn1Combo)
                {
                    this.filterCondition.ValueColumn1 = (GridEXColumn)this.valueColumn1Combo.Value;
                }
                else if (sender == this.valueColumn2Combo)
                {
                    this.filterCondition.ValueColumn2 = (GridEXColumn)this.valueColumn2Combo.Value;
                }
            }

            this.RaiseFilterChanged();
        }

        /// <summary>
        /// Text is stored as typed, without parsing. An empty box stores null, a box holding just
        /// two double-quote characters stores an empty string, and text such as 42 stores the
        /// string "42".
        /// </summary>
        private void ValueTextBox_TextChanged(object sender, EventArgs e)
        {
            if (this.filterCondition != null)
            {
                string text = ((TextBox)sender).Text;
                object value = null;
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

                // Any sender other than value1TextBox is treated as the second value box.
                if (sender == this.value1TextBox)
                {
                    this.filterCondition.Value1 = value;
                }
                else
                {
                    this.filterCondition.Value2 = value;
                }
            }

            this.RaiseFilterChanged();
        }

        /// <summary>
        /// Draws a left curly brace from six segments, with its point 3 px left of x at mid-height.
        /// For height 20, (20-12)/2 is 4, so the upper stem runs y+3 to y+7, the point is at y+10,
        /// and the lower stem runs y+13 to y+17. Integer division rounds odd heights down.
        /// </summary>
        private void DrawBrace(Graphics g, int x, int y, int height, Pen pen)
        {
            g.DrawLine(pen, x + 3, y, x, y + 3);
            g.DrawLine(pen, x, y + 3, x, y + 3 + (height - 12) / 2);
            g.DrawLine(pen, x, y + (height - 12) / 2 + 3, x - 3, y + (height - 12) / 2 + 6);
            g.DrawLine(pen, x - 3, y + (height - 12) / 2 + 6, x, y + (height - 12) / 2 + 9);
            g.DrawLine(pen, x, y + (height - 12) / 2 + 9, x, y + height - 3);
            g.DrawLine(pen, x, y + height - 3, x + 3, y + height);
        }

        /// <summary>
        /// Sizes the drop-down columns to their contents each time a list opens, since the lists
        /// can be refilled by BindColumns.
        /// </summary>
        private void Combo_DropDown(object sender, EventArgs e)
        {
            ((MultiColumnCombo)sender).DropDownList.AutoSizeColumns();
        }

        #endregion
        #region Properties

        #region Columns
        /// <summary>
        /// Rebinds only when a different table is assigned, so setting the same table again does
        /// not reset the combos.
        /// </summary>
        public GridEXTable GridEXTable
        {
            get
            {
                return this.table;
            }
            set
            {
                if (this.table != value)
                {
                    this.table = value;
                    this.BindColumns();
                }
            }
        }

        /// <summary>
        /// Clears all three data sources before refilling them, then calls
        /// UpdateFromFilterCondition. That call selects the condition's columns again in the fresh
        /// lists and updates the enabled state.
        /// </summary>
        private void BindColumns()
        {
            this.columnCombo.DataSource = null;
            this.valueColumn1Combo.DataSource = null;
            this.valueColumn2Combo.DataSource = null;

            if (this.table != null)
            {
                this.FillColumns(this.columnCombo, this.table.Columns);
                this.FillColumns(this.valueColumn1Combo, this.table.Columns);
                this.FillColumns(this.valueColumn2Combo, this.table.Columns);
            }

            this.UpdateFromFilterCondition();
        }
        #endregion

        #region DataMember
        /// <summary>
        /// Enables or disables every nested control, child condition rows included, because
        /// SetEnabled recurses through each Controls collection.
        /// </summary>
        private void UpdateEnabledState()
        {
            bool enabled = this.table != null && this.filterCondition != null;
            this.SetEnabled(this.Controls, enabled);
            this.Invalidate();
        }
        private void SetEnabled(Control.ControlCollection controls, bool enabled)
        {
            foreach (Control control in controls)
            {
                control.Enabled = enabled;
                this.SetEnabled(control.Controls, enabled);
            }
        }
        /// <summary>
        /// A null or empty name falls back to default captions. Otherwise the property is looked up
        /// on GridEXColumn ignoring case; if no property matches, Find returns null and the default
        /// captions are used as well.
        /// </summary>
        public string DataMember
        {
            get
            {
                return this.dataMember;
            }
            set
            {
                if (this.dataMember != value)
                {
                    this.dataMember = value;

                    if (this.dataMember == null || this.dataMember == "")
                    {
                        this.dataMemberProperty = null;
                    }
                    else
                    {
                        this.dataMemberProperty = TypeDescriptor.GetProperties(typeof(GridEXColumn)).Find(this.dataMember, true);
                    }
                    this.BindColumns();
                }
            }
        }
        #endregion

        private void FillColumns(MultiColumnCombo cb, GridEXColumnCollection columns)
        {
            if (cb != null && columns != null)
            {
                ArrayList items = new ArrayList();
                items.Add(new GridEXValueListItem(null, "<none>"));
                foreach (GridEXColumn col in columns)
                {
                    if (this.dataMemberProperty == null)
                    {
                        items.Add(new GridEXValueListItem(col, JNSBA.a(table.GridEX, col)));
                    }
                    else
                    {
                        items.Add(new GridEXValueListItem(col, dataMemberProperty.GetValue(col) + ""));
                    }
                }
                // ValueMember and DisplayMember are set again after the data source changes,
                // matching the item's Key and Caption.
                cb.DataSource = items;
                cb.ValueMember = "Key";
                cb.DisplayMember = "Caption";
            }
        }

        #region Operators
        /// <summary>
        /// Builds the fixed operator list in drop-down order. The item keys are ConditionOperator
        /// values, so operatorCombo.Value can be cast straight back to ConditionOperator.
        /// </summary>
        private void FillOperators()
        {
            ArrayList operators = new ArrayList();

            operators.Add(new GridEXValueListItem(ConditionOperator.Equal, "="));
            operators.Add(new GridEXValueListItem(ConditionOperator.NotEqual, "<>"));
            operators.Add(new GridEXValueListItem(ConditionOperator.GreaterThan, ">"));
            operators.Add(new GridEXValueListItem(ConditionOperator.LessThan, "<"));
            operators.Add(new GridEXValueListItem(ConditionOperator.GreaterThanOrEqualTo, ">="));
            operators.Add(new GridEXValueListItem(ConditionOperator.LessThanOrEqualTo, "<="));
            operators.Add(new GridEXValueListItem(ConditionOperator.Between, "Between"));
            operators.Add(new GridEXValueListItem(ConditionOperator.NotBetween, "Not Between"));
            operators.Add(new GridEXValueListItem(ConditionOperator.Contains, "Contains"));
            operators.Add(new GridEXValueListItem(ConditionOperator.NotContains, "NOT Contains"));
            operators.Add(new GridEXValueListItem(ConditionOperator.BeginsWith, "Begins With"));
            operators.Add(new GridEXValueListItem(ConditionOperator.EndsWith, "Ends With"));
            operators.Add(new GridEXValueListItem(ConditionOperator.IsNull, "Is Null"));
            operators.Add(new GridEXValueListItem(ConditionOperator.NotIsNull, "Not Is Null"));
            operators.Add(new GridEXValueListItem(ConditionOperator.IsEmpty, "Is Empty"));
            operators.Add(new GridEXValueListItem(ConditionOperator.NotIsEmpty, "Not Is Empty"));

            this.operatorCombo.DataSource = operators;
            this.operatorCombo.ValueMember = "Key";
            this.operatorCombo.DisplayMember = "Caption";
        }
        #endregion

        #region FilterCondition
        /// <summary>
        /// Loads the new condition into the editors. A non-null condition whose bnu is null marks
        /// this row selected. A null condition clears only this row's flag, without touching other
        /// rows or repainting. OnFilterChanged is called directly at the end, on top of the
        /// notification UpdateFromFilterCondition already raises, so listeners hear two calls per
        /// assignment.
        /// </summary>
        public GridEXFilterCondition FilterCondition
        {
            get
            {
                return this.filterCondition;
            }
            set
            {
                this.filterCondition = value;
                this.UpdateFromFilterCondition();
                if (value != null)
                {
                    if (value.bnu == null)
                    {
                        this.IsSelected = true;
                    }
                }
                else
                {
                    this.isSelected = false;
                }
                this.OnFilterChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Only the FilterChanged notifications are muted here. The editor change handlers still
        /// run and write the displayed values back into the bound condition. The enabled state is
        /// updated after the child rows are created, so the new children are enabled or disabled
        /// too. A single notification is raised once raiseEvents is back on.
        /// </summary>
        private void UpdateFromFilterCondition()
        {
            this.raiseEvents = false;
            if (this.filterCondition != null)
            {
                this.columnCombo.Value = this.filterCondition.Column;
                this.operatorCombo.Value = this.filterCondition.ConditionOperator;
                this.valueColumn1Combo.Value = this.filterCondition.ValueColumn1;
                this.valueColumn2Combo.Value = this.filterCondition.ValueColumn2;
                this.value1TextBox.Text = (this.filterCondition.Value1 as string) == "" ? "\"\"" : this.filterCondition.Value1 + "";
                this.value2TextBox.Text = (this.filterCondition.Value2 as string) == "" ? "\"\"" : this.filterCondition.Value2 + "";
                if (filterCondition.Negation)
                    this.negationButton.a(1);
                else
                    this.negationButton.a(0);
            }
            else
            {
                // With no condition, value 1 goes back to text mode and every editor is emptied.
                this.value1ModeButton.a(0);
                this.columnCombo.Value = null;
                this.valueColumn1Combo.Value = null;
                this.valueColumn2Combo.Value = null;
                this.value1TextBox.Text = "";
                this.value2TextBox.Text = "";
                this.operatorCombo.Value = null;
                this.negationButton.a(0);
            }

            this.CreateConditionControls();
            this.m();
            this.UpdateEnabledState();
            this.raiseEvents = true;
            this.RaiseFilterChanged();
        }

        /// <summary>
        /// Matches on a Tag equal to the given condition. Mode and negation buttons keep a null
        /// Tag, so only logical-operator buttons can match.
        /// </summary>
        private JNSAP FindLogicalOperatorButton(GridEXFilterCondition fc)
        {
            foreach (Control control in this.Controls)
            {
                if (control is JNSAP)
                {
                    if (control.Tag == fc)
                        return (JNSAP)control;
                }
            }
            return null;
        }
        /// <summary>
        /// Searches depth-first, checking this row first and then each nested row in turn, and
        /// returns null when no row in the subtree holds the condition.
        /// </summary>
        internal JNSAU FindConditionControl(GridEXFilterCondition fc)
        {
            if (fc == this.filterCondition)
                return this;
            else
            {
                foreach (Control control in this.Controls)
                {
                    if (control is JNSAU)
                    {
                        JNSAU fcc = ((JNSAU)control).FindConditionControl(fc);
                        if (fcc != null)
                            return fcc;
                    }
                }
            }
            return null;
        }

        #endregion

        #region FilterConditions
        /// <summary>
        /// Moves the existing operator buttons and child rows using the same spacing as
        /// CreateConditionControls, without creating any. For example, with the header shown and
        /// b() false, the first button sits at y 28, the first child row at y 50, and with a 24 px
        /// child the next button sits at y 76.
        /// </summary>
        private void LayoutConditionControls()
        {
            this.SuspendLayout();
            if (this.filterCondition != null && this.filterCondition.IsComposite)
            {
                int buttom = 2;
                if (this.showConditionName) buttom += 24;
                JNSAP operatorButton;
                JNSAU FCC;
                foreach (GridEXFilterCondition condition in this.filterCondition.Conditions)
                {
                    if (!this.filterCondition.b() || this.filterCondition.Conditions.IndexOf(condition) > 0)
                    {
                        operatorButton = this.FindLogicalOperatorButton(condition);
                        if (operatorButton != null)
                        {
                            buttom += 2;
                            operatorButton.Location = new Point(this.columnCombo.Left + 8, buttom);
                            buttom += 22;
                        }
                    }
                    FCC = this.FindConditionControl(condition);
                    if (FCC != null)
                    {
                        FCC.Location = new Point(this.columnLabel.Left, buttom);
                        buttom += FCC.Height;
                    }
                }
            }
            this.ResumeLayout();
        }
        /// <summary>
        /// Removes the old child rows and operator buttons, then builds new ones for each
        /// sub-condition. When b() is true, the row hides its own header and the first
        /// sub-condition gets no operator button. Each child is given the table before its
        /// condition, so its column lists exist when the condition is loaded. The child's handlers
        /// are attached after that load, so its first notifications are not heard here.
        /// </summary>
        private void CreateConditionControls()
        {
            this.ClearConditionControls();
            if (this.filterCondition != null && this.filterCondition.IsComposite)
            {
                this.ShowConditionName = !this.filterCondition.b();
                int buttom = 2;
                if (this.showConditionName) buttom += 24;
                foreach (GridEXFilterCondition condition in this.filterCondition.Conditions)
                {
                    if (!this.filterCondition.b() || this.filterCondition.Conditions.IndexOf(condition) > 0)
                    {
                        buttom += 2;
                        JNSAP operatorButton = this.CreateLogicalOperatorButton(condition);
                        // Buttons are indented to the column combo plus 8 px, which is x 104,
                        // while child rows align with the column label at x 48.
                        operatorButton.Location = new Point(this.columnCombo.Left + 8, buttom);
                        this.Controls.Add(operatorButton);
                        buttom += 22;
                    }
                    JNSAU FCC = new JNSAU();
                    FCC.BackColor = this.BackColor;
                    FCC.GridEXTable = this.table;
                    FCC.FilterCondition = condition;
                    FCC.FilterChanged += new EventHandler(this.ChildCondition_FilterChanged);
                    FCC.SelectedFilterConditionChanged += new EventHandler(this.ChildCondition_SelectedFilterConditionChanged);
                    FCC.ActiveControlChanged += new EventHandler(this.ChildCondition_ActiveControlChanged);
                    FCC.Location = new Point(this.columnLabel.Left, buttom);
                    this.Controls.Add(FCC);
                    buttom += FCC.Height;
                }
            }
            else
            {
                this.ShowConditionName = true;
            }
        }
        private void ChildCondition_SelectedFilterConditionChanged(object sender, EventArgs e)
        {
            this.OnSelectedFilterConditionChanged(e);
        }

        private void Control_GotFocus(object sender, EventArgs e)
        {
            this.OnActiveControlChanged(e);
        }

        /// <summary>
        /// When focus lies in a nested row, returns that row's active control. When no row holds
        /// focus, returns this row itself.
        /// </summary>
        public Control GetActiveControl()
        {
            if (this.ActiveControl == null)
            {
                JNSAU FCC = (JNSAU)this.GetFocusedConditionControl();
                if (FCC == null) return this;
                return FCC.ActiveControl;
            }
            return this.ActiveControl;
        }

        /// <summary>
        /// Controls to remove are collected first because removing them inside the foreach would
        /// change the collection being enumerated. Only operator buttons have a non-null Tag, so
        /// the mode and negation buttons stay.
        /// </summary>
        private void ClearConditionControls()
        {
            ArrayList crlist = new ArrayList();
            foreach (Control control in this.Controls)
            {
                if (control is JNSAU) crlist.Add(control);
                if (control is JNSAP && control.Tag != null)
                    crlist.Add(control);
            }
            foreach (Control control in crlist)
            {
                if (control is JNSAU)
                {
                    JNSAU FCC = (JNSAU)control;
                    FCC.FilterChanged -= new EventHandler(this.ChildCondition_FilterChanged);
                    this.Controls.Remove(FCC);
                    FCC.Dispose();
                }
                else if (control is JNSAP)
                {
                    JNSAP operatorButton = (JNSAP)control;
                    operatorButton.b(new EventHandler(this.LogicalOperatorButton_ValueChanged));
                    this.Controls.Remove(operatorButton);
                    operatorButton.Dispose();
                }
            }
        }
        #endregion

        #endregion
        #region Condition name

        /// <summary>
        /// Hides or shows this row's own editors. The value-1 mode picks which single value-1
        /// editor is visible. A null operator is treated as Equal, so the second-value controls
        /// stay hidden unless Between or NotBetween is chosen.
        /// </summary>
        internal bool ShowConditionName
        {
            get
            {
                return this.showConditionName;
            }
            set
            {
                if (this.showConditionName != value)
                {
                    this.showConditionName = value;
                    this.columnLabel.Visible = this.showConditionName;
                    this.columnCombo.Visible = this.showConditionName;
                    this.operatorCombo.Visible = this.showConditionName;
                    this.value1TextBox.Visible = this.showConditionName && value1ModeButton.c() == 0;
                    this.valueColumn1Combo.Visible = this.showConditionName && value1ModeButton.c() == 1;
                    this.value1ModeButton.Visible = this.showConditionName;
                    ConditionOperator co = ConditionOperator.Equal;
                    if (this.operatorCombo.Value != null)
                        co = (ConditionOperator)this.operatorCombo.Value;
                    bool show = co == ConditionOperator.Between || co == ConditionOperator.NotBetween;
                    show &= this.showConditionName;
                    this.value2ModeButton.Visible = show;
                    this.value2TextBox.Visible = show && value2ModeButton.c() == 0;
                    this.valueColumn2Combo.Visible = show && value2ModeButton.c() == 1;
                }
            }
        }
        #endregion
        #region FilterCondition Selection
        /// <summary>
        /// Calls OnFilterChanged directly, so a child's change reaches the parent even while the
        /// parent has raiseEvents cleared.
        /// </summary>
        private void ChildCondition_FilterChanged(object sender, EventArgs e)
        {
            this.m();
            this.OnFilterChanged(e);
        }
        /// <summary>
        /// Clears the flags of this row and all nested rows without raising
        /// SelectedFilterConditionChanged.
        /// </summary>
        private void ClearSelection()
        {
            this.isSelected = false;
            foreach (Control control in this.Controls)
            {
                if (control is JNSAU)
                {
                    ((JNSAU)control).ClearSelection();
                }
            }
            this.Invalidate();
        }
        /// <summary>
        /// Climbs through parents as long as they are condition rows, and returns the outermost
        /// one.
        /// </summary>
        private JNSAU GetRootControl()
        {
            if (this.Parent is JNSAU) return ((JNSAU)Parent).GetRootControl();
            return this;
        }
        /// <summary>
        /// Clears the whole tree from the root before setting the flag, which keeps at most one
        /// selected row. The event is raised only when a row becomes selected, and Invalidate(true)
        /// repaints nested rows so old frames disappear.
        /// </summary>
        internal bool IsSelected
        {
            get
            {
                return this.isSelected;
            }
            set
            {
                if (this.isSelected != value)
                {
                    this.GetRootControl().ClearSelection();
                    this.isSelected = value;
                    if (this.isSelected)
                        OnSelectedFilterConditionChanged(EventArgs.Empty);
                    this.Invalidate(true);
                }
            }
        }

        /// <summary>
        /// Acts only when focus is in this row's own editors and not inside a nested row, in which
        /// case the nested row handles its own OnEnter. Both branches end with this row selected.
        /// </summary>
        protected override void OnEnter(System.EventArgs e)
        {
            base.OnEnter(e);
            if (this.GetFocusedConditionControl() == this)
            {
                this.IsSelected = true;
                Control ctrl = this.Parent;
                if (ctrl is JNSAU)
                    ((JNSAU)ctrl).SelectedConditionControl = this;
                else
                    this.SelectedConditionControl = this;
                this.Invalidate();
            }
        }
        /// <summary>
        /// When a selected row loses focus, the nearest ancestor row that still holds focus replays
        /// OnEnter, so selection moves up to it.
        /// </summary>
        protected override void OnLeave(System.EventArgs e)
        {
            base.OnLeave(e);
            if (this.IsSelected)
            {
                for (Control ctrl = this.Parent; ctrl is JNSAU; ctrl = ctrl.Parent)
                    if (ctrl.ContainsFocus)
                    {
                        ((JNSAU)ctrl).OnEnter(EventArgs.Empty);
                        break;
                    }
            }
            this.Invalidate();
        }
        /// <summary>
        /// Descends into the first child row that holds focus. Focus on any other child, such as an
        /// operator button, counts as focus on this row. Returns null when focus is outside this
        /// row.
        /// </summary>
        private Control GetFocusedConditionControl()
        {
            foreach (Control control in this.Controls)
            {
                if (control.ContainsFocus)
                {
                    if (control is JNSAU)
                        return ((JNSAU)control).GetFocusedConditionControl();
                }
            }
            if (this.ContainsFocus) return this;
            return null;
        }

        #region Selected condition control

        /// <summary>
        /// Returns the selected row by a depth-first search, checking this row first; null means no
        /// row in this subtree is selected. Setting null is ignored.
        /// </summary>
        internal JNSAU SelectedConditionControl
        {
            get
            {
                if (this.IsSelected) return this;
                foreach (Control control in this.Controls)
                {
                    if (control is JNSAU)
                    {
                        JNSAU FCC = ((JNSAU)control).SelectedConditionControl;
                        if (FCC != null) return FCC;
                    }
                }
                return null;
            }
            set
            {
                if (value != null)
                    value.IsSelected = true;
            }
        }

        #endregion

        #endregion
        #region Logical operators
        private EventHandler selectedFilterConditionChanged;
        public event EventHandler SelectedFilterConditionChanged
        {
            add
            {
                this.selectedFilterConditionChanged = (EventHandler)Delegate.Combine(this.selectedFilterConditionChanged, value);
            }
            remove
            {
                this.selectedFilterConditionChanged = (EventHandler)Delegate.Remove(this.selectedFilterConditionChanged, value);
            }
        }
        protected virtual void OnSelectedFilterConditionChanged(EventArgs e)
        {
            if (this.selectedFilterConditionChanged != null)
                this.selectedFilterConditionChanged(this, e);
        }

        /// <summary>
        /// The button's Tag holds the sub-condition it joins, and the value from d() is cast to
        /// LogicalOperator and stored on that sub-condition.
        /// </summary>
        private void LogicalOperatorButton_ValueChanged(object sender, EventArgs e)
        {
            if (this.filterCondition != null)
            {
                JNSAP LO = ((JNSAP)sender);
                GridEXFilterCondition fc = ((GridEXFilterCondition)LO.Tag);
                fc.LogicalOperator = (LogicalOperator)LO.d();
                this.RaiseFilterChanged();
            }
        }

        /// <summary>
        /// Tag links the button to its sub-condition for FindLogicalOperatorButton,
        /// ClearConditionControls and the value handler. GotFocus is hooked here because the
        /// constructor's loop only covered the controls that existed at construction.
        /// </summary>
        private JNSAP CreateLogicalOperatorButton(GridEXFilterCondition fc)
        {
            JNSAP operatorButton = new JNSAP();
            operatorButton.a(true);
            operatorButton.a(new object[] { LogicalOperator.And, LogicalOperator.Or, LogicalOperator.Xor });
            operatorButton.a(fc.LogicalOperator);
            operatorButton.Tag = fc;
            operatorButton.a().ButtonAppearance = ButtonAppearance.Flat;
            operatorButton.Font = this.value1ModeButton.Font;
            operatorButton.Size = new System.Drawing.Size(36, 20);
            operatorButton.GotFocus += new System.EventHandler(Control_GotFocus);
            operatorButton.a(new EventHandler(this.LogicalOperatorButton_ValueChanged));
            return operatorButton;
        }
        #endregion
        #region Value modes

        /// <summary>
        /// The editor being hidden is cleared, and its own change handler then clears the matching
        /// condition value. For example, switching to column mode sets the text to empty, and
        /// ValueTextBox_TextChanged stores null in Value1.
        /// </summary>
        private void Value1ModeButton_ValueChanged(object sender, EventArgs e)
        {
            this.value1TextBox.Visible = value1ModeButton.c() == 0;
            this.valueColumn1Combo.Visible = value1ModeButton.c() == 1;
            if (!this.valueColumn1Combo.Visible)
                this.valueColumn1Combo.Value = null;
            else
                this.value1TextBox.Text = "";
        }

        /// <summary>
        /// Ignored while no condition is bound, so the button's state is not kept anywhere until a
        /// condition is assigned.
        /// </summary>
        private void NegationButton_ValueChanged(object sender, EventArgs e)
        {
            if (this.filterCondition != null)
            {
                this.filterCondition.Negation = negationButton.c() == 1;
                this.RaiseFilterChanged();
            }
        }

        private void Value2ModeButton_ValueChanged(object sender, EventArgs e)
        {
            this.value2TextBox.Visible = value2ModeButton.c() == 0;
            this.valueColumn2Combo.Visible = value2ModeButton.c() == 1;
            if (!this.valueColumn2Combo.Visible)
                this.valueColumn2Combo.Value = null;
            else
                this.value2TextBox.Text = "";
        }
        #endregion
        /// <summary>
        /// The labels pass the row to JNSBA.caq, just as a mouse press on the row itself does.
        /// </summary>
        private void Label_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            JNSBA.caq(this);
        }
        #region ActiveControlChanged

        /// <summary>
        /// Relays focus changes from nested rows, so the outermost row's listeners hear focus moves
        /// at any depth.
        /// </summary>
        private void ChildCondition_ActiveControlChanged(object sender, EventArgs e)
        {
            this.OnActiveControlChanged(e);
        }

        private EventHandler activeControlChanged;
        public event EventHandler ActiveControlChanged
        {
            add
            {
                this.activeControlChanged = (EventHandler)Delegate.Combine(this.activeControlChanged, value);
            }
            remove
            {
                this.activeControlChanged = (EventHandler)Delegate.Remove(this.activeControlChanged, value);
            }
        }
        protected virtual void OnActiveControlChanged(EventArgs e)
        {
            if (this.activeControlChanged != null)
                this.activeControlChanged(this, e);
        }

        #endregion
        /// <summary>
        /// The getter falls back to this row's own condition when no row in the subtree is
        /// selected. The setter selects this row when its condition matches. Otherwise it recurses
        /// into the child rows and stops at the first child that has itself become selected.
        /// </summary>
        internal GridEXFilterCondition SelectedFilterCondition
        {
            get
            {
                if (this.SelectedConditionControl == null)
                    return this.filterCondition;
                return this.SelectedConditionControl.FilterCondition;
            }
            set
            {
                if (this.filterCondition == value)
                {
                    this.IsSelected = true;
                    return;
                }
                foreach (Control control in this.Controls)
                {
                    if (control is JNSAU)
                    {
                        JNSAU FCC = (JNSAU)control;
                        FCC.SelectedFilterCondition = value;
                        if (FCC.IsSelected)
                            break;
                    }
                }
            }
        }
    }
}
