/*
 * Creates the composite columns editor at design time by loading a designer assembly and
 * instantiating CompositeColumnsRemoteEditor from it through reflection, storing the object in the
 * inherited editor field.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace Janus.Web.GridEX.Design
{
	/// <exclude/>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class CompositeColumnsEditor : BaseEditor
	{
		public CompositeColumnsEditor()
		{
		}

		protected override void InitializeRemoteEditor()
		{
			try
			{
				string asmString = GridEXDesigner.GetDesignerAssembly();
				// An empty assembly name skips loading entirely, leaving editor unchanged and
				// showing no message.
				if (asmString != "")
				{
					Assembly asm = AppDomain.CurrentDomain.Load(GridEXHelper.GetAssemblyName(asmString));
					Type compositeType = asm.GetType("Janus.Web.GridEX.Design.CompositeColumnsRemoteEditor");
					editor = Activator.CreateInstance(
						compositeType,
						null);
					if (editor == null)
						throw new InvalidOperationException("Could not create an instance of Janus.Web.GridEX.Design.CompositeColumnsRemoteEditor");
				}
			}
			catch (Exception e)
			{
				// Load, type lookup and creation errors are shown to the user instead of being
				// rethrown.
				MessageBox.Show(e.Message);
			}
		}
	}
}
