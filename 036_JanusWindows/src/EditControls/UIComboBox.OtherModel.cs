// OnDropHide of 036 UIComboBox.cs as the first commit holds it: on an accepted choice it also selects the text and
// focuses the edit box when a selectTextOnDrop setting, which no part has, is on; the built copy selects the text.
// The project leaves this file out of the build.
namespace Janus.Windows.EditControls
{
	public partial class UIComboBox
	{
		protected internal override void OnDropHide(bool cancel)
		{
			// The drop list is told first whether the choice is cancelled. A cancel restores text
			// and image from the still-selected item. An accept attaches the chosen item to Items,
			// makes it the selection (null clears it) and selects all the text when there is an
			// edit box.
			UIComboBoxDrop.AcceptChanges(cancel);
			if (cancel)
			{
				if (this.prevSelectedItem != null)
				{
					base.Text = this.prevSelectedItem.Text;
					if (this.prevSelectedItem.Image != null)
						base.setImage(this.prevSelectedItem.Image);
					else
					{
						base.setImageIndex(this.prevSelectedItem.ImageIndex);
						base.setImageKey(this.prevSelectedItem.ImageKey);
					}
				}
			}
			else
			{
				if (this.editBox != null && this.selectTextOnDrop)
				{
					this.Select(0, Text.Length);
					JNSCB.FocusControl(this.editBox);
				}
				if (this.UIComboBoxDrop.ChosenItem != null)
				{
					this.UIComboBoxDrop.ChosenItem.AttachTo(this.Items);
				}
				SelectedItem = this.UIComboBoxDrop.ChosenItem;
				if (this.editBox != null)
				{
					this.Select(0, Text.Length);
				}
			}
			base.OnDropHide(cancel);
		}
	}
}
