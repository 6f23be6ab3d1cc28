using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Janus.Windows.GridEX.Design
{
	/// <summary>
	/// Drop-down editor of an image index or image key property of the grid or of a table (ImageIndex,
	/// ImageKey, ErrorImageIndex, ErrorImageKey): lists the images of the grid's ImageList with their picture,
	/// "(none)" (index -1, key ""), and for an index whose default is -2 (the error image) "(default)".
	/// </summary>
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class ImageIndexEditor : UITypeEditor
	{
		private IWindowsFormsEditorService editorService;
		private ImageList imageList;

		public ImageIndexEditor()
		{
		}

		private sealed class Item
		{
			internal readonly object Value;
			internal readonly int ImageIndex;
			private readonly string text;

			internal Item(object value, int imageIndex, string text)
			{
				this.Value = value;
				this.ImageIndex = imageIndex;
				this.text = text;
			}

			public override string ToString()
			{
				return this.text;
			}
		}

		internal static GridEX GetGridEX(object instance)
		{
			if (instance is GridEX)
			{
				return (GridEX)instance;
			}
			if (instance is GridEXTable)
			{
				return ((GridEXTable)instance).GridEX;
			}
			if (instance is GridEXColumn)
			{
				return ((GridEXColumn)instance).GridEX;
			}
			return null;
		}

		private static object GetOwner(ITypeDescriptorContext context)
		{
			object instance = context.Instance;
			if (instance is ICustomTypeDescriptor && context.PropertyDescriptor != null)
			{
				instance = ((ICustomTypeDescriptor)instance).GetPropertyOwner(context.PropertyDescriptor);
			}
			return instance;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.DropDown;
			}
			return base.GetEditStyle(context);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context == null || context.Instance == null || provider == null)
			{
				return value;
			}
			this.editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			GridEX grid = GetGridEX(GetOwner(context));
			if (this.editorService == null || grid == null)
			{
				return value;
			}
			this.imageList = grid.ImageList;
			bool byKey = (context.PropertyDescriptor != null && context.PropertyDescriptor.PropertyType == typeof(string))
				|| value is string;
			ListBox list = new ListBox();
			list.BorderStyle = System.Windows.Forms.BorderStyle.None;
			list.DrawMode = DrawMode.OwnerDrawFixed;
			list.ItemHeight = Math.Max(18, list.Font.Height + 4);
			list.DrawItem += new DrawItemEventHandler(this.OnDrawItem);
			list.MouseUp += new MouseEventHandler(this.OnListMouseUp);
			if (byKey)
			{
				list.Items.Add(new Item("", -1, "(none)"));
			}
			else
			{
				DefaultValueAttribute defaultValue = context.PropertyDescriptor == null ? null
					: (DefaultValueAttribute)context.PropertyDescriptor.Attributes[typeof(DefaultValueAttribute)];
				if (defaultValue != null && defaultValue.Value is int && (int)defaultValue.Value == -2)
				{
					list.Items.Add(new Item(-2, -1, "(default)"));
				}
				list.Items.Add(new Item(-1, -1, "(none)"));
			}
			if (this.imageList != null)
			{
				for (int i = 0; i < this.imageList.Images.Count; i++)
				{
					if (byKey)
					{
						string key = this.imageList.Images.Keys[i];
						if (!string.IsNullOrEmpty(key))
						{
							list.Items.Add(new Item(key, i, key));
						}
					}
					else
					{
						list.Items.Add(new Item(i, i, "Index " + i));
					}
				}
			}
			for (int i = 0; i < list.Items.Count; i++)
			{
				if (object.Equals(((Item)list.Items[i]).Value, value))
				{
					list.SelectedIndex = i;
					break;
				}
			}
			this.editorService.DropDownControl(list);
			if (list.SelectedItem != null)
			{
				value = ((Item)list.SelectedItem).Value;
			}
			list.Dispose();
			return value;
		}

		private void OnListMouseUp(object sender, MouseEventArgs e)
		{
			if (this.editorService != null)
			{
				this.editorService.CloseDropDown();
			}
		}

		private void OnDrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index < 0)
			{
				return;
			}
			ListBox list = (ListBox)sender;
			Item item = (Item)list.Items[e.Index];
			Rectangle imageBounds = new Rectangle(e.Bounds.Left + 1, e.Bounds.Top + 1, e.Bounds.Height - 2, e.Bounds.Height - 2);
			if (this.imageList != null && item.ImageIndex >= 0 && item.ImageIndex < this.imageList.Images.Count)
			{
				e.Graphics.DrawImage(this.imageList.Images[item.ImageIndex], imageBounds);
			}
			Rectangle textBounds = new Rectangle(imageBounds.Right + 3, e.Bounds.Top, Math.Max(0, e.Bounds.Right - imageBounds.Right - 3), e.Bounds.Height);
			TextRenderer.DrawText(e.Graphics, item.ToString(), e.Font, textBounds, e.ForeColor,
				TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return context != null && context.Instance != null && GetGridEX(GetOwner(context)) != null;
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			if (e.Context == null || e.Context.Instance == null)
			{
				return;
			}
			GridEX grid = GetGridEX(GetOwner(e.Context));
			ImageList images = grid == null ? null : grid.ImageList;
			if (images == null)
			{
				return;
			}
			int index = -1;
			if (e.Value is int)
			{
				index = (int)e.Value;
			}
			else if (e.Value is string && ((string)e.Value).Length > 0)
			{
				index = images.Images.IndexOfKey((string)e.Value);
			}
			if (index >= 0 && index < images.Images.Count)
			{
				e.Graphics.DrawImage(images.Images[index], e.Bounds);
			}
		}
	}
}
