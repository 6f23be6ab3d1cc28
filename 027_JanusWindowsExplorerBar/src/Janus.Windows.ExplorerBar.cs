/*
 * Saves and restores the explorer bar's whole layout to and from a stream, and exposes the format
 * styles used to draw its background, group headers and items. LoadLayoutFile finds the root entry
 * and passes its reader to Deserialize. Deserialize overwrites colours, state styles, appearance,
 * watermark, groups and scrolling settings, then redraws once. LoadLayoutFile then rebuilds the
 * saved layout collection and picks the current layout. SaveLayoutFile updates the active layout
 * and writes the control under the same root key. EndInit applies the current layout when designer
 * initialization ends, and each format style property has ShouldSerialize and Reset companions for
 * the designer.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.ExplorerBar
{
	/// <summary>
	/// Represents a container for the ExplorerBarGroup controls used to create a customizable user interface.
	/// </summary>
	public partial class ExplorerBar : Control, JNST, ISupportInitialize, IVisualStyleManagerListener, IJanusXmlLayoutsSupport, IMessageFilter , ISupportVisualStyles, IPersistComponentSettings
	{
        /// <summary>
        /// The bar reports no identifier, is not a collection and has no collection element name;
        /// only Serialize and Deserialize carry data through this interface.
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
	        get { return false; }
	    }

	    string IJanusXmlLayoutsSupport.CollectionElementName
	    {
	        get { return null; }
	    }

	    /// <summary>
	    /// Only the control's own properties are read here; the layout collection stored under
	    /// CurrentLayout is read separately by LoadLayoutFile.
	    /// </summary>
	    void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        { 
            Deserialize(info); 
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            Serialize(info);

            // The layout collection is written under CurrentLayout only when it holds at least one
            // layout, so an empty collection adds no key; on load that leaves layoutCollection
            // empty after its Clear.
            if (layoutCollection.Count > 0)
            {
                info.AddValue("CurrentLayout", layoutCollection);
            }
        }

	    /// <summary>
	    /// Nearly every value is read with a fallback default, so a key missing from the stream
	    /// sets that property to the default rather than keeping its current value. ShowEmptyGroups
	    /// and the objects filled in place are the exceptions. The order runs from colours and
	    /// styles through groups to scrolling, and a single Redraw comes last.
	    /// </summary>
	    private void Deserialize(JanusLayoutReader reader)
        {
		    // Colors

		    BackColor = (Color)reader.GetPropertyValue("BackColor", typeof(Color), SystemColors.Window);
            // This field is written directly here, and the same key is applied again through the
            // OfficeCustomColor property after VisualStyle and OfficeColorScheme are set.
            officeCustomColor = (Color)reader.GetPropertyValue("OfficeCustomColor", typeof(Color), Color.Empty);
            officeScrollBarCustomColor = (Color)reader.GetPropertyValue("OfficeScrollBarCustomColor", typeof(Color), Color.Empty);
		    
            // Styles
			itemsStateStyles.Reset();
			// Reset runs first, so a state missing from the stream falls back to its default
			// instead of the value held before the load. The container object is read first, then
			// each of its format styles from its own key, each skipped when absent.
			PropertyValue pv = reader["ItemsStateStyles"];
			if (pv != null)
				pv.DeserializeObject(itemsStateStyles);
			pv = reader["ItemsStateStylesFormatStyle"];
			if (pv != null)
				pv.DeserializeObject(itemsStateStyles.FormatStyle);
			pv = reader["ItemsStateStylesHotFormatStyle"];
			if (pv != null)
				pv.DeserializeObject(itemsStateStyles.HotFormatStyle);
			pv = reader["ItemsStateStylesSelectedFormatStyle"];
			if (pv != null)
				pv.DeserializeObject(itemsStateStyles.SelectedFormatStyle);

			// Group headers follow the same reset-then-fill pattern but have only normal and hot
			// styles, no selected style.
			groupsStateStyles.Reset();
			pv = reader["GroupsStateStyles"];
			if (pv != null)
				pv.DeserializeObject(groupsStateStyles);
			pv = reader["GroupsStateStylesFormatStyle"];
			if (pv != null)
				pv.DeserializeObject(groupsStateStyles.FormatStyle);
			pv = reader["GroupsStateStylesHotFormatStyle"];
			if (pv != null)
				pv.DeserializeObject(groupsStateStyles.HotFormatStyle);

			specialGroupsStateStyles.Reset();
			// The special groups container is read by key through the reader itself rather than
			// through a null-checked PropertyValue; its two format styles use the null-checked
			// pattern.
			reader.DeserializeObject("SpecialGroupsStateStyles",specialGroupsStateStyles);
			pv = reader["SpecialGroupsStateStylesFormatStyle"];
			if (pv != null)
				pv.DeserializeObject(specialGroupsStateStyles.FormatStyle);
			pv = reader["SpecialGroupsStateStylesHotFormatStyle"];
			if (pv != null)
				pv.DeserializeObject(specialGroupsStateStyles.HotFormatStyle);

			// The style is read into the existing BackgroundFormatStyle instance, so the object
			// handed out by that property stays the same after a load.
			this.DeserializeFormatStyle(reader, "BackgoundFormatStyle", BackgroundFormatStyle);

			// Appearance
		    VisualStyle = (VisualStyle)reader.GetPropertyValue("VisualStyle", typeof(VisualStyle), VisualStyle.Standard);
		    // These values go through property setters rather than fields, so any work a setter
		    // does also happens during load; the defaults are the Default scheme and the Dark
		    // scroll bar style.
		    OfficeColorScheme = (OfficeColorScheme)reader.GetPropertyValue("OfficeColorScheme", typeof(OfficeColorScheme), OfficeColorScheme.Default);
		    OfficeScrollBarStyle = (OfficeScrollBarStyle)reader.GetPropertyValue("OfficeScrollBarStyle", typeof(OfficeScrollBarStyle), OfficeScrollBarStyle.Dark);
            OfficeCustomColor = (Color)reader.GetPropertyValue("OfficeCustomColor", typeof(Color), Color.Empty);
		    
            // VisualStyleAreas is filled in place rather than replaced.
            reader.DeserializeObject("VisualStyleAreas", VisualStyleAreas);

            // Background
		    alpha = (int)reader.GetPropertyValue("Alpha", typeof(int), -1);
		    // Alpha and AlphaMode are written to fields directly, with alpha defaulting to -1,
		    // while BackColorAlphaMode goes through its property.
		    alphaMode = (AlphaMode)reader.GetPropertyValue("AlphaMode", typeof(AlphaMode), AlphaMode.Opaque);
		    BackColorAlphaMode = (AlphaMode)reader.GetPropertyValue("BackColorAlphaMode", typeof(AlphaMode), AlphaMode.Empty);

		    BackgroundImage = (Image)reader.GetPropertyValue("BackgroundImage", typeof(Image), null);
		    // BackgroundImage becomes null when absent, and the draw mode defaults to Stretched.
		    backgroundImageMode = (ImageDrawMode)reader.GetPropertyValue("BackgroundImageMode", typeof(ImageDrawMode), ImageDrawMode.Stretched);

		    // Borders

		    borderStyle = (BorderStyle)reader.GetPropertyValue("BorderStyle", typeof(BorderStyle), BorderStyle.SunkenLight3D);

            // Missing border keys give SunkenLight3D and a thickness of 1.
            borderThickness = (int)reader.GetPropertyValue("BorderThickness", typeof(int), 1);

		    // Watermark
            watermarkAlpha = (float)reader.GetPropertyValue("WatermarkAlpha", typeof(float), 0f);
            // The watermark fields are only stored here; the watermark image is rebuilt later by
            // ResetWatermarkImage, after all of them are loaded.
            watermarkBackgroundImageAlpha = (int)reader.GetPropertyValue("WatermarkBackgroundImageAlpha", typeof(int), -1);
		    watermarkBackgroundImage = (string) reader.GetPropertyValue("WatermarkBackgroundImage", typeof(string), "");
		    watermarkImageAlpha = (int)reader.GetPropertyValue("WatermarkImageAlpha", typeof(int), -1);
		    watermarkImage = (string) reader.GetPropertyValue("WatermarkImage", typeof(string), "");

		    // The effect is read from the key named WatermarkPosition and defaults to Fade.
		    watermarkEffect = (Effect) reader.GetPropertyValue("WatermarkPosition", typeof (Effect), Effect.Fade);

			// Groups

			ForeColor = (Color)reader.GetPropertyValue("GroupStyle.TextColor", typeof(Color), DefaultForeColor);
		    // The group text colour is applied as the control's ForeColor.
		    groupAlphaMode = (AlphaMode) reader.GetPropertyValue("GroupStyle.AlphaMode", typeof (AlphaMode), AlphaMode.Empty);

		    // The default here is null and is checked, so a layout without ShowEmptyGroups keeps
		    // the current setting instead of resetting it.
		    object showEmptyGroups = reader.GetPropertyValue("ShowEmptyGroups", typeof(bool), null);
		    if (showEmptyGroups != null)
				this.showEmptyGroups = (bool) showEmptyGroups;

			PropertyValue pvGroups = reader["Groups"];
			// A fresh collection is built from the stream and then replaces groups. Existing
			// groups whose key matches an entry are reused, and all other existing groups are
			// dropped.
			ExplorerBarGroupCollection collection = new ExplorerBarGroupCollection(this);
			if (pvGroups != null)
			{
				JanusLayoutReader groupsReader = pvGroups.GetLayoutReader();
				if (groupsReader != null)
				{
					for (int i = 0, count = groupsReader.Count; i < count; i++)
					{
						PropertyValue groupValue = groupsReader[i];

						// A new group is created from the entry name and filled from the stream;
						// it is kept only when no existing group matches its key.
						ExplorerBarGroup group = new ExplorerBarGroup(groupValue.Name);
						groupValue.DeserializeObject(group);

						// Example: old groups A, B, C; the stream holds A, C and a keyless D. A
						// and C are found by key, filled again from their entries and reused as
						// the same instances, while D stays new.
						if (group.Key.Length > 0)
						{
							ExplorerBarGroup parentGroup = groups.Find(group.Key);
							if (parentGroup != null)
							{
								groupValue.DeserializeObject(parentGroup);
								group = parentGroup;
							}
						}
						// Groups are added without raising collection events while the collection
						// is being built.
						collection.AddNoEvent(group);

						// In design mode, with a site container, each group's container control is
						// registered with that container.
						if (this.DesignMode && Container != null && group.ContainerControl != null)
							this.Container.Add(group.ContainerControl);
					}
				}
			}

            // Old groups absent from the new collection are removed, and kept ones are re-owned by
            // it. In the example, A is kept, B is removed, and C is kept.
            for (int i = 0; i < groups.Count; i++)
            {
                ExplorerBarGroup g = groups[i];
                if (!collection.Contains(g))
                {
                    groups.Remove(g);
                    // Removing shifts later items down one slot, so the index steps back to avoid
                    // skipping the next group.
                    i--;
                }
                else
                    g.owner = collection;
            }
            // The final order comes from Sort, not from the order of entries in the stream.
            groups = collection;
            groups.Sort();

		    // Both indices default to -1 when absent; ExpandGroupOnHover defaults to true.
		    groupsTopIndex = (int)reader.GetPropertyValue("GroupsTopIndex", typeof(int), -1);
		    selectedGroupIndex = (int)reader.GetPropertyValue("SelectedGroupIndex", typeof(int), -1);
		    expandGroupOnHover = (bool)reader.GetPropertyValue("ExpandGroupOnHover", typeof(bool), true);

		    // Image size defaults to Size.Empty, nothing is owner drawn by default, and the
		    // owner-drawn sizes default to -1.
		    imageSize = (Size)reader.GetPropertyValue("ImageSize", typeof(Size), Size.Empty);
            ownerDrawnArea = (OwnerDrawnArea)reader.GetPropertyValue("OwnerDrawnArea", typeof(OwnerDrawnArea), OwnerDrawnArea.None);
            ownerDrawnImageWidth = (int)reader.GetPropertyValue("OwnerDrawnImageWidth", typeof(int), -1);
            ownerDrawnGroupHeaderHeight = (int)reader.GetPropertyValue("OwnerDrawnGroupHeaderHeight", typeof(int), -1);
            ownerDrawnClipImage = (bool)reader.GetPropertyValue("OwnerDrawnClipImage", typeof(bool), true);
            showToolTips = (bool)reader.GetPropertyValue("ShowToolTips", typeof(bool), true);

            // Scroll Bar

            themedArea = (ThemedArea)reader.GetPropertyValue("ThemedArea", typeof(ThemedArea), ThemedArea.All);
            // Missing scrolling keys give an automatic vertical scroll bar, a step of 10 and no
            // small-change scrolling.
            verticalScrollBar = (VerticalScrollBar)reader.GetPropertyValue("VerticalScrollBar", typeof(VerticalScrollBar), VerticalScrollBar.Automatic);
		    scrollStep = (int)reader.GetPropertyValue("ScrollStep", typeof(int), 10);
            smallChangeScroll = (bool) reader.GetPropertyValue("SmallChangeScroll",typeof (bool), false);

            // This runs after every watermark field is set. The image list and scroll bar style
            // objects are then filled in place, and one Redraw shows all the loaded values.
            ResetWatermarkImage();
            reader.DeserializeObject("ImageList", clipImageWatcher);
            reader.DeserializeObject("ScrollBarStyle", ScrollBarStyle);
            Redraw();
        }

        /// <summary> 
        /// Loads a layout file into the control.
        /// </summary>
		/// <param name="stream">A Stream object with the file contents.</param>
        /// <seealso cref="ExplorerBar.SaveLayoutFile"/>
		public void LoadLayoutFile(Stream stream)
		{
		    // The stream must hold a root entry named ExplorerBarLayoutFile, the key
		    // SaveLayoutFile writes.
		    JanusLayoutReader root = JanusLayoutReader.FromStream(stream);
		    PropertyValue pv = root["ExplorerBarLayoutFile"];

		    // Without that entry the method returns and changes nothing: properties, groups and
		    // layouts stay as they were.
		    if (pv != null)
		    {
		        // The active layout is cleared before properties and the layout collection are
		        // replaced; it is set again only after the new collection is read.
		        CurrentLayout = null;

		        JanusLayoutReader reader = pv.GetLayoutReader();

                Deserialize(reader);

		        // The old layouts are discarded even when the stream has no CurrentLayout key,
		        // which leaves the collection empty.
		        layoutCollection.Clear();

		        pv = reader["CurrentLayout"];
		        if (pv != null)
		        {
		            pv.DeserializeObject(layoutCollection);
		        }

                // Look for the current layout to apply.
		        ExplorerBarLayout current = layoutCollection.GetCurrentLayout();
		        // OnLayoutLoad is raised here only in the branch where no current layout was
		        // found.
		        if (current != null)
		        {
		            CurrentLayout = current;
		        }
                else
                {
                    // None layotut
                    CurrentLayout = null;

                    // raise event.
                    OnLayoutLoad(EventArgs.Empty);
                }
		    }
		}

	    /// <summary> 
		/// Saves a layout file.
		/// </summary>
		/// <param name="stream">A Stream object.</param>
        /// <seealso cref="ExplorerBar.LoadLayoutFile"/>
		public void SaveLayoutFile(Stream stream)
		{
            // The active layout is updated first so the saved copy reflects the control's present
            // state.
            if (currentLayout != null)
            {
                currentLayout.Update();
            }

		    // The root key matches the one LoadLayoutFile looks up, and LayoutType records the
		    // control's type name.
		    PropertyValue pvroot = new PropertyValue("ExplorerBarLayoutFile", this);
		    pvroot.LayoutType = "Janus.Windows.ExplorerBar.ExplorerBar";

		    JanusLayoutWriter root = new JanusLayoutWriter(pvroot, true);

            // The whole layout tree is written to the caller's stream, which the method does not
            // close.
            root.FillStream(stream);
		}

        /// <summary>
        /// Creates the components container; the suspend and resume pair make no layout changes.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SuspendLayout();
            this.ResumeLayout(false);
        }

	    /// <summary>
	    /// True only between BeginInit and EndInit.
	    /// </summary>
	    internal bool IsInitializing
	    {
	        get { return isinit; }
	    }

	    void ISupportInitialize.BeginInit()
	    {
	        isinit = true;
	    }

	    void ISupportInitialize.EndInit()
	    {
	        // An EndInit without a matching BeginInit, or a second EndInit, does nothing.
	        if (isinit)
	        {
	            isinit = false;

                // The image watcher finishes its own initialization before the layout is applied.
                if (clipImageWatcher != null)
                    clipImageWatcher.EndInit();
                
                // Update the current layout
	            currentLayout = layoutCollection.GetCurrentLayout();
                // The field is assigned directly rather than through CurrentLayout; the layout is
                // applied only when one is found, and OnLayoutLoad is raised either way.
                if (currentLayout != null)
                    currentLayout.Apply(this);
                
                OnLayoutLoad(EventArgs.Empty);
            }
	    }

	    /// <summary>
	    /// The property is read-only and uses Content visibility, so the designer persists the
	    /// style's properties rather than replacing the object.
	    /// </summary>
	    [Category("Appearance")]
		[Description("The ExplorerBarFormatStyle object used to draw background of the ExplorerBar control.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public ExplorerBarFormatStyle BackgroundFormatStyle
		{
			get { return backgroundFormatStyle; }
		}

		/// <include file='Object.xml' path='doc/method[@name="ShouldSerializeBackgroundFormatStyle"]/*'/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBackgroundFormatStyle()
		{
			return backgroundFormatStyle.ShouldSerialize();
		}

		/// <include file='Object.xml' path='doc/method[@name="ResetBackgroundFormatStyle"]/*'/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetBackgroundFormatStyle()
		{
			// When ShouldSerialize reports nothing to persist, both the reset and the repaint are
			// skipped.
			if (backgroundFormatStyle.ShouldSerialize()) 
			{
				backgroundFormatStyle.Reset();
				this.Redraw();
			}
		}

		/// <summary>
        /// Returns the ExplorerBarFormatStyle object used to draw the groups' header in the ExplorerBar control.
		/// </summary>
		[Browsable(false)]
		[Description("The ExplorerBarFormatStyle object used to draw the groups' header in the ExplorerBar control.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
        [Obsolete("'GroupFormatStyle' is obsolete: This property has been deprecated. Use the GroupsStateStyle.FormatStyle property instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ExplorerBarFormatStyle GroupsFormatStyle
		{
			// This style and the other obsolete ones below are hidden from the property grid and
			// from designer serialization; each Obsolete message names the state-style property to
			// use instead.
			get { return groupsFormatStyle; }
		}

		/// <include file='Object.xml' path='doc/method[@name="ShouldSerializeGroupsFormatStyle"]/*'/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeGroupsFormatStyle()
		{
			return groupsFormatStyle.ShouldSerialize();
		}

		/// <include file='Object.xml' path='doc/method[@name="ResetGroupsFormatStyle"]/*'/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetGroupsFormatStyle()
		{
			// Follows the same conditional reset-and-redraw rule as ResetBackgroundFormatStyle.
			if (groupsFormatStyle.ShouldSerialize()) 
			{
				groupsFormatStyle.Reset();
				this.Redraw();
			}
		}

		/// <summary>
	    /// Returns the ExplorerBarFormatStyle object used to draw the header of the ExplorerBarGroup marked as special in the ExplorerBar control.
		/// </summary>
		[Description("Returns the ExplorerBarFormatStyle object used to draw the header of the ExplorerBarGroup marked as special in the ExplorerBar control.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Browsable(false)]
        [Obsolete("'SpecialGroupsFormatStyle' is obsolete: This property has been deprecated. Use the SpecialGroupsStateStyles.FormatStyle property instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ExplorerBarFormatStyle SpecialGroupsFormatStyle
		{
			get { return specialGroupsFormatStyle; }
		}

		/// <include file='Object.xml' path='doc/method[@name="ShouldSerializeSpecialGroupsFormatStyle"]/*'/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeSpecialGroupsFormatStyle()
		{
			return specialGroupsFormatStyle.ShouldSerialize();
		}

		/// <include file='Object.xml' path='doc/method[@name="ResetSpecialGroupsFormatStyle"]/*'/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetSpecialGroupsFormatStyle()
		{
			// Follows the same conditional reset-and-redraw rule as ResetBackgroundFormatStyle.
			if (specialGroupsFormatStyle.ShouldSerialize()) 
			{
				specialGroupsFormatStyle.Reset();
				this.Redraw();
			}
		}

		/// <summary>
        /// Returns the ExplorerBarFormatStyle object used to draw the items in the ExplorerBar control.
		/// </summary>
		[Description("Returns the ExplorerBarFormatStyle object used to draw the items in the ExplorerBar control.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Browsable(false)]
        [Obsolete("'ItemsFormatStyle' is obsolete: This property has been deprecated. Use the ItemsStateStyles.FormatStyle property instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden)]
		public ExplorerBarFormatStyle ItemsFormatStyle
		{
			get { return itemsFormatStyle; }
		}

		/// <include file='Object.xml' path='doc/method[@name="ShouldSerializeItemsFormatStyle"]/*'/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeItemsFormatStyle()
		{
			return itemsFormatStyle.ShouldSerialize();
		}

		/// <include file='Object.xml' path='doc/method[@name="ResetItemsFormatStyle"]/*'/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetItemsFormatStyle()
		{
			if (itemsFormatStyle.ShouldSerialize()) 
			{
				itemsFormatStyle.Reset();
			    // Reset alone does not give the items' default, so the blend is set back to 0.55
			    // afterwards.
			    itemsFormatStyle.Blend = 0.55f;

				this.Redraw();
			}
		}

		/// <summary>
        /// Returns the ExplorerBarFormatStyle object used to draw the selected item in the ExplorerBar control.
		/// </summary>
		[Description("Returns the ExplorerBarFormatStyle object used to draw the selected item in the ExplorerBar control.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Browsable(false)]
        [Obsolete("'SelectedItemFormatStyle' is obsolete: This property has been deprecated. Use the ItemsStateStyles.SelectedFormatStyle property instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ExplorerBarFormatStyle SelectedItemFormatStyle
		{
			get { return selectedItemFormatStyle; }
		}

		/// <include file='Object.xml' path='doc/method[@name="ShouldSerializeSelectedtemFormatStyle"]/*'/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeSelectedtemFormatStyle()
		{
			return selectedItemFormatStyle.ShouldSerialize();
		}

		/// <include file='Object.xml' path='doc/method[@name="ResetSelectedItemFormatStyle"]/*'/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetSelectedItemFormatStyle()
		{
			// Unlike the resets above, this one runs without checking ShouldSerialize and does not
			// redraw.
			selectedItemFormatStyle.Reset();
		}

		/// <summary>
        /// Returns the ExplorerBarFormatStyle object used to draw the items in the ExplorerBar control when the mouse is over them.
		/// </summary>
		[Description("Returns the ExplorerBarFormatStyle object used to draw the items in the ExplorerBar control when the mouse is over them.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Browsable(false)]
        [Obsolete("'HoverItemFormatStyle' is obsolete: This property has been deprecated. Use the ItemsStateStyles.HotFormatStyle property instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ExplorerBarFormatStyle HoverItemFormatStyle
		{
			get { return hoverItemFormatStyle; }
		}

		/// <include file='Object.xml' path='doc/method[@name="ShouldSerializeHoverItemFormatStyle"]/*'/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeHoverItemFormatStyle()
		{
			return hoverItemFormatStyle.ShouldSerialize();
		}

		/// <include file='Object.xml' path='doc/method[@name="ResetHoverItemFormatStyle"]/*'/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetHoverItemFormatStyle()
		{
			// Resets unconditionally and does not redraw.
			hoverItemFormatStyle.Reset();
		}

		/// <summary>
        /// Returns the ExplorerBarFormatStyle object used to draw the groups' header in the ExplorerBar control when the mouse is over them.
		/// </summary>
		[Description("Returns the ExplorerBarFormatStyle object used to draw the groups' header in the ExplorerBar control when the mouse is over them.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Browsable(false)]
        [Obsolete("'HoverGroupFormatStyle' is obsolete: This property has been deprecated. Use the GroupsStateStyles.HotFormatStyle property instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ExplorerBarFormatStyle HoverGroupFormatStyle
		{
			get { return hoverGroupFormatStyle; }
		}

		/// <include file='Object.xml' path='doc/method[@name="ResetHoverGroupFormatStyle"]/*'/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetHoverGroupFormatStyle()
		{
			// Resets unconditionally and does not redraw.
			hoverGroupFormatStyle.Reset();
		}

		/// <include file='Object.xml' path='doc/method[@name="ShouldSerializeHoverGroupFormatStyle"]/*'/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeHoverGroupFormatStyle()
		{
			return hoverGroupFormatStyle.ShouldSerialize();
		}
		
		/// <summary>
        /// Returns the ExplorerBarFormatStyle object used to draw the header of ExplorerBarGroup marked as special when the mouse is over them.
		/// </summary>
		[Description("Returns the ExplorerBarFormatStyle object used to draw the header of ExplorerBarGroup marked as special when the mouse is over them.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Browsable(false)]
        [Obsolete("'HoverSpecialGroupFormatStyle' is obsolete: This property has been deprecated. Use the SpecialGroupsStateStyles.HotFormatStyle property instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ExplorerBarFormatStyle HoverSpecialGroupFormatStyle
		{
			get { return hoverSpecialGroupFormatStyle; }
		}

		/// <include file='Object.xml' path='doc/method[@name="ResetHoverSpecialGroupFormatStyle"]/*'/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetHoverSpecialGroupFormatStyle()
		{
			// Resets unconditionally and does not redraw.
			hoverSpecialGroupFormatStyle.Reset();
		}

		/// <include file='Object.xml' path='doc/method[@name="ShouldSerializeHoverSpecialGroupFormatStyle"]/*'/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeHoverSpecialGroupFormatStyle()
		{
			return hoverSpecialGroupFormatStyle.ShouldSerialize();
		}

		/// <summary>
        /// Represents the ExplorerBarStateStyles object that holds the format styles that are used to draw the items in their different state.
		/// </summary>
		[Category("Appearance")]
		[Description("Represents the object that holds the format styles used to draw the items in their different states.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ExplorerBarStateStyles ItemsStateStyles
        {
            // This is the same instance that Deserialize resets and fills, so references held by
            // callers stay valid across a layout load.
            get { return itemsStateStyles; }
        }

		/// <summary>
        /// Represents the ExplorerBarStateStyles object that holds the format styles that are used to draw the groups' header in their different states.
		/// </summary>
		[Category("Appearance")]
		[Description("Represents the object that holds the format styles used to draw the groups' header in their different states.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ExplorerBarStateStyles GroupsStateStyles
		{
			// This is also the instance Deserialize resets and fills; it holds only the normal and
			// hot styles.
			get { return groupsStateStyles; }
		}
    }
}
