/*
 * A design-time dialog picks a GridEX format style, either an entry from a collection shown in a
 * list box or a standalone custom style edited in a property grid. Set FormatStyles before
 * FormatStyle, so the setter can find and select a collection style in the already filled list.
 * The getter returns the custom style or the selected collection entry, and two radio-button
 * handlers swap which editor is visible.
 */
using System;
using Janus.Windows.GridEX;
using System.Windows.Forms;


namespace Janus.Windows.GridEX.Design
{
	internal class FormatStyleEditorForm : System.Windows.Forms.Form
	{
		private RadioButton customStyleRadioButton;
		private RadioButton collectionStyleRadioButton;
		private ListBox formatStylesListBox;
		private PropertyGrid propertyGrid;
		private Button okButton;
		private Label noStylesLabel;
		private Button cancelButton;
		private GridEXFormatStyleCollection formatStyles;
		private GridEXFormatStyle formatStyle;

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		internal GridEXFormatStyleCollection FormatStyles
		{
			get {return formatStyles;}
			set
			{
				formatStyles = value;
				if (formatStyles != null)
				{
					this.formatStylesListBox.Items.Clear();

					for (int i = 0; i < formatStyles.Count; i++)
					{
						GridEXFormatStyle fs = formatStyles[i];
						// Entries read like "FormatStyle[2] - key", so list index j equals
						// collection index j, which both FormatStyle accessors rely on.
						this.formatStylesListBox.Items.Add("FormatStyle[" + i + "] - " + fs.Key);
					}
				}
			}
		}

		internal GridEXFormatStyle FormatStyle
		{
			get 
			{
				if (customStyleRadioButton.Checked)
					return formatStyle;
				else if (formatStyles != null && formatStylesListBox.SelectedIndex != -1)
					return formatStyles[formatStylesListBox.SelectedIndex];
				else
					return null;
			}
			set
			{
				if (value == null)
				{
					// A null value starts a fresh custom style, so formatStyle is non-null when
					// the custom handler reads IsInFormatStyleCollection.
					formatStyle = new GridEXFormatStyle();
					propertyGrid.SelectedObject = formatStyle;
					customStyleRadioButton.Checked = true;
				}
				else
				{
					formatStyle = value;
					if (formatStyle.IsInFormatStyleCollection)
					{
						collectionStyleRadioButton.Checked = true;
						if (formatStyles != null)
						{
							for (int j = 0; j < formatStyles.Count; j++)
								if (formatStyles[j] == formatStyle)
								{
									formatStylesListBox.SelectedIndex = j;
									break;
								}
						}
					}
					else
					{
						customStyleRadioButton.Checked = true;
						propertyGrid.SelectedObject = formatStyle;
					}
				}
			}
		}

		private void RadioButtonCheckedChanged(object sender, EventArgs e)
		{
			if (collectionStyleRadioButton.Checked)
			{
				propertyGrid.Visible = false;
				formatStylesListBox.Visible = true;
				if (formatStylesListBox.Items.Count == 0)
				{
					// With an empty list, the label is shown on top of the list box.
					noStylesLabel.Visible = true;
					noStylesLabel.BringToFront();
					return;
				}

				noStylesLabel.Visible = false;
			}
		}

		private void RadioButton1CheckedChanged(object sender, EventArgs e)
		{
			if (customStyleRadioButton.Checked)
			{
				formatStylesListBox.Visible = false;
				// Collection styles are not edited in place: switching to custom swaps in a new
				// blank style.
				if (formatStyle.IsInFormatStyleCollection)
					formatStyle = new GridEXFormatStyle();
				propertyGrid.SelectedObject = formatStyle;
				propertyGrid.Visible = true;
				noStylesLabel.Visible = false;
			}
		}
	}
}
