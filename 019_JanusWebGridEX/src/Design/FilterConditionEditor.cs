/*
 * Supplies the grid's filter-condition design editor by loading a designer assembly at run time
 * and creating its editor type through reflection, storing the result in the inherited editor
 * field.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Janus.Web.GridEX.Design
{
	/// <summary>
	/// Provides a FilterCondition editor.
	/// </summary>
	/// <exclude />
	[EditorBrowsable( EditorBrowsableState.Advanced )]
	public class FilterConditionEditor : Design.BaseEditor
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FilterConditionEditor"/> class.
		/// </summary>
		public FilterConditionEditor()
			: base()
		{
		}

		protected override void InitializeRemoteEditor()
		{
			try
			{
				string path = GridEXDesigner.GetDesignerAssembly();
				// When no designer assembly path is found, loading is skipped and editor is left
				// as it was.
				if ( path != "" )
				{
					System.Reflection.Assembly assembly = System.AppDomain.CurrentDomain.Load( GridEXHelper.JNSCU( path ) );
					// GetType returns null when the type name is absent; CreateInstance then
					// throws, and the catch below handles it.
					Type type = assembly.GetType( "Janus.Web.GridEX.Designer.Design.FilterConditionEditor" );
					editor = Activator.CreateInstance( type );

					if ( editor == null )
					{
						throw new InvalidOperationException( "No se pudo cargar una instancia del FilterEditorDialog" );
					}
				}
			}
			catch ( Exception ex )
			{
                // Any failure is only shown to the user and not rethrown.
                MessageBox.Show(ex.Message);
            }
		}
	}
}
