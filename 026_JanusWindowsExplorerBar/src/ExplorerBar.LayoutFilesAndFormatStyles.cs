/*
 * Restores and saves an ExplorerBar's appearance, settings and groups through the layout reader
 * and writer, and exposes the format-style objects used for drawing. LoadLayoutFile reads a stream
 * and passes the root entry to InitializeFromLayoutReader, which overwrites fields and rebuilds
 * the group collection. It then restores the saved layouts and applies the default one.
 * SaveLayoutFile writes the control back under the same root key, and the interface Serialize adds
 * the layouts. BeginInit and EndInit bracket designer initialisation, and EndInit is where the
 * default layout is picked and LayoutLoad is raised.
 */
namespace Janus.Windows.ExplorerBar
{
	#region Using directives

	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Configuration;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.IO;
	using System.Windows.Forms;
	using Janus.Windows.Common;
	using Janus.Windows.Common.Layouts;

	#endregion

	#region ExplorerBar

	/// <summary>
	/// Represents a control with different types of elements (links and groups of links) that provides navigation tips and quick access to the user to related Web sites or folders and files.
	/// </summary>
	public partial class ExplorerBar : Control, JNSD, ISupportInitialize, IVisualStyleManagerListener, IJanusXmlLayoutsSupport, IMessageFilter, ISupportVisualStyles, IPersistComponentSettings
	{
		/// <summary>
		/// Creates the components container; ResumeLayout(false) closes the suspended block without
		/// forcing a layout pass.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			this.SuspendLayout();
			this.ResumeLayout(false);
		}

		#region IJanusXmlLayoutsSupport Members

		/// <summary>
		/// A null identifier and a false IsCollection make the control serialize as one unnamed
		/// object rather than as a collection of elements.
		/// </summary>
		string IJanusXmlLayoutsSupport.Identifier
		{
			get
			{
				return null;
			}
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get
			{
				return false;
			}
		}

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Only properties and groups are restored here; the layouts collection is read back only
		/// by LoadLayoutFile.
		/// </summary>
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			InitializeFromLayoutReader(info);
		}

		/// <summary>
		/// Properties and groups are written first, then the layouts collection. The layouts are
		/// written only when at least one exists, so an empty collection leaves no entry, and a
		/// load then just leaves the cleared collection empty.
		/// </summary>
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			WriteLayout(info);

			// Layout
			if (this.layouts.Count > 0)
			{
				info.AddValue(EncodedStrings.Decode("ᒵᓊᓢᓘᓞᓝᓜ"), this.layouts);
			}
		}

		#endregion

		/// <summary>
		/// Every value has a fallback default passed to GetPropertyValue, so loading a partial
		/// layout resets unspecified settings instead of keeping the current ones. Many values go
		/// straight into backing fields, and the InvalidateAll call at the end is what repaints
		/// after all of them are set.
		/// </summary>
		private void InitializeFromLayoutReader(JanusLayoutReader info)
		{
			// Appearance
			this.BackColor = (Color) JanusLayoutReader.GetPropertyValue(info, EncodedStrings.Decode("ᒫᓊᓌᓔᒬᓘᓕᓘᓛ"), typeof (Color), SystemColors.Window);
			this.blendColor = (Color) JanusLayoutReader.GetPropertyValue(info, EncodedStrings.Decode("ᒫᓕᓎᓗᓍᒬᓘᓕᓘᓛ"), typeof (Color), Color.Empty);
			this.flatBorderColor = (Color) JanusLayoutReader.GetPropertyValue(info, EncodedStrings.Decode("ᒯᓕᓊᓝᒫᓘᓛᓍᓎᓛᒬᓘᓕᓘᓛ"), typeof (Color), Color.Empty);
			// Resetting first means style properties absent from the layout return to defaults
			// rather than keeping values from the previous layout; each entry below is optional
			// and a null one leaves those defaults.
			this.ItemsStateStyles.Reset();
			// The whole-object entry is applied before the per-state entries, so any value also
			// carried by a later per-state entry overwrites what this one set.
			PropertyValue pv = info[EncodedStrings.Decode("ᒲᓝᓎᓖᓜᒼᓝᓊᓝᓎᒼᓝᓢᓕᓎᓜ")];
			if (pv != null)
			{
				pv.DeserializeObject(this.ItemsStateStyles);
			}
				
			pv = info[EncodedStrings.Decode("ᒲᓝᓎᓖᓜᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ")];
			if (pv != null)
			{
				pv.DeserializeObject(this.ItemsStateStyles.FormatStyle);
			}

			pv = info[EncodedStrings.Decode("ᒱᓘᓟᓎᓛᒲᓝᓎᓖᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ")];
			if (pv != null)
			{
				pv.DeserializeObject(this.ItemsStateStyles.HotFormatStyle);
			}

			pv = info[EncodedStrings.Decode("ᒼᓎᓕᓎᓌᓝᓎᓍᒲᓝᓎᓖᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ")];
			if (pv != null)
			{
				pv.DeserializeObject(this.ItemsStateStyles.SelectedFormatStyle);
			}

			// Group header styles follow the same reset-then-overlay pattern, reading the normal
			// and hot states.
			this.GroupsStateStyles.Reset();
			pv = info[EncodedStrings.Decode("ᒰᓛᓘᓞᓙᓜᒼᓝᓊᓝᓎᒼᓝᓢᓕᓎᓜ")];
			if (pv != null)
			{
				pv.DeserializeObject(this.GroupsStateStyles);
			}
			
			pv = info[EncodedStrings.Decode("ᒰᓛᓘᓞᓙᓜᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ")];
			if (pv != null)
			{
				pv.DeserializeObject(this.GroupsStateStyles.FormatStyle);
			}
			
			pv = info[EncodedStrings.Decode("ᒱᓘᓟᓎᓛᒰᓛᓘᓞᓙᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ")];
			if (pv != null)
			{
				pv.DeserializeObject(this.GroupsStateStyles.HotFormatStyle);
			}

			// Here the whole-object entry is deserialized through the reader itself, then the
			// normal and hot per-state entries are applied on top.
			this.SpecialGroupsStateStyles.Reset();
			info.DeserializeObject(EncodedStrings.Decode("ᒼᓙᓎᓌᓒᓊᓕᒰᓛᓘᓞᓙᓜᒼᓝᓊᓝᓎᒼᓝᓢᓕᓎᓜ"), this.SpecialGroupsStateStyles);
			pv = info[EncodedStrings.Decode("ᒼᓙᓎᓌᓒᓊᓕᒰᓛᓘᓞᓙᓜᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ")];
			if (pv != null)
			{
				pv.DeserializeObject(this.SpecialGroupsStateStyles.FormatStyle);
			}
			
			pv = info[EncodedStrings.Decode("ᒱᓘᓟᓎᓛᒼᓙᓎᓌᓒᓊᓕᒰᓛᓘᓞᓙᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ")];
			if (pv != null)
			{
				pv.DeserializeObject(this.SpecialGroupsStateStyles.HotFormatStyle);
			}

			// The background style is read through the DeserializeFormatStyle helper rather than
			// the inline null-check pattern used above.
			this.DeserializeFormatStyle(info, EncodedStrings.Decode("ᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), this.BackgroundFormatStyle);

			// Visual style
			this.VisualStyle = (VisualStyle) JanusLayoutReader.GetPropertyValue(info, EncodedStrings.Decode("ᒿᓒᓜᓞᓊᓕᒼᓝᓢᓕᓎ"), typeof (VisualStyle), VisualStyle.Standard);
			// Visual style areas are read right after VisualStyle, so both come from the same
			// layout.
			info.DeserializeObject(EncodedStrings.Decode("ᒿᓒᓜᓞᓊᓕᒼᓝᓢᓕᓎᒪᓛᓎᓊᓜ"), this.VisualStyleAreas);

			// Background
			this.alpha = (int) JanusLayoutReader.GetPropertyValue(info, EncodedStrings.Decode("ᒪᓕᓙᓑᓊ"), typeof (int), -1);
			this.alphaMode = (AlphaMode) JanusLayoutReader.GetPropertyValue(info, EncodedStrings.Decode("ᒪᓕᓙᓑᓊᒶᓘᓍᓎ"), typeof (AlphaMode), AlphaMode.Opaque);
			this.BackColorAlphaMode = (AlphaMode) JanusLayoutReader.GetPropertyValue(info, EncodedStrings.Decode("ᒫᓊᓌᓔᒬᓘᓕᓘᓛᒪᓕᓙᓑᓊᒶᓘᓍᓎ"), typeof (AlphaMode), AlphaMode.Empty);
			this.BackgroundImage = (Image) JanusLayoutReader.GetPropertyValue(info, EncodedStrings.Decode("ᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒲᓖᓊᓐᓎ"), typeof (Image), null);
			this.backgroundImageDrawMode = (ImageDrawMode) JanusLayoutReader.GetPropertyValue(info, EncodedStrings.Decode("ᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒲᓖᓊᓐᓎᒭᓛᓊᓠᒶᓘᓍᓎ"), typeof (ImageDrawMode), ImageDrawMode.Stretched);
			this.borderStyle = (BorderStyle) JanusLayoutReader.GetPropertyValue(info, EncodedStrings.Decode("ᒫᓘᓛᓍᓎᓛᒼᓝᓢᓕᓎ"), typeof (BorderStyle), BorderStyle.SunkenLight3D);
			this.columns = (int) JanusLayoutReader.GetPropertyValue(info, EncodedStrings.Decode("ᒬᓘᓕᓞᓖᓗᓜ"), typeof (int), 1);
			this.defaultBlend = (float) JanusLayoutReader.GetPropertyValue(info, EncodedStrings.Decode("ᒭᓎᓏᓊᓞᓕᓝᒫᓕᓎᓗᓍ"), typeof (float), 0f);
			this.defaultGroupImageIndex = (int) JanusLayoutReader.GetPropertyValue(info, EncodedStrings.Decode("ᒭᓎᓏᓊᓞᓕᓝᒰᓛᓘᓞᓙᒲᓖᓊᓐᓎᒲᓗᓍᓎᓡ"), typeof (int), -1);
			this.defaultGroupImageKey = (string) JanusLayoutReader.GetPropertyValue(info, EncodedStrings.Decode("ᒭᓎᓏᓊᓞᓕᓝᒰᓛᓘᓞᓙᒲᓖᓊᓐᓎᒴᓎᓢ"), typeof (string), EncodedStrings.Decode(""));
			this.defaultItemImageIndex = (int) JanusLayoutReader.GetPropertyValue(info, EncodedStrings.Decode("ᒭᓎᓏᓊᓞᓕᓝᒲᓝᓎᓖᒲᓖᓊᓐᓎᒲᓗᓍᓎᓡ"), typeof (int), -1);
			this.defaultItemImageKey = (string) JanusLayoutReader.GetPropertyValue(info, EncodedStrings.Decode("ᒭᓎᓏᓊᓞᓕᓝᒲᓝᓎᓖᒲᓖᓊᓐᓎᒴᓎᓢ"), typeof (string), EncodedStrings.Decode(""));
			this.effect = (Effect) JanusLayoutReader.GetPropertyValue(info, EncodedStrings.Decode("ᒮᓏᓏᓎᓌᓝ"), typeof (Effect), Effect.Fade);

			// ForeColor
			this.ForeColor = (Color) JanusLayoutReader.GetPropertyValue(info, EncodedStrings.Decode("ᒯᓘᓛᓎᒬᓘᓕᓘᓛ"), typeof (Color), Control.DefaultForeColor);
			this.foreColorAlphaMode = (AlphaMode) JanusLayoutReader.GetPropertyValue(info, EncodedStrings.Decode("ᒯᓘᓛᓎᒬᓘᓕᓘᓛᒪᓕᓙᓑᓊᒶᓘᓍᓎ"), typeof (AlphaMode), AlphaMode.Empty);

			// Behavior
			object o = JanusLayoutReader.GetPropertyValue(info, EncodedStrings.Decode("ᒾᓜᓎᒬᓘᓖᓙᓊᓝᓒᓋᓕᓎᒽᓎᓡᓝᒻᓎᓗᓍᓎᓛᓒᓗᓐ"), typeof (bool), null);
			if (o != null)
			{
				this.useCompatibleTextRendering = (bool) o;
			}

			// Groups
			PropertyValue groupsPropertyValue = info[EncodedStrings.Decode("ᒰᓛᓘᓞᓙᓜ")];

			ExplorerBarGroupCollection items = new ExplorerBarGroupCollection(this);

			if (groupsPropertyValue != null)
			{
				JanusLayoutReader groupsReader = groupsPropertyValue.GetLayoutReader();

				if (groupsReader != null)
				{
					for (int i = 0, count = groupsReader.Count; i < count; i++)
					{
						PropertyValue groupProperty = groupsReader[i];
                        // Each entry is first deserialized into a fresh group named after the
                        // entry, only to learn its Key.
                        ExplorerBarGroup group = new ExplorerBarGroup(groupProperty.Name);
                        groupProperty.DeserializeObject(group);

                        // Reuse an existing group with the same key.
                        if (group.Key.Length > 0)
                        {
                            // When a current group has the same non-empty key, the same entry is
                            // deserialized again into that group and the fresh one is dropped, so
                            // outside references to it stay valid. Example: the layout holds keys
                            // A and B and the control holds A and C, so A is reused, B is new and
                            // C is removed below.
                            ExplorerBarGroup existingGroup = this.groups.FindByKey(group.Key);
                            if (existingGroup != null)
                            {
                                groupProperty.DeserializeObject(existingGroup);
                                group = existingGroup;
                            }
                        }

						// Groups are added in layout order, so the loaded order follows the file,
						// not the previous collection.
						items.AddGroup(group);

						// In design mode each group's container control is added to the site's
						// container.
						if (this.DesignMode && this.Container != null)
						{
							if (group.ContainerControl != null)
							{
							    // Groups without a container control are skipped.
							    this.Container.Add(group.ContainerControl);
							}
						}
					}
				}
			}

			// Old groups not carried into the new collection are removed from the old one, and i--
			// stays on the same index after removal because later groups shift down. Kept groups
			// have ownerCollection pointed at the new collection before it replaces the field.
			for (int i = 0; i < this.groups.Count; i++)
			{
				ExplorerBarGroup group = this.groups[i];
				if (!items.Contains(group))
				{
					this.groups.Remove(group);
					i--;
				}
				else
				{
					group.ownerCollection = items;
				}
			}

			// Reindex is called once the new collection is stored in the field.
			this.groups = items;
			this.groups.Reindex();

			// Settings
			this.groupSeparation = (int) JanusLayoutReader.GetPropertyValue(info, EncodedStrings.Decode("ᒰᓛᓘᓞᓙᒼᓎᓙᓊᓛᓊᓝᓒᓘᓗ"), typeof (int), -1);
			this.imageSize = (Size) JanusLayoutReader.GetPropertyValue(info, EncodedStrings.Decode("ᒲᓖᓊᓐᓎᒼᓒᓣᓎ"), typeof (Size), Size.Empty);
			this.ownerDrawnArea = (OwnerDrawnArea) JanusLayoutReader.GetPropertyValue(info, EncodedStrings.Decode("ᒸᓠᓗᓎᓛᒭᓛᓊᓠᓗᒪᓛᓎᓊ"), typeof (OwnerDrawnArea), OwnerDrawnArea.None);
			this.rightMargin = (int) JanusLayoutReader.GetPropertyValue(info, EncodedStrings.Decode("ᒻᓒᓐᓑᓝᒶᓊᓛᓐᓒᓗ"), typeof (int), -1);
			this.leftMargin = (int) JanusLayoutReader.GetPropertyValue(info, EncodedStrings.Decode("ᒵᓎᓏᓝᒶᓊᓛᓐᓒᓗ"), typeof (int), -1);
			this.topMargin = (int) JanusLayoutReader.GetPropertyValue(info, EncodedStrings.Decode("ᒽᓘᓙᒶᓊᓛᓐᓒᓗ"), typeof (int), -1);
			this.useMnemonic = (bool) JanusLayoutReader.GetPropertyValue(info, EncodedStrings.Decode("ᒾᓜᓎᒶᓗᓎᓖᓘᓗᓒᓌ"), typeof (bool), true);
			this.showGroupBorder = (bool) JanusLayoutReader.GetPropertyValue(info, EncodedStrings.Decode("ᒼᓑᓘᓠᒰᓛᓘᓞᓙᒫᓘᓛᓍᓎᓛ"), typeof (bool), true);
			this.showToolTips = (bool) JanusLayoutReader.GetPropertyValue(info, EncodedStrings.Decode("ᒼᓑᓘᓠᒽᓘᓘᓕᒽᓒᓙᓜ"), typeof (bool), true);
			this.themedAreas = (ThemedArea) JanusLayoutReader.GetPropertyValue(info, EncodedStrings.Decode("ᒽᓑᓎᓖᓎᓍᒪᓛᓎᓊᓜ"), typeof (ThemedArea), ThemedArea.All);
			this.verticalScrollBar = (VerticalScrollBar) JanusLayoutReader.GetPropertyValue(info, EncodedStrings.Decode("ᒿᓎᓛᓝᓒᓌᓊᓕᒼᓌᓛᓘᓕᓕᒫᓊᓛ"), typeof (VerticalScrollBar), VerticalScrollBar.Automatic);
			this.columnSeparation = (int) JanusLayoutReader.GetPropertyValue(info, EncodedStrings.Decode("ᒬᓘᓕᓞᓖᓗᒼᓎᓙᓊᓛᓊᓝᓒᓘᓗ"), typeof (int), 10);
			this.showFocusRectangle = (bool) JanusLayoutReader.GetPropertyValue(info, EncodedStrings.Decode("ᒼᓑᓘᓠᒯᓘᓌᓞᓜᒻᓎᓌᓝᓊᓗᓐᓕᓎ"), typeof (bool), false);

			// Layout
			this.ResetWatermarkImage();

			// ResetWatermarkImage runs just before this, so watermark properties absent from the
			// layout go back to defaults, the same reset-then-overlay pattern as the state styles.
			info.DeserializeObject(EncodedStrings.Decode("ᓀᓊᓝᓎᓛᓖᓊᓛᓔᒲᓖᓊᓐᓎ"), this.watermarkImage);

			info.DeserializeObject(EncodedStrings.Decode("ᒼᓌᓛᓘᓕᓕᒫᓊᓛᒼᓝᓢᓕᓎ"), this.ScrollBarStyle);
			
			// A single invalidation covers every field set above.
			this.InvalidateAll();
		}

		/// <summary>
		/// Loads the layout from a stream via the ExplorerBarLayout object. 
		/// </summary>
		/// <param name="stream">The <see cref="Stream"/> object containing the XML layout of the control.</param>		
		public void LoadLayoutFile(Stream stream)
		{
			// If the stream has no root entry under this key, the method returns without changing
			// anything.
			JanusLayoutReader layoutsReader = JanusLayoutReader.FromStream(stream);
			PropertyValue mainInfoValue = layoutsReader[EncodedStrings.Decode("ᒮᓡᓙᓕᓘᓛᓎᓛᒫᓊᓛᒵᓊᓢᓘᓞᓝᒯᓒᓕᓎ")];

			if (mainInfoValue != null)
			{
				// Must clear the layout to avoid refreshing the control.
				this.CurrentLayout = null;

				// The root entry's reader holds both the control's properties and its saved
				// layouts.
				JanusLayoutReader info = mainInfoValue.GetLayoutReader();
				
				InitializeFromLayoutReader(info);

				// The layouts are cleared and read separately because InitializeFromLayoutReader
				// never touches them; if the entry is absent, the collection stays empty.
				this.layouts.Clear();
				PropertyValue layoutsValues = info[EncodedStrings.Decode("ᒵᓊᓢᓘᓞᓝᓜ")];
				if (layoutsValues != null)
				{
					layoutsValues.DeserializeObject(this.layouts);
				}

				// With a default layout it becomes current; without one, CurrentLayout stays null
				// and LayoutLoad is raised here directly.
				ExplorerBarLayout layout = this.layouts.GetDefaultLayout();
				if (layout != null)
				{
					this.CurrentLayout = layout;
				}
				else
				{
					this.CurrentLayout = null;

					// The layout is already "synced", fire event.
					this.OnLayoutLoad(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Saves the control layout using a stream.
		/// </summary>
		/// <param name="stream">A <see cref="System.IO.Stream"/> object used to write the layout. </param>
		public void SaveLayoutFile(Stream stream)
		{
			// Update runs before writing, so whatever it changes in the current layout is included
			// in the saved file.
			if (this.currentLayout != null)
			{
				this.currentLayout.Update();
			}
 
			// The root entry wraps the control under the same key LoadLayoutFile looks for, so a
			// saved file can be loaded back by it.
			PropertyValue idValue = new PropertyValue(EncodedStrings.Decode("ᒮᓡᓙᓕᓘᓛᓎᓛᒫᓊᓛᒵᓊᓢᓘᓞᓝᒯᓒᓕᓎ"), this);
			idValue.LayoutType = EncodedStrings.Decode("ᒳᓊᓗᓞᓜᒗᓀᓒᓗᓍᓘᓠᓜᒗᒮᓡᓙᓕᓘᓛᓎᓛᒫᓊᓛᒗᒮᓡᓙᓕᓘᓛᓎᓛᒫᓊᓛ");
			JanusLayoutWriter writer = new JanusLayoutWriter(idValue, true);

			writer.FillStream(stream);
		}

		#region ISupportInitialize Members

		/// <summary>
		/// True between BeginInit and EndInit.
		/// </summary>
		internal bool IsInitializing
		{
			get
			{
				return this.initializing;
			}
		}

		void ISupportInitialize.BeginInit()
		{
			this.initializing = true;
		}

		/// <summary>
		/// EndInit acts only while the flag is set, so a second call, or one without BeginInit,
		/// does nothing.
		/// </summary>
		void ISupportInitialize.EndInit()
		{
			if (this.initializing)
			{
				this.initializing = false;
			
				if (this.watermarkImage != null)
				{
					// The watermark image completes its own deferred initialisation once the
					// control's properties are all set.
					this.watermarkImage.Initialize();
				}

				// The default layout is stored in the field directly and given this control as
				// owner. LayoutLoad is raised whether or not such a layout exists.
				this.currentLayout = this.layouts.GetDefaultLayout();
				if (this.currentLayout != null)
				{
					this.currentLayout.Owner = this;
				}

				this.OnLayoutLoad(EventArgs.Empty);
			}
		}

		#endregion

		#region Format Style

		[Description("The ExplorerBarFormatStyle object used to draw background of the ExplorerBar control.")]
		[TypeConverter(typeof (ExpandableObjectConverter))]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ExplorerBarFormatStyle BackgroundFormatStyle
		{
			get
			{
				return this.backgroundFormatStyle;
			}
		}

		/// <summary>
		/// The designer writes the background style only when the style reports non-default values.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBackgroundFormatStyle()
		{
			return this.backgroundFormatStyle.ShouldSerialize();
		}

		/// <summary>
		/// Reset and repaint happen only when the style has something to reset, so calling this on
		/// a default style costs nothing.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetBackgroundFormatStyle()
		{
			if (this.backgroundFormatStyle.ShouldSerialize())
			{
				this.backgroundFormatStyle.Reset();
				this.InvalidateAll();
			}
		}

		/// <summary>
		/// The deprecated per-state properties below stay readable for existing code but are hidden
		/// from the property grid and not written by the designer. InitializeFromLayoutReader fills
		/// the state-style objects instead.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("'GroupFormatStyle' is obsolete: This property has been deprecated. Use the GroupsStateStyle.FormatStyle property instead.", false)]
		[Description("The ExplorerBarFormatStyle object used to draw the groups' header in the ExplorerBar control.")]
		[TypeConverter(typeof (ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public ExplorerBarFormatStyle GroupsFormatStyle
		{
			get
			{
				return this.groupsFormatStyle;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeGroupsFormatStyle()
		{
			return this.groupsFormatStyle.ShouldSerialize();
		}

		/// <summary>
		/// Repaints only when the style held non-default values.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetGroupsFormatStyle()
		{
			if (this.groupsFormatStyle.ShouldSerialize())
			{
				this.groupsFormatStyle.Reset();
				this.InvalidateAll();
			}
		}

        [Obsolete("'SpecialGroupsFormatStyle' is obsolete: This property has been deprecated. Use the SpecialGroupsStateStyles.FormatStyle property instead.", false)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Returns the ExplorerBarFormatStyle object used to draw the header of the ExplorerBarGroup marked as special in the ExplorerBar control.")]
		[TypeConverter(typeof (ExpandableObjectConverter))]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ExplorerBarFormatStyle SpecialGroupsFormatStyle
		{
			get
			{
				return this.specialFormatStyle;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeSpecialGroupsFormatStyle()
		{
			return this.specialFormatStyle.ShouldSerialize();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetSpecialGroupsFormatStyle()
		{
			if (this.specialFormatStyle.ShouldSerialize())
			{
				this.specialFormatStyle.Reset();
				this.InvalidateAll();
			}
		}

		[Obsolete("'ItemsFormatStyle' is obsolete: This property has been deprecated. Use the ItemsStateStyles.FormatStyle property instead.", false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Description("Returns the ExplorerBarFormatStyle object used to draw the items in the ExplorerBar control.")]
		[Browsable(false)]
		[TypeConverter(typeof (ExpandableObjectConverter))]
		public ExplorerBarFormatStyle ItemsFormatStyle
		{
			get
			{
				return this.itemsFormatStyle;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeItemsFormatStyle()
		{
			return this.itemsFormatStyle.ShouldSerialize();
		}

		/// <summary>
		/// After Reset the items style gets a Blend of 0.55, so the reset state uses that blend
		/// value and not whatever Reset alone leaves.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetItemsFormatStyle()
		{
			if (this.itemsFormatStyle.ShouldSerialize())
			{
				this.itemsFormatStyle.Reset();
				this.itemsFormatStyle.Blend = 0.55f;
				this.InvalidateAll();
			}
		}

		[Description("Returns the ExplorerBarFormatStyle object used to draw the selected item in the ExplorerBar control.")]
		[TypeConverter(typeof (ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[Obsolete("'SelectedItemFormatStyle' is obsolete: This property has been deprecated. Use the ItemsStateStyles.SelectedFormatStyle property instead.", false)]
		public ExplorerBarFormatStyle SelectedItemFormatStyle
		{
			get
			{
				return this.selectedItemStyle;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeSelectedtemFormatStyle()
		{
			return this.selectedItemStyle.ShouldSerialize();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetSelectedItemFormatStyle()
		{
			this.selectedItemStyle.Reset();
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("'HoverItemFormatStyle' is obsolete: This property has been deprecated. Use the ItemsStateStyles.HotFormatStyle property instead.", false)]
		[TypeConverter(typeof (ExpandableObjectConverter))]
		[Description("Returns the ExplorerBarFormatStyle object used to draw the items in the ExplorerBar control when the mouse is over them.")]
		public ExplorerBarFormatStyle HoverItemFormatStyle
		{
			get
			{
				return this.hoverItemStyle;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeHoverItemFormatStyle()
		{
			return this.hoverItemStyle.ShouldSerialize();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetHoverItemFormatStyle()
		{
			this.hoverItemStyle.Reset();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("'HoverGroupFormatStyle' is obsolete: This property has been deprecated. Use the GroupsStateStyles.HotFormatStyle property instead.", false)]
		[Browsable(false)]
		[TypeConverter(typeof (ExpandableObjectConverter))]
		[Description("Returns the ExplorerBarFormatStyle object used to draw the groups' header in the ExplorerBar control when the mouse is over them.")]
		public ExplorerBarFormatStyle HoverGroupFormatStyle
		{
			get
			{
				return this.hoverFormatStyle;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetHoverGroupFormatStyle()
		{
			this.hoverFormatStyle.Reset();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeHoverGroupFormatStyle()
		{
			return this.hoverFormatStyle.ShouldSerialize();
		}

		[TypeConverter(typeof (ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[Description("Returns the ExplorerBarFormatStyle object used to draw the header of ExplorerBarGroup marked as special when the mouse is over them.")]
		[Obsolete("'HoverSpecialGroupFormatStyle' is obsolete: This property has been deprecated. Use the SpecialGroupsStateStyles.HotFormatStyle property instead.", false)]
		public ExplorerBarFormatStyle HoverSpecialGroupFormatStyle
		{
			get
			{
				return this.hoverSpecialGroupFormatStyle;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetHoverSpecialGroupFormatStyle()
		{
			this.hoverSpecialGroupFormatStyle.Reset();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeHoverSpecialGroupFormatStyle()
		{
			return this.hoverSpecialGroupFormatStyle.ShouldSerialize();
		}

		/// <summary>
		/// Content serialization makes the designer write the inner properties of this get-only
		/// object. InitializeFromLayoutReader resets this object and fills it from the layout.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Appearance")]
		[Description("Represents the object that holds the format styles used to draw the items in their different states.")]
		public ExplorerBarStateStyles ItemsStateStyles
		{
			get
			{
				return this.stateStyles;
			}
		}

		/// <summary>
		/// Group headers keep their own state styles, separate from items, and the layout loader
		/// reads their normal and hot states.
		/// </summary>
		[Category("Appearance")]
		[Description("Represents the object that holds the format styles used to draw the groups' header in their different states.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ExplorerBarStateStyles GroupsStateStyles
		{
			get
			{
				return this.stateStylesForGroupsHeader;
			}
		}

		/// <summary>
		/// Special group headers have a third, independent state-style object, read the same way as
		/// the group one.
		/// </summary>
		[Description("Represents the object that holds the format styles used to draw the special groups' header in their different states.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Appearance")]
		public ExplorerBarStateStyles SpecialGroupsStateStyles
		{
			get
			{
				return this.stateStylesForSpecialGroupsHeader;
			}
		}
		#endregion

		#region ISupportVisualStyles Members

		/// <summary>
		/// Both interface members forward to the public ColorScheme and VisualStyleManager
		/// properties, so any logic in those properties also applies to interface callers.
		/// </summary>
		string ISupportVisualStyles.ColorScheme
		{
			get
			{
				return this.ColorScheme;
			}
			set
			{
				this.ColorScheme = value;
			}
		}

		VisualStyleManager ISupportVisualStyles.VisualStyleManager
		{
			get
			{
				return this.VisualStyleManager;
			}
			set
			{
				this.VisualStyleManager = value;
			}
		}
		#endregion


		#region IPersistComponentSettings Members

		/// <summary>
		/// Created on first use and recreated whenever SettingsKey no longer matches the cached
		/// instance's key. The comparison ignores case, so changing Bar1 to bar1 keeps the same
		/// object, while Bar1 to Bar2 builds a new one.
		/// </summary>
		internal JanusApplicationSettings ApplicationSettings
		{
			get
			{
				if (this.applicationSettings == null)
				{
	                this.applicationSettings = new JanusApplicationSettings(this, this.SettingsKey);
				}
	            else if (String.Compare(this.applicationSettings.SettingsKey, this.SettingsKey, true) != 0)
				{
	                this.applicationSettings = new JanusApplicationSettings(this, this.SettingsKey);
				}
				
				return this.applicationSettings;
			}
		}

		#endregion
	}
	#endregion
}
