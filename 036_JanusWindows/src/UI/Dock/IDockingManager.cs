/*
 * Declares the docking contracts: a panel list that receives paired callbacks before (returning
 * bool) and after panels are added, removed or moved. It also declares a button owner asked to
 * invalidate a given button, and a docking child whose sizing bar can be erased or cancelled.
 */
using System;
using System.Windows.Forms;
using Janus.Windows.UI;
using Janus.Windows.UI.Dock;

namespace Janus.Windows.UI.Dock
{
	internal interface IUIPanelList
	{
		bool OnPanelAdd(UIPanelBase panel, int index);
		void OnPanelAdded(UIPanelBase panel);
		bool OnPanelRemove(UIPanelBase panel);
		void OnPanelRemoved(UIPanelBase panel);
		bool OnPanelMove(UIPanelBase panel, int index);
		void OnPanelMoved(UIPanelBase panel);
		UIPanelManager PanelManager { get; }
		UIPanelCollection Panels { get;}
        Guid Id { get; }
        void InvalidateLayout();
        /// <summary>
        /// Returns the layout info for the panel matching the given dock state.
        /// </summary>
        Internal.PanelInfo GetPanelInfo(PanelDockState dockState);
	}
}

namespace Janus.Windows.UI.Dock.Internal
{
	public interface IPanelButtonOwner
	{
		void Invalidate(object button);
	}

	internal interface IDockingChild
	{
		void EraseSizingBar();
		void CancelSizing();
		bool AllowCancelDrag { get;}
	}

	internal enum TabButtonType
	{
		ChildForm,
		ScrollLeft,
		ScrollRight,
		Close,
		ActiveFiles
	}
}
