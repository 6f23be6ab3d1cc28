using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.EditControls
{
	/// <summary>
	/// Represents the base class of the stand-alone edit controls: a bordered control hosting a text box.
	/// </summary>
	[ToolboxItem(false)]
	public class EditBase : Control
	{
		private TextBox textBox;

		protected virtual TextBox DefaultEditControl
		{
			get { return new TextBox(); }
		}

		[Browsable(false)]
		public TextBox TextBox
		{
			get { return this.textBox; }
		}
	}
}
