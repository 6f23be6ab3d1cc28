/*
 * Creates, at design time, a color editor from a separate designer assembly by reflection and
 * stores it in the inherited editor field. Any failure while loading is caught and its message
 * shown in a message box instead of being passed to the caller.
 */
namespace Janus.Web.GridEX.Design {
	using System;
	using System.Reflection;
	using System.ComponentModel;
	using System.Windows.Forms;

	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class ColorEditor : BaseEditor {
		public ColorEditor() : base() {
		}

        protected override void InitializeRemoteEditor(){
			try{
				string Assembly = GridEXDesigner.GetDesignerAssembly();
				// An empty assembly name skips loading, so editor keeps its earlier value.
				if ( Assembly!= "" ){
					System.Reflection.Assembly remoteAssembly = System.AppDomain.CurrentDomain.Load ( GridEXHelper.ToAssemblyName( Assembly) );
					System.Type remoteType = remoteAssembly.GetType("Janus.Web.GridEX.Designer.Design.ColorEditor");
					editor = System.Activator.CreateInstance ( remoteType, null );
					if ( editor == null ){
						throw new InvalidOperationException ("Error loading remote editor");
					}
				}
            }catch (Exception ex){
				System.Windows.Forms.MessageBox.Show ( ex.Message );
			}
		}

	}
}
