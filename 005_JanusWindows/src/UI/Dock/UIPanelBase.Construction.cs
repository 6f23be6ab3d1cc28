// A new panel: its own styles (owned by the panel, which repaints when they change), no caption height,
// size limits or info text of its own, docked, and a new Id, which also keys its docked and floating areas.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock
{
	public abstract partial class UIPanelBase
	{
		protected UIPanelBase()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
			_tabStateStyles = new UIStateStyles(this);
			_captionDockFormatStyle = new UIFormatStyle(this);
			_captionFormatStyle = new UIFormatStyle(this);
			_infoTextFormatStyle = new UIFormatStyle(this);
			_captionHeight = -1;
			_minimumSize = new Size(-1, -1);
			_maximumSize = new Size(-1, -1);
			_infoText = "";
			_dockState = PanelDockState.Docked;
			this.Id = Guid.NewGuid();
		}
	}
}
