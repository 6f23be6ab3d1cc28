/*
 * Modal dialog wrapping a JNSAI editor with OK and Cancel buttons. Callers pass a table and a
 * condition through the a overloads, show the dialog, and read the condition back through a() once
 * it closes with OK.
 */
namespace Janus.Web.GridEX.Designer.Design
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;

    using Janus.Data;

    using Janus.Web.GridEX.Designer.Internal;
    using Janus.Web.GridEX.Designer.EditControls;
    internal class PRIREREL : System.Windows.Forms.Form
    {
        private FilterConditionScrollPanel filterEditor;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.ComponentModel.Container components = null;        
        /// <summary>
        /// Kept so that b() can return the table last passed to a(GridEXTable), which also forwards
        /// it to the editor.
        /// </summary>
        private GridEXTable table = null;

        internal PRIREREL()
        {
            this.InitializeComponent();
            StartPosition = FormStartPosition.CenterScreen;
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        public GridEXFilterCondition a()
        {
            return filterEditor.f();
        }

        public void a(GridEXFilterCondition value)
        {
            filterEditor.a(value);
        }

        internal GridEXTable b()
        {
            return this.table;
        }

        internal void a(GridEXTable value)
        {
            this.table = value;
            // The field is set before forwarding, so b() matches what the editor received even if
            // forwarding throws.
            this.filterEditor.a(this.table);
        }

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PRIREREL));

            this.filterEditor = new FilterConditionScrollPanel();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();

			filterEditor.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom;
			filterEditor.Padding = new Padding(1);
			filterEditor.a((GridEXFilterCondition)null);
			filterEditor.Font = new System.Drawing.Font(global::a.adj("ᒽᓊᓑᓘᓖᓊ"), 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			filterEditor.Location = new Point(0, 2);
			filterEditor.Name = global::a.adj("ᓐᓛᓒᓍᒮᓁᒯᓒᓕᓝᓎᓛᒬᓘᓗᓍᓒᓝᓒᓘᓗᓜᒮᓍᓒᓝᓘᓛᒚ");
			filterEditor.Size = new Size(559, 293);
			filterEditor.TabIndex = 0;
			filterEditor.a((GridEXTable)null);			
			btnOk.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
			btnOk.DialogResult = DialogResult.OK;
			btnOk.Location = new Point(388, 297);
			btnOk.Name = global::a.adj("ᓋᓝᓗᒸᓔ");
			btnOk.Size = new Size(80, 24);
			btnOk.TabIndex = 1;
			btnOk.Text = global::a.adj("ᒸᒴ");
			btnOk.Click += new System.EventHandler(this.btnOk_Click);			
			btnCancel.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(473, 297);
			btnCancel.Name = global::a.adj("ᓋᓝᓗᒬᓊᓗᓌᓎᓕ");
			btnCancel.Size = new Size(80, 24);
			btnCancel.TabIndex = 2;
			btnCancel.Text = global::a.adj("ᒬᓊᓗᓌᓎᓕ");
			btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			AcceptButton = this.btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(5F, 13F);
			CancelButton = this.btnCancel;
			ClientSize = new Size(560, 326);
			Controls.AddRange(new Control[] { this.btnCancel, this.btnOk, this.filterEditor });
			DockPadding.Top =  4;
			Icon = (Icon)resources.GetObject(global::a.adj("ᒍᓝᓑᓒᓜᒗᒲᓌᓘᓗ"));
			Name = global::a.adj("ᒯᓒᓕᓝᓎᓛᒮᓍᓒᓝᓘᓛᒭᓒᓊᓕᓘᓐ");
			Text = global::a.adj("ᒯᓒᓕᓝᓎᓛᒮᓍᓒᓝᓘᓛᒭᓒᓊᓕᓘᓐ");
			this.ResumeLayout(false);
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// btnOk carries DialogResult.OK, so callers see OK. Before closing, the current
        /// condition's values are converted. The conversion is skipped when there is no condition.
        /// </summary>
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            if (this.a() != null)
            {
                this.a().ConvertValues();
            }

            this.Close();
        }
    }
}
