using System.Windows.Forms;
using System.Drawing;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI;

namespace Janus.Windows.UI.Internal
{
	internal class ButtonElement
	{
		/// <summary>
		/// Indicates whether this <see cref="ButtonElement"/> is visible.
		/// </summary>
		private bool visible = true;
		/// <summary>
		/// Indicates whether this <see cref="ButtonElement"/> is enabled.
		/// </summary>
		private bool enabled = true;
		/// <summary>
		/// Corresponding UI style.
		/// </summary>
		private UIFormatStyle formatStyle;
		/// <summary>
		/// Whether the button is hot.
		/// </summary>
		private bool hot;
		/// <summary>
		/// Collection of which <see cref="ButtonElement"/> belongs. 
		/// </summary>
		public ControlItemCollection OwnerCollection;
		/// <summary>
		/// Whether the mouse is down (with the left key).
		/// </summary>
		internal bool mouseDown;
		/// <summary>
		/// Whether the button is pushed.
		/// </summary>
		private bool pushed;
		/// <summary>
		/// The image of this element.
		/// </summary>
		public Image Image;
		public int GroupIndex = -1;
		/// <summary>
		/// The <see cref="System.Windows.Forms.Control"/> this field belongs to.
		/// </summary>
		public Control ParentControl;
		public bool MouseMovedOut;

		/// <exclude/>
		public System.Drawing.Rectangle ExtraBounds = System.Drawing.Rectangle.Empty;
		/// <exclude/>
		public System.Drawing.Rectangle ExtraBounds2 = System.Drawing.Rectangle.Empty;
		/// <summary>
		/// Contains the text of this <see cref="ButtonElement"/>.
		/// </summary>
		public string Text = "";
		public Rectangle Bounds = Rectangle.Empty;

		public ButtonElement()
		{
		}

		public ButtonElement(string text,Control parentControl)
		{
			this.ParentControl = parentControl;
			this.Text = text;
		}

		public ButtonElement(Control parentControl)
		{
			this.ParentControl = parentControl;
		}

		public ButtonElement(string text)
		{
			this.Text = text;
		}

		public ButtonElement(string text,System.Drawing.Rectangle bounds)
		{
			this.Text = text;
			this.Bounds = bounds;
		}
		
		/// <exclude/>
		public bool Visible
		{
			get{return this.visible;}
			set{this.visible = value;}
		}

		/// <exclude/>
		public bool Enabled
		{
			get{return this.enabled;}
			set
			{
				if(this.enabled != value)
				{
					this.enabled = value;
					if(this.OwnerCollection != null)
						this.OwnerCollection.a(this.Bounds);
				}
			}
		}

		/// <exclude/>
		public UIFormatStyle FormatStyle
		{
			get{return this.formatStyle;}
		}

		/// <exclude/>
		public bool Hot
		{
			get{return this.hot;}
			set
			{
				if(this.hot != value)
				{
					this.hot = value;
					if(this.OwnerCollection != null)
					{
						System.Drawing.Rectangle irect = this.Bounds;
						irect.Inflate(2,2);
						this.OwnerCollection.a(irect);
					}
					else if(this.ParentControl != null)
					{
						System.Drawing.Rectangle irect = this.Bounds;
						irect.Inflate(2,2);
						this.ParentControl.Invalidate(irect);
					}
				}
			}
		}

		/// <exclude/>
		public virtual bool MouseDown
		{
			get{return this.mouseDown;}
			set{this.mouseDown = value;}
		}

		/// <exclude/>
		public bool Pushed
		{
			get{return this.pushed;}
			set
			{
				if(this.pushed != value)
				{
					this.pushed = value;
					if(this.OwnerCollection != null)
						this.OwnerCollection.a(this.Bounds);
					else if(this.ParentControl != null)
						this.ParentControl.Invalidate(this.Bounds);
				}
			}
		}
	}
}
