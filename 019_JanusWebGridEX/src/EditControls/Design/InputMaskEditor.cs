using System;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Web.GridEX.Design;

namespace Janus.Web.GridEX.EditControls.Design
{
	/// <summary>
	/// Edits the input mask of a <see cref="MaskedEditBox"/> with the mask editor of the designer assembly.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class InputMaskEditor : BaseEditor
	{
		public InputMaskEditor() : base()
		{
		}

		protected override void InitializeRemoteEditor()
		{
			try
			{
				string assemblyFile = GridEXDesigner.GetDesignerAssembly();
				if (assemblyFile != "")
				{
					System.Reflection.Assembly remoteAssembly = AppDomain.CurrentDomain.Load(GridEXHelper.ToAssemblyName(assemblyFile));
					Type remoteType = remoteAssembly.GetType("Janus.Web.GridEX.Design.InputMaskEditor");
					editor = Activator.CreateInstance(remoteType, null);
					if (editor == null)
						throw new InvalidOperationException("Error loading remote editor");
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}
	}
}
