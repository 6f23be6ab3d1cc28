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
		// drop-down list, where the user picks an entry, and its dialog, which is shown modally and then closed as a
		// user closes it.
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
				object value = null;
				CloseOnceShown(dialog => dialog == this.ShownDialog,
					delegate { value = editor.EditValue(this, this, this.property.GetValue(this.instance)); });
				return value;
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
				DialogResult result = dialog.ShowDialog();
				this.ShownDialogControls = dialog.Controls.Count;
				return result;
			}
		}

		// Runs open, which shows a dialog modally, and closes the dialog once shown, as a user closes its window (and
		// the trial notices that licensed controls show on the way); returns the dialog.
		private static Form CloseOnceShown(Func<Form, bool> isDialog, Action open)
		{
			Form shown = null;
			using (Timer timer = new Timer())
			{
				timer.Interval = 100;
				timer.Tick += delegate
				{
					foreach (Form candidate in new System.Collections.Generic.List<Form>(EnumerateForms()))
						if (isDialog(candidate) && candidate.Visible && shown == null)
							shown = candidate;
					if (shown == null)
					{
						CloseOpenNotices();
						return;
					}
					timer.Stop();
					shown.Close();
				};
				timer.Start();
				open();
			}
			Assert.NotNull(shown);
			return shown;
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
			Assert.True(edit.ShownDialog.IsDisposed);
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
			Assert.True(edit.ShownDialog.IsDisposed);
		}

		// The dialogs of an edit control's editor and of the grid designer's About verb (on a grid of a design surface,
		// as a form designer holds it), closed, are disposed: left to the finalizer, Mono could dispose one as the
		// program exits and abort the process.
		[Fact]
		public void TheDialogsOfAnEditorAndOfTheGridDesignerAreDisposedOnceClosed()
		{
			EditControls.ValueListUpDown upDown = null;
			ShowWithNoticesClosed(delegate { return upDown = new EditControls.ValueListUpDown(); }, delegate { return new GridEX(); });
			PropertyEdit edit = new PropertyEdit(upDown, "ValueList");
			edit.Edit();
			Assert.True(edit.ShownDialog.IsDisposed);
			using (DesignSurface surface = new DesignSurface(typeof(Form)))
			{
				IDesignerHost host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
				DesignerVerb about = ((ComponentDesigner)host.GetDesigner(host.CreateComponent(typeof(GridEX)))).Verbs[4];
				Assert.True(CloseOnceShown(dialog => dialog.GetType().Name == "JNSDM", about.Invoke).IsDisposed);
				host.RootComponent.Dispose();
			}
		}

		// The grid designer's Layout verb opens the layouts dialog on the grid; closed, it is disposed.
		[Fact]
		public void TheGridDesignersLayoutVerbOpensTheLayoutsDialog()
		{
			using (DesignSurface surface = new DesignSurface(typeof(Form)))
			{
				IDesignerHost host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
				Assert.True(CloseOnceShown(dialog => dialog.GetType().Name == "GridEXLayoutsDialog", delegate
					{ ((ComponentDesigner)host.GetDesigner(host.CreateComponent(typeof(GridEX)))).Verbs[0].Invoke(); }).IsDisposed);
				host.RootComponent.Dispose();
			}
		}

			[Fact]
		public void TheValueListDesignerListsTheItemsOfAColumnsValueList()
		{
			CreateShownGrid();
			GridEXValueListItemCollection list = new GridEXValueListItemCollection();
			list.Add(new GridEXValueListItem(1, "One"));
			list.Add(new GridEXValueListItem(2, "Two"));
			Type designerType = typeof(GridEX).Assembly.GetType("Janus.Windows.GridEX.Design.ValueListDesigner");
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate { CloseOpenNotices(); };
			timer.Start();
			Form designer = (Form)Activator.CreateInstance(designerType, true);
			string shownError = null;
			Application.ThreadException += delegate(object sender, System.Threading.ThreadExceptionEventArgs e) { shownError = e.Exception.ToString(); };
			designerType.GetMethod("SetValues", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
				.Invoke(designer, new object[] { list, typeof(int), null });
			GridEX grid = (GridEX)designerType.GetField("gridEX1", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(designer);
			designer.Show();
			Application.DoEvents();
			timer.Stop();
			timer.Dispose();

			Assert.Null(shownError);
			Assert.Equal(2, grid.RowCount);
			Assert.Equal(0, grid.RootTable.Columns["Value"].Position);
			Assert.Equal(1, grid.RootTable.Columns["Text"].Position);
			Assert.Equal("Two", grid.GetRow(1).Cells["Text"].Text);
			designer.Close();
		}

		// The verbs of the combos' designers on a design surface open the columns dialog and the drop-down designer,
		// which are disposed once closed.
		[Fact]
		public void TheCombosDesignerVerbsOpenTheirDialogs()
		{
			ShowWithNoticesClosed(delegate { return new EditControls.MultiColumnCombo(); }, delegate { return new EditControls.CheckedComboBox(); });
			using (DesignSurface surface = new DesignSurface(typeof(Form)))
			{
				IDesignerHost host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
				foreach (Type combo in new Type[] { typeof(EditControls.MultiColumnCombo), typeof(EditControls.CheckedComboBox) })
					foreach (DesignerVerb verb in ((ComponentDesigner)host.GetDesigner(host.CreateComponent(combo))).Verbs)
						Assert.True(CloseOnceShown(dialog => dialog.Modal && dialog.GetType().Name != "JNSDM", verb.Invoke).IsDisposed);
				host.RootComponent.Dispose();
			}
		}

		// A checked combo's drop-down designer, stepped through with Next to its values page and finished, stores the
		// value field picked there, or none for <not selected> (item 0).
		[Theory]
		[InlineData(0, "")]
		[InlineData(2, "Amount")]
		public void TheCheckedComboDesignerStoresTheValueFieldPicked(int field, string valueItemDataMember)
		{
			ShowWithNoticesClosed(delegate { return new EditControls.CheckedComboBox(); }, delegate { return new GridEX(); });
			using (DesignSurface surface = new DesignSurface(typeof(Form)))
			{
				IDesignerHost host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
				EditControls.CheckedComboBox combo = (EditControls.CheckedComboBox)host.CreateComponent(typeof(EditControls.CheckedComboBox));
				combo.DropDownList.SetDataBinding(CreateSales(), "");
				combo.DropDownList.RetrieveStructure();
				combo.ValuesDataSource = CreateSales();
				System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
				Func<Form, string, Control> control = (dialog, name) => (Control)dialog.GetType().GetField(name, flags).GetValue(dialog);
				CloseOnceShown(dialog =>
					{
						if (dialog.GetType().Name != "DropDownDesigner" || !dialog.Visible)
							return false;
						while (control(dialog, "button3").Enabled)
							((Button)control(dialog, "button3")).PerformClick();
						((ComboBox)control(dialog, "cbValueItemDataMember")).SelectedIndex = field;
						((Button)control(dialog, "button4")).PerformClick();
						return true;
					}, ((ComponentDesigner)host.GetDesigner(combo)).Verbs[1].Invoke);
				Assert.Equal(valueItemDataMember, combo.ValueItemDataMember);
				host.RootComponent.Dispose();
			}
		}

		// The value list designer's Replace Display Values box, checked and confirmed with OK, is stored in the list.
		[Fact]
		public void TheValueListDesignerStoresItsReplaceValuesBoxOnOk()
		{
			CreateShownGrid();
			GridEXValueListItemCollection list = new GridEXValueListItemCollection();
			list.Add(new GridEXValueListItem(1, "One"));
			list.ReplaceValues = false;
			Type designerType = typeof(GridEX).Assembly.GetType("Janus.Windows.GridEX.Design.ValueListDesigner");
			System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
			using (Form designer = (Form)Activator.CreateInstance(designerType, true))
			{
				designerType.GetMethod("SetValues", flags).Invoke(designer, new object[] { list, typeof(int), null });
				designer.Show();
				Application.DoEvents();
				((CheckBox)designerType.GetField("cbReplaceValues", flags).GetValue(designer)).Checked = true;
				((Button)designerType.GetField("button1", flags).GetValue(designer)).PerformClick();
			}
			Assert.True(list.ReplaceValues);
		}

		// On the grid designer's drop-downs page, a drop-down added and then cancelled in its designer is not left in
		// the grid's drop-downs.
		[Fact]
		public void ADropDownCancelledInItsDesignerIsNotAddedToTheGrid()
		{
			GridEX grid = CreateShownGrid();
			Type pageType = typeof(GridEX).Assembly.GetType("Janus.Windows.GridEX.Design.Designer.JNSFC");
			using (Control page = (Control)Activator.CreateInstance(pageType, true))
			{
				Array.Find(pageType.GetInterfaces(), type => type.Name == "IDesignerPage").GetProperty("SelectedObject").SetValue(page, grid.DropDowns);
				CloseOnceShown(dialog => dialog.GetType().Name == "DropDownDesigner", delegate
					{ pageType.GetMethod("ToolBarClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(page, null); });
			}
			Assert.Equal(0, grid.DropDowns.Count);
		}
	}
}
