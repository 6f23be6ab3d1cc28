/*
 * Holds the state of one panel button belonging to an IPanelButtonOwner: its panel, bounds,
 * highlight, selected and pressed flags, image, tool tip and task pane group name. Setters that
 * change appearance call Invalidate, which asks the owner to repaint this button. State combines
 * the flags into one ButtonState for drawing.
 */
#pragma warning disable 1591

namespace Janus.Windows.UI.Dock.Internal
{
	using Janus.Windows.UI;
	using Janus.Windows.UI.Dock;
	using Janus.Windows.UI.Internal;
	using System.Drawing;
	using System.Windows.Forms;
	
	/// <exclude/>
	internal class JNSBF
	{
		private UIPanelBase panel;
		
		private IPanelButtonOwner owner;
		
		private System.Drawing.Rectangle bounds;
		
		private bool highlight;
		
		private bool selected;
		
		private bool pressed;
		
		private string toolTipText;
		
		private Janus.Windows.UI.Internal.JNSCI image;
		
		internal bool isVisible;
		
		internal bool isEnabled;
		
		private string taskPaneGroupName;
		
		
		/// <summary>
		/// Both strings start empty, and the button starts visible and enabled.
		/// </summary>
		internal JNSBF(IPanelButtonOwner owner, UIPanelBase panel)
		{
			this.panel = panel;
			this.owner = owner;
			this.toolTipText = "";
			this.taskPaneGroupName = "";
			this.isVisible = true;
			this.isEnabled = true;
		}
		
		internal UIPanelBase Panel
		{
			get
			{
				return this.panel;
			}
		}
		
		internal System.Drawing.Rectangle Rectangle
		{
			get
			{
				return this.bounds;
			}
			set
			{
				this.bounds = value;
			}
		}
		
		/// <summary>
		/// Priority: highlight with selected gives Pressed, and highlight alone gives Hot.
		/// Otherwise pressed gives Pressed, selected gives Selected, and anything else is Normal.
		/// So a highlighted, unselected button that is also pressed reports Hot, not Pressed.
		/// </summary>
		internal Janus.Windows.UI.Dock.ButtonState State
		{
			get
			{
				Janus.Windows.UI.Dock.ButtonState state = Janus.Windows.UI.Dock.ButtonState.Normal;
				if ((this.highlight && this.selected))
				{
					state = Janus.Windows.UI.Dock.ButtonState.Pressed;
				}
				else
				{
					if (this.highlight)
					{
						state = Janus.Windows.UI.Dock.ButtonState.Hot;
					}
					else
					{
						if (this.pressed)
						{
							state = Janus.Windows.UI.Dock.ButtonState.Pressed;
						}
						else
						{
							if (this.selected)
							{
								state = Janus.Windows.UI.Dock.ButtonState.Selected;
							}
						}
					}
				}
				return state;
			}
		}
		
		internal void Invalidate()
		{
			// With no owner, nothing is repainted.
			if ((this.owner != null))
			{
				this.owner.Invalidate(this);
			}
		}
		
		internal bool Highlight
		{
			get
			{
				return this.highlight;
			}
			set
			{
				if ((this.highlight != value))
				{
					this.highlight = value;
					this.Invalidate();
				}
			}
		}
		
		internal bool Selected
		{
			get
			{
				return this.selected;
			}
			set
			{
				if ((this.selected != value))
				{
					this.selected = value;
					this.Invalidate();
				}
			}
		}
		
		internal bool Pressed
		{
			get
			{
				return this.pressed;
			}
			set
			{
				if ((this.pressed != value))
				{
					this.pressed = value;
					this.Invalidate();
				}
			}
		}
		
		internal Janus.Windows.UI.Internal.JNSCI Image
		{
			get
			{
				return this.image;
			}
			set
			{
				// Unlike the other setters, Image invalidates even when the same image is assigned
				// again.
				this.image = value;
				this.Invalidate();
			}
		}
		
		internal string ToolTipText
		{
			get
			{
				return this.toolTipText;
			}
			set
			{
				// Null becomes empty so the getter never returns null. A repaint happens only on a
				// real change.
				if ((value == null))
				{
					value = "";
				}
				if ((this.toolTipText != value))
				{
					this.toolTipText = value;
					this.Invalidate();
				}
			}
		}
		
		internal string TaskPaneGroupName
		{
			get
			{
				return this.taskPaneGroupName;
			}
			set
			{
				// Null is stored as empty, and no Invalidate call is made here.
				if ((value == null))
				{
					value = "";
				}
				this.taskPaneGroupName = value;
			}
		}
	}
}
