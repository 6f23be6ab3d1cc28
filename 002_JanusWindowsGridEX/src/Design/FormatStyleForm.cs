/*
 * Modal dialog that lets the user either edit a standalone format style in a property grid or pick
 * one from a shared collection shown in a list box. The two radio buttons swap which of those
 * controls is visible. Their CheckedChanged handlers keep the grid bound to a style outside the
 * shared collection. Assign FormatStyles before calling SetFormatStyle, because SetFormatStyle
 * checks membership in that collection to choose the mode and list row. SelectedFormatStyle reads
 * the outcome after the dialog closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;


namespace Janus.Windows.GridEX.Design
{
	/// <summary>
	/// Dialog that edits a new format style or selects a shared one.
	/// </summary>
	internal class FormatStyleForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.RadioButton rbUseNew;
		private System.Windows.Forms.RadioButton rbUseExisting;
		private System.Windows.Forms.ListBox formatStyleList;
		private System.Windows.Forms.PropertyGrid propertyGrid;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Label noFormatStylesLabel;
		private System.Windows.Forms.Button cancelButton;
		private GridEXFormatStyleCollection formatStyles;
		private GridEXFormatStyle formatStyle;
		
		public FormatStyleForm()
		{
			InitializeComponent();
		}
		
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormatStyleForm));
			this.cancelButton = new System.Windows.Forms.Button();
			this.formatStyleList = new System.Windows.Forms.ListBox();
			this.okButton = new System.Windows.Forms.Button();
			this.propertyGrid = new System.Windows.Forms.PropertyGrid();
			this.rbUseExisting = new System.Windows.Forms.RadioButton();
			this.rbUseNew = new System.Windows.Forms.RadioButton();
			this.noFormatStylesLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(339, 245);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(80, 24);
			this.cancelButton.TabIndex = 5;
			this.cancelButton.Text = "Cancel";
			// 
			// formatStyleList
			// 
			this.formatStyleList.IntegralHeight = false;
			this.formatStyleList.Location = new System.Drawing.Point(9, 37);
			this.formatStyleList.Name = "formatStyleList";
			this.formatStyleList.Size = new System.Drawing.Size(409, 195);
			this.formatStyleList.TabIndex = 2;
			this.formatStyleList.Visible = false;
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(255, 245);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(80, 24);
			this.okButton.TabIndex = 4;
			this.okButton.Text = "OK";
			// 
			// propertyGrid
			// 
			this.propertyGrid.CommandsVisibleIfAvailable = true;
			this.propertyGrid.HelpVisible = false;
			this.propertyGrid.LargeButtons = false;
			this.propertyGrid.LineColor = System.Drawing.SystemColors.Control;
			this.propertyGrid.Location = new System.Drawing.Point(9, 37);
			this.propertyGrid.Name = "propertyGrid";
			this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			this.propertyGrid.Size = new System.Drawing.Size(409, 195);
			this.propertyGrid.TabIndex = 3;
			this.propertyGrid.Text = "Format Style Properties";
			this.propertyGrid.ToolbarVisible = false;
			this.propertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
			this.propertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// rbUseExisting
			// 
			this.rbUseExisting.Location = new System.Drawing.Point(175, 11);
			this.rbUseExisting.Name = "rbUseExisting";
			this.rbUseExisting.Size = new System.Drawing.Size(152, 20);
			this.rbUseExisting.TabIndex = 1;
			this.rbUseExisting.Text = "Shared format style:";
			this.rbUseExisting.CheckedChanged += new System.EventHandler(this.rbUseExisting_CheckedChanged);
			// 
			// rbUseNew
			// 
			this.rbUseNew.Checked = true;
			this.rbUseNew.Location = new System.Drawing.Point(16, 8);
			this.rbUseNew.Name = "rbUseNew";
			this.rbUseNew.Size = new System.Drawing.Size(152, 24);
			this.rbUseNew.TabIndex = 0;
			this.rbUseNew.TabStop = true;
			this.rbUseNew.Text = "New format style";
			this.rbUseNew.CheckedChanged += new System.EventHandler(this.rbUseNew_CheckedChanged);
			// 
			// noFormatStylesLabel
			// 
			this.noFormatStylesLabel.BackColor = System.Drawing.SystemColors.Window;
			this.noFormatStylesLabel.Location = new System.Drawing.Point(63, 53);
			this.noFormatStylesLabel.Name = "noFormatStylesLabel";
			this.noFormatStylesLabel.Size = new System.Drawing.Size(290, 31);
			this.noFormatStylesLabel.TabIndex = 6;
			this.noFormatStylesLabel.Text = "There are no existing, shared format styles for this GridEX component. Use new fo" +
				"rmat style.";
			this.noFormatStylesLabel.Visible = false;
			// 
			// FormatStyleForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(424, 274);
			this.Controls.Add(this.noFormatStylesLabel);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.rbUseExisting);
			this.Controls.Add(this.rbUseNew);
			this.Controls.Add(this.propertyGrid);
			this.Controls.Add(this.formatStyleList);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FormatStyleForm";
			this.Text = "Format Style Editor";
			this.ResumeLayout(false);

		}
		
		/// <summary>
		/// The shared format styles available for selection.
		/// </summary>
		internal GridEXFormatStyleCollection FormatStyles
		{
			get
			{
				return this.formatStyles;
			}
			set
			{
				this.formatStyles = value;
				// A null collection leaves the list's existing items as they were.
				if (this.formatStyles != null)
				{
					this.formatStyleList.Items.Clear();
					for (int i = 0; i < this.formatStyles.Count; i++)
					{
						GridEXFormatStyle fs = this.formatStyles[i];
						// Row i always corresponds to formatStyles[i], which SelectedFormatStyle
						// relies on when it maps the selected index back to a style.
						this.formatStyleList.Items.Add("Format style " + i + " (" + fs.Key + ")");
					}
				}
			}
		}

		/// <summary>
		/// Returns the selected format style.
		/// </summary>
		internal GridEXFormatStyle SelectedFormatStyle
		{
			get
			{
				if (this.rbUseNew.Checked)
					return this.formatStyle;
				else
				{
					// In shared mode with no collection or no selected row, the result falls
					// through to null.
					if (this.formatStyles != null && this.formatStyleList.SelectedIndex != -1)
					{
						return this.formatStyles[this.formatStyleList.SelectedIndex];
					}
				}
				
				return null;
			}
		}
		
		internal void SetFormatStyle(GridEXFormatStyle fs)
		{
			if (fs == null)
			{
				// A fresh style is created so the grid always has an object to edit.
				this.formatStyle = new GridEXFormatStyle();
				this.propertyGrid.SelectedObject = this.formatStyle;
				this.rbUseNew.Checked = true;
			}
			else
			{
				this.formatStyle = fs;
				
				if (this.formatStyles != null && this.formatStyles.Contains(fs))
				{
					// Checking this fires rbUseExisting_CheckedChanged, which hides the grid and
					// shows the list.
					this.rbUseExisting.Checked = true;
					
					if (this.formatStyles != null)
					{
						for (int i = 0; i < this.formatStyles.Count; i++)
						{
							// This compares references, so the row for this exact instance is
							// selected.
							if (this.formatStyles[i] == this.formatStyle)
							{
								this.formatStyleList.SelectedIndex = i;
								break;
							}
						}
					}
				}
				else
				{
					this.rbUseNew.Checked = true;
					this.propertyGrid.SelectedObject = this.formatStyle;
				}
			}
		}

		private void rbUseExisting_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.rbUseExisting.Checked)
			{
				this.propertyGrid.Visible = false;
				this.formatStyleList.Visible = true;
				if (this.formatStyleList.Items.Count == 0)
				{
					this.noFormatStylesLabel.Visible = true;
					// The label sits on top of the list's area, so it must be brought forward to
					// stay visible.
					this.noFormatStylesLabel.BringToFront();
				}
				else
					this.noFormatStylesLabel.Visible = false;
			}
		}

		private void rbUseNew_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.rbUseNew.Checked)
			{
				this.formatStyleList.Visible = false;
				
				// Editing in the grid must not alter a shared style. For example, opening with a
				// shared style and then switching to New gives a blank style to edit.
				if (this.formatStyles != null && this.formatStyles.Contains(this.formatStyle))
					this.formatStyle = new GridEXFormatStyle();
				this.propertyGrid.SelectedObject = this.formatStyle;
				this.propertyGrid.Visible = true;
				this.noFormatStylesLabel.Visible = false;
			}
		}
	}
}
