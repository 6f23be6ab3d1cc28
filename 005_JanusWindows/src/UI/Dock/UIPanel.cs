// A docking panel. Its controls sit in its InnerContainer, below the caption.
using System;
using System.ComponentModel;

namespace Janus.Windows.UI.Dock
{
	public class UIPanel : UIPanelBase
	{
		private UIPanelInnerContainer _innerContainer;
		private PanelInnerAreaStyle _innerAreaStyle = PanelInnerAreaStyle.UseDefault;

		public UIPanel()
		{
			this.InnerContainer = new UIPanelInnerContainer();
		}

		public UIPanel(string text) : this()
		{
			this.Text = text;
		}

		/// <summary>
		/// The container of the panel's controls.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UIPanelInnerContainer InnerContainer
		{
			get { return _innerContainer; }
			set
			{
				if (_innerContainer == value)
					return;
				if (_innerContainer != null && _innerContainer.Parent == this)
					base.Controls.Remove(_innerContainer);
				_innerContainer = value;
				if (_innerContainer != null)
				{
					base.Controls.Add(_innerContainer);
					PlaceInnerContainer();
				}
			}
		}

		/// <summary>
		/// How the area behind the panel's controls is painted.
		/// </summary>
		[DefaultValue(PanelInnerAreaStyle.UseDefault)]
		public PanelInnerAreaStyle InnerAreaStyle
		{
			get { return _innerAreaStyle; }
			set
			{
				if (_innerAreaStyle != value)
				{
					_innerAreaStyle = value;
					if (_innerContainer != null)
						_innerContainer.Invalidate();
				}
			}
		}

		protected override void RefreshLayout()
		{
			base.RefreshLayout();
			PlaceInnerContainer();
		}

		// The container fills the area below the caption.
		private void PlaceInnerContainer()
		{
			if (_innerContainer == null || PanelManager == null || !base.Visible)
				return;
			System.Drawing.Rectangle bounds = GetClientRectangleWithoutCaption();
			if (bounds.Width < 0)
				bounds.Width = 0;
			if (bounds.Height < 0)
				bounds.Height = 0;
			_innerContainer.Bounds = bounds;
		}
	}
}
