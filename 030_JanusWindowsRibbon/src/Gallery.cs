using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.Ribbon.Design;
using Janus.Windows.UI.CommandBars;
using ContentAlignment = System.Drawing.ContentAlignment;
using TextImageRelation = System.Windows.Forms.TextImageRelation;


#pragma warning disable 0108
#pragma warning disable 1591

namespace Janus.Windows.Ribbon
{
	[Designer("Janus.Windows.Ribbon.Design.CommandDesigner, Janus.Windows.Ribbon.Design, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf")]
	public class Gallery : DropDownCommand
	{
		/// <summary>
		/// Event identifier for the <see cref="SelectedItem"/> changed event.
		/// </summary>
		private static readonly object SelectedItemChangedKey = new object();
		private GalleryItemCollection _galleryItems;
		private int _minGalleryColumns;
		private int _maxGalleryRows;
		private ContentAlignment _itemsAlignment;
		private ContentAlignment _itemsImageAlignment;
		private TextImageRelation _itemsTextImageRelation;
		private int _maxGalleryColumns;
		private int _minGalleryRows;

		internal int previousCurrentItemRow = -1;
		private bool allowResizeColumns;
		private ImageList _imageList;
		private Size _imageSize;
		private Color _itemsBackColor;
		private CommandStyle _itemsStyle;
		private GalleryItem _selectedItem;
		private int _itemsHeight;
		private int _itemsWidth;

		/// <summary>
		/// Creates a new instance of the Gallery class.
		/// </summary>
		public Gallery()
		{
		}

		/// <summary>
		/// Creates a new instance of the Gallery class.
		/// </summary>
		/// <param name="key">The identifier key for the Gallery.</param>
		public Gallery(string key)
			: base(key)
		{
		}

		/// <summary>
		/// Creates a new instance of the Gallery class.
		/// </summary>
		/// <param name="key">The identifier key for the Gallery.</param>
		/// <param name="text">The text of the Gallery</param>
		public Gallery(string key, string text)
			: this(key, text, -1)
		{
		}

		/// <summary>
		/// Creates a new instance of the Gallery class.
		/// </summary>
		/// <param name="key">The identifier key for the Gallery.</param>
		/// <param name="text">The text of the Gallery</param>
		/// <param name="imageIndex">The image index for the Gallery.</param>
		public Gallery(string key, string text, int imageIndex)
			: base(key)
		{
			Key = key;
			Text = text;
			ImageIndex = imageIndex;
		}

		internal override void InitializeFields()
		{
			base.InitializeFields();
			this._galleryItems = new GalleryItemCollection(this);
			this._minGalleryColumns = -1;
			this._minGalleryRows = -1;
			this._itemsAlignment = ContentAlignment.MiddleLeft;
			this._itemsImageAlignment = ContentAlignment.MiddleLeft;
			this._itemsTextImageRelation = TextImageRelation.ImageBeforeText;
			this._superTipSettings = new SuperTipSettings();
			this._superTipSettings.ImageListProvider = this;
			this._maxGalleryColumns = -1;
			this._maxGalleryRows = -1;
			this._itemsHeight = -1;
			this._itemsWidth = -1;
			_itemsStyle = CommandStyle.ImageAndText;
		}

		/// <summary>
		/// Releases the resources used by the gallery.
		/// </summary>
		/// <param name="disposing">True to release both managed and unmanaged resources; False to release only managed resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this._galleryItems != null)
				{
					for (int i = 0; i < this._galleryItems.Count; i++)
					{
						CommandBase cmd = this._galleryItems[i];
						cmd.SetParentCommand(null);
						cmd.CommandsOwner = null;
						cmd.Dispose();
					}
				}

			}
			base.Dispose(disposing);
		}

		private void HandleErrors()
		{
		}

		public override System.ComponentModel.ISite Site
		{
			get
			{
				return base.Site;
			}
			set
			{
				base.Site = value;
				HandleErrors();
			}
		}

		internal override CommandType CommandType
		{
			get
			{
				return Janus.Windows.Ribbon.CommandType.Gallery;
			}
		}

		/// <summary>
		/// Indicates the collection of items in the gallery.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Browsable(false)
		]
		public GalleryItemCollection GalleryItems
		{
			get
			{
				return this._galleryItems;
			}
		}

		/// <summary>
		/// Indicates the ImageList assigned to the items in the Gallery. Each item can indicate its own ImageKey or ImageIndex to use from this ImageList.
		/// </summary>
		[
		Localizable(true),
		DefaultValue(null),
		Description("The ImageList that contains the Images to use for the gallery items.")
		]
		public ImageList ImageList
		{
			get
			{
				return this._imageList;
			}
			set
			{
				if (this._imageList != value)
				{
					this._imageList = value;
					this.RefreshParent("ImageList");
				}
			}
		}

		/// <summary>
		/// Determines the size of the image in the items.
		/// </summary>
		[
		Description("Determines the size of the image in the items."),
		Localizable(true)
		]
		public Size ImageSize
		{
			get
			{
				return this._imageSize;
			}
			set
			{
				if (this._imageSize != value)
				{
					this._imageSize = value;

					this.RefreshParent("ImageSize");
				}
			}
		}

		/// <summary>
		/// Represents the default background color for the items.
		/// </summary>
		[
		Description("Represents the default background color for the items.")
		]
		public Color ItemsBackColor
		{
			get
			{
				return this._itemsBackColor;
			}

			set
			{
				if (this._itemsBackColor != value)
				{
					this._itemsBackColor = value;
					this.UpdateParent();
				}
			}
		}

		/// <summary>
		/// Represents the default style of the items in the gallery.
		/// </summary>
		[
		DefaultValue(CommandStyle.ImageAndText),
		Description("Represents the default style of the items in the gallery.")
		]
		public CommandStyle ItemsStyle
		{
			get
			{
				return this._itemsStyle;
			}

			set
			{
				if (this._itemsStyle != value)
				{
					_itemsStyle = value;

					this.RefreshParent("ItemsStyle");
				}
			}
		}

		/// <summary>
		/// The GalleryItem object currently selected. By default, this property is null.
		/// </summary>
		[
		Browsable(false),
		DefaultValue(null),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Description("The GalleryItem object currently selected.")
		]
		public GalleryItem SelectedItem
		{
			get
			{
				return this._selectedItem;
			}

			set
			{
				if (this._selectedItem != value)
				{
					if (this._selectedItem != null)
						this._selectedItem.isSelected = false;

					this._selectedItem = value;

					if (this._selectedItem != null)
						this._selectedItem.isSelected = true;

					this.UpdateParent();
					this.OnSelectedItemChanged(EventArgs.Empty);

					// The gallery's SelectedItemChanged (above) is the selection event.
				}
			}
		}

		/// <summary>
		/// Indicates whether the user can resize the width of the gallery's menu window
		/// </summary>
		[Description("Indicates whether the user can resize the width of the gallery's menu window"),
		DefaultValue(false)]
		public bool AllowResizeColumns
		{
			get
			{
				return this.allowResizeColumns;
			}

			set
			{
				if (this.allowResizeColumns != value)
				{
					this.allowResizeColumns = value;
					this.RefreshParent("AllowResizeColumns");
				}
			}
		}

		/// <summary>
		/// Represents the minimum allowed columns in the gallery's menu window.
		/// </summary>
		[
		DefaultValue(-1),
		Description("Represents the minimum allowed rows in the gallery's menu window.")
		]
		public int MinGalleryColumns
		{
			get
			{
				return this._minGalleryColumns;
			}

			set
			{
				if (this._minGalleryColumns != value)
				{
					this._minGalleryColumns = value;
					this.RefreshParent("MinGalleryColumns");
				}
			}
		}

		/// <summary>
		/// Represents the maximum allowed rows in the gallery's menu window.
		/// </summary>
		[
		Description("Represents the maximum allowed rows in the gallery's menu window."),
		DefaultValue(-1)
		]
		public int MaxGalleryRows
		{
			get
			{
				return this._maxGalleryRows;
			}

			set
			{
				if (this._maxGalleryRows != value)
				{
					this._maxGalleryRows = value;
					this.RefreshParent("MaxGalleryRows");
				}
			}
		}

		/// <summary>
		/// Indicates the width of the items in the gallery
		/// </summary>
		[Description("Indicates the width of the items in the gallery"),
		DefaultValue(-1)]
		public int ItemsWidth
		{
			get { return this._itemsWidth; }
			set
			{
				if (this._itemsWidth != value)
				{
					this._itemsWidth = value;
					this.RefreshParent("ItemsWidth");
				}
			}
		}

		/// <summary>
		/// Indicates the height of the items in the gallery
		/// </summary>
		[Description("Indicates the height of the items in the gallery"),
		DefaultValue(-1)
		]
		public int ItemsHeight
		{
			get { return this._itemsHeight; }
			set
			{
				if (this._itemsHeight != value)
				{
					this._itemsHeight = value;
					this.RefreshParent("ItemsHeight");
				}
			}
		}

		/// <summary>
		/// Indicates the position of item´s text and image relative to each other.
		/// </summary>
		[Description("Indicates the position of item´s text and image relative to each other."),
		DefaultValue(TextImageRelation.ImageBeforeText)]
		public TextImageRelation ItemsTextImageRelation
		{
			get
			{
				return this._itemsTextImageRelation;
			}

			set
			{
				if (!Enum.IsDefined(typeof(TextImageRelation), value))
					throw new InvalidEnumArgumentException();

				if (this._itemsTextImageRelation != value)
				{
					this._itemsTextImageRelation = value;
					this.RefreshParent("ItemsTextImageRelation");
				}
			}
		}

		/// <summary>
		/// Determines the alignment of the text on the items.
		/// </summary>
		[
		DefaultValue(ContentAlignment.MiddleLeft),
		Description("Determines the alignment of the text on the items.")
		]
		public ContentAlignment ItemsTextAlignment
		{
			get
			{
				return this._itemsAlignment;
			}

			set
			{
				if (!Enum.IsDefined(typeof(ContentAlignment), value))
					throw new InvalidEnumArgumentException();

				if (this._itemsAlignment != value)
				{
					this._itemsAlignment = value;
					this.RefreshParent("ItemsTextAlignment");
				}
			}
		}

		/// <summary>
		/// Determines the alignment of the image on the items.
		/// </summary>
		[
		DefaultValue(ContentAlignment.MiddleLeft),
		Description("Determines the alignment of the image on the items.")
		]
		public ContentAlignment ItemsImageAlignment
		{
			get
			{
				return this._itemsImageAlignment;
			}

			set
			{
				if (!Enum.IsDefined(typeof(ContentAlignment), value))
					throw new InvalidEnumArgumentException();

				if (this._itemsImageAlignment != value)
				{
					this._itemsImageAlignment = value;
					this.RefreshParent("ItemsImageAlignment");
				}
			}
		}

		/// <summary>
		/// Represents the maximum allowed columns in the gallery's menu window.
		/// </summary>
		[
		DefaultValue(-1),
		Description("Represents the maximum allowed columns in the gallery's menu window.")
		]
		public int MaxGalleryColumns
		{
			get
			{
				return this._maxGalleryColumns;
			}

			set
			{
				if (this._maxGalleryColumns != value)
				{
					this._maxGalleryColumns = value;
					this.RefreshParent("MaxGalleryColumns");
				}
			}
		}

		/// <summary>
		/// Represents the minimum allowed rows in the gallery's menu window.
		/// </summary>
		[
		DefaultValue(-1),
		Description("Represents the minimum allowed rows in the gallery's menu window.")
		]
		public int MinGalleryRows
		{
			get
			{
				return this._minGalleryRows;
			}

			set
			{
				if (this._minGalleryRows != value)
				{
					this._minGalleryRows = value;
					this.RefreshParent("MinGalleryRows");
				}
			}
		}

		/// <summary>
		/// Clones an existing object creating a new instance.
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			Gallery c = new Gallery();
			c.AllowDropDownResize = AllowDropDownResize;
			c.allowResizeColumns = allowResizeColumns;
			c.DropDownStyle = DropDownStyle;
			c._maxGalleryColumns = _maxGalleryColumns;
			c.commands = Commands.Clone(c);
			c.CommandsSizeStyle = CommandsSizeStyle;
			c.Description = Description;
			c.Enabled = Enabled;
			c._galleryItems = _galleryItems.CloneFor(c);
			c.Icon = Icon;
			c.Image = Image;
			c.ItemsImageAlignment = ItemsImageAlignment;
			c.ImageIndex = ImageIndex;
			c.ItemsHeight = ItemsHeight;
			c.ItemsWidth = ItemsWidth;
			c._itemsStyle = _itemsStyle;
			c._itemsBackColor = _itemsBackColor;
			c._imageList = _imageList;
			c._imageSize = _imageSize;
			c.Key = Key;
			c.KeyTip = KeyTip;
			c.LargeIcon = LargeIcon;
			c.LargeImage = LargeImage;
			c.LargeImageIndex = LargeImageIndex;
			c.MaxDropDownItems = MaxDropDownItems;
			c._minGalleryColumns = _minGalleryColumns;
			c.MaxGalleryRows = _maxGalleryRows;
			c._minGalleryRows = _minGalleryRows;
			c.Shortcut = this.Shortcut;
			c.SizeStyle = this.SizeStyle;
			c.Style = this.Style;
			c.AllowAddToQuickAccessBar = AllowAddToQuickAccessBar;
			if (this._superTipSettings != null)
			{
				c._superTipSettings = this._superTipSettings.Clone();
				c._superTipSettings.ImageListProvider = c;
			}
			c.Tag = Tag;
			c.Text = this.Text;
			c.ItemsTextAlignment = ItemsTextAlignment;
			c.ItemsTextImageRelation = ItemsTextImageRelation;
			c.Visible = Visible;

			return c;
		}

		internal override void Serialize(JanusLayoutWriter writer)
		{
			base.Serialize(writer);
			if (this.allowResizeColumns)
				writer.AddValue("AllowResizeColumns", this.allowResizeColumns);
			if (this._galleryItems.Count > 0)
				writer.AddValue("GalleryItems", this._galleryItems);
			if (!this._itemsBackColor.IsEmpty)
				writer.AddValue("ItemsBackColor", this._itemsBackColor);
			if (this._itemsStyle != CommandStyle.ImageAndText)
				writer.AddValue("ItemsStyle", this._itemsStyle);
			if (this._itemsHeight != -1)
				writer.AddValue("ItemsHeight", this._itemsHeight);
			if (this._itemsImageAlignment != ContentAlignment.MiddleLeft)
				writer.AddValue("ItemsImageAlignment", this._itemsImageAlignment);
			if (this._itemsAlignment != ContentAlignment.MiddleLeft)
				writer.AddValue("ItemsTextAlignment", this._itemsAlignment);
			if (this._itemsTextImageRelation != TextImageRelation.ImageBeforeText)
				writer.AddValue("ItemsTextImageRelation", this._itemsTextImageRelation);
			if (this._itemsWidth != -1)
				writer.AddValue("ItemsWidth", this._itemsWidth);
			if (this._maxGalleryColumns != -1)
				writer.AddValue("MaxGalleryColumns", this._maxGalleryColumns);
			if (this._maxGalleryRows != -1)
				writer.AddValue("MaxGalleryRows", this._maxGalleryRows);
			if (this._minGalleryColumns != -1)
				writer.AddValue("MinGalleryColumns", this._minGalleryColumns);

			if (this._minGalleryRows != -1)
				writer.AddValue("MinGalleryRows", this._minGalleryRows);
		}

		internal override void Deserialize(JanusLayoutReader reader)
		{
			base.Deserialize(reader);
			this.allowResizeColumns = (bool)JanusLayoutReader.GetPropertyValue(reader, "AllowResizeColumns", typeof(bool), false);
			this._itemsHeight = (int)JanusLayoutReader.GetPropertyValue(reader, "ItemsHeight", typeof(int), -1);
			this._itemsImageAlignment = (ContentAlignment)JanusLayoutReader.GetPropertyValue(reader, "ItemsImageAlignment", typeof(ContentAlignment), ContentAlignment.MiddleLeft);
			this._itemsAlignment = (ContentAlignment)JanusLayoutReader.GetPropertyValue(reader, "ItemsTextAlignment", typeof(ContentAlignment), ContentAlignment.MiddleLeft);
			this._itemsTextImageRelation = (TextImageRelation)JanusLayoutReader.GetPropertyValue(reader, "ItemsTextImageRelation", typeof(TextImageRelation), TextImageRelation.ImageBeforeText);
			this._itemsWidth = (int)JanusLayoutReader.GetPropertyValue(reader, "ItemsWidth", typeof(int), -1);
			this._maxGalleryColumns = (int)JanusLayoutReader.GetPropertyValue(reader, "MaxGalleryColumns", typeof(int), -1);
			this._maxGalleryRows = (int)JanusLayoutReader.GetPropertyValue(reader, "MaxGalleryRows", typeof(int), -1);
			this._minGalleryColumns = (int)JanusLayoutReader.GetPropertyValue(reader, "MinGalleryColumns", typeof(int), -1);
			this._minGalleryRows = (int)JanusLayoutReader.GetPropertyValue(reader, "MinGalleryRows", typeof(int), -1);
			this._itemsStyle = (CommandStyle)JanusLayoutReader.GetPropertyValue(reader, "ItemsStyle", typeof(CommandStyle), CommandStyle.ImageAndText);
			this._itemsBackColor = (Color)JanusLayoutReader.GetPropertyValue(reader, "ItemsBackColor", typeof(Color), Color.Empty);
			DeserializeCommands(reader);
		}

		internal override void CommandDisposed(CommandBase cmd)
		{
			base.CommandDisposed(cmd);
			if (cmd is GalleryItem && this._galleryItems.Contains(cmd as GalleryItem))
				GalleryItems.Remove(cmd as GalleryItem);
		}

		private void DeserializeCommands(JanusLayoutReader reader)
		{
			PropertyValue item = reader["GalleryItems"];
			if (item != null)
			{
				item.DeserializeObject(this._galleryItems);
			}
			else
			{
				for (int i = 0; i < this._galleryItems.Count; i--, i++)
					this._galleryItems[i].Dispose();
			}

			foreach (GalleryItem c in this._galleryItems)
			{
				if (c.IsSelected)
				{
					SelectedItem = c;
					return;
				}
			}
			SelectedItem = null;
		}

		/// <summary>
		/// Gets the minimum number of columns when determining the width of the Drop-Down area in the gallery.
		/// </summary>
		internal int MinColumns
		{
			get
			{
				if (this._minGalleryColumns <= 0)
					return 1;
				return this._minGalleryColumns;
			}
		}

		/// <summary>
		/// Gets the minimum number of rows when determining the height of the Drop-Down area in the gallery.
		/// </summary>
		internal int MinRows
		{
			get
			{
				if (this._minGalleryRows <= 0)
					return 1;
				return this._minGalleryRows;
			}
		}

		/// <summary>
		/// Indicates when a different <see cref="SelectedItem"/> has been selected.
		/// </summary>
		[Description("Event fired when the SelectedItem property has changed.")]
		public event EventHandler SelectedItemChanged
		{
			add { this.Events.AddHandler(SelectedItemChangedKey, value); }
			remove { this.Events.RemoveHandler(SelectedItemChangedKey, value); }
		}

		/// <summary>
		/// Raises the <see cref="SelectedItemChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> containing the event data.</param>
		protected virtual void OnSelectedItemChanged(EventArgs e)
		{
			EventHandler eh = this.Events[SelectedItemChangedKey] as EventHandler;
			if (eh != null)
				eh(this, e);
		}
	}
}
