using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Janus.Windows.GridEX;
using Xunit;

namespace Janus.Windows.GridEX.Tests
{
	// The design-time editors as a PropertyGrid opens them: the editor of a property shows its dialog, which the
	// user closes.
	public partial class GridEXTests
	{
		// The PropertyGrid's side of an edit: the property being edited and the service that shows the editor's
		// drop-down list, where the user picks an entry, and its dialog, which is shown and then closed with Cancel
		// as a user closes it.
		private class PropertyEdit : ITypeDescriptorContext, IWindowsFormsEditorService
		{
			private readonly object instance;
			private readonly PropertyDescriptor property;
			internal Form ShownDialog;
			internal int ShownDialogControls;
			internal int DropDownChoice = -1;

			internal PropertyEdit(object instance, string propertyName)
			{
				this.instance = instance;
				this.property = TypeDescriptor.GetProperties(instance)[propertyName];
			}

			internal object Edit()
			{
				UITypeEditor editor = (UITypeEditor)this.property.GetEditor(typeof(UITypeEditor));
				Assert.NotNull(editor);
				return editor.EditValue(this, this, this.property.GetValue(this.instance));
			}

			public IContainer Container { get { return null; } }
			public object Instance { get { return this.instance; } }
			public PropertyDescriptor PropertyDescriptor { get { return this.property; } }
			public void OnComponentChanged() { }
			public bool OnComponentChanging() { return true; }

			public object GetService(Type serviceType)
			{
				return serviceType == typeof(IWindowsFormsEditorService) ? this : null;
			}

			public void CloseDropDown() { }
			public void DropDownControl(Control control)
			{
				ListBox list = control as ListBox;
				if (list != null && this.DropDownChoice >= 0)
					list.SelectedIndex = this.DropDownChoice;
			}

			public DialogResult ShowDialog(Form dialog)
			{
				this.ShownDialog = dialog;
				dialog.Show();
				Application.DoEvents();
				this.ShownDialogControls = dialog.Controls.Count;
				dialog.Close();
				return DialogResult.Cancel;
			}
		}

		[Fact]
		public void TheFormatStyleEditorOfATableStyleShowsItsDialog()
		{
			GridEX grid = CreateBoundCustomers();
			PropertyEdit edit = new PropertyEdit(grid.RootTable, "RowFormatStyle");

			object value = edit.Edit();

			Assert.NotNull(edit.ShownDialog);
			Assert.True(edit.ShownDialogControls > 0);
			Assert.Same(grid.RootTable.RowFormatStyle, value);
		}

		[Fact]
		public void TheFilterConditionEditorOfATableShowsItsDialog()
		{
			GridEX grid = CreateBoundCustomers();
			PropertyEdit edit = new PropertyEdit(grid.RootTable, "FilterCondition");
			edit.DropDownChoice = 1;

			edit.Edit();

			Assert.NotNull(edit.ShownDialog);
			Assert.True(edit.ShownDialogControls > 0);
		}
	}
}
