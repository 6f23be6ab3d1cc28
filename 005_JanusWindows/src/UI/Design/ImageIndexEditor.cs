// The editors of an edit control's image index and image key (UIButton and the other buttons): both pick from
// the ImageList property of the edited control.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Janus.Windows.UI.Design
{
	/// <summary>
	/// Picks an image index from the ImageList of the edited control (or of the owners the small image editor knows).
	/// </summary>
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class ImageIndexEditor : SmallImageIndexEditor
	{
		protected override bool HasImageList(object instance)
		{
			return base.HasImageList(instance) || ImageKeyEditor.FindImageList(instance) != null;
		}

		protected override ImageList GetImageList(object instance)
		{
			if (base.HasImageList(instance))
				return base.GetImageList(instance);
			return ImageKeyEditor.FindImageList(instance);
		}
	}

	/// <summary>
	/// Picks an image key from the ImageList of the edited control: a drop-down list of "(none)" and the keys.
	/// </summary>
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class ImageKeyEditor : UITypeEditor
	{
		private IWindowsFormsEditorService editorService;

		// The ImageList property of the instance, if it has one.
		internal static ImageList FindImageList(object instance)
		{
			if (instance == null)
				return null;
			PropertyDescriptor property = TypeDescriptor.GetProperties(instance)["ImageList"];
			if (property == null || !typeof(ImageList).IsAssignableFrom(property.PropertyType))
				return null;
			return (ImageList)property.GetValue(instance);
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
				return UITypeEditorEditStyle.DropDown;
			return base.GetEditStyle(context);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context == null || context.Instance == null || provider == null)
				return value;
			editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (editorService == null)
				return value;
			object instance = context.Instance is ICustomTypeDescriptor
				? ((ICustomTypeDescriptor)context.Instance).GetPropertyOwner(context.PropertyDescriptor)
				: context.Instance;
			ImageList images = FindImageList(instance);
			using (ListBox list = new ListBox())
			{
				list.BorderStyle = System.Windows.Forms.BorderStyle.None;
				list.Items.Add("(none)");
				if (images != null)
				{
					foreach (string key in images.Images.Keys)
						list.Items.Add(key);
				}
				string current = value as string;
				int index = string.IsNullOrEmpty(current) ? 0 : list.Items.IndexOf(current);
				list.SelectedIndex = index < 0 ? 0 : index;
				list.MouseUp += new MouseEventHandler(OnListMouseUp);
				editorService.DropDownControl(list);
				return list.SelectedIndex <= 0 ? string.Empty : (string)list.SelectedItem;
			}
		}

		private void OnListMouseUp(object sender, MouseEventArgs e)
		{
			if (editorService != null)
				editorService.CloseDropDown();
		}
	}
}
