using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;

namespace Janus.Web.GridEX.Design
{
	/// <summary>
	/// The base of the property editors whose editing is done by an editor of the designer assembly: a subclass
	/// creates that editor in InitializeRemoteEditor, and the value is edited through its EditValue.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class BaseEditor : UITypeEditor
	{
		/// <summary>
		/// The editor loaded from the designer assembly; null when it could not be loaded.
		/// </summary>
		protected object editor;

		protected BaseEditor()
		{
			InitializeRemoteEditor();
		}

		/// <summary>
		/// Loads the editor from the designer assembly into <see cref="editor"/>.
		/// </summary>
		protected abstract void InitializeRemoteEditor();

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			UITypeEditor typeEditor = editor as UITypeEditor;
			if (typeEditor != null)
				return typeEditor.GetEditStyle(context);
			return editor != null ? UITypeEditorEditStyle.Modal : UITypeEditorEditStyle.None;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (editor == null)
				return value;
			UITypeEditor typeEditor = editor as UITypeEditor;
			if (typeEditor != null)
				return typeEditor.EditValue(context, provider, value);
			MethodInfo method = editor.GetType().GetMethod("EditValue", new Type[] { typeof(ITypeDescriptorContext), typeof(IServiceProvider), typeof(object) });
			if (method == null)
				return value;
			return method.Invoke(editor, new object[] { context, provider, value });
		}
	}
}
