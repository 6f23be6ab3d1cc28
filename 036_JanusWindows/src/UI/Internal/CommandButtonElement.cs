using System.Windows.Forms;
using System.Drawing;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI;

namespace Janus.Windows.UI.Internal
{
	internal partial class CommandButtonElement : ButtonElement
	{
		/// <summary>
		/// Contains the <see cref="UICommandBar"/> that contains this element.
		/// </summary>
		public UICommandBar CommandBar = null;
		/// <summary>
		/// <see cref="UICommand"/> that this <see cref="CommandButtonElement"/> renders.
		/// </summary>
		public UICommand Command = null;
		public bool IsHot = false;
		/// <summary>
		/// Contains the Accessible Name of this element.
		/// </summary>
		private string accessibleName = "";
		/// <summary>
		/// Whether the Accessible Name of this element was changed (not the default).
		/// </summary>
		private bool accessibleNameChanged = false;
		/// <summary>
		/// The rectangle that is used for rendering the image.
		/// </summary>
		public System.Drawing.Rectangle ImageBounds = System.Drawing.Rectangle.Empty;
		/// <summary>
		/// The rectangle that is used for rendering the text.
		/// </summary>
		public System.Drawing.Rectangle TextBounds = System.Drawing.Rectangle.Empty;
		/// <summary>
		/// Whether the button should be rendered as Pressed.
		/// </summary>
		public bool IsPressed = false;
		/// <summary>
		/// Whether the button should be rendered as Selected.
		/// </summary>
		public bool IsSelected = false;
		/// <summary>
		/// Whether the text should not be rendered.
		/// </summary>
		public bool HideText = false;
		/// <summary>
		/// Contains the Accessible Role of this element.
		/// </summary>
		private AccessibleRole accessibleRole;

		/// <summary>
		/// The accessible object of this <see cref="CommandButtonElement"/>, created on first use.
		/// </summary>
		private AccessibleObject accessibleObject = null;
		
		public CommandButtonElement()
		{
		}

		public CommandButtonElement(UICommand command,string text)
		{
			this.Text = text;
			this.Command = command;
		}

		public override bool MouseDown
		{
			get
			{
				if(this.Command != null)
					return this.Command.cgm;
				else
					return this.mouseDown;
			}
			set
			{
				this.mouseDown = value;
				if(this.Command != null)
					this.Command.cgm = value;
			}
		}

		/// <exclude />
		public string AccessibleName
		{
			get{return this.accessibleName;}
			set{this.accessibleName = value;}
		}

		/// <exclude />
		public bool AccessibleNameChanged
		{
			get{return this.accessibleNameChanged;}
			set{this.accessibleNameChanged = value;}
		}
		
		/// <exclude />
		public bool HasImage
		{
			get
			{
				if(this.Image != null)
					return true;
				else if(this.Command.IsChecked)
					return true;
				else if(this.Command.p() != null)
					return true;
				else
					return false;
			}
		}
		
		/// <exclude />
		public AccessibleRole AccessibleRole
		{
			get{return this.accessibleRole;}
			set{this.accessibleRole = value;}
		}
	}
}
