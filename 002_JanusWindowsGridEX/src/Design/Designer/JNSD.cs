/*
 * A modal properties dialog for a MultiColumnCombo. The caller passes the combo to a(), which
 * titles the form, hosts a JNSF control wired to the combo and its drop-down grid, then shows the
 * form modally. OK and Apply commit the hosted control's changes. Apply also copies the committed
 * layout onto a small preview combo and toggles its drop-down. Window bounds and state are saved
 * to a per-user registry key on close and restored on load.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.Design.Designer;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.GridEX.Internal;
using Microsoft.Win32;

namespace Janus.Windows.GridEX.Design.Designer
{
	internal class JNSD : Form
	{
		private Panel editorPanel;

		private Button okButton;

		private Button cancelButton;

		private Button applyButton;

		private MultiColumnCombo previewCombo;

		private MultiColumnCombo editedCombo;

		private JNSF editor;

		private Container components = null;

		internal JNSD()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// A null combo throws before any field changes. The call blocks until the dialog closes,
		/// because ShowDialog is modal.
		/// </summary>
		internal void a(MultiColumnCombo combo)
		{
			if (combo == null)
			{
				throw new ArgumentNullException();
			}
			editedCombo = combo;
			Text = "Properties - " + ((Control)combo).Name;
			AddEditor();
			ShowDialog();
		}

		private void AddEditor()
		{
			editor = new JNSF();
			((Control)editor).Dock = DockStyle.Fill;
			// editedCombo must already be set, because both this call and the next line read it.
			editor.a(editedCombo);
			((JNSE)editor).GridEX = editedCombo.DropDownList;
			((Control)editorPanel).Controls.Add((Control)editor);
		}

		private void InitializeComponent()
		{
			GridEXLayout gridEXLayout = new GridEXLayout();
			editorPanel = new Panel();
			okButton = new Button();
			cancelButton = new Button();
			applyButton = new Button();
			previewCombo = new MultiColumnCombo();
			((Control)this).SuspendLayout();
			((Control)editorPanel).Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			((Control)editorPanel).Location = new System.Drawing.Point(4, 4);
			((Control)editorPanel).Name = "panel1";
			((Control)editorPanel).Size = new System.Drawing.Size(620, 343);
			((Control)editorPanel).TabIndex = 0;
			((Control)okButton).Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			okButton.DialogResult = DialogResult.OK;
			((Control)okButton).Location = new System.Drawing.Point(460, 355);
			((Control)okButton).Name = "cmdOK";
			((Control)okButton).Size = new System.Drawing.Size(80, 28);
			((Control)okButton).TabIndex = 2;
			((Control)okButton).Text = "OK";
			((Control)okButton).Click += new EventHandler(OkButton_Click);
			((Control)cancelButton).Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			cancelButton.DialogResult = DialogResult.Cancel;
			((Control)cancelButton).Location = new System.Drawing.Point(544, 355);
			((Control)cancelButton).Name = "cmdCancel";
			((Control)cancelButton).Size = new System.Drawing.Size(80, 28);
			((Control)cancelButton).TabIndex = 3;
			((Control)cancelButton).Text = "Cancel";
			((Control)cancelButton).Click += new EventHandler(CancelButton_Click);
			((Control)applyButton).Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			((Control)applyButton).Location = new System.Drawing.Point(376, 355);
			((Control)applyButton).Name = "cmdApply";
			((Control)applyButton).Size = new System.Drawing.Size(80, 28);
			((Control)applyButton).TabIndex = 4;
			((Control)applyButton).Text = "&Apply...";
			((Control)applyButton).Click += new EventHandler(ApplyButton_Click);
			((Control)applyButton).MouseDown += new MouseEventHandler(ApplyButton_MouseDown);
			((Control)previewCombo).Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			previewCombo.BackColor = SystemColors.Window;
			previewCombo.ControlStyle.ButtonAppearance = ButtonAppearance.Regular;
			gridEXLayout.LayoutString = "<DesignTimeLayout FormatStyleAlphaBlendMode=\"Translucent\" TotalRow=\"NewRecord\" GroupByBoxVisible=\"False\"><RootTable><Columns Collection=\"true\"> <Column1 DataMember=\"Key\" Key=\"Key\" Width=\"100\" /> <Column2 DataMember=\"Value\" Key=\"Value\" Width=\"200\" /> </Columns><GroupConditions><GroupCondition /></GroupConditions> <GroupCondition EditType=\"NoEdit\" EditType1=\"NoEdit\" Parent=\"RootTable\" /> <Column1 AutoSizeMode=\"Fill\" EditType=\"NoEdit\" /> <Column2 EditType=\"NoEdit\" /> </RootTable>";
			previewCombo.DesignTimeLayout = gridEXLayout;
			previewCombo.DisplayMember = "";
			previewCombo.ForeColor = SystemColors.WindowText;
			previewCombo.ImageVerticalAlignment = ImageVerticalAlignment.Center;
			((Control)previewCombo).Location = new System.Drawing.Point(376, 360);
			((Control)previewCombo).Name = "multiColumnCombo1";
			((Control)previewCombo).Size = new System.Drawing.Size(72, 20);
			((Control)previewCombo).TabIndex = 5;
			previewCombo.ValueMember = "";
			((Control)previewCombo).Enter += new EventHandler(PreviewCombo_Enter);
			previewCombo.CloseUp += new EventHandler(PreviewCombo_CloseUp);
			((Form)this).AcceptButton = (IButtonControl)okButton;
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			((Form)this).CancelButton = (IButtonControl)cancelButton;
			ClientSize = new System.Drawing.Size(628, 389);
			((Control)this).Controls.AddRange(new Control[5]
			{
				cancelButton,
				okButton,
				editorPanel,
				applyButton,
				previewCombo
			});
			((Control)this).Name = "JNSD";
			((Control)this).Text = "Properties - ";
			((Control)this).ResumeLayout(false);
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			((JNSE)editor).CommitChanges();
			((Form)this).Close();
		}

		private void CancelButton_Click(object sender, EventArgs e)
		{
			((Form)this).Close();
		}

		private void ApplyButton_Click(object sender, EventArgs e)
		{
			((JNSE)editor).CommitChanges();
			// This runs after CommitChanges, so the preview shows the layout that was just
			// committed.
			previewCombo.DesignTimeLayout = editedCombo.DesignTimeLayout;
			// One placeholder object gives the preview a single row to render without binding real
			// data.
			ArrayList previewData = new ArrayList();
			previewData.Add(new object());
			previewCombo.DataSource = previewData;
			// Each click flips the state: the first click opens the preview and the second closes
			// it.
			previewCombo.DroppedDown = !previewCombo.DroppedDown;
			if (previewCombo.DroppedDown)
			{
				JNSBA.a((Control)previewCombo.DropDownList, true);
			}
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
			try
			{
				// Any registry failure is swallowed, so closing the form never fails on it.
				using (RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("Software\\Janus\\GridEX\\Editor"))
				{
				registryKey.SetValue("Width", (object)((Control)this).Width);
				registryKey.SetValue("Height", (object)((Control)this).Height);
				registryKey.SetValue("Top", (object)((Control)this).Top);
				registryKey.SetValue("Left", (object)((Control)this).Left);
				// The state is stored as an int so OnLoad can cast it back to FormWindowState.
				registryKey.SetValue("WindowState", (object)(int)((Form)this).WindowState);
				}
			}
			catch
			{
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			try
			{
				using (RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("Software\\Janus\\GridEX\\Editor"))
				{
				Rectangle bounds = Rectangle.Empty;
				// The current bounds are the default when a value is absent. A stored value that
				// is not an int throws, and the catch skips the rest of the restore.
				bounds.Width = (int)registryKey.GetValue("Width", (object)((Control)this).Width);
				bounds.Height = (int)registryKey.GetValue("Height", (object)((Control)this).Height);
				bounds.Y = (int)registryKey.GetValue("Top", (object)((Control)this).Top);
				bounds.X = (int)registryKey.GetValue("Left", (object)((Control)this).Left);
				((Control)this).Bounds = bounds;
				((Form)this).WindowState = (FormWindowState)registryKey.GetValue("WindowState", (object)FormWindowState.Normal);
				}
			}
			catch
			{
			}
		}

		private void ApplyButton_MouseDown(object sender, MouseEventArgs e)
		{
		}

		private void PreviewCombo_Enter(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Returns focus to Apply once the preview drop-down closes.
		/// </summary>
		private void PreviewCombo_CloseUp(object sender, EventArgs e)
		{
			((Control)applyButton).Focus();
		}
	}
}
