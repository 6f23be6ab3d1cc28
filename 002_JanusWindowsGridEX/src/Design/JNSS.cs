/*
 * Provides design-time support for grid controls: a form for typing an input mask, a designer that
 * adds two verbs to a MultiColumnCombo, type converters that turn values and filters into display
 * text for a property grid, and an editor and dialog pair for editing a loosely typed object
 * value. For that pair, ObjectTypeEditor puts the current value into ObjectTypeDialog and shows it
 * modally through the editor service. The dialog lists TypeCode choices and converts the typed
 * text when it closes with OK. The editor then returns the dialog's Value, or the original value
 * on any other result.
 */
namespace Janus.Windows.GridEX.Design {
    using System;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using System.Reflection;

    /// <summary>
    /// Form with one text box and OK and Cancel buttons; the text box is private, so GetMaskText
    /// and SetMaskText are the only way its text gets in or out.
    /// </summary>
    internal class JNST : Form {
        // Fields
        private TextBox txtMask;
        private Label lblMask;
        private Button btnOK;
        private Button btnCancel;

        // Methods
        public JNST() {
            this.txtMask = new TextBox();
            this.lblMask = new Label();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            // Layout is suspended while every control is configured, and ResumeLayout(false) then
            // resumes it without forcing an immediate layout pass.
            base.SuspendLayout();
            this.txtMask.Location = new Point(12, 0x20);
            this.txtMask.Name = "txtMask";
            this.txtMask.Size = new Size(0x100, 20);
            this.txtMask.TabIndex = 0;
            this.txtMask.Text = "";
            this.lblMask.AutoSize = true;
            this.lblMask.Location = new Point(8, 8);
            this.lblMask.Name = "Label1";
            this.lblMask.Size = new Size(0x106, 13);
            this.lblMask.TabIndex = 1;
            this.lblMask.Text = "Inserisci la struttura della maschera  di input, utilizzando le ''regole'''' \"( 00/00 )";
            // A button's DialogResult is copied to the form when it is clicked, so a modal
            // ShowDialog returns OK here and Cancel for the other button.
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(0x6c, 60);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(80, 0x18);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(0xc0, 60);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(80, 0x18);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // AcceptButton and CancelButton make Enter act as OK and Esc act as Cancel.
            base.AcceptButton = this.btnOK;
            base.AutoScaleBaseSize = new Size(5, 13);
            base.CancelButton = this.btnCancel;
            base.ClientSize = new Size(280, 0x59);
            base.Controls.AddRange(new Control[] { this.btnCancel, this.btnOK, this.lblMask, this.txtMask });
            base.Name = "InputMaskDialog";
            this.Text = "Structurare maschera di input";
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Returns the text exactly as typed; no check is made that it forms a valid mask.
        /// </summary>
        public string GetMaskText() {
            return this.txtMask.Text;
        }

        public void SetMaskText(string value) {
            this.txtMask.Text = value;
        }

        /// <summary>
        /// The form's DialogResult is already OK from the button's property by the time this
        /// handler runs, so Close keeps that result.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e) {
            base.Close();
        }

        private void InitializeComponent() {
            System.Resources.ResourceManager manager = new System.Resources.ResourceManager(typeof(JNST));
            base.AutoScaleBaseSize = new Size(5, 13);
            base.ClientSize = new Size(292, 266);
            base.Icon = (Icon) manager.GetObject("InputMaskDialog.Icon");
            base.Name = "InputMaskDialog";
            base.StartPosition = FormStartPosition.CenterScreen;
        }

        private void btnCancel_Click(object sender, EventArgs e) {
            base.Close();
        }
    }

    /// <summary>
    /// Designer for MultiColumnCombo that adds two editing commands to the design surface and
    /// reports changes so the host sees the component as modified.
    /// </summary>
    public class MultiColumnComboDesigner : ControlDesigner {
        // Methods
        public MultiColumnComboDesigner() {
        }

        /// <summary>
        /// A new collection is built on every read, with the columns verb first and the list layout
        /// verb second; each verb runs its handler when chosen.
        /// </summary>
        public override DesignerVerbCollection Verbs {
            get {
                return new DesignerVerbCollection( new[] { new DesignerVerb("Colonne", new EventHandler(this.onClick2)), new DesignerVerb("Configura Layout di lista", new EventHandler(this.onClick)) });
            }
        }

        private void onClick(object sender, EventArgs e) {
            // The type test means the verb does nothing for any other control type.
            if (base.Control is Janus.Windows.GridEX.EditControls.MultiColumnCombo) {
                Janus.Windows.GridEX.EditControls.MultiColumnCombo control = (Janus.Windows.GridEX.EditControls.MultiColumnCombo) base.Control;
                JNSP dialog = new JNSP();
                // Only an OK result leads to a change notification; any other result leaves the
                // designer unaware of edits.
                if (dialog.a(control.DropDownList, control.Container) == DialogResult.OK) {
                    // The change service comes from the control's site; without a site this lookup
                    // cannot succeed, and the null check covers a host that offers no such
                    // service.
                    IComponentChangeService service = (IComponentChangeService) ((IServiceProvider) control.Site).GetService(typeof(IComponentChangeService));
                    if (service != null) {
                        // Passing null for the member and both values reports that the component
                        // as a whole changed.
                        service.OnComponentChanged(control, null, null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike onClick, this casts without a type test, so a control of another type throws
        /// here.
        /// </summary>
        private void onClick2(object sender, EventArgs e) {
            Janus.Windows.GridEX.Design.Designer.JNSD designer = new Janus.Windows.GridEX.Design.Designer.JNSD();
            Janus.Windows.GridEX.EditControls.MultiColumnCombo control = (Janus.Windows.GridEX.EditControls.MultiColumnCombo) base.Control;
            designer.a(control);
            // The layout change is reported only when DialogResult reads OK after a(control)
            // returns.
            if (designer.DialogResult == DialogResult.OK) {
                this.RaiseDropDownLayoutChanged();
            }
        }

        private void RaiseDropDownLayoutChanged() {
            // The property is looked up on the designer object itself by the name DropDownLayout.
            PropertyDescriptor descriptor = TypeDescriptor.GetProperties(this)["DropDownLayout"];
            // Changing is raised before Changed so the host sees a bracketed edit, with the string
            // Object as the new value and null as the old one.
            base.RaiseComponentChanging(descriptor);
            base.RaiseComponentChanged(descriptor, null, "Object");
        }
    }

    /// <summary>
    /// Gives display text for loosely typed values, showing the missing and empty cases as readable
    /// markers.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public class ObjectTypeConverter : TypeConverter {
        // Methods
        public ObjectTypeConverter() {
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type type) {
            if (type == typeof(string)) {
                return true;
            }
            return base.CanConvertTo(type);
        }

        /// <summary>
        /// Checks run in order: null gives (NULL), DBNull gives (DBNull), an empty string gives
        /// (Stringa vuota), and any other value gives its own ToString; destinationType and culture
        /// are not consulted.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
            if (null == value) {
                return "(NULL)";
            }
            if (value == DBNull.Value) {
                return "(DBNull)";
            }
            if ((value is string) && (((string) value).Length == 0)) {
                return "(Stringa vuota)";
            }
            return value.ToString();
        }
    }

    /// <summary>
    /// Modal dialog where a user picks a TypeCode and types text; Value holds the input on entry
    /// and the converted result after an OK close.
    /// </summary>
    public class ObjectTypeDialog : Form {
        // Fields
        private Label objTypeLabel;
        private ComboBox objType;
        private Label objValLabel;
        private TextBox objVal;
        private Button btnOk;
        private Button btnCancel;
        private Container components = null;
        /// <summary>
        /// Set by the caller before showing and replaced only by a conversion that succeeds in the
        /// Closing handler.
        /// </summary>
        private object objectValue = null;

        // Methods
        public ObjectTypeDialog() {
            this.InitializeComponents();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (null != this.components)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponents() {
            this.objType = new ComboBox();
            this.objTypeLabel = new Label();
            this.objValLabel = new Label();
            this.objVal = new TextBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            base.SuspendLayout();
            this.objType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            // DropDownList lets the user only pick items that were added, so any selected item is
            // a TypeCode.
            this.objType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.objType.Location = new Point(0x38, 9);
            this.objType.Name = "objType";
            this.objType.Size = new Size(0xac, 0x15);
            this.objType.TabIndex = 0;
            this.objType.SelectedIndexChanged += new EventHandler(this.object_SelectedIndexChanged);
            this.objTypeLabel.AutoSize = true;
            this.objTypeLabel.Location = new Point(8, 12);
            this.objTypeLabel.Name = "objTypeLabel";
            this.objTypeLabel.Size = new Size(0x21, 14);
            this.objTypeLabel.TabIndex = 1;
            this.objTypeLabel.Text = "Tipo:";
            this.objValLabel.AutoSize = true;
            this.objValLabel.Location = new Point(8, 40);
            this.objValLabel.Name = "objValLabel";
            this.objValLabel.Size = new Size(0x24, 14);
            this.objValLabel.TabIndex = 1;
            this.objValLabel.Text = "Valore:";
            this.objVal.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.objVal.Location = new Point(0x38, 0x25);
            this.objVal.Name = "objVal";
            this.objVal.Size = new Size(0xac, 0x15);
            this.objVal.TabIndex = 2;
            this.objVal.Text = "";
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(0x4c, 0x48);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(0x48, 0x18);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "OK";
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(0x9c, 0x48);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(0x48, 0x18);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "&Annulla";
            base.AcceptButton = this.btnOk;
            base.AutoScaleBaseSize = new Size(5, 14);
            base.CancelButton = this.btnCancel;
            base.ClientSize = new Size(0xec, 0x6a);
            base.Controls.AddRange(new Control[] { this.btnOk, this.objVal, this.objTypeLabel, this.objValLabel, this.objType, this.btnCancel });
            this.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "ObjectTypeDialog";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Proprieta del tipo";
            // Closing runs the conversion, which can cancel the close; Load fills the type list
            // before the form is shown.
            base.Closing += new CancelEventHandler(this.ObjectTypeDialog_Closing);
            base.Load += new EventHandler(this.ObjectTypeDialog_Load);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Turns the typed text into an object of the selected TypeCode. Empty and DBNull ignore
        /// the text.
        /// </summary>
        private object ConvertValue(string value) {
            if (value == null) {
                return null;
            }
            TypeCode typeCode = (TypeCode) this.objType.SelectedItem;
            if (typeCode == TypeCode.Empty) {
                return null;
            }
            if (typeCode == TypeCode.DBNull) {
                return DBNull.Value;
            }
            // Invariant culture makes parsing independent of the machine's locale: 1.5 parses as
            // one and a half wherever the code runs.
            CultureInfo ci = CultureInfo.InvariantCulture;
            if (typeCode != TypeCode.Object) {
                try {
                    string src = value;
                    // A string implements IConvertible, so each numeric and date case uses the
                    // string's own conversion methods with the invariant culture.
                    IConvertible obj2 = src;
                    switch (typeCode) {
                        case TypeCode.Boolean:
                            // Comparison ignores case: TRUE and true both give true, while any
                            // other text, such as yes or 1, gives false rather than an error.
                            if (string.Compare(src, bool.TrueString, true) == 0) {
                                return true;
                            }
                            return false;

                        case TypeCode.Byte:
                            return obj2.ToByte(ci);

                        case TypeCode.DateTime:
                            return obj2.ToDateTime(ci);

                        case TypeCode.Decimal:
                            return obj2.ToDecimal(ci);

                        case TypeCode.Double:
                            return obj2.ToDouble(ci);

                        case TypeCode.Int16:
                            return obj2.ToInt16(ci);

                        case TypeCode.Int32:
                            return obj2.ToInt32(ci);

                        case TypeCode.Int64:
                            return obj2.ToInt64(ci);

                        case TypeCode.Single:
                            return obj2.ToSingle(ci);

                        // TypeCode values with no case here, such as String, Char or the unsigned
                        // types, fall through to Convert.ChangeType.
                        default:
                            break;
                    }
                }
                catch {
                }
                // Reached after the default branch or a failed specific conversion; a string
                // target returns the text unchanged, and a failure here throws to the caller.
                return Convert.ChangeType(value, typeCode, ci);
            }
            // Object is never added to the list, so this branch is reached only if the selection
            // holds Object by other means.
            return null;
        }

        private void ObjectTypeDialog_Load(object sender, EventArgs e) {
            // Every TypeCode value except Object is offered, including Empty and DBNull, which
            // stand for null and DBNull.Value.
            Array values = Enum.GetValues(typeof(TypeCode));
            foreach (TypeCode code in values) {
                if (code != TypeCode.Object) {
                    this.objType.Items.Add(code);
                }
            }
            // Null maps to Empty and DBNull to DBNull, leaving the value text empty for both.
            if (this.Value == null) {
                this.objType.SelectedItem = TypeCode.Empty;
            } else if (this.Value == DBNull.Value) {
                this.objType.SelectedItem = TypeCode.DBNull;
            }
            else
            {
                try
                {
                    // Assigning SelectedItem raises SelectedIndexChanged, which sets whether the
                    // value box is enabled; the text is filled only after that handler has run.
                    this.objType.SelectedItem = Type.GetTypeCode(this.Value.GetType());
                    // The value's text form is built by a shared helper so the dialog shows the
                    // value as that library formats it.
                    string type = Janus.Windows.Common.Layouts.PropertyValue.ConvertObjectToString(this.Value);
                    this.objVal.Text = type;
                }
                catch
                {
                    // If reading the type or formatting the value throws, the dialog falls back to
                    // String with an empty value.
                    this.objType.SelectedItem = TypeCode.String;
                    this.objVal.Text = "";
                }
            }
        }

        private void ObjectTypeDialog_Closing(object sender, CancelEventArgs e) {
            // Only an OK close converts; Cancel or closing the window leaves Value as it was.
            if (base.DialogResult == DialogResult.OK) {
                try {
                    this.Value = this.ConvertValue(this.objVal.Text);
                } catch {
                    MessageBox.Show(this, "Impossibile convertire il valore '" + this.objVal.Text + "' nel tipo '" + this.objType.Text, "Errore");
                    // Cancelling the close keeps the dialog open after the message so the user can
                    // correct the text or the type.
                    e.Cancel = true;
                }
            }
        }

        private void object_SelectedIndexChanged(object sender, EventArgs e) {
            TypeCode typeCode = (TypeCode)this.objType.SelectedItem;
            // Empty and DBNull take no text, so the box is cleared and disabled; any other type
            // enables it and keeps its current text.
            if (typeCode == TypeCode.Empty || typeCode == TypeCode.DBNull)
            {
                this.objVal.Text = "";
                this.objVal.Enabled = false;
            }
            else
            {
                this.objVal.Enabled = true;
            }
        }

        // Properties
        public object Value {
            get { return this.objectValue; }
            set { this.objectValue = value; }
        }
    }

    /// <summary>
    /// Property editor that opens ObjectTypeDialog as a modal window from the property grid.
    /// </summary>
    public class ObjectTypeEditor : UITypeEditor {
        // Fields
        private IWindowsFormsEditorService srv = null;

        // Methods
        public ObjectTypeEditor() {
        }

        /// <summary>
        /// The dialog opens only with a context, an instance and a provider; otherwise the value
        /// comes back unchanged.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
            if (((context != null) && (context.Instance != null)) && (provider != null)) {
                // The editor service is kept in a field and is the host's way of showing the
                // dialog modally.
                this.srv = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (this.srv != null) {
                    ObjectTypeDialog dialog = new ObjectTypeDialog();
                    dialog.Value = value;
                    // Only an OK result replaces the value, so Cancel returns what was passed in.
                    if (this.srv.ShowDialog(dialog) == DialogResult.OK) {
                        value = dialog.Value;
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Modal is reported only when the context has an instance, matching the checks that
        /// EditValue makes before showing the dialog.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
            if ((context != null) && (context.Instance != null)) {
                return UITypeEditorEditStyle.Modal;
            }
            return base.GetEditStyle(context);
        }
    }

    /// <summary>
    /// Gives display text for filter objects in a property grid.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public class TableFilterConverter : TypeConverter {
        // Methods
        public TableFilterConverter() {
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type type) {
            if (type == typeof(string)) {
                return true;
            }
            return base.CanConvertTo(type);
        }

        /// <summary>
        /// A filter condition uses its own ToString, while a stored filter shows its position and
        /// its key.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
            if (value is GridEXFilterCondition) {
                return ((GridEXFilterCondition) value).ToString();
            }
            if (value is GridEXStoredFilter) {
                GridEXStoredFilter filter = (GridEXStoredFilter) value;
                // The position is the index that IndexOf reports for this filter within what a()
                // returns: index 2 with key Active gives [2] Active.
                return string.Concat(new object[] { "[", filter.a().IndexOf(filter), "] ", filter.Key, "" });
            }
            // Any other value, null included, is shown as the placeholder text <Nessun filtro>.
            return "<Nessun filtro>";
        }
    }
}
