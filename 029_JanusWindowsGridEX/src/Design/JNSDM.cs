/*
 * JNSDM is a fixed-size, topmost modal dialog that shows the grid version and then either a
 * license message or registration values read from the local machine registry. InitializeComponent
 * docks the header and message panels at the top and the footer at the bottom, and lets the
 * registration panel fill the remaining space. Each a overload hides one of the two middle panels,
 * shrinks the client height by that panel's height, shows the dialog modally and then disposes it.
 * An instance can therefore be shown only once.
 */
namespace Janus.Windows.GridEX.Design
{
	#region JNSDM
	internal class JNSDM : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel headerPanel;
		private System.Windows.Forms.Label subtitleLabel;
		private System.Windows.Forms.Label titleLabel;
		private System.Windows.Forms.PictureBox headerPictureBox;
		private System.Windows.Forms.Label messageLabel;
		private System.Windows.Forms.Label messageTitleLabel;
		private System.Windows.Forms.Label firstValueLabel;
		private System.Windows.Forms.Label firstCaptionLabel;
		private System.Windows.Forms.Label secondCaptionLabel;
		private System.Windows.Forms.Label thirdCaptionLabel;
		private System.Windows.Forms.Label secondValueLabel;
		private System.Windows.Forms.Label thirdValueLabel;
		private System.Windows.Forms.Label registrationCaptionLabel;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Label footerLabel;
		private System.Windows.Forms.Label versionCaptionLabel;
		private System.Windows.Forms.Label versionLabel;
		private System.Windows.Forms.Panel messagePanel;
		private System.Windows.Forms.Panel registrationPanel;
		private System.Windows.Forms.Panel footerPanel;

		private System.ComponentModel.Container components;

		internal JNSDM()
		{
			this.InitializeComponent();
			this.TopMost = true;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && this.components != null )
			{
				this.components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JNSDM));
			this.headerPanel = new System.Windows.Forms.Panel();
			this.subtitleLabel = new System.Windows.Forms.Label();
			this.titleLabel = new System.Windows.Forms.Label();
			this.headerPictureBox = new System.Windows.Forms.PictureBox();
			this.messagePanel = new System.Windows.Forms.Panel();
			this.messageTitleLabel = new System.Windows.Forms.Label();
			this.messageLabel = new System.Windows.Forms.Label();
			this.footerPanel = new System.Windows.Forms.Panel();
			this.footerLabel = new System.Windows.Forms.Label();
			this.versionCaptionLabel = new System.Windows.Forms.Label();
			this.versionLabel = new System.Windows.Forms.Label();
			this.okButton = new System.Windows.Forms.Button();
			this.registrationPanel = new System.Windows.Forms.Panel();
			this.firstValueLabel = new System.Windows.Forms.Label();
			this.firstCaptionLabel = new System.Windows.Forms.Label();
			this.secondCaptionLabel = new System.Windows.Forms.Label();
			this.thirdCaptionLabel = new System.Windows.Forms.Label();
			this.secondValueLabel = new System.Windows.Forms.Label();
			this.thirdValueLabel = new System.Windows.Forms.Label();
			this.registrationCaptionLabel = new System.Windows.Forms.Label();
			this.headerPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.headerPictureBox)).BeginInit();
			this.messagePanel.SuspendLayout();
			this.footerPanel.SuspendLayout();
			this.registrationPanel.SuspendLayout();
			this.SuspendLayout();
			//
			// headerPanel
			//
			this.headerPanel.Controls.Add(this.subtitleLabel);
			this.headerPanel.Controls.Add(this.titleLabel);
			this.headerPanel.Controls.Add(this.headerPictureBox);
			this.headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.headerPanel.Location = new System.Drawing.Point(0, 0);
			this.headerPanel.Name = global::a.ciu("ᓙᓊᓗᓎᓕᒚ");
			this.headerPanel.Size = new System.Drawing.Size(326, 44);
			this.headerPanel.TabIndex = 28;
			//
			// subtitleLabel
			//
			this.subtitleLabel.Font = new System.Drawing.Font(global::a.ciu("ᒿᓎᓛᓍᓊᓗᓊ"), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.subtitleLabel.Location = new System.Drawing.Point(182, 20);
			this.subtitleLabel.Name = global::a.ciu("ᓕᓊᓋᓎᓕᒛ");
			this.subtitleLabel.Size = new System.Drawing.Size(142, 20);
			this.subtitleLabel.TabIndex = 5;
			this.subtitleLabel.Text = global::a.ciu("ᓏᓘᓛᒉᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒗᒷᒮᒽ");
			this.subtitleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// titleLabel
			//
			this.titleLabel.AutoSize = true;
			this.titleLabel.Font = new System.Drawing.Font(global::a.ciu("ᒿᓎᓛᓍᓊᓗᓊ"), 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.titleLabel.Location = new System.Drawing.Point(89, 2);
			this.titleLabel.Name = global::a.ciu("ᓕᓊᓋᓎᓕᒚ");
			this.titleLabel.Size = new System.Drawing.Size(235, 18);
			this.titleLabel.TabIndex = 4;
			this.titleLabel.Text = global::a.ciu("ᒳᓊᓗᓞᓜᒉᒰᓛᓒᓍᒮᓁᒉᒬᓘᓗᓝᓛᓘᓕᒉᓟᒜᒗᒞ");
			this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// headerPictureBox
			//
			this.headerPictureBox.Image = ((System.Drawing.Image)(resources.GetObject(global::a.ciu("ᓙᓒᓌᓝᓞᓛᓎᒫᓘᓡᒚᒗᒲᓖᓊᓐᓎ"))));
			this.headerPictureBox.Location = new System.Drawing.Point(109, 41);
			this.headerPictureBox.Name = global::a.ciu("ᓙᓒᓌᓝᓞᓛᓎᒫᓘᓡᒚ");
			this.headerPictureBox.Size = new System.Drawing.Size(215, 3);
			this.headerPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.headerPictureBox.TabIndex = 3;
			this.headerPictureBox.TabStop = false;
			//
			// messagePanel
			//
			this.messagePanel.Controls.Add(this.messageTitleLabel);
			this.messagePanel.Controls.Add(this.messageLabel);
			this.messagePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.messagePanel.Location = new System.Drawing.Point(0, 44);
			this.messagePanel.Name = global::a.ciu("ᓙᓊᓗᓎᓕᒽᓛᓒᓊᓕ");
			this.messagePanel.Size = new System.Drawing.Size(326, 75);
			this.messagePanel.TabIndex = 29;
			//
			// messageTitleLabel
			//
			this.messageTitleLabel.Font = new System.Drawing.Font(global::a.ciu("ᒽᓊᓑᓘᓖᓊ"), 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.messageTitleLabel.Location = new System.Drawing.Point(3, 9);
			this.messageTitleLabel.Name = global::a.ciu("ᓕᓊᓋᓎᓕᒜ");
			this.messageTitleLabel.Size = new System.Drawing.Size(230, 20);
			this.messageTitleLabel.TabIndex = 10;
			this.messageTitleLabel.Text = global::a.ciu("ᒽᓛᓒᓊᓕᒉᒿᓎᓛᓜᓒᓘᓗ");
			this.messageTitleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// messageLabel
			//
			this.messageLabel.Font = new System.Drawing.Font(global::a.ciu("ᒽᓊᓑᓘᓖᓊ"), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.messageLabel.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.messageLabel.Location = new System.Drawing.Point(5, 36);
			this.messageLabel.Name = global::a.ciu("ᓕᓋᓕᒾᓜᓎᓐᓎᒭᓊᓢᓜ");
			this.messageLabel.Size = new System.Drawing.Size(311, 35);
			this.messageLabel.TabIndex = 9;
			this.messageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			//
			// footerPanel
			//
			this.footerPanel.Controls.Add(this.footerLabel);
			this.footerPanel.Controls.Add(this.versionCaptionLabel);
			this.footerPanel.Controls.Add(this.versionLabel);
			this.footerPanel.Controls.Add(this.okButton);
			this.footerPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.footerPanel.Location = new System.Drawing.Point(0, 214);
			this.footerPanel.Name = global::a.ciu("ᓙᓊᓗᓎᓕᒿᓎᓛᓜᓒᓘᓗ");
			this.footerPanel.Size = new System.Drawing.Size(326, 74);
			this.footerPanel.TabIndex = 30;
			//
			// footerLabel
			//
			this.footerLabel.Font = new System.Drawing.Font(global::a.ciu("ᒽᓊᓑᓘᓖᓊ"), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.footerLabel.Location = new System.Drawing.Point(88, 20);
			this.footerLabel.Name = global::a.ciu("ᓕᓋᓕᒬᓘᓙᓢᓒᓐᓑᓝ");
			this.footerLabel.Size = new System.Drawing.Size(230, 16);
			this.footerLabel.TabIndex = 34;
			this.footerLabel.Text = global::a.ciu("ᒬᓘᓙᓢᓛᓒᓐᓑᓝᒉᔒᒉᒚᒢᒢᒡᒖᒛᒙᒚᒙᒉᒳᓊᓗᓞᓜᒉᒼᓢᓜᓝᓎᓖᓜ");
			//
			// versionCaptionLabel
			//
			this.versionCaptionLabel.Font = new System.Drawing.Font(global::a.ciu("ᒽᓊᓑᓘᓖᓊ"), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.versionCaptionLabel.Location = new System.Drawing.Point(6, 4);
			this.versionCaptionLabel.Name = global::a.ciu("ᓕᓊᓋᓎᓕᒠ");
			this.versionCaptionLabel.Size = new System.Drawing.Size(58, 16);
			this.versionCaptionLabel.TabIndex = 32;
			this.versionCaptionLabel.Text = global::a.ciu("ᒿᓎᓛᓜᓒᓘᓗᒣ");
			//
			// versionLabel
			//
			this.versionLabel.Font = new System.Drawing.Font(global::a.ciu("ᒽᓊᓑᓘᓖᓊ"), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.versionLabel.Location = new System.Drawing.Point(88, 4);
			this.versionLabel.Name = global::a.ciu("ᓕᓋᓕᒿᓎᓛᓜᓒᓘᓗ");
			this.versionLabel.Size = new System.Drawing.Size(230, 16);
			this.versionLabel.TabIndex = 33;
			//
			// okButton
			//
			this.okButton.BackColor = System.Drawing.SystemColors.Control;
			this.okButton.Location = new System.Drawing.Point(123, 44);
			this.okButton.Name = global::a.ciu("ᓋᓞᓝᓝᓘᓗᒚ");
			this.okButton.Size = new System.Drawing.Size(80, 24);
			this.okButton.TabIndex = 0;
			this.okButton.Text = global::a.ciu("ᒏᒸᒴ");
			this.okButton.UseVisualStyleBackColor = false;
			this.okButton.Click += new System.EventHandler(this.OkButtonClick);
			//
			// registrationPanel
			//
			this.registrationPanel.Controls.Add(this.firstValueLabel);
			this.registrationPanel.Controls.Add(this.firstCaptionLabel);
			this.registrationPanel.Controls.Add(this.secondCaptionLabel);
			this.registrationPanel.Controls.Add(this.thirdCaptionLabel);
			this.registrationPanel.Controls.Add(this.secondValueLabel);
			this.registrationPanel.Controls.Add(this.thirdValueLabel);
			this.registrationPanel.Controls.Add(this.registrationCaptionLabel);
			this.registrationPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.registrationPanel.Location = new System.Drawing.Point(0, 119);
			this.registrationPanel.Name = global::a.ciu("ᓙᓊᓗᓎᓕᒻᓎᓐᓒᓜᓝᓎᓛᓎᓍ");
			this.registrationPanel.Size = new System.Drawing.Size(326, 95);
			this.registrationPanel.TabIndex = 31;
			//
			// firstValueLabel
			//
			this.firstValueLabel.Font = new System.Drawing.Font(global::a.ciu("ᒽᓊᓑᓘᓖᓊ"), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.firstValueLabel.Location = new System.Drawing.Point(92, 28);
			this.firstValueLabel.Name = global::a.ciu("ᓕᓋᓕᒾᓜᓎᓛ");
			this.firstValueLabel.Size = new System.Drawing.Size(230, 16);
			this.firstValueLabel.TabIndex = 38;
			//
			// firstCaptionLabel
			//
			this.firstCaptionLabel.Font = new System.Drawing.Font(global::a.ciu("ᒽᓊᓑᓘᓖᓊ"), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.firstCaptionLabel.Location = new System.Drawing.Point(6, 28);
			this.firstCaptionLabel.Name = global::a.ciu("ᓕᓊᓋᓎᓕᒝ");
			this.firstCaptionLabel.Size = new System.Drawing.Size(38, 14);
			this.firstCaptionLabel.TabIndex = 35;
			this.firstCaptionLabel.Text = global::a.ciu("ᒾᓜᓎᓛᒣ");
			//
			// secondCaptionLabel
			//
			this.secondCaptionLabel.Font = new System.Drawing.Font(global::a.ciu("ᒽᓊᓑᓘᓖᓊ"), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.secondCaptionLabel.Location = new System.Drawing.Point(6, 51);
			this.secondCaptionLabel.Name = global::a.ciu("ᓕᓊᓋᓎᓕᒞ");
			this.secondCaptionLabel.Size = new System.Drawing.Size(66, 14);
			this.secondCaptionLabel.TabIndex = 33;
			this.secondCaptionLabel.Text = global::a.ciu("ᒬᓘᓖᓙᓊᓗᓢᒣ");
			//
			// thirdCaptionLabel
			//
			this.thirdCaptionLabel.Font = new System.Drawing.Font(global::a.ciu("ᒽᓊᓑᓘᓖᓊ"), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.thirdCaptionLabel.Location = new System.Drawing.Point(6, 74);
			this.thirdCaptionLabel.Name = global::a.ciu("ᓕᓊᓋᓎᓕᒟ");
			this.thirdCaptionLabel.Size = new System.Drawing.Size(78, 14);
			this.thirdCaptionLabel.TabIndex = 34;
			this.thirdCaptionLabel.Text = global::a.ciu("ᒹᓛᓘᓍᓞᓌᓝᒉᒴᓎᓢᒣ");
			//
			// secondValueLabel
			//
			this.secondValueLabel.Font = new System.Drawing.Font(global::a.ciu("ᒽᓊᓑᓘᓖᓊ"), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.secondValueLabel.Location = new System.Drawing.Point(92, 51);
			this.secondValueLabel.Name = global::a.ciu("ᓕᓋᓕᒬᓘᓖᓙᓊᓗᓢ");
			this.secondValueLabel.Size = new System.Drawing.Size(230, 16);
			this.secondValueLabel.TabIndex = 37;
			//
			// thirdValueLabel
			//
			this.thirdValueLabel.Font = new System.Drawing.Font(global::a.ciu("ᒽᓊᓑᓘᓖᓊ"), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.thirdValueLabel.Location = new System.Drawing.Point(92, 74);
			this.thirdValueLabel.Name = global::a.ciu("ᓕᓋᓕᒹᓛᓘᓍᓞᓌᓝᒴᓎᓢ");
			this.thirdValueLabel.Size = new System.Drawing.Size(230, 16);
			this.thirdValueLabel.TabIndex = 36;
			//
			// registrationCaptionLabel
			//
			this.registrationCaptionLabel.Font = new System.Drawing.Font(global::a.ciu("ᒽᓊᓑᓘᓖᓊ"), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.registrationCaptionLabel.Location = new System.Drawing.Point(6, 6);
			this.registrationCaptionLabel.Name = global::a.ciu("ᓕᓊᓋᓎᓕᒢ");
			this.registrationCaptionLabel.Size = new System.Drawing.Size(166, 14);
			this.registrationCaptionLabel.TabIndex = 32;
			this.registrationCaptionLabel.Text = global::a.ciu("ᒽᓑᓒᓜᒉᒹᓛᓘᓍᓞᓌᓝᒉᓒᓜᒉᒵᓒᓌᓎᓗᓜᓎᓍᒉᒽᓘᒣ");
			//
			// JNSDM
			//
			this.AcceptButton = this.okButton;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ClientSize = new System.Drawing.Size(326, 288);
			this.Controls.Add(this.registrationPanel);
			this.Controls.Add(this.footerPanel);
			this.Controls.Add(this.messagePanel);
			this.Controls.Add(this.headerPanel);
			this.Font = new System.Drawing.Font(global::a.ciu("ᒿᓎᓛᓍᓊᓗᓊ"), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = global::a.ciu("ᒪᓋᓘᓞᓝᒫᓘᓡ");
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = global::a.ciu("ᒳᓊᓗᓞᓜᒉᒼᓢᓜᓝᓎᓖᓜ");
			this.TopMost = true;
			this.headerPanel.ResumeLayout(false);
			this.headerPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.headerPictureBox)).EndInit();
			this.messagePanel.ResumeLayout(false);
			this.footerPanel.ResumeLayout(false);
			this.registrationPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		protected override void OnLoad( System.EventArgs e )
		{
			base.OnLoad( e );
			// The version text is filled in at load time, so it is read when the dialog is shown
			// rather than when it is constructed.
			this.versionLabel.Text = Janus.Windows.GridEX.GridEX.GetGridEXVersionString();
		}

		internal void a( Janus.Windows.GridEX.GridEX grid )
		{
			// Read registration information from the local machine key.
			Microsoft.Win32.RegistryKey key;

			// Any failure here is swallowed and leaves the value labels empty. If the subkey is
			// missing, OpenSubKey returns null and the following line throws into the catch.
			try
			{
				key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey( global::a.ciu("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒳᓊᓗᓞᓜᒉᒼᓢᓜᓝᓎᓖᓜᓅᓀᓒᓗᓍᓘᓠᓜᒉᒯᓘᓛᓖᓜᒉᒬᓘᓗᓝᓛᓘᓕᓜᒉᒯᓘᓛᒉᒗᒷᓎᓝᓅᒰᓛᓒᓍᒮᓁᒉᓟᒜ"));
				firstValueLabel.Text = ( string )key.GetValue( global::a.ciu("ᒾᓜᓎᓛᒷᓊᓖᓎ"), global::a.ciu("") );
				secondValueLabel.Text = ( string )key.GetValue( global::a.ciu("ᒬᓘᓖᓙᓊᓗᓢ"), global::a.ciu("") );
				thirdValueLabel.Text = ( string )key.GetValue( global::a.ciu("ᒹᓛᓘᓍᓞᓌᓝᒴᓎᓢ"), global::a.ciu("") );
			}
			catch {}
			GridEXLicenseProvider.GridEXLicense license = grid.GetLicense();
			
			// With no license, the message panel is hidden. For example, the 288-pixel client
			// height loses the 75-pixel message panel and becomes 213. With a license, it loses
			// the 95-pixel registration panel and becomes 193.
			if( license == null )
			{
				this.messagePanel.Visible = false;
				this.registrationPanel.Visible = true;
				this.ClientSize = new System.Drawing.Size( this.ClientSize.Width, this.ClientSize.Height - this.messagePanel.Height );
			}
			else
			{
				this.messagePanel.Visible = true;
				this.messageLabel.Text = license.GetMessage();
				this.registrationPanel.Visible = false;
				this.ClientSize = new System.Drawing.Size( this.ClientSize.Width, this.ClientSize.Height - this.registrationPanel.Height );
			}

			this.ShowDialog();
			// A form shown with ShowDialog is hidden rather than disposed when it closes, so it is
			// disposed explicitly here.
			this.Dispose();
		}

		/// <summary>
		/// This overload shows the given text with the same layout as the licensed branch above.
		/// </summary>
		internal void a(string text)
		{
			messagePanel.Visible = true;
			messageLabel.Text = text;
			registrationPanel.Visible = false;
			ClientSize = new System.Drawing.Size( ClientSize.Width, ClientSize.Height - this.registrationPanel.Height );
			this.ShowDialog();
			this.Dispose();
		}

		private void OkButtonClick( object sender, System.EventArgs args )
		{
			// Close ends the modal loop. Because okButton is the AcceptButton, pressing Enter also
			// reaches this handler.
			Close();
		}
	}
	#endregion
}
