/*
 * Hides inherited appearance properties from the designer and the editor, and holds the panel
 * border color that border drawing falls back to.
 */
namespace Janus.Windows.UI.StatusBar
{
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Security.Permissions;
	
	/// <summary>
	/// Represents a container for panels that display information.
	/// </summary>
	public partial class UIStatusBar : System.Windows.Forms.Control, Janus.Windows.UI.Internal.IFormatStyleOwner, System.Windows.Forms.IMessageFilter
	{
		#region Hidden properties

		/// <summary>
		/// Still settable from code; only the property grid and IntelliSense hide it.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new Color BackColor 
		{
			get { return base.BackColor; }
			set { base.BackColor = value; }
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new string Text 
		{
			get { return base.Text; }
			set { base.Text = value; }
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new Image BackgroundImage 
		{
			get { return base.BackgroundImage; }
			set { base.BackgroundImage = value; }
		}

		/// <summary>
		/// Empty by default. It repaints through Invalidate directly rather than through
		/// InvalidatePanel.
		/// </summary>
		public Color PanelsBorderColor 
		{
			get { return this._borderColor; }
			set
			{
				if (this._borderColor != value)
				{
					this._borderColor = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// A panel's own BorderColor is used unless it is Color.Empty, in which case the
		/// control-wide PanelsBorderColor applies.
		/// </summary>
		private Color GetPanelBorderColor(UIStatusBarPanel panel)
		{
			if (panel.BorderColor.IsEmpty)
				return this.PanelsBorderColor;
			else
				return panel.BorderColor;
		}

		#endregion
	}
}
