/*
 * Design-time designer for a command bar that ties the bar's designer action list to the host's
 * selection service. Initialize subscribes to SelectionChanged and Dispose unsubscribes, and each
 * selection change resets the bar's action list. The bar cannot be moved, resized or drag-selected
 * in the designer. A left click selects it, and mouse leave asks the bar to refresh its
 * design-mode drawing.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Security.Permissions;
using Janus.Windows.UI.CommandBars;
using System.ComponentModel.Design;
using System.Windows.Forms.Design.Behavior ;

namespace Janus.Windows.UI.Design
{
	public partial class CommandBarDesigner : ControlDesigner
	{
		// Methods
		public CommandBarDesigner()
		{
		}

		/// <summary>
		/// The selection service is looked up again rather than kept in a field, so the handler
		/// added in Initialize is removed only if the service can still be reached at dispose time.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			ISelectionService service1 = (ISelectionService) this.GetService(typeof(ISelectionService));
			if (service1 != null)
			{
				service1.SelectionChanged -= new EventHandler(this.selectionService_SelectionChanged);
			}
			base.Dispose(disposing);
		}

		private void selectionService_SelectionChanged(object sender, EventArgs e)
		{
			if (this.Control != null)
			{
				// The cast assumes the designed control is a UICommandBar.
				UICommandBar bar = (UICommandBar) this.Control;
				if (bar.DesignerActionList != null)
				{
					bar.DesignerActionList.Reset();
				}
			}
		}
		
		  public override SelectionRules SelectionRules
		  {
		       get
		      {
			     return (SelectionRules.None);
		      }
		  }

		  protected override bool EnableDragRect
		  {
		       get
		     {
			   return false;
		     }
		  }

		  public override void Initialize(IComponent component)
		  {
		       base.Initialize(component);
		       // Drag-drop is turned off right after base initialization, matching the empty
		       // SelectionRules and the disabled drag rectangle.
		       EnableDragDrop(false);
		       ISelectionService service1 = (ISelectionService) this.GetService(typeof(ISelectionService));
		       if (service1 != null)
		        {
			      service1.SelectionChanged += new EventHandler(this.selectionService_SelectionChanged);
		        }
		  }

  	      protected override void WndProc(ref Message msg)
  	      {
    	      // Left-button down makes the bar the single selected component and then goes to
    	      // DefWndProc, so the control itself still gets the click. Mouse move and button up
    	      // also bypass the base designer's mouse handling this way.
    	      switch (msg.Msg)
    	      {
                   // WM_LBUTTONDOWN
                    case 0x0201 :
				         ISelectionService service1 = (ISelectionService) this.GetService(typeof(ISelectionService));
				         if (service1 != null)
				         {
					         ArrayList list1 = new ArrayList();
						     list1.Add(this.Control);
						     service1.SetSelectedComponents(list1);
				         }
			             DefWndProc(ref msg);
			            return;
                 // WM_MOUSEFIRST
                     case 0x0200:
			            DefWndProc(ref msg);
			            return;
	             // WM_LBUTTONUP
			         case 0x0202 :
			            DefWndProc(ref msg);
			            return;
			     // WM_MOUSELEAVE
			         case 0x02A3 :
			         {
				          // After the refresh, the mouse-leave message falls through to the base
				          // designer's processing.
				          UICommandBar commandBar = (UICommandBar) this.Control;
				          commandBar.RefreshDesignMode();
			          break;
			         }
		          }
		        base.WndProc(ref msg);
	          }
            }
        }
