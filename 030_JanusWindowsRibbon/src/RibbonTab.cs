/*
 * Holds one ribbon tab's groups, display settings and merge state as a designer component, and
 * passes command notifications from its groups up to the owning Ribbon. Setters for text, images
 * and visibility call NotifyLayoutChanged, and Enabled calls InvalidateRibbons. Both reach the
 * owning Ribbon, found through the owner, and also the top Ribbon that GetTopRibbon finds when the
 * tab is merged. Serialize writes layout XML and skips default values; Deserialize reads it back,
 * using defaults for absent entries. Both constructors run _Init first, and assigning Site fills
 * in Key and Name.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.Ribbon.Design;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Represents a tab within the Ribbon control.
    /// </summary>
    [Designer(typeof(JNSBQ))]
    [ToolboxItem(false)]
    [DesignTimeVisible(false)]
    public class RibbonTab : Component, JNSA, JNSG, IJanusXmlLayoutsSupport
    {
        #region Private Members

        private IContainer components;
        private string text;
        private string keyTip;
        private string key;
        private Image image;
        private Icon icon;
        private int imageIndex;
        private RibbonGroupCollection groups;
        private bool visible;
        private bool enabled;
        private object tag;
        private JNSB owner;
        /// <summary>
        /// Both start at -1 from _Init and are only stored and read through the GetLayout and
        /// SetLayout accessors.
        /// </summary>
        private int layoutLeft;
        private int layoutWidth;
        private bool allowMerge;
        private int mergeOrder = -1;
        private CommandMergeType mergeType;
        private bool merged;
        /// <summary>
        /// Kept apart from visible: while hidden is set, Visible reports false whatever visible
        /// holds.
        /// </summary>
        private bool hidden;
        internal RibbonTab originalTab;
        private string imageKey;
        private RibbonForegroundStyle foregroundStyle;
        private string name;
        internal int displayIndex;
        private bool selected;

        /// <summary>
        /// mergeRibbon is where GetTopRibbon starts its walk. mergedInto records which Ribbon last
        /// merged the tab, so only that Ribbon can unmerge it through SetMerged.
        /// </summary>
        internal Ribbon mergeRibbon;
        internal Ribbon mergedInto;

        #endregion
        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.ComponentModel.Component" /> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            // The owner is told about the disposal before the groups are torn down. Each group is
            // detached through a((JNSA)null) before its own Dispose, and the merge link is cleared
            // last.
            if (disposing)
            {
                if (GetOwner() != null)
                    GetOwner().TabDisposed(this);

                foreach (RibbonGroup group in this.Groups)
                {
                    ((CommandBase)group).a((JNSA)null);
                    group.Dispose();
                }

                this.SetMergeRibbon(null);
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Creates a new instance of the <see cref="RibbonTab"/>.
        /// </summary>
        public RibbonTab()
        {
            InitializeComponent();
            // _Init creates the groups collection and the foreground style, and every other member
            // expects both to exist.
            _Init();
        }

        /// <summary>
        /// Creates a new instance of the <see cref="RibbonTab"/>.
        /// </summary>
        /// <param name="text">The text of the tab.</param>
        public RibbonTab(string text)
            : this()
        {
            // Assigned straight to the field, so the Text setter's null check and layout
            // notification are not applied.
            this.text = text;
        }

        #region IJanusXmlLayoutsSupport Members

        string IJanusXmlLayoutsSupport.Identifier
        {
            // The layout identifier is the Key field.
            get { return key; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return null; }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            // Every property is read with a default, so an entry missing from the layout resets
            // the field to that default instead of keeping its current value. The numeric
            // defaults, such as -1 for ImageIndex and MergeOrder, match the values Serialize
            // leaves out.
            name = (string)JanusLayoutReader.GetPropertyValue(reader, (global::a.bjq("ᒷᓊᓖᓎ")), typeof(string), (global::a.bjq("")));
            allowMerge = (bool)JanusLayoutReader.GetPropertyValue(reader, (global::a.bjq("ᒪᓕᓕᓘᓠᒶᓎᓛᓐᓎ")), typeof(bool), true);
            enabled = (bool)JanusLayoutReader.GetPropertyValue(reader, (global::a.bjq("ᒮᓗᓊᓋᓕᓎᓍ")), typeof(bool), true);

            PropertyValue foregroundValue = reader[(global::a.bjq("ᒯᓘᓛᓎᓐᓛᓘᓞᓗᓍᒼᓝᓢᓕᓎ"))];
            // A stored foreground style is read into the existing foregroundStyle object. Without
            // one, foregroundStyle.c() is called on that object instead.
            if (foregroundValue != null)
                foregroundValue.DeserializeObject(this.foregroundStyle);
            else
                this.foregroundStyle.c();

            icon = (Icon)JanusLayoutReader.GetPropertyValue(reader, (global::a.bjq("ᒲᓌᓘᓗ")), typeof(Icon), null);
            image = (Image)JanusLayoutReader.GetPropertyValue(reader, (global::a.bjq("ᒲᓖᓊᓐᓎ")), typeof(Image), null);
            imageIndex = (int)JanusLayoutReader.GetPropertyValue(reader, (global::a.bjq("ᒲᓖᓊᓐᓎᒲᓗᓍᓎᓡ")), typeof(int), -1);
            imageKey = (string)JanusLayoutReader.GetPropertyValue(reader, (global::a.bjq("ᒲᓖᓊᓐᓎᒴᓎᓢ")), typeof(string), null);
            key = (string)JanusLayoutReader.GetPropertyValue(reader, (global::a.bjq("ᒴᓎᓢ")), typeof(string), null);
            keyTip = (string)JanusLayoutReader.GetPropertyValue(reader, (global::a.bjq("ᒴᓎᓢᒽᓒᓙ")), typeof(string), (global::a.bjq("")));
            mergeOrder = (int)JanusLayoutReader.GetPropertyValue(reader, (global::a.bjq("ᒶᓎᓛᓐᓎᒸᓛᓍᓎᓛ")), typeof(int), -1);
            mergeType = (CommandMergeType)JanusLayoutReader.GetPropertyValue(reader, (global::a.bjq("ᒶᓎᓛᓐᓎᒽᓢᓙᓎ")), typeof(CommandMergeType), CommandMergeType.MergeItems);
            visible = (bool)JanusLayoutReader.GetPropertyValue(reader, (global::a.bjq("ᒿᓒᓜᓒᓋᓕᓎ")), typeof(bool), true);
            text = (string)JanusLayoutReader.GetPropertyValue(reader, (global::a.bjq("ᒽᓎᓡᓝ")), typeof(string), (global::a.bjq("")));

            // A non-string tag was written together with its type's full name, so the value is
            // converted back to that type. If the name does not resolve, or the conversion throws,
            // the raw string is kept. A tag with no type entry stays a string, and no tag entry at
            // all clears the tag.
            string propertyValue = (string)JanusLayoutReader.GetPropertyValue(reader, (global::a.bjq("ᒽᓊᓐ")), typeof(string), null);
            if (propertyValue != null)
            {
                string propertyType = (string)JanusLayoutReader.GetPropertyValue(reader, (global::a.bjq("ᒽᓊᓐᒽᓢᓙᓎᒷᓊᓖᓎ")), typeof(string), null);

                if (propertyType != null)
                {
                    try
                    {
                        // Type.GetType with a name that is not assembly-qualified finds only types
                        // in the calling assembly or the core library. Any other type gives null
                        // here and leaves the tag as a string.
                        Type valueType = Type.GetType(propertyType);
                        if (valueType != null)
                            tag = PropertyValue.ConvertValue(propertyValue, valueType);
                        else
                            tag = propertyValue;
                    }
                    catch
                    {
                        tag = propertyValue;
                    }
                }
                else
                    tag = propertyValue;
            }
            else
                tag = null;

            // Groups are restored after the tab's own properties.
            this.DeserializeGroups(reader);
        }



        /// <summary>
        /// Writes only the values that differ from the defaults Deserialize falls back to, so
        /// reading the output back gives the same property values.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
        {
            if (!allowMerge)
                writer.AddValue(global::a.bjq("ᒪᓕᓕᓘᓠᒶᓎᓛᓐᓎ"), allowMerge);

            if (!enabled)
                writer.AddValue(global::a.bjq("ᒮᓗᓊᓋᓕᓎᓍ"), enabled);

            if (foregroundStyle.bnh())
                writer.AddValue(global::a.bjq("ᒯᓘᓛᓎᓐᓛᓘᓞᓗᓍᒼᓝᓢᓕᓎ"), foregroundStyle);

            if (groups.Count > 0)
                writer.AddValue(global::a.bjq("ᒰᓛᓘᓞᓙᓜ"), groups);

            if (icon != null)
                writer.AddValue(global::a.bjq("ᒲᓌᓘᓗ"), icon);

            if (image != null)
                writer.AddValue(global::a.bjq("ᒲᓖᓊᓐᓎ"), image);

            if (imageIndex != -1)
                writer.AddValue(global::a.bjq("ᒲᓖᓊᓐᓎᒲᓗᓍᓎᓡ"), imageIndex);

            if (imageKey != null)
                writer.AddValue(global::a.bjq("ᒲᓖᓊᓐᓎᒴᓎᓢ"), imageKey);

            if (key != null)
                writer.AddValue(global::a.bjq("ᒴᓎᓢ"), key);

            if (keyTip.Length > 0)
                writer.AddValue(global::a.bjq("ᒴᓎᓢᒽᓒᓙ"), keyTip);

            if (mergeType != CommandMergeType.MergeItems)
                writer.AddValue(global::a.bjq("ᒶᓎᓛᓐᓎᒽᓢᓙᓎ"), mergeType);

            if (mergeOrder != -1)
                writer.AddValue(global::a.bjq("ᒶᓎᓛᓐᓎᒸᓛᓍᓎᓛ"), mergeOrder);

            // Written through the Name property, which returns the same field.
            if (name != null && name.Length > 0)
                writer.AddValue(global::a.bjq("ᒷᓊᓖᓎ"), Name);

            if (tag != null)
            {
                // The type name is written only for non-string tags. Deserialize treats a tag
                // without it as a plain string.
                if (tag.GetType() != typeof(string))
                    writer.AddValue(global::a.bjq("ᒽᓊᓐᒽᓢᓙᓎᒷᓊᓖᓎ"), tag.GetType().FullName);

                writer.AddValue(global::a.bjq("ᒽᓊᓐ"), tag);
            }

            if (text.Length > 0)
                writer.AddValue(global::a.bjq("ᒽᓎᓡᓝ"), text);

            if (!visible)
                writer.AddValue(global::a.bjq("ᒿᓒᓜᓒᓋᓕᓎ"), visible);
        }

        #endregion
        #region JNSA Members

        void JNSA.InsertCommand(int index, CommandBase command)
        {
            // Only RibbonGroup commands are inserted, and anything else is ignored, in line with
            // CanBeParentTo.
            if (command is RibbonGroup)
                this.Groups.Insert(index, command as RibbonGroup);
        }

        void JNSA.RemoveCore(CommandBase command)
        {
            this.Groups.a(command);
        }

        /// <summary>
        /// Command notifications from the groups are passed up to the owning Ribbon. With no Ribbon
        /// they are dropped, and the DropDownOpening and DropDownClosing queries return false.
        /// </summary>
        void JNSA.CommandAdded(CommandBase command)
        {
            if (this.Ribbon != null)
                ((JNSA)this.Ribbon).CommandAdded(command);
        }

        void JNSA.CommandRemoved(CommandBase command)
        {
            if (this.Ribbon != null)
                ((JNSA)this.Ribbon).CommandRemoved(command);
        }

        void JNSA.CommandClicked(CommandEventArgs e)
        {
            if (this.Ribbon != null) ((JNSA)this.Ribbon).CommandClicked(e);
        }

        bool JNSA.CommandDropDownClosing(DropDownClosingEventArgs e)
        {
            if (this.Ribbon != null)
                return ((JNSA)this.Ribbon).CommandDropDownClosing(e);

            return false;
        }

        void JNSA.CommandDropDownClosed(CommandEventArgs e)
        {
            if (this.Ribbon != null)
                ((JNSA)this.Ribbon).CommandDropDownClosed(e);
        }

        void JNSA.CommandDropDownOpened(CommandEventArgs e)
        {
            if (this.Ribbon != null)
                ((JNSA)this.Ribbon).CommandDropDownOpened(e);
        }

        bool JNSA.CommandDropDownOpening(CommandCancelEventArgs e)
        {
            if (this.Ribbon != null)
                return ((JNSA)this.Ribbon).CommandDropDownOpening(e);

            return false;
        }

        Ribbon JNSA.Ribbon
        {
            get { return this.Ribbon; }
        }

        RibbonContextMenu JNSA.RibbonContextMenu
        {
            // A tab supplies no context menu and no flat command collection; its children are
            // reached through Groups.
            get { return null; }
        }

        CommandType JNSA.CommandType
        {
            get { return CommandType.RibbonTab; }
        }

        CommandSizeStyle JNSA.DefaultSizeStyle
        {
            get { return CommandSizeStyle.Small; }
        }

        bool JNSA.IsEnabled
        {
            // Reports IsEffectivelyEnabled, which also takes the owner's state into account, not
            // just the tab's own Enabled.
            get { return this.IsEffectivelyEnabled(); }
        }

        BoxStyle JNSA.LayoutDirection
        {
            get { return BoxStyle.Horizontal; }
        }

        void JNSA.CommandDisposed(CommandEventArgs e)
        {
            // Only a group that is found in the collection is removed.
            if (groups.Contains(e.Command as RibbonGroup))
                groups.Remove(e.Command as RibbonGroup);
        }

        bool JNSA.CanBeParentTo(CommandType commandType)
        {
            // RibbonGroup is the only command type a tab can parent.
            if (commandType == CommandType.RibbonGroup)
                return true;

            return false;
        }

        CommandCollection JNSA.Commands
        {
            get { return null; }
        }

        void JNSA.CommandCheckedChanged(CommandEventArgs e)
        {
        }
        #endregion
        #region Public Members

        /// <summary>
        /// Gets the topmost <see cref="Ribbon"/> the <see cref="RibbonTab"/> is merged into.
        /// </summary>
        internal Ribbon GetTopRibbon()
        {
            // Walks the gu chain from mergeRibbon and returns the last Ribbon, the one whose gu is
            // null. Example: mergeRibbon A with A.gu = B and B.gu null returns B; if A.gu is null,
            // A itself is returned. Without a merge ribbon, a tab owned by a RibbonContextualTab
            // uses that owner's b(); otherwise the result is null.
            if (mergeRibbon != null)
            {
                Ribbon r = mergeRibbon;
                while (r != null)
                {
                    if (r.gu == null)
                        break;

                    r = r.gu;
                }

                return r;
            }
            else if (owner is RibbonContextualTab)
                return (owner as RibbonContextualTab).b();

            return null;
        }

        /// <summary>
        /// Sets the <see cref="Ribbon"/> the <see cref="RibbonTab"/> is merged into.
        /// </summary>
        internal void SetMergeRibbon(Ribbon value)
        {
            mergeRibbon = value;
        }

        /// <summary>
        /// Returns a <see cref="Rectangle"/> value which represents the tab display rectangle.
        /// </summary>
        [Browsable(false)]
        public Rectangle Bounds
        {
            get
            {
                // Empty when the tab has no Ribbon; otherwise the Ribbon computes it through
                // a(this).
                if (this.Ribbon != null)
                    return this.Ribbon.a(this);

                return Rectangle.Empty;
            }
        }

        /// <summary>
        /// Represents the letter to press after the Alt key to activate the command.
        /// </summary>
        [Description("Represents the letter to press after the Alt key to activate the command.")]
        [DefaultValue("")]
        public string KeyTip
        {
            get { return keyTip; }
            set
            {
                // Null is rejected with ArgumentNullException, but an empty string is accepted.
                if (value == null)
                    throw new ArgumentNullException(global::a.bjq("ᒿᓊᓕᓞᓎᒉᓌᓊᓗᓗᓘᓝᒉᓋᓎᒉᓗᓞᓕᓕ"));

                keyTip = value;
            }
        }

        /// <summary>
        /// Represents the text displayed on the tab.
        /// </summary>
        [Localizable(true)]
        [Description("Represents the text displayed on the tab.")]
        public string Text
        {
            get { return text; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException(global::a.bjq("ᒿᓊᓕᓞᓎᒉᓌᓊᓗᓗᓘᓝᒉᓋᓎᒉᓗᓞᓕᓕ"));

                // Only an actual change requests a layout, and it passes false; the Visible setter
                // passes true instead.
                if (text != value)
                {
                    text = value;
                    this.NotifyLayoutChanged(false);
                }
            }
        }

        /// <summary>
        /// Reppresents the image displayed on the tab.
        /// </summary>
        [DefaultValue(null)]
        [Description("Reppresents the image displayed on the tab.")]
        [Localizable(true)]
        [Editor(typeof(ImageEditor), typeof(UITypeEditor))]
        public Image Image
        {
            get { return image; }
            set
            {
                // Image and Icon are compared by reference, so assigning the same object again
                // does nothing.
                if (image != value)
                {
                    image = value;
                    this.NotifyLayoutChanged(false);
                }
            }
        }

        /// <summary>
        /// Reppresents the icon displayed on the tab.
        /// </summary>
        [Description("Reppresents the icon displayed on the tab.")]
        [Localizable(true)]
        [DefaultValue(null)]
        public Icon Icon
        {
            get { return icon; }
            set
            {
                if (icon != value)
                {
                    icon = value;
                    this.NotifyLayoutChanged(false);
                }
            }
        }

        /// <summary>
        /// Represents the image list index value of the image displayed on the tab.
        /// </summary>
        [DefaultValue(-1)]
        [Localizable(true)]
        [TypeConverter(typeof(ImageIndexConverter))]
        [Editor(typeof(ImageIndexEditor), typeof(UITypeEditor))]
        [Description("Represents the image list index value of the image displayed on the tab.")]
        public int ImageIndex
        {
            get { return imageIndex; }
            set
            {
                // ImageIndex and ImageKey changes request the same layout refresh as Text.
                if (imageIndex != value)
                {
                    imageIndex = value;
                    this.NotifyLayoutChanged(false);
                }
            }
        }

        /// <summary>
        /// Represents the key accessor for the image in the ImageList displayed on the tab.
        /// </summary>
        [DefaultValue((string)null)]
        [Localizable(true)]
        [Editor(typeof(ImageKeyEditor), typeof(UITypeEditor))]
        [Description("Represents the key accessor for the image in the ImageList displayed on the tab.")]
        [TypeConverter(typeof(ImageKeyConverter))]
        public string ImageKey
        {
            get { return imageKey; }
            set
            {
                if (imageKey != value)
                {
                    imageKey = value;
                    this.NotifyLayoutChanged(false);
                }
            }
        }

        /// <summary>
        /// Returns the <see cref="RibbonGroupCollection"/> of the tab.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public RibbonGroupCollection Groups
        {
            get { return groups; }
        }

        /// <summary>
        /// Represents the object that holds the the color and FontStyle used to draw the tab´s text.
        /// </summary>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        [Description("Represents the object that holds the the color and FontStyle used to draw the tab´s text.")]
        public RibbonForegroundStyle ForegroundStyle
        {
            get { return foregroundStyle; }
        }

        /// <summary>
        /// Gets or sets if the tab is selected.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public bool Selected
        {
            get
            {
                // A merged tab also reports itself selected when its Ribbon's gu has it as
                // SelectedTab, even though the tab's own selected flag is false.
                if (!GetSelected() && this.IsMerged() && this.Ribbon != null && this.Ribbon.gu != null && this.Equals(this.Ribbon.gu.SelectedTab))
                    return true;

                return this.GetSelected();
            }
            set
            {
                // The assigned value is not read. Any assignment, true or false, makes this tab
                // the SelectedTab of its own Ribbon and, when one exists, of the top merged
                // Ribbon.
                if (this.Ribbon != null)
                    this.Ribbon.SelectedTab = this;

                if (this.GetTopRibbon() != null)
                    this.GetTopRibbon().SelectedTab = this;
            }
        }

        /// <summary>
        /// Obtains the tag object.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(false)]
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// Indicates whether the tab is visible or hidded.
        /// </summary>
        [Description("Indicates whether the tab is visible or hidded.")]
        [DefaultValue(true)]
        public bool Visible
        {
            get
            {
                // hidden, set through SetHidden, takes priority over visible. Only a change to
                // visible requests a layout, and that request passes true.
                if (hidden)
                    return false;

                return visible;
            }
            set
            {
                if (visible != value)
                {
                    visible = value;
                    this.NotifyLayoutChanged(true);
                }
            }
        }

        /// <summary>
        /// Indicates whether the tab is enabled.
        /// </summary>
        [Description("Indicates whether the tab is enabled.")]
        [DefaultValue(true)]
        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled != value)
                {
                    enabled = value;
                    // Enabled only changes painting, so the Ribbons are repainted rather than laid
                    // out again.
                    this.InvalidateRibbons();
                }
            }
        }

        /// <summary>
        /// Represents the key used to identify an object in a collection
        /// </summary>
        [Description("Represents the key used to identify an object in a collection")]
        public string Key
        {
            get { return key; }
            set
            {
                // Null clears the key, while an empty string throws ArgumentException.
                // OnSiteChanged fills a null or empty key from the site name.
                if (value != null && value.Length <= 0)
                    throw new ArgumentException(global::a.bjq("ᒽᓑᓎᒉᒴᓎᓢᒉᓌᓊᓗᓗᓘᓝᒉᓋᓎᒉᓋᓕᓊᓗᓔᒗ"));

                key = value;
            }
        }

        /// <summary>
        /// Determines the relative position of the Tab when the Ribbon is merged.
        /// </summary>
        [DefaultValue(-1)]
        [Localizable(true)]
        [Description("Determines the relative position of the Tab when the Ribbon is merged.")]
        public int MergeOrder
        {
            get { return mergeOrder; }
            set
            {
                // Any integer is accepted; -1 is the default and is not serialized.
                mergeOrder = value;
            }
        }

        /// <summary>
        /// Determines how the tab is handled when merging the Ribbon control
        /// </summary>
        [DefaultValue(CommandMergeType.MergeItems)]
        [Description("Determines how the tab is handled when merging the Ribbon control")]
        public CommandMergeType MergeType
        {
            get
            {
                return mergeType;
            }
            set
            {
                // Rejects values that are not members of CommandMergeType, such as an integer cast
                // to it, with InvalidEnumArgumentException.
                if (!Enum.IsDefined(typeof(CommandMergeType), value))
                    throw new InvalidEnumArgumentException();

                if (mergeType != value)
                {
                    mergeType = value;
                }
            }
        }

        /// <summary>
        /// Gets whether the tab is merged.
        /// </summary>
        internal bool IsMerged()
        {
            // The tab's own merged flag wins when it is set. Otherwise a tab owned by a
            // RibbonContextualTab takes that owner's e() result.
            if (!merged && owner is RibbonContextualTab)
                return (owner as RibbonContextualTab).e();

            return merged;
        }

        internal void SetMerged(bool value)
        {
            // Sets the flag without recording or checking mergedInto.
            merged = value;
        }

        internal void SetMerged(Ribbon ribbon, bool value)
        {
            // Unmerging is ignored unless the request comes from the Ribbon stored in mergedInto.
            // Example: merged into A, SetMerged(B, false) leaves the tab merged, while
            // SetMerged(A, false) clears it. Repeating the current value does nothing, so a second
            // merge request does not overwrite mergedInto.
            if (merged != value)
            {
                if (!value)
                {
                    if (mergedInto != ribbon)
                        return;
                }
                else
                    mergedInto = ribbon;

                merged = value;
            }
        }

        internal int GetLayoutLeft()
        {
            return layoutLeft;
        }

        internal void SetLayoutLeft(int value)
        {
            layoutLeft = value;
        }

        internal int GetLayoutWidth()
        {
            return layoutWidth;
        }

        internal void SetLayoutWidth(int value)
        {
            layoutWidth = value;
        }

        internal JNSB GetOwner()
        {
            return owner;
        }

        internal void SetOwner(JNSB value)
        {
            owner = value;
        }

        internal bool GetSelected()
        {
            return selected;
        }

        internal void SetSelected(bool value)
        {
            selected = value;
        }

        /// <summary>
        /// Gets the <see cref="Ribbon"/> that owns the tab.
        /// </summary>
        [Browsable(false)]
        public Ribbon Ribbon
        {
            get
            {
                // The Ribbon is reached through the owner, which this class checks for being
                // either a Ribbon or a RibbonContextualTab.
                if (GetOwner() != null)
                    return GetOwner().Ribbon;

                return null;
            }
        }

        /// <summary>
        /// Gets whether the tab and its owners are enabled.
        /// </summary>
        internal bool IsEffectivelyEnabled()
        {
            // Checks in order: first the tab's own Enabled. Next, a tab owned directly by a Ribbon
            // whose gu is disabled is not enabled. Otherwise the owner's IsEnabled decides. A tab
            // with no owner depends only on its own flag.
            if (!Enabled)
                return false;

            if (GetOwner() != null)
            {
                if (owner is Ribbon && this.Ribbon != null && this.Ribbon.gu != null && !this.Ribbon.gu.Enabled)
                    return false;

                return GetOwner().IsEnabled;
            }

            return true;
        }

        /// <summary>
        /// Specifies whether the RibbonTab should be merged when the its parent Ribbon gets merged.
        /// </summary>
        [DefaultValue(true)]
        [Description("Specifies whether the RibbonTab should be merged when the its parent Ribbon gets merged.")]
        public bool AllowMerge
        {
            get { return allowMerge; }
            set { allowMerge = value; }
        }

        /// <summary>
        /// Gets or sets the name of the tab.
        /// </summary>
        [DefaultValue("")]
        [Browsable(false)]
        public string Name
        {
            get { return name; }
            set
            {
                if (name != value)
                {
                    name = value;
                }
            }
        }
        #endregion
        #region JNSG Members

        /// <summary>
        /// Notifies the ribbon to repait.
        /// </summary>
        void JNSG.Invalidate()
        {
            // Repaints only the tab's own Ribbon, not the top merged Ribbon as InvalidateRibbons
            // does.
            if (this.Ribbon != null)
            {
                this.Ribbon.Invalidate();
            }
        }

        #endregion

        private void _Init()
        {
            // The groups collection and the foreground style are created with this tab passed in.
            // Text, KeyTip and Key start as empty strings rather than null, so reading Text.Length
            // and KeyTip.Length is valid from the start.
            groups = new RibbonGroupCollection(this);
            key = "";
            keyTip = "";
            text = "";
            visible = true;
            enabled = true;
            imageIndex = -1;
            allowMerge = true;
            mergeOrder = -1;
            layoutLeft = -1;
            layoutWidth = -1;
            mergeType = CommandMergeType.MergeItems;
            foregroundStyle = new RibbonForegroundStyle(this);
            displayIndex = 0;
        }

        internal void UpdateName()
        {
            // Copies a non-null site name into Name, but unlike OnSiteChanged it leaves Key
            // untouched.
            if (Site != null)
            {
                if (Site.Name != null)
                {
                    this.Name = this.Site.Name;
                }
            }
        }


        private void DeserializeGroups(JanusLayoutReader reader)
        {
            PropertyValue propertyItems = reader[(global::a.bjq("ᒰᓛᓘᓞᓙᓜ"))];
            // Absent group data means the layout has no groups, so the existing groups are
            // disposed. The decrement keeps i at 0, so the loop disposes the first group each time
            // and ends only when the collection is empty.
            if (propertyItems != null)
                propertyItems.DeserializeObject(this.groups);
            else
            {
                for (int i = 0; i < this.groups.Count; i++)
                {
                    this.groups[i].Dispose();
                    i--;
                }
            }
        }

        internal bool SearchShortcut(Shortcut shortcut, Control control, Message message)
        {
            // A hidden or disabled tab matches no shortcut. Otherwise the groups are tried in
            // order, and the first one that handles the shortcut ends the search.
            if (!this.Visible || !Enabled)
                return false;

            foreach (RibbonGroup group in this.groups)
            {
                if (group.SearchShortcut(shortcut, control, message))
                    return true;
            }

            return false;
        }

        internal void NotifyLayoutChanged(bool options)
        {
            // Both the tab's own Ribbon and the top merged Ribbon receive g(options), so a merged
            // tab is laid out again in each of them.
            if (this.Ribbon != null)
                this.Ribbon.g(options);

            if (GetTopRibbon() != null)
                GetTopRibbon().g(options);
        }

        internal void InvalidateRibbons()
        {
            // Invalidate(true) also invalidates each Ribbon's child controls.
            if (this.Ribbon != null)
                this.Ribbon.Invalidate(true);

            if (GetTopRibbon() != null)
                GetTopRibbon().Invalidate(true);
        }

        /// <summary>
        /// Creates a copy of a tab.
        /// </summary>
        public RibbonTab Clone()
        {
            // Built through the constructor, so the copy starts with fresh defaults and its own
            // components container. Owner, merge links, merged and hidden state, selection and
            // layout position are not copied. Groups and the foreground style are rebuilt through
            // their a(copy) methods, while icon, image and tag are assigned by reference, so both
            // tabs share those objects.
            RibbonTab copy = new RibbonTab();
            copy.enabled = enabled;

            copy.groups = groups.a(copy);

            copy.icon = icon;
            copy.image = image;
            copy.imageIndex = imageIndex;
            copy.imageKey = imageKey;
            copy.mergeOrder = mergeOrder;
            copy.mergeType = mergeType;
            copy.allowMerge = allowMerge;
            copy.name = name;

            copy.key = key;
            copy.keyTip = keyTip;
            copy.tag = tag;
            copy.text = text;
            copy.visible = visible;
            copy.foregroundStyle = foregroundStyle.a((JNSG)copy);

            return copy;
        }

        /// <summary>
        /// Gets or sets the site of the component.
        /// </summary>
        public override ISite Site
        {
            get
            {
                return base.Site;
            }
            set
            {
                base.Site = value;
                // OnSiteChanged runs after base.Site is set, so it reads the new Site; assigning
                // null leaves Key and Name unchanged.
                this.OnSiteChanged();
            }
        }

        internal bool IsNotInherited()
        {
            // With no container the tab counts as not inherited, and with a container but no
            // IInheritanceService it counts as inherited. Otherwise only
            // InheritanceAttribute.NotInherited returns true.
            if (this.Container == null)
                return true;

            IInheritanceService inheritanceService = (IInheritanceService)GetService(typeof(IInheritanceService));
            if (inheritanceService != null)
            {
                if (inheritanceService.GetInheritanceAttribute(this) == InheritanceAttribute.NotInherited)
                    return true;
                else
                    return false;
            }

            return false;
        }

        internal bool IsModifiable()
        {
            // With no container the tab is modifiable, and with a container but no
            // IInheritanceService it is not. Otherwise every inheritance level except
            // InheritedReadOnly is modifiable.
            if (this.Container == null)
                return true;

            IInheritanceService inheritanceService = (IInheritanceService)GetService(typeof(IInheritanceService));

            if (inheritanceService != null)
            {
                if (inheritanceService.GetInheritanceAttribute(this) == InheritanceAttribute.InheritedReadOnly)
                    return false;
                else
                    return true;
            }

            return false;
        }

        private void OnSiteChanged()
        {
            if (this.Site != null)
            {
                // A null or empty key is replaced by the site name, so a tab sited by a designer
                // always gets a key; a key that is already set is kept. Name follows any non-null
                // site name.
                if (string.IsNullOrEmpty(key))
                    key = Site.Name;

                if (this.Site.Name != null)
                {
                    this.Name = this.Site.Name;
                }
            }

            if (this.Site != null)
            {
                if (string.IsNullOrEmpty(key))
                    key = Site.Name;

                if (this.Site.Name != null)
                {
                    this.Name = this.Site.Name;
                }
            }
        }

        /// <summary>
        /// Gets if the tab is hidden.
        /// </summary>
        internal bool IsHidden()
        {
            // hidden is set separately from Visible and, unlike Visible, triggers no layout or
            // repaint when it changes.
            return hidden;
        }

        internal void SetHidden(bool options)
        {
            hidden = options;
        }
    }
}
