/*
 * Represents one group of a button bar: its header text, images, alignment, view mode, enabled and
 * visible flags, its items, container settings and format styles, and it writes or reads all of
 * these as an XML layout. Property setters store the new value and, when it changed, ask the
 * owning collection to redo the layout. Header values go through RefreshHeaders, image and view
 * values through RefreshIfSelected, and item styles through RefreshItems. The group reaches its
 * bar only through the collection field, so while it is detached these refreshes do nothing.
 * Serialize leaves out each value equal to the default that Deserialize supplies for a missing
 * key, so a round trip restores it.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Windows.Forms;

using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.ButtonBar
{
	[TypeConverter(typeof(ButtonBarGroupConverter)), DefaultProperty("Text"), DesignerSerializer("Janus.Windows.ButtonBar.Design.ButtonBarGroupSerializer, Janus.Windows.ButtonBar.Design, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf", "System.ComponentModel.Design.Serialization.CodeDomSerializer, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
	public partial class ButtonBarGroup : IFormatStyleOwner, IJanusXmlLayoutsSupport
	{
		/// <summary>
		/// Owning collection, or null while the group belongs to none; the refresh methods,
		/// ButtonBar, Visible, Container, ContainerControl and Selected all reach the bar through
		/// it.
		/// </summary>
		internal ButtonBarGroupCollection collection;
		private Cursor cursor;
		private object tag;
		private string tagString = "";
		/// <summary>
		/// Position reported by Index; this class only reads it and never assigns it.
		/// </summary>
		internal int index;
		private AccessibleObject accessibilityObject;
		private string accessibleName;
		private string accessibleDescription;
		/// <summary>
		/// Default is not itself reported: EffectiveAccessibleRole turns it into OutlineItem.
		/// </summary>
		private AccessibleRole accessibleRole = AccessibleRole.Default;
		private Alignment textAlignment;
		private Alignment imageAlignment;
		internal ItemState state;
		/// <summary>
		/// Also serves as the layout identifier, and is written to a layout only when non-empty.
		/// </summary>
		private string key = string.Empty;
		private ButtonBarView view = ButtonBarView.LargeIcons;
		/// <summary>
		/// Header rectangle assigned through HeaderRectangle; Bounds and HeaderHeight are read-only
		/// views of it.
		/// </summary>
		private Rectangle headerBounds;
		private bool enabled = true;
		private bool visible = true;
		private ButtonBarItemCollection items;
		private Icon icon;
		private Image image;
		/// <summary>
		/// -1 means no image-list index. Each index field pairs with a key field, and the public
		/// setter of one clears the other, so after a setter runs only one of the pair is in
		/// effect.
		/// </summary>
		private int focusImageIndex = -1;
		private string focusImageKey = "";
		private string disabledImageKey = "";
		private int disabledImageIndex = -1;
		private int imageIndex = -1;
		private string imageKey = "";
		private string text = "";
		private string toolTipText = "";
		private bool selected;
		private Image backgroundImage;
		private ImageDrawMode backgroundImageDrawMode;
		/// <summary>
		/// Backing flag of Container; saved in a layout under the name Container.
		/// </summary>
		internal bool isContainer;
		private ButtonBarContainerControl containerControl;
		/// <summary>
		/// Built lazily by FormatStyle; the constructor reads FormatStyle and ItemsFormatStyle, so
		/// both exist once a group is constructed.
		/// </summary>
		private ButtonBarFormatStyle formatStyle;
		private ButtonBarStateStyles stateStyles;
		private ButtonBarFormatStyle itemsFormatStyle;
		private ButtonBarStateStyles itemsStateStyles;
		/// <summary>
		/// Built lazily by BackgroundFormatStyle and may stay null until first read, which
		/// ShouldSerializeBackgroundFormatStyle treats as nothing to save.
		/// </summary>
		private ButtonBarFormatStyle backgroundFormatStyle;

		/// <summary>
		/// The layout identifier is the group's key, so an empty key gives an empty identifier.
		/// </summary>
		string IJanusXmlLayoutsSupport.Identifier
		{
			get { return this.key; }
		}

		/// <summary>
		/// The group is written as a single object, not a collection, so it has no collection
		/// element name either.
		/// </summary>
		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return false; }
		}

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get { return null; }
		}


		/// <summary>
		/// Resets the style before reading it, so any value the layout does not mention returns to
		/// its default instead of keeping the value held before loading.
		/// </summary>
		private void  Layouts_DeserializeObject(JanusLayoutReader info, string key,
			ButtonBarFormatStyle style)
		{
			style.Reset();
			info.DeserializeObject(key, style);
		}

		/// <summary>
		/// Each GetPropertyValue call supplies the default that Serialize leaves out, so an absent
		/// key yields that default; for example, a group saved with ImageIndex -1 has no ImageIndex
		/// entry and reads back -1.
		/// </summary>
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			this.backgroundImage = (Image)JanusLayoutReader.GetPropertyValue(info, "BackgroundImage", typeof(Image), null);
			this.backgroundImageDrawMode = (ImageDrawMode)JanusLayoutReader.GetPropertyValue(info, "BackgroundImageDrawMode", typeof(ImageDrawMode), ImageDrawMode.Stretched);
			// Assigned through the Container property rather than the field, so an attached group
			// also notifies its collection through onAddContainerGroup when the value changes.
			this.Container = (bool)JanusLayoutReader.GetPropertyValue(info, "Container", typeof(bool), false);
			this.cursor = (Cursor)JanusLayoutReader.GetPropertyValue(info, "Cursor", typeof(Cursor), null);
			this.disabledImageIndex = (int)JanusLayoutReader.GetPropertyValue(info, "DisabledImageIndex", typeof(int), -1);
			this.disabledImageKey = (string)JanusLayoutReader.GetPropertyValue(info, "DisabledImageKey", typeof(string), "");
			this.enabled = (bool)JanusLayoutReader.GetPropertyValue(info, "Enabled", typeof(bool), true);
			this.focusImageIndex = (int)JanusLayoutReader.GetPropertyValue(info, "FocusImageIndex", typeof(int), -1);
			this.focusImageKey = (string)JanusLayoutReader.GetPropertyValue(info, "FocusImageKey", typeof(string), "");
			// Both state-style objects are reset before they are filled, so a state the layout
			// leaves out ends at its default.
			this.itemsStateStyles.Reset();
			this.stateStyles.Reset();
			info.DeserializeObject("ItemsFormatStyle", this.itemsStateStyles);
			info.DeserializeObject("FormatStyle", this.stateStyles);
			// The nested FormatStyle.FormatStyle entry, when present, is read into the FormatStyle
			// object held by StateStyles; ItemsFormatStyle.FormatStyle is read the same way into
			// ItemsStateStyles.
			PropertyValue pv = info["FormatStyle.FormatStyle"];
			if (pv != null)
			{
				pv.DeserializeObject(this.stateStyles.FormatStyle);
			}
			pv = info["ItemsFormatStyle.FormatStyle"];
			if (pv != null)
			{
				pv.DeserializeObject(this.itemsStateStyles.FormatStyle);
			}
			this.Layouts_DeserializeObject(info, "BackgroundFormatStyle", this.BackgroundFormatStyle);
			this.icon = (Icon)JanusLayoutReader.GetPropertyValue(info, "Icon", typeof(Icon), null);
			this.image = (Image)JanusLayoutReader.GetPropertyValue(info, "Image", typeof(Image), null);
			this.imageAlignment = (Alignment)JanusLayoutReader.GetPropertyValue(info, "ImageAlignment", typeof(Alignment), Alignment.Near);
			this.imageIndex = (int)JanusLayoutReader.GetPropertyValue(info, "ImageIndex", typeof(int), -1);
			this.imageKey = (string)JanusLayoutReader.GetPropertyValue(info, "ImageKey", typeof(string), "");
			// Items are always replaced by a new empty collection owned by this group and then
			// filled from the Items entry if there is one; a layout without Items leaves the group
			// empty.
			PropertyValue pvArray = info["Items"];
			this.items = new ButtonBarItemCollection(this);
			if (pvArray != null)
			{
				pvArray.DeserializeObject(this.items);
			}
			this.key = (string)JanusLayoutReader.GetPropertyValue(info, "Key", typeof(string), "");
			this.selected = (bool)JanusLayoutReader.GetPropertyValue(info, "Selected", typeof(bool), false);
			// Tag is stored as text, with an optional Tag.Type entry holding the full type name.
			// With a type name the text is converted to that type, and if resolving or converting
			// throws, the raw text becomes the tag. Without a type name the text itself becomes
			// the tag, and with no Tag entry the tag is null.
			string strValue = (string)JanusLayoutReader.GetPropertyValue(info, "Tag", typeof(string), null);
			if (strValue != null)
			{
				string valueTypeName = (string)JanusLayoutReader.GetPropertyValue(info, "Tag" + ".Type", typeof(string), null);
				if (valueTypeName != null)
				{
					try
					{
						Type valueType = Type.GetType(valueTypeName);
						tag = PropertyValue.ConvertValue(strValue, valueType);
					}
					catch
					{
						tag = strValue;
					}
				}
				else
				{
					this.tag = strValue;
				}
			}
			else
			{
				this.tag = null;
			}
			this.tagString = (string)JanusLayoutReader.GetPropertyValue(info, "TagString", typeof(string), "");
			this.text = (string)JanusLayoutReader.GetPropertyValue(info, "Text", typeof(string), "");
			this.textAlignment = (Alignment)JanusLayoutReader.GetPropertyValue(info, "TextAlignment", typeof(Alignment), Alignment.Near);
			this.toolTipText = (string)JanusLayoutReader.GetPropertyValue(info, "ToolTipText", typeof(string), "");
			this.view = (ButtonBarView)JanusLayoutReader.GetPropertyValue(info, "View", typeof(ButtonBarView), ButtonBarView.LargeIcons);
			this.visible = (bool)JanusLayoutReader.GetPropertyValue(info, "Visible", typeof(bool), true);
		}

		/// <summary>
		/// Writes only values that differ from their defaults, so a group left at its defaults
		/// yields an almost empty entry; Items and each style object are written only when they
		/// hold something to save.
		/// </summary>
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			if (this.backgroundImage != null)
			{
				info.AddValue("BackgroundImage", this.backgroundImage);
			}
			if (this.backgroundImageDrawMode != ImageDrawMode.Stretched)
			{
				info.AddValue("BackgroundImageDrawMode", this.backgroundImageDrawMode);
			}
			if (this.isContainer)
			{
				info.AddValue("Container", this.isContainer);
			}
			if (cursor != null)
			{
				info.AddValue("Cursor", this.cursor);
			}
			if (disabledImageIndex != -1)
			{
				info.AddValue("DisabledImageIndex", this.disabledImageIndex);
			}
			if (disabledImageKey.Length > 0)
			{
				info.AddValue("DisabledImageKey", this.disabledImageKey);
			}
			if (this.enabled != true)
			{
				info.AddValue("Enabled", this.enabled);
			}
			if (focusImageIndex != -1)
			{
				info.AddValue("FocusImageIndex", this.focusImageIndex);
			}
			if (focusImageKey.Length > 0)
			{
				info.AddValue("FocusImageKey", this.focusImageKey);
			}
			if (this.icon != null)
			{
				info.AddValue("Icon", this.icon);
			}
			if (this.image != null)
			{
				info.AddValue("Image", this.image);
			}
			if (this.imageAlignment != Alignment.Near)
			{
				info.AddValue("ImageAlignment", this.imageAlignment);
			}
			if (imageIndex != -1)
			{
				info.AddValue("ImageIndex", this.imageIndex);
			}
			if (imageKey.Length > 0)
			{
				info.AddValue("ImageKey", this.imageKey);
			}
			// An empty item collection is skipped; Deserialize still gives the group a fresh empty
			// collection.
			if (this.items.Count > 0)
			{
				info.AddValue("Items", this.items);
			}
			// ShouldSerialize on each state-style object decides whether any state differs from
			// its default.
			if (itemsStateStyles.ShouldSerialize())
			{
				info.AddValue("ItemsFormatStyle", itemsStateStyles);
			}
			if (stateStyles.ShouldSerialize())
			{
				info.AddValue("FormatStyle", this.stateStyles);
			}
			// Going through ShouldSerializeBackgroundFormatStyle skips a background style that was
			// never created, without creating it just to check.
			if (ShouldSerializeBackgroundFormatStyle())
			{
				info.AddValue("BackgroundFormatStyle", backgroundFormatStyle);
			}

			if (key != "")
			{
				info.AddValue("Key", key);
			}
			if (this.selected != false)
			{
				info.AddValue("Selected", selected);
			}
			// Enum tags write Tag.Type with the full type name beside the value; any other
			// non-string tag gets Tag.Type through the else branch; a string tag writes only Tag.
			// Deserialize uses Tag.Type to convert the text back, and plain text needs no
			// conversion.
			if (this.tag != null)
			{
				if (this.tag.GetType().IsEnum)
				{
					info.AddValue("Tag" + ".Type", this.tag.GetType().FullName);
				}
				// ENUM.
				if (this.tag.GetType().IsEnum)
					info.AddValue("Tag", this.tag);
				else
				{
					if (this.tag.GetType() != typeof(string))
					{
						info.AddValue("Tag" + ".Type", this.tag.GetType().FullName);
					}
					info.AddValue("Tag", this.tag);
				}
			}
			if (this.tagString != "")
			{
				info.AddValue("TagString", this.tagString);
			}
			if (this.text != "")
			{
				info.AddValue("Text", this.text);
			}
			// Near is the value left out, matching the default Deserialize uses; a group still at
			// the constructor's Center therefore writes TextAlignment.
			if (this.textAlignment != Alignment.Near)
			{
				info.AddValue("TextAlignment", this.textAlignment);
			}
			if (this.toolTipText != "")
			{
				info.AddValue("ToolTipText", this.toolTipText);
			}
			if (this.view != ButtonBarView.LargeIcons)
			{
				info.AddValue("View", view);
			}
			if (this.visible != true)
			{
				info.AddValue("Visible", this.visible);
			}
		}

		/// <summary>
		/// Same as ButtonBarGroup(string) with empty header text.
		/// </summary>
		public ButtonBarGroup() : this("")
		{
		}

		/// <summary>
		/// Creates the item collection owned by this group and both state-style objects. Reading
		/// FormatStyle and ItemsFormatStyle here builds those lazy styles, so each state-style
		/// object wraps an existing format style from the start.
		/// </summary>
		public ButtonBarGroup(string text)
		{
			this.text = text;
			this.items = new ButtonBarItemCollection(this);
			this.textAlignment = Alignment.Center;
			this.stateStyles = new ButtonBarStateStyles(this, this.FormatStyle, null, null);
			this.itemsStateStyles = new ButtonBarStateStyles(this, this.ItemsFormatStyle, null, null);
		}


		/// <summary>
		/// Raises OnSelectedGroupChanged only when this group is the bar's SelectedGroup, because
		/// only the selected group's contents are on display; it returns quietly when detached or
		/// when the collection has no bar.
		/// </summary>
		internal void RefreshIfSelected()
		{
			if (collection != null && collection.getBar() != null && this == collection.getBar().SelectedGroup)
			{
				collection.OnSelectedGroupChanged();
			}
		}

		/// <summary>
		/// Relays out the selected group's items through the collection; a detached group does
		/// nothing.
		/// </summary>
		internal void RefreshItems()
		{
			if (collection != null)
			{
				collection.RelayoutSelectedItems();
			}
		}

		/// <summary>
		/// Relays out the group headers through the collection; a detached group does nothing.
		/// </summary>
		internal void RefreshHeaders()
		{
			if (collection != null)
			{
				collection.RelayoutHeaders();
			}
		}

		/// <summary>
		/// Shallow copy: text, images, tag and the style objects are references shared with the
		/// original. The clone gets its own empty item collection, no owning collection and the
		/// same container control, so items are not copied and the clone starts detached.
		/// </summary>
		internal ButtonBarGroup Clone()
		{
			ButtonBarGroup clone = (ButtonBarGroup)this.MemberwiseClone();
			clone.items = new ButtonBarItemCollection(clone);
			clone.collection = null;
			clone.containerControl = this.containerControl;

			return clone;
		}

		#region Public Members

		[Localizable(true)]
		[DefaultValue(null)]
		[Description("The cursor that is displayed when the mouse pointer is over the group.")]
		public Cursor Cursor
		{
			get { return this.cursor; }
			set { this.cursor = value; }
		}

		[Description("An object that contains data to associate with the ButtonBarGroup.")]
		[Browsable(false)]
		[DefaultValue(null)]
		public object Tag
		{
			// Saved in layouts as text plus an optional type name, as traced in Serialize and
			// Deserialize.
			get { return this.tag; }
			set { this.tag = value; }
		}

		[DefaultValue("")]
		[Description("A string that contains data to associate with the ButtonBarGroup.")]
		public string TagString
		{
			get { return this.tagString; }
			set { this.tagString = value; }
		}

		[Description("The position of the ButtonBarGroup in the ButtonBarGroupCollection.")]
		[Browsable(false)]
		public int Index
		{
			get { return this.index; }
		}

		/// <summary>
		/// Created on first access and then cached for the life of the group.
		/// </summary>
		internal AccessibleObject AccessibilityObject
		{
			get
			{
				if (this.accessibilityObject == null)
				{
					this.accessibilityObject = new ButtonBarGroupAccessibleObject(this);
				}
				return this.accessibilityObject;
			}
		}

		/// <summary>
		/// Always Focusable, plus Expanded when this group is selected and Collapsed otherwise.
		/// </summary>
		internal AccessibleStates AccessibleState
		{
			get
			{
				AccessibleStates states = AccessibleStates.Focusable;
				if (this.Selected)
				{
					states |= AccessibleStates.Expanded;
				}
				else
				{
					states |= AccessibleStates.Collapsed;
				}
				return states;
			}
		}

		/// <summary>
		/// A role set explicitly wins; Default maps to OutlineItem.
		/// </summary>
		internal AccessibleRole EffectiveAccessibleRole
		{
			get
			{
				if (this.AccessibleRole != AccessibleRole.Default)
				{
					return this.AccessibleRole;
				}
				return AccessibleRole.OutlineItem;
			}
		}

		[DefaultValue(AccessibleRole.Default)]
		[Description("The role that will be reported to accessibility clients.")]
		public AccessibleRole AccessibleRole
		{
			get
			{
				return accessibleRole;
			}
			set
			{
				if (accessibleRole != value)
				{
					accessibleRole = value;
				}
			}
		}

		[Description("The name that will be reported to accessibility clients.")]
		[DefaultValue(null)]
		public string AccessibleName
		{
			get
			{
				return accessibleName;
			}
			set
			{
				if (accessibleName != value)
				{
					accessibleName = value;
				}
			}
		}

		[DefaultValue(null)]
		[Description("The description that will be reported to accessibility clients.")]
		public string AccessibleDescription
		{
			get
			{
				return accessibleDescription;
			}
			set
			{
				if (accessibleDescription != value)
				{
					accessibleDescription = value;
				}
			}
		}

		/// <summary>
		/// No uniqueness check is made here.
		/// </summary>
		[DefaultValue("")]
		[Description("A string that uniquely identifies this ButtonBarGroup in a collection.")]
		public string Key
		{
			get { return key; }
			set { key = value; }
		}

		[DefaultValue(ButtonBarView.LargeIcons)]
		[Description("Specifies how ButtonBarItem objects whitin this group are displayed in the ButtonBar control.")]
		public ButtonBarView View
		{
			// An undefined enum value throws InvalidEnumArgumentException before anything changes;
			// a real change redraws only when this group is the one selected.
			get { return this.view; }
			set
			{
				if (!Enum.IsDefined(typeof(ButtonBarView), (value)))
				{
					throw new InvalidEnumArgumentException();
				}
				if (this.view != value)
				{
					this.view = value;
					RefreshIfSelected();
				}
			}
		}

		[Localizable(true), DefaultValue(Alignment.Center)]
		[Description("The alignment of the text in the ButtonBarGroup.")]
		public Alignment TextAlignment
		{
			// Same validation as View; a change relays out the headers, where the text is drawn.
			get { return this.textAlignment; }
			set
			{
				if (!Enum.IsDefined(typeof(Alignment), (value)))
				{
					throw new InvalidEnumArgumentException();
				}
				if (this.textAlignment != value)
				{
					this.textAlignment = value;
					RefreshHeaders();
				}
			}
		}

		[DefaultValue(Alignment.Near), Localizable(true)]
		[Description("The alignment of the image in the ButtonBarGroup.")]
		public Alignment ImageAlignment
		{
			// Validated like TextAlignment; a change relays out the headers.
			get { return this.imageAlignment; }
			set
			{
				if (!Enum.IsDefined(typeof(Alignment), (value)))
				{
					throw new InvalidEnumArgumentException();
				}
				if (this.imageAlignment != value)
				{
					this.imageAlignment = value;
					RefreshHeaders();
				}
			}
		}

		[DefaultValue(true), Localizable(true)]
		[Description("Indicates whether the ButtonBarGroup is enabled.")]
		public bool Enabled
		{
			// A change relays out the headers so the header can be drawn in its enabled or
			// disabled state.
			get { return this.enabled; }
			set
			{
				if (this.enabled != value)
				{
					this.enabled = value;
					RefreshHeaders();
				}
			}
		}

		[Localizable(true), DefaultValue(true)]
		[Description("Indicates whether the ButtonBarGroup is visble.")]
		public bool Visible
		{
			// When attached, the bar is told of the new visibility through UpdateGroupVisibility;
			// a detached group only stores the flag.
			get { return this.visible; }
			set
			{
				if (this.visible != value)
				{
					this.visible = value;
					if (collection != null)
					{
						collection.getBar().UpdateGroupVisibility(this, value);
					}
				}
			}
		}

		/// <summary>
		/// Internal setter for the header rectangle; Bounds returns the same rectangle read-only.
		/// </summary>
		internal Rectangle HeaderRectangle
		{
			get { return this.headerBounds; }
			set { this.headerBounds = value; }
		}

		[Browsable(false)]
		public Rectangle Bounds
		{
			get { return this.headerBounds; }
		}

		/// <summary>
		/// Height of the header rectangle, 0 until one has been assigned.
		/// </summary>
		[Browsable(false)]
		public int HeaderHeight
		{
			get { return headerBounds.Height; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(false)]
		[Description("A collection containing all the items in this group.")]
		public ButtonBarItemCollection Items
		{
			get { return items; }
		}

		#region Icons

		[Description("Gets or sets the icon that is displayed on the ButtonBarGroup.")]
		[Localizable(true), DefaultValue(null)]
		public Icon Icon
		{
			// A change redraws only if this group is selected.
			get { return icon; }
			set
			{
				if (icon != value)
				{
					icon = value;
					RefreshIfSelected();
				}
			}
		}

		[Description("The image that is displayed on the ButtonBarGroup.")]
		[Localizable(true),
			Editor(typeof(Janus.Windows.ButtonBar.Design.ImageEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue(null)]
		public Image Image
		{
			// The casts make this a reference comparison, so assigning the same Image instance
			// again triggers no refresh.
			get { return image; }
			set
			{
				if ((Image)image != (Image)value)
				{
					image = value;
					RefreshIfSelected();
				}
			}
		}

		[Editor(typeof(Janus.Windows.ButtonBar.Design.SmallImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Description("The image list index value of the image displayed by the ButtonBarGroup when the mouse moves over it.")]
		[TypeConverter(typeof(Janus.Windows.ButtonBar.Design.ImageIndexConverter))]
		[DefaultValue(-1)]
		public int FocusImageIndex
		{
			// Setting an index clears FocusImageKey; for example, index 3 with key "k" becomes
			// index 3 with key "".
			get { return focusImageIndex; }
			set
			{
				if (focusImageIndex != value)
				{
					focusImageIndex = value;
					focusImageKey = "";
					RefreshIfSelected();
				}

			}
		}

		[Description("The key accessor for the image in the ImageList displayed by the ButtonBarGroup when the mouse moves over it.")]
		[DefaultValue("")]
		[TypeConverter(typeof(Janus.Windows.ButtonBar.Design.ImageKeyConverter))]
		[Editor(typeof(Janus.Windows.ButtonBar.Design.SmallImageKeyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string FocusImageKey
		{
			// Null is stored as "", so key fields are never null after this setter; Serialize
			// reads their Length.
			get { return focusImageKey; }
			set
			{
				if (value == null)
				{
					value = "";
				}
				if (focusImageKey != value)
				{
					focusImageKey = value;
					focusImageIndex = -1;
					RefreshIfSelected();
				}
			}
		}

		[Editor(typeof(Janus.Windows.ButtonBar.Design.SmallImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[TypeConverter(typeof(Janus.Windows.ButtonBar.Design.ImageIndexConverter))]
		[Description("The image list index value of the image displayed by the ButtonBarGroup when it is disabled.")]
		[DefaultValue(-1)]
		public int DisabledImageIndex
		{
			// Setting an index clears DisabledImageKey and redraws if this group is selected.
			get { return disabledImageIndex; }
			set
			{
				if (this.disabledImageIndex != value)
				{
					this.disabledImageIndex = value;
					this.disabledImageKey = "";
					this.RefreshIfSelected();
				}
			}
		}

		[TypeConverter(typeof(Janus.Windows.ButtonBar.Design.ImageKeyConverter))]
		[DefaultValue("")]
		[Description("The key accessor for the image in the ImageList displayed by the ButtonBarGroup when it is disabled.")]
		[Editor(typeof(Janus.Windows.ButtonBar.Design.SmallImageKeyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string DisabledImageKey
		{
			// Null becomes ""; setting a key sets DisabledImageIndex to -1.
			get { return disabledImageKey; }
			set
			{
				if (value == null)
				{
					value = "";
				}
				if (disabledImageKey != value)
				{
					disabledImageKey = value;
					this.disabledImageIndex = -1;
					RefreshIfSelected();
				}
			}
		}

		[DefaultValue(-1)]
		[TypeConverter(typeof(Janus.Windows.ButtonBar.Design.ImageIndexConverter))]
		[Description("The image list index value of the image displayed by the ButtonBarGroup.")]
		[Editor(typeof(Janus.Windows.ButtonBar.Design.SmallImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public int ImageIndex
		{
			// Setting an index clears ImageKey; the index and key never both apply after this
			// setter.
			get { return imageIndex; }
			set
			{
				if (imageIndex != value)
				{
					imageIndex = value;
					this.imageKey = "";
					RefreshIfSelected();
				}
			}
		}

		[Editor(typeof(Janus.Windows.ButtonBar.Design.SmallImageKeyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Description("The or sets the key accessor for the image in the ImageList displayed by the ButtonBarGroup.")]
		[TypeConverter(typeof(Janus.Windows.ButtonBar.Design.ImageKeyConverter))]
		[DefaultValue("")]
		public string ImageKey
		{
			// Null becomes ""; setting a key sets ImageIndex to -1.
			get { return imageKey; }
			set
			{
				if (value == null)
				{
					value = "";
				}
				if (imageKey != value)
				{
					imageKey = value;
					imageIndex = -1;
					RefreshIfSelected();
				}
			}
		}
		#endregion

		#region Text

		[DefaultValue("")]
		[Description("The text displayed on the ButtonBarGroup."), Localizable(true)]
		public string Text
		{
			// A change relays out the headers, where the text is shown.
			get { return this.text; }
			set
			{
				if (this.text != value)
				{
					this.text = value;
					this.RefreshHeaders();
				}
			}
		}


		[Description("The text that appears as a ToolTip for the ButtonBarGroup.")]
		[Localizable(true), DefaultValue("")]
		public string ToolTipText
		{
			// Only stored; no layout change follows since the tooltip does not affect the header.
			get { return this.toolTipText; }
			set
			{
				if (this.toolTipText != value)
				{
					this.toolTipText = value;
				}
			}
		}
		#endregion


		[Browsable(false)]
		[Description("Indicates whether this ButtonBarGroup is selected.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public bool Selected
		{
			// Only setting true on a group in a collection is allowed; setting false, or setting
			// true while detached, throws InvalidOperationException. The bar's SelectedGroup is
			// assigned instead of the field, which changes only through SetSelected.
			get { return this.selected; }
			set
			{
				if (value != this.selected)
				{
					if (!value || collection == null)
					{
						throw new InvalidOperationException();
					}
					collection.getBar().SelectedGroup = this;
				}
			}
		}

		/// <summary>
		/// Writes the selection flag directly, with no check and no refresh, unlike the public
		/// Selected setter.
		/// </summary>
		internal void SetSelected(bool value)
		{
			this.selected = value;
		}


		[Description("The background image displayed by the ButtonBar when this ButtonBarGroup is selected.")]
		[Editor(typeof(Janus.Windows.ButtonBar.Design.ImageEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue(null)]
		public Image BackgroundImage
		{
			// Reference comparison as in Image; a change relays out the headers.
			get { return this.backgroundImage; }
			set
			{
				if ((Image)this.backgroundImage != (Image)value)
				{
					this.backgroundImage = value;
					this.RefreshHeaders();
				}
			}
		}

		[Description("Specifies how the background image is draw on the ButtonBar.")]
		[DefaultValue(ImageDrawMode.Stretched)]
		public ImageDrawMode BackGroundImageDrawMode
		{
			// A change relays out the headers.
			get { return this.backgroundImageDrawMode; }
			set
			{
				if (this.backgroundImageDrawMode != value)
				{
					this.backgroundImageDrawMode = value;
					this.RefreshHeaders();
				}
			}
		}

		[Description("Indicates whether the group should act as a container for other controls.")]
		[DefaultValue(false)]
		public bool Container
		{
			// Any change, on or off, is reported to an owning collection through
			// onAddContainerGroup.
			get { return this.isContainer; }
			set
			{
				if (this.isContainer != value)
				{
					this.isContainer = value;
					if (collection != null)
					{
						collection.onAddContainerGroup(this);
					}
				}
			}
		}

		[DefaultValue(null), Description("The ButtonBarContainerControl associated to a ButtonBarGroup acting as container for other controls.")]
		public ButtonBarContainerControl ContainerControl
		{
			// Clearing the control while the group is a container first turns Container off, which
			// notifies the collection. A new control on an attached group gets its bar and group
			// references set to this bar and this group before the redraw.
			get { return this.containerControl; }
			set
			{
				if ((object)value != (object)this.containerControl)
				{
					if (this.isContainer && value == null)
					{
						this.Container = false;
					}
					this.containerControl = value;
					if (collection != null && this.containerControl != null)
					{
						this.containerControl.buttonBar = this.collection.getBar();
						this.containerControl.buttonBarGroup = this;
					}
					RefreshIfSelected();
				}
			}
		}

		[Browsable(false)]
		public ButtonBar ButtonBar
		{
			// Null while the group is detached.
			get
			{
				if (collection != null)
				{
					return collection.getBar();
				}
				return null;
			}
		}

		#region Style

		/// <summary>
		/// Gets the ButtonBarFormatStyle used to draw this ButtonBarGroup in the ButtonBar control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Gets the ButtonBarFormatStyle used to draw this ButtonBarGroup in the ButtonBar control.")]
		[Browsable(false)]
		[Obsolete("'FormatStyle' is obsolete: This property has been deprecated. Use the StateStyles.FormatStyle property instead")]
		public ButtonBarFormatStyle FormatStyle
		{
			// Built on first read; this is the object StateStyles was constructed around, so both
			// reach the same style.
			get
			{
				if (this.formatStyle == null)
				{
					this.formatStyle = new ButtonBarFormatStyle(this, PredefinedStyle.None);
				}
				return this.formatStyle;
			}
		}

		/// <summary>
		/// Represents the object that holds the format styles used to draw the header in its different states.
		/// </summary>
		[Description("Represents the object that holds the format styles used to draw the header in its different states.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonBarStateStyles StateStyles
		{
			// Created in the constructor and replaced nowhere in this class; Deserialize resets
			// and refills it in place.
			get { return this.stateStyles; }
		}

		/// <summary>
		/// Designer hook following the ShouldSerialize naming rule; a style never created has
		/// nothing to save.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeFormatStyle()
		{
			if (this.formatStyle == null)
			{
				return false;
			}
			return this.formatStyle.ShouldSerialize();
		}

		/// <summary>
		/// A missing style is simply created; an existing one is reset only when it differs from
		/// its defaults, and only then is the selected group redrawn.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetFormatStyle()
		{
			if (this.formatStyle == null)
			{
				this.formatStyle = new ButtonBarFormatStyle(this, PredefinedStyle.None);
			}
			else if (this.formatStyle.ShouldSerialize())
			{
				this.formatStyle.Reset();
				RefreshIfSelected();
			}
		}

		/// <summary>
		/// Resets the header state styles only when something differs from the defaults, then
		/// redraws if selected.
		/// </summary>
		internal void ResetStateStyles()
		{
			if (stateStyles != null && this.stateStyles.ShouldSerialize())
			{
				this.stateStyles.Reset();
				this.RefreshIfSelected();
			}
		}
		/// <summary>
		/// Same as ResetStateStyles but for the items' styles, so it relays out the selected items
		/// instead.
		/// </summary>
		internal void ResetItemsStateStyles()
		{
			if (itemsStateStyles != null && this.itemsStateStyles.ShouldSerialize())
			{
				this.itemsStateStyles.Reset();
				RefreshItems();
			}
		}

		/// <summary>
		/// 'ItemsFormatStyle' is obsolete: This property has been deprecated. Use the ItemsStateStyles.FormatStyle property instead
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Description("The ButtonBarFormatStyle used to draw the ButtonBarItem objects whitin this group.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("'ItemsFormatStyle' is obsolete: This property has been deprecated. Use the ItemsStateStyles.FormatStyle property instead")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ButtonBarFormatStyle ItemsFormatStyle
		{
			// Built on first read; ItemsStateStyles wraps this same object.
			get
			{
				if (this.itemsFormatStyle == null)
				{
					itemsFormatStyle = new ButtonBarFormatStyle(this, PredefinedStyle.None);
				}
				return this.itemsFormatStyle;
			}
		}

		/// <summary>
		/// Represents the object that holds the format styles used to draw the items whitin this group in their different states.
		/// </summary>
		[Description("Represents the object that holds the format styles used to draw the items whitin this group in their different states.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonBarStateStyles ItemsStateStyles
		{
			// Created in the constructor; Deserialize resets and refills it in place.
			get { return this.itemsStateStyles; }
		}

		/// <summary>
		/// Gets the ButtonBarFormatStyle used to draw the background of this ButtonBarGroup in the ButtonBar control.
		/// </summary>
		[Description("Gets the ButtonBarFormatStyle used to draw the background of this ButtonBarGroup in the ButtonBar control.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonBarFormatStyle BackgroundFormatStyle
		{
			// Created on first read, so reading it always returns a style, even when none was
			// saved.
			get
			{
				if (this.backgroundFormatStyle == null)
				{
					this.backgroundFormatStyle = new ButtonBarFormatStyle(this, PredefinedStyle.None);
				}
				return this.backgroundFormatStyle;
			}
		}

		/// <summary>
		/// A background style never created counts as nothing to save.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBackgroundFormatStyle()
		{
			if (this.backgroundFormatStyle == null)
			{
				return false;
			}
			return this.backgroundFormatStyle.ShouldSerialize();
		}

		/// <summary>
		/// A missing style is created without a refresh; an existing style that differs from its
		/// defaults is reset and the selected items are relaid out.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetBackgroundFormatStyle()
		{
			if (this.backgroundFormatStyle == null)
			{
				this.backgroundFormatStyle = new ButtonBarFormatStyle(this, PredefinedStyle.None);
			}
			else if (this.backgroundFormatStyle.ShouldSerialize())
			{
				this.backgroundFormatStyle.Reset();
				this.RefreshItems();
			}
		}

		/// <summary>
		/// A style never created counts as nothing to save.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeItemsFormatStyle()
		{
			if (this.itemsFormatStyle == null)
			{
				return false;
			}
			return this.itemsFormatStyle.ShouldSerialize();
		}

		/// <summary>
		/// Mirrors ResetBackgroundFormatStyle for the items' format style.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetItemsFormatStyle()
		{
			if (this.itemsFormatStyle == null)
			{
				this.itemsFormatStyle = new ButtonBarFormatStyle(this, PredefinedStyle.None);
			}
			else if (this.itemsFormatStyle.ShouldSerialize())
			{
				this.itemsFormatStyle.Reset();
				this.RefreshItems();
			}
		}

		#endregion Style

		#endregion Public Members
	}
}
