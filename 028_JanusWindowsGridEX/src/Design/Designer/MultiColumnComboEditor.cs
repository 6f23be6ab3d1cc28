/*
 * Hosts a modal dialog for editing a multi-column combo's drop-down layout. Edit stores the combo,
 * docks a RunTimeDesign control attached to it and its drop-down grid, then blocks in ShowDialog.
 * OK and Preview both call CommitChanges before using the result; Preview copies the edited
 * combo's LayoutData into a second combo and toggles its drop-down. The window's size, position
 * and state are read from a per-user registry key on load and written back on closing.
 */
namespace Janus.Windows.GridEX.Design.Designer
{
	/// <summary>
	/// Summary description for MultiColumnComboEditor.
	/// </summary>
	internal class MultiColumnComboEditor : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel designPanel;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button previewButton;
		private Janus.Windows.GridEX.EditControls.MultiColumnCombo previewCombo;
		/// <summary>
		/// Assigned by Edit before AddRunTimeDesignControl reads it, so that order must hold.
		/// </summary>
		private Janus.Windows.GridEX.EditControls.MultiColumnCombo editedCombo;
		/// <summary>
		/// Created on each Edit call; the OK and Preview handlers dereference it, so they rely on
		/// Edit having run.
		/// </summary>
		private RunTimeDesign runTimeDesign;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        internal MultiColumnComboEditor()
        {
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		internal void Edit( Janus.Windows.GridEX.EditControls.MultiColumnCombo multiColumnCombo )
		{
			// Rejects null before any designer control is added to the panel.
			if( multiColumnCombo == null )
                throw new System.ArgumentNullException();
			editedCombo = multiColumnCombo;
			this.Text = StringDecoder.Decode("魯commn声") + multiColumnCombo.Name;
			AddRunTimeDesignControl();
			// Blocks until the dialog closes; by then OK has already committed the designer's
			// changes.
			this.ShowDialog();
		}
		private void AddRunTimeDesignControl()
		{
			runTimeDesign = new RunTimeDesign();
			runTimeDesign.Dock = System.Windows.Forms.DockStyle.Fill;
			runTimeDesign.Attach( editedCombo );
			runTimeDesign.GridEX = editedCombo.DropDownList;
            designPanel.Controls.Add( runTimeDesign );
		}
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Janus.Windows.GridEX.GridEXLayout layout = new Janus.Windows.GridEX.GridEXLayout();
			this.designPanel = new System.Windows.Forms.Panel();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.previewButton = new System.Windows.Forms.Button();
			this.previewCombo = new Janus.Windows.GridEX.EditControls.MultiColumnCombo();
			this.SuspendLayout();
			//
			// designPanel
			//
			this.designPanel.Anchor = (
				(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | 
				System.Windows.Forms.AnchorStyles.Left) | 
				System.Windows.Forms.AnchorStyles.Right;
			this.designPanel.Location = new System.Drawing.Point( 4, 4 );
			this.designPanel.Name = StringDecoder.Decode("*;4?6k");
			this.designPanel.Size = new System.Drawing.Size( 620, 343 );
			this.designPanel.TabIndex = 0;
			//
			// okButton
			//
			this.okButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point( 460, 355 );
			this.okButton.Name = StringDecoder.Decode("8.4\u0015\u0011");
			this.okButton.Size = new System.Drawing.Size( 80, 28 );
			this.okButton.TabIndex = 2;
			this.okButton.Text = StringDecoder.Decode("\u0015\u0011");
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			//
			// cancelButton
			//
			this.cancelButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point( 544, 355 );
			this.cancelButton.Name = StringDecoder.Decode("8.4\u0019;49?6");
			this.cancelButton.Size = new System.Drawing.Size( 80, 28 );
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = StringDecoder.Decode("\u0019;49?6");
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			//
			// previewButton
			//
			this.previewButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.previewButton.Location = new System.Drawing.Point( 376, 355 );
			this.previewButton.Name = StringDecoder.Decode("8.4\n(?,3?-");
			this.previewButton.Size = new System.Drawing.Size( 80, 28 );
			this.previewButton.TabIndex = 4;
			this.previewButton.Text = StringDecoder.Decode("啲ᾯ\";fm弲许");
			this.previewButton.Click += new System.EventHandler(this.previewButton_Click);
			this.previewButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.previewButton_MouseDown);
			//
			// previewCombo
			//
			this.previewCombo.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.previewCombo.BackColor = System.Drawing.SystemColors.Window;
			this.previewCombo.ControlStyle.ButtonAppearance = Janus.Windows.GridEX.ButtonAppearance.Regular;
			layout.LayoutString = StringDecoder.Decode("@㐺啳∑㐲a#䲱坹⸲䥤䠴4';.6#坹啁份ⰰᾷ串帷⸳伳̘ⴱⴸ☸ᾢ㐰@㐳剦以आ陏䍽尲Ḗ㈶祱䀲⠱⠱⡩➯➹ⰰ");
			this.previewCombo.DesignTimeLayout = layout;
			this.previewCombo.DisplayMember = StringDecoder.Decode(";fm卲⥴");
			this.previewCombo.ForeColor = System.Drawing.SystemColors.WindowText;
			this.previewCombo.ImageVerticalAlignment = Janus.Windows.GridEX.ImageVerticalAlignment.Center;
			this.previewCombo.Location = new System.Drawing.Point( 376, 360 );
			this.previewCombo.Name = StringDecoder.Decode("\";fm弲䦤缦▯");
			this.previewCombo.Size = new System.Drawing.Size( 72, 20 );
			this.previewCombo.TabIndex = 5;
			this.previewCombo.ValueMember = StringDecoder.Decode(";fm唴杯算");
			this.previewCombo.Enter += new System.EventHandler(this.previewCombo_Enter);
			this.previewCombo.CloseUp += new System.EventHandler(this.previewCombo_CloseUp);
			//
			// MultiColumnComboEditor
			//
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size( 628, 389 );
			this.Controls.AddRange( new System.Windows.Forms.Control[] {
                                                                            cancelButton,
                                                                            okButton,
                                                                            designPanel,
                                                                            previewButton,
                                                                            previewCombo} );
			this.Name = StringDecoder.Decode("\u001E(5*\u001E5-4\u001E?)3=4?(\u001E3;65=");
			this.Text = StringDecoder.Decode("\";fm챴伮");
			this.ResumeLayout( false );
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			runTimeDesign.CommitChanges();
			this.Close();
		}

		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			// Closes without calling CommitChanges, though anything already committed by Preview
			// stays applied.
			this.Close();
		}

		private void previewButton_Click(object sender, System.EventArgs e)
		{
			runTimeDesign.CommitChanges();
			// Committing first means the copied LayoutData includes the designer's pending edits.
			previewCombo.LayoutData = editedCombo.LayoutData;
			// Gives the preview a one-row data source.
			System.Collections.ArrayList dataSource = new System.Collections.ArrayList();
			dataSource.Add( new object() );
			previewCombo.DataSource = dataSource;
			// Each click toggles the drop-down; only when it ends up open does its list take mouse
			// capture.
			previewCombo.DroppedDown = !previewCombo.DroppedDown;
			if( previewCombo.DroppedDown )
				previewCombo.DropDownList.Capture = true;
		}

		protected override void OnClosing( System.ComponentModel.CancelEventArgs cancelEventArgs )
		{
			base.OnClosing( cancelEventArgs );
			try
			{
                // CreateSubKey opens the key or creates it; any registry failure is ignored by the
                // empty catch, so closing still proceeds.
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(StringDecoder.Decode("ⳳḰ噴⹪亮䕢⹮坢ᾰᾪ介啯䰺坶㴷̍ᾲᾰᾴἴἷЉ僲䔯䜲嘱ᾶ㈰̍ᾲᾰᾴἴἷЉ彲䕬刴ᾶ㈰̍ᾲᾰᾲὸἷᾶ㈰̎ᾲᾰᾲὸἷᾶ㈰̏ᾲᾰᾲὸἷᾶ㈰̐ᾲᾰᾲὸἷ㴰ή⳾ἱᾯἴἯᾲᾰ䈲卦䌱⸬㉤⹮❸➸⾾ᾰȎᾰᾶȎȐ̍ͤᾯ̓ứȍȯᾪᾫȎ"));
				key.SetValue(StringDecoder.Decode("\r3>.2"), this.Width);
				key.SetValue(StringDecoder.Decode("\u0012?3=2."), this.Height);
				key.SetValue(StringDecoder.Decode("\u000E5*"), this.Top);
				key.SetValue(StringDecoder.Decode("\u0016?<."), this.Left);
				// Stored as an int; OnLoad casts it back to FormWindowState.
				key.SetValue(StringDecoder.Decode("\r34>5-z\t.;.?"), (int)this.WindowState);
			}
			catch{}
		}

		protected override void OnLoad(System.EventArgs eventArgs)
		{
			base.OnLoad( eventArgs );
			try
			{
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(StringDecoder.Decode("ⳳḰ噴⹪亮䕢⹮坢ᾰᾪ介啯䰺坶㴷̍ᾲᾰᾴἴἷЉ僲䔯䜲嘱ᾶ㈰̍ᾲᾰᾴἴἷЉ彲䕬刴ᾶ㈰̍ᾲᾰᾲὸἷᾶ㈰̎ᾲᾰᾲὸἷᾶ㈰̏ᾲᾰᾲὸἷᾶ㈰̐ᾲᾰᾲὸἷ㴰ή⳾ἱᾯἴἯᾲᾰ䈲卦䌱⸬㉤⹮❸➸⾾ᾰȎᾰᾶȎȐ̍ͤᾯ̓ứȍȯᾪᾫȎ"));
				System.Drawing.Rectangle bounds = System.Drawing.Rectangle.Empty;
				// Each GetValue falls back to the current value when the name is absent. If a
				// stored value is not an int, the cast throws before Bounds is assigned, leaving
				// the form's bounds unchanged.
				bounds.Width = (int)key.GetValue(StringDecoder.Decode("\r3>.2"), this.Width);
				bounds.Height = (int)key.GetValue(StringDecoder.Decode("\u0012?3=2."), this.Height);
				bounds.Y = (int)key.GetValue(StringDecoder.Decode("\u000E5*"), this.Top);
				bounds.X = (int)key.GetValue(StringDecoder.Decode("\u0016?<."), this.Left);
				Bounds = bounds;
				// Defaults to Normal when no state was saved.
				this.WindowState = (System.Windows.Forms.FormWindowState)key.GetValue(StringDecoder.Decode("\r34>5-z\t.;.?"), (int)System.Windows.Forms.FormWindowState.Normal);				
			}
			catch{}
		}

		private void previewButton_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {}

		private void previewCombo_Enter(object sender, System.EventArgs e) {}

		private void previewCombo_CloseUp(object sender, System.EventArgs e)
		{
			previewButton.Focus();
		}
	}
}
