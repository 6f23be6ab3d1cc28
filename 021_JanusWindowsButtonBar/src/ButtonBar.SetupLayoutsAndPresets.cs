/*
 * Persists and restores the bar's appearance and groups through the layout reader and writer,
 * builds the scroll panes, image list and format styles at startup, and switches between preset
 * looks. LoadLayoutFile and SaveLayoutFile wrap the whole control under one "ButtonBarLayouts"
 * entry. ReadLayout overwrites the control's fields from that entry and falls back to fixed
 * defaults for absent keys. InitializeComponent must run before InitializeButtonBar, which fills
 * the image list it creates and registers the control with VisualStyleManager; Dispose undoes that
 * registration. SetButtonBarStyle resets groups and items, then layers a preset on top, and one
 * timer drives both repeated scrolling and the delayed group switch during a drag hover.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common.Layouts;
using Janus.Windows.Common;
using System.IO;

namespace Janus.Windows.ButtonBar
{
    /// <summary>
    /// Represents a Janus Windows ButtonBar.
    /// </summary>
    public partial class ButtonBar : Control, IFormatStyleOwner, ISupportInitialize, IJanusXmlLayoutsSupport, ISupportVisualStyles, IPersistComponentSettings, IVisualStyleManagerListener
    {
        /// <summary>
        /// Overwrites the control's settings from a layout reader. Every key read with
        /// GetPropertyValue falls back to its given default, so a layout with no "Alpha" entry
        /// leaves alpha at 255, not at its previous value. Most values go straight into fields
        /// without their setters, and the single RefreshLayout call at the end recomputes the
        /// layout once for all of them.
        /// </summary>
        private void ReadLayout(JanusLayoutReader reader)
        {
            this.BackColor = (Color)reader.GetPropertyValue(@"BackColor", typeof(Color), SystemColors.Control);
            this.backColorGradient = (Color)reader.GetPropertyValue(@"BackColorGradient", typeof(Color), Color.Empty);
            this.flatBorderColor = (Color)reader.GetPropertyValue(@"FlatBorderColor", typeof(Color), Color.Red);
            this.groupHeaderBackColorGradient = (Color)reader.GetPropertyValue(@"GroupHeaderBackColorGradient", typeof(Color), Color.Empty);
            this.showGroupHeaders = (bool)reader.GetPropertyValue(@"ShowGroupHeaders", typeof(bool), true);
            // Read with a null default so an absent key can be told apart; when the key is
            // missing, showGroupHeadersInNavigationPane keeps whatever value it had before this
            // call.
            object showInPane = reader.GetPropertyValue(@"ShowGroupHeadersInNavigationPane", typeof(bool), null);
            if (showInPane != null)
            {
                this.showGroupHeadersInNavigationPane = new Nullable<bool>((bool)showInPane);
            }

            // Reset before deserializing so any style the layout does not mention returns to its
            // defaults instead of carrying over from the current look.
            this.itemsStateStyles.Reset();

            reader.DeserializeObject(@"DefaultFormatStyleNormal", this.itemsStateStyles);

            // The separate format-style entries are optional; each is applied only when its key
            // exists, on top of what DeserializeObject just filled in.
            PropertyValue value = reader[@"DefaultFormatStyleNormalFormatStyle"];
            if (value != null)
            {
                value.DeserializeObject(this.itemsStateStyles.FormatStyle);
            }

            value = reader[@"DefaultFormatStyleDisabledFormatStyle"];
            if (value != null)
            {
                value.DeserializeObject(this.itemsStateStyles.DisabledFormatStyle);
            }

            value = reader[@"DefaultFormatStyleSelectedFormatStyle"];
            if (value != null)
            {
                value.DeserializeObject(this.itemsStateStyles.SelectedFormatStyle);
            }

            // Group styles get the same reset-then-fill treatment, but only the normal format and
            // background entries are read for them.
            this.groupsStateStyles.Reset();

            reader.DeserializeObject(@"GroupsNormalStyle", this.groupsStateStyles);

            value = reader[@"GroupsNormalStyleFormatStyle"];
            if (value != null)
            {
                value.DeserializeObject(this.groupsStateStyles.FormatStyle);
            }

            this.ReadFormatStyle(reader, @"GroupsNormalStyleBackgroundFormatStyle", this.groupsBackgroundFormatStyle);

            this.imageSize = (Size)reader.GetPropertyValue(@"ImageSize", typeof(Size), Size.Empty);
            this.buttonSize = (Size)reader.GetPropertyValue(@"ButtonSize", typeof(Size), Size.Empty);
            reader.DeserializeObject(@"VisualStylesAreas", this.VisualStyleAreas);

            // These four values go through their properties rather than fields, unlike most values
            // here, so whatever their setters do also runs during loading.
            this.VisualStyle = (VisualStyle)reader.GetPropertyValue(@"VisualStyle", typeof(VisualStyle), VisualStyle.Standard);
            this.OfficeColorScheme = (OfficeColorScheme)reader.GetPropertyValue(@"OfficeColorScheme", typeof(OfficeColorScheme), OfficeColorScheme.Default);
            this.OfficeCustomColor = (Color)reader.GetPropertyValue(@"OfficeCustomColor", typeof(Color), this.defaultOfficeCustomColor);
            this.useOfficeColorSchemeOnDesigningMode = (bool)reader.GetPropertyValue(@"UseOfficeColorSchemeOnDesigningMode", typeof(bool), true);
            this.alpha = (int)reader.GetPropertyValue(@"Alpha", typeof(int), 255);
            this.alphaMode = (AlphaMode)reader.GetPropertyValue(@"AlphaMode", typeof(AlphaMode), AlphaMode.Opaque);
            this.backgroundAlphaMode = (AlphaMode)reader.GetPropertyValue(@"DefaultFormatStyleNormalAlphaMode", typeof(AlphaMode), AlphaMode.Empty);
            this.BackgroundImage = (Image)reader.GetPropertyValue(@"DefaultFormatStyleNormalBackgroundImage", typeof(Image), null);
            this.backgroundImageDrawMode = (ImageDrawMode)reader.GetPropertyValue(@"DefaultFormatStyleNormalBackgroundImageDrawMode", typeof(ImageDrawMode), ImageDrawMode.Stretched);
            this.borderStyle = (BorderStyle)reader.GetPropertyValue(@"BorderStyle", typeof(BorderStyle), BorderStyle.Light3D);
            this.backgroundImageDrawOpacity = (float)reader.GetPropertyValue(@"DefaultFormatStyleNormalBackgroundImageDrawOpacity", typeof(float), 0f);
            // Image indices for the normal, selected and hot states default to -1 when their keys
            // are absent.
            this.normalImageIndex = (int)reader.GetPropertyValue(@"DefaultFormatStyleNormalImageList1Index", typeof(int), -1);
            this.normalImageKey = (string)reader.GetPropertyValue(@"DefaultFormatStyleNormalImageList1Key", typeof(string), "");
            this.selectedImageIndex = (int)reader.GetPropertyValue(@"DefaultFormatStyleSelectedImageList1Index", typeof(int), -1);
            this.selectedImageKey = (string)reader.GetPropertyValue(@"DefaultFormatStyleSelectedImageList1Key", typeof(string), "");
            this.hotImageIndex = (int)reader.GetPropertyValue(@"DefaultFormatStyleHotImageList1Index", typeof(int), -1);
            this.hotImageKey = (string)reader.GetPropertyValue(@"DefaultFormatStyleHotImageList1Key", typeof(string), "");
            this.dragMode = (DragMode)reader.GetPropertyValue(@"DragMode", typeof(DragMode), DragMode.Automatic);
            this.dragStyle = (DragStyle)reader.GetPropertyValue(@"DragStyle", typeof(DragStyle), DragStyle.DropLine);
            this.Font = (Font)reader.GetPropertyValue(@"Font", typeof(Font), Control.DefaultFont);
            this.fontAlphaMode = (AlphaMode)reader.GetPropertyValue(@"FontAlphaMode", typeof(AlphaMode), AlphaMode.Empty);
            this.groupAppearance = (GroupAppearance)reader.GetPropertyValue(@"GroupAppearance", typeof(GroupAppearance), GroupAppearance.Light3D);
            // The old group collection is cleared and replaced by a new one owned by this control;
            // if the layout has no "Groups" entry, the bar ends up with no groups at all.
            PropertyValue groupsValue = reader[@"Groups"];
            this.groups.Clear();
            groups = new ButtonBarGroupCollection(this);
            if (groupsValue != null)
            {
                groupsValue.DeserializeObject(groups);
            }

            this.useLayoutCollection = (bool)reader.GetPropertyValue(@"UseButtonBarLayoutCollection", typeof(bool), true);
            this.itemAppearance = (ItemAppearance)reader.GetPropertyValue(@"ItemAppearance", typeof(ItemAppearance), ItemAppearance.PopUp);
            this.allowDrop = (bool)reader.GetPropertyValue(@"AllowDrop", typeof(bool), true);
            this.orientation = (ButtonBarOrientation)reader.GetPropertyValue(@"Orientation", typeof(ButtonBarOrientation), ButtonBarOrientation.Vertical);
            this.ownerDrawnArea = (OwnerDrawnArea)reader.GetPropertyValue(@"OwnerDrawnArea", typeof(OwnerDrawnArea), OwnerDrawnArea.None);
            this.ScrollLocation = (ScrollLocation)reader.GetPropertyValue(@"ScrollLocation", typeof(ScrollLocation), ScrollLocation.GroupsLevel);
            this.selectionArea = (SelectionArea)reader.GetPropertyValue(@"SelectionArea", typeof(SelectionArea), SelectionArea.FullItem);
            this.showToolTips = (bool)reader.GetPropertyValue(@"ShowToolTips", typeof(bool), true);
            this.tabStop = (bool)reader.GetPropertyValue(@"TabStop", typeof(bool), true);
            this.useThemes = (ThemedArea)reader.GetPropertyValue(@"UseThemes", typeof(ThemedArea), ThemedArea.All);
            this.RefreshLayout(true);
        }

        /// <summary>
        /// Internal entry points that pass straight through to WriteLayout and ReadLayout; the
        /// stream methods below go through LoadLayout.
        /// </summary>
        internal void SaveLayout(JanusLayoutWriter writer)
        {
            this.WriteLayout(writer);
        }

        internal void LoadLayout(JanusLayoutReader reader)
        {
            this.ReadLayout(reader);
        }

        /// <summary>
        /// Loads the ButtonBar's layout from the specified stream.
        /// </summary>
        /// <param name="stream">Stream where the ButtonBar's layout will be loaded from.</param>
        public void LoadLayoutFile(Stream stream)
        {
            // Nothing changes when the stream lacks a "ButtonBarLayouts" entry, so such a stream
            // is ignored without error.
            JanusLayoutReader fileReader = JanusLayoutReader.FromStream(stream);
            PropertyValue value = fileReader[@"ButtonBarLayouts"];
            if (value != null)
            {
                // The current layout is cleared first so the base settings load with no layout
                // selected. The layout list is then emptied and refilled from the nested
                // "LayoutInfo" entry, so layouts from before the load never remain in this branch.
                this.CurrentLayout = null;
                JanusLayoutReader layoutReader = value.GetLayoutReader();
                LoadLayout(layoutReader);
                this.layouts.Clear();
                value = layoutReader[@"LayoutInfo"];
                if (value != null)
                {
                    value.DeserializeObject(this.layouts);
                }

                // AllUsersOnly picks the layout to activate. When it returns null, no layout
                // becomes current and OnLayoutLoad is called here directly.
                ButtonBarLayout layout = this.layouts.AllUsersOnly();
                if (layout != null)
                {
                    this.CurrentLayout = layout;
                }
                else
                {
                    this.CurrentLayout = null;
                    this.OnLayoutLoad(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Saves the ButtonBar's layout to the specified stream.
        /// </summary>
        /// <param name="stream">Stream where the layout will be written.</param>
        public void SaveLayoutFile(Stream stream)
        {
            // The active layout is updated first so it records the control's present settings
            // before the control is written out.
            if (this.currentLayout != null)
            {
                this.currentLayout.Update();
            }

            // Uses the same "ButtonBarLayouts" key that LoadLayoutFile looks for, tagged with a
            // fixed layout type, so a saved stream can be read back by it.
            PropertyValue layoutValue = new PropertyValue(@"ButtonBarLayouts", this);
            layoutValue.LayoutType = @"Robust2005.1.CompatibleFirstVersion.1.0.52.0.2008-07-03 18:56:13Z";
            JanusLayoutWriter writer = new JanusLayoutWriter(layoutValue, true);
            writer.FillStream(stream);
        }

        /// <summary>
        /// Sets up scroll images, collections, format styles and scroll panes. imageList is created
        /// in InitializeComponent, so that method has to run first.
        /// </summary>
        private void InitializeButtonBar()
        {
            // Images are added in the order first, fourth, second, third. A missing one is
            // skipped, which shifts the indices of those after it, and both panes below share this
            // list.
            this.imageList.Images.Clear();
            Image firstImage = HelperFunctions.GetImageResource(ScrollImageNames.First());
            Image fourthImage = HelperFunctions.GetImageResource(ScrollImageNames.Fourth());
            Image secondImage = HelperFunctions.GetImageResource(ScrollImageNames.Second());
            Image thirdImage = HelperFunctions.GetImageResource(ScrollImageNames.Third());
            if (firstImage != null)
            {
                this.imageList.Images.Add(firstImage);
            }

            if (fourthImage != null)
            {
                this.imageList.Images.Add(fourthImage);
            }

            if (secondImage != null)
            {
                this.imageList.Images.Add(secondImage);
            }

            if (thirdImage != null)
            {
                this.imageList.Images.Add(thirdImage);
            }

            this.visualStyleAreas = new ButtonBarVisualStyleAreas(this);
            this.groups = new ButtonBarGroupCollection(this);
            this.borderStyle = BorderStyle.Light3D;
            this.layouts = new ButtonBarLayoutCollection(this);

            this.InitializeRendering();
            this.RefreshLayout(true);

            this.trackedObject = null;
            this.trackedBounds = Rectangle.Empty;

            // Both panes get the same look values; they differ only in the -1 and 1 argument and
            // the click handler wired to each. Empty bounds give them no size until layout sets
            // it.
            this.scrollUpPane = new NavigationPane(this, -1, this.orientation, this.GroupAppearance, this.borderStyle, this.FlatBorderColor, this.imageList);
            this.scrollDownPane = new NavigationPane(this, 1, this.orientation, this.GroupAppearance, this.borderStyle, this.FlatBorderColor, this.imageList);

            this.scrollUpPane.Click += this.ScrollUpPane_Click;
            this.scrollDownPane.Visible = true;
            this.scrollUpPane.Visible = true;
            this.scrollDownPane.Bounds = Rectangle.Empty;
            this.scrollUpPane.Bounds = Rectangle.Empty;
            this.scrollDownPane.Click += this.ScrollDownPane_Click;

            // The state-style sets wrap the format styles created just before them. The groups set
            // gets null for its selected style, and the disabled and pressed styles are given
            // their predefined kinds afterwards.
            this.groupsBackgroundFormatStyle = new ButtonBarFormatStyle(this, PredefinedStyle.GroupBackground);
            this.groupsFormatStyle = new ButtonBarFormatStyle(this, PredefinedStyle.Groups);
            this.itemsFormatStyle = new ButtonBarFormatStyle(this, PredefinedStyle.Items);
            this.groupsHotFormatStyle = new ButtonBarFormatStyle(this, PredefinedStyle.Hot);
            this.itemsHotFormatStyle = new ButtonBarFormatStyle(this, PredefinedStyle.Hot);
            this.itemsSelectedFormatStyle = new ButtonBarFormatStyle(this, PredefinedStyle.Selected);
            this.itemsStateStyles = new ButtonBarStateStyles(this, this.itemsFormatStyle, this.itemsHotFormatStyle, this.itemsSelectedFormatStyle);
            this.groupsStateStyles = new ButtonBarStateStyles(this, this.groupsFormatStyle, this.groupsHotFormatStyle, null);
            this.itemsStateStyles.DisabledFormatStyle.PredefinedStyle = PredefinedStyle.Disabled;
            this.itemsStateStyles.PressedFormatStyle.PredefinedStyle = PredefinedStyle.Pressed;
            this.groupsStateStyles.DisabledFormatStyle.PredefinedStyle = PredefinedStyle.Disabled;

            // As child controls the panes receive their own clicks; BringToFront puts the down
            // pane above the up pane where they overlap.
            this.Controls.Add(this.scrollUpPane);
            this.Controls.Add(this.scrollDownPane);
            this.scrollDownPane.BringToFront();

            // Items-level scrolling is the starting default, and the listener registration here is
            // matched by RemoveListener in Dispose.
            this.ScrollLocation = ScrollLocation.ItemsLevel;
            VisualStyleManager.AddListener(this);
        }

        /// <summary>
        /// Settings are saved before components are disposed, and only at run time when
        /// saveSettings is set. Unhooking ColorSchemeChanged drops the color scheme source's
        /// reference to this control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this.saveSettings && !this.DesignMode)
            {
                this.SaveComponentSettings();
            }

            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            VisualStyleManager.RemoveListener(this);
            this.RestoreCursor();
            if (this.colorSchemeSource != null)
            {
                this.colorSchemeSource.ColorSchemeChanged -= new ColorSchemeChangedEventHandler(this.OnOfficePaletteColorChanged);
                this.colorSchemeSource = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the timer, image list and edit text box. The image list takes 15 by 15 images
        /// with magenta shown as transparent, and the text box starts borderless, multiline and
        /// with zero size.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new global::System.ComponentModel.Container();
            this.hoverTimer = new global::System.Windows.Forms.Timer(this.components);
            this.imageList = new global::System.Windows.Forms.ImageList(this.components);
            this.editTextBox = new global::System.Windows.Forms.TextBox();
            this.hoverTimer.Tick += this.HoverTimer_Tick;
            this.imageList.ColorDepth = global::System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList.ImageSize = new global::System.Drawing.Size(15, 15);
            this.imageList.TransparentColor = global::System.Drawing.Color.Magenta;
            this.editTextBox.AutoSize = false;
            this.editTextBox.BorderStyle = global::System.Windows.Forms.BorderStyle.None;
            this.editTextBox.Location = new global::System.Drawing.Point(230, 17);
            this.editTextBox.Multiline = true;
            this.editTextBox.Name = @"TextBox";
            this.editTextBox.Size = new global::System.Drawing.Size(0, 0);
            this.editTextBox.TabIndex = 0;
            this.editTextBox.Text = @"";
        }

        /// <summary>
        /// One timer serves two jobs. While scrollTimerActive is set, each tick clears the hot item
        /// and scrolls one step back or forward, so holding a scroll pane repeats the scroll.
        /// Otherwise the tick completes a pending drag hover over a group.
        /// </summary>
        private void HoverTimer_Tick(object sender, EventArgs e)
        {
            if (this.scrollTimerActive)
            {
                this.DrawHotItem(null, null);
                if (this.scrollingBack)
                {
                    this.ScrollBack();
                }
                else if (this.scrollingForward)
                {
                    this.ScrollForward();
                }
            }
            else if (this.groupHoverPending && this.hoverGroup.Enabled)
            {
                this.dropTargetItem = null;

                this.SetHotItem(null);
                // Animation runs only when it is not suppressed, the items area has a non-zero
                // size and scrolling sits at item level. For example, a 120 by 300 items area with
                // ItemsLevel and instantGroupChange false runs AnimateGroupChange, while a
                // zero-height area or GroupsLevel always sets SelectedGroup directly.
                if (!this.suppressAnimation && this.itemsArea.Height > 0 && this.itemsArea.Width > 0 && this.scrollLocation == ScrollLocation.ItemsLevel)
                {
                    if (!this.instantGroupChange)
                    {
                        this.AnimateGroupChange(this.hoverGroup);
                    }
                    else
                    {
                        this.SelectedGroup = this.hoverGroup;
                    }
                }
                else
                {
                    this.SelectedGroup = this.hoverGroup;
                }

                // Update paints the new selection at once, before the timer stops and the hover
                // state is cleared to no group and index -1.
                this.Update();
                this.hoverTimer.Stop();
                this.groupHoverPending = false;
                this.hoverGroup = null;
                this.hoverGroupIndex = -1;
                this.hoverTimer.Stop();
            }
        }

        /// <summary>
        /// Applies a preset look. Undefined values, such as an integer cast outside the enum, throw
        /// InvalidEnumArgumentException before anything changes.
        /// </summary>
        public void SetButtonBarStyle(ButtonBarStyle style)
        {
            if (!Enum.IsDefined(typeof(ButtonBarStyle), style))
            {
                throw new InvalidEnumArgumentException();
            }

            // The first switch sets only the visualStyle field, without its setter. Presets with
            // no matching visual style, such as OfficeXP or CommonDialog, fall back to Standard.
            this.fontAlphaMode = AlphaMode.Empty;
            this.backgroundAlphaMode = AlphaMode.Empty;
            switch (style)
            {
                case ButtonBarStyle.Office2003:
                    this.visualStyle = VisualStyle.Office2003;
                    break;
                case ButtonBarStyle.VS2005:
                    this.visualStyle = VisualStyle.VS2005;
                    break;
                case ButtonBarStyle.VS2010:
                    this.visualStyle = VisualStyle.VS2010;
                    break;
                case ButtonBarStyle.Office2007:
                    this.visualStyle = VisualStyle.Office2007;
                    break;
                case ButtonBarStyle.Office2010:
                    this.visualStyle = VisualStyle.Office2010;
                    break;
                default:
                    this.visualStyle = VisualStyle.Standard;
                    break;
            }

            // Each preset first resets groups and items: VisualStudio, VS2005 and VS2010 use small
            // icons with near-aligned text, and the rest use large centered icons. For example,
            // OfficeXP yields visualStyle Standard, large centered icons, flat items and tooltips
            // on. A defined value with no case here skips both the reset and the preset.
            switch (style)
            {
                case ButtonBarStyle.Office2000:
                    this.ResetToDefaults(ButtonBarView.LargeIcons, Alignment.Center);
                    this.ApplyOffice2000Style();
                    break;
                case ButtonBarStyle.OfficeXP:
                    this.ResetToDefaults(ButtonBarView.LargeIcons, Alignment.Center);
                    this.ApplyOfficeXPStyle();
                    break;
                case ButtonBarStyle.OutlookExpress:
                    this.ResetToDefaults(ButtonBarView.LargeIcons, Alignment.Center);
                    this.ApplyOutlookExpressStyle();
                    break;
                case ButtonBarStyle.VisualStudio:
                    this.ResetToDefaults(ButtonBarView.SmallIcons, Alignment.Near);
                    this.ApplyVisualStudioStyle();
                    break;
                case ButtonBarStyle.CommonDialog:
                    this.ResetToDefaults(ButtonBarView.LargeIcons, Alignment.Center);
                    this.ApplyCommonDialogStyle();
                    break;
                case ButtonBarStyle.Office2003:
                    this.ResetToDefaults(ButtonBarView.LargeIcons, Alignment.Center);
                    this.ApplyOffice2003Style();
                    break;
                case ButtonBarStyle.Office2007:
                    this.ResetToDefaults(ButtonBarView.LargeIcons, Alignment.Center);
                    this.ApplyOffice2007Style();
                    break;
                case ButtonBarStyle.Office2010:
                    this.ResetToDefaults(ButtonBarView.LargeIcons, Alignment.Center);
                    this.ApplyOffice2010Style();
                    break;
                case ButtonBarStyle.VS2005:
                    this.ResetToDefaults(ButtonBarView.SmallIcons, Alignment.Near);
                    this.ApplyVS2005Style();
                    break;
                case ButtonBarStyle.VS2010:
                    this.ResetToDefaults(ButtonBarView.SmallIcons, Alignment.Near);
                    this.ApplyVS2005Style();
                    break;
            }

            // After the preset, the group background style takes the same style, then appearance
            // and layout are refreshed once for the whole change.
            this.groupsBackgroundFormatStyle.ApplyButtonBarStyle(style);
            this.UpdateAppearance();
            this.RefreshLayout(true);
        }

        /// <summary>
        /// Returns the control, every group and every item to base settings. The view and alignment
        /// arguments reach groups only; items always get near-aligned image and text. alpha is set
        /// to -1 here.
        /// </summary>
        private void ResetToDefaults(ButtonBarView view, Alignment textAlignment)
        {
            this.GroupAppearance = GroupAppearance.Light3D;
            this.HeaderGroupVisible = true;
            this.BorderStyle = BorderStyle.Light3D;
            this.ItemsStateStyles.Reset();
            this.GroupsBackgroundFormatStyle.Reset();
            this.GroupsStateStyles.Reset();
            this.ResetBlendColor();
            this.alpha = AlphaEmpty;
            this.DragStyle = DragStyle.DropLine;
            foreach (ButtonBarGroup group in this.groups)
            {
                group.View = view;
                group.ImageAlignment = Alignment.Near;
                group.TextAlignment = textAlignment;
                group.ResetStateStyles();
                group.ResetItemsFormatStyle();
                group.ResetBackgroundFormatStyle();
                foreach (ButtonBarItem item in group.Items)
                {
                    item.ImageAlignment = Alignment.Near;
                    item.TextAlignment = Alignment.Near;
                    item.ResetStyles();
                }
            }
        }

        /// <summary>
        /// The only preset that uses the inverted rectangle drag style and scrolls at group level.
        /// It refreshes the layout itself, and SetButtonBarStyle refreshes again afterwards.
        /// </summary>
        private void ApplyVisualStudioStyle()
        {
            this.dragStyle = DragStyle.InvertedRect;
            this.ScrollLocation = ScrollLocation.GroupsLevel;
            this.KeepSelection = true;
            this.itemAppearance = ItemAppearance.PopUp;
            this.selectionArea = SelectionArea.FullItem;
            this.ItemsStateStyles.SelectedFormatStyle.ApplyButtonBarStyle(ButtonBarStyle.VisualStudio);
            this.showToolTips = false;
            this.RefreshLayout(true);
        }

        /// <summary>
        /// Keeps the selection with full-item highlighting and pop-up items, and touches no format
        /// style, so the values from the reset stay in place.
        /// </summary>
        private void ApplyOutlookExpressStyle()
        {
            this.ScrollLocation = ScrollLocation.ItemsLevel;
            this.KeepSelection = true;
            this.selectionArea = SelectionArea.FullItem;
            this.itemAppearance = ItemAppearance.PopUp;
            this.showToolTips = false;
        }

        /// <summary>
        /// Like OutlookExpress, but selection shows on the image only and is not kept.
        /// </summary>
        private void ApplyOffice2000Style()
        {
            this.ScrollLocation = ScrollLocation.ItemsLevel;
            this.KeepSelection = false;
            this.selectionArea = SelectionArea.Image;
            this.itemAppearance = ItemAppearance.PopUp;
            this.showToolTips = false;
        }

        /// <summary>
        /// Flat items with tooltips. The selected, hot and pressed item styles take the OfficeXP
        /// preset, while group styles stay at their reset values.
        /// </summary>
        private void ApplyOfficeXPStyle()
        {
            this.ScrollLocation = ScrollLocation.ItemsLevel;
            this.KeepSelection = false;
            this.selectionArea = SelectionArea.Image;
            this.itemAppearance = ItemAppearance.Flat;
            this.ItemsStateStyles.SelectedFormatStyle.ApplyButtonBarStyle(ButtonBarStyle.OfficeXP);
            this.ItemsStateStyles.HotFormatStyle.ApplyButtonBarStyle(ButtonBarStyle.OfficeXP);
            this.ItemsStateStyles.PressedFormatStyle.ApplyButtonBarStyle(ButtonBarStyle.OfficeXP);
            this.showToolTips = true;
        }

        /// <summary>
        /// The Office2003, Office2007 and Office2010 presets share the same behaviour settings and
        /// differ only in the style passed on. Unlike OfficeXP, they keep the selection and also
        /// restyle the groups' normal and hot format styles.
        /// </summary>
        private void ApplyOffice2003Style()
        {
            this.ScrollLocation = ScrollLocation.ItemsLevel;
            this.KeepSelection = true;
            this.selectionArea = SelectionArea.Image;
            this.showToolTips = true;
            this.itemAppearance = ItemAppearance.Flat;
            this.ItemsStateStyles.SelectedFormatStyle.ApplyButtonBarStyle(ButtonBarStyle.Office2003);
            this.ItemsStateStyles.HotFormatStyle.ApplyButtonBarStyle(ButtonBarStyle.Office2003);
            this.ItemsStateStyles.PressedFormatStyle.ApplyButtonBarStyle(ButtonBarStyle.Office2003);
            this.GroupsStateStyles.FormatStyle.ApplyButtonBarStyle(ButtonBarStyle.Office2003);
            this.GroupsStateStyles.HotFormatStyle.ApplyButtonBarStyle(ButtonBarStyle.Office2003);
        }

        /// <summary>
        /// Same settings as the Office2003 preset, with Office2007 styles applied to item and group
        /// states.
        /// </summary>
        private void ApplyOffice2007Style()
        {
            this.ScrollLocation = ScrollLocation.ItemsLevel;
            this.KeepSelection = true;
            this.selectionArea = SelectionArea.Image;
            this.showToolTips = true;
            this.itemAppearance = ItemAppearance.Flat;
            this.ItemsStateStyles.SelectedFormatStyle.ApplyButtonBarStyle(ButtonBarStyle.Office2007);
            this.ItemsStateStyles.HotFormatStyle.ApplyButtonBarStyle(ButtonBarStyle.Office2007);
            this.ItemsStateStyles.PressedFormatStyle.ApplyButtonBarStyle(ButtonBarStyle.Office2007);
            this.GroupsStateStyles.FormatStyle.ApplyButtonBarStyle(ButtonBarStyle.Office2007);
            this.GroupsStateStyles.HotFormatStyle.ApplyButtonBarStyle(ButtonBarStyle.Office2007);
        }

        /// <summary>
        /// Same settings as the Office2003 preset, with Office2010 styles applied to item and group
        /// states.
        /// </summary>
        private void ApplyOffice2010Style()
        {
            this.ScrollLocation = ScrollLocation.ItemsLevel;
            this.KeepSelection = true;
            this.selectionArea = SelectionArea.Image;
            this.showToolTips = true;
            this.itemAppearance = ItemAppearance.Flat;
            this.ItemsStateStyles.SelectedFormatStyle.ApplyButtonBarStyle(ButtonBarStyle.Office2010);
            this.ItemsStateStyles.HotFormatStyle.ApplyButtonBarStyle(ButtonBarStyle.Office2010);
            this.ItemsStateStyles.PressedFormatStyle.ApplyButtonBarStyle(ButtonBarStyle.Office2010);
            this.GroupsStateStyles.FormatStyle.ApplyButtonBarStyle(ButtonBarStyle.Office2010);
            this.GroupsStateStyles.HotFormatStyle.ApplyButtonBarStyle(ButtonBarStyle.Office2010);
        }
    }
}
