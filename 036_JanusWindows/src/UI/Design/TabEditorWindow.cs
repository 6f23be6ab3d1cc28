/*
 * A design-time dialog that hosts a tab page editor bound to the UITab passed to the constructor.
 * Its single button pushes the editor's changes back through UpdateTabPage and then closes the
 * form, whose DialogResult is OK.
 */
using System;
using Janus.Windows.UI.Dock;
using System.Windows.Forms;
using Janus.Windows.UI.Tab;

namespace Janus.Windows.UI.Design
{
	/// <summary>
	/// Represents the TabPages editor window used at design-time.
	/// </summary>
	internal class TabEditorWindow : Form
	{
		private System.ComponentModel.Container components;
		private System.Windows.Forms.Button closeButton;
		private TabPageEditorControl tabPageEditorControl1;

        public TabEditorWindow(UITab tabControl)
		{
			InitializeComponent();
			tabPageEditorControl1.SetTabControl(tabControl);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.tabPageEditorControl1 = new TabPageEditorControl();
			this.closeButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.tabPageEditorControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.tabPageEditorControl1.Font = new System.Drawing.Font(global::a.cxq("ᒽᓊᓑᓘᓖᓊ"), 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tabPageEditorControl1.Location = new System.Drawing.Point(0, 0);
			this.tabPageEditorControl1.Name = global::a.cxq("ᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗᒹᓊᓐᓎ");
			this.tabPageEditorControl1.Size = new System.Drawing.Size(523, 344);
			this.tabPageEditorControl1.SetTabControl((UITab)null);
			this.tabPageEditorControl1.TabIndex = 0;
			this.closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.closeButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.closeButton.Location = new System.Drawing.Point(443, 350);
			this.closeButton.Name = global::a.cxq("ᓋᓝᓗᒸᒴ");
			this.closeButton.Size = new System.Drawing.Size(80, 24);
			this.closeButton.TabIndex = 0;
			this.closeButton.Text = global::a.cxq("ᒸᒴ");
			this.closeButton.Click += this.closeButton_Click;
			this.ClientSize = new System.Drawing.Size(531, 381);
			this.Controls.Add(this.closeButton);
			this.Controls.Add(this.tabPageEditorControl1);
			this.Name = global::a.cxq("ᒽᓊᓋᒹᓊᓐᓎᓜᒭᓎᓜᓒᓐᓗᓎᓛ");
			this.Text = global::a.cxq("ᒽᓊᓋᒹᓊᓐᓎᓜᒭᓎᓜᓒᓐᓗᓎᓛ");
			this.ResumeLayout(false);
		}

		private void closeButton_Click(object sender, System.EventArgs e)
		{
			tabPageEditorControl1.UpdateTabPage();
	
			Close();
		}

		private void Editor_Closed(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
