// A control that holds one child control and scrolls it when the child is larger than the pager; the
// designer picks the child from the form's controls with ControlEditor.
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Janus.Windows.UI.Design;

namespace Janus.Windows.UI.Dock
{
	public class UIPager : ScrollableControl
	{
		private Control _childControl;

		public UIPager()
		{
			this.AutoScroll = true;
		}

		/// <summary>
		/// The control the pager holds; setting it takes the previous one out of the pager.
		/// </summary>
		[Editor(typeof(ControlEditor), typeof(UITypeEditor)), DefaultValue(null)]
		public Control ChildControl
		{
			get { return this._childControl; }
			set
			{
				if (this._childControl == value)
					return;
				if (this._childControl != null && this._childControl.Parent == this)
					this.Controls.Remove(this._childControl);
				this._childControl = value;
				if (value != null)
				{
					value.Location = System.Drawing.Point.Empty;
					this.Controls.Add(value);
				}
			}
		}
	}
}
