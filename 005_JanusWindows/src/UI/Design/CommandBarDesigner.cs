/*
 * Design-time behavior for a command bar: the bar can't be moved, resized or drag-selected, and
 * its designer popup is hidden whenever the designer's selection changes. Initialize subscribes to
 * the selection service and Dispose unsubscribes, so the handler lasts only as long as the
 * designer. WndProc makes a left press select the bar itself and hands mouse presses, moves and
 * releases to the default window procedure instead of the base designer. It tells the bar when the
 * mouse leaves.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Collections;


namespace Janus.Windows.UI.Design
{
	public class CommandBarDesigner : System.Windows.Forms.Design.ControlDesigner
	{
		public CommandBarDesigner()
		{
		
		}

		/// <summary>
		/// None means no grab handles, so the bar can't be moved or resized on the design surface.
		/// </summary>
		public override System.Windows.Forms.Design.SelectionRules SelectionRules
		{
			get
			{
				return System.Windows.Forms.Design.SelectionRules.None;
			}
		}

		protected override bool EnableDragRect
		{
			get
			{
				return false;
			}
		}

		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize (component);
			// Turns off the designer's drag-and-drop handling for the bar. It runs after
			// base.Initialize, which sets up the control this applies to.
			EnableDragDrop(false);
			ISelectionService s = (ISelectionService)GetService(typeof(ISelectionService));
			if (s != null)
			{
				s.SelectionChanged+=new EventHandler(OnSelectionChanged);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				ISelectionService s = (ISelectionService)GetService(typeof(ISelectionService));
				if (s != null)
				{
					// A new delegate for the same method and target compares equal, so this
					// removes the handler added in Initialize.
					s.SelectionChanged-=new EventHandler(OnSelectionChanged);
				}
			}
			base.Dispose (disposing);
		}
		
		private void OnSelectionChanged(object sender, EventArgs e)
		{
			if (Control != null)
			{
				// The cast throws InvalidCastException if this designer is attached to a control
				// that isn't a UICommandBar.
				Janus.Windows.UI.CommandBars.UICommandBar dock = (Janus.Windows.UI.CommandBars.UICommandBar) Control;
				if(dock.designerPopup!=null)
				{
					dock.designerPopup.HidePopup();
				}
			}
		}

		private void OnActiveDesignerChanged(object sender, ActiveDesignerEventArgs e)
		{
			if (Control != null)
			{
				Janus.Windows.UI.CommandBars.UICommandBar dock = (Janus.Windows.UI.CommandBars.UICommandBar) Control;
				if(dock.designerPopup!=null)
				{
					dock.designerPopup.HidePopup();
				}
			}
		}

		const int WM_LBUTTONDOWN = 0x0201;
		const int WM_LBUTTONUP = 0x0202;
		const int WM_MOUSEMOVE = 0x0200;
		const int WM_MOUSELEAVE = 0x02A3;

		/// <summary>
		/// Selects the command bar on a left button press and passes the mouse
		/// messages to the control's default window procedure.
		/// </summary>
		/// <param name="msg">message</param>
		protected override void WndProc(ref System.Windows.Forms.Message msg)
		{
			switch (msg.Msg)
			{
				case WM_LBUTTONDOWN:
					// Replaces the whole selection with just the bar, then returns early so
					// base.WndProc never sees the press.
					ISelectionService s = (ISelectionService) GetService(typeof(ISelectionService));
					if (s != null)
					{
						ArrayList list = new ArrayList();
						list.Add(Control);
						s.SetSelectedComponents(list);
					}
					DefWndProc(ref msg);
					return;

				// Moves and releases also skip the base designer's mouse handling and reach the
				// control's own window procedure.
				case WM_MOUSEMOVE:
					DefWndProc(ref msg);
					return;

				case WM_LBUTTONUP:
					DefWndProc(ref msg);
					return;

				// Notifies the bar and then falls through to base.WndProc, unlike the other mouse
				// cases.
				case WM_MOUSELEAVE:
					Janus.Windows.UI.CommandBars.UICommandBar dock = (Janus.Windows.UI.CommandBars.UICommandBar) Control;
					dock.OnDesignerMouseLeave();
					break;
			}
			base.WndProc(ref msg);
		}
	}
}
