/*
 * Opens the GroupsDesigner dialog on the edited ExplorerBar, then raises component-changing and
 * component-changed notifications for the bar with its Groups collection as the new value, so the
 * design surface records the edit. The incoming value is returned as is, since the dialog works on
 * the bar directly.
 */
namespace Janus.Windows.ExplorerBar.Design
{
	using System.Drawing.Design;
	using System.Windows.Forms.Design;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Windows.Forms;

	public class GroupEditor : UITypeEditor
	{
		private IWindowsFormsEditorService editorService = null;
		public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)		
		{
 
			if (context != null && context.Instance != null && provider != null)
			{				
				this.editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (this.editorService != null)
				{
					GroupsDesigner gc = new GroupsDesigner();
					// context.Instance must be an ExplorerBar; the cast throws for anything else.
					gc.ExplorerBar = (ExplorerBar)context.Instance;
					this.editorService.ShowDialog(gc);
					gc.Dispose();
					IComponentChangeService service = (IComponentChangeService)provider.GetService(typeof(IComponentChangeService) );
					if( service != null) 
					{
						PropertyDescriptor prop = TypeDescriptor.GetProperties(this)["test"];
						service.OnComponentChanging( context.Instance, prop );
						service.OnComponentChanged( context.Instance, prop, null, ((ExplorerBar)context.Instance).Groups );

					}
				}
			}
			return value;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
				return UITypeEditorEditStyle.Modal;
			return base.GetEditStyle(context);
		}
	}
}
